/*
 * Collects static helpers for files, folders and text that the rest of the program calls. Its core
 * maps an object's public properties to text by reflection. SetIniString renders them as one
 * [Config] section, WriteTxtString writes one file per property into a folder, and GetTxtString
 * fills the same object back from that folder. ReplaceDataString and ReplacePicString fill
 * percent-encoded placeholders in request text. The remaining methods read, write, append, copy,
 * move and delete files and folders in UTF-8, the platform default or a caller-chosen encoding,
 * render folder trees as HTML, and report errors through log; the only shared state is lockobj,
 * which AppendLogToFile holds while appending.
 */
using B2BPoster.dll.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using WebAction.日志工具;

namespace WebHelper
{
    /// <summary>
    /// 文件处理类
    /// </summary>
    public class FileHlper
    {
        /// <summary>
        /// 解析实体拼成文本
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string SetIniString<T>(T obj, bool onlyGetNull = false)
        {
            // The section header is added first, but a null obj returns the literal text null
            // instead. For an object with Name="a" and Age=null, the result is [Config], Name=a
            // and Age= with each line ending in \r\n, because a null value concatenates as empty.
            StringBuilder stb = new StringBuilder();
            stb.Append("[Config]\r\n");
            if (obj == null)
            {
                return "null";
            }
            foreach (PropertyInfo p in obj.GetType().GetProperties())
            {
                string key = p.Name;
                // An indexer property makes GetValue throw, since no index values are passed.
                object val = p.GetValue(obj, null);
                // Properties named exactly postdata or Listarge, with that casing, are left out of
                // the text.
                if (key != "postdata" && key != "Listarge")
                {
                    stb.Append(key + "=" + val + "\r\n");
                }

            }
            return stb.ToString();
        }
        /// <summary>
        /// 读取文件utf-8
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        public static string ReadFileUTF8(string Path)
        {
            string Rn = "";
            // A missing file does not throw: the fixed message text is returned in place of
            // content, so callers can only detect absence by comparing with that text.
            if (!File.Exists(Path))
            {
                Rn = "不存在相应的目录";
            }
            else
            {
                // The reader also detects a byte order mark, so a BOM written by the UTF-8 writers
                // below does not appear in the result.
                StreamReader sr = new StreamReader(Path, Encoding.GetEncoding("utf-8"));
                Rn = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
            }
            return Rn;

        }


