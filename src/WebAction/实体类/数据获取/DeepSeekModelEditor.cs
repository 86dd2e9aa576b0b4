/*
 * Lets a property grid pick a model name from the models an API account reports. The grid shows a
 * drop-down button because of GetEditStyle. EditValue queries the client for the model list and
 * falls back to a fixed pair of names if the query throws. It then hands the list and the current
 * value to 弹出选择, which shows a modal list dialog. The returned string becomes the property's new
 * value.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing;
using 网页自动化助手.插件.Ai;

namespace WebAction.实体类.数据获取
{
    /// <summary>
    /// 动态获取 DeepSeek 账户 API 账户支持的模型列表的 UITypeEditor。
    /// 用于在属性网格中展示可用的模型下拉框。
    /// </summary>
    public class DeepSeekModelEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext? ctx)
            => UITypeEditorEditStyle.DropDown;

        /// <summary>
        /// Returns whatever 弹出选择 returns: the chosen name, or the current text if the dialog is
        /// cancelled. A null value arrives as an empty string, so cancelling then yields "" rather
        /// than null.
        /// </summary>
        public override object? EditValue(ITypeDescriptorContext? ctx, System.IServiceProvider? provider, object? value)
        {
            List<string> models;
            try
            {
                using (DeepSeekApi api = new DeepSeekApi())
                {
                    // Blocking wait on the account's model query, run off the UI thread so its
                    // continuations don't wait for the blocked UI thread; the API client is
                    // disposed even if the call throws.
                    models = Task.Run(() => api.GetAvailableModelsAsync()).GetAwaiter().GetResult();
                }
            }
            catch
            {
                // Any failure, such as a network error or a bad key, still leaves the user with
                // two fixed names to choose from, so the dialog always has items.
                models = new List<string> { "deepseek-chat", "deepseek-reasoner" };
            }

            return 弹出选择(models, value?.ToString() ?? "");
        }

        /// <summary>
        /// Preselects the current model when it is in the list, otherwise the first entry. For
        /// example, current "foo" with list [deepseek-chat, deepseek-reasoner] highlights
        /// deepseek-chat; pressing Cancel still returns "foo".
        /// </summary>
        private static string? 弹出选择(List<string> models, string current)
        {
            using var form = new Form
            {
                Text = "选择 DeepSeek 模型",
                Width = 360,
                Height = 200,
                StartPosition = FormStartPosition.CenterScreen,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false,
                MinimizeBox = false
            };

            var listBox = new ListBox
            {
                Dock = DockStyle.Fill,
                Font = new Font("Consolas", 10)
            };
            // Exact string match decides preselection, so a current value that differs only in
            // case falls through to index 0.
            listBox.Items.AddRange(models.ToArray());
            if (!string.IsNullOrEmpty(current) && models.Contains(current))
                listBox.SelectedItem = current;
            else if (models.Count > 0)
                listBox.SelectedIndex = 0;

            var btnPanel = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 36
            };

            var btnOk = new Button
            {
                Text = "确定",
                DialogResult = DialogResult.OK,
                Width = 70,
                Location = new Point(200, 5)
            };

            var btnCancel = new Button
            {
                Text = "取消",
                DialogResult = DialogResult.Cancel,
                Width = 70,
                Location = new Point(278, 5)
            };

            // The list is added before the panel so it sits first in the control collection and is
            // docked last; it then fills only the space above the bottom-docked button strip.
            btnPanel.Controls.AddRange(new Control[] { btnOk, btnCancel });
            form.Controls.Add(listBox);
            form.Controls.Add(btnPanel);
            // Enter confirms and Esc cancels.
            form.AcceptButton = btnOk;
            form.CancelButton = btnCancel;

            // A double-click confirms the highlighted item without pressing OK.
            listBox.DoubleClick += (s, e) => { form.DialogResult = DialogResult.OK; form.Close(); };

            // Only an OK result with a selected item changes the value; every other path returns
            // current untouched.
            return form.ShowDialog() == DialogResult.OK && listBox.SelectedItem != null
                ? listBox.SelectedItem.ToString() : current;
        }
    }
}
