/*
 * Maps a rule name to a new parameter panel and returns the same object twice: as a UserControl
 * for display and as IParamPanel for loading and saving JSON.
 */
using System.Windows.Forms;

namespace WebAction.数据处理.参数面板
{
    /// <summary>
    /// 根据规则名称创建对应的参数面板
    /// </summary>
    public static class 面板工厂
    {
        public static (UserControl panel, IParamPanel param)? 创建(string 规则名称)
        {
            // Each call creates a new panel, and names must match exactly; an unknown name yields
            // null, which the caller must check for.
            IParamPanel param = 规则名称 switch
            {
                "字符替换" => new 字符替换面板(),
                "字符截取" => new 字符截取面板(),
                "长度限制" => new 长度限制面板(),
                "字符前追加" => new 字符前追加面板(),
                "字符后追加" => new 字符后追加面板(),
                "每一行前追加" => new 每行前追加面板(),
                "每一行后追加" => new 每行后追加面板(),
                "字符正则表达式提取" => new 正则提取面板(),
                "批量过滤" => new 批量过滤面板(),
                "分词去重复" => new 分词去重面板(),
                "HTML过滤" => new HTML过滤面板(),
                // AI 处理规则
                "字符AI处理" => new AI处理面板(),
                "条件映射" => new 条件映射面板(),
                _ => null
            };
            // The cast relies on every listed panel being a UserControl; one that is not would
            // throw InvalidCastException here.
            return param != null ? ((UserControl)param, param) : null;
        }
    }
}
