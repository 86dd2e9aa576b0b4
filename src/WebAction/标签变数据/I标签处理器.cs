using WebAction.数据处理;
using WebAction.选择器;

namespace WebAction.标签变数据;

/// <summary>
/// 标签处理器接口：所有标签处理器必须实现
/// </summary>
public interface I标签处理器
{
    /// <summary>处理文本中的占位符，返回替换后的文本</summary>
    /// <param name="text">原始文本（含符号和占位符）</param>
    /// <param name="ctx">标签上下文（含共享数据和浏览器）</param>
    /// <returns>替换后的文本</returns>
    string 处理(string text, 标签上下文 ctx);
}
