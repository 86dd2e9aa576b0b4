/*
 * Lets the user drag a rectangle over a bitmap, cut that region out, copy it to the clipboard and
 * save it as PNG. 框选窗口 owns the shown bitmap, tracks the drag through mouse down, move and up, and
 * paints in image coordinates. 网页切图工具 fills it with a DevTools screenshot of a page, and 屏幕截图工具
 * shows a capture of the whole virtual screen in a borderless window.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using CefSharp.DevTools.Page;
using CefSharp.WinForms;

namespace 网页自动化助手.切图
{
    /// <summary>
    /// 框选窗口：在图片上拖出一块区域，松开后裁下（复制到剪贴板），可另存为 PNG
    /// </summary>
    public class 框选窗口 : Form
    {
        private Bitmap _原图;
        private Point _起点;
        private Rectangle _选区;
        private bool _拖动中;
        protected readonly Label lbl状态 = new Label { Dock = DockStyle.Bottom, Height = 24, TextAlign = ContentAlignment.MiddleLeft };

        /// <summary>最近一次裁下的图片</summary>
        public Bitmap 结果图片 { get; private set; }

        public 框选窗口()
        {
            DoubleBuffered = true;
            AutoScroll = true;
            KeyPreview = true;
            Cursor = Cursors.Cross;
            Controls.Add(lbl状态);
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape) Close();
                if (e.Control && e.KeyCode == Keys.S && 结果图片 != null) 另存为();
            };
        }

        protected void 设置图片(Bitmap 图片)
        {
            // The window owns its bitmap: the previous one is disposed, and the new one is
            // disposed together with the window.
            _原图?.Dispose();
            _原图 = 图片;
            // Makes the form scroll when the image is larger than the client area.
            AutoScrollMinSize = 图片.Size;
            lbl状态.Text = "拖动鼠标框选区域，松开即裁下并复制到剪贴板；Ctrl+S 另存为，Esc 关闭";
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (_原图 == null || e.Button != MouseButtons.Left) return;
            _拖动中 = true;
            _起点 = 图上(e.Location);
            _选区 = Rectangle.Empty;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!_拖动中) return;
            var p = 图上(e.Location);
            // Normalizes the drag into a rectangle from either corner and clips it to the image:
            // start (50,80) with the pointer at (10,200) gives x 10, y 80, size 40x120.
            _选区 = Rectangle.Intersect(Rectangle.FromLTRB(Math.Min(_起点.X, p.X), Math.Min(_起点.Y, p.Y), Math.Max(_起点.X, p.X), Math.Max(_起点.Y, p.Y)), new Rectangle(Point.Empty, _原图.Size));
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!_拖动中) return;
            _拖动中 = false;
            // A drag under 2 pixels wide or high counts as a click and keeps the previous result.
            if (_选区.Width < 2 || _选区.Height < 2) return;
            结果图片 = _原图.Clone(_选区, PixelFormat.Format32bppArgb);
            // Clipboard failures, such as another process holding it, are ignored so the crop
            // itself still succeeds.
            try { Clipboard.SetImage(结果图片); } catch { }
            lbl状态.Text = $"已裁下 {_选区.Width}x{_选区.Height}，已复制到剪贴板；Ctrl+S 另存为";
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_原图 == null) return;
            // Shifts drawing by the scroll offset so the image and the selection are both drawn in
            // image coordinates.
            e.Graphics.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            e.Graphics.DrawImage(_原图, 0, 0, _原图.Width, _原图.Height);
            if (_选区.Width > 0 && _选区.Height > 0)
                using (var 笔 = new Pen(Color.Red, 2)) e.Graphics.DrawRectangle(笔, _选区);
        }

        /// <summary>
        /// AutoScrollPosition is negative when scrolled: scrolled down 100, a click at client y 50
        /// maps to image y 150.
        /// </summary>
        private Point 图上(Point 客户区) => new Point(客户区.X - AutoScrollPosition.X, 客户区.Y - AutoScrollPosition.Y);

        private void 另存为()
        {
            using var dlg = new SaveFileDialog { Filter = "PNG 图片|*.png", FileName = "切图.png" };
            if (dlg.ShowDialog(this) == DialogResult.OK) 结果图片.Save(dlg.FileName, ImageFormat.Png);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { _原图?.Dispose(); 结果图片?.Dispose(); }
            base.Dispose(disposing);
        }
    }

    /// <summary>网页切图：截下浏览器当前页面，在其上框选</summary>
    public class 网页切图工具 : 框选窗口
    {
        public 网页切图工具(ChromiumWebBrowser cwb)
        {
            Text = "网页切图";
            Size = new Size(1000, 700);
            StartPosition = FormStartPosition.CenterScreen;
            lbl状态.Text = "截取页面中...";
            Load += async (s, e) =>
            {
                try
                {
                    var 截图 = await cwb.GetDevToolsClient().Page.CaptureScreenshotAsync(CaptureScreenshotFormat.Png);
                    // The MemoryStream is not disposed because a Bitmap built from a stream needs
                    // that stream for the bitmap's lifetime.
                    设置图片(new Bitmap(new System.IO.MemoryStream(截图.Data)));
                }
                catch (Exception ex) { lbl状态.Text = "截取页面失败：" + ex.Message; }
            };
        }
    }

    /// <summary>屏幕截图：截下整个屏幕，全屏显示后框选</summary>
    public static class 屏幕截图工具
    {
        public static void 启动(Form owner)
        {
            // VirtualScreen spans all monitors and its origin can be negative, so the copy starts
            // at its location and the window takes the same bounds, making screen pixels and image
            // pixels coincide.
            var 区域 = SystemInformation.VirtualScreen;
            var 屏幕 = new Bitmap(区域.Width, 区域.Height);
            using (var g = Graphics.FromImage(屏幕)) g.CopyFromScreen(区域.Location, Point.Empty, 区域.Size);
            var 窗口 = new 屏幕框选窗口(屏幕) { Bounds = 区域 };
            窗口.Show(owner);
        }

        private class 屏幕框选窗口 : 框选窗口
        {
            public 屏幕框选窗口(Bitmap 屏幕)
            {
                Text = "屏幕截图";
                FormBorderStyle = FormBorderStyle.None;
                StartPosition = FormStartPosition.Manual;
                TopMost = true;
                设置图片(屏幕);
            }
        }
    }
}
