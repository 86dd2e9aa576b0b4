/*
 * Selects which regex matches are returned and how several are joined.
 */
namespace WebAction.选择器;

/// <summary>返回方式：控制从文本中提取内容的方式</summary>
public enum 正则返回方式
{
    全部换行拼接 = 0,

    第一个匹配 = 1,

    最后一个匹配 = 2,

    指定第N个 = 3,

    自定义符号拼接 = 4
}
