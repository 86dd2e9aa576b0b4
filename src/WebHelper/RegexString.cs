/// <summary>
/// 正则表达式常用类
/// </summary>
/// <remarks>
/// 1. Match	在字符串中进行指定的正则表达式的搜索。。
/// 2. MatchCollection	Match 结果的不可变的有顺序的集。
/// 3. Regex	表示不可变的正则表达式。
/// 4. Capture	包含有关单个成功捕获的子字符串的信息。
/// 5. CaptureCollection	为单个组提供成功已捕获子字符串的序列(按从左到右,从内到外的顺序)。
/// 6. Group	表示单个捕获组的结果。
/// 7. GroupCollection	表示捕获组的集合。
/// </remarks>
namespace WebHelper
{
    /// <summary>
    /// 正则表达式规则内容
    /// </summary>
    /// <remarks>
    /// HTML表亲锚点的三种写法
    /// 1、"(?is)({0})(.+?)(</a></li>)";
    /// 2、"(?is)({0})(.+?)(</a></li>|</a>)";
    /// 3、"(?is)({0})(.+?)(?=</a></li>|</a>)";
    /// (?is)表示匹配时忽略大小写并且让 . 匹配包括换行符在内的所有字符
    /// (.+?)懒惰匹配任意个任意字符
    /// (?=)匹配但不捕获子表达式，这里(?=</a>)为顺序环视，当要替换时不会把相匹配的 </a> 替换成空字符
    /// </remarks>
    public class RegexString
    {
        /// <summary>
        /// 匹配HTML中所有A标签
        /// </summary>
        internal static readonly string AllHref =
            @"(?is)<a[^>]*?href=(['""\s]?)(?<href>([^'""\s]*\.com)|([^'""\s]*\.net)|([^'""\s]*\.cc)|([^'""\s]*\.org)|([^'""\s]*\.co)|([^'""\s]*\.txt)|([^'""\s]*\.zip)|([^'""\s]*\.rar)|([^'""\s]*\.gz)|([^'""\s]*\.bz2))\1[^>]*?>";


        /// <summary>
        /// Captures named groups url and text. Link text stops at the next opening or closing a
        /// tag, so the text of a nested anchor is not captured.
        /// </summary>
        internal static readonly string AllHrefurl =
          @"(?is)<a(?:(?!href=""http|htts).)*href=(['""""]?)(?<url>[^""""\s>]*)\1[^>]*>(?<text>(?:(?!</?a\b).)*)</a>";


        /// <summary>
        /// 匹配HTML中的Title
        /// </summary>
        internal static readonly string title = "<title>(.*?)</title>";


        /// <summary>
        /// 匹配HTML中指定标签
        /// </summary>
        internal static readonly string AllHtml = @"([\s\S]*?)";

        /// <summary>
        /// Same shape as AllHrefurl, but the lookahead also covers single-quoted href values.
        /// </summary>
        public static readonly string HttpTag =
            @"(?is)<a(?:(?!href='http|htts|href=""http|htts).)*href=(['""""]?)(?<url>[^""""\s>]*)\1[^>]*>(?<text>(?:(?!</?a\b).)*)</a>";

        /// <summary>
        /// Used as an alternation pattern. "\\?" is a literal question mark, and any one
        /// alternative matching anywhere counts.
        /// </summary>
        public static readonly string ArgueTag = "t.cn|reg|\\?|#|register|login|bid|zhuce|sid|gjeeyr";
        public static readonly string OutText = "";


        /// <summary>
        /// 匹配?xx=xx&yy=yy中的参数
        /// </summary>
        public static readonly string postsplite = "(?<key>[^\\?&]*?]*)=(?<val>[^&]*)";

        /// <summary>
        /// Same as postsplite, except the key and value are separated by ten hyphens instead of
        /// "=".
        /// </summary>
        public static readonly string argtag = "(?<key>[^\\?&]*?]*)----------(?<val>[^&]*)";
    }
}
