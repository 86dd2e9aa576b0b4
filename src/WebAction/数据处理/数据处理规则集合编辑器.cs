/*
 * Property-grid editor that opens the data-processing dialog modally for a rule chain. It passes
 * along the edited object's 元素路径 value and the current browser, and returns the dialog's rule
 * list.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using WebAction.ActionForm;

namespace WebAction.数据处理
{
    public class 数据处理规则集合编辑器 : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx) => UITypeEditorEditStyle.Modal;

        public override object EditValue(ITypeDescriptorContext ctx, System.IServiceProvider provider, object value)
        {
            // A null or foreign value starts the dialog from an empty chain.
            var 旧值 = (value as 数据处理规则集合) ?? new 数据处理规则集合();

            // 元素路径交给正则面板读取页面内容
            object 真实 = ctx?.Instance;
            // Unwraps the proxy so the reflection lookup reads the real object; an object without
            // a 元素路径 property yields an empty path.
            if (真实 is I必填包装代理 代理) 真实 = 代理.GetInner();
            string 元素路径 = 真实?.GetType().GetProperty("元素路径")?.GetValue(真实)?.ToString() ?? "";

            using var dlg = new 网页自动化助手.动作.ActionForm.数据处理(旧值.规则列表, 元素路径, ActionEditForm.当前浏览器);
            if (dlg.ShowDialog() != DialogResult.OK) return 旧值;
            // 返回新对象，属性网格才会认为值已变化
            return new 数据处理规则集合 { 规则列表 = dlg.结果规则列表 };
        }
    }
}