        /// <summary>
        ///解析实体生成一个一个的txt
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string WriteTxtString<T>(T obj, string cpnamepath)
        {
            // The result lists only the properties whose file was written, for example Title创建成功!
            // followed by \r\n for a Title property.
            StringBuilder stb = new StringBuilder();

            // A null obj writes nothing and returns the text null.
            if (obj == null)
            {
                return "null";
            }
            // The target folder must already exist. WriteFileNoAppen2 creates a missing file
            // outside its try block, so a missing folder throws out of this method instead of
            // being reported by leaving that property out of the result.
            foreach (PropertyInfo p in obj.GetType().GetProperties())
            {
                string key = p.Name;

                // Convert.ToString turns a null value into an empty string, so a null property
                // still gets a file that holds just a line end.
                object val = p.GetValue(obj, null);
                // One file per property, named after the property, in UTF-8 with a trailing
                // newline; a List<string> is written one item a line, as GetTxtString reads it back;
                // only files written without error are listed in the result.
                if (WriteFileNoAppen2(Path.Combine(cpnamepath, key + ".txt"), val is List<string> list ? string.Join(Environment.NewLine, list) : Convert.ToString(val)))
                {
                    stb.Append(key + "创建成功!\r\n");
                }
            }
            return stb.ToString();
        }
        /// <summary>
        /// 替换实体，变成字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string ReplaceDataString<T>(T obj, string data)
        {
            // A null obj returns the text null, and data is discarded.
            if (obj == null)
            {
                return "null";
            }
            // Properties are applied one after another, each rewriting data before the next, so
            // text inserted for one property is still searched by the replacements that follow it.
            foreach (PropertyInfo p in obj.GetType().GetProperties())
            {
                if (p != null)
                {
                    string key = p.Name;
                    object val = p.GetValue(obj, null);
                    //把data中%E3%80%90key的替换成val;
                    //有时候没有 值 为null
                    if (val != null)
                    {
                        // Both the placeholder 【key】 and the value go through
                        // StringHelper.EncodUrl. string.Replace matches ordinally and
                        // case-sensitively, so data must hold the placeholder in exactly the form
                        // EncodUrl produces, and every occurrence is replaced. A null data throws
                        // as soon as any property has a value.
                        data = data.Replace(StringHelper.EncodUrl("【" + key + "】"), StringHelper.EncodUrl(val.ToString()));
                    }
                }
            }
            return data;
        }
        /// <summary>
        /// 替换图片
        /// </summary>
        /// <param name="listpic"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string ReplacePicString(List<string> listpic, string data)
        {
            // The six entries are fixed lowercase percent-encoded placeholders. Replace is ordinal
            // and case-sensitive, so data must spell them with the same lowercase hex digits, or
            // they stay untouched.
            string[] replacepic = new string[6] { @"%e3%80%90%e5%9b%be%e7%89%871%e3%80%91", @"%e3%80%90%e5%9b%be%e7%89%872%e3%80%91", @"%e3%80%90%e5%9b%be%e7%89%873%e3%80%91", @"%e3%80%90%e5%9b%be%e7%89%874%e3%80%91", @"%e3%80%90%e5%9b%be%e7%89%875%e3%80%91", @"%e3%80%90%e5%9b%be%e7%89%876%e3%80%91" };
            string pic = string.Empty;
            foreach (var item in replacepic)
            {
                // RandHelper.GetRandFromList is called once per placeholder. All occurrences of
                // one placeholder therefore get the same picture, and each of the six placeholders
                // gets its own pick, even when data does not contain that placeholder.
                pic = RandHelper.GetRandFromList(listpic);
                //把data中%E3%80%90key的替换成val;
                data = data.Replace(item, StringHelper.EncodUrl(pic));
            }
            return data;
        }



        /// <summary>
        /// 获取文件，变成实体类
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static T GetTxtString<T>(T obj, string temppath)
        {
            // A null obj yields default(T) without touching the disk.
            if (obj == null)
            {
                return default(T);
            }
            // When the folder is missing, nothing is read and obj comes back unchanged; otherwise
            // obj is filled in place and the same instance is returned.
            if (Directory.Exists(temppath))
            {
                foreach (PropertyInfo p in obj.GetType().GetProperties())
                {


                    // Each property is read from temppath/Name.txt, the layout WriteTxtString
                    // writes. For a List<string> property, a missing file gives an empty list,
                    // because ReadFileToList swallows the error.
                    string key = p.Name;
                    object val = p.GetValue(obj, null);
                    // Only List<string> properties are filled line by line (UTF-8, blank lines
                    // dropped); every other property gets the file text less the line end that
                    // WriteTxtString adds, so it must be string-typed or SetValue throws.
                    if (p.PropertyType == typeof(List<string>))
                    {
                        //对于list类型
                        p.SetValue(obj, ReadFileToList(Path.Combine(temppath, key + ".txt")));
                    }
                    else
                    {
                        // A missing file is not an error here: ReadFile returns its fixed message
                        // text, and that text becomes the property value.
                        string txt = ReadFile(Path.Combine(temppath, key + ".txt"));
                        // Exactly one trailing line end is removed, matching the single WriteLine
                        // in WriteFileNoAppen2. So abc\r\n and abc\n both become abc, while
                        // abc\r\n\r\n keeps one \r\n. A property without a setter makes SetValue
                        // throw.
                        p.SetValue(obj, txt.EndsWith("\n") ? txt.Remove(txt.Length - (txt.EndsWith("\r\n") ? 2 : 1)) : txt);
                    }
                }
            }
            return obj;
        }

