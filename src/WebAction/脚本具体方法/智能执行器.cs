/*
 * Sends each action to one of six shared executors based on its class and its 动作类型 string, then
 * stamps the result with a label naming the route taken. Dedicated types go straight to their
 * executor: HTTP requests, the two AI fetches, the system actions, upload and refresh. A click or
 * hover located by screenshot match goes to the browser executor. Other types try JS through
 * WebApi first and fall back to the browser executor only when the type is also in the CDP set. A
 * type matched by none of these gets a failure result.
 */
using System.Threading.Tasks;
using WebAction.实体类;
using WebAction.实体类.网络请求;
using 定位方式 = WebAction.实体类.定位方式;
using 点击动作 = WebAction.实体类.鼠标操作.点击;
using 鼠标悬停动作 = WebAction.实体类.鼠标操作.鼠标悬停;
using WebAction.执行方式;

namespace WebAction.脚本具体方法
{
    /// <summary>
    /// 智能执行器：根据动作类型自动选择最优执行方式
    ///
    /// 【默认优先 Web API（JS） + CDP 兜底】
    /// 识图匹配（截图匹配）场景：优先 CDP 路径（图片匹配只能靠 CDP）
    ///   例：点击(定位方式=截图匹配) → CDP；鼠标悬停(定位方式=截图匹配) → CDP
    /// 其余动作 → JS 优先；JS 失败且有 CDP 支持则降级 CDP
    /// </summary>
    public class 智能执行器 : 执行方式.I动作执行器
    {
        /// <summary>
        /// These are static fields, so every 智能执行器 instance calls the same executor objects.
        /// </summary>
        private static readonly 执行方式.执行器.浏览器执行器   _浏览器执行器   = new();
        private static readonly 执行方式.执行器.WebApi执行器   _WebApi执行器     = new();
        private static readonly 执行方式.执行器.HTTP执行器     _HTTP执行器       = new();
        private static readonly 执行方式.执行器.DeepSeek执行器 _DeepSeek执行器   = new();
        private static readonly 执行方式.执行器.本地AI执行器   _本地AI执行器     = new();
        private static readonly 执行方式.执行器.系统执行器    _系统执行器      = new();

        // CDP 有具体方法的类型（JS 失败时才降级走这里）
        private static readonly System.Collections.Generic.HashSet<string> _CDP支持 = new()
        {
            "点击", "设置数据", "设置追加数据", "逐字输入",
            "滚动到指定位置", "鼠标滚动", "鼠标悬停",
            "全选获取数据",
            "获取当前URL", "获取页面标题", "打开URL"
        };

        // JS 有具体方法的类型（优先走这里）
        private static readonly System.Collections.Generic.HashSet<string> _JS支持 = new()
        {
            "点击", "强制点击", "双击", "右键点击", "鼠标悬停", "根据字符点击", "网页坐标点击",
            "区域随机点击", "区域图片随机点击", "区域指定HTML标签随机点击",
            "勾选复选框", "滚动到指定位置",
            "设置数据", "设置HTML", "设置HTML+显示光标", "逐字输入", "清空数据", "模拟按键",
            "获取数据", "获取元素文本内容", "获取外部HTML", "获取内部HTML", "全选获取数据",
            "获取区域图片", "获取区链接", "获取当前URL", "获取元素数量",
            "下拉选择", "下拉随机选择", "下拉选择-Id-Value", "下拉选择-Id-Text",
            "下拉选择-Name-Value", "下拉选择-Name-Text", "勾选框选择",
            "弹窗自动确定", "弹窗自动拒绝", "验证框自动确定", "验证框自动拒绝",
            "输入框自动确定输入", "输入框自动拒绝",
            "检查元素是否存在", "检查元素是否可见",
            "打开URL", "等待",
        };

        /// <summary>
        /// 智能路由决策：
        ///   截图匹配 场景 → CDP（图片匹配）
        ///   JS 操作     → JS 优先，失败降级 CDP
        ///   CDP 独有操作 → 直接 CDP
        ///   HTTP 操作   → HTTP执行器
        /// </summary>
        public async Task<执行结果> 执行(动作基类 动作, 执行上下文 ctx)
        {
            string 类型 = 动作.动作类型;

            // ── 专用执行器直通（不走 JS/CDP 路由）────────────────
            if (动作 is HTTP请求) { var 结果 = await _HTTP执行器.执行(动作, ctx); 结果.执行方式标签 = 类型 == "浏览器HTTP请求" ? "浏览器HTTP" : "HTTP"; return 结果; }
            // These string checks come before the set lookups, so these types never reach the
            // JS/CDP routing.
            if (类型 == "DeepSeek获取数据") { var 结果 = await _DeepSeek执行器.执行(动作, ctx); 结果.执行方式标签 = "DeepSeek"; return 结果; }
            if (类型 == "本地AI获取数据") { var 结果 = await _本地AI执行器.执行(动作, ctx); 结果.执行方式标签 = "本地AI"; return 结果; }
            if (类型 == "切换标题" || 类型 == "切换文章" ||
                类型 == "清空临时变量" || 类型 == "保存变量为txt")
            { var 结果 = await _系统执行器.执行(动作, ctx); 结果.执行方式标签 = "系统"; return 结果; }

            // 本地上传 / 刷新页面 → 浏览器执行器
            if (类型 == "本地上传" || 类型 == "刷新页面")
            { var 结果 = await _浏览器执行器.执行(动作, ctx); 结果.执行方式标签 = "CDP"; return 结果; }

            // ── 识图匹配 → CDP（含截图 API）──────────────────────
            if (动作 is 点击动作 点击 && 点击.定位方式 == 定位方式.截图匹配)
            { var r = await _浏览器执行器.执行(动作, ctx); r.执行方式标签 = "CDP截图匹配"; return r; }

            // This must come before the set checks, because "点击" and "鼠标悬停" are in the JS set and
            // would otherwise be sent to JS.
            if (动作 is 鼠标悬停动作 悬停 && 悬停.定位方式 == 定位方式.截图匹配)
            { var r = await _浏览器执行器.执行(动作, ctx); r.执行方式标签 = "CDP截图匹配"; return r; }

            // A type can be in both sets. For example, "点击" tries JS and then falls back to CDP,
            // "设置HTML" is JS only with no fallback, and "鼠标滚动" is CDP only.
            bool cdp有 = _CDP支持.Contains(类型);
            bool js有  = _JS支持.Contains(类型);

            // ── 纯 JS 优先 ───────────────────────────────────────
            if (js有)
            {
                var js结果 = await _WebApi执行器.执行(动作, ctx);
                if (js结果.成功) { js结果.执行方式标签 = "JS"; return js结果; }

                // JS失败 + 有CDP支持 → 降级CDP
                if (cdp有)
                {
                    // The JS error is logged here and then dropped. The CDP result is returned
                    // whether or not it succeeded.
                    ctx.Log($"[智能执行器] JS失败({js结果.错误信息})，降级CDP执行");
                    var cdp结果 = await _浏览器执行器.执行(动作, ctx);
                    cdp结果.执行方式标签 = "CDP降级";
                    return cdp结果;
                }

                // JS失败且无CDP → 只能返回JS结果
                js结果.执行方式标签 = "JS";
                return js结果;
            }

            // ── CDP 独有（JS不支持但CDP有实现）──────────────────
            if (cdp有)
            { var r = await _浏览器执行器.执行(动作, ctx); r.执行方式标签 = "CDP"; return r; }

            // Reached when a type matches no earlier branch and is in neither set.
            return 执行结果.Fail($"智能执行器：未实现动作 [{类型}]");
        }
    }
}
