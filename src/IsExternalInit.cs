namespace System.Runtime.CompilerServices
{
    // net48 没有此类型；record 的 init 访问器需要它
    internal static class IsExternalInit { }
}
