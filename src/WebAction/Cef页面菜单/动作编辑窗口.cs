/*
 * Hosts an ActionEditForm docked inside a fixed-size, top-most dialog, either to add a new step
 * (optionally prefilled) or to edit an existing one. In both modes the editor's completion
 * callback passes the resulting step to the caller's callback and then closes the window. A static
 * property tracks the most recently constructed window so other code can hide it and show it
 * again. On close, that reference is cleared only if it still points to the closing instance.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CefSharp.WinForms;
using MyChrom.Entity;
using WebAction.流程;

namespace WebAction.Cef页面菜单
{
    /// <summary>
    /// 动作编辑窗口 — 动态菜单中"打开编辑器"模式的窗体容器
    /// 承载 ActionEditForm 专业编辑器
    /// </summary>
    public class 动作编辑窗口 : Form
    {
        /// <summary>
        /// Both constructors set this, so opening a second window replaces the reference to the
        /// first.
        /// </summary>
        public static 动作编辑窗口 当前实例 { get; private set; }

        /// <summary>
        /// Hides the window without disposing it, so 恢复显示 can bring the same window back. Does
        /// nothing when no window is referenced or it is already hidden.
        /// </summary>
        public static void 临时隐藏()
        {
            if (当前实例 != null && 当前实例.Visible)
                当前实例.Hide();
        }

        /// <summary>
        /// Showing a disposed form would throw ObjectDisposedException, so the IsDisposed check
        /// guards the Show call.
        /// </summary>
        public static void 恢复显示()
        {
            if (当前实例 != null && !当前实例.IsDisposed)
                当前实例.Show();
        }

        /// <summary>动作编辑窗口</summary>
        /// <param name="项目">当前项目（用于面板加载和验证）</param>
        /// <param name="步骤列表">当前流程所有步骤列表项（用于子流程/跳转下拉等）</param>
        /// <param name="cwb">浏览器控件（用于元素选择器等）</param>
        /// <param name="保存回调">编辑器保存后的回调（新增模式）</param>
        /// <param name="预填充步骤">预填充的动作步骤（如右键菜单带入的选择器）</param>
        public 动作编辑窗口(项目管理 项目, System.Collections.Generic.List<步骤列表项> 步骤列表, ChromiumWebBrowser cwb, Action<步骤包装> 保存回调, 步骤包装 预填充步骤 = null)
        {
            this.Text = "添加动作 — " + 项目.项目名称;

            初始化窗口();

            当前实例 = this;
            this.FormClosed += (s, e) =>
            {
                // The identity check keeps a newer window's reference intact when an older window
                // closes afterwards.
                if (当前实例 == this) 当前实例 = null;
            };

            var 编辑器 = new WebAction.ActionForm.ActionEditForm(项目, 步骤列表, cwb,
                (resultStep) =>
                {
                    // The caller's callback runs before Close, so storing the step happens while
                    // this window is still open.
                    保存回调(resultStep);
                    this.Close();
                });

            if (预填充步骤 != null)
            {
                // The prefill is applied after the editor is constructed and before it is added to
                // the form.
                编辑器.预填充动作(预填充步骤);
            }

            编辑器.Dock = DockStyle.Fill;
            this.Controls.Add(编辑器);
        }

        /// <summary>动作编辑窗口 — 编辑已有步骤</summary>
        public 动作编辑窗口(项目管理 项目, System.Collections.Generic.List<步骤列表项> 步骤列表, ChromiumWebBrowser cwb, 步骤包装 待编辑步骤, Action<步骤包装> 更新回调)
        {
            this.Text = "编辑动作 — " + 项目.项目名称;

            初始化窗口();

            当前实例 = this;
            this.FormClosed += (s, e) =>
            {
                if (当前实例 == this) 当前实例 = null;
            };

            // In edit mode the result does not arrive through this constructor callback; it
            // arrives through the callback given to 加载步骤用于编辑 below.
            var 编辑器 = new WebAction.ActionForm.ActionEditForm(项目, 步骤列表, cwb,
                (_) => { /* 编辑模式下保存回调不用 */ });

            编辑器.加载步骤用于编辑(待编辑步骤, (resultStep) =>
            {
                更新回调(resultStep);
                this.Close();
            });

            编辑器.Dock = DockStyle.Fill;
            this.Controls.Add(编辑器);
        }

        private void 初始化窗口()
        {
            this.Width = 700;
            this.Height = 640;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;            // 和主窗口保持一致：浏览器右键菜单需要持续置顶
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimumSize = new Size(600, 500);

            this.Deactivate += (s, e) =>
            {
                this.TopMost = false;       // 和主窗口保持一致：失去焦点时取消置顶，让脚本驱动器能前置
            };

            this.Activated += (s, e) =>
            {
                this.TopMost = true;        // 和主窗口保持一致：重新获得焦点时恢复置顶
                // Looks only among this form's direct controls for the docked editor. On each
                // activation it is published as ActionEditForm.当前激活实例, so that static points at
                // the editor in whichever editing window was activated last.
                var editor = this.Controls.OfType<WebAction.ActionForm.ActionEditForm>().FirstOrDefault();
                if (editor != null) WebAction.ActionForm.ActionEditForm.当前激活实例 = editor;
            };
        }
    }
}
