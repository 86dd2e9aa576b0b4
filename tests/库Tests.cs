/*
 * Checks the helper libraries one at a time: file and folder utilities, regex extraction, random
 * picks, hashing and ciphers, encodings, the project SQLite helper and the log-to-control helpers.
 * Each test gets a fresh temp directory created in the constructor and deleted in Dispose.
 */
using System.Data.SQLite;
using System.Drawing;
using System.Text;
using B2BPoster.dll.Helper;
using Maticsoft.DBUtility;
using MyChrom.Tool;
using WebHelper;
using WebHelper.Message;

namespace WebAutomationHelper.Tests
{
    public class 库Tests : IDisposable
    {
        readonly string 目录 = Path.Combine(Path.GetTempPath(), "库Tests_" + Guid.NewGuid().ToString("N"));

        public 库Tests() => Directory.CreateDirectory(目录);

        public void Dispose() => Directory.Delete(目录, true);

        /// <summary>
        /// Sample entity with a string property and a list property, used to show how the file
        /// helpers map properties.
        /// </summary>
        public class 样品
        {
            public string 名称 { get; set; }
            public List<string> 图片 { get; set; }
        }

        [Fact]
        public void 实体按属性存为文本并读回()
        {
            // Each property is written to a file named after it, such as 名称.txt; the list property
            // comes back as its items in order.
            FileHlper.WriteTxtString(new 样品 { 名称 = "手机", 图片 = new List<string> { "a.jpg", "b.jpg" } }, 目录);
            Assert.True(File.Exists(Path.Combine(目录, "名称.txt")));
            var 读回 = FileHlper.GetTxtString(new 样品(), 目录);
            Assert.Equal("手机", 读回.名称);
            Assert.Equal(new[] { "a.jpg", "b.jpg" }, 读回.图片);
        }

        [Fact]
        public void 文本按编码读写()
        {
            var 文件 = Path.Combine(目录, "a.txt");
            FileHlper.WriteStringToFile(文件, "中文");
            Assert.Equal("中文", FileHlper.ReadFile(文件));
            // The file is written in GB2312 and read as GBK, and the blank middle line is dropped
            // from the result.
            File.WriteAllText(文件, "甲\r\n\r\n乙", Encoding.GetEncoding("gb2312"));
            Assert.Equal(new[] { "甲", "乙" }, FileHlper.readFileToListByEncoding(文件, "GBK"));
            // A missing file returns this message string instead of throwing.
            Assert.Equal("不存在相应的目录", FileHlper.ReadFile(文件 + ".无"));
        }

        [Fact]
        public void 提交数据填充()
        {
            var 数据 = "t=%e3%80%90%e5%90%8d%e7%a7%b0%e3%80%91&p=%e3%80%90%e5%9b%be%e7%89%871%e3%80%91";
            // First the percent-encoded placeholders are filled from the entity's properties, then
            // from the picture list; "手 机" is inserted URL-encoded with lowercase hex and the
            // space as "+".
            数据 = FileHlper.ReplaceDataString(new 样品 { 名称 = "手 机" }, 数据);
            Assert.Equal("t=%e6%89%8b+%e6%9c%ba&p=x.jpg", FileHlper.ReplacePicString(new List<string> { "x.jpg" }, 数据));
        }

        [Fact]
        public void 文件夹操作()
        {
            var 源 = Path.Combine(目录, "源");
            Assert.True(FileHlper.FolderCreate(Path.Combine(源, "子")));
            File.WriteAllText(Path.Combine(源, "子", "f.txt"), "12345");
            FileHlper.CopyDir(源, Path.Combine(目录, "副本"));
            // The copy is recursive, so the copy's size is the five bytes of f.txt in the nested
            // folder; GetDir3 lists only the names of immediate subfolders.
            Assert.Equal(5, FileHlper.GetDirectoryLength(Path.Combine(目录, "副本")));
            Assert.Equal(new[] { "子" }, FileHlper.GetDir3(源));
            FileHlper.DeleteFolder(源);
            Assert.False(Directory.Exists(源));
        }

        [Fact]
        public void 网址取域名()
        {
            Assert.Equal("http://a.com/", FileHlper.getDomainByString("http://a.com/x/y?z=1"));
            Assert.Equal("https://a.com/", FileHlper.getDomainByString("https://a.com/x"));
            Assert.Equal("http://a.com:8080/", FileHlper.getDomainByString("a.com:8080/x"));
        }

