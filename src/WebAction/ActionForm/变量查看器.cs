/*
 * A Windows Forms window shows a copy of a string-keyed variable map as a list of keys, with the
 * selected key's value in an editable text box. Choosing a key loads its value into the box. Save
 * writes the box back into the copy; Clear, after a confirmation, stores an empty string instead.
 * Either one reports the key's number and the new value through the callback when that number can
 * be parsed. Other threads push changes in through 更新变量, 选中变量 and 清空所有变量, which do their work on
 * the UI thread, and these changes are not reported back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WebAction.ActionForm
{
    /// <summary>
    /// 临时变量查看器窗口
    /// 左侧变量列表，右侧编辑框
    /// 支持查看、编辑、保存、清空
    /// 编辑后通过回调通知主线程同步值
    /// </summary>
    public class 变量查看器 : Form
    {
        /// <summary>
        /// The list shows these keys in the dictionary's enumeration order at load time. Keys added
        /// later by 更新变量 are appended to the end of the list.
        /// </summary>
        private readonly Dictionary<string, string> _变量数据;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnl顶部;
        private System.Windows.Forms.Label lbl标题;
        private System.Windows.Forms.Button btn关闭;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListBox lstVariables;
        private System.Windows.Forms.Panel pnl右侧;
        private System.Windows.Forms.Panel pnl右侧顶部;
        private System.Windows.Forms.Label lbl变量名;
        private System.Windows.Forms.RichTextBox txtContent;
        private System.Windows.Forms.Panel pnl按钮;
        private System.Windows.Forms.Button btn保存;
        private System.Windows.Forms.Button btn清空;
        /// <summary>
        /// Called on the UI thread from the Save and Clear handlers. It is skipped when unassigned
        /// or when the key yields no integer.
        /// </summary>
        public Action<int, string> 变量修改回调;

        public 变量查看器(Dictionary<string, string> 变量数据, string 默认选中 = null)
        {
            // Must run before 刷新列表, because the list box is created here.
            InitializeComponent();
            // Works on a copy, so edits here never change the caller's dictionary; changes go out
            // only through the callback.
            _变量数据 = new Dictionary<string, string>(变量数据);
            // Setting SelectedIndex raises SelectedIndexChanged, which fills the name label and
            // text box for the first selection.
            刷新列表(默认选中);
        }

        private void 刷新列表(string 默认选中 = null)
        {
            lstVariables.Items.Clear();
            foreach (var key in _变量数据.Keys)
                lstVariables.Items.Add(key);

            if (lstVariables.Items.Count > 0)
            {
                // Selects the requested variable if present, otherwise the first; an empty list
                // gets no selection.
                int idx = 默认选中 != null ? lstVariables.Items.IndexOf(默认选中) : -1;
                // Example: a 默认选中 that is not in the list gives IndexOf -1, so index 0 is
                // selected.
                lstVariables.SelectedIndex = idx >= 0 ? idx : 0;
            }
        }

        public void 选中变量(string key)
        {
            // May be called from a worker thread; list access is marshalled to the UI thread.
            if (lstVariables.InvokeRequired)
            {
                lstVariables.Invoke(new Action(() => {
                    int idx = lstVariables.Items.IndexOf(key);
                    // An unknown key leaves the current selection unchanged.
                    if (idx >= 0) lstVariables.SelectedIndex = idx;
                }));
            }
            else
            {
                int idx = lstVariables.Items.IndexOf(key);
                if (idx >= 0) lstVariables.SelectedIndex = idx;
            }
        }

        private void lstVariables_SelectedIndexChanged(object sender, EventArgs e)
        {
            string key = lstVariables.SelectedItem?.ToString();
            // SelectedItem is null when nothing is selected, for example after the list is
            // cleared.
            if (key == null) return;
            lbl变量名.Text = key;
            // A key with no value shows an empty box.
            txtContent.Text = _变量数据.TryGetValue(key, out string v) ? v : "";
        }

        //保存编辑后通知主线程同步
        private void btn保存_Click(object sender, EventArgs e)
        {
            string key = lstVariables.SelectedItem?.ToString();
            if (key == null) return;
            string newVal = txtContent.Text;
            // Stores the box text as is, even if nothing was edited.
            _变量数据[key] = newVal;

            //解析编号并通知主线程
            if (int.TryParse(key.Replace("[临时变量", "").Replace("]", ""), out int 编号))
                变量修改回调?.Invoke(编号, newVal);

            // Shown even when the key did not parse and no callback ran.
            MessageBox.Show($"{key} 已保存", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btn清空_Click(object sender, EventArgs e)
        {
            string key = lstVariables.SelectedItem?.ToString();
            if (key == null) return;
            // Any answer other than Yes leaves the value untouched.
            if (MessageBox.Show($"确认清空 {key}？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            // Clearing keeps the key and stores an empty string, and reports "" through the
            // callback.
            _变量数据[key] = "";
            txtContent.Text = "";

            // Example: "[临时变量12]" becomes "12" and 编号 is 12. A key without that shape, such as
            // "abc", fails to parse, so only the local copy changes.
            if (int.TryParse(key.Replace("[临时变量", "").Replace("]", ""), out int 编号))
                变量修改回调?.Invoke(编号, "");
        }

        private void btn关闭_Click(object sender, EventArgs e) => Close();

        //外部刷新单个变量值（窗口打开时由处理线程调用）
        public void 更新变量(string key, string value)
        {
            // A call from another thread runs whole on the UI thread, so the dictionary and the
            // list are only ever touched there.
            if (lstVariables.InvokeRequired) { lstVariables.Invoke(new Action(() => 更新变量(key, value))); return; }
            // Inserts a new key or overwrites an existing one. A new key is added to the list
            // without being selected.
            _变量数据[key] = value;
            if (!lstVariables.Items.Contains(key))
            {
                if (lstVariables.InvokeRequired)
                    lstVariables.Invoke((Func<int>)(() => lstVariables.Items.Add(key)));
                else
                    lstVariables.Items.Add(key);
            }
            // The box is refreshed only for the selected key. Other keys show their new value the
            // next time they are selected.
            if (lstVariables.SelectedItem?.ToString() == key)
            {
                if (txtContent.InvokeRequired)
                    txtContent.Invoke((Func<string>)(() => txtContent.Text = value));
                else
                    txtContent.Text = value;
            }
        }

        //清空所有变量
        public void 清空所有变量()
        {
            // Clears the local copy and the UI together on the UI thread; it does not call the
            // modify callback.
            Action clear = () => {
                _变量数据.Clear();
                lstVariables.Items.Clear();
                lbl变量名.Text = "";
                txtContent.Text = "";
            };
            if (lstVariables.InvokeRequired)
                lstVariables.Invoke(clear);
            else
                clear();
        }

        // ============ 设计器代码 ============
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// WinForms docks later-added controls first, so in each panel the top and bottom bars
        /// claim their edges before the Fill control takes the remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            pnl顶部 = new System.Windows.Forms.Panel();
            btn关闭 = new System.Windows.Forms.Button();
            lbl标题 = new System.Windows.Forms.Label();
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            lstVariables = new System.Windows.Forms.ListBox();
            pnl右侧 = new System.Windows.Forms.Panel();
            txtContent = new System.Windows.Forms.RichTextBox();
            pnl按钮 = new System.Windows.Forms.Panel();
            btn清空 = new System.Windows.Forms.Button();
            btn保存 = new System.Windows.Forms.Button();
            pnl右侧顶部 = new System.Windows.Forms.Panel();
            lbl变量名 = new System.Windows.Forms.Label();
            pnl顶部.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            pnl右侧.SuspendLayout();
            pnl按钮.SuspendLayout();
            pnl右侧顶部.SuspendLayout();
            SuspendLayout();
            // 
            // pnl顶部
            // 
            pnl顶部.BackColor = System.Drawing.Color.FromArgb(0, 120, 215);
            pnl顶部.Controls.Add(btn关闭);
            pnl顶部.Controls.Add(lbl标题);
            pnl顶部.Dock = System.Windows.Forms.DockStyle.Top;
            pnl顶部.Location = new System.Drawing.Point(0, 0);
            pnl顶部.Name = "pnl顶部";
            pnl顶部.Size = new System.Drawing.Size(841, 36);
            pnl顶部.TabIndex = 1;
            // 
            // btn关闭
            // 
            btn关闭.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btn关闭.BackColor = System.Drawing.Color.Transparent;
            btn关闭.FlatAppearance.BorderSize = 0;
            btn关闭.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btn关闭.Font = new System.Drawing.Font("微软雅黑", 10F);
            btn关闭.ForeColor = System.Drawing.Color.White;
            btn关闭.Location = new System.Drawing.Point(805, 4);
            btn关闭.Name = "btn关闭";
            btn关闭.Size = new System.Drawing.Size(30, 28);
            btn关闭.TabIndex = 0;
            btn关闭.Text = "✕";
            btn关闭.UseVisualStyleBackColor = false;
            btn关闭.Click += new System.EventHandler(this.btn关闭_Click);
            // 
            // lbl标题
            // 
            lbl标题.AutoSize = true;
            lbl标题.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Bold);
            lbl标题.ForeColor = System.Drawing.Color.White;
            lbl标题.Location = new System.Drawing.Point(10, 8);
            lbl标题.Name = "lbl标题";
            lbl标题.Size = new System.Drawing.Size(114, 19);
            lbl标题.TabIndex = 1;
            lbl标题.Text = "临时变量查看器";
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer1.Location = new System.Drawing.Point(0, 36);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(lstVariables);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(pnl右侧);
            splitContainer1.Size = new System.Drawing.Size(841, 384);
            splitContainer1.SplitterDistance = 111;
            splitContainer1.TabIndex = 0;
            // 
            // lstVariables
            // 
            lstVariables.BackColor = System.Drawing.Color.FromArgb(245, 248, 255);
            lstVariables.BorderStyle = System.Windows.Forms.BorderStyle.None;
            lstVariables.Dock = System.Windows.Forms.DockStyle.Fill;
            lstVariables.Font = new System.Drawing.Font("微软雅黑", 10F);
            lstVariables.ItemHeight = 19;
            lstVariables.Location = new System.Drawing.Point(0, 0);
            lstVariables.Name = "lstVariables";
            lstVariables.Size = new System.Drawing.Size(111, 384);
            lstVariables.TabIndex = 0;
            lstVariables.SelectedIndexChanged += new System.EventHandler(this.lstVariables_SelectedIndexChanged);
            // 
            // pnl右侧
            // 
            pnl右侧.Controls.Add(txtContent);
            pnl右侧.Controls.Add(pnl按钮);
            pnl右侧.Controls.Add(pnl右侧顶部);
            pnl右侧.Dock = System.Windows.Forms.DockStyle.Fill;
            pnl右侧.Location = new System.Drawing.Point(0, 0);
            pnl右侧.Name = "pnl右侧";
            pnl右侧.Size = new System.Drawing.Size(726, 384);
            pnl右侧.TabIndex = 0;
            // 
            // txtContent
            // 
            txtContent.BackColor = System.Drawing.Color.White;
            txtContent.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtContent.Dock = System.Windows.Forms.DockStyle.Fill;
            txtContent.Font = new System.Drawing.Font("Consolas", 10F);
            txtContent.Location = new System.Drawing.Point(0, 32);
            txtContent.Name = "txtContent";
            txtContent.Size = new System.Drawing.Size(726, 314);
            txtContent.TabIndex = 0;
            txtContent.Text = "";
            // 
            // pnl按钮
            // 
            pnl按钮.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            pnl按钮.Controls.Add(btn清空);
            pnl按钮.Controls.Add(btn保存);
            pnl按钮.Dock = System.Windows.Forms.DockStyle.Bottom;
            pnl按钮.Location = new System.Drawing.Point(0, 346);
            pnl按钮.Name = "pnl按钮";
            pnl按钮.Size = new System.Drawing.Size(726, 38);
            pnl按钮.TabIndex = 1;
            // 
            // btn清空
            // 
            btn清空.BackColor = System.Drawing.Color.FromArgb(220, 53, 69);
            btn清空.FlatAppearance.BorderSize = 0;
            btn清空.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btn清空.Font = new System.Drawing.Font("微软雅黑", 9F);
            btn清空.ForeColor = System.Drawing.Color.White;
            btn清空.Location = new System.Drawing.Point(92, 5);
            btn清空.Name = "btn清空";
            btn清空.Size = new System.Drawing.Size(80, 28);
            btn清空.TabIndex = 0;
            btn清空.Text = "✕ 清空";
            btn清空.UseVisualStyleBackColor = false;
            btn清空.Click += new System.EventHandler(this.btn清空_Click);
            // 
            // btn保存
            // 
            btn保存.BackColor = System.Drawing.Color.FromArgb(0, 120, 215);
            btn保存.FlatAppearance.BorderSize = 0;
            btn保存.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btn保存.Font = new System.Drawing.Font("微软雅黑", 9F);
            btn保存.ForeColor = System.Drawing.Color.White;
            btn保存.Location = new System.Drawing.Point(6, 5);
            btn保存.Name = "btn保存";
            btn保存.Size = new System.Drawing.Size(80, 28);
            btn保存.TabIndex = 1;
            btn保存.Text = "✔ 保存";
            btn保存.UseVisualStyleBackColor = false;
            btn保存.Click += new System.EventHandler(this.btn保存_Click);
            // 
            // pnl右侧顶部
            // 
            pnl右侧顶部.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            pnl右侧顶部.Controls.Add(lbl变量名);
            pnl右侧顶部.Dock = System.Windows.Forms.DockStyle.Top;
            pnl右侧顶部.Location = new System.Drawing.Point(0, 0);
            pnl右侧顶部.Name = "pnl右侧顶部";
            pnl右侧顶部.Size = new System.Drawing.Size(726, 32);
            pnl右侧顶部.TabIndex = 2;
            // 
            // lbl变量名
            // 
            lbl变量名.AutoSize = true;
            lbl变量名.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
            lbl变量名.ForeColor = System.Drawing.Color.FromArgb(0, 80, 160);
            lbl变量名.Location = new System.Drawing.Point(8, 7);
            lbl变量名.Name = "lbl变量名";
            lbl变量名.Size = new System.Drawing.Size(79, 19);
            lbl变量名.TabIndex = 0;
            lbl变量名.Text = "请选择变量";
            // 
            // 变量查看器
            // 
            ClientSize = new System.Drawing.Size(841, 420);
            Controls.Add(splitContainer1);
            Controls.Add(pnl顶部);
            Font = new System.Drawing.Font("微软雅黑", 9F);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            MinimumSize = new System.Drawing.Size(400, 300);
            Name = "变量查看器";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "临时变量查看器";
            pnl顶部.ResumeLayout(false);
            pnl顶部.PerformLayout();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            pnl右侧.ResumeLayout(false);
            pnl按钮.ResumeLayout(false);
            pnl右侧顶部.ResumeLayout(false);
            pnl右侧顶部.PerformLayout();
            ResumeLayout(false);
        }
    }
}
