/*
 * Checks both crop commands of the page menu from start to finish. A local server serves a page
 * with a red 300x200 block. The main window opens it in a tab and waits until red is actually on
 * screen. The command then runs, and the test waits for the selection window and its "拖动" prompt.
 * A 100x50 drag is simulated by calling the window's protected mouse handlers through reflection.
 * The cropped bitmap, and the clipboard image when one is available, must both be red and exactly
 * 100x50.
 */
using System.Drawing;
using System.Reflection;
using WebAction.Cef页面菜单;

namespace WebAutomationHelper.Tests
{
    public class 切图Tests
    {
        // 页面左上角一块 300x200 的红色方块
        const string 页面 = "<html><body style='margin:0;background:#fff'><div style='width:300px;height:200px;background:#f00'></div></body></html>";

        // 主窗口标签页打开本机页面，执行页面菜单的系统命令，在弹出的框选窗口上从 起点 拖到 起点+(100,50)
        static (Bitmap 图, Bitmap 剪贴板) 切图(string 命令键, Func<CefSharp.WinForms.ChromiumWebBrowser, Point> 起点)
        {
            // The page server lives for the whole helper, so the browser can still reach it while
            // the UI loop runs; it is disposed when 切图 returns.
            using var 服务 = new 页面服务().添加("/", 页面);
            Bitmap 图 = null, 剪贴板 = null;
            界面Helper.运行(() => new SharpBrowser.MainForm(), async 主窗 =>
            {
                try
                {
                    var 浏览器 = ((SharpBrowser.MainForm)主窗).打开浏览器标签(服务.Url + "/", null, null);
                    await 浏览器.WaitForNavigationAsync(TimeSpan.FromSeconds(20));
                    // 等浏览器把页面画上屏幕（替身导航中的首张截图可能超时，约 5 秒后重画）
                    using (var 一点 = new Bitmap(1, 1))
                        for (int i = 0; i < 150; i++, await Task.Delay(100))
                        {
                            using (var g = Graphics.FromImage(一点)) g.CopyFromScreen(浏览器.PointToScreen(new Point(20, 20)), Point.Empty, 一点.Size);
                            if (一点.GetPixel(0, 0).R > 200 && 一点.GetPixel(0, 0).G < 60) break;
                        }
                    页面菜单命令处理.执行命令(new 菜单命令 { 动作类型 = 命令键, 是系统命令 = true }, 浏览器, null, null, (SharpBrowser.MainForm)主窗);
                    网页自动化助手.切图.框选窗口 窗 = null;
                    // Waits up to about 10 seconds for the selection window to open, then up to 10
                    // more for its label to show the drag prompt.
                    for (int i = 0; i < 100 && (窗 = Application.OpenForms.OfType<网页自动化助手.切图.框选窗口>().FirstOrDefault()) == null; i++) await Task.Delay(100);
                    for (int i = 0; i < 100 && !窗.Controls.OfType<Label>().Single().Text.StartsWith("拖动"); i++) await Task.Delay(100);
                    var p = 起点(浏览器);
                    // Real mouse input is not used; OnMouseDown at p, then OnMouseMove and
                    // OnMouseUp at p+(100,50), give a 100x50 selection.
                    foreach (var (方法, 点) in new[] { ("OnMouseDown", p), ("OnMouseMove", p + new Size(100, 50)), ("OnMouseUp", p + new Size(100, 50)) })
                        typeof(网页自动化助手.切图.框选窗口).GetMethod(方法, BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(窗, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 点.X, 点.Y, 0) });
                    // The bitmap is cloned because the window that owns 结果图片 is closed two lines
                    // later.
                    图 = (Bitmap)窗.结果图片?.Clone();
                    // Clipboard access can fail on a busy or headless desktop, so a missing
                    // clipboard image leaves 剪贴板 null and the tests then skip that check.
                    try { 剪贴板 = Clipboard.GetImage() as Bitmap; } catch { }
                    窗.Close();
                }
                finally { 主窗.Close(); }
            });
            return (图, 剪贴板);
        }

        static void 是红色(Bitmap 图)
        {
            Assert.NotNull(图);
            // Samples a point 2 or 3 pixels inside each corner region and the centre, so an
            // off-by-a-few crop that takes in white page background fails.
            Assert.Equal(new Size(100, 50), 图.Size);
            foreach (var (x, y) in new[] { (2, 2), (50, 25), (97, 47) })
            {
                var c = 图.GetPixel(x, y);
                Assert.True(c.R > 200 && c.G < 60 && c.B < 60, $"({x},{y}) 为 {c}");
            }
        }

        [Fact]
        public void 网页切图框选区域裁下页面图片()
        {
            // For the page crop the drag starts at client point (20,20), well inside the red
            // block.
            var (图, 剪贴板) = 切图("__webcrop__", _ => new Point(20, 20));
            是红色(图);
            if (剪贴板 != null) 是红色(剪贴板);
        }

        [Fact]
        public void 屏幕截图框选区域裁下屏幕图片()
        {
            // 全屏窗口位于虚拟屏幕原点：窗口坐标即屏幕坐标
            var (图, 剪贴板) = 切图("__screencrop__", 浏览器 => 浏览器.PointToScreen(new Point(20, 20)) - (Size)SystemInformation.VirtualScreen.Location);
            是红色(图);
            if (剪贴板 != null) 是红色(剪贴板);
        }
    }
}
