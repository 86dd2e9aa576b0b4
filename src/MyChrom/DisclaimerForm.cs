/*
 * Modal disclaimer dialog that must be accepted before continuing. The full text is loaded into a
 * read-only box on Load. The accept button is enabled only while the agreement box is ticked.
 * Accepting sets Accepted to true and closes with OK. Rejecting asks for confirmation first and
 * then closes with Cancel. If the window is closed any other way, Accepted stays false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Sunny.UI;

namespace MyChrom
{
    public class DisclaimerForm : Form
    {
        /// <summary>
        /// Becomes true only in the accept handler, so callers can read Accepted after any kind of
        /// close.
        /// </summary>
        private bool _accepted = false;

        private IContainer components;
        private RichTextBox txtDisclaimer;
        private Label lblTitle;
        private CheckBox chkAgree;
        private Button btnAccept;
        private Button btnReject;

        public DisclaimerForm()
        {
            InitializeComponent();
        }

        public bool Accepted => _accepted;

        private void btnAccept_Click(object sender, EventArgs e)
        {
            // Checks the tick again even though the button is disabled while unticked, so the rule
            // holds however the click is raised.
            if (!chkAgree.Checked)
            {
                MessageBox.Show("请先阅读并勾选同意免责声明！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            _accepted = true;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnReject_Click(object sender, EventArgs e)
        {
            // Answering No keeps the dialog open with nothing changed.
            if (MessageBox.Show("您必须接受免责声明才能使用本软件。\n\n不接受将退出注册程序，是否确定退出？", "确认退出", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                _accepted = false;
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        private void chkAgree_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the accept button's enabled state tied to the agreement box in both
            // directions.
            btnAccept.Enabled = chkAgree.Checked;
        }

        private void DisclaimerForm_Load(object sender, EventArgs e)
        {
            // The text is filled here because InitializeComponent leaves the box empty.
            txtDisclaimer.Text = GetDisclaimerText();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the container only when it exists, then lets the base class release the
            // form and its controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout with fixed pixel positions inside a 780×555 client area.
        /// AutoScaleMode.Font with a 7×17 design size scales these positions when the system font
        /// differs. SuspendLayout and ResumeLayout batch the property changes into a single layout
        /// pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtDisclaimer = new RichTextBox();
            this.lblTitle = new Label();
            this.chkAgree = new CheckBox();
            this.btnAccept = new Button();
            this.btnReject = new Button();
            this.SuspendLayout();
            // 
            // txtDisclaimer
            // 
            this.txtDisclaimer.BackColor = Color.White;
            this.txtDisclaimer.BorderStyle = BorderStyle.FixedSingle;
            this.txtDisclaimer.Font = new Font("微软雅黑", 10f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.txtDisclaimer.Location = new Point(15, 50);
            this.txtDisclaimer.Name = "txtDisclaimer";
            this.txtDisclaimer.ReadOnly = true;
            this.txtDisclaimer.ScrollBars = RichTextBoxScrollBars.Vertical;
            this.txtDisclaimer.Size = new Size(750, 450);
            this.txtDisclaimer.TabIndex = 0;
            this.txtDisclaimer.Text = "";
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new Font("微软雅黑", 14f, FontStyle.Bold, GraphicsUnit.Point, 134);
            this.lblTitle.ForeColor = Color.FromArgb(192, 0, 0);
            this.lblTitle.Location = new Point(15, 15);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(311, 26);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "⚠\uFE0F 软件使用责任免责声明（必读）";
            // 
            // chkAgree
            // 
            this.chkAgree.AutoSize = true;
            this.chkAgree.Font = new Font("微软雅黑", 10f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.chkAgree.Location = new Point(15, 510);
            this.chkAgree.Name = "chkAgree";
            this.chkAgree.Size = new Size(392, 24);
            this.chkAgree.TabIndex = 2;
            this.chkAgree.Text = "我已仔细阅读并完全理解上述免责声明，同意接受所有条款";
            this.chkAgree.UseVisualStyleBackColor = true;
            this.chkAgree.CheckedChanged += new EventHandler(this.chkAgree_CheckedChanged);
            // 
            // btnAccept
            // 
            this.btnAccept.Enabled = false;
            this.btnAccept.Font = new Font("微软雅黑", 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.btnAccept.Location = new Point(500, 505);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new Size(120, 35);
            this.btnAccept.TabIndex = 3;
            this.btnAccept.Text = "接受并继续";
            this.btnAccept.UseVisualStyleBackColor = true;
            this.btnAccept.Click += new EventHandler(this.btnAccept_Click);
            // 
            // btnReject
            // 
            this.btnReject.Font = new Font("微软雅黑", 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.btnReject.Location = new Point(645, 505);
            this.btnReject.Name = "btnReject";
            this.btnReject.Size = new Size(120, 35);
            this.btnReject.TabIndex = 4;
            this.btnReject.Text = "不接受并退出";
            this.btnReject.UseVisualStyleBackColor = true;
            this.btnReject.Click += new EventHandler(this.btnReject_Click);
            // 
            // DisclaimerForm
            // 
            this.AutoScaleDimensions = new SizeF(7f, 17f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(243, 249, 255);
            this.ClientSize = new Size(780, 555);
            this.Controls.Add(this.btnReject);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.chkAgree);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.txtDisclaimer);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DisclaimerForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "软件使用责任免责声明";
            this.Load += new EventHandler(this.DisclaimerForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Returns the disclaimer as a verbatim string, where each doubled quote produces one
        /// literal quote character.
        /// </summary>
        private string GetDisclaimerText()
        {
            return @"【重要提示】在使用本软件之前，请您务必仔细阅读并充分理解本免责声明。一旦您使用本软件，即表示您已完全理解并同意接受本声明的全部内容。如您不同意本声明的任何内容，请立即停止使用本软件并退出注册程序。
一、软件性质与用途
1.1 本软件是一款网页自动化测试工具，旨在为合法用户提供网页自动化操作、测试、数据采集等合法用途的技术支持。
1.2 本软件仅用于以下合法用途：
   • 软件测试、功能验证、性能测试等测试活动
   • 合法的数据采集、信息整理、数据分析
   • 合法的自动化操作、批量处理、效率提升
   • 学习、研究、教学等非商业用途
   • 其他符合国家法律法规的合法用途
1.3 严禁将本软件用于任何非法用途，包括但不限于：
   • 未经授权的系统入侵、数据窃取、信息泄露
   • 恶意攻击、网络破坏、服务干扰
   • 侵犯他人知识产权、商业秘密、个人隐私
   • 传播违法信息、进行违法交易
   • 其他违反国家法律法规、行业规范的行为
二、用户责任与义务
2.1 用户使用本软件的一切行为均由其本人负责，用户应当：
   • 确保使用本软件的行为符合国家法律法规、行业规范
   • 遵守目标网站的服务条款、使用协议、robots.txt等规定
   • 尊重他人的合法权益，不得侵犯他人知识产权、隐私权等
   • 承担因使用本软件而产生的全部法律责任和经济责任
2.2 用户不得利用本软件从事任何违法、违规活动，包括但不限于：
   • 未经授权访问、获取、使用他人系统或数据
   • 对他人系统进行攻击、破坏、干扰
   • 传播、制作、发布违法信息
   • 进行欺诈、诈骗、洗钱等违法犯罪活动
三、软件提供方免责声明
3.1 本软件按""现状""提供，软件提供方不对本软件的功能完整性、准确性、可靠性、适用性、安全性等作任何明示或暗示的保证。
3.2 软件提供方不对用户使用本软件所产生的任何直接、间接、偶然、特殊或后果性损失承担责任，包括但不限于：
   • 因使用本软件导致的业务中断、数据丢失、系统故障
   • 因使用本软件导致的财产损失、名誉损失、商誉损失
   • 因使用本软件导致的第三方索赔、法律纠纷、行政处罚
   • 因使用本软件导致的其他任何形式的损失
3.3 软件提供方不对用户使用本软件的具体行为、操作内容、应用场景、项目用途等进行任何形式的监督、审查、控制或干预。
3.4 软件提供方无法预知、控制或限制用户如何使用本软件，也无法得知用户将本软件应用于何种项目、场景或用途。
3.5 用户因使用本软件从事违法、违规活动而产生的任何法律责任、经济责任、刑事责任，均由用户自行承担，与软件提供方无关。
3.6 如因用户使用本软件导致第三方对软件提供方提起任何形式的索赔、诉讼或要求承担责任，用户应当承担全部责任并赔偿软件提供方因此遭受的全部损失。
四、知识产权声明
4.1 本软件的所有知识产权（包括但不限于著作权、商标权、专利权）均归软件提供方所有。
4.2 用户仅获得本软件的使用权，未经软件提供方书面许可，不得复制、修改、分发、销售、出租、出借本软件或基于本软件开发衍生作品。
五、隐私与数据安全
5.1 软件提供方尊重用户隐私，但不对用户使用本软件过程中产生的任何数据、信息的安全性、保密性、完整性作任何保证。
5.2 用户应当自行采取适当的安全措施，保护其使用本软件过程中产生的数据、信息，软件提供方不对用户数据丢失、泄露、被窃取等承担责任。
六、服务变更与终止
6.1 软件提供方有权随时修改、更新、升级、暂停或终止本软件的服务，无需事先通知用户。
6.2 软件提供方不对因服务变更、终止而给用户造成的任何损失承担责任。
七、法律适用与争议解决
7.1 本声明的解释、效力及争议解决均适用中华人民共和国法律法规。
7.2 如因本声明或使用本软件产生任何争议，双方应友好协商解决；协商不成的，任何一方均可向软件提供方所在地有管辖权的人民法院提起诉讼。
八、其他条款
8.1 如本声明的任何条款被认定为无效或不可执行，不影响其他条款的效力。
8.2 软件提供方有权随时修改本声明，修改后的声明将在软件中公布，用户继续使用本软件即视为接受修改后的声明。
8.3 本声明自用户首次使用本软件时生效，持续有效直至用户停止使用本软件。
【特别提醒】
• 本软件仅作为技术工具提供，不提供任何法律、商业、投资等方面的建议或指导。
• 用户在使用本软件前，应当充分了解相关法律法规，确保其使用行为合法合规。
• 如用户对使用本软件的法律风险存在任何疑问，建议咨询专业法律人士。
• 软件提供方不对用户因使用本软件而产生的任何法律后果承担责任。
【最终确认】
我已充分理解并完全接受上述免责声明的全部内容，明确知晓：
• 本软件仅用于合法用途，严禁用于任何违法、违规活动
• 我使用本软件的一切行为均由我本人负责
• 软件提供方不对我使用本软件的行为及后果承担任何责任
• 如因我使用本软件从事违法活动，我将承担全部法律责任
我承诺将严格遵守国家法律法规，仅将本软件用于合法、正当的用途，并承担因使用本软件而产生的全部责任。";
        }
    }
}
