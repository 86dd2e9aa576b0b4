/*
 * Renders a raw HTML fragment for preview and shows the details of a picked element.
 * CreateHtmlPreview puts the fragment into richTextBox1 and draws it in panelElementInfo, reusing
 * a WebBrowser if one is already there; if that fails, it shows the fragment in a read-only text
 * box instead. UpdateElementInfo fills in the selector, the coordinates and the button states, and
 * builds the hierarchy tree. It then calls GetDetailedElementInfo or GetElementDetailsOnly,
 * depending on whether the coordinates look usable. Both methods replace the children of
 * panelElementInfo, so that panel is shared state between them.
 */
using Microsoft.CSharp;
using Newtonsoft.Json.Linq;
using HtmlAgilityPack;
using Sunny.UI;
using System;
using System.Collections.Concurrent;
using System.CodeDom.Compiler;
using System.Data.Common;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Windows.Forms;
using WebAutomationHelper;



namespace WebAutomationHelper.Plugins
{
    /// <summary>  
    /// 元素选择器  
    /// </summary>  
    public partial class 元素选择器 : Form
    {

        #region UI及整屏截图框选元素相关代码块

        /// <summary>
        /// Wraps the fragment in a minimal page with a dashed box and a caption. The fragment is
        /// inserted unescaped, so its markup becomes part of the rendered page.
        /// </summary>
        private void CreateHtmlPreview(string htmlContent)
        {
            try
            {
                // 设置HTML内容到RichTextBox  
                richTextBox1.Text = htmlContent;

                // 构建完整的HTML字符串  
                string html = "<!DOCTYPE html>\r\n" +
"<html><head><meta charset='utf-8'>\r\n" +
"<style>body{margin:8px;font-family:Arial,sans-serif;font-size:14px;}\r\n" +
".preview-container{border:1px dashed #ccc;padding:10px;background:#f9f9f9;}</style>\r\n" +
"</head><body><div class='preview-container'>\r\n" +
"<div style='color:#666;font-size:12px;margin-bottom:10px;'>外部HTML渲染预览：</div>\r\n" +
htmlContent + "</div></body></html>";

                // 清理并展示  
                WebBrowser browser = null;
                // Takes the first WebBrowser already in the panel so that repeated previews reuse
                // one browser control.
                foreach (Control c in panelElementInfo.Controls)
                {
                    if (c is WebBrowser)
                    {
                        browser = (WebBrowser)c;
                        break;
                    }
                }

                // Only when no browser exists are the panel's other children disposed, such as an
                // error label or fallback text box. Disposing a control removes it from Controls,
                // which is why the loop always takes index 0 and still ends.
                if (browser == null)
                {
                    while (panelElementInfo.Controls.Count > 0) panelElementInfo.Controls[0].Dispose();
                    browser = new WebBrowser
                    {
                        Dock = DockStyle.Fill,
                        AllowWebBrowserDrop = false,
                        IsWebBrowserContextMenuEnabled = true,
                        ScrollBarsEnabled = true
                    };
                    panelElementInfo.Controls.Add(browser);
                }
                // Setting DocumentText loads the page asynchronously, so rendering may finish
                // after this method has returned.
                browser.DocumentText = html;
            }
            catch (Exception ex)
            {
                // 如果浏览器控件初始化失败，回退为文本显示  
                richTextBox1.Text = htmlContent;
                while (panelElementInfo.Controls.Count > 0) panelElementInfo.Controls[0].Dispose();
                // The fallback keeps the same content visible as plain text in Consolas 8 on light
                // yellow. The exception message goes to the status label.
                panelElementInfo.Controls.Add(new TextBox
                {
                    Text = htmlContent,
                    ReadOnly = true,
                    Multiline = true,
                    Font = new Font("Consolas", 8),
                    BackColor = Color.LightYellow,
                    Dock = DockStyle.Fill
                });
                lblSelectorStatus.Text = "HTML渲染失败：" + ex.Message;
            }
        }


        //清理资源  
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on explicit disposal, not during
            // finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        

        //更新元素信息显示  
        public void UpdateElementInfo(string selector, string x, string y, string state)
        {
            try
            {
                // 更新XPath表达式  
                txtSelectedSelector.Text = selector;

                // 更新坐标显示  
                xyporint.Text = $"{x},{y}";

                // 按钮启用  
                btnTestSelector.Enabled = !string.IsNullOrEmpty(selector);
                // Both buttons stay disabled while the selector is null or empty.
                btnCopySelector.Enabled = !string.IsNullOrEmpty(selector);


                // 构建元素层次结构的树形视图  
                BuildElementHierarchyTree(selector);

                // 检查坐标准确性
                bool needsDetailedInfo = false;
                
                // 检查坐标是否有效
                if (string.IsNullOrEmpty(x) || string.IsNullOrEmpty(y))
                {
                    needsDetailedInfo = true;
                }
                else
                {
                    int xCoord, yCoord;
                    // Coordinates count as suspect when either is empty, not an integer, negative,
                    // or when both are below 50. For example, "30","40" is suspect, "30","200" is
                    // accepted and "-1","500" is suspect.
                    if (int.TryParse(x, out xCoord) && int.TryParse(y, out yCoord))
                    {
                        // 检查坐标是否为有效范围
                        if (xCoord < 0 || yCoord < 0 || (xCoord < 50 && yCoord < 50))
                        {
                            needsDetailedInfo = true;
                        }
                    }
                    else
                    {
                        needsDetailedInfo = true;
                    }
                }
                
                // 如果需要详细信息，重新获取
                if (needsDetailedInfo)
                {
                    lblSelectorStatus.Text = $"坐标异常，重新获取详细信息...";
                    // Suspect coordinates trigger a full re-fetch of the element's information.
                    // Otherwise only the details are loaded and the status line echoes the given
                    // coordinates.
                    GetDetailedElementInfo(selector);
                }
                else
                {
                    lblSelectorStatus.Text = $"元素信息已更新，坐标: {x},{y}";
                    GetElementDetailsOnly(selector);
                }
            }
            catch (Exception ex)
            {
                while (panelElementInfo.Controls.Count > 0) panelElementInfo.Controls[0].Dispose();
                // Any exception above, including one from tree building or the info fetch, clears
                // the panel. The message is then shown as a red label as wide as the panel minus
                // 10 pixels on each side.
                Label errorLabel = new Label
                {
                    Text = $"显示元素信息异常: {ex.Message}",
                    Location = new Point(10, 10),
                    Size = new Size(panelElementInfo.Width - 20, 20),
                    Font = new Font("微软雅黑", 9F),
                    ForeColor = Color.Red,
                    TextAlign = ContentAlignment.MiddleLeft
                };
                panelElementInfo.Controls.Add(errorLabel);
            }
        }

        #endregion

    }
}
