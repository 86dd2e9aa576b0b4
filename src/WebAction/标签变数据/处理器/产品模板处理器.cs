/*
 * Swaps [产品模板] for the product's template text, first removing [产品模板] from that template so the
 * substitution cannot leave the tag behind.
 */
namespace WebAction.标签变数据.处理器
{
    /// <summary>[产品模板] → 当前产品.CP_ChanPinMoBan（去掉其中的 [产品模板] 自引用）</summary>
    public class 产品模板处理器 : I标签处理器
    {
        public string 处理(string text, 标签上下文 ctx)
        {
            if (!text.Contains("[产品模板]") || ctx.产品 == null) return text;
            var 模板 = (ctx.产品.CP_ChanPinMoBan ?? "").Replace("[产品模板]", "");
            return 标签工具.单值替换(text, "[产品模板]", 模板);
        }
    }
}
