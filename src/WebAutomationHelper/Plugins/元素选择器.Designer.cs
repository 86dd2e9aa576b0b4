using System.Drawing;
using System.Windows.Forms;

namespace WebAutomationHelper.Plugins
{
    public partial class 元素选择器
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            panel2 = new Sunny.UI.UIPanel { Dock = DockStyle.Top, Height = 44 };
            lblSelectorTitle = new Sunny.UI.UILabel { Text = "元素选择器", AutoSize = true, Location = new Point(10, 13), Font = new Font("微软雅黑", 10.5F, FontStyle.Bold) };
            chkHighlightMode = new Sunny.UI.UICheckBox { Text = "高亮", Checked = true, AutoSize = true, Location = new Point(120, 12) };
            chkFreezeMode = new Sunny.UI.UICheckBox { Text = "冻结页面", AutoSize = true, Location = new Point(180, 12) };
            btnStartSelector = new Sunny.UI.UIButton { Text = "开始选择", Size = new Size(90, 30), Location = new Point(280, 7) };
            btnStopSelector = new Sunny.UI.UIButton { Text = "停止选择", Size = new Size(90, 30), Location = new Point(376, 7), Enabled = false };
            btnConfirmSelector = new Sunny.UI.UIButton { Text = "确认", Size = new Size(90, 30), Location = new Point(472, 7) };
            panel2.Controls.AddRange(new Control[] { lblSelectorTitle, chkHighlightMode, chkFreezeMode, btnStartSelector, btnStopSelector, btnConfirmSelector });

            // 元素路径
            groupBox1 = new GroupBox { Text = "元素路径", Dock = DockStyle.Top, Height = 96 };
            panel1 = new Panel { Dock = DockStyle.Fill };
            txtSelectedSelector = new Sunny.UI.UITextBox { Name = "txtSelectedSelector", Location = new Point(6, 4), Width = 300, Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right };
            btnTestSelector = new Sunny.UI.UIButton { Name = "btnTestSelector", Text = "测试", Size = new Size(60, 26), Location = new Point(6, 36) };
            btnCopySelector = new Sunny.UI.UIButton { Text = "复制", Size = new Size(60, 26), Location = new Point(72, 36) };
            xyporint = new Sunny.UI.UITextBox { Name = "xyporint", Location = new Point(140, 38), Width = 120 };
            panel1.Controls.AddRange(new Control[] { txtSelectedSelector, btnTestSelector, btnCopySelector, xyporint });
            groupBox1.Controls.Add(panel1);

            // 备用路径
            groupBox2 = new GroupBox { Text = "备用路径", Dock = DockStyle.Top, Height = 96 };
            panel5 = new Panel { Dock = DockStyle.Fill };
            txtSyfSelector = new Sunny.UI.UITextBox { Name = "txtSyfSelector", Location = new Point(6, 4), Width = 300, Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right };
            btnTestSyfSelector = new Sunny.UI.UIButton { Text = "测试", Size = new Size(60, 26), Location = new Point(6, 36) };
            btnCopySyfSelector = new Sunny.UI.UIButton { Text = "复制", Size = new Size(60, 26), Location = new Point(72, 36) };
            uiButton1 = new Sunny.UI.UIButton { Text = "使用备用路径", Size = new Size(110, 26), Location = new Point(138, 36) };
            panel5.Controls.AddRange(new Control[] { txtSyfSelector, btnTestSyfSelector, btnCopySyfSelector, uiButton1 });
            groupBox2.Controls.Add(panel5);

            treeElementHierarchy = new Sunny.UI.UITreeView { Dock = DockStyle.Fill };
            panel3 = new Sunny.UI.UIPanel { Dock = DockStyle.Fill };
            panel3.Controls.Add(treeElementHierarchy);
            panel3.Controls.Add(groupBox2);
            panel3.Controls.Add(groupBox1);

            // 元素预览 / HTML
            tabControl1 = new TabControl { Dock = DockStyle.Fill };
            tabPage1 = new TabPage("元素预览");
            tabPage2 = new TabPage("HTML");
            panelElementInfo = new Sunny.UI.UIPanel { Dock = DockStyle.Fill };
            richTextBox1 = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, Font = new Font("Consolas", 9F) };
            tabPage1.Controls.Add(panelElementInfo);
            tabPage2.Controls.Add(richTextBox1);
            tabControl1.TabPages.Add(tabPage1);
            tabControl1.TabPages.Add(tabPage2);

            uiSplitContainer1 = new Sunny.UI.UISplitContainer { Dock = DockStyle.Fill, SplitterDistance = 380 };
            uiSplitContainer1.Panel1.Controls.Add(panel3);
            uiSplitContainer1.Panel2.Controls.Add(tabControl1);

            panel4 = new Sunny.UI.UIPanel { Dock = DockStyle.Bottom, Height = 28 };
            lblSelectorStatus = new Sunny.UI.UILabel { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
            panel4.Controls.Add(lblSelectorStatus);

            Controls.Add(uiSplitContainer1);
            Controls.Add(panel2);
            Controls.Add(panel4);
            Text = "元素选择器";
            ClientSize = new Size(900, 560);
            StartPosition = FormStartPosition.CenterScreen;
            Font = new Font("微软雅黑", 9F);

            Load += 元素选择器_Load;
            FormClosing += 元素选择器_FormClosing;
            btnStartSelector.Click += btnStartSelector_Click;
            btnStopSelector.Click += btnStopSelector_Click;
            btnConfirmSelector.Click += btnConfirmSelector_Click;
            btnTestSelector.Click += btnTestSelector_Click;
            btnCopySelector.Click += btnCopySelector_Click;
            btnCopySyfSelector.Click += btnCopySyfSelector_Click;
            btnTestSyfSelector.Click += (s, e) => GetElementDetailsOnly(txtSyfSelector.Text);
            uiButton1.Click += uiButton1_Click;
        }
    }
}
