using System.Windows.Forms;

namespace 网页自动化助手.动作
{
    public partial class 执行器 : UserControl
    {
    }

    #region 脚本数据模型

    /// <summary>
    /// 脚本列表行数据模型
    /// </summary>
    public class 脚本列表行
    {
        /// <summary>选中状态</summary>
        public bool 选择 { get; set; } = true;

        /// <summary>编号</summary>
        public int 编号 { get; set; }

        /// <summary>序号</summary>
        public int 序号 { get; set; }

        /// <summary>执行名称</summary>
        public string 执行名称 { get; set; } = "";

        /// <summary>路径</summary>
        public string 路径 { get; set; } = "";

        /// <summary>数据</summary>
        public string 数据 { get; set; } = "";

        /// <summary>延时(ms)</summary>
        public int 延时 { get; set; } = 200;

        /// <summary>重复次数(int) — 不直接绑定DataGridView，运行时使用</summary>
        [System.ComponentModel.Browsable(false)]
        public int 重复次数 { get; set; } = 1;

        /// <summary>重复次数显示(string)</summary>
        public string 重复次数显示 { get; set; } = "";

        /// <summary>状态</summary>
        public string 状态 { get; set; } = "未执行";

        /// <summary>
        /// 从步骤列表项创建
        /// </summary>
        public static 脚本列表行 从步骤列表项(WebAction.流程.步骤列表项 项)
        {
            // Copies display fields from the step item; 重复次数 keeps the int used at run time, while
            // 重复次数显示 holds its text form for the grid. A step item that is not enabled starts with
            // status "已禁用" instead of "未执行", and every row starts selected.
            return new 脚本列表行
            {
                选择 = true,
                编号 = 项.编号,
                序号 = 项.序号,
                执行名称 = 项.执行名称,
                路径 = 项.路径摘要,
                数据 = 项.数据摘要,
                延时 = 项.延时ms,
                重复次数 = 项.重复次数,
                重复次数显示 = 项.重复次数.ToString(),
                状态 = 项.已启用 ? "未执行" : "已禁用"
            };
        }
    }

    #endregion
}
