/*
 * Runs a form on a new STA thread with its own message loop and returns the text of each message
 * box shown while it ran. A 200 ms timer closes those boxes, first setting their DialogResult when
 * an answer is given. The timer also closes the form if boxes have appeared and the form stays
 * open. The caller waits up to the timeout, then rethrows any exception from the UI thread,
 * wrapped.
 */
using System.Reflection;
using System.Threading;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WebAutomationHelper.Tests
{
    /// <summary>
    /// 在 STA 线程上运行窗体，自动关闭弹出的消息框（可按给定的回答）并记下其内容
    /// </summary>
    static class 界面Helper
    {
        public static List<string> 运行(Func<Form> 创建, Action<Form> 显示后 = null, int 超时毫秒 = 60000, DialogResult 回答 = DialogResult.None)
        {
            var 消息 = new List<string>();
            Exception 错误 = null;
            var 线程 = new Thread(() =>
            {
                try
                {
                    // Mono 的 WindowsFormsSynchronizationContext 把 await 的后续都送往一个静态控件所在的线程：让它落在本线程上
                    var 控件 = new Control();
                    控件.CreateControl();
                    // Where the field does not exist, the null-conditional call leaves the context
                    // as it is.
                    typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, 控件);
                    var 窗体 = 创建();
                    var 计时器 = new System.Windows.Forms.Timer { Interval = 200 };
                    int 消息后次数 = 0;
                    计时器.Tick += (s, e) =>
                    {
                        // 弹过消息框而窗体仍开着：视为停在提示处，关闭它
                        if (消息.Count > 0 && ++消息后次数 > 5 && !窗体.IsDisposed) 窗体.Close();
                        foreach (var 打开的 in Application.OpenForms.Cast<Form>().ToArray())
                        {
                            if (!打开的.GetType().Name.Contains("MessageBox")) continue;
                            // When the private field is absent, null is recorded as the message.
                            var 字段 = 打开的.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                            消息.Add(字段?.GetValue(打开的) as string);
                            if (回答 != DialogResult.None) 打开的.DialogResult = 回答;
                            打开的.Close();
                        }
                    };
                    计时器.Start();
                    // Shown fires inside the message loop once the form is displayed, so 显示后 can
                    // drive live controls.
                    if (显示后 != null) 窗体.Shown += (s, e) => 显示后(窗体);
                    Application.Run(窗体);
                    计时器.Dispose();
                }
                catch (Exception ex) { 错误 = ex; }
            });
            线程.SetApartmentState(ApartmentState.STA);
            线程.Start();
            // If Join times out the assertion fails, while the UI thread keeps running.
            Assert.True(线程.Join(超时毫秒), "窗体未在限定时间内关闭");
            if (错误 != null) throw new Exception("界面线程异常", 错误);
            return 消息;
        }
    }
}
