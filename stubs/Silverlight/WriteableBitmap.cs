// Stand-in for Silverlight's WriteableBitmap.Pixels and Invalidate(): Pixels is the bitmap's picture as
// premultiplied ARGB ints, row by row, one array per bitmap (read from the bitmap on first use, as 32-bit
// PBGRA); Invalidate writes that array back into a 32-bit bitmap, as Silverlight redraws it from Pixels.
using System.Runtime.CompilerServices;

namespace System.Windows.Media.Imaging
{
    public static partial class SilverlightWriteableBitmapExtensions
    {
        static readonly ConditionalWeakTable<WriteableBitmap, int[]> pixels = new ConditionalWeakTable<WriteableBitmap, int[]>();

        extension(WriteableBitmap bitmap)
        {
            public int[] Pixels
            {
                get { return pixels.GetValue(bitmap, Read); }
            }

            public void Invalidate()
            {
                int[] data;
                if (pixels.TryGetValue(bitmap, out data) && bitmap.Format.BitsPerPixel == 32)
                    bitmap.WritePixels(new Int32Rect(0, 0, bitmap.PixelWidth, bitmap.PixelHeight), data, bitmap.PixelWidth * 4, 0);
            }
        }

        static int[] Read(WriteableBitmap bitmap)
        {
            var data = new int[bitmap.PixelWidth * bitmap.PixelHeight];
            BitmapSource source = bitmap.Format == PixelFormats.Pbgra32 ? (BitmapSource)bitmap : new FormatConvertedBitmap(bitmap, PixelFormats.Pbgra32, null, 0);
            source.CopyPixels(data, bitmap.PixelWidth * 4, 0);
            return data;
        }
    }
}
