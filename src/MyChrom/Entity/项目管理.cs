using System.Collections.Generic;
using System.IO;
using System.Linq;
using Maticsoft.DBUtility;

namespace MyChrom.Entity
{
    /// <summary>
    /// 项目（脚本）：一级分类 / 二级分类 / 项目名称
    /// </summary>
    public class 项目管理
    {
        public string 项目一级分类 { get; set; } = "";
        public string 项目二级分类 { get; set; } = "";
        public string 项目名称 { get; set; } = "";
    }

    /// <summary>
    /// 项目存储：Data/项目管理/{一级分类}/{二级分类}/{项目名称}/，每个项目目录下有自己的 SQLite 数据库
    /// </summary>
    public static class 项目管理Api
    {
        /// <summary>项目数据库中保存脚本步骤的表（步骤存储Api 读写）</summary>
        internal const string 步骤表SQL = "CREATE TABLE IF NOT EXISTS 步骤 (编号 INTEGER PRIMARY KEY AUTOINCREMENT, 序号 INTEGER NOT NULL, 内容 TEXT NOT NULL)";

        public static string Get项目DirectoryPath(string 一级分类名称, string 二级分类名称, string 项目名称, string basePath = null)
        {
            return Path.Combine(数据目录.获取(basePath, "项目管理"), 一级分类名称, 二级分类名称, 项目名称);
        }

        public static List<string> GetAll一级分类(string basePath = null)
        {
            return 数据目录.子目录(数据目录.获取(basePath, "项目管理"));
        }

        public static List<string> GetAll二级分类(string 一级分类名称, string basePath = null)
        {
            return 数据目录.子目录(Path.Combine(数据目录.获取(basePath, "项目管理"), 一级分类名称));
        }

        public static List<string> GetAll项目(string 一级分类名称, string 二级分类名称, string basePath = null)
        {
            return 数据目录.子目录(Path.Combine(数据目录.获取(basePath, "项目管理"), 一级分类名称, 二级分类名称));
        }

        /// <summary>
        /// 创建项目目录和数据库并建好步骤表；成功返回 null，否则返回提示信息
        /// </summary>
        public static string Create项目WithDatabase(string 一级分类名称, string 二级分类名称, string 项目名称, string 数据库文件名, string basePath = null)
        {
            if (new[] { 一级分类名称, 二级分类名称, 项目名称 }.Any(n => n.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0))
                return "分类和项目名称不能包含 \\ / : * ? \" < > | 等字符";

            string 项目目录 = Get项目DirectoryPath(一级分类名称, 二级分类名称, 项目名称, basePath);
            if (Directory.Exists(项目目录))
                return $"项目“{项目名称}”在 {一级分类名称} / {二级分类名称} 下已存在";

            DbHelperSQLite.CreateProjectDatabase(项目目录, 数据库文件名);
            DbHelperSQLite.WithProjectDatabase(项目目录, () => DbHelperSQLite.ExecuteSql(步骤表SQL), 数据库文件名);
            return null;
        }
    }
}
