using System.Collections.Generic;
using WebAction.实体类;

namespace WebAction.Cef页面菜单
{
    /// <summary>
    /// 每个动作写成一项，统一返回一个树形菜单结构，右键时递归渲染。
    /// </summary>
    public class 菜单项
    {
        /// <summary>菜单显示文字</summary>
        public string 标题 { get; set; } = "";

        /// <summary>分隔线项</summary>
        public static 菜单项 分隔() => new 菜单项 { 是分隔线 = true };

        /// <summary>子菜单项</summary>
        public static 菜单项 子菜单(string 标题, params 菜单项[] 子项)
            => new 菜单项 { 标题 = 标题, 是子菜单 = true, 子项 = new List<菜单项>(子项) };

        /// <summary>一键添加动作（不弹窗，直接写入当前项目）</summary>
        public static 菜单项 一键(string 标题, string 动作类型)
            => new 菜单项 { 标题 = 标题, 动作类型 = 动作类型, 模式 = 添加模式.一键添加 };

        /// <summary>一键添加动作，预填指定参数</summary>
        public static 菜单项 一键带参(string 标题, string 动作类型, Dictionary<string, object> 参数)
            => new 菜单项 { 标题 = 标题, 动作类型 = 动作类型, 模式 = 添加模式.一键添加, 预填参数 = 参数 };

        /// <summary>打开编辑器模式添加动作（弹出动作编辑窗口）</summary>
        public static 菜单项 编辑(string 标题, string 动作类型)
            => new 菜单项 { 标题 = 标题, 动作类型 = 动作类型, 模式 = 添加模式.打开编辑器 };

        /// <summary>是否分隔线</summary>
        public bool 是分隔线 { get; set; }

        /// <summary>是否子菜单</summary>
        public bool 是子菜单 { get; set; }

        /// <summary>子菜单项列表</summary>
        public List<菜单项> 子项 { get; set; } = new List<菜单项>();

        /// <summary>动作类型名称（与 动作工厂 中一致）</summary>
        public string 动作类型 { get; set; } = "";

        /// <summary>添加模式：一键/编辑器</summary>
        public 添加模式 模式 { get; set; } = 添加模式.打开编辑器;

        /// <summary>预填参数（创建动作实体后自动设置）</summary>
        public Dictionary<string, object> 预填参数 { get; set; }

        /// <summary>是否显示</summary>
        public bool 显示 { get; set; } = true;
    }
}
