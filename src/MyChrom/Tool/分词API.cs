/*
 * Provides two Chinese text utilities: matching text against a word list, and jieba segmentation
 * that returns the tokens joined into one string. 分词 first checks that the Resources folder under
 * the application directory holds a dictionary file. It then builds a JiebaSegmenter and cuts the
 * text in one of three modes. Every failure path returns a readable diagnostic string instead of
 * throwing. GetJiebaDictPathInfo builds that diagnostic by listing dictionary-related files and
 * reading the segmenter's dictionary and config members through reflection.
 */
using JiebaNet.Segmenter;
using MyChrom.Tool.ChineseAnalyzer;

namespace MyChrom.Tool;
internal class 分词API
{
    /// <summary>
    /// The matcher is a shared singleton. Each call loads the given list into it before matching,
    /// so all callers share that state.
    /// </summary>
    public static List<string> GetApi(string txt, List<string> list)
    {
        ErrorWordMatch matcher = ErrorWordMatch.Singleton();
        matcher.LoadTrieData(list);
        return matcher.MatchErrorWord(txt, true);
    }

    /// <summary>
    /// True when the folder exists and holds dict.txt or any *.dict file. The JSON model files are
    /// not checked, so a folder with only dict.txt passes.
    /// </summary>
    private static bool HasJiebaDictFiles(string path)
    {
        if (!Directory.Exists(path))
        {
            return false;
        }

        if (File.Exists(Path.Combine(path, "dict.txt")))
        {
            return true;
        }

        if (Directory.GetFiles(path, "*.dict").Length > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Never throws; any failure becomes a one-line message. File sizes use integer division by
    /// 1024, so a 309-byte file shows as 0 KB.
    /// </summary>
    private static string GetJiebaDictPathInfo()
    {
        try
        {
            var info = new System.Text.StringBuilder();
            info.AppendLine("JiebaNet字典路径信息：");

            string appDir = AppDomain.CurrentDomain.BaseDirectory;
            info.AppendLine($"应用程序目录：{appDir}");

            string resourcesPath = Path.Combine(appDir, "Resources");
            info.AppendLine($"Resources路径：{resourcesPath}");
            info.AppendLine($"Resources存在：{Directory.Exists(resourcesPath)}");

            if (Directory.Exists(resourcesPath))
            {
                // EndsWith("dict.txt") also matches longer names such as userdict.txt, so those
                // are listed too.
                var files = Directory.GetFiles(resourcesPath)
                    .Where(f => f.EndsWith(".dict", StringComparison.OrdinalIgnoreCase) ||
                               f.EndsWith("dict.txt", StringComparison.OrdinalIgnoreCase) ||
                               f.EndsWith("prob_emit.json", StringComparison.OrdinalIgnoreCase) ||
                               f.EndsWith("prob_trans.json", StringComparison.OrdinalIgnoreCase) ||
                               f.EndsWith("char_state_tab.json", StringComparison.OrdinalIgnoreCase) ||
                               f.EndsWith("idf.txt", StringComparison.OrdinalIgnoreCase) ||
                               f.EndsWith("stopwords.txt", StringComparison.OrdinalIgnoreCase))
                    .ToArray();

                info.AppendLine($"Resources中JiebaNet相关文件数量：{files.Length}");
                foreach (var file in files)
                {
                    var fileInfo = new FileInfo(file);
                    info.AppendLine($"  - {Path.GetFileName(file)} ({fileInfo.Length / 1024} KB)");
                }
            }

            if (HasJiebaDictFiles(resourcesPath))
            {
                info.AppendLine($"当前使用的字典路径：{resourcesPath} ✓");
            }
            else
            {
                info.AppendLine($"当前使用的字典路径：未找到字典文件 ✗");
                info.AppendLine($"请将字典文件复制到：{resourcesPath}");
            }

            try
            {
                // This segmenter is built only so its members can be read through reflection. If
                // building it throws, the catch below records the message and the report
                // continues.
                var tempSegmenter = new JiebaNet.Segmenter.JiebaSegmenter();
                var segmenterType = typeof(JiebaNet.Segmenter.JiebaSegmenter);

                var configFileProp = segmenterType.GetProperty("ConfigFile", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (configFileProp != null)
                {
                    var configFile = configFileProp.GetValue(tempSegmenter);
                    if (configFile != null)
                    {
                        info.AppendLine($"ConfigFile属性：{configFile}");
                    }
                }

                var dictFileProp = segmenterType.GetProperty("DictFile", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (dictFileProp != null)
                {
                    var dictFile = dictFileProp.GetValue(tempSegmenter);
                    if (dictFile != null)
                    {
                        info.AppendLine($"DictFile属性：{dictFile}");
                    }
                }

                var allFields = segmenterType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                foreach (var field in allFields)
                {
                    // Field names are matched case-sensitively, so a field named "dictionary" in
                    // lower case is not listed.
                    if (field.Name.Contains("Dict") || field.Name.Contains("Path") || field.Name.Contains("Config"))
                    {
                        try
                        {
                            var value = field.GetValue(tempSegmenter);
                            if (value != null)
                            {
                                info.AppendLine($"{field.Name}：{value}");
                            }
                        }
                        catch { }
                    }
                }
            }
            catch (Exception ex)
            {
                info.AppendLine($"反射获取配置信息失败：{ex.Message}");
            }

            // Looks two directories above the application folder for a packages folder. It lists
            // top-level directories whose names contain "jieba" and that have a Resources
            // subfolder.
            string packagesPath = Path.Combine(appDir, "..", "..", "packages");
            if (Directory.Exists(packagesPath))
            {
                info.AppendLine($"NuGet packages路径：{packagesPath}");

                var jiebaPackages = Directory.GetDirectories(packagesPath, "*jieba*", SearchOption.TopDirectoryOnly);
                foreach (var pkg in jiebaPackages)
                {
                    string pkgResources = Path.Combine(pkg, "Resources");
                    if (Directory.Exists(pkgResources))
                    {
                        info.AppendLine($"找到NuGet包Resources：{pkgResources}");
                    }
                }
            }

            return info.ToString();
        }
        catch (Exception ex)
        {
            return $"获取字典路径信息失败：{ex.Message}";
        }
    }

    // jieba分词接口  type:1 全模式  2 默认模式   3 搜索模式
    public static string 分词(string txt, int type)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(txt))
            {
                return "";
            }

            // The dictionary check runs before construction, so a missing folder gives the
            // diagnostic text instead of the segmenter's initialization exception.
            string resourcesPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");

            JiebaSegmenter seg;
            if (!HasJiebaDictFiles(resourcesPath))
            {
                string dictInfo = GetJiebaDictPathInfo();
                return $@"字典文件未找到！

═══════════════════════════════════════
{dictInfo}
═══════════════════════════════════════

解决方案：
请将Resources文件夹复制到应用程序目录下
   - 从：e:\2022软件开发\2022\2025发布软件\2025发布软件-v3-3\myApplication\bin\x86\Debug\Resources\
   - 到：{resourcesPath}

必需的文件：
   - dict.txt (5.2MB) - 必需
   - prob_emit.json (1.2MB) - 必需
   - prob_trans.json (309B) - 必需
   - char_state_tab.json (934KB) - 必需
   - 其他文件（可选，但建议全部复制）";
            }

            try
            {
                seg = new JiebaSegmenter();
            }
            catch (TypeInitializationException ex)
            {
                // TypeInitializationException gets its own handler because its inner exception
                // holds the real cause of the static setup failure. The inner message and stack
                // are included in the text.
                string innerMessage = ex.InnerException != null ? ex.InnerException.Message : "无内部异常";
                string innerStackTrace = ex.InnerException != null ? (ex.InnerException.StackTrace ?? "") : "";
                string dictInfo = GetJiebaDictPathInfo();

                return $@"JiebaSegmenter初始化失败！

错误类型：类型初始化异常
错误信息：{ex.Message}
内部异常：{innerMessage}
内部堆栈：{innerStackTrace}

═══════════════════════════════════════
{dictInfo}
═══════════════════════════════════════

问题分析：
JiebaNet在静态初始化时无法找到字典文件。
JiebaNet默认会在应用程序目录下的Resources文件夹查找字典文件。

解决方案：
请将Resources文件夹复制到应用程序目录下（必需）
   - 从：e:\2022软件开发\2022\2025发布软件\2025发布软件-v3-3\myApplication\bin\x86\Debug\Resources\
   - 到：{resourcesPath}
   - 确保dict.txt文件存在（这是必需的字典文件，约5.2MB）

必需的文件列表：
   - dict.txt (5.2MB) - 必需
   - prob_emit.json (1.2MB) - 必需
   - prob_trans.json (309B) - 必需
   - char_state_tab.json (934KB) - 必需

详细堆栈：{ex.StackTrace}";
            }
            catch (Exception ex)
            {
                string dictInfo = GetJiebaDictPathInfo();
                return $@"创建JiebaSegmenter失败：{ex.Message}

═══════════════════════════════════════
{dictInfo}
═══════════════════════════════════════

详细堆栈：{ex.StackTrace}";
            }

            IEnumerable<string>? result = null;

            // Type 1 calls Cut with full mode and type 2 with precise mode; both pass true for
            // HMM. Type 3 uses CutForSearch, which also emits shorter sub-words. Any other value
            // returns an error text without cutting.
            switch (type)
            {
                case 1:  // 全模式
                    result = seg.Cut(txt, true, true);
                    break;
                case 2:  // 默认模式
                    result = seg.Cut(txt, false, true);
                    break;
                case 3:  // 搜索模式
                    result = seg.CutForSearch(txt, true);
                    break;
                default:
                    return "错误：未知的分词模式";
            }

            if (result != null)
            {
                // Tokens are joined by CRLF plus a space, so every token after the first starts
                // its line with a space; the tokens 我 and 爱 become "我\r\n 爱".
                return string.Join("\r\n ", result);
            }
            return "";
        }
        catch (Exception ex)
        {
            // The outer catch covers failures during cutting. It also appends the dictionary
            // report so every error path gives the same diagnostics.
            string dictInfo = GetJiebaDictPathInfo();
            return $@"分词失败：{ex.Message}

═══════════════════════════════════════
{dictInfo}
═══════════════════════════════════════

可能原因：
1. 缺少JiebaNet字典文件
   - JiebaNet默认在应用程序目录\Resources\文件夹查找字典文件
   - 必需文件：dict.txt（主字典文件，约5.2MB）
   - 其他文件：prob_emit.json, prob_trans.json, char_state_tab.json等
2. 字典文件路径配置不正确
3. JiebaNet库未正确安装

解决方案：
请将Resources文件夹复制到应用程序目录下（必需）
   - 源路径：e:\2022软件开发\2022\2025发布软件\2025发布软件-v3-3\myApplication\bin\x86\Debug\Resources\
   - 目标路径：{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources")}
   - 需要复制的文件：
     * dict.txt (必需，5.2MB)
     * prob_emit.json (必需，1.2MB)
     * prob_trans.json (必需，309B)
     * char_state_tab.json (必需，934KB)
     * idf.txt (可选，5.9MB)
     * stopwords.txt (可选，4.4KB)
     * 其他json和txt文件（建议全部复制）

详细错误：{ex.StackTrace}";
        }
    }
}
