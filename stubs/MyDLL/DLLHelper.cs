// Stand-in for the maker's licence DLL (网页自动化助手.Tool.DLL.DLLHelper): the fixed DES key and IV that CryptoHelper reads; right form, never the real values.
namespace 网页自动化助手.Tool.DLL
{
    public static partial class DLLHelper
    {
        public static string DES_FIXED_KEY() => "c3R1YmtleTg=";

        public static string DES_FIXED_IV() => "c3R1Yml2Xzg=";
    }
}
