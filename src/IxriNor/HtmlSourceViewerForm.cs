/*
 * A modal editor for HTML source: the caller passes in text and a context menu, the user edits the
 * text, and the result is returned through HtmlContent and DialogResult. The caller's menu items
 * are copied into this form's own menu. Clicking a copied leaf item looks up its text in a fixed
 * table and inserts the matching placeholder or HTML snippet at the caret. Both OK-style buttons
 * copy the edited text out before closing. Both cancel-style buttons close without setting
 * HtmlContent.
 */
using Sunny.UI;
using System;
using System.Windows.Forms;

namespace IxriNor
{
    public class HtmlSourceViewerForm : Form
    {
        private RichTextBox htmlTextBox;
        private ContextMenuStrip contextMenu;
        /// <summary>
        /// The caller's menu is only read. Its items are copied rather than added here, because a
        /// ToolStripItem can belong to only one strip at a time.
        /// </summary>
        private ContextMenuStrip originalMenu;
        private Button btnOK;
        private Button btnCancel;
        private Panel panelButtons;
        private System.ComponentModel.IContainer components;
        private UIButton button1;
        private UIButton uiButton1;
        private Panel panelContent;
        /// <summary>
        /// Only BtnOK_Click and button1_Click assign this. After a cancel or a close by the window
        /// frame it stays null.
        /// </summary>
        public string HtmlContent { get; private set; }

        /// <summary>
        /// InitializeComponent must run first, because it creates contextMenu and htmlTextBox,
        /// which InitializeControls and CloneContextMenu then fill.
        /// </summary>
        public HtmlSourceViewerForm(string htmlContent, ContextMenuStrip originalContextMenu)
        {
            InitializeComponent();
            originalMenu = originalContextMenu;
            InitializeControls(htmlContent);
            CloneContextMenu();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            htmlTextBox = new System.Windows.Forms.RichTextBox();
            contextMenu = new System.Windows.Forms.ContextMenuStrip(components);
            panelContent = new System.Windows.Forms.Panel();
            panelButtons = new System.Windows.Forms.Panel();
            uiButton1 = new Sunny.UI.UIButton();
            button1 = new Sunny.UI.UIButton();
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            panelContent.SuspendLayout();
            panelButtons.SuspendLayout();
            SuspendLayout();
            // 
            // htmlTextBox
            // 
            htmlTextBox.AcceptsTab = true;
            htmlTextBox.ContextMenuStrip = contextMenu;
            htmlTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            htmlTextBox.Font = new System.Drawing.Font("Consolas", 10F);
            htmlTextBox.Location = new System.Drawing.Point(12, 14);
            htmlTextBox.Margin = new System.Windows.Forms.Padding(4);
            htmlTextBox.Name = "htmlTextBox";
            htmlTextBox.Size = new System.Drawing.Size(1143, 893);
            htmlTextBox.TabIndex = 0;
            htmlTextBox.Text = "";
            htmlTextBox.WordWrap = false;
            // 
            // contextMenu
            // 
            contextMenu.Name = "contextMenu";
            contextMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // panelContent
            // 
            panelContent.BackColor = System.Drawing.Color.FromArgb(243, 249, 255);
            panelContent.Controls.Add(htmlTextBox);
            panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            panelContent.Location = new System.Drawing.Point(0, 0);
            panelContent.Margin = new System.Windows.Forms.Padding(4);
            panelContent.Name = "panelContent";
            panelContent.Padding = new System.Windows.Forms.Padding(12, 14, 12, 14);
            panelContent.Size = new System.Drawing.Size(1167, 921);
            panelContent.TabIndex = 1;
            // 
            // panelButtons
            // 
            panelButtons.Controls.Add(uiButton1);
            panelButtons.Controls.Add(button1);
            panelButtons.Controls.Add(btnOK);
            panelButtons.Controls.Add(btnCancel);
            panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            panelButtons.Location = new System.Drawing.Point(0, 921);
            panelButtons.Margin = new System.Windows.Forms.Padding(4);
            panelButtons.Name = "panelButtons";
            panelButtons.Padding = new System.Windows.Forms.Padding(12, 14, 12, 14);
            panelButtons.Size = new System.Drawing.Size(1167, 71);
            panelButtons.TabIndex = 2;
            // 
            // uiButton1
            // 
            uiButton1.BackColor = System.Drawing.Color.FromArgb(46, 204, 113);
            uiButton1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            uiButton1.Location = new System.Drawing.Point(1008, 19);
            uiButton1.MinimumSize = new System.Drawing.Size(1, 1);
            uiButton1.Name = "uiButton1";
            uiButton1.Size = new System.Drawing.Size(85, 35);
            uiButton1.TabIndex = 23;
            uiButton1.Text = "取消操作";
            uiButton1.TipsFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            uiButton1.Click += uiButton1_Click;
            // 
            // button1
            // 
            button1.BackColor = System.Drawing.Color.FromArgb(46, 204, 113);
            button1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            button1.Location = new System.Drawing.Point(733, 19);
            button1.MinimumSize = new System.Drawing.Size(1, 1);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(85, 35);
            button1.TabIndex = 22;
            button1.Text = "确定模板";
            button1.TipsFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            button1.Click += button1_Click;
            // 
            // btnOK
            // 
            btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(1867, 14);
            btnOK.Margin = new System.Windows.Forms.Padding(4);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(93, 42);
            btnOK.TabIndex = 0;
            btnOK.Text = "确定";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += BtnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(1972, 14);
            btnCancel.Margin = new System.Windows.Forms.Padding(4);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(93, 42);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "取消";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += BtnCancel_Click;
            // 
            // HtmlSourceViewerForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1167, 992);
            Controls.Add(panelContent);
            Controls.Add(panelButtons);
            Margin = new System.Windows.Forms.Padding(4);
            MinimumSize = new System.Drawing.Size(697, 550);
            Name = "HtmlSourceViewerForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "HTML源码查看器";
            Load += HtmlSourceViewerForm_Load;
            panelContent.ResumeLayout(false);
            panelButtons.ResumeLayout(false);
            ResumeLayout(false);
        }

