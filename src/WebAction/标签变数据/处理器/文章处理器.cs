/*
 * Replaces article tags from the context's 文章: the 当前 tags take its own title and content, while
 * the 随机 tags fetch as many values as there are occurrences from ArticleApi for the article's two
 * categories. With no article in the context nothing is replaced, the random tags included.
 */
using MyChrom.Entity;

namespace WebAction.标签变数据.处理器
{
    /// <summary>
    /// [当前文章标题] / [当前文章内容] —— 直接取上下文文章的值。
    /// [随机文章标题] / [随机文章内容] —— 按出现次数从文章分类中随机取值，取不到时保持原样。
    /// </summary>
    public class 文章处理器 : I标签处理器
    {
        public string 处理(string text, 标签上下文 ctx)
        {
            if (ctx.文章 == null) return text;

            var 文章 = ctx.文章;
            if (text.Contains("[当前文章标题]")) text = 标签工具.单值替换(text, "[当前文章标题]", 文章.文章标题 ?? "");
            if (text.Contains("[当前文章内容]")) text = 标签工具.单值替换(text, "[当前文章内容]", 文章.文章内容 ?? "");

            if (text.Contains("[随机文章标题]"))
            {
                // n sizes the request; if fewer values come back, 多值顺序替换 cycles through them to
                // fill every occurrence.
                int n = 标签工具.统计出现次数(text, "[随机文章标题]");
                var pool = ArticleApi.GetRandomArticleTitles(文章.文章分类, 文章.文章分类二, n, null);
                // An empty pool leaves every [随机文章标题] occurrence unchanged.
                if (pool.Count > 0) text = 标签工具.多值顺序替换(text, "[随机文章标题]", pool);
            }
            if (text.Contains("[随机文章内容]"))
            {
                int n = 标签工具.统计出现次数(text, "[随机文章内容]");
                var pool = ArticleApi.GetRandomArticleContents(文章.文章分类, 文章.文章分类二, n, null);
                if (pool.Count > 0) text = 标签工具.多值顺序替换(text, "[随机文章内容]", pool);
            }

            return text;
        }
    }
}
