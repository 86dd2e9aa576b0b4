using System.Collections.Generic;
using System.ComponentModel;
using WebAction.数据处理;

namespace WebAction.实体类
{
    /// <summary>
    /// 标记接口：输入值在使用前先经过前处理规则链
    /// </summary>
    public interface I支持前处理
    {
        [Category("数据处理"), DisplayName("前处理规则")]
        [Description("输入前对数据执行规则链处理，点击 [...] 配置")]
        数据处理规则集合 前处理规则 { get; set; }
    }

    /// <summary>
    /// 标记接口：获取到的结果在保存前先经过后处理规则链
    /// </summary>
    public interface I支持后处理
    {
        [Category("数据处理"), DisplayName("后处理规则")]
        [Description("对获取到的数据执行规则链处理，点击 [...] 配置")]
        数据处理规则集合 后处理规则 { get; set; }
    }

    /// <summary>
    /// 标记接口：执行结果保存到 [临时变量N]
    /// </summary>
    public interface I支持保存变量
    {
        [Category("动作参数"), DisplayName("保存到变量")]
        [Description("将获取到的数据保存到指定变量，如：[临时变量1]，留空则不保存")]
        string 保存到变量 { get; set; }
    }

    /// <summary>
    /// 标记接口：可按截图匹配定位（定位方式 = 截图匹配 时使用 截图数据）
    /// </summary>
    public interface I支持截图定位
    {
        /// <summary>模板截图，PNG 的 Base64</summary>
        [Category("动作参数"), DisplayName("截图")]
        [Description("定位方式为截图匹配时，在页面截图中查找此图片的位置")]
        string 截图数据 { get; set; }
    }

    /// <summary>
    /// 执行方式下拉只列出动作 支持的执行方式 中的项，显示中文描述
    /// </summary>
    public class 受限执行方式转换器 : 枚举中文转换器
    {
        public 受限执行方式转换器() : base(typeof(执行方式)) { }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx) => true;
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx) => true;

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx)
        {
            object 实例 = ctx?.Instance;
            if (实例 is WebAction.ActionForm.I必填包装代理 代理) 实例 = 代理.GetInner();
            if (实例 is 动作基类 动作)
                return new StandardValuesCollection(动作.支持的执行方式);
            return base.GetStandardValues(ctx);
        }
    }

    /// <summary>
    /// Property filter shared by the actions written here, applied to the base filter's result
    /// (which already wraps the path and tag fields): the wait fields as in the other wait-capable
    /// actions, and only the locator field that 定位方式 uses.
    /// </summary>
    internal static class 等待字段过滤
    {
        internal static List<PropertyDescriptor> 过滤(List<PropertyDescriptor> 基类结果, 定位方式 定位方式, bool 启用等待稳定, 等待模式 等待模式)
        {
            基类结果.RemoveAll(p =>
                p.Name is "等待模式" or "期望内容" or "等待稳定元素路径" or "等待稳定间隔ms" or "等待稳定次数" or "等待稳定超时ms" && !启用等待稳定
                || p.Name is "期望内容" && 等待模式 is not (等待模式.内容等于 or 等待模式.内容包含 or 等待模式.内容不等于)
                || p.Name == "元素路径" && 定位方式 == 定位方式.截图匹配
                || p.Name == "截图数据" && 定位方式 != 定位方式.截图匹配);
            return 基类结果;
        }
    }
}