        private void InitializeControls(string htmlContent)
        {
            // A null input shows as an empty editor instead of throwing.
            htmlTextBox.Text = htmlContent ?? "";
        }

        private void CloneContextMenu()
        {
            if (originalMenu == null) return;

            // Clearing first keeps items from being duplicated if the menu is copied again.
            contextMenu.Items.Clear();

            // 递归克隆菜单项
            foreach (ToolStripItem item in originalMenu.Items)
            {
                ToolStripItem clonedItem = CloneMenuItem(item);
                if (clonedItem != null)
                {
                    contextMenu.Items.Add(clonedItem);
                }
            }
        }

        /// <summary>
        /// Only Text, Name and Tag are copied, so images, shortcuts, checked state and the original
        /// Click handlers are not. Any item that is neither a menu item nor a separator returns
        /// null and is skipped by both callers.
        /// </summary>
        private ToolStripItem CloneMenuItem(ToolStripItem originalItem)
        {
            if (originalItem is ToolStripMenuItem originalMenuItem)
            {
                ToolStripMenuItem clonedMenuItem = new ToolStripMenuItem();
                clonedMenuItem.Text = originalMenuItem.Text;
                clonedMenuItem.Name = originalMenuItem.Name + "_Cloned";
                clonedMenuItem.Tag = originalMenuItem.Tag;

                // A parent item gets no Click handler, so only leaf items insert text.
                if (originalMenuItem.HasDropDownItems)
                {
                    // 递归克隆子菜单
                    foreach (ToolStripItem subItem in originalMenuItem.DropDownItems)
                    {
                        ToolStripItem clonedSubItem = CloneMenuItem(subItem);
                        if (clonedSubItem != null)
                        {
                            clonedMenuItem.DropDownItems.Add(clonedSubItem);
                        }
                    }
                }
                else
                {
                    // 只有没有子项的菜单项才需要事件处理
                    clonedMenuItem.Click += MenuItem_Click;
                }

                return clonedMenuItem;
            }
            else if (originalItem is ToolStripSeparator)
            {
                return new ToolStripSeparator();
            }

            return null;
        }

