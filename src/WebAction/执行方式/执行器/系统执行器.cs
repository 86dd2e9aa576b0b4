/*
 * Carries out four system actions, chosen by the 动作类型 string: switching the product title,
 * switching the article, clearing temporary variables, and writing content to a text file with an
 * optional download of the links it contains. Each handler reads and updates the shared 标签上下文 of
 * the execution context, then calls the matching optional callback on the context. All of the work
 * is synchronous and is returned as an already completed Task. Options are mostly read through
 * reflection by property name, so they are found on any action type that has properties with those
 * names.
 */
using MyChrom.Entity;
using MyChrom.Entity.TemporaryData;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WebAction.实体类;
using WebAction.实体类.系统操作;
using WebAction.标签变数据;

namespace WebAction.执行方式.执行器
{
    /// <summary>
    /// 切换标题、切换文章、清空临时变量、保存变量为txt 的具体实现
    /// </summary>
    public class 系统执行器 : I动作执行器
    {
        /// <summary>
        /// The handlers run synchronously inside the try, so their exceptions become Fail results.
        /// Unknown action types also get a Fail.
        /// </summary>
        public System.Threading.Tasks.Task<执行结果> 执行(动作基类 动作, 执行上下文 ctx)
        {
            try
            {
                return 动作.动作类型 switch
                {
                    "切换标题" => System.Threading.Tasks.Task.FromResult(切换标题(动作, ctx)),
                    "切换文章" => System.Threading.Tasks.Task.FromResult(切换文章(动作, ctx)),
                    "清空临时变量" => System.Threading.Tasks.Task.FromResult(清空变量(ctx)),
                    "保存变量为txt" => System.Threading.Tasks.Task.FromResult(保存变量为txt(动作, ctx)),
                    _ => System.Threading.Tasks.Task.FromResult(执行结果.Fail("系统执行器未实现：" + 动作.动作类型))
                };
            }
            catch (Exception ex) { return System.Threading.Tasks.Task.FromResult(执行结果.Fail("系统执行异常：" + ex.Message)); }
        }

        private 执行结果 切换标题(动作基类 动作, 执行上下文 ctx)
        {
            var 产品 = ctx.标签上下文.产品;
            if (产品 == null) return 执行结果.Fail("切换标题：未选择产品，请先在界面选择产品分类和产品名称");

            // 执行后删除数据
            var 删除旧标题 = 动作.GetType().GetProperty("执行后删除数据")?.GetValue(动作)?.ToString() == "是";
            // The old title is deleted from the product's title file under the startup folder, and
            // only when the option is "是" and a current title exists. This happens before the new
            // title is picked.
            if (删除旧标题 && ctx.标签上下文.当前标题 != null)
                产品Api.DeleteTitleFromFile(Path.Combine(Application.StartupPath, "Data", "产品管理", 产品.Cp_TypeName, 产品.CP_ChanPinMingCheng, "CP_ChanPinBiaoTi.txt"), ctx.标签上下文.当前标题.CP_NowPinBiaoTi);

            string rawTitle = 产品Api.GetRandTtile(产品);
            if (string.IsNullOrEmpty(rawTitle)) return 执行结果.Fail("切换标题：标题库为空");

            // The processed title is stored in the context, but the callback runs only when it is
            // non-null. The result reports the raw title.
            var tempTitle = 产品Api.ExpressTitle(rawTitle, 产品.CP_Regx ?? "");
            ctx.标签上下文.当前标题 = tempTitle;
            if (tempTitle != null) ctx.标题切换回调?.Invoke(tempTitle);
            return 执行结果.OK(rawTitle);
        }

        private 执行结果 切换文章(动作基类 动作, 执行上下文 ctx)
        {
            var 文章 = ctx.标签上下文.文章;
            if (文章 == null) return 执行结果.Fail("切换文章：未选择文章，请先在界面选择文章分类");

            var 删除旧文章 = 动作.GetType().GetProperty("执行后删除数据")?.GetValue(动作)?.ToString() == "是";
            // Deleting the old article happens before the random pick, and it uses the category
            // and title of the article in the context.
            if (删除旧文章)
                ArticleApi.DeleteArticle(文章.文章分类, 文章.文章分类二, 文章.文章标题, null);

            var 新文章 = ArticleApi.GetRandomArticle(文章.文章分类, 文章.文章分类二, null);
            if (新文章 == null) return 执行结果.Fail("切换文章：文章库为空");

            ctx.标签上下文.文章 = 新文章;
            ctx.文章切换回调?.Invoke(新文章);
            return 执行结果.OK(新文章.文章标题);
        }

        private 执行结果 清空变量(执行上下文 ctx)
        {
            // The variables are cleared first, so the callback sees the empty state.
            ctx.标签上下文.临时变量.Clear();
            ctx.变量清空回调?.Invoke();
            return 执行结果.OK("");
        }

