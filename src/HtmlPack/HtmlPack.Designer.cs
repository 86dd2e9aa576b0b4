using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace HtmlPack
{
    partial class HtmlPack
    {
        private Button button1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            var 源码字体 = new Font("Consolas", 10F);

            Button 按钮(string name, string text, int x, int y, int width)
            {
                return new Button
                {
                    Name = name,
                    Text = text,
                    Location = new Point(x, y),
                    Size = new Size(width, 28),
                    FlatStyle = FlatStyle.Flat,
                    BackColor = Color.FromArgb(52, 152, 219),
                    ForeColor = Color.White
                };
            }

            RichTextBox 文本框(string name, bool readOnly)
            {
                return new RichTextBox { Name = name, Dock = DockStyle.Fill, Font = 源码字体, WordWrap = false, ReadOnly = readOnly, BackColor = Color.White };
            }

            TabPage 标签页(string name, string text, params Control[] controls)
            {
                var page = new TabPage { Name = name, Text = text };
                page.Controls.AddRange(controls);
                return page;
            }

            SuspendLayout();

            // 顶部：URL栏
            lblUrl = new Label { Name = "lblUrl", Text = "网址:", AutoSize = true, Location = new Point(8, 12) };
            txtUrl = new TextBox { Name = "txtUrl", Location = new Point(55, 8), Size = new Size(520, 23) };
            label1 = new Label { Name = "label1", Text = "方法:", AutoSize = true, Location = new Point(585, 12) };
            cb请求方法 = new ComboBox { Name = "cb请求方法", Location = new Point(630, 8), Size = new Size(80, 23), DropDownStyle = ComboBoxStyle.DropDownList };
            btnGetHtml = 按钮("btnGetHtml", "🌐 获取源码", 720, 6, 95);
            解析URL参数 = 按钮("解析URL参数", "🔍 解析参数", 820, 6, 95);
            lblUrlStatus = new Label { Name = "lblUrlStatus", AutoSize = true, Location = new Point(925, 12) };
            panel4 = new Panel { Name = "panel4", Dock = DockStyle.Top, Height = 40 };
            panel4.Controls.AddRange(new Control[] { lblUrl, txtUrl, label1, cb请求方法, btnGetHtml, 解析URL参数, lblUrlStatus });

            // 响应状态栏
            label3 = new Label { Name = "label3", Text = "响应状态:", AutoSize = true, Location = new Point(8, 6) };
            lblStatusCode = new Label { Name = "lblStatusCode", Text = "-", AutoSize = true, Location = new Point(80, 6) };
            lblResponseTime = new Label { Name = "lblResponseTime", Text = "耗时: -", AutoSize = true, Location = new Point(220, 6) };
            progressBar1 = new ProgressBar { Name = "progressBar1", Location = new Point(340, 5), Size = new Size(200, 18), Style = ProgressBarStyle.Marquee };
            panel5 = new Panel { Name = "panel5", Dock = DockStyle.Top, Height = 28 };
            panel5.Controls.AddRange(new Control[] { label3, lblStatusCode, lblResponseTime, progressBar1 });

            HtmlPackLable = new Label { Name = "HtmlPackLable", Dock = DockStyle.Bottom, Height = 28, TextAlign = ContentAlignment.MiddleLeft, Font = new Font("微软雅黑", 9F) };

            // 左侧：标签过滤面板
            chklbRemoveHtmlFilter = new CheckedListBox { Name = "chklbRemoveHtmlFilter", Dock = DockStyle.Fill, CheckOnClick = true };
            btnRemoveHtmlFilterSelectAll = 按钮("btnRemoveHtmlFilterSelectAll", "☑ 全选", 5, 5, 105);
            btnRemoveHtmlFilterSelectReverse = 按钮("btnRemoveHtmlFilterSelectReverse", "⇄ 反选", 115, 5, 105);
            button1 = 按钮("button1", "🧪 测试过滤", 5, 37, 105);
            btnRemoveHtmlFilterSave = 按钮("btnRemoveHtmlFilterSave", "✓ 确定", 115, 37, 105);
            button1.Click += button1_Click;
            panel2 = new Panel { Name = "panel2", Dock = DockStyle.Bottom, Height = 70 };
            panel2.Controls.AddRange(new Control[] { btnRemoveHtmlFilterSelectAll, btnRemoveHtmlFilterSelectReverse, button1, btnRemoveHtmlFilterSave });
            gbRemoveHtmlFilter = new GroupBox { Name = "gbRemoveHtmlFilter", Text = "标签过滤规则", Dock = DockStyle.Left, Width = 235 };
            gbRemoveHtmlFilter.Controls.Add(chklbRemoveHtmlFilter);
            gbRemoveHtmlFilter.Controls.Add(panel2);

            // 中间：源码区、选择器、请求设置
            Html = 文本框("Html", false);
            groupBox1 = new GroupBox { Name = "groupBox1", Text = "HTML源码", Dock = DockStyle.Fill };
            groupBox1.Controls.Add(Html);

            HtmlPath = new RichTextBox { Name = "HtmlPath", Dock = DockStyle.Fill, Font = 源码字体 };
            button2 = 按钮("button2", "🌳 解析结构", 5, 2, 110);
            button3 = 按钮("button3", "{ } 格式化JSON", 5, 32, 110);
            button2.Click += button2_Click;
            button3.Click += button3_Click;
            panel1 = new Panel { Name = "panel1", Dock = DockStyle.Right, Width = 120 };
            panel1.Controls.AddRange(new Control[] { button2, button3 });
            panel3 = new Panel { Name = "panel3", Dock = DockStyle.Bottom, Height = 62 };
            panel3.Controls.Add(HtmlPath);
            panel3.Controls.Add(panel1);

            txtRequestBody = 文本框("txtRequestBody", false);
            cbContentType = new ComboBox { Name = "cbContentType", Dock = DockStyle.Top };
            label4 = new Label { Name = "label4", Text = "Content-Type:", Dock = DockStyle.Top, Height = 20 };
            tabPage4 = 标签页("tabPage4", "请求体", txtRequestBody, cbContentType, label4);
            txtCookie = new TextBox { Name = "txtCookie", Dock = DockStyle.Fill, Multiline = true };
            label7 = new Label { Name = "label7", Text = "Cookie（如 name=value; name2=value2）:", Dock = DockStyle.Top, Height = 20 };
            tabPage5 = 标签页("tabPage5", "Cookie", txtCookie, label7);
            tabControl4 = new TabControl { Name = "tabControl4", Dock = DockStyle.Fill };
            tabControl4.TabPages.AddRange(new[] { tabPage4, tabPage5 });
            tabPage参数 = 标签页("tabPage参数", "请求参数", tabControl4);

            label6 = new Label { Name = "label6", Text = "超时(秒):", AutoSize = true, Location = new Point(12, 26) };
            numericTimeout = new NumericUpDown { Name = "numericTimeout", Location = new Point(95, 22), Size = new Size(70, 23), Minimum = 1, Maximum = 300, Value = 30 };
            cbAllowRedirect = new CheckBox { Name = "cbAllowRedirect", Text = "允许重定向", AutoSize = true, Location = new Point(12, 56), Checked = true };
            cbKeepAlive = new CheckBox { Name = "cbKeepAlive", Text = "保持连接", AutoSize = true, Location = new Point(130, 56), Checked = true };
            cbFakeIP = new CheckBox { Name = "cbFakeIP", Text = "伪造IP", AutoSize = true, Location = new Point(240, 56) };
            label5 = new Label { Name = "label5", Text = "User-Agent:", AutoSize = true, Location = new Point(12, 90) };
            cbUserAgent = new ComboBox { Name = "cbUserAgent", Location = new Point(95, 86), Size = new Size(380, 23) };
            label8 = new Label { Name = "label8", Text = "编码:", AutoSize = true, Location = new Point(12, 122) };
            cbEncoding = new ComboBox { Name = "cbEncoding", Location = new Point(95, 118), Size = new Size(120, 23), DropDownStyle = ComboBoxStyle.DropDownList };
            btnTestEncoding = 按钮("btnTestEncoding", "测试编码", 225, 116, 90);
            groupBox网络设置 = new GroupBox { Name = "groupBox网络设置", Text = "网络设置", Dock = DockStyle.Fill };
            groupBox网络设置.Controls.AddRange(new Control[] { label6, numericTimeout, cbAllowRedirect, cbKeepAlive, cbFakeIP, label5, cbUserAgent, label8, cbEncoding, btnTestEncoding });
            tabPage高级设置 = 标签页("tabPage高级设置", "高级设置", groupBox网络设置);

            requestlog = 文本框("requestlog", true);
            txtResponseHeaders = 文本框("txtResponseHeaders", true);
            txtStatusInfo = 文本框("txtStatusInfo", true);
            tabPage请求详情 = 标签页("tabPage请求详情", "请求详情", requestlog);
            tabPage响应头 = 标签页("tabPage响应头", "响应头", txtResponseHeaders);
            tabPage状态信息 = 标签页("tabPage状态信息", "状态信息", txtStatusInfo);
            tabControl响应 = new TabControl { Name = "tabControl响应", Dock = DockStyle.Fill };
            tabControl响应.TabPages.AddRange(new[] { tabPage请求详情, tabPage响应头, tabPage状态信息 });
            tabPage响应信息 = 标签页("tabPage响应信息", "响应信息", tabControl响应);

            tabControl2 = new TabControl { Name = "tabControl2", Dock = DockStyle.Bottom, Height = 240 };
            tabControl2.TabPages.AddRange(new[] { tabPage参数, tabPage高级设置, tabPage响应信息 });

            // 右侧：结果区
            ResultHtml = 文本框("ResultHtml", false);
            treeViewHtmlStructure = new TreeView { Name = "treeViewHtmlStructure", Dock = DockStyle.Fill, Font = 源码字体 };
            JsonResult = 文本框("JsonResult", false);

            colIndex = new DataGridViewTextBoxColumn { Name = "colIndex", HeaderText = "序号", FillWeight = 30 };
            colElement = new DataGridViewTextBoxColumn { Name = "colElement", HeaderText = "元素", FillWeight = 50 };
            colText = new DataGridViewTextBoxColumn { Name = "colText", HeaderText = "文本" };
            colHtml = new DataGridViewTextBoxColumn { Name = "colHtml", HeaderText = "HTML" };
            colAttributes = new DataGridViewTextBoxColumn { Name = "colAttributes", HeaderText = "属性" };
            colLinks = new DataGridViewTextBoxColumn { Name = "colLinks", HeaderText = "链接" };
            dgvExtractResult = new DataGridView { Name = "dgvExtractResult", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, RowHeadersVisible = false };
            dgvExtractResult.Columns.AddRange(colIndex, colElement, colText, colHtml, colAttributes, colLinks);
            label2 = new Label { Name = "label2", Text = "CSS选择器:", AutoSize = true, Location = new Point(10, 25) };
            txtCssSelector = new TextBox { Name = "txtCssSelector", Location = new Point(90, 21), Size = new Size(300, 23) };
            btnCss提取 = 按钮("btnCss提取", "提取", 400, 19, 70);
            label9 = new Label { Name = "label9", AutoSize = true, Location = new Point(480, 25) };
            groupBox选择器 = new GroupBox { Name = "groupBox选择器", Text = "选择器", Dock = DockStyle.Top, Height = 58 };
            groupBox选择器.Controls.AddRange(new Control[] { label2, txtCssSelector, btnCss提取, label9 });
            tabPage7 = 标签页("tabPage7", "CSS提取", dgvExtractResult, groupBox选择器);

            colLinkText = new DataGridViewTextBoxColumn { Name = "colLinkText", HeaderText = "链接文本" };
            colLinkUrl = new DataGridViewTextBoxColumn { Name = "colLinkUrl", HeaderText = "链接地址", FillWeight = 200 };
            colLinkType = new DataGridViewTextBoxColumn { Name = "colLinkType", HeaderText = "类型", FillWeight = 40 };
            dgvLinks = new DataGridView { Name = "dgvLinks", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, RowHeadersVisible = false };
            dgvLinks.Columns.AddRange(colLinkText, colLinkUrl, colLinkType);
            分析链接 = 按钮("分析链接", "🔗 分析链接", 5, 4, 110);
            panel6 = new Panel { Name = "panel6", Dock = DockStyle.Top, Height = 36 };
            panel6.Controls.Add(分析链接);
            tabPage8 = 标签页("tabPage8", "链接分析", dgvLinks, panel6);

            txtTextAnalysis = 文本框("txtTextAnalysis", true);
            txtTextAnalysis.WordWrap = true;
            分析文本 = 按钮("分析文本", "📝 分析文本", 5, 4, 110);
            panel7 = new Panel { Name = "panel7", Dock = DockStyle.Top, Height = 36 };
            panel7.Controls.Add(分析文本);
            tabPage12 = 标签页("tabPage12", "文本分析", txtTextAnalysis, panel7);

            webBrowser1 = new WebBrowser { Name = "webBrowser1", Dock = DockStyle.Fill, ScriptErrorsSuppressed = true };
            tabPage6 = 标签页("tabPage6", "网页预览", webBrowser1);

            tabPage1 = 标签页("tabPage1", "过滤结果", ResultHtml);
            tabPage2 = 标签页("tabPage2", "结构树", treeViewHtmlStructure);
            tabPage3 = 标签页("tabPage3", "JSON", JsonResult);
            tabControl1 = new TabControl { Name = "tabControl1", Dock = DockStyle.Fill };
            tabControl1.TabPages.AddRange(new[] { tabPage1, tabPage2, tabPage3, tabPage7, tabPage8, tabPage12, tabPage6 });

            uiSplitContainer1 = new Sunny.UI.UISplitContainer { Name = "uiSplitContainer1", Dock = DockStyle.Fill, Size = new Size(965, 654), SplitterDistance = 480 };
            uiSplitContainer1.Panel1.Controls.Add(groupBox1);
            uiSplitContainer1.Panel1.Controls.Add(panel3);
            uiSplitContainer1.Panel1.Controls.Add(tabControl2);
            uiSplitContainer1.Panel2.Controls.Add(tabControl1);

            Controls.Add(uiSplitContainer1);
            Controls.Add(gbRemoveHtmlFilter);
            Controls.Add(HtmlPackLable);
            Controls.Add(panel5);
            Controls.Add(panel4);
            Name = "HtmlPack";
            Size = new Size(1200, 750);
            Load += HtmlPack_Load;
            ResumeLayout(false);
        }
    }
}
