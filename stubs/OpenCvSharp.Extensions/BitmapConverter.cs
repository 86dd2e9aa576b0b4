// Stand-in for OpenCvSharp.Extensions: BitmapConverter.ToMat, copying a Bitmap's pixels into a BGR Mat.
using System.Drawing.Imaging;

namespace OpenCvSharp.Extensions
{
    public static class BitmapConverter
    {
        public static Mat ToMat(Bitmap bitmap)
        {
            var rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            var data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                using var bgra = Mat.FromPixelData(bitmap.Height, bitmap.Width, MatType.CV_8UC4, data.Scan0, data.Stride);
                var bgr = new Mat();
                // Alpha is always dropped here, whereas OpenCvSharp returns four channels for
                // 32bpp bitmaps.
                Cv2.CvtColor(bgra, bgr, ColorConversionCodes.BGRA2BGR);
                return bgr;
            }
            finally { bitmap.UnlockBits(data); }
        }
    }
}
