/*
 * Tests adding and editing steps. One test uses the main form's page context menu to add one step
 * directly and one through the action editor, checks storage and the executor list, then edits the
 * stored step. The other tests open a property editor of the action editor through 编辑, script the
 * dialog it shows from a timer, and check the value written back into the action. A local page
 * server hosts a page with a button, a red box and a translated div, and the page posts a
 * contextmenu message carrying the target's id selector. The constructor registers the tag editor
 * provider and creates a project; Dispose stops the server and deletes the project folder.
 */
using System.ComponentModel;
using System.Drawing.Design;
using CefSharp;
using CefSharp.WinForms;
using MyChrom.Entity;
using WebAction.ActionForm;
using WebAction.Cef页面菜单;
using WebAction.实体类;
using WebAction.实体类.数据输入;
using WebAction.实体类.网络请求;
using WebAction.实体类.系统操作;
using WebAction.实体类.页面操作;
using WebAction.实体类.鼠标操作;
using WebAction.数据处理;
using WebAction.流程;
using WebAction.右键菜单;
using WebAutomationHelper.Plugins;
using 网页自动化助手.动作;

namespace WebAutomationHelper.Tests
{
    /// <summary>
    /// 添加与编辑步骤：页面右键菜单两种方式入库、执行器里编辑，属性网格中各编辑器把值写回
    /// </summary>
    public class 步骤编辑Tests : IDisposable
    {
        const string 一级 = "编辑测试", 二级 = "页面";
        /// <summary>
        /// Random suffix keeps each instance's project distinct.
        /// </summary>
        readonly string _项目 = "脚本" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Layout used by the coordinate tests: #box sits at 200,150 and is 80 pixels square.
        /// #moved sits at 300,300 and is shifted 30,20, so it ends up at 330,320. The box colour
        /// #c00 has a red channel of 204.
        /// </summary>
        readonly 页面服务 _页面 = new 页面服务().添加("/page",
            "<html><body style='margin:0'><button id='btn' style='width:120px;height:60px'>按钮</button>" +
            "<div id='box' style='position:absolute;left:200px;top:150px;width:80px;height:80px;background:#c00'></div>" +
            "<div id='moved' style='position:absolute;left:300px;top:300px;width:20px;height:20px;transform:translate(30px,20px)'></div>" +
            "<script>document.addEventListener('contextmenu', function (e) { CefSharp.PostMessage({ type: 'contextmenu', selector: '#' + e.target.id }); });</script></body></html>");

        public 步骤编辑Tests()
        {
            TagEditorProvider.Register();
            Assert.Null(项目管理Api.Create项目WithDatabase(一级, 二级, _项目, _项目 + ".db"));
        }

        public void Dispose()
        {
            _页面.Dispose();
            Directory.Delete(Path.Combine(Application.StartupPath, "Data", "项目管理", 一级), true);
        }

        /// <summary>
        /// Minimal context for UITypeEditor.EditValue: it supplies only the instance and the
        /// property, with no container or services.
        /// </summary>
        class 上下文 : ITypeDescriptorContext
        {
            public 上下文(object 实例, PropertyDescriptor 属性) { Instance = 实例; PropertyDescriptor = 属性; }
            public IContainer Container => null;
            public object Instance { get; }
            public PropertyDescriptor PropertyDescriptor { get; }
            public bool OnComponentChanging() => true;
            public void OnComponentChanged() { }
            public object GetService(Type serviceType) => null;
        }

        /// <summary>
        /// Depth-first list of all descendants, each control before its children.
        /// </summary>
        static IEnumerable<Control> 全部(Control 父) => 父.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(全部(c)));
        /// <summary>
        /// First descendant of type T, optionally matched by Text; First throws if none exists.
        /// </summary>
        static T 找<T>(Control 父, string 文字 = null) where T : Control => 全部(父).OfType<T>().First(c => 文字 == null || c.Text == 文字);

