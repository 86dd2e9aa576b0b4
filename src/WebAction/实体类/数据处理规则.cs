/*
 * Holds a named processing rule whose parameters are stored as JSON text, a set of small parameter
 * types with default values, and a conditional rule with its fallback result. The parameter types
 * are plain settable properties, so a JSON deserializer leaves a default in place when the
 * matching field is absent.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace WebAction.实体类;

public class 数据处理规则
{
    public string 规则名称 { get; set; } = "";
    public string 参数JSON { get; set; } = "";
    /// <summary>
    /// Only the name is shown in a list, so two rules with the same name but different parameters
    /// look the same there.
    /// </summary>
    public override string ToString() => 规则名称;
}

public class 参数_字符替换 { public string 替换前 { get; set; } = ""; public string 替换后 { get; set; } = ""; }
public class 参数_字符截取 { public int 截取长度 { get; set; } = 100; }
public class 参数_长度限制 { public int 最大长度 { get; set; } = 500; }
public class 参数_字符前追加 { public string 追加文字 { get; set; } = ""; }
public class 参数_字符后追加 { public string 追加文字 { get; set; } = ""; }
public class 参数_每行前追加 { public string 追加文字 { get; set; } = ""; }
public class 参数_每行后追加 { public string 追加文字 { get; set; } = ""; }
public class 参数_正则提取 { public string 表达式 { get; set; } = ""; public int 取第几项 { get; set; } = 0; }
public class 参数_批量过滤 { public List<string> 过滤词集合 { get; set; } = new(); }
public class 参数_分词去重 { public List<string> 分词集合 { get; set; } = new(); }
public class 参数_AI处理 { public string AI接口 { get; set; } = ""; public string AI指令 { get; set; } = ""; }
public class 参数_HTML过滤 { public string 过滤标签序号 { get; set; } = ""; }

public class 逻辑判断规则
{
    public string 判断条件 { get; set; } = "包含";
    public string 判断值 { get; set; } = "";
    public string 返回值 { get; set; } = "";
    public string 否则返回值 { get; set; } = "";
    /// <summary>
    /// For example, 包含 with 判断值 "abc" and 返回值 "x" shows as "包含  [abc]  →  x"; 否则返回值 is not shown.
    /// </summary>
    public override string ToString() => $"{判断条件}  [{判断值}]  →  {返回值}";
}
