/*
 * Fills the seven [当前…] tags from the fields of the context's 当前标题, every occurrence of a tag
 * receiving the same value.
 */
namespace WebAction.标签变数据.处理器
{
    /// <summary>[当前标题] / [当前关键词] / [当前用途] / [当前型号] / [当前后缀] / [当前特性] / [当前城市] → 当前标题的对应字段</summary>
    public class 当前产品处理器 : I标签处理器
    {
        public string 处理(string text, 标签上下文 ctx)
        {
            // This prefix check also lets [当前文章标题] and [当前文章内容] through, but none of the
            // replacements below touch them.
            if (!text.Contains("[当前")) return text;
            // When 当前标题 is null each matched tag is replaced with an empty string rather than left
            // in the text.
            var 当前 = ctx.当前标题;
            if (text.Contains("[当前标题]"))   text = 标签工具.单值替换(text, "[当前标题]",   当前?.CP_NowPinBiaoTi   ?? "");
            if (text.Contains("[当前关键词]")) text = 标签工具.单值替换(text, "[当前关键词]", 当前?.CP_NowGuanJianCi ?? "");
            if (text.Contains("[当前用途]"))   text = 标签工具.单值替换(text, "[当前用途]",   当前?.CP_NowPinYongTu   ?? "");
            if (text.Contains("[当前型号]"))   text = 标签工具.单值替换(text, "[当前型号]",   当前?.CP_NowPinXingHao  ?? "");
            if (text.Contains("[当前后缀]"))   text = 标签工具.单值替换(text, "[当前后缀]",   当前?.CP_NowPinHouZhui  ?? "");
            if (text.Contains("[当前特性]"))   text = 标签工具.单值替换(text, "[当前特性]",   当前?.CP_NowPinTeXing   ?? "");
            if (text.Contains("[当前城市]"))   text = 标签工具.单值替换(text, "[当前城市]",   当前?.CP_NowGuangChengShi ?? "");
            return text;
        }
    }
}
