/*
 * 本地上传 configures a browser-only upload of files from a directory into a file input. It also holds
 * optional after-upload wait settings: mode, watched element, expected text, interval, repeat
 * count and timeout. 文件目录编辑器 supplies the folder picker for the directory property. 上传实体 holds a
 * folder and a count, both as strings.
 */
using System;
using System.ComponentModel;
using WebAction.ActionForm;
using WebAction.右键菜单;
using WebAction.数据处理;

namespace WebAction.实体类.页面操作
{
    public class 本地上传 : 动作基类, I支持执行后等待, I等待稳定基础
    {
        public override string 动作类型 => "本地上传";
        public override string 动作分类 => "页面操作";

        [Browsable(false)]
        public override 执行方式[] 支持的执行方式 => new[] { 执行方式.浏览器 };

        [Category("执行后等待")]
        [DisplayName("启用执行后等待")]
        [Description("上传成功后等待指定条件满足（如等待上传进度条消失、预览图出现等）")]
        public bool 启用等待稳定 { get; set; }

        [Category("执行后等待")]
        [DisplayName("等待模式")]
        [Description("等待条件类型：内容稳定、元素出现、元素消失、内容等于、内容包含、内容不等于、元素可见、元素不可见")]
        [TypeConverter(typeof(枚举中文转换器))]
        public 等待模式 等待模式 { get; set; }

        public override string 获取路径摘要() => 元素路径;

        /// <summary>
        /// The directory is the data summary; the upload count does not appear in either summary.
        /// </summary>
        public override string 获取数据摘要() => 文件目录;

        [ReadOnly(true)]
        public override 执行方式 执行方式 { get; set; } = 执行方式.浏览器;

        [Category("动作参数")]
        [必填]
        [DisplayName("元素路径")]
        [Description("文件输入框的CSS选择器路径（input[type=file]）")]
        public string 元素路径 { get; set; } = "";

        [Category("动作参数")]
        [必填]
        [DisplayName("文件目录")]
        [Description("上传文件所在的目录路径，支持 [软件目录] 等标签，也可点击 [...] 手动选择文件夹")]
        [Editor(typeof(文件目录编辑器), typeof(System.Drawing.Design.UITypeEditor))]
        [TagEditor]
        public string 文件目录 { get; set; } = "";

        [Category("动作参数")]
        [DisplayName("上传数量")]
        [Description("从目录中选取并上传的文件数量，默认1个")]
        public int 上传数量 { get; set; } = 1;

        [Category("执行后等待")]
        [DisplayName("监控元素路径")]
        [Description("要监控的元素CSS选择器，支持 selector||index 格式")]
        public string 等待稳定元素路径 { get; set; } = "";

        [Category("执行后等待")]
        [DisplayName("期望内容")]
        [Description("期望的内容值（仅在内容等于/包含/不等于模式下使用）")]
        public string 期望内容 { get; set; } = "";

        [Category("执行后等待")]
        [DisplayName("检测间隔(ms)")]
        [Description("每次检测的时间间隔，默认500ms")]
        public int 等待稳定间隔ms { get; set; } = 500;

        [Category("执行后等待")]
        [DisplayName("判定次数")]
        [Description("连续N次检测结果相同才判定为稳定，默认2次")]
        public int 等待稳定次数 { get; set; } = 2;

        [Category("执行后等待")]
        [DisplayName("最大等待(ms)")]
        [Description("最大等待时间，超时后触发失败处理，默认60000ms（60秒）")]
        public int 等待稳定超时ms { get; set; } = 60000;
    }
    /// <summary>本地上传 的 [文件目录] 属性 — 呼出文件夹选择器</summary>
    public class 文件目录编辑器 : System.Drawing.Design.UITypeEditor
    {
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext ctx)
            => System.Drawing.Design.UITypeEditorEditStyle.Modal;

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext ctx,
            System.IServiceProvider provider, object value)
        {
            // The current value, or an empty string if it is null, seeds the picker. OK returns
            // the chosen path, and cancel returns the original value unchanged.
            using var dlg = new WebAction.实体类.系统操作.保存路径选择窗口(value?.ToString() ?? "");
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) return dlg.结果路径;
            return value;
        }
    }
    public class 上传实体
    {
        /// <summary>
        /// Both properties default to empty strings through their private fields, so neither is
        /// null unless assigned null.
        /// </summary>
        public string 文件夹 { get => _文件夹; set => _文件夹 = value; }
        public string 上传数量 { get => _上传数量; set => _上传数量 = value; }
        private string _文件夹 = "";
        private string _上传数量 = "";
    }
}
