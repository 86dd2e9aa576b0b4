using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MyChrom.Entity
{
    /// <summary>
    /// 程序目录（或给定基础路径）下 Data 中的存储位置
    /// </summary>
    internal static class 数据目录
    {
        internal static string 获取(string basePath, string 名称)
        {
            if (string.IsNullOrEmpty(basePath))
            {
                basePath = Application.StartupPath;
            }
            return Path.Combine(basePath, "Data", 名称);
        }

        /// <summary>目录下的子目录名（按名称排序）；目录不存在时为空</summary>
        internal static List<string> 子目录(string 目录)
        {
            if (!Directory.Exists(目录)) return new List<string>();
            return Directory.GetDirectories(目录).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToList();
        }
    }
}
