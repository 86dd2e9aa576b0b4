/*
 * Lets a property grid pick one of the models installed in a local runtime. EditValue blocks on
 * the helper's query for installed names, and any exception is treated as an empty list. With no
 * names it shows an explanatory message and leaves the value as it was. Otherwise it passes the
 * list and the current text to 弹出选择, whose modal dialog returns either the chosen name or the
 * unchanged current text.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using MyChrom.Tool.Ai;
using System.Windows.Forms;
using System.Drawing;

namespace WebAction.实体类.数据获取
{
    /// <summary>
    /// 动态获取本地 Ollama 模型列表的 UITypeEditor。
    /// 用于在属性网格中展示可用的本地模型下拉框。
    /// </summary>
    public class OllamaModelEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext? ctx)
            => UITypeEditorEditStyle.DropDown;

        public override object? EditValue(ITypeDescriptorContext? ctx, System.IServiceProvider? provider, object? value)
        {
            List<string> models;
            try
            {
                // Waits synchronously on the query from the UI thread that invoked the editor.
                models = AiHelper.GetInstalledOllamaModelNames().GetAwaiter().GetResult();
            }
            catch
            {
                models = new List<string>();
            }

            // An empty list shows the setup hint and returns the original value object, so the
            // property is not modified.
            if (models.Count == 0)
            {
                MessageBox.Show(
                    "未找到已安装的 Ollama 模型。\n请确保：\n1. 已安装 Ollama\n2. Ollama 服务正在运行\n3. 已下载至少一个模型",
                    "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return value;
            }

            return 弹出选择(models, value?.ToString() ?? "");
        }

        /// <summary>
        /// Highlights current if the list contains it exactly, otherwise the first name. For
        /// example, current "llama3" absent from [qwen2, mistral] highlights qwen2. Cancelling or
        /// confirming with nothing selected returns current.
        /// </summary>
        private static string? 弹出选择(List<string> models, string current)
        {
            // The font is disposed along with the form when the method returns.
            using var 字体 = new Font("Consolas", 10);
            using var form = new Form
            {
                Text = "选择本地 AI 模型",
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
                Font = 字体
            };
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

            btnPanel.Controls.AddRange(new Control[] { btnOk, btnCancel });
            // Adding the fill list before the bottom panel makes it dock last, so it takes only
            // the area above the buttons.
            form.Controls.Add(listBox);
            form.Controls.Add(btnPanel);
            form.AcceptButton = btnOk;
            form.CancelButton = btnCancel;

            // Double-clicking a name confirms it directly.
            listBox.DoubleClick += (s, e) => { form.DialogResult = DialogResult.OK; form.Close(); };

            return form.ShowDialog() == DialogResult.OK && listBox.SelectedItem != null
                ? listBox.SelectedItem.ToString() : current;
        }
    }
}
