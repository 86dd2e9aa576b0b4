/*
 * Declares the property-grid entities for five data-reading steps. The grid edits their settings
 * and an executor reads them back. Each step names itself through 动作类型, the string that
 * 浏览器执行器.执行指令 switches on, and lists the 执行方式 it may run under. Each also carries a 后处理规则 rule set
 * and a 保存到变量 target for its result. Only the innerText step adds a pre-run wait, and it hands
 * those settings to 等待字段过滤 so the grid can narrow what it shows.
 */
using System.Collections.Generic;
using System.ComponentModel;
using WebAction.数据处理;

namespace WebAction.实体类.数据获取
{
    /// <summary>
    /// Step that reads the visible text (innerText) of the element. Like 获取数据 it can first wait
    /// until the condition set by 等待模式 holds, e.g. until an AI answer stops growing.
    /// </summary>
    public class 获取元素文本内容 : 动作基类, I支持后处理, I支持保存变量, I支持执行前等待, I等待稳定基础
    {
        /// <summary>
        /// Must equal the "获取元素文本内容" case label in 浏览器执行器, whose script returns el.innerText or an
        /// empty string when that is empty; any other string ends in the executor's 未实现 exception.
        /// </summary>
        public override string 动作类型 => "获取元素文本内容";
        public override string 动作分类 => "数据获取";
        /// <summary>
        /// The grid hides this list while the 执行方式 property below stays editable, so only these
        /// three modes can be chosen.
        /// </summary>
        [Browsable(false)] public override 执行方式[] 支持的执行方式 => new[] { 执行方式.智能, 执行方式.WebApi, 执行方式.浏览器 };
        [Browsable(true)] public override 执行方式 执行方式 { get; set; }

        public override string 获取路径摘要() => 元素路径;
        public override string 获取数据摘要() => 保存到变量;

        [Category("动作参数"), 必填, DisplayName("元素路径"), Description("目标元素的CSS选择器路径，获取元素显示的文本内容（innerText）")]
        public string 元素路径 { get; set; } = "";

        /// <summary>
        /// 浏览器执行器 reads this by reflection under the exact name 查找超时ms and polls for the element
        /// every 100 ms until it passes; after a rename the executor falls back to 5000 ms without
        /// any error.
        /// </summary>
        [Category("动作参数"), DisplayName("查找超时(ms)")]
        public int 查找超时ms { get; set; } = 5000;

        public 数据处理规则集合 后处理规则 { get; set; } = new 数据处理规则集合();

        [WebAction.右键菜单.VariableEditor, Category("动作参数"), 必填, DisplayName("保存到变量")]
        [Description("将获取到的数据保存到指定变量，如：[临时变量1]，留空则不保存")]
        public string 保存到变量 { get; set; } = "";

        [Category("执行前等待"), DisplayName("启用执行前等待"), Description("执行前先等待指定条件满足，适用于获取数据前等AI输出完毕")]
        public bool 启用等待稳定 { get; set; } = false;

        [Category("执行前等待"), DisplayName("等待模式"), Description("内容稳定/元素出现/元素消失/内容等于/内容包含/内容不等于/元素可见/元素不可见")]
        [TypeConverter(typeof(枚举中文转换器))]
        public 等待模式 等待模式 { get; set; }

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

        /// <summary>
        /// Gets the base field list first and then filters it. A fixed 定位方式.元素路径 is passed because
        /// this step has no 定位方式 setting of its own; 启用等待稳定 and 等待模式 go with it.
        /// </summary>
        protected override List<PropertyDescriptor> 过滤子类字段(PropertyDescriptorCollection all)
            => 等待字段过滤.过滤(base.过滤子类字段(all), 定位方式.元素路径, 启用等待稳定, 等待模式);
    }

    /// <summary>
    /// Step that selects all the content of the element, as Ctrl+A does, and reads the selection.
    /// </summary>
    public class 全选获取数据 : 动作基类, I支持后处理, I支持保存变量
    {
        /// <summary>
        /// In the browser executor's matching case, the result is the selected text. For an input
        /// or textarea this is the selected part of its value; for any other element it is the page
        /// selection that a range over its contents produced.
        /// </summary>
        public override string 动作类型 => "全选获取数据";
        public override string 动作分类 => "数据获取";
        [Browsable(false)] public override 执行方式[] 支持的执行方式 => new[] { 执行方式.智能, 执行方式.WebApi, 执行方式.浏览器 };
        [Browsable(true)] public override 执行方式 执行方式 { get; set; }

        public override string 获取路径摘要() => 元素路径;
        public override string 获取数据摘要() => 保存到变量;

        [Category("动作参数"), 必填, DisplayName("元素路径"), Description("目标元素的CSS选择器路径，聚焦后全选并获取选中的内容")]
        public string 元素路径 { get; set; } = "";

        [Category("动作参数"), DisplayName("查找超时(ms)")]
        public int 查找超时ms { get; set; } = 5000;

        public 数据处理规则集合 后处理规则 { get; set; } = new 数据处理规则集合();

