namespace WebAction.ActionForm
{
    /// <summary>
    /// 属性网格中包在动作外层的必填项包装代理；编辑器经 GetInner 取回真实的动作实例
    /// </summary>
    public interface I必填包装代理
    {
        object GetInner();
    }
}
