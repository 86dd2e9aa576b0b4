/*
 * Edits a 正则提取规则, which holds a pattern and a group number, and lets the user try it out. The test
 * text can be typed in or read from a page element through CefSharp, and the test button runs the
 * rule's 执行 on it. SetContext must supply an element path and a browser before reading is enabled.
 * Reading runs a script from Selector_WebApi in the main frame and accepts either a plain value or
 * an object with success, data and msg. BuildRule serves both the test button and BuildJson, so a
 * test uses exactly what would be saved.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CefSharp;
using CefSharp.WinForms;
using WebAction.数据处理.规则实现;

namespace WebAction.数据处理.参数面板
{
    /// <summary>
    /// 正则表达式提取规则的参数面板；有元素路径和浏览器时可读取元素内容做测试
    /// </summary>
    public class 正则提取面板 : UserControl, IParamPanel
    {
        private IContainer components;
        private Label lbl表达式;
        private TextBox txt表达式;
        private Label lbl取第几项;
        private NumericUpDown num取第几项;
        private Button btn读取;
        private Button btn测试;
        private Label lbl状态;
        private TextBox txt测试文本;
        private TextBox txt结果;

        private string _cssPath = "";
        private ChromiumWebBrowser _browser;

        public 正则提取面板()
        {
            InitializeComponent();
            btn读取.Click += async (s, e) => await 读取元素();
            // The test builds a fresh rule from the current fields, not from the last loaded JSON.
            btn测试.Click += (s, e) => txt结果.Text = BuildRule().执行(txt测试文本.Text);
        }

        /// <summary>传入当前动作的元素路径和浏览器，用于读取元素内容</summary>
        public void SetContext(string cssPath, ChromiumWebBrowser browser)
        {
            // A null path becomes "", so both the blank check and the script get a string.
            _cssPath = cssPath ?? "";
            _browser = browser;
            // Reading is enabled only when a non-blank path and a browser are both present. The
            // designer starts the button disabled.
            btn读取.Enabled = !string.IsNullOrWhiteSpace(_cssPath) && _browser != null;
        }

        private async System.Threading.Tasks.Task 读取元素()
        {
            // The finally block turns the button back on at every exit, including the early
            // returns below.
            btn读取.Enabled = false;
            lbl状态.Text = "获取中...";
            try
            {
                var frame = _browser.GetBrowser()?.MainFrame;
                // GetBrowser() or MainFrame can be null before the browser is created.
                if (frame == null) { lbl状态.Text = "⚠ 浏览器未就绪"; return; }
                string script = MyChrom.Tool.ScriptLogic.Selector_WebApi.GetMethod("获取内部HTML", _cssPath, "", "");
                var resp = await frame.EvaluateScriptAsync(script);
                // A failed evaluation, such as a script error, shows the message CefSharp returns.
                if (!resp.Success) { lbl状态.Text = $"⚠ {resp.Message}"; return; }
                // 返回格式：{success, data, msg} 或直接字符串
                string html = resp.Result?.ToString() ?? "";
                // CefSharp hands back JavaScript objects as IDictionary<string, object>. For a
                // dictionary, success must be the boolean true. For example, {success:false} with
                // no msg shows "未找到元素". Other results keep their ToString text.
                if (resp.Result is IDictionary<string, object> dict)
                {
                    dict.TryGetValue("success", out var sv);
                    dict.TryGetValue("data", out var dv);
                    dict.TryGetValue("msg", out var mv);
                    if (!(sv is bool ok && ok)) { lbl状态.Text = $"⚠ {mv?.ToString() ?? "未找到元素"}"; return; }
                    html = dv?.ToString() ?? "";
                }
                txt测试文本.Text = html;
                // The status shows the length of the fetched text. For example, "<b>hi</b>" shows
                // 9.
                lbl状态.Text = $"✔ {html.Length} 字符";
            }
            catch (Exception ex)
            {
                lbl状态.Text = $"⚠ {ex.Message}";
            }
            finally
            {
                btn读取.Enabled = true;
            }
        }

        /// <summary>
        /// The decimal value fits in int, because the box is limited to 0 through 99.
        /// </summary>
        private 正则提取规则 BuildRule() => new 正则提取规则
        {
            表达式 = txt表达式.Text,
            取第几项 = (int)num取第几项.Value
        };

        public void LoadFromJson(string json)
        {
            if (string.IsNullOrEmpty(json)) return;
            var rule = JsonConvert.DeserializeObject<正则提取规则>(json);
            if (rule == null) return;
            txt表达式.Text = rule.表达式;
            // NumericUpDown throws on values outside its range, so a stored 取第几项 must be between 0
            // and 99.
            num取第几项.Value = rule.取第几项;
        }

        public string BuildJson() => JsonConvert.SerializeObject(BuildRule());

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lbl表达式 = new Label();
            txt表达式 = new TextBox();
            lbl取第几项 = new Label();
            num取第几项 = new NumericUpDown();
            btn读取 = new Button();
            btn测试 = new Button();
            lbl状态 = new Label();
            txt测试文本 = new TextBox();
            txt结果 = new TextBox();
            ((ISupportInitialize)num取第几项).BeginInit();
            SuspendLayout();
            // lbl表达式
            lbl表达式.AutoSize = true;
            lbl表达式.Location = new Point(8, 14);
            lbl表达式.Name = "lbl表达式";
            lbl表达式.Text = "表达式：";
            // txt表达式
            txt表达式.Location = new Point(80, 10);
            txt表达式.Name = "txt表达式";
            txt表达式.Size = new Size(400, 23);
            txt表达式.TabIndex = 1;
            // lbl取第几项
            lbl取第几项.AutoSize = true;
            lbl取第几项.Location = new Point(8, 48);
            lbl取第几项.Name = "lbl取第几项";
            lbl取第几项.Text = "取第几组：";
            // num取第几项（0 = 有分组取第1组，否则取整个匹配）
            num取第几项.Location = new Point(80, 44);
            num取第几项.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            num取第几项.Name = "num取第几项";
            num取第几项.Size = new Size(80, 23);
            num取第几项.TabIndex = 2;
            // btn读取
            btn读取.Enabled = false;
            btn读取.Location = new Point(180, 43);
            btn读取.Name = "btn读取";
            btn读取.Size = new Size(90, 25);
            btn读取.TabIndex = 3;
            btn读取.Text = "读取元素";
            // btn测试
            btn测试.Location = new Point(280, 43);
            btn测试.Name = "btn测试";
            btn测试.Size = new Size(90, 25);
            btn测试.TabIndex = 4;
            btn测试.Text = "测试";
            // lbl状态
            lbl状态.AutoSize = true;
            lbl状态.Location = new Point(380, 48);
            lbl状态.Name = "lbl状态";
            // txt测试文本
            txt测试文本.Location = new Point(8, 78);
            txt测试文本.Multiline = true;
            txt测试文本.Name = "txt测试文本";
            txt测试文本.ScrollBars = ScrollBars.Vertical;
            txt测试文本.Size = new Size(580, 150);
            txt测试文本.TabIndex = 5;
            // txt结果
            txt结果.Location = new Point(8, 236);
            txt结果.Multiline = true;
            txt结果.Name = "txt结果";
            txt结果.ReadOnly = true;
            txt结果.ScrollBars = ScrollBars.Vertical;
            txt结果.Size = new Size(580, 120);
            txt结果.TabIndex = 6;
            // 正则提取面板
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lbl表达式);
            Controls.Add(txt表达式);
            Controls.Add(lbl取第几项);
            Controls.Add(num取第几项);
            Controls.Add(btn读取);
            Controls.Add(btn测试);
            Controls.Add(lbl状态);
            Controls.Add(txt测试文本);
            Controls.Add(txt结果);
            Name = "正则提取面板";
            Size = new Size(600, 366);
            ((ISupportInitialize)num取第几项).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
