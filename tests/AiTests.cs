/*
 * Runs the program's AI paths against AiStandInServer on this machine: DeepSeekApi, the two model
 * editors, AiHelper's local-AI calls, the 字符AI处理 rule and AI steps run in an 执行器. xUnit builds a
 * new instance for each test, so each test gets its own temporary folder, a fresh server and a
 * Config.ini inside that folder that holds the server's address as the DeepSeek base URL.
 * OLLAMA_HOST points at the same server. The API key is absent until a test writes it. Dispose
 * stops the server, puts the static config path back, clears the variable and deletes the folder.
 */
using System.Net.Http;
using AiServer;
using MyChrom.Entity;
using MyChrom.Tool.Ai;
using WebAction.流程;
using 网页自动化助手.动作;
using WebAction.实体类.数据获取;
using Newtonsoft.Json;
using WebAction.数据处理;
using 网页自动化助手.Tool;
using 网页自动化助手.插件.Ai;

namespace WebAutomationHelper.Tests
{
    public class AiTests : IDisposable
    {
        private const string 密钥 = "sk-standin-0001";
        /// <summary>
        /// Serves ds-a and ds-b in this order, the lists the model tests expect back.
        /// </summary>
        private readonly AiStandInServer _服务 = new AiStandInServer(密钥, "ds-a", "ds-b");
        private readonly string _目录 = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The path is static and shared by the whole process. It is saved here because the
        /// IniConfig constructor below repoints it, and Dispose restores it.
        /// </summary>
        private readonly string _原路径 = IniConfig.path;

        public AiTests()
        {
            Directory.CreateDirectory(Path.Combine(_目录, "Data"));
            // 与程序相同的 Windows 写法：Data\Config.ini
            new IniConfig(Path.Combine(_目录, @"Data\Config.ini"));
            IniConfig.IniWriteValue("deepseekapi", "baseurl", _服务.Url);
            Environment.SetEnvironmentVariable("OLLAMA_HOST", _服务.Url);
        }

        public void Dispose()
        {
            _服务.Dispose();
            IniConfig.path = _原路径;
            // Clears the variable rather than restoring whatever value it had before.
            Environment.SetEnvironmentVariable("OLLAMA_HOST", null);
            Directory.Delete(_目录, true);
        }

        [Fact]
        public void IniConfig写入后读回()
        {
            IniConfig.IniWriteValue("deepseekapi", "apikey", "sk-old");
            IniConfig.IniWriteValue("其他", "键", "值");
            // This writes the same section and key in other letter case. The lowercase read below
            // returns sk-new, so names match regardless of case and the later write replaces
            // sk-old.
            IniConfig.IniWriteValue("DeepSeekApi", "ApiKey", "sk-new");
            Assert.Equal("sk-new", IniConfig.IniReadValue("deepseekapi", "apikey"));
            Assert.Equal(_服务.Url, IniConfig.IniReadValue("deepseekapi", "baseurl"));
            Assert.Equal("值", IniConfig.IniReadValue("其他", "键"));
            Assert.Equal("", IniConfig.IniReadValue("其他", "无此键"));
            Assert.True(File.Exists(Path.Combine(_目录, "Data", "Config.ini")));
        }

        [Fact]
        public async Task DeepSeek按提示词作答并列出模型()
        {
            IniConfig.IniWriteValue("deepseekapi", "apikey", 密钥);
            using var api = new DeepSeekApi();
            Assert.Equal("ds-b:界世 好你", await api.SendMessageAsync("你好 世界", "ds-b"));
            Assert.Equal(new[] { "ds-a", "ds-b" }, await api.GetAvailableModelsAsync());
        }

        [Fact]
        public async Task DeepSeek无密钥时报密钥无效()
        {
            // No key was written, so the request must fail with exactly this message.
            using var api = new DeepSeekApi();
            var ex = await Assert.ThrowsAsync<InvalidApiKeyException>(() => api.SendMessageAsync("你好", "ds-a"));
            Assert.Equal("API Key无效，请检查并更新您的API密钥", ex.Message);
        }

        [Fact]
        public async Task DeepSeek余额不足不被包装()
        {
            IniConfig.IniWriteValue("deepseekapi", "apikey", 密钥);
            _服务.Balance = 0;
            using var api = new DeepSeekApi();
            await Assert.ThrowsAsync<InsufficientBalanceException>(() => api.SendMessageAsync("你好", "ds-a"));
        }

        [Fact]
        public async Task DeepSeek发过请求后更新配置仍可作答()
        {
            IniConfig.IniWriteValue("deepseekapi", "apikey", 密钥);
            using var api = new DeepSeekApi();
            Assert.Equal("ds-a:cba", await api.SendMessageAsync("abc", "ds-a"));
            // The config is changed only after one request has gone out, and the second request
            // must still be answered.
            var 配置 = api.GetConfig();
            配置.Timeout = TimeSpan.FromSeconds(30);
            api.UpdateConfig(配置);
            Assert.Equal("ds-b:fed", await api.SendMessageAsync("def", "ds-b"));
        }

        [Fact]
        public void 模型选择器列出替身的模型()
        {
            IniConfig.IniWriteValue("deepseekapi", "apikey", 密钥);
            object deepSeek = null, 本地 = null;
            var 界面 = new Thread(() =>
            {
                // 属性网格在界面线程上调用编辑器；定时器替用户按下对话框的确定
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                using var 定时器 = new System.Windows.Forms.Timer { Interval = 200 };
                // Every 200 ms, each open form gets DialogResult OK, which ends the editors' modal
                // dialogs without a user. ToList copies OpenForms first because closing forms
                // changes it.
                定时器.Tick += (s, e) => Application.OpenForms.Cast<Form>().ToList().ForEach(f => f.DialogResult = DialogResult.OK);
                定时器.Start();
                deepSeek = new DeepSeekModelEditor().EditValue(null, null, "ds-b");
                本地 = new OllamaModelEditor().EditValue(null, null, "");
            }) { IsBackground = true };
            界面.SetApartmentState(ApartmentState.STA);
            界面.Start();
            Assert.True(界面.Join(20000));
            Assert.Equal("ds-b", deepSeek);
            Assert.Equal("ds-a", 本地);
        }

