/*
 * Drives the main browser form's scheduling window end to end. The constructor creates two
 * projects under one category pair, and each project has a single open-URL step that points at a
 * local 页面服务 page. Dispose removes every schedule name the tests save, plus the project directory.
 * Each test saves or builds a schedule, opens the window through the toolbar, finds controls by
 * type and name, and reads the task list as rows of text. Results are stored in locals inside the
 * 界面Helper.运行 callback and asserted after that call returns.
 */
using CefSharp.WinForms;
using MyChrom.Entity;
using MyChrom.调度工具;
using WebAction.实体类.页面操作;
using WebAction.流程;
using 网页自动化助手.动作;

namespace WebAutomationHelper.Tests
{
    /// <summary>
    /// 调度方案：主窗口工具栏打开调度方案窗口；两个项目各一步「打开URL」（回环页面），方案存于 Data\调度任务
    /// </summary>
    public class 调度Tests : IDisposable
    {
        /// <summary>
        /// Both projects and every saved task's 脚本配置 use this category pair, and Dispose deletes
        /// the whole 一级 folder.
        /// </summary>
        const string 一级 = "调度测试", 二级 = "回环";
        readonly 页面服务 _页面 = new 页面服务().添加("/a", "<html><body>页A</body></html>").添加("/b", "<html><body>页B</body></html>");
        /// <summary>
        /// A random eight-hex-digit suffix keeps schedule names apart between runs; the tests also
        /// derive 改 and 乙 variants from it, and Dispose deletes those too.
        /// </summary>
        readonly string _方案 = "方案" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public 调度Tests()
        {
            // 甲 opens /a with no delay. 乙 opens /b and then waits 20000 ms, which keeps it in the
            // running state long enough for the execution test to see it and stop it.
            foreach (var (项目, 路径, 延时) in new[] { ("甲", "/a", 0), ("乙", "/b", 20000) })
            {
                // Create项目WithDatabase is expected to return null here, so any non-null result
                // fails setup.
                Assert.Null(项目管理Api.Create项目WithDatabase(一级, 二级, 项目, 项目 + ".db"));
                Assert.True(步骤存储Api.新增步骤(一级, 二级, 项目, new 步骤包装 { 序号 = 1, 动作 = new 打开URL { URL地址 = _页面.Url + 路径, 延时ms = 延时 } }) > 0);
            }
        }

        public void Dispose()
        {
            _页面.Dispose();
            调度任务存储.DeleteSchedule(_方案);
            调度任务存储.DeleteSchedule(_方案 + "改");
            调度任务存储.DeleteSchedule(_方案 + "乙");
            Directory.Delete(Path.Combine(Application.StartupPath, "Data", "项目管理", 一级), true);
        }

        /// <summary>
        /// Pre-order walk over every nested control, so 找 returns the first match in depth-first
        /// order.
        /// </summary>
        static IEnumerable<Control> 全部(Control 父) => 父.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(全部(c)));
        /// <summary>
        /// First throws when no control of the type, and the name if one is given, is found.
        /// </summary>
        static T 找<T>(Control 父, string 名称 = null) where T : Control => 全部(父).OfType<T>().First(c => 名称 == null || c.Name == 名称);

        static Control 打开调度窗口(Form 主窗)
        {
            // The schedule window is then located among the main form's nested controls, so
            // clicking this toolbar item must place it inside that form's control tree.
            找<ToolStrip>(主窗).Items.Cast<ToolStripItem>().First(i => i.Text == "调度方案").PerformClick();
            return 找<调度方案窗口>(主窗);
        }

        static void 保存方案(string 名称, params (string 项目, int 次数)[] 任务) =>
            Assert.True(调度任务存储.SaveSchedule(new 调度方案
            {
                方案名称 = 名称,
                任务列表 = 任务.Select(t => new 调度任务 { 任务名称 = t.项目, 执行数量 = t.次数, 脚本 = new 脚本配置 { 一级分类 = 一级, 二级分类 = 二级, 项目名称 = t.项目 } }).ToList()
            }));

        /// <summary>
        /// Each row becomes its subitem texts; the tests read column 0 for the task, 1 for the
        /// category path, 7 for the count and 8 for the run state.
        /// </summary>
        static List<string[]> 行(Control 窗口) =>
            找<ListView>(窗口, "list任务").Items.Cast<ListViewItem>().Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToList();

