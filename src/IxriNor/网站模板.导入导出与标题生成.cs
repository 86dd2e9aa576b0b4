/*
 * Adds handlers to the 网站模板 control for moving products between the product tree and text files,
 * for trimming and combining word lists into titles, for painting tab headers and for editing the
 * template HTML. Export reloads the product named in a level-1 node's tag through 产品Api.LoadCp,
 * escapes its string fields with CryptoHelper.Escape and writes them as indented JSON. Import
 * reverses this for one or more files: it decodes each field with CryptoHelper.UnEscape and saves
 * the result under the selected level-0 category. Title generation reads the six list text boxes,
 * which Button6 can trim first, and writes the kept titles to CP_ChanPinBiaoTi. The handlers share
 * only the form's controls and 产品Api.
 */
using MyChrom.Entity;
using MyChrom.Tool;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace IxriNor
{
    public partial class 网站模板 : UserControl
    {
        /// <summary>
        /// Exports one product to a text file. The JSON written comes from an escaped copy built
        /// below, not from the loaded object itself. Any exception, including a file write error,
        /// reaches the catch at the bottom and is shown in a message box.
        /// </summary>
        private void 导出产品ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Without a selection there is nothing to export, so the handler warns and returns
                // before calling 产品Api.
                if (treeView2.SelectedNode == null)
                {
                    MessageBox.Show("请先选择要导出的产品！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                TreeNode selectedNode = treeView2.SelectedNode;
                // Level 1 is the product level. Category nodes at level 0 are rejected here; they
                // are the level the import handler expects instead.
                if (selectedNode.Level != 1)
                {
                    MessageBox.Show("请选择产品节点进行导出！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Tag?.ToString() turns a missing tag into null, and the empty check then rejects
                // it along with any tag that lacks the prefix.
                string tag = selectedNode.Tag?.ToString();
                if (string.IsNullOrEmpty(tag) || !tag.StartsWith("PRODUCT:"))
                {
                    MessageBox.Show("无效的产品节点！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Example: the tag PRODUCT:A|B gives parts [A, B]. A product name that contains
                // '|' splits into three or more parts and is rejected by the check below, as is a
                // tag with no separator.
                string[] parts = tag.Substring("PRODUCT:".Length).Split('|');
                if (parts.Length != 2)
                {
                    MessageBox.Show("产品节点信息格式错误！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                string typename = parts[0];
                string cpName = parts[1];

                // The category and name taken from the tag are used to reload the full product. A
                // null result means nothing is stored under that pair.
                产品 product = 产品Api.LoadCp(typename, cpName);
                if (product == null)
                {
                    MessageBox.Show("找不到产品目录：\n分类：" + typename + "\n产品：" + cpName, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // 创建副本用于导出，只对字符串字段进行URL编码
                产品 productCopy = new 产品();
                // Each field maps null or empty to an empty string and escapes anything else, so
                // the exported JSON never holds null for these fields. The import handler decodes
                // the same list of fields, so a field added here must also be added there or it
                // will not survive a round trip.
                productCopy.CP_ChanPinMingCheng = string.IsNullOrEmpty(product.CP_ChanPinMingCheng) ? "" : CryptoHelper.Escape(product.CP_ChanPinMingCheng);
                productCopy.CP_ChanPinMoBan = string.IsNullOrEmpty(product.CP_ChanPinMoBan) ? "" : CryptoHelper.Escape(product.CP_ChanPinMoBan);
                productCopy.CP_ChanPinTuPian = string.IsNullOrEmpty(product.CP_ChanPinTuPian) ? "" : CryptoHelper.Escape(product.CP_ChanPinTuPian);
                productCopy.CP_ChanPinGuanJianCi = string.IsNullOrEmpty(product.CP_ChanPinGuanJianCi) ? "" : CryptoHelper.Escape(product.CP_ChanPinGuanJianCi);
                productCopy.CP_ChanPinBiaoTi = string.IsNullOrEmpty(product.CP_ChanPinBiaoTi) ? "" : CryptoHelper.Escape(product.CP_ChanPinBiaoTi);
                productCopy.CP_ChanPinXingHao = string.IsNullOrEmpty(product.CP_ChanPinXingHao) ? "" : CryptoHelper.Escape(product.CP_ChanPinXingHao);
                productCopy.CP_TuiGuangChengShi = string.IsNullOrEmpty(product.CP_TuiGuangChengShi) ? "" : CryptoHelper.Escape(product.CP_TuiGuangChengShi);
                productCopy.CP_ChanPinYongTu = string.IsNullOrEmpty(product.CP_ChanPinYongTu) ? "" : CryptoHelper.Escape(product.CP_ChanPinYongTu);
                productCopy.CP_ChanPinHouZhui = string.IsNullOrEmpty(product.CP_ChanPinHouZhui) ? "" : CryptoHelper.Escape(product.CP_ChanPinHouZhui);
                productCopy.CP_ChanPinTeXing = string.IsNullOrEmpty(product.CP_ChanPinTeXing) ? "" : CryptoHelper.Escape(product.CP_ChanPinTeXing);
                productCopy.CP_TuiGuangDiZhi = string.IsNullOrEmpty(product.CP_TuiGuangDiZhi) ? "" : CryptoHelper.Escape(product.CP_TuiGuangDiZhi);
                productCopy.CP_Regx = string.IsNullOrEmpty(product.CP_Regx) ? "" : CryptoHelper.Escape(product.CP_Regx);
                productCopy.CP_Fujia1 = string.IsNullOrEmpty(product.CP_Fujia1) ? "" : CryptoHelper.Escape(product.CP_Fujia1);
                productCopy.CP_Fujia2 = string.IsNullOrEmpty(product.CP_Fujia2) ? "" : CryptoHelper.Escape(product.CP_Fujia2);
                productCopy.CP_Fujia3 = string.IsNullOrEmpty(product.CP_Fujia3) ? "" : CryptoHelper.Escape(product.CP_Fujia3);
                productCopy.CP_Fujia4 = string.IsNullOrEmpty(product.CP_Fujia4) ? "" : CryptoHelper.Escape(product.CP_Fujia4);
                productCopy.CP_Fujia5 = string.IsNullOrEmpty(product.CP_Fujia5) ? "" : CryptoHelper.Escape(product.CP_Fujia5);
                productCopy.CP_Fujia6 = string.IsNullOrEmpty(product.CP_Fujia6) ? "" : CryptoHelper.Escape(product.CP_Fujia6);
                // Cp_TypeName is exported as well, but the import handler neither decodes nor uses
                // it and takes the selected category instead.
                productCopy.Cp_TypeName = string.IsNullOrEmpty(product.Cp_TypeName) ? "" : CryptoHelper.Escape(product.Cp_TypeName);
                productCopy.CP_String = string.IsNullOrEmpty(product.CP_String) ? "" : CryptoHelper.Escape(product.CP_String);
                productCopy.CP_ShuXing = string.IsNullOrEmpty(product.CP_ShuXing) ? "" : CryptoHelper.Escape(product.CP_ShuXing);

                // Indented output keeps the file readable by hand. StringEscapeHandling.Default
                // escapes only what JSON requires, so the escaped field text is written unchanged.
                var settings = new JsonSerializerSettings
                {
                    Formatting = Newtonsoft.Json.Formatting.Indented,
                    StringEscapeHandling = StringEscapeHandling.Default
                };
                string json = JsonConvert.SerializeObject(productCopy, settings);

                using (SaveFileDialog saveDialog = new SaveFileDialog())
                {
                    saveDialog.Title = "导出产品数据";
                    saveDialog.Filter = "TXT文件|*.txt|所有文件|*.*";
                    // The suggested file name is the product name from the tag, so a product named
                    // X gives X.txt. Cancelling the dialog writes nothing and shows no message.
                    saveDialog.FileName = cpName + ".txt";
                    saveDialog.DefaultExt = "txt";
                    saveDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

                    if (saveDialog.ShowDialog() == DialogResult.OK)
                    {
                        // UTF-8 here matches the encoding the import handler reads with.
                        File.WriteAllText(saveDialog.FileName, json, Encoding.UTF8);
                        MessageBox.Show("产品数据已成功导出到：\n" + saveDialog.FileName, "导出成功", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("导出产品数据时发生错误：\n" + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        // 辅助方法：去除字符串末尾的所有空白字符（包括空格、TAB、回车等）
        private string[] TrimLines(string[] lines)
        {
            // Builds a new array of the same length and order. Leading whitespace stays, and blank
            // lines are kept as empty strings rather than removed. Example: ["a  ", " b\t"]
            // becomes ["a", " b"].
            List<string> newLines = new List<string>();
            foreach (string line in lines)
            {
                // 只去除末尾的所有空白字符（包括空格、\t、\r、\n等）
                newLines.Add(line.TrimEnd());
            }
            return newLines.ToArray();
        }

        /// <summary>
        /// Imports one or more exported files into the category selected in treeView2. Each file
        /// has its own try block, so a bad file is counted and listed as a failure without stopping
        /// the rest. Only errors outside the loop reach the outer catch.
        /// </summary>
        private void 导入产品ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // 检查是否有选中的TreeNode
                if (treeView2.SelectedNode == null)
                {
                    MessageBox.Show("请先选择要导入到的产品分类！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // 获取当前选中的分类节点
                TreeNode selectedNode = treeView2.SelectedNode;
                // Level 0 nodes are categories. The node's Text, not its Tag, becomes the category
                // of every imported product.
                if (selectedNode.Level != 0)
                {
                    MessageBox.Show("请选择产品分类节点（一级节点）进行导入！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // 直接使用产品分类节点的Text属性作为typename
                string typename = selectedNode.Text;

                // An empty node text stops the import before the file dialog opens.
                if (string.IsNullOrEmpty(typename))
                {
                    MessageBox.Show("无法获取产品分类信息！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // 显示多选文件对话框
                using (OpenFileDialog openDialog = new OpenFileDialog())
                {
                    openDialog.Title = "导入产品数据（可多选）";
                    openDialog.Filter = "TXT文件|*.txt|所有文件|*.*";
                    openDialog.DefaultExt = "txt";
                    openDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    openDialog.CheckFileExists = true;
                    openDialog.CheckPathExists = true;
                    openDialog.Multiselect = true; // 允许多选

                    if (openDialog.ShowDialog() == DialogResult.OK)
                    {
                        // With Multiselect on, FileNames holds every chosen path; a single choice
                        // gives a one-element array.
                        string[] fileNames = openDialog.FileNames;
                        if (fileNames == null || fileNames.Length == 0)
                        {
                            MessageBox.Show("未选择任何文件！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        // 辅助函数：检测并解码Base64，然后URL解码
                        Func<string, string> decodeField = (fieldValue) =>
                        {
                            // Decodes one exported field. Null or empty yields an empty string. A
                            // trimmed value that passes IsBase64Formatted is Base64-decoded, and
                            // the decoded text replaces it only when IsEscaped accepts that text.
                            // Otherwise, and whenever decoding throws, the original value is kept.
                            // In every case the result then goes through CryptoHelper.UnEscape, so
                            // files from the export handler above decode on that path directly.
                            if (string.IsNullOrEmpty(fieldValue))
                                return "";

                            // Only the Base64 branch trims. A value that skips that branch reaches
                            // UnEscape with its surrounding whitespace.
                            string decoded = fieldValue;
                            // 检测是否为Base64
                            if (CryptoHelper.IsBase64Formatted(decoded.Trim()))
                            {
                                try
                                {
                                    // 只有解出导出用的Escape编码时才是Base64，字母数字的原文保持不变
                                    string base64Decoded = CryptoHelper.Base64Decode(decoded.Trim());
                                    if (CryptoHelper.IsEscaped(base64Decoded)) decoded = base64Decoded;
                                }
                                catch
                                {
                                    // 解码失败，使用原值
                                }
                            }
                            // URL解码
                            return CryptoHelper.UnEscape(decoded);
                        };

                        // Each selected file ends in exactly one of three outcomes: success,
                        // failure with a reason added to failList, or skip when the name already
                        // exists in the category.
                        int successCount = 0;
                        int failCount = 0;
                        int skipCount = 0;
                        List<string> successList = new List<string>();
                        List<string> failList = new List<string>();

                        foreach (string fileName in fileNames)
                        {
                            try
                            {
                                // The dialog checked that the files exist, but a file can vanish
                                // before it is read. That case is recorded as a failure rather
                                // than thrown.
                                if (!File.Exists(fileName))
                                {
                                    failList.Add(Path.GetFileName(fileName) + " (文件不存在)");
                                    failCount++;
                                    continue;
                                }

                                string json = File.ReadAllText(fileName, Encoding.UTF8);
                                // Only a zero-length file is caught here.
                                if (string.IsNullOrEmpty(json))
                                {
                                    failList.Add(Path.GetFileName(fileName) + " (文件内容为空)");
                                    failCount++;
                                    continue;
                                }

                                // Malformed JSON makes DeserializeObject throw, and the per-file
                                // catch records the exception message. The null check below covers
                                // input that parses to null, such as the literal null.
                                产品 importedProduct = JsonConvert.DeserializeObject<产品>(json);
                                if (importedProduct == null)
                                {
                                    failList.Add(Path.GetFileName(fileName) + " (JSON格式错误)");
                                    failCount++;
                                    continue;
                                }

                                // 创建新产品对象，使用导出文件中的所有属性，只有typename使用当前选中的分类
                                产品 productToSave = new 产品();

                                // 从导入文件复制所有字段（解码）
                                productToSave.CP_ChanPinMingCheng = decodeField(importedProduct.CP_ChanPinMingCheng);
                                // Cp_TypeName is not copied from the file; it is set from the
                                // selected category after the name check.
                                productToSave.CP_ChanPinMoBan = decodeField(importedProduct.CP_ChanPinMoBan);
                                productToSave.CP_ChanPinTuPian = decodeField(importedProduct.CP_ChanPinTuPian);
                                productToSave.CP_ChanPinGuanJianCi = decodeField(importedProduct.CP_ChanPinGuanJianCi);
                                productToSave.CP_ChanPinBiaoTi = decodeField(importedProduct.CP_ChanPinBiaoTi);
                                productToSave.CP_ChanPinXingHao = decodeField(importedProduct.CP_ChanPinXingHao);
                                productToSave.CP_TuiGuangChengShi = decodeField(importedProduct.CP_TuiGuangChengShi);
                                productToSave.CP_ChanPinYongTu = decodeField(importedProduct.CP_ChanPinYongTu);
                                productToSave.CP_ChanPinHouZhui = decodeField(importedProduct.CP_ChanPinHouZhui);
                                productToSave.CP_ChanPinTeXing = decodeField(importedProduct.CP_ChanPinTeXing);
                                productToSave.CP_TuiGuangDiZhi = decodeField(importedProduct.CP_TuiGuangDiZhi);
                                productToSave.CP_Regx = decodeField(importedProduct.CP_Regx);
                                productToSave.CP_Fujia1 = decodeField(importedProduct.CP_Fujia1);
                                productToSave.CP_Fujia2 = decodeField(importedProduct.CP_Fujia2);
                                productToSave.CP_Fujia3 = decodeField(importedProduct.CP_Fujia3);
                                productToSave.CP_Fujia4 = decodeField(importedProduct.CP_Fujia4);
                                productToSave.CP_Fujia5 = decodeField(importedProduct.CP_Fujia5);
                                productToSave.CP_Fujia6 = decodeField(importedProduct.CP_Fujia6);
                                productToSave.CP_String = decodeField(importedProduct.CP_String);
                                productToSave.CP_ShuXing = decodeField(importedProduct.CP_ShuXing);

                                // 验证必要字段
                                if (string.IsNullOrEmpty(productToSave.CP_ChanPinMingCheng))
                                {
                                    // The name check runs after decoding, so a name that decodes
                                    // to an empty string also fails here.
                                    failList.Add(Path.GetFileName(fileName) + " (产品名称为空)");
                                    failCount++;
                                    continue;
                                }

                                // 覆盖typename为当前选中的分类
                                productToSave.Cp_TypeName = typename;

                                // 检查产品是否已存在
                                if (产品Api.ProductExists(typename, productToSave.CP_ChanPinMingCheng))
                                {
                                    // 如果产品已存在，跳过（不替换）
                                    skipCount++;
                                    // A duplicate is decided by category plus decoded name. The
                                    // stored product is left untouched, and the file counts only
                                    // as skipped, not as failed.
                                    continue;
                                }

                                // 保存产品
                                if (产品Api.SaveCp(productToSave))
                                {
                                    // Saved products are listed by product name. A false return
                                    // from SaveCp is listed by file name instead.
                                    successCount++;
                                    successList.Add(productToSave.CP_ChanPinMingCheng);
                                }
                                else
                                {
                                    failList.Add(Path.GetFileName(fileName) + " (保存失败)");
                                    failCount++;
                                }
                            }
                            catch (Exception ex)
                            {
                                // The file name and the exception message go into the failure
                                // list, and the loop moves on to the next file.
                                failList.Add(Path.GetFileName(fileName) + " (错误: " + ex.Message + ")");
                                failCount++;
                            }
                        }

                        // 重新加载产品列表
                        LoadCp(true);

                        // 显示结果
                        string resultMsg = $"批量导入完成！\n\n";
                        // The product tree has already been reloaded by this point, even when
                        // nothing was saved. The three counts add up to the number of selected
                        // files.
                        resultMsg += $"成功: {successCount} 个\n";
                        resultMsg += $"失败: {failCount} 个\n";
                        resultMsg += $"跳过: {skipCount} 个（已存在）\n";
                        if (successList.Count > 0)
                        {
                            // Example: 13 successes list the first 10 names followed by a line
                            // saying 3 more. Failures are cut off the same way below.
                            resultMsg += $"\n成功导入的产品：\n" + string.Join("\n", successList.Take(10));
                            if (successList.Count > 10)
                                resultMsg += $"\n... 还有 {successList.Count - 10} 个";
                        }
                        if (failList.Count > 0)
                        {
                            resultMsg += $"\n\n失败的文件：\n" + string.Join("\n", failList.Take(10));
                            if (failList.Count > 10)
                                resultMsg += $"\n... 还有 {failList.Count - 10} 个";
                        }

                        // Skipped duplicates alone keep the information icon; any failure switches
                        // it to a warning.
                        MessageBoxIcon icon = failCount > 0 ? MessageBoxIcon.Warning : MessageBoxIcon.Information;
                        MessageBox.Show(resultMsg, "批量导入结果", MessageBoxButtons.OK, icon);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("导入产品数据时发生错误：\n" + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // 去除各列表每行末尾的空白字符
        private void Button6_Click(object sender, EventArgs e)
        {
            // Running this before title generation keeps trailing tabs and similar whitespace
            // copied with the words out of the generated titles. Tabs would also count toward a
            // title's byte length, because only spaces are stripped there.
            this.用途.Lines = TrimLines(this.用途.Lines);
            this.特性.Lines = TrimLines(this.特性.Lines);
            this.后缀.Lines = TrimLines(this.后缀.Lines);
            this.型号.Lines = TrimLines(this.型号.Lines);
            this.关键词.Lines = TrimLines(this.关键词.Lines);
            this.城市.Lines = TrimLines(this.城市.Lines);
        }

        // 高级模式标题生成
        private void 高级模式生成_Click(object sender, EventArgs e)
        {
            // The pattern holds bracketed placeholders such as 【关键词】 or 【城市】. An empty pattern
            // makes the handler do nothing.
            string pattern = this.标题匹配格式.Text;
            // 生成长度 must hold an integer. It is the upper byte limit a title may reach, checked at
            // the bottom of the loop.
            int maxLength = Convert.ToInt32(生成长度.Text);
            if (pattern.Length > 0)
            {
                // 验证TypeName和CpName是否已填写
                string productName = 产品名称.Text.Trim();
                string typename = 产品分类.Text.Trim();
                
                if (string.IsNullOrEmpty(productName))
                {
                    MessageBox.Show("产品名称不能为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                
                if (string.IsNullOrEmpty(typename))
                {
                    MessageBox.Show("产品分类不能为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                
                // 加载产品数据
                产品 product = 产品Api.LoadCp(typename, productName);
                
                // 生成数量 is parsed before the product check. The loaded product is only tested for
                // null, and none of its fields are used, so every word comes from the six text
                // boxes, copied into local lists.
                int amount = Convert.ToInt32(this.生成数量.Text);
                if (product != null)
                {
                    List<string> keywords = this.关键词.Lines.ToList();
                    List<string> uses = this.用途.Lines.ToList();
                    List<string> cities = this.城市.Lines.ToList();
                    List<string> features = this.特性.Lines.ToList();
                    List<string> suffixes = this.后缀.Lines.ToList();
                    List<string> models = this.型号.Lines.ToList();
                    List<string> titles = new List<string>();

                    // The loop runs amount + 1 times, so a count of 10 gives 11 attempts. Rejected
                    // and repeated titles are dropped, so fewer titles than that can result.
                    for (int i = 0; i < (amount + 1); i++)
                    {
                        string title = pattern;
                        // Every placeholder is handled the same way. If words are available, one
                        // random word replaces the bare placeholder text, so the 【】 brackets stay
                        // around it and every occurrence gets the same word. If the list is empty,
                        // the whole bracketed placeholder is removed.
                        if (title.Contains("【关键词】"))
                        {
                            if (keywords.Count > 0)
                            {
                                string word = B2BPoster.dll.Helper.RandHelper.GetRandFromList(keywords);
                                title = title.Replace("关键词", word);
                                // When c5 is checked, the word is removed from the local list, so
                                // later titles in this run do not reuse it. List.Remove drops only
                                // the first matching line, so a word listed twice can still appear
                                // again. Once the list runs out, later titles lose this
                                // placeholder entirely.
                                if (this.c5.Checked)
                                {
                                    keywords.Remove(word);
                                }
                            }
                            else
                            {
                                title = title.Replace("【关键词】", "");
                            }
                        }
                        if (title.Contains("【用途】"))
                        {
                            if (uses.Count > 0)
                            {
                                string word = B2BPoster.dll.Helper.RandHelper.GetRandFromList(uses);
                                title = title.Replace("用途", word);
                                // c1 plays the same no-repeat role for 用途. The other pairings are
                                // c6 for 城市, c2 for 特性, c3 for 后缀 and c4 for 型号.
                                if (this.c1.Checked)
                                {
                                    uses.Remove(word);
                                }
                            }
                            else
                            {
                                title = title.Replace("【用途】", "");
                            }
                        }
                        if (title.Contains("【城市】"))
                        {
                            if (cities.Count > 0)
                            {
                                string word = B2BPoster.dll.Helper.RandHelper.GetRandFromList(cities);
                                title = title.Replace("城市", word);
                                if (this.c6.Checked)
                                {
                                    cities.Remove(word);
                                }
                            }
                            else
                            {
                                title = title.Replace("【城市】", "");
                            }
                        }
                        if (title.Contains("【特性】"))
                        {
                            if (features.Count > 0)
                            {
                                string word = B2BPoster.dll.Helper.RandHelper.GetRandFromList(features);
                                title = title.Replace("特性", word);
                                if (this.c2.Checked)
                                {
                                    features.Remove(word);
                                }
                            }
                            else
                            {
                                title = title.Replace("【特性】", "");
                            }
                        }
                        if (title.Contains("【后缀】"))
                        {
                            if (suffixes.Count > 0)
                            {
                                string word = B2BPoster.dll.Helper.RandHelper.GetRandFromList(suffixes);
                                title = title.Replace("后缀", word);
                                if (this.c3.Checked)
                                {
                                    suffixes.Remove(word);
                                }
                            }
                            else
                            {
                                title = title.Replace("【后缀】", "");
                            }
                        }
                        if (title.Contains("【型号】"))
                        {
                            if (models.Count > 0)
                            {
                                string word = B2BPoster.dll.Helper.RandHelper.GetRandFromList(models);
                                title = title.Replace("型号", word);
                                if (this.c4.Checked)
                                {
                                    models.Remove(word);
                                }
                            }
                            else
                            {
                                title = title.Replace("【型号】", "");
                            }
                        }
                        // Length is measured in bytes under Encoding.Default after brackets and
                        // spaces are stripped, so a Chinese character can count as more than one
                        // byte. The stored title still keeps its brackets and spaces. Example:
                        // with 生成长度 60, a title is kept when it measures 46 to 60 bytes.
                        int byteCount = Encoding.Default.GetByteCount(title.Replace("【", "").Replace("】", "").Replace(" ", "").Trim());
                        if (byteCount > 45 && byteCount < (maxLength + 1))
                        {
                            titles.Add(title);
                        }
                    }
                    // Distinct removes repeated titles before they are shown, and the group box
                    // caption shows how many remain.
                    this.CP_ChanPinBiaoTi.Lines = titles.Distinct().ToArray();
                    this.groupBox7.Text = "标题:" + this.CP_ChanPinBiaoTi.Lines.Length.ToString();
                }
            }
        }

        /// <summary>
        /// 绘制Tab标签样式
        /// </summary>
        private void TabControl1_DrawItem(object sender, DrawItemEventArgs e)
        {
            // This handler runs only when the TabControl is owner-drawn. Sender is cast back so
            // the handler works for any tab control it is attached to; any other sender draws
            // nothing.
            TabControl tabControl = sender as TabControl;
            if (tabControl == null) return;

            // e.Index selects both the page whose text is drawn and the rectangle GetTabRect
            // returns for it.
            TabPage tabPage = tabControl.TabPages[e.Index];
            Rectangle tabRect = tabControl.GetTabRect(e.Index);
            bool isSelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;

            // Tab背景色 - 选中时蓝色，未选中时浅灰色
            Color backColor = isSelected
                ? Color.FromArgb(0, 122, 204)  // 选中：蓝色
                : Color.FromArgb(250, 250, 250); // 未选中：浅灰色

            // Tab文字色
            Color textColor = isSelected
                ? Color.White                  // 选中：白色文字
                : Color.FromArgb(80, 80, 80);  // 未选中：深灰色文字

            // Tab边框色
            Color borderColor = Color.FromArgb(230, 230, 230);

            // 填充背景
            using (SolidBrush backBrush = new SolidBrush(backColor))
            {
                // The fill covers the whole tab rectangle, and the border lines below are drawn on
                // top of it.
                e.Graphics.FillRectangle(backBrush, tabRect);
            }

            // 绘制底部边框
            if (!isSelected)
            {
                // Unselected tabs get a 1-pixel light line along the bottom and down the right
                // edge, starting 2 pixels below the top, which separates neighbouring tabs.
                using (Pen bottomPen = new Pen(borderColor, 1))
                {
                    e.Graphics.DrawLine(bottomPen, tabRect.Left, tabRect.Bottom - 1, tabRect.Right - 1, tabRect.Bottom - 1);
                    e.Graphics.DrawLine(bottomPen, tabRect.Right - 1, tabRect.Top + 2, tabRect.Right - 1, tabRect.Bottom - 1);
                }
            }
            else
            {
                // 选中Tab有蓝色底线
                using (Pen selectedPen = new Pen(Color.FromArgb(0, 122, 204), 2))
                {
                    // The 2-pixel underline is inset 2 pixels on the left and 3 on the right of
                    // the tab.
                    e.Graphics.DrawLine(selectedPen, tabRect.Left + 2, tabRect.Bottom - 1, tabRect.Right - 3, tabRect.Bottom - 1);
                }
            }

            // 绘制Tab文字
            Rectangle textRect = new Rectangle(tabRect.Left, tabRect.Top, tabRect.Width, tabRect.Height);
            // Text is centred both ways in the full tab rectangle and does not wrap onto a second
            // line.
            using (SolidBrush textBrush = new SolidBrush(textColor))
            {
                using StringFormat stringFormat = new StringFormat
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center,
                    FormatFlags = StringFormatFlags.NoWrap
                };
                e.Graphics.DrawString(tabPage.Text, tabControl.Font, textBrush, textRect, stringFormat);
            }
        }

        // 按钮1点击事件处理方法（HTML源码编辑）
        private void button1_Click(object sender, EventArgs e)
        {
            // Opens the source editor with the template body, using an empty string when
            // BodyInnerHTML is null, and passes the control's 右键菜单 along. Only an OK result writes
            // HtmlContent back; any other result leaves the template as it was.
            try
            {
                // 创建HTML源码查看窗口
                using (HtmlSourceViewerForm htmlViewer = new HtmlSourceViewerForm(this.产品模板.BodyInnerHTML ?? "", this.右键菜单))
                {
                    // 显示窗口并等待用户确认
                    if (htmlViewer.ShowDialog() == DialogResult.OK)
                    {
                        // 用户确认后，应用修改后的HTML内容
                        string modifiedHtml = htmlViewer.HtmlContent;
                        this.产品模板.BodyInnerHTML = modifiedHtml;
                        
                        // 显示成功消息
                        MessageBox.Show("产品模板已更新！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from creating or showing the editor, or from writing the HTML back, are
                // reported here instead of propagating.
                MessageBox.Show("打开HTML源码查看器时发生错误：\n" + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
