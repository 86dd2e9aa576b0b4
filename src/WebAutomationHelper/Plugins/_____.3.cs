using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Windows.Forms;
using CefSharp;
using CefSharp.WinForms;
using WebAutomationHelper;

namespace WebAutomationHelper.Plugins
{
    public partial class 元素选择器 : Form
    {
    }

    // iframe定位辅助类
    public static class IframePathHelper
    {
        // 检测选择器是否跨iframe
        public static bool IsIframeSelector(string selector)
        {
            if (string.IsNullOrEmpty(selector)) return false;
            string clean = selector.Contains("||") ? selector.Split(new[] { "||" }, StringSplitOptions.None)[0].Trim() : selector;
            // 以 " > " 分隔包含 iframe 段即为跨 iframe 路径
            var segs = clean.Split(new[] { " > " }, StringSplitOptions.RemoveEmptyEntries);
            // The last segment is never checked, since a selector that ends on an iframe targets
            // the frame element itself and does not pass through it.
            for (int i = 0; i < segs.Length - 1; i++)
            {
                if (IsIframeSegment(segs[i])) return true;
            }
            return false;
        }

        private static bool IsIframeSegment(string segment)
        {
            if (string.IsNullOrWhiteSpace(segment)) return false;
            string s = segment.Trim().ToLowerInvariant();
            // Counts as a frame segment only when "iframe" stands alone or is followed by an id,
            // class, attribute or pseudo selector, so a tag such as "iframes" or "iframe-box" is
            // not taken for a frame.
            return s.StartsWith("iframe") && (s.Length == 6 || s[6] == '#' || s[6] == '.' || s[6] == '[' || s[6] == ':');
        }

        // 提取iframe穿透信息和内部路径
        public static (string iframeChain, string innerPath, int pierceIndex) ParseIframePath(string selector)
        {
            string iframeChain = "";
            string innerPath = selector;
            int pierceIndex = 0;

            if (string.IsNullOrEmpty(selector)) return (iframeChain, innerPath, pierceIndex);

            // 提取 "||" 之后的穿透索引
            string clean = selector;
            if (selector.Contains("||"))
            {
                var parts = selector.Split(new[] { "||" }, StringSplitOptions.None);
                clean = parts[0].Trim();
                // A non-numeric index leaves pierceIndex at 0, because TryParse writes 0 when it
                // fails.
                if (parts.Length >= 2) int.TryParse(parts[1].Trim(), out pierceIndex);
            }

            // 找到最后一个 iframe 在路径中的位置
            var segs = clean.Split(new[] { " > " }, StringSplitOptions.RemoveEmptyEntries);
            int lastIframeIdx = -1;
            for (int i = 0; i < segs.Length - 1; i++)
            {
                if (IsIframeSegment(segs[i])) lastIframeIdx = i;
            }
            // With no frame, the original selector comes back whole, including any "||" suffix.
            if (lastIframeIdx < 0) return (iframeChain, innerPath, pierceIndex);

            iframeChain = string.Join(" > ", segs.Take(lastIframeIdx + 1));
            // The loop stops before the last segment, so a path always remains after the last
            // frame and "body" serves only as a fallback.
            innerPath = lastIframeIdx + 1 < segs.Length ? string.Join(" > ", segs.Skip(lastIframeIdx + 1)) : "body";
            return (iframeChain, innerPath, pierceIndex);
        }
    }
}
