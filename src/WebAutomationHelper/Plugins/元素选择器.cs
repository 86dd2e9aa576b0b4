/*
 * A dialog that lets the user pick an element in an embedded CefSharp page and hands its selector
 * path and page coordinates back to the caller. When a browser is given, the constructor
 * subscribes to the static MyChrom.Hanld.JsEvent.GetMessBox event, and FormClosing removes that
 * subscription. On Load the form either shows a preset path and builds the element tree once the
 * window is shown, or starts selection mode at once. Selection and testing run scripts against
 * window._inspector in the page. Each check inside those scripts makes it do nothing when the
 * inspector is missing. The two confirm buttons copy the main or the alternative selector, plus
 * the coordinate text, into 选择结果 and 坐标结果 and close the form with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;
using CefSharp;
using CefSharp.WinForms;
namespace WebAutomationHelper.Plugins
{
    public partial class 元素选择器 : Form
    {
        /// <summary>
        /// Browser that every script in this form runs against. When it is null, the start button
        /// is disabled and no message subscription is made.
        /// </summary>
        private readonly ChromiumWebBrowser _browser;
        /// <summary>
        /// True from a successful start until the selector is reset. The freeze checkbox pushes its
        /// value to the page only while this is set, and FormClosing calls StopSelector only when
        /// it is set.
        /// </summary>
        private bool _isElementSelectorActive = false;
        /// <summary>
        /// First 8 of the 32 hex digits from Guid format "N", which has no hyphens. The status
        /// label shows it so open selector windows can be told apart.
        /// </summary>
        private readonly string _instanceId;
        private MyChrom.Hanld.WebMessage _lastMessage = null;
        /// <summary>
        /// Cleared to false each time selection starts.
        /// </summary>
        private bool _pathLocked = false;
        /// <summary>
        /// Reset to 0 each time selection starts.
        /// </summary>
        private long _lastStopId = 0;

        private System.ComponentModel.IContainer components = null;
        private Sunny.UI.UIPanel panel3;
        private Sunny.UI.UIPanel panelElementInfo;
        private Sunny.UI.UIPanel panel4;
        private Sunny.UI.UITextBox xyporint;
        private Sunny.UI.UIButton btnTestSelector;
        private Sunny.UI.UIButton btnCopySelector;
        private Sunny.UI.UITextBox txtSelectedSelector;
        private Sunny.UI.UITextBox txtSyfSelector;
        private Sunny.UI.UIButton btnCopySyfSelector;
        private Sunny.UI.UIButton btnTestSyfSelector;
        private Sunny.UI.UITreeView treeElementHierarchy;
        private Sunny.UI.UILabel lblSelectorStatus;
        private Sunny.UI.UIPanel panel2;
        private Sunny.UI.UILabel lblSelectorTitle;
        private Sunny.UI.UICheckBox chkHighlightMode;
        private Sunny.UI.UICheckBox chkFreezeMode;
        private Sunny.UI.UIButton btnStartSelector;
        private Sunny.UI.UIButton btnStopSelector;
        private Sunny.UI.UIButton btnConfirmSelector;
        private Sunny.UI.UISplitContainer uiSplitContainer1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Panel panel5;
        private Sunny.UI.UIButton uiButton1;

        /// <summary>
        /// Chains with a null browser, so Load shows the disconnected warning and disables the
        /// start button.
        /// </summary>
        public 元素选择器()
            : this(null)
        {
        }

        /// <summary>
        /// Chains with an empty initial path, so Load starts selection automatically when a browser
        /// is present.
        /// </summary>
        public 元素选择器(ChromiumWebBrowser browser)
            : this(browser, "")
        {
        }

        /// <summary>
        /// Preset selector path to show instead of starting selection. The constructor turns null
        /// into "", so later checks only need IsNullOrEmpty.
        /// </summary>
        private readonly string _初始路径 = "";

        /// <summary>
        /// Read by the caller after DialogResult.OK. It stays "" if the form closes any other way.
        /// </summary>
        public string 选择结果 { get; private set; } = "";
        public string 坐标结果 { get; private set; } = "";

        /// <summary>
        /// InitializeComponent must run first so the designer controls exist before Load touches
        /// them.
        /// </summary>
        public 元素选择器(ChromiumWebBrowser browser, string 初始路径)
        {
            InitializeComponent();
            _instanceId = Guid.NewGuid().ToString("N").Substring(0, 8);
            _browser = browser;
            _初始路径 = 初始路径 ?? "";

            if (_browser != null)
            {
                // The event is static, so the handler keeps this form reachable until FormClosing
                // removes it. It is added only when a browser exists, which matches the condition
                // used for removal.
                MyChrom.Hanld.JsEvent.GetMessBox += OnJavaScriptMessage;
            }
        }

        /// <summary>
        /// Order matters: status and button state are set first, then the menu and freeze handler
        /// are wired, and only then is the preset path shown or selection started.
        /// </summary>
        private void 元素选择器_Load(object sender, EventArgs e)
        {
            if (_browser != null)
            {
                lblSelectorStatus.Text = $"[元素选择器{_instanceId}] 已连接到浏览器";
            }
            else
            {
                lblSelectorStatus.Text = "警告：未连接到浏览器实例";
                btnStartSelector.Enabled = false;
            }

            InitializeElementInfoPanel();

            // 挂载路径框右键菜单
            if (_browser != null)
                挂载路径框右键菜单();

            // A freeze change is applied to the page right away only during active selection.
            // Otherwise the checkbox value is read at the next start. bool.ToString gives "True"
            // or "False", and lowering it yields a JS literal.
            chkFreezeMode.CheckedChanged += async (s, ev) =>
            {
                if (_isElementSelectorActive && _browser != null)
                {
                    bool freeze = chkFreezeMode.Checked;
                    await _browser.EvaluateScriptAsync($@"
                        (function() {{
                            if (window._inspector && typeof window._inspector.setFreezeMode === 'function') {{
                                window._inspector.setFreezeMode({freeze.ToString().ToLower()});
                            }}
                        }})()
                    ");
                }
            };

            // 如果有初始路径，自动显示已生成的选择器
            if (_browser != null)
            {
                // With a preset path, the test and copy buttons are enabled immediately, because
                // there is already a selector to work with.
                if (!string.IsNullOrEmpty(_初始路径))
                {
                    txtSelectedSelector.Text = _初始路径;
                    btnTestSelector.Enabled = true;
                    btnCopySelector.Enabled = true;
                    // 窗口显示后构建DOM树
                    this.Shown += (s, ev) =>
                    {
                        // Deferred to the Shown event, so the tree is built after the window is
                        // visible rather than while Load is still running.
                        BuildElementHierarchyTree(_初始路径);
                    };
                }
                else
                {
                    // 无初始路径时，自动启动元素选择器
                    btnStartSelector_Click(btnStartSelector, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 挂载路径框右键菜单（临时变量、随机数、循环变量）
        /// </summary>
        private void 挂载路径框右键菜单()
        {
            // Context menu for the path box. Each item inserts a tag string into
            // txtSelectedSelector through 标签插入器.InsertTag.
            var menu = new ContextMenuStrip();
            // 临时变量 - 独立子菜单
            var tempMenu = new ToolStripMenuItem("临时变量");
            // If no "临时变量" group exists, the submenu is still added but stays empty.
            if (WebAction.右键菜单.标签映射表.GetAllGroups().TryGetValue("临时变量", out var tempTags))
            {
                foreach (var tag in tempTags)
                {
                    var it = new ToolStripMenuItem(tag.DisplayName);
                    // The foreach variable is fresh on each pass, so each item's lambda inserts
                    // its own tag's TagValue.
                    it.Click += (s, ev) => WebAction.右键菜单.标签插入器.InsertTag(tag.TagValue, txtSelectedSelector);
                    tempMenu.DropDownItems.Add(it);
                }
            }
            menu.Items.Add(tempMenu);

            // 随机数
            var randMenu = new ToolStripMenuItem("随机数");
            // Inserts a fixed tag with the bounds {1,10}. Any other range has to be edited by hand
            // in the box.
            randMenu.Click += (s, ev) => WebAction.右键菜单.标签插入器.InsertTag("[随机数{1,10}]", txtSelectedSelector);
            menu.Items.Add(randMenu);

            // 循环变量
            var loopMenu = new ToolStripMenuItem("循环变量");
            loopMenu.Click += (s, ev) => WebAction.右键菜单.标签插入器.InsertTag("[循环数{1,50}]", txtSelectedSelector);
            menu.Items.Add(loopMenu);

            txtSelectedSelector.ContextMenuStrip = menu;
        }

        /// <summary>
        /// The method is async void, so closing is not held back by the await. Exceptions are
        /// swallowed, so closing never surfaces an error from here.
        /// </summary>
        private async void 元素选择器_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (_isElementSelectorActive)
                {
                    await StopSelector();
                }
                if (_browser != null)
                {
                    MyChrom.Hanld.JsEvent.GetMessBox -= OnJavaScriptMessage;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Flags are reset and the button updated before the script runs. If the script call
        /// throws, ResetSelectorState restores the idle state.
        /// </summary>
        private async void btnStartSelector_Click(object sender, EventArgs e)
        {
            if (_browser == null)
            {
                MessageBox.Show("浏览器实例未连接！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                _isElementSelectorActive = true;
                _lastStopId = 0;
                _pathLocked = false;  // 进入选择模式时解除路径锁定
                UpdateSelectorButton(true);

                // The highlight and freeze checkbox states are passed to startElementSelector as
                // JS booleans, in that order.
                await _browser.EvaluateScriptAsync($@"
                    (function() {{
                        if (window._inspector && typeof window._inspector.startElementSelector === 'function') {{
                            window._inspector.startElementSelector({chkHighlightMode.Checked.ToString().ToLower()}, {chkFreezeMode.Checked.ToString().ToLower()});
                        }}
                    }})()
                ");

                lblSelectorStatus.Text = "👁 移动鼠标预览，点击元素确认选中";
                lblSelectorStatus.ForeColor = Color.Green;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"启动元素选择器失败: {ex.Message}", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ResetSelectorState();
            }
        }

        /// <summary>
        /// Local state is reset first, then the page-side selector is stopped.
        /// </summary>
        private async void btnStopSelector_Click(object sender, EventArgs e)
        {
            ResetSelectorState();
            await StopSelector();
        }

        private async void btnTestSelector_Click(object sender, EventArgs e)
        {
            // An empty selector box stops here with a prompt, so the script always gets a
            // non-empty selector.
            if (string.IsNullOrEmpty(txtSelectedSelector.Text))
            {
                MessageBox.Show("请先选择一个元素！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (_browser == null)
            {
                MessageBox.Show("浏览器实例未连接！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                string selector = txtSelectedSelector.Text;
                
                // 支持精确路径格式 "path||index"
                string cleanSelector = selector;
                // Defaults to the first match when the text has no "||" part or the index cannot
                // be parsed.
                int selectorIndex = 0;
                
                if (!string.IsNullOrEmpty(selector) && selector.Contains("||"))
                {
                    // Example: "div.list > a||2" gives cleanSelector "div.list > a" and index 2.
                    // "a||" or "a||x" leaves the index at 0, because TryParse yields 0 on failure.
                    // In "a||1||5" only the first two parts are used, so the index is 1.
                    var parts = selector.Split(new[] { "||" }, StringSplitOptions.None);
                    if (parts.Length >= 1)
                    {
                        cleanSelector = parts[0].Trim();
                    }
                    if (parts.Length >= 2)
                    {
                        int.TryParse(parts[1].Trim(), out selectorIndex);
                    }
                }
                
                // 使用cleanSelector和selectorIndex进行测试
                var result = await _browser.EvaluateScriptAsync($@"
                    (function() {{
                        try {{
                            let element = null;
                            let selector = {Newtonsoft.Json.JsonConvert.SerializeObject(cleanSelector)};
                            let selectorIndex = {selectorIndex};
                            
                            console.log('🔍 HtmlHandle测试选择器:', selector, 'index:', selectorIndex);
                            
                            // 判断路径段是否是 iframe 标签选择器（与 getselectorDom.js _selectorContainsIframe 逻辑一致）
                            // 规则：段以 iframe 开头，后面紧跟 # . [ : 或直接结束，不能是字母/数字
                            function isIframeSegment(seg) {{
                                const s = seg.trim().toLowerCase();
                                if (!s.startsWith('iframe')) return false;
                                if (s.length === 6) return true;
                                const next = s[6];
                                return next === '#' || next === '.' || next === '[' || next === ':';
                            }}
                            
                            // 检测是否为 iframe 路径（非最后一段中存在 iframe 标签段）
                            function containsIframeSegment(sel) {{
                                if (!sel.includes(' > ')) return false;
                                const parts = sel.split(' > ');
                                for (let i = 0; i < parts.length - 1; i++) {{
                                    if (isIframeSegment(parts[i])) return true;
                                }}
                                return false;
                            }}
                            
                            if (containsIframeSegment(selector)) {{
                                // 这是 iframe 路径，需要分别处理 iframe 和内部元素
                                const parts = selector.split(' > ');
                                console.log('📍 路径分段:', parts);
                                
                                // 找到最后一个 iframe 段的位置（支持嵌套 iframe）
                                let iframeIndex = -1;
                                for (let i = 0; i < parts.length - 1; i++) {{
                                    if (isIframeSegment(parts[i])) {{
                                        iframeIndex = i;
                                    }}
                                }}
                                
                                if (iframeIndex >= 0) {{
                                    // 构建 iframe 路径和内部元素路径
                                    const iframePath = parts.slice(0, iframeIndex + 1).join(' > ');
                                    const innerPath = parts.slice(iframeIndex + 1).join(' > ');
                                    
                                    console.log('🖼️ iframe路径:', iframePath);
                                    console.log('📍 内部路径:', innerPath);
                                    
                                    // 1. 先找到iframe
                                    const iframe = document.querySelector(iframePath);
                                    if (!iframe) {{
                                        return {{
                                            found: false,
                                            error: `未找到iframe: ${{iframePath}}`
                                        }};
                                    }}
                                    
                                    console.log('✅ 找到iframe:', iframe);
                                    
                                    // 2. 获取iframe文档
                                    let iframeDoc;
                                    try {{
                                        iframeDoc = iframe.contentDocument || iframe.contentWindow.document;
                                    }} catch(e) {{
                                        return {{
                                            found: false,
                                            error: '无法访问iframe内容（跨域限制）'
                                        }};
                                    }}
                                    
                                    if (!iframeDoc) {{
                                        return {{
                                            found: false,
                                            error: 'iframe文档未加载'
                                        }};
                                    }}
                                    
                                    console.log('✅ 成功访问iframe文档');
                                    
                                    // 3. 在iframe内查找元素
                                    const innerMatches = iframeDoc.querySelectorAll(innerPath);
                                    console.log('📊 iframe内找到匹配数量:', innerMatches.length);
                                    
                                    if (innerMatches.length > selectorIndex) {{
                                        element = innerMatches[selectorIndex];
                                        console.log('✅ 在iframe内找到目标元素:', element);
                                    }}
                                }}
                            }} else {{
                                // 普通元素查找
                                const elements = document.querySelectorAll(selector);
                                if (elements.length > selectorIndex) {{
                                    element = elements[selectorIndex];
                                }}
                            }}
                            
                            if (!element) {{
                                return {{
                                    found: false,
                                    error: '未找到元素'
                                }};
                            }}
                            
                            // 🔥 关键：使用autoweb.js的highlightElement方法（与元素选择器保持一致）
                            if (window._inspector && typeof window._inspector.highlightElement === 'function') {{
                                console.log('🎯 使用autoweb.js高亮方法');
                                
                                // 创建一个模拟事件对象
                                const mockEvent = {{
                                    clientX: 0,
                                    clientY: 0,
                                    target: element
                                }};
                                
                                // 调用autoweb.js的高亮方法
                                window._inspector.highlightElement(element, mockEvent);
                                
                                // 3秒后清除高亮
                                setTimeout(() => {{
                                    if (window._inspector && typeof window._inspector.clearHighlight === 'function') {{
                                        window._inspector.clearHighlight();
                                    }}
                                }}, 3000);
                            }} else {{
                                console.log('⚠️ autoweb.js高亮方法不可用，使用简单高亮');
                                // 回退到简单高亮
                                element.style.outline = '3px solid red';
                                setTimeout(() => {{
                                    element.style.outline = '';
                                }}, 3000);
                            }}
                            
                            // 滚动到元素
                            element.scrollIntoView({{ behavior: 'smooth', block: 'center' }});
                            
                            // 🔥 获取元素坐标信息
                            function getElementAbsolutePosition(element) {{
                                // getBoundingClientRect 已含 transform 的平移
                                let rect = element.getBoundingClientRect();
                                let scrollLeft = window.pageXOffset || document.documentElement.scrollLeft;
                                let scrollTop = window.pageYOffset || document.documentElement.scrollTop;

                                // 如果元素在 iframe 内，需要加上所有父级 iframe 的偏移量
                                let win = element.ownerDocument.defaultView;
                                let frame = win.frameElement;
                                while (frame) {{
                                    const frameRect = frame.getBoundingClientRect();
                                    scrollLeft += frameRect.left;
                                    scrollTop += frameRect.top;
                                    win = frame.ownerDocument.defaultView;
                                    frame = win.frameElement;
                                }}

                                return {{
                                    x: Math.round(rect.left + scrollLeft),
                                    y: Math.round(rect.top + scrollTop)
                                }};
                            }}
                            
                            // 获取坐标
                            const position = getElementAbsolutePosition(element);
                            
                            return {{
                                found: true,
                                tagName: element.tagName,
                                text: element.textContent ? element.textContent.substring(0, 100) : '',
                                attributes: element.attributes.length,
                                outerHTML: element.outerHTML || '',
                                innerHTML: element.innerHTML || '',
                                x: position.x,
                                y: position.y
                            }};
                        }} catch(e) {{
                            console.error('HtmlHandle测试异常:', e);
                            return {{ 
                                found: false,
                                error: e.message 
                            }};
                        }}
                    }})()
                ");

                // The script JSON-serializes the selector into a string literal. If any segment
                // before the last starts with "iframe" followed by nothing or by #, ., [ or :, it
                // splits at the last such segment. For "body > iframe#f > div > span" the top
                // document gets querySelector("body > iframe#f") and the frame's document gets
                // querySelectorAll("div > span"). The index picks among those matches. The element
                // is highlighted for 3000 ms and scrolled to centre. Coordinates are its rect plus
                // page scroll plus each enclosing frame's rect offset, rounded: left 100, scroll
                // 50, frame left 20 gives x 170. A failed evaluation leaves the status unchanged.
                if (result.Success)
                {
                    // A script that returns found:false still counts as Success. The returned
                    // object then has only found and error members.
                    dynamic elementInfo = result.Result;
                    try
                    {
                        // 将坐标信息显示到输入框
                        dynamic x = elementInfo.x;
                        // The members are read through dynamic binding. A member absent from the
                        // returned object raises RuntimeBinderException, which the catch below
                        // handles.
                        dynamic y = elementInfo.y;

                        if (x != null && y != null)
                        {
                            // Written as "x,y", for example "170,340". This is the string 坐标结果
                            // receives on confirm.
                            xyporint.Text = $"{x},{y}";
                        }
                        
                        // 显示详细测试信息
                        DisplayElementInfo(elementInfo, selector);
                        
                        // Set after DisplayElementInfo, so this status replaces anything that call
                        // may have put in the label.
                        lblSelectorStatus.Text = $"选择器测试成功，坐标: {x},{y}";
                    }
                    catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException ex)
                    {
                        // Details are still shown when the coordinates could not be read; an
                        // element not found reports that in the status, and no earlier coordinates stay.
                        xyporint.Text = "";
                        lblSelectorStatus.Text = "选择器测试成功，但坐标获取失败: " + ex.Message;
                        // DisplayElementInfo gets the same object whether or not coordinates were
                        // read.
                        DisplayElementInfo(elementInfo, selector);
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers failures of the script call itself or the display code, not a missing
                // element.
                lblSelectorStatus.Text = "测试选择器异常: " + ex.Message;
            }
        }

        private void btnCopySelector_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText throws on an empty string, so an empty box is skipped.
            if (!string.IsNullOrEmpty(txtSelectedSelector.Text))
            {
                Clipboard.SetText(txtSelectedSelector.Text);
            }
        }

        /// <summary>
        /// Unlike the alternative-selector confirm, this returns the main box even when it is
        /// empty, along with whatever coordinates the last test wrote.
        /// </summary>
        private void btnConfirmSelector_Click(object sender, EventArgs e)
        {
            选择结果 = txtSelectedSelector.Text;
            坐标结果 = xyporint.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Confirms with the alternative selector from txtSyfSelector. An empty box returns without
        /// closing, so the caller never gets an empty result this way.
        /// </summary>
        private void uiButton1_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtSyfSelector.Text))
            {
                return;
            }

            选择结果 = txtSyfSelector.Text;
            坐标结果 = xyporint.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCopySyfSelector_Click(object sender, EventArgs e)
        {
            // Same empty-text guard as the main copy button, for the alternative selector box.
            if (!string.IsNullOrEmpty(txtSyfSelector.Text))
            {
                Clipboard.SetText(txtSyfSelector.Text);
            }
        }
    }
}