        [WebAction.右键菜单.VariableEditor, Category("动作参数"), 必填, DisplayName("保存到变量")]
        [Description("将获取到的数据保存到指定变量，如：[临时变量1]，留空则不保存")]
        public string 保存到变量 { get; set; } = "";
    }

    /// <summary>
    /// Step that reads the innerHTML of the element, so the element's own tag is left out.
    /// </summary>
    public class 获取内部HTML : 动作基类, I支持后处理, I支持保存变量
    {
        /// <summary>
        /// The executor returns el.innerHTML as it is, while the 获取外部HTML case in the same switch
        /// returns outerHTML.
        /// </summary>
        public override string 动作类型 => "获取内部HTML";
        public override string 动作分类 => "数据获取";
        [Browsable(false)] public override 执行方式[] 支持的执行方式 => new[] { 执行方式.智能, 执行方式.WebApi, 执行方式.浏览器 };
        [Browsable(true)] public override 执行方式 执行方式 { get; set; }

        public override string 获取路径摘要() => 元素路径;
        public override string 获取数据摘要() => 保存到变量;

        [Category("动作参数"), 必填, DisplayName("元素路径"), Description("目标元素的CSS选择器路径，获取元素内部的 innerHTML（不含元素本身）")]
        public string 元素路径 { get; set; } = "";

        [Category("动作参数"), DisplayName("查找超时(ms)")]
        public int 查找超时ms { get; set; } = 5000;

        public 数据处理规则集合 后处理规则 { get; set; } = new 数据处理规则集合();

        [WebAction.右键菜单.VariableEditor, Category("动作参数"), 必填, DisplayName("保存到变量")]
        [Description("将获取到的数据保存到指定变量，如：[临时变量1]，留空则不保存")]
        public string 保存到变量 { get; set; } = "";
    }

    /// <summary>
    /// 获取指定区域内所有图片地址。
    /// </summary>
    public class 获取区域图片 : 动作基类, I支持后处理, I支持保存变量
    {
        /// <summary>
        /// In the browser executor the result is a JSON array string of the distinct http or https
        /// image sources in page order, taking currentSrc before src. For example, two img tags
        /// with the same https source and one data: image give a one-item array.
        /// </summary>
        public override string 动作类型 => "获取区域图片";
        public override string 动作分类 => "数据获取";
        [Browsable(false)] public override 执行方式[] 支持的执行方式 => new[] { 执行方式.智能, 执行方式.WebApi, 执行方式.浏览器 };
        [Browsable(true)] public override 执行方式 执行方式 { get; set; }

        public override string 获取路径摘要() => 元素路径;
        public override string 获取数据摘要() => 保存到变量;

        [Category("动作参数"), 必填, DisplayName("元素路径"), Description("目标区域的CSS选择器路径，获取该区域内所有图片地址，返回JSON数组")]
        public string 元素路径 { get; set; } = "";

        [Category("动作参数"), DisplayName("查找超时(ms)")]
        public int 查找超时ms { get; set; } = 5000;

        public 数据处理规则集合 后处理规则 { get; set; } = new 数据处理规则集合();

        [WebAction.右键菜单.VariableEditor, Category("动作参数"), 必填, DisplayName("保存到变量")]
        [Description("将获取到的数据保存到指定变量，如：[临时变量1]，留空则不保存")]
        public string 保存到变量 { get; set; } = "";
    }

    /// <summary>
    /// 发送提示词给本地 AI 模型（Ollama）获取数据并保存到变量
    /// </summary>
    public class 本地AI获取数据 : 动作基类, I支持后处理, I支持保存变量
    {
        public override string 动作类型 => "本地AI获取数据";
        public override string 动作分类 => "数据获取";

        /// <summary>
        /// 本地AI is the only mode listed, and 浏览器执行器 has no case for this 动作类型, so running it there
        /// ends in its 未实现 exception.
        /// </summary>
        [Browsable(false)]
        public override 执行方式[] 支持的执行方式 => new[] { 执行方式.本地AI };

        /// <summary>
        /// ReadOnly together with the initializer keeps the mode fixed at 本地AI in the grid.
        /// </summary>
        [ReadOnly(true)]
        public override 执行方式 执行方式 { get; set; } = 执行方式.本地AI;

        /// <summary>
        /// The model name takes the path slot of the summary, since this step has no element path.
        /// </summary>
        public override string 获取路径摘要() => AI模型;
        public override string 获取数据摘要() => 保存到变量;

        [Category("动作参数"), 必填, DisplayName("AI模型"), Description("本机已安装的 Ollama 模型，点击下拉选择")]
        [Editor(typeof(OllamaModelEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string AI模型 { get; set; } = "";

        [WebAction.右键菜单.TagEditor, Category("动作参数"), 必填, DisplayName("提示词")]
        [Description("发送给本地模型的提示词，支持标签插值")]
        public string 提示词 { get; set; } = "";

        public 数据处理规则集合 后处理规则 { get; set; } = new 数据处理规则集合();

        [WebAction.右键菜单.VariableEditor, Category("动作参数"), 必填, DisplayName("保存到变量")]
        [Description("将获取到的数据保存到指定变量，如：[临时变量1]，留空则不保存")]
        public string 保存到变量 { get; set; } = "";
    }
}
