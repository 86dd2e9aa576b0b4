/*
 * Writes categorised log messages to daily files at Logs/<category>/yyyy-MM-dd.log under the
 * application base directory, using a producer-consumer queue. 记录 places entries on a bounded
 * BlockingCollection, and one background task takes them off and appends them to files. 初始化 must
 * run first: it creates the folders, deletes existing .log files, creates the queue and token, and
 * starts the writer. 关闭 stops new entries, waits briefly for the writer to drain, and clears the
 * flag so 初始化 can run again. The category and level enum values serve as indexes into the name and
 * switch arrays.
 */
namespace WebAction.日志工具
{
    /// <summary>
    /// 统一日志管理器
    /// </summary>
    public static class 日志管理器
    {
        // ==================== 静态成员变量 ====================
        
        // 分类名称数组
        private static readonly string[] 分类名称 =
        {
            "system",       // 0-系统
            "license",      // 1-授权
            "network",      // 2-网络
            "browser",      // 3-浏览器
            "execution",    // 4-执行
            "schedule",     // 5-调度
            "data",         // 6-数据
            "debug"         // 7-调试
        };

        // 级别名称
        private static readonly string[] 级别名称 =
        {
            "DEBUG", "INFO", "WARN", "ERROR"
        };

        // 初始化标记
        private static bool 已初始化 = false;
        
        // 日志根目录
        private static string 日志根目录;

        // 异步队列
        private static System.Collections.Concurrent.BlockingCollection<日志条目> 日志队列;
        
        // 写入任务
        private static System.Threading.Tasks.Task 写入任务;
        
        // 取消令牌
        private static System.Threading.CancellationTokenSource 取消令牌源;

        // 分类开关状态（默认：0-系统、1-授权、3-浏览器、4-执行、5-调度 启用；2-网络、6-数据、7-调试 禁用）
        private static readonly bool[] 分类启用状态 = new bool[]
        {
            true,   // 0-系统（默认启用）
            true,   // 1-授权（默认启用）
            false,  // 2-网络（默认禁用）
            true,   // 3-浏览器（默认启用）
            true,   // 4-执行（默认启用）
            true,   // 5-调度（默认启用）
            false,  // 6-数据（默认禁用）
            false   // 7-调试（默认禁用）
        };

        // ==================== 公开方法 ====================
        
