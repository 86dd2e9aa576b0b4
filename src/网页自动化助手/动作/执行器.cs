/*
 * Lets the user pick a project, a product with a title and an article through cascading combo
 * boxes, loads the chosen project's steps into a grid and runs them against the given browser. A
 * run starts from the Start button, from a grid's run button (one step) or from an outside caller
 * of 开始执行. It flows through 执行步骤, which walks the list and keeps a stack for loop blocks, and then
 * 执行单步, which handles repeats, waits, post-processing and saving variables. 正在执行 blocks a second
 * run, and each run gets a fresh _取消源 that Stop执行程序化 cancels. _标签上下文 is shared by runs, the
 * variable table and the variable viewer, and UI updates from running code go through 界面线程.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CefSharp.WinForms;
using MyChrom.Entity;
using MyChrom.Entity.TemporaryData;
using MyChrom.Tool.LicenseSystem;
using MyChrom.Tool.ScriptLogic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebAction.ActionForm;
using WebAction.实体类;
using WebAction.实体类.流程控制;
using WebAction.执行方式;
using WebAction.数据处理;
using WebAction.标签变数据;
using WebAction.流程;
using WebAutomationHelper.Plugins;
using 日志 = WebAction.日志工具.执行日志;

namespace 网页自动化助手.动作
{
    /// <summary>
    /// 脚本执行器：停靠在浏览器标签页下方，选择项目、产品、文章后按步骤执行脚本
    /// </summary>
    public partial class 执行器 : UserControl
    {
        private readonly ChromiumWebBrowser _浏览器;
        /// <summary>
        /// One tag context reused by every run: 创建上下文 refreshes its product, title and article,
        /// while its temporary variables stay across runs and are what the variable grid and viewer
        /// show.
        /// </summary>
        private readonly 标签上下文 _标签上下文 = new 标签上下文();
        /// <summary>
        /// Steps of the selected project; grid rows in _行列表 are matched to these by 编号, never by
        /// position.
        /// </summary>
        private List<步骤包装> _步骤列表 = new List<步骤包装>();
        private BindingList<脚本列表行> _行列表 = new BindingList<脚本列表行>();
        /// <summary>
        /// Replaced at the start of each run or single-step run, so Stop always cancels the current
        /// one.
        /// </summary>
        private CancellationTokenSource _取消源;
        private 产品 _当前产品;
        private 临时标题 _当前标题;
        private 文章 _当前文章;
        private 变量查看器 _变量查看器;

        /// <summary>是否正在执行脚本</summary>
        public bool 正在执行 { get; private set; }

        public 执行器(ChromiumWebBrowser 浏览器, string 配置名称 = null)
        {
            InitializeComponent();
            _浏览器 = 浏览器;
            // A null or empty 配置名称 leaves the label's designer text in place.
            if (!string.IsNullOrEmpty(配置名称)) 缓存目录.Text = 配置名称;

            // With auto columns off, only the designer's columns appear, bound to the matching
            // 脚本列表行 properties.
            脚本列表.AutoGenerateColumns = false;
            脚本列表.DataSource = _行列表;
            脚本列表.CellContentClick += 脚本列表_CellContentClick;
            // Double-clicking a header cell (row -1) opens the viewer with nothing preselected;
            // otherwise the row's first cell, the variable key, is preselected.
            Temp_var.CellDoubleClick += (s, e) => 打开变量查看器(e.RowIndex >= 0 ? Temp_var.Rows[e.RowIndex].Cells[0].Value?.ToString() : null);
            Stop执行.Click += (s, e) => Stop执行程序化();
            快速添加项目.Click += 快速添加项目_Click;

            lbl授权提示.Text = FeatureLicenseChecker.GetLoopExecutionLimitMessage();
            填充(项目类型, 项目管理Api.GetAll一级分类());
            填充(产品分类, 产品Api.GetAllCategories(null));
            填充(文章分类, ArticleApi.GetAllCategories(null));
        }

        #region 选择项目、产品、文章

        /// <summary>
        /// Clears the text as well as the items, so a stale selection does not stay visible after
        /// the list is refilled.
        /// </summary>
        private static void 填充(ComboBox 下拉框, IEnumerable<string> 项)
        {
            下拉框.Items.Clear();
            下拉框.Text = "";
            foreach (var 值 in 项) 下拉框.Items.Add(值);
        }

        private static void 选中(ComboBox 下拉框, string 值)
        {
            // A value not in the list is ignored and the current selection is kept.
            int 索引 = 下拉框.Items.IndexOf(值);
            if (索引 >= 0) 下拉框.SelectedIndex = 索引;
        }

        private void 项目类型_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Refilling the lower lists leaves the script name blank, so 刷新脚本列表 finds no complete
            // selection and empties the grid.
            填充(脚本分类, 项目管理Api.GetAll二级分类(项目类型.Text));
            填充(执行脚本, new string[0]);
            刷新脚本列表();
        }

        private void 脚本分类_SelectedIndexChanged(object sender, EventArgs e)
        {
            填充(执行脚本, 项目管理Api.GetAll项目(项目类型.Text, 脚本分类.Text));
            刷新脚本列表();
        }

        private void 执行脚本_SelectedIndexChanged(object sender, EventArgs e) => 刷新脚本列表();

        private void 产品分类_SelectedIndexChanged(object sender, EventArgs e)
        {
            填充(产品名称, 产品Api.GetProductsByCategory(产品分类.Text, null));
            // The product and its title are reset until a product name is chosen.
            _当前产品 = null;
            显示标题(null);
        }

        private void 产品名称_SelectedIndexChanged(object sender, EventArgs e)
        {
            // LoadCp may return null, in which case no title is shown and the title count becomes
            // 0.
            _当前产品 = 产品Api.LoadCp(产品分类.Text, 产品名称.Text);
            临时标题 标题 = null;
            if (_当前产品 != null)
            {
                var 原标题 = 产品Api.GetRandTtile(_当前产品);
                if (!string.IsNullOrEmpty(原标题)) 标题 = 产品Api.ExpressTitle(原标题, _当前产品.CP_Regx ?? "");
            }
            显示标题(标题);
            // Counts the non-blank lines of the product's title text; "a\n\nb\n" gives 2, and a
            // missing product gives "" split into one blank piece, so 0.
            当前标题数量.Text = (_当前产品?.CP_ChanPinBiaoTi ?? "").Split('\n').Count(l => !string.IsNullOrWhiteSpace(l)).ToString();
        }

        private void 文章分类_SelectedIndexChanged(object sender, EventArgs e)
        {
            填充(文章二级分类, ArticleApi.GetCategoriesByCategory(文章分类.Text, null));
            显示文章(null);
        }

        private void 文章二级分类_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new random article is picked each time the second-level category changes.
            显示文章(ArticleApi.GetRandomArticle(文章分类.Text, 文章二级分类.Text, null));
            当前文章数量.Text = ArticleApi.GetArticleCount(文章分类.Text, 文章二级分类.Text, null).ToString();
        }

        private void 显示标题(临时标题 标题)
        {
            // The stored title is what the next run passes into the tag context; running code also
            // calls this through 标题切换回调.
            _当前标题 = 标题;
            CP_NowPinBiaoTi.Text = 标题?.CP_NowPinBiaoTi ?? "";
            CP_NowGuanJianCi.Text = 标题?.CP_NowGuanJianCi ?? "";
            CP_NowGuangChengShi.Text = 标题?.CP_NowGuangChengShi ?? "";
            CP_NowPinHouZhui.Text = 标题?.CP_NowPinHouZhui ?? "";
            CP_NowPinTeXing.Text = 标题?.CP_NowPinTeXing ?? "";
            CP_NowPinXingHao.Text = 标题?.CP_NowPinXingHao ?? "";
            CP_NowPinYongTu.Text = 标题?.CP_NowPinYongTu ?? "";
        }

        private void 显示文章(文章 文章)
        {
            _当前文章 = 文章;
            文章名称.Text = 文章?.文章标题 ?? "";
        }

        /// <summary>
        /// 当前选中的项目；项目类型、脚本分类、执行脚本未选全时返回 null（静默为 false 时提示）
        /// </summary>
        public 项目管理 获取当前项目(bool 静默)
        {
            // All three boxes must hold non-blank text; the project is built from their text, not
            // from checked list membership.
            if (string.IsNullOrWhiteSpace(项目类型.Text) || string.IsNullOrWhiteSpace(脚本分类.Text) || string.IsNullOrWhiteSpace(执行脚本.Text))
            {
                if (!静默) MessageBox.Show("请先选择项目类型、脚本分类和执行脚本。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            return new 项目管理 { 项目一级分类 = 项目类型.Text, 项目二级分类 = 脚本分类.Text, 项目名称 = 执行脚本.Text };
        }

        /// <summary>从项目数据库重新加载步骤到脚本列表</summary>
        public void 刷新脚本列表()
        {
            // Silent, so refreshing on every combo change never pops up a warning.
            var 项目 = 获取当前项目(true);
            _行列表.Clear();
            // Two loads for the same project: 加载全部 gives the runnable step objects, 加载列表 gives the
            // display items for the grid; with no project both end up empty.
            _步骤列表 = 项目 == null ? new List<步骤包装>()
                : 步骤存储Api.加载全部(项目.项目一级分类, 项目.项目二级分类, 项目.项目名称);
            if (项目 == null) return;
            foreach (var 项 in 步骤存储Api.加载列表(项目.项目一级分类, 项目.项目二级分类, 项目.项目名称))
                _行列表.Add(脚本列表行.从步骤列表项(项));
        }

        private void 快速添加项目_Click(object sender, EventArgs e)
        {
            // After the dialog, the three lists are selected top-down, since each lower list is
            // filled from the selection above it.
            using var 窗口 = new 添加项目();
            if (窗口.ShowDialog(FindForm()) != DialogResult.OK) return;
            填充(项目类型, 项目管理Api.GetAll一级分类());
            选中(项目类型, 窗口.添加的一级分类);
            选中(脚本分类, 窗口.添加的二级分类);
            选中(执行脚本, 窗口.添加的项目名称);
        }

        #endregion

        #region 脚本列表按钮

        private async void 脚本列表_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks give row -1 and are ignored.
            if (e.RowIndex < 0 || e.RowIndex >= _行列表.Count) return;
            var 行 = _行列表[e.RowIndex];
            // The step is found by 编号; if the grid and step list are out of step, the click does
            // nothing.
            var 步骤 = _步骤列表.FirstOrDefault(s => s.编号 == 行.编号);
            // Not silent, so an incomplete selection warns the user before any button acts.
            var 项目 = 获取当前项目(false);
            if (步骤 == null || 项目 == null) return;

            // The three button columns are told apart only by their column Index.
            if (e.ColumnIndex == btn编辑列.Index)
            {
                编辑步骤(项目, 步骤);
            }
            else if (e.ColumnIndex == btn执行列.Index)
            {
                // A single step cannot run while a full run or another single step is in progress.
                if (正在执行) return;
                // Loop markers are refused here because pairing them needs the whole step list and
                // the loop stack of 执行步骤.
                if (步骤.动作 is 循环开始 || 步骤.动作 is 循环结束)
                {
                    MessageBox.Show("循环开始/循环结束只能随整个脚本执行。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                正在执行 = true;
                _取消源 = new CancellationTokenSource();
                try
                {
                    设置状态(步骤, "执行中");
                    // 创建上下文 copies the current product, title and article into the shared tag
                    // context before the step runs.
                    var 结果 = await 执行单步(步骤, 创建上下文(), _取消源.Token);
                    设置状态(步骤, 结果.成功 ? "成功" : "失败");
                    if (!结果.成功) 日志.失败(执行日志, $"[{步骤.序号}] {步骤.动作.失败信息}：{结果.错误信息}");
                }
                catch (OperationCanceledException) { 设置状态(步骤, "已停止"); }
                finally { 正在执行 = false; }
            }
            else if (e.ColumnIndex == btn删除列.Index)
            {
                // After a confirmed delete, a successful store call reloads both step lists so the
                // grid and _步骤列表 stay matched.
                if (MessageBox.Show($"确定删除步骤 [{行.序号}] {行.执行名称}？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                if (步骤存储Api.删除步骤(项目.项目一级分类, 项目.项目二级分类, 项目.项目名称, 步骤.编号))
                    刷新脚本列表();
                else
                    MessageBox.Show("删除失败。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>打开动作编辑窗口编辑已有步骤（执行器.编辑.cs）</summary>
        partial void 编辑步骤(项目管理 项目, 步骤包装 步骤);

        #endregion

        #region 执行

        private async void Start执行_Click(object sender, EventArgs e)
        {
            if (正在执行 || 获取当前项目(false) == null) return;
            // Without the batch checkbox the script runs once and no license check is made.
            int 次数 = 1;
            if (Is_ExeCount.Checked)
            {
                // The loop-execution license is checked only when a count is requested.
                var 授权 = FeatureLicenseChecker.CanUseLoopExecution();
                if (!授权.Allowed)
                {
                    FeatureLicenseChecker.ShowLicenseLimitMessage(授权.Message);
                    return;
                }
                // Text such as "0", "-3" or "abc" is rejected before anything runs.
                if (!int.TryParse(ExeCount.Text.Trim(), out 次数) || 次数 < 1)
                {
                    MessageBox.Show("执行次数必须是大于 0 的整数。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            await 开始执行(次数);
        }

        /// <summary>程序化停止（停止按钮与调度器共用）：当前动作结束后不再继续</summary>
        public void Stop执行程序化()
        {
            // Does nothing before the first run; cancelling the token also interrupts delays and
            // waits that take it.
            _取消源?.Cancel();
        }

        /// <summary>
        /// 执行当前脚本 次数 遍（批量执行的授权检查在 Start执行_Click）；全部执行完返回 true
        /// </summary>
        public async Task<bool> 开始执行(int 次数 = 1)
        {
            // Returns false without running when a run is already in progress or the tag precheck
            // against the current selections fails.
            if (正在执行) return false;
            var (通过, 提示) = 标签预检器.预检(_步骤列表, _当前产品, _当前标题, _当前文章);
            if (!通过)
            {
                MessageBox.Show(提示, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            正在执行 = true;
            _取消源 = new CancellationTokenSource();
            ExState.Text = "执行中";
            // One context for all passes, so temporary variables carry from one pass into the
            // next.
            var 上下文 = 创建上下文();
            bool 完成 = true;
            try
            {
                for (int 第 = 1; 第 <= 次数; 第++)
                {
                    日志.分隔线(执行日志, 次数 > 1 ? $"第 {第}/{次数} 次执行" : "开始执行");
                    // Every row except disabled ones is reset to "未执行" before each pass.
                    foreach (var 行 in _行列表) 行.状态 = 行.状态 == "已禁用" ? 行.状态 : "未执行";
                    _行列表.ResetBindings();
                    // A failed pass marks the whole run as failed, but the remaining passes still
                    // run.
                    if (!await 执行步骤(_步骤列表, 上下文, _取消源.Token)) 完成 = false;
                }
                ExState.Text = 完成 ? "执行完成" : "执行失败";
            }
            catch (OperationCanceledException)
            {
                完成 = false;
                ExState.Text = "已停止";
                // Only rows still showing "执行中" are marked stopped; other statuses from the pass
                // are kept.
                foreach (var 行 in _行列表.Where(r => r.状态 == "执行中")) 行.状态 = "已停止";
                _行列表.ResetBindings();
                日志.警告(执行日志, "执行已停止");
            }
            finally
            {
                正在执行 = false;
            }
            return 完成;
        }

        private 执行上下文 创建上下文()
        {
            _标签上下文.产品 = _当前产品;
            _标签上下文.当前标题 = _当前标题;
            _标签上下文.文章 = _当前文章;
            // Callbacks that touch controls go through 界面线程, so they work whether the caller is on
            // the UI thread or not.
            return new 执行上下文
            {
                浏览器 = _浏览器,
                日志 = m => 日志.信息(执行日志, m),
                彩色日志 = (m, c) => 日志.追加颜色(执行日志, m, c),
                标题切换回调 = t => 界面线程(() => 显示标题(t)),
                文章切换回调 = a => 界面线程(() => 显示文章(a)),
                变量清空回调 = () => 界面线程(() => { 刷新变量表(); _变量查看器?.清空所有变量(); }),
                标签上下文 = _标签上下文
            };
        }

        /// <summary>
        /// 按顺序执行步骤：跳过未启用或未勾选的步骤，处理循环开始/循环结束与失败处理方式；流程被停止时返回 false
        /// </summary>
        private async Task<bool> 执行步骤(IReadOnlyList<步骤包装> 步骤列表, 执行上下文 ctx, CancellationToken 取消)
        {
            // Each entry records a loop's start and end index and its counters; nested loops push
            // on top of outer ones.
            var 循环栈 = new Stack<循环状态>();
            int i = 0;
            while (i < 步骤列表.Count)
            {
                取消.ThrowIfCancellationRequested();
                var 步骤 = 步骤列表[i];
                var 动作 = 步骤.动作;
                // Skipped when disabled, without an action, or unchecked in the grid; a step with
                // no matching row has a null 选择 and still runs.
                if (!步骤.已启用 || 动作 == null || _行列表.FirstOrDefault(r => r.编号 == 步骤.编号)?.选择 == false)
                {
                    设置状态(步骤, 步骤.已启用 ? "已跳过" : "已禁用");
                    i++;
                    continue;
                }

                设置状态(步骤, "执行中");
                执行结果 结果;
                // Defaults to the next step; loop ends and failure jumps change it.
                int 下一步 = i + 1;
                if (动作 is 循环开始 开始)
                {
                    // Pairing is checked each time the loop start is reached, so an unpaired start
                    // fails like any failed step.
                    int 结束索引 = 查找循环结束(步骤列表, i);
                    结果 = 结束索引 < 0 ? 执行结果.Fail("循环开始没有配对的循环结束") : 执行结果.OK();
                    if (结果.成功)
                    {
                        // 当前次数 starts at 1 because the body's first pass begins now.
                        var 状态 = new 循环状态 { 开始索引 = i, 结束索引 = 结束索引, 循环次数 = 开始.循环次数, 当前次数 = 1, 循环变量名 = 开始.循环变量名 };
                        循环栈.Push(状态);
                        保存循环变量(状态, ctx);
                    }
                }
                else if (动作 is 循环结束)
                {
                    结果 = 循环栈.Count == 0 ? 执行结果.Fail("循环结束没有配对的循环开始") : 执行结果.OK();
                    if (结果.成功)
                    {
                        var 状态 = 循环栈.Peek();
                        // A 循环次数 of 0 or less loops until stopped or jumped out of. With 循环次数 3,
                        // the end jumps back while 当前次数 is 1 and 2, then pops at 3, so the body
                        // runs 3 times.
                        if (状态.循环次数 <= 0 || 状态.当前次数 < 状态.循环次数)
                        {
                            状态.当前次数++;
                            保存循环变量(状态, ctx);
                            ctx.Log($"循环第 {状态.当前次数} 次");
                            // Jumps to the step after the start, so the start is not run again and
                            // no new stack entry is pushed.
                            下一步 = 状态.开始索引 + 1;
                        }
                        else 循环栈.Pop();
                    }
                }
                else
                {
                    结果 = await 执行单步(步骤, ctx, 取消);
                }

                设置状态(步骤, 结果.成功 ? "成功" : "失败");
                // Any failure mode other than stop or jump falls through and carries on with 下一步.
                if (!结果.成功)
                {
                    日志.失败(执行日志, $"[{步骤.序号}] {动作.失败信息}：{结果.错误信息}");
                    if (动作.失败时 == 失败处理方式.停止流程) return false;
                    if (动作.失败时 == 失败处理方式.跳转到序号)
                    {
                        // The target is found by the step's 序号, not by list position; a missing 序号
                        // ends the pass as failed.
                        下一步 = 步骤列表.ToList().FindIndex(s => s.序号 == 动作.失败跳转序号);
                        if (下一步 < 0)
                        {
                            日志.失败(执行日志, $"失败跳转：找不到序号 {动作.失败跳转序号}");
                            return false;
                        }
                        while (循环栈.Count > 0 && (下一步 <= 循环栈.Peek().开始索引 || 下一步 > 循环栈.Peek().结束索引)) 循环栈.Pop();
                        日志.警告(执行日志, $"失败跳转到序号 {动作.失败跳转序号}");
                    }
                }
                i = 下一步;
            }
            return true;
        }

        private static int 查找循环结束(IReadOnlyList<步骤包装> 步骤列表, int 开始索引)
        {
            // Counts nested starts so the matching end is found. For [start, start, end, end] from
            // index 0, the end at 2 only lowers the depth to 0, and the end at 3 is returned.
            int 层 = 0;
            for (int j = 开始索引 + 1; j < 步骤列表.Count; j++)
            {
                if (步骤列表[j].动作 is 循环开始) 层++;
                else if (步骤列表[j].动作 is 循环结束 && 层-- == 0) return j;
            }
            return -1;
        }

        private void 保存循环变量(循环状态 状态, 执行上下文 ctx)
        {
            // The first run of digits in the variable name picks the temporary variable number, so
            // "[临时变量3]" saves the pass count into variable 3; a name without digits saves nothing.
            var m = System.Text.RegularExpressions.Regex.Match(状态.循环变量名 ?? "", @"\d+");
            if (m.Success) 保存变量(ctx, int.Parse(m.Value), 状态.当前次数.ToString());
        }

        /// <summary>
        /// 执行一个步骤（含重复次数、执行前/后等待、后处理、保存变量与延时）
        /// </summary>
        private async Task<执行结果> 执行单步(步骤包装 步骤, 执行上下文 ctx, CancellationToken 取消)
        {
            var 动作 = 步骤.动作;
            执行结果 结果 = 执行结果.OK();
            // At least one pass, so a 重复次数 of 0 or less still runs the action once.
            for (int 第 = 1; 第 <= Math.Max(1, 动作.重复次数); 第++)
            {
                取消.ThrowIfCancellationRequested();
                // The pre-wait runs before every repetition, and a timeout fails the step at once.
                if (动作 is I支持执行前等待 前等待 && 前等待.启用等待稳定 && !await 等待条件(前等待, 动作, ctx, 取消))
                    return 执行结果.Fail("执行前等待超时");

                // 智能 uses the factory's default executor; any other mode asks for that mode's
                // executor.
                var 执行者 = 动作.执行方式 == 执行方式.智能 ? 执行器工厂.获取默认() : 执行器工厂.获取(动作.执行方式);
                结果 = await 执行者.执行(动作, ctx);
                // A failed repetition ends the step with that result, and later repetitions do not
                // run.
                if (!结果.成功) return 结果;

                // Post-processing rewrites 返回值 before it is saved, and any exception it throws
                // becomes a step failure.
                if (动作 is I支持后处理 后处理 && 后处理.后处理规则?.规则列表?.Count > 0)
                    try { 结果.返回值 = 数据处理执行器.执行(数据处理执行器.从存储对象加载(后处理.后处理规则.规则列表), 结果.返回值); }
                    catch (Exception ex) { return 执行结果.Fail("后处理失败：" + ex.Message); }
                // Each repetition overwrites the saved variable, so the last successful value
                // remains.
                int 变量编号 = 动作适配器.获取保存变量编号(动作, ctx.标签上下文);
                if (变量编号 > 0) 保存变量(ctx, 变量编号, 结果.返回值);
                日志.成功(执行日志, $"[{步骤.序号}] {动作.成功信息}" + (string.IsNullOrEmpty(结果.执行方式标签) ? "" : $"（{结果.执行方式标签}）"));

                if (动作 is I支持执行后等待 后等待 && 后等待.启用等待稳定 && !await 等待条件(后等待, 动作, ctx, 取消))
                    return 执行结果.Fail("执行后等待超时");
                // A negative delay counts as 0; cancelling during the delay throws
                // OperationCanceledException.
                await Task.Delay(Math.Max(0, 动作.延时ms), 取消);
            }
            // The result of the last repetition, including its post-processed 返回值.
            return 结果;
        }

        /// <summary>
        /// 轮询监控元素直到等待模式的条件连续满足 等待稳定次数 次；超时时只有内容稳定放行
        /// </summary>
        private static async Task<bool> 等待条件(I等待稳定基础 等待, 动作基类 动作, 执行上下文 ctx, CancellationToken 取消)
        {
            // Without a browser the wait counts as failed.
            if (ctx.浏览器 == null) return false;
            // Falls back to the action's own 元素路径 property read through reflection, or "" if the
            // action has none.
            var 路径 = string.IsNullOrWhiteSpace(等待.等待稳定元素路径)
                ? 动作.GetType().GetProperty("元素路径")?.GetValue(动作)?.ToString() ?? ""
                : 等待.等待稳定元素路径;
            // Tags are replaced before the selector and its index are split; a missing index means
            // the first match.
            var (选择器, 序号) = DevToolHelper.ParseSelectorWithIndex(标签引擎.替换(路径, ctx.标签上下文));
            var 期望 = 标签引擎.替换(等待.期望内容 ?? "", ctx.标签上下文);
            // The selector is written as a JSON string literal, so quotes in it are escaped. The
            // script returns null when no element matches, or else JSON with t (the non-empty
            // value, otherwise innerText) and v (visible by size, visibility and display).
            string js = $"(function(){{ var el = document.querySelectorAll({JsonConvert.SerializeObject(选择器 ?? "")})[{序号 ?? 0}]; if (!el) return null; " +
                        "var r = el.getBoundingClientRect(), s = getComputedStyle(el); " +
                        "return JSON.stringify({ t: el.value !== undefined && el.value !== '' ? String(el.value) : el.innerText, v: r.width > 0 && r.height > 0 && s.visibility != 'hidden' && s.display != 'none' }); })()";

            // 初始 is the first content read, the baseline for both 内容不等于 and the change detection
            // in the default branch.
            string 初始 = null, 上次 = null;
            bool 已变化 = false;
            int 连续 = 0;
            var 截止 = DateTime.UtcNow.AddMilliseconds(等待.等待稳定超时ms);
            ctx.Log($"等待：{等待.等待模式}（{路径}）");
            while (DateTime.UtcNow < 截止)
            {
                var 响应 = await ctx.浏览器.EvaluateScriptAsync(js);
                // A failed evaluation or a null result counts as the element being absent.
                var 值 = 响应.Success && 响应.Result is string 文本 ? JObject.Parse(文本) : null;
                bool 存在 = 值 != null, 可见 = 存在 && (bool)值["v"];
                string 内容 = 存在 ? (string)值["t"] ?? "" : "";
                初始 ??= 内容;
                bool 满足;
                switch (等待.等待模式)
                {
                    case 等待模式.元素出现: 满足 = 存在; break;
                    case 等待模式.元素消失: 满足 = !存在; break;
                    case 等待模式.内容等于: 满足 = 存在 && 内容 == 期望; break;
                    case 等待模式.内容包含: 满足 = 存在 && 内容.Contains(期望); break;
                    // Compares against the first reading, not against 期望内容.
                    case 等待模式.内容不等于: 满足 = 存在 && 内容 != 初始; break;
                    case 等待模式.元素可见: 满足 = 可见; break;
                    case 等待模式.元素不可见: 满足 = 存在 && !可见; break;
                    default:
                        // Content must have differed from the first reading at least once and then
                        // match the previous poll. Readings "a", "b", "b" first satisfy this at
                        // the third poll.
                        已变化 |= 内容 != 初始;
                        满足 = 已变化 && 内容 == 上次;
                        break;
                }
                上次 = 内容;
                // Any unsatisfied poll resets the streak, so the condition must hold on
                // consecutive polls.
                连续 = 满足 ? 连续 + 1 : 0;
                if (连续 >= Math.Max(1, 等待.等待稳定次数)) return true;
                // Polls no faster than every 50 ms.
                await Task.Delay(Math.Max(50, 等待.等待稳定间隔ms), 取消);
            }
            ctx.Log($"等待超时：{等待.等待模式}");
            // On timeout, only the 内容稳定 mode counts as success; every other mode fails.
            return 等待.等待模式 == 等待模式.内容稳定;
        }

        #endregion

        #region 状态与变量显示

        private void 界面线程(Action 操作)
        {
            // A disposed control is skipped. From another thread the action is queued with
            // BeginInvoke and runs later, not before this returns.
            if (IsDisposed) return;
            if (InvokeRequired) BeginInvoke(操作);
            else 操作();
        }

        private void 设置状态(步骤包装 步骤, string 状态)
        {
            界面线程(() =>
            {
                // Looked up by 编号; a step with no grid row is ignored.
                int 索引 = _行列表.ToList().FindIndex(r => r.编号 == 步骤.编号);
                if (索引 < 0) return;
                _行列表[索引].状态 = 状态;
                // Only the changed row is refreshed, not the whole grid.
                _行列表.ResetItem(索引);
            });
        }

        private void 保存变量(执行上下文 ctx, int 编号, string 值)
        {
            // The value reaches the context at once, so later steps see it even before the display
            // refresh runs.
            ctx.标签上下文.设置临时变量(编号, 值);
            界面线程(() =>
            {
                刷新变量表();
                _变量查看器?.更新变量($"[临时变量{编号}]", 值 ?? "");
            });
        }

        private void 刷新变量表()
        {
            Temp_var.Rows.Clear();
            // Shorter keys come first, so names with the same prefix sort by number, e.g. "v2"
            // before "v10".
            foreach (var 对 in _标签上下文.临时变量.OrderBy(p => p.Key.Length).ThenBy(p => p.Key))
                Temp_var.Rows.Add(对.Key, 对.Value);
        }

        private void 打开变量查看器(string 默认选中)
        {
            // Only one viewer at a time: an open one is brought forward and, if a key was given,
            // selects it.
            if (_变量查看器 != null && !_变量查看器.IsDisposed)
            {
                if (默认选中 != null) _变量查看器.选中变量(默认选中);
                _变量查看器.Activate();
                return;
            }
            _变量查看器 = new 变量查看器(_标签上下文.临时变量, 默认选中);
            // Edits made in the viewer are written back to the shared context and the grid is
            // redrawn.
            _变量查看器.变量修改回调 = (编号, 值) => 界面线程(() =>
            {
                _标签上下文.设置临时变量(编号, 值);
                刷新变量表();
            });
            // Cleared on close so the next open builds a new viewer.
            _变量查看器.FormClosed += (s, e) => _变量查看器 = null;
            _变量查看器.Show(FindForm());
        }

        #endregion

        #region 控件

        private Sunny.UI.UIPanel panel1;
        private Sunny.UI.UIHeaderButton 快速添加项目;
        private Sunny.UI.UIButton Stop执行;
        private Sunny.UI.UILabel 缓存目录;
        private Sunny.UI.UILabel ExState;
        private Sunny.UI.UILabel uiLabel1;
        private Sunny.UI.UILabel label28;
        private Sunny.UI.UILabel label15;
        private Sunny.UI.UIButton Start执行;
        private Sunny.UI.UITextBox ExeCount;
        private Sunny.UI.UICheckBox Is_ExeCount;
        private Sunny.UI.UILabel 当前文章数量;
        private Sunny.UI.UILabel 当前标题数量;
        private Sunny.UI.UIPanel panel5;
        private TabControl tabControl3;
        private TabPage tabPage5;
        private Sunny.UI.UIDataGridView 脚本列表;
        private DataGridViewCheckBoxColumn 选择;
        private DataGridViewTextBoxColumn 编号;
        private DataGridViewTextBoxColumn 序号;
        private DataGridViewTextBoxColumn 执行名称;
        private DataGridViewTextBoxColumn 路径;
        private DataGridViewTextBoxColumn 数据;
        private DataGridViewTextBoxColumn 延时;
        private DataGridViewTextBoxColumn 重复次数显示列;
        private DataGridViewTextBoxColumn 状态;
        /// <summary>
        /// These button columns are compared by Index in 脚本列表_CellContentClick to pick edit, run or
        /// delete.
        /// </summary>
        private DataGridViewButtonColumn btn编辑列;
        private DataGridViewButtonColumn btn执行列;
        private DataGridViewButtonColumn btn删除列;
        private TabPage tabPage8;
        private RichTextBox 执行日志;
        private Sunny.UI.UIPanel panel3;
        private TabControl tabControl2;
        private TabPage tabPage3;
        private Sunny.UI.UIPanel panel7;
        private Sunny.UI.UIPanel uiPanel2;
        private Sunny.UI.UITextBox CP_NowPinBiaoTi;
        private Sunny.UI.UITextBox CP_NowGuangChengShi;
        private Sunny.UI.UITextBox 文章名称;
        private Sunny.UI.UIPanel uiPanel3;
        private Sunny.UI.UILabel label5;
        private Sunny.UI.UILabel label9;
        private Sunny.UI.UITextBox CP_NowPinTeXing;
        private Sunny.UI.UILabel label7;
        private Sunny.UI.UITextBox CP_NowGuanJianCi;
        private Sunny.UI.UITextBox CP_NowPinHouZhui;
        private Sunny.UI.UILabel label10;
        private Sunny.UI.UILabel label6;
        private Sunny.UI.UILabel label12;
        private Sunny.UI.UILabel label8;
        private Sunny.UI.UITextBox CP_NowPinXingHao;
        private Sunny.UI.UITextBox CP_NowPinYongTu;
        private Sunny.UI.UILabel label1;
        private Sunny.UI.UIGroupBox uiGroupBox1;
        private Sunny.UI.UILabel uiLabel3;
        private Sunny.UI.UILabel uiLabel2;
        private TabPage tabPage4;
        /// <summary>
        /// Rebuilt from the tag context by 刷新变量表; the first cell of each row holds the variable
        /// key.
        /// </summary>
        private DataGridView Temp_var;
        private DataGridViewTextBoxColumn 变量;
        private DataGridViewTextBoxColumn Temp_var数据;
        private TabPage tabPage2;
        private TabPage JS执行器;
        private GroupBox groupBox1;
        private TabControl tabControl1;
        private TabPage tabPage6;
        private Sunny.UI.UIComboBox 产品分类;
        private Sunny.UI.UIComboBox 产品名称;
        private Sunny.UI.UILabel label30;
        private Sunny.UI.UILabel label13;
        private TabPage tabPage7;
        private Sunny.UI.UIComboBox 文章分类;
        private Sunny.UI.UILabel label文章二级分类;
        private Sunny.UI.UILabel label4;
        private Sunny.UI.UIComboBox 文章二级分类;
        private Sunny.UI.UIPanel uiPanel1;
        private Sunny.UI.UIComboBox 项目类型;
        private Sunny.UI.UILabel label16;
        private Sunny.UI.UILabel label23;
        private Sunny.UI.UILabel label3;
        private Sunny.UI.UIComboBox 执行脚本;
        private Sunny.UI.UIComboBox 脚本分类;
        private Sunny.UI.UIGroupBox uiGroupBox2;
        /// <summary>
        /// Filled with the loop-execution license message when the control is built.
        /// </summary>
        private Label lbl授权提示;

        #endregion
    }

    #region 脚本数据模型

    /// <summary>
    /// 脚本列表行数据模型
    /// </summary>
    public class 脚本列表行
    {
        /// <summary>选中状态</summary>
        public bool 选择 { get; set; } = true;

        /// <summary>编号</summary>
        public int 编号 { get; set; }

        /// <summary>序号</summary>
        public int 序号 { get; set; }

        /// <summary>执行名称</summary>
        public string 执行名称 { get; set; } = "";

        /// <summary>路径</summary>
        public string 路径 { get; set; } = "";

        /// <summary>数据</summary>
        public string 数据 { get; set; } = "";

        /// <summary>延时(ms)</summary>
        public int 延时 { get; set; } = 200;

        /// <summary>重复次数(int) — 不直接绑定DataGridView，运行时使用</summary>
        [System.ComponentModel.Browsable(false)]
        public int 重复次数 { get; set; } = 1;

        /// <summary>重复次数显示(string)</summary>
        public string 重复次数显示 { get; set; } = "";

        /// <summary>状态</summary>
        public string 状态 { get; set; } = "未执行";

        /// <summary>
        /// 从步骤列表项创建
        /// </summary>
        public static 脚本列表行 从步骤列表项(WebAction.流程.步骤列表项 项)
        {
            // Copies display fields from the step item; 重复次数 keeps the int used at run time, while
            // 重复次数显示 holds its text form for the grid. A step item that is not enabled starts with
            // status "已禁用" instead of "未执行", and every row starts selected.
            return new 脚本列表行
            {
                选择 = true,
                编号 = 项.编号,
                序号 = 项.序号,
                执行名称 = 项.执行名称,
                路径 = 项.路径摘要,
                数据 = 项.数据摘要,
                延时 = 项.延时ms,
                重复次数 = 项.重复次数,
                重复次数显示 = 项.重复次数.ToString(),
                状态 = 项.已启用 ? "未执行" : "已禁用"
            };
        }
    }

    #endregion
}
