/*
 * Renders an element's current look as JPEG bytes. The element is scaled uniformly to fit the
 * requested box, drawn through a VisualBrush, rasterized and encoded in memory.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SilverlightBI.Library
{
    /// <summary>The viewers' thumbnails: what an element shows, as a JPEG of at most width by height (its aspect kept).</summary>
    public static class Thumbnail
    {
        public static byte[] Jpeg(FrameworkElement element, double width, double height, int quality)
        {
            double w = element.ActualWidth, h = element.ActualHeight;
            // Returns null when the element is not laid out yet or the box is empty.
            if (w <= 0 || h <= 0 || width <= 0 || height <= 0)
                return null;
            // The smaller ratio fits both sides: a 400x300 element in a 100x100 box gives
            // min(0.25, 0.333) = 0.25, so 100x75.
            double scale = Math.Min(width / w, height / h);
            var visual = new DrawingVisual();
            using (var dc = visual.RenderOpen())
                dc.DrawRectangle(new VisualBrush(element), null, new Rect(0, 0, w * scale, h * scale));
            var bitmap = new RenderTargetBitmap(Math.Max(1, (int)(w * scale)), Math.Max(1, (int)(h * scale)), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            // Quality is clamped to 1..100.
            var encoder = new JpegBitmapEncoder { QualityLevel = Math.Max(1, Math.Min(100, quality)) };
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var ms = new MemoryStream())
            {
                encoder.Save(ms);
                return ms.ToArray();
            }
        }
    }
}
