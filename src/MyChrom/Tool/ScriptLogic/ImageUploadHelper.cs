/*
 * Validates an upload configuration, which names a folder and a textual count, and returns up to
 * that many randomly chosen files with accepted extensions. Files come only from the top level of
 * that folder, since `GetFiles` is called without a recursive option. Validation failures return
 * null and describe the problem through `errorMessage`. `GetRandomFiles` filters files with
 * `IsUploadableFile` and shuffles them with the shared `_random`.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WebAction.实体类.页面操作;

namespace MyChrom.Tool.ScriptLogic
{
    /// <summary>
    /// 图片上传支持类
    /// 
    /// 方案：
    /// 1. 从上传配置读取文件夹和数量
    /// 2. 获取指定目录下的文件
    /// 3. 随机选择指定数量的文件
    /// 4. 返回完整的文件路径列表
    /// 
    /// 优势：
    /// - 不依赖文件名，只需要文件夹路径和数量
    /// - 支持常见的图片、视频和文档类型
    /// </summary>
    public class ImageUploadHelper
    {
        /// <summary>
        /// 根据目录和数量生成上传所需的信息
        /// </summary>
        /// <param name="upload">上传配置</param>
        /// <param name="errorMessage">当前操作的错误信息</param>
        /// <returns>准备的文件列表，失败返回 null</returns>
        public static List<string> 准备上传文件(上传实体 upload, out string errorMessage)
        {
            // Left empty when the method succeeds.
            errorMessage = string.Empty;

            if (string.IsNullOrWhiteSpace(upload.文件夹))
            {
                errorMessage = "文件目录不能为空";
                return null;
            }

            if (!Directory.Exists(upload.文件夹))
            {
                errorMessage = $"文件目录不存在：{upload.文件夹}";
                return null;
            }

            // The count arrives as text: "3" becomes 3, while non-numeric text, "0" or a negative
            // number is rejected.
            if (!int.TryParse(upload.上传数量, out int count) || count <= 0)
            {
                errorMessage = "上传数量必须大于 0";
                return null;
            }

            // 获取随机文件列表
            var files = GetRandomFiles(upload.文件夹, count);
            // An empty list means either that no file has an accepted extension or that reading
            // the directory failed.
            if (files.Count == 0)
            {
                errorMessage = $"目录中未找到可上传的文件：{upload.文件夹}";
                return null;
            }

            return files;
        }
        /// <summary>
        /// 从目录获取随机指定数量的文件
        /// </summary>
        private static List<string> GetRandomFiles(string folderPath, int count)
        {
            // Shuffles by sorting on random keys, then takes the smaller of the requested count
            // and the number available. For example, with 5 files, a request for 3 yields 3 and a
            // request for 10 yields all 5.
            try
            {
                // 获取所有文件
                var allFiles = Directory.GetFiles(folderPath, "*.*")
                    .Where(IsUploadableFile)
                    .ToList();

                // 随机打乱文件列表
                return allFiles.OrderBy(_ => _random.Next()).Take(Math.Min(count, allFiles.Count)).ToList();
            }
            catch (Exception ex)
            {
                // Errors are logged to the console only, and the empty list lets the caller report
                // "no files found".
                Console.WriteLine($"[ImageUploadHelper] 读取目录失败: {ex.Message}");
                return new List<string>();
            }
        }
        /// <summary>
        /// 判断文件是否可以上传
        /// </summary>
        private static bool IsUploadableFile(string filePath)
        {
            // Lower-casing makes the check case-insensitive, so ".JPG" passes. A file without an
            // extension gives "" and is rejected.
            string ext = Path.GetExtension(filePath).ToLower();
            return ext == ".jpg" || ext == ".mp4" || ext == ".png" || ext == ".gif" || 
                   ext == ".bmp" || ext == ".mov" || ext == ".doc" || ext == ".avi" || 
                   ext == ".mkv" || ext == ".pdf" || ext == ".xls" || ext == ".txt" || 
                   ext == ".jpeg" || ext == ".webp" || ext == ".docx" || ext == ".xlsx";
        }
        // 全局随机数生成器
        private static readonly Random _random = new Random();
    }
}
