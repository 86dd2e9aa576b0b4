using System.Threading.Tasks;
using WebAction.实体类;

namespace WebAction.执行方式;

/// <summary>
/// Runs one action against the shared execution context.
/// </summary>
public interface I动作执行器
{
    /// <summary>
    /// 执行动作
    /// </summary>
    /// <param name="动作">动作实例</param>
    /// <param name="ctx">执行上下文（浏览器/共享数据/日志/开关）</param>
    /// <returns>执行结果</returns>
    Task<执行结果> 执行(动作基类 动作, 执行上下文 ctx);
}
