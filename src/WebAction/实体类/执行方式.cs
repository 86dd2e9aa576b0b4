using System.ComponentModel;

namespace WebAction.实体类
{
    /// <summary>执行方式（7种，含智能）</summary>
    public enum 执行方式
    {
        /// <summary>系统自动选择</summary>
        [Description("智能")] 智能 = 0,

        /// <summary>在浏览器中执行网页API</summary>
        [Description("WebApi")] WebApi = 1,

        /// <summary>在浏览器中执行</summary>
        [Description("浏览器")] 浏览器 = 2,

        /// <summary>纯 HTTP 请求</summary>
        [Description("HTTP")] HTTP = 3,

        /// <summary>唤起本地 AI 模型</summary>
        [Description("本地AI")] 本地AI = 4,

        /// <summary>DeepSeek 远程 API</summary>
        [Description("DeepSeek")] DeepSeek = 5,

        /// <summary>系统级动作</summary>
        [Description("系统")] 系统 = 6,
    }
}
