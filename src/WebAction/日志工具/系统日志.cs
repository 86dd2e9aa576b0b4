/*
 * Two static logging facades, one for the system category and one for the browser category,
 * forward each message with a level to 日志管理器.记录. Overloads taking a component prefix the message
 * as [组件], and overloads taking an exception append its type name, message and stack trace on
 * separate lines. The two classes differ only in the category field.
 */
using System;

namespace WebAction.日志工具
{
    /// <summary>
    /// 系统日志工具类
    /// 用于记录系统相关操作日志
    /// </summary>
    public static class 系统日志
    {
        /// <summary>
        /// Fixed category for every call from this class.
        /// </summary>
        private static readonly 日志管理器.日志分类 分类 = 日志管理器.日志分类.系统;

        #region 信息日志

        public static void 信息(string 消息)
        {
            日志管理器.记录(分类, 日志管理器.日志级别.信息, 消息);
        }

        public static void 信息(string 组件, string 消息)
        {
            // E.g. 组件 "页面" with 消息 "加载完成" becomes "[页面] 加载完成".
            var 完整消息 = $"[{组件}] {消息}";
            日志管理器.记录(分类, 日志管理器.日志级别.信息, 完整消息);
        }

        #endregion

        #region 警告日志

        public static void 警告(string 消息)
        {
            日志管理器.记录(分类, 日志管理器.日志级别.警告, 消息);
        }

        public static void 警告(string 组件, string 消息)
        {
            var 完整消息 = $"[{组件}] {消息}";
            日志管理器.记录(分类, 日志管理器.日志级别.警告, 完整消息);
        }

        #endregion

        #region 错误日志

        public static void 错误(string 消息)
        {
            日志管理器.记录(分类, 日志管理器.日志级别.错误, 消息);
        }

        public static void 错误(string 消息, Exception ex)
        {
            // ex must not be null, since its members are read directly. An exception that was
            // never thrown has no stack trace, so that part comes out empty.
            var 完整消息 = $"{消息}\n异常类型: {ex.GetType().Name}\n异常消息: {ex.Message}\n堆栈跟踪:\n{ex.StackTrace}";
            日志管理器.记录(分类, 日志管理器.日志级别.错误, 完整消息);
        }

        public static void 错误(string 组件, string 消息)
        {
            var 完整消息 = $"[{组件}] {消息}";
            日志管理器.记录(分类, 日志管理器.日志级别.错误, 完整消息);
        }

        public static void 错误(string 组件, string 消息, Exception ex)
        {
            // Combines both formats: the [组件] prefix first, then the exception details.
            var 完整消息 = $"[{组件}] {消息}\n异常类型: {ex.GetType().Name}\n异常消息: {ex.Message}\n堆栈跟踪:\n{ex.StackTrace}";
            日志管理器.记录(分类, 日志管理器.日志级别.错误, 完整消息);
        }

        #endregion

        #region 调试日志

        public static void 调试(string 消息)
        {
            日志管理器.记录(分类, 日志管理器.日志级别.调试, 消息);
        }

        #endregion
    }

    /// <summary>
    /// 浏览器日志工具类
    /// 用于记录浏览器相关操作日志
    /// </summary>
    public static class 浏览器日志
    {
        /// <summary>
        /// The only difference from 系统日志: every entry goes to the browser category.
        /// </summary>
        private static readonly 日志管理器.日志分类 分类 = 日志管理器.日志分类.浏览器;

        #region 信息日志

        public static void 信息(string 消息)
        {
            日志管理器.记录(分类, 日志管理器.日志级别.信息, 消息);
        }

        public static void 信息(string 组件, string 消息)
        {
            var 完整消息 = $"[{组件}] {消息}";
            日志管理器.记录(分类, 日志管理器.日志级别.信息, 完整消息);
        }

        #endregion

        #region 警告日志

        public static void 警告(string 消息)
        {
            日志管理器.记录(分类, 日志管理器.日志级别.警告, 消息);
        }

        public static void 警告(string 组件, string 消息)
        {
            var 完整消息 = $"[{组件}] {消息}";
            日志管理器.记录(分类, 日志管理器.日志级别.警告, 完整消息);
        }

        #endregion

        #region 错误日志

        public static void 错误(string 消息)
        {
            日志管理器.记录(分类, 日志管理器.日志级别.错误, 消息);
        }

        public static void 错误(string 消息, Exception ex)
        {
            var 完整消息 = $"{消息}\n异常类型: {ex.GetType().Name}\n异常消息: {ex.Message}\n堆栈跟踪:\n{ex.StackTrace}";
            日志管理器.记录(分类, 日志管理器.日志级别.错误, 完整消息);
        }

        public static void 错误(string 组件, string 消息)
        {
            var 完整消息 = $"[{组件}] {消息}";
            日志管理器.记录(分类, 日志管理器.日志级别.错误, 完整消息);
        }

        public static void 错误(string 组件, string 消息, Exception ex)
        {
            // Same layout as the system version: component prefix, then exception type, message
            // and stack trace.
            var 完整消息 = $"[{组件}] {消息}\n异常类型: {ex.GetType().Name}\n异常消息: {ex.Message}\n堆栈跟踪:\n{ex.StackTrace}";
            日志管理器.记录(分类, 日志管理器.日志级别.错误, 完整消息);
        }

        #endregion

        #region 调试日志

        public static void 调试(string 消息)
        {
            日志管理器.记录(分类, 日志管理器.日志级别.调试, 消息);
        }

        #endregion
    }
}
