/*
 * A WinForms dialog edits an ordered list of rules, each a rule name with parameter JSON, shown in
 * a grid that is rebuilt from the list after every change. The add menu is built from 规则目录.目录. A
 * rule that needs parameters opens a panel from 面板工厂 in 规则框, and the confirm button appends the
 * rule built from it. Other rules are appended at once. Double-clicking a row loads that rule into
 * a panel, and 修改方式 replaces the row. The right-click menu moves or deletes the selected row, and
 * the caller reads 结果规则列表 once the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WebAction.数据处理;
using WebAction.数据处理.参数面板;
using CefSharp.WinForms;

namespace 网页自动化助手.动作.ActionForm
{
    public class 数据处理 : Form
    {
        // -------- 公开属性 --------
        public List<规则存储对象> 结果规则列表 { get; private set; } = new List<规则存储对象>();

        // -------- 状态 --------
        private IParamPanel _当前面板;
        /// <summary>
        /// Index of the row being edited, or -1 when no edit is pending. It is set by a
        /// double-click and read by 修改方式_Click.
        /// </summary>
        private int _编辑行索引 = -1;
        /// <summary>
        /// Together with _当前面板 it describes the open parameter panel. An empty name means no panel
        /// is open, and OnBuildRule then returns null.
        /// </summary>
        private string _当前规则名 = "";

        // -------- ContextMenuStrip（动态构建）--------
        private readonly ContextMenuStrip _添加菜单 = new ContextMenuStrip();
        /// <summary>
        /// These two fields are only handed on to a 正则提取面板 when one is opened.
        /// </summary>
        private readonly string _cssPath = "";
        private readonly ChromiumWebBrowser _browser;

        public 数据处理(List<规则存储对象> 现有规则, string cssPath = "", ChromiumWebBrowser browser = null)
        {
            // This must run first, because the handlers below attach to the controls it creates.
            InitializeComponent();
            _cssPath = cssPath ?? "";
            _browser = browser;
            // A new list is made so the caller's list only sees added, removed or reordered rules
            // through 结果规则列表; the rule objects themselves are shared. A null argument throws.
            结果规则列表 = new List<规则存储对象>(现有规则); // 接收传入规则

            字符处理方式GridView.MouseDown += GridView_MouseDown;
            字符处理方式GridView.CellDoubleClick += GridView_CellDoubleClick;
            确定方式.Click += 确定方式_Click;
            修改方式.Click += 修改方式_Click;
            向上ToolStripMenuItem.Click += (s, e) => 移动行(-1);
            向下ToolStripMenuItem.Click += (s, e) => 移动行(1);
            删除ToolStripMenuItem1.Click += (s, e) => 删除选中行();

            // 添加处理方式按钮点击：弹出 ContextMenuStrip
            添加处理方式.Click += 添加处理方式_Click;

            // 完成按钮
            完成按钮.Click += (s, e) => { DialogResult = DialogResult.OK; Close(); };

            // The menu is built once per dialog, and the grid then shows the incoming rules.
            构建添加菜单();
            加载列表();
        }

        /// <summary>根据规则目录构建 ContextMenuStrip</summary>
        private void 构建添加菜单()
        {
            // Clearing first stops a second build from doubling the entries.
            _添加菜单.Items.Clear();
            // Each category becomes one top-level item, with its rules as sub-items beneath it.
            foreach (var (分类, 规则列表) in WebAction.数据处理.规则目录.目录)
            {
                var 分类菜单 = new ToolStripMenuItem(分类);
                foreach (var 规则 in 规则列表)
                {
                    var 菜单项 = new ToolStripMenuItem(规则.规则名称);
                    // Copied into locals so each menu item's handler keeps its own rule.
                    bool 需要弹面板 = 规则.需要参数;
                    string 名称 = 规则.规则名称;
                    菜单项.Click += (s, e) =>
                    {
                        if (需要弹面板) OnShowParamPanel(名称);
                        else 直接添加(名称);  // 不需要参数的规则直接加到列表
                    };
                    分类菜单.DropDownItems.Add(菜单项);
                }
                _添加菜单.Items.Add(分类菜单);
            }
        }

        private void 添加处理方式_Click(object sender, EventArgs e)
        {
            // 弹出菜单到按钮底部
            var 位置 = 添加处理方式.PointToScreen(new System.Drawing.Point(0, 添加处理方式.Height));
            // The menu opens just below the add button, taken in screen coordinates.
            _添加菜单.Show(位置);
        }

        /// <summary>
        /// Rows are added one per rule in list order, name then JSON, so a row index matches a list
        /// index.
        /// </summary>
        private void 加载列表()
        {
            字符处理方式GridView.Rows.Clear();
            foreach (var rule in 结果规则列表)
                字符处理方式GridView.Rows.Add(rule.规则名称, rule.参数JSON);
        }

        /// <summary>直接添加无参数规则到列表末尾</summary>
        public void 直接添加(string 规则名称)
        {
            // Rules without parameters are stored with an empty JSON string.
            结果规则列表.Add(new 规则存储对象 { 规则名称 = 规则名称, 参数JSON = "" });
            加载列表();
        }

        private void 删除选中行()
        {
            if (字符处理方式GridView.SelectedRows.Count == 0) return;
            // Only the first selected row is acted on.
            int 索引 = 字符处理方式GridView.SelectedRows[0].Index;
            // The grid can show a trailing blank new row whose index equals the list count, so an
            // index is checked against the list before use.
            if (索引 < 结果规则列表.Count) 结果规则列表.RemoveAt(索引);
            加载列表();
        }

        private void 移动行(int 方向)
        {
            if (字符处理方式GridView.SelectedRows.Count == 0) return;
            int 旧 = 字符处理方式GridView.SelectedRows[0].Index;
            // For example, with 旧 = 2 and 方向 = -1, 新 is 1 and rules 2 and 1 swap. On the first row
            // 新 is -1, so the method returns without changes.
            int 新 = 旧 + 方向;
            // Grid rows are rebuilt from 结果规则列表 in the same order, so a row index is also a list
            // index; a selected blank new row has no rule behind it.
            if (旧 >= 结果规则列表.Count) return;
            if (新 < 0 || 新 >= 结果规则列表.Count) return;
            (结果规则列表[旧], 结果规则列表[新]) = (结果规则列表[新], 结果规则列表[旧]);
            加载列表();
            // 加载列表 clears and refills the rows, dropping the old selection, so the moved row is
            // selected again at its new index and repeated moves follow it.
            字符处理方式GridView.Rows[新].Selected = true;
        }

        // -------- 右键菜单 --------
        private void GridView_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a right click opens the row menu.
            if (e.Button != MouseButtons.Right) return;
            var info = 字符处理方式GridView.HitTest(e.X, e.Y);
            // HitTest gives -1 for headers and empty space, so no menu shows there.
            if (info.RowIndex >= 0)
            {
                // Selecting the clicked row first makes up, down and delete act on the row under
                // the cursor.
                字符处理方式GridView.Rows[info.RowIndex].Selected = true;
                view移动.Show(字符处理方式GridView, e.Location);
            }
        }

        private void GridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // This skips header cells and the blank new row, which have no rule in the list.
            if (e.RowIndex < 0 || e.RowIndex >= 结果规则列表.Count) return;
            // The edited row is remembered until 修改方式 writes it back and clears it to -1.
            _编辑行索引 = e.RowIndex;
            // 确定方式 and 修改方式 sit at the same spot; only one is visible, choosing between appending
            // and replacing.
            确定方式.Visible = false;
            修改方式.Visible = true;
            OnGridViewDoubleClick(结果规则列表[_编辑行索引]);
        }

        private void 确定方式_Click(object sender, EventArgs e)
        {
            // The new rule is appended at the end of the list.
            var rule = OnBuildRule();
            if (rule == null) return;
            结果规则列表.Add(rule);
            加载列表();
            // The panel is closed after adding, so a second click builds nothing and adds no
            // duplicate.
            OnHideParams();
        }

        private void 修改方式_Click(object sender, EventArgs e)
        {
            // With no row in edit mode there is nothing to replace.
            if (_编辑行索引 < 0) return;
            var rule = OnBuildRule();
            if (rule == null) return;
            结果规则列表[_编辑行索引] = rule;
            加载列表();
            OnHideParams();
            // The index resets only after a successful replace. If the build returns null, the
            // edit stays pending.
            _编辑行索引 = -1;
        }

        // -------- 虚方法 --------
        protected virtual void OnShowParamPanel(string 规则名称)
        {
            // The factory returns a nullable pair of a control and its IParamPanel. Null means the
            // rule has no panel, and the current state is left as it is.
            var 面板 = 面板工厂.创建(规则名称);
            if (面板 == null) return;
            _当前规则名 = 规则名称;
            _当前面板 = 面板.Value.Item2;
            while (规则框.Controls.Count > 0) 规则框.Controls[0].Dispose();
            // The loop above disposed the previous panel, so 规则框 holds only the new one.
            var c = 面板.Value.Item1;
            c.Dock = DockStyle.Fill;
            规则框.Controls.Add(c);

            // 正则面板需要传入 CSS路径 和 浏览器控件
            if (c is 正则提取面板 正则面板)
                正则面板.SetContext(_cssPath, _browser);

            // A freshly opened panel appends rather than replaces.
            确定方式.Visible = true;
            修改方式.Visible = false;
        }

        /// <summary>
        /// Button visibility is left as the double-click handler set it, so 修改方式 stays shown.
        /// </summary>
        protected virtual void OnGridViewDoubleClick(规则存储对象 rule)
        {
            var 面板 = 面板工厂.创建(rule.规则名称);
            // A rule without a panel has nothing to edit: the open panel is closed, so 修改方式 cannot
            // write its rule over the clicked row.
            if (面板 == null) { OnHideParams(); return; }
            _当前规则名 = rule.规则名称;
            _当前面板 = 面板.Value.Item2;
            // The stored JSON fills the panel before it is shown, so the user edits the existing
            // parameters.
            _当前面板.LoadFromJson(rule.参数JSON);
            while (规则框.Controls.Count > 0) 规则框.Controls[0].Dispose();
            var c = 面板.Value.Item1;
            c.Dock = DockStyle.Fill;
            规则框.Controls.Add(c);

            if (c is 正则提取面板 正则面板)
                正则面板.SetContext(_cssPath, _browser);
        }

        /// <summary>
        /// Both 确定方式_Click and 修改方式_Click call this, and both treat null as doing nothing.
        /// </summary>
        protected virtual 规则存储对象 OnBuildRule()
        {
            // With no panel open there is nothing to build, and callers then leave the list
            // unchanged.
            if (_当前面板 == null || string.IsNullOrEmpty(_当前规则名)) return null;
            // The JSON is read from the panel's current inputs when confirm or modify is clicked.
            return new 规则存储对象 { 规则名称 = _当前规则名, 参数JSON = _当前面板.BuildJson() };
        }

        protected virtual void OnHideParams()
        {
            while (规则框.Controls.Count > 0) 规则框.Controls[0].Dispose();
            // Clearing the panel and rule name makes a later confirm do nothing until a new panel
            // is opened.
            _当前面板 = null;
            _当前规则名 = "";
            确定方式.Visible = false;
            修改方式.Visible = false;
        }

        // -------- 覆盖 OnFormClosing --------
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing the window without the finish button still reports OK, so the caller takes
            // the edited list whichever way the dialog closes.
            if (DialogResult == DialogResult.None)
                DialogResult = DialogResult.OK;   // 直接关闭时赋 OK
            // The base call still raises FormClosing for any listeners.
            base.OnFormClosing(e);
        }

        // -------- 资源释放 --------
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            // The add menu is created in code rather than in the components container, so it is
            // disposed here.
            if (disposing) _添加菜单.Dispose();
            base.Dispose(disposing);
        }

        #region Designer

        /// <summary>
        /// The container owns view移动, which is created with it, so disposing the container releases
        /// that menu.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox 功能框;
        private System.Windows.Forms.Panel panel1;
        private Sunny.UI.UIButton 添加处理方式;
        private Sunny.UI.UIButton 确定方式;
        private Sunny.UI.UIButton 修改方式;
        private System.Windows.Forms.GroupBox 规则框;
        private Sunny.UI.UIButton 完成按钮;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.DataGridView 字符处理方式GridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn 验证名称;
        private System.Windows.Forms.DataGridViewTextBoxColumn 验证JSON;
        private System.Windows.Forms.ContextMenuStrip view移动;
        private System.Windows.Forms.ToolStripMenuItem 向上ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 向下ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 删除ToolStripMenuItem1;

        /// <summary>
        /// In this layout the rule list sits docked on the left, 451 wide. 功能框 fills the rest, with
        /// the button bar at its top and 规则框 below it to hold the parameter panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.功能框 = new System.Windows.Forms.GroupBox();
            this.规则框 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.添加处理方式 = new Sunny.UI.UIButton();
            this.确定方式 = new Sunny.UI.UIButton();
            this.修改方式 = new Sunny.UI.UIButton();
            this.完成按钮 = new Sunny.UI.UIButton();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.字符处理方式GridView = new System.Windows.Forms.DataGridView();
            this.验证名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.验证JSON = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.view移动 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.向上ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.向下ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.功能框.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.字符处理方式GridView)).BeginInit();
            this.view移动.SuspendLayout();
            this.SuspendLayout();
            // 功能框
            this.功能框.BackColor = System.Drawing.Color.FromArgb(243, 249, 255);
            this.功能框.Controls.Add(this.规则框);
            this.功能框.Controls.Add(this.panel1);
            this.功能框.Dock = System.Windows.Forms.DockStyle.Fill;
            this.功能框.Location = new System.Drawing.Point(451, 0);
            this.功能框.Margin = new System.Windows.Forms.Padding(4);
            this.功能框.Name = "功能框";
            this.功能框.Padding = new System.Windows.Forms.Padding(4);
            this.功能框.Size = new System.Drawing.Size(649, 574);
            this.功能框.TabIndex = 3;
            this.功能框.TabStop = false;
            this.功能框.Text = "功能框";
            // 规则框
            this.规则框.Dock = System.Windows.Forms.DockStyle.Fill;
            this.规则框.Location = new System.Drawing.Point(4, 68);
            this.规则框.Margin = new System.Windows.Forms.Padding(4);
            this.规则框.Name = "规则框";
            this.规则框.Padding = new System.Windows.Forms.Padding(4);
            this.规则框.Size = new System.Drawing.Size(641, 502);
            this.规则框.TabIndex = 70;
            this.规则框.TabStop = false;
            this.规则框.Text = "规则框";
            // panel1
            this.panel1.Controls.Add(this.添加处理方式);
            this.panel1.Controls.Add(this.确定方式);
            this.panel1.Controls.Add(this.修改方式);
            this.panel1.Controls.Add(this.完成按钮);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(4, 20);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(641, 48);
            this.panel1.TabIndex = 79;
            // 添加处理方式
            this.添加处理方式.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.添加处理方式.Location = new System.Drawing.Point(8, 10);
            this.添加处理方式.Margin = new System.Windows.Forms.Padding(4);
            this.添加处理方式.MinimumSize = new System.Drawing.Size(1, 1);
            this.添加处理方式.Name = "添加处理方式";
            this.添加处理方式.Size = new System.Drawing.Size(90, 27);
            this.添加处理方式.TabIndex = 8;
            this.添加处理方式.Text = "添加规则";
            this.添加处理方式.TipsFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            // 确定方式
            this.确定方式.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.确定方式.Location = new System.Drawing.Point(110, 10);
            this.确定方式.Margin = new System.Windows.Forms.Padding(4);
            this.确定方式.MinimumSize = new System.Drawing.Size(1, 1);
            this.确定方式.Name = "确定方式";
            this.确定方式.Size = new System.Drawing.Size(88, 27);
            this.确定方式.TabIndex = 28;
            this.确定方式.Text = "✔ 确定";
            this.确定方式.TipsFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            // 修改方式
            this.修改方式.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.修改方式.Location = new System.Drawing.Point(110, 10);
            this.修改方式.Margin = new System.Windows.Forms.Padding(4);
            this.修改方式.MinimumSize = new System.Drawing.Size(1, 1);
            this.修改方式.Name = "修改方式";
            this.修改方式.Size = new System.Drawing.Size(88, 27);
            this.修改方式.TabIndex = 69;
            this.修改方式.Text = "✔ 修改";
            this.修改方式.TipsFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.修改方式.Visible = false;
            // 完成按钮
            this.完成按钮.FillColor = System.Drawing.Color.FromArgb(40, 167, 69);
            this.完成按钮.FillHoverColor = System.Drawing.Color.FromArgb(30, 140, 55);
            this.完成按钮.FillPressColor = System.Drawing.Color.FromArgb(20, 110, 40);
            this.完成按钮.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.完成按钮.Location = new System.Drawing.Point(504, 10);
            this.完成按钮.Margin = new System.Windows.Forms.Padding(4);
            this.完成按钮.MinimumSize = new System.Drawing.Size(1, 1);
            this.完成按钮.Name = "完成按钮";
            this.完成按钮.Size = new System.Drawing.Size(108, 27);
            this.完成按钮.TabIndex = 80;
            this.完成按钮.Text = "✔ 完成";
            this.完成按钮.TipsFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            // groupBox6
            this.groupBox6.BackColor = System.Drawing.Color.FromArgb(248, 249, 250);
            this.groupBox6.Controls.Add(this.字符处理方式GridView);
            this.groupBox6.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupBox6.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox6.ForeColor = System.Drawing.Color.FromArgb(52, 73, 94);
            this.groupBox6.Location = new System.Drawing.Point(0, 0);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox6.Size = new System.Drawing.Size(451, 574);
            this.groupBox6.TabIndex = 2;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "处理规则列表";
            // 字符处理方式GridView
            this.字符处理方式GridView.AllowUserToOrderColumns = true;
            this.字符处理方式GridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.字符处理方式GridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.验证名称, this.验证JSON });
            this.字符处理方式GridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.字符处理方式GridView.Location = new System.Drawing.Point(4, 24);
            this.字符处理方式GridView.Margin = new System.Windows.Forms.Padding(4);
            this.字符处理方式GridView.Name = "字符处理方式GridView";
            this.字符处理方式GridView.RowTemplate.Height = 23;
            this.字符处理方式GridView.Size = new System.Drawing.Size(443, 546);
            this.字符处理方式GridView.StandardTab = true;
            this.字符处理方式GridView.TabIndex = 3;
            // 验证名称
            this.验证名称.HeaderText = "验证名称";
            this.验证名称.Name = "验证名称";
            this.验证名称.Width = 150;
            // 验证JSON
            this.验证JSON.HeaderText = "验证JSON";
            this.验证JSON.Name = "验证JSON";
            this.验证JSON.Width = 250;
            // view移动
            this.view移动.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.向上ToolStripMenuItem, this.向下ToolStripMenuItem, this.删除ToolStripMenuItem1 });
            this.view移动.Name = "view移动";
            this.view移动.Size = new System.Drawing.Size(101, 70);
            // 向上ToolStripMenuItem
            this.向上ToolStripMenuItem.Name = "向上ToolStripMenuItem";
            this.向上ToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.向上ToolStripMenuItem.Text = "向上";
            // 向下ToolStripMenuItem
            this.向下ToolStripMenuItem.Name = "向下ToolStripMenuItem";
            this.向下ToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.向下ToolStripMenuItem.Text = "向下";
            // 删除ToolStripMenuItem1
            this.删除ToolStripMenuItem1.Name = "删除ToolStripMenuItem1";
            this.删除ToolStripMenuItem1.Size = new System.Drawing.Size(100, 22);
            this.删除ToolStripMenuItem1.Text = "删除";
            // 数据处理
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1100, 574);
            this.Controls.Add(this.功能框);
            this.Controls.Add(this.groupBox6);
            this.Name = "数据处理";
            this.Text = "数据处理";
            this.功能框.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.字符处理方式GridView)).EndInit();
            this.view移动.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
