using System;
using System.IO;
using System.IO.Compression;

namespace SilverlightBI
{
    /// <summary>
    /// Picture of width x height pixels, all transparent at first, written out as a PNG
    /// (8-bit RGBA, no interlace).
    /// </summary>
    public class PngEncoder
    {
        private static readonly uint[] crcTable = CreateCrcTable();

        private readonly int width;
        private readonly int height;
        private readonly int[] pixels;

        public PngEncoder(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new int[width * height];
        }

        /// <summary>
        /// Sets one pixel; points outside the picture are ignored.
        /// </summary>
        public void SetPixel(int x, int y, byte red, byte green, byte blue, byte alpha)
        {
            if (x < 0 || y < 0 || x >= width || y >= height)
                return;
            pixels[y * width + x] = (alpha << 24) | (red << 16) | (green << 8) | blue;
        }

        /// <summary>
        /// The picture as PNG bytes, positioned at the start.
        /// </summary>
        public Stream GetImageStream()
        {
            return new MemoryStream(Encode(pixels, width, height));
        }

        /// <summary>
        /// Writes width x height pixels (0xAARRGGBB, not premultiplied, row by row) as a PNG file.
        /// </summary>
        public static byte[] Encode(int[] pixels, int width, int height)
        {
            var raw = new byte[(width * 4 + 1) * height];
            int k = 0;
            for (int y = 0; y < height; y++)
            {
                // Filter type 0 (none) on every row.
                raw[k++] = 0;
                for (int x = 0; x < width; x++)
                {
                    int argb = pixels[y * width + x];
                    raw[k++] = (byte)(argb >> 16);
                    raw[k++] = (byte)(argb >> 8);
                    raw[k++] = (byte)argb;
                    raw[k++] = (byte)(argb >> 24);
                }
            }

            using (var png = new MemoryStream())
            {
                png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);

                var header = new byte[13];
                PutUInt32(header, 0, (uint)width);
                PutUInt32(header, 4, (uint)height);
                header[8] = 8;  // bit depth
                header[9] = 6;  // colour type: RGBA
                WriteChunk(png, "IHDR", header);

                // zlib stream: header (deflate, 32K window), raw deflate data, Adler-32.
                using (var zlib = new MemoryStream())
                {
                    zlib.WriteByte(0x78);
                    zlib.WriteByte(0x9C);
                    using (var deflate = new DeflateStream(zlib, CompressionMode.Compress, true))
                        deflate.Write(raw, 0, raw.Length);
                    var adler = new byte[4];
                    PutUInt32(adler, 0, Adler32(raw));
                    zlib.Write(adler, 0, 4);
                    WriteChunk(png, "IDAT", zlib.ToArray());
                }

                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            var chunk = new byte[data.Length + 12];
            PutUInt32(chunk, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++)
                chunk[4 + i] = (byte)type[i];
            Array.Copy(data, 0, chunk, 8, data.Length);
            // The CRC covers the chunk type and data, not the length.
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
                crc = crcTable[(crc ^ chunk[i]) & 0xFF] ^ (crc >> 8);
            PutUInt32(chunk, data.Length + 8, crc ^ 0xFFFFFFFF);
            stream.Write(chunk, 0, chunk.Length);
        }

        private static uint Adler32(byte[] data)
        {
            uint a = 1, b = 0;
            foreach (byte value in data)
            {
                a = (a + value) % 65521;
                b = (b + a) % 65521;
            }
            return (b << 16) | a;
        }

        private static void PutUInt32(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint[] CreateCrcTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                table[n] = c;
            }
            return table;
        }
    }
}
