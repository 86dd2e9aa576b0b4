/*
 * Defines the settings for clicking a random image inside an area and how they appear in a
 * property grid. The editable values are the area path, a lookup timeout and an optional post-run
 * wait. 过滤子类字段 hides the wait settings until the wait is turned on, and shows 期望内容 only for the
 * three content-comparison modes. Both path fields are wrapped in 元素路径属性描述符.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Encodings.Web;
using System.Text.Json.Serialization;
using WebAction.右键菜单;

namespace WebAction.实体类.鼠标操作;

public class 区域图片随机点击 : 动作基类, I支持执行后等待,I等待稳定基础
{
    public override string 动作类型 => "区域图片随机点击";
    public override string 动作分类 => "鼠标操作";

    [Browsable(false)]
    public override 执行方式[] 支持的执行方式 => [执行方式.智能, 执行方式.WebApi, 执行方式.浏览器];

    [Browsable(true)]
    public override 执行方式 执行方式 { get; set; }

    [Category("动作参数"), DisplayName("元素路径"), Description("目标区域的CSS选择器路径，在该区域内随机点击一张图片"), 必填]
    public string 元素路径 { get; set; } = "";

    [Category("动作参数"), DisplayName("查找超时(ms)")]
    public int 查找超时ms { get; set; } = 5000;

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

    /// <summary>
    /// The list summary shows only the area selector.
    /// </summary>
    public override string 获取路径摘要() => 元素路径;

    protected override List<PropertyDescriptor> 过滤子类字段(PropertyDescriptorCollection all)
    {
        List<PropertyDescriptor> result = new();
        foreach (PropertyDescriptor p in all)
        {
            // The `or` pattern binds tighter than `&&`, so this reads as "name is one of the six
            // wait fields, and the wait is off"; 启用等待稳定 itself stays visible so it can be switched
            // on.
            if (p.Name is "等待模式" or "期望内容" or "等待稳定元素路径" or "等待稳定间隔ms" or "等待稳定次数" or "等待稳定超时ms" && !启用等待稳定)
                continue;
            // Example: with the wait on and the mode 内容稳定, 期望内容 is dropped; with 内容包含 it is kept.
            if (p.Name is "期望内容" && 启用等待稳定 && this.等待模式 is not(等待模式.内容等于 or 等待模式.内容包含 or 等待模式.内容不等于))
                continue;
            // Wraps the element path and the monitor path so they get the element-path
            // descriptor's behaviour in the grid.
            if (p.Name is "等待稳定元素路径" or "元素路径")
                result.Add(new 元素路径属性描述符(p));
            else
                result.Add(p);
        }
        return result;
    }
}
