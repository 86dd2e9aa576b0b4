/*
 * Drives the 网站模板 view in the main form to export, import, generate titles for and save products,
 * then checks the stored results through 产品Api. Each test instance uses two category names with a
 * random suffix, and Dispose deletes both category directories. Private controls are reached by
 * reflection through 字段. Modal windows are handled by 等窗口, which is armed before the click that
 * opens them because that click blocks until they close.
 */
using System.IO;
using System.Reflection;
using IxriNor;
using MyChrom.Entity;

namespace WebAutomationHelper.Tests
{
    public class 网站模板Tests : IDisposable
    {
        // 产品库在程序目录的 Data\产品管理 下；测试只用自己的两个分类，结束时删掉
        readonly string 分类A = "测试A" + Guid.NewGuid().ToString("N").Substring(0, 6);
        /// <summary>
        /// Six hex characters of a fresh GUID keep these names from clashing with real categories
        /// or another run.
        /// </summary>
        readonly string 分类B = "测试B" + Guid.NewGuid().ToString("N").Substring(0, 6);

        /// <summary>
        /// Takes a category's directory as the parent of the path that 产品Api gives for a product in
        /// it.
        /// </summary>
        static string 分类目录(string 分类) => Path.GetDirectoryName(产品Api.Get产品目录(分类, "x"));

        /// <summary>
        /// xunit creates a new instance for each test and disposes it afterwards, so each test's
        /// categories are removed recursively.
        /// </summary>
        public void Dispose()
        {
            foreach (var 目录 in new[] { 分类目录(分类A), 分类目录(分类B) })
                if (Directory.Exists(目录)) Directory.Delete(目录, true);
        }

        /// <summary>
        /// A wrong field name makes GetField return null and fails with a NullReferenceException.
        /// </summary>
        static T 字段<T>(object 对象, string 名称) =>
            (T)对象.GetType().GetField(名称, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(对象);

        // 由主窗口的入口打开网站模板
        static 网站模板 打开模板(Form 主窗口)
        {
            // DoEvents processes pending messages so that the view the click adds can be found by
            // name.
            主窗口.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Text == "网站模板").PerformClick();
            Application.DoEvents();
            return (网站模板)主窗口.Controls.Find("网站模板", true).Single();
        }

        static TreeNode 节点(TreeNodeCollection 节点集, string 文字) => 节点集.Cast<TreeNode>().Single(n => n.Text == 文字);

        // 下一个模态窗口出现时对它操作（Mono 的文件对话框是 DialogForm）
        static void 等窗口(Func<Form, bool> 是它, Action<Form> 操作)
        {
            var 计时器 = new System.Windows.Forms.Timer { Interval = 100 };
            计时器.Tick += (s, e) =>
            {
                // Checks every 100 ms. The timer is disposed before the action, so the action runs
                // only once, on the first matching form.
                var 窗口 = Application.OpenForms.Cast<Form>().FirstOrDefault(是它);
                if (窗口 == null) return;
                计时器.Dispose();
                操作(窗口);
            };
            计时器.Start();
        }

        /// <summary>
        /// Types the path into the dialog's editable combo box and presses its accept button.
        /// </summary>
        static void 文件对话框填入(string 路径) => 等窗口(f => f.GetType().Name == "DialogForm", 对话框 =>
        {
            对话框.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = 路径;
            ((Button)对话框.AcceptButton).PerformClick();
        });

