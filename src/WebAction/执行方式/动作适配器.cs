/*
 * Turns an action object into the flat (元素路径, 附加数据, HTML标签) triple that executors read, and finds
 * the temp-variable number an action's result is saved into. 提取参数 chooses properties by reflection
 * according to 动作类型 and runs each value through 标签引擎.替换 with the shared 标签上下文. It then passes 附加数据
 * through the action's pre-processing rules when there are any. Which property goes into which
 * slot differs per type, so each executor must read a slot with the meaning its case gives it.
 * 获取保存变量编号 skips tag replacement so that it still sees the raw placeholder text.
 */
using System.Text.RegularExpressions;
using WebAction.实体类;
using WebAction.标签变数据;
using WebAction.数据处理;

namespace WebAction.执行方式
{
    /// <summary>
    /// 将 动作基类 转成执行器各自所需的参数格式。
    /// 支持新类型只在这里加一个 case，执行器零改动。
    /// </summary>
    public static class 动作适配器
    {
        /// <summary>
        /// 提取 (元素路径, 附加数据, HTML标签) 三元组
        /// 支持前处理规则的预处理
        /// </summary>
        public static (string 元素路径, string 附加数据, string HTML标签) 提取参数(
            动作基类 动作, 标签上下文 ctx)
        {
            // All three slots start empty, so a 动作类型 not matched below returns empty strings,
            // though 附加数据 still goes through pre-processing.
            string 元素路径     = "";
            string 附加数据   = "";
            string HTML标签 = "";

            var t = 动作.GetType();
            // Reads a property by name via reflection; a missing property or a null value becomes
            // "" before being passed to 标签引擎.替换, so a misspelled name produces no error.
            string 取属性(string 属性名) =>
                标签引擎.替换(t.GetProperty(属性名)?.GetValue(动作)?.ToString() ?? "", ctx);

            switch (动作.动作类型)
            {
                // ── 使用"元素路径"的动作 ────────────────────────
                case "点击": case "双击": case "右键点击":
                case "强制点击": case "鼠标悬停": case "区域随机点击":
                case "区域图片随机点击": case "勾选复选框": case "滚动到指定位置":
                    if (动作 is I支持截图定位 截图动作)
                    {
                        // 定位方式 is read raw, without tag replacement, and only the exact value
                        // "截图匹配" switches to screenshot mode; any other value falls back to 元素路径.
                        var 定位方式 = t.GetProperty("定位方式")?.GetValue(动作)?.ToString() ?? "";
                        if (定位方式 == "截图匹配")
                        {
                            元素路径 = 截图动作.截图数据;
                            // In screenshot mode 元素路径 holds the screenshot data, and this marker
                            // in 附加数据 is what tells it apart from an ordinary path in the returned
                            // triple.
                            附加数据 = "__截图匹配__";    // 标记
                        }
                        else 元素路径 = 取属性("元素路径");
                    }
                    else
                    {
                        元素路径 = 取属性("元素路径");
                    }
                    break;

                case "根据字符点击":
                    元素路径 = 取属性("元素路径");
                    附加数据 = 取属性("目标文字");
                    break;

                case "区域指定HTML标签随机点击":
                    元素路径 = 取属性("元素路径");
                    HTML标签 = 取属性("HTML标签");
                    附加数据 = 取属性("排除文本");
                    break;

                case "鼠标滚动":
                    元素路径 = 取属性("元素路径");
                    附加数据 = 取属性("滚动量");
                    // If 启用悬停 exists it must be a bool property, because the unboxing cast would
                    // throw for any other type; a missing property counts as false.
                    var 启用悬停 = (bool)(t.GetProperty("启用悬停")?.GetValue(动作) ?? false);
                    var 容器路径 = 取属性("滚动容器路径");
                    // Packs two values into HTML标签 with a comma: hover on with container "#list"
                    // gives "hover,#list", and hover off with no container gives ","; the comma is
                    // always present.
                    HTML标签 = (启用悬停 ? "hover" : "") + "," + 容器路径; // 追加容器路径
                    break;

                case "网页坐标点击": 元素路径 = 取属性("坐标"); break;
                
                case "设置数据": 元素路径 = 取属性("元素路径"); 附加数据 = 取属性("数据值"); break;
                case "设置追加数据": 元素路径 = 取属性("元素路径"); 附加数据 = 取属性("追加数据"); break;
                
                case "逐字输入": 元素路径 = 取属性("元素路径"); 附加数据 = 取属性("输入文本"); break;
                case "设置HTML": case "设置HTML+显示光标": 
                                     元素路径 = 取属性("元素路径"); 附加数据 = 取属性("HTML内容"); break;
                case "模拟按键": 元素路径 = 取属性("元素路径"); 附加数据 = 取属性("键名"); break;
                case "变量式路径输入": 元素路径 = 取属性("元素路径"); 附加数据 = 取属性("数据值"); break;

                case "获取数据": case "获取元素数量": case "获取区域图片":
                case "全选获取数据": case "获取元素文本内容":
                case "获取内部HTML": case "获取外部HTML": case "获取区链接":
                    元素路径 = 取属性("元素路径"); break;
                case "正则表达式获取内容": 元素路径 = 取属性("元素路径"); HTML标签 = 取属性("正则表达式"); break;

                // 选择操作
                case "下拉选择": 元素路径 = 取属性("元素路径"); 附加数据 = 取属性("选项值"); break;
                
                case "下拉随机选择": case "勾选框选择":
                    元素路径 = 取属性("元素路径"); break;
                // Joins name and value with "=>", so ID名称 "city" and 选择值 "bj" give "city=>bj"; the
                // next three cases use the same shape.
                case "下拉选择Id值":   元素路径 = 取属性("元素路径"); 附加数据 = 取属性("ID名称") + "=>" + 取属性("选择值"); break;
                case "下拉选择Id文本": 元素路径 = 取属性("元素路径"); 附加数据 = 取属性("ID名称") + "=>" + 取属性("选择文字"); break;
                case "下拉选择Name值":   元素路径 = 取属性("元素路径"); 附加数据 = 取属性("Name名称") + "=>" + 取属性("选择值"); break;
                case "下拉选择Name文本": 元素路径 = 取属性("元素路径"); 附加数据 = 取属性("Name名称") + "=>" + 取属性("选择文字"); break;

                // 网页导航
                case "打开URL": 附加数据 = 取属性("URL地址"); break;

                // 文件操作
                case "本地上传": 元素路径 = 取属性("元素路径"); 附加数据 = 取属性("文件目录"); break;

                // 弹窗交互
                case "输入框自动确定输入": 附加数据 = 取属性("输入内容"); break;

                // 验证
                case "检查元素是否存在": case "检查元素是否可见":
                    元素路径 = 取属性("元素路径"); break;

                // AI/特殊工具
                case "本地AI获取数据": case "DeepSeek获取数据":
                    // For the AI actions the prompt travels in 元素路径 and the model name in 附加数据, so
                    // pre-processing rules act on the model name and not on the prompt.
                    元素路径 = 取属性("提示词"); 附加数据 = 取属性("AI模型"); break;

                case "HTTP请求":
                case "浏览器HTTP请求":
                    // The request URL goes in 附加数据 so that the pre-processing below can transform
                    // it.
                    附加数据 = 取属性("请求URL"); break;
            }

            // 前处理规则预处理
            if (动作 is WebAction.实体类.I支持前处理 处理对象)
            {
                // A null rule set or a null list makes this comparison false, so rules run only
                // when at least one exists, and they always act on the tag-replaced 附加数据.
                if (处理对象.前处理规则?.规则列表?.Count > 0)
                {
                    附加数据 = 数据处理执行器.执行(
                        数据处理执行器.从存储对象加载(处理对象.前处理规则.规则列表),
                        附加数据);
                }
            }

            return (元素路径, 附加数据, HTML标签);
        }
		/// <summary>获取动作的结果保存变量编号</summary>
        public static int 获取保存变量编号(动作基类 动作, 标签上下文 ctx)
        {
            // 结果保存变量 takes priority, and 保存到变量 is consulted only when the type has no such
            // property; if neither exists the result is 0.
            var prop = 动作.GetType().GetProperty("结果保存变量")
                    ?? 动作.GetType().GetProperty("保存到变量");
            if (prop == null) return 0;

            // 直接从属性值提取，不调用 标签引擎.替换（保留原始 [临时变量3] 文本）
            var 原始值 = prop.GetValue(动作)?.ToString() ?? "";
            // Only the first placeholder counts, so "[临时变量3]" yields 3, and text without one
            // yields 0; a digit run too large for int makes int.Parse throw.
            var m = System.Text.RegularExpressions.Regex.Match(原始值, @"\[临时变量(\d+)\]");
            return m.Success ? int.Parse(m.Groups[1].Value) : 0;
        }
    }
}
