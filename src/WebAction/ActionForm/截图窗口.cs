/*
 * Dialog that hosts 截图面板 and serves as its IWindowsFormsEditorService. When the panel calls
 * CloseDropDown, the window copies the panel's 结果值 and closes. The client area is sized to match
 * the panel.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using CefSharp.WinForms;

namespace WebAction.ActionForm
{
    /// <summary>
    /// 承载 截图面板 的窗口：面板点"确定"后 结果值 为面板的截图（Base64，清除后为空），直接关闭则为 null
    /// </summary>
    public class 截图窗口 : Form, IWindowsFormsEditorService
    {
        private readonly 截图面板 _面板;

        public string 结果值 { get; private set; }

        public 截图窗口(string base64, ChromiumWebBrowser cwb)
        {
            Text = "截图定位";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            _面板 = new 截图面板(base64, this, cwb) { Location = Point.Empty };
            ClientSize = _面板.Size;
            Controls.Add(_面板);
        }

        void IWindowsFormsEditorService.CloseDropDown()
        {
            结果值 = _面板.结果值;
            Close();
        }

        /// <summary>
        /// Does nothing, because the panel is already placed inside this window.
        /// </summary>
        void IWindowsFormsEditorService.DropDownControl(Control control) { }

        /// <summary>
        /// Any dialog the panel opens gets this window as its owner.
        /// </summary>
        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog) => dialog.ShowDialog(this);
    }
}
