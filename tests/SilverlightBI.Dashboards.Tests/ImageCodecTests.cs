/*
 * Checks the SilverlightBI image codecs against System.Drawing using a 16 by 16 image with four
 * coloured quadrants. JpegEncoder and PngEncoder output is decoded with Bitmap. BMPDecoder and
 * GIFDecoder results are turned back into streams through GetStream, re-opened as Bitmaps and
 * compared pixel by pixel.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using SilverlightBI;
using Xunit;

public class ImageCodecTests
{
    // 16 x 16: red, green, blue and white quadrants.
    const int W = 16, H = 16;

    static Color Expected(int x, int y)
    {
        // For x < 8, the top half is red and the bottom half blue; for x >= 8, the top half is
        // Lime (0, 255, 0) and the bottom half white.
        return x < 8 ? (y < 8 ? Color.Red : Color.Blue) : (y < 8 ? Color.Lime : Color.White);
    }

    static int[] Pixels()
    {
        // Row-major ARGB ints at index y * W + x, the layout passed to JpegEncoder.Encode.
        var pixels = new int[W * H];
        for (int y = 0; y < H; y++)
            for (int x = 0; x < W; x++)
                pixels[y * W + x] = Expected(x, y).ToArgb();
        return pixels;
    }

    static Bitmap Source()
    {
        var bitmap = new Bitmap(W, H, PixelFormat.Format24bppRgb);
        for (int y = 0; y < H; y++)
            for (int x = 0; x < W; x++)
                bitmap.SetPixel(x, y, Expected(x, y));
        return bitmap;
    }

    static void AssertNear(Color expected, Color actual, int tolerance)
    {
        Assert.True(System.Math.Abs(expected.R - actual.R) <= tolerance && System.Math.Abs(expected.G - actual.G) <= tolerance
            && System.Math.Abs(expected.B - actual.B) <= tolerance, expected + " != " + actual);
    }

    [Fact]
    public void JpegEncoderWritesWhatAJpegReaderGivesBack()
    {
        var jpeg = new MemoryStream();
        JpegEncoder.Encode(jpeg, Pixels(), W, H, 90);
        jpeg.Position = 0;
        using (var decoded = new Bitmap(jpeg))
        {
            Assert.Equal(ImageFormat.Jpeg.Guid, decoded.RawFormat.Guid);
            Assert.Equal(new Size(W, H), decoded.Size);
            // Each sample point sits inside a quadrant, away from the colour boundary at 8 where
            // lossy compression blends colours; a tolerance of 12 per channel absorbs the
            // remaining error.
            foreach (var p in new[] { new Point(2, 2), new Point(13, 2), new Point(2, 13), new Point(13, 13) })
                AssertNear(Expected(p.X, p.Y), decoded.GetPixel(p.X, p.Y), 12);
        }
    }

    [Fact]
    public void PngEncoderKeepsEveryPixelAndItsAlpha()
    {
        var png = new PngEncoder(3, 2);
        png.SetPixel(0, 0, 255, 0, 0, 255);
        png.SetPixel(2, 1, 10, 20, 30, 128);
        using (var decoded = new Bitmap(png.GetImageStream()))
        {
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), decoded.GetPixel(0, 0));
            Assert.Equal(Color.FromArgb(128, 10, 20, 30), decoded.GetPixel(2, 1));
            // Pixel (1, 0) was never set and decodes with alpha 0, so pixels that are not set stay
            // fully transparent.
            Assert.Equal(0, decoded.GetPixel(1, 0).A);
        }
    }

    [Fact]
    public void BmpDecoderReadsTheBitmapsPixels()
    {
        var bmp = new MemoryStream();
        Source().Save(bmp, ImageFormat.Bmp);
        bmp.Position = 0;
        using (var decoded = new Bitmap(BMPDecoder.Decode(bmp).GetStream()))
            for (int y = 0; y < H; y++)
                for (int x = 0; x < W; x++)
                    Assert.Equal(Expected(x, y).ToArgb(), decoded.GetPixel(x, y).ToArgb());
    }

    [Fact]
    public void BmpDecoderAnswersNullForAnotherFormat()
    {
        var gif = new MemoryStream();
        Source().Save(gif, ImageFormat.Gif);
        gif.Position = 0;
        // For a GIF stream, Decode answers null rather than throwing.
        Assert.Null(BMPDecoder.Decode(gif));
    }

    [Fact]
    public void GifDecoderGivesTheFrameAGifReaderGives()
    {
        var gif = new MemoryStream();
        // Saving a 24-bit image as GIF reduces it to a palette, so the reference is this same GIF
        // decoded by Bitmap rather than Expected.
        Source().Save(gif, ImageFormat.Gif);
        gif.Position = 0;
        var image = GIFDecoder.Decode(gif);
        Assert.Single(image.Frames);
        gif.Position = 0;
        using (var reference = new Bitmap(gif))
        using (var decoded = new Bitmap(image.Frames[0].Image.GetStream()))
            for (int y = 0; y < H; y++)
                for (int x = 0; x < W; x++)
                    Assert.Equal(reference.GetPixel(x, y).ToArgb(), decoded.GetPixel(x, y).ToArgb());
    }
}
