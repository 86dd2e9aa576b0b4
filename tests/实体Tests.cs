/*
 * Checks the file-and-database storage APIs for projects, products, titles, articles and saved
 * steps. Each test works under its own temporary base directory, passed as the last argument of
 * every API call, except the MainForm test, which uses the application's Data folder and cleans it
 * up itself.
 */
using MyChrom.Entity;
using Maticsoft.DBUtility;
using WebAction.实体类;
using WebAction.流程;
using WebAutomationHelper.Plugins;

namespace WebAutomationHelper.Tests
{
    public class 实体Tests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps tests apart; Dispose deletes the whole tree.
        /// </summary>
        private readonly string _基础 = Path.Combine(Path.GetTempPath(), "实体Tests_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_基础)) Directory.Delete(_基础, true);
        }

        [Fact]
        public void 新建项目带数据库并可列出()
        {
            // Create项目WithDatabase returns null on success and an error string on failure; a
            // second call with the same names must mention "已存在".
            Assert.Null(项目管理Api.Create项目WithDatabase("采集", "B2B", "发布脚本", "发布脚本.db", _基础));

            Assert.Equal(new[] { "采集" }, 项目管理Api.GetAll一级分类(_基础));
            Assert.Equal(new[] { "B2B" }, 项目管理Api.GetAll二级分类("采集", _基础));
            Assert.Equal(new[] { "发布脚本" }, 项目管理Api.GetAll项目("采集", "B2B", _基础));
            string 目录 = 项目管理Api.Get项目DirectoryPath("采集", "B2B", "发布脚本", _基础);
            // The step table exists inside the project database named 发布脚本.db, opened in the
            // project's directory for the duration of the callback.
            DbHelperSQLite.WithProjectDatabase(目录, () => Assert.True(DbHelperSQLite.TableExists("步骤")), "发布脚本.db");

            Assert.Contains("已存在", 项目管理Api.Create项目WithDatabase("采集", "B2B", "发布脚本", "发布脚本.db", _基础));
        }

        [Fact]
        public void 产品保存后可查到并读回()
        {
            var cp = new 产品 { Cp_TypeName = "管材", CP_ChanPinMingCheng = "不锈钢管", CP_ChanPinGuanJianCi = "无缝管\n焊管", CP_Regx = "" };
            Assert.True(产品Api.SaveCp(cp, _基础));

            Assert.True(产品Api.ProductExists("管材", "不锈钢管", _基础));
            Assert.Equal(new[] { "管材" }, 产品Api.GetAllCategories(_基础));
            Assert.Equal(new[] { "不锈钢管" }, 产品Api.GetProductsByCategory("管材", _基础));
            var 读回 = 产品Api.LoadCp("管材", "不锈钢管", _基础);
            // Stored text may come back with CRLF, so \r is stripped before comparing the two
            // keyword lines.
            Assert.Equal("无缝管\n焊管", 读回.CP_ChanPinGuanJianCi.Replace("\r", ""));
            // A title field never set reads back as an empty string, not null, and an unknown
            // product reads back as null.
            Assert.Equal("", 读回.CP_ChanPinBiaoTi);
            Assert.Null(产品Api.LoadCp("管材", "不存在", _基础));
        }

        [Fact]
        public void 切换标题拆分并删去已用标题()
        {
            var cp = new 产品
            {
                Cp_TypeName = "管材", CP_ChanPinMingCheng = "钢管",
                CP_ChanPinBiaoTi = "【上海】【无缝管】\n【北京】【焊管】",
                CP_Regx = "【(?<城市>[^】]*)】【(?<关键词>[^】]*)】"
            };
            产品Api.SaveCp(cp, _基础);
            cp = 产品Api.LoadCp("管材", "钢管", _基础);

            var 标题 = 产品Api.ExpressTitle(产品Api.GetRandTtile(cp, _基础), cp.CP_Regx);
            Assert.Contains(标题.CP_NowPinBiaoTi, new[] { "上海无缝管", "北京焊管" });
            Assert.Equal(标题.CP_NowPinBiaoTi, 标题.CP_NowGuangChengShi + 标题.CP_NowGuanJianCi);

            // With one of the two lines deleted from the title file, the next random pick can only
            // be the other title.
            产品Api.DeleteTitleFromFile(Path.Combine(产品Api.Get产品目录("管材", "钢管", _基础), "CP_ChanPinBiaoTi.txt"), 标题.CP_NowPinBiaoTi);
            var 下一个 = 产品Api.ExpressTitle(产品Api.GetRandTtile(cp, _基础), cp.CP_Regx);
            Assert.NotEqual(标题.CP_NowPinBiaoTi, 下一个.CP_NowPinBiaoTi);
            // A malformed pattern such as "(?<城市" makes ExpressTitle return null instead of
            // throwing.
            Assert.Null(产品Api.ExpressTitle("标题", "(?<城市"));
        }

