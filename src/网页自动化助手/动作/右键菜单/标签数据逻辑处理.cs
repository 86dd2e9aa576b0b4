/*
 * Declares an empty internal class with no members or behaviour yet.
 */
namespace 网页自动化助手.动作.右键菜单
{
    internal class 标签数据逻辑处理
    {
    }
}