        private void MenuItem_Click(object sender, EventArgs e)
        {
            // The lookup uses the item's Text, not its copied Tag, so renaming a menu item in the
            // caller's menu breaks the mapping.
            if (sender is ToolStripMenuItem menuItem)
            {
                string menuText = menuItem.Text;
                string tagValue = GetTagValueByMenuText(menuText);

                if (!string.IsNullOrEmpty(tagValue))
                {
                    // 在当前光标位置插入标签
                    htmlTextBox.SelectedText = tagValue;
                }
            }
        }

        private string GetTagValueByMenuText(string menuText)
        {
            // The table is rebuilt on every click. Example: the text "随机数" yields "[随机数{1,10}]",
            // and "图片标签" yields a full paragraph with an IMG element whose src is a placeholder.
            var tagMap = new System.Collections.Generic.Dictionary<string, string>
            {
                {"当前标题", "[当前标题]"},
                {"当前关键词", "[当前关键词]"},
                {"当前用途", "[当前用途]"},
                {"当前型号", "[当前型号]"},
                {"当前后缀", "[当前后缀]"},
                {"当前特性", "[当前特性]"},
                {"当前城市", "[当前城市]"},
                {"随机标题", "[随机标题]"},
                {"随机关键词", "[随机关键词]"},
                {"随机用途", "[随机用途]"},
                {"随机型号", "[随机型号]"},
                {"随机后缀", "[随机后缀]"},
                {"随机城市", "[随机城市]"},
                {"随机特性", "[随机特性]"},
                {"随机网页链接", "[随机网页链接]"},
                {"随机图片链接", "[随机图片链接]"},
                {"随机视频链接", "[随机视频链接]"},
                {"附加二", "[附加2]"},
                {"附加三", "[附加3]"},
                {"附加四", "[附加4]"},
                {"附加五", "[附加5]"},
                {"产品模板", "[产品模板]"},
                {"当前文章标题", "[当前文章标题]"},
                {"当前文章内容", "[当前文章内容]"},
                {"随机文章标题", "[随机文章标题]"},
                {"随机文章内容", "[随机文章内容]"},
                {"当前时间", "[当前时间]"},
                {"随机数", "[随机数{1,10}]"},
                {"随机小数", "[随机小数{1.58,10.55}]"},
                {"图片标签", "<P><IMG src=\"[随机图片链接]\" style=\"max-width: 100%; height: auto;\"><BR></P>"},
                {"视频标签", "<video autoplay=\"\" controls=\"\" loop=\"\" muted=\"\" src=\"[随机视频链接]\" style=\"max-width: 100%; height: auto;\"><p>您的浏览器不支持video标签。</p></video>"},
                {"循环变量", "[循环数{1,50}]"},
                {"临时变量1", "[临时变量1]"},
                {"临时变量2", "[临时变量2]"},
                {"临时变量3", "[临时变量3]"},
                {"临时变量4", "[临时变量4]"},
                {"临时变量5", "[临时变量5]"},
                {"临时变量6", "[临时变量6]"},
                {"临时变量7", "[临时变量7]"},
                {"临时变量8", "[临时变量8]"},
                {"临时变量9", "[临时变量9]"},
                {"临时变量10", "[临时变量10]"}
            };

            // Unknown text returns an empty string, which MenuItem_Click treats as "insert
            // nothing".
            return tagMap.TryGetValue(menuText, out string value) ? value : string.Empty;
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // The text is copied before closing so the caller can read it after ShowDialog
            // returns.
            HtmlContent = htmlTextBox.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void HtmlSourceViewerForm_Load(object sender, EventArgs e)
        {

        }

        private void button1_Click(object sender, EventArgs e)
        {
            // This does the same as BtnOK_Click, so both buttons give an identical result.
            HtmlContent = htmlTextBox.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void uiButton1_Click(object sender, EventArgs e)
        {
            // This matches BtnCancel_Click: the edits are discarded and HtmlContent is not
            // assigned.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
