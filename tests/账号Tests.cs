/*
 * Checks the login and license windows against a license server that accepts connections but never
 * answers, so each account request is expected to fail with a message naming the dynamic key. Each
 * UI test opens a window through 界面Helper.运行, clicks a link or button found by its visible text,
 * and asserts on the messages that call returns. A fresh 拒绝的授权服务器 is created for each test
 * instance and stopped in Dispose. A WinForms timer handles forms that appear while another call
 * is still running. The remaining tests call FeatureLicenseChecker directly to confirm that
 * unlicensed limits apply.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using MyChrom;
using MyChrom.Plugins.LicenseManagement;
using MyChrom.Tool.LicenseSystem;
using Sunny.UI;

namespace WebAutomationHelper.Tests
{
    /// <summary>
    /// 授权服务器地址（本机 9 端口）上只接受连接、不作应答：联网检测通过，授权管理器的请求仍被拒绝
    /// </summary>
    sealed class 拒绝的授权服务器 : IDisposable
    {
        private readonly TcpListener 监听 = new TcpListener(IPAddress.Loopback, 9);

        public 拒绝的授权服务器()
        {
            监听.Start();
            // Accepts and immediately closes each client in a loop; once Stop is called, the
            // pending accept throws and the empty catch ends the loop.
            Task.Run(async () => { try { while (true) (await 监听.AcceptTcpClientAsync()).Close(); } catch { } });
        }

        public void Dispose() => 监听.Stop();
    }

    public class 账号Tests : IDisposable
    {
        private readonly 拒绝的授权服务器 服务器 = new 拒绝的授权服务器();

        public void Dispose() => 服务器.Dispose();

        // 点开登录窗口上的链接（注册时先接受免责声明），在显出的面板里操作
        static List<string> 在登录窗口(string 链接, Action<UIPanel> 操作) => 界面Helper.运行(() => new Login(), 窗体 =>
        {
            // Polls every 100 ms. The timer starts before the link click so it can accept a
            // disclaimer that appears during that click, and it disposes itself after accepting
            // the first visible disclaimer.
            var 计时器 = new System.Windows.Forms.Timer { Interval = 100 };
            计时器.Tick += (s, e) =>
            {
                var 声明 = Application.OpenForms.OfType<DisclaimerForm>().FirstOrDefault(f => f.Visible);
                if (声明 == null) return;
                计时器.Dispose();
                声明.Controls.OfType<CheckBox>().Single().Checked = true;
                声明.Controls.OfType<Button>().Single(b => b.Text == "接受并继续").PerformClick();
            };
            计时器.Start();
            点(窗体.Controls.OfType<LinkLabel>().Single(l => l.Text == 链接));
            // Single throws unless exactly one panel is visible, which is the one the link
            // revealed.
            操作(窗体.Controls.OfType<UIPanel>().Single(p => p.Visible));
        });

        /// <summary>
        /// Calls the protected OnLinkClicked through reflection with the first link, which raises
        /// the link's click handling as a user click would.
        /// </summary>
        static void 点(LinkLabel 链接) => typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(链接, new object[] { new LinkLabelLinkClickedEventArgs(链接.Links[0]) });

        static void 填(UIPanel 面板, string 按钮, params string[] 值)
        {
            // Values go to the panel's UITextBox controls in collection order; passing more values
            // than there are boxes throws.
            var 框 = 面板.Controls.OfType<UITextBox>().ToArray();
            for (int i = 0; i < 值.Length; i++) 框[i].Text = 值[i];
            // Single throws unless exactly one button on the panel carries this text.
            面板.Controls.OfType<UIButton>().Single(b => b.Text == 按钮).PerformClick();
        }

        [Fact]
        public void 用户名注册被拒绝()
        {
            var 消息 = 在登录窗口("注册账号", 面板 => 填(面板, "注册", "tester", "password123"));
            Assert.Contains(消息, m => m.StartsWith("注册失败") && m.Contains("动态密钥"));
        }

        [Fact]
        public void 不接受免责声明不进入注册()
        {
            bool 显出面板 = true;
            界面Helper.运行(() => new Login(), 窗体 =>
            {
                var 计时器 = new System.Windows.Forms.Timer { Interval = 100 };
                // Closes the disclaimer without ticking or accepting it; this timer is never
                // disposed and keeps polling.
                计时器.Tick += (s, e) => Application.OpenForms.OfType<DisclaimerForm>().FirstOrDefault(f => f.Visible)?.Close();
                计时器.Start();
                点(窗体.Controls.OfType<LinkLabel>().Single(l => l.Text == "注册账号"));
                显出面板 = 窗体.Controls.OfType<UIPanel>().Any(p => p.Visible);
                窗体.Close();
            });
            Assert.False(显出面板);
        }

        [Fact]
        public void 发送验证码被拒绝()
        {
            var 消息 = 在登录窗口("手机注册", 面板 => 填(面板, "发送验证码", "13800000000"));
            Assert.Contains(消息, m => m.StartsWith("发送验证码失败") && m.Contains("动态密钥"));
        }

        [Fact]
        public void 手机注册被拒绝()
        {
            var 消息 = 在登录窗口("手机注册", 面板 => 填(面板, "注册", "13800000000", "123456", "password123"));
            Assert.Contains(消息, m => m.StartsWith("注册失败") && m.Contains("动态密钥"));
        }

        [Fact]
        public void 重置密码被拒绝()
        {
            var 消息 = 在登录窗口("忘记密码", 面板 => 填(面板, "重置密码", "13800000000", "123456", "password123"));
            Assert.Contains(消息, m => m.StartsWith("重置密码失败") && m.Contains("动态密钥"));
        }

        static List<string> 在授权窗口(string 按钮, string 授权码 = null) => 界面Helper.运行(() => new LicenseForm(LicenseManager.Instance), 窗体 =>
        {
            // The code is typed into the last UITextBox in the form's control collection.
            if (授权码 != null) 窗体.Controls.OfType<UITextBox>().Last().Text = 授权码;
            窗体.Controls.OfType<UIButton>().Single(b => b.Text == 按钮).PerformClick();
        });

        [Fact]
        public void 未登录时激活被拒绝()
        {
            Assert.Contains("请先登录账号", 在授权窗口("激活", "ABCD-EFGH-IJKL"));
        }

        [Fact]
        public void 退出登录清除本地登录信息()
        {
            Assert.Contains("已清除本地登录信息", 在授权窗口("退出登录"));
            Assert.False(LicenseManager.Instance.IsActivated);
        }

        [Fact]
        public void 未授权时循环执行与数量超限被拒绝()
        {
            Assert.False(FeatureLicenseChecker.CanUseLoopExecution().Allowed);
            // Without activation, an argument of 0 is allowed but 1 is refused, for products and
            // for articles alike.
            Assert.True(FeatureLicenseChecker.CanAddProduct(0).Allowed);
            Assert.False(FeatureLicenseChecker.CanAddProduct(1).Allowed);
            Assert.False(FeatureLicenseChecker.CanAddArticle(1).Allowed);
        }

        [Fact]
        public void 授权限制提示选是打开授权窗口()
        {
            string[] 文字 = null;
            var 消息 = 界面Helper.运行(() => new Form(), 窗体 =>
            {
                var 计时器 = new System.Windows.Forms.Timer { Interval = 100 };
                // Once the prompt is answered Yes, LicenseForm appears; this tick captures all of
                // its top-level control texts and then closes it.
                计时器.Tick += (s, e) =>
                {
                    var 授权窗口 = Application.OpenForms.OfType<LicenseForm>().FirstOrDefault(f => f.Visible);
                    if (授权窗口 == null) return;
                    计时器.Dispose();
                    文字 = 授权窗口.Controls.Cast<Control>().Select(c => c.Text).ToArray();
                    授权窗口.Close();
                };
                计时器.Start();
                FeatureLicenseChecker.ShowLicenseLimitMessage(FeatureLicenseChecker.CanUseLoopExecution().Message);
                窗体.Close();
            }, 回答: DialogResult.Yes);
            Assert.Contains(消息, m => m.StartsWith("循环执行功能需要激活授权") && m.EndsWith("是否前往激活授权？"));
            // The machine code must appear among the license window's top-level control texts.
            Assert.Contains(LicenseManager.Instance.GetMachineCode(), 文字);
        }

        [Fact]
        public void 授权窗口显示机器码与未登录状态()
        {
            string[] 文字 = null;
            界面Helper.运行(() => new LicenseForm(LicenseManager.Instance), 窗体 =>
            {
                文字 = 窗体.Controls.Cast<Control>().Select(c => c.Text).ToArray();
                窗体.Close();
            });
            Assert.Contains(LicenseManager.Instance.GetMachineCode(), 文字);
            Assert.Contains("未登录", 文字);
        }
    }
}
