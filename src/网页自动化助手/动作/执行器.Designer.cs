using System.Drawing;
using System.Windows.Forms;

namespace 网页自动化助手.动作
{
    partial class 执行器
    {
        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle10 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle11 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle12 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle13 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle14 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle15 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle16 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle17 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle18 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle19 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle20 = new DataGridViewCellStyle();
            panel1 = new Sunny.UI.UIPanel();
            快速添加项目 = new Sunny.UI.UIHeaderButton();
            Stop执行 = new Sunny.UI.UIButton();
            缓存目录 = new Sunny.UI.UILabel();
            ExState = new Sunny.UI.UILabel();
            uiLabel1 = new Sunny.UI.UILabel();
            label28 = new Sunny.UI.UILabel();
            label15 = new Sunny.UI.UILabel();
            Start执行 = new Sunny.UI.UIButton();
            ExeCount = new Sunny.UI.UITextBox();
            Is_ExeCount = new Sunny.UI.UICheckBox();
            当前文章数量 = new Sunny.UI.UILabel();
            当前标题数量 = new Sunny.UI.UILabel();
            panel5 = new Sunny.UI.UIPanel();
            tabControl3 = new TabControl();
            tabPage5 = new TabPage();
            脚本列表 = new Sunny.UI.UIDataGridView();
            选择 = new DataGridViewCheckBoxColumn();
            编号 = new DataGridViewTextBoxColumn();
            序号 = new DataGridViewTextBoxColumn();
            执行名称 = new DataGridViewTextBoxColumn();
            路径 = new DataGridViewTextBoxColumn();
            数据 = new DataGridViewTextBoxColumn();
            延时 = new DataGridViewTextBoxColumn();
            重复次数显示列 = new DataGridViewTextBoxColumn();
            状态 = new DataGridViewTextBoxColumn();
            btn编辑列 = new DataGridViewButtonColumn();
            btn执行列 = new DataGridViewButtonColumn();
            btn删除列 = new DataGridViewButtonColumn();
            tabPage8 = new TabPage();
            执行日志 = new RichTextBox();
            panel3 = new Sunny.UI.UIPanel();
            tabControl2 = new TabControl();
            tabPage3 = new TabPage();
            panel7 = new Sunny.UI.UIPanel();
            uiPanel2 = new Sunny.UI.UIPanel();
            CP_NowPinBiaoTi = new Sunny.UI.UITextBox();
            CP_NowGuangChengShi = new Sunny.UI.UITextBox();
            文章名称 = new Sunny.UI.UITextBox();
            uiPanel3 = new Sunny.UI.UIPanel();
            label5 = new Sunny.UI.UILabel();
            label9 = new Sunny.UI.UILabel();
            CP_NowPinTeXing = new Sunny.UI.UITextBox();
            label7 = new Sunny.UI.UILabel();
            CP_NowGuanJianCi = new Sunny.UI.UITextBox();
            CP_NowPinHouZhui = new Sunny.UI.UITextBox();
            label10 = new Sunny.UI.UILabel();
            label6 = new Sunny.UI.UILabel();
            label12 = new Sunny.UI.UILabel();
            label8 = new Sunny.UI.UILabel();
            CP_NowPinXingHao = new Sunny.UI.UITextBox();
            CP_NowPinYongTu = new Sunny.UI.UITextBox();
            label1 = new Sunny.UI.UILabel();
            uiGroupBox1 = new Sunny.UI.UIGroupBox();
            uiLabel3 = new Sunny.UI.UILabel();
            uiLabel2 = new Sunny.UI.UILabel();
            tabPage4 = new TabPage();
            Temp_var = new DataGridView();
            变量 = new DataGridViewTextBoxColumn();
            Temp_var数据 = new DataGridViewTextBoxColumn();
            tabPage2 = new TabPage();
            JS执行器 = new TabPage();
            groupBox1 = new GroupBox();
            tabControl1 = new TabControl();
            tabPage6 = new TabPage();
            产品分类 = new Sunny.UI.UIComboBox();
            产品名称 = new Sunny.UI.UIComboBox();
            label30 = new Sunny.UI.UILabel();
            label13 = new Sunny.UI.UILabel();
            tabPage7 = new TabPage();
            文章分类 = new Sunny.UI.UIComboBox();
            label文章二级分类 = new Sunny.UI.UILabel();
            label4 = new Sunny.UI.UILabel();
            文章二级分类 = new Sunny.UI.UIComboBox();
            uiPanel1 = new Sunny.UI.UIPanel();
            项目类型 = new Sunny.UI.UIComboBox();
            label16 = new Sunny.UI.UILabel();
            label23 = new Sunny.UI.UILabel();
            label3 = new Sunny.UI.UILabel();
            执行脚本 = new Sunny.UI.UIComboBox();
            脚本分类 = new Sunny.UI.UIComboBox();
            uiGroupBox2 = new Sunny.UI.UIGroupBox();
            lbl授权提示 = new Label();
            panel1.SuspendLayout();
            panel5.SuspendLayout();
            tabControl3.SuspendLayout();
            tabPage5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)脚本列表).BeginInit();
            tabPage8.SuspendLayout();
            panel3.SuspendLayout();
            tabControl2.SuspendLayout();
            tabPage3.SuspendLayout();
            panel7.SuspendLayout();
            uiPanel2.SuspendLayout();
            文章名称.SuspendLayout();
            uiGroupBox1.SuspendLayout();
            tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)Temp_var).BeginInit();
            groupBox1.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage6.SuspendLayout();
            tabPage7.SuspendLayout();
            uiPanel1.SuspendLayout();
            uiGroupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.BackColor = Color.White;
            panel1.Controls.Add(快速添加项目);
            panel1.Controls.Add(Stop执行);
            panel1.Controls.Add(缓存目录);
            panel1.Controls.Add(ExState);
            panel1.Controls.Add(uiLabel1);
            panel1.Controls.Add(label28);
            panel1.Controls.Add(label15);
            panel1.Controls.Add(Start执行);
            panel1.Controls.Add(ExeCount);
            panel1.Controls.Add(Is_ExeCount);
            panel1.Dock = DockStyle.Top;
            panel1.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            panel1.Location = new Point(321, 2);
            panel1.Margin = new Padding(4, 5, 4, 5);
            panel1.MinimumSize = new Size(1, 1);
            panel1.Name = "panel1";
            panel1.Size = new Size(1667, 40);
            panel1.TabIndex = 43;
            panel1.Text = null;
            panel1.TextAlignment = ContentAlignment.MiddleCenter;
            // 
            // 快速添加项目
            // 
            快速添加项目.CircleColor = Color.FromArgb(243, 249, 255);
            快速添加项目.CircleHoverColor = Color.FromArgb(243, 249, 255);
            快速添加项目.CircleSize = 40;
            快速添加项目.FillColor = Color.FromArgb(243, 249, 255);
            快速添加项目.FillDisableColor = Color.FromArgb(243, 249, 255);
            快速添加项目.FillHoverColor = Color.FromArgb(243, 249, 255);
            快速添加项目.FillPressColor = Color.FromArgb(243, 249, 255);
            快速添加项目.FillSelectedColor = Color.FromArgb(243, 249, 255);
            快速添加项目.Font = new Font("宋体", 9F, FontStyle.Bold, GraphicsUnit.Point, 134);
            快速添加项目.ForeColor = Color.Green;
            快速添加项目.ForeHoverColor = Color.Green;
            快速添加项目.ForePressColor = Color.Green;
            快速添加项目.Location = new Point(3, 5);
            快速添加项目.MinimumSize = new Size(1, 1);
            快速添加项目.Name = "快速添加项目";
            快速添加项目.Padding = new Padding(0, 8, 0, 3);
            快速添加项目.Radius = 0;
            快速添加项目.RadiusSides = Sunny.UI.UICornerRadiusSides.None;
            快速添加项目.RectSides = ToolStripStatusLabelBorderSides.None;
            快速添加项目.RightToLeft = RightToLeft.No;
            快速添加项目.Size = new Size(121, 31);
            快速添加项目.Style = Sunny.UI.UIStyle.Custom;
            快速添加项目.Symbol = 363070;
            快速添加项目.SymbolColor = Color.Green;
            快速添加项目.SymbolSize = 32;
            快速添加项目.TabIndex = 77;
            快速添加项目.Text = "快速添加项目";
            快速添加项目.TextAlign = ContentAlignment.MiddleLeft;
            快速添加项目.TextImageRelation = TextImageRelation.ImageBeforeText;
            快速添加项目.TipsFont = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            // 
            // Stop执行
            // 
            Stop执行.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            Stop执行.Location = new Point(713, 3);
            Stop执行.MinimumSize = new Size(1, 1);
            Stop执行.Name = "Stop执行";
            Stop执行.Size = new Size(100, 31);
            Stop执行.TabIndex = 81;
            Stop执行.Text = "停   止";
            Stop执行.TipsFont = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            // 
            // 缓存目录
            // 
            缓存目录.AutoSize = true;
            缓存目录.BackColor = Color.Transparent;
            缓存目录.Font = new Font("微软雅黑 Light", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            缓存目录.ForeColor = Color.Black;
            缓存目录.Location = new Point(178, 9);
            缓存目录.Name = "缓存目录";
            缓存目录.Size = new Size(26, 21);
            缓存目录.TabIndex = 76;
            缓存目录.Text = "无";
            // 
            // ExState
            // 
            ExState.AutoSize = true;
            ExState.BackColor = Color.Transparent;
            ExState.Font = new Font("微软雅黑 Light", 12F, FontStyle.Bold, GraphicsUnit.Point, 134);
            ExState.ForeColor = Color.Black;
            ExState.Location = new Point(864, 9);
            ExState.Name = "ExState";
            ExState.Size = new Size(61, 21);
            ExState.TabIndex = 70;
            ExState.Text = "无状态";
            // 
            // uiLabel1
            // 
            uiLabel1.AutoSize = true;
            uiLabel1.BackColor = Color.Transparent;
            uiLabel1.Font = new Font("微软雅黑 Light", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            uiLabel1.ForeColor = Color.Black;
            uiLabel1.Location = new Point(126, 10);
            uiLabel1.Name = "uiLabel1";
            uiLabel1.Size = new Size(46, 21);
            uiLabel1.TabIndex = 75;
            uiLabel1.Text = "配置:";
            // 
            // label28
            // 
            label28.AutoSize = true;
            label28.BackColor = Color.Transparent;
            label28.Font = new Font("微软雅黑 Light", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label28.ForeColor = Color.Black;
            label28.Location = new Point(818, 9);
            label28.Name = "label28";
            label28.Size = new Size(42, 21);
            label28.TabIndex = 69;
            label28.Text = "状态";
            // 
            // label15
            // 
            label15.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label15.AutoSize = true;
            label15.BackColor = Color.Transparent;
            label15.Font = new Font("微软雅黑 Light", 12F, FontStyle.Bold, GraphicsUnit.Point, 134);
            label15.ForeColor = Color.Black;
            label15.Location = new Point(364, 10);
            label15.Name = "label15";
            label15.Size = new Size(78, 21);
            label15.TabIndex = 38;
            label15.Text = "执行次数";
            // 
            // Start执行
            // 
            Start执行.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            Start执行.Location = new Point(607, 3);
            Start执行.MinimumSize = new Size(1, 1);
            Start执行.Name = "Start执行";
            Start执行.Size = new Size(100, 31);
            Start执行.TabIndex = 80;
            Start执行.Text = "执   行";
            Start执行.TipsFont = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            Start执行.Click += Start执行_Click;
            // 
            // ExeCount
            // 
            ExeCount.DoubleValue = 5D;
            ExeCount.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            ExeCount.IntValue = 5;
            ExeCount.Location = new Point(456, 8);
            ExeCount.Margin = new Padding(4, 5, 4, 5);
            ExeCount.MinimumSize = new Size(1, 16);
            ExeCount.Name = "ExeCount";
            ExeCount.Padding = new Padding(5);
            ExeCount.ShowText = false;
            ExeCount.Size = new Size(39, 26);
            ExeCount.TabIndex = 39;
            ExeCount.Text = "5";
            ExeCount.TextAlignment = ContentAlignment.MiddleLeft;
            ExeCount.Watermark = "";
            // 
            // Is_ExeCount
            // 
            Is_ExeCount.AutoSize = true;
            Is_ExeCount.Font = new Font("微软雅黑", 10.5F, FontStyle.Bold, GraphicsUnit.Point, 134);
            Is_ExeCount.ForeColor = Color.FromArgb(48, 48, 48);
            Is_ExeCount.Location = new Point(498, 9);
            Is_ExeCount.MinimumSize = new Size(1, 1);
            Is_ExeCount.Name = "Is_ExeCount";
            Is_ExeCount.Size = new Size(88, 24);
            Is_ExeCount.TabIndex = 40;
            Is_ExeCount.Text = "批量执行";
            // 
            // 当前文章数量
            // 
            当前文章数量.AutoSize = true;
            当前文章数量.BackColor = Color.Transparent;
            当前文章数量.Font = new Font("微软雅黑 Light", 12F, FontStyle.Bold, GraphicsUnit.Point, 134);
            当前文章数量.ForeColor = Color.Black;
            当前文章数量.Location = new Point(338, 24);
            当前文章数量.Name = "当前文章数量";
            当前文章数量.Size = new Size(20, 21);
            当前文章数量.TabIndex = 74;
            当前文章数量.Text = "0";
            // 
            // 当前标题数量
            // 
            当前标题数量.AutoSize = true;
            当前标题数量.BackColor = Color.Transparent;
            当前标题数量.Font = new Font("微软雅黑 Light", 12F, FontStyle.Bold, GraphicsUnit.Point, 134);
            当前标题数量.ForeColor = Color.Black;
            当前标题数量.Location = new Point(87, 24);
            当前标题数量.Name = "当前标题数量";
            当前标题数量.Size = new Size(20, 21);
            当前标题数量.TabIndex = 72;
            当前标题数量.Text = "0";
            // 
            // panel5
            // 
            panel5.BackColor = Color.White;
            panel5.Controls.Add(tabControl3);
            panel5.Controls.Add(panel3);
            panel5.Controls.Add(panel1);
            panel5.Controls.Add(groupBox1);
            panel5.Dock = DockStyle.Fill;
            panel5.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            panel5.Location = new Point(0, 0);
            panel5.Margin = new Padding(4, 5, 4, 5);
            panel5.MinimumSize = new Size(1, 1);
            panel5.Name = "panel5";
            panel5.Padding = new Padding(2);
            panel5.Size = new Size(1990, 290);
            panel5.TabIndex = 47;
            panel5.Text = null;
            panel5.TextAlignment = ContentAlignment.MiddleCenter;
            // 
            // tabControl3
            // 
            tabControl3.Controls.Add(tabPage5);
            tabControl3.Controls.Add(tabPage8);
            tabControl3.Dock = DockStyle.Fill;
            tabControl3.Location = new Point(321, 42);
            tabControl3.Name = "tabControl3";
            tabControl3.SelectedIndex = 0;
            tabControl3.Size = new Size(1155, 246);
            tabControl3.TabIndex = 104;
            // 
            // tabPage5
            // 
            tabPage5.Controls.Add(脚本列表);
            tabPage5.Location = new Point(4, 26);
            tabPage5.Name = "tabPage5";
            tabPage5.Padding = new Padding(3);
            tabPage5.Size = new Size(1147, 216);
            tabPage5.TabIndex = 0;
            tabPage5.Text = "脚本流程";
            tabPage5.UseVisualStyleBackColor = true;
            // 
            // 脚本列表
            // 
            脚本列表.AllowUserToAddRows = false;
            脚本列表.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.White;
            dataGridViewCellStyle1.Font = new Font("微软雅黑 Light", 11F, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle1.ForeColor = Color.FromArgb(51, 51, 51);
            dataGridViewCellStyle1.SelectionBackColor = Color.FromArgb(100, 150, 200);
            dataGridViewCellStyle1.SelectionForeColor = Color.White;
            脚本列表.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            脚本列表.BackgroundColor = Color.FromArgb(243, 249, 255);
            脚本列表.BorderStyle = BorderStyle.None;
            脚本列表.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(80, 160, 255);
            dataGridViewCellStyle2.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle2.ForeColor = Color.White;
            dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(80, 160, 255);
            dataGridViewCellStyle2.SelectionForeColor = Color.FromArgb(48, 48, 48);
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            脚本列表.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            脚本列表.ColumnHeadersHeight = 30;
            脚本列表.Columns.AddRange(new DataGridViewColumn[] { 选择, 编号, 序号, 执行名称, 路径, 数据, 延时, 重复次数显示列, 状态, btn编辑列, btn执行列, btn删除列 });
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = Color.White;
            dataGridViewCellStyle3.Font = new Font("微软雅黑", 11F, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle3.ForeColor = Color.FromArgb(48, 48, 48);
            dataGridViewCellStyle3.Padding = new Padding(5, 0, 5, 0);
            dataGridViewCellStyle3.SelectionBackColor = Color.FromArgb(100, 150, 200);
            dataGridViewCellStyle3.SelectionForeColor = Color.White;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.False;
            脚本列表.DefaultCellStyle = dataGridViewCellStyle3;
            脚本列表.Dock = DockStyle.Fill;
            脚本列表.EnableHeadersVisualStyles = false;
            脚本列表.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            脚本列表.GridColor = Color.FromArgb(200, 220, 240);
            脚本列表.Location = new Point(3, 3);
            脚本列表.MultiSelect = false;
            脚本列表.Name = "脚本列表";
            脚本列表.RectColor = Color.FromArgb(243, 249, 255);
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = Color.FromArgb(243, 249, 255);
            dataGridViewCellStyle4.Font = new Font("微软雅黑", 10F, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle4.ForeColor = Color.FromArgb(48, 48, 48);
            dataGridViewCellStyle4.SelectionBackColor = Color.FromArgb(80, 160, 255);
            dataGridViewCellStyle4.SelectionForeColor = Color.FromArgb(48, 48, 48);
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            脚本列表.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            脚本列表.RowHeadersVisible = false;
            dataGridViewCellStyle5.BackColor = Color.White;
            dataGridViewCellStyle5.Font = new Font("微软雅黑 Light", 11F, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle5.ForeColor = Color.FromArgb(48, 48, 48);
            dataGridViewCellStyle5.SelectionBackColor = Color.FromArgb(100, 150, 200);
            dataGridViewCellStyle5.SelectionForeColor = Color.White;
            脚本列表.RowsDefaultCellStyle = dataGridViewCellStyle5;
            脚本列表.RowTemplate.Height = 30;
            脚本列表.ScrollBarHandleWidth = 10;
            脚本列表.ScrollBarRectColor = Color.FromArgb(210, 228, 248);
            脚本列表.ScrollBarStyleInherited = false;
            脚本列表.ScrollBarWidth = 10;
            脚本列表.SelectedIndex = -1;
            脚本列表.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            脚本列表.Size = new Size(1141, 210);
            脚本列表.StripeOddColor = Color.White;
            脚本列表.TabIndex = 3;
            // 
            // 选择
            // 
            选择.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            选择.DataPropertyName = "选择";
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
            选择.DefaultCellStyle = dataGridViewCellStyle6;
            选择.HeaderText = "选择";
            选择.MinimumWidth = 50;
            选择.Name = "选择";
            选择.Width = 50;
            // 
            // 编号
            // 
            编号.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            编号.DataPropertyName = "编号";
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleCenter;
            编号.DefaultCellStyle = dataGridViewCellStyle7;
            编号.HeaderText = "编号";
            编号.MinimumWidth = 80;
            编号.Name = "编号";
            编号.ReadOnly = true;
            编号.Visible = false;
            编号.Width = 80;
            // 
            // 序号
            // 
            序号.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            序号.DataPropertyName = "序号";
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleCenter;
            序号.DefaultCellStyle = dataGridViewCellStyle8;
            序号.HeaderText = "序号";
            序号.MinimumWidth = 50;
            序号.Name = "序号";
            序号.ReadOnly = true;
            序号.Width = 50;
            // 
            // 执行名称
            // 
            执行名称.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            执行名称.DataPropertyName = "执行名称";
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleCenter;
            执行名称.DefaultCellStyle = dataGridViewCellStyle9;
            执行名称.HeaderText = "步骤名称";
            执行名称.MinimumWidth = 120;
            执行名称.Name = "执行名称";
            执行名称.Width = 150;
            // 
            // 路径
            // 
            路径.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            路径.DataPropertyName = "路径";
            dataGridViewCellStyle10.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = Color.FromArgb(250, 251, 252);
            dataGridViewCellStyle10.Font = new Font("微软雅黑", 10F, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle10.ForeColor = Color.FromArgb(51, 51, 51);
            dataGridViewCellStyle10.SelectionBackColor = Color.FromArgb(230, 235, 255);
            dataGridViewCellStyle10.SelectionForeColor = Color.FromArgb(102, 126, 234);
            dataGridViewCellStyle10.WrapMode = DataGridViewTriState.False;
            路径.DefaultCellStyle = dataGridViewCellStyle10;
            路径.HeaderText = "路径";
            路径.MinimumWidth = 150;
            路径.Name = "路径";
            路径.ReadOnly = true;
            路径.Width = 180;
            // 
            // 数据
            // 
            数据.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            数据.DataPropertyName = "数据";
            dataGridViewCellStyle11.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle11.WrapMode = DataGridViewTriState.False;
            数据.DefaultCellStyle = dataGridViewCellStyle11;
            数据.HeaderText = "数据";
            数据.MinimumWidth = 140;
            数据.Name = "数据";
            数据.ReadOnly = true;
            数据.Width = 200;
            // 
            // 延时
            // 
            延时.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            延时.DataPropertyName = "延时";
            dataGridViewCellStyle12.Alignment = DataGridViewContentAlignment.MiddleCenter;
            延时.DefaultCellStyle = dataGridViewCellStyle12;
            延时.HeaderText = "延时";
            延时.MinimumWidth = 70;
            延时.Name = "延时";
            延时.Width = 70;
            // 
            // 重复次数显示列
            // 
            重复次数显示列.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            重复次数显示列.DataPropertyName = "重复次数显示";
            dataGridViewCellStyle13.Alignment = DataGridViewContentAlignment.MiddleCenter;
            重复次数显示列.DefaultCellStyle = dataGridViewCellStyle13;
            重复次数显示列.HeaderText = "执行次数";
            重复次数显示列.MinimumWidth = 70;
            重复次数显示列.Name = "重复次数显示列";
            重复次数显示列.ReadOnly = true;
            // 
            // 状态
            // 
            状态.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            状态.DataPropertyName = "状态";
            dataGridViewCellStyle14.Alignment = DataGridViewContentAlignment.MiddleCenter;
            状态.DefaultCellStyle = dataGridViewCellStyle14;
            状态.HeaderText = "状态";
            状态.MinimumWidth = 100;
            状态.Name = "状态";
            状态.ReadOnly = true;
            // 
            // btn编辑列
            // 
            btn编辑列.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle15.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle15.BackColor = Color.FromArgb(0, 120, 215);
            dataGridViewCellStyle15.Font = new Font("微软雅黑", 9F);
            dataGridViewCellStyle15.ForeColor = Color.White;
            dataGridViewCellStyle15.SelectionBackColor = Color.FromArgb(0, 100, 190);
            dataGridViewCellStyle15.SelectionForeColor = Color.White;
            btn编辑列.DefaultCellStyle = dataGridViewCellStyle15;
            btn编辑列.FlatStyle = FlatStyle.Flat;
            btn编辑列.HeaderText = "编辑";
            btn编辑列.MinimumWidth = 60;
            btn编辑列.Name = "btn编辑列";
            btn编辑列.Text = "编辑";
            btn编辑列.UseColumnTextForButtonValue = true;
            btn编辑列.Width = 60;
            // 
            // btn执行列
            // 
            btn执行列.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle16.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle16.BackColor = Color.FromArgb(40, 167, 69);
            dataGridViewCellStyle16.Font = new Font("微软雅黑", 9F);
            dataGridViewCellStyle16.ForeColor = Color.White;
            dataGridViewCellStyle16.SelectionBackColor = Color.FromArgb(30, 140, 55);
            dataGridViewCellStyle16.SelectionForeColor = Color.White;
            btn执行列.DefaultCellStyle = dataGridViewCellStyle16;
            btn执行列.FlatStyle = FlatStyle.Flat;
            btn执行列.HeaderText = "执行";
            btn执行列.MinimumWidth = 60;
            btn执行列.Name = "btn执行列";
            btn执行列.Text = "执行";
            btn执行列.UseColumnTextForButtonValue = true;
            btn执行列.Width = 60;
            // 
            // btn删除列
            // 
            btn删除列.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle17.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle17.BackColor = Color.FromArgb(220, 53, 69);
            dataGridViewCellStyle17.Font = new Font("微软雅黑", 9F);
            dataGridViewCellStyle17.ForeColor = Color.White;
            dataGridViewCellStyle17.SelectionBackColor = Color.FromArgb(190, 40, 55);
            dataGridViewCellStyle17.SelectionForeColor = Color.White;
            btn删除列.DefaultCellStyle = dataGridViewCellStyle17;
            btn删除列.FlatStyle = FlatStyle.Flat;
            btn删除列.HeaderText = "删除";
            btn删除列.MinimumWidth = 60;
            btn删除列.Name = "btn删除列";
            btn删除列.Text = "删除";
            btn删除列.UseColumnTextForButtonValue = true;
            btn删除列.Width = 60;
            // 
            // tabPage8
            // 
            tabPage8.Controls.Add(执行日志);
            tabPage8.Location = new Point(4, 26);
            tabPage8.Name = "tabPage8";
            tabPage8.Padding = new Padding(3);
            tabPage8.Size = new Size(1147, 216);
            tabPage8.TabIndex = 1;
            tabPage8.Text = "执行日志";
            tabPage8.UseVisualStyleBackColor = true;
            // 
            // 执行日志
            // 
            执行日志.Dock = DockStyle.Fill;
            执行日志.Font = new Font("宋体", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            执行日志.Location = new Point(3, 3);
            执行日志.Name = "执行日志";
            执行日志.Size = new Size(1141, 210);
            执行日志.TabIndex = 0;
            执行日志.Text = "";
            // 
            // panel3
            // 
            panel3.Controls.Add(tabControl2);
            panel3.Dock = DockStyle.Right;
            panel3.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            panel3.Location = new Point(1476, 42);
            panel3.Margin = new Padding(4, 5, 4, 5);
            panel3.MinimumSize = new Size(1, 1);
            panel3.Name = "panel3";
            panel3.Size = new Size(512, 246);
            panel3.TabIndex = 45;
            panel3.Text = null;
            panel3.TextAlignment = ContentAlignment.MiddleCenter;
            // 
            // tabControl2
            // 
            tabControl2.Controls.Add(tabPage3);
            tabControl2.Controls.Add(tabPage4);
            tabControl2.Controls.Add(tabPage2);
            tabControl2.Controls.Add(JS执行器);
            tabControl2.Dock = DockStyle.Fill;
            tabControl2.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            tabControl2.ItemSize = new Size(100, 25);
            tabControl2.Location = new Point(0, 0);
            tabControl2.Name = "tabControl2";
            tabControl2.SelectedIndex = 0;
            tabControl2.Size = new Size(512, 246);
            tabControl2.SizeMode = TabSizeMode.Fixed;
            tabControl2.TabIndex = 90;
            // 
            // tabPage3
            // 
            tabPage3.BackColor = Color.White;
            tabPage3.Controls.Add(panel7);
            tabPage3.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            tabPage3.ForeColor = Color.FromArgb(221, 235, 247);
            tabPage3.Location = new Point(4, 29);
            tabPage3.Name = "tabPage3";
            tabPage3.Padding = new Padding(3);
            tabPage3.Size = new Size(504, 213);
            tabPage3.TabIndex = 1;
            tabPage3.Text = "临时数据";
            // 
            // panel7
            // 
            panel7.BackColor = Color.White;
            panel7.Controls.Add(uiPanel2);
            panel7.Controls.Add(uiGroupBox1);
            panel7.Dock = DockStyle.Fill;
            panel7.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            panel7.Location = new Point(3, 3);
            panel7.Margin = new Padding(4, 5, 4, 5);
            panel7.MinimumSize = new Size(1, 1);
            panel7.Name = "panel7";
            panel7.Padding = new Padding(5);
            panel7.Size = new Size(498, 207);
            panel7.TabIndex = 90;
            panel7.Text = null;
            panel7.TextAlignment = ContentAlignment.MiddleCenter;
            // 
            // uiPanel2
            // 
            uiPanel2.Controls.Add(CP_NowPinBiaoTi);
            uiPanel2.Controls.Add(CP_NowGuangChengShi);
            uiPanel2.Controls.Add(文章名称);
            uiPanel2.Controls.Add(label5);
            uiPanel2.Controls.Add(label9);
            uiPanel2.Controls.Add(CP_NowPinTeXing);
            uiPanel2.Controls.Add(label7);
            uiPanel2.Controls.Add(CP_NowGuanJianCi);
            uiPanel2.Controls.Add(CP_NowPinHouZhui);
            uiPanel2.Controls.Add(label10);
            uiPanel2.Controls.Add(label6);
            uiPanel2.Controls.Add(label12);
            uiPanel2.Controls.Add(label8);
            uiPanel2.Controls.Add(CP_NowPinXingHao);
            uiPanel2.Controls.Add(CP_NowPinYongTu);
            uiPanel2.Controls.Add(label1);
            uiPanel2.Dock = DockStyle.Fill;
            uiPanel2.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            uiPanel2.Location = new Point(5, 5);
            uiPanel2.Margin = new Padding(4, 5, 4, 5);
            uiPanel2.MinimumSize = new Size(1, 1);
            uiPanel2.Name = "uiPanel2";
            uiPanel2.Size = new Size(488, 144);
            uiPanel2.TabIndex = 106;
            uiPanel2.Text = null;
            uiPanel2.TextAlignment = ContentAlignment.MiddleCenter;
            // 
            // CP_NowPinBiaoTi
            // 
            CP_NowPinBiaoTi.BackColor = Color.White;
            CP_NowPinBiaoTi.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            CP_NowPinBiaoTi.ForeColor = Color.FromArgb(51, 51, 51);
            CP_NowPinBiaoTi.Location = new Point(64, 5);
            CP_NowPinBiaoTi.Margin = new Padding(4, 5, 4, 5);
            CP_NowPinBiaoTi.MinimumSize = new Size(1, 16);
            CP_NowPinBiaoTi.Name = "CP_NowPinBiaoTi";
            CP_NowPinBiaoTi.Padding = new Padding(5);
            CP_NowPinBiaoTi.ShowText = false;
            CP_NowPinBiaoTi.Size = new Size(418, 26);
            CP_NowPinBiaoTi.TabIndex = 75;
            CP_NowPinBiaoTi.TextAlignment = ContentAlignment.MiddleLeft;
            CP_NowPinBiaoTi.Watermark = "";
            // 
            // CP_NowGuangChengShi
            // 
            CP_NowGuangChengShi.BackColor = Color.White;
            CP_NowGuangChengShi.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            CP_NowGuangChengShi.ForeColor = Color.FromArgb(51, 51, 51);
            CP_NowGuangChengShi.Location = new Point(311, 60);
            CP_NowGuangChengShi.Margin = new Padding(4, 5, 4, 5);
            CP_NowGuangChengShi.MinimumSize = new Size(1, 16);
            CP_NowGuangChengShi.Name = "CP_NowGuangChengShi";
            CP_NowGuangChengShi.Padding = new Padding(5);
            CP_NowGuangChengShi.ShowText = false;
            CP_NowGuangChengShi.Size = new Size(171, 26);
            CP_NowGuangChengShi.TabIndex = 83;
            CP_NowGuangChengShi.TextAlignment = ContentAlignment.MiddleLeft;
            CP_NowGuangChengShi.Watermark = "";
            // 
            // 文章名称
            // 
            文章名称.BackColor = Color.White;
            文章名称.Controls.Add(uiPanel3);
            文章名称.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            文章名称.ForeColor = Color.FromArgb(51, 51, 51);
            文章名称.Location = new Point(65, 115);
            文章名称.Margin = new Padding(4, 5, 4, 5);
            文章名称.MinimumSize = new Size(1, 16);
            文章名称.Name = "文章名称";
            文章名称.Padding = new Padding(5);
            文章名称.ShowText = false;
            文章名称.Size = new Size(417, 26);
            文章名称.TabIndex = 99;
            文章名称.TextAlignment = ContentAlignment.MiddleLeft;
            文章名称.Watermark = "";
            // 
            // uiPanel3
            // 
            uiPanel3.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            uiPanel3.Location = new Point(418, 36);
            uiPanel3.Margin = new Padding(4, 5, 4, 5);
            uiPanel3.MinimumSize = new Size(1, 1);
            uiPanel3.Name = "uiPanel3";
            uiPanel3.Size = new Size(173, 54);
            uiPanel3.TabIndex = 107;
            uiPanel3.Text = "uiPanel3";
            uiPanel3.TextAlignment = ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.BackColor = Color.Transparent;
            label5.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label5.ForeColor = Color.Black;
            label5.Location = new Point(-2, 8);
            label5.Name = "label5";
            label5.Size = new Size(65, 20);
            label5.TabIndex = 76;
            label5.Text = "当前标题";
            // 
            // label9
            // 
            label9.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label9.AutoSize = true;
            label9.BackColor = Color.Transparent;
            label9.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label9.ForeColor = Color.Black;
            label9.Location = new Point(8, 64);
            label9.Name = "label9";
            label9.Size = new Size(53, 20);
            label9.TabIndex = 86;
            label9.Text = "用    途";
            // 
            // CP_NowPinTeXing
            // 
            CP_NowPinTeXing.BackColor = Color.White;
            CP_NowPinTeXing.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            CP_NowPinTeXing.ForeColor = Color.FromArgb(51, 51, 51);
            CP_NowPinTeXing.Location = new Point(65, 89);
            CP_NowPinTeXing.Margin = new Padding(4, 5, 4, 5);
            CP_NowPinTeXing.MinimumSize = new Size(1, 16);
            CP_NowPinTeXing.Name = "CP_NowPinTeXing";
            CP_NowPinTeXing.Padding = new Padding(5);
            CP_NowPinTeXing.ShowText = false;
            CP_NowPinTeXing.Size = new Size(184, 24);
            CP_NowPinTeXing.TabIndex = 81;
            CP_NowPinTeXing.TextAlignment = ContentAlignment.MiddleLeft;
            CP_NowPinTeXing.Watermark = "";
            // 
            // label7
            // 
            label7.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label7.AutoSize = true;
            label7.BackColor = Color.Transparent;
            label7.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label7.ForeColor = Color.Black;
            label7.Location = new Point(8, 36);
            label7.Name = "label7";
            label7.Size = new Size(53, 20);
            label7.TabIndex = 84;
            label7.Text = "型    号";
            // 
            // CP_NowGuanJianCi
            // 
            CP_NowGuanJianCi.BackColor = Color.White;
            CP_NowGuanJianCi.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            CP_NowGuanJianCi.ForeColor = Color.FromArgb(51, 51, 51);
            CP_NowGuanJianCi.Location = new Point(311, 33);
            CP_NowGuanJianCi.Margin = new Padding(4, 5, 4, 5);
            CP_NowGuanJianCi.MinimumSize = new Size(1, 16);
            CP_NowGuanJianCi.Name = "CP_NowGuanJianCi";
            CP_NowGuanJianCi.Padding = new Padding(5);
            CP_NowGuanJianCi.ShowText = false;
            CP_NowGuanJianCi.Size = new Size(171, 26);
            CP_NowGuanJianCi.TabIndex = 100;
            CP_NowGuanJianCi.TextAlignment = ContentAlignment.MiddleLeft;
            CP_NowGuanJianCi.Watermark = "";
            // 
            // CP_NowPinHouZhui
            // 
            CP_NowPinHouZhui.BackColor = Color.White;
            CP_NowPinHouZhui.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            CP_NowPinHouZhui.ForeColor = Color.FromArgb(51, 51, 51);
            CP_NowPinHouZhui.Location = new Point(311, 87);
            CP_NowPinHouZhui.Margin = new Padding(4, 5, 4, 5);
            CP_NowPinHouZhui.MinimumSize = new Size(1, 16);
            CP_NowPinHouZhui.Name = "CP_NowPinHouZhui";
            CP_NowPinHouZhui.Padding = new Padding(5);
            CP_NowPinHouZhui.ShowText = false;
            CP_NowPinHouZhui.Size = new Size(171, 26);
            CP_NowPinHouZhui.TabIndex = 82;
            CP_NowPinHouZhui.TextAlignment = ContentAlignment.MiddleLeft;
            CP_NowPinHouZhui.Watermark = "";
            // 
            // label10
            // 
            label10.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label10.AutoSize = true;
            label10.BackColor = Color.Transparent;
            label10.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label10.ForeColor = Color.Black;
            label10.Location = new Point(7, 91);
            label10.Name = "label10";
            label10.Size = new Size(53, 20);
            label10.TabIndex = 87;
            label10.Text = "特    性";
            // 
            // label6
            // 
            label6.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label6.AutoSize = true;
            label6.BackColor = Color.Transparent;
            label6.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label6.ForeColor = Color.Black;
            label6.Location = new Point(252, 36);
            label6.Name = "label6";
            label6.Size = new Size(59, 20);
            label6.TabIndex = 83;
            label6.Text = "关 键 词";
            // 
            // label12
            // 
            label12.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label12.AutoSize = true;
            label12.BackColor = Color.Transparent;
            label12.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label12.ForeColor = Color.Black;
            label12.Location = new Point(255, 90);
            label12.Name = "label12";
            label12.Size = new Size(53, 20);
            label12.TabIndex = 88;
            label12.Text = "后    缀";
            // 
            // label8
            // 
            label8.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label8.AutoSize = true;
            label8.BackColor = Color.Transparent;
            label8.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label8.ForeColor = Color.Black;
            label8.Location = new Point(255, 63);
            label8.Name = "label8";
            label8.Size = new Size(53, 20);
            label8.TabIndex = 85;
            label8.Text = "城    市";
            // 
            // CP_NowPinXingHao
            // 
            CP_NowPinXingHao.BackColor = Color.White;
            CP_NowPinXingHao.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            CP_NowPinXingHao.ForeColor = Color.FromArgb(51, 51, 51);
            CP_NowPinXingHao.Location = new Point(64, 33);
            CP_NowPinXingHao.Margin = new Padding(4, 5, 4, 5);
            CP_NowPinXingHao.MinimumSize = new Size(1, 16);
            CP_NowPinXingHao.Name = "CP_NowPinXingHao";
            CP_NowPinXingHao.Padding = new Padding(5);
            CP_NowPinXingHao.ShowText = false;
            CP_NowPinXingHao.Size = new Size(185, 26);
            CP_NowPinXingHao.TabIndex = 78;
            CP_NowPinXingHao.TextAlignment = ContentAlignment.MiddleLeft;
            CP_NowPinXingHao.Watermark = "";
            // 
            // CP_NowPinYongTu
            // 
            CP_NowPinYongTu.BackColor = Color.White;
            CP_NowPinYongTu.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            CP_NowPinYongTu.ForeColor = Color.FromArgb(51, 51, 51);
            CP_NowPinYongTu.Location = new Point(64, 61);
            CP_NowPinYongTu.Margin = new Padding(4, 5, 4, 5);
            CP_NowPinYongTu.MinimumSize = new Size(1, 16);
            CP_NowPinYongTu.Name = "CP_NowPinYongTu";
            CP_NowPinYongTu.Padding = new Padding(5);
            CP_NowPinYongTu.ShowText = false;
            CP_NowPinYongTu.Size = new Size(185, 26);
            CP_NowPinYongTu.TabIndex = 80;
            CP_NowPinYongTu.TextAlignment = ContentAlignment.MiddleLeft;
            CP_NowPinYongTu.Watermark = "";
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label1.AutoSize = true;
            label1.BackColor = Color.Transparent;
            label1.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label1.ForeColor = Color.Black;
            label1.Location = new Point(-2, 118);
            label1.Name = "label1";
            label1.Size = new Size(65, 20);
            label1.TabIndex = 89;
            label1.Text = "当前文章";
            // 
            // uiGroupBox1
            // 
            uiGroupBox1.Controls.Add(uiLabel3);
            uiGroupBox1.Controls.Add(uiLabel2);
            uiGroupBox1.Controls.Add(当前标题数量);
            uiGroupBox1.Controls.Add(当前文章数量);
            uiGroupBox1.Dock = DockStyle.Bottom;
            uiGroupBox1.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            uiGroupBox1.Location = new Point(5, 149);
            uiGroupBox1.Margin = new Padding(4, 5, 4, 5);
            uiGroupBox1.MinimumSize = new Size(1, 1);
            uiGroupBox1.Name = "uiGroupBox1";
            uiGroupBox1.Padding = new Padding(0, 32, 0, 0);
            uiGroupBox1.Size = new Size(488, 53);
            uiGroupBox1.TabIndex = 108;
            uiGroupBox1.Text = "信息统计";
            uiGroupBox1.TextAlignment = ContentAlignment.MiddleLeft;
            // 
            // uiLabel3
            // 
            uiLabel3.AutoSize = true;
            uiLabel3.BackColor = Color.Transparent;
            uiLabel3.Font = new Font("微软雅黑 Light", 12F, FontStyle.Bold, GraphicsUnit.Point, 134);
            uiLabel3.ForeColor = Color.Black;
            uiLabel3.Location = new Point(252, 24);
            uiLabel3.Name = "uiLabel3";
            uiLabel3.Size = new Size(83, 21);
            uiLabel3.TabIndex = 76;
            uiLabel3.Text = "文章数量:";
            // 
            // uiLabel2
            // 
            uiLabel2.AutoSize = true;
            uiLabel2.BackColor = Color.Transparent;
            uiLabel2.Font = new Font("微软雅黑 Light", 12F, FontStyle.Bold, GraphicsUnit.Point, 134);
            uiLabel2.ForeColor = Color.Black;
            uiLabel2.Location = new Point(8, 25);
            uiLabel2.Name = "uiLabel2";
            uiLabel2.Size = new Size(83, 21);
            uiLabel2.TabIndex = 75;
            uiLabel2.Text = "标题数量:";
            // 
            // tabPage4
            // 
            tabPage4.Controls.Add(Temp_var);
            tabPage4.Location = new Point(4, 29);
            tabPage4.Name = "tabPage4";
            tabPage4.Size = new Size(504, 213);
            tabPage4.TabIndex = 4;
            tabPage4.Text = "当前变量";
            tabPage4.UseVisualStyleBackColor = true;
            // 
            // Temp_var
            // 
            Temp_var.AllowUserToAddRows = false;
            Temp_var.AllowUserToDeleteRows = false;
            dataGridViewCellStyle18.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle18.BackColor = Color.FromArgb(250, 251, 252);
            dataGridViewCellStyle18.Font = new Font("微软雅黑", 10F, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle18.ForeColor = Color.FromArgb(51, 51, 51);
            dataGridViewCellStyle18.SelectionBackColor = Color.FromArgb(230, 235, 255);
            dataGridViewCellStyle18.SelectionForeColor = Color.FromArgb(102, 126, 234);
            dataGridViewCellStyle18.WrapMode = DataGridViewTriState.False;
            Temp_var.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle18;
            Temp_var.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Temp_var.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            Temp_var.BackgroundColor = Color.White;
            dataGridViewCellStyle19.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle19.BackColor = Color.FromArgb(221, 235, 247);
            dataGridViewCellStyle19.Font = new Font("微软雅黑", 10F, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle19.ForeColor = Color.Black;
            dataGridViewCellStyle19.SelectionBackColor = Color.FromArgb(221, 235, 247);
            dataGridViewCellStyle19.SelectionForeColor = Color.Black;
            dataGridViewCellStyle19.WrapMode = DataGridViewTriState.True;
            Temp_var.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle19;
            Temp_var.ColumnHeadersHeight = 35;
            Temp_var.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            Temp_var.Columns.AddRange(new DataGridViewColumn[] { 变量, Temp_var数据 });
            dataGridViewCellStyle20.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle20.BackColor = Color.White;
            dataGridViewCellStyle20.Font = new Font("微软雅黑", 10F, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle20.ForeColor = Color.FromArgb(48, 48, 48);
            dataGridViewCellStyle20.SelectionBackColor = Color.FromArgb(230, 235, 255);
            dataGridViewCellStyle20.SelectionForeColor = Color.FromArgb(102, 126, 234);
            dataGridViewCellStyle20.WrapMode = DataGridViewTriState.False;
            Temp_var.DefaultCellStyle = dataGridViewCellStyle20;
            Temp_var.Dock = DockStyle.Fill;
            Temp_var.EditMode = DataGridViewEditMode.EditProgrammatically;
            Temp_var.EnableHeadersVisualStyles = false;
            Temp_var.Font = new Font("微软雅黑", 10F, FontStyle.Regular, GraphicsUnit.Point, 134);
            Temp_var.GridColor = Color.FromArgb(240, 240, 240);
            Temp_var.Location = new Point(0, 0);
            Temp_var.Name = "Temp_var";
            Temp_var.RowHeadersVisible = false;
            Temp_var.RowTemplate.Height = 28;
            Temp_var.Size = new Size(504, 213);
            Temp_var.TabIndex = 1;
            // 
            // 变量
            // 
            变量.HeaderText = "变量";
            变量.MinimumWidth = 100;
            变量.Name = "变量";
            变量.ReadOnly = true;
            // 
            // Temp_var数据
            // 
            Temp_var数据.HeaderText = "数据";
            Temp_var数据.MinimumWidth = 100;
            Temp_var数据.Name = "Temp_var数据";
            Temp_var数据.ReadOnly = true;
            // 
            // tabPage2
            // 
            tabPage2.Location = new Point(4, 29);
            tabPage2.Name = "tabPage2";
            tabPage2.Size = new Size(504, 213);
            tabPage2.TabIndex = 3;
            tabPage2.Text = "动作编辑器";
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // JS执行器
            // 
            JS执行器.Location = new Point(4, 29);
            JS执行器.Name = "JS执行器";
            JS执行器.Size = new Size(504, 213);
            JS执行器.TabIndex = 5;
            JS执行器.Text = "JS执行器";
            JS执行器.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            groupBox1.BackColor = Color.FromArgb(243, 249, 255);
            groupBox1.Controls.Add(tabControl1);
            groupBox1.Controls.Add(uiPanel1);
            groupBox1.Controls.Add(uiGroupBox2);
            groupBox1.Dock = DockStyle.Left;
            groupBox1.Font = new Font("微软雅黑", 11F, FontStyle.Bold, GraphicsUnit.Point, 134);
            groupBox1.ForeColor = Color.FromArgb(102, 126, 234);
            groupBox1.Location = new Point(2, 2);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(319, 286);
            groupBox1.TabIndex = 103;
            groupBox1.TabStop = false;
            groupBox1.Text = "选择项目";
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabPage6);
            tabControl1.Controls.Add(tabPage7);
            tabControl1.Dock = DockStyle.Fill;
            tabControl1.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            tabControl1.ItemSize = new Size(100, 20);
            tabControl1.Location = new Point(3, 120);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(313, 108);
            tabControl1.SizeMode = TabSizeMode.Fixed;
            tabControl1.TabIndex = 106;
            // 
            // tabPage6
            // 
            tabPage6.BackColor = Color.FromArgb(243, 249, 255);
            tabPage6.Controls.Add(产品分类);
            tabPage6.Controls.Add(产品名称);
            tabPage6.Controls.Add(label30);
            tabPage6.Controls.Add(label13);
            tabPage6.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            tabPage6.Location = new Point(4, 24);
            tabPage6.Name = "tabPage6";
            tabPage6.Padding = new Padding(3);
            tabPage6.Size = new Size(305, 80);
            tabPage6.TabIndex = 0;
            tabPage6.Text = "选择产品";
            // 
            // 产品分类
            // 
            产品分类.BackColor = Color.White;
            产品分类.DataSource = null;
            产品分类.FillColor = Color.White;
            产品分类.Font = new Font("微软雅黑", 11F, FontStyle.Regular, GraphicsUnit.Point, 134);
            产品分类.ForeColor = Color.FromArgb(51, 51, 51);
            产品分类.FormattingEnabled = true;
            产品分类.ItemHoverColor = Color.FromArgb(155, 200, 255);
            产品分类.ItemSelectForeColor = Color.FromArgb(235, 243, 255);
            产品分类.Location = new Point(69, 6);
            产品分类.Margin = new Padding(4, 5, 4, 5);
            产品分类.MinimumSize = new Size(63, 0);
            产品分类.Name = "产品分类";
            产品分类.Padding = new Padding(0, 0, 30, 2);
            产品分类.Size = new Size(232, 28);
            产品分类.SymbolSize = 24;
            产品分类.TabIndex = 91;
            产品分类.TextAlignment = ContentAlignment.MiddleLeft;
            产品分类.Watermark = "";
            产品分类.SelectedIndexChanged += 产品分类_SelectedIndexChanged;
            // 
            // 产品名称
            // 
            产品名称.BackColor = Color.White;
            产品名称.DataSource = null;
            产品名称.FillColor = Color.White;
            产品名称.Font = new Font("微软雅黑", 11F, FontStyle.Regular, GraphicsUnit.Point, 134);
            产品名称.ForeColor = Color.FromArgb(51, 51, 51);
            产品名称.FormattingEnabled = true;
            产品名称.ItemHoverColor = Color.FromArgb(155, 200, 255);
            产品名称.ItemSelectForeColor = Color.FromArgb(235, 243, 255);
            产品名称.Location = new Point(69, 38);
            产品名称.Margin = new Padding(4, 5, 4, 5);
            产品名称.MinimumSize = new Size(63, 0);
            产品名称.Name = "产品名称";
            产品名称.Padding = new Padding(0, 0, 30, 2);
            产品名称.Size = new Size(232, 28);
            产品名称.SymbolSize = 24;
            产品名称.TabIndex = 64;
            产品名称.TextAlignment = ContentAlignment.MiddleLeft;
            产品名称.Watermark = "";
            产品名称.SelectedIndexChanged += 产品名称_SelectedIndexChanged;
            // 
            // label30
            // 
            label30.AutoSize = true;
            label30.BackColor = Color.Transparent;
            label30.Font = new Font("微软雅黑", 11F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label30.ForeColor = Color.Black;
            label30.Location = new Point(-1, 10);
            label30.Name = "label30";
            label30.Size = new Size(69, 20);
            label30.TabIndex = 90;
            label30.Text = "产品分类";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.BackColor = Color.Transparent;
            label13.Font = new Font("微软雅黑", 11F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label13.ForeColor = Color.Black;
            label13.Location = new Point(0, 41);
            label13.Name = "label13";
            label13.Size = new Size(69, 20);
            label13.TabIndex = 102;
            label13.Text = "产品名称";
            // 
            // tabPage7
            // 
            tabPage7.BackColor = Color.FromArgb(243, 249, 255);
            tabPage7.Controls.Add(文章分类);
            tabPage7.Controls.Add(label文章二级分类);
            tabPage7.Controls.Add(label4);
            tabPage7.Controls.Add(文章二级分类);
            tabPage7.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            tabPage7.Location = new Point(4, 24);
            tabPage7.Name = "tabPage7";
            tabPage7.Padding = new Padding(3);
            tabPage7.Size = new Size(305, 80);
            tabPage7.TabIndex = 1;
            tabPage7.Text = "选择文章";
            // 
            // 文章分类
            // 
            文章分类.BackColor = Color.White;
            文章分类.DataSource = null;
            文章分类.FillColor = Color.White;
            文章分类.Font = new Font("微软雅黑", 11F, FontStyle.Regular, GraphicsUnit.Point, 134);
            文章分类.ForeColor = Color.FromArgb(51, 51, 51);
            文章分类.FormattingEnabled = true;
            文章分类.ItemHoverColor = Color.FromArgb(155, 200, 255);
            文章分类.ItemSelectForeColor = Color.FromArgb(235, 243, 255);
            文章分类.Location = new Point(69, 6);
            文章分类.Margin = new Padding(4, 5, 4, 5);
            文章分类.MinimumSize = new Size(63, 0);
            文章分类.Name = "文章分类";
            文章分类.Padding = new Padding(0, 0, 30, 2);
            文章分类.Size = new Size(232, 28);
            文章分类.SymbolSize = 24;
            文章分类.TabIndex = 34;
            文章分类.TextAlignment = ContentAlignment.MiddleLeft;
            文章分类.Watermark = "";
            文章分类.SelectedIndexChanged += 文章分类_SelectedIndexChanged;
            // 
            // label文章二级分类
            // 
            label文章二级分类.AutoSize = true;
            label文章二级分类.BackColor = Color.Transparent;
            label文章二级分类.Font = new Font("微软雅黑", 11F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label文章二级分类.ForeColor = Color.Black;
            label文章二级分类.Location = new Point(-3, 40);
            label文章二级分类.Name = "label文章二级分类";
            label文章二级分类.Size = new Size(69, 20);
            label文章二级分类.TabIndex = 102;
            label文章二级分类.Text = "二级文章";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.BackColor = Color.Transparent;
            label4.Font = new Font("微软雅黑", 11F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label4.ForeColor = Color.Black;
            label4.Location = new Point(-4, 9);
            label4.Name = "label4";
            label4.Size = new Size(69, 20);
            label4.TabIndex = 35;
            label4.Text = "文章分类";
            // 
            // 文章二级分类
            // 
            文章二级分类.BackColor = Color.White;
            文章二级分类.DataSource = null;
            文章二级分类.FillColor = Color.White;
            文章二级分类.Font = new Font("微软雅黑", 11F, FontStyle.Regular, GraphicsUnit.Point, 134);
            文章二级分类.ForeColor = Color.FromArgb(51, 51, 51);
            文章二级分类.FormattingEnabled = true;
            文章二级分类.ItemHoverColor = Color.FromArgb(155, 200, 255);
            文章二级分类.ItemSelectForeColor = Color.FromArgb(235, 243, 255);
            文章二级分类.Location = new Point(69, 38);
            文章二级分类.Margin = new Padding(4, 5, 4, 5);
            文章二级分类.MinimumSize = new Size(63, 0);
            文章二级分类.Name = "文章二级分类";
            文章二级分类.Padding = new Padding(0, 0, 30, 2);
            文章二级分类.Size = new Size(232, 28);
            文章二级分类.SymbolSize = 24;
            文章二级分类.TabIndex = 101;
            文章二级分类.TextAlignment = ContentAlignment.MiddleLeft;
            文章二级分类.Watermark = "";
            文章二级分类.SelectedIndexChanged += 文章二级分类_SelectedIndexChanged;
            // 
            // uiPanel1
            // 
            uiPanel1.Controls.Add(项目类型);
            uiPanel1.Controls.Add(label16);
            uiPanel1.Controls.Add(label23);
            uiPanel1.Controls.Add(label3);
            uiPanel1.Controls.Add(执行脚本);
            uiPanel1.Controls.Add(脚本分类);
            uiPanel1.Dock = DockStyle.Top;
            uiPanel1.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            uiPanel1.Location = new Point(3, 23);
            uiPanel1.Margin = new Padding(4, 5, 4, 5);
            uiPanel1.MinimumSize = new Size(1, 1);
            uiPanel1.Name = "uiPanel1";
            uiPanel1.Size = new Size(313, 97);
            uiPanel1.TabIndex = 107;
            uiPanel1.Text = "uiPanel1";
            uiPanel1.TextAlignment = ContentAlignment.MiddleCenter;
            // 
            // 项目类型
            // 
            项目类型.BackColor = Color.White;
            项目类型.DataSource = null;
            项目类型.FillColor = Color.White;
            项目类型.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            项目类型.ForeColor = Color.FromArgb(51, 51, 51);
            项目类型.FormattingEnabled = true;
            项目类型.ItemHoverColor = Color.FromArgb(155, 200, 255);
            项目类型.ItemSelectForeColor = Color.FromArgb(235, 243, 255);
            项目类型.Location = new Point(73, 5);
            项目类型.Margin = new Padding(4, 5, 4, 5);
            项目类型.MinimumSize = new Size(63, 0);
            项目类型.Name = "项目类型";
            项目类型.Padding = new Padding(0, 0, 30, 2);
            项目类型.Size = new Size(235, 28);
            项目类型.SymbolSize = 24;
            项目类型.TabIndex = 70;
            项目类型.TextAlignment = ContentAlignment.MiddleLeft;
            项目类型.Watermark = "";
            项目类型.SelectedIndexChanged += 项目类型_SelectedIndexChanged;
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.BackColor = Color.Transparent;
            label16.Font = new Font("微软雅黑", 11F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label16.ForeColor = Color.Black;
            label16.Location = new Point(3, 9);
            label16.Name = "label16";
            label16.Size = new Size(69, 20);
            label16.TabIndex = 43;
            label16.Text = "项目类型";
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.BackColor = Color.Transparent;
            label23.Font = new Font("微软雅黑", 11F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label23.ForeColor = Color.Black;
            label23.Location = new Point(3, 40);
            label23.Name = "label23";
            label23.Size = new Size(69, 20);
            label23.TabIndex = 69;
            label23.Text = "脚本分类";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.BackColor = Color.Transparent;
            label3.Font = new Font("微软雅黑", 11F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label3.ForeColor = Color.Black;
            label3.Location = new Point(2, 70);
            label3.Name = "label3";
            label3.Size = new Size(69, 20);
            label3.TabIndex = 21;
            label3.Text = "执行脚本";
            // 
            // 执行脚本
            // 
            执行脚本.BackColor = Color.White;
            执行脚本.DataSource = null;
            执行脚本.FillColor = Color.White;
            执行脚本.Font = new Font("微软雅黑", 11F, FontStyle.Regular, GraphicsUnit.Point, 134);
            执行脚本.ForeColor = Color.FromArgb(51, 51, 51);
            执行脚本.FormattingEnabled = true;
            执行脚本.ItemHoverColor = Color.FromArgb(155, 200, 255);
            执行脚本.ItemSelectForeColor = Color.FromArgb(235, 243, 255);
            执行脚本.Location = new Point(73, 67);
            执行脚本.Margin = new Padding(4, 5, 4, 5);
            执行脚本.MinimumSize = new Size(63, 0);
            执行脚本.Name = "执行脚本";
            执行脚本.Padding = new Padding(0, 0, 30, 2);
            执行脚本.Size = new Size(235, 28);
            执行脚本.SymbolSize = 24;
            执行脚本.TabIndex = 20;
            执行脚本.TextAlignment = ContentAlignment.MiddleLeft;
            执行脚本.Watermark = "";
            执行脚本.SelectedIndexChanged += 执行脚本_SelectedIndexChanged;
            // 
            // 脚本分类
            // 
            脚本分类.BackColor = Color.White;
            脚本分类.DataSource = null;
            脚本分类.FillColor = Color.White;
            脚本分类.Font = new Font("微软雅黑", 11F, FontStyle.Regular, GraphicsUnit.Point, 134);
            脚本分类.ForeColor = Color.FromArgb(51, 51, 51);
            脚本分类.FormattingEnabled = true;
            脚本分类.ItemHoverColor = Color.FromArgb(155, 200, 255);
            脚本分类.ItemSelectForeColor = Color.FromArgb(235, 243, 255);
            脚本分类.Location = new Point(73, 36);
            脚本分类.Margin = new Padding(4, 5, 4, 5);
            脚本分类.MinimumSize = new Size(63, 0);
            脚本分类.Name = "脚本分类";
            脚本分类.Padding = new Padding(0, 0, 30, 2);
            脚本分类.Size = new Size(235, 28);
            脚本分类.SymbolSize = 24;
            脚本分类.TabIndex = 68;
            脚本分类.TextAlignment = ContentAlignment.MiddleLeft;
            脚本分类.Watermark = "";
            脚本分类.SelectedIndexChanged += 脚本分类_SelectedIndexChanged;
            // 
            // uiGroupBox2
            // 
            uiGroupBox2.Controls.Add(lbl授权提示);
            uiGroupBox2.Dock = DockStyle.Bottom;
            uiGroupBox2.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            uiGroupBox2.Location = new Point(3, 228);
            uiGroupBox2.Margin = new Padding(4, 5, 4, 5);
            uiGroupBox2.MinimumSize = new Size(1, 1);
            uiGroupBox2.Name = "uiGroupBox2";
            uiGroupBox2.Padding = new Padding(0, 32, 0, 0);
            uiGroupBox2.Size = new Size(313, 55);
            uiGroupBox2.TabIndex = 109;
            uiGroupBox2.Text = "提示";
            uiGroupBox2.TextAlignment = ContentAlignment.MiddleLeft;
            // 
            // lbl授权提示
            // 
            lbl授权提示.Dock = DockStyle.Fill;
            lbl授权提示.Font = new Font("微软雅黑", 9F);
            lbl授权提示.Location = new Point(0, 32);
            lbl授权提示.Name = "lbl授权提示";
            lbl授权提示.Padding = new Padding(4, 2, 4, 2);
            lbl授权提示.Size = new Size(313, 23);
            lbl授权提示.TabIndex = 0;
            // 
            // 执行器
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panel5);
            Name = "执行器";
            Size = new Size(1990, 290);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel5.ResumeLayout(false);
            tabControl3.ResumeLayout(false);
            tabPage5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)脚本列表).EndInit();
            tabPage8.ResumeLayout(false);
            panel3.ResumeLayout(false);
            tabControl2.ResumeLayout(false);
            tabPage3.ResumeLayout(false);
            panel7.ResumeLayout(false);
            uiPanel2.ResumeLayout(false);
            uiPanel2.PerformLayout();
            文章名称.ResumeLayout(false);
            uiGroupBox1.ResumeLayout(false);
            uiGroupBox1.PerformLayout();
            tabPage4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)Temp_var).EndInit();
            groupBox1.ResumeLayout(false);
            tabControl1.ResumeLayout(false);
            tabPage6.ResumeLayout(false);
            tabPage6.PerformLayout();
            tabPage7.ResumeLayout(false);
            tabPage7.PerformLayout();
            uiPanel1.ResumeLayout(false);
            uiPanel1.PerformLayout();
            uiGroupBox2.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
