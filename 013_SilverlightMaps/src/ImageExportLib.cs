using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SilverlightMaps.ImageExportLib
{
    /// <summary>
    /// Pictures of an element as it is drawn on screen, scaled in X and Y: JPEG into a stream, or
    /// into a file the user picks (JPEG or PNG by the name's extension).
    /// </summary>
    public static class UIElementToImage
    {
        /// <summary>The element drawn at zoomX * its width by zoomY * its height, 96 dpi.</summary>
        public static BitmapSource Render(UIElement element, double zoomX, double zoomY)
        {
            Size size = element.RenderSize;
            int width = Math.Max(1, (int)Math.Ceiling(size.Width * zoomX));
            int height = Math.Max(1, (int)Math.Ceiling(size.Height * zoomY));
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                context.DrawRectangle(Brushes.White, null, new Rect(0, 0, width, height));
                context.PushTransform(new ScaleTransform(zoomX, zoomY));
                context.DrawRectangle(new VisualBrush(element) { Stretch = Stretch.None, AlignmentX = AlignmentX.Left, AlignmentY = AlignmentY.Top },
                    null, new Rect(size));
                context.Pop();
            }
            RenderTargetBitmap bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            return bitmap;
        }

        public static void SaveAsJPG(Stream stream, UIElement element, double zoomX, double zoomY)
        {
            Save(stream, element, zoomX, zoomY, new JpegBitmapEncoder { QualityLevel = 90 });
        }

        public static void SaveAsPNG(Stream stream, UIElement element, double zoomX, double zoomY)
        {
            Save(stream, element, zoomX, zoomY, new PngBitmapEncoder());
        }

        private static void Save(Stream stream, UIElement element, double zoomX, double zoomY, BitmapEncoder encoder)
        {
            encoder.Frames.Add(BitmapFrame.Create(Render(element, zoomX, zoomY)));
            encoder.Save(stream);
        }

        /// <summary>Asks for a file and saves the element's picture in it; false when the user cancels.</summary>
        public static bool ShowSaveUIElementDialog(UIElement element, double zoomX, double zoomY)
        {
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.Filter = "JPEG (*.jpg)|*.jpg|PNG (*.png)|*.png";
            dialog.DefaultExt = ".jpg";
            if (dialog.ShowDialog() != true)
                return false;
            using (Stream stream = dialog.OpenFile())
            {
                if (dialog.FileName.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
                    SaveAsPNG(stream, element, zoomX, zoomY);
                else
                    SaveAsJPG(stream, element, zoomX, zoomY);
            }
            return true;
        }
    }
}
