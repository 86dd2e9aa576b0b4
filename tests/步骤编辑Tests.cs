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
        readonly string _项目 = "脚本" + Guid.NewGuid().ToString("N").Substring(0, 8);
        readonly 页面服务 _页面 = new 页面服务().添加("/page",
            "<html><body style='margin:0'><button id='btn' style='width:120px;height:60px'>按钮</button>" +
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

        class 右键参数 : IContextMenuParams
        {
            public int XCoord => 30;
            public int YCoord => 20;
        }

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

        static IEnumerable<Control> 全部(Control 父) => 父.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(全部(c)));
        static T 找<T>(Control 父, string 文字 = null) where T : Control => 全部(父).OfType<T>().First(c => 文字 == null || c.Text == 文字);

        /// <summary>
        /// 像属性网格那样：从网格对象取属性的编辑器并编辑，结果写回属性；新窗口出现后反复调用 操作，直到它返回 true
        /// </summary>
        static void 编辑(object 网格对象, string 属性名, Func<Form, bool> 操作)
        {
            var 属性 = TypeDescriptor.GetProperties(网格对象).Cast<PropertyDescriptor>().Single(p => p.Name == 属性名);
            var 编辑器 = (UITypeEditor)属性.GetEditor(typeof(UITypeEditor));
            var 已有 = Application.OpenForms.Cast<Form>().ToList();
            using var 计时 = new System.Windows.Forms.Timer { Interval = 300 };
            计时.Tick += (s, e) =>
            {
                var 窗口 = Application.OpenForms.Cast<Form>().LastOrDefault(f => !已有.Contains(f) && f.Visible);
                if (窗口 != null && 操作(窗口)) 计时.Stop();
            };
            计时.Start();
            var 所有者 = ((ICustomTypeDescriptor)网格对象).GetPropertyOwner(属性);
            属性.SetValue(所有者, 编辑器.EditValue(new 上下文(网格对象, 属性), null, 属性.GetValue(所有者)));
        }

        /// <summary>动作编辑器属性网格里的对象（动作外包着必填包装代理）</summary>
        static object 网格对象(动作基类 动作, ChromiumWebBrowser 浏览器 = null, List<步骤列表项> 步骤列表 = null)
        {
            var 编辑器 = new ActionEditForm(null, 步骤列表, 浏览器, _ => { });
            编辑器.预填充动作(new 步骤包装 { 动作 = 动作 });
            return 找<PropertyGrid>(编辑器).SelectedObject;
        }

        /// <summary>在放有回环页面浏览器的窗体上运行 操作</summary>
        List<string> 带浏览器运行(Func<Form, ChromiumWebBrowser, Task> 操作) => 界面Helper.运行(() => new Form { Width = 900, Height = 600 }, async 窗体 =>
        {
            var 浏览器 = new ChromiumWebBrowser(_页面.Url + "/page") { Dock = DockStyle.Fill };
            窗体.Controls.Add(浏览器);
            try
            {
                await 浏览器.WaitForNavigationAsync(TimeSpan.FromSeconds(20));
                await 操作(窗体, 浏览器);
            }
            finally { 窗体.Close(); 浏览器.Dispose(); }
        });

        [Fact]
        public void 右键菜单一键添加与编辑器添加都入库并由执行器列出_编辑时带回原值()
        {
            List<步骤列表项> 列表 = null;
            步骤包装 改后 = null;
            Exception 错误 = null;
            var 消息 = 界面Helper.运行(() => new SharpBrowser.MainForm(), async 主窗 =>
            {
                var mainForm = (SharpBrowser.MainForm)主窗;
                var 浏览器 = new ChromiumWebBrowser(_页面.Url + "/page") { Dock = DockStyle.Top, Height = 300 };
                浏览器.JavascriptMessageReceived += MyChrom.Hanld.JsEvent.Browser_JavascriptMessageReceived;
                var 执行器 = new 执行器(浏览器) { Dock = DockStyle.Fill };
                var 标签内容 = new Panel();
                标签内容.Controls.Add(执行器);
                标签内容.Controls.Add(浏览器);
                mainForm.AddNewCotrlTab(标签内容, "页面");
                try
                {
                    执行器.Controls.Find("项目类型", true).OfType<ComboBox>().Single().SelectedItem = 一级;
                    执行器.Controls.Find("脚本分类", true).OfType<ComboBox>().Single().SelectedItem = 二级;
                    执行器.Controls.Find("执行脚本", true).OfType<ComboBox>().Single().SelectedItem = _项目;
                    await 浏览器.WaitForNavigationAsync(TimeSpan.FromSeconds(20));

                    // 右键按钮：页面经 CefSharp.PostMessage 报来所点元素
                    var 输入 = 浏览器.GetDevToolsClient().Input;
                    await 输入.DispatchMouseEventAsync(CefSharp.DevTools.Input.DispatchMouseEventType.MousePressed, 30, 20, button: CefSharp.DevTools.Input.MouseButton.Right, clickCount: 1);
                    await 输入.DispatchMouseEventAsync(CefSharp.DevTools.Input.DispatchMouseEventType.MouseReleased, 30, 20, button: CefSharp.DevTools.Input.MouseButton.Right, clickCount: 1);
                    for (int i = 0; i < 50 && MyChrom.Hanld.JsEvent.鼠标右键交互()?.Selector != "#btn"; i++) await Task.Delay(100);

                    页面菜单命令处理.执行命令(new 菜单命令 { 动作类型 = "点击", 模式 = 添加模式.一键添加 }, 浏览器, 浏览器.GetBrowser(), new 右键参数(), mainForm);
                    页面菜单命令处理.执行命令(new 菜单命令 { 动作类型 = "设置数据", 模式 = 添加模式.打开编辑器, 预填参数 = new Dictionary<string, object> { ["数据值"] = "abc" } },
                        浏览器, 浏览器.GetBrowser(), new 右键参数(), mainForm);
                    await Task.Delay(500);
                    找<Button>(动作编辑窗口.当前实例, "保存").PerformClick();
                    列表 = 步骤存储Api.加载列表(一级, 二级, _项目);

                    // 执行器的"编辑"：窗口带回原值，改后保存覆盖原步骤
                    var 脚本列表 = 执行器.Controls.Find("脚本列表", true).OfType<DataGridView>().Single();
                    var 编辑列 = 脚本列表.Columns["btn编辑列"];
                    typeof(DataGridView).GetMethod("OnCellContentClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(脚本列表, new object[] { new DataGridViewCellEventArgs(编辑列.Index, 1) });
                    await Task.Delay(500);
                    var 网格 = 找<PropertyGrid>(动作编辑窗口.当前实例);
                    var 动作 = (设置数据)((I必填包装代理)网格.SelectedObject).GetInner();
                    Assert.Equal(("#btn", "abc"), (动作.元素路径, 动作.数据值));
                    动作.数据值 = "xyz";
                    找<Button>(动作编辑窗口.当前实例, "保存修改").PerformClick();
                    改后 = 步骤存储Api.加载全部(一级, 二级, _项目)[1];
                }
                catch (Exception ex) { 错误 = ex; }
                finally { 主窗.Close(); }
            });
            Assert.Null(错误);
            Assert.Empty(消息);
            Assert.Equal(new[] { ("点击", "#btn", ""), ("设置数据", "#btn", "abc") }, 列表.Select(s => (s.动作类型, s.路径摘要, s.数据摘要)));
            Assert.Equal(2, 改后.序号);
            Assert.Equal("xyz", ((设置数据)改后.动作).数据值);
        }
    }
}
