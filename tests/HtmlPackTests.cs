/*
 * Exercises HTML filtering in two ways: directly through HtmlFilterEngine, and through the
 * HtmlPack control hosted in a real form. The filter tests pass comma-separated rule numbers in
 * RemoveHtmlFilter.Indexs and compare the exact output. The UI tests load a URL and HTML with
 * SetUrlAndHtml, find child controls by name, press buttons with PerformClick and read the result
 * boxes or the tree. Each UI test gets a fresh form and control from 在窗口中.
 */
using System.Drawing;
using HtmlAgilityPack;
using 网页自动化助手.动作.数据处理.工具类.过滤器;

namespace WebAutomationHelper.Tests
{
    public class HtmlPackTests
    {
        /// <summary>
        /// Searches the whole control tree by name and takes the first match. It throws if no
        /// control has that name or if the match is not of type T, so a renamed designer control
        /// fails loudly.
        /// </summary>
        static T 控件<T>(Control pack, string name) where T : Control => (T)pack.Controls.Find(name, true)[0];

        /// <summary>
        /// The form is shown and DoEvents is pumped before the action runs, so handles and docking
        /// layout exist when buttons are clicked. The using block disposes the form and the
        /// HtmlPack after each test.
        /// </summary>
        static void 在窗口中(Action<HtmlPack.HtmlPack> 操作)
        {
            using (var form = new Form { Size = new Size(1300, 800) })
            {
                var pack = new HtmlPack.HtmlPack { Dock = DockStyle.Fill };
                form.Controls.Add(pack);
                form.Show();
                Application.DoEvents();
                操作(pack);
            }
        }

        /// <summary>
        /// Each row is rule numbers, input and exact expected output; for example "13,4" applies
        /// two rules in one call and must turn the two-paragraph input into the single line "a b
        /// c".
        /// </summary>
        [Theory]
        [InlineData("0", "<p>看<a href=\"/x\">链接</a></p>", "<p>看链接</p>")]
        [InlineData("10", "<div>正文<script>var a = '<b>';</script></div>", "<div>正文</div>")]
        [InlineData("13,4", "<p>a&nbsp;&nbsp;b</p>\n<p>c</p>", "a b c")]
        [InlineData("23", "<html><style>p{}</style><!-- 注释 --><p>只留文字</p></html>", "只留文字")]
        public void 过滤引擎按规则号过滤(string indexs, string html, string expected)
        {
            Assert.Equal(expected, new HtmlFilterEngine().ApplyFilters(html, new RemoveHtmlFilter { Indexs = indexs }, null));
        }

        [Fact]
        public void 过滤引擎遇到不存在的规则号报出序号()
        {
            // Rule 0 is valid and 42 is not, so the exception's FilterIndex must name the failing
            // number rather than its position in the list.
            var ex = Assert.Throws<HtmlFilterException>(() =>
                new HtmlFilterEngine().ApplyFilters("<a>x</a>", new RemoveHtmlFilter { Indexs = "0,42" }, null));
            Assert.Equal(42, ex.FilterIndex);
        }

        [Fact]
        public void 测试过滤按勾选的规则显示结果()
        {
            在窗口中(pack =>
            {
                pack.SetUrlAndHtml("http://127.0.0.1/", "<div><img src=\"a.png\"><span>文字</span></div>");
                var 规则 = 控件<CheckedListBox>(pack, "chklbRemoveHtmlFilter");
                // Checks the label of item 9 first, so that a reordered rule list fails here and
                // not as a confusing result further on.
                Assert.Equal("图像 <img>", 规则.Items[9]);
                规则.SetItemChecked(9, true);
                规则.SetItemChecked(7, true);
                控件<Button>(pack, "button1").PerformClick();
                string 结果 = 控件<RichTextBox>(pack, "ResultHtml").Text;
                // Two rules are ticked (9 and 7), so the summary line must count 2, and the
                // filtered HTML follows the summary at the end of the box.
                Assert.Contains("已应用 2 个规则", 结果);
                Assert.EndsWith("<div>文字</div>", 结果);
            });
        }

        /// <summary>
        /// Plain JSON and the same object wrapped in a jsonp(...) call must give identical
        /// two-space-indented output. Line endings are normalised so the check does not depend on
        /// how the RichTextBox stores newlines.
        /// </summary>
        [Theory]
        [InlineData("{\"a\":1,\"b\":[true,null]}")]
        [InlineData("jsonp({\"a\":1,\"b\":[true,null]});")]
        public void JSON格式化输出缩进结果(string json)
        {
            在窗口中(pack =>
            {
                pack.SetUrlAndHtml("", json);
                控件<Button>(pack, "button3").PerformClick();
                Assert.StartsWith("{\n  \"a\": 1,\n  \"b\": [\n    true,\n    null\n  ]\n}",
                    控件<RichTextBox>(pack, "JsonResult").Text.Replace("\r\n", "\n"));
            });
        }

        [Fact]
        public void 解析结构填充节点树_选择器只列匹配节点()
        {
            在窗口中(pack =>
            {
                pack.SetUrlAndHtml("", "<html><body><ul id=\"m\"><li>一</li><li class=\"on\">二</li></ul></body></html>");
                var 树 = 控件<TreeView>(pack, "treeViewHtmlStructure");
                控件<Button>(pack, "button2").PerformClick();
                // With an empty selector the tree has one root, <html>. Its first child is <body>
                // and body's first child is the <ul>. Text nodes appear quoted, and each node's
                // Tag carries the HtmlAgilityPack node.
                var html = Assert.Single(树.Nodes.Cast<TreeNode>());
                Assert.Equal("<html>", html.Text);
                var ul = html.Nodes[0].Nodes[0];
                Assert.Equal("<ul id=\"m\">", ul.Text);
                Assert.Equal("\"二\"", ul.Nodes[1].Nodes[0].Text);
                Assert.IsType<HtmlNode>(ul.Tag);

                var 路径 = 控件<RichTextBox>(pack, "HtmlPath");
                路径.ForeColor = Color.Black;
                路径.Text = "#m > li:nth-child(2), li.on";
                控件<Button>(pack, "button2").PerformClick();
                // Both selectors in the list match the same <li>, yet the tree shows it only once,
                // so the matches are merged rather than listed per selector.
                Assert.Equal("<li class=\"on\">", Assert.Single(树.Nodes.Cast<TreeNode>()).Text);
            });
        }
    }
}