        [Fact]
        public void 导出产品后导入到另一分类()
        {
            // The fields contain a placeholder tag, a percent sign, a newline, brackets and a URL,
            // so the round trip shows that each survives export and import.
            var 原 = new 产品
            {
                Cp_TypeName = 分类A, CP_ChanPinMingCheng = "不锈钢管", CP_ChanPinMoBan = "<p>[当前标题] 100%</p>",
                CP_ChanPinBiaoTi = "【不锈钢管】【304】\n【精密钢管】【316】", CP_Fujia1 = "http://127.0.0.1/a.mp4"
            };
            Assert.True(产品Api.SaveCp(原));
            // Category B must exist on disk to appear as a tree node.
            Directory.CreateDirectory(分类目录(分类B));
            string 文件 = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");

            var 消息 = 界面Helper.运行(() => new SharpBrowser.MainForm(), 主窗口 =>
            {
                var 模板 = 打开模板(主窗口);
                var 树 = 字段<TreeView>(模板, "treeView2");
                树.SelectedNode = 节点(节点(树.Nodes, 分类A).Nodes, "不锈钢管");
                // Armed before the export click, because that click opens the file dialog modally.
                文件对话框填入(文件);
                字段<ToolStripMenuItem>(模板, "导出产品ToolStripMenuItem").PerformClick();

                树.SelectedNode = 节点(树.Nodes, 分类B);
                文件对话框填入(文件);
                字段<ToolStripMenuItem>(模板, "导入产品ToolStripMenuItem").PerformClick();
                // Single throws unless the imported product now shows under category B.
                节点(节点(树.Nodes, 分类B).Nodes, "不锈钢管");
                主窗口.Close();
            });

            File.Delete(文件);
            // The import message must report one success.
            Assert.Contains(消息, m => m.Contains("成功: 1 个"));
            var 导入 = 产品Api.LoadCp(分类B, "不锈钢管");
            Assert.Equal(原.CP_ChanPinMoBan, 导入.CP_ChanPinMoBan);
            Assert.Equal(原.CP_ChanPinBiaoTi, 导入.CP_ChanPinBiaoTi);
            Assert.Equal(原.CP_Fujia1, 导入.CP_Fujia1);
        }

        [Fact]
        public void 导入未经编码的字母数字字段_原样保存()
        {
            Directory.CreateDirectory(分类目录(分类B));
            string 文件 = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            // Writes raw JSON whose values are plain letters and digits. Import must store them
            // unchanged.
            File.WriteAllText(文件, "{\"CP_ChanPinMingCheng\":\"Pipe\",\"CP_ChanPinXingHao\":\"DN50\"}");

            界面Helper.运行(() => new SharpBrowser.MainForm(), 主窗口 =>
            {
                var 模板 = 打开模板(主窗口);
                var 树 = 字段<TreeView>(模板, "treeView2");
                树.SelectedNode = 节点(树.Nodes, 分类B);
                文件对话框填入(文件);
                字段<ToolStripMenuItem>(模板, "导入产品ToolStripMenuItem").PerformClick();
                主窗口.Close();
            });

            File.Delete(文件);
            Assert.Equal("DN50", 产品Api.LoadCp(分类B, "Pipe").CP_ChanPinXingHao);
        }

