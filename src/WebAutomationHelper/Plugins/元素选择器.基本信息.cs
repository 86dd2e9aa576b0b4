/*
 * Builds a plain-text summary of a selected web element from a dynamic info object and shows it in
 * two places: richTextBox1 and a read-only text box filling panelElementInfo. Each property is
 * read in its own try block, so a missing or failing member only drops that one line. Any other
 * failure replaces the panel content with a gray error label instead.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Net.Http;
using Newtonsoft.Json;

namespace WebAutomationHelper.Plugins
{
    public partial class 元素选择器 : Form
    {
        /// <summary>
        /// elementInfo is dynamic, so each member lookup is bound at runtime; an object lacking a
        /// member can throw, and the inner empty catches swallow that.
        /// </summary>
        private void ShowElementBasicInfo(dynamic elementInfo, string selector)
        {
            try
            {
                var infoText = new System.Text.StringBuilder();
                infoText.AppendLine("=== 元素基本信息 ===");
                infoText.AppendLine($"选择器: {selector}");
                infoText.AppendLine();

                // 显示基本信息
                try
                {
                    var tag = elementInfo.tagName;
                    if (tag != null)
                    {
                        infoText.AppendLine($"标签: {tag}");
                    }
                }
                catch { }

                try
                {
                    var id = elementInfo.id;
                    // ID and class are skipped when null or when their string form is empty, so
                    // blank attributes produce no line.
                    if (id != null && !string.IsNullOrEmpty(id.ToString()))
                    {
                        infoText.AppendLine($"ID: {id}");
                    }
                }
                catch { }

                try
                {
                    var className = elementInfo.className;
                    if (className != null && !string.IsNullOrEmpty(className.ToString()))
                    {
                        infoText.AppendLine($"Class: {className}");
                    }
                }
                catch { }

                try
                {
                    var textContent = elementInfo.textContent;
                    if (textContent != null && !string.IsNullOrEmpty(textContent.ToString()))
                    {
                        string text = textContent.ToString();
                        // Long text is truncated: a 250-character text keeps its first 100
                        // characters plus "...", giving 103 characters.
                        if (text.Length > 100)
                        {
                            text = text.Substring(0, 100) + "...";
                        }
                        infoText.AppendLine($"文本内容: {text}");
                    }
                }
                catch { }

                try
                {
                    var width = elementInfo.offsetWidth;
                    var height = elementInfo.offsetHeight;
                    // The size line needs both values; for example offsetWidth 320 and
                    // offsetHeight 40 print as "320 x 40".
                    if (width != null && height != null)
                    {
                        infoText.AppendLine($"尺寸: {width} x {height}");
                    }
                }
                catch { }

                infoText.AppendLine();
                // This closing note is appended whatever fields were found, even when none were.
                infoText.AppendLine("💡 此元素没有外部HTML内容可渲染");

                // 更新显示内容
                richTextBox1.Text = infoText.ToString();

                // 创建信息面板
                var infoTextBox = new TextBox
                {
                    Text = infoText.ToString(),
                    Location = new Point(5, 5),
                    Size = new Size(panelElementInfo.Width - 10, panelElementInfo.Height - 10),
                    Font = new Font("微软雅黑", 9),
                    ReadOnly = true,
                    Multiline = true,
                    BackColor = Color.LightBlue,
                    Dock = DockStyle.Fill
                };

                // 清除之前的内容
                while (panelElementInfo.Controls.Count > 0) panelElementInfo.Controls[0].Dispose();
                // Disposing a control also removes it from panelElementInfo.Controls, which is
                // what lets the loop above end. Dock Fill then overrides the Location and Size set
                // on the text box.
                panelElementInfo.Controls.Add(infoTextBox);
            }
            catch (Exception ex)
            {
                // Reached only by failures outside the per-property blocks, such as building the
                // text box or changing the panel.
                richTextBox1.Text = $"// 无法显示元素信息: {ex.Message}";

                // 创建错误提示
                var errorLabel = new Label
                {
                    Text = $"无法显示元素信息: {ex.Message}",
                    Location = new Point(10, 10),
                    Size = new Size(panelElementInfo.Width - 20, 20),
                    Font = new Font("微软雅黑", 9),
                    ForeColor = Color.Gray,
                    TextAlign = ContentAlignment.MiddleCenter
                };

                while (panelElementInfo.Controls.Count > 0) panelElementInfo.Controls[0].Dispose();
                // The panel is cleared the same way as on success, so only the error label
                // remains.
                panelElementInfo.Controls.Add(errorLabel);
            }
        }
    }
}
