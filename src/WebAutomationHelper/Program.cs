/*
 * Runs the startup sequence in a fixed order: WinForms configuration, then logging, then the
 * license singleton, then a check of the local CEF files, then registration of the tag editor, and
 * finally the login dialog before the main browser form runs. Cancelling the CEF update or the
 * login returns early. Any exception is logged and shown with its type and stack trace. The
 * finally block closes the log manager on every path, including those early returns.
 */
using MyChrom;
using MyChrom.Tool.LicenseSystem;
using WebAction.日志工具;

namespace WebAutomationHelper
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            try
            {
                ApplicationConfiguration.Initialize();

                // 初始化分级日志系统（需要在参数检查之前初始化）
                if (!日志管理器.初始化())
                {
                    MessageBox.Show("日志系统初始化失败，程序将继续运行但无法记录日志。",
                        "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    系统日志.信息("程序启动");
                }

                // Only the access to Instance matters here; its value is discarded, so any work it
                // does on first use runs before the CEF check and login.
                _ = LicenseManager.Instance;

                // 检查并更新 CEF 环境（必须在 CefSharp 初始化之前）
                if (!网页自动化助手.Tool.系统更新.RuntimeLocalChecker.IsLocalCefLayoutReady())
                {
                    系统日志.信息("CEF 环境未就绪，启动更新程序");
                    using (var cefUpdate = new CefRuntimeUpdateForm())
                    {
                        // Any result other than OK ends the program, and the return still passes
                        // through finally, so the logs are closed.
                        if (cefUpdate.ShowDialog() != DialogResult.OK)
                        {
                            系统日志.信息("用户取消 CEF 更新，程序退出");
                            return;
                        }
                    }
                    系统日志.信息("CEF 环境更新完成");
                }

                // 注册弹性窗口右击 TAG 编辑器（登录前也可用）
                WebAction.右键菜单.TagEditorProvider.Register();

                // 登录窗口
                using (Login 登录窗口 = new Login())
                {
                    DialogResult 登录结果 = 登录窗口.ShowDialog();

                    // Closing or cancelling the login window counts as not OK and exits the same
                    // way.
                    if (登录结果 != DialogResult.OK)
                    {
                        系统日志.信息("用户取消登录，程序退出");
                        return;
                    }
                }

                // 创建主窗口并显示
                系统日志.信息("主窗体启动");
                // Blocks until the main form closes, so the exit log line below runs only after a
                // normal shutdown.
                Application.Run(new SharpBrowser.MainForm());

                系统日志.信息("程序正常退出");
            }
            catch (Exception ex)
            {
                // 记录异常日志
                系统日志.错误(string.Empty, ex);

                // 显示详细错误信息
                string errorMessage = $"程序启动失败：{ex.Message}\n\n" +
                                     $"异常类型: {ex.GetType().FullName}\n" +
                                     $"堆栈跟踪:\n{ex.StackTrace}";

                // Only one level of inner exception is appended to the message.
                if (ex.InnerException != null)
                {
                    errorMessage += $"\n\n内部异常: {ex.InnerException.Message}\n" +
                                   $"内部堆栈:\n{ex.InnerException.StackTrace}";
                }

                MessageBox.Show(errorMessage, "程序启动失败", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // 确保日志系统被正确关闭
                日志管理器.关闭();
            }
        }
    }
}
