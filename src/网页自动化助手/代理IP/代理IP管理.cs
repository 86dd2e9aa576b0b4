/*
 * A WinForms window that lists, imports and deletes proxies stored one per line in a text file,
 * and in selector mode returns the chosen line to its caller. Each action rereads the file through
 * 读取代理, writes it back with 保存代理 and rebuilds the view with 加载列表, so after every change the list
 * mirrors the file. Each ListViewItem keeps its raw line in Tag, which delete and select use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace 网页自动化助手.代理IP
{
    /// <summary>
    /// 代理IP管理窗口：列表保存在 Data\代理IP.txt（每行 IP|端口|账号|密码）；选择器模式下双击或「选择」返回选中的代理
    /// </summary>
    public class 代理IP管理 : Form
    {
        private readonly ListView listView1;
        private readonly Sunny.UI.UIButton btn导入;
        private readonly Sunny.UI.UIButton btn删除;
        private readonly Sunny.UI.UIButton btn选择;

        /// <summary>
        /// 选择器模式：显示「选择」按钮，选中后返回 OK
        /// </summary>
        public bool 选择器模式 { get; set; }

        /// <summary>
        /// 选中的代理行（IP|端口|账号|密码）
        /// </summary>
        public string SelectedProxyString { get; private set; } = "";

        /// <summary>
        /// Resolved against the application base directory, not the current working directory.
        /// </summary>
        public static string 存储路径 => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "代理IP.txt");

        public 代理IP管理()
        {
            Text = "代理IP管理";
            ClientSize = new Size(600, 400);
            StartPosition = FormStartPosition.CenterParent;
            listView1 = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, GridLines = true };
            listView1.Columns.Add("IP", 200);
            listView1.Columns.Add("端口", 80);
            listView1.Columns.Add("账号", 150);
            // Double-click acts as the select button only in selector mode.
            listView1.DoubleClick += (s, e) => { if (选择器模式) btn选择_Click(s, e); };
            btn导入 = new Sunny.UI.UIButton { Text = "导入代理", Size = new Size(100, 32), Location = new Point(8, 8) };
            btn删除 = new Sunny.UI.UIButton { Text = "删除选中", Size = new Size(100, 32), Location = new Point(116, 8) };
            btn选择 = new Sunny.UI.UIButton { Text = "选择", Size = new Size(100, 32), Location = new Point(224, 8) };
            btn导入.Click += btn导入_Click;
            btn删除.Click += btn删除_Click;
            btn选择.Click += btn选择_Click;
            var 操作栏 = new Panel { Dock = DockStyle.Top, Height = 48 };
            操作栏.Controls.AddRange(new Control[] { btn导入, btn删除, btn选择 });
            // The Fill list is added before the Top panel, so the panel claims its strip first and
            // the list fills what is left.
            Controls.Add(listView1);
            Controls.Add(操作栏);
            // Button visibility is set on Load, so 选择器模式 must be assigned before the window is
            // shown.
            Load += (s, e) => { btn选择.Visible = 选择器模式; 加载列表(); };
        }

        /// <summary>
        /// Returns the raw lines that parse as proxies; unparsable lines are dropped here and so
        /// disappear from the file on the next save. A missing file gives an empty list.
        /// </summary>
        public static List<string> 读取代理() =>
            File.Exists(存储路径) ? File.ReadAllLines(存储路径).Where(l => ProxyStringParser.Parse(l) != null).ToList() : new List<string>();

        private static void 保存代理(IEnumerable<string> 行)
        {
            // WriteAllLines needs the Data folder to exist.
            Directory.CreateDirectory(Path.GetDirectoryName(存储路径));
            File.WriteAllLines(存储路径, 行);
        }

        private void 加载列表()
        {
            listView1.Items.Clear();
            foreach (var 行 in 读取代理())
            {
                var p = ProxyStringParser.Parse(行);
                // Parse cannot return null here because 读取代理 kept only parseable lines; the
                // password appears in no column and is kept only in Tag.
                var item = new ListViewItem(p.Host) { Tag = 行 };
                item.SubItems.Add(p.Port.ToString());
                item.SubItems.Add(p.Username);
                listView1.Items.Add(item);
            }
        }

        private void btn导入_Click(object sender, EventArgs e)
        {
            using (var 窗口 = new 导入代理())
            {
                if (窗口.ShowDialog(this) != DialogResult.OK) return;
                var 已有 = 读取代理();
                int 失败 = 0;
                foreach (var 行 in 窗口.Lines)
                {
                    var p = ProxyStringParser.Parse(行);
                    if (p == null) { 失败++; continue; }
                    // Imported lines are stored in normalized form and skipped when that exact
                    // text is already in the list, which includes repeats within the same import.
                    if (!已有.Contains(p.ToString())) 已有.Add(p.ToString());
                }
                保存代理(已有);
                加载列表();
                if (失败 > 0)
                    MessageBox.Show($"已导入 {窗口.Lines.Count - 失败} 条，{失败} 行无法解析已跳过（格式：IP|端口|账号|密码）。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btn删除_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
            {
                MessageBox.Show("请先选择要删除的代理！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            var 删除 = listView1.SelectedItems.Cast<ListViewItem>().Select(i => (string)i.Tag).ToList();
            // Removes every file line equal to a selected item's text, so identical duplicate
            // lines are removed together.
            保存代理(读取代理().Where(l => !删除.Contains(l)));
            加载列表();
        }

        private void btn选择_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
            {
                MessageBox.Show("请先选择一个代理！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            SelectedProxyString = (string)listView1.SelectedItems[0].Tag;
            // Setting DialogResult closes the window when it was opened with ShowDialog.
            DialogResult = DialogResult.OK;
        }
    }
}