        [Fact]
        public void 正则提取()
        {
            var html = "<li>一</li><li></li><li>二</li>";
            // Empty matches are skipped, so the blank <li> is left out; with no match at all,
            // GetStringListByRegx returns the single item "-1".
            Assert.Equal(new[] { "一", "二" }, RegxHelper.GetRegexStr1(html, "<li>(.*?)</li>"));
            Assert.Equal("二", RegxHelper.GetBetweenHtml("<p>一</p><b>二</b>", "<b>", "</b>"));
            Assert.Equal(new[] { "-1" }, RegxHelper.GetStringListByRegx(html, "<x>(.*?)</x>"));
        }

        [Fact]
        public void 链接列表与键值()
        {
            var html = "<a href=\"http://a.com/x\">甲</a><a href='http://b.com/xx'>乙</a><a href=\"/rel\">丙</a><a href=\"http://a.com/x\">甲</a>";
            // The relative /rel link does not appear, and the repeated a.com link appears once,
            // after the b.com link.
            Assert.Equal(new[] { "http://b.com/xx", "http://a.com/x" }, RegxHelper.GetRegexStr21(html, RegexString.HttpTag, "url", "text", "b"));
            // The dictionary keeps the first value for a repeated key (a is 1), while
            // GetRegexArges keeps every pair in order.
            var 键值 = RegxHelper.GetRegexStr2("a=1&b=2&a=3", RegexString.postsplite, "key", "val");
            Assert.Equal("1", 键值["a"]);
            Assert.Equal(new[] { "a1", "b2", "a3" }, RegxHelper.GetRegexArges("a=1&b=2&a=3", RegexString.postsplite, "key", "val").Select(a => a.Key + a.Value));
        }

        [Fact]
        public void 标题填入临时标题()
        {
            // The three named groups fill city, keyword and model, which concatenate to the source
            // words without spaces.
            var 标题 = RegxHelper.GetRegexDictionary("北京 手机 X1", @"(?<城市>\S+) (?<关键词>\S+) (?<型号>\S+)");
            Assert.Equal("北京手机X1", 标题.CP_NowGuangChengShi + 标题.CP_NowGuanJianCi + 标题.CP_NowPinXingHao);
        }

        [Fact]
        public void 随机取值()
        {
            var 列表 = new List<string> { "a", "b", "c" };
            Assert.Contains(RandHelper.GetRandFromList(列表), 列表);
            Assert.Equal(列表, RandHelper.getListItems(列表, 5).OrderBy(s => s));
            // GetRandFromNmuber(3,5) only yields 3 or 4, so its upper bound is exclusive.
            Assert.InRange(RandHelper.GetRandFromNmuber(3, 5), 3, 4);
            Assert.InRange(RandHelper.GetRandomNumber(1, 2, 1), 1, 2);
        }

        [Fact]
        public void 哈希与加解密()
        {
            // The 32-character hex digest is lowercase; the 16-character form is characters 8 to
            // 23 of it, and VerifyPassword accepts the uppercase digest.
            Assert.Equal("21232f297a57a5a743894a0e4a801fc3", CryptoHelper.Md5Encrypt("admin"));
            Assert.Equal("7a57a5a743894a0e", CryptoHelper.Md5Encrypt("admin", 16));
            Assert.True(CryptoHelper.VerifyPassword("admin", "218F60A4646382DF68F2993D74C3FB8C"));
            Assert.Equal("中文abc", CryptoHelper.AESDecrypt(CryptoHelper.AESEncrypt("中文abc", "key1"), "key1"));
            Assert.Equal("中文abc", CryptoHelper.DESDecrypt(CryptoHelper.DESEncrypt("中文abc")));
            Assert.Equal("中文abc", CryptoHelper.DESDecrypt(CryptoHelper.DESEncrypt("中文abc", "k"), "k"));
            Assert.Equal("中文abc", CryptoHelper.DESDecryptFixed(CryptoHelper.DESEncryptFixed("中文abc")));
        }

