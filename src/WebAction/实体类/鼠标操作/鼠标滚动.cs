/*
 * Declares two mouse steps that can wait afterwards: wheel scrolling and clicking by text. In the
 * browser executor, scrolling finds a point on the element (scrolled into view), or the viewport
 * centre when no path is set, and can move the mouse there first. It then sends the wheel event at
 * the centre of the container when one is set, or at that point otherwise. 根据字符点击 is limited to
 * WebApi, and the browser executor has no case for it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using WebAction.右键菜单;

namespace WebAction.实体类.鼠标操作;

/// <summary>
/// Turns the mouse wheel by 滚动量 pixels over the element, or over the scroll container when one is
/// given; positive scrolls down, negative up.
/// </summary>
public class 鼠标滚动 : 动作基类, I支持执行后等待, I等待稳定基础
{
    public override string 动作类型 => "鼠标滚动";
    public override string 动作分类 => "鼠标操作";

    /// <summary>
    /// WebApi is not listed, unlike 点击 and 鼠标悬停, so scrolling runs only through 智能 or 浏览器.
    /// </summary>
    [Browsable(false)]
    public override 执行方式[] 支持的执行方式 => [执行方式.智能, 执行方式.浏览器];

    [Browsable(true)]
    public override 执行方式 执行方式 { get; set; }

    [Category("动作参数"), DisplayName("元素路径"), Description("鼠标所在元素的CSS选择器路径，留空则在页面中央滚动")]
    public string 元素路径 { get; set; } = "";

    /// <summary>
    /// The executor receives the amount as text and scrolls 0 when it does not parse as an int.
    /// </summary>
    [Category("动作参数"), DisplayName("滚动量(px)"), Description("滚轮滚动的像素数，正数向下，负数向上，默认500")]
    public int 滚动量 { get; set; } = 500;

    [Category("动作参数"), DisplayName("启用悬停"), Description("滚动前先把鼠标移到元素上（触发悬停效果，如悬停才出现的滚动区）")]
    public bool 启用悬停 { get; set; }

    /// <summary>
    /// The executor locates this container without scrolling it into view, while the element point
    /// is scrolled to the viewport centre first.
    /// </summary>
    [Category("动作参数"), DisplayName("滚动容器路径"), Description("要滚动的容器CSS选择器，留空则滚动元素所在区域")]
    public string 滚动容器路径 { get; set; } = "";

    // ══ 执行后等待 ═══════════════════════════════════════════════════════════

    [Category("执行后等待"), DisplayName("启用执行后等待"), Description("执行成功后等待指定条件满足，适用于滚动后等懒加载内容出现")]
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
    /// The container wins when set, since that is where the wheel turns; for example 元素路径 "#list"
    /// with container ".wrap" summarises as ".wrap".
    /// </summary>
    public override string 获取路径摘要() => string.IsNullOrEmpty(滚动容器路径) ? 元素路径 : 滚动容器路径;
    /// <summary>
    /// For example, -300 shows as "-300px".
    /// </summary>
    public override string 获取数据摘要() => $"{滚动量}px";

    /// <summary>
    /// There is no 定位方式 setting here, so the fixed 元素路径 mode goes to the filter.
    /// </summary>
    protected override List<PropertyDescriptor> 过滤子类字段(PropertyDescriptorCollection all) => 等待字段过滤.过滤(base.过滤子类字段(all), 定位方式.元素路径, 启用等待稳定, 等待模式);
}

/// <summary>
/// Clicks the element inside the area whose text contains 目标文字; runs only through WebApi.
/// </summary>
public class 根据字符点击 : 动作基类, I支持执行后等待, I等待稳定基础
{
    public override string 动作类型 => "根据字符点击";
    public override string 动作分类 => "鼠标操作";

    [Browsable(false)]
    public override 执行方式[] 支持的执行方式 => [执行方式.WebApi];

    /// <summary>
    /// ReadOnly keeps the only listed mode selected; 浏览器执行器 has no case for this 动作类型 and would
    /// throw its 未实现 exception.
    /// </summary>
    [ReadOnly(true)]
    public override 执行方式 执行方式 { get; set; } = 执行方式.WebApi;

    [Category("动作参数"), DisplayName("元素路径"), Description("查找范围的CSS选择器路径，在该区域内查找包含目标文字的元素"), 必填]
    public string 元素路径 { get; set; } = "";

    [Category("动作参数"), DisplayName("目标文字"), Description("要点击的元素所包含的文字，支持标签插值"), 必填, TagEditor]
    public string 目标文字 { get; set; } = "";

    // ══ 执行后等待 ═══════════════════════════════════════════════════════════

    [Category("执行后等待"), DisplayName("启用执行后等待"), Description("执行成功后等待指定条件满足")]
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

    public override string 获取路径摘要() => 元素路径;
    public override string 获取数据摘要() => 目标文字;

    /// <summary>
    /// Same fixed 元素路径 mode as for scrolling, since this step locates only by selector.
    /// </summary>
    protected override List<PropertyDescriptor> 过滤子类字段(PropertyDescriptorCollection all) => 等待字段过滤.过滤(base.过滤子类字段(all), 定位方式.元素路径, 启用等待稳定, 等待模式);
}
