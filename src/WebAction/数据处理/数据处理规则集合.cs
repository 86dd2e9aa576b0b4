/*
 * Holds an action's ordered chain of stored rules, edited through a modal property-grid editor.
 * ToString shows the chain as rule names joined by arrows, e.g. 字符替换 → 转大写, or a placeholder when
 * the chain is empty.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;

namespace WebAction.数据处理
{
    /// <summary>
    /// 动作上的前处理 / 后处理规则链，属性网格点击 [...] 打开数据处理窗口编辑
    /// </summary>
    [Editor("WebAction.数据处理.数据处理规则集合编辑器, 网页自动化助手", typeof(UITypeEditor))]
    public class 数据处理规则集合
    {
        public List<规则存储对象> 规则列表 { get; set; } = new List<规则存储对象>();

        public override string ToString()
            => 规则列表.Count == 0 ? "（未配置）" : string.Join(" → ", 规则列表.Select(r => r.规则名称));
    }

    /// <summary>一条规则的存储形式：规则名称 + 参数JSON</summary>
    public class 规则存储对象 : WebAction.实体类.数据处理规则
    {
    }
}
