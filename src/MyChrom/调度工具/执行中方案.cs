using System;
using System.Collections.Generic;
using System.Linq;

namespace MyChrom.调度工具
{
    /// <summary>
    /// 执行中方案 - 内存中运行的方案快照（仅执行期间存在）
    /// 包含调度器和任务列表的实时状态
    /// </summary>
    public class 执行中方案
    {
        /// <summary>
        /// 方案唯一ID（GUID，用于多方案并行时区分）
        /// </summary>
        public string 方案ID { get; } = Guid.NewGuid().ToString("N");

        /// <summary>
        /// 方案名称
        /// </summary>
        public string 方案名称 { get; set; } = "";

        /// <summary>
        /// 任务列表
        /// </summary>
        public List<调度任务> 任务列表 { get; set; } = new List<调度任务>();

        /// <summary>
        /// 调度器实例（停止方案时通过它停止）
        /// </summary>
        public 调度器 调度器实例 { get; set; }

        /// <summary>
        /// 方案整体启动完成标志
        /// 注意：这不表示任务已完成
        /// </summary>
        public bool 已启动完成 { get; set; }

        /// <summary>
        /// 方案开始执行的时间
        /// </summary>
        public DateTime 开始时间 { get; } = DateTime.Now;

        public override string ToString()
        {
            // This counts tasks still flagged as running, e.g. 2 running after start gives
            // "执行中2个".
            int 执行数 = 任务列表.Count(t => t.正在执行中);
            // Until launch finishes the text is "启动中" whatever the task states are.
            string 状态 = 已启动完成 ? (执行数 > 0 ? $"执行中{执行数}个" : "已完成") : "启动中";
            return $"{方案名称}（{开始时间:HH:mm:ss} · {状态}）";
        }
    }
}
