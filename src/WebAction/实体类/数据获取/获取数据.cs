/*
 * A data-fetch action that reads a value by CSS selector and can first wait for a condition on the
 * page. Alongside the selector, timeout, post-processing rules and target variable, it holds the
 * wait settings: mode, expected content, monitored selector, poll interval, required consecutive
 * hits and overall timeout. Its 过滤子类字段 override decides which of these settings the property grid
 * lists, so the visible fields follow 启用等待稳定 and 等待模式.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using HtmlAgilityPack;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebAction.数据处理;

namespace WebAction.实体类.数据获取
{
    public class 获取数据 : 动作基类, I支持后处理, I支持保存变量, I支持执行前等待, I等待稳定基础
    {
        public override string 动作类型 => "获取数据";
        public override string 动作分类 => "数据获取";
        [Browsable(false)] public override 执行方式[] 支持的执行方式 => new[] { 执行方式.智能, 执行方式.WebApi, 执行方式.浏览器 };
        [Browsable(true)] public override 执行方式 执行方式 { get; set; }

        [Category("执行前等待"), DisplayName("启用执行前等待"), Description("执行前先等待指定条件满足，适用于获取数据前等AI输出完毕")]
        public bool 启用等待稳定 { get; set; } = false;

        [Category("执行前等待"), DisplayName("等待模式"), Description("内容稳定/元素出现/元素消失/内容等于/内容包含/内容不等于/元素可见/元素不可见")]
        [TypeConverter(typeof(枚举中文转换器))]
        public 等待模式 等待模式 { get; set; }

        public override string 获取路径摘要() => 元素路径;
        public override string 获取数据摘要() => 保存到变量;

        /// <summary>
        /// Builds the visible property list in the order given by all, dropping entries rather than
        /// disabling them. It reads the current state, so the result changes when the switch or
        /// mode changes. For example, with waiting off, all six wait fields are skipped; 启用等待稳定
        /// itself is not among them, so the switch stays visible.
        /// </summary>
        protected override System.Collections.Generic.List<PropertyDescriptor> 过滤子类字段(PropertyDescriptorCollection all)
        {
            var result = new System.Collections.Generic.List<PropertyDescriptor>();
            foreach (PropertyDescriptor pd in all)
            {
                // Properties are matched by name strings, so renaming any of these properties
                // silently takes it out of this filter.
                bool 等待相关 = pd.Name is "等待模式" or "期望内容" or "等待稳定元素路径" or "等待稳定间隔ms" or "等待稳定次数" or "等待稳定超时ms";
                if (等待相关 && !启用等待稳定) continue;
                // 期望内容只在相关模式下显示
                if (pd.Name == "期望内容" && 启用等待稳定 && 等待模式 is not (等待模式.内容等于 or 等待模式.内容包含 or 等待模式.内容不等于)) continue;
                // The monitored-path field is wrapped in 元素路径属性描述符, while every other field keeps
                // its original descriptor.
                if (pd.Name == "等待稳定元素路径")
                    result.Add(new WebAction.右键菜单.元素路径属性描述符(pd));
                else
                    result.Add(pd);
            }
            return result;
        }

        [Category("动作参数"), 必填, DisplayName("元素路径"), Description("目标元素的CSS选择器路径，获取输入框或文本区域的值")]
        public string 元素路径 { get; set; } = "";

        [Category("动作参数"), DisplayName("查找超时(ms)")]
        public int 查找超时ms { get; set; } = 5000;

        public 数据处理规则集合 后处理规则 { get; set; } = new 数据处理规则集合();

        [WebAction.右键菜单.VariableEditor, Category("动作参数"), 必填, DisplayName("保存到变量")]
        [Description("将获取到的数据保存到指定变量，如：[临时变量1]，留空则不保存")]
        public string 保存到变量 { get; set; } = "";

        [Category("执行前等待"), DisplayName("期望内容"), Description("等待模式为[内容等于/包含/不等于]时填写")]
        public string 期望内容 { get; set; } = "";

        [Category("执行前等待"), DisplayName("监控元素路径"), Description("要监控的元素CSS选择器，留空则使用元素路径")]
        public string 等待稳定元素路径 { get; set; } = "";

        [Category("执行前等待"), DisplayName("检测间隔(ms)"), Description("每隔多少毫秒检测一次，默认500ms")]
        public int 等待稳定间隔ms { get; set; } = 500;

        [Category("执行前等待"), DisplayName("判定次数"), Description("连续多少次满足条件才通过，默认2次")]
        public int 等待稳定次数 { get; set; } = 2;

        [Category("执行前等待"), DisplayName("最大等待(ms)"), Description("超过此时间：内容稳定模式强制执行，其他模式触发失败，默认60000ms")]
        public int 等待稳定超时ms { get; set; } = 60000;
    }
}
