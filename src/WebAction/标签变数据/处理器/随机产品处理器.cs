/*
 * Expands the product's random-pick tags: each tag maps to one multi-line product field, whose
 * non-blank lines form the candidate pool. Tags are handled one after another in a fixed list,
 * each occurrence receiving a value from 多值顺序替换, and a tag whose field has no usable lines is
 * blanked out. Nothing is replaced when the context has no product.
 */
namespace WebAction.标签变数据.处理器
{
    /// <summary>
    /// 多行字段随机标签 —— 每个出现位置从对应多行字段中随机取一行替换；字段为空时替换为空。
    /// 对应字段：[随机标题] [随机关键词] [随机用途] [随机型号] [随机后缀] [随机城市] [随机特性] [随机图片链接] [随机网页链接] [随机视频链接] [附加2-6]
    /// </summary>
    public class 随机产品处理器 : I标签处理器
    {
        public string 处理(string text, 标签上下文 ctx)
        {
            if (ctx.产品 == null) return text;
            var p = ctx.产品;
            text = 替换多行字段(text, "[随机标题]",       p.CP_ChanPinBiaoTi);
            text = 替换多行字段(text, "[随机关键词]",     p.CP_ChanPinGuanJianCi);
            text = 替换多行字段(text, "[随机用途]",       p.CP_ChanPinYongTu);
            text = 替换多行字段(text, "[随机型号]",       p.CP_ChanPinXingHao);
            text = 替换多行字段(text, "[随机后缀]",       p.CP_ChanPinHouZhui);
            text = 替换多行字段(text, "[随机城市]",       p.CP_TuiGuangChengShi);
            text = 替换多行字段(text, "[随机特性]",       p.CP_ChanPinTeXing);
            text = 替换多行字段(text, "[随机图片链接]",   p.CP_ChanPinTuPian);
            text = 替换多行字段(text, "[随机网页链接]",   p.CP_TuiGuangDiZhi);
            // [随机视频链接] reads CP_Fujia1, which is why the [附加N] tags start at 2.
            text = 替换多行字段(text, "[随机视频链接]",   p.CP_Fujia1);
            text = 替换多行字段(text, "[附加2]",         p.CP_Fujia2);
            text = 替换多行字段(text, "[附加3]",         p.CP_Fujia3);
            text = 替换多行字段(text, "[附加4]",         p.CP_Fujia4);
            text = 替换多行字段(text, "[附加5]",         p.CP_Fujia5);
            text = 替换多行字段(text, "[附加6]",         p.CP_Fujia6);
            return text;
        }

        private static string 替换多行字段(string text, string tag, string 多行内容)
        {
            if (!text.Contains(tag)) return text;
            var values = 标签工具.解析多行(多行内容);
            // A field with no usable lines turns the tag into an empty string instead of leaving
            // the raw tag in the text.
            if (values.Count == 0)
            {
                return 标签工具.单值替换(text, tag, "");
            }
            // Values are shuffled and reused only when occurrences outnumber lines; for example
            // three lines and five occurrences repeat two of them.
            return 标签工具.多值顺序替换(text, tag, values);
        }
    }
}