        [Fact]
        public void 按匹配表达生成标题_编辑模板后保存()
        {
            Assert.True(产品Api.SaveCp(new 产品 { Cp_TypeName = 分类A, CP_ChanPinMingCheng = "钢管" }));

            界面Helper.运行(() => new SharpBrowser.MainForm(), 主窗口 =>
            {
                var 模板 = 打开模板(主窗口);
                var 树 = 字段<TreeView>(模板, "treeView2");
                树.SelectedNode = 节点(节点(树.Nodes, 分类A).Nodes, "钢管");
                字段<ToolStripMenuItem>(模板, "查看ToolStripMenuItem").PerformClick();

                // Each line of a box is one option. Two keywords × one model × one purpose × two
                // cities gives the 4 titles asserted below.
                字段<RichTextBox>(模板, "关键词").Text = "不锈钢无缝钢管\n精密不锈钢管";
                字段<RichTextBox>(模板, "型号").Text = "304L";
                字段<RichTextBox>(模板, "用途").Text = "化工流体输送专用";
                字段<RichTextBox>(模板, "城市").Text = "上海\n广州";
                字段<TextBox>(模板, "标题匹配格式").Text = "【关键词】 【型号】【用途】【城市】";
                // Each 【name】 in the pattern is replaced by a value and kept in brackets. For
                // example, 精密不锈钢管 with 广州 gives 【精密不锈钢管】 【304L】【化工流体输送专用】【广州】.
                字段<Button>(模板, "高级模式生成").PerformClick();

                // 产品模板在 HTML 源码窗口中编辑，从标签菜单插入 [当前标题]
                等窗口(f => f is HtmlSourceViewerForm, 窗口 =>
                {
                    var 源码 = 字段<RichTextBox>(窗口, "htmlTextBox");
                    源码.Text = "<h1></h1>";
                    // Puts the caret at 4, between <h1> and </h1>, so the inserted tag lands
                    // inside the heading.
                    源码.SelectionStart = 4;
                    // The 当前标题 item is two submenu levels below the top menu items.
                    字段<ContextMenuStrip>(窗口, "contextMenu").Items.Cast<ToolStripMenuItem>()
                        .SelectMany(i => i.DropDownItems.OfType<ToolStripMenuItem>()).SelectMany(i => i.DropDownItems.OfType<ToolStripMenuItem>())
                        .First(i => i.Text == "当前标题").PerformClick();
                    字段<Button>(窗口, "btnOK").PerformClick();
                });
                // The source window is awaited before this click, and Button3 then saves the
                // product.
                字段<Button>(模板, "button1").PerformClick();
                字段<Button>(模板, "Button3").PerformClick();
                主窗口.Close();
            });

            var cp = 产品Api.LoadCp(分类A, "钢管");
            Assert.Equal("<h1>[当前标题]</h1>", cp.CP_ChanPinMoBan);
            var 标题 = cp.CP_ChanPinBiaoTi.Split('\n');
            Assert.Equal(4, 标题.Length);
            Assert.Contains("【精密不锈钢管】 【304L】【化工流体输送专用】【广州】", 标题);
            // 执行器切换标题时按保存的匹配表达拆出各部分
            var 当前 = 产品Api.ExpressTitle(产品Api.GetRandTtile(cp), cp.CP_Regx);
            Assert.Contains(当前.CP_NowGuanJianCi, new[] { "不锈钢无缝钢管", "精密不锈钢管" });
            Assert.Contains(当前.CP_NowGuangChengShi, new[] { "上海", "广州" });
            Assert.Equal("304L", 当前.CP_NowPinXingHao);
        }

        [Fact]
        public void 未授权时保存第二个新产品受限_已有产品照常保存()
        {
            // 未授权只能有 1 个产品
            Assert.True(产品Api.SaveCp(new 产品 { Cp_TypeName = 分类A, CP_ChanPinMingCheng = "钢管" }));

            var 消息 = 界面Helper.运行(() => new SharpBrowser.MainForm(), 主窗口 =>
            {
                var 模板 = 打开模板(主窗口);
                var 树 = 字段<TreeView>(模板, "treeView2");
                树.SelectedNode = 节点(节点(树.Nodes, 分类A).Nodes, "钢管");
                字段<ToolStripMenuItem>(模板, "查看ToolStripMenuItem").PerformClick();
                // Saving under the new name 铜管 would add a second product, which the limit refuses
                // with the first message. Saving again under 钢管 updates the existing product and
                // gives the second message.
                字段<TextBox>(模板, "产品名称").Text = "铜管";
                字段<Button>(模板, "Button3").PerformClick();
                字段<TextBox>(模板, "产品名称").Text = "钢管";
                字段<RichTextBox>(模板, "型号").Text = "304";
                字段<Button>(模板, "Button3").PerformClick();
                主窗口.Close();
            });

            // Exactly two message boxes must appear, in this order.
            Assert.Equal(2, 消息.Count);
            Assert.StartsWith("未授权用户最多只能添加1个产品", 消息[0]);
            Assert.Equal("产品已保存！", 消息[1]);
            // The refused product must not have been written.
            Assert.False(产品Api.ProductExists(分类A, "铜管"));
            Assert.Equal("304", 产品Api.LoadCp(分类A, "钢管").CP_ChanPinXingHao);
        }
    }
}