        [Fact]
        public void 组建方案_保存后重新加载_重命名与删除()
        {
            List<string[]> 加载后 = null;
            List<string> 重命名后 = null, 删除后 = null;
            int 新建后 = -1;
            // Saving 方案乙 first makes the first rename below collide with an existing name, so that
            // rename must fail with 重命名失败。 and leave this schedule's count of 2 unchanged.
            保存方案(_方案 + "乙", ("乙", 2));
            var 消息 = 界面Helper.运行(() => new SharpBrowser.MainForm(), 主窗 =>
            {
                var 窗口 = 打开调度窗口(主窗);
                找<ComboBox>(窗口, "项目类型").SelectedItem = 一级;
                找<ComboBox>(窗口, "脚本分类").SelectedItem = 二级;
                foreach (var (项目, 次数) in new[] { ("甲", 1), ("乙", 3) })
                {
                    找<ComboBox>(窗口, "执行脚本").SelectedItem = 项目;
                    找<NumericUpDown>(窗口, "执行数量").Value = 次数;
                    找<Button>(窗口, "添加任务").PerformClick();
                }
                找<TextBox>(窗口, "txt方案名称").Text = _方案;
                找<Button>(窗口, "保存").PerformClick();
                // 新建 empties the task list, so selecting the saved schedule next shows rows
                // reloaded from storage rather than the ones just edited.
                找<Button>(窗口, "新建").PerformClick();
                新建后 = 行(窗口).Count;

                var 方案列表 = 找<ListBox>(窗口, "list方案");
                方案列表.SelectedItem = _方案;
                加载后 = 行(窗口);
                找<TextBox>(窗口, "txt方案名称").Text = _方案 + "乙";
                找<Button>(窗口, "重命名").PerformClick();
                // The original name is selected again after the failed rename, so the second
                // rename targets it.
                方案列表.SelectedItem = _方案;
                找<TextBox>(窗口, "txt方案名称").Text = _方案 + "改";
                找<Button>(窗口, "重命名").PerformClick();
                重命名后 = 方案列表.Items.Cast<string>().ToList();
                方案列表.SelectedItem = _方案 + "改";
                找<Button>(窗口, "删除").PerformClick();
                删除后 = 方案列表.Items.Cast<string>().ToList();
                主窗.Close();
            }, 回答: DialogResult.Yes);

            Assert.Equal(0, 新建后);
            Assert.Contains("重命名失败。", 消息);
            Assert.Equal(2, 调度任务存储.LoadSchedule(_方案 + "乙").任务列表.Single().执行数量);
            Assert.Equal(new[] { ("甲", $"{一级}/{二级}/甲", "1"), ("乙", $"{一级}/{二级}/乙", "3") }, 加载后.Select(r => (r[0], r[1], r[7])));
            Assert.Contains(_方案 + "改", 重命名后);
            Assert.DoesNotContain(_方案, 重命名后);
            Assert.DoesNotContain(_方案 + "改", 删除后);
        }

        [Fact]
        public void 执行方案_各任务在自己的标签中执行_显示状态_停止方案()
        {
            保存方案(_方案, ("甲", 1), ("乙", 1));
            List<string> 执行中状态 = null, 停止后状态 = null, 页面 = new List<string>(), 执行器状态 = null;
            var 消息 = 界面Helper.运行(() => new SharpBrowser.MainForm(), async 主窗 =>
            {
                try
                {
                    var 窗口 = 打开调度窗口(主窗);
                    找<ListBox>(窗口, "list方案").SelectedItem = _方案;
                    找<Button>(窗口, "执行方案").PerformClick();
                    // 甲执行完；乙打开页面后在 20 秒延时中
                    for (int i = 0; i < 600 && (行(窗口)[0][8] != "✔ 已完成" || 行(窗口)[1][8] != "▶ 执行中" || 页面.Count < 2); i++)
                    {
                        await Task.Delay(100);
                        // The page list is rebuilt each round from every ChromiumWebBrowser whose
                        // body text starts with 页, so it reflects tabs open at that moment; the
                        // loop runs at most 600 rounds of 100 ms, about 60 seconds.
                        页面.Clear();
                        foreach (var 浏览器 in 全部(主窗).OfType<ChromiumWebBrowser>())
                            if ((await 浏览器.EvaluateScriptAsync("document.body ? document.body.innerText : ''")).Result is string 文本 && 文本.StartsWith("页")) 页面.Add(文本);
                    }
                    执行中状态 = 行(窗口).Select(r => r[8]).ToList();
                    找<Button>(窗口, "停止方案").PerformClick();
                    // Waits up to 50 rounds of 100 ms for 乙's row to leave the running state and
                    // for every 执行器 to report it is no longer executing.
                    for (int i = 0; i < 50 && (行(窗口)[1][8] == "▶ 执行中" || 全部(主窗).OfType<执行器>().Any(e => e.正在执行)); i++) await Task.Delay(100);
                    停止后状态 = 行(窗口).Select(r => r[8]).ToList();
                    // Reads each 执行器's ExState label, expected in the same order as the tasks.
                    执行器状态 = 全部(主窗).OfType<执行器>().Select(e => 找<Label>(e, "ExState").Text).ToList();
                }
                finally { 主窗.Close(); }
            }, 120000);

            Assert.Empty(消息);
            Assert.Equal(new[] { "✔ 已完成", "▶ 执行中" }, 执行中状态);
            // Tab order is not asserted, so the page texts are sorted before comparing.
            Assert.Equal(new[] { "页A", "页B" }, 页面.OrderBy(p => p));
            Assert.Equal(new[] { "✔ 已完成", "⏹ 已停止" }, 停止后状态);
            Assert.Equal(new[] { "执行完成", "已停止" }, 执行器状态);
        }

        [Fact]
        public void 执行多遍的任务未授权被拒绝_不打开标签()
        {
            // A count of 2 asks for repeated execution, which FeatureLicenseChecker refuses
            // without activation, so the start is expected to fail before any tab opens.
            保存方案(_方案, ("甲", 2));
            调度任务 任务 = null;
            int 浏览器数 = -1;
            var 消息 = 界面Helper.运行(() => new SharpBrowser.MainForm(), async 主窗 =>
            {
                var 窗口 = 打开调度窗口(主窗);
                找<ListBox>(窗口, "list方案").SelectedItem = _方案;
                // The row's Tag holds the 调度任务 object itself, so its 运行状态 can be polled directly,
                // here for up to 100 rounds of 50 ms.
                任务 = (调度任务)找<ListView>(窗口, "list任务").Items[0].Tag;
                找<Button>(窗口, "执行方案").PerformClick();
                for (int i = 0; i < 100 && 任务.运行状态 != "⚠ 启动失败"; i++) await Task.Delay(50);
                浏览器数 = 全部(主窗).OfType<ChromiumWebBrowser>().Count();
                主窗.Close();
            });
            Assert.Contains(消息, m => m.StartsWith("循环执行功能需要激活授权后才能使用"));
            Assert.Equal("⚠ 启动失败", 任务.运行状态);
            Assert.Equal(0, 浏览器数);
        }
    }
}