        [Fact]
        public void 文章按分类取用与删除()
        {
            // Each article is a .txt file whose name is the title and whose text is the content,
            // which the content assertion relies on.
            string 目录 = Path.Combine(_基础, "Data", "文章管理", "行业", "钢材");
            Directory.CreateDirectory(目录);
            File.WriteAllText(Path.Combine(目录, "钢价上涨.txt"), "今日钢价上涨。");
            File.WriteAllText(Path.Combine(目录, "钢价回落.txt"), "今日钢价回落。");

            Assert.Equal(new[] { "行业" }, ArticleApi.GetAllCategories(_基础));
            Assert.Equal(new[] { "钢材" }, ArticleApi.GetCategoriesByCategory("行业", _基础));
            Assert.Equal(2, ArticleApi.GetArticleCount("行业", "钢材", _基础));
            // Asking for 5 random titles when only 2 exist still gives the 2 distinct titles.
            Assert.Equal(2, ArticleApi.GetRandomArticleTitles("行业", "钢材", 5, _基础).Distinct().Count());
            var 文章 = ArticleApi.GetRandomArticle("行业", "钢材", _基础);
            Assert.Equal("今日" + 文章.文章标题 + "。", 文章.文章内容);

            Assert.True(ArticleApi.DeleteArticle("行业", "钢材", 文章.文章标题, _基础));
            Assert.Equal(1, ArticleApi.GetArticleCount("行业", "钢材", _基础));
            Assert.NotEqual(文章.文章标题, ArticleApi.GetRandomArticle("行业", "钢材", _基础).文章标题);
        }

        [Fact]
        public void 每种动作的步骤保存后读回同类型与属性()
        {
            Assert.Null(项目管理Api.Create项目WithDatabase("采集", "B2B", "全部动作", "全部动作.db", _基础));
            // Every action type from every category is saved as a step. The delay is set to name
            // length × 7, and the first writable string property declared on the concrete type
            // gets "值" + name, so each type carries values that can be checked after reading back.
            var 类型 = 动作工厂.所有分类.SelectMany(动作工厂.获取动作列表).ToList();
            var 编号 = new Dictionary<string, int>();
            foreach (var 名称 in 类型)
            {
                var 动作 = 动作工厂.创建(名称);
                Assert.True(动作 != null, 名称);
                动作.延时ms = 名称.Length * 7;
                // 动作自己的第一个文字属性也写入一个值
                动作.GetType().GetProperties().FirstOrDefault(p => p.DeclaringType == 动作.GetType() && p.PropertyType == typeof(string) && p.CanWrite)?.SetValue(动作, "值" + 名称);
                编号[名称] = 步骤存储Api.新增步骤("采集", "B2B", "全部动作", new 步骤包装 { 动作 = 动作 }, _基础);
                Assert.True(编号[名称] > 0, 名称);
            }

            var 全部 = 步骤存储Api.加载全部("采集", "B2B", "全部动作", _基础);
            // Loading all steps returns them in insertion order, with the same type names.
            Assert.Equal(类型, 全部.Select(s => s.动作类型));
            foreach (var 名称 in 类型)
            {
                var 读回 = 步骤存储Api.加载步骤("采集", "B2B", "全部动作", 编号[名称], _基础).动作;
                var 原 = 动作工厂.创建(名称);
                Assert.Equal(原.GetType(), 读回.GetType());
                Assert.Equal(名称.Length * 7, 读回.延时ms);
                // The same property lookup is run on the read-back type, so it finds the property
                // that was written; types with no such property only have their delay checked.
                var 属性 = 读回.GetType().GetProperties().FirstOrDefault(p => p.DeclaringType == 读回.GetType() && p.PropertyType == typeof(string) && p.CanWrite);
                if (属性 != null) Assert.Equal("值" + 名称, 属性.GetValue(读回));
            }
        }

        [Fact]
        public void MainForm中添加项目后执行器与项目管理Api列出该项目()
        {
            // A random top-level category keeps the real Data/项目管理 tree apart from other runs; the
            // finally block deletes it even if an assertion fails.
            string 一级 = "添加测试" + Guid.NewGuid().ToString("N").Substring(0, 6), 二级 = "B2B", 项目 = "新项目";
            string[] 选中 = null;
            try
            {
                var 消息 = 界面Helper.运行(() => new SharpBrowser.MainForm(), 主窗 =>
                {
                    var 执行器 = ((SharpBrowser.MainForm)主窗).Get当前执行器(((SharpBrowser.MainForm)主窗).打开浏览器标签("about:blank", null, null));
                    Control 找(Control 父, string 名称) => 父.Controls.Find(名称, true).Single();
                    // 对话框是模态的：定时器等它打开后替用户填写并点“添加”
                    var 定时器 = new System.Windows.Forms.Timer { Interval = 100 };
                    定时器.Tick += (s, e) =>
                    {
                        var 窗口 = Application.OpenForms.OfType<添加项目>().FirstOrDefault();
                        if (窗口 == null) return;
                        定时器.Stop();
                        找(窗口, "项目一级分类").Text = 一级;
                        找(窗口, "项目二级分类").Text = 二级;
                        找(窗口, "项目名称").Text = 项目;
                        ((Button)找(窗口, "AddPro")).PerformClick();
                    };
                    定时器.Start();
                    ((Button)找(执行器, "快速添加项目")).PerformClick();
                    定时器.Dispose();
                    // After the dialog closes, the three combo boxes must select the new category,
                    // subcategory and project.
                    选中 = new[] { "项目类型", "脚本分类", "执行脚本" }.Select(n => (string)((ComboBox)找(执行器, n)).SelectedItem).ToArray();
                    主窗.Close();
                });
                // The success message is the only message shown during the whole run.
                Assert.Equal(new[] { "项目添加成功！数据库已创建并初始化。" }, 消息);
                Assert.Equal(new[] { 一级, 二级, 项目 }, 选中);
                Assert.Contains(一级, 项目管理Api.GetAll一级分类());
                Assert.Equal(new[] { 项目 }, 项目管理Api.GetAll项目(一级, 二级));
            }
            finally
            {
                var 目录 = Path.Combine(Application.StartupPath, "Data", "项目管理", 一级);
                if (Directory.Exists(目录)) Directory.Delete(目录, true);
            }
        }
    }
}