        /// <summary>
        /// 写入文件PRECIOUS
        /// </summary>
        /// <returns></returns>
        protected void Write_Txt(string FileName, string Content)
        {
            // These methods read and write gb2312 under a Precious folder beside the executable; a
            // failed write closes the writer and throws.
            Encoding encoding = Encoding.GetEncoding("gb2312");
            // With FileName a, the file is a.txt inside Precious under the application base
            // directory. Read_Txt builds the same path, so the two methods pair up by name.
            string txtPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Precious", FileName + ".txt");

            StreamWriter writer = null;
            try
            {
                // The Precious folder is created on the first write.
                string fileDir = Path.GetDirectoryName(txtPath);
                if (!Directory.Exists(fileDir))
                {
                    Directory.CreateDirectory(fileDir);
                }
                // Passing false overwrites any existing file, so each call replaces the whole
                // content.
                writer = new StreamWriter(txtPath, false, encoding);
                writer.Write(Content);
                writer.Flush();

            }
            catch
            {
                writer?.Close();
                throw;
            }
            // On success the writer is closed here rather than in a finally block, which is why
            // the catch must close it before rethrowing.
            if (writer != null)
            {
                writer.Close();
                writer.Dispose();
            }
        }
        //读取文件列表
        public static List<string> readFileToListByEncoding(string path, string encode)
        {
            // encode is an encoding name passed to Encoding.GetEncoding; an unknown name throws
            // inside the try and yields an empty list.
            List<string> dics = new List<string>();
            FileStream fs = null;
            StreamReader reader = null;
            try
            {
                //先创建一个文件Stream对象
                fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                //创建读取对象
                reader = new StreamReader(fs, Encoding.GetEncoding(encode));
                string info = null;
                // Lines are kept in file order, duplicates included. Only zero-length lines are
                // skipped, so lines made of spaces stay.
                while ((info = reader.ReadLine()) != null)
                {
                    if (info.Equals("") == false)
                        dics.Add(info);
                }
            }
            catch (Exception e)
            {

            }
            finally
            {
                // Any failure, such as a missing file, is swallowed, so the list may hold only the
                // lines read before the error. Closing the reader and then the stream in finally
                // releases the file in every case.
                if (reader != null)
                    reader.Close();
                if (fs != null)
                    fs.Close();
            }
            return dics;
        }



        /// <summary>
        /// 读取文件PRECIOUS
        /// </summary>
        /// <returns></returns>
        protected string Read_Txt(string filename)
        {
            // Reads the file that Write_Txt writes for the same name, with the same gb2312
            // encoding.
            Encoding encoding = Encoding.GetEncoding("gb2312");
            string txtPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Precious", filename + ".txt");
            string txtText = "";
            // A missing file and a read error both give an empty string, so callers cannot tell
            // either apart from an empty file.
            if (File.Exists(txtPath))
            {

                StreamReader Reader = null;
                try
                {

                    Reader = new StreamReader(txtPath, encoding);
                    txtText = Reader.ReadToEnd();

                }
                catch
                {
                }
                finally
                {
                    if (Reader != null)
                    {
                        Reader.Close();
                        Reader.Dispose();
                    }
                }
            }
            else
            {
                txtText = "";
            }

            return txtText;
        }

        /// <summary>
        /// 获取后缀名
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string GetPostfixStr(string filename)
        {
            // The extension is returned with its dot, e.g. "a.b.txt" gives ".txt"; a name without
            // a dot gives "".
            int start = filename.LastIndexOf(".");
            // A null filename throws before this line. The dot is searched for in the whole
            // string, so for dir.v1/readme the result is .v1/readme.
            if (start < 0) return "";
            int length = filename.Length;
            return filename.Substring(start, length - start);
        }

