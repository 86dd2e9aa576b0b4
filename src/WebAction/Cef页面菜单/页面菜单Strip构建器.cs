/*
 * Builds the browser's right-click ContextMenuStrip. It starts with fixed entries for dev tools,
 * web crop, screen capture and view source. An entry that stores an "打开URL" step for the current
 * address is added only when there is an address. The entries from 页面菜单定义.构建() follow, turned into
 * ToolStrip items recursively. Each leaf, like the crop, capture and source entries, passes a 菜单命令
 * to 页面菜单命令处理.执行命令 when clicked. All items share one static font and color scheme.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CefSharp;
using CefSharp.WinForms;
using MyChrom.Entity;

namespace WebAction.Cef页面菜单
{
    public static class 页面菜单Strip构建器
    {
        // 统一菜单样式定义
        static readonly Font    菜单字体  = new Font("微软雅黑", 12f);
        static readonly Color   文字色   = Color.Black;
        static readonly Color   背景颜色  = Color.LightGray;

        /// <summary>
        /// 构建带动作列表的右键菜单
        /// </summary>
        public static ContextMenuStrip Build(IWebBrowser browserControl, IBrowser browser, IContextMenuParams parameters, SharpBrowser.MainForm mainForm)
        {
            var menu = new ContextMenuStrip
            {
                Font = 菜单字体,
                ShowImageMargin = false,
                BackColor = 背景颜色,
                ForeColor = 文字色
            };

            // 内置功能项
            menu.Items.Add(新建项("🔧 开发者工具", () =>
            {
                if (browser == null) return;
                // Dev tools open at the right-click coordinates; nothing happens when no browser
                // object was passed in.
                browser.ShowDevTools(null, parameters.XCoord, parameters.YCoord);
            }));
            // System commands carry a reserved key in 动作类型. 执行命令 dispatches on that key instead of
            // creating an action.
            menu.Items.Add(新建项("🖼 网页切图", () => 页面菜单命令处理.执行命令(系统命令("__webcrop__"), browserControl, browser, parameters, mainForm)));
            menu.Items.Add(新建项("📷 屏幕截图", () => 页面菜单命令处理.执行命令(系统命令("__screencrop__"), browserControl, browser, parameters, mainForm)));
            menu.Items.Add(新建项("📄 查看源码", () => 页面菜单命令处理.执行命令(系统命令("__viewsource__"), browserControl, browser, parameters, mainForm)));

            // 一键打开当前URL
            string 当前URL = (browserControl as ChromiumWebBrowser)?.Address ?? "";
            // The URL is read while the menu is built and captured by the click handler, so the
            // step stores the address at right-click time. The separator and the entry appear only
            // when that address is non-empty.
            if (!string.IsNullOrEmpty(当前URL))
            {
                menu.Items.Add(new ToolStripSeparator());
                menu.Items.Add(新建项("🔗 一键打开此URL", () =>
                {
                    var executor = mainForm.Get当前执行器(browserControl);
                    // Follows the same sequence as 页面菜单命令处理.一键入库: resolve the executor, then the
                    // project, then store the step. Unlike that method, it shows no message when
                    // storing fails.
                    if (executor == null) { MessageBox.Show("请先选择完整的项目信息。", "提示"); return; }
                    var project = executor.获取当前项目(false);
                    if (project == null) return;

                    var action = WebAction.实体类.动作工厂.创建("打开URL");
                    if (action == null) return;
                    // The URL is set by reflection on a property named URL地址; if the created
                    // action has no such property, the value is skipped.
                    var urlProp = action.GetType().GetProperty("URL地址");
                    urlProp?.SetValue(action, 当前URL);

                    var step = new WebAction.流程.步骤包装 { 动作 = action };
                    // The script list is refreshed only when 新增步骤 returns a positive result.
                    if (WebAction.流程.步骤存储Api.新增步骤(project.项目一级分类, project.项目二级分类, project.项目名称, step) > 0)
                        executor.刷新脚本列表();
                }));
            }

            menu.Items.Add(new ToolStripSeparator());

            // 根据动作定义表动态生成
            var 定义 = 页面菜单定义.构建();
            // Definition items are appended in order after the separator.
            foreach (var 项 in 定义) WriteItem(menu.Items, 项, browserControl, browser, parameters, mainForm);

            return menu;
        }

        // 递归写入菜单项
        static void WriteItem(ToolStripItemCollection parent, 菜单项 项, IWebBrowser browserControl, IBrowser browser, IContextMenuParams parameters, SharpBrowser.MainForm mainForm)
        {
            // A hidden item is skipped together with its whole subtree.
            if (!项.显示) return;
            if (项.是分隔线)
            {
                parent.Add(new ToolStripSeparator());
                return;
            }
            if (项.是子菜单)
            {
                var item = new ToolStripMenuItem(项.标题)
                {
                    Font = 菜单字体,
                    ForeColor = 文字色,
                    BackColor = 背景颜色
                };
                // Children are written into the submenu's DropDownItems recursively before the
                // submenu is attached to its parent.
                foreach (var child in 项.子项) WriteItem(item.DropDownItems, child, browserControl, browser, parameters, mainForm);
                parent.Add(item);
                return;
            }

            // Each leaf gets its own 菜单命令 at build time, captured by its click closure. The
            // prefill dictionary reference is shared with the 菜单项, not copied.
            var cmd = new 菜单命令 { 动作类型 = 项.动作类型, 模式 = 项.模式, 预填参数 = 项.预填参数 };
            parent.Add(新建项(项.标题, () => 页面菜单命令处理.执行命令(cmd, browserControl, browser, parameters, mainForm)));
        }

        static ToolStripMenuItem 新建项(string 标题, Action onClick)
        {
            var item = new ToolStripMenuItem(标题)
            {
                Font = 菜单字体,
                ForeColor = 文字色,
                BackColor = 背景颜色
            };
            // Wraps a parameterless callback so callers need not handle the sender or event args.
            item.Click += (s, e) => onClick();
            return item;
        }

        static 菜单命令 系统命令(string key)
        {
            // The 模式 value has no effect here, because 执行命令 branches on 是系统命令 before 模式 is read.
            return new 菜单命令 { 动作类型 = key, 是系统命令 = true, 模式 = 添加模式.打开编辑器 };
        }
    }
}
