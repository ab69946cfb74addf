using System;
using System.IO;

namespace SilverlightBI
{
    /// <summary>
    /// Windows/OS2 bitmap (.bmp) reader: 1, 4, 8 bits with a palette (uncompressed, RLE8, RLE4),
    /// 16 and 32 bits (default masks or BI_BITFIELDS) and 24 bits, bottom-up or top-down rows.
    /// </summary>
    public static class BMPDecoder
    {
        private const int BI_RGB = 0;
        private const int BI_RLE8 = 1;
        private const int BI_RLE4 = 2;
        private const int BI_BITFIELDS = 3;

        /// <summary>
        /// Reads a bitmap from the stream's current position; null when it does not start with
        /// "BM" or uses a form not listed above.
        /// </summary>
        public static EditableImage Decode(Stream stream)
        {
            var reader = new BinaryReader(stream);
            // Every offset in the file counts from the "BM" signature, which may not be at stream
            // position 0.
            long start = stream.Position;
            if (reader.ReadByte() != 'B' || reader.ReadByte() != 'M')
                return null;
            reader.ReadUInt32();    // file size
            reader.ReadUInt32();    // reserved
            uint pixelOffset = reader.ReadUInt32();

            int headerSize = reader.ReadInt32();
            int width, height, bitCount, compression = BI_RGB, colorsUsed = 0;
            uint redMask = 0, greenMask = 0, blueMask = 0, alphaMask = 0;
            if (headerSize == 12)
            {
                // BITMAPCOREHEADER (OS/2): 16-bit sizes, palette of RGB triples.
                width = reader.ReadInt16();
                height = reader.ReadInt16();
                reader.ReadInt16();
                bitCount = reader.ReadInt16();
            }
            else if (headerSize >= 40)
            {
                width = reader.ReadInt32();
                height = reader.ReadInt32();
                reader.ReadInt16();
                bitCount = reader.ReadInt16();
                compression = reader.ReadInt32();
                reader.ReadInt32();     // image size
                reader.ReadInt32();     // x pixels per metre
                reader.ReadInt32();     // y pixels per metre
                colorsUsed = reader.ReadInt32();
                reader.ReadInt32();     // important colours
                if (compression == BI_BITFIELDS)
                {
                    // Masks follow a 40-byte header, or are part of a V4/V5 header.
                    redMask = reader.ReadUInt32();
                    greenMask = reader.ReadUInt32();
                    blueMask = reader.ReadUInt32();
                    // Headers of 56 bytes or more carry an alpha mask after the three colour
                    // masks.
                    if (headerSize >= 56)
                        alphaMask = reader.ReadUInt32();
                }
            }
            else
            {
                return null;
            }

            bool topDown = height < 0;
            height = Math.Abs(height);
            if (width <= 0 || height == 0)
                return null;

            int[] palette = null;
            if (bitCount <= 8)
            {
                // The palette comes straight after the 14-byte file header and the info header.
                stream.Position = start + 14 + headerSize;
                int entries = colorsUsed > 0 ? colorsUsed : 1 << bitCount;
                // The palette always has at least 1 << bitCount slots, so any index found in the
                // pixel data stays inside the array even when colorsUsed is smaller.
                palette = new int[Math.Max(entries, 1 << bitCount)];
                for (int i = 0; i < entries; i++)
                {
                    int b = reader.ReadByte(), g = reader.ReadByte(), r = reader.ReadByte();
                    // OS/2 palette entries take 3 bytes, and the other headers add a fourth,
                    // unused byte.
                    if (headerSize != 12)
                        reader.ReadByte();
                    palette[i] = unchecked((int)0xFF000000) | (r << 16) | (g << 8) | b;
                }
            }
            else if (compression != BI_BITFIELDS)
            {
                if (bitCount == 16)
                {
                    redMask = 0x7C00;
                    greenMask = 0x03E0;
                    blueMask = 0x001F;
                }
                else if (bitCount == 32)
                {
                    redMask = 0x00FF0000;
                    greenMask = 0x0000FF00;
                    blueMask = 0x000000FF;
                }
            }

            // The pixels are found through pixelOffset, whatever lies between the palette and the
            // pixels.
            stream.Position = start + pixelOffset;
            var image = new EditableImage(width, height);
            if (compression == BI_RLE8 || compression == BI_RLE4)
            {
                if (palette == null)
                    return null;
                DecodeRle(reader, image, palette, compression == BI_RLE4, topDown);
                return image;
            }
            if (compression != BI_RGB && compression != BI_BITFIELDS)
                return null;

            // Each row is padded to a multiple of 4 bytes. For example, 5 pixels at 24 bits make
            // 120 bits, and (120 + 31) / 32 * 4 gives 16 bytes.
            int stride = ((width * bitCount + 31) / 32) * 4;
            for (int row = 0; row < height; row++)
            {
                byte[] line = reader.ReadBytes(stride);
                // A short row ends decoding, and rows that were not read keep whatever the image
                // already held.
                if (line.Length < stride)
                    break;
                // Unless the height was negative, the first stored row is the bottom row of the
                // image.
                int y = topDown ? row : height - 1 - row;
                for (int x = 0; x < width; x++)
                {
                    int color;
                    switch (bitCount)
                    {
                        case 1:
                        case 4:
                        case 8:
                            int bit = x * bitCount;
                            // Pixels are packed from the high bits down, so the leftmost pixel
                            // sits in the top bits of each byte. For example, at 4 bits and x = 3,
                            // bit is 12, so the index is taken from byte 1 with a shift of 8 - 4 -
                            // 4 = 0, which gives the low nibble.
                            int index = (line[bit >> 3] >> (8 - bitCount - (bit & 7))) & ((1 << bitCount) - 1);
                            color = palette[index];
                            break;
                        case 16:
                            color = FromMasks(BitConverter.ToUInt16(line, x * 2), redMask, greenMask, blueMask, alphaMask);
                            break;
                        case 24:
                            color = unchecked((int)0xFF000000) | (line[x * 3 + 2] << 16) | (line[x * 3 + 1] << 8) | line[x * 3];
                            break;
                        case 32:
                            color = FromMasks(BitConverter.ToUInt32(line, x * 4), redMask, greenMask, blueMask, alphaMask);
                            break;
                        default:
                            return null;
                    }
                    image.Pixels[y * width + x] = color;
                }
            }
            return image;
        }

