/*
 * Provides a WinForms panel that turns text in the Html box into filtered HTML, indented JSON or
 * node details. Text is typed in or arrives through SetUrlAndHtml, which fills the URL and source
 * boxes without parsing them. The filter buttons read the checked positions in
 * chklbRemoveHtmlFilter, join them into a comma-separated index string, hand it to a filter
 * routine and write the output to ResultHtml. The JSON button runs FormatJsonWithDetailedError,
 * which parses with Newtonsoft, logs the error line, column and nearby lines on failure, then
 * tries the regex repairs in TryFixJson once. Tree nodes carry their HtmlNode in Tag, which the
 * double-click handler and the context menu read back; several actions report status by
 * overwriting the control's Text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Net.Http;


using HtmlAgilityPack;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using 网页自动化助手.动作.数据处理.工具类;
using 网页自动化助手.动作.数据处理.工具类.过滤器;
using 网页自动化助手.动作.数据处理.工具类.提取器;

namespace HtmlPack
{
    public partial class HtmlPack : UserControl
    {
        /// <summary>
        /// Created in the constructor and shared by ApplyHtmlFilter and
        /// GetSelectedFilterDescriptions, which look up rules and their descriptions by list
        /// position.
        /// </summary>
        private HtmlFilterEngine _filterEngine;
        private HtmlAgilityPack.HtmlDocument htmlDoc;
        private IContainer components;
        private GroupBox gbRemoveHtmlFilter;
        private Button btnRemoveHtmlFilterSave;
        private Button btnRemoveHtmlFilterSelectReverse;
        private Button btnRemoveHtmlFilterSelectAll;
        private CheckedListBox chklbRemoveHtmlFilter;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private RichTextBox ResultHtml;
        private TabPage tabPage2;
        private TreeView treeViewHtmlStructure;
        private Button button2;
        private GroupBox groupBox1;
        private RichTextBox Html;
        private Button button3;
        private TabPage tabPage3;
        private RichTextBox JsonResult;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private RichTextBox HtmlPath;
        private Label HtmlPackLable;
        private Panel panel4;
        private TextBox txtUrl;
        private Button btnGetHtml;
        private Label lblUrlStatus;
        private Label lblUrl;
        private TabControl tabControl2;
        private TabPage tabPage参数;
        private TabPage tabPage高级设置;
        private GroupBox groupBox网络设置;
        private NumericUpDown numericTimeout;
        private Label label6;
        private CheckBox cbAllowRedirect;
        private CheckBox cbKeepAlive;
        private CheckBox cbFakeIP;
        private ComboBox cbUserAgent;
        private Label label5;
        private Button btnTestEncoding;
        private ComboBox cbEncoding;
        private Label label8;
        private ComboBox cbContentType;
        private Label label4;
        private Label label7;
        private TextBox txtCookie;
        private TabPage tabPage响应信息;
        private TabControl tabControl响应;
        private TabPage tabPage请求详情;
        private RichTextBox requestlog;
        private TabPage tabPage响应头;
        private RichTextBox txtResponseHeaders;
        private TabPage tabPage状态信息;
        private RichTextBox txtStatusInfo;
        private TabPage tabPage6;
        private WebBrowser webBrowser1;
        private ComboBox cb请求方法;
        private Label label1;
        private Panel panel5;
        private Label lblResponseTime;
        private Label lblStatusCode;
        private Label label3;
        private ProgressBar progressBar1;
        private Button 解析URL参数;
        private TabPage tabPage9;
        private TabPage tabPage7;
        private DataGridView dgvExtractResult;
        private DataGridViewTextBoxColumn colIndex;
        private DataGridViewTextBoxColumn colElement;
        private DataGridViewTextBoxColumn colText;
        private DataGridViewTextBoxColumn colHtml;
        private DataGridViewTextBoxColumn colAttributes;
        private DataGridViewTextBoxColumn colLinks;
        private GroupBox groupBox选择器;
        private Label label2;
        private Button btnCss提取;
        private TextBox txtCssSelector;
        private Label label9;
        private TabPage tabPage8;
        private TabPage tabPage12;
        private DataGridView dgvLinks;
        private DataGridViewTextBoxColumn colLinkText;
        private DataGridViewTextBoxColumn colLinkUrl;
        private DataGridViewTextBoxColumn colLinkType;
        private RichTextBox txtTextAnalysis;
        private Panel panel6;
        private Button 分析链接;
        private Panel panel7;
        private Button 分析文本;
        private Sunny.UI.UISplitContainer uiSplitContainer1;
        private TabControl tabControl4;
        private TabPage tabPage4;
        private TabPage tabPage5;
        private RichTextBox txtRequestBody;
        private List<HttpRequestHistory> _requestHistory = new List<HttpRequestHistory>();

        /// <summary>
        /// InitializeComponent must run first so the designer controls exist; the filter engine is
        /// created here, before Load, so every filter button already has it.
        /// </summary>
        public HtmlPack()
        {
            InitializeComponent();
            _filterEngine = new HtmlFilterEngine();
        }

        /// <summary>
        /// 公共方法：设置URL和HTML内容到当前界面
        /// 用于从外部组件传入Web获取的HTML内容
        /// </summary>
        /// <param name="url">请求URL</param>
        /// <param name="htmlContent">HTML内容</param>
        public void SetUrlAndHtml(string url, string htmlContent)
        {
            // Any exception raised below, including one from a control property, is caught and
            // shown in a modal message box together with its full stack text.
            try
            {
                // 确保在UI线程执行
                if (InvokeRequired)
                {
                    // Invoke re-enters this method on the UI thread and blocks the caller until it
                    // finishes; the return keeps the background-thread call from touching controls
                    // itself.
                    Invoke(new Action(() => SetUrlAndHtml(url, htmlContent)));
                    return;
                }

                // 🚀 只设置URL和HTML源码，不解析为节点树
                // 设置URL
                if (!string.IsNullOrEmpty(url) && txtUrl != null)
                {
                    // An empty or null url leaves whatever URL is already in txtUrl in place.
                    txtUrl.Text = url;
                }

                // 🎯 设置HTML源码区（Html控件）
                if (Html != null)
                {
                    // A null htmlContent is shown as an empty box rather than throwing.
                    Html.Text = htmlContent ?? "";
                    Html.ForeColor = System.Drawing.Color.FromArgb(52, 73, 94);

                    // 滚动到顶部
                    if (!string.IsNullOrEmpty(Html.Text))
                    {
                        // Moving the caret to position 0 and scrolling to it shows the start of
                        // the source; this is skipped for empty text, where there is nothing to
                        // scroll.
                        Html.SelectionStart = 0;
                        Html.ScrollToCaret();
                    }
                }

                // 🔧 更新窗口标题
                if (!string.IsNullOrEmpty(url))
                {
                    // The status text falls back to a plain source-view caption when no URL was
                    // supplied.
                    this.Text = $"HTML智能解析大师 - {url}";
                }
                else
                {
                    this.Text = "HTML智能解析大师 - 源码查看";
                }

                // 切换到第一个标签页
                if (tabControl2 != null && tabControl2.TabPages.Count > 0)
                {
                    // Only switches when tabControl2 has at least one page, so an empty tab
                    // control cannot cause an out-of-range index.
                    tabControl2.SelectedIndex = 0;
                }

                // 强制刷新界面
                this.Refresh();
            }
            catch (Exception ex)
            {
                // ex.ToString() is appended so the message box also carries the exception type and
                // stack trace.
                MessageBox.Show($"设置URL和HTML内容失败: {ex.Message}\n\n详细错误: {ex.ToString()}", "错误",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void HtmlPack_Load(object sender, EventArgs e)
        {
            // Sets a floor of 1000 by 600 pixels on the control's size.
            this.MinimumSize = new Size(1000, 600);

            // 绑定事件处理程序
            btnRemoveHtmlFilterSelectAll.Click += btnRemoveHtmlFilterSelectAll_Click;
            // These handlers are attached at load time; if Load were raised a second time, each
            // click would run its handler twice.
            btnRemoveHtmlFilterSelectReverse.Click += btnRemoveHtmlFilterSelectReverse_Click;
            btnRemoveHtmlFilterSave.Click += btnRemoveHtmlFilterSave_Click;
            // Double-clicking a tree node shows that node's outer HTML in ResultHtml.
            treeViewHtmlStructure.NodeMouseDoubleClick += TreeViewHtmlStructure_NodeMouseDoubleClick;

            // 添加右键菜单到TreeView
            CreateTreeViewContextMenu();

            // 设置HtmlPath控件的占位提示文本
            SetHtmlPathPlaceholder();

            // 初始化状态显示
            UpdateHtmlPackLabel("🚀 HTML智能解析大师已就绪，等待您的操作...", Color.FromArgb(52, 152, 219));

            // 添加欢迎信息
            SetWelcomeMessage();

            // 添加按钮悬停效果
            AddButtonHoverEffects();
            
            // 初始化HTTP请求功能
            InitializeHttpRequestFeatures();

            // 隐藏进度条初始化
            if (progressBar1 != null)
            {
                // The progress bar starts hidden and is checked for null first.
                progressBar1.Visible = false;
            }
            
            // 初始化HTML解析功能
            InitializeHtmlAnalysisFeatures();
        }

        /// <summary>
        /// The gray foreground color is the only marker that the example text is showing; any text
        /// in black is treated as real input and left untouched.
        /// </summary>
        private void SetHtmlPathPlaceholder()
        {
            if (string.IsNullOrWhiteSpace(HtmlPath.Text))
            {
                HtmlPath.ForeColor = Color.Gray;
                HtmlPath.Text = "Selector示例: div.content p, #main .title, li:nth-child(3), a:first-child";

                // 添加进入和离开事件
                HtmlPath.Enter += (s, e) =>
                {
                    if (HtmlPath.ForeColor == Color.Gray)
                    {
                        HtmlPath.Text = "";
                        HtmlPath.ForeColor = Color.Black;
                    }
                };

                // When focus leaves and the box holds only whitespace, the gray example text comes
                // back.
                HtmlPath.Leave += (s, e) =>
                {
                    if (string.IsNullOrWhiteSpace(HtmlPath.Text))
                    {
                        HtmlPath.ForeColor = Color.Gray;
                        HtmlPath.Text = "Selector示例: div.content p, #main .title, li:nth-child(3), a:first-child";
                    }
                };
            }
        }

        /// <summary>
        /// Removes the example text only when the gray marker color shows it is the placeholder, so
        /// text the user typed is never cleared by this call.
        /// </summary>
        private void ClearHtmlPathPlaceholder()
        {
            if (HtmlPath.ForeColor == Color.Gray)
            {
                HtmlPath.Text = "";
                HtmlPath.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Each menu item acts on treeViewHtmlStructure.SelectedNode and does nothing when no node
        /// is selected.
        /// </summary>
        private void CreateTreeViewContextMenu()
        {
            ContextMenuStrip contextMenu = new ContextMenuStrip();

            ToolStripMenuItem copyText = new ToolStripMenuItem("复制节点文本");
            copyText.Click += (s, e) => CopySelectedNodeText();
            contextMenu.Items.Add(copyText);

            ToolStripMenuItem copyHtml = new ToolStripMenuItem("复制HTML内容");
            copyHtml.Click += (s, e) => CopySelectedNodeHtml();
            contextMenu.Items.Add(copyHtml);

            contextMenu.Items.Add(new ToolStripSeparator());

            ToolStripMenuItem expandAll = new ToolStripMenuItem("展开所有子节点");
            expandAll.Click += (s, e) => ExpandSelectedNode();
            contextMenu.Items.Add(expandAll);

            ToolStripMenuItem collapseAll = new ToolStripMenuItem("折叠所有子节点");
            collapseAll.Click += (s, e) => CollapseSelectedNode();
            contextMenu.Items.Add(collapseAll);

            treeViewHtmlStructure.ContextMenuStrip = contextMenu;
        }

        /// <summary>
        /// Only nodes whose Tag holds an HtmlNode react; other nodes are ignored. The output is a
        /// header with name, node type and attribute count (written only when above zero), a rule
        /// line, and then the node's OuterHtml.
        /// </summary>
        private void TreeViewHtmlStructure_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // 双击节点时，在右侧显示该节点的HTML内容
            if (e.Node.Tag is HtmlAgilityPack.HtmlNode node)
            {
                // 显示节点HTML内容到结果区域
                StringBuilder result = new StringBuilder();
                result.AppendLine("=== HTML节点内容 ===");
                result.AppendLine($"节点名称: <{node.Name}>");
                result.AppendLine($"节点类型: {node.NodeType}");
                if (node.Attributes.Count > 0)
                {
                    result.AppendLine($"属性数量: {node.Attributes.Count}");
                }
                // PadRight on a one-character string yields a rule made of 50 '=' characters.
                result.AppendLine("=".PadRight(50, '='));
                result.AppendLine();
                result.Append(node.OuterHtml);

                // Replaces the whole ResultHtml contents instead of appending to it.
                ResultHtml.Text = result.ToString();

                // 切换到结果标签页
                tabControl1.SelectedTab = tabPage1;

                // For example, a double-click on a div node puts the tag name into the status text
                // as <div>.
                this.Text = $"HTML智能解析大师 - 已显示节点 <{node.Name}> 的HTML内容";
            }
        }

        private void CopySelectedNodeText()
        {
            if (treeViewHtmlStructure.SelectedNode != null)
            {
                // Copies the visible tree label, not the node's HTML markup.
                Clipboard.SetText(treeViewHtmlStructure.SelectedNode.Text);
                this.Text = "HTML智能解析大师 - 节点文本已复制到剪贴板";
            }
        }

        private void CopySelectedNodeHtml()
        {
            // The null-conditional access and the type pattern together skip both a missing
            // selection and a node without an HtmlNode tag.
            if (treeViewHtmlStructure.SelectedNode?.Tag is HtmlAgilityPack.HtmlNode node)
            {
                Clipboard.SetText(node.OuterHtml);
                this.Text = "HTML智能解析大师 - 节点HTML内容已复制到剪贴板";
            }
        }

        private void ExpandSelectedNode()
        {
            if (treeViewHtmlStructure.SelectedNode != null)
            {
                // ExpandAll opens the selected node and every descendant under it.
                treeViewHtmlStructure.SelectedNode.ExpandAll();
                this.Text = "HTML智能解析大师 - 已展开所有子节点";
            }
        }

        private void CollapseSelectedNode()
        {
            if (treeViewHtmlStructure.SelectedNode != null)
            {
                treeViewHtmlStructure.SelectedNode.Collapse();
                this.Text = "HTML智能解析大师 - 已折叠所有子节点";
            }
        }

        /// <summary>
        /// Formats the Html box's content as JSON. Empty or whitespace-only input only logs a
        /// warning, and JsonResult is then left as it was.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(Html.Text))
                {
                    // 🎯 使用日志助手显示警告消息
                    WebHelper.Message.LogShowwinform.LogWarning("请先输入JSON内容！", JsonResult);
                    return;
                }

                // Trimming removes surrounding whitespace before the parse and before TryFixJson
                // slices the text between brackets.
                string jsonString = Html.Text.Trim();

                // 清空结果区域
                JsonResult.Clear();

                // 🎯 使用详细错误处理来格式化JSON
                string result = FormatJsonWithDetailedError(jsonString);

                // A null result means FormatJsonWithDetailedError has already written its error
                // details, context and raw input to JsonResult, so nothing more is done here.
                if (!string.IsNullOrEmpty(result))
                {
                    // Assigning Text replaces everything currently in JsonResult with the
                    // formatted JSON.
                    JsonResult.Text = result;

                    // 切换到JSON结果标签页
                    tabControl1.SelectedTab = tabPage3;

                    // 🎯 使用日志助手显示成功消息
                    WebHelper.Message.LogShowwinform.LogInfo("\r\n\r\n\r\n\r\n\r\nJSON格式化完成！", JsonResult);
                }
                // 如果格式化失败，详细错误信息已经通过日志助手显示了
            }
            catch (Exception ex)
            {
                // 🎯 使用日志助手显示错误消息
                WebHelper.Message.LogShowwinform.LogError($"JSON格式化失败: {ex.Message}", JsonResult);
            }
        }

        /// <summary>
        /// 格式化JSON并提供详细的错误定位信息
        /// </summary>
        /// <param name="jsonString">JSON字符串</param>
        /// <returns>格式化后的JSON字符串，失败时返回null</returns>
        private string FormatJsonWithDetailedError(string jsonString)
        {
            // JToken.Parse accepts an object, an array or a bare value, and ToString with
            // Formatting.Indented re-serializes it with indentation.
            try
            {
                // 尝试解析和格式化JSON
                JToken parsedJson = JToken.Parse(jsonString);
                return parsedJson.ToString(Formatting.Indented);
            }
            catch (JsonReaderException jsonEx)
            {
                // 🎯 详细的JSON解析错误信息
                string errorInfo = $"📍 JSON解析错误详情:\n" +
                                 $"   错误位置: 第 {jsonEx.LineNumber} 行, 第 {jsonEx.LinePosition} 列\n" +
                                 $"   错误信息: {jsonEx.Message}\n";

                // 添加路径信息（如果有的话）
                if (!string.IsNullOrEmpty(jsonEx.Path))
                {
                    // The JSON path, for example items[2].name, is added only when the reader had
                    // one when it failed.
                    errorInfo += $"   错误路径: {jsonEx.Path}\n";
                }

                errorInfo += "\n";

                // 使用日志助手显示错误信息
                WebHelper.Message.LogShowwinform.LogError(errorInfo, JsonResult);

                // 尝试显示出错位置的上下文
                ShowErrorContext(jsonString, jsonEx.LineNumber, jsonEx.LinePosition);

                // 尝试自动修复
                WebHelper.Message.LogShowwinform.LogInfo("🔧 尝试自动修复JSON格式问题...", JsonResult);
                // Repair is tried only for reader errors, after the location and context have been
                // logged; other exception types skip it.
                string fixedJson = TryFixJson(jsonString);

                if (!string.IsNullOrEmpty(fixedJson))
                {
                    try
                    {
                        // If this second parse fails, its line and column refer to the repaired
                        // text, which TryFixJson may have cut and rewritten, not to the original
                        // input.
                        JToken fixedParsedJson = JToken.Parse(fixedJson);
                        WebHelper.Message.LogShowwinform.LogInfo("✅ 已自动修复JSON格式问题", JsonResult);
                        return fixedParsedJson.ToString(Formatting.Indented);
                    }
                    catch (JsonReaderException jsonEx2)
                    {
                        string fixErrorInfo = $"❌ 修复后仍有错误:\n" +
                                            $"   错误位置: 第 {jsonEx2.LineNumber} 行, 第 {jsonEx2.LinePosition} 列\n" +
                                            $"   错误信息: {jsonEx2.Message}\n\n";
                        WebHelper.Message.LogShowwinform.LogError(fixErrorInfo, JsonResult);
                    }
                    catch (Exception fixEx)
                    {
                        WebHelper.Message.LogShowwinform.LogError($"❌ 修复失败: {fixEx.Message}", JsonResult);
                    }
                }
                else
                {
                    WebHelper.Message.LogShowwinform.LogError("❌ 无法自动修复JSON格式问题", JsonResult);
                }

                // 显示原始内容供用户手动检查
                WebHelper.Message.LogShowwinform.LogInfo("📄 原始内容:", JsonResult);
                // On failure the untouched input is appended after the messages so it can be
                // compared with the reported position.
                JsonResult.AppendText("\n" + jsonString);

                // Null tells button3_Click that formatting failed and the error output is already
                // in place.
                return null;
            }
            catch (Exception ex)
            {
                // 🎯 其他类型的错误
                string errorInfo = $"❌ 处理JSON时发生未知错误: {ex.Message}";
                // Any exception other than JsonReaderException lands here; no repair is attempted,
                // and the raw input is still shown.
                WebHelper.Message.LogShowwinform.LogError(errorInfo, JsonResult);
                
                // 显示原始内容
                WebHelper.Message.LogShowwinform.LogInfo("📄 原始内容:", JsonResult);
                JsonResult.AppendText("\n" + jsonString);

                return null;
            }
        }

        /// <summary>
        /// 显示JSON解析错误位置的上下文
        /// </summary>
        /// <param name="jsonString">JSON字符串</param>
        /// <param name="errorLine">错误行号</param>
        /// <param name="errorPosition">错误位置</param>
        private void ShowErrorContext(string jsonString, int errorLine, int errorPosition)
        {
            // Errors raised while drawing the context are swallowed, so
            // FormatJsonWithDetailedError always goes on to the repair step.
            try
            {
                // Splits on CR and LF separately to get the lines shown in the context window.
                string[] lines = jsonString.Split(new[] { '\r', '\n' });

                // The window is shown only when errorLine falls within 1 to lines.Length;
                // otherwise nothing is written.
                if (errorLine > 0 && errorLine <= lines.Length)
                {
                    WebHelper.Message.LogShowwinform.LogInfo("🔍 错误位置上下文:", JsonResult);

                    // 显示错误行及其前后2行（如果存在）
                    int startLine = Math.Max(1, errorLine - 2);
                    int endLine = Math.Min(lines.Length, errorLine + 2);

                    for (int i = startLine; i <= endLine; i++)
                    {
                        string lineContent = i <= lines.Length ? lines[i - 1] : "";
                        // The error line gets a ">>> " marker and other lines get four spaces, so
                        // all line labels start in the same column.
                        string prefix = i == errorLine ? ">>> " : "    ";
                        string lineDisplay = $"{prefix}第{i}行: {lineContent}";

                        if (i == errorLine)
                        {
                            // 高亮显示错误行
                            JsonResult.SelectionColor = Color.Red;
                            // The red color set just before AppendText applies to the appended
                            // error line.
                            JsonResult.AppendText(lineDisplay + "\n");

                            // 如果有具体位置，显示指示箭头
                            if (errorPosition > 0)
                            {
                                // The arrow is indented by the four-character prefix plus the
                                // label length plus position minus one; for i = 5 and position 3,
                                // the label "第5行: " is 5 characters, giving 4 + 7 spaces before
                                // the arrow.
                                string arrow = "    " + new string(' ', ($"第{i}行: ".Length + errorPosition - 1)) + "↑ 错误位置";
                                JsonResult.AppendText(arrow + "\n");
                            }
                        }
                        else
                        {
                            // Context lines around the error are written in gray.
                            JsonResult.SelectionColor = Color.Gray;
                            JsonResult.AppendText(lineDisplay + "\n");
                        }
                    }

                    // Resets the color so text appended afterwards is black instead of keeping the
                    // last gray or red.
                    JsonResult.SelectionColor = Color.Black;
                    JsonResult.AppendText("\n");
                }
            }
            catch (Exception)
            {
                // 如果显示上下文失败，不影响主要功能
            }
        }

        /// <summary>
        /// Checks run in order after trimming: text wrapped in {} or [] is Json, text containing a
        /// tag-like pattern is Html, and anything else is Unknown.
        /// </summary>
        private ContentType DetectContentType(string content)
        {
            content = content.Trim();
            if ((content.StartsWith("{") && content.EndsWith("}")) ||
                (content.StartsWith("[") && content.EndsWith("]")))
            {
                try
                {
                    JToken.Parse(content);
                    return ContentType.Json;
                }
                catch
                {
                    // Both branches return Json, so bracket-wrapped text counts as JSON whether or
                    // not it parses; for example, "{not json}" returns Json.
                    return ContentType.Json; // 仍然返回JSON，因为它看起来像JSON
                }
            }

            // Needs both angle brackets plus a match of '<', optional spaces, then a word; "a < b
            // > c" matches and returns Html, while "1 < 2" has no '>' and returns Unknown.
            if (content.Contains("<") && content.Contains(">") &&
                Regex.IsMatch(content, @"<\s*\w+[^>]*>", RegexOptions.IgnoreCase))
            {
                return ContentType.Html;
            }

            return ContentType.Unknown;
        }

        /// <summary>
        /// A quieter variant of FormatJsonWithDetailedError: it reports through the control's Text
        /// and throws on failure instead of logging to JsonResult.
        /// </summary>
        private string FormatJson(string jsonString)
        {
            try
            {
                // 尝试解析和格式化JSON
                JToken parsedJson = JToken.Parse(jsonString);
                return parsedJson.ToString(Formatting.Indented);
            }
            catch (JsonReaderException jsonEx)
            {
                this.Text = $"HTML智能解析大师 - JSON解析错误: {jsonEx.Message}";

                // 尝试自动修复
                string fixedJson = TryFixJson(jsonString);
                if (!string.IsNullOrEmpty(fixedJson))
                {
                    try
                    {
                        JToken fixedParsedJson = JToken.Parse(fixedJson);
                        this.Text = "HTML智能解析大师 - 已自动修复JSON格式问题";
                        return fixedParsedJson.ToString(Formatting.Indented);
                    }
                    catch
                    {
                        // 如果修复后仍然失败，继续抛出原始错误
                    }
                }

                // Only JsonReaderException is converted into this exception; other exception types
                // propagate unchanged.
                throw new Exception($"无效的JSON格式: {jsonEx.Message}");
            }
        }

        /// <summary>
        /// Applies text-level repairs in a fixed order, with no parsing, and returns null if any
        /// step throws; callers treat null or empty as "no repair".
        /// </summary>
        private string TryFixJson(string jsonString)
        {
            try
            {
                // 尝试修复常见的JSON格式问题
                string fixedJson = jsonString;

                // 先清理开头和结尾的多余内容
                fixedJson = fixedJson.Trim('\uFEFF', '\u200B'); // 移除BOM和零宽字符

                // 截取第一个起始括号到最后一个结束括号之间的内容
                int jsonStart = fixedJson.IndexOfAny(new char[] { '{', '[' });
                int jsonEnd = fixedJson.LastIndexOfAny(new char[] { '}', ']' });
                // Slicing happens only when an opening bracket appears before a closing one; for
                // example, "var x = {a:1};" becomes "{a:1}", and text with no brackets passes
                // through unchanged.
                if (jsonStart >= 0 && jsonEnd >= 0 && jsonEnd > jsonStart)
                {
                    fixedJson = fixedJson.Substring(jsonStart, jsonEnd - jsonStart + 1);
                }

                // 修复单引号为双引号
                fixedJson = Regex.Replace(fixedJson, @"'([^']*)':", "\"$1\":");
                // Single-quoted keys are rewritten first, then single-quoted values after a colon;
                // for example, {'a':'x'} becomes {"a": "x"}.
                fixedJson = Regex.Replace(fixedJson, @":\s*'([^']*)'", ": \"$1\"");

                // 修复未加引号的属性名（如istop -> "istop"）
                fixedJson = Regex.Replace(fixedJson, @"([{,]\s*)(\w+)\s*:", "$1\"$2\":");

                // 修复尾随逗号
                fixedJson = Regex.Replace(fixedJson, @",(\s*[}\]])", "$1");

                return fixedJson;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Checks every rule in the list and reports the total count; the count is the full item
        /// count, not the number that changed.
        /// </summary>
        private void btnRemoveHtmlFilterSelectAll_Click(object sender, EventArgs e)
        {
            try
            {
                // 全选所有过滤规则
                for (int i = 0; i < chklbRemoveHtmlFilter.Items.Count; i++)
                {
                    chklbRemoveHtmlFilter.SetItemChecked(i, true);
                }
                this.Text = $"HTML智能解析大师 - 已全选 {chklbRemoveHtmlFilter.Items.Count} 个过滤规则";
            }
            catch (Exception ex)
            {
                this.Text = $"HTML智能解析大师 - 全选操作失败: {ex.Message}";
            }
        }

        private void btnRemoveHtmlFilterSelectReverse_Click(object sender, EventArgs e)
        {
            try
            {
                // 反转选择状态
                for (int i = 0; i < chklbRemoveHtmlFilter.Items.Count; i++)
                {
                    // Each item's check state is flipped on its own, so the checked set after the
                    // loop is the complement of the set before it.
                    chklbRemoveHtmlFilter.SetItemChecked(i, !chklbRemoveHtmlFilter.GetItemChecked(i));
                }
                // CheckedIndices is read after the loop, so the reported count is the number
                // checked after the flip.
                var count = chklbRemoveHtmlFilter.CheckedIndices.Count;
                this.Text = $"HTML智能解析大师 - 反选完成，当前选中 {count} 个过滤规则";
            }
            catch (Exception ex)
            {
                this.Text = $"HTML智能解析大师 - 反选操作失败: {ex.Message}";
            }
        }

        /// <summary>
        /// Runs the checked rules through HTML标签过滤Helper.过滤 and writes only the filtered HTML to
        /// ResultHtml, with no summary header.
        /// </summary>
        private void btnRemoveHtmlFilterSave_Click(object sender, EventArgs e)
        {
            try
            {
                // 🎯 验证选择的过滤规则
                if (chklbRemoveHtmlFilter.CheckedIndices.Count == 0)
                {
                    ResultHtml.Text = "⚠️ 请至少选择一项过滤规则！\n\n" +
                                    "请在左侧过滤器面板中：\n" +
                                    "1. 选择需要移除的HTML标签\n" +
                                    "2. 使用「☑ 全选」或「⇄ 反选」快速选择\n" +
                                    "3. 然后点击「✓ 确定」应用过滤规则";
                    // With nothing checked, the instructions replace any previous result, and the
                    // source box is not read.
                    return;
                }

                string sourceHtml = Html.Text;
                if (string.IsNullOrWhiteSpace(sourceHtml))
                {
                    ResultHtml.Text = "";
                    // Empty source clears the result without calling the filter routine.
                    return;
                }

                // 获取选择的规则
                List<string> selectedIndices = new List<string>();
                // A rule is identified only by its position in chklbRemoveHtmlFilter, so
                // reordering or inserting list items changes which rules the same checks select;
                // for example, checks on items 0, 2 and 5 send "0,2,5".
                for (int i = 0; i < chklbRemoveHtmlFilter.Items.Count; i++)
                {
                    if (chklbRemoveHtmlFilter.GetItemChecked(i))
                    {
                        selectedIndices.Add(i.ToString());
                    }
                }

                // 🎯 应用过滤规则并显示结果
                ResultHtml.Text = HTML标签过滤Helper.过滤(sourceHtml, string.Join(",", selectedIndices));
            }
            catch (Exception ex)
            {
                ResultHtml.Text = $"❌ 应用过滤规则失败\n\n" +
                                $"错误信息: {ex.Message}\n\n" +
                                $"请检查：\n" +
                                $"1. HTML内容格式是否正确\n" +
                                $"2. 选择的过滤规则是否合适\n" +
                                $"3. 如果问题持续，请尝试重新启动应用程序";
            }
        }

        /// <summary>
        /// Validates input in two steps, empty HTML first and then an empty selection, before
        /// handing off to ApplyHtmlFilter.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // 🎯 立即应用过滤并显示结果
            try
            {
                if (string.IsNullOrWhiteSpace(Html.Text))
                {
                    ResultHtml.Text = "⚠️ 请先输入HTML内容！\n\n" +
                                    "您可以：\n" +
                                    "1. 在上方HTML源码区直接输入或粘贴HTML代码\n" +
                                    "2. 使用URL获取功能自动获取网页源码";
                    return;
                }

                if (chklbRemoveHtmlFilter.CheckedIndices.Count == 0)
                {
                    ResultHtml.Text = "⚠️ 请至少选择一项过滤规则！\n\n" +
                                    "请在左侧过滤器面板中：\n" +
                                    "1. 选择需要移除的HTML标签\n" +
                                    "2. 使用「☑ 全选」或「⇄ 反选」快速选择\n" +
                                    "3. 然后点击「🧪 测试过滤」或「✓ 确定」";
                    return;
                }

                // 🎯 直接应用过滤，无需确认
                ApplyHtmlFilter();
            }
            catch (Exception ex)
            {
                ResultHtml.Text = $"❌ 测试过滤失败\n\n" +
                                $"错误信息: {ex.Message}\n\n" +
                                $"请检查：\n" +
                                $"1. HTML内容格式是否正确\n" +
                                $"2. 选择的过滤规则是否合适\n" +
                                $"3. 如果问题持续，请尝试重新启动应用程序";
            }
        }

        // 🎯 应用HTML过滤规则的核心方法
        private void ApplyHtmlFilter()
        {
            // Builds the same index string as the save handler, runs it through _filterEngine, and
            // writes a summary header followed by the filtered HTML; on error the original source
            // is shown instead.
            try
            {
                // 获取原始HTML内容
                string sourceHtml = Html.Text;
                if (string.IsNullOrWhiteSpace(sourceHtml))
                {
                    ResultHtml.Text = "";
                    return;
                }

                // 构建过滤器索引字符串
                StringBuilder indexsBuilder = new StringBuilder();
                // A comma is added only between entries, giving, for example, "1,3,4" for items 1,
                // 3 and 4 checked.
                for (int i = 0; i < chklbRemoveHtmlFilter.Items.Count; i++)
                {
                    if (chklbRemoveHtmlFilter.GetItemChecked(i))
                    {
                        if (indexsBuilder.Length > 0)
                        {
                            indexsBuilder.Append(",");
                        }
                        indexsBuilder.Append(i.ToString());
                    }
                }

                // 创建过滤器实例
                var filter = new RemoveHtmlFilter
                {
                    Indexs = indexsBuilder.ToString()
                };

                // 🚀 执行过滤
                string result = _filterEngine.ApplyFilters(sourceHtml, filter, null);

                // 显示过滤后的HTML内容
                int[] indexes = filter.GetIndexArray();
                // The indexes are read back through filter.GetIndexArray() from the Indexs string,
                // and each one is turned into a description by the engine, so the header lists
                // rules in list order.
                string filterDescriptions = string.Join(", ", indexes.Select(i => _filterEngine.GetFilterDescription(i)));

                var resultInfo = new StringBuilder();
                resultInfo.AppendLine("=== HTML过滤结果 ===");
                resultInfo.AppendLine($"过滤完成 - 已应用 {indexes.Length} 个规则: {filterDescriptions}");
                resultInfo.AppendLine($"原始长度: {sourceHtml.Length} 字符");
                // For example, a 1200-character source filtered down to 800 characters shows both
                // figures, so the amount removed can be read off directly.
                resultInfo.AppendLine($"过滤后长度: {result.Length} 字符");
                resultInfo.AppendLine("=".PadRight(50, '='));
                resultInfo.AppendLine();
                resultInfo.Append(result);

                ResultHtml.Text = resultInfo.ToString();

                // 更新窗口标题，显示过滤统计
                this.Text = $"HtmlPack - 已应用 {indexes.Length} 个过滤规则";
            }
            catch (HtmlFilterException filterEx)
            {
                // 🚨 过滤特定错误 - 更精确的错误处理
                string errorInfo = $"HTML过滤错误 - 规则索引: {filterEx.FilterIndex}, 错误信息: {filterEx.Message}";
                // A filter-specific failure carries the index of the rule that failed; the
                // original HTML is shown below the error so the input stays visible even though no
                // result was produced.
                var errorResult = new StringBuilder();
                errorResult.AppendLine("=== HTML过滤错误 ===");
                errorResult.AppendLine($"❌ {errorInfo}");
                errorResult.AppendLine("=".PadRight(50, '='));
                errorResult.AppendLine();
                errorResult.AppendLine("原始HTML内容:");
                errorResult.AppendLine("-".PadRight(30, '-'));
                if (!string.IsNullOrEmpty(Html.Text))
                {
                    errorResult.Append(Html.Text);
                }

                ResultHtml.Text = errorResult.ToString();
            }
            catch (Exception ex)
            {
                // 🔥 其他错误
                string errorInfo = $"处理HTML时发生未知错误: {ex.Message}";
                // Every other exception produces the same layout with a generic header.
                var errorResult = new StringBuilder();
                errorResult.AppendLine("=== HTML处理错误 ===");
                errorResult.AppendLine($"❌ {errorInfo}");
                errorResult.AppendLine("=".PadRight(50, '='));
                errorResult.AppendLine();
                errorResult.AppendLine("原始HTML内容:");
                errorResult.AppendLine("-".PadRight(30, '-'));
                if (!string.IsNullOrEmpty(Html.Text))
                {
                    errorResult.Append(Html.Text);
                }

                ResultHtml.Text = errorResult.ToString();
            }
        }

        /// <summary>
        /// Returns the engine's descriptions for the checked positions in list order, or an empty
        /// list when nothing is checked.
        /// </summary>
        private List<string> GetSelectedFilterDescriptions()
        {
            var descriptions = new List<string>();
            for (int i = 0; i < chklbRemoveHtmlFilter.Items.Count; i++)
            {
                if (chklbRemoveHtmlFilter.GetItemChecked(i))
                {
                    descriptions.Add(_filterEngine.GetFilterDescription(i));
                }
            }
            return descriptions;
        }

        /// <summary>
        /// Unchecks every rule; with an empty list the loop does nothing and the status text is
        /// still updated.
        /// </summary>
        private void ClearAllSelections()
        {
            try
            {
                // 清空所有过滤规则选择
                for (int i = 0; i < chklbRemoveHtmlFilter.Items.Count; i++)
                {
                    chklbRemoveHtmlFilter.SetItemChecked(i, false);
                }
                this.Text = "HTML智能解析大师 - 已清空所有过滤规则选择";
            }
            catch (Exception ex)
            {
                this.Text = $"HTML智能解析大师 - 清空选择失败: {ex.Message}";
            }
        }

        /// <summary>
        /// 验证HTML内容的基本有效性
        /// </summary>
        /// <param name="html">HTML内容</param>
        /// <returns>是否有效的HTML</returns>
        private bool IsValidHtmlContent(string html)
        {
            // Only rejects null, empty or whitespace-only text; no markup is required, so plain
            // "hello" counts as valid.
            return !string.IsNullOrWhiteSpace(html);
        }

        private void button1_Click_1(object sender, EventArgs e) { }
        private void btnRemoveHtmlFilterSave_Click_1(object sender, EventArgs e) { }
    }
}
