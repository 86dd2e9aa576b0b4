/*
 * A WinForms user control for a product library. It lists products from 产品Api as a two-level tree
 * of categories and product names, loads a chosen product into the edit boxes, and saves the boxes
 * back as a 产品. The title pattern, with placeholders such as 【城市】, is stored as a regex with named
 * groups and turned back into a pattern when shown. Titles are built by random picks from the
 * word-list boxes and kept only if short enough. The duplicate-word tools check each title line
 * against the words in 重复字符依据, and custom paint handlers draw the group boxes and combo border.
 */
using MyChrom.Entity;
using MyChrom.Entity.TemporaryData;
using MyChrom.Tool.LicenseSystem;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace IxriNor
{
    /// <summary>
    /// 产品模板：左侧按分类列出产品，右侧编辑产品字段、按匹配表达生成标题
    /// </summary>
    public partial class 网站模板 : UserControl
    {
        private SplitContainer splitContainer1;
        private UITreeView treeView2;
        private ContextMenuStrip contextMenuStrip1, contextMenuStrip3, 右键菜单;
        private ToolStripMenuItem 查看ToolStripMenuItem, 删除ToolStripMenuItem, 重载ToolStripMenuItem,
            导入导出ToolStripMenuItem, 导出产品ToolStripMenuItem, 导入产品ToolStripMenuItem, 过滤标题ToolStripMenuItem,
            解析标题ToolStripMenuItem, 去除重复词ToolStripMenuItem, 替换标题中重复词语ToolStripMenuItem, 产品数据ToolStripMenuItem,
            当前产品ToolStripMenuItem, 当前标题ToolStripMenuItem1, 当前关键词ToolStripMenuItem1, 当前用途ToolStripMenuItem2,
            当前型号ToolStripMenuItem1, 当前后缀ToolStripMenuItem1, 当前特性ToolStripMenuItem, 当前城市ToolStripMenuItem1,
            随机产品ToolStripMenuItem, 随机标题ToolStripMenuItem1, 随机关键词ToolStripMenuItem1, 随机用途ToolStripMenuItem1,
            随机型号ToolStripMenuItem1, 随机后缀ToolStripMenuItem1, 随机城市ToolStripMenuItem1, 随机特性ToolStripMenuItem1,
            随机网页链接ToolStripMenuItem, 随机图片链接ToolStripMenuItem1, 随机视频链接ToolStripMenuItem1, 文本信息ToolStripMenuItem1,
            附加二ToolStripMenuItem, 附加三ToolStripMenuItem, 附加四ToolStripMenuItem, 附加五ToolStripMenuItem,
            产品模板ToolStripMenuItem1, toolStripMenuItem2, 当前文章标题ToolStripMenuItem1, 当前文章内容ToolStripMenuItem,
            随机文章标题ToolStripMenuItem1, 随机文章内容ToolStripMenuItem1, 系统数据ToolStripMenuItem1, 当前时间ToolStripMenuItem1,
            随机数ToolStripMenuItem1, 随机小数ToolStripMenuItem1, 常用标签ToolStripMenuItem, 图片标签ToolStripMenuItem1,
            视频标签ToolStripMenuItem1, 循环变量ToolStripMenuItem1, 临时变量ToolStripMenuItem1, 临时变量1ToolStripMenuItem1,
            临时变量2ToolStripMenuItem1, 临时变量3ToolStripMenuItem1, 临时变量4ToolStripMenuItem1, 临时变量5ToolStripMenuItem1,
            临时变量6ToolStripMenuItem1, 临时变量7ToolStripMenuItem1, 临时变量8ToolStripMenuItem, 临时变量9ToolStripMenuItem1,
            临时变量10ToolStripMenuItem1;
        private UIPanel panelContent, panel2, panel1, panelToolbar;
        private TabControl TabControl1;
        private TabPage TabPage2, TabPage1, TabPage11, TabPage3, TabPage4, TabPage5, TabPage6, TabPage7, TabPage8,
            TabPage9, TabPage12, TabPage13;
        private GroupBox groupBox7, groupBox1, groupBox2, groupBox3, groupBox6, groupBox4, groupBox5, groupBox15,
            groupBox14, groupBox13, groupBox12, groupBox11, groupBox10, groupBox9, groupBox8, groupBox16;
        /// <summary>
        /// Each word-list box holds one entry per line; its Lines array is what title generation
        /// and the line counts in the group captions read.
        /// </summary>
        private UIRichTextBox ChatRichTextBox1, CP_ChanPinBiaoTi, 城市, 关键词, 型号, 后缀, 特性, 用途, 产品链接, 产品图片, 产品视频链接, 附加信息二,
            附加信息三, 附加信息四, 附加信息五, 附加信息六, 重复字符依据, 产品属性字段;
        private UICheckBox c6, c5, c4, c3, c2, c1;
        private WinHtmlEditor.HtmlEditor 产品模板;
        private Panel panel_标签快捷;
        private Button btn标签城市, btn标签关键词, btn标签型号, btn标签用途, btn标签特性, btn标签后缀, btn标签清空;
        private UIButton button1, 高级模式生成, Button4, Button2, Button3;
        private UILabel Label5, Label4, Label3, Label2, Label1;
        private UITextBox 生成长度, 生成数量, 标题匹配格式, 产品名称;
        private UIComboBox 产品分类;

        public 网站模板()
        {
            // Must run before the lines below, because treeView2 and panel_标签快捷 are created here.
            InitializeComponent();
            // 右键时选中所点的节点，右键菜单作用于它
            treeView2.NodeMouseClick += (s, e) => treeView2.SelectedNode = e.Node;
            // Each child of the panel is cast to Button, so the panel must hold only buttons; the
            // clear button gets the same handler and is told apart there.
            foreach (Button 按钮 in panel_标签快捷.Controls)
                按钮.Click += 标签按钮_Click;
        }

        /// <summary>
        /// 按 产品分类/产品名称 列出产品库
        /// </summary>
        private void LoadCp(bool 展开)
        {
            // Items.Clear below resets the combo, so the typed category is saved here and restored
            // at the end.
            string 当前分类 = 产品分类.Text;
            // Suppresses redraw while the tree is rebuilt, then EndUpdate repaints once.
            treeView2.BeginUpdate();
            treeView2.Nodes.Clear();
            产品分类.Items.Clear();
            // Each category becomes both a combo item and a root node; its products become level-1
            // nodes. The handlers here read a product's Parent.Text and Text, not its Tag.
            foreach (string 分类 in 产品Api.GetAllCategories(null))
            {
                产品分类.Items.Add(分类);
                TreeNode 分类节点 = treeView2.Nodes.Add(分类);
                foreach (string 名称 in 产品Api.GetProductsByCategory(分类, null))
                    分类节点.Nodes.Add(new TreeNode(名称) { Tag = "PRODUCT:" + 分类 + "|" + 名称 });
            }
            // Callers pass true after delete, reload and save, and false on first load.
            if (展开) treeView2.ExpandAll();
            treeView2.EndUpdate();
            产品分类.Text = 当前分类;
        }

        private void 卖铁日记_Load(object sender, EventArgs e)
        {
            // The first load shows the tree collapsed.
            LoadCp(false);
        }

        private void 显示产品(产品 cp)
        {
            产品分类.Text = cp.Cp_TypeName;
            产品名称.Text = cp.CP_ChanPinMingCheng;
            产品模板.BodyInnerHTML = cp.CP_ChanPinMoBan;
            产品图片.Text = cp.CP_ChanPinTuPian;
            关键词.Text = cp.CP_ChanPinGuanJianCi;
            CP_ChanPinBiaoTi.Text = cp.CP_ChanPinBiaoTi;
            型号.Text = cp.CP_ChanPinXingHao;
            城市.Text = cp.CP_TuiGuangChengShi;
            用途.Text = cp.CP_ChanPinYongTu;
            后缀.Text = cp.CP_ChanPinHouZhui;
            特性.Text = cp.CP_ChanPinTeXing;
            产品链接.Text = cp.CP_TuiGuangDiZhi;
            // The pattern box changes only when CP_Regx is non-empty, so a product without one
            // leaves the previous pattern in place.
            if (!string.IsNullOrEmpty(cp.CP_Regx)) 标题匹配格式.Text = 正则转格式(cp.CP_Regx);
            产品视频链接.Text = cp.CP_Fujia1;
            附加信息二.Text = cp.CP_Fujia2;
            附加信息三.Text = cp.CP_Fujia3;
            附加信息四.Text = cp.CP_Fujia4;
            附加信息五.Text = cp.CP_Fujia5;
            附加信息六.Text = cp.CP_Fujia6;
            重复字符依据.Text = cp.CP_String;
            产品属性字段.Text = cp.CP_ShuXing;
            // The title count is set directly here; the other group captions update through their
            // TextChanged handlers.
            groupBox7.Text = "标题:" + CP_ChanPinBiaoTi.Lines.Length;
        }

        /// <summary>
        /// Reverse of 显示产品: only category and name are trimmed, and the pattern is turned into a
        /// regex before storing.
        /// </summary>
        private 产品 取产品() => new 产品
        {
            Cp_TypeName = 产品分类.Text.Trim(),
            CP_ChanPinMingCheng = 产品名称.Text.Trim(),
            CP_ChanPinMoBan = 产品模板.BodyInnerHTML,
            CP_ChanPinTuPian = 产品图片.Text,
            CP_ChanPinGuanJianCi = 关键词.Text,
            CP_ChanPinBiaoTi = CP_ChanPinBiaoTi.Text,
            CP_ChanPinXingHao = 型号.Text,
            CP_TuiGuangChengShi = 城市.Text,
            CP_ChanPinYongTu = 用途.Text,
            CP_ChanPinHouZhui = 后缀.Text,
            CP_ChanPinTeXing = 特性.Text,
            CP_TuiGuangDiZhi = 产品链接.Text,
            CP_Regx = 格式转正则(标题匹配格式.Text),
            CP_Fujia1 = 产品视频链接.Text,
            CP_Fujia2 = 附加信息二.Text,
            CP_Fujia3 = 附加信息三.Text,
            CP_Fujia4 = 附加信息四.Text,
            CP_Fujia5 = 附加信息五.Text,
            CP_Fujia6 = 附加信息六.Text,
            CP_String = 重复字符依据.Text,
            CP_ShuXing = 产品属性字段.Text
        };

        // 匹配表达里的【词表】存为同名命名组（CP_Regx），产品Api.ExpressTitle 据此从标题拆出各部分
        private static string 格式转正则(string 格式) =>
            Regex.Replace(Regex.Escape(格式), "【(关键词|用途|城市|特性|后缀|型号)】", "【(?<$1>[^】]*)】");

        /// <summary>
        /// Undoes 格式转正则. Example: "【关键词】 【城市】" escapes to "【关键词】\ 【城市】", then becomes
        /// "【(?&lt;关键词&gt;[^】]*)】\ 【(?&lt;城市&gt;[^】]*)】". Here each group collapses back to its
        /// name (\w matches Chinese letters) and Unescape turns "\ " back into a space.
        /// </summary>
        private static string 正则转格式(string 正则) =>
            Regex.Unescape(Regex.Replace(正则, @"\(\?<(\w+)>\[\^】]\*\)", "$1"));

        /// <summary>
        /// Only level-1 nodes are products; a category node or no selection gives a warning and
        /// null, and callers return at once.
        /// </summary>
        private TreeNode 选中产品节点()
        {
            TreeNode 节点 = treeView2.SelectedNode;
            if (节点 == null || 节点.Level != 1)
            {
                MessageBox.Show("请选择产品节点！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            return 节点;
        }

        private void 查看ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode 节点 = 选中产品节点();
            if (节点 == null) return;
            // Looks the product up by category (parent text) and name (node text); null means
            // nothing was found.
            产品 cp = 产品Api.LoadCp(节点.Parent.Text, 节点.Text);
            if (cp == null)
            {
                MessageBox.Show("找不到产品目录：\n分类：" + 节点.Parent.Text + "\n产品：" + 节点.Text, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            显示产品(cp);
        }

        private void 删除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode 节点 = 选中产品节点();
            if (节点 == null) return;
            if (MessageBox.Show("确定删除产品“" + 节点.Text + "”？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            // Deletes the product's folder and everything in it, skips the delete if the folder is
            // gone, then rebuilds the tree.
            string 目录 = 产品Api.Get产品目录(节点.Parent.Text, 节点.Text);
            if (Directory.Exists(目录)) Directory.Delete(目录, true);
            LoadCp(true);
        }

        private void 重载ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LoadCp(true);
        }

        // 普通模式：按匹配表达从各词表随机取词，只按长度限制筛选
        private void Button4_Click(object sender, EventArgs e)
        {
            // Convert.ToInt32 throws on non-numeric text in either box.
            int 长度 = Convert.ToInt32(生成长度.Text);
            int 数量 = Convert.ToInt32(生成数量.Text);
            var 词表 = new Dictionary<string, List<string>>
            {
                ["关键词"] = 关键词.Lines.ToList(), ["用途"] = 用途.Lines.ToList(), ["城市"] = 城市.Lines.ToList(),
                ["特性"] = 特性.Lines.ToList(), ["后缀"] = 后缀.Lines.ToList(), ["型号"] = 型号.Lines.ToList()
            };
            var 标题 = new List<string>();
            // 数量 counts attempts, not results: an attempt can be dropped by the length check, and
            // Distinct below removes repeats.
            for (int i = 0; i < 数量; i++)
            {
                string text = 标题匹配格式.Text;
                foreach (var 表 in 词表)
                {
                    // Blank lines are ignored; if a list has no words, its placeholder is replaced
                    // by an empty string, brackets included.
                    var 词 = 表.Value.Where(w => w.Trim().Length > 0).ToList();
                    // The chosen word stays inside 【】 so the title can still be split apart by the
                    // pattern regex.
                    text = text.Replace("【" + 表.Key + "】", 词.Count > 0 ? "【" + B2BPoster.dll.Helper.RandHelper.GetRandFromList(词) + "】" : "");
                }
                // Length is the byte count under Encoding.Default after brackets and spaces are
                // removed, so one character can count as more than one byte.
                if (Encoding.Default.GetByteCount(text.Replace("【", "").Replace("】", "").Replace(" ", "").Trim()) <= 长度)
                    标题.Add(text);
            }
            // Identical titles from different attempts are merged, so there can be fewer titles
            // than 数量.
            CP_ChanPinBiaoTi.Lines = 标题.Distinct().ToArray();
            groupBox7.Text = "标题:" + CP_ChanPinBiaoTi.Lines.Length;
        }

        // 清空当前产品的内容（保留分类），以录入新产品
        private void Button2_Click(object sender, EventArgs e)
        {
            // Only the category is kept; every other box takes the new object's values.
            显示产品(new 产品 { Cp_TypeName = 产品分类.Text });
        }

        private void Button3_Click(object sender, EventArgs e)
        {
            // Name is checked before category; either one empty stops the save.
            产品 cp = 取产品();
            if (string.IsNullOrEmpty(cp.CP_ChanPinMingCheng))
            {
                MessageBox.Show("产品名称不能为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (string.IsNullOrEmpty(cp.Cp_TypeName))
            {
                MessageBox.Show("产品分类不能为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The licence check runs only for a product that does not exist yet, because && stops
            // before CanAddProduct. Saving over an existing product skips it, and "is var" keeps
            // the result so its message can be shown.
            if (!产品Api.ProductExists(cp.Cp_TypeName, cp.CP_ChanPinMingCheng) && FeatureLicenseChecker.CanAddProduct() is var 授权 && !授权.Allowed)
            {
                FeatureLicenseChecker.ShowLicenseLimitMessage(授权.Message);
                return;
            }
            // On failure the tree is not reloaded and the boxes keep their contents.
            if (!产品Api.SaveCp(cp))
            {
                MessageBox.Show("保存失败！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            LoadCp(true);
            MessageBox.Show("产品已保存！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void 标签按钮_Click(object sender, EventArgs e)
        {
            // The clear button empties the pattern; any other button adds its own caption to the
            // end.
            if (sender == btn标签清空) 标题匹配格式.Text = "";
            else 标题匹配格式.Text += ((Button)sender).Text;
        }

        // 重复字符依据每行一个词：标题中出现两次及以上的词
        private List<string> 重复词(string 标题) => 重复字符依据.Lines.Select(w => w.Trim())
            .Where(w => w.Length > 0 && 标题.IndexOf(w, StringComparison.Ordinal) != 标题.LastIndexOf(w, StringComparison.Ordinal)).Distinct().ToList();

        /// <summary>
        /// Replaces the title box and updates the count in its caption.
        /// </summary>
        private void 设置标题(IEnumerable<string> 标题)
        {
            CP_ChanPinBiaoTi.Lines = 标题.ToArray();
            groupBox7.Text = "标题:" + CP_ChanPinBiaoTi.Lines.Length;
        }

        // 去掉含重复词的标题
        private void 过滤标题ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A title stays only if no word from 重复字符依据 appears twice. The check compares the
            // first and last ordinal positions: in "红色杯子红色" the word 红色 is at 0 and 4, so that
            // title is removed.
            设置标题(CP_ChanPinBiaoTi.Lines.Where(t => 重复词(t).Count == 0));
        }

        // 按匹配表达拆解光标所在的标题
        private void 解析标题ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var 行 = CP_ChanPinBiaoTi.Lines;
            // Works on the line that holds the caret, not on any selection.
            int 序号 = CP_ChanPinBiaoTi.GetLineFromCharIndex(CP_ChanPinBiaoTi.SelectionStart);
            // Stops if the caret is past the last line or the line is blank.
            if (序号 >= 行.Length || 行[序号].Trim().Length == 0) return;
            // Uses the pattern box as it is now, not the CP_Regx saved with the product.
            临时标题 t = 产品Api.ExpressTitle(行[序号], 格式转正则(标题匹配格式.Text));
            ChatRichTextBox1.Text = "标题：" + t.CP_NowPinBiaoTi + "\n关键词：" + t.CP_NowGuanJianCi + "\n型号：" + t.CP_NowPinXingHao
                + "\n用途：" + t.CP_NowPinYongTu + "\n城市：" + t.CP_NowGuangChengShi + "\n特性：" + t.CP_NowPinTeXing + "\n后缀：" + t.CP_NowPinHouZhui;
        }

        private void 去除重复词ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Lists only titles that have duplicates, each as "title → word1、word2".
            ChatRichTextBox1.Lines = CP_ChanPinBiaoTi.Lines.Select(t => new { t, 词 = 重复词(t) }).Where(x => x.词.Count > 0)
                .Select(x => x.t + " → " + string.Join("、", x.词)).ToArray();
        }

        // 每个重复词只留第一次出现
        private void 替换标题中重复词语ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The duplicate list is worked out once from the original title, before any words are
            // removed.
            设置标题(CP_ChanPinBiaoTi.Lines.Select(t =>
            {
                foreach (string w in 重复词(t))
                {
                    // Keeps the text up to the end of the first occurrence and removes every later
                    // one. Example: "红色杯子红色" with 红色 gives 尾 = 2, so the result is "红色" + "杯子红色"
                    // with 红色 removed, which is "红色杯子".
                    int 尾 = t.IndexOf(w, StringComparison.Ordinal) + w.Length;
                    t = t.Substring(0, 尾) + t.Substring(尾).Replace(w, "");
                }
                return t;
            }));
        }

        /// <summary>
        /// These handlers show each word list's line count, including blank lines, in its group
        /// caption.
        /// </summary>
        private void CP_TuiGuangChengShi_TextChanged(object sender, EventArgs e) => groupBox1.Text = "城市:" + 城市.Lines.Length;
        private void CP_ChanPinGuanJianCi_TextChanged(object sender, EventArgs e) => groupBox2.Text = "关键词:" + 关键词.Lines.Length;
        private void CP_ChanPinXingHao_TextChanged(object sender, EventArgs e) => groupBox3.Text = "型号:" + 型号.Lines.Length;
        private void CP_ChanPinHouZhui_TextChanged(object sender, EventArgs e) => groupBox6.Text = "后缀:" + 后缀.Lines.Length;
        private void CP_ChanPinTeXing_TextChanged(object sender, EventArgs e) => groupBox4.Text = "特性:" + 特性.Lines.Length;
        private void CP_ChanPinYongTu_TextChanged(object sender, EventArgs e) => groupBox5.Text = "用途:" + 用途.Lines.Length;

        // 分组框：浅灰边框，蓝色标题
        private void GroupBox_Paint(object sender, PaintEventArgs e)
        {
            GroupBox box = (GroupBox)sender;
            SizeF 字 = e.Graphics.MeasureString(box.Text, box.Font);
            // Painting everything here replaces the default group box look.
            e.Graphics.Clear(box.BackColor);
            using (Pen 笔 = new Pen(Color.FromArgb(230, 230, 230)))
                e.Graphics.DrawRectangle(笔, 0, 字.Height / 2, box.Width - 1, box.Height - 字.Height / 2 - 1);
            using (SolidBrush 底 = new SolidBrush(box.BackColor))
                e.Graphics.FillRectangle(底, 6, 0, 字.Width, 字.Height);
            using (SolidBrush 刷 = new SolidBrush(Color.FromArgb(0, 122, 204)))
                e.Graphics.DrawString(box.Text, box.Font, 刷, 6, 0);
        }

        private void ComboBox_Paint(object sender, PaintEventArgs e)
        {
            Control 框 = (Control)sender;
            // Draws a blue border one pixel inside the control edges.
            using (Pen 笔 = new Pen(Color.FromArgb(0, 122, 204)))
                e.Graphics.DrawRectangle(笔, 0, 0, 框.Width - 1, 框.Height - 1);
        }

        /// <summary>
        /// Forces a repaint on resize, so the border is redrawn at the new size.
        /// </summary>
        private void ComboBox_Resize(object sender, EventArgs e)
        {
            ((Control)sender).Invalidate();
        }
    }
}
