/*
 * Initialises the log manager, writes one info entry and closes it, then expects that entry in
 * today's system log file under Logs.
 */
using WebAction.日志工具;

namespace WebAutomationHelper.Tests
{
    public class 日志Tests
    {
        [Fact]
        public void 启动日志写入Logs目录()
        {
            Assert.True(日志管理器.初始化());
            系统日志.信息("测试启动");
            日志管理器.关闭();
            var 文件 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "system", DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            Assert.Contains("[INFO] 测试启动", File.ReadAllText(文件));
        }
    }
}