        private 执行结果 保存变量为txt(动作基类 动作, 执行上下文 ctx)
        {
            var 动作类型 = 动作.GetType();
            // Tags are replaced first, then any remaining "[软件目录]". For example, "[软件目录]\out"
            // becomes the startup path followed by "\out".
            var 保存路径 = 标签引擎.替换(动作类型.GetProperty("保存路径")?.GetValue(动作)?.ToString() ?? "", ctx.标签上下文).Replace("[软件目录]", Application.StartupPath);
            var 文件名 = 标签引擎.替换(动作类型.GetProperty("文件名")?.GetValue(动作)?.ToString() ?? "", ctx.标签上下文);

            // 应用文件名处理规则
            if (动作 is 保存变量为txt 保存动作)
            {
                // Processing rules apply only when the action is the typed 保存变量为txt and its rule
                // list is not empty.
                if (保存动作.文件名处理规则?.规则列表?.Count > 0)
                {
                    文件名 = WebAction.数据处理.数据处理执行器.执行(
                        WebAction.数据处理.数据处理执行器.从存储对象加载(保存动作.文件名处理规则.规则列表), 文件名);
                }
            }
            // 文件名自动清除换行符和首尾空格
            文件名 = 文件名.Trim().Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
            // If these properties are missing, the defaults are ".txt" and standalone-file mode.
            var 文件后缀 = 动作类型.GetProperty("文件后缀")?.GetValue(动作)?.ToString() ?? ".txt";
            var 保存类型 = 动作类型.GetProperty("保存类型")?.GetValue(动作)?.ToString() ?? "独立文件";

            // The check runs after cleanup, so a file name made only of spaces or line breaks also
            // fails.
            if (string.IsNullOrEmpty(保存路径) || string.IsNullOrEmpty(文件名))
                return 执行结果.Fail("保存变量为txt：路径或文件名为空");

            if (!Directory.Exists(保存路径))
                Directory.CreateDirectory(保存路径);

            var 完整路径 = Path.Combine(保存路径, 文件名 + 文件后缀);

            // 获取要保存的内容
            string 内容 = "";
            if (动作 is 保存变量为txt 保存动作2)
            {
                内容 = 保存动作2.保存内容 ?? "";
            }
            else
            {
                内容 = 动作类型.GetProperty("保存内容")?.GetValue(动作)?.ToString() ?? "";
            }

            string 最终内容;
            // 如果保存内容有值，用替换后的内容
            if (!string.IsNullOrEmpty(内容))
            {
                // Content that was set is written with its tags replaced.
                最终内容 = 标签引擎.替换(内容, ctx.标签上下文);
            }
            else
            {
                // 否则用 [临时变量1-10] 的组合
                var 列表 = new List<string>();
                // Empty slots are skipped. If variable 1 is "a", variable 3 is "b" and the rest
                // are empty, the file gets "a\r\nb".
                for (int i = 1; i <= 10; i++)
                {
                    var 值 = ctx.标签上下文.获取临时变量(i);
                    if (!string.IsNullOrEmpty(值)) 列表.Add(值);
                }
                最终内容 = string.Join("\r\n", 列表);
            }

            // 保存类型：追加文件 vs 独立文件
            if (保存类型 == "追加文件")
            {
                // Append mode adds "\n" after each write to separate the entries. Standalone mode
                // overwrites the whole file.
                File.AppendAllText(完整路径, 最终内容 + "\n", System.Text.Encoding.UTF8);
            }
            else
            {
                File.WriteAllText(完整路径, 最终内容, System.Text.Encoding.UTF8);
            }

            // 下载图片或文件
            var 下载文件 = 动作 is 保存变量为txt 保存动作3 && 保存动作3.是否下载图片 == "是"
                         || 动作类型.GetProperty("是否下载图片")?.GetValue(动作)?.ToString() == "是";
            // Download problems are only logged, and the action still returns OK.
            if (下载文件 && !string.IsNullOrEmpty(最终内容))
            {
                try
                {
                    var links = MyChrom.Tool.Ddown.ExtractFileLinks(最终内容);
                    if (links.Count == 0)
                    {
                        ctx.Log($"下载文件：未从内容中提取到有效链接");
                    }
                    else
                    {
                        ctx.Log($"下载文件：共发现 {links.Count} 个链接，开始下载...", System.Drawing.Color.FromArgb(0, 120, 215));
                        int i = 1;
                        foreach (var link in links)
                        {
                            // 从链接提取文件名（支持任意文件类型）
                            var fileName = Path.GetFileName(new Uri(link).LocalPath);
                            var savePath = Path.Combine(保存路径, fileName);
                            var downResult = MyChrom.Tool.Ddown.Start(new List<string> { link }, 保存路径);
                            // Success is judged only by whether the text returned by Ddown.Start
                            // contains "下载成功".
                            var success = downResult.Contains("下载成功");
                            ctx.Log($"  [{i}/{links.Count}] {fileName}  {(success ? "✅ 下载成功" : "❌ " + downResult)}",
                                success ? System.Drawing.Color.FromArgb(0, 140, 0) : System.Drawing.Color.FromArgb(200, 30, 30));
                            i++;
                        }
                    }
                }
                catch (Exception dlEx)
                {
                    ctx.Log($"下载文件异常：{dlEx.Message}", System.Drawing.Color.FromArgb(200, 30, 30));
                }
            }

            return 执行结果.OK(完整路径);
        }
    }
}
