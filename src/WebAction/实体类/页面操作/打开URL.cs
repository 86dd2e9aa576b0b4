using System.ComponentModel;
using WebAction.右键菜单;

namespace WebAction.实体类.页面操作
{
    /// <summary>
    /// Opens 地址 in the current browser tab and waits for the page to load.
    /// </summary>
    public class 打开URL : 动作基类
    {
        public override string 动作类型 => "打开URL";
        public override string 动作分类 => "页面操作";

        [Browsable(false)]
        public override 执行方式[] 支持的执行方式 => new[] { 执行方式.智能, 执行方式.WebApi, 执行方式.浏览器 };

        [Browsable(true)]
        public override 执行方式 执行方式 { get; set; }

        [Category("动作参数")]
        [必填]
        [DisplayName("URL地址")]
        [Description("要打开的网址，支持标签插值，如：https://example.com/[临时变量1]")]
        [TagEditor]
        public string URL地址 { get; set; } = "";

        public override string 获取数据摘要() => URL地址;
    }

    /// <summary>
    /// Reloads the current page and waits for it to load; runs only in the browser.
    /// </summary>
    public class 刷新页面 : 动作基类
    {
        public override string 动作类型 => "刷新页面";
        public override string 动作分类 => "页面操作";

        [Browsable(false)]
        public override 执行方式[] 支持的执行方式 => new[] { 执行方式.浏览器 };

        [ReadOnly(true)]
        public override 执行方式 执行方式 { get; set; } = 执行方式.浏览器;
    }
}
