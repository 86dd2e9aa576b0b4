/*
 * The HTTP request action and the property-grid support types that edit it. HTTP请求 holds the URL,
 * method, content type, body, cookie, referer, timeout and redirect flag, plus the variable and
 * rule chain for the response. 浏览器HTTP请求 derives from it, is pinned to browser mode and hides the
 * cookie, referer and redirect settings. The body is a Http请求体集合: Http请求体集合转换器 shows it in the
 * grid through its ToString summary, and Http请求体集合编辑器 edits it in a modal tool window. Http请求方法转换器
 * limits the method to a fixed list. Http请求参数条目 holds one key/value pair and converts it to and
 * from a "====" line.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Newtonsoft.Json;
using WebAction.ActionForm;
using WebAction.右键菜单;
using WebAction.数据处理;

namespace WebAction.实体类.网络请求
{
    // ─────────── HTTP请求 ───────────
    public class HTTP请求 : 动作基类, I支持后处理
    {
        public override string 动作类型 => "HTTP请求";
        public override string 动作分类 => "网络请求";
        [Browsable(false)]
        public override 执行方式[] 支持的执行方式 => new[] { 执行方式.HTTP, 执行方式.浏览器 };

        /// <summary>
        /// The URL is the path summary and the method is the data summary, e.g. "POST".
        /// </summary>
        public override string 获取路径摘要() => 请求URL;
        public override string 获取数据摘要() => 请求方法;

        [Category("基本信息")]
        [DisplayName("执行方式")]
        [Description("HTTP = 独立客户端（速度快，不依赖浏览器）；浏览器 = 浏览器内核（自动携带 Cookie/Session）")]
        [TypeConverter(typeof(受限执行方式转换器))]
        public override 执行方式 执行方式 { get; set; } = 执行方式.HTTP;

        [Category("请求配置")]
        [必填]
        [DisplayName("请求 URL")]
        [Description("目标 URL，支持标签插值，如：https://api.example.com/[临时变量1]")]
        [TagEditor]
        public string 请求URL { get; set; } = "";

        [Category("请求配置")]
        [DisplayName("请求方法")]
        [Description("GET / POST / PUT / DELETE / PATCH / HEAD")]
        [TypeConverter(typeof(Http请求方法转换器))]
        public string 请求方法 { get; set; } = "POST";

        [Category("请求配置")]
        [DisplayName("Content-Type")]
        [Description("请求内容类型，如：application/x-www-form-urlencoded、application/json")]
        public string ContentType { get; set; } = "application/x-www-form-urlencoded";

        [Category("请求配置")]
        [DisplayName("请求体")]
        [Description("点击 [...] 配置请求体（支持 Form / JSON / Raw 模式）")]
        public Http请求体集合 请求体 { get; set; } = new Http请求体集合();

        [Category("请求配置")]
        [DisplayName("Cookie")]
        [Description("自定义 Cookie，留空时：HTTP模式不携带；浏览器模式自动携带浏览器 Cookie")]
        [TagEditor]
        public virtual string Cookie { get; set; } = "";

        [Category("请求配置")]
        [DisplayName("Referer")]
        [Description("请求来源地址，留空则不发送")]
        [TagEditor]
        public virtual string Referer { get; set; } = "";

        [Category("请求配置")]
        [DisplayName("超时(ms)")]
        [Description("请求超时时间，默认 30000ms（30秒）")]
        public int 超时ms { get; set; } = 30000;

        [Category("请求配置")]
        [DisplayName("允许自动跳转")]
        [Description("是否跟随 301/302 重定向，默认开启")]
        public virtual bool 允许自动跳转 { get; set; } = true;

        [Category("结果处理")]
        [DisplayName("结果保存变量")]
        [Description("将响应内容保存到指定临时变量，如：[临时变量1]，留空则不保存")]
        [VariableEditor]
        public string 结果保存变量 { get; set; } = "";

        [Category("结果处理")]
        [DisplayName("数据后处理")]
        [Description("对响应内容执行规则链处理，点击 [...] 配置")]
        public WebAction.数据处理.数据处理规则集合 后处理规则 { get; set; } = new WebAction.数据处理.数据处理规则集合();
    }

    public class Http请求方法转换器 : TypeConverter
    {
        private static readonly string[] _方法列表 = { "GET", "POST", "PUT", "DELETE", "PATCH", "HEAD" };
        public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx) => true;
        /// <summary>
        /// With the list exclusive, the grid shows a closed dropdown rather than free text. Only
        /// assignments made through the grid are limited to the six methods; code can still set any
        /// string.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx) => true;
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx)
            => new StandardValuesCollection(_方法列表);
    }

    // ─────────── Http请求体集合 ───────────
    [TypeConverter(typeof(Http请求体集合转换器))]
    [Editor(typeof(Http请求体集合编辑器), typeof(UITypeEditor))]
    public class Http请求体集合
    {
        [JsonProperty]
        public string 模式 { get; set; } = "Form"; // Form / Json / Raw

        [JsonProperty]
        public List<Http请求参数条目> 参数列表 { get; set; } = new List<Http请求参数条目>();

        [JsonProperty]
        public string 原始内容 { get; set; } = ""; // Json/Raw 模式下的原始 body

        /// <summary>
        /// None gives "（无请求体）". Form with 3 parameters gives "Form · 3 个参数", and Form with none
        /// gives "（未配置）" whatever 原始内容 holds. Any other mode uses 原始内容, e.g. Json with "{}" gives
        /// "Json · 2 字符", and an empty one gives "（未配置）".
        /// </summary>
        public override string ToString()
        {
            if (模式 == "None") return "（无请求体）";
            if (模式 == "Form")
            {
                if (参数列表.Count > 0) return $"Form · {参数列表.Count} 个参数";
                return "（未配置）";
            }
            if (!string.IsNullOrEmpty(原始内容)) return $"{模式} · {原始内容.Length} 字符";
            return "（未配置）";
        }
    }

    public class Http请求体集合转换器 : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext ctx, System.Type dst) => dst == typeof(string);
        /// <summary>
        /// Converts only to string: a null body shows "（未配置）", and any other value shows its
        /// ToString summary.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext ctx, System.Globalization.CultureInfo c, object v, System.Type dst)
            => v?.ToString() ?? "（未配置）";
    }

    public class Http请求体集合编辑器 : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx) => UITypeEditorEditStyle.Modal;

        public override object EditValue(ITypeDescriptorContext ctx, System.IServiceProvider provider, object value)
        {
            // A missing or wrong-typed value becomes a new empty body. Cancelling then returns
            // that new object, not null.
            var 旧值 = (value as Http请求体集合) ?? new Http请求体集合();

            // 取实际动作对象（解包必填包装代理）
            object 真实 = ctx?.Instance;
            // The grid may hand over a required-field wrapper, so it is unwrapped before the type
            // test; otherwise a wrapped HTTP请求 would take the body-only branch.
            if (真实 is WebAction.ActionForm.I必填包装代理 代理) 真实 = 代理.GetInner();

            // HTTP请求（含浏览器HTTP请求）把动作对象传给工具窗口
            if (真实 is 实体类.网络请求.HTTP请求 动作对象)
            {
                // This branch also matches 浏览器HTTP请求 because it derives from HTTP请求. The window
                // receives the whole action, not just the body.
                using var dlg = new 网页自动化助手.动作.ActionForm.HttpAction.Http请求工具窗口(动作对象);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // 通知属性网格 值已变化（中文摘要刷新，避免编辑时显示英文类型名）
                    var svc = provider?.GetService(typeof(System.ComponentModel.Design.IComponentChangeService)) as System.ComponentModel.Design.IComponentChangeService;
                    // Member, old and new values are all passed as null, so listeners learn only
                    // that the action changed.
                    svc?.OnComponentChanged(动作对象, null, null, null);
                    return dlg.结果请求体;
                }
                return 旧值;
            }

            // 其他场景只按请求体打开工具窗口
            using var dlg2 = new 网页自动化助手.动作.ActionForm.HttpAction.Http请求工具窗口(旧值);
            if (dlg2.ShowDialog() == DialogResult.OK) return dlg2.结果请求体;
            return 旧值;
        }
    }

    // ─────────── Http请求参数条目 ───────────
    public class Http请求参数条目
    {
        public string Key { get; set; } = "";
        public string Value { get; set; } = "";
        public List<WebAction.数据处理.规则存储对象> 处理规则 { get; set; } = new List<WebAction.数据处理.规则存储对象>();

        /// <summary>
        /// Key "a" and Value "b" give "a====b".
        /// </summary>
        public string ToLine() => $"{Key}===={Value}";

        /// <summary>
        /// Blank input, or a line without "====", gives null. For "k ==== x====y" the parts are "k
        /// ", " x" and "y": Key becomes "k", Value keeps " x", and "y" is dropped. 处理规则 stays
        /// empty.
        /// </summary>
        public static Http请求参数条目 FromLine(string line)
        {
            if (string.IsNullOrWhiteSpace(line)) return null;

            var parts = line.Split(new[] { "====" }, System.StringSplitOptions.None);
            if (parts.Length < 2) return null;

            return new Http请求参数条目
            {
                Key = parts[0].Trim(),
                Value = parts[1]   // Value 不做 Trim，保留原始空格
            };
        }
    }

    // ─────────── 浏览器HTTP请求（预设执行方式=浏览器）───────────
    public class 浏览器HTTP请求 : HTTP请求
    {
        public override string 动作类型 => "浏览器HTTP请求";
        public override string 动作分类 => "网络请求";

        [Browsable(false)]
        public override 执行方式[] 支持的执行方式 => new[] { 执行方式.浏览器 };

        [Category("基本信息")]
        [DisplayName("执行方式")]
        [Description("浏览器内核发送请求，自动携带当前浏览器的 Cookie/Session，不受 CORS 限制")]
        [TypeConverter(typeof(受限执行方式转换器))]
        public override 执行方式 执行方式 { get; set; } = 执行方式.浏览器;

        // 浏览器 fetch 不允许手动设 Cookie，隐藏以下属性
        [Browsable(false)]
        public override string Cookie { get; set; } = "";
        [Browsable(false)]
        public override string Referer { get; set; } = "";
        [Browsable(false)]
        public override bool 允许自动跳转 { get; set; } = true;
    }
}
