/*
 * A modal dialog for choosing the name of a browser cache folder under the "cache" directory
 * beside the application, and for deleting those folders. The user can type a name, pick one from
 * the combo box or pick one from the list's context menu. A proxy and a fingerprint profile can
 * also be attached through two child picker dialogs. Every successful path sets CacheName and
 * closes the dialog with DialogResult.OK, after which the caller reads CacheName, SelectedProxy
 * and SelectedFingerprint. Deletion handlers all go through Delete and then rebuild the list with
 * LoadDir.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using 网页自动化助手.代理IP;
using 网页自动化助手.浏览器指纹;


namespace MyChrom.Plugins
{
    /// <summary>
    /// 缓存管理窗口
    /// </summary>
    public class 缓存管理 : Form
    {
        /// <summary>
        /// Owns the context menu created in InitializeComponent, so Dispose releases the menu along
        /// with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Sunny.UI.UIButton button1;
        private Sunny.UI.UITextBox textBox1;
        private ComboBox cmb选择缓存;
        private Sunny.UI.UILabel label1;
        private Label lbl选择缓存;
        private ListView listView1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Sunny.UI.UIButton button2;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 选择ToolStripMenuItem;
        private ToolStripMenuItem 删除此缓存ToolStripMenuItem;
        private ToolStripMenuItem 删除选择项缓存ToolStripMenuItem;
        private ToolStripMenuItem 删除勾选项缓存ToolStripMenuItem;
        private Sunny.UI.UILabel uiLabel1;
        private CheckBox chk代理IP;
        private Label lbl代理IP显示;
        private Button btn选择代理;
        private CheckBox chk指纹;
        private Label lbl指纹显示;
        private Button btn选择指纹;

        /// <summary>
        /// 选中的代理，供外部调用方读取
        /// </summary>
        public ProxyInfo SelectedProxy { get; private set; }

        /// <summary>
        /// 选中的指纹配置，供外部调用方读取
        /// </summary>
        public 指纹配置 SelectedFingerprint { get; private set; }

        /// <summary>
        /// 选定的缓存名称，供外部调用方读取
        /// </summary>
        public string CacheName = "";

        public 缓存管理()
        {
            // This must run before SetInitialCacheName or any other member that touches controls,
            // because it creates textBox1 and the other controls.
            InitializeComponent();
        }

        /// <summary>
        /// 预填充缓存名称- 用户可直接使用或选择其他缓存
        /// </summary>
        public void SetInitialCacheName(string cacheName)
        {
            // A null or empty name leaves the text box untouched. A whitespace-only name is
            // written in but is rejected when 设置 is clicked.
            if (!string.IsNullOrEmpty(cacheName))
            {
                textBox1.Text = cacheName;

            }
        }

        //设置按钮
        private void button1_Click(object sender, EventArgs e)
        {
            // The null-conditional guards against a null Text, and Trim makes "  abc " become
            // "abc" before the check and before it is stored in CacheName.
            string name = textBox1.Text?.Trim();
            if (string.IsNullOrWhiteSpace(name))
            {
                MessageBox.Show("请输入缓存名称", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Validation runs in order: name, then proxy, then fingerprint. The first failure
            // shows a message and returns, so the dialog stays open with nothing assigned.
            if (chk代理IP.Checked && SelectedProxy == null)
            {
                MessageBox.Show("已勾选「配置代理IP」，请先点击「选择...」选择一个代理。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (chk指纹.Checked && SelectedFingerprint == null)
            {
                MessageBox.Show("已勾选「配置指纹」，请先点击「选择...」选择一个指纹配置。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            CacheName = name;
            // Assigning DialogResult on a modal form closes it, which hands CacheName back to the
            // ShowDialog caller.
            DialogResult = DialogResult.OK;
        }

        private void chk代理IP_CheckedChanged(object sender, EventArgs e)
        {
            // The picker button follows the checkbox, so a proxy can only be chosen while the box
            // is checked. Clearing the selection on uncheck keeps the rule that an unchecked box
            // means SelectedProxy is null.
            btn选择代理.Enabled = chk代理IP.Checked;
            if (!chk代理IP.Checked)
            {
                SelectedProxy = null;
                lbl代理IP显示.Text = "（未选择）";
                lbl代理IP显示.ForeColor = Color.DimGray;
            }
        }

        private void chk指纹_CheckedChanged(object sender, EventArgs e)
        {
            // Same rule as the proxy box: an unchecked box always leaves SelectedFingerprint null
            // and the label reset.
            btn选择指纹.Enabled = chk指纹.Checked;
            if (!chk指纹.Checked)
            {
                SelectedFingerprint = null;
                lbl指纹显示.Text = "（未选择）";
                lbl指纹显示.ForeColor = Color.DimGray;
            }
        }

        private void btn选择代理_Click(object sender, EventArgs e)
        {
            using 代理IP管理 proxyForm = new 代理IP管理();
            // The picker's 选择器模式 flag is set before the dialog is shown.
            proxyForm.选择器模式 = true;
            // Cancelling, or an empty selection string, keeps whatever proxy was chosen before.
            if (proxyForm.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(proxyForm.SelectedProxyString))
            {
                ProxyInfo proxy = ProxyStringParser.Parse(proxyForm.SelectedProxyString);
                // If the string does not parse, the previous selection and label stay unchanged.
                // For a host "h", port 8080 and user "u", the label reads "h:8080  账号:u"; with no
                // username it reads just "h:8080".
                if (proxy != null)
                {
                    SelectedProxy = proxy;
                    lbl代理IP显示.Text = $"{proxy.Host}:{proxy.Port}" + (string.IsNullOrEmpty(proxy.Username) ? "" : "  账号:" + proxy.Username);
                    lbl代理IP显示.ForeColor = Color.DarkGreen;
                }
            }
        }

        private void btn选择指纹_Click(object sender, EventArgs e)
        {
            using 指纹选择窗口 fingerprintForm = new 指纹选择窗口();
            // Only an OK result with a non-null profile replaces the current fingerprint, and its
            // 配置名称 is shown in green.
            if (fingerprintForm.ShowDialog() == DialogResult.OK && fingerprintForm.SelectedFingerprint != null)
            {
                SelectedFingerprint = fingerprintForm.SelectedFingerprint;
                lbl指纹显示.Text = SelectedFingerprint.配置名称;
                lbl指纹显示.ForeColor = Color.DarkGreen;
            }
        }

        private void 缓存管理_Load(object sender, EventArgs e)
        {
            // If the cache root is missing, LoadDir shows its error box first, and the combo box
            // then ends up holding only the blank item.
            LoadDir();
            //填充选择缓存
            try
            {
                string cacheRootDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cache");
                cmb选择缓存.Items.Clear();
                // The blank first item gives a selection whose empty text the SelectedIndexChanged
                // handler ignores, so it never overwrites a typed name.
                cmb选择缓存.Items.Add(""); // 首项空白

                // Any exception while listing directories is swallowed. The combo box keeps
                // whatever items were added before the failure.
                if (Directory.Exists(cacheRootDir))
                {
                    var dirs = Directory.GetDirectories(cacheRootDir);
                    foreach (string d in dirs)
                    {
                        cmb选择缓存.Items.Add(Path.GetFileName(d));
                    }
                }
            }
            catch { }
        }





        private void cmb选择缓存_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Because the combo box is a DropDownList, its Text is always one of the listed names
            // or the blank item, and the blank item leaves the text box alone.
            string selected = cmb选择缓存.Text;
            if (!string.IsNullOrEmpty(selected))
            {
                textBox1.Text = selected;
            }
        }

        /// <summary>
        /// 加载目录
        /// </summary>
        public void LoadDir()
        {
            // Built from the application base directory rather than the working directory; Delete
            // and the clear-all handler build the same path.
            string cacheRootDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cache");
            if (Directory.Exists(cacheRootDir))
            {
                string[] allDirs = Directory.GetDirectories(cacheRootDir);
                // The list is cleared only when the root exists. When it does not, the old rows
                // remain, so callers that refresh after deleting clear the list themselves first.
                listView1.Items.Clear();
                for (int i = 0; i < allDirs.Length; i++)
                {
                    string folderName = Path.GetFileName(allDirs[i]);
                    // Column 0 is a 1-based position in GetDirectories order and column 1 is the
                    // folder name. For folders a and b the rows are "1 a" and "2 b". Every handler
                    // reads SubItems[1] as the cache name.
                    var item = new ListViewItem((i + 1).ToString());
                    item.SubItems.Add(folderName);
                    listView1.Items.Add(item);
                }
            }
            else
            {
                MessageBox.Show("指定的文件夹路径不存在。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 「选择」菜单项点击事件
        /// </summary>
        private void 选择ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // These are the same three checks as the 设置 button, except the name comes from the
            // list instead of the text box.
            if (listView1.SelectedItems.Count == 0)
            {
                MessageBox.Show("请先选择一个缓存项！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (chk代理IP.Checked && SelectedProxy == null)
            {
                MessageBox.Show("已勾选「配置代理IP」，请先点击「选择...」选择一个代理。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (chk指纹.Checked && SelectedFingerprint == null)
            {
                MessageBox.Show("已勾选「配置指纹」，请先点击「选择...」选择一个指纹配置。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // 取第一个选中项
            string name = listView1.SelectedItems[0].SubItems[1].Text;

            // 选中缓存，设置属性后直接关闭窗口并返回 OK
            if (!string.IsNullOrEmpty(name))
            {
                // With several rows selected, only the first one is used.
                CacheName = name;
                DialogResult = DialogResult.OK;
            }
        }

        private void 删除此缓存ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
            {
                MessageBox.Show("请先选择一个缓存项！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // 获取选中项
            string name = listView1.SelectedItems[0].SubItems[1].Text;


            // Delete reports through its return string rather than by throwing, so both success
            // and failure end up in the result box.
            if (MessageBox.Show($"确定要删除缓存 '{name}' 吗？", "确认删除", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                MessageBox.Show(Delete(name), "删除结果", MessageBoxButtons.OK, MessageBoxIcon.Information);

                // 刷新列表
                listView1.Items.Clear();
                // After deleting the last folder, LoadDir still clears the list, because the root
                // directory itself is kept.
                LoadDir();
            }
        }

        /// <summary>
        /// 删除全部勾选的缓存（CheckBoxes 已启用）
        /// </summary>
        private void 删除勾选项缓存ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 收集所有已勾选项的缓存名称
            var checkedNames = new System.Collections.Generic.List<string>();
            // Checked rows, meaning their checkboxes, are a separate set from selected rows. The
            // names are collected first so that the deletions that follow do not depend on the
            // list's state.
            foreach (ListViewItem item in listView1.Items)
            {
                if (item.Checked)
                {
                    checkedNames.Add(item.SubItems[1].Text);
                }
            }

            if (checkedNames.Count == 0)
            {
                MessageBox.Show("请先勾选要删除的缓存项！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (MessageBox.Show(
                    $"确定要删除全部 {checkedNames.Count} 个勾选的缓存吗？此操作不可恢复！",
                    "确认删除",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                return;
            }

            foreach (string name in checkedNames)
            {
                // The per-folder result strings are not shown here; the refreshed list shows which
                // folders remain.
                Delete(name);
            }
            // No explicit Clear is done here; LoadDir clears the rows itself when the cache root
            // exists.
            LoadDir();
        }

        /// <summary>
        /// 删除指定名称的缓存文件夹
        /// </summary>
        public string Delete(string name)
        {
            // This guard matters: Path.Combine(root, "") returns root itself, so an empty name
            // would otherwise recursively delete the whole cache directory.
            if (string.IsNullOrEmpty(name))
            {
                return "缓存名称不能为空";
            }

            string cacheRootDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cache");
            string cacheDir = Path.Combine(cacheRootDir, name);

            try
            {
                // A missing folder and a thrown exception both come back as messages. Only the
                // success wording among these fixed texts contains 成功, which the multi-delete
                // handler relies on.
                if (Directory.Exists(cacheDir))
                {
                    // 递归删除整个文件夹及其所有子内容
                    Directory.Delete(cacheDir, true);
                    return $"缓存 '{name}' 及其所有内容已成功删除。";
                }
                else
                {
                    return $"缓存文件夹不存在: {name}";
                }
            }
            catch (Exception ex)
            {
                return $"删除缓存 '{name}' 时出错: {ex.Message}";
            }
        }

        private void 删除选择项缓存ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
            {
                MessageBox.Show("请先选择要删除的缓存项！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (MessageBox.Show($"确定要删除选中的 {listView1.SelectedItems.Count} 个缓存吗？", "确认删除", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                int successCount = 0;
                int failCount = 0;

                // The list is not modified until after the loop, so enumerating SelectedItems
                // while folders are deleted is stable.
                foreach (ListViewItem item in listView1.SelectedItems)
                {
                    string name = item.SubItems[1].Text;
                    string result = Delete(name);
                    sb.Append($"{name}: {result}\r\n");

                    // This classifies each result by its text. For example, with two selected
                    // folders where one is locked, the summary reads "总计: 成功 1 个, 失败 1 个" and the
                    // locked one's error line appears above it.
                    if (result.Contains("成功"))
                        successCount++;
                    else
                        failCount++;
                }

                // The summary is appended after the per-item lines, each of which ends in \r\n.
                sb.Append($"\r\n总计: 成功 {successCount} 个, 失败 {failCount} 个");
                MessageBox.Show(sb.ToString(), "删除结果", MessageBoxButtons.OK, MessageBoxIcon.Information);

                // 刷新列表
                listView1.Items.Clear();
                LoadDir();
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("确定要清空所有缓存吗？\r\n此操作将删除cache目录下的所有文件夹和文件，且无法恢复！", "确认清空", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                return;
            }

            try
            {
                // Only the contents are removed; the cache root directory itself survives, so
                // LoadDir afterwards finds it and shows an empty list.
                string cacheRootDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cache");

                if (!Directory.Exists(cacheRootDir))
                {
                    MessageBox.Show("cache目录不存在，无需清空。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // 统计信息
                int totalDirs = 0;
                // Both counters count successes only.
                int totalFiles = 0;
                System.Text.StringBuilder errors = new System.Text.StringBuilder();

                // 获取所有子目录
                string[] allDirs = Directory.GetDirectories(cacheRootDir);
                // 获取所有文件
                string[] allFiles = Directory.GetFiles(cacheRootDir);

                // 删除所有子目录
                foreach (string dir in allDirs)
                {
                    // Each deletion has its own try, so one locked item does not stop the rest.
                    // With three folders and one locked, totalDirs ends at 2 and one error line is
                    // recorded.
                    try
                    {
                        Directory.Delete(dir, true);
                        totalDirs++;
                    }
                    catch (Exception ex)
                    {
                        errors.Append($"删除目录 {Path.GetFileName(dir)} 失败: {ex.Message}\r\n");
                    }
                }

                // 删除所有文件
                foreach (string file in allFiles)
                {
                    try
                    {
                        File.Delete(file);
                        totalFiles++;
                    }
                    catch (Exception ex)
                    {
                        errors.Append($"删除文件 {Path.GetFileName(file)} 失败: {ex.Message}\r\n");
                    }
                }

                // 显示结果
                string resultMessage = $"清空完成！\r\n已删除 {totalDirs} 个文件夹，{totalFiles} 个文件。";

                // Any recorded error switches the result box to a warning icon and appends the
                // collected messages.
                if (errors.Length > 0)
                {
                    resultMessage += "\r\n\r\n错误信息:\r\n" + errors.ToString();
                    MessageBox.Show(resultMessage, "清空结果", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    MessageBox.Show(resultMessage, "清空结果", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                // 刷新列表
                listView1.Items.Clear();
                LoadDir();
            }
            catch (Exception ex)
            {
                // This catches failures outside the per-item tries, such as listing the root
                // directory.
                MessageBox.Show($"清空所有缓存时发生错误: {ex.Message}", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 清理资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose, not from the
            // finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// This designer setup wires each event handler, attaches the context menu to the list, and
        /// turns on CheckBoxes for the checked-item deletion. Both picker buttons start disabled to
        /// match their unchecked boxes, and the combo box is made a DropDownList.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            groupBox1 = new GroupBox();
            listView1 = new ListView();
            columnHeader1 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            contextMenuStrip1 = new ContextMenuStrip(components);
            选择ToolStripMenuItem = new ToolStripMenuItem();
            删除此缓存ToolStripMenuItem = new ToolStripMenuItem();
            删除选择项缓存ToolStripMenuItem = new ToolStripMenuItem();
            删除勾选项缓存ToolStripMenuItem = new ToolStripMenuItem();
            groupBox2 = new GroupBox();
            uiLabel1 = new Sunny.UI.UILabel();
            button2 = new Sunny.UI.UIButton();
            button1 = new Sunny.UI.UIButton();
            textBox1 = new Sunny.UI.UITextBox();
            cmb选择缓存 = new ComboBox();
            label1 = new Sunny.UI.UILabel();
            lbl选择缓存 = new Label();
            chk代理IP = new CheckBox();
            lbl代理IP显示 = new Label();
            btn选择代理 = new Button();
            chk指纹 = new CheckBox();
            lbl指纹显示 = new Label();
            btn选择指纹 = new Button();
            groupBox1.SuspendLayout();
            contextMenuStrip1.SuspendLayout();
            groupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.BackColor = Color.FromArgb(243, 249, 255);
            groupBox1.Controls.Add(listView1);
            groupBox1.Dock = DockStyle.Fill;
            groupBox1.Location = new Point(0, 134);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(4);
            groupBox1.Size = new Size(739, 211);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "列表";
            // 
            // listView1
            // 
            listView1.BackColor = Color.FromArgb(243, 249, 255);
            listView1.CheckBoxes = true;
            listView1.Columns.AddRange(new ColumnHeader[] { columnHeader1, columnHeader2 });
            listView1.ContextMenuStrip = contextMenuStrip1;
            listView1.Dock = DockStyle.Fill;
            listView1.FullRowSelect = true;
            listView1.GridLines = true;
            listView1.Location = new Point(4, 20);
            listView1.Name = "listView1";
            listView1.Size = new Size(731, 187);
            listView1.TabIndex = 0;
            listView1.UseCompatibleStateImageBehavior = false;
            listView1.View = View.Details;
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "序号";
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "名称";
            columnHeader2.Width = 300;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { 选择ToolStripMenuItem, 删除此缓存ToolStripMenuItem, 删除选择项缓存ToolStripMenuItem, 删除勾选项缓存ToolStripMenuItem });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(161, 92);
            // 
            // 选择ToolStripMenuItem
            // 
            选择ToolStripMenuItem.Name = "选择ToolStripMenuItem";
            选择ToolStripMenuItem.Size = new Size(160, 22);
            选择ToolStripMenuItem.Text = "选择";
            选择ToolStripMenuItem.Click += 选择ToolStripMenuItem_Click;
            // 
            // 删除此缓存ToolStripMenuItem
            // 
            删除此缓存ToolStripMenuItem.Name = "删除此缓存ToolStripMenuItem";
            删除此缓存ToolStripMenuItem.Size = new Size(160, 22);
            删除此缓存ToolStripMenuItem.Text = "删除此缓存";
            删除此缓存ToolStripMenuItem.Click += 删除此缓存ToolStripMenuItem_Click;
            // 
            // 删除选择项缓存ToolStripMenuItem
            // 
            删除选择项缓存ToolStripMenuItem.Name = "删除选择项缓存ToolStripMenuItem";
            删除选择项缓存ToolStripMenuItem.Size = new Size(160, 22);
            删除选择项缓存ToolStripMenuItem.Text = "删除选择项缓存";
            删除选择项缓存ToolStripMenuItem.Click += 删除选择项缓存ToolStripMenuItem_Click;
            // 
            // 删除勾选项缓存ToolStripMenuItem
            // 
            删除勾选项缓存ToolStripMenuItem.Name = "删除勾选项缓存ToolStripMenuItem";
            删除勾选项缓存ToolStripMenuItem.Size = new Size(160, 22);
            删除勾选项缓存ToolStripMenuItem.ForeColor = Color.Firebrick;
            删除勾选项缓存ToolStripMenuItem.Text = "删除全部勾选项";
            删除勾选项缓存ToolStripMenuItem.Click += 删除勾选项缓存ToolStripMenuItem_Click;
            // 
            // groupBox2
            // 
            groupBox2.BackColor = Color.FromArgb(243, 249, 255);
            groupBox2.Controls.Add(uiLabel1);
            groupBox2.Controls.Add(button2);
            groupBox2.Controls.Add(button1);
            groupBox2.Controls.Add(textBox1);
            groupBox2.Controls.Add(cmb选择缓存);
            groupBox2.Controls.Add(label1);
            groupBox2.Controls.Add(lbl选择缓存);
            groupBox2.Controls.Add(chk代理IP);
            groupBox2.Controls.Add(lbl代理IP显示);
            groupBox2.Controls.Add(btn选择代理);
            groupBox2.Controls.Add(chk指纹);
            groupBox2.Controls.Add(lbl指纹显示);
            groupBox2.Controls.Add(btn选择指纹);
            groupBox2.Dock = DockStyle.Top;
            groupBox2.Location = new Point(0, 0);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new Padding(4);
            groupBox2.Size = new Size(739, 134);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "操作";
            // 
            // uiLabel1
            // 
            uiLabel1.AutoSize = true;
            uiLabel1.Font = new Font("宋体", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            uiLabel1.ForeColor = Color.Red;
            uiLabel1.Location = new Point(39, 2);
            uiLabel1.Name = "uiLabel1";
            uiLabel1.Size = new Size(707, 14);
            uiLabel1.TabIndex = 4;
            uiLabel1.Text = "就是将你的这个网页独立保存缓存并记录（可以避免重复登录操作，也可以同一个平台登录不同的账号进行操作）";
            // 
            // button2
            // 
            button2.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            button2.Location = new Point(516, 24);
            button2.MinimumSize = new Size(1, 1);
            button2.Name = "button2";
            button2.Size = new Size(135, 37);
            button2.TabIndex = 3;
            button2.Text = "清空所有缓存";
            button2.TipsFont = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            button2.Click += button2_Click;
            // 
            // button1
            // 
            button1.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            button1.Location = new Point(389, 24);
            button1.MinimumSize = new Size(1, 1);
            button1.Name = "button1";
            button1.Size = new Size(119, 37);
            button1.TabIndex = 2;
            button1.Text = "设   置";
            button1.TipsFont = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            button1.Click += button1_Click;
            // 
            // textBox1
            // 
            textBox1.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            textBox1.Location = new Point(102, 24);
            textBox1.Margin = new Padding(4, 5, 4, 5);
            textBox1.MinimumSize = new Size(1, 23);
            textBox1.Name = "textBox1";
            textBox1.Padding = new Padding(6, 7, 6, 7);
            textBox1.ShowText = false;
            textBox1.Size = new Size(278, 37);
            textBox1.TabIndex = 1;
            textBox1.TextAlignment = ContentAlignment.MiddleLeft;
            textBox1.Watermark = "手动输入新缓存名称";
            // 
            // cmb选择缓存
            // 
            cmb选择缓存.DropDownStyle = ComboBoxStyle.DropDownList;
            cmb选择缓存.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            cmb选择缓存.Location = new Point(102, 62);
            cmb选择缓存.Name = "cmb选择缓存";
            cmb选择缓存.Size = new Size(278, 28);
            cmb选择缓存.TabIndex = 17;
            cmb选择缓存.SelectedIndexChanged += cmb选择缓存_SelectedIndexChanged;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("宋体", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label1.ForeColor = Color.FromArgb(48, 48, 48);
            label1.Location = new Point(13, 34);
            label1.Name = "label1";
            label1.Size = new Size(85, 19);
            label1.TabIndex = 0;
            label1.Text = "缓存名称";
            // 
            // lbl选择缓存
            // 
            lbl选择缓存.AutoSize = true;
            lbl选择缓存.Font = new Font("宋体", 11F, FontStyle.Regular, GraphicsUnit.Point, 134);
            lbl选择缓存.ForeColor = Color.FromArgb(48, 48, 48);
            lbl选择缓存.Location = new Point(13, 68);
            lbl选择缓存.Name = "lbl选择缓存";
            lbl选择缓存.Size = new Size(85, 15);
            lbl选择缓存.TabIndex = 16;
            lbl选择缓存.Text = "选择已有：";
            // 
            // chk代理IP
            // 
            chk代理IP.AutoSize = true;
            chk代理IP.Font = new Font("宋体", 11F);
            chk代理IP.Location = new Point(13, 100);
            chk代理IP.Name = "chk代理IP";
            chk代理IP.Size = new Size(102, 19);
            chk代理IP.TabIndex = 10;
            chk代理IP.Text = "配置代理IP";
            chk代理IP.CheckedChanged += chk代理IP_CheckedChanged;
            // 
            // lbl代理IP显示
            // 
            lbl代理IP显示.Font = new Font("宋体", 10F);
            lbl代理IP显示.ForeColor = Color.DimGray;
            lbl代理IP显示.Location = new Point(229, 100);
            lbl代理IP显示.Name = "lbl代理IP显示";
            lbl代理IP显示.Size = new Size(151, 20);
            lbl代理IP显示.TabIndex = 12;
            lbl代理IP显示.Text = "（未选择）";
            // 
            // btn选择代理
            // 
            btn选择代理.Enabled = false;
            btn选择代理.Font = new Font("宋体", 11F);
            btn选择代理.Location = new Point(121, 94);
            btn选择代理.Name = "btn选择代理";
            btn选择代理.Size = new Size(102, 28);
            btn选择代理.TabIndex = 11;
            btn选择代理.Text = "选择...";
            btn选择代理.Click += btn选择代理_Click;
            // 
            // chk指纹
            // 
            chk指纹.AutoSize = true;
            chk指纹.Font = new Font("宋体", 11F);
            chk指纹.Location = new Point(386, 103);
            chk指纹.Name = "chk指纹";
            chk指纹.Size = new Size(86, 19);
            chk指纹.TabIndex = 13;
            chk指纹.Text = "配置指纹";
            chk指纹.CheckedChanged += chk指纹_CheckedChanged;
            // 
            // lbl指纹显示
            // 
            lbl指纹显示.Font = new Font("宋体", 10F);
            lbl指纹显示.ForeColor = Color.DimGray;
            lbl指纹显示.Location = new Point(569, 102);
            lbl指纹显示.Name = "lbl指纹显示";
            lbl指纹显示.Size = new Size(158, 20);
            lbl指纹显示.TabIndex = 15;
            lbl指纹显示.Text = "（未选择）";
            // 
            // btn选择指纹
            // 
            btn选择指纹.Enabled = false;
            btn选择指纹.Font = new Font("宋体", 11F);
            btn选择指纹.Location = new Point(483, 98);
            btn选择指纹.Name = "btn选择指纹";
            btn选择指纹.Size = new Size(80, 28);
            btn选择指纹.TabIndex = 14;
            btn选择指纹.Text = "选择...";
            btn选择指纹.Click += btn选择指纹_Click;
            // 
            // 缓存管理
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(739, 345);
            Controls.Add(groupBox1);
            Controls.Add(groupBox2);
            Name = "缓存管理";
            Text = "缓存管理";
            Load += 缓存管理_Load;
            groupBox1.ResumeLayout(false);
            contextMenuStrip1.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
