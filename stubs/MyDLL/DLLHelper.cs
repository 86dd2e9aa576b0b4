// 授权 DLL（MyDLL.dll）的替身：授权校验始终不通过；服务器地址指向本机，本机无授权服务，登录、激活和运行时下载均被拒绝；其余值格式正确但不是真值。
using System;
using System.Security.Cryptography;
using System.Text;

namespace 网页自动化助手.Tool.DLL
{
    public static class DLLHelper
    {
        public static string _apiBaseUrl() => "http://127.0.0.1:9";
        public static string _clientId() => "00000000000000000000000000000000";
        public static string _ClientIdHeaderName() => "X-Client-Id";
        public static string _encryptKey() => new string('0', 32);
        // 全零是 DES 的弱密钥，CryptoHelper 用它会抛异常
        public static string DES_FIXED_KEY() => "c3R1YmtleTg=";
        public static string DES_FIXED_IV() => "c3R1Yml2Xzg=";

        public static string _ApiGetEncryptKeyUrl() => _apiBaseUrl() + "/api/auth/key";
        public static string _ApiLoginUrl() => _apiBaseUrl() + "/api/auth/login";
        public static string _ApiLogoutUrl() => _apiBaseUrl() + "/api/auth/logout";
        public static string _ApiRegisterUrl() => _apiBaseUrl() + "/api/auth/register";
        public static string _ApiRegisterByPhoneUrl() => _apiBaseUrl() + "/api/auth/register-phone";
        public static string _ApiResetPasswordUrl() => _apiBaseUrl() + "/api/auth/reset-password";
        public static string _ApiSendSmsUrl() => _apiBaseUrl() + "/api/auth/sms";
        public static string _ApiActivateUrl() => _apiBaseUrl() + "/api/license/activate";
        public static string _ApiVerifyUrl() => _apiBaseUrl() + "/api/license/verify";

        // 无 DLL 时由调用方自行组装参数、自行加密密码
        public static string _BuildAuthParams(string businessParams) => null;
        public static string _EncryptPassword(string password) => null;

        public static bool _VerifyLicense(int status, long startTicks, long endTicks, string username, string machineCode) => false;

        // 页面脚本库的密钥不在替身中
        public static string _GetJSResourceKey() => string.Empty;

        public static string _GetMachineCode()
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Environment.UserName));
                return BitConverter.ToString(hash, 0, 8).Replace("-", "");
            }
        }
    }
}
