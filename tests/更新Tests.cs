/*
 * Tests version comparison and the update check that the main form runs. Each test points
 * IniConfig at a config file in a fresh temporary directory and serves a manifest from a local
 * page server. It then inspects the version label, the confirmation dialog and the updater log.
 * Dispose restores the previous config path and deletes the directory.
 */
using 网页自动化助手.Tool;

namespace WebAutomationHelper.Tests
{
    public class 更新Tests : IDisposable
    {
        private readonly string _目录 = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The static config path saved before the constructor replaces it.
        /// </summary>
        private readonly string _原路径 = IniConfig.path;

        public 更新Tests()
        {
            Directory.CreateDirectory(Path.Combine(_目录, "Data"));
            // Creating IniConfig with this path switches the static path that IniWriteValue uses
            // to the temporary file.
            new IniConfig(Path.Combine(_目录, @"Data\Config.ini"));
        }

        public void Dispose()
        {
            IniConfig.path = _原路径;
            Directory.Delete(_目录, true);
        }

        [Fact]
        public void 版本比较()
        {
            // The current version is 1.0.0. Only higher versions count as updates, with or without
            // a leading v, and "1.1" ranks above 1.0.0. Equal, lower or non-numeric text gives
            // false.
            Assert.Equal("v1.0.0", AppVersion.Display);
            Assert.True(AppVersion.HasUpdate("v1.0.1"));
            Assert.True(AppVersion.HasUpdate("1.1"));
            Assert.False(AppVersion.HasUpdate("1.0.0"));
            Assert.False(AppVersion.HasUpdate("0.9.9"));
            Assert.False(AppVersion.HasUpdate("最新版"));
        }

        [Fact]
        public void 发现新版本时提示升级并交给升级程序()
        {
            using var 服务 = new 页面服务()
                .添加("/same.json", "{\"latestVersion\":\"1.0.0\"}", "application/json")
                .添加("/new.json", "{\"latestVersion\":\"1.2.0\",\"updateRequired\":true}", "application/json");

            // 与当前版本相同：什么也不发生
            IniConfig.IniWriteValue("update", "manifesturl", 服务.Url + "/same.json");
            string 版本文字 = null;
            // The 1500 ms timer gives the startup check time to finish before the label is read
            // and the form closed.
            界面Helper.运行(() => new SharpBrowser.MainForm(), 窗体 =>
            {
                var 计时器 = new System.Windows.Forms.Timer { Interval = 1500 };
                计时器.Tick += (s, e) => { 计时器.Stop(); 版本文字 = ((SharpBrowser.MainForm)窗体).VersionLabel.Text; 窗体.Close(); };
                计时器.Start();
            });
            Assert.Equal("v1.0.0", 版本文字);

            // 新版本：版本栏变化，升级对话框打开，确认后升级程序拿到清单地址
            var 升级日志 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "updater.log");
            // Deleting the log first means its appearance below proves a new updater run.
            File.Delete(升级日志);
            IniConfig.IniWriteValue("update", "manifesturl", 服务.Url + "/new.json");
            界面Helper.运行(() => new SharpBrowser.MainForm(), 窗体 =>
            {
                var 计时器 = new System.Windows.Forms.Timer { Interval = 200 };
                计时器.Tick += (s, e) =>
                {
                    // Checks every 200 ms until the dialog exists. Accepting it starts the
                    // updater, which writes the manifest's version into its log.
                    var 对话框 = Application.OpenForms.OfType<UpdateConfirmDialog>().FirstOrDefault();
                    if (对话框 == null) return;
                    计时器.Stop();
                    版本文字 = ((SharpBrowser.MainForm)窗体).VersionLabel.Text;
                    对话框.AcceptButton.PerformClick();
                };
                计时器.Start();
            });
            Assert.Contains("发现新版本 v1.2.0", 版本文字);
            // Waits up to 100 × 100 ms = 10 s for the log to appear.
            for (int i = 0; i < 100 && !File.Exists(升级日志); i++) Thread.Sleep(100);
            Assert.Contains("1.2.0", File.ReadAllText(升级日志));
        }

        [Fact]
        public void 稍后再说后点击版本栏再次提示升级()
        {
            using var 服务 = new 页面服务().添加("/new.json", "{\"latestVersion\":\"1.2.0\"}", "application/json");
            IniConfig.IniWriteValue("update", "manifesturl", 服务.Url + "/new.json");
            var 升级日志 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "updater.log");
            File.Delete(升级日志);

            // 下一个（不是 除外 的）升级对话框出现时对它操作
            void 等对话框(Form 除外, Action<UpdateConfirmDialog> 操作)
            {
                var 计时器 = new System.Windows.Forms.Timer { Interval = 200 };
                计时器.Tick += (s, e) =>
                {
                    var 对话框 = Application.OpenForms.OfType<UpdateConfirmDialog>().FirstOrDefault(f => f != 除外);
                    if (对话框 == null) return;
                    // Disposing the timer once a dialog is found makes each wait act only once.
                    计时器.Dispose();
                    操作(对话框);
                };
                计时器.Start();
            }
            界面Helper.运行(() => new SharpBrowser.MainForm(), 窗体 => 等对话框(null, 首次 =>
            {
                // Cancels the first prompt and arms a wait that accepts the next one. When the
                // first dialog is disposed, the version label is clicked through BeginInvoke,
                // which must bring up that second prompt.
                首次.CancelButton.PerformClick();
                等对话框(首次, 再次 => 再次.AcceptButton.PerformClick());
                首次.Disposed += (s, e) => 窗体.BeginInvoke(new Action(((SharpBrowser.MainForm)窗体).VersionLabel.PerformClick));
            }));
            for (int i = 0; i < 100 && !File.Exists(升级日志); i++) Thread.Sleep(100);
            Assert.Contains("1.2.0", File.ReadAllText(升级日志));
        }
    }
}
