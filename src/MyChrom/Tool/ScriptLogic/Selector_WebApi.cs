/*
 * Turns a command name plus selector, text and tag arguments into JavaScript source that calls
 * `test*` helper functions in the browser. `GetMethod` always goes through `ProcessLoopSelector`.
 * That method finds one loop token in the selector and emits one command per number in its range,
 * joining them with `;` and a line break; without a token it emits a single command.
 * `GetMethodCore` matches the name against a fixed set, JSON-encodes string arguments, and returns
 * a sentinel text for names it does not handle. Loop expansion drops that sentinel.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace MyChrom.Tool.ScriptLogic
{
    /// <summary>
    /// 网页自动化 JavaScript API
    /// 根据命令名称生成在浏览器中执行的 JavaScript 调用
    /// </summary>
    public class Selector_WebApi
    {
        /// <summary>
        /// 脚本逻辑函数 - 被执行脚本调用
        /// </summary>
        public static string GetMethod(string name, string selector, string text = "", string tag = "")
        {
            // Loop expansion is attempted on every call, even when the selector contains no loop
            // token.
            return ProcessLoopSelector(name, selector, text, tag);
        }

        /// <summary>
        /// 解析循环数字，支持简单数学式
        /// 支持格式：
        /// - [循环数{1,10}]
        /// - [循环数{1,10}+2] (加法)
        /// - [循环数{1,10}-2] (减法)
        /// - [循环数{1,10}*2] (乘法)
        /// - [循环数{1,10}/2] (除法)
        /// </summary>
        private static bool ParseLoopNumber(string selector, out int start, out int end, out string loopToken, out string @operator, out int operand)
        {
            // The outputs are reset so that a false return leaves zeros and empty strings.
            start = 0;
            end = 0;
            loopToken = string.Empty;
            @operator = "";
            operand = 0;

            // 首先尝试匹配带数学式的格式: [循环数{start,end}op]
            Regex regexWithMath = new Regex(@"\[循环数\{(\d+),(\d+)\}([+\-*/])(\d+)\]");
            // Only the first match is used. If the selector holds both forms, the math form wins,
            // and any other tokens stay in the selector as literal text.
            Match matchWithMath = regexWithMath.Match(selector);

            if (matchWithMath.Success)
            {
                // `\d+` guarantees digits, but `TryParse` fails on numbers beyond `int` range. In
                // that case the code falls through to the simple pattern.
                if (int.TryParse(matchWithMath.Groups[1].Value, out start) &&
                    int.TryParse(matchWithMath.Groups[2].Value, out end) &&
                    int.TryParse(matchWithMath.Groups[4].Value, out operand))
                {
                    @operator = matchWithMath.Groups[3].Value;
                    // `loopToken` is the whole bracketed text, which is later replaced by each
                    // computed number.
                    loopToken = matchWithMath.Value;
                    return true;
                }
            }

            // 其次尝试匹配不带数学式的简单格式: [循环数{start,end}]
            Regex regexSimple = new Regex(@"\[循环数\{(\d+),(\d+)\}\]");
            Match matchSimple = regexSimple.Match(selector);

            if (matchSimple.Success)
            {
                if (int.TryParse(matchSimple.Groups[1].Value, out start) &&
                    int.TryParse(matchSimple.Groups[2].Value, out end))
                {
                    // No operator is set here, so the loop below uses each number unchanged.
                    loopToken = matchSimple.Value;
                    return true;
                }
            }

            // A false return sends the selector to `GetMethodCore` unchanged.
            return false;
        }

        /// <summary>
        /// 处理包含循环数的选择器，自动展开为多个命令
        /// </summary>
        private static string ProcessLoopSelector(string name, string selector, string text, string tag)
        {
            // 尝试解析循环模式
            if (ParseLoopNumber(selector, out int start, out int end, out string loopToken, out string @operator, out int operand))
            {
                // 生成多个命令
                List<string> commands = new List<string>();

                // The range is inclusive: "{1,3}+2" produces 3, 4 and 5. If start is greater than
                // end, nothing is produced and the joined result is an empty string.
                for (int i = start; i <= end; i++)
                {
                    int calculatedNumber = i;

                    // 应用数学运算
                    if (!string.IsNullOrEmpty(@operator))
                    {
                        switch (@operator)
                        {
                            case "+":
                                calculatedNumber = i + operand;
                                break;
                            case "-":
                                calculatedNumber = i - operand;
                                break;
                            case "*":
                                calculatedNumber = i * operand;
                                break;
                            case "/":
                                // Uses integer division, so "{1,5}/2" gives 0, 1, 1, 2 and 2. A
                                // divisor of 0 leaves each number unchanged.
                                if (operand != 0)
                                    calculatedNumber = i / operand;
                                break;
                        }
                    }

                    // `Replace` substitutes every occurrence of the identical token text, not just
                    // the first.
                    string newSelector = selector.Replace(loopToken, calculatedNumber.ToString());
                    string command = GetMethodCore(name, newSelector, text, tag);

                    // Empty results and the unhandled sentinel are dropped. An unknown name inside
                    // a loop therefore yields an empty string rather than the sentinel.
                    if (!string.IsNullOrEmpty(command) && command != "没有对这个命令进行实现！")
                    {
                        commands.Add(command);
                    }
                }

                // 返回所有命令的合并结果，用分号和换行符连接
                return string.Join(";\r\n", commands);
            }

            // 没有循环数，直接调用原始方法
            return GetMethodCore(name, selector, text, tag);
        }

        /// <summary>
        /// 核心方法生成逻辑
        /// </summary>
        private static string GetMethodCore(string name, string selector, string text, string tag)
        {
            // `J` serializes a string to a quoted, escaped JavaScript string literal, and null
            // becomes `""`. This keeps quotes in selectors and text from breaking the generated
            // code.
            string J(string s) => Newtonsoft.Json.JsonConvert.SerializeObject(s ?? "");

            // 弹窗处理方法
            if (name == "弹窗自动确定")
            {
                // All dialog commands map to `testHandleNativeAlert` with 'accept' or 'dismiss'.
                // Only the prompt-accept variant also passes the text.
                return "testHandleNativeAlert('accept');";
            }
            if (name == "弹窗自动拒绝")
            {
                return "testHandleNativeAlert('dismiss');";
            }
            if (name == "验证框自动确定")
            {
                return "testHandleNativeAlert('accept');";
            }
            if (name == "验证框自动拒绝")
            {
                return "testHandleNativeAlert('dismiss');";
            }
            if (name == "输入框自动确定输入")
            {
                return $"testHandleNativeAlert('accept',{J(text)});";
            }
            if (name == "输入框自动拒绝")
            {
                return "testHandleNativeAlert('dismiss');";
            }

            // 基本操作
            if (name == "点击") return $"testClick({J(selector)})";
            // The following commands differ only in helper name and arguments, and the selector is
            // always JSON-encoded.
            if (name == "强制点击") return $"testForceClick({J(selector)})";
            if (name == "根据字符点击") return $"test根据字符点击({J(selector)},{J(text)})";
            if (name == "右键点击") return $"testRightClick({J(selector)})";
            if (name == "双击") return $"testDoubleClick({J(selector)})";
            if (name == "鼠标悬停") return $"testMouseHover({J(selector)})";
            if (name == "滚动到指定位置") return $"testScrollToElement({J(selector)})";
            if (name == "设置数据") return $"testInputData({J(selector)},{J(text)})";
            if (name == "设置追加数据") return $"testAppendData({J(selector)},{J(text)})";
            if (name == "清空数据") return $"testClearData({J(selector)})";

            // 坐标输入方法
            if (name == "根据网页坐标输入" || name == "根据网页坐标追加输入" || name == "根据网页坐标逐字输入" || name == "根据网页坐标输入+回车" || name == "根据网页坐标全选后输入")
            {
                // Coordinate commands need an "x,y" selector with exactly two parts. These parts
                // are inserted unencoded as JavaScript arguments, so they must be numeric text.
                // Any other shape falls through the remaining checks and ends at the sentinel.
                if (selector.Contains(","))
                {
                    string[] parts = selector.Trim().Split(',');
                    if (parts.Length == 2)
                    {
                        // 根据方法名选择对应的 JavaScript 方法
                        string jsMethod = name switch
                        {
                            "根据网页坐标输入" => "testQuickInputByCoordinates",
                            "根据网页坐标追加输入" => "testAppendInputByCoordinates",
                            "根据网页坐标逐字输入" => "testSlowInputByCoordinates",
                            "根据网页坐标输入+回车" => "testInputByCoordinatesAndEnter",
                            "根据网页坐标全选后输入" => "testInputByCoordinatesWithSelectAll",
                            _ => "testQuickInputByCoordinates"
                        };

                        return $"{jsMethod}({parts[0]},{parts[1]},{J(text)})";
                    }
                }
            }
            // The third argument is a fixed 30 passed to `testTypeText`.
            if (name == "逐字输入") return $"testTypeText({J(selector)},{J(text)},30)";
            // The argument order is reversed here: text first, then the selector.
            if (name == "模拟按键") return $"testPressKey({J(text)},{J(selector)})";

            // 数据获取
            if (name == "获取数据") return $"testGetData({J(selector)})";
            if (name == "获取元素文本内容") return $"testGetElementText({J(selector)})";
            if (name == "获取外部HTML") return $"testGetOuterHTML({J(selector)})";
            if (name == "获取内部HTML") return $"testGetInnerHTML({J(selector)})";
            if (name == "全选获取数据") return $"testSelectAllAndGetData({J(selector)})";
            if (name == "设置HTML") return $"testSetHTMLAndActivate({J(selector)},{J(text)})";
            // After setting the HTML, the element is focused and a collapsed range places the
            // caret after its contents. Braces are doubled because of string interpolation.
            if (name == "设置HTML+显示光标") return $"testSetHTMLAndActivate({J(selector)},{J(text)}); (function(el){{ if(!el) return; el.focus(); var r=document.createRange(); r.selectNodeContents(el); r.collapse(false); var s=window.getSelection(); s.removeAllRanges(); s.addRange(r); }})(document.querySelector({J(selector)}));";
            // `tag` carries the attribute name and `text` its value.
            if (name == "设置属性") return $"testSetAttribute({J(selector)},{J(tag)},{J(text)})";
            if (name == "获取属性") return $"testGetAttribute({J(selector)},{J(tag)})";

            // 下拉框操作
            if (name == "调试下拉框") return $"testDebugSelectOption({J(selector)})";
            if (name == "下拉选择") return $"testSelectOption({J(selector)},{J(text)})";
            if (name == "下拉随机选择") return $"testRandomSelectOption({J(selector)})";
            if (name == "勾选框选择") return $"testSetCheckbox({J(selector)},{J(text)})";
            if (name == "下拉选择-Id-Value") return $"testSelectIdValue({J(selector)})";
            if (name == "下拉选择-Id-Text") return $"testSelectIdText({J(selector)})";
            if (name == "下拉选择-Name-Value") return $"testSelectNameValue({J(selector)})";
            if (name == "下拉选择-Name-Text") return $"testSelectNameText({J(selector)})";

            // 元素检测
            if (name == "检查元素是否存在") return $"testElementExists({J(selector)})";
            if (name == "检查元素是否可见") return $"testIsElementVisible({J(selector)})";
            if (name == "获取元素数量") return $"testGetElementCount({J(selector)})";

            // 页面操作
            if (name == "打开URL") return $"testOpenURL({J(text)})";
            // Falls through to later checks when the selector lacks a comma or splits into
            // something other than two parts.
            if (name == "网页坐标点击" && selector.Contains(","))
            {
                string[] parts = selector.Trim().Split(',');
                if (parts.Length == 2)
                    return $"testClickByCoordinates({parts[0]},{parts[1]})";
            }

            // 路径点击
            if (name == "区域随机点击") return $"testRandomClickInPath({J(selector)})";
            if (name == "区域指定HTML标签随机点击") return $"testRandomClickTagInPath({J(selector)},{J(tag)},{J(text)})";
            if (name == "勾选复选框") return $"testRandomClickCheckboxInPath({J(selector)})";
            if (name == "区域图片随机点击") return $"testRandomClickImageInPath({J(selector)})";
            if (name == "获取区域图片") return $"testGetImagesInPath({J(selector)})";
            if (name == "获取区链接") return $"testGetLinksInPath({J(selector)})";

            // 等待方法 - 支持毫秒延迟

            if (name == "等待")
            {
                // The wait value is inserted raw rather than quoted, and blank text defaults to
                // 1000.
                string timeout = string.IsNullOrWhiteSpace(text) ? "1000" : text.Trim();
                return $"testWait({timeout})";
            }

            // 变量式路径输入
            if (name == "变量式路径输入") return $"testVariablePathInput({J(selector)},{J(text)})";

            // `ProcessLoopSelector` compares against this exact text, so changing it requires
            // changing that comparison too.
            return "没有对这个命令进行实现！";
        }
    }
}
