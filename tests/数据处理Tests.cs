/*
 * Checks the data-processing rules. Each rule is loaded by name from a stored object with JSON
 * parameters, and 数据处理执行器.执行 applies the loaded chain to a text. The chain is also round-tripped
 * through Newtonsoft.Json in its stored form. The rule editor window is driven through a private
 * subclass that reaches its protected panel, build and click members.
 */
using Newtonsoft.Json;
using WebAction.实体类;
using WebAction.数据处理;

namespace WebAutomationHelper.Tests
{
    public class 数据处理Tests
    {
        /// <summary>
        /// Worked cases: with one capture group and 取第几项 0 every match contributes its group,
        /// giving "12" and "34" on separate lines. 分词去重复 keeps the first occurrence of each listed
        /// word and drops later repeats, so 苹果香蕉苹果梨香蕉 becomes 苹果香蕉梨. An unknown rule name leaves
        /// the text unchanged.
        /// </summary>
        [Theory]
        [InlineData("字符替换", "{\"替换前\":\"a\",\"替换后\":\"b\"}", "aXa", "bXb")]
        [InlineData("字符截取", "{\"截取长度\":3}", "abcdef", "abc")]
        [InlineData("长度限制", "{\"最大长度\":2}", "abcdef", "ab")]
        [InlineData("字符前追加", "{\"追加文字\":\"<\"}", "x", "<x")]
        [InlineData("字符后追加", "{\"追加文字\":\">\"}", "x", "x>")]
        [InlineData("每一行前追加", "{\"追加文字\":\"- \"}", "a\nb", "- a\n- b")]
        [InlineData("每一行后追加", "{\"追加文字\":\";\"}", "a\nb", "a;\nb;")]
        [InlineData("字符正则表达式提取", "{\"表达式\":\"id=(\\\\d+)\",\"取第几项\":0}", "id=12 id=34", "12\n34")]
        [InlineData("批量过滤", "{\"过滤词集合\":[\"广告\",\"推广\"]}", "好文 广告 推广 内容", "好文 内容")]
        [InlineData("分词去重复", "{\"分词集合\":[\"苹果\",\"香蕉\",\"西瓜\"]}", "苹果香蕉苹果梨香蕉", "苹果香蕉梨")]
        [InlineData("HTML过滤", "{\"过滤标签序号\":\"0,4\"}", "<p><a href='x'>链接</a>文字</p><b>粗</b>", "链接文字<b>粗</b>")]
        [InlineData("条件映射", "{\"条件列表\":[{\"判断条件\":\"包含\",\"判断值\":\"缺货\",\"返回值\":\"0\",\"否则返回值\":\"1\"}]}", "本商品缺货", "0")]
        [InlineData("条件映射", "{\"条件列表\":[{\"判断条件\":\"包含\",\"判断值\":\"缺货\",\"返回值\":\"0\",\"否则返回值\":\"1\"}]}", "有货", "1")]
        [InlineData("转大写", "", "abc", "ABC")]
        [InlineData("提取连接", "", "见 https://a.com/x 和 http://b.cn", "https://a.com/x\nhttp://b.cn")]
        [InlineData("去除连接", "", "<img src=\"http://a.com/x.jpg\">见 http://b.cn 文", "<img src=\"http://a.com/x.jpg\">见  文")]
        [InlineData("提取连接", "", "<img src=\"http://a.com/x.jpg\">", "http://a.com/x.jpg")]
        [InlineData("获取图片链接", "", "<p><img src=\"http://a.com/x.jpg\"></p>", "http://a.com/x.jpg")]
        [InlineData("不存在的规则", "", "原样", "原样")]
        public void 规则按名称加载并处理文本(string 规则名称, string 参数JSON, string 输入, string 期望)
        {
            var 规则 = 数据处理执行器.从存储对象加载(new List<规则存储对象> { new 规则存储对象 { 规则名称 = 规则名称, 参数JSON = 参数JSON } });
            // Normalising Environment.NewLine to \n lets the expected values be written with \n on
            // any platform.
            Assert.Equal(期望, 数据处理执行器.执行(规则, 输入).Replace(Environment.NewLine, "\n"));
        }

