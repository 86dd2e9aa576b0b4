using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace MyChrom.Entity
{
    public class 文章
    {
        public string 文章标题 { get; set; }
        public string 文章内容 { get; set; }
        public string 文章分类 { get; set; }
        public string 文章分类二 { get; set; }
    }

    /// <summary>
    /// 文章存储：Data/文章管理/{文章分类}/{文章分类二}/{文章标题}.txt，文件内容即文章内容
    /// </summary>
    public static class ArticleApi
    {
        public static List<string> GetAllCategories(string basePath)
        {
            return 数据目录.子目录(数据目录.获取(basePath, "文章管理"));
        }

        public static List<string> GetCategoriesByCategory(string 文章分类, string basePath)
        {
            return 数据目录.子目录(Path.Combine(数据目录.获取(basePath, "文章管理"), 文章分类));
        }

        public static int GetArticleCount(string 文章分类, string 文章分类二, string basePath)
        {
            return 文章文件(文章分类, 文章分类二, basePath).Length;
        }

        /// <summary>随机取一篇文章；该分类下没有文章时返回 null</summary>
        public static 文章 GetRandomArticle(string 文章分类, string 文章分类二, string basePath)
        {
            var 文件 = 随机取(文章分类, 文章分类二, 1, basePath).FirstOrDefault();
            if (文件 == null) return null;
            return new 文章
            {
                文章标题 = Path.GetFileNameWithoutExtension(文件),
                文章内容 = File.ReadAllText(文件, Encoding.UTF8),
                文章分类 = 文章分类,
                文章分类二 = 文章分类二
            };
        }

        /// <summary>随机取至多 n 篇不同文章的标题</summary>
        public static List<string> GetRandomArticleTitles(string 文章分类, string 文章分类二, int n, string basePath)
        {
            return 随机取(文章分类, 文章分类二, n, basePath).Select(Path.GetFileNameWithoutExtension).ToList();
        }

        /// <summary>随机取至多 n 篇不同文章的内容</summary>
        public static List<string> GetRandomArticleContents(string 文章分类, string 文章分类二, int n, string basePath)
        {
            return 随机取(文章分类, 文章分类二, n, basePath).Select(f => File.ReadAllText(f, Encoding.UTF8)).ToList();
        }

        public static bool DeleteArticle(string 文章分类, string 文章分类二, string 文章标题, string basePath)
        {
            string 文件 = Path.Combine(数据目录.获取(basePath, "文章管理"), 文章分类, 文章分类二, 文章标题 + ".txt");
            if (!File.Exists(文件)) return false;
            File.Delete(文件);
            return true;
        }

        private static string[] 文章文件(string 文章分类, string 文章分类二, string basePath)
        {
            string 目录 = Path.Combine(数据目录.获取(basePath, "文章管理"), 文章分类, 文章分类二);
            return Directory.Exists(目录) ? Directory.GetFiles(目录, "*.txt") : new string[0];
        }

        private static IEnumerable<string> 随机取(string 文章分类, string 文章分类二, int n, string basePath)
        {
            return 文章文件(文章分类, 文章分类二, basePath).OrderBy(_ => Guid.NewGuid()).Take(n);
        }
    }
}
