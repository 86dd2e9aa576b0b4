/*
 * Starts a plan's enabled tasks one after another, 600 ms apart, each on a pool thread that asks
 * the UI thread through 任务启动回调 to create its executor, then waits for all those start-ups. Each
 * status change goes to 调度中心 under 方案ID and to this instance's own callback on the control's
 * thread. 停止执行 cancels further launches and stops the tasks that 调度中心 lists as running for this
 * plan, so the plan must be registered there for running tasks to be reached. After the launch
 * loop, the finally block clears the running flag, logs completion, broadcasts start-up completion
 * when an ID is set and calls 完成回调 with true.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Forms;

namespace MyChrom.调度工具
{
    /// <summary>
    /// 调度器 - 负责依次启动并并发执行多个调度任务
    /// </summary>
    public class 调度器
    {
        /// <summary>
        /// volatile because 正在执行 may be read from other threads while 开始执行 changes it.
        /// </summary>
        private volatile bool _正在执行;
        /// <summary>
        /// Replaced on each run; calling 停止执行 before any run finds it null and only stops tasks.
        /// </summary>
        private CancellationTokenSource _取消源;
        /// <summary>
        /// Control whose thread runs the start callback and all UI callbacks; the constructor
        /// throws on null.
        /// </summary>
        private readonly Control _ui;

        /// <summary>
        /// 方案ID（由调度中心分配，用于跨线程广播状态变化）
        /// </summary>
        public string 方案ID { get; set; } = "";

        /// <summary>
        /// 是否正在执行
        /// </summary>
        public bool 正在执行 => _正在执行;

        /// <summary>
        /// 任务状态变化回调（任务ID, 状态文字, 颜色）
        /// </summary>
        public Action<string, string, System.Drawing.Color> 任务状态回调 { get; set; }

        /// <summary>
        /// 调度完成回调
        /// </summary>
        public Action<bool> 完成回调 { get; set; }

        /// <summary>
        /// 任务启动回调（参数: 任务, 返回: 执行器 或 null）
        /// </summary>
        public Func<调度任务, Task<网页自动化助手.动作.执行器>> 任务启动回调 { get; set; }

        public 调度器(Control ui)
        {
            _ui = ui ?? throw new ArgumentNullException(nameof(ui));
        }

        /// <summary>
        /// 依次启动任务列表中的任务
        /// </summary>
        public async Task 开始执行(List<调度任务> 任务列表)
        {
            // A second call while a run is active returns at once instead of starting the list
            // again.
            if (_正在执行) return;
            // Without a start callback nothing can create executors, so the call returns before
            // any logging, broadcast or completion callback.
            if (任务启动回调 == null) return;

            _正在执行 = true;
            _取消源 = new CancellationTokenSource();

            // 获取方案名称用于日志输出
            string 方案名称 = 调度中心.获取(方案ID)?.方案名称 ?? 方案ID;

            调度日志.分隔线();
            调度日志.方案开始(方案名称, 方案ID);

            try
            {
                // 跳过未启用的任务
                var 启用任务 = 任务列表.Where(t => t.已启用).ToList();
                // Disabled tasks are marked skipped before any enabled task starts, so their
                // status appears at once.
                var 跳过任务 = 任务列表.Where(t => !t.已启用).ToList();

                foreach (var 任务 in 跳过任务)
                {
                    更新状态(任务, "⏭ 已跳过", System.Drawing.Color.Gray);
                    调度日志.任务跳过(方案ID, 任务.任务名称);
                }

                var 任务集合 = new List<Task>();

                foreach (var 任务 in 启用任务)
                {
                    // After a stop, the remaining enabled tasks are marked cancelled and not
                    // launched; tasks already launched keep running.
                    if (_取消源.Token.IsCancellationRequested)
                    {
                        更新状态(任务, "⏹ 已取消", System.Drawing.Color.Gray);
                        调度日志.任务取消(方案ID, 任务.任务名称);
                        continue;
                    }

                    更新状态(任务, "⏳ 启动中...", System.Drawing.Color.DodgerBlue);
                    调度日志.任务启动(方案ID, 任务.任务名称);

                    var 当前任务 = 任务;

                    var 运行任务 = Task.Run(async () =>
                    {
                        网页自动化助手.动作.执行器 执行器 = null;
                        try
                        {
                            // Without a window handle the callback is not called, so the task is
                            // reported as a start failure below.
                            if (_ui.IsHandleCreated)
                            {
                                // On the pool thread InvokeRequired is normally true, so the
                                // callback runs on the UI thread through InvokeAsync and its task
                                // is awaited here.
                                if (_ui.InvokeRequired)
                                    执行器 = await _ui.InvokeAsync(() => 任务启动回调(当前任务));
                                else
                                    执行器 = await 任务启动回调(当前任务);
                            }
                        }
                        catch (Exception ex)
                        {
                            调度日志.错误(方案ID, 当前任务.任务名称, "任务执行异常", ex);
                        }

                        // A null executor, whether returned by the callback or left by a missing
                        // handle or an exception, marks the task failed; a non-null one gets no
                        // status change here.
                        if (执行器 == null)
                        {
                            当前任务.正在执行中 = false;
                            更新状态(当前任务, "⚠ 启动失败", System.Drawing.Color.Orange);
                            调度日志.任务失败(方案ID, 当前任务.任务名称,
                                "任务启动回调返回 null（脚本不存在或 Tab 创建失败）");
                        }
                    });

                    任务集合.Add(运行任务);

                    // 顺序启动任务，每个任务之间间隔 600ms
                    if (启用任务.IndexOf(任务) < 启用任务.Count - 1)
                    {
                        // No pause follows the last enabled task, e.g. three enabled tasks give
                        // two 600 ms waits, so the third is launched about 1.2 s after the first.
                        await Task.Delay(600);
                    }
                }

                // Waits only for each task's start-up step, not for the executors' later work.
                await Task.WhenAll(任务集合);
            }
            catch (Exception ex)
            {
                调度日志.错误(方案ID, "-", "调度器异常", ex);
            }
            finally
            {
                // Cleared first so a new run can start even if the logging or callbacks below
                // throw.
                _正在执行 = false;
                调度日志.方案完成(方案ID, 方案名称);

                // 广播启动完成
                if (!string.IsNullOrEmpty(方案ID))
                    调度中心.广播启动完成(方案ID);

                // Passes true whether the tasks started, failed or were cancelled.
                安全调用UI(() => 完成回调?.Invoke(true));
            }
        }

        /// <summary>
        /// 停止调度
        /// </summary>
        public void 停止执行()
        {
            // Stops the launch loop from starting more tasks; the token is not passed into
            // start-ups already running.
            _取消源?.Cancel();

            // 通过方案ID找方案，再遍历其任务停止
            if (!string.IsNullOrEmpty(方案ID))
            {
                var 方案 = 调度中心.获取(方案ID);
                if (方案 != null)
                {
                    // ToList fixes the set of running tasks before 停止单个任务 resets 正在执行中 on each of
                    // them.
                    foreach (var 任务 in 方案.任务列表.Where(t => t.正在执行中).ToList())
                        停止单个任务(任务);
                }
            }
        }

        /// <summary>
        /// 停止单个任务
        /// </summary>
        public void 停止单个任务(调度任务 任务)
        {
            try
            {
                if (任务.执行器实例 != null)
                {
                    // An error from one executor is swallowed so the task is still marked stopped
                    // and cleared.
                    try { 任务.执行器实例.Stop执行程序化(); }
                    catch { }
                }
                任务.正在执行中 = false;
                // With the reference cleared, a second stop skips the executor and only resets the
                // status.
                任务.执行器实例 = null;
                更新状态(任务, "⏹ 已停止", System.Drawing.Color.Gray);
            }
            catch { }
        }

        /// <summary>
        /// 更新状态（通过方案ID广播到调度中心，各面板通过事件接收）
        /// </summary>
        private void 更新状态(调度任务 任务, string 状态, System.Drawing.Color 颜色)
        {
            // Set directly as well, so the status is kept even when 方案ID is empty or the plan is
            // not registered.
            任务.运行状态 = 状态;

            // 广播到调度中心（方案ID 用于路由到正确的方案列表）
            if (!string.IsNullOrEmpty(方案ID))
                调度中心.广播状态(方案ID, 任务.任务ID, 状态, 颜色);

            // 同时回调调度器自身
            安全调用UI(() => 任务状态回调?.Invoke(任务.任务ID, 状态, 颜色));
        }

        /// <summary>
        /// 在 UI 线程上执行操作
        /// </summary>
        private void 安全调用UI(Action action)
        {
            // Without a handle the action is dropped, and exceptions from the action or from
            // Invoke are swallowed.
            if (action == null) return;
            try
            {
                if (_ui.IsHandleCreated)
                {
                    // Invoke blocks the calling pool thread until the UI thread has run the
                    // action.
                    if (_ui.InvokeRequired) _ui.Invoke(action);
                    else action();
                }
            }
            catch { }
        }
    }

    /// <summary>
    /// UI 线程调用扩展方法
    /// </summary>
    internal static class ControlExtensions
    {
        public static Task<T> InvokeAsync<T>(this Control control, Func<Task<T>> func)
        {
            var tcs = new TaskCompletionSource<T>();
            // Invoke returns once the async lambda reaches its first await, so the result arrives
            // through the TaskCompletionSource; code after that await resumes on the UI thread's
            // synchronization context.
            control.Invoke(new Action(async () =>
            {
                try
                {
                    var result = await func();
                    tcs.SetResult(result);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            }));
            // The task completes with the callback's result or faults with its exception.
            return tcs.Task;
        }
    }
}
