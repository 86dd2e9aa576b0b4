/*
 * Static helpers that return key strings: one passes through the value from
 * DLLHelper._GetJSResourceKey, and one joins four byte segments (8, 8, 8 and 6 bytes, 30 in all)
 * and decodes them as UTF-8.
 */
using System.Linq;
using System.Text;
namespace MyChrom.Tool {
    internal static class KeyObfuscator {
        public static string GetJSResourceKey () {
            return 网页自动化助手.Tool.DLL.DLLHelper._GetJSResourceKey ();
        }

        public static string GetPostDataKey () {
            // 分段byte数组
            byte[] part1 = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};
            byte[] part2 = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};
            byte[] part3 = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};
            byte[] part4 = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

            // 拼接所有byte段
            byte[] combined = part1.Concat (part2)
                                   .Concat (part3)
                                   .Concat (part4)
                                   .ToArray ();

            // 转换为字符串
            return Encoding.UTF8.GetString (combined);
        }

        /// <summary>
        /// 反混淆密钥
        /// </summary>
        private static string DeobfuscateKey ( byte[] obfuscatedBytes, int[] indices, byte xorValue ) {
            var result = new byte[indices.Length];
            for ( var i = 0; i < indices.Length; i++ ) {
                result[i] = ( byte )( obfuscatedBytes[indices[i]] ^ xorValue );
            }

            return Encoding.UTF8.GetString ( result );
        }
    }
}
