using System.Text;
using System.Web;

namespace B2BPoster.dll.Helper
{
    public class StringHelper
    {
        /// <summary>
        /// UTF-8 URL 编码（十六进制小写）
        /// </summary>
        public static string EncodUrl(string str)
        {
            return HttpUtility.UrlEncode(str, Encoding.UTF8);
        }
    }
}
