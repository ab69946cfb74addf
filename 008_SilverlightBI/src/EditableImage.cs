using System.IO;

namespace SilverlightBI
{
    /// <summary>
    /// Decoded picture (BMPDecoder, GIFDecoder): width x height pixels, 0xAARRGGBB row by row,
    /// handed on as a PNG stream, a format BitmapImage reads.
    /// </summary>
    public class EditableImage
    {
        internal readonly int Width;
        internal readonly int Height;
        internal readonly int[] Pixels;

        internal EditableImage(int width, int height)
        {
            Width = width;
            Height = height;
            Pixels = new int[width * height];
        }

        /// <summary>
        /// The picture as PNG bytes, positioned at the start.
        /// </summary>
        public Stream GetStream()
        {
            return new MemoryStream(PngEncoder.Encode(Pixels, Width, Height));
        }
    }
}
