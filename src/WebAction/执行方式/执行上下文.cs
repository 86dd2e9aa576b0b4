/*
 * Defines the state executors share during a run, the factory that hands out executor instances,
 * and the result type every executor returns. 执行上下文 carries the optional browser, the logging and
 * UI callbacks, and the 标签上下文 that 动作适配器 uses for tag replacement. 执行器工厂 keeps one static instance
 * per executor, so every caller shares the same objects.
 */
using System;
using System.Drawing;
using CefSharp.WinForms;
using MyChrom.Entity;
using MyChrom.Entity.TemporaryData;
using WebAction.实体类;
using WebAction.标签变数据;
using WebAction.脚本具体方法;
using WebAction.数据处理;
using WebAction.执行方式.执行器;

namespace WebAction.执行方式
{
    /// <summary>
    /// 统一执行上下文，所有执行器通过此对象读写运行时状态
    /// </summary>
    public class 执行上下文
    {
        /// <summary>浏览器实例，WebApi 执行器需要，HTTP 执行器不使用</summary>
        public ChromiumWebBrowser? 浏览器 { get; set; }

        /// <summary>日志委托，执行器仅写这里，不碰 Form 控件</summary>
        public Action<string>? 日志 { get; set; }

        /// <summary>带颜色的日志委托，执行过程里的常规日志默认淡灰</summary>
        public Action<string, Color>? 彩色日志 { get; set; }

        /// <summary>执行完成后通知调用方显示标题灰色覆盖层</summary>
        public Action<临时标题>? 标题切换回调 { get; set; }

        /// <summary>执行完成后通知调用方刷新正文显示</summary>
        public Action<文章>? 文章切换回调 { get; set; }

        /// <summary>打开/刷新文章时通知调用方清空数据变量区</summary>
        public Action? 变量清空回调 { get; set; }

        /// <summary>统一日志入口</summary>
        public void Log(string msg) => 日志?.Invoke(msg);
        /// <summary>
        /// Colored output is used when available; otherwise the message goes to the plain log
        /// without its color, and with neither sink set it is dropped.
        /// </summary>
        public void Log(string msg, Color color)
        {
            if (彩色日志 != null) 彩色日志(msg, color);
            else 日志?.Invoke(msg);
        }

        /// <summary>统一标签上下文，循环开始时创建，循环内所有动作共享</summary>
        public 标签上下文 标签上下文 { get; set; } = new 标签上下文();
    }

    /// <summary>
    /// 执行器工厂
    /// 根据 执行方式 枚举选用对应执行器
    /// 执行动作用 执行器工厂.获取默认()
    /// </summary>
    public static class 执行器工厂
    {
        public static I动作执行器 获取默认() => _智能;

        /// <summary>
        /// Any 执行方式 value not listed here, including an undefined numeric one, falls back to the
        /// smart executor, the same instance 获取默认 returns.
        /// </summary>
        public static I动作执行器 获取(WebAction.实体类.执行方式 方式) => 方式 switch
        {
            WebAction.实体类.执行方式.WebApi => _webApi,
            WebAction.实体类.执行方式.浏览器 => _浏览器,
            WebAction.实体类.执行方式.HTTP => _http,
            WebAction.实体类.执行方式.本地AI => _本地AI,
            WebAction.实体类.执行方式.DeepSeek => _deepSeek,
            WebAction.实体类.执行方式.系统 => _系统,
            _ => _智能
        };

        /// <summary>
        /// Each instance is reused for every action, so any per-call state an executor kept in
        /// fields would be shared between calls.
        /// </summary>
        private static readonly 智能执行器 _智能 = new();
        private static readonly WebApi执行器 _webApi = new();
        private static readonly 浏览器执行器 _浏览器 = new();
        private static readonly HTTP执行器 _http = new();
        private static readonly 本地AI执行器 _本地AI = new();
        private static readonly DeepSeek执行器 _deepSeek = new();
        private static readonly 系统执行器 _系统 = new();
    }

    /// <summary>统一操作结果</summary>
    public class 执行结果
    {
        public bool 成功 { get; set; }
        public string 返回值 { get; set; } = "";
        public string 错误信息 { get; set; } = "";
        public string 执行方式标签 { get; set; } = "";

        /// <summary>
        /// Neither factory sets 执行方式标签, which stays "" unless assigned afterwards; OK leaves 错误信息
        /// empty and Fail leaves 返回值 empty.
        /// </summary>
        public static 执行结果 OK(string 返回值 = "") =>
            new() { 成功 = true, 返回值 = 返回值 };
        public static 执行结果 Fail(string 错误信息) =>
            new() { 成功 = false, 错误信息 = 错误信息 };
    }
}
