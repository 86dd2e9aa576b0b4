/*
 * Maps the action category names to the action names inside each, and each action name to a new
 * instance of its action class. It also supplies an enum converter that shows and accepts each
 * value's Description text. A caller picks a category from 所有分类, lists its actions with 获取动作列表,
 * and passes one of those names to 创建. The two switches are kept in step only by their string
 * literals, so a name added to one must be added to the other with exactly the same spelling.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using WebAction.实体类.数据获取;
using WebAction.实体类.数据输入;
using WebAction.实体类.表单控件;
using WebAction.实体类.页面操作;
using WebAction.实体类.弹窗处理;
using WebAction.实体类.流程控制;
using WebAction.实体类.系统操作;

namespace WebAction.实体类;

public static class 动作工厂
{
    /// <summary>
    /// Matching is exact and case-sensitive. Any category not listed, such as a misspelled one,
    /// gives an empty array rather than null, so callers can loop over the result without checking
    /// it.
    /// </summary>
    public static string[] 获取动作列表(string 分类) => 分类 switch
    {
        "鼠标操作" => ["点击", "鼠标悬停", "区域指定HTML标签随机点击", "区域图片随机点击", "滚动到指定位置", "鼠标滚动", "根据字符点击"],
        "数据输入" => ["设置数据", "设置追加数据", "逐字输入", "变量式路径输入", "设置HTML"],
        "数据获取" => ["获取数据", "获取元素文本内容", "全选获取数据", "获取外部HTML", "获取内部HTML", "获取区域图片", "获取区链接", "获取当前URL", "本地AI获取数据", "DeepSeek获取数据"],
        "表单控件" => ["下拉选择", "下拉随机选择"],
        "弹窗处理" => ["弹窗自动确定", "弹窗自动拒绝", "输入框自动确定输入", "输入框自动拒绝"],
        "网络请求" => ["HTTP请求", "浏览器HTTP请求"],
        "页面操作" => ["打开URL", "刷新页面", "本地上传"],
        "系统操作" => ["切换文章", "切换标题", "清空临时变量", "保存变量为txt"],
        "流程控制" => ["循环开始", "循环结束"],
        _ => []
    };

    /// <summary>
    /// Every name returned by 获取动作列表 has an arm here. Any other string falls to the last arm and
    /// returns null, so callers must check the result before using it.
    /// </summary>
    public static 动作基类 创建(string 动作类型) => 动作类型 switch
    {
        "点击" => new WebAction.实体类.鼠标操作.点击(),
        "鼠标悬停" => new WebAction.实体类.鼠标操作.鼠标悬停(),
        "区域指定HTML标签随机点击" => new WebAction.实体类.鼠标操作.区域指定HTML标签随机点击(),
        "区域图片随机点击" => new WebAction.实体类.鼠标操作.区域图片随机点击(),
        "滚动到指定位置" => new WebAction.实体类.鼠标操作.滚动到指定位置(),
        "鼠标滚动" => new WebAction.实体类.鼠标操作.鼠标滚动(),
        "根据字符点击" => new WebAction.实体类.鼠标操作.根据字符点击(),
        "设置数据" => new 设置数据(),
        "设置追加数据" => new 设置追加数据(),
        "逐字输入" => new 逐字输入(),
        "变量式路径输入" => new 变量式路径输入(),
        "设置HTML" => new 设置HTML(),
        "获取数据"           => new 获取数据(),
        "本地AI获取数据"     => new 本地AI获取数据(),
        "DeepSeek获取数据"   => new DeepSeek获取数据(),
        "获取元素文本内容"   => new 获取元素文本内容(),
        "全选获取数据"       => new 全选获取数据(),
        "获取外部HTML"     => new 获取外部HTML(),
        "获取内部HTML"     => new 获取内部HTML(),
        "获取区域图片"     => new 获取区域图片(),
        "获取区链接"       => new 获取区链接(),
        "获取当前URL"       => new 获取当前URL(),
        "下拉选择" => new 下拉选择(),
        "下拉随机选择" => new 下拉随机选择(),
        "弹窗自动确定" => new 弹窗自动确定(),
        "弹窗自动拒绝" => new 弹窗自动拒绝(),
        "输入框自动确定输入" => new 输入框自动确定输入(),
        "输入框自动拒绝" => new 输入框自动拒绝(),
        "HTTP请求" => new 网络请求.HTTP请求(),
        "浏览器HTTP请求" => new 网络请求.浏览器HTTP请求(),
        "打开URL" => new 打开URL(),
        "刷新页面" => new 刷新页面(),
        "本地上传" => new 本地上传(),
        "切换文章" => new 切换文章(),
        "切换标题" => new 切换标题(),
        "清空临时变量"             => new 清空临时变量(),
        "保存变量为txt"            => new 保存变量为txt(),
        "循环开始"                 => new 循环开始(),
        "循环结束"                 => new 循环结束(),
        _ => null
    };

    /// <summary>
    /// Lists the same nine categories as the arms of 获取动作列表, in display order.
    /// </summary>
    public static readonly string[] 所有分类 =
        ["鼠标操作", "数据输入", "数据获取", "表单控件", "弹窗处理", "网络请求", "页面操作", "系统操作", "流程控制"];
}

/// <summary>
/// Shows enum values in a property grid as their DescriptionAttribute text and turns that text back
/// into the value.
/// </summary>
public class 枚举中文转换器 : EnumConverter
{
    public 枚举中文转换器(Type type) : base(type) { }

    public override object? ConvertTo(ITypeDescriptorContext? ctx, CultureInfo? c, object? v, Type dst)
    {
        if (dst == typeof(string) && v != null)
        {
            // GetField finds a field only when ToString gives a single defined member name. An
            // undefined numeric value or a combined flags value finds no field and falls through
            // to the base conversion.
            FieldInfo? f = v.GetType().GetField(v.ToString()!);
            // Only the first Description on the field is used, and a member without one is shown
            // by its plain name through the base converter.
            if (f != null && f.GetCustomAttributes(typeof(DescriptionAttribute), false) is { Length: > 0 } attrs)
                return ((DescriptionAttribute)attrs[0]).Description;
        }
        return base.ConvertTo(ctx, c, v, dst);
    }

    public override object? ConvertFrom(ITypeDescriptorContext? ctx, CultureInfo? c, object? v)
    {
        if (v is string s)
        {
            // Scans the members in order and returns the first one whose Description is exactly
            // equal to the input, so duplicate descriptions resolve to the earlier member.
            foreach (FieldInfo f in EnumType.GetFields())
            {
                if (f.GetCustomAttributes(typeof(DescriptionAttribute), false) is { Length: > 0 } attrs
                    && ((DescriptionAttribute)attrs[0]).Description == s)
                    return Enum.Parse(EnumType, f.Name);
            }
        }
        // Also reached when no description matches, so the base converter can still accept a
        // member name typed directly.
        return base.ConvertFrom(ctx, c, v);
    }
}
