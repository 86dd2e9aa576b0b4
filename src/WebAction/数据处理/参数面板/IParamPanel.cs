using System.Windows.Forms;
using WebAction.实体类;
using WebAction.数据处理;
using CefSharp;
using CefSharp.WinForms;

namespace WebAction.数据处理.参数面板;

/// <summary>
/// 参数面板接口：定义加载/构建JSON契约
/// </summary>
public interface IParamPanel
{
    /// <summary>将参数数据绑定到控件（从 JSON 字符串反序列化）</summary>
    void LoadFromJson(string json);
    /// <summary>从控件状态拼接成 JSON 字符串</summary>
    string BuildJson();
}
