using MyChrom.Entity;
using Maticsoft.DBUtility;

namespace WebAutomationHelper.Tests
{
    public class 实体Tests : IDisposable
    {
        private readonly string _基础 = Path.Combine(Path.GetTempPath(), "实体Tests_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_基础)) Directory.Delete(_基础, true);
        }

        [Fact]
        public void 新建项目带数据库并可列出()
        {
            Assert.Null(项目管理Api.Create项目WithDatabase("采集", "B2B", "发布脚本", "发布脚本.db", _基础));

            Assert.Equal(new[] { "采集" }, 项目管理Api.GetAll一级分类(_基础));
            Assert.Equal(new[] { "B2B" }, 项目管理Api.GetAll二级分类("采集", _基础));
            Assert.Equal(new[] { "发布脚本" }, 项目管理Api.GetAll项目("采集", "B2B", _基础));
            string 目录 = 项目管理Api.Get项目DirectoryPath("采集", "B2B", "发布脚本", _基础);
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
            Assert.Equal("无缝管\n焊管", 读回.CP_ChanPinGuanJianCi.Replace("\r", ""));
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

            产品Api.DeleteTitleFromFile(Path.Combine(产品Api.Get产品目录("管材", "钢管", _基础), "CP_ChanPinBiaoTi.txt"), 标题.CP_NowPinBiaoTi);
            var 下一个 = 产品Api.ExpressTitle(产品Api.GetRandTtile(cp, _基础), cp.CP_Regx);
            Assert.NotEqual(标题.CP_NowPinBiaoTi, 下一个.CP_NowPinBiaoTi);
            Assert.Null(产品Api.ExpressTitle("标题", "(?<城市"));
        }

        [Fact]
        public void 文章按分类取用与删除()
        {
            string 目录 = Path.Combine(_基础, "Data", "文章管理", "行业", "钢材");
            Directory.CreateDirectory(目录);
            File.WriteAllText(Path.Combine(目录, "钢价上涨.txt"), "今日钢价上涨。");
            File.WriteAllText(Path.Combine(目录, "钢价回落.txt"), "今日钢价回落。");

            Assert.Equal(new[] { "行业" }, ArticleApi.GetAllCategories(_基础));
            Assert.Equal(new[] { "钢材" }, ArticleApi.GetCategoriesByCategory("行业", _基础));
            Assert.Equal(2, ArticleApi.GetArticleCount("行业", "钢材", _基础));
            Assert.Equal(2, ArticleApi.GetRandomArticleTitles("行业", "钢材", 5, _基础).Distinct().Count());
            var 文章 = ArticleApi.GetRandomArticle("行业", "钢材", _基础);
            Assert.Equal("今日" + 文章.文章标题 + "。", 文章.文章内容);

            Assert.True(ArticleApi.DeleteArticle("行业", "钢材", 文章.文章标题, _基础));
            Assert.Equal(1, ArticleApi.GetArticleCount("行业", "钢材", _基础));
            Assert.NotEqual(文章.文章标题, ArticleApi.GetRandomArticle("行业", "钢材", _基础).文章标题);
        }
    }
}
