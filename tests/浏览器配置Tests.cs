using System.IO;
using System.Reflection;
using MyChrom.Plugins;
using 网页自动化助手.代理IP;

namespace WebAutomationHelper.Tests
{
    public class 浏览器配置Tests
    {
        [Fact]
        public void 代理行解析()
        {
            var p = ProxyStringParser.Parse(" 10.0.0.5|8080|user|pass ");
            Assert.Equal(("10.0.0.5", 8080, "user", "pass"), (p.Host, p.Port, p.Username, p.Password));
            Assert.Equal("", ProxyStringParser.Parse("proxy.local|3128").Username);
            foreach (var 坏行 in new[] { "", "10.0.0.5", "10.0.0.5|abc", "10.0.0.5|70000", "|8080", "a|1|b|c|d" })
                Assert.Null(ProxyStringParser.Parse(坏行));
        }

        [Fact]
        public void 删除勾选的缓存文件夹()
        {
            string 根 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cache");
            foreach (var 名 in new[] { "甲", "乙", "丙" }) Directory.CreateDirectory(Path.Combine(根, 名, "Default"));

            var 剩余 = new List<string>();
            界面Helper.运行(() => new 缓存管理(), 窗体 =>
            {
                var 列表 = 窗体.Controls.Find("listView1", true).OfType<ListView>().Single();
                foreach (ListViewItem 项 in 列表.Items) 项.Checked = 项.SubItems[1].Text != "丙";
                // 确认框答「是」
                var 计时器 = new System.Windows.Forms.Timer { Interval = 20 };
                计时器.Tick += (s, e) =>
                {
                    foreach (var 框 in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToArray())
                        框.DialogResult = DialogResult.Yes;
                };
                计时器.Start();
                列表.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "删除全部勾选项").PerformClick();
                计时器.Dispose();
                剩余.AddRange(列表.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
                窗体.Close();
            });

            Assert.False(Directory.Exists(Path.Combine(根, "甲")) || Directory.Exists(Path.Combine(根, "乙")));
            Assert.Contains("丙", 剩余);
            Assert.DoesNotContain("甲", 剩余);
        }
    }
}
