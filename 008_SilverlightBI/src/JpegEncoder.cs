/*
 * Turns a UI element, or a raw array of 0xAARRGGBB pixels, into a baseline JPEG written straight
 * to a stream. RenderElementToStream draws the element into a Pbgra32 bitmap and passes its pixels
 * to Encode. Encode scales the quantization tables by quality and writes the header segments
 * through BinaryWriterBE. It then walks the picture in 8x8 blocks, converts each block to Y, Cb
 * and Cr, and hands each plane to EncodeBlock. EncodeBlock transforms, quantizes and writes
 * Huffman codes through WriteValue into one shared BitWriter, carrying each component's previous
 * DC value from block to block. Both writers write to the same stream, so the header must be
 * complete before any bits go out, and the BitWriter must be flushed before the closing marker.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SilverlightBI
{
    /// <summary>
    /// Baseline JPEG (JFIF) encoder: renders a UI element to pixels and writes them as a JPEG of
    /// the given quality (1-100) with the standard quantization and Huffman tables, 4:4:4.
    /// </summary>
    public static class JpegEncoder
    {
        /// <summary>
        /// Maps each zigzag position to its natural row-major index in an 8x8 block. The DQT output
        /// and the AC scan both read through it, so position 2 fetches index 8, the first entry of
        /// the second row.
        /// </summary>
        private static readonly int[] ZigZag =
        {
            0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5,
            12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28,
            35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51,
            58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63
        };

        /// <summary>
        /// Base tables in natural row-major order. ScaleQuant scales them before use, and each
        /// entry divides the DCT coefficient at the same index.
        /// </summary>
        private static readonly int[] LuminanceQuant =
        {
            16, 11, 10, 16, 24, 40, 51, 61, 12, 12, 14, 19, 26, 58, 60, 55,
            14, 13, 16, 24, 40, 57, 69, 56, 14, 17, 22, 29, 51, 87, 80, 62,
            18, 22, 37, 56, 68, 109, 103, 77, 24, 35, 55, 64, 81, 104, 113, 92,
            49, 64, 78, 87, 103, 121, 120, 101, 72, 92, 95, 98, 112, 100, 103, 99
        };

        private static readonly int[] ChrominanceQuant =
        {
            17, 18, 24, 47, 99, 99, 99, 99, 18, 21, 26, 66, 99, 99, 99, 99,
            24, 26, 56, 99, 99, 99, 99, 99, 47, 66, 99, 99, 99, 99, 99, 99,
            99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99,
            99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99
        };

        /// <summary>
        /// Huffman table specifications. Each Bits array holds how many codes have lengths 1 to 16,
        /// and the matching Values array lists the symbols in code order. BuildCodes turns each
        /// pair into codes, and WriteHuffmanTable writes the pair as it is.
        /// </summary>
        private static readonly byte[] DcLuminanceBits = { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
        private static readonly byte[] DcChrominanceBits = { 0, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0 };
        /// <summary>
        /// The same symbol list serves both DC tables.
        /// </summary>
        private static readonly byte[] DcValues = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
        private static readonly byte[] AcLuminanceBits = { 0, 2, 1, 3, 3, 2, 4, 3, 5, 5, 4, 4, 0, 0, 1, 0x7d };
        private static readonly byte[] AcLuminanceValues =
        {
            0x01, 0x02, 0x03, 0x00, 0x04, 0x11, 0x05, 0x12, 0x21, 0x31, 0x41, 0x06, 0x13, 0x51, 0x61, 0x07,
            0x22, 0x71, 0x14, 0x32, 0x81, 0x91, 0xa1, 0x08, 0x23, 0x42, 0xb1, 0xc1, 0x15, 0x52, 0xd1, 0xf0,
            0x24, 0x33, 0x62, 0x72, 0x82, 0x09, 0x0a, 0x16, 0x17, 0x18, 0x19, 0x1a, 0x25, 0x26, 0x27, 0x28,
            0x29, 0x2a, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49,
            0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58, 0x59, 0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69,
            0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x83, 0x84, 0x85, 0x86, 0x87, 0x88, 0x89,
            0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5, 0xa6, 0xa7,
            0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4, 0xb5, 0xb6, 0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3, 0xc4, 0xc5,
            0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda, 0xe1, 0xe2,
            0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf1, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8,
            0xf9, 0xfa
        };
        private static readonly byte[] AcChrominanceBits = { 0, 2, 1, 2, 4, 4, 3, 4, 7, 5, 4, 4, 0, 1, 2, 0x77 };
        private static readonly byte[] AcChrominanceValues =
        {
            0x00, 0x01, 0x02, 0x03, 0x11, 0x04, 0x05, 0x21, 0x31, 0x06, 0x12, 0x41, 0x51, 0x07, 0x61, 0x71,
            0x13, 0x22, 0x32, 0x81, 0x08, 0x14, 0x42, 0x91, 0xa1, 0xb1, 0xc1, 0x09, 0x23, 0x33, 0x52, 0xf0,
            0x15, 0x62, 0x72, 0xd1, 0x0a, 0x16, 0x24, 0x34, 0xe1, 0x25, 0xf1, 0x17, 0x18, 0x19, 0x1a, 0x26,
            0x27, 0x28, 0x29, 0x2a, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48,
            0x49, 0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58, 0x59, 0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68,
            0x69, 0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x82, 0x83, 0x84, 0x85, 0x86, 0x87,
            0x88, 0x89, 0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5,
            0xa6, 0xa7, 0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4, 0xb5, 0xb6, 0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3,
            0xc4, 0xc5, 0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda,
            0xe2, 0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8,
            0xf9, 0xfa
        };

        // cosTable[u * 8 + x] = C(u) / 2 * cos((2x + 1) u pi / 16), the 1-D DCT basis.
        private static readonly double[] cosTable = CreateCosTable();

        /// <summary>
        /// Fills the table once, at type initialization. C(0) = sqrt(1/2) makes the product of two
        /// rows carry the C(u)C(v)/4 factor of the 8x8 forward DCT.
        /// </summary>
        private static double[] CreateCosTable()
        {
            var table = new double[64];
            for (int u = 0; u < 8; u++)
                for (int x = 0; x < 8; x++)
                    table[u * 8 + x] = (u == 0 ? Math.Sqrt(0.5) : 1.0) / 2 * Math.Cos((2 * x + 1) * u * Math.PI / 16);
            return table;
        }

        /// <summary>
        /// Renders the element at its own size and writes it to the stream as a JPEG.
        /// </summary>
        public static void RenderElementToStream(Stream stream, UIElement element, int quality)
        {
            // Uses scale 1 and the element's RenderSize as the picture size, so the whole element
            // is captured at its laid-out size.
            RenderElementToStream(stream, element, quality, 1, 1, element.RenderSize.Width, element.RenderSize.Height);
        }

        /// <summary>
        /// Renders the element scaled by scaleX/scaleY into a width x height picture and writes it
        /// to the stream as a JPEG. Transparent parts come out black, as JPEG has no alpha.
        /// </summary>
        public static void RenderElementToStream(Stream stream, UIElement element, int quality, double scaleX, double scaleY, double width, double height)
        {
            // Rounds the requested size and keeps it at least one pixel in each direction, so
            // that, for example, a width of 0.4 still gives 1 pixel.
            int pixelWidth = Math.Max(1, (int)Math.Round(width));
            int pixelHeight = Math.Max(1, (int)Math.Round(height));
            var visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                // The element is painted through a VisualBrush over its own RenderSize and then
                // scaled. Whatever falls outside pixelWidth x pixelHeight is cut off: a 200-wide
                // element at scaleX 2 in a 300-wide picture loses its last 100 pixels.
                context.PushTransform(new ScaleTransform(scaleX, scaleY));
                context.DrawRectangle(new VisualBrush(element), null, new Rect(element.RenderSize));
            }
            // At 96 DPI one device-independent unit is one pixel. Pbgra32 is premultiplied, so
            // fully transparent pixels have zero colour channels and come out black.
            var bitmap = new RenderTargetBitmap(pixelWidth, pixelHeight, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            var pixels = new int[pixelWidth * pixelHeight];
            // The stride is 4 bytes per pixel with no padding. Each Pbgra32 pixel, read as a
            // little-endian int, has the 0xAARRGGBB layout Encode expects.
            bitmap.CopyPixels(pixels, pixelWidth * 4, 0);
            Encode(stream, pixels, pixelWidth, pixelHeight, quality);
        }

        /// <summary>
        /// Writes width x height pixels (0xAARRGGBB, row by row, as WriteableBitmap.Pixels holds
        /// them) to the stream as a JPEG of the given quality (1-100); alpha is left out.
        /// </summary>
        public static void Encode(Stream stream, int[] pixels, int width, int height, int quality)
        {
            // Clamps quality to 1-100 and maps it to a percentage: below 50 the percentage is 5000
            // / quality, from 50 up it is 200 - 2 * quality. Quality 25 gives 200 (tables
            // doubled), 50 gives 100 (unchanged), 75 gives 50 (halved), and 100 gives 0, which
            // ScaleQuant lifts to all ones.
            quality = Math.Max(1, Math.Min(100, quality));
            int scale = quality < 50 ? 5000 / quality : 200 - quality * 2;
            int[] lumQuant = ScaleQuant(LuminanceQuant, scale);
            int[] chromQuant = ScaleQuant(ChrominanceQuant, scale);

            var output = new BinaryWriterBE(stream);
            // The first marker of the file. Everything after it, up to the closing marker, is
            // written in the order a baseline decoder reads it.
            output.WriteMarker(0xD8);
            // APP0 JFIF 1.1, no thumbnail, 1:1 aspect.
            output.WriteMarker(0xE0);
            // The length 16 counts its own 2 bytes plus the 14 bytes below.
            output.WriteUInt16(16);
            output.WriteBytes(new byte[] { 0x4A, 0x46, 0x49, 0x46, 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 });
            // DQT: table 0 luminance, table 1 chrominance, both in zigzag order.
            output.WriteMarker(0xDB);
            // Each table is an id byte plus 64 one-byte entries, and the length counts its own 2
            // bytes: 2 + 2 * 65 = 132. The entries fit in a byte because ScaleQuant caps them at
            // 255.
            output.WriteUInt16(2 + 2 * 65);
            for (int t = 0; t < 2; t++)
            {
                int[] quant = t == 0 ? lumQuant : chromQuant;
                output.WriteByte((byte)t);
                for (int i = 0; i < 64; i++)
                    output.WriteByte((byte)quant[ZigZag[i]]);
            }
            // SOF0: 8 bits, three components sampled 1x1.
            output.WriteMarker(0xC0);
            // 17 = 2 length bytes + precision + 2-byte height + 2-byte width + component count + 3
            // bytes for each of the three components.
            output.WriteUInt16(17);
            output.WriteByte(8);
            output.WriteUInt16(height);
            output.WriteUInt16(width);
            output.WriteByte(3);
            for (int c = 1; c <= 3; c++)
            {
                output.WriteByte((byte)c);
                output.WriteByte(0x11);
                // Component 1 (Y) uses quantization table 0, and components 2 and 3 (Cb, Cr) use
                // table 1, matching the DQT ids above.
                output.WriteByte((byte)(c == 1 ? 0 : 1));
            }
            // DHT: DC 0, AC 0 (luminance), DC 1, AC 1 (chrominance).
            output.WriteMarker(0xC4);
            // Each of the four tables adds a class/id byte and 16 counts (17 bytes) plus its
            // symbols: 2 + 68 + 2 * 12 + 162 + 162 = 418.
            output.WriteUInt16(2 + 4 * 17 + DcValues.Length * 2 + AcLuminanceValues.Length + AcChrominanceValues.Length);
            WriteHuffmanTable(output, 0x00, DcLuminanceBits, DcValues);
            WriteHuffmanTable(output, 0x10, AcLuminanceBits, AcLuminanceValues);
            WriteHuffmanTable(output, 0x01, DcChrominanceBits, DcValues);
            WriteHuffmanTable(output, 0x11, AcChrominanceBits, AcChrominanceValues);
            // SOS: three components, full spectral range.
            output.WriteMarker(0xDA);
            // 12 = 2 length bytes + count + 2 bytes per component + 3 closing bytes. Each
            // component is paired with its DC/AC table selector, Y with 0x00 and Cb, Cr with 0x11,
            // matching the DHT ids.
            output.WriteUInt16(12);
            output.WriteByte(3);
            output.WriteBytes(new byte[] { 1, 0x00, 2, 0x11, 3, 0x11, 0, 63, 0 });

            // Lookups indexed by symbol. They are built from the same Bits/Values written in the
            // DHT segment, which keeps the codes written here equal to those a decoder rebuilds.
            var dcLum = BuildCodes(DcLuminanceBits, DcValues);
            var acLum = BuildCodes(AcLuminanceBits, AcLuminanceValues);
            var dcChrom = BuildCodes(DcChrominanceBits, DcValues);
            var acChrom = BuildCodes(AcChrominanceBits, AcChrominanceValues);

            // Entropy-coded data goes straight to the stream after the SOS header. The three
            // sample buffers are reused for every block.
            var bits = new BitWriter(stream);
            var y = new double[64];
            var cb = new double[64];
            var cr = new double[64];
            // Each component predicts its DC from its own previous block, starting at 0 at the top
            // left. Blocks are coded left to right and top to bottom, each as Y, then Cb, then Cr.
            int prevY = 0, prevCb = 0, prevCr = 0;
            for (int by = 0; by < height; by += 8)
            {
                for (int bx = 0; bx < width; bx += 8)
                {
                    for (int i = 0; i < 64; i++)
                    {
                        // Blocks past the right or bottom edge repeat the last column or row.
                        int px = Math.Min(bx + (i & 7), width - 1);
                        // With width 10, the block at bx = 8 takes columns 8 and 9 and then
                        // repeats column 9 six times, so the picture need not be a multiple of 8.
                        int py = Math.Min(by + (i >> 3), height - 1);
                        int argb = pixels[py * width + px];
                        // Alpha in the top byte is dropped.
                        int r = (argb >> 16) & 0xFF, g = (argb >> 8) & 0xFF, b = argb & 0xFF;
                        // Y is shifted by -128 to centre it on zero for the DCT. Cb and Cr come
                        // out already centred, so they get no offset.
                        y[i] = 0.299 * r + 0.587 * g + 0.114 * b - 128;
                        cb[i] = -0.168736 * r - 0.331264 * g + 0.5 * b;
                        cr[i] = 0.5 * r - 0.418688 * g - 0.081312 * b;
                    }
                    prevY = EncodeBlock(bits, y, lumQuant, prevY, dcLum, acLum);
                    prevCb = EncodeBlock(bits, cb, chromQuant, prevCb, dcChrom, acChrom);
                    prevCr = EncodeBlock(bits, cr, chromQuant, prevCr, dcChrom, acChrom);
                }
            }
            // Pads and writes the last partial byte before the closing marker; writing the marker
            // first would leave data bits after it.
            bits.Flush();
            output.WriteMarker(0xD9);
            // The stream is flushed but left open for the caller.
            stream.Flush();
        }

        /// <summary>
        /// Scales each entry by scale percent, rounding halves up, and keeps it within 1-255. For
        /// example, 16 at scale 50 gives (800 + 50) / 100 = 8, and any entry at scale 0 gives 1.
        /// </summary>
        private static int[] ScaleQuant(int[] table, int scale)
        {
            var result = new int[64];
            for (int i = 0; i < 64; i++)
                result[i] = Math.Max(1, Math.Min(255, (table[i] * scale + 50) / 100));
            return result;
        }

        private static void WriteHuffmanTable(BinaryWriterBE output, byte tableClassAndId, byte[] bits, byte[] values)
        {
            // Writes the table exactly as specified: the class/id byte (high nibble 0 for DC, 1
            // for AC, low nibble the table id), then the 16 counts, then the symbols.
            output.WriteByte(tableClassAndId);
            output.WriteBytes(bits);
            output.WriteBytes(values);
        }

        /// <summary>
        /// Canonical Huffman codes of a table: [value] = (code, length).
        /// </summary>
        private static int[][] BuildCodes(byte[] bits, byte[] values)
        {
            // Codes are assigned in increasing order within each length, and the running code is
            // doubled when the length grows. For example, two codes of length 2 and one of length
            // 3 get 00, 01 and 100. Symbols absent from the table keep a null entry; the 256 slots
            // cover every byte value.
            var codes = new int[256][];
            int code = 0, k = 0;
            for (int length = 1; length <= 16; length++)
            {
                for (int i = 0; i < bits[length - 1]; i++)
                    codes[values[k++]] = new[] { code++, length };
                code <<= 1;
            }
            return codes;
        }

        /// <summary>
        /// Transforms, quantizes and writes one 8x8 block; returns its DC coefficient for the next
        /// block's difference.
        /// </summary>
        private static int EncodeBlock(BitWriter bits, double[] block, int[] quant, int prevDc, int[][] dcCodes, int[][] acCodes)
        {
            // Separable 2-D DCT: for each (u, v), the inner loop transforms row yy horizontally at
            // frequency v, and the outer sum applies frequency u down the columns, making 4096
            // multiplications per block. Math.Round rounds each quotient half to even, so 2.5
            // gives 2 and 3.5 gives 4.
            var coefficients = new int[64];
            for (int u = 0; u < 8; u++)
            {
                for (int v = 0; v < 8; v++)
                {
                    double sum = 0;
                    for (int yy = 0; yy < 8; yy++)
                    {
                        double row = 0;
                        for (int xx = 0; xx < 8; xx++)
                            row += cosTable[v * 8 + xx] * block[yy * 8 + xx];
                        sum += cosTable[u * 8 + yy] * row;
                    }
                    // u is the vertical frequency, v the horizontal one: natural index u * 8 + v.
                    coefficients[u * 8 + v] = (int)Math.Round(sum / quant[u * 8 + v]);
                }
            }

            // DC is coded as the difference from the previous block of the same component, with
            // run 0. The caller keeps the returned raw value for the next block.
            int dc = coefficients[0];
            WriteValue(bits, dcCodes, 0, dc - prevDc);
            int zeroRun = 0;
            // Visits the AC coefficients in zigzag order, counting the zeros between nonzero
            // values.
            for (int i = 1; i < 64; i++)
            {
                int ac = coefficients[ZigZag[i]];
                if (ac == 0)
                {
                    zeroRun++;
                    continue;
                }
                // A run above 15 can't share a code with a value, so each 16 zeros go out as the
                // 0xF0 code. For example, 20 zeros followed by a value give one 0xF0 and then a
                // run of 4.
                while (zeroRun > 15)
                {
                    bits.Write(acCodes[0xF0][0], acCodes[0xF0][1]);
                    zeroRun -= 16;
                }
                WriteValue(bits, acCodes, zeroRun, ac);
                zeroRun = 0;
            }
            // Trailing zeros end with the 0x00 code. When the last AC coefficient is nonzero the
            // run is 0, and nothing is added.
            if (zeroRun > 0)
                bits.Write(acCodes[0x00][0], acCodes[0x00][1]);
            return dc;
        }

        /// <summary>
        /// Writes the code of (run, size category) and then the value's bits; a negative value is
        /// written as its one's complement in size bits.
        /// </summary>
        private static void WriteValue(BitWriter bits, int[][] codes, int run, int value)
        {
            // size is the bit count of the magnitude: -3 has magnitude 3 and size 2, while 0 has
            // size 0 and writes only its code. The symbol puts the run in the high nibble and the
            // size in the low nibble.
            int magnitude = Math.Abs(value);
            int size = 0;
            while (magnitude > 0)
            {
                size++;
                magnitude >>= 1;
            }
            int[] code = codes[(run << 4) | size];
            bits.Write(code[0], code[1]);
            // For a negative value, value - 1 in two's complement holds the one's complement of
            // the magnitude in its low bits. Write keeps only the low size bits, so -3 becomes 00
            // and 3 stays 11.
            if (size > 0)
                bits.Write(value < 0 ? value - 1 : value, size);
        }

        private class BinaryWriterBE
        {
            private readonly Stream stream;

            public BinaryWriterBE(Stream stream)
            {
                this.stream = stream;
            }

            /// <summary>
            /// A marker is 0xFF followed by the marker byte.
            /// </summary>
            public void WriteMarker(byte marker)
            {
                stream.WriteByte(0xFF);
                stream.WriteByte(marker);
            }

            public void WriteByte(byte value)
            {
                stream.WriteByte(value);
            }

            /// <summary>
            /// Big-endian, as JPEG segment fields are; only the low 16 bits are written.
            /// </summary>
            public void WriteUInt16(int value)
            {
                stream.WriteByte((byte)(value >> 8));
                stream.WriteByte((byte)value);
            }

            public void WriteBytes(byte[] bytes)
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// Entropy-coded segment writer: most significant bit first, 0xFF followed by a stuffed
        /// zero, the last byte padded with ones.
        /// </summary>
        private class BitWriter
        {
            private readonly Stream stream;
            /// <summary>
            /// buffer holds the bits of the byte in progress, and count says how many (0-7 between
            /// calls).
            /// </summary>
            private int buffer;
            private int count;

            public BitWriter(Stream stream)
            {
                this.stream = stream;
            }

            /// <summary>
            /// Appends the low length bits of value, highest first; every 8 bits make a byte.
            /// </summary>
            public void Write(int value, int length)
            {
                for (int i = length - 1; i >= 0; i--)
                {
                    buffer = (buffer << 1) | ((value >> i) & 1);
                    if (++count == 8)
                        EmitByte();
                }
            }

            /// <summary>
            /// Fills with 1 bits until the byte is complete. Nothing happens when count is already
            /// on a byte boundary.
            /// </summary>
            public void Flush()
            {
                while (count != 0)
                {
                    buffer = (buffer << 1) | 1;
                    if (++count == 8)
                        EmitByte();
                }
            }

            private void EmitByte()
            {
                stream.WriteByte((byte)buffer);
                // A data byte 0xFF is followed by 0 so a decoder doesn't take it for a marker.
                // count is reset after each byte, so buffer never holds more than 8 bits here.
                if ((buffer & 0xFF) == 0xFF)
                    stream.WriteByte(0);
                buffer = 0;
                count = 0;
            }
        }
    }
}