        /// <summary>
        /// 像属性网格那样：从网格对象取属性的编辑器并编辑，结果写回属性；编辑器弹窗期间反复调用 操作，直到它返回 true
        /// </summary>
        static void 编辑(object 网格对象, string 属性名, Func<bool> 操作)
        {
            var 属性 = TypeDescriptor.GetProperties(网格对象).Cast<PropertyDescriptor>().Single(p => p.Name == 属性名);
            // Runs EditValue, which blocks while the editor's modal dialog is shown. Timer ticks
            // still arrive through the modal message loop, so 操作 can script the dialog. The result
            // is written through GetPropertyOwner, because the grid object is a wrapper and the
            // value must reach the owning object.
            var 编辑器 = (UITypeEditor)属性.GetEditor(typeof(UITypeEditor));
            // The using declaration disposes the timer once EditValue has returned.
            using var 计时 = new System.Windows.Forms.Timer { Interval = 300 };
            计时.Tick += (s, e) => { if (操作()) 计时.Stop(); };
            计时.Start();
            var 所有者 = ((ICustomTypeDescriptor)网格对象).GetPropertyOwner(属性);
            属性.SetValue(所有者, 编辑器.EditValue(new 上下文(网格对象, 属性), null, 属性.GetValue(所有者)));
        }

