/*
 * Keeps a process-wide table of running plans, keyed by plan ID and guarded by one lock, and
 * relays status from schedulers to subscribed panels through two static events. Broadcasts for an
 * unregistered ID still raise the event but change no task state. Readers get either one plan or a
 * list copied under the lock. Both events are raised after the lock is released, on whatever
 * thread made the broadcast.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace MyChrom.调度工具
{
    /// <summary>
    /// 调度中心 - 管理所有同时执行的调度工作线
    /// 支持多方案并行执行，各面板通过事件 + 状态表获取当前执行状态
    /// </summary>
    public static class 调度中心
    {
        /// <summary>
        /// Keyed by 方案ID; registering the same ID again replaces the earlier entry.
        /// </summary>
        private static readonly Dictionary<string, 执行中方案> _执行表 = new Dictionary<string, 执行中方案>();
        /// <summary>
        /// Single lock for every read and write of _执行表, since schedulers broadcast from pool
        /// threads while panels read from the UI thread.
        /// </summary>
        private static readonly object _锁 = new object();

        /// <summary>
        /// 任何方案内任务的状态变化时触发（用于更新对应方案的列表文字/颜色）
        /// 参数：方案ID, 任务ID, 状态文字, 颜色
        /// </summary>
        public static event Action<string, string, string, System.Drawing.Color> 任务状态变化;

        /// <summary>
        /// 任何方案启动完成（所有任务均退出线程）时触发
        /// </summary>
        public static event Action<string> 方案启动完成;

        /// <summary>
        /// 注册一个执行中的方案
        /// </summary>
        public static void 注册(执行中方案 方案)
        {
            lock (_锁)
            {
                _执行表[方案.方案ID] = 方案;
            }
        }

        /// <summary>
        /// 注销一个执行中的方案
        /// </summary>
        public static void 注销(string 方案ID)
        {
            lock (_锁)
            {
                _执行表.Remove(方案ID);
            }
        }

        /// <summary>
        /// 停止一个方案中所有任务
        /// </summary>
        public static void 停止方案(string 方案ID)
        {
            执行中方案 方案;
            lock (_锁)
            {
                // Only the lookup is locked; the scheduler is stopped after the lock is released,
                // so stopping tasks and raising status events does not hold it.
                _执行表.TryGetValue(方案ID, out 方案);
            }
            if (方案 == null) return;

            方案.调度器实例?.停止执行();
        }

        /// <summary>
        /// 获取当前所有执行中方案的快照列表
        /// </summary>
        public static List<执行中方案> 获取执行中列表()
        {
            lock (_锁)
            {
                // ToList copies the values so callers can enumerate while other threads add or
                // remove plans; the plan objects themselves are shared references.
                return _执行表.Values.ToList();
            }
        }

        /// <summary>
        /// 获取指定方案
        /// </summary>
        public static 执行中方案 获取(string 方案ID)
        {
            lock (_锁)
            {
                return _执行表.TryGetValue(方案ID, out var 方案) ? 方案 : null;
            }
        }

        /// <summary>
        /// 当前是否有任何方案正在执行
        /// </summary>
        public static bool 有方案 { get { lock (_锁) { return _执行表.Count > 0; } } }

        // ==================== 内部工具：从指定方案查任务并触发事件 ====================

        /// <summary>
        /// 从指定方案中查找任务并广播状态变化事件
        /// 由调度器的 更新状态 方法调用
        /// </summary>
        internal static void 广播状态(string 方案ID, string 任务ID, string 状态, System.Drawing.Color 颜色)
        {
            lock (_锁)
            {
                if (_执行表.TryGetValue(方案ID, out var 方案))
                {
                    // Matches by 任务ID; only the first match is updated, and an unknown ID leaves
                    // the list unchanged.
                    var 任务 = 方案.任务列表.FirstOrDefault(t => t.任务ID == 任务ID);
                    if (任务 != null) 任务.运行状态 = 状态;
                }
            }
            // Raised even when the plan or task was not found, so subscribers filter by 方案ID
            // themselves; handlers run on the broadcasting thread.
            任务状态变化?.Invoke(方案ID, 任务ID, 状态, 颜色);
        }

        /// <summary>
        /// 广播方案整体启动完成信号（由调度器的执行流程调用）
        /// </summary>
        internal static void 广播启动完成(string 方案ID)
        {
            lock (_锁)
            {
                if (_执行表.TryGetValue(方案ID, out var 方案))
                    方案.已启动完成 = true;
            }
            // Like 广播状态, the event fires even if the plan was already unregistered and no flag was
            // set.
            方案启动完成?.Invoke(方案ID);
        }
    }
}
