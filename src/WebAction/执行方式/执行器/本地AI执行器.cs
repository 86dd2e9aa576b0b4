/*
 * Sends an action's prompt to a local model through AiHelper.Go and returns the model's text. The
 * prompt and model name are the first two values that 动作适配器 extracts. An empty reply and any
 * exception both become failures.
 */
using System;
using System.Threading.Tasks;
using MyChrom.Tool.Ai;
using WebAction.实体类;

namespace WebAction.执行方式.执行器
{
    /// <summary>本地模型执行器</summary>
    public class 本地AI执行器 : I动作执行器
    {
        public async Task<执行结果> 执行(动作基类 动作, 执行上下文 ctx)
        {
            try
            {
                var (提示词, 模型, _) = 动作适配器.提取参数(动作, ctx.标签上下文);
                ctx.Log($"[本地AI] 模型={模型}");

                // 多行换行替换为空格，防止命令解析截断
                提示词 = 提示词.Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ");
                var result = await AiHelper.Go(模型, 提示词);

                // A null or empty reply counts as a failure, not as an empty success.
                if (string.IsNullOrEmpty(result))
                    return 执行结果.Fail("本地AI 返回空结果");

                ctx.Log($"[本地AI] 完成，长度={result.Length}");
                return 执行结果.OK(result);
            }
            catch (Exception ex)
            {
                return 执行结果.Fail("本地AI 异常：" + ex.Message);
            }
        }
    }
}
