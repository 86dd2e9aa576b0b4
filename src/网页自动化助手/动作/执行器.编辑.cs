/*
 * Opens a non-modal editor for one step of a project, saves the changed step it returns, then
 * refreshes the script list, or shows an error box if saving fails.
 */
using MyChrom.Entity;
using WebAction.Cef页面菜单;
using WebAction.流程;

namespace 网页自动化助手.动作
{
    public partial class 执行器
    {
        partial void 编辑步骤(项目管理 项目, 步骤包装 步骤)
        {
            var 步骤列表 = 步骤存储Api.加载列表(项目.项目一级分类, 项目.项目二级分类, 项目.项目名称);
            var 窗口 = new 动作编辑窗口(项目, 步骤列表, _浏览器, 步骤, 新步骤 =>
            {
                if (步骤存储Api.更新步骤(项目.项目一级分类, 项目.项目二级分类, 项目.项目名称, 新步骤))
                    刷新脚本列表();
                else
                    MessageBox.Show("保存失败。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            });
            窗口.Show(FindForm());
        }
    }
}
