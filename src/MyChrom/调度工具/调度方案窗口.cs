/*
 * Window for editing and running schedule plans. A plan is a named list of tasks, and each task
 * combines a script, an optional product and article, a cache folder, a proxy, a fingerprint and a
 * run count. Plans are listed, loaded, saved, renamed and deleted through 调度任务存储. Each list row
 * keeps its task object in Tag, so checkbox changes write straight back to the task. Running a
 * plan wraps its tasks in an 执行中方案, registers it with 调度中心 and hands it to a 调度器 whose start
 * callback opens a browser tab for the task. Status changes arrive through 调度中心's event and are
 * marshalled onto the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using MyChrom.Entity;
using MyChrom.Tool.LicenseSystem;
using 网页自动化助手.代理IP;
using 网页自动化助手.动作;
using 网页自动化助手.浏览器指纹;

namespace MyChrom.调度工具
{
    /// <summary>
    /// 调度方案窗口：方案的新建、保存、加载、重命名、删除（Data\调度任务）；由项目、产品、文章与缓存、代理、指纹组成任务；
    /// 用调度器执行（每个任务一个浏览器标签和执行器），经调度中心显示各任务状态，可停止单个任务或整个方案
    /// </summary>
    public class 调度方案窗口 : Form
    {
        /// <summary>
        /// Index of the 状态 sub-item. The nine columns added in the constructor put 状态 last, at
        /// index 8, and the row arrays in 显示方案 follow the same order.
        /// </summary>
        private const int 状态列 = 8;
        private readonly SharpBrowser.MainForm _主窗口;
        private readonly ListBox list方案 = new ListBox { Name = "list方案", Dock = DockStyle.Left, Width = 180 };
        private readonly ListView list任务 = new ListView { Name = "list任务", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, GridLines = true, CheckBoxes = true };
        private readonly Sunny.UI.UITextBox txt方案名称 = new Sunny.UI.UITextBox { Name = "txt方案名称", Watermark = "方案名称", Size = new Size(180, 30) };
        private readonly Sunny.UI.UIComboBox cmb项目类型 = 下拉("项目类型"), cmb脚本分类 = 下拉("脚本分类"), cmb执行脚本 = 下拉("执行脚本"),
            cmb产品分类 = 下拉("产品分类"), cmb产品名称 = 下拉("产品名称"), cmb文章分类 = 下拉("文章分类"), cmb文章二级分类 = 下拉("文章二级分类"),
            cmb缓存 = 下拉("缓存"), cmb代理 = 下拉("代理"), cmb指纹 = 下拉("指纹");
        private readonly NumericUpDown num执行数量 = new NumericUpDown { Name = "执行数量", Minimum = 1, Maximum = 9999, Width = 70 };
        /// <summary>
        /// The plan being edited. It is replaced by 新建 and by loading a plan, and it is changed in
        /// place when tasks are added or removed.
        /// </summary>
        private 调度方案 _方案 = new 调度方案();
        /// <summary>
        /// The run started last from this window, or null. It is kept after the run ends, so 停止方案
        /// and the status filter still refer to its ID.
        /// </summary>
        private 执行中方案 _运行;

        public 调度方案窗口(SharpBrowser.MainForm 主窗口)
        {
            _主窗口 = 主窗口;
            Text = "调度方案";
            ClientSize = new Size(1100, 600);
            foreach (var 列 in new[] { "任务", "脚本", "产品", "文章", "缓存", "代理", "指纹", "次数", "状态" })
                list任务.Columns.Add(列, 列 == "状态" ? 140 : 110);
            list任务.ItemChecked += (s, e) => ((调度任务)e.Item.Tag).已启用 = e.Item.Checked;
            list方案.SelectedIndexChanged += (s, e) => { if (list方案.SelectedItem is string 名称) 加载方案(名称); };
            // The cascading combos refill the dependent list whenever the parent selection
            // changes. The chains are: project type → script category → script, product category →
            // product, and article category → secondary category.
            cmb项目类型.SelectedIndexChanged += (s, e) => 填充(cmb脚本分类, 项目管理Api.GetAll二级分类(cmb项目类型.Text));
            cmb脚本分类.SelectedIndexChanged += (s, e) => 填充(cmb执行脚本, 项目管理Api.GetAll项目(cmb项目类型.Text, cmb脚本分类.Text));
            cmb产品分类.SelectedIndexChanged += (s, e) => 填充(cmb产品名称, 产品Api.GetProductsByCategory(cmb产品分类.Text, null));
            cmb文章分类.SelectedIndexChanged += (s, e) => 填充(cmb文章二级分类, ArticleApi.GetCategoriesByCategory(cmb文章分类.Text, null));

            var 操作栏 = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 124 };
            操作栏.Controls.AddRange(new Control[]
            {
                txt方案名称, 按钮("新建", (s, e) => 显示方案(new 调度方案())), 按钮("保存", 保存方案), 按钮("重命名", 重命名方案), 按钮("删除", 删除方案),
                cmb项目类型, cmb脚本分类, cmb执行脚本, cmb产品分类, cmb产品名称, cmb文章分类, cmb文章二级分类, cmb缓存, cmb代理, cmb指纹, num执行数量,
                按钮("添加任务", 添加任务), 按钮("删除任务", 删除任务), 按钮("执行方案", 执行方案), 按钮("停止任务", 停止任务),
                按钮("停止方案", (s, e) => { if (_运行 != null) 调度中心.停止方案(_运行.方案ID); })
            });
            Controls.Add(list任务);
            Controls.Add(list方案);
            Controls.Add(操作栏);

            填充(cmb项目类型, 项目管理Api.GetAll一级分类());
            填充(cmb产品分类, 产品Api.GetAllCategories(null));
            填充(cmb文章分类, ArticleApi.GetAllCategories(null));
            string 缓存根目录 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cache");
            // Each combo starts with an empty entry that means none. The cache choices are the
            // subfolder names under the program's cache folder, or only the empty entry if that
            // folder does not exist.
            填充(cmb缓存, new[] { "" }.Concat(Directory.Exists(缓存根目录) ? Directory.GetDirectories(缓存根目录).Select(Path.GetFileName) : new string[0]));
            // Proxy lines are parsed into objects here so 添加任务 can read SelectedItem as ProxyInfo.
            // The empty string entry becomes null there.
            填充(cmb代理, new object[] { "" }.Concat(代理IP管理.读取代理().Select(ProxyStringParser.Parse)));
            填充(cmb指纹, new object[] { "" }.Concat(指纹选择窗口.读取()));
            刷新方案列表();

            // 调度中心 is static, so the handler is removed on Disposed. Otherwise the event would
            // keep referencing this window after it is closed.
            调度中心.任务状态变化 += 任务状态变化;
            Disposed += (s, e) => 调度中心.任务状态变化 -= 任务状态变化;
        }

        private static Sunny.UI.UIComboBox 下拉(string 名称) =>
            new Sunny.UI.UIComboBox { Name = 名称, Watermark = 名称, DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };

        private static Sunny.UI.UIButton 按钮(string 文字, EventHandler 处理)
        {
            var 按钮 = new Sunny.UI.UIButton { Name = 文字, Text = 文字, Size = new Size(90, 30) };
            按钮.Click += 处理;
            return 按钮;
        }

        private static void 填充(ComboBox 下拉框, IEnumerable<object> 项)
        {
            下拉框.Items.Clear();
            下拉框.Items.AddRange(项.ToArray());
        }

        #region 方案存储

        private void 刷新方案列表()
        {
            list方案.Items.Clear();
            list方案.Items.AddRange(调度任务存储.GetAllScheduleNames().ToArray());
        }

        private void 加载方案(string 名称)
        {
            var 方案 = 调度任务存储.LoadSchedule(名称);
            // A null result from LoadSchedule is treated as a read failure, and the current plan
            // stays on screen.
            if (方案 == null) MessageBox.Show($"方案「{名称}」读取失败。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            else 显示方案(方案);
        }

        private void 显示方案(调度方案 方案)
        {
            _方案 = 方案;
            txt方案名称.Text = 方案.方案名称;
            // Every row is rebuilt from the plan's tasks. UseItemStyleForSubItems = false lets the
            // status cell keep its own colour.
            list任务.Items.Clear();
            foreach (var 任务 in 方案.任务列表)
            {
                // A task without a proxy shows an empty cell. Otherwise the cell shows host:port,
                // without the credentials.
                var 代理 = 任务.代理 == null ? "" : $"{任务.代理.Host}:{任务.代理.Port}";
                list任务.Items.Add(new ListViewItem(new[] { 任务.任务名称, 任务.脚本.ToString(), 任务.产品?.ToString() ?? "", 任务.文章?.ToString() ?? "",
                    任务.缓存.ToString(), 代理, 任务.指纹?.ToString() ?? "", 任务.执行数量.ToString(), 任务.运行状态 })
                { Tag = 任务, Checked = 任务.已启用, UseItemStyleForSubItems = false });
            }
        }

        private void 保存方案(object sender, EventArgs e)
        {
            string 名称 = txt方案名称.Text.Trim();
            if (名称.Length == 0)
            {
                MessageBox.Show("请输入方案名称。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The name typed in the box is written into the plan before saving, so editing the box
            // and then saving stores the plan under that name.
            _方案.方案名称 = 名称;
            if (!调度任务存储.SaveSchedule(_方案)) MessageBox.Show("保存失败。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            刷新方案列表();
        }

        private void 重命名方案(object sender, EventArgs e)
        {
            string 新名称 = txt方案名称.Text.Trim();
            // Renaming needs both a plan selected in the list and a non-empty new name. The new
            // name is copied into the current plan only when storage reports success.
            if (!(list方案.SelectedItem is string 旧名称) || 新名称.Length == 0)
            {
                MessageBox.Show("请先在左侧选择方案，并在方案名称中输入新名称。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (!调度任务存储.RenameSchedule(旧名称, 新名称)) MessageBox.Show("重命名失败。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            else _方案.方案名称 = 新名称;
            刷新方案列表();
        }

        private void 删除方案(object sender, EventArgs e)
        {
            if (!(list方案.SelectedItem is string 名称)) return;
            if (MessageBox.Show($"确定要删除方案「{名称}」吗？", "确认删除", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            调度任务存储.DeleteSchedule(名称);
            刷新方案列表();
        }

        private void 添加任务(object sender, EventArgs e)
        {
            // Only the script is required. An empty product or article secondary category leaves
            // that part null. The empty cache, proxy and fingerprint entries give an empty cache
            // name and a null proxy and fingerprint.
            if (string.IsNullOrEmpty(cmb执行脚本.Text))
            {
                MessageBox.Show("请先选择项目类型、脚本分类和执行脚本。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            _方案.任务列表.Add(new 调度任务
            {
                任务名称 = cmb执行脚本.Text,
                脚本 = new 脚本配置 { 一级分类 = cmb项目类型.Text, 二级分类 = cmb脚本分类.Text, 项目名称 = cmb执行脚本.Text },
                产品 = cmb产品名称.Text.Length == 0 ? null : new 产品配置 { 产品分类 = cmb产品分类.Text, 产品名称 = cmb产品名称.Text },
                文章 = cmb文章二级分类.Text.Length == 0 ? null : new 文章配置 { 一级分类 = cmb文章分类.Text, 二级分类 = cmb文章二级分类.Text },
                缓存 = new 缓存配置 { 缓存名称 = cmb缓存.Text },
                代理 = cmb代理.SelectedItem as ProxyInfo,
                指纹 = cmb指纹.SelectedItem as 指纹配置,
                执行数量 = (int)num执行数量.Value
            });
            显示方案(_方案);
        }

        private void 删除任务(object sender, EventArgs e)
        {
            foreach (ListViewItem 行 in list任务.SelectedItems)
                if (!((调度任务)行.Tag).正在执行中) _方案.任务列表.Remove((调度任务)行.Tag);
            显示方案(_方案);
        }

        #endregion

        #region 执行与状态

        private async void 执行方案(object sender, EventArgs e)
        {
            // Refuses to start while the previous run's scheduler is busy or any of its tasks is
            // still flagged as running.
            if (_运行 != null && (_运行.调度器实例.正在执行 || _运行.任务列表.Any(t => t.正在执行中)))
            {
                MessageBox.Show("方案正在执行中，请先停止。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (_方案.任务列表.Count == 0)
            {
                MessageBox.Show("方案中没有任务。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (_运行 != null) 调度中心.注销(_运行.方案ID);
            // The run holds the same task list object as the plan, so status written to the tasks
            // during the run also shows in the editor.
            _运行 = new 执行中方案 { 方案名称 = _方案.方案名称, 任务列表 = _方案.任务列表 };
            _运行.调度器实例 = new 调度器(this) { 方案ID = _运行.方案ID, 任务启动回调 = 启动任务 };
            调度中心.注册(_运行);
            await _运行.调度器实例.开始执行(_运行.任务列表);
        }

        /// <summary>
        /// 调度器的任务启动回调：以任务的缓存与代理打开浏览器标签，执行器选中任务的脚本、产品、文章后执行 执行数量 遍（多遍须循环执行授权）
        /// </summary>
        private async Task<执行器> 启动任务(调度任务 任务)
        {
            // A run count above 1 is a loop execution and needs the licence check. If the check is
            // denied, the message is shown and null is returned without opening a tab.
            if (任务.执行数量 > 1)
            {
                var 授权 = FeatureLicenseChecker.CanUseLoopExecution();
                if (!授权.Allowed)
                {
                    FeatureLicenseChecker.ShowLicenseLimitMessage(授权.Message);
                    return null;
                }
            }
            var 浏览器 = _主窗口.打开浏览器标签("about:blank",
                任务.缓存.使用独立缓存 ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cache", 任务.缓存.缓存名称) : null, 任务.代理);
            // Opening a browser tab selects the new page, so when this window is embedded as a tab
            // page, that page is selected again.
            if (Parent is TabPage 页 && 页.Parent is TabControl 标签页) 标签页.SelectedTab = 页;
            await 浏览器.WaitForNavigationAsync(TimeSpan.FromSeconds(30)); // 起始页加载完再执行脚本
            var 执行器 = _主窗口.Get当前执行器(浏览器);
            // A missing executor, or a task the executor rejects, ends here with null. The task is
            // then not marked as running.
            if (执行器 == null || !执行器.选择任务(任务)) return null;

            // The plan ID is captured now, so this task's later status still goes to the run it
            // belongs to, even if _运行 is replaced.
            string 方案ID = _运行.方案ID;
            任务.执行器实例 = 执行器;
            任务.正在执行中 = true;
            设置状态(方案ID, 任务, "▶ 执行中", Color.DodgerBlue);
            调度日志.任务执行中(方案ID, 任务.任务名称);
            // Completion is awaited in the background, so the scheduler gets the executor back at
            // once.
            _ = 等待完成(方案ID, 任务, 执行器);
            return 执行器;
        }

        private async Task 等待完成(string 方案ID, 调度任务 任务, 执行器 执行器)
        {
            // The run count is at least 1, even when the task stores 0 or less.
            bool 成功 = await 执行器.开始执行(Math.Max(1, 任务.执行数量));
            调度日志.任务完成(方案ID, 任务.任务名称, 成功);
            // In that case neither the flag reset nor the completed or failed status is applied
            // here.
            if (!任务.正在执行中) return; // 已被停止
            任务.正在执行中 = false;
            任务.执行器实例 = null;
            设置状态(方案ID, 任务, 成功 ? "✔ 已完成" : "✖ 执行失败", 成功 ? Color.Green : Color.Red);
        }

        /// <summary>
        /// Stores the text on the task and broadcasts it through 调度中心. The list row is not touched
        /// here; 任务状态变化 updates it.
        /// </summary>
        private static void 设置状态(string 方案ID, 调度任务 任务, string 状态, Color 颜色)
        {
            任务.运行状态 = 状态;
            调度中心.广播状态(方案ID, 任务.任务ID, 状态, 颜色);
        }

        private void 停止任务(object sender, EventArgs e)
        {
            foreach (ListViewItem 行 in list任务.SelectedItems)
                if (((调度任务)行.Tag).正在执行中) _运行?.调度器实例.停止单个任务((调度任务)行.Tag);
        }

        private void 任务状态变化(string 方案ID, string 任务ID, string 状态, Color 颜色)
        {
            // Ignores updates for other plans, and any update that comes before the window has a
            // handle or after it is disposed. BeginInvoke needs a created handle and moves the row
            // update onto the UI thread.
            if (方案ID != _运行?.方案ID || IsDisposed || !IsHandleCreated) return;
            BeginInvoke(new Action(() =>
            {
                // Rows are matched by task ID. If the task's row is gone, the update is skipped.
                var 行 = list任务.Items.Cast<ListViewItem>().FirstOrDefault(i => ((调度任务)i.Tag).任务ID == 任务ID);
                if (行 == null) return;
                行.SubItems[状态列].Text = 状态;
                行.SubItems[状态列].ForeColor = 颜色;
            }));
        }

        #endregion
    }
}