        [Fact]
        public void 规则链随步骤保存后按顺序执行()
        {
            // 与步骤序列化器相同的类型名设置
            var 设置 = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects };
            // Two rules in order: replace a with b, then uppercase.
            var 原 = new 数据处理规则集合();
            原.规则列表.Add(new 规则存储对象 { 规则名称 = "字符替换", 参数JSON = "{\"替换前\":\"a\",\"替换后\":\"b\"}" });
            原.规则列表.Add(new 规则存储对象 { 规则名称 = "转大写" });
            // Uses the same TypeNameHandling.Objects setting for writing and reading, as the step
            // serializer does.
            var 读回 = JsonConvert.DeserializeObject<数据处理规则集合>(JsonConvert.SerializeObject(原, 设置), 设置);
            // ToString joins the rule names with an arrow in list order.
            Assert.Equal("字符替换 → 转大写", 读回.ToString());
            // aXa becomes bXb through the replacement, then BXB through the uppercase rule.
            Assert.Equal("BXB", 数据处理执行器.执行(数据处理执行器.从存储对象加载(读回.规则列表), "aXa"));
        }

        /// <summary>
        /// A subclass is needed to call the editor's protected members.
        /// </summary>
        private class 编辑窗口 : 网页自动化助手.动作.ActionForm.数据处理
        {
            public 编辑窗口(params 规则存储对象[] 规则) : base(规则.ToList()) { }

            public 规则存储对象 用面板建规则(string 规则名称, Action<Control> 填写)
            {
                // Shows the parameter panel for the named rule. The first child of the 规则框
                // container is that panel, which is handed to 填写 before OnBuildRule reads it back.
                OnShowParamPanel(规则名称);
                填写(Controls.Find("规则框", true)[0].Controls[0]);
                return OnBuildRule();
            }

            public void 点击(Control 按钮) => InvokeOnClick(按钮, EventArgs.Empty);

            /// <summary>
            /// OnCellDoubleClick is protected, so reflection raises a double click on column 0 of
            /// the given row.
            /// </summary>
            public void 双击行(int 行) => typeof(DataGridView).GetMethod("OnCellDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(Controls.Find("字符处理方式GridView", true)[0], new object[] { new DataGridViewCellEventArgs(0, 行) });
        }

        [Fact]
        public void 编辑器经分词面板建规则后执行()
        {
            using var 窗口 = new 编辑窗口();
            var 规则 = 窗口.用面板建规则("分词去重复", 面板 =>
            {
                // The 分词 button splits the sample sentence into words that become the rule's 分词集合.
                // The rule must include 清华大学, and applying it drops the repeated 清华大学 at the end
                // of the input.
                面板.Controls["txt分词"].Text = "我来到北京清华大学";
                窗口.点击(面板.Controls["btn分词"]);
            });
            Assert.Contains("清华大学", JsonConvert.DeserializeObject<参数_分词去重>(规则.参数JSON).分词集合);
            Assert.Equal("清华大学在北京", 数据处理执行器.执行(数据处理执行器.从存储对象加载(new List<规则存储对象> { 规则 }), "清华大学在北京清华大学"));
        }

        [Fact]
        public void 编辑器_参数面板开着时双击无面板的规则_修改不改写该行()
        {
            using var 窗口 = new 编辑窗口(new 规则存储对象 { 规则名称 = "转大写", 参数JSON = "" });
            // Leaves the 字符替换 panel open without filling it. Then 转大写, a rule with no panel, is
            // double-clicked and 修改方式 is pressed; the row must still be 转大写.
            窗口.用面板建规则("字符替换", 面板 => { });
            窗口.双击行(0);
            窗口.点击(窗口.Controls.Find("修改方式", true)[0]);
            Assert.Equal("转大写", 窗口.结果规则列表.Single().规则名称);
        }
    }
}