        /// <summary>
        /// 初始化日志系统
        /// </summary>
        /// <param name="配置文件路径">配置文件路径（可选）</param>
        /// <returns>是否成功</returns>
        public static bool 初始化(string 配置文件路径 = null)
        {
            // A repeated call returns at once, so old logs are not cleared a second time and no
            // second writer task is started.
            if (已初始化) return true;

            // Any exception, such as a folder that cannot be created, returns false with 已初始化
            // still false, so a later call tries the whole setup again.
            try
            {
                // 设置日志根目录
                日志根目录 = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Logs");
                if (!System.IO.Directory.Exists(日志根目录))
                {
                    System.IO.Directory.CreateDirectory(日志根目录);
                }

                // 创建分类目录
                foreach (var 分类 in 分类名称)
                {
                    // One subfolder is made for each entry in 分类名称, and its position matches the
                    // 日志分类 value used to find it later.
                    var 目录 = System.IO.Path.Combine(日志根目录, 分类);
                    if (!System.IO.Directory.Exists(目录))
                    {
                        System.IO.Directory.CreateDirectory(目录);
                    }
                }

                // 清空历史日志（程序启动时清空）
                清空所有日志();

                // 初始化异步队列
                日志队列 = new System.Collections.Concurrent.BlockingCollection<日志条目>(1000);
                // The writer loop watches this token, so cancelling it ends writing even if
                // entries are still queued.
                取消令牌源 = new System.Threading.CancellationTokenSource();

                // 启动写入任务
                写入任务 = System.Threading.Tasks.Task.Run(() => 后台写入循环());

                // The flag is set only after the writer is running, so 记录 calls made before this
                // point return without queuing anything.
                已初始化 = true;
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 关闭日志系统
        /// </summary>
        public static void 关闭()
        {
            if (!已初始化) return;

            try
            {
                // 取消任务
                日志队列.CompleteAdding();
                // After CompleteAdding the writer drains what is left and then stops. If that
                // takes more than 5 seconds, the token cancels it and the remaining entries are
                // lost.
                取消令牌源.CancelAfter(5000);

                // 等待写入完成；写入任务仍在运行时不释放它在用的队列和令牌
                if (写入任务 == null || 写入任务.Wait(5000))
                {
                    // 释放资源
                    日志队列?.Dispose();
                    // The queue and token are disposed only if the writer ended within the wait.
                    // Otherwise they are left to the still-running task.
                    取消令牌源?.Dispose();
                }

                // The flag is cleared even after a timed-out wait, so a new 初始化 call builds a
                // fresh queue, token and writer.
                已初始化 = false;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="分类">日志分类</param>
        /// <param name="级别">日志级别</param>
        /// <param name="消息">日志消息</param>
        public static void 记录(日志分类 分类, 日志级别 级别, string 消息)
        {
            // Calls made before 初始化, after 关闭, or with a null or empty message are dropped without
            // any error.
            if (!已初始化 || string.IsNullOrEmpty(消息)) return;
            
            // 检查分类是否启用
            if (!分类启用状态[(int)分类]) return;

            // The queue holds at most 1000 entries. When it is full, TryAdd waits up to 100 ms and
            // then drops the entry. Once adding is complete, TryAdd throws, and that exception is
            // swallowed here.
            try
            {
                // The time is taken when 记录 is called, not when the entry is written, so the file
                // date and line time reflect the moment of logging.
                var 条目 = new 日志条目
                {
                    分类 = 分类,
                    级别 = 级别,
                    消息 = 消息,
                    时间 = System.DateTime.Now
                };

                // 尝试添加到队列（最多等待100毫秒）
                日志队列.TryAdd(条目, 100);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// 获取日志统计信息
        /// </summary>
        /// <param name="分类">日志分类</param>
        /// <param name="文件数量">输出文件数量</param>
        /// <param name="磁盘占用">输出磁盘占用字节数</param>
        /// <returns>是否成功</returns>
        public static bool 获取统计(日志分类 分类, out int 文件数量, out long 磁盘占用)
        {
            // Both outputs are zeroed first, so a failed call returns false with 0 and 0.
            文件数量 = 0;
            磁盘占用 = 0;

            try
            {
                // If 初始化 has never run, 日志根目录 is null and Path.Combine throws, which makes this
                // method return false.
                var 目录 = System.IO.Path.Combine(日志根目录, 分类名称[(int)分类]);
                if (!System.IO.Directory.Exists(目录))
                {
                    return true; // 目录不存在视为无文件
                }

                // Only *.log files directly in the category folder are counted. Subfolders are not
                // searched.
                var 文件列表 = System.IO.Directory.GetFiles(目录, "*.log");
                文件数量 = 文件列表.Length;

                foreach (var 文件 in 文件列表)
                {
                    var 信息 = new System.IO.FileInfo(文件);
                    // The total is the sum of file sizes in bytes. For example, files of 1200 and
                    // 300 bytes give 文件数量 2 and 磁盘占用 1500.
                    磁盘占用 += 信息.Length;
                }

                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 清空指定分类的日志
        /// </summary>
        /// <param name="分类">日志分类</param>
        /// <returns>是否成功</returns>
        public static bool 清空日志(日志分类 分类)
        {
            try
            {
                var 目录 = System.IO.Path.Combine(日志根目录, 分类名称[(int)分类]);
                if (!System.IO.Directory.Exists(目录))
                {
                    return true; // 目录不存在视为成功
                }

                // 删除所有.log文件
                var 文件列表 = System.IO.Directory.GetFiles(目录, "*.log");
                foreach (var 文件 in 文件列表)
                {
                    // The first delete that fails ends the loop and returns false, leaving the
                    // remaining files in place. 清空所有日志 instead skips failed deletes.
                    System.IO.File.Delete(文件);
                }

                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 清空所有日志
        /// </summary>
        private static void 清空所有日志()
        {
            try
            {
                // This runs inside 初始化 before the writer starts, so no queued write is appending
                // to these files while they are removed.
                foreach (var 分类 in 分类名称)
                {
                    var 目录 = System.IO.Path.Combine(日志根目录, 分类);
                    if (System.IO.Directory.Exists(目录))
                    {
                        var 文件列表 = System.IO.Directory.GetFiles(目录, "*.log");
                        foreach (var 文件 in 文件列表)
                        {
                            try
                            {
                                System.IO.File.Delete(文件);
                            }
                            catch
                            {
                                // 忽略删除失败
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// 刷新缓冲区（强制写入）
        /// </summary>
        public static void 刷新()
        {
            // 队列模式下数据已立即进入队列，无需额外处理
            // 后台写入线程会自动处理
        }

        /// <summary>
        /// 设置分类开关
        /// </summary>
        /// <param name="分类">日志分类</param>
        /// <param name="启用">是否启用</param>
        public static void 设置分类开关(日志分类 分类, bool 启用)
        {
            // The array is shared and not locked. A change affects later 记录 calls only, and
            // entries already queued are still written. A value outside 0–7 throws
            // IndexOutOfRangeException.
            分类启用状态[(int)分类] = 启用;
        }

        /// <summary>
        /// 获取分类开关状态
        /// </summary>
        /// <param name="分类">日志分类</param>
        /// <returns>是否启用</returns>
        public static bool 获取分类开关(日志分类 分类)
        {
            return 分类启用状态[(int)分类];
        }

        // ==================== 内部方法 ====================
        
        /// <summary>
        /// 后台写入循环
        /// </summary>
        private static void 后台写入循环()
        {
            try
            {
                // The enumeration blocks until an entry arrives. It ends normally once adding is
                // complete and the queue is empty, or with OperationCanceledException when the
                // token fires.
                foreach (var 条目 in 日志队列.GetConsumingEnumerable(取消令牌源.Token))
                {
                    // Entries are written one at a time, in queue order, on this single task, so
                    // lines from different callers never interleave within a file.
                    写入日志文件(条目);
                }
            }
            catch (System.OperationCanceledException)
            {
                // 正常取消
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// 写入日志文件
        /// </summary>
        private static void 写入日志文件(日志条目 条目)
        {
            try
            {
                // 构建目录路径
                var 目录路径 = System.IO.Path.Combine(日志根目录, 分类名称[(int)条目.分类]);
                
                // 构建文件名：日期.log
                var 日期 = 条目.时间.ToString("yyyy-MM-dd");
                // The file name comes from the entry's own date, so entries logged on either side
                // of midnight go to separate files.
                var 文件名 = $"{日期}.log";
                var 文件路径 = System.IO.Path.Combine(目录路径, 文件名);
                
                // 构建日志行：[HH:mm:ss.fff] [级别] 消息
                var 时间部分 = 条目.时间.ToString("HH:mm:ss.fff");
                // The level text is looked up by enum value, so the order of 级别名称 must match 日志级别.
                var 级别文本 = 级别名称[(int)条目.级别];
                // A line looks like "[14:03:07.045] [WARN] message". The line ends with "\n" on
                // every platform.
                var 行内容 = $"[{时间部分}] [{级别文本}] {条目.消息}\n";
                
                // 追加写入文件
                System.IO.File.AppendAllText(文件路径, 行内容, System.Text.Encoding.UTF8);
            }
            catch (System.Exception)
            {
            }
        }

        // ==================== 日志条目结构 ====================
        
        /// <summary>
        /// 日志条目结构
        /// </summary>
        private class 日志条目
        {
            /// <summary>
            /// Carries one message from 记录 to the writer task, with all values fixed when it is
            /// queued.
            /// </summary>
            public 日志分类 分类 { get; set; }
            public 日志级别 级别 { get; set; }
            public string 消息 { get; set; }
            public System.DateTime 时间 { get; set; }
        }

        // ==================== 日志分类枚举 ====================
        
        /// <summary>
        /// 日志分类（8个）
        /// </summary>
        public enum 日志分类
        {
            /// <summary>
            /// These numbers are indexes into 分类名称 and 分类启用状态. Renumbering or reordering them sends
            /// entries to another folder or switch.
            /// </summary>
            系统 = 0,      // system
            授权 = 1,      // license
            网络 = 2,      // network（默认禁用）
            浏览器 = 3,    // browser
            执行 = 4,      // execution
            调度 = 5,      // schedule
            数据 = 6,      // data
            调试 = 7       // debug
        }

        // ==================== 日志级别枚举 ====================
        
        /// <summary>
        /// 日志级别
        /// </summary>
        public enum 日志级别
        {
            /// <summary>
            /// These numbers are indexes into 级别名称 and must stay in the range 0–3.
            /// </summary>
            调试 = 0,      // DEBUG
            信息 = 1,      // INFO
            警告 = 2,      // WARN
            错误 = 3       // ERROR
        }
    }
}
