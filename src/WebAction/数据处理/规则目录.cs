/*
 * Defines the rule contract and a fixed catalog that maps display names to rule types, grouped by
 * category. Saved chains depend on these names: 数据处理执行器 resolves each stored 规则名称 through 查找, so
 * renaming an entry makes old chains skip it with a warning. The stored names are display names
 * and can differ from class names, e.g. "每一行前追加" maps to 每行前追加规则. 需要参数 marks the rules whose
 * settings are edited in a parameter panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebAction.数据处理.规则实现;

namespace WebAction.数据处理
{
    /// <summary>一条数据处理规则：把输入文本处理成输出文本</summary>
    public interface I数据处理规则
    {
        /// <summary>
        /// When run through 数据处理执行器.执行, input is never null, and a null return is replaced by an
        /// empty string.
        /// </summary>
        string 执行(string 输入);
    }

    /// <summary>规则目录中的一项：名称、是否需要参数面板、实现类型</summary>
    public class 规则信息
    {
        public string 规则名称 { get; }
        public bool 需要参数 { get; }
        public Type 规则类型 { get; }

        /// <summary>
        /// 需要参数 defaults to false, which is how the parameterless entries are declared.
        /// </summary>
        public 规则信息(string 规则名称, Type 规则类型, bool 需要参数 = false)
        {
            this.规则名称 = 规则名称;
            this.规则类型 = 规则类型;
            this.需要参数 = 需要参数;
        }
    }

    /// <summary>
    /// 规则目录：分类 → 规则，供数据处理窗口构建“添加规则”菜单；需要参数的规则名称与面板工厂一致
    /// </summary>
    public static class 规则目录
    {
        /// <summary>
        /// Categories and entries keep list order for the menu. 查找 flattens the categories and
        /// takes the first exact name match, so a duplicated name would resolve to the earlier
        /// entry.
        /// </summary>
        public static readonly IReadOnlyList<(string 分类, IReadOnlyList<规则信息> 规则列表)> 目录 =
            new List<(string, IReadOnlyList<规则信息>)>
            {
                ("字符处理", new[]
                {
                    new 规则信息("字符替换", typeof(字符替换规则), true),
                    new 规则信息("字符截取", typeof(字符截取规则), true),
                    new 规则信息("长度限制", typeof(长度限制规则), true),
                    new 规则信息("字符前追加", typeof(字符前追加规则), true),
                    new 规则信息("字符后追加", typeof(字符后追加规则), true),
                    new 规则信息("每一行前追加", typeof(每行前追加规则), true),
                    new 规则信息("每一行后追加", typeof(每行后追加规则), true),
                    new 规则信息("字符正则表达式提取", typeof(正则提取规则), true),
                    new 规则信息("转大写", typeof(转大写规则)),
                    new 规则信息("转小写", typeof(转小写规则)),
                    new 规则信息("字符去重复", typeof(字符去重复规则)),
                    new 规则信息("Escape加密", typeof(Escape加密规则)),
                    new 规则信息("Escape解密", typeof(Escape解密规则)),
                }),
                ("过滤处理", new[]
                {
                    new 规则信息("批量过滤", typeof(批量过滤规则), true),
                    new 规则信息("分词去重复", typeof(分词去重规则), true),
                    new 规则信息("HTML过滤", typeof(HTML过滤规则), true),
                    new 规则信息("过滤HTML标签", typeof(过滤HTML标签规则)),
                    new 规则信息("过滤违禁词", typeof(过滤违禁词规则)),
                    new 规则信息("过滤特殊字符", typeof(过滤特殊字符规则)),
                    new 规则信息("过滤英文", typeof(过滤英文规则)),
                    new 规则信息("去除空格", typeof(去除空格规则)),
                    new 规则信息("去除换行", typeof(去除换行规则)),
                    new 规则信息("去除空行", typeof(去除空行规则)),
                    new 规则信息("转化成一行", typeof(转化成一行规则)),
                    new 规则信息("去除连接", typeof(去除连接规则)),
                }),
                ("提取与排版", new[]
                {
                    new 规则信息("提取连接", typeof(提取连接规则)),
                    new 规则信息("获取图片链接", typeof(获取图片链接规则)),
                    new 规则信息("段落添加P标签", typeof(段落添加P标签规则)),
                    new 规则信息("文章转Html", typeof(文章转Html规则)),
                }),
                ("逻辑与AI", new[]
                {
                    new 规则信息("条件映射", typeof(条件映射规则), true),
                    new 规则信息("字符AI处理", typeof(AI处理规则), true),
                }),
            };

        /// <summary>按名称查找规则，找不到返回 null</summary>
        public static 规则信息 查找(string 规则名称)
            => 目录.SelectMany(分类 => 分类.规则列表).FirstOrDefault(r => r.规则名称 == 规则名称);
    }
}