        /// <summary>
        /// 写入文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="content"></param>
        public static void WriteFile(string Path, string Strings)
        {
            // The file is first created empty when missing, then opened for appending. Each call
            // adds Strings followed by a line end; a null Strings adds only the line end.
            if (!File.Exists(Path))
            {
                FileStream f = File.Create(Path);
                f.Close();
                f.Dispose();
            }

            // With Encoding.UTF8 the writer emits a byte order mark only when the file is empty,
            // so the first write to a new file starts with a BOM and later appends do not.
            StreamWriter sw = new StreamWriter(Path, true, Encoding.UTF8);
            sw.WriteLine(Strings);
            sw.Close();
            sw.Dispose();

        }
        /// <summary>
        /// 写入文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="content"></param>
        public static void WriteFileDefault(string Path, string Strings)
        {
            if (!File.Exists(Path))
            {
                FileStream f = File.Create(Path);
                f.Close();
                f.Dispose();
            }

            // Encoding.Default depends on the runtime and the system settings, so these bytes can
            // differ from the UTF-8 that WriteFile writes and ReadFile reads back.
            StreamWriter sw = new StreamWriter(Path, true, Encoding.Default);
            sw.WriteLine(Strings);
            sw.Close();
            sw.Dispose();

        }

        /// <summary>
        /// 写入文件 不追加
        /// </summary>
        /// <param name="path"></param>
        /// <param name="content"></param>
        public static void WriteFileNoAppen(string Path, string Strings)
        {
            if (!File.Exists(Path))
            {
                FileStream f = File.Create(Path);
                f.Close();
                f.Dispose();
            }

            // Passing false truncates the file, so it ends up holding only Strings and one line
            // end, preceded by a UTF-8 byte order mark.
            StreamWriter sw = new StreamWriter(Path, false, Encoding.UTF8);
            sw.WriteLine(Strings);
            sw.Close();
            sw.Dispose();

        }

