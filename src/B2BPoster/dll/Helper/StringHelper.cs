using System.Web;

namespace B2BPoster.dll.Helper
{
    public class StringHelper
    {
        /// <summary>
        /// 截取前 length 个字符
        /// </summary>
        public static string SubString(string str, int length)
        {
            if (string.IsNullOrEmpty(str) || str.Length <= length) return str ?? string.Empty;
            return str.Substring(0, length);
        }

        /// <summary>
        /// URL 编码（UTF-8）
        /// </summary>
        public static string EncodUrl(string str)
        {
            return HttpUtility.UrlEncode(str ?? string.Empty, System.Text.Encoding.UTF8);
        }
    }
}
