using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace 网页自动化助手.Tool
{
    /// <summary>
    /// INI 配置文件类
    /// </summary>
    public class IniConfig
    {
        /// <summary>
        /// 封装 Win32 API：写私有配置字符串
        /// </summary>
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// 封装 Win32 API：读私有配置字符串
        /// </summary>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// INI 文件路径
        /// </summary>
        public static string path = Path.Combine(Application.StartupPath, @"Data\Config.ini");

        /// <summary>
        /// 构造方法：指定 INI 文件路径
        /// </summary>
        /// <param name="INIPath">INI 文件路径</param>
        public IniConfig(string INIPath)
        {
            // Path is static, so constructing any instance redirects every later static read and
            // write in the process to this file.
            path = INIPath;
        }

        /// <summary>
        /// 写入 INI 配置文件
        /// </summary>
        /// <param name="Section">节名</param>
        /// <param name="Key">键名</param>
        /// <param name="Value">键值</param>
        public static void IniWriteValue(string Section, string Key, object Value)
        {
            // Value must be non-null; ToString is called unguarded.
            WritePrivateProfileString(Section, Key, Value.ToString(), path);
        }

        /// <summary>
        /// 读取 INI 配置文件
        /// </summary>
        /// <param name="Section">节名</param>
        /// <param name="Key">键名</param>
        /// <returns>读取到的值</returns>
        public static string IniReadValue(string Section, string Key)
        {
            // Values longer than 10239 characters are cut off, since the buffer size passed to the
            // API includes the terminating null.
            var temp = new StringBuilder(10240);
            // A missing key or file yields the empty default rather than an error, so callers
            // cannot tell "absent" from "empty".
            GetPrivateProfileString(Section, Key, "", temp, 10240, path);
            return temp.ToString();
        }
    }
}
