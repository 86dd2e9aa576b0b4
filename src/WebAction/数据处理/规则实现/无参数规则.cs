/*
 * Parameterless rules, each a one-line wrapper that hands the input to a 数据处理Helper method and
 * returns its result. Because they carry no settings, 从存储对象加载 builds them with the default
 * constructor.
 */
using 网页自动化助手.动作.数据处理.工具类;

namespace WebAction.数据处理.规则实现
{
    public class 转大写规则 : I数据处理规则 { public string 执行(string 输入) => 数据处理Helper.转大写(输入); }
    public class 转小写规则 : I数据处理规则 { public string 执行(string 输入) => 数据处理Helper.转小写(输入); }
    public class 字符去重复规则 : I数据处理规则 { public string 执行(string 输入) => 数据处理Helper.字符去重复(输入); }
    public class Escape加密规则 : I数据处理规则 { public string 执行(string 输入) => 数据处理Helper.Escape加密(输入); }
    public class Escape解密规则 : I数据处理规则 { public string 执行(string 输入) => 数据处理Helper.Escape解密(输入); }
    public class 过滤HTML标签规则 : I数据处理规则 { public string 执行(string 输入) => 数据处理Helper.过滤HTML标签(输入); }
    public class 过滤违禁词规则 : I数据处理规则 { public string 执行(string 输入) => 数据处理Helper.过滤违禁词(输入); }
    public class 过滤特殊字符规则 : I数据处理规则 { public string 执行(string 输入) => 数据处理Helper.过滤特殊字符(输入); }
    public class 过滤英文规则 : I数据处理规则 { public string 执行(string 输入) => 数据处理Helper.过滤英文(输入); }
    public class 去除空格规则 : I数据处理规则 { public string 执行(string 输入) => 数据处理Helper.去除空格(输入); }
    public class 去除换行规则 : I数据处理规则 { public string 执行(string 输入) => 数据处理Helper.去除换行(输入); }
    public class 去除空行规则 : I数据处理规则 { public string 执行(string 输入) => 数据处理Helper.去除空行(输入); }
    public class 转化成一行规则 : I数据处理规则 { public string 执行(string 输入) => 数据处理Helper.转化成一行(输入); }
    public class 去除连接规则 : I数据处理规则 { public string 执行(string 输入) => 数据处理Helper.去除连接(输入); }
    /// <summary>
    /// The helper returns a list of links, which 列表转换行字符串 joins back into one string so the chain
    /// keeps passing text.
    /// </summary>
    public class 提取连接规则 : I数据处理规则 { public string 执行(string 输入) => 数据处理Helper.列表转换行字符串(数据处理Helper.提取连接(输入)); }
    /// <summary>
    /// Same pattern as link extraction: the list of image links is joined into a single string.
    /// </summary>
    public class 获取图片链接规则 : I数据处理规则 { public string 执行(string 输入) => 数据处理Helper.列表转换行字符串(数据处理Helper.获取图片链接(输入)); }
    public class 段落添加P标签规则 : I数据处理规则 { public string 执行(string 输入) => 数据处理Helper.段落添加P标签(输入); }
    /// <summary>
    /// Uses the V1 variant of the helper's article-to-HTML conversion.
    /// </summary>
    public class 文章转Html规则 : I数据处理规则 { public string 执行(string 输入) => 数据处理Helper.文章转HtmlV1(输入); }
}
