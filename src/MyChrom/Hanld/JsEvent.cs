using System;
using System.Collections.Generic;
using CefSharp;

namespace MyChrom.Hanld
{
    /// <summary>
    /// 页面经 CefSharp.PostMessage 发来的消息：{ type, selector, x, y, state, stopId }
    /// </summary>
    public class WebMessage
    {
        public string Type { get; set; } = "";
        public string Selector { get; set; } = "";
        public string X { get; set; } = "";
        public string Y { get; set; } = "";
        public string State { get; set; } = "";
        public long StopId { get; set; }
    }

    /// <summary>
    /// 页面消息中转：浏览器的 JavascriptMessageReceived 挂到 Browser_JavascriptMessageReceived，
    /// 右键（type=contextmenu）的消息留作 鼠标右键交互()，所有消息经 GetMessBox 转发
    /// </summary>
    public static class JsEvent
    {
        private static WebMessage _右键消息;

        public static event Action<WebMessage> GetMessBox;

        /// <summary>最近一次在页面上右键的元素信息；页面未发来过则为 null</summary>
        public static WebMessage 鼠标右键交互() => _右键消息;

        public static void Browser_JavascriptMessageReceived(object sender, JavascriptMessageReceivedEventArgs e)
        {
            if (e.Message is not IDictionary<string, object> 字段) return;
            string 取(string 键) => 字段.TryGetValue(键, out var v) ? v?.ToString() ?? "" : "";
            long.TryParse(取("stopId"), out long stopId);
            var 消息 = new WebMessage { Type = 取("type"), Selector = 取("selector"), X = 取("x"), Y = 取("y"), State = 取("state"), StopId = stopId };
            if (消息.Type == "contextmenu") _右键消息 = 消息;
            GetMessBox?.Invoke(消息);
        }
    }
}