        /// <summary>
        /// 写入文件 不追加 文件占用时反错误
        /// </summary>
        /// <param name="path"></param>
        /// <param name="content"></param>
        /// <returns>true 成功  false出错</returns>
        public static bool WriteFileNoAppen2(string Path, string Strings)
        {
            // File.Create runs outside the try, so a missing folder or denied access at this step
            // throws to the caller. Only failures while opening or writing the stream, such as the
            // file being in use, become false.
            if (!File.Exists(Path))
            {
                FileStream f = File.Create(Path);
                f.Close();
                f.Dispose();
            }
            try
            {
                StreamWriter sw = new StreamWriter(Path, false, Encoding.UTF8);
                sw.WriteLine(Strings);
                sw.Close();
                sw.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        public static string ReadFile(string Path)
        {
            // Like ReadFileUTF8, a missing file gives the fixed message text as content rather
            // than an exception.
            string Rn = "";
            if (!File.Exists(Path))
            {

                Rn = "不存在相应的目录";
            }
            else
            {
                // Read as UTF-8, the encoding the writers in this class use.
                StreamReader sr = new StreamReader(Path, Encoding.UTF8);
                // The reader also detects a byte order mark, so the BOM that the UTF-8 writers put
                // at the start is not returned.
                Rn = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
            }
            return Rn;
        }

        /// <summary>
        /// 新增文件
        /// </summary>
        /// <param name="Path"></param>
        /// <param name="strings"></param>
        /// <returns></returns>
        public static void FileAdd(string Path, string strings)
        {

            // File.AppendText creates the file if it is missing and writes UTF-8 without a byte
            // order mark. No line end is added, so consecutive calls run together.
            StreamWriter sr = File.AppendText(Path);
            sr.Write(strings);
            sr.Flush();
            sr.Close();
            sr.Dispose();
        }
        /// <summary>
        /// 复制文件
        /// </summary>
        /// <param name="OrignFile"></param>
        /// <param name="NewFile"></param>
        /// <returns></returns>
        public static void FileCoppy(string OrignFile, string NewFile)
        {
            // Passing true overwrites an existing NewFile; a missing OrignFile throws.
            File.Copy(OrignFile, NewFile, true);
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        public static void FileDel(string Path)
        {
            // A file that does not exist is not an error for File.Delete.
            File.Delete(Path);
        }

        /// <summary>
        /// 移动文件
        /// </summary>
        /// <param name="OrignFile"></param>
        /// <param name="NewFile"></param>
        /// <returns></returns>
        public static void FileMove(string OrignFile, string NewFile)
        {
            // File.Move throws if NewFile already exists or OrignFile is missing.
            File.Move(OrignFile, NewFile);
        }

        /// <summary>
        /// 建立文件夹
        /// </summary>
        /// <param name="OrignFolder"></param>
        /// <param name="NewFloder"></param>
        /// <returns></returns>
        public static void FolderCreate(string OrignFolder, string NewFloder)
        {
            // Any failure is swallowed, so the caller gets no sign that the folder was not made.
            try
            {
                // A relative NewFloder is created under OrignFolder (made too if missing); the
                // process-wide current directory is left alone.
                Directory.CreateDirectory(Path.Combine(OrignFolder, NewFloder));
            }
            catch
            {
            }
        }



        /// <summary>
        /// 建立文件夹支持多级目录
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        public static bool FolderCreate(string Path)
        {
            // The result is true both when the folder already existed and when it was made,
            // including any missing parent folders. It is false only when an exception occurred.
            try
            {
                if (!System.IO.Directory.Exists(Path))
                {
                    Directory.CreateDirectory(Path);
                    return true;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 新增文件
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        public static void FileCreate(string Path)
        {
            // An existing file is left untouched, contents included. Create().Close() makes an
            // empty file and releases its handle at once; a missing parent folder throws.
            FileInfo objFile = new FileInfo(Path);
            if (!objFile.Exists)//如果文件不存在则创建该文件 
            {
                objFile.Create().Close();
            }

        }

        /// <summary>
        /// 删除目录
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        public static void DeleteFolder(string dir)
        {
            // A missing folder is a no-op. Files are deleted one by one and subfolders through
            // recursion before the final delete. A read-only file makes File.Delete throw and
            // stops the whole operation partway.
            if (Directory.Exists(dir)) //如果存在这个文件夹删除之 
            {

                foreach (string d in Directory.GetFileSystemEntries(dir))
                {

                    if (File.Exists(d))
                    {
                        File.Delete(d); //直接删除其中的文件                      
                    }
                    else
                    {
                        DeleteFolder(d); //递归删除子文件夹 
                    }

                }
                // The recursive flag removes anything still present when this line runs.
                Directory.Delete(dir, true); //删除已空文件夹                 
            }

        }

        /// <summary> 
        /// 拷贝文件夹下的所有文件 
        /// </summary> 
        public static void CopyDir(string srcPath, string aimPath)
        {
            // Example: copying src, which holds x.txt and subfolder a with y.txt, to out gives
            // out/x.txt and out/a/y.txt. The recursive call receives out/a without a separator and
            // adds one itself. Existing target files are overwritten.
            try
            {
                // 检查目标目录是否以目录分割字符结束如果不是则添加之 

                if (aimPath[aimPath.Length - 1] != Path.DirectorySeparatorChar)
                    aimPath += Path.DirectorySeparatorChar;

                // 判断目标目录是否存在如果不存在则新建之 

                if (!Directory.Exists(aimPath))
                    Directory.CreateDirectory(aimPath);

                // 得到源目录的文件列表，该里面是包含文件以及目录路径的一个数组 

                string[] fileList = Directory.GetFileSystemEntries(srcPath);

                //遍历文件列表  

                foreach (string file in fileList)
                {

                    //先当作目录处理如果存在这个目录就递归Copy该目录下面的文件 

                    if (Directory.Exists(file))
                        CopyDir(file, aimPath + Path.GetFileName(file));

                    //否则直接Copy文件 

                    else
                        File.Copy(file, aimPath + Path.GetFileName(file), true);
                }

            }

            catch (Exception ee)
            {
                // Any failure, including an empty aimPath, is rethrown as a plain Exception whose
                // message is the original exception's full text. Callers therefore cannot catch it
                // by the original type, and files copied before the failure remain.
                throw new Exception(ee.ToString());
            }
        }

        /// <summary>
        /// 获取目录结构树
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        public static string GetFoldAll(string Path)
        {
            string Rn = "";
            // Files lying directly in Path are not listed; only subfolders and the files inside
            // them appear.
            Rn = ListTreeShow(new DirectoryInfo(Path), 0, Rn);
            return Rn;

        }


        /// <summary>
        /// Walks the subfolders depth first, appending to Rn and returning the grown string; each
        /// level adds one │ and a space before the marker. For a root with folder A, which holds
        /// f.txt and subfolder B, the result is ├&lt;b&gt;A&lt;/b&gt;&lt;br /&gt;│ ├f.txt &lt;br
        /// /&gt;│ ├&lt;b&gt;B&lt;/b&gt;&lt;br /&gt;.
        /// </summary>
        public static string ListTreeShow(DirectoryInfo theDir, int nLevel, string Rn)
        {

            foreach (DirectoryInfo nextDir in theDir.GetDirectories())
            {
                if (nLevel == 0)
                {
                    Rn += "├";
                }
                else
                {
                    string a = "";
                    for (int i = 1; i <= nLevel; i++)
                    {
                        a = a + "│ ";
                    }
                    Rn = Rn + a + "├";
                }
                Rn = Rn + "<b>" + nextDir.Name.ToString() + "</b><br />";
                foreach (FileInfo fi in nextDir.GetFiles())
                {
                    if (nLevel == 0)
                    {
                        Rn += "│ ├";
                    }
                    else
                    {
                        string a = "";
                        for (int i = 1; i <= nLevel; i++)
                        {
                            a = a + "│ ";
                        }
                        Rn = Rn + a + "│ ├";
                    }
                    Rn = Rn + fi.Name.ToString() + " <br />";
                }
                // Recursion runs after the folder's own files, so each folder's files are listed
                // before its subfolders.
                Rn = ListTreeShow(nextDir, nLevel + 1, Rn);
            }
            return Rn;
        }

        /// <summary>
        /// 目录树下拉框
        /// </summary>
        /// <param name="Path"></param>
        /// <param name="DropName"></param>
        /// <returns></returns>
        public static string GetFoldAll(string Path, string DropName, string tplPath)
        {
            // The first option has an empty value, so an unchanged dropdown submits an empty value
            // under DropName.
            string Select = "<select name=\"" + DropName + "\" id=\"" + DropName + "\"><option value=\"\">--请选择详细模板--</option>";
            string Rn = "";
            // tplPath is lowercased inside the walk, so a null tplPath throws as soon as a
            // subfolder exists.
            Rn = ListTreeShow(new DirectoryInfo(Path), 0, Rn, tplPath);
            return Select + Rn + "</select>";

        }


        /// <summary>
        /// Option values use only the immediate folder name, not the path from the root. A file
        /// f.txt in A/B therefore has the value B/f.txt, and same-named entries at different levels
        /// share a value.
        /// </summary>
        public static string ListTreeShow(DirectoryInfo theDir, int nLevel, string Rn, string tplPath)
        {
            foreach (DirectoryInfo nextDir in theDir.GetDirectories())
            {
                Rn = Rn + "<option value=\"" + nextDir.Name.ToString() + "\"";
                // Selection compares tplPath with the option value, case-insensitively, so a folder
                // with the same name at any level is also marked selected.
                if (tplPath.ToLower() == nextDir.Name.ToString().ToLower())
                {
                    Rn += " selected ";
                }
                Rn += ">";
                if (nLevel == 0)
                {
                    Rn += "┣";
                }
                else
                {
                    string a = "";
                    for (int i = 1; i <= nLevel; i++)
                    {
                        a = a + "│ ";
                    }
                    Rn = Rn + a + "┣";
                }
                Rn = Rn + nextDir.Name.ToString() + "</option>";
                foreach (FileInfo fi in nextDir.GetFiles())
                {
                    // A file option's value joins folder and file with a forward slash, whatever
                    // the platform separator is.
                    Rn = Rn + "<option value=\"" + nextDir.Name.ToString() + "/" + fi.Name.ToString() + "\"";
                    // When values repeat, more than one option can carry selected.
                    if (tplPath.ToLower() == (nextDir.Name.ToString() + "/" + fi.Name.ToString()).ToLower())
                    {
                        Rn += " selected ";
                    }
                    Rn += ">";
                    if (nLevel == 0)
                    {
                        Rn += "│ ├";
                    }
                    else
                    {
                        string a = "";
                        for (int i = 1; i <= nLevel; i++)
                        {
                            a = a + "│ ";
                        }
                        Rn = Rn + a + "│ ├";
                    }
                    Rn = Rn + fi.Name.ToString() + "</option>";
                }
                Rn = ListTreeShow(nextDir, nLevel + 1, Rn, tplPath);
            }
            return Rn;
        }
        /// <summary>
        /// 计算文件夹文件大小
        /// </summary>
        /// <param name="dirPath"></param>
        /// <returns></returns>
        public static long GetDirectoryLength(string dirPath)
        {
            // Returns the total size in bytes of all files below dirPath, subfolders included; a
            // missing folder gives 0. For example, a 100-byte file at the top and a 50-byte file
            // in a subfolder give 150.
            if (!Directory.Exists(dirPath))
            {
                return 0;
            }

            long len = 0;

            DirectoryInfo di = new DirectoryInfo(dirPath);
            foreach (FileInfo fi in di.GetFiles())
            {
                len += fi.Length;
            }
            DirectoryInfo[] dis = di.GetDirectories();
            if (dis.Length > 0)
            {
                for (int i = 0; i < dis.Length; i++)
                {
                    // Each subfolder is summed by a recursive call on its full path; an unreadable
                    // folder throws and aborts the whole sum.
                    len += GetDirectoryLength(dis[i].FullName);
                }
            }
            return len;
        }
        /// <summary>
        /// 获取文件属性
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string GetFileAttibe(string filePath)
        {
            string str = "";
            System.IO.FileInfo objFI = new System.IO.FileInfo(filePath);
            // FileInfo.Length throws when the file does not exist, so a missing path throws rather
            // than returning partial text. Times are local and formatted with the current culture.
            str = str + "详细路径:" + objFI.FullName + "<br>文件名称:" + objFI.Name + "<br>文件长度:" + objFI.Length.ToString() + "字节<br>创建时间" + objFI.CreationTime.ToString() + "<br>最后访问时间:" + objFI.LastAccessTime.ToString() + "<br>修改时间:" + objFI.LastWriteTime.ToString() + "<br>所在目录:" + objFI.DirectoryName + "<br>扩展名:" + objFI.Extension;
            return str;
        }

        /// <summary>
        /// 获取目录下的所有目录名称
        /// </summary>
        /// <param name="fileDir"></param>
        /// <returns></returns>
        public static List<string> GetDir3(string fileDir)
        {
            DirectoryInfo dir = new DirectoryInfo(fileDir);//可以传文件名，绝对路径
            // A missing folder makes GetDirectories throw.
            DirectoryInfo[] fils = dir.GetDirectories();//获取该目录下的所有目录
            List<string> listdir = new List<string>();
            foreach (DirectoryInfo fil in fils)
            {
                // Only names are returned, without the parent path, and only one level deep.
                listdir.Add(fil.Name);
            }
            return listdir;
        }

        /// <summary>
        /// 读取一个文件夹里面所有文件
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public static List<string> readAllDic(string dic)
        {
            // Returns the names of files directly inside dic, without paths and without
            // subfolders. On error the message is logged and an empty list is returned.
            List<string> results = new List<string>();
            try
            {
                DirectoryInfo root = new DirectoryInfo(dic);
                foreach (FileInfo f in root.GetFiles())
                {
                    results.Add(f.Name);
                }
            }
            catch (Exception ex)
            {
                log(dic + "读取错误！" + ex.Message);
            }
            return results;

        }

        //读取文件列表
        public static HashSet<string> readFileToList(string path)
        {
            // This name differs from ReadFileToList only by the case of its first letter. This one
            // returns a HashSet, so repeated lines collapse into one and file order is not kept,
            // and it reads with the reader's default UTF-8.
            HashSet<string> dics = new HashSet<string>();
            FileStream fs = null;
            StreamReader reader = null;
            try
            {
                //先创建一个文件Stream对象
                fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                //创建读取对象
                reader = new StreamReader(fs);
                string info = null;
                while ((info = reader.ReadLine()) != null)
                {
                    if (info.Equals("") == false)
                        dics.Add(info);
                }
            }
            catch (Exception ex)
            {
                // A failure is logged, and the lines gathered so far are returned.
                log("读取文件列表发生异常！" + ex.Message);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                if (fs != null)
                    fs.Close();
            }
            return dics;
        }

       /// <summary>
    /// 读取文件列表(utf-8)
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static List<string> ReadFileToList(string path)
    {
        // Keeps file order and duplicates, skipping only empty lines; GetTxtString uses this
        // method for List<string> properties. Errors are swallowed without logging, leaving the
        // lines read so far.
        List<string> dics = new List<string>();
        StreamReader reader = null;
        try
        {
            //创建读取对象
            reader = new StreamReader(path, Encoding.UTF8);
            string info = null;
            while ((info = reader.ReadLine()) != null)
            {
                if (info.Length > 0)
                    dics.Add(info);
            }
        }
        catch
        {
            reader?.Close();
        }
        finally
        {
            reader?.Close();
        }
        return dics;
    }

    public static string readFileToString(string path)
    {
        // Unlike ReadFile, a missing file throws here. The encoding is taken from a byte order
        // mark and defaults to UTF-8.
        return System.IO.File.ReadAllText(path);
    }
    /// <summary>
    /// 追加日志(加锁)这个会一直追加日志
    /// </summary>
    public static object lockobj = "";
    public static void AppendLogToFile(string path, string log)
    {
        lock (lockobj)
        {
            // A missing file is created. Each entry ends with \r\n, whatever the platform.
            System.IO.File.AppendAllText(path, log + "\r\n");
        }
    }
        /// <summary>
        /// 覆盖
        /// </summary>
        /// <param name="path"></param>
        /// <param name="line"></param>
        public static void WriteStringToFile(string path, string line)
        {
            // Replaces the whole file with line exactly, adding no line end, in UTF-8 without a
            // byte order mark.
            System.IO.File.WriteAllText(path, line);
        }
        /// <summary>
        /// 追加
        /// </summary>
        /// <param name="path"></param>
        /// <param name="line"></param>
        public static void WriteAppenToFile(string path, string line)
        {
            // Appends line exactly, with no line end, and creates the file when it is missing.
            System.IO.File.AppendAllText(path, line);
        }

        /// <summary>
        /// 将集合写入文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="dics"></param>
        public static void WriteStringToFile(string path, HashSet<string> dics)
        {
            // Line order is the set's enumeration order, which HashSet does not define.
            string[] strLines = new string[dics.Count];
            dics.CopyTo(strLines);
            // The caller's set is emptied before the file is written, so if WriteAllLines fails
            // the entries are lost from memory as well.
            dics.Clear();
            // WriteAllLines overwrites the file and ends every entry with a line end.
            System.IO.File.WriteAllLines(path, strLines);
        }
        public static void log(string log)
        {
            // Each message is passed to 系统日志.错误 with FileHlper as its source; readAllDic,
            // readFileToList and getDomainByString report through here.
            系统日志.错误("FileHlper", log);
        }
        /// <summary>
        /// 根据url获取域名并且带上最后一个/
        /// </summary>
        /// <param name="weburl"></param>
        /// <returns></returns>
        public static string getDomainByString(string weburl)
        {
            try
            {
                if (!weburl.StartsWith("http://") && !weburl.StartsWith("https://"))
                {
                    weburl = "http://" + weburl;
                }
                var myUri = new Uri(weburl);
                if (myUri.IsDefaultPort)
                {
                    return myUri.Scheme + "://" + myUri.Host + "/";
                }
                return myUri.Scheme + "://" + myUri.Host + ":" + myUri.Port.ToString() + "/";
            }
            catch (Exception ex)
            {
                // A null or unparsable weburl ends up here: the message is logged and the method
                // returns an empty string.
                log(ex.Message);
            }
            return "";
        }

    }
    }
