/*
 * A dialog that collects a project name plus a main and a sub category, then asks 项目管理Api to
 * create the project together with a database file named after the project. On load it fills the
 * main category list from the API, and changing the main category refills the sub list for that
 * category. The button validates the three fields and calls Create项目WithDatabase. On success it
 * stores the values in the read-only properties, sets DialogResult to OK and closes, so a caller
 * can read them after ShowDialog returns OK. Shared paint and resize handlers draw a grey border
 * around both combo boxes.
 */
using MyChrom.Entity;

namespace WebAutomationHelper.Plugins;

public class 添加项目 : Form
{
    /// <summary>
    /// These are set only after a successful create and stay empty otherwise, so a caller should
    /// check DialogResult before reading them.
    /// </summary>
    public string 添加的一级分类 { get; private set; } = "";
    public string 添加的二级分类 { get; private set; } = "";
    public string 添加的项目名称 { get; private set; } = "";

    public 添加项目()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Public so the list can be reloaded from outside; it refreshes only the main categories and
    /// leaves the sub list as it is.
    /// </summary>
    public void Load分类()
    {
        Load一级分类();
    }

    private void Load一级分类()
    {
        try
        {
            项目一级分类.Items.Clear();
            // The leading empty item lets the user clear the selection; the combo box also accepts
            // typed text, so Text may not match any item.
            项目一级分类.Items.Add("");
            foreach (var 分类 in 项目管理Api.GetAll一级分类())
            {
                项目一级分类.Items.Add(分类);
            }
        }
        catch (Exception ex)
        {
            // API errors are shown rather than thrown, so the form still opens with whatever items
            // were added before the failure.
            MessageBox.Show($"加载一级分类时发生错误：{ex.Message}", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void Load二级分类(string 一级分类名称)
    {
        try
        {
            项目二级分类.Items.Clear();
            项目二级分类.Items.Add("");
            // With no main category there is nothing to query, so only the empty item is kept.
            if (!string.IsNullOrEmpty(一级分类名称))
            {
                // For example, main category "A" yields a list of "" followed by the sub
                // categories returned for "A".
                foreach (var 分类 in 项目管理Api.GetAll二级分类(一级分类名称))
                {
                    项目二级分类.Items.Add(分类);
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show($"加载二级分类时发生错误：{ex.Message}", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Wired to the form's Load event in InitializeComponent.
    /// </summary>
    private void 添加项目_Load(object? sender, EventArgs e)
    {
        Load分类();
    }

    /// <summary>
    /// Only the main combo box has this handler, so the sub list is refreshed from here alone.
    /// </summary>
    private void 项目一级分类_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // Text is read rather than the selected item because the user may type a category that is
        // not in the list.
        var 一级分类 = 项目一级分类.Text.Trim();
        if (!string.IsNullOrEmpty(一级分类))
        {
            Load二级分类(一级分类);
        }
        else
        {
            // Unlike Load二级分类, this leaves no empty item, so the sub list stays empty until a main
            // category is chosen.
            项目二级分类.Items.Clear();
        }
    }

    private void ComboBox_Paint(object sender, PaintEventArgs e)
    {
        // Both combo boxes share this handler; any other sender is ignored.
        if (sender is Sunny.UI.UIComboBox cb)
        {
            using var pen = new Pen(Color.FromArgb(200, 200, 200), 1);
            // For the 238×36 main combo box, the rectangle runs from 0 to 237 across and from 0 to
            // 35 down.
            var rect = cb.ClientRectangle;
            // One is subtracted so the right and bottom edges fall inside the client area.
            e.Graphics.DrawRectangle(pen, 0, 0, rect.Width - 1, rect.Height - 1);
        }
    }

    private void ComboBox_Resize(object sender, EventArgs e)
    {
        if (sender is Sunny.UI.UIComboBox cb)
        {
            // Forces the custom border to be redrawn at the new size.
            cb.Invalidate();
        }
    }

    private void AddPro_Click(object sender, EventArgs e)
    {
        try
        {
            // Fields are checked in order name, main category, sub category, so only the first
            // empty one is reported and focused.
            var 项目名称 = this.项目名称.Text.Trim();
            if (string.IsNullOrEmpty(项目名称))
            {
                MessageBox.Show("请输入项目名称！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.项目名称.Focus();
                return;
            }

            var 一级分类 = 项目一级分类.Text.Trim();
            // Both values are read here, but the sub category is only used once the main category
            // check has passed.
            var 二级分类 = 项目二级分类.Text.Trim();

            if (string.IsNullOrEmpty(一级分类))
            {
                MessageBox.Show("请选择一级分类！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                项目一级分类.Focus();
                return;
            }

            if (string.IsNullOrEmpty(二级分类))
            {
                MessageBox.Show("请选择二级分类！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                项目二级分类.Focus();
                return;
            }

            // 使用项目名称作为数据库文件名
            var dbName = 项目名称 + ".db";

            // 调用 API 创建项目并创建数据库
            var result = 项目管理Api.Create项目WithDatabase(一级分类, 二级分类, 项目名称, dbName);

            // A null result means the project and its database were created; any non-null string
            // is a message to show the user.
            if (result == null)
            {
                // 成功
                添加的一级分类 = 一级分类;
                添加的二级分类 = 二级分类;
                添加的项目名称 = 项目名称;

                MessageBox.Show("项目添加成功！数据库已创建并初始化。", "成功", MessageBoxButtons.OK, MessageBoxIcon.Information);

                // 清空表单
                this.项目名称.Text = "";
                this.项目一级分类.Text = "";
                // The sub list is reset directly and gets back the single empty item, matching how
                // Load二级分类 leaves it.
                this.项目二级分类.Items.Clear();
                this.项目二级分类.Items.Add("");

                // 关闭窗口
                DialogResult = DialogResult.OK;
                Close();
            }
            else if (result.Contains("已存在"))
            {
                // A message containing "已存在" is treated as a duplicate name, so the name is
                // focused and selected for retyping.
                MessageBox.Show(result, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.项目名称.Focus();
                this.项目名称.SelectAll();
            }
            else
            {
                // Any other message is shown without moving focus, and the dialog stays open.
                MessageBox.Show(result, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        catch (Exception ex)
        {
            // If the API throws, the dialog stays open and the properties keep their previous
            // values.
            MessageBox.Show($"添加项目时发生错误：{ex.Message}", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Releases the container first, then lets Form dispose its child controls.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Creates the seven controls, sets their look and position, and hooks Load, Click,
    /// SelectedIndexChanged, Paint and Resize to the handlers above; layout stays suspended until
    /// all controls are added.
    /// </summary>
    private void InitializeComponent()
    {
            this.项目一级分类 = new Sunny.UI.UIComboBox();
            this.Label4 = new Sunny.UI.UILabel();
            this.项目二级分类 = new Sunny.UI.UIComboBox();
            this.AddPro = new Sunny.UI.UIButton();
            this.Label3 = new Sunny.UI.UILabel();
            this.项目名称 = new Sunny.UI.UITextBox();
            this.Label1 = new Sunny.UI.UILabel();
            this.SuspendLayout();
            // 
            // 项目一级分类
            // 
            this.项目一级分类.BackColor = Color.White;
            this.项目一级分类.DataSource = null;
            this.项目一级分类.FillColor = Color.White;
            this.项目一级分类.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.项目一级分类.ForeColor = Color.FromArgb(64, 64, 64);
            this.项目一级分类.FormattingEnabled = true;
            this.项目一级分类.ItemHoverColor = Color.FromArgb(155, 200, 255);
            this.项目一级分类.ItemSelectForeColor = Color.FromArgb(235, 243, 255);
            this.项目一级分类.Location = new Point(109, 14);
            this.项目一级分类.Margin = new Padding(4, 5, 4, 5);
            this.项目一级分类.MinimumSize = new Size(63, 0);
            this.项目一级分类.Name = "项目一级分类";
            this.项目一级分类.Padding = new Padding(0, 0, 30, 2);
            this.项目一级分类.Size = new Size(238, 36);
            this.项目一级分类.SymbolSize = 24;
            this.项目一级分类.TabIndex = 68;
            this.项目一级分类.TextAlignment = ContentAlignment.MiddleLeft;
            this.项目一级分类.Watermark = "可以选择也可以直接输入";
            this.项目一级分类.SelectedIndexChanged += new EventHandler(项目一级分类_SelectedIndexChanged);
            this.项目一级分类.Paint += new PaintEventHandler(this.ComboBox_Paint);
            this.项目一级分类.Resize += new EventHandler(this.ComboBox_Resize);
            // 
            // Label4
            // 
            this.Label4.Font = new Font("微软雅黑", 11F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.Label4.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label4.Location = new Point(30, 17);
            this.Label4.Name = "Label4";
            this.Label4.Size = new Size(72, 24);
            this.Label4.TabIndex = 67;
            this.Label4.Text = "项目分类";
            // 
            // 项目二级分类
            // 
            this.项目二级分类.BackColor = Color.White;
            this.项目二级分类.DataSource = null;
            this.项目二级分类.FillColor = Color.White;
            this.项目二级分类.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.项目二级分类.ForeColor = Color.FromArgb(64, 64, 64);
            this.项目二级分类.FormattingEnabled = true;
            this.项目二级分类.ItemHoverColor = Color.FromArgb(155, 200, 255);
            this.项目二级分类.ItemSelectForeColor = Color.FromArgb(235, 243, 255);
            this.项目二级分类.Location = new Point(109, 53);
            this.项目二级分类.Margin = new Padding(4, 5, 4, 5);
            this.项目二级分类.MinimumSize = new Size(63, 0);
            this.项目二级分类.Name = "项目二级分类";
            this.项目二级分类.Padding = new Padding(0, 0, 30, 2);
            this.项目二级分类.Size = new Size(237, 36);
            this.项目二级分类.SymbolSize = 24;
            this.项目二级分类.TabIndex = 66;
            this.项目二级分类.TextAlignment = ContentAlignment.MiddleLeft;
            this.项目二级分类.Watermark = "可以选择也可以直接输入";
            this.项目二级分类.Paint += new PaintEventHandler(this.ComboBox_Paint);
            this.项目二级分类.Resize += new EventHandler(this.ComboBox_Resize);
            // 
            // AddPro
            // 
            this.AddPro.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.AddPro.BackColor = Color.FromArgb(0, 122, 204);
            this.AddPro.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.AddPro.Location = new Point(108, 143);
            this.AddPro.MinimumSize = new Size(1, 1);
            this.AddPro.Name = "AddPro";
            this.AddPro.Size = new Size(238, 38);
            this.AddPro.TabIndex = 64;
            this.AddPro.Text = "添加项目";
            this.AddPro.TipsFont = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.AddPro.Click += new EventHandler(AddPro_Click);
            // 
            // Label3
            // 
            this.Label3.Font = new Font("微软雅黑", 11F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.Label3.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label3.Location = new Point(30, 104);
            this.Label3.Name = "Label3";
            this.Label3.Size = new Size(72, 24);
            this.Label3.TabIndex = 61;
            this.Label3.Text = "脚本名称";
            // 
            // 项目名称
            // 
            this.项目名称.Anchor = (AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);
            this.项目名称.BackColor = Color.White;
            this.项目名称.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.项目名称.ForeColor = Color.FromArgb(64, 64, 64);
            this.项目名称.Location = new Point(108, 95);
            this.项目名称.Margin = new Padding(4, 5, 4, 5);
            this.项目名称.MinimumSize = new Size(1, 16);
            this.项目名称.Name = "项目名称";
            this.项目名称.Padding = new Padding(5);
            this.项目名称.Radius = 1;
            this.项目名称.ShowText = false;
            this.项目名称.Size = new Size(237, 41);
            this.项目名称.TabIndex = 63;
            this.项目名称.TextAlignment = ContentAlignment.MiddleLeft;
            this.项目名称.Watermark = "输入你的脚本名称";
            // 
            // Label1
            // 
            this.Label1.Font = new Font("微软雅黑", 11F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.Label1.ForeColor = Color.FromArgb(64, 64, 64);
            this.Label1.Location = new Point(30, 60);
            this.Label1.Name = "Label1";
            this.Label1.Size = new Size(72, 29);
            this.Label1.TabIndex = 62;
            this.Label1.Text = "脚本分类";
            // 
            // 添加项目
            // 
            this.AutoScaleDimensions = new SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(243, 249, 255);
            this.ClientSize = new Size(387, 193);
            this.Controls.Add(this.项目一级分类);
            this.Controls.Add(this.Label4);
            this.Controls.Add(this.项目二级分类);
            this.Controls.Add(this.AddPro);
            this.Controls.Add(this.Label3);
            this.Controls.Add(this.项目名称);
            this.Controls.Add(this.Label1);
            this.Name = "添加项目";
            this.Text = "添加项目";
            this.Load += new EventHandler(添加项目_Load);
            this.ResumeLayout(false);
        }

    #endregion

    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Both combo boxes accept typed text, so the code reads their Text rather than the selected
    /// item.
    /// </summary>
    private Sunny.UI.UIComboBox 项目一级分类;
    private Sunny.UI.UILabel Label4;
    private Sunny.UI.UIComboBox 项目二级分类;
    private Sunny.UI.UIButton AddPro;
    private Sunny.UI.UILabel Label3;
    private Sunny.UI.UITextBox 项目名称;
    private Sunny.UI.UILabel Label1;
}
