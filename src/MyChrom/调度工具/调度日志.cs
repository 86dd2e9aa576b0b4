/*
 * Formats scheduling events and writes each to the shared logger under one category, at a level
 * chosen per method. Task-level methods prefix the message with the plan ID and task name in
 * brackets, each omitted when empty. Plan start and finish lines show the name first and the ID in
 * parentheses. Exception overloads add the exception's type name, message and stack trace on
 * separate lines.
 */
using System;
using WebAction.日志工具;

namespace MyChrom.调度工具
{
    /// <summary>
    /// 调度日志 - 将调度操作写入日志
    /// </summary>
    public static class 调度日志
    {
        /// <summary>
        /// Every entry written here is filed under the 调度 category.
        /// </summary>
        private static readonly 日志管理器.日志分类 分类 = 日志管理器.日志分类.调度;

        // ===== 基础方法 =====
        public static void 信息(string 消息)
        {
            日志管理器.记录(分类, 日志管理器.日志级别.信息, 消息);
        }

        public static void 信息(string 方案ID, string 任务名称, string 消息)
        {
            string 格式化 = 格式化消息(方案ID, 任务名称, 消息);
            日志管理器.记录(分类, 日志管理器.日志级别.信息, 格式化);
        }

        public static void 警告(string 消息)
        {
            日志管理器.记录(分类, 日志管理器.日志级别.警告, 消息);
        }

        public static void 警告(string 方案ID, string 任务名称, string 消息)
        {
            string 格式化 = 格式化消息(方案ID, 任务名称, 消息);
            日志管理器.记录(分类, 日志管理器.日志级别.警告, 格式化);
        }

        public static void 错误(string 消息)
        {
            日志管理器.记录(分类, 日志管理器.日志级别.错误, 消息);
        }

        public static void 错误(string 方案ID, string 任务名称, string 消息)
        {
            string 格式化 = 格式化消息(方案ID, 任务名称, 消息);
            日志管理器.记录(分类, 日志管理器.日志级别.错误, 格式化);
        }

        public static void 错误(string 消息, Exception ex)
        {
            // The text is the message, then 异常类型 with the type's short name, 异常消息 and the stack
            // trace, each on its own line.
            string 详情 = $"{消息}\n异常类型: {ex.GetType().Name}\n异常消息: {ex.Message}\n堆栈跟踪:\n{ex.StackTrace}";
            日志管理器.记录(分类, 日志管理器.日志级别.错误, 详情);
        }

        public static void 错误(string 方案ID, string 任务名称, string 消息, Exception ex)
        {
            // Details are built first and then prefixed, so the plan and task tags appear only
            // before the first line.
            string 详情 = $"{消息}\n异常类型: {ex.GetType().Name}\n异常消息: {ex.Message}\n堆栈跟踪:\n{ex.StackTrace}";
            string 格式化 = 格式化消息(方案ID, 任务名称, 详情);
            日志管理器.记录(分类, 日志管理器.日志级别.错误, 格式化);
        }

        public static void 调试(string 消息)
        {
            日志管理器.记录(分类, 日志管理器.日志级别.调试, 消息);
        }

        public static void 分隔线()
        {
            // Logged at information level to mark where one plan's entries begin.
            日志管理器.记录(分类, 日志管理器.日志级别.信息, "────────────────────────────────────────");
        }

        // ===== 便捷方法：方案级 =====
        public static void 方案开始(string 方案名称, string 方案ID)
        {
            // Not passed through 格式化消息, so the ID follows the name in parentheses instead of
            // leading as a tag.
            日志管理器.记录(分类, 日志管理器.日志级别.信息,
                $"[方案开始] {方案名称} (ID: {方案ID})");
        }

        /// <summary>
        /// Takes ID then name, the reverse order of 方案开始, though the logged text has the same
        /// layout.
        /// </summary>
        public static void 方案完成(string 方案ID, string 方案名称)
        {
            日志管理器.记录(分类, 日志管理器.日志级别.信息,
                $"[方案完成] {方案名称} (ID: {方案ID})");
        }

        // ===== 便捷方法：任务级 =====
        public static void 任务启动(string 方案ID, string 任务名称)
        {
            string 格式化 = 格式化消息(方案ID, 任务名称, "任务启动");
            日志管理器.记录(分类, 日志管理器.日志级别.信息, 格式化);
        }

        public static void 任务执行中(string 方案ID, string 任务名称)
        {
            string 格式化 = 格式化消息(方案ID, 任务名称, "任务执行中");
            日志管理器.记录(分类, 日志管理器.日志级别.信息, 格式化);
        }

        public static void 任务完成(string 方案ID, string 任务名称, bool 成功)
        {
            // The flag only picks the wording; both outcomes log at information level.
            string 格式化 = 格式化消息(方案ID, 任务名称,
                成功 ? "任务完成（成功）" : "任务完成（失败或停止）");
            日志管理器.记录(分类, 日志管理器.日志级别.信息, 格式化);
        }

        public static void 任务失败(string 方案ID, string 任务名称, string 原因)
        {
            string 格式化 = 格式化消息(方案ID, 任务名称, "任务失败：" + 原因);
            // Failures log at error level, unlike 任务完成 with a false flag.
            日志管理器.记录(分类, 日志管理器.日志级别.错误, 格式化);
        }

        public static void 任务跳过(string 方案ID, string 任务名称)
        {
            string 格式化 = 格式化消息(方案ID, 任务名称, "任务跳过（未启用）");
            日志管理器.记录(分类, 日志管理器.日志级别.信息, 格式化);
        }

        public static void 任务取消(string 方案ID, string 任务名称)
        {
            string 格式化 = 格式化消息(方案ID, 任务名称, "任务取消");
            // Cancellations log at warning level.
            日志管理器.记录(分类, 日志管理器.日志级别.警告, 格式化);
        }

        // ===== 辅助方法 =====
        private static string 格式化消息(string 方案ID, string 任务名称, string 消息)
        {
            // E.g. ID abc and task 登录 give "[abc] [登录] 任务启动"; an empty ID gives "[登录] 任务启动", and
            // when both are empty only the bare message remains.
            string 工作流 = string.IsNullOrEmpty(方案ID) ? "" : $"[{方案ID}] ";
            string 任务 = string.IsNullOrEmpty(任务名称) ? "" : $"[{任务名称}] ";
            return 工作流 + 任务 + 消息;
        }
    }
}
