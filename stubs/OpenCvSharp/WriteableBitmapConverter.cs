// Replacement for the WPF extensions of OpenCvSharp, which no package registry here serves. It
// holds only what MainWindow.setCameraPreview calls: Mat.ToWriteableBitmap.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace OpenCvSharp.Extensions
{
    public static class WriteableBitmapConverter
    {
        /// <summary>
        /// Copies the pixels of an 8-bit Mat with 1, 3 or 4 channels into a new WriteableBitmap of
        /// the same size, as Gray8, Bgr24 or Bgra32.
        /// </summary>
        public static WriteableBitmap ToWriteableBitmap(this Mat src)
        {
            if (src.Depth() != MatType.CV_8U)
            {
                throw new ArgumentException("Only 8-bit images are supported.");
            }

            PixelFormat format;
            switch (src.Channels())
            {
                case 1:
                    format = PixelFormats.Gray8;
                    break;
                case 3:
                    format = PixelFormats.Bgr24;
                    break;
                case 4:
                    format = PixelFormats.Bgra32;
                    break;
                default:
                    throw new ArgumentException("Only 1, 3 or 4 channels are supported.");
            }

            WriteableBitmap bitmap = new WriteableBitmap(src.Width, src.Height, 96, 96, format, null);
            int stride = (int)src.Step();
            bitmap.WritePixels(new Int32Rect(0, 0, src.Width, src.Height), src.Data, stride * src.Height, stride);
            return bitmap;
        }
    }
}
