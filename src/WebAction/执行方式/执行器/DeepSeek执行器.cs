/*
 * Sends a prompt to DeepSeek and returns the reply as a 执行结果, turning every failure into Fail
 * instead of throwing.
 */
using System.Threading.Tasks;
using WebAction.实体类;
using 网页自动化助手.插件.Ai;

namespace WebAction.执行方式.执行器
{
    /// <summary>DeepSeek API 调用执行器（云端 AI）</summary>
    public class DeepSeek执行器 : I动作执行器
    {
        public async Task<执行结果> 执行(动作基类 动作, 执行上下文 ctx)
        {
            try
            {
                // The prompt comes from the 元素路径 slot and the model from 附加数据. Line breaks are
                // then replaced with spaces, with "\r\n" handled first so one CRLF becomes one
                // space: "a\r\nb" becomes "a b".
                var (提示词, 模型名, _) = 动作适配器.提取参数(动作, ctx.标签上下文);
                ctx.Log($"[DeepSeek] 模型={模型名}，提示词长度={提示词.Length}");

                // 换行替换为空格
                var 处理后提示词 = 提示词
                    .Replace("\r\n", " ")
                    .Replace("\n", " ")
                    .Replace("\r", " ");

                using var api = new DeepSeekApi();
                var 结果 = await api.SendMessageAsync(处理后提示词, 模型名);

                // A null or empty reply counts as failure.
                if (string.IsNullOrEmpty(结果))
                    return 执行结果.Fail("DeepSeek 返回空结果");

                ctx.Log($"[DeepSeek] 完成，结果长度={结果.Length}");
                return 执行结果.OK(结果);
            }
            catch (InsufficientBalanceException ex)
            {
                // The two DeepSeek-specific exceptions are caught before the general one so that
                // each keeps its own message prefix.
                return 执行结果.Fail("DeepSeek 余额不足：" + ex.Message);
            }
            catch (InvalidApiKeyException ex)
            {
                return 执行结果.Fail("DeepSeek API Key 无效：" + ex.Message);
            }
            catch (System.Exception ex)
            {
                return 执行结果.Fail("DeepSeek 执行异常：" + ex.Message);
            }
        }
    }
}
