<<<<<<< HEAD
=======
using System.Text;
>>>>>>> lib
using System.Web;

namespace B2BPoster.dll.Helper
{
    public class StringHelper
    {
        /// <summary>
<<<<<<< HEAD
=======
        /// UTF-8 网址编码（小写十六进制，与提交数据中的占位符一致）
        /// </summary>
        public static string EncodUrl(string str)
        {
            return HttpUtility.UrlEncode(str ?? "", Encoding.UTF8);
        }

        /// <summary>
>>>>>>> lib
        /// 截取前 length 个字符
        /// </summary>
        public static string SubString(string str, int length)
        {
<<<<<<< HEAD
            if (string.IsNullOrEmpty(str) || str.Length <= length) return str ?? string.Empty;
            return str.Substring(0, length);
        }

        /// <summary>
        /// URL 编码（UTF-8）
        /// </summary>
        public static string EncodUrl(string str)
        {
            return HttpUtility.UrlEncode(str ?? string.Empty, System.Text.Encoding.UTF8);
=======
            if (string.IsNullOrEmpty(str))
                return string.Empty;
            return str.Length > length ? str.Substring(0, length) : str;
>>>>>>> lib
        }
    }
}
