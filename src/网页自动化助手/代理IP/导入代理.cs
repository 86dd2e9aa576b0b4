/*
 * Modal dialog for pasting proxies: OK splits the text box on newlines, trims each line, drops
 * blank ones, stores the rest in Lines and closes with DialogResult.OK, while Cancel closes with
 * DialogResult.Cancel. Callers read Lines after ShowDialog returns OK. The lines are not checked
 * against the format shown in the label.
 */
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace 网页自动化助手.代理IP
{
    /// <summary>
    /// 批量导入代理窗口
    /// </summary>
    public class 导入代理 : Form
    {
        private System.ComponentModel.IContainer components;
        private Sunny.UI.UILabel lblTip;
        private System.Windows.Forms.TextBox txtContent;
        private Sunny.UI.UIButton btnOK;
        private Sunny.UI.UIButton btnCancel;

        /// <summary>
        /// 解析后的代理行（每行一个代理，已去空行）
        /// </summary>
        public List<string> Lines { get; private set; } = new List<string>();
        
        /// <summary>
        /// 构造函数
        /// </summary>
        public 导入代理()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 确定按钮点击事件
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Lines.Clear();
            foreach (var line in txtContent.Text.Split(new[] { '\n' }))
            {
                var trimmed = line.Trim();
                if (!string.IsNullOrEmpty(trimmed))
                    Lines.Add(trimmed);
            }
            // With no non-blank line the dialog stays open, since DialogResult is left unset.
            if (Lines.Count == 0)
            {
                MessageBox.Show("请输入代理内容", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Setting DialogResult on a modally shown form closes it.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 取消按钮点击事件
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// 窗体释放资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化窗体组件
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTip = new Sunny.UI.UILabel();
            this.txtContent = new System.Windows.Forms.TextBox();
            this.btnOK = new Sunny.UI.UIButton();
            this.btnCancel = new Sunny.UI.UIButton();
            this.SuspendLayout();
            // 
            // lblTip
            // 
            this.lblTip.AutoSize = true;
            this.lblTip.Font = new System.Drawing.Font("宋体", 10.5F);
            this.lblTip.ForeColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.lblTip.Location = new System.Drawing.Point(12, 12);
            this.lblTip.Name = "lblTip";
            this.lblTip.Text = "每行一条，格式：IP|端口|账号|密码（账号密码可省略）";
            // 
            // txtContent
            // 
            this.txtContent.Font = new System.Drawing.Font("宋体", 11F);
            this.txtContent.Location = new System.Drawing.Point(12, 36);
            this.txtContent.Multiline = true;
            this.txtContent.Name = "txtContent";
            this.txtContent.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtContent.Size = new System.Drawing.Size(560, 320);
            this.txtContent.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("宋体", 12F);
            this.btnOK.Location = new System.Drawing.Point(380, 368);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 34);
            this.btnOK.Text = "确定导入";
            this.btnOK.TipsFont = new System.Drawing.Font("宋体", 9F);
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("宋体", 12F);
            this.btnCancel.Location = new System.Drawing.Point(480, 368);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 34);
            this.btnCancel.Text = "取消";
            this.btnCancel.TipsFont = new System.Drawing.Font("宋体", 9F);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // 导入代理
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 414);
            this.Controls.Add(this.lblTip);
            this.Controls.Add(this.txtContent);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "导入代理";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "批量导入代理";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
