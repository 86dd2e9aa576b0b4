/*
 * Stores a script's steps as rows of the 步骤 table in a per-project SQLite file, each row holding
 * the step's JSON plus its 编号 and 序号. Every public method runs its query through the private 执行
 * helper. That helper only opens the database when all three names are given and the file exists,
 * and it logs errors instead of rethrowing. Callers therefore see failure as 0, false, null or an
 * empty list. 读行 sets 编号 and 序号 from the row's columns after deserializing, so the columns
 * override the JSON.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using Maticsoft.DBUtility;

namespace WebAction.流程
{
    /// <summary>
    /// 脚本步骤存储：项目数据库（{项目名称}.db）的 步骤 表，一行一个步骤，内容为 步骤序列化器 的 JSON
    /// </summary>
    public static class 步骤存储Api
    {
        /// <summary>追加到脚本末尾，返回新步骤编号；项目不存在或保存失败返回 0</summary>
        public static int 新增步骤(string 一级分类, string 二级分类, string 项目名称, 步骤包装 步骤, string basePath = null)
        {
            if (步骤 == null) return 0;
            int 编号 = 0;
            执行(一级分类, 二级分类, 项目名称, basePath, () =>
            {
                // The new step goes after the current maximum, e.g. 序号 1,2,3 gives 4; an empty
                // table gives 1.
                步骤.序号 = Convert.ToInt32(DbHelperSQLite.GetSingle("SELECT IFNULL(MAX(序号), 0) + 1 FROM 步骤"));
                编号 = (int)DbHelperSQLite.ExecuteSqlReturnId("INSERT INTO 步骤 (序号, 内容) VALUES (@序号, @内容)",
                    new SQLiteParameter("@序号", 步骤.序号), new SQLiteParameter("@内容", 步骤序列化器.序列化(步骤)));
            });
            // When the callback did not run or failed, 编号 stays 0 and is still written back onto
            // the step.
            步骤.编号 = 编号;
            return 编号;
        }

        /// <summary>步骤列表（按序号），供脚本列表和编辑器显示</summary>
        public static List<步骤列表项> 加载列表(string 一级分类, string 二级分类, string 项目名称, string basePath = null)
        {
            // A step with no 动作 gets blank summaries and a repeat count of 1.
            return 加载全部(一级分类, 二级分类, 项目名称, basePath).Select(s => new 步骤列表项
            {
                编号 = s.编号,
                序号 = s.序号,
                执行名称 = s.执行名称,
                动作类型 = s.动作类型,
                动作分类 = s.动作分类,
                执行方式 = s.动作?.执行方式.ToString() ?? "",
                路径摘要 = s.动作?.获取路径摘要() ?? "",
                数据摘要 = s.动作?.获取数据摘要() ?? "",
                延时ms = s.延时ms,
                重复次数 = s.动作?.重复次数 ?? 1,
                已启用 = s.已启用
            }).ToList();
        }

        /// <summary>全部步骤（按序号）；无法读出的步骤由 步骤序列化器 记入数据日志后略过</summary>
        public static List<步骤包装> 加载全部(string 一级分类, string 二级分类, string 项目名称, string basePath = null)
        {
            var 列表 = new List<步骤包装>();
            执行(一级分类, 二级分类, 项目名称, basePath, () =>
            {
                // Ties in 序号 are broken by 编号, so the order is stable.
                foreach (DataRow 行 in DbHelperSQLite.QueryTable("SELECT 编号, 序号, 内容 FROM 步骤 ORDER BY 序号, 编号").Rows)
                {
                    var 步骤 = 读行(行);
                    if (步骤 != null) 列表.Add(步骤);
                }
            });
            return 列表;
        }

        public static 步骤包装 加载步骤(string 一级分类, string 二级分类, string 项目名称, int 编号, string basePath = null)
        {
            步骤包装 步骤 = null;
            执行(一级分类, 二级分类, 项目名称, basePath, () =>
            {
                var 表 = DbHelperSQLite.QueryTable("SELECT 编号, 序号, 内容 FROM 步骤 WHERE 编号 = @编号", new SQLiteParameter("@编号", 编号));
                // An unknown 编号 or unreadable content leaves the result null.
                if (表.Rows.Count > 0) 步骤 = 读行(表.Rows[0]);
            });
            return 步骤;
        }

        /// <summary>按 步骤.编号 覆盖保存（序号与内容）</summary>
        public static bool 更新步骤(string 一级分类, string 二级分类, string 项目名称, 步骤包装 步骤, string basePath = null)
        {
            if (步骤 == null) return false;
            int 行数 = 0;
            执行(一级分类, 二级分类, 项目名称, basePath, () =>
            {
                // Matches on 编号 only; a step whose 编号 is 0 or already deleted changes nothing and
                // returns false.
                行数 = DbHelperSQLite.ExecuteSql("UPDATE 步骤 SET 序号 = @序号, 内容 = @内容 WHERE 编号 = @编号",
                    new SQLiteParameter("@序号", 步骤.序号), new SQLiteParameter("@内容", 步骤序列化器.序列化(步骤)), new SQLiteParameter("@编号", 步骤.编号));
            });
            return 行数 > 0;
        }

        /// <summary>删除步骤，其后步骤的序号前移一位</summary>
        public static bool 删除步骤(string 一级分类, string 二级分类, string 项目名称, int 编号, string basePath = null)
        {
            bool 已删除 = false;
            执行(一级分类, 二级分类, 项目名称, basePath, () =>
            {
                // Reading 序号 first both checks that the step exists and gives the position for
                // renumbering.
                var 序号 = DbHelperSQLite.GetSingle("SELECT 序号 FROM 步骤 WHERE 编号 = @编号", new SQLiteParameter("@编号", 编号));
                if (序号 == null) return;
                DbHelperSQLite.ExecuteSql("DELETE FROM 步骤 WHERE 编号 = @编号", new SQLiteParameter("@编号", 编号));
                // Closes the gap, e.g. deleting 序号 2 from 1,2,3,4 leaves 1,2,3.
                DbHelperSQLite.ExecuteSql("UPDATE 步骤 SET 序号 = 序号 - 1 WHERE 序号 > @序号", new SQLiteParameter("@序号", 序号));
                已删除 = true;
            });
            return 已删除;
        }

        private static 步骤包装 读行(DataRow 行)
        {
            var 步骤 = 步骤序列化器.反序列化(行["内容"].ToString());
            if (步骤 == null) return null;
            // Columns override whatever the JSON held for 编号 and 序号.
            步骤.编号 = Convert.ToInt32(行["编号"]);
            步骤.序号 = Convert.ToInt32(行["序号"]);
            return 步骤;
        }

        /// <summary>在项目数据库上执行；项目数据库不存在时不执行，出错时记入数据日志</summary>
        private static void 执行(string 一级分类, string 二级分类, string 项目名称, string basePath, Action 操作)
        {
            // A missing category or project name skips the work silently, leaving the caller's
            // defaults.
            if (string.IsNullOrEmpty(一级分类) || string.IsNullOrEmpty(二级分类) || string.IsNullOrEmpty(项目名称)) return;
            string 数据库文件名 = 项目名称 + ".db";
            if (!DbHelperSQLite.ProjectDatabaseExists(一级分类, 二级分类, 项目名称, 数据库文件名, basePath)) return;
            try
            {
                DbHelperSQLite.WithProjectDatabase(一级分类, 二级分类, 项目名称, 操作, 数据库文件名, basePath);
            }
            catch (Exception ex)
            {
                // Exceptions from the callback are logged with the project path and swallowed
                // here.
                日志工具.数据日志.错误("步骤存储Api", $"{一级分类}/{二级分类}/{项目名称}: {ex.Message}", ex);
            }
        }
    }
}
