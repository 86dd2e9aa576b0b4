/*
 * Static helpers for hashing, symmetric encryption, text encodings, GZip compression and a keyword
 * screen for SQL text. HashPasswordForStoringInConfigFile produces uppercase MD5 or SHA1 hex.
 * Md5Encrypt lowercases that hex, and the keyed DESEncrypt/DESDecrypt pair uses it to derive an
 * 8-byte key and IV from a text key. AES and the fixed-key DES pair exchange Base64, while the
 * keyed DES pair exchanges uppercase hex, so each decrypt method only accepts output of its own
 * encrypt counterpart under the same key. Most string-returning methods map null or empty input to
 * an empty string, and the Base64 and Escape decoders hand back input that does not look encoded.
 * Shared state is the static regexes, the 16-byte AES IV array and the two DES strings set at type
 * initialization.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
namespace MyChrom.Tool {
    /// <summary>
    /// ComVisible(true) makes this public type visible to COM clients. Both AES methods read the
    /// same 16-entry _aeskeys array as their IV, so equal plaintext and key give equal Base64
    /// output. The two SQL regexes differ only in that the second also matches '@'.
    /// </summary>
    [ComVisible ( true )]
    public class CryptoHelper {
        #region 字段

        /// <summary>
        /// 字段
        /// </summary>

        private static readonly byte[] _aeskeys = new byte[] {
                0x00,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00
        };

        /// <summary>
        /// 字段
        /// </summary>
        private static readonly Regex _base64regex = new Regex ( "^[A-Za-z0-9\\=\\/\\+]+$" );

        /// <summary>
        /// 字段
        /// </summary>
        private static readonly Regex _sqlkeywordregex1 =
                new Regex (
                                 "(select|insert|delete|from|count\\(|drop|table|update|truncate|asc\\(|mid\\(|char\\(|xp_cmdshell|exec|master|net|local|group|administrators|user|or|and|-|;|,|\\(|\\)|\\[|\\]|\\{|\\}|%|\\*|!|\\')"
                                , RegexOptions.IgnoreCase );

        /// <summary>
        /// 字段
        /// </summary>
        private static readonly Regex _sqlkeywordregex2 =
                new Regex (
                                 "(select|insert|delete|from|count\\(|drop|table|update|truncate|asc\\(|mid\\(|char\\(|xp_cmdshell|exec|master|net|local|group|administrators|user|or|and|-|;|,|\\(|\\)|\\[|\\]|\\{|\\}|%|@|\\*|!|\\')"
                                , RegexOptions.IgnoreCase );

        /// <summary>
        /// 固定 DES 密钥（Base64）
        /// </summary>
        private static string DES_FIXED_KEY = 网页自动化助手.Tool.DLL.DLLHelper.DES_FIXED_KEY ();

        /// <summary>
        /// 固定 DES 向量（Base64）
        /// </summary>
        private static string DES_FIXED_IV = 网页自动化助手.Tool.DLL.DLLHelper.DES_FIXED_IV ();
        #endregion 字段

        #region 方法

        /// <summary>
        /// 方法
        /// </summary>
        /// <param name="password"></param>
        /// <param name="hashAlgorithm"></param>
        /// <returns></returns>
        private static string HashPasswordForStoringInConfigFile ( string password, string hashAlgorithm ) {
            // Null or empty password returns an empty string; hashAlgorithm has no null check, so
            // a null name throws when Equals is called on it.
            if ( string.IsNullOrEmpty ( password ) ) {
                return string.Empty;
            }

            byte[] hashBytes;

            // The comparison ignores case, which is why callers passing "md5" and "sha1" in
            // lowercase reach these branches.
            if ( hashAlgorithm.Equals ( "MD5", StringComparison.OrdinalIgnoreCase ) ) {
                using ( var md5 = MD5.Create () ) {
                    hashBytes = md5.ComputeHash ( Encoding.UTF8.GetBytes ( password ) );
                }
            } else if ( hashAlgorithm.Equals ( "SHA1", StringComparison.OrdinalIgnoreCase ) ) {
                using ( var sha1 = SHA1.Create () ) {
                    hashBytes = sha1.ComputeHash ( Encoding.UTF8.GetBytes ( password ) );
                }
            } else {
                // Any other algorithm name, for example "SHA256", throws ArgumentException.
                throw new ArgumentException ( "不支持的哈希算法。只支持 MD5 和 SHA1。", nameof ( hashAlgorithm ) );
            }

            // Builds uppercase hex with two characters per byte, so MD5's 16 bytes give 32
            // characters and SHA1's 20 bytes give 40; a byte 0x0A becomes "0A".
            var sb = new StringBuilder ();
            foreach ( byte b in hashBytes ) {
                sb.Append ( b.ToString ( "X2" ) );
            }

            return sb.ToString ();
        }

        /// <summary>
        /// 方法
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static bool IsEscapeEncoded ( string str ) {
            // Each alternative carries only one anchor, so this matches a string that begins with
            // a %u sequence or one that ends with a %xx sequence; "%u4E2Dabc" and "abc%2F" both
            // match.
            string pattern = @"^%u[0-9A-Fa-f]{4}|%[0-9A-Fa-f]{2}$";
            // A null str makes Regex.IsMatch throw ArgumentNullException.
            return Regex.IsMatch ( str, pattern );
        }

        #region 加密相关方法
        /// <summary>
        /// 原md5加密
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        public static string EncryptPassword ( string password ) {
            // Whitespace-only input also returns empty, whereas Md5Encrypt hashes a string such as
            // " ".
            if ( string.IsNullOrWhiteSpace ( password ) ) {
                return string.Empty;
            }

            // For any non-blank password the result equals Md5Encrypt(password), since both hash
            // the UTF-8 bytes with MD5 and emit lowercase hex.
            using ( var md5 = MD5.Create () ) {
                // 将字符串转换为字节数组
                byte[] inputBytes = Encoding.UTF8.GetBytes ( password );

                // 计算哈希值
                byte[] hashBytes = md5.ComputeHash ( inputBytes );

                // 将哈希值转换为十六进制字符串
                var sb = new StringBuilder ();
                for ( var i = 0; i < hashBytes.Length; i++ ) {
                    sb.Append ( hashBytes[i].ToString ( "x2" ) ); // 小写十六进制
                }

                return sb.ToString ();
            }
        }

        /// <summary>
        /// 校验密码
        /// </summary>
        /// <param name="inputPassword"></param>
        /// <param name="storedPasswordHash"></param>
        /// <returns></returns>
        public static bool VerifyPassword ( string inputPassword, string storedPasswordHash ) {
            // A blank stored hash never matches, even for a blank input.
            if ( string.IsNullOrWhiteSpace ( inputPassword ) || string.IsNullOrWhiteSpace ( storedPasswordHash ) ) {
                return false;
            }

            string inputPasswordHash = EncryptPassword ( inputPassword );
            // The case-insensitive comparison lets a stored hash in uppercase or lowercase hex
            // match the lowercase hash computed here.
            return string.Equals ( inputPasswordHash, storedPasswordHash, StringComparison.OrdinalIgnoreCase );
        }

        /// <summary>
        /// 32位Md5加密
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        public static string Md5Encrypt ( string password ) {
            // Delegates to the 32-character form.
            return Md5Encrypt ( password, 32 );
        }

        /// <summary>
        /// md5加密方法
        /// </summary>
        /// <param name="password">要加密的密码</param>
        /// <param name="codeLength">位数</param>
        /// <returns>md5加密后字符串</returns>
        public static string Md5Encrypt ( string password, int codeLength ) {
            if ( string.IsNullOrEmpty ( password ) ) {
                return string.Empty;
            }

            // Only 16 and 32 are accepted; the 16 form is cut from the 32-character hex.
            switch ( codeLength ) {
            case 16:
            // Substring(8, 16) keeps characters at index 8 through 23, the middle half of the
            // 32-character MD5 hex.
            return HashPasswordForStoringInConfigFile ( password, "MD5" ).ToLower ().Substring ( 8, 16 );
            case 32:
            return HashPasswordForStoringInConfigFile ( password, "MD5" ).ToLower ();
            // Any other length, for example 20, returns an empty string instead of throwing.
            default:
            return string.Empty;
            }
        }

        /// <summary>
        /// 方法
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string GetMD5Hash ( string input ) {
            // 创建MD5哈希对象
            using ( var md5 = MD5.Create () ) {
                // 将输入字符串转换为字节数组
                byte[] inputBytes = Encoding.UTF8.GetBytes ( input );

                // 计算哈希值
                byte[] hashBytes = md5.ComputeHash ( inputBytes );

                // 将哈希值转换为十六进制字符串
                var sb = new StringBuilder ();
                // Unlike EncryptPassword there is no input check: null makes UTF8.GetBytes throw
                // ArgumentNullException, and an empty or blank string is hashed instead of
                // returning empty.
                for ( var i = 0; i < hashBytes.Length; i++ ) {
                    sb.Append ( hashBytes[i].ToString ( "x2" ) ); // 小写十六进制
                }

                return sb.ToString ();
            }
        }

        /// <summary>
        /// 方法
        /// </summary>
        /// <param name="encryptStr"></param>
        /// <param name="encryptKey"></param>
        /// <returns></returns>
        public static string AESEncrypt ( string encryptStr, string encryptKey ) {
            // Whitespace-only input returns empty, and AESDecrypt maps empty back to empty, so
            // blank values round-trip as empty.
            if ( string.IsNullOrWhiteSpace ( encryptStr ) ) {
                return string.Empty;
            }

            // After the StringHelper.SubString call with 32, PadRight brings a shorter key up to
            // 32 characters with spaces; AESDecrypt repeats both steps so the two sides derive
            // identical key bytes.
            encryptKey = B2BPoster.dll.Helper.StringHelper.SubString ( encryptKey, 32 );
            encryptKey = encryptKey.PadRight ( 32, ' ' );

            // Rijndael.Create uses the default CBC mode, PKCS7 padding and a 128-bit block.
            using ( SymmetricAlgorithm rijndaelManaged = Rijndael.Create () ) {
                byte[] inputByteArray = Encoding.UTF8.GetBytes ( encryptStr );
                // A 32-character ASCII key gives 32 UTF-8 bytes, a 256-bit key; non-ASCII
                // characters add bytes, and a byte count that is not a valid AES key size is
                // rejected by the setter.
                rijndaelManaged.Key = Encoding.UTF8.GetBytes ( encryptKey );
                // The IV must be 16 bytes to match the 128-bit block, and AESDecrypt reads the
                // same array, so the two must stay in step.
                rijndaelManaged.IV = _aeskeys;
                using ( var mStream = new MemoryStream () ) {
                    using ( var cStream = new CryptoStream ( mStream, rijndaelManaged.CreateEncryptor (), CryptoStreamMode.Write ) ) {
                        cStream.Write ( inputByteArray, 0, inputByteArray.Length );
                        // FlushFinalBlock writes the padded last block before the buffer is read;
                        // a 5-byte input becomes 16 bytes of ciphertext, which is 24 Base64
                        // characters.
                        cStream.FlushFinalBlock ();
                    }

                    return Convert.ToBase64String ( mStream.ToArray () );
                }
            }
        }

        /// <summary>
        /// 方法
        /// </summary>
        /// <param name="decryptStr"></param>
        /// <param name="decryptKey"></param>
        /// <returns></returns>
        public static string AESDecrypt ( string decryptStr, string decryptKey ) {
            // Blank input returns empty, matching AESEncrypt's handling of blank text.
            if ( string.IsNullOrWhiteSpace ( decryptStr ) ) {
                return string.Empty;
            }

            // The key must go through the same cut and pad as in AESEncrypt, or the derived bytes
            // differ and decryption fails.
            decryptKey = B2BPoster.dll.Helper.StringHelper.SubString ( decryptKey, 32 );
            decryptKey = decryptKey.PadRight ( 32, ' ' );

            // Text that is not valid Base64 throws FormatException before any cipher object is
            // created.
            byte[] inputByteArray = Convert.FromBase64String ( decryptStr );
            using ( SymmetricAlgorithm rijndaelManaged = Rijndael.Create () ) {
                rijndaelManaged.Key = Encoding.UTF8.GetBytes ( decryptKey );
                rijndaelManaged.IV = _aeskeys;
                using ( var mStream = new MemoryStream ( inputByteArray ) ) {
                    using ( var cStream = new CryptoStream ( mStream, rijndaelManaged.CreateDecryptor (), CryptoStreamMode.Read ) ) {
                        using ( var msOut = new MemoryStream () ) {
                            // Reading through the decryptor checks the PKCS7 padding at the end;
                            // with a wrong key this check usually fails and throws
                            // CryptographicException.
                            cStream.CopyTo ( msOut );
                            byte[] result = msOut.ToArray ();
                            // Any NUL characters in the decoded text are removed before it is
                            // returned.
                            return Encoding.UTF8.GetString ( result ).Replace ( "\0", "" );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="targetValue">要加密的字符串</param>
        public static string DESEncrypt ( string targetValue ) {
            // Uses "DotNetKey" as the key, so the output decrypts with DESDecrypt(targetValue) or
            // any overload given that same key.
            return DESEncrypt ( targetValue, "DotNetKey" );
        }


        /// <summary>
        /// DES加密算法
        /// </summary>
        /// <param name="targetValue">要加密的字符串</param>
        /// <param name="key">密钥</param>
        public static string DESEncrypt ( string targetValue, string key ) {
            // Null or empty input returns empty; DESDecrypt maps empty back to empty.
            if ( string.IsNullOrEmpty ( targetValue ) ) {
                return string.Empty;
            }

            var strTemp = new StringBuilder ();
            using ( DESCryptoServiceProvider des = new DESCryptoServiceProvider () ) {
                // Encoding.Default is the system ANSI code page on .NET Framework and UTF-8 on
                // .NET Core, so DESDecrypt must run where it resolves to the same encoding.
                byte[] inputByteArray = Encoding.Default.GetBytes ( targetValue );
                // Key derivation: uppercase MD5 hex of key, first 8 characters, SHA1 hex of those,
                // first 8 characters; a null or empty key makes the inner hash empty, so
                // Substring(0, 8) throws ArgumentOutOfRangeException.
                string strKey = HashPasswordForStoringInConfigFile ( HashPasswordForStoringInConfigFile ( key, "md5" ).Substring ( 0, 8 ),
                                                                     "sha1" )
                                        .Substring ( 0, 8 );
                // The IV starts from the same 8-character MD5 prefix as the key but hashes it with
                // MD5 rather than SHA1, so key and IV differ.
                string strIV =
                        HashPasswordForStoringInConfigFile ( HashPasswordForStoringInConfigFile ( key, "md5" ).Substring ( 0, 8 ), "md5" )
                                .Substring ( 0, 8 );
                // Eight ASCII hex characters give exactly 8 bytes, the 64-bit size DES requires
                // for both key and IV.
                des.Key = Encoding.ASCII.GetBytes ( strKey );
                des.IV = Encoding.ASCII.GetBytes ( strIV );
                using ( var mStream = new MemoryStream () ) {
                    using ( CryptoStream cStream = new CryptoStream ( mStream, des.CreateEncryptor (), CryptoStreamMode.Write ) ) {
                        cStream.Write ( inputByteArray, 0, inputByteArray.Length );
                        // FlushFinalBlock writes the padded final block before the buffer is read;
                        // output is uppercase hex whose length is a multiple of 16, so a 5-byte
                        // input yields 16 characters.
                        cStream.FlushFinalBlock ();
                        foreach ( byte s in mStream.ToArray () ) {
                            strTemp.AppendFormat ( "{0:X2}", s );
                        }
                    }
                }
            }

            return strTemp.ToString ();
        }

        /// <summary>
        /// DES解密方法
        /// </summary>
        /// <param name="targetValue">要解密的字符串</param>
        public static string DESDecrypt ( string targetValue ) {
            // Uses the same "DotNetKey" default as DESEncrypt(targetValue).
            return DESDecrypt ( targetValue, "DotNetKey" );
        }

        /// <summary>
        /// DES解密方法
        /// </summary>
        /// <param name="targetValue">要解密的字符串</param>
        /// <param name="key">密钥</param>
        public static string DESDecrypt ( string targetValue, string key ) {
            if ( string.IsNullOrEmpty ( targetValue ) ) {
                return string.Empty;
            }

            using ( DESCryptoServiceProvider des = new DESCryptoServiceProvider () ) {
                // Integer division means an odd-length string drops its last character; "0A1"
                // yields one byte.
                int len = targetValue.Length / 2;
                var inputByteArray = new byte[len];

                for ( var x = 0; x < len; x++ ) {
                    // Each pair is parsed as base-16, lowercase or uppercase; a non-hex pair
                    // throws FormatException.
                    int i = Convert.ToInt32 ( targetValue.Substring ( x * 2, 2 ), 16 );
                    inputByteArray[x] = ( byte )i;
                }

                // Must mirror DESEncrypt's derivation exactly, or the key and IV bytes differ.
                string strKey = HashPasswordForStoringInConfigFile ( HashPasswordForStoringInConfigFile ( key, "md5" ).Substring ( 0, 8 ),
                                                                     "sha1" )
                                        .Substring ( 0, 8 );
                string strIV =
                        HashPasswordForStoringInConfigFile ( HashPasswordForStoringInConfigFile ( key, "md5" ).Substring ( 0, 8 ), "md5" )
                                .Substring ( 0, 8 );
                des.Key = Encoding.ASCII.GetBytes ( strKey );
                des.IV = Encoding.ASCII.GetBytes ( strIV );
                using ( var ms = new MemoryStream () ) {
                    using ( CryptoStream cs = new CryptoStream ( ms, des.CreateDecryptor (), CryptoStreamMode.Write ) ) {
                        cs.Write ( inputByteArray, 0, inputByteArray.Length );
                        // With a wrong key or altered text the padding check here usually throws
                        // CryptographicException.
                        cs.FlushFinalBlock ();

                        // Decodes with Encoding.Default, the same encoding DESEncrypt used for the
                        // plaintext.
                        return Encoding.Default.GetString ( ms.ToArray () );
                    }
                }
            }
        }

        /// <summary>
        /// 使用固定 DES 密钥和向量对字符串进行 DES 加密
        /// </summary>
        /// <param name="value">需要加密的字符串</param>
        /// <returns>加密后的字符串（Base64 编码）</returns>
        public static string DESEncryptFixed ( string value ) {
            // Null or empty input returns empty.
            if ( string.IsNullOrEmpty ( value ) ) {
                return string.Empty;
            }

            using ( var des = new DESCryptoServiceProvider () ) {
                // The Base64 key and IV strings are decoded on every call and must each yield 8
                // bytes, or DES rejects them.
                ICryptoTransform ct = des.CreateEncryptor ( Convert.FromBase64String ( DES_FIXED_KEY ), Convert.FromBase64String ( DES_FIXED_IV ) );
                // UTF-8 here and Base64 output, unlike the hex and Encoding.Default of DESEncrypt,
                // so the two DES families cannot decrypt each other's output.
                byte[] byt = Encoding.UTF8.GetBytes ( value );

                using ( var ms = new MemoryStream () ) {
                    using ( var cs = new CryptoStream ( ms, ct, CryptoStreamMode.Write ) ) {
                        cs.Write ( byt, 0, byt.Length );
                        cs.FlushFinalBlock ();
                        // The buffer is read after FlushFinalBlock but inside the using, once the
                        // last block is written.
                        return Convert.ToBase64String ( ms.ToArray () );
                    }
                }
            }
        }

        /// <summary>
        /// 使用固定 DES 密钥和向量对字符串进行 DES 解密
        /// </summary>
        /// <param name="value">需要解密的字符串（Base64 编码）</param>
        /// <returns>解密后的原始字符串</returns>
        public static string DESDecryptFixed ( string value ) {
            if ( string.IsNullOrEmpty ( value ) ) {
                return string.Empty;
            }

            using ( var des = new DESCryptoServiceProvider () ) {
                ICryptoTransform ct = des.CreateDecryptor ( Convert.FromBase64String ( DES_FIXED_KEY ), Convert.FromBase64String ( DES_FIXED_IV ) );
                // Non-Base64 input throws FormatException.
                byte[] byt = Convert.FromBase64String ( value );

                using ( var ms = new MemoryStream () ) {
                    using ( var cs = new CryptoStream ( ms, ct, CryptoStreamMode.Write ) ) {
                        cs.Write ( byt, 0, byt.Length );
                        // A wrong key or altered text usually makes the padding check throw
                        // CryptographicException.
                        cs.FlushFinalBlock ();
                        return Encoding.UTF8.GetString ( ms.ToArray () );
                    }
                }
            }
        }
        #endregion

        #region 编码相关方法
        /// <summary>
        /// Base64加密
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string Base64Encode ( string source ) {
            // Defaults to UTF-8, the encoding Base64Decode(string) also assumes.
            return Base64Encode ( Encoding.UTF8, source );
        }

        /// <summary>
        /// 按照指定编码进行Base64加密
        /// </summary>
        /// <param name="encodeType">编码类型</param>
        /// <param name="source">要编码的内容</param>
        public static string Base64Encode ( Encoding encodeType, string source ) {
            if ( string.IsNullOrEmpty ( source ) ) {
                return string.Empty;
            }

            // On any exception the original text is returned, so a caller cannot tell encoded
            // output from the untouched input.
            try {
                return Convert.ToBase64String ( encodeType.GetBytes ( source ) );
            } catch {
                return source;
            }
        }

        /// <summary>
        /// 获取Base64加密后的字符串
        /// </summary>
        /// <param name="codeType">编码类型</param>
        /// <param name="code">要编码的内容</param>
        public static string Base64Encode ( string codeType, string code ) {
            // No empty check: an unknown encoding name or a null code throws inside the try, and
            // the catch hands back code unchanged.
            try {
                return Convert.ToBase64String ( Encoding.GetEncoding ( codeType ).GetBytes ( code ) );
            } catch {
                return code;
            }
        }

        /// <summary>
        /// Base64解码
        /// </summary>
        public static string Base64Decode ( string result ) {
            // Defaults to UTF-8, pairing with Base64Encode(string).
            return Base64Decode ( Encoding.UTF8, result );
        }

        /// <summary>
        /// 按照指定编码进行Base64解密
        /// </summary>
        public static string Base64Decode ( Encoding encodeType, string result ) {
            if ( string.IsNullOrEmpty ( result ) ) {
                return string.Empty;
            }

            // Text that is not valid Base64 comes back unchanged, but plain words that happen to
            // be valid Base64, such as "abcd", are decoded into bytes; IsBase64Formatted decodes
            // once to validate and the try below decodes again.
            if ( !IsBase64Formatted ( result ) ) {
                return result;
            }

            try {
                byte[] bytes = Convert.FromBase64String ( result );
                return encodeType.GetString ( bytes );
            } catch {
                // Returns the input unchanged if decoding fails.
                return result;
            }
        }

        /// <summary>
        /// 获取Base64解码后的字符串
        /// </summary>
        public static string Base64Decode ( string codeType, string code ) {
            // Any failure, including an unknown encoding name or invalid Base64, returns code
            // unchanged.
            try {
                byte[] bytes = Convert.FromBase64String ( code );
                return Encoding.GetEncoding ( codeType ).GetString ( bytes );
            } catch {
                return code;
            }
        }

        /// <summary>
        /// 验证字符串是否为有效的Base64格式（宽松模式）
        /// </summary>
        /// <param name="str">要验证的字符串</param>
        /// <returns>有效返回true，无效返回false</returns>
        public static bool IsBase64String ( string str ) {
            // Only the character set is checked: "abc" passes though FromBase64String rejects a
            // length of 3, and "=" may appear anywhere; an empty string fails because the pattern
            // needs at least one character.
            return str != null && _base64regex.IsMatch ( str );
        }

        /// <summary>
        /// 验证字符串是否为有效的Base64格式（严格模式）
        /// </summary>
        /// <param name="input">要验证的字符串</param>
        /// <returns>有效返回true，无效返回false</returns>
        public static bool IsBase64Formatted ( string input ) {
            if ( string.IsNullOrEmpty ( input ) ) {
                return false;
            }

            // Validity is judged by whether FromBase64String throws, so this agrees with the
            // decoders' own parsing.
            try {
                // 尝试转换来验证
                _ = Convert.FromBase64String ( input );
                return true;
            } catch {
                return false;
            }
        }

        /// <summary>
        /// 方法
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UrlEncode ( string str ) {
            // Uses Encoding.Default, which differs between .NET Framework and .NET Core.
            return UrlEncode ( str, Encoding.Default );
        }

        /// <summary>
        /// 按照指定编码对URL进行编码
        /// </summary>
        public static string UrlEncode ( string str, Encoding e ) {
            if ( string.IsNullOrEmpty ( str ) ) {
                return string.Empty;
            }

            var sb = new StringBuilder ();
            // Leading and trailing whitespace is trimmed before encoding, so " a " encodes as "a".
            byte[] byStr = e.GetBytes ( str.Trim () ); //默认是System.Text.Encoding.Default.GetBytes(str)

            for ( var i = 0; i < byStr.Length; i++ ) {
                byte c = byStr[i];
                // Keeps only ASCII digits (48–57), uppercase letters (65–90) and lowercase letters
                // (97–122); every other byte, including space, '-', '.', '_' and '~', is escaped.
                if ( ( ( c >= 48 ) && ( c <= 57 ) )
                     || ( ( c >= 65 ) && ( c <= 90 ) )
                     || ( ( c >= 97 ) && ( c <= 122 ) ) ) {
                    sb.Append ( Convert.ToChar ( byStr[i] ) );
                } else {
                    // Lowercase hex, padded to two digits: a space (32) becomes "%20" and byte 10
                    // becomes "%0a"; a multi-byte character gives one %xx per byte in e.
                    string strValue = Convert.ToString ( byStr[i], 16 );
                    if ( strValue.Length == 1 ) {
                        strValue = "0" + strValue;
                    }

                    sb.Append ( "%" + strValue );
                }
            }

            return sb.ToString ();
        }

        /// <summary>
        /// 按照指定编码格式对url解码
        /// </summary>
        /// <param name="value"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public static string URLDecode ( string value, Encoding e ) {
            if ( string.IsNullOrEmpty ( value ) ) {
                return string.Empty;
            }

            byte[] btResult = null;
            // Splitting on '%' leaves the text before the first '%' as a literal piece; "a%41b%4"
            // splits into "a", "41b" and "4".
            string[] astr = value.Split ( new[] {"%"}, StringSplitOptions.None );
            var lstByt = new List<byte> ( e.GetBytes ( astr[0] ) );
            for ( var i = 1; i < astr.Length; i++ ) {
                // A piece shorter than two characters is added literally without its '%', so
                // "a%41b%4" decodes to "aAb4".
                if ( astr[i].Length < 2 ) {
                    lstByt.AddRange ( e.GetBytes ( astr[i] ) );
                } else {
                    // The first two characters must be hex or byte.Parse throws FormatException;
                    // '+' is not turned into a space.
                    lstByt.Add ( byte.Parse ( astr[i].Substring ( 0, 2 ), System.Globalization.NumberStyles.AllowHexSpecifier ) );
                    lstByt.AddRange ( e.GetBytes ( astr[i].Substring ( 2, astr[i].Length - 2 ) ) );
                }
            }

            // All bytes are collected before decoding so that multi-byte sequences such as UTF-8
            // reassemble; e must match the encoding used to produce the escapes.
            btResult = new byte[lstByt.Count];
            lstByt.CopyTo ( btResult );
            return e.GetString ( btResult );
        }

        /// <summary>
        /// Unicode字符转为Escape编码
        /// </summary>
        public static string Escape ( string s ) {
            // Null or empty returns empty.
            if ( string.IsNullOrEmpty ( s ) ) {
                return string.Empty;
            }

            var sb = new StringBuilder ();
            // Encoding.Unicode is UTF-16 little-endian, so each character is two bytes with the
            // low byte first.
            byte[] byStr = Encoding.Unicode.GetBytes ( s );

            // Writing byte i+1 before byte i gives the code unit in big-endian hex: 'A' (41 00)
            // becomes "%u0041" and U+4E2D (2D 4E) becomes "%u4E2D". Every character is escaped,
            // ASCII included.
            for ( var i = 0; i < byStr.Length; i += 2 ) {
                sb.Append ( "%u" );
                sb.Append ( byStr[i + 1].ToString ( "X2" ) ); //把字节转为十六进制，如2B
                sb.Append ( byStr[i].ToString ( "X2" ) );
            }

            return sb.ToString ();
        }

        /// <summary>
        /// Escape转换为Unicode字符
        /// </summary>
        public static string UnEscape ( string s ) {
            if ( string.IsNullOrEmpty ( s ) ) {
                return string.Empty;
            }

            // Only a string made entirely of %uXXXX units is decoded; a mixed string such as
            // "a%u0041" is returned unchanged.
            if ( !IsEscaped ( s ) ) {
                return s;
            }

            // Dropping the leading "%u" keeps the split from yielding an empty first piece:
            // "%u0041%u0042" becomes "0041" and "0042".
            string[] chars = s.Remove ( 0, 2 ).Split ( new[] {"%u"}, StringSplitOptions.None );
            var bytes = new byte[chars.Length * 2];

            var m = 0;
            var n = 0;
            while ( m < chars.Length ) {
                // The first two hex digits are the high byte, stored at n+1, rebuilding the
                // little-endian order Encoding.Unicode expects; "0041" gives bytes 41 00, which is
                // 'A'.
                bytes[n + 1] = Convert.ToByte ( chars[m].Substring ( 0, 2 ), 16 );
                bytes[n] = Convert.ToByte ( chars[m].Substring ( 2, 2 ), 16 );
                m++;
                n += 2;
            }

            return Encoding.Unicode.GetString ( bytes );
        }

        /// <summary>
        /// 判断字符串是否已经Escape编码
        /// </summary>
        public static bool IsEscaped ( string s ) {
            // This check is needed because the pattern's * would otherwise accept an empty string.
            if ( string.IsNullOrEmpty ( s ) ) {
                return false;
            }

            // Accepts only whole %uXXXX units with hex in either case; a single "%41" does not
            // match.
            string pattern = @"^(%u[0-9A-Fa-f]{4})*$";

            return Regex.IsMatch ( s, pattern );
        }
        #endregion

        #region 压缩相关方法
        /// <summary>
        /// 使用Gzip压缩字符串（默认UTF-8编码）
        /// </summary>
        public static string Zip ( string tozipstr ) {
            // Defaults to UTF-8; UnZip(string) uses the same default.
            return Zip ( tozipstr, Encoding.UTF8 );
        }

        /// <summary>
        /// 指定编码方式，使用Gzip压缩字符串
        /// </summary>
        public static string Zip ( string tozipstr, Encoding e ) {
            // Null or empty returns empty rather than a GZip stream of zero bytes.
            if ( string.IsNullOrEmpty ( tozipstr ) ) {
                return string.Empty;
            }

            string zipedstr = string.Empty;
            using ( var ms = new MemoryStream () ) {
                using ( var gzip = new GZipStream ( ms, CompressionMode.Compress ) ) {
                    using ( var writer = new BinaryWriter ( gzip ) ) {
                        // BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix,
                        // so UnZip can read the decompressed stream straight as text.
                        writer.Write ( e.GetBytes ( tozipstr ) );
                    }
                }

                // Read only after the inner usings close: disposing the GZipStream writes its
                // trailer, and MemoryStream.ToArray still works after the stream is closed.
                zipedstr = Convert.ToBase64String ( ms.ToArray () );
            }

            return zipedstr;
        }

        /// <summary>
        /// 原编码格式解压Gzip压缩后的字符串
        /// </summary>
        public static string UnZip ( string zipedstr ) {
            return UnZip ( zipedstr, Encoding.UTF8 );
        }

        /// <summary>
        /// 按照指定编码解压Gzip压缩后的字符串
        /// </summary>
        public static string UnZip ( string zipedstr, Encoding e ) {
            // Null or empty returns empty, mirroring Zip.
            if ( string.IsNullOrEmpty ( zipedstr ) ) {
                return string.Empty;
            }

            string tozipstr = string.Empty;
            // Invalid Base64 throws FormatException; bytes that are not GZip data make reading
            // throw InvalidDataException.
            using ( var ms = new MemoryStream ( Convert.FromBase64String ( zipedstr ) ) ) {
                using ( var gzip = new GZipStream ( ms, CompressionMode.Decompress ) ) {
                    // e must match the encoding passed to Zip, or the text decodes wrongly.
                    using ( var reader = new StreamReader ( gzip, e ) ) {
                        tozipstr = reader.ReadToEnd ();
                    }
                }
            }

            return tozipstr;
        }
        #endregion

        #region 其他工具方法
        /// <summary>
        /// 防止SQL注入
        /// </summary>
        public static bool IsSafeSqlString ( string s ) {
            // Defaults to strict mode, which also rejects '@'.
            return IsSafeSqlString ( s, true );
        }

        /// <summary>
        /// 防止SQL注入
        /// </summary>
        public static bool IsSafeSqlString ( string s, bool isStrict ) {
            if ( s != null ) {
                // Keywords match as substrings anywhere, ignoring case, so ordinary words fail:
                // "Hello world" contains "or" and returns false. "john@example" passes non-strict
                // but fails strict because of '@'.
                return isStrict ? !_sqlkeywordregex2.IsMatch ( s ) : !_sqlkeywordregex1.IsMatch ( s );
            }

            // A null string counts as safe.
            return true;
        }
        #endregion
        #endregion
        #region 遗留方法编码兼容
        #region 加解密相关遗留方法
        /// <summary>
        /// 可逆加密字符串方法（已废弃，请使用 DESEncrypt）
        /// </summary>
        /// <param name="targetValue">要加密的字符串</param>
        [Obsolete ( "建议使用 DESEncrypt 方法，此方法仅为兼容性保留" )]
        public static string Encrypt ( string targetValue ) {
            // Same as DESEncrypt(targetValue), using the "DotNetKey" default.
            return DESEncrypt ( targetValue );
        }

        /// <summary>
        /// Passes straight through to DESEncrypt with the caller's key.
        /// </summary>
        [Obsolete ( "建议使用 DESEncrypt 方法，此方法仅为兼容性保留" )]
        public static string Encrypt ( string targetValue, string key ) {
            return DESEncrypt ( targetValue, key );
        }
        /// <summary>
        /// 解密字符串方法（已废弃，请使用 DESDecrypt ）
        /// </summary>
        [Obsolete ( "建议使用 DESDecrypt 方法，此方法仅为兼容性保留" )]
        public static string Decrypt ( string targetValue ) {
            // Same as DESDecrypt(targetValue) with the default key.
            return DESDecrypt ( targetValue );
        }

        /// <summary>
        /// 方法
        /// </summary>
        /// <param name="targetValue"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        [Obsolete ( "建议使用 DESDecrypt 方法，此方法仅为兼容性保留" )]
        public static string Decrypt ( string targetValue, string key ) {
            // Passes straight through to DESDecrypt with the caller's key.
            return DESDecrypt ( targetValue, key );
        }
        #endregion
        #region 编码相关遗留方法
        /// <summary>
        /// 按照指定编码对文本进行 Base64 编码（已废弃，请使用 Base64Encode）
        /// </summary>
        [Obsolete ( "建议使用 Base64Encode 方法，此方法仅为兼容性保留" )]
        public static string EncodeBase64 ( string codeType, string code ) {
            // Keeps the encode-on-failure behaviour of Base64Encode(string, string), including
            // returning code unchanged.
            return Base64Encode ( codeType, code );
        }

        /// <summary>
        /// 按照指定编码对经过 Base64 编码的文本进行解码（已废弃，请使用 Base64Decode）
        /// </summary>
        [Obsolete ( "建议使用 Base64Decode 方法，此方法仅为兼容性保留" )]
        public static string DecodeBase64 ( string codeType, string code ) {
            // Returns code unchanged on any failure, as Base64Decode(string, string) does.
            return Base64Decode ( codeType, code );
        }
        #endregion
        #endregion

    }
}
