/*
 * Opens 内容模板编辑窗口 modally for a 保存变量为txt step, first unwrapping an I必填包装代理 to reach the real step.
 * On OK it returns the edited text and writes the chosen suffix back to the step's 文件后缀; on cancel
 * the old value is returned.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using WebAction.ActionForm;

namespace WebAction.实体类.系统操作
{
    /// <summary>
    /// 保存内容 的编辑器：在 内容模板编辑窗口 中编辑内容，确定时一并写回所选的文件后缀
    /// </summary>
    public class 内容模板编辑器 : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx) => UITypeEditorEditStyle.Modal;

        public override object EditValue(ITypeDescriptorContext ctx, System.IServiceProvider provider, object value)
        {
            object 实例 = ctx?.Instance;
            if (实例 is I必填包装代理 代理) 实例 = 代理.GetInner();
            var 动作 = 实例 as 保存变量为txt;

            // Without a step to read from, the window starts on .txt and no suffix is written
            // back.
            using var dlg = new 内容模板编辑窗口(value?.ToString() ?? "", 动作?.文件后缀 ?? ".txt");
            if (dlg.ShowDialog() != DialogResult.OK) return value;
            if (动作 != null) 动作.文件后缀 = dlg.选择的后缀;
            return dlg.结果内容;
        }
    }
}
