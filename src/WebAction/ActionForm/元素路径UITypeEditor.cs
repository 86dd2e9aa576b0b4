/*
 * Property-grid editors and helpers for action parameters. Two editors open 元素选择器 on
 * ActionEditForm.当前浏览器 and return either its 选择结果 or its 坐标结果, and a third opens 截图窗口 and returns
 * its 结果值, which holds a Base64 image. Each editor calls 动作编辑窗口.临时隐藏, shows its window non-modally
 * and pumps messages until that window hides, then calls 恢复显示. An empty result keeps the previous
 * value. 截图匹配器 converts between Base64 and Bitmap and finds a template inside a larger image with
 * OpenCV; PaintValue and 截图数据转换器 use it to draw a thumbnail and a size label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using OpenCvSharp;
using WebAction.Cef页面菜单;
using WebAutomationHelper.Plugins;

namespace WebAction.ActionForm
{
    //参数属性的UI类型编辑器,作用是添加一个编辑按钮,并使用自定义的方式展示和编辑参数的值
    public class 元素路径UITypeEditor : UITypeEditor
    {
        //编辑参数的按钮UI类型状态
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
        {
            return UITypeEditorEditStyle.Modal;
        }

        //参数值展示和编辑的窗口
        public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
        {
            var cef = ActionEditForm.当前浏览器;
            string current = value?.ToString() ?? "";
            // The current path is passed in so the picker can start from the existing value.
            var picker = new 元素选择器(cef, current);
            picker.TopMost = true;
            动作编辑窗口.临时隐藏();
            // Show is non-modal, so the DoEvents loop that follows keeps the UI responsive while
            // blocking EditValue until the picker becomes invisible; 选择结果 is read only after that.
            picker.Show();
            while (picker.Visible) Application.DoEvents();
            string result = picker.选择结果;
            picker.Dispose();
            动作编辑窗口.恢复显示();
            // A null or empty result returns the original object, so the property stays unchanged.
            if (string.IsNullOrEmpty(result)) return value;
            return result;
        }
    }
    //参数属性的UI类型编辑器,作用是添加一个编辑按钮,并使用自定义的方式展示和编辑参数的值
    public class 坐标拾取UITypeEditor : UITypeEditor
    {
        //编辑参数的按钮UI类型状态
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
        {
            return UITypeEditorEditStyle.Modal;
        }
        //参数值展示和编辑的窗口
        public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
        {
          
            // Unlike the path editor, the existing value is not handed to the picker; only 坐标结果 is
            // read back after the same hide, loop and restore sequence.
            var picker = new 元素选择器(ActionEditForm.当前浏览器);
            picker.TopMost = true;
            动作编辑窗口.临时隐藏();
            picker.Show();
            while (picker.Visible) Application.DoEvents();
            string result = picker.坐标结果;
            picker.Dispose();
            动作编辑窗口.恢复显示();
            if (string.IsNullOrEmpty(result)) return value;
            return result;
        }
    }


    public static class 截图匹配器
    {
        public static Bitmap FromBase64(string base64)
        {
            // Null or empty input gives null rather than an exception, and the catch below also
            // turns bad Base64 or undecodable image bytes into null.
            if (string.IsNullOrEmpty(base64)) return null;
            try
            {
                byte[] bytes = Convert.FromBase64String(base64);
                using var ms = new MemoryStream(bytes);
                return new Bitmap(ms);
            }
            catch { return null; }
        }

        public static string ToBase64(Bitmap bmp)
        {
            using var ms = new MemoryStream();
            // PNG encoding is lossless, so the pixels are preserved through the round trip with
            // FromBase64.
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            return Convert.ToBase64String(ms.ToArray());
        }
        public static System.Drawing.Point? FindBestMatch(
     Bitmap source, Bitmap template,
     double threshold = 0.85,
     Action<string> log = null)
        {
            if (source == null || template == null)
            {
                log?.Invoke("[OpenCV] 失败：source 或 template 为 null");
                return null;
            }
            // The template must fit inside the source, because MatchTemplate needs a non-empty
            // result area of (source minus template plus one) in each dimension.
            if (template.Width > source.Width || template.Height > source.Height)
            {
                log?.Invoke($"[OpenCV] 失败：模板({template.Width}x{template.Height})大于源图({source.Width}x{source.Height})");
                return null;
            }

            try
            {
                using var srcMat = OpenCvSharp.Extensions.BitmapConverter.ToMat(source);
                using var tplMat = OpenCvSharp.Extensions.BitmapConverter.ToMat(template);
                using var dst = new OpenCvSharp.Mat();

                // With SqDiffNormed, 0 is a perfect match, so the best position is the minimum,
                // not the maximum.
                Cv2.MatchTemplate(srcMat, tplMat, dst, TemplateMatchModes.SqDiffNormed);
                Cv2.MinMaxLoc(dst, out double minVal, out _, out OpenCvSharp.Point minLoc, out _);

                // Example: minVal 0.10 gives 90% similarity; with the default threshold of 0.85
                // the cutoff is minVal above 0.15, so 0.10 passes and 0.20 fails.
                double similarity = (1.0 - minVal) * 100.0;
                double thresholdPct = threshold * 100.0;
                log?.Invoke($"[OpenCV] minVal={minVal:F4}  相似度={similarity:F1}%  阈值={thresholdPct:F0}%  最佳位置=({minLoc.X},{minLoc.Y})");

                if (minVal > 1.0 - threshold)
                {
                      
                    log?.Invoke($"[OpenCV] 匹配失败：相似度 {similarity:F1}% 低于阈值 {thresholdPct:F0}%");
                    return null;
                }

                log?.Invoke($"[OpenCV] 匹配成功：相似度 {similarity:F1}%，中心坐标=({minLoc.X + tplMat.Width / 2},{minLoc.Y + tplMat.Height / 2})");
                // minLoc is the template's top-left corner, so half the template size is added to
                // return its centre: corner (10,20) with a 40x30 template gives (30,35), using
                // integer division.
                return new System.Drawing.Point(minLoc.X + tplMat.Width / 2, minLoc.Y + tplMat.Height / 2);
            }
            catch (Exception ex)
            {
                log?.Invoke($"[OpenCV] 异常：{ex.Message}");
                return null;
            }
        }
    }

    //参数属性的UI类型编辑器，点击按钮弹出截图选择窗口
    public class 截图选择器UITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
        {
            return UITypeEditorEditStyle.Modal;
        }

        //属性列表中直接显示缩略图
        public override bool GetPaintValueSupported(ITypeDescriptorContext ctx)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            string b64 = e.Value as string ?? "";
            // Empty values draw nothing; otherwise the decoded image is scaled into the small
            // preview cell given by e.Bounds.
            if (string.IsNullOrEmpty(b64)) return;
            try
            {
                using var bmp = 截图匹配器.FromBase64(b64);
                if (bmp != null)
                    e.Graphics.DrawImage(bmp, e.Bounds);
            }
            catch { }
        }

        public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
        {
            var cef = ActionEditForm.当前浏览器;
            string current = value?.ToString() ?? "";

            using (var form = new 截图窗口(current, cef))
            {
                form.TopMost = true;
                动作编辑窗口.临时隐藏();
                form.Show();
                while (form.Visible) Application.DoEvents();
                string result = form.结果值;
                form.Dispose();
                动作编辑窗口.恢复显示();
                // Closing without a result leaves the stored screenshot as it was.
                if (string.IsNullOrEmpty(result)) return value; // 用户关闭，保持原值
                return result;
            }
        }
    }

    public class 截图数据转换器 : TypeConverter
    {
        /// <summary>
        /// Only conversion to string is offered, which the property grid uses for the text next to
        /// the thumbnail.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext ctx, Type dst)
            => dst == typeof(string);

        public override object ConvertTo(ITypeDescriptorContext ctx, CultureInfo c, object v, Type dst)
        {
            string b64 = v as string ?? "";
            if (string.IsNullOrEmpty(b64)) return "（未截图）";
            try
            {
                using var bmp = 截图匹配器.FromBase64(b64);
                // Decoded data shows its pixel size, for example "已截图 200x80"; data that cannot be
                // decoded still shows "已截图".
                return bmp != null ? $"已截图 {bmp.Width}x{bmp.Height}" : "已截图";
            }
            catch { return "已截图"; }
        }
    }
}
