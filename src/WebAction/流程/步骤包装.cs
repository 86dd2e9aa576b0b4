/*
 * Wraps a script step around a polymorphic action and also defines a flat row type for the step
 * table. 动作 is serialized with TypeNameHandling.Objects, so the concrete action class survives a
 * JSON round trip. The wrapper's shortcut properties read from the action, are left out of JSON,
 * and fall back to "" or 200 ms when the action is null. 步骤列表项 holds its own settable copies, and
 * only 运行状态 is excluded from JSON.
 */
using Newtonsoft.Json;
using WebAction.实体类;

namespace WebAction.流程;

/// <summary>
/// 脚本步骤包装：序号 + 动作基类 + 启用 + 备注
/// </summary>
public class 步骤包装
{
    public int 编号 { get; set; }

    /// <summary>序号（从1开始）</summary>
    public int 序号 { get; set; } = 1;

    /// <summary>是否启用</summary>
    public bool 已启用 { get; set; } = true;

    /// <summary>步骤备注</summary>
    public string 备注 { get; set; } = "";

    /// <summary>动作基类（多态，Json 序列化带类型名）</summary>
    [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
    public 动作基类 动作 { get; set; }

    // ── 便捷属性（从动作读取，不重复存储）──────────────────────

    [JsonIgnore]
    public string 执行名称 => 动作?.执行名称 ?? "";

    [JsonIgnore]
    public string 动作类型 => 动作?.动作类型 ?? "";

    [JsonIgnore]
    public string 动作分类 => 动作?.动作分类 ?? "";

    [JsonIgnore]
    public int 延时ms => 动作?.延时ms ?? 200;

    /// <summary>
    /// For example, 序号 3 with name "登录" and type "点击" gives "[3] 登录（点击）".
    /// </summary>
    public override string ToString() => $"[{序号}] {执行名称}（{动作类型}）";
}


/// <summary>
/// 脚本列表（步骤二维表）的行数据源
/// </summary>
public class 步骤列表项
{
    public int 编号 { get; set; }
    public int 序号 { get; set; }
    public string 执行名称 { get; set; } = "";
    public string 动作类型 { get; set; } = "";
    public string 动作分类 { get; set; } = "";
    public string 执行方式 { get; set; } = "";
    public string 路径摘要 { get; set; } = "";
    public string 数据摘要 { get; set; } = "";
    public int 延时ms { get; set; } = 200;
    public int 重复次数 { get; set; } = 1;
    public bool 已启用 { get; set; } = true;
    [JsonIgnore]
    public string 运行状态 { get; set; } = "未执行";

    public override string ToString() => $"[{序号}] {执行名称}（{动作类型}）";
}
