/*
 * Shows a modal list of the current flow's steps, sorted by 序号, and returns the chosen step's 序号
 * as the new value. Cancelling, or confirming with nothing selected, returns the old value
 * unchanged.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using WebAction.ActionForm;

namespace WebAction.实体类.系统操作
{
    /// <summary>
    /// 失败跳转序号的编辑器：从当前流程的步骤列表中选一步，返回其序号
    /// </summary>
    public class 跳转步骤选择器 : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx) => UITypeEditorEditStyle.Modal;

        public override object EditValue(ITypeDescriptorContext ctx, System.IServiceProvider provider, object value)
        {
            // A missing step list becomes an empty one, so the dialog still opens, only with no
            // items.
            var 步骤 = (ActionEditForm.当前步骤列表 ?? new System.Collections.Generic.List<WebAction.流程.步骤列表项>()).OrderBy(s => s.序号).ToList();
            using var form = new Form
            {
                Text = "选择跳转步骤",
                Width = 420,
                Height = 360,
                StartPosition = FormStartPosition.CenterScreen,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false,
                MinimizeBox = false
            };
            var listBox = new ListBox { Dock = DockStyle.Fill, Font = new Font("微软雅黑", 10) };
            // The ListBox shows each step through its own ToString.
            listBox.Items.AddRange(步骤.ToArray());
            // Preselects the step whose 序号 equals the current value; a non-int value or one that
            // matches no step leaves nothing selected.
            listBox.SelectedItem = 步骤.FirstOrDefault(s => value is int n && s.序号 == n);

            var btnPanel = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            var btnOk = new Button { Text = "确定", DialogResult = DialogResult.OK, Width = 70, Location = new Point(250, 5) };
            var btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Width = 70, Location = new Point(328, 5) };
            btnPanel.Controls.AddRange(new Control[] { btnOk, btnCancel });
            form.Controls.Add(listBox);
            form.Controls.Add(btnPanel);
            form.AcceptButton = btnOk;
            form.CancelButton = btnCancel;
            // A double-click counts as OK, so double-clicking an empty area with no selection
            // still returns the old value.
            listBox.DoubleClick += (s, e) => { form.DialogResult = DialogResult.OK; form.Close(); };

            return form.ShowDialog() == DialogResult.OK && listBox.SelectedItem is WebAction.流程.步骤列表项 选中
                ? 选中.序号 : value;
        }
    }
}
