/*
 * Keeps a list of named fingerprint configurations in a JSON file under the application folder's
 * Data directory, and lets the user pick one of them in a dialog. The list box is filled from the
 * file when the form loads. Adding a name re-reads the file, rejects a blank or duplicate name,
 * appends the new entry, rewrites the whole file and selects the new item. Confirming, by button
 * or by double-click, stores the selected entry in SelectedFingerprint and sets DialogResult.OK,
 * which closes a modally shown dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace 网页自动化助手.浏览器指纹
{
    /// <summary>
    /// 指纹配置（随调度任务一同保存）
    /// </summary>
    public class 指纹配置
    {
        public string 配置名称 { get; set; } = "";

        /// <summary>
        /// The list box shows each item through ToString, so entries appear under their names.
        /// </summary>
        public override string ToString() => 配置名称;
    }

    /// <summary>
    /// 指纹选择窗口：配置列表保存在 Data\指纹配置.json，可新增后选择
    /// </summary>
    public class 指纹选择窗口 : Form
    {
        private readonly ListBox list指纹;
        private readonly Sunny.UI.UITextBox txt名称;

        public 指纹配置 SelectedFingerprint { get; private set; }

        public static string 存储路径 => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "指纹配置.json");

        public 指纹选择窗口()
        {
            Text = "选择指纹配置";
            ClientSize = new Size(400, 360);
            StartPosition = FormStartPosition.CenterParent;
            list指纹 = new ListBox { Dock = DockStyle.Fill };
            list指纹.DoubleClick += btn确定_Click;
            txt名称 = new Sunny.UI.UITextBox { Location = new Point(8, 8), Size = new Size(180, 30), Watermark = "新指纹配置名称" };
            var btn新增 = new Sunny.UI.UIButton { Text = "新增", Location = new Point(196, 8), Size = new Size(90, 30) };
            var btn确定 = new Sunny.UI.UIButton { Text = "确定", Location = new Point(294, 8), Size = new Size(90, 30) };
            btn新增.Click += btn新增_Click;
            btn确定.Click += btn确定_Click;
            var 操作栏 = new Panel { Dock = DockStyle.Top, Height = 46 };
            操作栏.Controls.AddRange(new Control[] { txt名称, btn新增, btn确定 });
            Controls.Add(list指纹);
            Controls.Add(操作栏);
            Load += (s, e) => list指纹.Items.AddRange(读取().ToArray());
        }

        /// <summary>
        /// Reads the disk on every call. A missing file, or JSON that deserializes to null, gives
        /// an empty list. Malformed JSON makes the deserializer throw.
        /// </summary>
        public static List<指纹配置> 读取() =>
            File.Exists(存储路径) ? JsonConvert.DeserializeObject<List<指纹配置>>(File.ReadAllText(存储路径)) ?? new List<指纹配置>() : new List<指纹配置>();

        private void btn新增_Click(object sender, EventArgs e)
        {
            string 名称 = txt名称.Text.Trim();
            // The list is read from the file rather than taken from the list box, so the duplicate
            // check and the rewrite also cover entries saved since this window loaded. Names are
            // trimmed and compared case-sensitively: " A " is stored as "A".
            var 列表 = 读取();
            if (名称.Length == 0 || 列表.Any(c => c.配置名称 == 名称))
            {
                MessageBox.Show("请输入一个未使用的配置名称", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            var 配置 = new 指纹配置 { 配置名称 = 名称 };
            列表.Add(配置);
            Directory.CreateDirectory(Path.GetDirectoryName(存储路径));
            File.WriteAllText(存储路径, JsonConvert.SerializeObject(列表, Formatting.Indented));
            // Items.Add returns the new item's index, and that index becomes the selection, so
            // pressing 确定 next picks the new entry.
            list指纹.SelectedIndex = list指纹.Items.Add(配置);
            txt名称.Text = "";
        }

        private void btn确定_Click(object sender, EventArgs e)
        {
            // With nothing selected, the dialog stays open and SelectedFingerprint keeps its
            // earlier value.
            if (!(list指纹.SelectedItem is 指纹配置 配置))
            {
                MessageBox.Show("请先选择一个指纹配置", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            SelectedFingerprint = 配置;
            DialogResult = DialogResult.OK;
        }
    }
}
