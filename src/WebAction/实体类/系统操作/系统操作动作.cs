using System.ComponentModel;
using System.Drawing.Design;
using WebAction.右键菜单;
using WebAction.数据处理;

namespace WebAction.实体类.系统操作
{
    /// <summary>
    /// Draws another title at random from the chosen product's title library.
    /// </summary>
    public class 切换标题 : 动作基类
    {
        public override string 动作类型 => "切换标题";
        public override string 动作分类 => "系统操作";
        [Browsable(false)] public override 执行方式[] 支持的执行方式 => new[] { 执行方式.系统 };
        [ReadOnly(true)] public override 执行方式 执行方式 { get; set; } = 执行方式.系统;

        /// <summary>
        /// Read as text by the executor, which deletes only on exactly "是".
        /// </summary>
        [Category("动作参数"), DisplayName("执行后删除数据"), Description("是=切换前把当前标题从产品标题库中删除，避免重复使用")]
        [TypeConverter(typeof(是否转换器))]
        public string 执行后删除数据 { get; set; } = "否";

        public override string 获取数据摘要() => 执行后删除数据 == "是" ? "删除旧标题" : "";
    }

    /// <summary>
    /// Draws another article at random from the current article's two categories.
    /// </summary>
    public class 切换文章 : 动作基类
    {
        public override string 动作类型 => "切换文章";
        public override string 动作分类 => "系统操作";
        [Browsable(false)] public override 执行方式[] 支持的执行方式 => new[] { 执行方式.系统 };
        [ReadOnly(true)] public override 执行方式 执行方式 { get; set; } = 执行方式.系统;

        [Category("动作参数"), DisplayName("执行后删除数据"), Description("是=切换前把当前文章从文章库中删除，避免重复使用")]
        [TypeConverter(typeof(是否转换器))]
        public string 执行后删除数据 { get; set; } = "否";

        public override string 获取数据摘要() => 执行后删除数据 == "是" ? "删除旧文章" : "";
    }

    /// <summary>
    /// Empties every [临时变量N] of the run.
    /// </summary>
    public class 清空临时变量 : 动作基类
    {
        public override string 动作类型 => "清空临时变量";
        public override string 动作分类 => "系统操作";
        [Browsable(false)] public override 执行方式[] 支持的执行方式 => new[] { 执行方式.系统 };
        [ReadOnly(true)] public override 执行方式 执行方式 { get; set; } = 执行方式.系统;
    }

    /// <summary>
    /// Writes 保存内容, or [临时变量1] to [临时变量10] when it is empty, to 保存路径\文件名+文件后缀, and
    /// can download the links found in what was written.
    /// </summary>
    public class 保存变量为txt : 动作基类
    {
        public override string 动作类型 => "保存变量为txt";
        public override string 动作分类 => "系统操作";
        [Browsable(false)] public override 执行方式[] 支持的执行方式 => new[] { 执行方式.系统 };
        [ReadOnly(true)] public override 执行方式 执行方式 { get; set; } = 执行方式.系统;

        public override string 获取路径摘要() => 保存路径;
        public override string 获取数据摘要() => 文件名 + 文件后缀;

        [Category("动作参数"), 必填, DisplayName("保存路径"), Description("保存文件的目录，支持 [软件目录] 等标签，也可点击 [...] 选择文件夹；不存在时自动创建")]
        [Editor(typeof(页面操作.文件目录编辑器), typeof(UITypeEditor))]
        [TagEditor]
        public string 保存路径 { get; set; } = "";

        [Category("动作参数"), 必填, DisplayName("文件名"), Description("不含后缀的文件名，支持标签插值，如：[当前标题]；换行和首尾空格会自动清除")]
        [TagEditor]
        public string 文件名 { get; set; } = "";

        [Category("动作参数"), DisplayName("文件名处理规则"), Description("对标签替换后的文件名执行规则链处理，点击 [...] 配置")]
        public 数据处理规则集合 文件名处理规则 { get; set; } = new 数据处理规则集合();

        [Category("动作参数"), DisplayName("文件后缀"), Description("保存文件的后缀，默认 .txt")]
        [TypeConverter(typeof(文件后缀转换器))]
        public string 文件后缀 { get; set; } = ".txt";

        [Category("动作参数"), DisplayName("保存类型"), Description("独立文件=每次覆盖写入；追加文件=在文件末尾追加一行")]
        [TypeConverter(typeof(保存类型转换器))]
        public string 保存类型 { get; set; } = "独立文件";

        [Category("动作参数"), DisplayName("保存内容"), Description("要写入的内容，支持标签插值；留空则写入 [临时变量1]～[临时变量10] 中非空的值，每个一行")]
        [Editor(typeof(内容模板编辑器), typeof(UITypeEditor))]
        [TagEditor]
        public string 保存内容 { get; set; } = "";

        [Category("动作参数"), DisplayName("下载图片/文件"), Description("是=保存后从写入的内容中提取图片或文件链接，下载到保存路径")]
        [TypeConverter(typeof(是否转换器))]
        public string 是否下载图片 { get; set; } = "否";
    }

    /// <summary>Fixed 是 / 否 list for the yes-no text settings.</summary>
    public class 是否转换器 : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx) => true;
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx) => true;
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx) => new(new[] { "否", "是" });
    }

    public class 保存类型转换器 : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx) => true;
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx) => true;
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx) => new(new[] { "独立文件", "追加文件" });
    }

    /// <summary>
    /// The suffixes 内容模板编辑窗口 offers; not exclusive, so another suffix can be typed.
    /// </summary>
    public class 文件后缀转换器 : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx) => true;
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx) => false;
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx)
            => new(new[] { ".txt", ".html", ".htm", ".csv", ".json", ".xml", ".log" });
    }
}