        /// <summary>
        /// Picks the most recently opened visible form of that type.
        /// </summary>
        static T 窗口<T>() where T : Form => Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);

        /// <summary>动作编辑器属性网格里的对象（动作外包着必填包装代理）</summary>
        static object 网格对象(动作基类 动作, ChromiumWebBrowser 浏览器 = null, List<步骤列表项> 步骤列表 = null)
        {
            // The editor's PropertyGrid shows a wrapper around the prefilled action, and that
            // wrapper is what the editor tests drive.
            var 编辑器 = new ActionEditForm(null, 步骤列表, 浏览器, _ => { });
            编辑器.预填充动作(new 步骤包装 { 动作 = 动作 });
            return 找<PropertyGrid>(编辑器).SelectedObject;
        }

        /// <summary>在界面线程上运行 操作；带浏览器时先打开回环页面</summary>
        void 运行(Func<ChromiumWebBrowser, Task> 操作, bool 带浏览器 = false)
        {
            Exception 错误 = null;
            var 消息 = 界面Helper.运行(() => new Form { Width = 900, Height = 600 }, async 窗体 =>
            {
                var 浏览器 = 带浏览器 ? new ChromiumWebBrowser(_页面.Url + "/page") { Dock = DockStyle.Fill } : null;
                try
                {
                    if (浏览器 != null)
                    {
                        窗体.Controls.Add(浏览器);
                        浏览器.JavascriptMessageReceived += MyChrom.Hanld.JsEvent.Browser_JavascriptMessageReceived;
                        // Waits for the loopback page to load before the action runs.
                        await 浏览器.WaitForNavigationAsync(TimeSpan.FromSeconds(20));
                    }
                    await 操作(浏览器);
                }
                catch (Exception ex) { 错误 = ex; }
                finally { 窗体.Close(); 浏览器?.Dispose(); }
            });
            Assert.Null(错误);
            Assert.Empty(消息);
        }

        /// <summary>
        /// Reads ToolStripManager's private static toolstrips list by reflection and returns the
        /// last visible ContextMenuStrip.
        /// </summary>
        static ContextMenuStrip 打开的菜单() =>
            ((List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))
                .Select(w => w.Target).OfType<ContextMenuStrip>().LastOrDefault(m => m.Visible);

        /// <summary>
        /// Follows the menu path by item text, recursing into drop-downs, and clicks the last item.
        /// Single throws on a missing or duplicated text.
        /// </summary>
        static void 点菜单(ToolStripItemCollection 项, params string[] 路径)
        {
            var 当前 = 项.OfType<ToolStripMenuItem>().Single(i => i.Text == 路径[0]);
            if (路径.Length == 1) 当前.PerformClick();
            else 点菜单(当前.DropDownItems, 路径.Skip(1).ToArray());
        }

        [Fact]
        public void 页面右键菜单一键添加与编辑器添加都入库并由执行器列出_编辑时带回原值()
        {
            List<步骤列表项> 列表 = null;
            int 执行器行数 = 0;
            步骤包装 改后 = null;
            Exception 错误 = null;
            var 消息 = 界面Helper.运行(() => new SharpBrowser.MainForm(), async 主窗 =>
            {
                var 浏览器 = ((SharpBrowser.MainForm)主窗).打开浏览器标签(_页面.Url + "/page", null, null);
                var 执行器 = ((SharpBrowser.MainForm)主窗).Get当前执行器(浏览器);
                async Task 右键按钮(params string[] 菜单路径)
                {
                    // Right button at 30,20, which falls inside #btn because the body margin is 0
                    // and the button is 120×60.
                    var 按键 = new MouseEventArgs(MouseButtons.Right, 1, 30, 20, 0);
                    // Raises the protected mouse handlers on the browser control through
                    // reflection.
                    foreach (var 方法 in new[] { "OnMouseDown", "OnMouseUp" })
                        typeof(ChromiumWebBrowser).GetMethod(方法, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(浏览器, new object[] { 按键 });
                    // Polls up to 5 s until a menu is visible and the page's contextmenu message
                    // has reported #btn.
                    for (int i = 0; i < 50 && (打开的菜单() == null || MyChrom.Hanld.JsEvent.鼠标右键交互()?.Selector != "#btn"); i++) await Task.Delay(100);
                    点菜单(打开的菜单().Items, 菜单路径);
                }
                try
                {
                    执行器.Controls.Find("项目类型", true).OfType<ComboBox>().Single().SelectedItem = 一级;
                    执行器.Controls.Find("脚本分类", true).OfType<ComboBox>().Single().SelectedItem = 二级;
                    执行器.Controls.Find("执行脚本", true).OfType<ComboBox>().Single().SelectedItem = _项目;
                    // The tab's navigation must finish before the page can report right-clicks.
                    await 浏览器.WaitForNavigationAsync(TimeSpan.FromSeconds(20));

                    // 一键添加；再经编辑器添加：页面报来的元素路径已带入，填上数据值后保存
                    await 右键按钮("🖱 鼠标操作", "🖱 点击");
                    await 右键按钮("⌨ 数据输入", "📝 设置数据", "");
                    // Waits up to 5 s for the editor opened by the second menu choice.
                    for (int i = 0; i < 50 && 动作编辑窗口.当前实例 == null; i++) await Task.Delay(100);
                    var 对象 = 找<PropertyGrid>(动作编辑窗口.当前实例).SelectedObject;
                    TypeDescriptor.GetProperties(对象)["数据值"].SetValue(对象, "abc");
                    找<Button>(动作编辑窗口.当前实例, "保存").PerformClick();
                    // Loaded after both additions, so it should hold the click step and the
                    // set-data step in that order.
                    列表 = 步骤存储Api.加载列表(一级, 二级, _项目);
                    var 脚本列表 = 执行器.Controls.Find("脚本列表", true).OfType<DataGridView>().Single();
                    执行器行数 = 脚本列表.Rows.Count;

                    // 执行器的"编辑"：窗口带回原值，改后保存覆盖原步骤
                    typeof(DataGridView).GetMethod("OnCellContentClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(脚本列表, new object[] { new DataGridViewCellEventArgs(脚本列表.Columns["btn编辑列"].Index, 1) });
                    await Task.Delay(500);
                    // GetInner unwraps the grid's wrapper to the edited action, which must carry
                    // the path and value saved earlier.
                    var 动作 = (设置数据)((I必填包装代理)找<PropertyGrid>(动作编辑窗口.当前实例).SelectedObject).GetInner();
                    Assert.Equal(("#btn", "abc"), (动作.元素路径, 动作.数据值));
                    动作.数据值 = "xyz";
                    找<Button>(动作编辑窗口.当前实例, "保存修改").PerformClick();
                    // Index 1 of the full load is the second step; its 序号 staying 2 shows it was
                    // overwritten in place.
                    改后 = 步骤存储Api.加载全部(一级, 二级, _项目)[1];
                }
                catch (Exception ex) { 错误 = ex; }
                finally { 主窗.Close(); }
            });
            Assert.Null(错误);
            Assert.Empty(消息);
            // The one-click step has an empty data summary, while the editor-added step shows abc.
            Assert.Equal(new[] { ("点击", "#btn", ""), ("设置数据", "#btn", "abc") }, 列表.Select(s => (s.动作类型, s.路径摘要, s.数据摘要)));
            Assert.Equal(2, 执行器行数);
            Assert.Equal(2, 改后.序号);
            Assert.Equal("xyz", ((设置数据)改后.动作).数据值);
        }

        [Fact]
        public void 标签编辑器_对话框的文本写回属性()
        {
            var 动作 = new 设置数据();
            运行(_ =>
            {
                编辑(网格对象(动作), "数据值", () =>
                {
                    // Identifies the tag editor's dialog by its title.
                    var 对话框 = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Text == "编辑数据值");
                    if (对话框 == null) return false;
                    找<TextBox>(对话框).Text = "[当前标题]-x";
                    找<Button>(对话框, "确定").PerformClick();
                    return true;
                });
                return Task.CompletedTask;
            });
            Assert.Equal("[当前标题]-x", 动作.数据值);
        }

        [Fact]
        public void HTML标签_可输入列表外的自定义标签()
        {
            var 动作 = new 区域指定HTML标签随机点击();
            运行(_ =>
            {
                // 属性网格把输入的文字经属性的转换器换成值
                var 对象 = 网格对象(动作);
                var 属性 = TypeDescriptor.GetProperties(对象)["HTML标签"];
                // The property's converter accepts free text, so a tag outside the offered list is
                // kept.
                属性.SetValue(对象, 属性.Converter.ConvertFromString("my-card"));
                return Task.CompletedTask;
            });
            Assert.Equal("my-card", 动作.HTML标签);
        }

        [Fact]
        public void 变量编辑器_已被其他步骤占用的变量不可选_所选变量写回属性()
        {
            var 动作 = new HTTP请求();
            bool? 一号可选 = null;
            运行(_ =>
            {
                // Step 1 already uses [临时变量1], so the variable menu must offer it disabled with
                // extra text after its name, while 临时变量2 stays selectable.
                var 对象 = 网格对象(动作, 步骤列表: new List<步骤列表项> { new 步骤列表项 { 序号 = 1, 数据摘要 = "[临时变量1]" } });
                编辑(对象, "结果保存变量", () =>
                {
                    var 菜单 = 打开的菜单();
                    if (菜单 == null) return false;
                    // The variables are in the drop-down of the menu's first item.
                    var 项 = ((ToolStripMenuItem)菜单.Items[0]).DropDownItems.Cast<ToolStripItem>().ToList();
                    一号可选 = 项.Single(i => i.Text.StartsWith("临时变量1 ")).Enabled;
                    项.Single(i => i.Text == "临时变量2").PerformClick();
                    菜单.Close();
                    return true;
                });
                return Task.CompletedTask;
            });
            Assert.False(一号可选);
            Assert.Equal("[临时变量2]", 动作.结果保存变量);
        }

        [Fact]
        public void 元素路径编辑器_页面报来的选中元素写回属性()
        {
            var 动作 = new 点击();
            运行(async 浏览器 =>
            {
                编辑(网格对象(动作, 浏览器), "元素路径", () =>
                {
                    var 选择器 = 窗口<元素选择器>();
                    if (选择器 == null) return false;
                    // Until the selector shows #box, each tick posts a select message from inside
                    // the page. A later tick then finds #box and confirms.
                    if (选择器.Controls.Find("txtSelectedSelector", true)[0].Text != "#box")
                    {
                        // 隐藏的选择脚本在页面里点选元素后发来的消息
                        _ = 浏览器.EvaluateScriptAsync("CefSharp.PostMessage({ type: 'select', selector: '#box', x: '200', y: '150', stopId: 1 })");
                        return false;
                    }
                    找<Button>(选择器, "确认").PerformClick();
                    return true;
                });
                await Task.Yield();
            }, 带浏览器: true);
            Assert.Equal("#box", 动作.元素路径);
        }

        [Fact]
        public void 坐标拾取_输入并测试路径后返回元素坐标()
        {
            object 结果 = null;
            string 平移坐标 = null;
            bool? 预览已释放 = null;
            运行(async 浏览器 =>
            {
                // Builds an action editor bound to the browser before the coordinate picker is
                // opened.
                网格对象(new 点击(), 浏览器);
                int 步 = 0;
                Control 预览 = null;
                using var 计时 = new System.Windows.Forms.Timer { Interval = 300 };
                // One stage per tick, each advancing only when its condition holds. First #moved
                // is tested and 330,320 recorded. Then #none is tested and the old preview must be
                // removed and disposed. Finally #box must show 200,150 before confirming.
                计时.Tick += (s, e) =>
                {
                    var 选择器 = 窗口<元素选择器>();
                    if (选择器 == null) return;
                    var 坐标框 = 选择器.Controls.Find("xyporint", true)[0];
                    // panelElementInfo is private, so reflection reads the preview panel.
                    var 面板 = (Control)typeof(元素选择器).GetField("panelElementInfo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(选择器);
                    void 测试(string 路径)
                    {
                        选择器.Controls.Find("txtSelectedSelector", true)[0].Text = 路径;
                        ((Button)选择器.Controls.Find("btnTestSelector", true)[0]).PerformClick();
                        步++;
                    }
                    // 带平移的元素，再一个找不到的元素（换下预览），最后 #box
                    if (步 == 0) 测试("#moved");
                    else if (步 == 1 && 坐标框.Text != "") { 平移坐标 = 坐标框.Text; 预览 = 面板.Controls[0]; 测试("#none"); }
                    else if (步 == 2 && !面板.Controls.Contains(预览)) { 预览已释放 = 预览.IsDisposed; 测试("#box"); }
                    else if (步 == 3 && 坐标框.Text == "200,150")
                    {
                        计时.Stop();
                        找<Button>(选择器, "确认").PerformClick();
                    }
                };
                计时.Start();
                // EditValue with no context or provider blocks until 确认 is clicked and returns the
                // picked coordinates.
                结果 = new 坐标拾取UITypeEditor().EditValue(null, null, "");
                await Task.Yield();
            }, 带浏览器: true);
            Assert.Equal("330,320", 平移坐标);
            Assert.True(预览已释放);
            Assert.Equal("200,150", 结果);
        }

        [Fact]
        public void 截图选择器_拖到页面元素上松开_截图写回属性()
        {
            // The screenshot-match locating mode is set on the action before the screenshot editor
            // is opened.
            var 动作 = new 点击 { 定位方式 = 定位方式.截图匹配 };
            运行(async 浏览器 =>
            {
                bool 已拖 = false;
                编辑(网格对象(动作, 浏览器), "截图数据", () =>
                {
                    var 截图 = 窗口<截图窗口>();
                    if (截图 == null) return false;
                    if (!已拖)
                    {
                        // 按住 ✂ 拖到红块上松开
                        var 剪刀 = 找<Button>(截图, "✂");
                        // Puts the cursor over 240,190, the centre of #box (200+40, 150+40), so
                        // the press and release on the scissors button happen over the red block.
                        Cursor.Position = 浏览器.PointToScreen(new System.Drawing.Point(240, 190));
                        var 按键 = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
                        typeof(Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(剪刀, new object[] { 按键 });
                        typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(剪刀, new object[] { 按键 });
                        已拖 = true;
                        return false;
                    }
                    // Waits until the window reports 已截图 before confirming.
                    if (!全部(截图).Any(c => c is Label && c.Text.StartsWith("已截图"))) return false;
                    找<Button>(截图, "✔ 确定").PerformClick();
                    return true;
                });
                await Task.Yield();
            }, 带浏览器: true);
            using var 图 = 截图匹配器.FromBase64(动作.截图数据);
            // The capture must be 50×50, and its centre pixel red must be 204 from the box colour.
            Assert.Equal((50, 50), (图.Width, 图.Height));
            Assert.Equal(204, 图.GetPixel(25, 25).R);
        }

        [Fact]
        public void 跳转步骤选择器_所选步骤的序号写回属性()
        {
            var 动作 = new 点击 { 失败时 = 失败处理方式.跳转到序号 };
            运行(_ =>
            {
                // Supplied out of order to show that the dialog sorts by 序号: 1, 2, 3. Index 2 is
                // therefore 序号 3.
                var 步骤 = new List<步骤列表项> { new 步骤列表项 { 序号 = 1, 执行名称 = "a" }, new 步骤列表项 { 序号 = 3, 执行名称 = "c" }, new 步骤列表项 { 序号 = 2, 执行名称 = "b" } };
                编辑(网格对象(动作, 步骤列表: 步骤), "失败跳转序号", () =>
                {
                    var 对话框 = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Text == "选择跳转步骤");
                    if (对话框 == null) return false;
                    var 列表框 = 找<ListBox>(对话框);
                    Assert.Equal(new[] { 1, 2, 3 }, 列表框.Items.Cast<步骤列表项>().Select(i => i.序号));
                    列表框.SelectedIndex = 2;
                    找<Button>(对话框, "确定").PerformClick();
                    return true;
                });
                return Task.CompletedTask;
            });
            Assert.Equal(3, 动作.失败跳转序号);
        }

        [Fact]
        public void 目录编辑器_输入的目录写回属性()
        {
            var 动作 = new 本地上传();
            运行(_ =>
            {
                编辑(网格对象(动作), "文件目录", () =>
                {
                    var 对话框 = 窗口<保存路径选择窗口>();
                    if (对话框 == null) return false;
                    // The surrounding spaces must be trimmed from the stored directory.
                    找<TextBox>(对话框).Text = @" [软件目录]\上传 ";
                    找<Button>(对话框, "确定").PerformClick();
                    return true;
                });
                return Task.CompletedTask;
            });
            Assert.Equal(@"[软件目录]\上传", 动作.文件目录);
        }

        [Fact]
        public void Http请求工具_发送测试_请求体写回属性并保留同名参数的规则()
        {
            var 动作 = new HTTP请求 { 请求URL = _页面.Url + "/page", 请求方法 = "GET" };
            // Parameter a starts with one 转大写 rule, which must survive when the body is rewritten.
            动作.请求体.参数列表.Add(new WebAction.实体类.网络请求.Http请求参数条目 { Key = "a", Value = "0", 处理规则 = { new 规则存储对象 { 规则名称 = "转大写" } } });
            string 响应 = null;
            运行(_ =>
            {
                bool 已发送 = false;
                编辑(网格对象(动作), "请求体", () =>
                {
                    var 窗 = 窗口<网页自动化助手.动作.ActionForm.HttpAction.Http请求工具窗口>();
                    if (窗 == null) return false;
                    var 响应框 = 全部(窗).OfType<TextBox>().Single(t => t.ReadOnly);
                    // The first tick sends the test request; later ticks wait for a response
                    // containing the page's 按钮 text.
                    if (!已发送) { 找<Button>(窗, "发送测试").PerformClick(); 已发送 = true; return false; }
                    if (!响应框.Text.Contains("按钮")) return false;
                    响应 = 响应框.Text;
                    // The rewritten body must come back as Form mode with a=1 and b=" 2", keeping
                    // b's leading space. Only a, the parameter that already existed, keeps its
                    // rule.
                    全部(窗).OfType<TextBox>().First(t => t.Visible && !t.ReadOnly).Text = "a====1\r\nb==== 2";
                    找<Button>(窗, "确定").PerformClick();
                    return true;
                });
                return Task.CompletedTask;
            });
            Assert.Contains("<button id='btn'", 响应);
            Assert.Equal("Form", 动作.请求体.模式);
            Assert.Equal(new[] { ("a", "1", 1), ("b", " 2", 0) }, 动作.请求体.参数列表.Select(p => (p.Key, p.Value, p.处理规则.Count)));
        }

        [Fact]
        public void 内容模板编辑器_内容与所选后缀写回()
        {
            var 动作 = new 保存变量为txt();
            运行(_ =>
            {
                编辑(网格对象(动作), "保存内容", () =>
                {
                    var 窗 = 窗口<内容模板编辑窗口>();
                    if (窗 == null) return false;
                    // The editor's HTML body becomes 保存内容, and the chosen suffix becomes 文件后缀.
                    找<WinHtmlEditor.HtmlEditor>(窗).BodyInnerHTML = "<p>[当前标题]</p>";
                    找<ComboBox>(窗).SelectedItem = ".html";
                    找<Button>(窗, "✔ 确定").PerformClick();
                    return true;
                });
                return Task.CompletedTask;
            });
            Assert.Equal(("<p>[当前标题]</p>", ".html"), (动作.保存内容, 动作.文件后缀));
        }

        [Fact]
        public void 规则集合编辑器_所加规则写回属性()
        {
            var 动作 = new HTTP请求();
            运行(_ =>
            {
                编辑(网格对象(动作), "后处理规则", () =>
                {
                    var 窗 = 窗口<网页自动化助手.动作.ActionForm.数据处理>();
                    if (窗 == null) return false;
                    // 直接添加 adds the named rule without a parameter panel.
                    窗.直接添加("转大写");
                    找<Button>(窗, "✔ 完成").PerformClick();
                    return true;
                });
                return Task.CompletedTask;
            });
            Assert.Equal(new[] { "转大写" }, 动作.后处理规则.规则列表.Select(r => r.规则名称));
        }
    }
}
