/*
 * Edits an HTTP request body in one of four modes: Form lines written as '键====值', JSON or Raw
 * text, or None. 读取 builds a new body from the editors; the OK button stores it in 结果请求体. When the
 * window is opened for an HTTP请求 action, a test button sends the action with that body and shows
 * the response. Parameter processing rules from the original body are carried over by key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WebAction.ActionForm;
using WebAction.实体类.网络请求;
using WebAction.执行方式.执行器;

namespace 网页自动化助手.动作.ActionForm.HttpAction
{
    /// <summary>
    /// HTTP 请求体编辑窗口：None / Form（每行 键====值）/ JSON / Raw；带动作打开时可按当前配置发送测试
    /// </summary>
    public class Http请求工具窗口 : Form
    {
        private readonly HTTP请求 _动作;
        private readonly List<Http请求参数条目> _原参数;
        private readonly ComboBox cmb模式;
        private readonly TextBox txt参数;
        private readonly TextBox txt原始;
        private readonly TextBox txt响应;

        /// <summary>点确定后的请求体</summary>
        public Http请求体集合 结果请求体 { get; private set; }

        /// <summary>
        /// A null body on the action is replaced with an empty collection, so the editors start
        /// blank.
        /// </summary>
        public Http请求工具窗口(HTTP请求 动作对象) : this(动作对象.请求体 ?? new Http请求体集合(), 动作对象) { }

        public Http请求工具窗口(Http请求体集合 请求体) : this(请求体, null) { }

        private Http请求工具窗口(Http请求体集合 请求体, HTTP请求 动作)
        {
            _动作 = 动作;
            _原参数 = 请求体.参数列表 ?? new List<Http请求参数条目>();
            // Starts as the incoming body, so a cancelled window hands back the original.
            结果请求体 = 请求体;
            Text = 动作 == null ? "请求体" : $"HTTP 请求工具 — {动作.请求方法} {动作.请求URL}";
            Size = new Size(720, 560);
            StartPosition = FormStartPosition.CenterScreen;
            Font = new Font("微软雅黑", 9.5f);

            var 顶部 = new Panel { Dock = DockStyle.Top, Height = 40 };
            cmb模式 = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 50, Top = 8, Width = 100 };
            cmb模式.Items.AddRange(new object[] { "None", "Form", "JSON", "Raw" });
            顶部.Controls.Add(new Label { Text = "模式", AutoSize = true, Left = 10, Top = 12 });
            顶部.Controls.Add(cmb模式);
            顶部.Controls.Add(new Label { Text = "Form：每行一个参数，键====值", AutoSize = true, Left = 165, Top = 12, ForeColor = Color.Gray });

            txt参数 = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new Font("Consolas", 10f) };
            txt参数.Text = string.Join(Environment.NewLine, _原参数.Select(p => p.ToLine()));
            txt原始 = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new Font("Consolas", 10f), Text = 请求体.原始内容 ?? "" };
            var 编辑区 = new Panel { Dock = DockStyle.Fill };
            编辑区.Controls.Add(txt参数);
            编辑区.Controls.Add(txt原始);

            var 底部 = new Panel { Dock = DockStyle.Bottom, Height = 44 };
            var btn确定 = new Button { Text = "确定", Width = 80, Height = 30, Top = 7, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            var btn取消 = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Width = 80, Height = 30, Top = 7, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            底部.Controls.AddRange(new Control[] { btn确定, btn取消 });
            // Right-aligns the buttons on every layout: a panel 700 wide puts 取消 at 610 and 确定 at
            // 522.
            底部.Layout += (s, e) =>
            {
                btn取消.Left = 底部.Width - btn取消.Width - 10;
                btn确定.Left = btn取消.Left - btn确定.Width - 8;
            };

            // The Fill editor area is added before the top, response and bottom controls, so it
            // takes only the space they leave.
            Controls.Add(编辑区);
            if (动作 != null)
            {
                txt响应 = new TextBox { Dock = DockStyle.Bottom, Height = 150, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both };
                var btn测试 = new Button { Text = "发送测试", Width = 90, Height = 30, Left = 10, Top = 7 };
                btn测试.Click += async (s, e) =>
                {
                    // Disabled while a request is sending, so clicks cannot start overlapping
                    // sends.
                    btn测试.Enabled = false;
                    txt响应.Text = "发送中...";
                    var 原请求体 = 动作.请求体;
                    // The action's body is swapped for the edited one only for this send and
                    // restored in finally, so testing does not change the action's own body.
                    动作.请求体 = 读取();
                    try
                    {
                        var 结果 = await new HTTP执行器().执行(动作, new WebAction.执行方式.执行上下文 { 浏览器 = ActionEditForm.当前浏览器 });
                        txt响应.Text = 结果.成功 ? 结果.返回值 : 结果.错误信息;
                    }
                    finally
                    {
                        动作.请求体 = 原请求体;
                        btn测试.Enabled = true;
                    }
                };
                底部.Controls.Add(btn测试);
                Controls.Add(txt响应);
            }
            Controls.Add(顶部);
            Controls.Add(底部);
            CancelButton = btn取消;

            cmb模式.SelectedIndexChanged += (s, e) =>
            {
                string 模式 = cmb模式.SelectedItem as string;
                txt参数.Visible = 模式 == "Form";
                txt原始.Visible = 模式 == "JSON" || 模式 == "Raw";
            };
            // The handler is attached before this initial selection so editor visibility is
            // applied at once; an unknown mode opens as Form, and None hides both editors.
            cmb模式.SelectedItem = cmb模式.Items.Contains(请求体.模式) ? 请求体.模式 : "Form";
            btn确定.Click += (s, e) =>
            {
                结果请求体 = 读取();
                DialogResult = DialogResult.OK;
            };
        }

        /// <summary>按界面内容生成请求体；同名参数沿用原来的处理规则</summary>
        private Http请求体集合 读取()
        {
            var 参数 = new List<Http请求参数条目>();
            foreach (var 行 in txt参数.Lines)
            {
                var 条目 = Http请求参数条目.FromLine(行);
                if (条目 == null) continue;
                // Takes the rule of the first original parameter with exactly the same key; a new
                // key keeps what FromLine produced.
                条目.处理规则 = _原参数.FirstOrDefault(p => p.Key == 条目.Key)?.处理规则 ?? 条目.处理规则;
                参数.Add(条目);
            }
            // The parameter list and the raw text are both saved, whatever the mode.
            return new Http请求体集合 { 模式 = cmb模式.SelectedItem as string ?? "Form", 参数列表 = 参数, 原始内容 = txt原始.Text };
        }
    }
}
