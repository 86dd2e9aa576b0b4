/*
 * Saves, loads, lists, deletes and renames plans as one indented UTF-8 JSON file per plan, named
 * after the plan with invalid file-name characters replaced by underscores. Every path is built
 * from a base folder that defaults to the application's startup folder, with Data and 调度任务 beneath
 * it. The public methods catch every exception and report failure as false, null or an empty list
 * instead of throwing. Renaming is built from load, save and delete, so it inherits their failure
 * handling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace MyChrom.调度工具
{
    /// <summary>
    /// 调度任务存储类 - 管理调度任务方案的JSON存储
    /// 存储位置：Data/调度任务/{方案名称}.json
    /// </summary>
    public static class 调度任务存储
    {
        /// <summary>
        /// Folder names joined beneath the base path in GetScheduleDirectory.
        /// </summary>
        private static readonly string BaseDataPath = "Data";
        private static readonly string SchedulePath = "调度任务";

        /// <summary>
        /// 获取调度任务目录路径
        /// </summary>
        /// <param name="basePath">基础路径（可选，默认为程序启动目录）</param>
        /// <returns>完整的调度任务目录路径</returns>
        public static string GetScheduleDirectory(string basePath = null)
        {
            // A null or empty base falls back to the startup folder, giving StartupPath\Data\调度任务.
            if (string.IsNullOrEmpty(basePath))
            {
                basePath = System.Windows.Forms.Application.StartupPath;
            }
            return Path.Combine(basePath, BaseDataPath, SchedulePath);
        }

        /// <summary>
        /// 获取指定方案文件的完整路径
        /// </summary>
        public static string GetScheduleFilePath(string 方案名称, string basePath = null)
        {
            string 目录 = GetScheduleDirectory(basePath);
            // The name is sanitized before use, e.g. a plan named 甲/乙 is saved as 甲_乙.json.
            string 安全名称 = CleanInvalidFileNameChars(方案名称);
            return Path.Combine(目录, 安全名称 + ".json");
        }

        /// <summary>
        /// 清理文件名中的非法字符
        /// </summary>
        private static string CleanInvalidFileNameChars(string name)
        {
            // Load and delete with an empty name therefore address 未命名.json, while SaveSchedule
            // refuses empty names before reaching here.
            if (string.IsNullOrEmpty(name)) return "未命名";

            var invalidChars = Path.GetInvalidFileNameChars();
            string 清理后 = name;
            foreach (char c in invalidChars)
            {
                // Each invalid character becomes one underscore, so the name keeps its length.
                清理后 = 清理后.Replace(c, '_');
            }
            return 清理后;
        }

        /// <summary>
        /// 保存调度方案
        /// </summary>
        public static bool SaveSchedule(调度方案 方案, string basePath = null)
        {
            try
            {
                // A null or unnamed plan is rejected, because the name decides the file path.
                if (方案 == null || string.IsNullOrEmpty(方案.方案名称)) return false;

                string 目录 = GetScheduleDirectory(basePath);
                // CreateDirectory also creates Data and any other missing parent folders on the
                // first save.
                if (!Directory.Exists(目录)) Directory.CreateDirectory(目录);

                string 文件路径 = GetScheduleFilePath(方案.方案名称, basePath);
                // Task fields marked JsonIgnore, such as the executor, running state and progress
                // text, are left out of the file.
                string JSON内容 = JsonConvert.SerializeObject(方案, Formatting.Indented);
                // Overwrites an existing file of the same name; Encoding.UTF8 writes a byte order
                // mark.
                File.WriteAllText(文件路径, JSON内容, System.Text.Encoding.UTF8);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 读取调度方案
        /// </summary>
        public static 调度方案 LoadSchedule(string 方案名称, string basePath = null)
        {
            try
            {
                string 文件路径 = GetScheduleFilePath(方案名称, basePath);
                // A missing file returns null, and so do unreadable files or invalid JSON, through
                // the catch below.
                if (!File.Exists(文件路径)) return null;

                string JSON内容 = File.ReadAllText(文件路径, System.Text.Encoding.UTF8);
                return JsonConvert.DeserializeObject<调度方案>(JSON内容);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取所有方案名称列表
        /// </summary>
        public static List<string> GetAllScheduleNames(string basePath = null)
        {
            List<string> 名称列表 = new List<string>();
            try
            {
                string 目录 = GetScheduleDirectory(basePath);
                if (!Directory.Exists(目录)) return 名称列表;

                // Only the top folder is searched, and each name returned is the file name, which
                // after sanitizing may differ from the 方案名称 stored inside.
                string[] 文件列表 = Directory.GetFiles(目录, "*.json");
                foreach (string 文件 in 文件列表)
                {
                    string 名称 = Path.GetFileNameWithoutExtension(文件);
                    if (!string.IsNullOrEmpty(名称)) 名称列表.Add(名称);
                }
            }
            catch (Exception) { }
            // A failure while listing returns whatever names were gathered before it, possibly
            // none.
            return 名称列表;
        }

        /// <summary>
        /// 删除指定方案
        /// </summary>
        public static bool DeleteSchedule(string 方案名称, string basePath = null)
        {
            try
            {
                string 文件路径 = GetScheduleFilePath(方案名称, basePath);
                // Returns false both when the file is missing and when deletion throws.
                if (!File.Exists(文件路径)) return false;
                File.Delete(文件路径);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 重命名方案
        /// </summary>
        public static bool RenameSchedule(string 旧名称, string 新名称, string basePath = null)
        {
            try
            {
                // Loading first means the rename returns false if the old file is missing or
                // unreadable.
                调度方案 方案 = LoadSchedule(旧名称, basePath);
                if (方案 == null) return false;

                // When the old and new names give the same path, ignoring case, deleting would
                // remove the file just saved, so it is skipped; another plan's file is not overwritten.
                bool 同一文件 = string.Equals(GetScheduleFilePath(旧名称, basePath), GetScheduleFilePath(新名称, basePath), StringComparison.OrdinalIgnoreCase);
                if (!同一文件 && File.Exists(GetScheduleFilePath(新名称, basePath))) return false;

                // Changing the name inside the plan is what makes SaveSchedule write to the new
                // path.
                方案.方案名称 = 新名称;
                if (!SaveSchedule(方案, basePath)) return false;

                // The old file is removed only after the new one is saved, and the delete result
                // is ignored, so a failed delete leaves both files and still returns true.
                if (!同一文件)
                    DeleteSchedule(旧名称, basePath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
