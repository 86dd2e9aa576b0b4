/*
 * Carries out a 菜单命令 chosen from the page context menu. System commands are dispatched by key to
 * the source viewer, the web crop tool or the screen capture tool. Any other command creates an
 * action through 动作工厂. Its properties are filled by reflection from the right-clicked element's
 * selector, the click coordinates for "网页坐标点击", and any prefill values. The action is wrapped in a
 * 步骤包装 and, on the main form's UI thread, either stored directly in the current project or handed
 * to a 动作编辑窗口 that stores it when the editor saves.
 */
using System;
using CefSharp;
using CefSharp.WinForms;
using MyChrom.Entity;
using MyChrom.Hanld;
using WebAction.实体类;
using WebAction.流程;
using WinForm = System.Windows.Forms;

namespace WebAction.Cef页面菜单
{
    public static class 页面菜单命令处理
    {
        // ── 各系统命令独立方法 ───────────────────────────────────

        static bool 处理系统命令(string key, IWebBrowser browserControl, SharpBrowser.MainForm mainForm)
        {
            // Known keys return true. An unrecognised key returns false, which 执行命令 passes back to
            // its caller.
            switch (key)
            {
                case "__viewsource__":
                    处理查看源码(browserControl, mainForm);
                    return true;
                case "__webcrop__":
                    处理网页切图(browserControl, mainForm);
                    return true;
                case "__screencrop__":
                    处理屏幕截图(mainForm);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>查看源码：获取静态源码，弹出源码窗口。</summary>
        static void 处理查看源码(IWebBrowser browserControl, SharpBrowser.MainForm mainForm)
        {
            var cwb = browserControl as ChromiumWebBrowser;
            if (cwb == null) return;

            string url = "";
            // The address is read before the async call; if reading it throws, the URL stays empty
            // and the tab title becomes "源码 - ".
            try { url = cwb.Address ?? ""; } catch { }

            // 用 Task + ContinueWith 确保主线程执行窗口操作
            cwb.GetSourceAsync().ContinueWith(t =>
            {
                string 静态源码 = "";
                // Result is read only when the task ran to completion. A faulted or canceled task,
                // or an empty result, leaves 静态源码 as an empty string.
                if (t.Status == TaskStatus.RanToCompletion && !string.IsNullOrEmpty(t.Result))
                    静态源码 = t.Result;

                // 回到UI线程，预创建HtmlPack再弹窗
                cwb.Invoke(new Action(() =>
                {
                    try
                    {
                        var 源码窗口 = new HtmlPack.HtmlPack();
                        // For example, a 40-character URL becomes its first 30 characters plus
                        // "...", giving a 33-character suffix; URLs of 30 characters or fewer are
                        // used whole.
                        string tabTitle = "源码 - " + (url.Length > 30 ? url.Substring(0, 30) + "..." : url);
                        mainForm.AddNewCotrlTab(源码窗口, tabTitle);
                        // The HTML is set on the first tick of a 100 ms WinForms timer that stops
                        // and disposes itself. Any exception from SetUrlAndHtml is discarded.
                        var waitTimer = new WinForm.Timer { Interval = 100 };
                        waitTimer.Tick += (s, e) =>
                        {
                            waitTimer.Stop();
                            waitTimer.Dispose();
                            try { 源码窗口.SetUrlAndHtml(url, 静态源码); } catch { }
                        };
                        waitTimer.Start();
                    }
                    catch (Exception ex)
                    {
                        // A failure here is written only to debug output; the user sees no
                        // message.
                        System.Diagnostics.Debug.WriteLine($"[源码] 打开窗口失败: {ex.Message}");
                    }
                }));
            });
        }

        /// <summary>网页切图：打开截图工具，由切图工具自行截图和展示。</summary>
        static void 处理网页切图(IWebBrowser browserControl, SharpBrowser.MainForm mainForm)
        {
            var cwb = browserControl as ChromiumWebBrowser;
            if (cwb == null) return;

            var cropTool = new 网页自动化助手.切图.网页切图工具(cwb);
            // The crop tool is shown non-modally, with the main form as owner.
            cropTool.Show(mainForm);
        }

        /// <summary>屏幕截图：调用屏幕截图工具。</summary>
        static void 处理屏幕截图(SharpBrowser.MainForm mainForm)
        {
            网页自动化助手.切图.屏幕截图工具.启动(mainForm);
        }

        /// <summary>执行菜单命令：先创建动作实体→触发编辑器（和表格/脚本中相同的流程）</summary>
        public static bool 执行命令(菜单命令 命令, IWebBrowser browserControl, IBrowser browser, IContextMenuParams parameters, SharpBrowser.MainForm mainForm)
        {
            // 内置系统命令（查看源码/网页切图/屏幕截图）
            if (命令.是系统命令)
            {
                // System commands skip action creation entirely; their return value comes from
                // 处理系统命令.
                return 处理系统命令(命令.动作类型, browserControl, mainForm);
            }

            return 处理动作命令(命令, browserControl, parameters, mainForm);
        }

        // 动作命令（一键添加/编辑器添加的动作创建分支）
        static bool 处理动作命令(菜单命令 命令, IWebBrowser browserControl, IContextMenuParams parameters, SharpBrowser.MainForm mainForm)
        {
            try
            {
                // 获取事件对象（包含当前右键选中的元素信息）
                var 当前事件对象 = JsEvent.鼠标右键交互();
                // The selector comes from the last right-click event. When there is no event
                // object or no selector, 元素路径 keeps the action's default.
                string 选中元素路径 = 当前事件对象?.Selector ?? "";

                // 创建动作实体
                var action = 动作工厂.创建(命令.动作类型);
                if (action == null)
                {
                    // Unknown action types show an error but still return true, as does every path
                    // through this method.
                    WinForm.MessageBox.Show($"未知动作类型：{命令.动作类型}", "错误", WinForm.MessageBoxButtons.OK, WinForm.MessageBoxIcon.Error);
                    return true;
                }

                // 动态设置元素路径属性
                if (!string.IsNullOrEmpty(选中元素路径))
                {
                    // The selector is set by property name. Action types without 元素路径 ignore it,
                    // and a type mismatch makes SetValue throw into the catch below.
                    var pathProp = action.GetType().GetProperty("元素路径");
                    pathProp?.SetValue(action, 选中元素路径);
                }

                // 特殊处理：网页坐标点击需要用右键位置
                if (命令.动作类型 == "网页坐标点击")
                {
                    // For example, a right-click at (120, 45) produces the string "120,45".
                    string 坐标 = $"{parameters.XCoord},{parameters.YCoord}";
                    var coordProp = action.GetType().GetProperty("坐标");
                    coordProp?.SetValue(action, 坐标);
                }

                // 应用预填参数（如文本输入需要同时设置文本值）
                if (命令.预填参数 != null)
                {
                    // Prefill values are applied last, so a prefilled 元素路径 or 坐标 overrides the
                    // values set above.
                    foreach (var kv in 命令.预填参数)
                    {
                        var prop = action.GetType().GetProperty(kv.Key);
                        prop?.SetValue(action, kv.Value);
                    }
                }

                var newStep = new 步骤包装 { 动作 = action };

                // 根据模式处理
                if (命令.模式 == 添加模式.一键添加)
                {
                    // 一键添加：直接保存
                    mainForm.Invoke(new Action(() => 一键入库(newStep, browserControl, mainForm)));
                }
                else
                {
                    // 打开动作编辑窗口
                    mainForm.Invoke(new Action(() => 打开编辑器(newStep, browserControl, mainForm)));
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is reported to the user, and the command still counts as handled.
                WinForm.MessageBox.Show($"处理菜单命令失败：{ex.Message}", "错误", WinForm.MessageBoxButtons.OK, WinForm.MessageBoxIcon.Error);
                return true;
            }
        }

        static void 一键入库(步骤包装 步骤, IWebBrowser browserControl, SharpBrowser.MainForm mainForm)
        {
            // The executor is resolved from the browser control that was right-clicked. A missing
            // project returns silently after the executor check.
            var executor = mainForm.Get当前执行器(browserControl);
            if (executor == null)
            {
                WinForm.MessageBox.Show("请先在脚本管理窗口中选择完整的项目信息。", "提示", WinForm.MessageBoxButtons.OK, WinForm.MessageBoxIcon.Warning);
                return;
            }
            var project = executor.获取当前项目(false);
            if (project == null) return;

            // A positive return from 新增步骤 counts as success and triggers a refresh; anything else
            // shows an error.
            if (步骤存储Api.新增步骤(project.项目一级分类, project.项目二级分类, project.项目名称, 步骤) > 0)
            {
                executor.刷新脚本列表();
            }
            else
            {
                WinForm.MessageBox.Show("添加失败，请检查项目是否已正确选择。", "错误", WinForm.MessageBoxButtons.OK, WinForm.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 打开编辑器执行入库（嵌入式窗口 — 支持专业编辑器）
        /// </summary>
        static void 打开编辑器(步骤包装 步骤, IWebBrowser browserControl, SharpBrowser.MainForm mainForm)
        {
            var executor = mainForm.Get当前执行器(browserControl);
            if (executor == null)
            {
                WinForm.MessageBox.Show("请先在脚本管理窗口中选择完整的项目信息。", "提示", WinForm.MessageBoxButtons.OK, WinForm.MessageBoxIcon.Warning);
                return;
            }
            var project = executor.获取当前项目(false);
            if (project == null) return;

            // 加载当前流程步骤列表
            var stepList = 步骤存储Api.加载列表(project.项目一级分类, project.项目二级分类, project.项目名称);

            // cwb is null when the control is not a ChromiumWebBrowser; it is passed to the window
            // unchanged.
            var cwb = browserControl as ChromiumWebBrowser;
            var 添加窗口 = new 动作编辑窗口(project, stepList, cwb, (resultStep) =>
            {
                // Storing happens only after the editor saves. A non-positive result skips the
                // refresh and shows no message.
                if (步骤存储Api.新增步骤(project.项目一级分类, project.项目二级分类, project.项目名称, resultStep) > 0)
                {
                    executor.刷新脚本列表();
                }
            }, 预填充步骤: 步骤);
            // The window opens non-modally with the main form as owner, so this method returns
            // before the user saves.
            添加窗口.Show(mainForm);
        }
    }
}
