/*
 * Rule that sends an instruction plus the input text to an AI model and returns its answer. It
 * chooses the DeepSeek client or AiHelper by the model name's prefix, and blocks the synchronous
 * chain until the reply arrives.
 */
using System;
using System.Threading.Tasks;
using MyChrom.Tool.Ai;
using WebAction.实体类;
using 网页自动化助手.插件.Ai;

namespace WebAction.数据处理.规则实现
{
    /// <summary>
    /// 把 AI指令 和输入文本发给 AI，返回 AI 的回答。AI接口 是模型名：deepseek 开头走 DeepSeek，
    /// 其余走本地AI（Ollama）；留空用 deepseek-chat
    /// </summary>
    public class AI处理规则 : 参数_AI处理, I数据处理规则
    {
        public string 执行(string 输入)
        {
            // Null, empty or whitespace input is returned unchanged, without calling any model.
            if (string.IsNullOrWhiteSpace(输入)) return 输入;
            string 模型 = string.IsNullOrWhiteSpace(AI接口) ? "deepseek-chat" : AI接口.Trim();
            // 与 DeepSeek执行器 / 本地AI执行器 一样，换行替换为空格
            string 提示词 = $"{AI指令}\n{输入}".Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ");
            // 规则链是同步调用的，在线程池上等待，避免卡死界面线程的同步上下文
            var 结果 = Task.Run(async () =>
            {
                // Case-insensitive prefix test, e.g. "DeepSeek-Reasoner" goes to the DeepSeek
                // client while any other name goes to AiHelper.
                if (模型.StartsWith("deepseek", StringComparison.OrdinalIgnoreCase))
                {
                    using var api = new DeepSeekApi();
                    return await api.SendMessageAsync(提示词, 模型);
                }
                return await AiHelper.Go(模型, 提示词);
            }).GetAwaiter().GetResult();
            // 与执行器一致：空回答算失败
            if (string.IsNullOrEmpty(结果)) throw new InvalidOperationException("AI处理 返回空结果");
            return 结果;
        }
    }
}