        [Fact]
        public async Task 本地AI列出模型并作答()
        {
            Assert.Equal(new[] { "ds-a", "ds-b" }, await AiHelper.GetInstalledOllamaModelNames());
            Assert.Equal("ds-a:cba", await AiHelper.Go("ds-a", "abc"));
            var ex = await Assert.ThrowsAsync<HttpRequestException>(() => AiHelper.Go("无此模型", "abc"));
            Assert.Contains("model '无此模型' not found", ex.Message);
        }

        [Fact]
        public void 字符AI处理规则按接口调用DeepSeek或本地AI()
        {
            using var 服务 = new AiStandInServer(密钥, "deepseek-chat", "qwen");
            IniConfig.IniWriteValue("deepseekapi", "baseurl", 服务.Url);
            IniConfig.IniWriteValue("deepseekapi", "apikey", 密钥);
            Environment.SetEnvironmentVariable("OLLAMA_HOST", 服务.Url);
            // Loads a single 字符AI处理 rule from its stored form, with AI接口 naming the model and AI指令
            // the instruction, and runs it on two lines of text.
            string 运行(string 接口) => 数据处理执行器.执行(数据处理执行器.从存储对象加载(new List<规则存储对象>
            {
                new 规则存储对象 { 规则名称 = "字符AI处理", 参数JSON = JsonConvert.SerializeObject(new { AI接口 = 接口, AI指令 = "译" }) }
            }), "a\nb");
            // The model name prefixing each answer shows which model the rule used for each AI接口
            // value.
            Assert.Equal("deepseek-chat:b a 译", 运行("deepseek-chat"));
            Assert.Equal("qwen:b a 译", 运行("qwen"));
        }

        [Fact]
        public void 两个AI步骤在执行器中作答_无密钥时DeepSeek步骤失败()
        {
            // A random six-character suffix keeps the name unique. The project is stored under
            // Application.StartupPath, not the temporary folder, so the finally block deletes it
            // there.
            string 一级 = "AI测试" + Guid.NewGuid().ToString("N").Substring(0, 6), 二级 = "AI", 项目 = "AI脚本";
            Assert.Null(项目管理Api.Create项目WithDatabase(一级, 二级, 项目, 项目 + ".db"));
            try
            {
                // Step 1 asks DeepSeek with ds-b and step 2 asks the local AI with ds-a. Each
                // saves its answer to its own temporary variable with no delay.
                Assert.True(步骤存储Api.新增步骤(一级, 二级, 项目, new 步骤包装 { 序号 = 1, 动作 = new DeepSeek获取数据 { AI模型 = "ds-b", 提示词 = "你好 世界", 保存到变量 = "[临时变量1]", 延时ms = 0 } }) > 0);
                Assert.True(步骤存储Api.新增步骤(一级, 二级, 项目, new 步骤包装 { 序号 = 2, 动作 = new 本地AI获取数据 { AI模型 = "ds-a", 提示词 = "abc", 保存到变量 = "[临时变量2]", 延时ms = 0 } }) > 0);
                (List<string> 状态, Dictionary<string, object> 变量, string 日志) 运行()
                {
                    (List<string>, Dictionary<string, object>, string) 结果 = default;
                    界面Helper.运行(() => new Form { Width = 1200, Height = 400, Controls = { new 执行器(null) { Dock = DockStyle.Fill } } }, async 窗体 =>
                    {
                        var e = (执行器)窗体.Controls[0];
                        // Single throws unless exactly one control inside the executor has this
                        // Name.
                        T 控件<T>(string 名称) where T : Control => (T)e.Controls.Find(名称, true).Single();
                        控件<ComboBox>("项目类型").SelectedItem = 一级;
                        控件<ComboBox>("脚本分类").SelectedItem = 二级;
                        控件<ComboBox>("执行脚本").SelectedItem = 项目;
                        try
                        {
                            await e.开始执行();
                            // Rows whose first cell is null are skipped, because ToDictionary
                            // would throw on a null key.
                            结果 = (控件<DataGridView>("脚本列表").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["状态"].Value).ToList(),
                                    控件<DataGridView>("Temp_var").Rows.Cast<DataGridViewRow>().Where(r => r.Cells[0].Value != null).ToDictionary(r => (string)r.Cells[0].Value, r => r.Cells[1].Value),
                                    控件<RichTextBox>("执行日志").Text);
                        }
                        finally { 窗体.Close(); }
                    });
                    return 结果;
                }

                var 无密钥 = 运行();
                // Without a key only step 1 is checked. It fails, and the log carries the API's
                // message after the executor's own prefix.
                Assert.Equal("失败", 无密钥.状态[0]);
                Assert.Contains("DeepSeek API Key 无效：API Key无效，请检查并更新您的API密钥", 无密钥.日志);

                IniConfig.IniWriteValue("deepseekapi", "apikey", 密钥);
                var 有密钥 = 运行();
                Assert.Equal(new[] { "成功", "成功" }, 有密钥.状态);
                Assert.Equal("ds-b:界世 好你", 有密钥.变量["[临时变量1]"]);
                Assert.Equal("ds-a:cba", 有密钥.变量["[临时变量2]"]);
            }
            finally { Directory.Delete(Path.Combine(Application.StartupPath, "Data", "项目管理", 一级), true); }
        }
    }
}
