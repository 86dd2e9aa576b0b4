/*
 * Holds the settings for an action that sends a prompt to an AI chat service and stores the reply
 * in a variable, with optional post-processing rules. It runs in a single execution mode, which
 * the grid shows read-only. Its two summary methods expose the model and the target variable for
 * list display.
 */
using HtmlAgilityPack;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Text.Json;
using System.Text.Encodings.Web;
using WebAction.右键菜单;
using WebAction.数据处理;

namespace WebAction.实体类.数据获取
{
    /// <summary>
    /// 发送提示词给 DeepSeek AI 获取数据并保存到变量
    /// </summary>
    public class DeepSeek获取数据 : 动作基类, I支持后处理, I支持保存变量
    {
        public override string 动作类型 => "DeepSeek获取数据";

        public override string 动作分类 => "数据获取";

        /// <summary>
        /// Hidden from the grid; the only mode offered is the one the 执行方式 property defaults to.
        /// </summary>
        [Browsable(false)]
        public override 执行方式[] 支持的执行方式 => new[] { 执行方式.DeepSeek };

        /// <summary>
        /// The list summary shows the model name, which defaults to deepseek-chat.
        /// </summary>
        public override string 获取路径摘要() => this.AI模型;

        /// <summary>
        /// The data summary shows the target variable name, empty until one is set.
        /// </summary>
        public override string 获取数据摘要() => this.保存到变量;

        [ReadOnly(true)]
        public override 执行方式 执行方式 { get; set; } = 执行方式.DeepSeek;
  
        /// <summary>
        /// Clicking the value opens the model picker, which lists the account's models.
        /// </summary>
        [Category("动作参数"), DisplayName("AI模型"), Description("DeepSeek 账户可用的模型，点击选择")]
        [Editor(typeof(DeepSeekModelEditor), typeof(UITypeEditor))]
        public string AI模型 { get; set; } = "deepseek-chat";

        [Category("动作参数")]
        [必填]
        [DisplayName("提示词")]
        [Description("发送给 DeepSeek 的提示词，支持标签插值")]
        [TagEditor]
        public string 提示词 { get; set; } = "";

        /// <summary>
        /// The rules are applied to the reply before it is saved; the collection starts empty, not
        /// null.
        /// </summary>
        public 数据处理规则集合 后处理规则 { get; set; } = new 数据处理规则集合();



        [Category("动作参数")]
        [必填]
        [DisplayName("保存到变量")]
        [Description("将获取到的数据保存到指定变量，如：[临时变量1]，留空则不保存")]
        [VariableEditor]
        public string 保存到变量 { get; set; } = "";
    }
}
