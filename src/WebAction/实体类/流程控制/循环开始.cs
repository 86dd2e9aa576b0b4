/*
 * Paired loop markers. 循环开始 opens a loop and holds its count and an optional variable name, and
 * 循环结束 closes it. Both are fixed to 系统 mode and have an empty path summary.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using WebAction.实体类.流程控制;

namespace WebAction.实体类.流程控制
{
    public class 循环开始 : 动作基类
    {
        public override string 动作类型 => "循环开始";
        public override string 动作分类 => "流程控制";

        [Browsable(false)]
        public override 执行方式[] 支持的执行方式 => new[] { 执行方式.系统 };

        [ReadOnly(true)]
        public override 执行方式 执行方式 { get; set; } = 执行方式.系统;

        /// <summary>
        /// Hidden from the grid and separate from the visible 循环次数; both default to 1.
        /// </summary>
        [Browsable(false)]
        public int 重复次数 { get; set; } = 1;

        [Category("循环参数")]
        [DisplayName("循环次数")]
        [Description("循环体执行的次数。0表示无限循环（需手动停止），建议设置具体次数避免死循环")]
        public int 循环次数 { get; set; } = 1;

        [Category("循环参数")]
        [DisplayName("循环变量名")]
        [Description("可选。当前循环次数会保存到这个临时变量（如填写\"1\"，则保存到[临时变量1]）。留空则不保存")]
        public string 循环变量名 { get; set; } = "";

        public override string 获取路径摘要() => "";
        /// <summary>
        /// Turns the count into a label: 3 gives "循环3次" and 0 gives "无限循环". Any other number, even
        /// a negative one, goes through the formatted branch, e.g. -1 gives "循环-1次".
        /// </summary>
        public override string 获取数据摘要()
        {
            if (循环次数 == 0)
                return "无限循环";
            return $"循环{循环次数}次";
        }
    }

    public class 循环结束 : 动作基类
    {
        public override string 动作类型 => "循环结束";
        public override string 动作分类 => "流程控制";

        [Browsable(false)]
        public override 执行方式[] 支持的执行方式 => new[] { 执行方式.系统 };

        [ReadOnly(true)]
        public override 执行方式 执行方式 { get; set; } = 执行方式.系统;

        /// <summary>
        /// The end marker keeps the same hidden 重复次数 default of 1 but has no count or variable of
        /// its own.
        /// </summary>
        [Browsable(false)]
        public int 重复次数 { get; set; } = 1;

        public override string 获取路径摘要() => "";
        public override string 获取数据摘要() => "";
    }
}