        /// <summary>
        /// Run-length data: (count, index) runs, or 0 followed by 0 (end of line), 1 (end of
        /// bitmap), 2 (delta x, y) or n (n literal indexes, padded to a word).
        /// </summary>
        private static void DecodeRle(BinaryReader reader, EditableImage image, int[] palette, bool fourBit, bool topDown)
        {
            int x = 0, row = 0;
            Action<int> put = index =>
            {
                if (x < image.Width && row < image.Height)
                {
                    int y = topDown ? row : image.Height - 1 - row;
                    // Pixels past the right or bottom edge are dropped, but x still advances, so
                    // runs and deltas never write outside the image.
                    image.Pixels[y * image.Width + x] = palette[index];
                }
                x++;
            };
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                int count = reader.ReadByte();
                int value = reader.ReadByte();
                if (count > 0)
                {
                    // In RLE4 the two nibbles of value alternate, starting with the high one.
                    for (int i = 0; i < count; i++)
                        put(fourBit ? (i % 2 == 0 ? value >> 4 : value & 0x0F) : value);
                }
                else if (value == 0)
                {
                    x = 0;
                    row++;
                }
                else if (value == 1)
                {
                    return;
                }
                else if (value == 2)
                {
                    x += reader.ReadByte();
                    row += reader.ReadByte();
                }
                else
                {
                    int bytes = fourBit ? (value + 1) / 2 : value;
                    // Literal runs are padded to an even byte count. For example, 5 RLE4 indexes
                    // fill 3 bytes, and 1 pad byte is added to make 4.
                    byte[] literal = reader.ReadBytes(bytes + (bytes & 1));
                    for (int i = 0; i < value; i++)
                        put(fourBit ? (i % 2 == 0 ? literal[i / 2] >> 4 : literal[i / 2] & 0x0F) : literal[i]);
                }
            }
        }

        private static int FromMasks(uint value, uint redMask, uint greenMask, uint blueMask, uint alphaMask)
        {
            // Without an alpha mask, every pixel is fully opaque.
            int alpha = alphaMask == 0 ? 255 : Channel(value, alphaMask);
            return (alpha << 24) | (Channel(value, redMask) << 16) | (Channel(value, greenMask) << 8) | Channel(value, blueMask);
        }

        /// <summary>
        /// The masked bits scaled to 0-255 (5 bits 31 give 255).
        /// </summary>
        private static int Channel(uint value, uint mask)
        {
            if (mask == 0)
                return 0;
            int shift = 0;
            // This loop ends because mask is known to be non-zero.
            while (((mask >> shift) & 1) == 0)
                shift++;
            uint max = mask >> shift;
            // For example, mask 0x7C00 gives shift 10 and max 31, so a channel value of 16 scales
            // to 16 * 255 / 31 = 131.
            return (int)(((value & mask) >> shift) * 255 / max);
        }
    }
}
