/*
 * Runs .NET regular expressions over page HTML or text and returns the captures in several shapes:
 * lists of group values, a key-value dictionary, entity objects or one trimmed string. Callers
 * supply the pattern together with a group number or group names. The URL-list methods keep only
 * captures that contain "http" and are longer than seven characters, and some of them sort by
 * where a key string appears. GetBetweenHtml joins caller fragments around RegexString.AllHtml.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MyChrom.Entity.TemporaryData;

namespace WebHelper
{
    public class RegxHelper
    {
        /// <summary>
        /// Keeps group 1 of every match in order, empty values included. A pattern without a group
        /// 1 yields one empty string per match.
        /// </summary>
        public static List<string> GetRegexStr(string reString, string gex, RegexOptions ro)
        {
            var regex = new Regex(gex, ro);
            var matches = regex.Matches(reString);
            var stringList = new List<string>();
            foreach (Match match in matches)
                stringList.Add(match.Groups[1].Value);

            return stringList;
        }

        /// <summary>
        /// Unlike GetRegexStr, this uses default options and drops empty group-1 captures.
        /// </summary>
        public static List<string> GetRegexStr1(string reString, string exg)
        {
            var stringList = new List<string>();
            var regexObj = new Regex(exg);
            var matchResult = regexObj.Matches(reString);
            for (var counter = 0; counter < matchResult.Count; ++counter)
            {
                var capture = matchResult[counter].Groups[1].Value;
                if (!string.IsNullOrEmpty(capture))
                    stringList.Add(capture);
            }

            return stringList;
        }

        /// <summary>
        /// Named groups args1 and args2 supply the key and value. When a key repeats, the value
        /// from its first match stays.
        /// </summary>
        public static Dictionary<string, string> GetRegexStr2(string html, string regx, string args1, string args2)
        {
            var strDictionary = new Dictionary<string, string>();
            var regex = new Regex(regx);
            foreach (Match match in regex.Matches(html))
            {
                var key = match.Groups[args1].Value;
                var value = match.Groups[args2].Value;
                if (!strDictionary.ContainsKey(key))
                {
                    strDictionary.Add(key, value);
                }
            }

            return strDictionary;
        }

        /// <summary>
        /// Each match overwrites every field, so the result holds the last match's values. With no
        /// match, a new, unfilled 临时标题 is returned.
        /// </summary>
        public static 临时标题 GetRegexDictionary(string html, string regx)
        {
            var temporary = new 临时标题();
            var regex = new Regex(regx);
            foreach (Match match in regex.Matches(html))
            {
                temporary.CP_NowGuanJianCi = match.Groups["关键词"].Value.Trim();
                temporary.CP_NowGuangChengShi = match.Groups["城市"].Value.Trim();
                temporary.CP_NowPinHouZhui = match.Groups["后缀"].Value.Trim();
                temporary.CP_NowPinTeXing = match.Groups["特性"].Value.Trim();
                temporary.CP_NowPinXingHao = match.Groups["型号"].Value.Trim();
                temporary.CP_NowPinYongTu = match.Groups["用途"].Value.Trim();
            }

            return temporary;
        }

        /// <summary>
        /// Builds one Arges per match from named groups args1 and args2, in match order, with
        /// duplicates kept.
        /// </summary>
        public static List<网页自动化助手.Entity.Arges> GetRegexArges(string html, string regx, string args1, string args2)
        {
            var argesList = new List<网页自动化助手.Entity.Arges>();
            var regex = new Regex(regx);
            foreach (Match match in regex.Matches(html))
            {
                argesList.Add(new 网页自动化助手.Entity.Arges(match.Groups[args1].Value, match.Groups[args2].Value));
            }

            return argesList;
        }

        public static List<string> GetRegexStr21(string html, string regx, string args1, string args2, string paixu)
        {
            var dictionary = new Dictionary<string, string>();
            var strList = new List<string>();
            var regex = new Regex(regx);
            // Keeps args1 captures that contain "http" and are longer than seven characters;
            // duplicates are removed before sorting.
            foreach (Match match in regex.Matches(html))
            {
                var key = match.Groups[args1].Value;
                if (!dictionary.ContainsKey(key))
                    if (key.Contains("http") && key.Length > 7)
                        strList.Add(key);
            }

            strList=  strList.Distinct().ToList();


            return strList.OrderByDescending(a => a.IndexOf(paixu)).ThenByDescending(a => a.Length).ToList();
        }

        /// <summary>
        /// A failure, such as an invalid pattern, throws as in the other methods here.
        /// </summary>
        public string RegexReplace(string inputString, string pattern, string replaceStr)
        {
            // This is a static Regex.Replace with default options, but the method itself is an
            // instance member, so callers need a RegxHelper object.
            return Regex.Replace(inputString, pattern, replaceStr);
        }

     


        /// <summary>
        /// Here the pattern comes first, then html. Every non-empty group of every match except
        /// group 0 is kept, not just group 1. The list is then deduplicated and ordered by paixu as
        /// in GetRegexStr21.
        /// </summary>
        public static List<string> GetRegexStr3(string regx, string html, string paixu)
        {
            var strList = new List<string>();
            var regexObj = new Regex(regx);
            MatchCollection matchResult = regexObj.Matches(html);
            for (int counter = 0; counter < matchResult.Count; ++counter)
            {
                var groupCollection = matchResult[counter].Groups;

                for (int i = 1; i < groupCollection.Count; i++)
                {
                    string reString = groupCollection[i].Value;
                    if (!string.IsNullOrEmpty(reString))
                        strList.Add(reString);
                }
            }

            strList = strList.Distinct().ToList();
            return strList.OrderByDescending(a => a.IndexOf(paixu)).ThenByDescending(a => a.Length).ToList(); ;
        }


        /// <summary>
        /// Uses the same http filter as GetRegexStr21 but keeps duplicates and match order, with no
        /// sorting.
        /// </summary>
        public static List<string> GetRegexStrAll(string html, string regx, string args1, string args2)
        {
            var dictionary = new Dictionary<string, string>();
            var strList = new List<string>();

            var regex = new Regex(regx);
            foreach (Match match in regex.Matches(html))
            {
                var key = match.Groups[args1].Value;
                if (!dictionary.ContainsKey(key))
                    if (key.Contains("http") && key.Length > 7)
                        strList.Add(key);
            }

            return strList;
        }

        public static string getRegexStr4(string html, string exg, int i)
        {
            // Ignores case and lets . match newlines. Returns group i of the first match, trimmed,
            // or an empty string when nothing matches or group i does not exist.
            var regexObj = new Regex(exg, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            foreach (Match match in regexObj.Matches(html))
            {
                return match.Groups[i].Value.Trim();
            }


            return "";
        }

        public static List<string> getRegexStr8(string html, string exg, int i)
        {
            // Uses the same options as getRegexStr4 but collects group i of every match, keeping
            // empty strings.
            var regexObj = new Regex(exg, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            var matchResult = regexObj.Matches(html);

            var strList = new List<string>();
            foreach (Match match in matchResult)
            {
                strList.Add(match.Groups[i].Value.Trim());
            }

            return strList;
        }


        /// <summary>
        ///     传入page源码和正则表达式
        /// </summary>
        /// <param name="html"></param>
        /// <param name="regex"></param>
        /// <param name="i">从1开始</param>
        /// <returns></returns>
        public static string getRegexStr5(string html, Regex regex, int i)
        {
            // The caller's Regex fixes the options, so it can be built once and reused. Only the
            // first match is read.
            foreach (Match match in regex.Matches(html))
            {
                return match.Groups[i].Value.Trim();
            }

            return "";
        }

        /// <summary>
        ///     通过正则表达式过滤字符串
        /// </summary>
        /// <param name="text"></param>
        /// <param name="regx"></param>
        /// <returns></returns>
        public static List<string> GetStringListByRegx(string text, string regx)
        {
            var stringList = new List<string>();
            if (text.Length > 0 && regx.Length > 0)
            {
                var regex = new Regex(regx, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
                foreach (Match match in regex.Matches(text))
                    stringList.Add(match.Groups[1].Value.Trim());
            }

            // When nothing matched, or text or regx was empty, the list holds the single entry
            // "-1" instead of being empty.
            if (stringList.Count == 0)
                stringList.Add("-1");

            return stringList;
        }

        public static string GetBetweenHtml(string html, string s, string e)
        {
            // s and e are inserted unescaped as regex fragments, so metacharacters in them act as
            // pattern syntax. With s "<b>" and e "</b>", "<b> hi </b>" returns "hi", because the
            // lazy group stops at the first e. If s has its own capturing group, Groups[1] is that
            // group instead.
            var tempRegx = string.Format("{0}{1}{2}", s, RegexString.AllHtml, e);
            if (Regex.IsMatch(html, tempRegx, RegexOptions.IgnoreCase))
            {
                var result = Regex.Match(html, tempRegx, RegexOptions.IgnoreCase);
                if (result != null && result.Groups.Count > 0)
                    return result.Groups[1].Value.Trim();
            }

            return string.Empty;
        }
        /// <summary>
        ///  	 移除html中的注释 
        /// </summary>
        /// <param name="html"></param>
        /// <returns></returns>
        public static string RmoreHtmlZ(string html)
        {
            // Inputs of ten characters or fewer return an empty string, not the input. Longer
            // inputs lose every <!-- --> comment, matched lazily across lines.
            if (html.Length > 10)
            {
                return Regex.Replace(html, "(?s)<!--.*?-->", "");
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// 判断输入的字符串是否是一个合法的日期
        /// </summary>
        public static bool IsValidDate(string strIn,String regx)
        {
            
            // Whether strIn counts as a date depends only on regx, and no date parsing happens. A
            // match anywhere in strIn is enough unless regx is anchored.
            return Regex.IsMatch(strIn, regx);
        }
    }
}
