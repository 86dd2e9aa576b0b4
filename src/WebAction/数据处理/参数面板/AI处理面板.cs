/*
 * Edits the model name and instruction of an AI处理规则 and converts them to and from JSON. The
 * constructor puts two built-in model names in the combo box. The refresh button asynchronously
 * collects model names from DeepSeekApi and from AiHelper's local list, then swaps them into the
 * combo box while keeping the current text. BuildJson trims the model name but keeps the
 * instruction exactly as typed.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using MyChrom.Tool.Ai;
using WebAction.数据处理.规则实现;
using 网页自动化助手.插件.Ai;

namespace WebAction.数据处理.参数面板
{
    /// <summary>
    /// 字符AI处理规则的参数面板：AI接口（模型名）+ AI指令
    /// </summary>
    public class AI处理面板 : UserControl, IParamPanel
    {
        private IContainer components;
        private Label lbl接口;
        private ComboBox cbo接口;
        private Button btn刷新;
        private Label lbl指令;
        private TextBox txt指令;

        public AI处理面板()
        {
            InitializeComponent();
            cbo接口.Items.AddRange(new object[] { "deepseek-chat", "deepseek-reasoner" });
            cbo接口.Text = "deepseek-chat";
            // 刷新模型 turns the button off while it runs and back on at its end.
            btn刷新.Click += async (s, e) => await 刷新模型();
        }

        /// <summary>列出 DeepSeek 账户可用模型和本地已安装模型，取不到的一方跳过</summary>
        private async Task 刷新模型()
        {
            // Keeping the button off stops a second refresh from starting while the awaits are
            // still pending.
            btn刷新.Enabled = false;
            var 模型 = new List<string>();
            try
            {
                using var api = new DeepSeekApi();
                模型.AddRange(await api.GetAvailableModelsAsync());
            }
            catch { 模型.AddRange(new[] { "deepseek-chat", "deepseek-reasoner" }); }
            // A failed local lookup just adds nothing.
            try { 模型.AddRange(await AiHelper.GetInstalledOllamaModelNames()); }
            catch { }
            // The text is saved and put back because Items.Clear would otherwise lose the user's
            // choice. The default DropDown style lets the name stay even if it is missing from the
            // new list.
            var 当前 = cbo接口.Text;
            cbo接口.Items.Clear();
            // Distinct removes names reported by both sources.
            cbo接口.Items.AddRange(模型.Distinct().Cast<object>().ToArray());
            cbo接口.Text = 当前;
            btn刷新.Enabled = true;
        }

        public void LoadFromJson(string json)
        {
            // Empty JSON leaves the constructor defaults in place.
            if (string.IsNullOrEmpty(json)) return;
            var rule = JsonConvert.DeserializeObject<AI处理规则>(json);
            if (rule == null) return;
            cbo接口.Text = rule.AI接口;
            txt指令.Text = rule.AI指令;
        }

        public string BuildJson()
        {
            return JsonConvert.SerializeObject(new AI处理规则
            {
                AI接口 = cbo接口.Text.Trim(),
                AI指令 = txt指令.Text
            });
        }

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
            lbl接口 = new Label();
            cbo接口 = new ComboBox();
            btn刷新 = new Button();
            lbl指令 = new Label();
            txt指令 = new TextBox();
            SuspendLayout();
            // lbl接口
            lbl接口.AutoSize = true;
            lbl接口.Location = new Point(8, 14);
            lbl接口.Name = "lbl接口";
            lbl接口.Text = "AI接口：";
            // cbo接口
            cbo接口.Location = new Point(80, 10);
            cbo接口.Name = "cbo接口";
            cbo接口.Size = new Size(220, 25);
            cbo接口.TabIndex = 1;
            // btn刷新
            btn刷新.Location = new Point(310, 9);
            btn刷新.Name = "btn刷新";
            btn刷新.Size = new Size(90, 25);
            btn刷新.TabIndex = 2;
            btn刷新.Text = "刷新模型";
            // lbl指令
            lbl指令.AutoSize = true;
            lbl指令.Location = new Point(8, 46);
            lbl指令.Name = "lbl指令";
            lbl指令.Text = "AI指令（输入文本接在指令后发送）：";
            // txt指令
            txt指令.Location = new Point(8, 68);
            txt指令.Multiline = true;
            txt指令.Name = "txt指令";
            txt指令.ScrollBars = ScrollBars.Vertical;
            txt指令.Size = new Size(560, 160);
            txt指令.TabIndex = 3;
            // AI处理面板
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lbl接口);
            Controls.Add(cbo接口);
            Controls.Add(btn刷新);
            Controls.Add(lbl指令);
            Controls.Add(txt指令);
            Name = "AI处理面板";
            Size = new Size(580, 240);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
