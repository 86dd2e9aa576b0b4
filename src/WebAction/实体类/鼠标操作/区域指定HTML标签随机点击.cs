/*
 * Defines the settings for randomly clicking an element of a chosen tag inside an area. It can
 * optionally save the clicked element's text to a variable, and it carries the same post-run wait
 * settings as the other mouse actions. The tag field offers a suggested list through HTML标签转换器 but
 * also accepts free text. 过滤子类字段 decides which properties the grid shows: the wait fields appear
 * only when the wait is enabled, 期望内容 appears only for comparison modes, and both path fields are
 * wrapped in 元素路径属性描述符.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Encodings.Web;
using System.Text.Json.Serialization;
using WebAction.右键菜单;

namespace WebAction.实体类.鼠标操作;

public class 区域指定HTML标签随机点击 : 动作基类, I支持执行后等待,I等待稳定基础, I支持保存变量
{
    public override string 动作类型 => "区域指定HTML标签随机点击";
    public override string 动作分类 => "鼠标操作";

    [Browsable(false)]
    public override 执行方式[] 支持的执行方式 => [执行方式.智能, 执行方式.WebApi, 执行方式.浏览器];

    [Browsable(true)]
    public override 执行方式 执行方式 { get; set; }

    // ══ 执行后等待 ═══════════════════════════════════════════════════════════

    [Category("执行后等待"), DisplayName("启用执行后等待"), Description("执行成功后等待指定条件满足")]
    public bool 启用等待稳定 { get; set; }

    [Category("执行后等待"), DisplayName("等待模式"), Description("内容稳定/元素出现/元素消失/内容等于/内容包含/内容不等于/元素可见/元素不可见"),
     TypeConverter(typeof(枚举中文转换器))]
    public 等待模式 等待模式 { get; set; }

    [Category("动作参数"), DisplayName("元素路径"), Description("目标区域的CSS选择器路径"), 必填]
    public string 元素路径 { get; set; } = "";

    /// <summary>
    /// The default "img" makes this behave like 区域图片随机点击 until another tag is chosen.
    /// </summary>
    [Category("动作参数"), DisplayName("HTML标签"), Description("在区域内随机点击的HTML标签名，可从下拉选择或手动输入自定义标签"),
     TypeConverter(typeof(HTML标签转换器))]
    public string HTML标签 { get; set; } = "img";

    [Category("动作参数"), DisplayName("排除文本"),
     Description("排除 innerText 包含指定文字的元素，多个用英文逗号分隔，如：已选择,已完成,禁用。留空则不排除。")]
    public string 排除文本 { get; set; } = "";

    [Category("动作参数"), DisplayName("查找超时(ms)")]
    public int 查找超时ms { get; set; } = 5000;

    [Category("动作参数"), DisplayName("保存到变量"), Description("将被点击元素的 innerText 保存到指定变量，如：[临时变量1]，留空则不保存"), VariableEditor]
    public string 保存到变量 { get; set; } = "";

    public override string 获取路径摘要() => 元素路径;
    /// <summary>
    /// For example, with 保存到变量 set to "[临时变量1]" the summary is "→[临时变量1]"; when nothing is set it
    /// is empty, with no arrow.
    /// </summary>
    public override string 获取数据摘要() {
        if (!string.IsNullOrEmpty(保存到变量)) return $"→{保存到变量}";
        return "";
    }

    [Category("执行后等待"), DisplayName("期望内容"), Description("等待模式为[内容等于/包含/不等于]时填写")]
    public string 期望内容 { get; set; } = "";

    [Category("执行后等待"), DisplayName("监控元素路径"), Description("要监控的元素CSS选择器，留空则使用元素路径")]
    public string 等待稳定元素路径 { get; set; } = "";

    [Category("执行后等待"), DisplayName("检测间隔(ms)"), Description("每隔多少毫秒检测一次，默认500ms")]
    public int 等待稳定间隔ms { get; set; } = 500;

    [Category("执行后等待"), DisplayName("判定次数"), Description("连续多少次满足条件才通过，默认2次")]
    public int 等待稳定次数 { get; set; } = 2;

    [Category("执行后等待"), DisplayName("最大等待(ms)"), Description("超过此时间：内容稳定模式强制放行，其他模式触发失败，默认60000ms")]
    public int 等待稳定超时ms { get; set; } = 60000;

    protected override List<PropertyDescriptor> 过滤子类字段(PropertyDescriptorCollection all)
    {
        List<PropertyDescriptor> result = new();
        foreach (PropertyDescriptor p in all)
        {
            // Reads as (name is one of the six wait fields) && wait disabled, because `or`
            // patterns group before `&&`. The enable switch is not in the list, so it is always
            // shown.
            if (p.Name is "等待模式" or "期望内容" or "等待稳定元素路径" or "等待稳定间隔ms" or "等待稳定次数" or "等待稳定超时ms" && !启用等待稳定)
                continue;
            // Only reached when the wait is enabled. 期望内容 is kept only for 内容等于, 内容包含 and 内容不等于;
            // for example, 元素可见 hides it.
            if (p.Name is "期望内容" && 启用等待稳定 && this.等待模式 is not(等待模式.内容等于 or 等待模式.内容包含 or 等待模式.内容不等于))
                continue;
            // The area path and the monitor path both get the element-path descriptor. 保存到变量 and
            // HTML标签 pass through unchanged.
            if (p.Name is "等待稳定元素路径" or "元素路径")
                result.Add(new 元素路径属性描述符(p));
            else
                result.Add(p);
        }
        return result;
    }
}

/// <summary>
/// Suggests common tag names in a drop-down while still letting the user type any string.
/// </summary>
public class HTML标签转换器 : StringConverter
{
    private static readonly string[] _标签列表 =
    {
        // 文本结构
        "p", "span", "div", "h1", "h2", "h3", "h4", "h5", "h6",
        // 行内语义
        "strong", "em", "b", "i", "label",
        // 媒体
        "img", "video", "audio", "canvas", "svg",
        // 交互
        "a", "button", "input", "select", "textarea",
        // 列表 & 表格
        "li", "ul", "ol", "dt", "dd", "td", "th", "tr",
        // 容器
        "section", "article", "aside", "header", "footer", "nav", "figure", "figcaption", "blockquote",
        // 其他
        "pre", "code"
    };
    public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx) => true;
    /// <summary>
    /// Returning false makes the list non-exclusive, so a tag not in _标签列表, such as a custom
    /// element name, is still accepted.
    /// </summary>
    public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx) => false;
    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx)
        => new(_标签列表);
}
