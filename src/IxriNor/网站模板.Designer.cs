namespace IxriNor
{
    partial class 网站模板
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeView2 = new Sunny.UI.UITreeView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.查看ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.重载ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.导入导出ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.导出产品ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.导入产品ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelContent = new Sunny.UI.UIPanel();
            this.TabControl1 = new System.Windows.Forms.TabControl();
            this.TabPage2 = new System.Windows.Forms.TabPage();
            this.panel2 = new Sunny.UI.UIPanel();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.contextMenuStrip3 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.过滤标题ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.解析标题ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.去除重复词ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.替换标题中重复词语ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ChatRichTextBox1 = new Sunny.UI.UIRichTextBox();
            this.CP_ChanPinBiaoTi = new Sunny.UI.UIRichTextBox();
            this.panel1 = new Sunny.UI.UIPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.c6 = new Sunny.UI.UICheckBox();
            this.城市 = new Sunny.UI.UIRichTextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.c5 = new Sunny.UI.UICheckBox();
            this.关键词 = new Sunny.UI.UIRichTextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.c4 = new Sunny.UI.UICheckBox();
            this.型号 = new Sunny.UI.UIRichTextBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.c3 = new Sunny.UI.UICheckBox();
            this.后缀 = new Sunny.UI.UIRichTextBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.c2 = new Sunny.UI.UICheckBox();
            this.特性 = new Sunny.UI.UIRichTextBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.c1 = new Sunny.UI.UICheckBox();
            this.用途 = new Sunny.UI.UIRichTextBox();
            this.TabPage1 = new System.Windows.Forms.TabPage();
            this.产品模板 = new WinHtmlEditor.HtmlEditor();
            this.TabPage11 = new System.Windows.Forms.TabPage();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.产品链接 = new Sunny.UI.UIRichTextBox();
            this.TabPage3 = new System.Windows.Forms.TabPage();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.产品图片 = new Sunny.UI.UIRichTextBox();
            this.TabPage4 = new System.Windows.Forms.TabPage();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.产品视频链接 = new Sunny.UI.UIRichTextBox();
            this.TabPage5 = new System.Windows.Forms.TabPage();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.附加信息二 = new Sunny.UI.UIRichTextBox();
            this.TabPage6 = new System.Windows.Forms.TabPage();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.附加信息三 = new Sunny.UI.UIRichTextBox();
            this.TabPage7 = new System.Windows.Forms.TabPage();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.附加信息四 = new Sunny.UI.UIRichTextBox();
            this.TabPage8 = new System.Windows.Forms.TabPage();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.附加信息五 = new Sunny.UI.UIRichTextBox();
            this.TabPage9 = new System.Windows.Forms.TabPage();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.附加信息六 = new Sunny.UI.UIRichTextBox();
            this.TabPage12 = new System.Windows.Forms.TabPage();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.重复字符依据 = new Sunny.UI.UIRichTextBox();
            this.TabPage13 = new System.Windows.Forms.TabPage();
            this.产品属性字段 = new Sunny.UI.UIRichTextBox();
            this.panelToolbar = new Sunny.UI.UIPanel();
            this.panel_标签快捷 = new System.Windows.Forms.Panel();
            this.btn标签城市 = new System.Windows.Forms.Button();
            this.btn标签关键词 = new System.Windows.Forms.Button();
            this.btn标签型号 = new System.Windows.Forms.Button();
            this.btn标签用途 = new System.Windows.Forms.Button();
            this.btn标签特性 = new System.Windows.Forms.Button();
            this.btn标签后缀 = new System.Windows.Forms.Button();
            this.btn标签清空 = new System.Windows.Forms.Button();
            this.button1 = new Sunny.UI.UIButton();
            this.高级模式生成 = new Sunny.UI.UIButton();
            this.Label5 = new Sunny.UI.UILabel();
            this.生成长度 = new Sunny.UI.UITextBox();
            this.Label4 = new Sunny.UI.UILabel();
            this.Label3 = new Sunny.UI.UILabel();
            this.产品分类 = new Sunny.UI.UIComboBox();
            this.生成数量 = new Sunny.UI.UITextBox();
            this.Button4 = new Sunny.UI.UIButton();
            this.Label2 = new Sunny.UI.UILabel();
            this.标题匹配格式 = new Sunny.UI.UITextBox();
            this.Button2 = new Sunny.UI.UIButton();
            this.产品名称 = new Sunny.UI.UITextBox();
            this.Label1 = new Sunny.UI.UILabel();
            this.Button3 = new Sunny.UI.UIButton();
            this.右键菜单 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.产品数据ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.当前产品ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.当前标题ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.当前关键词ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.当前用途ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.当前型号ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.当前后缀ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.当前特性ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.当前城市ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.随机产品ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.随机标题ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.随机关键词ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.随机用途ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.随机型号ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.随机后缀ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.随机城市ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.随机特性ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.随机网页链接ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.随机图片链接ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.随机视频链接ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.文本信息ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.附加二ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.附加三ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.附加四ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.附加五ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.产品模板ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.当前文章标题ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.当前文章内容ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.随机文章标题ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.随机文章内容ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.系统数据ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.当前时间ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.随机数ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.随机小数ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.常用标签ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.图片标签ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.视频标签ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.循环变量ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.临时变量ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.临时变量1ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.临时变量2ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.临时变量3ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.临时变量4ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.临时变量5ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.临时变量6ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.临时变量7ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.临时变量8ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.临时变量9ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.临时变量10ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.TabControl1.SuspendLayout();
            this.TabPage2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.contextMenuStrip3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.TabPage1.SuspendLayout();
            this.TabPage11.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.TabPage3.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.TabPage4.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.TabPage5.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.TabPage6.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.TabPage7.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.TabPage8.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.TabPage9.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.TabPage12.SuspendLayout();
            this.groupBox16.SuspendLayout();
            this.TabPage13.SuspendLayout();
            this.panelToolbar.SuspendLayout();
            this.panel_标签快捷.SuspendLayout();
            this.右键菜单.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.splitContainer1.Panel1.Controls.Add(this.treeView2);
            this.splitContainer1.Panel1.Padding = new System.Windows.Forms.Padding(5);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panelContent);
            this.splitContainer1.Panel2.Controls.Add(this.panelToolbar);
            this.splitContainer1.Size = new System.Drawing.Size(1572, 617);
            this.splitContainer1.SplitterDistance = 350;
            this.splitContainer1.TabIndex = 0;
            // 
            // treeView2
            // 
            this.treeView2.BackColor = System.Drawing.Color.White;
            this.treeView2.ContextMenuStrip = this.contextMenuStrip1;
            this.treeView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView2.FillColor = System.Drawing.Color.White;
            this.treeView2.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.treeView2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.treeView2.HideSelection = false;
            this.treeView2.Location = new System.Drawing.Point(5, 5);
            this.treeView2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.treeView2.MinimumSize = new System.Drawing.Size(1, 1);
            this.treeView2.Name = "treeView2";
            this.treeView2.ScrollBarStyleInherited = false;
            this.treeView2.ShowText = false;
            this.treeView2.Size = new System.Drawing.Size(340, 607);
            this.treeView2.TabIndex = 2;
            this.treeView2.Text = null;
            this.treeView2.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.查看ToolStripMenuItem,
            this.删除ToolStripMenuItem,
            this.重载ToolStripMenuItem,
            this.导入导出ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(125, 92);
            // 
            // 查看ToolStripMenuItem
            // 
            this.查看ToolStripMenuItem.Name = "查看ToolStripMenuItem";
            this.查看ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.查看ToolStripMenuItem.Text = "查看";
            this.查看ToolStripMenuItem.Click += new System.EventHandler(this.查看ToolStripMenuItem_Click);
            // 
            // 删除ToolStripMenuItem
            // 
            this.删除ToolStripMenuItem.Name = "删除ToolStripMenuItem";
            this.删除ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.删除ToolStripMenuItem.Text = "删除";
            this.删除ToolStripMenuItem.Click += new System.EventHandler(this.删除ToolStripMenuItem_Click);
            // 
            // 重载ToolStripMenuItem
            // 
            this.重载ToolStripMenuItem.Name = "重载ToolStripMenuItem";
            this.重载ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.重载ToolStripMenuItem.Text = "重载";
            this.重载ToolStripMenuItem.Click += new System.EventHandler(this.重载ToolStripMenuItem_Click);
            // 
            // 导入导出ToolStripMenuItem
            // 
            this.导入导出ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.导出产品ToolStripMenuItem,
            this.导入产品ToolStripMenuItem});
            this.导入导出ToolStripMenuItem.Name = "导入导出ToolStripMenuItem";
            this.导入导出ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.导入导出ToolStripMenuItem.Text = "导入导出";
            // 
            // 导出产品ToolStripMenuItem
            // 
            this.导出产品ToolStripMenuItem.Name = "导出产品ToolStripMenuItem";
            this.导出产品ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.导出产品ToolStripMenuItem.Text = "导出产品";
            this.导出产品ToolStripMenuItem.Click += new System.EventHandler(this.导出产品ToolStripMenuItem_Click);
            // 
            // 导入产品ToolStripMenuItem
            // 
            this.导入产品ToolStripMenuItem.Name = "导入产品ToolStripMenuItem";
            this.导入产品ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.导入产品ToolStripMenuItem.Text = "导入产品";
            this.导入产品ToolStripMenuItem.Click += new System.EventHandler(this.导入产品ToolStripMenuItem_Click);
            // 
            // panelContent
            // 
            this.panelContent.BackColor = System.Drawing.Color.White;
            this.panelContent.Controls.Add(this.TabControl1);
            this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContent.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelContent.Location = new System.Drawing.Point(0, 115);
            this.panelContent.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelContent.MinimumSize = new System.Drawing.Size(1, 1);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(1218, 502);
            this.panelContent.TabIndex = 3;
            this.panelContent.Text = null;
            this.panelContent.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TabControl1
            // 
            this.TabControl1.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.TabControl1.Controls.Add(this.TabPage2);
            this.TabControl1.Controls.Add(this.TabPage1);
            this.TabControl1.Controls.Add(this.TabPage11);
            this.TabControl1.Controls.Add(this.TabPage3);
            this.TabControl1.Controls.Add(this.TabPage4);
            this.TabControl1.Controls.Add(this.TabPage5);
            this.TabControl1.Controls.Add(this.TabPage6);
            this.TabControl1.Controls.Add(this.TabPage7);
            this.TabControl1.Controls.Add(this.TabPage8);
            this.TabControl1.Controls.Add(this.TabPage9);
            this.TabControl1.Controls.Add(this.TabPage12);
            this.TabControl1.Controls.Add(this.TabPage13);
            this.TabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabControl1.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.TabControl1.Font = new System.Drawing.Font("微软雅黑", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TabControl1.ItemSize = new System.Drawing.Size(100, 32);
            this.TabControl1.Location = new System.Drawing.Point(0, 0);
            this.TabControl1.Name = "TabControl1";
            this.TabControl1.Padding = new System.Drawing.Point(12, 6);
            this.TabControl1.SelectedIndex = 0;
            this.TabControl1.Size = new System.Drawing.Size(1218, 502);
            this.TabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.TabControl1.TabIndex = 20;
            this.TabControl1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.TabControl1_DrawItem);
            // 
            // TabPage2
            // 
            this.TabPage2.BackColor = System.Drawing.Color.White;
            this.TabPage2.Controls.Add(this.panel2);
            this.TabPage2.Controls.Add(this.panel1);
            this.TabPage2.Location = new System.Drawing.Point(4, 36);
            this.TabPage2.Name = "TabPage2";
            this.TabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.TabPage2.Size = new System.Drawing.Size(1210, 462);
            this.TabPage2.TabIndex = 0;
            this.TabPage2.Text = "基本设置";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.groupBox7);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panel2.Location = new System.Drawing.Point(3, 354);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel2.MinimumSize = new System.Drawing.Size(1, 1);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1204, 105);
            this.panel2.TabIndex = 8;
            this.panel2.Text = null;
            this.panel2.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox7
            // 
            this.groupBox7.ContextMenuStrip = this.contextMenuStrip3;
            this.groupBox7.Controls.Add(this.ChatRichTextBox1);
            this.groupBox7.Controls.Add(this.CP_ChanPinBiaoTi);
            this.groupBox7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox7.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox7.Location = new System.Drawing.Point(0, 0);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(1204, 105);
            this.groupBox7.TabIndex = 6;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "标题";
            this.groupBox7.Paint += new System.Windows.Forms.PaintEventHandler(this.GroupBox_Paint);
            // 
            // contextMenuStrip3
            // 
            this.contextMenuStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.过滤标题ToolStripMenuItem,
            this.解析标题ToolStripMenuItem,
            this.去除重复词ToolStripMenuItem,
            this.替换标题中重复词语ToolStripMenuItem});
            this.contextMenuStrip3.Name = "contextMenuStrip3";
            this.contextMenuStrip3.Size = new System.Drawing.Size(185, 92);
            // 
            // 过滤标题ToolStripMenuItem
            // 
            this.过滤标题ToolStripMenuItem.Name = "过滤标题ToolStripMenuItem";
            this.过滤标题ToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.过滤标题ToolStripMenuItem.Text = "过滤标题";
            this.过滤标题ToolStripMenuItem.Click += new System.EventHandler(this.过滤标题ToolStripMenuItem_Click);
            // 
            // 解析标题ToolStripMenuItem
            // 
            this.解析标题ToolStripMenuItem.Name = "解析标题ToolStripMenuItem";
            this.解析标题ToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.解析标题ToolStripMenuItem.Text = "解析标题";
            this.解析标题ToolStripMenuItem.Click += new System.EventHandler(this.解析标题ToolStripMenuItem_Click);
            // 
            // 去除重复词ToolStripMenuItem
            // 
            this.去除重复词ToolStripMenuItem.Name = "去除重复词ToolStripMenuItem";
            this.去除重复词ToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.去除重复词ToolStripMenuItem.Text = "查询重复词语";
            this.去除重复词ToolStripMenuItem.Click += new System.EventHandler(this.去除重复词ToolStripMenuItem_Click);
            // 
            // 替换标题中重复词语ToolStripMenuItem
            // 
            this.替换标题中重复词语ToolStripMenuItem.Name = "替换标题中重复词语ToolStripMenuItem";
            this.替换标题中重复词语ToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.替换标题中重复词语ToolStripMenuItem.Text = "替换标题中重复词语";
            this.替换标题中重复词语ToolStripMenuItem.Click += new System.EventHandler(this.替换标题中重复词语ToolStripMenuItem_Click);
            // 
            // ChatRichTextBox1
            // 
            this.ChatRichTextBox1.BackColor = System.Drawing.Color.White;
            this.ChatRichTextBox1.ContextMenuStrip = this.contextMenuStrip3;
            this.ChatRichTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ChatRichTextBox1.FillColor = System.Drawing.Color.White;
            this.ChatRichTextBox1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ChatRichTextBox1.Location = new System.Drawing.Point(576, 19);
            this.ChatRichTextBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ChatRichTextBox1.MinimumSize = new System.Drawing.Size(1, 1);
            this.ChatRichTextBox1.Name = "ChatRichTextBox1";
            this.ChatRichTextBox1.Padding = new System.Windows.Forms.Padding(2);
            this.ChatRichTextBox1.ShowText = false;
            this.ChatRichTextBox1.Size = new System.Drawing.Size(625, 83);
            this.ChatRichTextBox1.TabIndex = 2;
            this.ChatRichTextBox1.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CP_ChanPinBiaoTi
            // 
            this.CP_ChanPinBiaoTi.BackColor = System.Drawing.Color.White;
            this.CP_ChanPinBiaoTi.ContextMenuStrip = this.contextMenuStrip3;
            this.CP_ChanPinBiaoTi.Dock = System.Windows.Forms.DockStyle.Left;
            this.CP_ChanPinBiaoTi.FillColor = System.Drawing.Color.White;
            this.CP_ChanPinBiaoTi.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.CP_ChanPinBiaoTi.Location = new System.Drawing.Point(3, 19);
            this.CP_ChanPinBiaoTi.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.CP_ChanPinBiaoTi.MinimumSize = new System.Drawing.Size(1, 1);
            this.CP_ChanPinBiaoTi.Name = "CP_ChanPinBiaoTi";
            this.CP_ChanPinBiaoTi.Padding = new System.Windows.Forms.Padding(2);
            this.CP_ChanPinBiaoTi.ShowText = false;
            this.CP_ChanPinBiaoTi.Size = new System.Drawing.Size(573, 83);
            this.CP_ChanPinBiaoTi.TabIndex = 1;
            this.CP_ChanPinBiaoTi.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox3);
            this.panel1.Controls.Add(this.groupBox6);
            this.panel1.Controls.Add(this.groupBox4);
            this.panel1.Controls.Add(this.groupBox5);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel1.MinimumSize = new System.Drawing.Size(1, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1204, 351);
            this.panel1.TabIndex = 7;
            this.panel1.Text = null;
            this.panel1.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.c6);
            this.groupBox1.Controls.Add(this.城市);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox1.Location = new System.Drawing.Point(889, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(315, 351);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "城市";
            this.groupBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.GroupBox_Paint);
            // 
            // c6
            // 
            this.c6.AutoSize = true;
            this.c6.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.c6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.c6.Location = new System.Drawing.Point(117, 0);
            this.c6.MinimumSize = new System.Drawing.Size(1, 1);
            this.c6.Name = "c6";
            this.c6.Size = new System.Drawing.Size(158, 21);
            this.c6.TabIndex = 4;
            this.c6.Text = "每个词语只用一次";
            // 
            // 城市
            // 
            this.城市.BackColor = System.Drawing.Color.White;
            this.城市.Dock = System.Windows.Forms.DockStyle.Fill;
            this.城市.FillColor = System.Drawing.Color.White;
            this.城市.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.城市.Location = new System.Drawing.Point(3, 19);
            this.城市.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.城市.MinimumSize = new System.Drawing.Size(1, 1);
            this.城市.Name = "城市";
            this.城市.Padding = new System.Windows.Forms.Padding(2);
            this.城市.ShowText = false;
            this.城市.Size = new System.Drawing.Size(309, 329);
            this.城市.TabIndex = 0;
            this.城市.Text = " ";
            this.城市.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.城市.TextChanged += new System.EventHandler(this.CP_TuiGuangChengShi_TextChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.c5);
            this.groupBox2.Controls.Add(this.关键词);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupBox2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox2.Location = new System.Drawing.Point(742, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(147, 351);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "关键词";
            this.groupBox2.Paint += new System.Windows.Forms.PaintEventHandler(this.GroupBox_Paint);
            // 
            // c5
            // 
            this.c5.AutoSize = true;
            this.c5.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.c5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.c5.Location = new System.Drawing.Point(41, 0);
            this.c5.MinimumSize = new System.Drawing.Size(1, 1);
            this.c5.Name = "c5";
            this.c5.Size = new System.Drawing.Size(158, 21);
            this.c5.TabIndex = 3;
            this.c5.Text = "每个词语只用一次";
            // 
            // 关键词
            // 
            this.关键词.BackColor = System.Drawing.Color.White;
            this.关键词.Dock = System.Windows.Forms.DockStyle.Fill;
            this.关键词.FillColor = System.Drawing.Color.White;
            this.关键词.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.关键词.Location = new System.Drawing.Point(3, 19);
            this.关键词.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.关键词.MinimumSize = new System.Drawing.Size(1, 1);
            this.关键词.Name = "关键词";
            this.关键词.Padding = new System.Windows.Forms.Padding(2);
            this.关键词.ShowText = false;
            this.关键词.Size = new System.Drawing.Size(141, 329);
            this.关键词.TabIndex = 1;
            this.关键词.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.关键词.TextChanged += new System.EventHandler(this.CP_ChanPinGuanJianCi_TextChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.c4);
            this.groupBox3.Controls.Add(this.型号);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupBox3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox3.Location = new System.Drawing.Point(579, 0);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(163, 351);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "型号";
            this.groupBox3.Paint += new System.Windows.Forms.PaintEventHandler(this.GroupBox_Paint);
            // 
            // c4
            // 
            this.c4.AutoSize = true;
            this.c4.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.c4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.c4.Location = new System.Drawing.Point(43, 0);
            this.c4.MinimumSize = new System.Drawing.Size(1, 1);
            this.c4.Name = "c4";
            this.c4.Size = new System.Drawing.Size(158, 21);
            this.c4.TabIndex = 4;
            this.c4.Text = "每个词语只用一次";
            // 
            // 型号
            // 
            this.型号.BackColor = System.Drawing.Color.White;
            this.型号.Dock = System.Windows.Forms.DockStyle.Fill;
            this.型号.FillColor = System.Drawing.Color.White;
            this.型号.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.型号.Location = new System.Drawing.Point(3, 19);
            this.型号.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.型号.MinimumSize = new System.Drawing.Size(1, 1);
            this.型号.Name = "型号";
            this.型号.Padding = new System.Windows.Forms.Padding(2);
            this.型号.ShowText = false;
            this.型号.Size = new System.Drawing.Size(157, 329);
            this.型号.TabIndex = 1;
            this.型号.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.型号.TextChanged += new System.EventHandler(this.CP_ChanPinXingHao_TextChanged);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.c3);
            this.groupBox6.Controls.Add(this.后缀);
            this.groupBox6.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupBox6.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox6.Location = new System.Drawing.Point(379, 0);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(200, 351);
            this.groupBox6.TabIndex = 5;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "后缀";
            this.groupBox6.Paint += new System.Windows.Forms.PaintEventHandler(this.GroupBox_Paint);
            // 
            // c3
            // 
            this.c3.AutoSize = true;
            this.c3.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.c3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.c3.Location = new System.Drawing.Point(80, 0);
            this.c3.MinimumSize = new System.Drawing.Size(1, 1);
            this.c3.Name = "c3";
            this.c3.Size = new System.Drawing.Size(158, 21);
            this.c3.TabIndex = 5;
            this.c3.Text = "每个词语只用一次";
            // 
            // 后缀
            // 
            this.后缀.BackColor = System.Drawing.Color.White;
            this.后缀.Dock = System.Windows.Forms.DockStyle.Fill;
            this.后缀.FillColor = System.Drawing.Color.White;
            this.后缀.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.后缀.Location = new System.Drawing.Point(3, 19);
            this.后缀.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.后缀.MinimumSize = new System.Drawing.Size(1, 1);
            this.后缀.Name = "后缀";
            this.后缀.Padding = new System.Windows.Forms.Padding(2);
            this.后缀.ShowText = false;
            this.后缀.Size = new System.Drawing.Size(194, 329);
            this.后缀.TabIndex = 1;
            this.后缀.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.后缀.TextChanged += new System.EventHandler(this.CP_ChanPinHouZhui_TextChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.c2);
            this.groupBox4.Controls.Add(this.特性);
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupBox4.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox4.Location = new System.Drawing.Point(200, 0);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(179, 351);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "特性";
            this.groupBox4.Paint += new System.Windows.Forms.PaintEventHandler(this.GroupBox_Paint);
            // 
            // c2
            // 
            this.c2.AutoSize = true;
            this.c2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.c2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.c2.Location = new System.Drawing.Point(56, 0);
            this.c2.MinimumSize = new System.Drawing.Size(1, 1);
            this.c2.Name = "c2";
            this.c2.Size = new System.Drawing.Size(158, 21);
            this.c2.TabIndex = 2;
            this.c2.Text = "每个词语只用一次";
            // 
            // 特性
            // 
            this.特性.BackColor = System.Drawing.Color.White;
            this.特性.Dock = System.Windows.Forms.DockStyle.Fill;
            this.特性.FillColor = System.Drawing.Color.White;
            this.特性.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.特性.Location = new System.Drawing.Point(3, 19);
            this.特性.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.特性.MinimumSize = new System.Drawing.Size(1, 1);
            this.特性.Name = "特性";
            this.特性.Padding = new System.Windows.Forms.Padding(2);
            this.特性.ShowText = false;
            this.特性.Size = new System.Drawing.Size(173, 329);
            this.特性.TabIndex = 1;
            this.特性.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.特性.TextChanged += new System.EventHandler(this.CP_ChanPinTeXing_TextChanged);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.c1);
            this.groupBox5.Controls.Add(this.用途);
            this.groupBox5.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupBox5.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox5.Location = new System.Drawing.Point(0, 0);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(200, 351);
            this.groupBox5.TabIndex = 4;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "用途";
            this.groupBox5.Paint += new System.Windows.Forms.PaintEventHandler(this.GroupBox_Paint);
            // 
            // c1
            // 
            this.c1.AutoSize = true;
            this.c1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.c1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.c1.Location = new System.Drawing.Point(74, 0);
            this.c1.MinimumSize = new System.Drawing.Size(1, 1);
            this.c1.Name = "c1";
            this.c1.Size = new System.Drawing.Size(158, 21);
            this.c1.TabIndex = 2;
            this.c1.Text = "每个词语只用一次";
            // 
            // 用途
            // 
            this.用途.BackColor = System.Drawing.Color.White;
            this.用途.Dock = System.Windows.Forms.DockStyle.Fill;
            this.用途.FillColor = System.Drawing.Color.White;
            this.用途.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.用途.Location = new System.Drawing.Point(3, 19);
            this.用途.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.用途.MinimumSize = new System.Drawing.Size(1, 1);
            this.用途.Name = "用途";
            this.用途.Padding = new System.Windows.Forms.Padding(2);
            this.用途.ShowText = false;
            this.用途.Size = new System.Drawing.Size(194, 329);
            this.用途.TabIndex = 1;
            this.用途.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.用途.TextChanged += new System.EventHandler(this.CP_ChanPinYongTu_TextChanged);
            // 
            // TabPage1
            // 
            this.TabPage1.BackColor = System.Drawing.Color.White;
            this.TabPage1.Controls.Add(this.产品模板);
            this.TabPage1.Location = new System.Drawing.Point(4, 36);
            this.TabPage1.Name = "TabPage1";
            this.TabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.TabPage1.Size = new System.Drawing.Size(1210, 462);
            this.TabPage1.TabIndex = 1;
            this.TabPage1.Text = "产品模板";
            // 
            // 产品模板
            // 
            this.产品模板.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.产品模板.BodyInnerHTML = null;
            this.产品模板.BodyInnerText = null;
            this.产品模板.Dock = System.Windows.Forms.DockStyle.Fill;
            this.产品模板.EnterToBR = false;
            this.产品模板.FontSize = WinHtmlEditor.FontSize.Two;
            this.产品模板.Location = new System.Drawing.Point(3, 3);
            this.产品模板.Margin = new System.Windows.Forms.Padding(4);
            this.产品模板.Name = "产品模板";
            this.产品模板.ShowStatusBar = true;
            this.产品模板.ShowToolBar = true;
            this.产品模板.ShowWb = true;
            this.产品模板.Size = new System.Drawing.Size(1204, 456);
            this.产品模板.TabIndex = 19;
            this.产品模板.WebBrowserShortcutsEnabled = true;
            // 
            // TabPage11
            // 
            this.TabPage11.BackColor = System.Drawing.Color.White;
            this.TabPage11.Controls.Add(this.groupBox15);
            this.TabPage11.Location = new System.Drawing.Point(4, 36);
            this.TabPage11.Name = "TabPage11";
            this.TabPage11.Padding = new System.Windows.Forms.Padding(3);
            this.TabPage11.Size = new System.Drawing.Size(1210, 462);
            this.TabPage11.TabIndex = 2;
            this.TabPage11.Text = "链接";
            // 
            // groupBox15
            // 
            this.groupBox15.Controls.Add(this.产品链接);
            this.groupBox15.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox15.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox15.Location = new System.Drawing.Point(3, 3);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Size = new System.Drawing.Size(1204, 456);
            this.groupBox15.TabIndex = 5;
            this.groupBox15.TabStop = false;
            this.groupBox15.Text = "产品链接";
            this.groupBox15.Paint += new System.Windows.Forms.PaintEventHandler(this.GroupBox_Paint);
            // 
            // 产品链接
            // 
            this.产品链接.BackColor = System.Drawing.Color.White;
            this.产品链接.Dock = System.Windows.Forms.DockStyle.Fill;
            this.产品链接.FillColor = System.Drawing.Color.White;
            this.产品链接.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.产品链接.Location = new System.Drawing.Point(3, 19);
            this.产品链接.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.产品链接.MinimumSize = new System.Drawing.Size(1, 1);
            this.产品链接.Name = "产品链接";
            this.产品链接.Padding = new System.Windows.Forms.Padding(2);
            this.产品链接.ShowText = false;
            this.产品链接.Size = new System.Drawing.Size(1198, 434);
            this.产品链接.TabIndex = 2;
            this.产品链接.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TabPage3
            // 
            this.TabPage3.BackColor = System.Drawing.Color.White;
            this.TabPage3.Controls.Add(this.groupBox14);
            this.TabPage3.Location = new System.Drawing.Point(4, 36);
            this.TabPage3.Name = "TabPage3";
            this.TabPage3.Size = new System.Drawing.Size(1210, 462);
            this.TabPage3.TabIndex = 3;
            this.TabPage3.Text = "图片";
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.产品图片);
            this.groupBox14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox14.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox14.Location = new System.Drawing.Point(0, 0);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Size = new System.Drawing.Size(1210, 462);
            this.groupBox14.TabIndex = 3;
            this.groupBox14.TabStop = false;
            this.groupBox14.Text = "图片链接";
            this.groupBox14.Paint += new System.Windows.Forms.PaintEventHandler(this.GroupBox_Paint);
            // 
            // 产品图片
            // 
            this.产品图片.BackColor = System.Drawing.Color.White;
            this.产品图片.Dock = System.Windows.Forms.DockStyle.Fill;
            this.产品图片.FillColor = System.Drawing.Color.White;
            this.产品图片.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.产品图片.Location = new System.Drawing.Point(3, 19);
            this.产品图片.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.产品图片.MinimumSize = new System.Drawing.Size(1, 1);
            this.产品图片.Name = "产品图片";
            this.产品图片.Padding = new System.Windows.Forms.Padding(2);
            this.产品图片.ShowText = false;
            this.产品图片.Size = new System.Drawing.Size(1204, 440);
            this.产品图片.TabIndex = 1;
            this.产品图片.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TabPage4
            // 
            this.TabPage4.BackColor = System.Drawing.Color.White;
            this.TabPage4.Controls.Add(this.groupBox13);
            this.TabPage4.Location = new System.Drawing.Point(4, 36);
            this.TabPage4.Name = "TabPage4";
            this.TabPage4.Size = new System.Drawing.Size(1210, 462);
            this.TabPage4.TabIndex = 4;
            this.TabPage4.Text = "附加1视频链接";
            // 
            // groupBox13
            // 
            this.groupBox13.Controls.Add(this.产品视频链接);
            this.groupBox13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox13.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox13.Location = new System.Drawing.Point(0, 0);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Size = new System.Drawing.Size(1210, 462);
            this.groupBox13.TabIndex = 10;
            this.groupBox13.TabStop = false;
            this.groupBox13.Text = "附加信息1";
            this.groupBox13.Paint += new System.Windows.Forms.PaintEventHandler(this.GroupBox_Paint);
            // 
            // 产品视频链接
            // 
            this.产品视频链接.BackColor = System.Drawing.Color.White;
            this.产品视频链接.Dock = System.Windows.Forms.DockStyle.Fill;
            this.产品视频链接.FillColor = System.Drawing.Color.White;
            this.产品视频链接.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.产品视频链接.Location = new System.Drawing.Point(3, 19);
            this.产品视频链接.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.产品视频链接.MinimumSize = new System.Drawing.Size(1, 1);
            this.产品视频链接.Name = "产品视频链接";
            this.产品视频链接.Padding = new System.Windows.Forms.Padding(2);
            this.产品视频链接.ShowText = false;
            this.产品视频链接.Size = new System.Drawing.Size(1204, 440);
            this.产品视频链接.TabIndex = 1;
            this.产品视频链接.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TabPage5
            // 
            this.TabPage5.BackColor = System.Drawing.Color.White;
            this.TabPage5.Controls.Add(this.groupBox12);
            this.TabPage5.Location = new System.Drawing.Point(4, 36);
            this.TabPage5.Name = "TabPage5";
            this.TabPage5.Size = new System.Drawing.Size(1210, 462);
            this.TabPage5.TabIndex = 5;
            this.TabPage5.Text = "附加信息2";
            // 
            // groupBox12
            // 
            this.groupBox12.Controls.Add(this.附加信息二);
            this.groupBox12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox12.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox12.Location = new System.Drawing.Point(0, 0);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Size = new System.Drawing.Size(1210, 462);
            this.groupBox12.TabIndex = 10;
            this.groupBox12.TabStop = false;
            this.groupBox12.Text = "附加信息2";
            this.groupBox12.Paint += new System.Windows.Forms.PaintEventHandler(this.GroupBox_Paint);
            // 
            // 附加信息二
            // 
            this.附加信息二.BackColor = System.Drawing.Color.White;
            this.附加信息二.Dock = System.Windows.Forms.DockStyle.Fill;
            this.附加信息二.FillColor = System.Drawing.Color.White;
            this.附加信息二.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.附加信息二.Location = new System.Drawing.Point(3, 19);
            this.附加信息二.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.附加信息二.MinimumSize = new System.Drawing.Size(1, 1);
            this.附加信息二.Name = "附加信息二";
            this.附加信息二.Padding = new System.Windows.Forms.Padding(2);
            this.附加信息二.ShowText = false;
            this.附加信息二.Size = new System.Drawing.Size(1204, 440);
            this.附加信息二.TabIndex = 1;
            this.附加信息二.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TabPage6
            // 
            this.TabPage6.BackColor = System.Drawing.Color.White;
            this.TabPage6.Controls.Add(this.groupBox11);
            this.TabPage6.Location = new System.Drawing.Point(4, 36);
            this.TabPage6.Name = "TabPage6";
            this.TabPage6.Size = new System.Drawing.Size(1210, 462);
            this.TabPage6.TabIndex = 6;
            this.TabPage6.Text = "附加信息3";
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.附加信息三);
            this.groupBox11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox11.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox11.Location = new System.Drawing.Point(0, 0);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(1210, 462);
            this.groupBox11.TabIndex = 12;
            this.groupBox11.TabStop = false;
            this.groupBox11.Text = "附加信息3";
            this.groupBox11.Paint += new System.Windows.Forms.PaintEventHandler(this.GroupBox_Paint);
            // 
            // 附加信息三
            // 
            this.附加信息三.BackColor = System.Drawing.Color.White;
            this.附加信息三.Dock = System.Windows.Forms.DockStyle.Fill;
            this.附加信息三.FillColor = System.Drawing.Color.White;
            this.附加信息三.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.附加信息三.Location = new System.Drawing.Point(3, 19);
            this.附加信息三.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.附加信息三.MinimumSize = new System.Drawing.Size(1, 1);
            this.附加信息三.Name = "附加信息三";
            this.附加信息三.Padding = new System.Windows.Forms.Padding(2);
            this.附加信息三.ShowText = false;
            this.附加信息三.Size = new System.Drawing.Size(1204, 440);
            this.附加信息三.TabIndex = 1;
            this.附加信息三.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TabPage7
            // 
            this.TabPage7.BackColor = System.Drawing.Color.White;
            this.TabPage7.Controls.Add(this.groupBox10);
            this.TabPage7.Location = new System.Drawing.Point(4, 36);
            this.TabPage7.Name = "TabPage7";
            this.TabPage7.Size = new System.Drawing.Size(1210, 462);
            this.TabPage7.TabIndex = 7;
            this.TabPage7.Text = "附加信息4";
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.附加信息四);
            this.groupBox10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox10.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox10.Location = new System.Drawing.Point(0, 0);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(1210, 462);
            this.groupBox10.TabIndex = 9;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "附加信息4";
            this.groupBox10.Paint += new System.Windows.Forms.PaintEventHandler(this.GroupBox_Paint);
            // 
            // 附加信息四
            // 
            this.附加信息四.BackColor = System.Drawing.Color.White;
            this.附加信息四.Dock = System.Windows.Forms.DockStyle.Fill;
            this.附加信息四.FillColor = System.Drawing.Color.White;
            this.附加信息四.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.附加信息四.Location = new System.Drawing.Point(3, 19);
            this.附加信息四.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.附加信息四.MinimumSize = new System.Drawing.Size(1, 1);
            this.附加信息四.Name = "附加信息四";
            this.附加信息四.Padding = new System.Windows.Forms.Padding(2);
            this.附加信息四.ShowText = false;
            this.附加信息四.Size = new System.Drawing.Size(1204, 440);
            this.附加信息四.TabIndex = 1;
            this.附加信息四.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TabPage8
            // 
            this.TabPage8.BackColor = System.Drawing.Color.White;
            this.TabPage8.Controls.Add(this.groupBox9);
            this.TabPage8.Location = new System.Drawing.Point(4, 36);
            this.TabPage8.Name = "TabPage8";
            this.TabPage8.Size = new System.Drawing.Size(1210, 462);
            this.TabPage8.TabIndex = 8;
            this.TabPage8.Text = "附加信息5";
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.附加信息五);
            this.groupBox9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox9.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox9.Location = new System.Drawing.Point(0, 0);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(1210, 462);
            this.groupBox9.TabIndex = 8;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "附加信息5";
            this.groupBox9.Paint += new System.Windows.Forms.PaintEventHandler(this.GroupBox_Paint);
            // 
            // 附加信息五
            // 
            this.附加信息五.BackColor = System.Drawing.Color.White;
            this.附加信息五.Dock = System.Windows.Forms.DockStyle.Fill;
            this.附加信息五.FillColor = System.Drawing.Color.White;
            this.附加信息五.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.附加信息五.Location = new System.Drawing.Point(3, 19);
            this.附加信息五.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.附加信息五.MinimumSize = new System.Drawing.Size(1, 1);
            this.附加信息五.Name = "附加信息五";
            this.附加信息五.Padding = new System.Windows.Forms.Padding(2);
            this.附加信息五.ShowText = false;
            this.附加信息五.Size = new System.Drawing.Size(1204, 440);
            this.附加信息五.TabIndex = 1;
            this.附加信息五.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TabPage9
            // 
            this.TabPage9.BackColor = System.Drawing.Color.White;
            this.TabPage9.Controls.Add(this.groupBox8);
            this.TabPage9.Location = new System.Drawing.Point(4, 36);
            this.TabPage9.Name = "TabPage9";
            this.TabPage9.Size = new System.Drawing.Size(1210, 462);
            this.TabPage9.TabIndex = 9;
            this.TabPage9.Text = "附加信息6";
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.附加信息六);
            this.groupBox8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox8.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox8.Location = new System.Drawing.Point(0, 0);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(1210, 462);
            this.groupBox8.TabIndex = 7;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "附加信息6";
            this.groupBox8.Paint += new System.Windows.Forms.PaintEventHandler(this.GroupBox_Paint);
            // 
            // 附加信息六
            // 
            this.附加信息六.BackColor = System.Drawing.Color.White;
            this.附加信息六.Dock = System.Windows.Forms.DockStyle.Fill;
            this.附加信息六.FillColor = System.Drawing.Color.White;
            this.附加信息六.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.附加信息六.Location = new System.Drawing.Point(3, 19);
            this.附加信息六.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.附加信息六.MinimumSize = new System.Drawing.Size(1, 1);
            this.附加信息六.Name = "附加信息六";
            this.附加信息六.Padding = new System.Windows.Forms.Padding(2);
            this.附加信息六.ShowText = false;
            this.附加信息六.Size = new System.Drawing.Size(1204, 440);
            this.附加信息六.TabIndex = 0;
            this.附加信息六.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TabPage12
            // 
            this.TabPage12.BackColor = System.Drawing.Color.White;
            this.TabPage12.Controls.Add(this.groupBox16);
            this.TabPage12.Location = new System.Drawing.Point(4, 36);
            this.TabPage12.Name = "TabPage12";
            this.TabPage12.Size = new System.Drawing.Size(1210, 462);
            this.TabPage12.TabIndex = 11;
            this.TabPage12.Text = "重复字判断依据";
            // 
            // groupBox16
            // 
            this.groupBox16.Controls.Add(this.重复字符依据);
            this.groupBox16.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox16.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox16.Location = new System.Drawing.Point(0, 0);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Size = new System.Drawing.Size(1210, 462);
            this.groupBox16.TabIndex = 4;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "重复字符依据";
            this.groupBox16.Paint += new System.Windows.Forms.PaintEventHandler(this.GroupBox_Paint);
            // 
            // 重复字符依据
            // 
            this.重复字符依据.BackColor = System.Drawing.Color.White;
            this.重复字符依据.Dock = System.Windows.Forms.DockStyle.Fill;
            this.重复字符依据.FillColor = System.Drawing.Color.White;
            this.重复字符依据.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.重复字符依据.Location = new System.Drawing.Point(3, 19);
            this.重复字符依据.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.重复字符依据.MinimumSize = new System.Drawing.Size(1, 1);
            this.重复字符依据.Name = "重复字符依据";
            this.重复字符依据.Padding = new System.Windows.Forms.Padding(2);
            this.重复字符依据.ShowText = false;
            this.重复字符依据.Size = new System.Drawing.Size(1204, 440);
            this.重复字符依据.TabIndex = 1;
            this.重复字符依据.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TabPage13
            // 
            this.TabPage13.BackColor = System.Drawing.Color.White;
            this.TabPage13.Controls.Add(this.产品属性字段);
            this.TabPage13.Location = new System.Drawing.Point(4, 36);
            this.TabPage13.Name = "TabPage13";
            this.TabPage13.Size = new System.Drawing.Size(1210, 462);
            this.TabPage13.TabIndex = 12;
            this.TabPage13.Text = "产品属性字段";
            // 
            // 产品属性字段
            // 
            this.产品属性字段.BackColor = System.Drawing.Color.White;
            this.产品属性字段.Dock = System.Windows.Forms.DockStyle.Fill;
            this.产品属性字段.FillColor = System.Drawing.Color.White;
            this.产品属性字段.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.产品属性字段.Location = new System.Drawing.Point(0, 0);
            this.产品属性字段.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.产品属性字段.MinimumSize = new System.Drawing.Size(1, 1);
            this.产品属性字段.Name = "产品属性字段";
            this.产品属性字段.Padding = new System.Windows.Forms.Padding(2);
            this.产品属性字段.ShowText = false;
            this.产品属性字段.Size = new System.Drawing.Size(1210, 462);
            this.产品属性字段.TabIndex = 1;
            this.产品属性字段.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelToolbar
            // 
            this.panelToolbar.BackColor = System.Drawing.Color.White;
            this.panelToolbar.Controls.Add(this.panel_标签快捷);
            this.panelToolbar.Controls.Add(this.button1);
            this.panelToolbar.Controls.Add(this.高级模式生成);
            this.panelToolbar.Controls.Add(this.Label5);
            this.panelToolbar.Controls.Add(this.生成长度);
            this.panelToolbar.Controls.Add(this.Label4);
            this.panelToolbar.Controls.Add(this.Label3);
            this.panelToolbar.Controls.Add(this.产品分类);
            this.panelToolbar.Controls.Add(this.生成数量);
            this.panelToolbar.Controls.Add(this.Button4);
            this.panelToolbar.Controls.Add(this.Label2);
            this.panelToolbar.Controls.Add(this.标题匹配格式);
            this.panelToolbar.Controls.Add(this.Button2);
            this.panelToolbar.Controls.Add(this.产品名称);
            this.panelToolbar.Controls.Add(this.Label1);
            this.panelToolbar.Controls.Add(this.Button3);
            this.panelToolbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelToolbar.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelToolbar.Location = new System.Drawing.Point(0, 0);
            this.panelToolbar.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelToolbar.MinimumSize = new System.Drawing.Size(1, 1);
            this.panelToolbar.Name = "panelToolbar";
            this.panelToolbar.Size = new System.Drawing.Size(1218, 115);
            this.panelToolbar.TabIndex = 0;
            this.panelToolbar.Text = null;
            this.panelToolbar.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel_标签快捷
            // 
            this.panel_标签快捷.BackColor = System.Drawing.Color.Transparent;
            this.panel_标签快捷.Controls.Add(this.btn标签城市);
            this.panel_标签快捷.Controls.Add(this.btn标签关键词);
            this.panel_标签快捷.Controls.Add(this.btn标签型号);
            this.panel_标签快捷.Controls.Add(this.btn标签用途);
            this.panel_标签快捷.Controls.Add(this.btn标签特性);
            this.panel_标签快捷.Controls.Add(this.btn标签后缀);
            this.panel_标签快捷.Controls.Add(this.btn标签清空);
            this.panel_标签快捷.Location = new System.Drawing.Point(83, 42);
            this.panel_标签快捷.Name = "panel_标签快捷";
            this.panel_标签快捷.Size = new System.Drawing.Size(691, 26);
            this.panel_标签快捷.TabIndex = 60;
            // 
            // btn标签城市
            // 
            this.btn标签城市.BackColor = System.Drawing.Color.FromArgb(230, 242, 255);
            this.btn标签城市.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn标签城市.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 120, 215);
            this.btn标签城市.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn标签城市.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btn标签城市.ForeColor = System.Drawing.Color.FromArgb(0, 90, 180);
            this.btn标签城市.Location = new System.Drawing.Point(0, 1);
            this.btn标签城市.Name = "btn标签城市";
            this.btn标签城市.Size = new System.Drawing.Size(72, 24);
            this.btn标签城市.TabIndex = 0;
            this.btn标签城市.Text = "【城市】";
            this.btn标签城市.UseVisualStyleBackColor = false;
            // 
            // btn标签关键词
            // 
            this.btn标签关键词.BackColor = System.Drawing.Color.FromArgb(230, 242, 255);
            this.btn标签关键词.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn标签关键词.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 120, 215);
            this.btn标签关键词.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn标签关键词.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btn标签关键词.ForeColor = System.Drawing.Color.FromArgb(0, 90, 180);
            this.btn标签关键词.Location = new System.Drawing.Point(76, 1);
            this.btn标签关键词.Name = "btn标签关键词";
            this.btn标签关键词.Size = new System.Drawing.Size(82, 24);
            this.btn标签关键词.TabIndex = 1;
            this.btn标签关键词.Text = "【关键词】";
            this.btn标签关键词.UseVisualStyleBackColor = false;
            // 
            // btn标签型号
            // 
            this.btn标签型号.BackColor = System.Drawing.Color.FromArgb(230, 242, 255);
            this.btn标签型号.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn标签型号.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 120, 215);
            this.btn标签型号.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn标签型号.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btn标签型号.ForeColor = System.Drawing.Color.FromArgb(0, 90, 180);
            this.btn标签型号.Location = new System.Drawing.Point(162, 1);
            this.btn标签型号.Name = "btn标签型号";
            this.btn标签型号.Size = new System.Drawing.Size(72, 24);
            this.btn标签型号.TabIndex = 2;
            this.btn标签型号.Text = "【型号】";
            this.btn标签型号.UseVisualStyleBackColor = false;
            // 
            // btn标签用途
            // 
            this.btn标签用途.BackColor = System.Drawing.Color.FromArgb(230, 242, 255);
            this.btn标签用途.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn标签用途.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 120, 215);
            this.btn标签用途.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn标签用途.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btn标签用途.ForeColor = System.Drawing.Color.FromArgb(0, 90, 180);
            this.btn标签用途.Location = new System.Drawing.Point(238, 1);
            this.btn标签用途.Name = "btn标签用途";
            this.btn标签用途.Size = new System.Drawing.Size(72, 24);
            this.btn标签用途.TabIndex = 3;
            this.btn标签用途.Text = "【用途】";
            this.btn标签用途.UseVisualStyleBackColor = false;
            // 
            // btn标签特性
            // 
            this.btn标签特性.BackColor = System.Drawing.Color.FromArgb(230, 242, 255);
            this.btn标签特性.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn标签特性.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 120, 215);
            this.btn标签特性.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn标签特性.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btn标签特性.ForeColor = System.Drawing.Color.FromArgb(0, 90, 180);
            this.btn标签特性.Location = new System.Drawing.Point(314, 1);
            this.btn标签特性.Name = "btn标签特性";
            this.btn标签特性.Size = new System.Drawing.Size(72, 24);
            this.btn标签特性.TabIndex = 4;
            this.btn标签特性.Text = "【特性】";
            this.btn标签特性.UseVisualStyleBackColor = false;
            // 
            // btn标签后缀
            // 
            this.btn标签后缀.BackColor = System.Drawing.Color.FromArgb(230, 242, 255);
            this.btn标签后缀.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn标签后缀.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 120, 215);
            this.btn标签后缀.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn标签后缀.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btn标签后缀.ForeColor = System.Drawing.Color.FromArgb(0, 90, 180);
            this.btn标签后缀.Location = new System.Drawing.Point(390, 1);
            this.btn标签后缀.Name = "btn标签后缀";
            this.btn标签后缀.Size = new System.Drawing.Size(72, 24);
            this.btn标签后缀.TabIndex = 5;
            this.btn标签后缀.Text = "【后缀】";
            this.btn标签后缀.UseVisualStyleBackColor = false;
            // 
            // btn标签清空
            // 
            this.btn标签清空.BackColor = System.Drawing.Color.FromArgb(255, 240, 240);
            this.btn标签清空.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn标签清空.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(200, 80, 80);
            this.btn标签清空.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn标签清空.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btn标签清空.ForeColor = System.Drawing.Color.FromArgb(180, 30, 30);
            this.btn标签清空.Location = new System.Drawing.Point(466, 1);
            this.btn标签清空.Name = "btn标签清空";
            this.btn标签清空.Size = new System.Drawing.Size(50, 24);
            this.btn标签清空.TabIndex = 6;
            this.btn标签清空.Text = "清空";
            this.btn标签清空.UseVisualStyleBackColor = false;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.button1.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button1.Location = new System.Drawing.Point(1016, 11);
            this.button1.MinimumSize = new System.Drawing.Size(1, 1);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(132, 30);
            this.button1.TabIndex = 58;
            this.button1.Text = "编辑产品模板";
            this.button1.TipsFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // 高级模式生成
            // 
            this.高级模式生成.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.高级模式生成.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.高级模式生成.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.高级模式生成.Location = new System.Drawing.Point(1016, 75);
            this.高级模式生成.MinimumSize = new System.Drawing.Size(1, 1);
            this.高级模式生成.Name = "高级模式生成";
            this.高级模式生成.Size = new System.Drawing.Size(132, 30);
            this.高级模式生成.TabIndex = 57;
            this.高级模式生成.Text = "高级模式生成";
            this.高级模式生成.TipsFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.高级模式生成.Click += new System.EventHandler(this.高级模式生成_Click);
            // 
            // Label5
            // 
            this.Label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label5.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Label5.Location = new System.Drawing.Point(751, 79);
            this.Label5.Name = "Label5";
            this.Label5.Size = new System.Drawing.Size(63, 21);
            this.Label5.TabIndex = 55;
            this.Label5.Text = "长度限制";
            // 
            // 生成长度
            // 
            this.生成长度.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.生成长度.BackColor = System.Drawing.Color.White;
            this.生成长度.DoubleValue = 120D;
            this.生成长度.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.生成长度.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.生成长度.IntValue = 120;
            this.生成长度.Location = new System.Drawing.Point(820, 75);
            this.生成长度.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.生成长度.MinimumSize = new System.Drawing.Size(1, 16);
            this.生成长度.Name = "生成长度";
            this.生成长度.Padding = new System.Windows.Forms.Padding(5);
            this.生成长度.ShowText = false;
            this.生成长度.Size = new System.Drawing.Size(52, 29);
            this.生成长度.TabIndex = 54;
            this.生成长度.Text = "120";
            this.生成长度.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.生成长度.Watermark = "";
            // 
            // Label4
            // 
            this.Label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label4.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Label4.Location = new System.Drawing.Point(638, 79);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(46, 21);
            this.Label4.TabIndex = 53;
            this.Label4.Text = "数量";
            // 
            // Label3
            // 
            this.Label3.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Label3.Location = new System.Drawing.Point(581, 11);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(70, 21);
            this.Label3.TabIndex = 52;
            this.Label3.Text = "产品分类";
            // 
            // 产品分类
            // 
            this.产品分类.BackColor = System.Drawing.Color.White;
            this.产品分类.DataSource = null;
            this.产品分类.FillColor = System.Drawing.Color.White;
            this.产品分类.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.产品分类.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.产品分类.FormattingEnabled = true;
            this.产品分类.ItemHoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(200)))), ((int)(((byte)(255)))));
            this.产品分类.ItemSelectForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(243)))), ((int)(((byte)(255)))));
            this.产品分类.Location = new System.Drawing.Point(653, 8);
            this.产品分类.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.产品分类.MinimumSize = new System.Drawing.Size(63, 0);
            this.产品分类.Name = "产品分类";
            this.产品分类.Padding = new System.Windows.Forms.Padding(0, 0, 30, 2);
            this.产品分类.Size = new System.Drawing.Size(121, 29);
            this.产品分类.SymbolSize = 24;
            this.产品分类.TabIndex = 51;
            this.产品分类.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.产品分类.Watermark = "";
            this.产品分类.Paint += new System.Windows.Forms.PaintEventHandler(this.ComboBox_Paint);
            this.产品分类.Resize += new System.EventHandler(this.ComboBox_Resize);
            // 
            // 生成数量
            // 
            this.生成数量.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.生成数量.BackColor = System.Drawing.Color.White;
            this.生成数量.DoubleValue = 100D;
            this.生成数量.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.生成数量.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.生成数量.IntValue = 100;
            this.生成数量.Location = new System.Drawing.Point(690, 75);
            this.生成数量.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.生成数量.MinimumSize = new System.Drawing.Size(1, 16);
            this.生成数量.Name = "生成数量";
            this.生成数量.Padding = new System.Windows.Forms.Padding(5);
            this.生成数量.ShowText = false;
            this.生成数量.Size = new System.Drawing.Size(52, 29);
            this.生成数量.TabIndex = 49;
            this.生成数量.Text = "100";
            this.生成数量.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.生成数量.Watermark = "";
            // 
            // Button4
            // 
            this.Button4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Button4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.Button4.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Button4.Location = new System.Drawing.Point(878, 75);
            this.Button4.MinimumSize = new System.Drawing.Size(1, 1);
            this.Button4.Name = "Button4";
            this.Button4.Size = new System.Drawing.Size(132, 30);
            this.Button4.TabIndex = 48;
            this.Button4.Text = "随机标题";
            this.Button4.TipsFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Button4.Click += new System.EventHandler(this.Button4_Click);
            // 
            // Label2
            // 
            this.Label2.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Label2.Location = new System.Drawing.Point(14, 75);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(63, 21);
            this.Label2.TabIndex = 47;
            this.Label2.Text = "匹配表达";
            // 
            // 标题匹配格式
            // 
            this.标题匹配格式.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Top) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.标题匹配格式.BackColor = System.Drawing.Color.White;
            this.标题匹配格式.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.标题匹配格式.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.标题匹配格式.Location = new System.Drawing.Point(83, 72);
            this.标题匹配格式.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.标题匹配格式.MinimumSize = new System.Drawing.Size(1, 16);
            this.标题匹配格式.Name = "标题匹配格式";
            this.标题匹配格式.Padding = new System.Windows.Forms.Padding(5);
            this.标题匹配格式.ShowText = false;
            this.标题匹配格式.Size = new System.Drawing.Size(503, 29);
            this.标题匹配格式.TabIndex = 46;
            this.标题匹配格式.Text = "【关键词】 【型号】【用途】 【城市】【特性】 【后缀】";
            this.标题匹配格式.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.标题匹配格式.Watermark = "";
            // 
            // Button2
            // 
            this.Button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Button2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.Button2.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Button2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Button2.Location = new System.Drawing.Point(929, 9);
            this.Button2.MinimumSize = new System.Drawing.Size(1, 1);
            this.Button2.Name = "Button2";
            this.Button2.Size = new System.Drawing.Size(81, 30);
            this.Button2.TabIndex = 45;
            this.Button2.Text = "清空";
            this.Button2.TipsFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Button2.Click += new System.EventHandler(this.Button2_Click);
            // 
            // 产品名称
            // 
            this.产品名称.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.产品名称.BackColor = System.Drawing.Color.White;
            this.产品名称.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.产品名称.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.产品名称.Location = new System.Drawing.Point(83, 7);
            this.产品名称.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.产品名称.MinimumSize = new System.Drawing.Size(1, 16);
            this.产品名称.Name = "产品名称";
            this.产品名称.Padding = new System.Windows.Forms.Padding(5);
            this.产品名称.ShowText = false;
            this.产品名称.Size = new System.Drawing.Size(494, 29);
            this.产品名称.TabIndex = 43;
            this.产品名称.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.产品名称.Watermark = "";
            // 
            // Label1
            // 
            this.Label1.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Label1.Location = new System.Drawing.Point(14, 11);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(63, 21);
            this.Label1.TabIndex = 42;
            this.Label1.Text = "产品名称";
            // 
            // Button3
            // 
            this.Button3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Button3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.Button3.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Button3.Location = new System.Drawing.Point(842, 9);
            this.Button3.MinimumSize = new System.Drawing.Size(1, 1);
            this.Button3.Name = "Button3";
            this.Button3.Size = new System.Drawing.Size(81, 30);
            this.Button3.TabIndex = 37;
            this.Button3.Text = "保  存";
            this.Button3.TipsFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Button3.Click += new System.EventHandler(this.Button3_Click);
            // 
            // 右键菜单
            // 
            this.右键菜单.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.产品数据ToolStripMenuItem,
            this.toolStripMenuItem2,
            this.系统数据ToolStripMenuItem1,
            this.常用标签ToolStripMenuItem,
            this.临时变量ToolStripMenuItem1});
            this.右键菜单.Name = "右键菜单";
            this.右键菜单.Size = new System.Drawing.Size(125, 114);
            // 
            // 产品数据ToolStripMenuItem
            // 
            this.产品数据ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.当前产品ToolStripMenuItem,
            this.随机产品ToolStripMenuItem,
            this.文本信息ToolStripMenuItem1});
            this.产品数据ToolStripMenuItem.Name = "产品数据ToolStripMenuItem";
            this.产品数据ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.产品数据ToolStripMenuItem.Text = "产品数据";
            // 
            // 当前产品ToolStripMenuItem
            // 
            this.当前产品ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.当前标题ToolStripMenuItem1,
            this.当前关键词ToolStripMenuItem1,
            this.当前用途ToolStripMenuItem2,
            this.当前型号ToolStripMenuItem1,
            this.当前后缀ToolStripMenuItem1,
            this.当前特性ToolStripMenuItem,
            this.当前城市ToolStripMenuItem1});
            this.当前产品ToolStripMenuItem.Name = "当前产品ToolStripMenuItem";
            this.当前产品ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.当前产品ToolStripMenuItem.Text = "当前产品";
            // 
            // 当前标题ToolStripMenuItem1
            // 
            this.当前标题ToolStripMenuItem1.Name = "当前标题ToolStripMenuItem1";
            this.当前标题ToolStripMenuItem1.Size = new System.Drawing.Size(136, 22);
            this.当前标题ToolStripMenuItem1.Text = "当前标题";
            // 
            // 当前关键词ToolStripMenuItem1
            // 
            this.当前关键词ToolStripMenuItem1.Name = "当前关键词ToolStripMenuItem1";
            this.当前关键词ToolStripMenuItem1.Size = new System.Drawing.Size(136, 22);
            this.当前关键词ToolStripMenuItem1.Text = "当前关键词";
            // 
            // 当前用途ToolStripMenuItem2
            // 
            this.当前用途ToolStripMenuItem2.Name = "当前用途ToolStripMenuItem2";
            this.当前用途ToolStripMenuItem2.Size = new System.Drawing.Size(136, 22);
            this.当前用途ToolStripMenuItem2.Text = "当前用途";
            // 
            // 当前型号ToolStripMenuItem1
            // 
            this.当前型号ToolStripMenuItem1.Name = "当前型号ToolStripMenuItem1";
            this.当前型号ToolStripMenuItem1.Size = new System.Drawing.Size(136, 22);
            this.当前型号ToolStripMenuItem1.Text = "当前型号";
            // 
            // 当前后缀ToolStripMenuItem1
            // 
            this.当前后缀ToolStripMenuItem1.Name = "当前后缀ToolStripMenuItem1";
            this.当前后缀ToolStripMenuItem1.Size = new System.Drawing.Size(136, 22);
            this.当前后缀ToolStripMenuItem1.Text = "当前后缀";
            // 
            // 当前特性ToolStripMenuItem
            // 
            this.当前特性ToolStripMenuItem.Name = "当前特性ToolStripMenuItem";
            this.当前特性ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.当前特性ToolStripMenuItem.Text = "当前特性";
            // 
            // 当前城市ToolStripMenuItem1
            // 
            this.当前城市ToolStripMenuItem1.Name = "当前城市ToolStripMenuItem1";
            this.当前城市ToolStripMenuItem1.Size = new System.Drawing.Size(136, 22);
            this.当前城市ToolStripMenuItem1.Text = "当前城市";
            // 
            // 随机产品ToolStripMenuItem
            // 
            this.随机产品ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.随机标题ToolStripMenuItem1,
            this.随机关键词ToolStripMenuItem1,
            this.随机用途ToolStripMenuItem1,
            this.随机型号ToolStripMenuItem1,
            this.随机后缀ToolStripMenuItem1,
            this.随机城市ToolStripMenuItem1,
            this.随机特性ToolStripMenuItem1,
            this.随机网页链接ToolStripMenuItem,
            this.随机图片链接ToolStripMenuItem1,
            this.随机视频链接ToolStripMenuItem1});
            this.随机产品ToolStripMenuItem.Name = "随机产品ToolStripMenuItem";
            this.随机产品ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.随机产品ToolStripMenuItem.Text = "随机产品";
            // 
            // 随机标题ToolStripMenuItem1
            // 
            this.随机标题ToolStripMenuItem1.Name = "随机标题ToolStripMenuItem1";
            this.随机标题ToolStripMenuItem1.Size = new System.Drawing.Size(148, 22);
            this.随机标题ToolStripMenuItem1.Text = "随机标题";
            // 
            // 随机关键词ToolStripMenuItem1
            // 
            this.随机关键词ToolStripMenuItem1.Name = "随机关键词ToolStripMenuItem1";
            this.随机关键词ToolStripMenuItem1.Size = new System.Drawing.Size(148, 22);
            this.随机关键词ToolStripMenuItem1.Text = "随机关键词";
            // 
            // 随机用途ToolStripMenuItem1
            // 
            this.随机用途ToolStripMenuItem1.Name = "随机用途ToolStripMenuItem1";
            this.随机用途ToolStripMenuItem1.Size = new System.Drawing.Size(148, 22);
            this.随机用途ToolStripMenuItem1.Text = "随机用途";
            // 
            // 随机型号ToolStripMenuItem1
            // 
            this.随机型号ToolStripMenuItem1.Name = "随机型号ToolStripMenuItem1";
            this.随机型号ToolStripMenuItem1.Size = new System.Drawing.Size(148, 22);
            this.随机型号ToolStripMenuItem1.Text = "随机型号";
            // 
            // 随机后缀ToolStripMenuItem1
            // 
            this.随机后缀ToolStripMenuItem1.Name = "随机后缀ToolStripMenuItem1";
            this.随机后缀ToolStripMenuItem1.Size = new System.Drawing.Size(148, 22);
            this.随机后缀ToolStripMenuItem1.Text = "随机后缀";
            // 
            // 随机城市ToolStripMenuItem1
            // 
            this.随机城市ToolStripMenuItem1.Name = "随机城市ToolStripMenuItem1";
            this.随机城市ToolStripMenuItem1.Size = new System.Drawing.Size(148, 22);
            this.随机城市ToolStripMenuItem1.Text = "随机城市";
            // 
            // 随机特性ToolStripMenuItem1
            // 
            this.随机特性ToolStripMenuItem1.Name = "随机特性ToolStripMenuItem1";
            this.随机特性ToolStripMenuItem1.Size = new System.Drawing.Size(148, 22);
            this.随机特性ToolStripMenuItem1.Text = "随机特性";
            // 
            // 随机网页链接ToolStripMenuItem
            // 
            this.随机网页链接ToolStripMenuItem.Name = "随机网页链接ToolStripMenuItem";
            this.随机网页链接ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.随机网页链接ToolStripMenuItem.Text = "随机网页链接";
            // 
            // 随机图片链接ToolStripMenuItem1
            // 
            this.随机图片链接ToolStripMenuItem1.Name = "随机图片链接ToolStripMenuItem1";
            this.随机图片链接ToolStripMenuItem1.Size = new System.Drawing.Size(148, 22);
            this.随机图片链接ToolStripMenuItem1.Text = "随机图片链接";
            // 
            // 随机视频链接ToolStripMenuItem1
            // 
            this.随机视频链接ToolStripMenuItem1.Name = "随机视频链接ToolStripMenuItem1";
            this.随机视频链接ToolStripMenuItem1.Size = new System.Drawing.Size(148, 22);
            this.随机视频链接ToolStripMenuItem1.Text = "随机视频链接";
            // 
            // 文本信息ToolStripMenuItem1
            // 
            this.文本信息ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.附加二ToolStripMenuItem,
            this.附加三ToolStripMenuItem,
            this.附加四ToolStripMenuItem,
            this.附加五ToolStripMenuItem,
            this.产品模板ToolStripMenuItem1});
            this.文本信息ToolStripMenuItem1.Name = "文本信息ToolStripMenuItem1";
            this.文本信息ToolStripMenuItem1.Size = new System.Drawing.Size(124, 22);
            this.文本信息ToolStripMenuItem1.Text = "文本信息";
            // 
            // 附加二ToolStripMenuItem
            // 
            this.附加二ToolStripMenuItem.Name = "附加二ToolStripMenuItem";
            this.附加二ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.附加二ToolStripMenuItem.Text = "附加二";
            // 
            // 附加三ToolStripMenuItem
            // 
            this.附加三ToolStripMenuItem.Name = "附加三ToolStripMenuItem";
            this.附加三ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.附加三ToolStripMenuItem.Text = "附加三";
            // 
            // 附加四ToolStripMenuItem
            // 
            this.附加四ToolStripMenuItem.Name = "附加四ToolStripMenuItem";
            this.附加四ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.附加四ToolStripMenuItem.Text = "附加四";
            // 
            // 附加五ToolStripMenuItem
            // 
            this.附加五ToolStripMenuItem.Name = "附加五ToolStripMenuItem";
            this.附加五ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.附加五ToolStripMenuItem.Text = "附加五";
            // 
            // 产品模板ToolStripMenuItem1
            // 
            this.产品模板ToolStripMenuItem1.Name = "产品模板ToolStripMenuItem1";
            this.产品模板ToolStripMenuItem1.Size = new System.Drawing.Size(124, 22);
            this.产品模板ToolStripMenuItem1.Text = "产品模板";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.当前文章标题ToolStripMenuItem1,
            this.当前文章内容ToolStripMenuItem,
            this.随机文章标题ToolStripMenuItem1,
            this.随机文章内容ToolStripMenuItem1});
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem2.Text = "文章数据";
            // 
            // 当前文章标题ToolStripMenuItem1
            // 
            this.当前文章标题ToolStripMenuItem1.Name = "当前文章标题ToolStripMenuItem1";
            this.当前文章标题ToolStripMenuItem1.Size = new System.Drawing.Size(148, 22);
            this.当前文章标题ToolStripMenuItem1.Text = "当前文章标题";
            // 
            // 当前文章内容ToolStripMenuItem
            // 
            this.当前文章内容ToolStripMenuItem.Name = "当前文章内容ToolStripMenuItem";
            this.当前文章内容ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.当前文章内容ToolStripMenuItem.Text = "当前文章内容";
            // 
            // 随机文章标题ToolStripMenuItem1
            // 
            this.随机文章标题ToolStripMenuItem1.Name = "随机文章标题ToolStripMenuItem1";
            this.随机文章标题ToolStripMenuItem1.Size = new System.Drawing.Size(148, 22);
            this.随机文章标题ToolStripMenuItem1.Text = "随机文章标题";
            // 
            // 随机文章内容ToolStripMenuItem1
            // 
            this.随机文章内容ToolStripMenuItem1.Name = "随机文章内容ToolStripMenuItem1";
            this.随机文章内容ToolStripMenuItem1.Size = new System.Drawing.Size(148, 22);
            this.随机文章内容ToolStripMenuItem1.Text = "随机文章内容";
            // 
            // 系统数据ToolStripMenuItem1
            // 
            this.系统数据ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.当前时间ToolStripMenuItem1,
            this.随机数ToolStripMenuItem1,
            this.随机小数ToolStripMenuItem1});
            this.系统数据ToolStripMenuItem1.Name = "系统数据ToolStripMenuItem1";
            this.系统数据ToolStripMenuItem1.Size = new System.Drawing.Size(124, 22);
            this.系统数据ToolStripMenuItem1.Text = "系统数据";
            // 
            // 当前时间ToolStripMenuItem1
            // 
            this.当前时间ToolStripMenuItem1.Name = "当前时间ToolStripMenuItem1";
            this.当前时间ToolStripMenuItem1.Size = new System.Drawing.Size(124, 22);
            this.当前时间ToolStripMenuItem1.Text = "当前时间";
            // 
            // 随机数ToolStripMenuItem1
            // 
            this.随机数ToolStripMenuItem1.Name = "随机数ToolStripMenuItem1";
            this.随机数ToolStripMenuItem1.Size = new System.Drawing.Size(124, 22);
            this.随机数ToolStripMenuItem1.Text = "随机数";
            // 
            // 随机小数ToolStripMenuItem1
            // 
            this.随机小数ToolStripMenuItem1.Name = "随机小数ToolStripMenuItem1";
            this.随机小数ToolStripMenuItem1.Size = new System.Drawing.Size(124, 22);
            this.随机小数ToolStripMenuItem1.Text = "随机小数";
            // 
            // 常用标签ToolStripMenuItem
            // 
            this.常用标签ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.图片标签ToolStripMenuItem1,
            this.视频标签ToolStripMenuItem1,
            this.循环变量ToolStripMenuItem1});
            this.常用标签ToolStripMenuItem.Name = "常用标签ToolStripMenuItem";
            this.常用标签ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.常用标签ToolStripMenuItem.Text = "常用标签";
            // 
            // 图片标签ToolStripMenuItem1
            // 
            this.图片标签ToolStripMenuItem1.Name = "图片标签ToolStripMenuItem1";
            this.图片标签ToolStripMenuItem1.Size = new System.Drawing.Size(124, 22);
            this.图片标签ToolStripMenuItem1.Text = "图片标签";
            // 
            // 视频标签ToolStripMenuItem1
            // 
            this.视频标签ToolStripMenuItem1.Name = "视频标签ToolStripMenuItem1";
            this.视频标签ToolStripMenuItem1.Size = new System.Drawing.Size(124, 22);
            this.视频标签ToolStripMenuItem1.Text = "视频标签";
            // 
            // 循环变量ToolStripMenuItem1
            // 
            this.循环变量ToolStripMenuItem1.Name = "循环变量ToolStripMenuItem1";
            this.循环变量ToolStripMenuItem1.Size = new System.Drawing.Size(124, 22);
            this.循环变量ToolStripMenuItem1.Text = "循环变量";
            // 
            // 临时变量ToolStripMenuItem1
            // 
            this.临时变量ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.临时变量1ToolStripMenuItem1,
            this.临时变量2ToolStripMenuItem1,
            this.临时变量3ToolStripMenuItem1,
            this.临时变量4ToolStripMenuItem1,
            this.临时变量5ToolStripMenuItem1,
            this.临时变量6ToolStripMenuItem1,
            this.临时变量7ToolStripMenuItem1,
            this.临时变量8ToolStripMenuItem,
            this.临时变量9ToolStripMenuItem1,
            this.临时变量10ToolStripMenuItem1});
            this.临时变量ToolStripMenuItem1.Name = "临时变量ToolStripMenuItem1";
            this.临时变量ToolStripMenuItem1.Size = new System.Drawing.Size(124, 22);
            this.临时变量ToolStripMenuItem1.Text = "临时变量";
            // 
            // 临时变量1ToolStripMenuItem1
            // 
            this.临时变量1ToolStripMenuItem1.Name = "临时变量1ToolStripMenuItem1";
            this.临时变量1ToolStripMenuItem1.Size = new System.Drawing.Size(138, 22);
            this.临时变量1ToolStripMenuItem1.Text = "临时变量1";
            // 
            // 临时变量2ToolStripMenuItem1
            // 
            this.临时变量2ToolStripMenuItem1.Name = "临时变量2ToolStripMenuItem1";
            this.临时变量2ToolStripMenuItem1.Size = new System.Drawing.Size(138, 22);
            this.临时变量2ToolStripMenuItem1.Text = "临时变量2";
            // 
            // 临时变量3ToolStripMenuItem1
            // 
            this.临时变量3ToolStripMenuItem1.Name = "临时变量3ToolStripMenuItem1";
            this.临时变量3ToolStripMenuItem1.Size = new System.Drawing.Size(138, 22);
            this.临时变量3ToolStripMenuItem1.Text = "临时变量3";
            // 
            // 临时变量4ToolStripMenuItem1
            // 
            this.临时变量4ToolStripMenuItem1.Name = "临时变量4ToolStripMenuItem1";
            this.临时变量4ToolStripMenuItem1.Size = new System.Drawing.Size(138, 22);
            this.临时变量4ToolStripMenuItem1.Text = "临时变量4";
            // 
            // 临时变量5ToolStripMenuItem1
            // 
            this.临时变量5ToolStripMenuItem1.Name = "临时变量5ToolStripMenuItem1";
            this.临时变量5ToolStripMenuItem1.Size = new System.Drawing.Size(138, 22);
            this.临时变量5ToolStripMenuItem1.Text = "临时变量5";
            // 
            // 临时变量6ToolStripMenuItem1
            // 
            this.临时变量6ToolStripMenuItem1.Name = "临时变量6ToolStripMenuItem1";
            this.临时变量6ToolStripMenuItem1.Size = new System.Drawing.Size(138, 22);
            this.临时变量6ToolStripMenuItem1.Text = "临时变量6";
            // 
            // 临时变量7ToolStripMenuItem1
            // 
            this.临时变量7ToolStripMenuItem1.Name = "临时变量7ToolStripMenuItem1";
            this.临时变量7ToolStripMenuItem1.Size = new System.Drawing.Size(138, 22);
            this.临时变量7ToolStripMenuItem1.Text = "临时变量7";
            // 
            // 临时变量8ToolStripMenuItem
            // 
            this.临时变量8ToolStripMenuItem.Name = "临时变量8ToolStripMenuItem";
            this.临时变量8ToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.临时变量8ToolStripMenuItem.Text = "临时变量8";
            // 
            // 临时变量9ToolStripMenuItem1
            // 
            this.临时变量9ToolStripMenuItem1.Name = "临时变量9ToolStripMenuItem1";
            this.临时变量9ToolStripMenuItem1.Size = new System.Drawing.Size(138, 22);
            this.临时变量9ToolStripMenuItem1.Text = "临时变量9";
            // 
            // 临时变量10ToolStripMenuItem1
            // 
            this.临时变量10ToolStripMenuItem1.Name = "临时变量10ToolStripMenuItem1";
            this.临时变量10ToolStripMenuItem1.Size = new System.Drawing.Size(138, 22);
            this.临时变量10ToolStripMenuItem1.Text = "临时变量10";
            // 
            // 网站模板
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "网站模板";
            this.Size = new System.Drawing.Size(1572, 617);
            this.Load += new System.EventHandler(this.卖铁日记_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.TabControl1.ResumeLayout(false);
            this.TabPage2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.contextMenuStrip3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.TabPage1.ResumeLayout(false);
            this.TabPage11.ResumeLayout(false);
            this.groupBox15.ResumeLayout(false);
            this.TabPage3.ResumeLayout(false);
            this.groupBox14.ResumeLayout(false);
            this.TabPage4.ResumeLayout(false);
            this.groupBox13.ResumeLayout(false);
            this.TabPage5.ResumeLayout(false);
            this.groupBox12.ResumeLayout(false);
            this.TabPage6.ResumeLayout(false);
            this.groupBox11.ResumeLayout(false);
            this.TabPage7.ResumeLayout(false);
            this.groupBox10.ResumeLayout(false);
            this.TabPage8.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.TabPage9.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.TabPage12.ResumeLayout(false);
            this.groupBox16.ResumeLayout(false);
            this.TabPage13.ResumeLayout(false);
            this.panelToolbar.ResumeLayout(false);
            this.panel_标签快捷.ResumeLayout(false);
            this.右键菜单.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
