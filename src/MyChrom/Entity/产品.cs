using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using B2BPoster.dll.Helper;
using MyChrom.Entity.TemporaryData;
using WebHelper;

namespace MyChrom.Entity
{
    /// <summary>
    /// 产品：每个字段存为产品目录下的一个同名 txt（FileHlper.WriteTxtString / GetTxtString）
    /// </summary>
    public class 产品
    {
        public string Cp_TypeName { get; set; }
        public string CP_ChanPinMingCheng { get; set; }
        public string CP_ChanPinMoBan { get; set; }
        public string CP_ChanPinTuPian { get; set; }
        public string CP_ChanPinGuanJianCi { get; set; }
        public string CP_ChanPinBiaoTi { get; set; }
        public string CP_ChanPinXingHao { get; set; }
        public string CP_TuiGuangChengShi { get; set; }
        public string CP_ChanPinYongTu { get; set; }
        public string CP_ChanPinHouZhui { get; set; }
        public string CP_ChanPinTeXing { get; set; }
        public string CP_TuiGuangDiZhi { get; set; }
        public string CP_Regx { get; set; }
        public string CP_Fujia1 { get; set; }
        public string CP_Fujia2 { get; set; }
        public string CP_Fujia3 { get; set; }
        public string CP_Fujia4 { get; set; }
        public string CP_Fujia5 { get; set; }
        public string CP_Fujia6 { get; set; }
        public string CP_String { get; set; }
        public string CP_ShuXing { get; set; }
    }

    /// <summary>
    /// 产品存储：Data/产品管理/{产品分类}/{产品名称}/{字段名}.txt
    /// </summary>
    public static class 产品Api
    {
        public static string Get产品目录(string typename, string cpName, string basePath = null)
        {
            return Path.Combine(数据目录.获取(basePath, "产品管理"), typename, cpName);
        }

        public static List<string> GetAllCategories(string basePath)
        {
            return 数据目录.子目录(数据目录.获取(basePath, "产品管理"));
        }

        public static List<string> GetProductsByCategory(string typename, string basePath)
        {
            return 数据目录.子目录(Path.Combine(数据目录.获取(basePath, "产品管理"), typename));
        }

        public static bool ProductExists(string typename, string cpName, string basePath = null)
        {
            return Directory.Exists(Get产品目录(typename, cpName, basePath));
        }

        /// <summary>读取产品；产品目录不存在时返回 null</summary>
        public static 产品 LoadCp(string typename, string cpName, string basePath = null)
        {
            string 目录 = Get产品目录(typename, cpName, basePath);
            if (!Directory.Exists(目录)) return null;

            var cp = FileHlper.GetTxtString(new 产品(), 目录);
            cp.Cp_TypeName = typename;
            cp.CP_ChanPinMingCheng = cpName;
            return cp;
        }

        /// <summary>保存到 产品分类/产品名称 目录，已有字段文件被覆盖</summary>
        public static bool SaveCp(产品 cp, string basePath = null)
        {
            if (cp == null || string.IsNullOrWhiteSpace(cp.Cp_TypeName) || string.IsNullOrWhiteSpace(cp.CP_ChanPinMingCheng))
                return false;
            try
            {
                string 目录 = Get产品目录(cp.Cp_TypeName, cp.CP_ChanPinMingCheng, basePath);
                Directory.CreateDirectory(目录);
                FileHlper.WriteTxtString(cp, 目录);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>从标题文件中删去该标题（比较时不计【】）</summary>
        public static void DeleteTitleFromFile(string path, string title)
        {
            if (!File.Exists(path) || string.IsNullOrWhiteSpace(title)) return;
            string 目标 = 去括号(title);
            var lines = File.ReadAllLines(path, Encoding.UTF8).Where(l => 去括号(l) != 目标).ToArray();
            File.WriteAllLines(path, lines, Encoding.UTF8);
        }

        /// <summary>从产品的标题文件随机取一个标题；没有标题时返回 ""</summary>
        public static string GetRandTtile(产品 cp, string basePath = null)
        {
            string path = Path.Combine(Get产品目录(cp.Cp_TypeName, cp.CP_ChanPinMingCheng, basePath), "CP_ChanPinBiaoTi.txt");
            var titles = FileHlper.ReadFileToList(path).Where(t => !string.IsNullOrWhiteSpace(t)).ToList();
            return RandHelper.GetRandFromList(titles).Trim();
        }

        /// <summary>
        /// 按产品正则（命名组 关键词、城市、后缀、特性、型号、用途）拆出标题各部分；标题去掉【】。正则无效时返回 null
        /// </summary>
        public static 临时标题 ExpressTitle(string title, string regx)
        {
            try
            {
                var 结果 = string.IsNullOrEmpty(regx) ? new 临时标题() : RegxHelper.GetRegexDictionary(title, regx);
                结果.CP_NowPinBiaoTi = 去括号(title);
                return 结果;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        private static string 去括号(string s) => s.Replace("【", "").Replace("】", "").Trim();
    }
}