        [Fact]
        public void 编码与压缩()
        {
            // Encoding with gb2312 and decoding with the same name must be symmetric; the
            // overloads without a name must round-trip with each other.
            Assert.Equal("1tDOxA==", CryptoHelper.Base64Encode("gb2312", "中文"));
            Assert.Equal("中文", CryptoHelper.Base64Decode("gb2312", "1tDOxA=="));
            Assert.Equal("中文", CryptoHelper.Base64Decode(CryptoHelper.Base64Encode("中文")));
            Assert.Equal("ab中c d", CryptoHelper.URLDecode(CryptoHelper.UrlEncode("ab中c d", Encoding.UTF8), Encoding.UTF8));
            // Every character becomes %u plus four uppercase hex digits, ASCII included, so 'a'
            // becomes %u0061.
            Assert.Equal("%u4E2D%u0061", CryptoHelper.Escape("中a"));
            Assert.Equal("中a", CryptoHelper.UnEscape("%u4E2D%u0061"));
            Assert.Equal("中文中文中文", CryptoHelper.UnZip(CryptoHelper.Zip("中文中文中文")));
        }

        [Fact]
        public void 项目数据库()
        {
            var 项目 = Path.Combine(目录, "项目");
            // WithProjectDatabase runs the callback against the database created in that folder.
            // ExecuteSqlReturnId gives the new row id 1, and GetMaxID gives max id plus one, so 2.
            // The transaction fails on its second statement and its first insert is rolled back,
            // so the count stays 1. After Vacuum the backup file's size equals the live database
            // size.
            DbHelperSQLite.CreateProjectDatabase(项目);
            Assert.True(DbHelperSQLite.ProjectDatabaseExists(项目));
            DbHelperSQLite.WithProjectDatabase(项目, () =>
            {
                DbHelperSQLite.ExecuteSql("CREATE TABLE 步骤 (id INTEGER PRIMARY KEY, 名称 TEXT)");
                Assert.True(DbHelperSQLite.TableExists("步骤"));
                Assert.Equal(1, DbHelperSQLite.ExecuteSqlReturnId("INSERT INTO 步骤 (名称) VALUES (@n)", new SQLiteParameter("@n", "点击")));
                Assert.Equal(2, DbHelperSQLite.GetMaxID("id", "步骤"));
                Assert.ThrowsAny<Exception>(() => DbHelperSQLite.ExecuteSqlTran(new List<string> { "INSERT INTO 步骤 (名称) VALUES ('输入')", "INSERT INTO 无表 VALUES (1)" }));
                Assert.Equal(1, DbHelperSQLite.GetTableCount("步骤"));
                Assert.Equal("点击", DbHelperSQLite.QueryTable("SELECT 名称 FROM 步骤 WHERE id=@id", new SQLiteParameter("@id", 1)).Rows[0][0]);
                DbHelperSQLite.Vacuum();
                DbHelperSQLite.BackupDatabase(Path.Combine(目录, "备份", "b.db"));
                Assert.Equal(DbHelperSQLite.GetDatabaseSize(), new FileInfo(Path.Combine(目录, "备份", "b.db")).Length);
            });
        }

        [Fact]
        public void 消息显示到控件()
        {
            using var 标签 = new Label();
            using var 文本框 = new RichTextBox();
            using var 表格 = new DataGridView { AllowUserToAddRows = false, ColumnCount = 2, RowCount = 1 };
            using var 日志框 = new Sunny.UI.UIRichTextBox();
            // Reading Handle creates each control's window handle before the log helpers update
            // them.
            _ = 标签.Handle; _ = 文本框.Handle; _ = 表格.Handle; _ = 日志框.Handle;
            LableShow.LogError("错", 标签);
            Assert.Equal(Color.Red, 标签.ForeColor);
            LogShow.LogInfo("好", 标签);
            Assert.Equal("好", 标签.Text);
            LogShowwinform.LogWarning("注意", 文本框);
            Assert.Contains("[警告] 注意", 文本框.Text);
            // Arguments (1, 1) end up in Rows[0].Cells[1], with green text.
            RowShow.LogInfo("完成", 表格, 1, 1);
            Assert.Equal("完成", 表格.Rows[0].Cells[1].Value);
            Assert.Equal(Color.Green, 表格.Rows[0].Cells[1].Style.ForeColor);
            TextLogShow.LogMessage("第一行", 日志框);
            TextLogShow.LogError("第二行", 日志框);
            // Each message is written on its own line, each line ending with a newline.
            Assert.Equal("第一行\n第二行\n", 日志框.Text.Replace("\r", ""));
        }
    }
}
