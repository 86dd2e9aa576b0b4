/*
 * Drives the startup and login windows when the license server refuses them. 界面Helper.运行 builds
 * the form, runs an optional action on it and returns the messages shown. The tests then check the
 * final DialogResult and that a refusal message was among them.
 */
using MyChrom;
using WebAction.日志工具;
using 网页自动化助手.Tool.系统更新;

namespace WebAutomationHelper.Tests
{
    public class 启动Tests
    {
        [Fact]
        public void 无浏览器运行时时下载窗口报告授权服务器的拒绝()
        {
            日志管理器.初始化();
            // Precondition: no local CEF runtime layout, so the update window has to contact the
            // server.
            Assert.False(RuntimeLocalChecker.IsLocalCefLayoutReady());

            CefRuntimeUpdateForm 窗口 = null;
            var 消息 = 界面Helper.运行(() => 窗口 = new CefRuntimeUpdateForm());

            Assert.Equal(DialogResult.Cancel, 窗口.DialogResult);
            Assert.Contains(消息, m => m.Contains("无法连接到授权服务器"));
        }

        [Fact]
        public void 登录被授权服务器拒绝()
        {
            // The server is disposed through using when the test ends.
            using var 服务器 = new 拒绝的授权服务器();
            Login 窗口 = null;
            var 消息 = 界面Helper.运行(() => 窗口 = new Login(), 窗体 =>
            {
                // The first two text boxes, in control order, receive user name and password;
                // exactly one button must exist, since Single throws otherwise.
                var 输入框 = 窗体.Controls.OfType<Sunny.UI.UITextBox>().ToArray();
                输入框[0].Text = "tester";
                输入框[1].Text = "password123";
                窗体.Controls.OfType<Sunny.UI.UIButton>().Single().PerformClick();
            });

            Assert.NotEqual(DialogResult.OK, 窗口.DialogResult);
            Assert.Contains(消息, m => m.Contains("登录失败") && m.Contains("动态密钥"));
        }
    }
}
