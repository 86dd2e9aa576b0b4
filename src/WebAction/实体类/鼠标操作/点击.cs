/*
 * Declares the click and hover steps, which share one shape. The target is found either by CSS
 * selector in 元素路径 or by matching the 截图数据 image against a page screenshot, as chosen by 定位方式, and
 * an optional wait can run afterwards. In 浏览器执行器 both share one case that takes the centre of the
 * element's bounding box, or of the screenshot match, and sends a click sequence or a mouse move
 * there. 过滤子类字段 passes 定位方式 and the wait settings to 等待字段过滤 to narrow the grid's fields.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using WebAction.ActionForm;

namespace WebAction.实体类.鼠标操作;

/// <summary>
/// Clicks the element at 元素路径, or the spot where 截图数据 matches the page screenshot, then can
/// wait for a condition.
/// </summary>
public class 点击 : 动作基类, I支持执行后等待, I等待稳定基础, I支持截图定位
{
    public override string 动作类型 => "点击";
    public override string 动作分类 => "鼠标操作";

    [Browsable(false)]
    public override 执行方式[] 支持的执行方式 => [执行方式.智能, 执行方式.WebApi, 执行方式.浏览器];

    [Browsable(true)]
    public override 执行方式 执行方式 { get; set; }

    /// <summary>
    /// RefreshProperties.All makes the grid re-read the whole property list after a change, so
    /// 过滤子类字段 runs again with the new 定位方式.
    /// </summary>
    [Category("动作参数"), DisplayName("定位方式"), Description("元素路径=按CSS选择器定位；截图匹配=在页面截图中查找截图位置（走浏览器执行）"),
     TypeConverter(typeof(枚举中文转换器)), RefreshProperties(RefreshProperties.All)]
    public 定位方式 定位方式 { get; set; }

    /// <summary>
    /// The index that ParseSelectorWithIndex reads from the text picks among the querySelectorAll
    /// matches, and 0 is used when there is none.
    /// </summary>
    [Category("动作参数"), DisplayName("元素路径"), Description("目标元素的CSS选择器路径，支持 selector||index 格式")]
    public string 元素路径 { get; set; } = "";

    /// <summary>
    /// For screenshot matching, the browser executor retakes a viewport screenshot every 300 ms
    /// until 查找超时ms runs out. It divides the match position by devicePixelRatio to get the
    /// CSS-pixel point it clicks.
    /// </summary>
    [Category("动作参数"), DisplayName("截图"), Description("定位方式为截图匹配时，在页面截图中查找此图片并点击其中心"),
     Editor(typeof(截图选择器UITypeEditor), typeof(UITypeEditor)), TypeConverter(typeof(截图数据转换器))]
    public string 截图数据 { get; set; } = "";

    /// <summary>
    /// In the executor this limit covers both the element polling and the screenshot search.
    /// </summary>
    [Category("动作参数"), DisplayName("查找超时(ms)")]
    public int 查找超时ms { get; set; } = 5000;

    // ══ 执行后等待 ═══════════════════════════════════════════════════════════

    [Category("执行后等待"), DisplayName("启用执行后等待"), Description("执行成功后等待指定条件满足，适用于点击后等弹框出现/页面恢复")]
    public bool 启用等待稳定 { get; set; }

    [Category("执行后等待"), DisplayName("等待模式"), Description("内容稳定/元素出现/元素消失/内容等于/内容包含/内容不等于/元素可见/元素不可见"),
     TypeConverter(typeof(枚举中文转换器))]
    public 等待模式 等待模式 { get; set; }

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

    /// <summary>
    /// With 截图匹配 the summary shows a fixed marker, since 元素路径 is not used to locate the target
    /// then.
    /// </summary>
    public override string 获取路径摘要() => 定位方式 == 定位方式.截图匹配 ? "[截图匹配]" : 元素路径;

    /// <summary>
    /// Unlike the steps without a 定位方式 setting, this passes the step's own 定位方式, so the filter sees
    /// the chosen location mode.
    /// </summary>
    protected override List<PropertyDescriptor> 过滤子类字段(PropertyDescriptorCollection all) => 等待字段过滤.过滤(base.过滤子类字段(all), 定位方式, 启用等待稳定, 等待模式);
}

/// <summary>
/// Moves the mouse onto the element at 元素路径, or onto the screenshot match, without clicking.
/// </summary>
public class 鼠标悬停 : 动作基类, I支持执行后等待, I等待稳定基础, I支持截图定位
{
    /// <summary>
    /// Hover shares the click case in the executor and differs only in sending a mouse move instead
    /// of the click sequence.
    /// </summary>
    public override string 动作类型 => "鼠标悬停";
    public override string 动作分类 => "鼠标操作";

    [Browsable(false)]
    public override 执行方式[] 支持的执行方式 => [执行方式.智能, 执行方式.WebApi, 执行方式.浏览器];

    [Browsable(true)]
    public override 执行方式 执行方式 { get; set; }

    [Category("动作参数"), DisplayName("定位方式"), Description("元素路径=按CSS选择器定位；截图匹配=在页面截图中查找截图位置（走浏览器执行）"),
     TypeConverter(typeof(枚举中文转换器)), RefreshProperties(RefreshProperties.All)]
    public 定位方式 定位方式 { get; set; }

    [Category("动作参数"), DisplayName("元素路径"), Description("悬停目标元素的CSS选择器路径，支持 selector||index 格式")]
    public string 元素路径 { get; set; } = "";

    [Category("动作参数"), DisplayName("截图"), Description("定位方式为截图匹配时，在页面截图中查找此图片并悬停在其中心"),
     Editor(typeof(截图选择器UITypeEditor), typeof(UITypeEditor)), TypeConverter(typeof(截图数据转换器))]
    public string 截图数据 { get; set; } = "";

    [Category("动作参数"), DisplayName("查找超时(ms)")]
    public int 查找超时ms { get; set; } = 5000;

    // ══ 执行后等待 ═══════════════════════════════════════════════════════════

    [Category("执行后等待"), DisplayName("启用执行后等待"), Description("执行成功后等待指定条件满足，适用于悬停后等下拉菜单出现")]
    public bool 启用等待稳定 { get; set; }

    [Category("执行后等待"), DisplayName("等待模式"), Description("内容稳定/元素出现/元素消失/内容等于/内容包含/内容不等于/元素可见/元素不可见"),
     TypeConverter(typeof(枚举中文转换器))]
    public 等待模式 等待模式 { get; set; }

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

    /// <summary>
    /// Same summary rule as 点击: a fixed marker for 截图匹配, otherwise the selector.
    /// </summary>
    public override string 获取路径摘要() => 定位方式 == 定位方式.截图匹配 ? "[截图匹配]" : 元素路径;

    protected override List<PropertyDescriptor> 过滤子类字段(PropertyDescriptorCollection all) => 等待字段过滤.过滤(base.过滤子类字段(all), 定位方式, 启用等待稳定, 等待模式);
}
