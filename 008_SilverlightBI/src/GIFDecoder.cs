/*
 * Decodes a GIF stream into a list of whole-screen frames. Decode reads the header and the
 * optional global colour table, then walks the blocks in order. A graphic control extension sets
 * the delay, disposal and transparent index for the next image only. Each image descriptor is
 * LZW-decoded by DecodeLzw into colour indexes and painted onto one canvas shared by all frames,
 * with rows mapped through InterlacedRow when the image is interlaced. The canvas is then copied
 * into the frame, and the disposal method reshapes it before the next image is drawn.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SilverlightBI
{
    /// <summary>
    /// A decoded GIF: one full logical-screen picture per frame, in file order.
    /// </summary>
    public class GifImage
    {
        public List<GifFrame> Frames = new List<GifFrame>();
    }

    public class GifFrame
    {
        /// <summary>
        /// The whole logical screen as it looks once this frame is drawn.
        /// </summary>
        public EditableImage Image;

        /// <summary>
        /// Display time in hundredths of a second (graphic control extension).
        /// </summary>
        public int Delay;
    }

    /// <summary>
    /// GIF87a/GIF89a reader: colour tables, LZW image data, interlaced rows, transparency and the
    /// frame disposal methods of animated files.
    /// </summary>
    public static class GIFDecoder
    {
        /// <summary>
        /// Reads the GIF at the stream's current position. A stream without the GIF signature
        /// throws; a file cut short keeps the frames read up to that point.
        /// </summary>
        public static GifImage Decode(Stream stream)
        {
            var reader = new BinaryReader(stream);
            // Only the three "GIF" bytes are checked; the version bytes are read but not compared.
            byte[] signature = reader.ReadBytes(6);
            if (signature.Length < 6 || signature[0] != 'G' || signature[1] != 'I' || signature[2] != 'F')
                throw new InvalidDataException("Not a GIF image");

            var result = new GifImage();
            int width = reader.ReadUInt16();
            int height = reader.ReadUInt16();
            int flags = reader.ReadByte();
            reader.ReadByte();  // background colour index: the screen starts transparent
            reader.ReadByte();  // pixel aspect ratio
            // The low three flag bits give the table size, so ReadColorTable reads 2 << bits
            // entries.
            int[] globalTable = (flags & 0x80) != 0 ? ReadColorTable(reader, flags & 7) : null;

            // A new int array is all zero, so the screen starts as fully transparent pixels and
            // keeps whatever earlier frames leave on it.
            var canvas = new int[width * height];
            // These values come from the latest graphic control extension and are reset after the
            // image they apply to.
            int transparentIndex = -1, disposal = 0, delay = 0;
            // A file cut short throws EndOfStreamException, which the empty catch absorbs; the
            // frame being read when the data ran out is not added.
            try
            {
                while (true)
                {
                    int block = stream.ReadByte();
                    // ReadByte returns -1 at the end of the stream, and that ends the loop just as
                    // the trailer does.
                    if (block == 0x3B || block < 0)
                        break;
                    if (block == 0x21)
                    {
                        int label = reader.ReadByte();
                        // After the four fields, SkipSubBlocks consumes the block's zero
                        // terminator; other labels are skipped whole.
                        if (label == 0xF9)
                        {
                            reader.ReadByte();  // block size, 4
                            int packed = reader.ReadByte();
                            delay = reader.ReadUInt16();
                            int index = reader.ReadByte();
                            // Bits 2-4 hold the disposal method and bit 0 the transparency flag:
                            // packed 0x09 gives disposal 2 with transparency on.
                            disposal = (packed >> 2) & 7;
                            transparentIndex = (packed & 1) != 0 ? index : -1;
                        }
                        SkipSubBlocks(reader);
                    }
                    else if (block == 0x2C)
                    {
                        int left = reader.ReadUInt16(), top = reader.ReadUInt16();
                        int frameWidth = reader.ReadUInt16(), frameHeight = reader.ReadUInt16();
                        int frameFlags = reader.ReadByte();
                        // A local table overrides the global one; with neither, table is null and
                        // the check at 294 paints nothing.
                        int[] table = (frameFlags & 0x80) != 0 ? ReadColorTable(reader, frameFlags & 7) : globalTable;
                        byte[] indexes = DecodeLzw(reader, frameWidth * frameHeight);

                        // The snapshot is taken before painting, so disposal 3 can restore the
                        // screen as it was.
                        int[] previous = disposal == 3 ? (int[])canvas.Clone() : null;
                        bool interlaced = (frameFlags & 0x40) != 0;
                        for (int i = 0; i < frameHeight; i++)
                        {
                            // Pixels beyond the logical screen are clipped: rows past the height
                            // are skipped, and columns past the width end the inner loop.
                            int y = top + (interlaced ? InterlacedRow(i, frameHeight) : i);
                            if (y >= height)
                                continue;
                            for (int x = 0; x < frameWidth && left + x < width; x++)
                            {
                                int index = indexes[i * frameWidth + x];
                                // A transparent index leaves the earlier canvas pixel showing, and
                                // an index past the table's end is ignored.
                                if (index != transparentIndex && table != null && index < table.Length)
                                    canvas[y * width + left + x] = table[index];
                            }
                        }

                        var image = new EditableImage(width, height);
                        // The frame gets a copy, so disposal edits to the canvas never alter
                        // stored frames.
                        Array.Copy(canvas, image.Pixels, canvas.Length);
                        result.Frames.Add(new GifFrame { Image = image, Delay = delay });

                        // Disposal 2 clears the frame's area to the (transparent) background,
                        // 3 puts back what was there before it.
                        if (disposal == 2)
                        {
                            // The cleared rectangle is clamped to the screen, just as painting
                            // was.
                            for (int y = top; y < Math.Min(top + frameHeight, height); y++)
                                for (int x = left; x < Math.Min(left + frameWidth, width); x++)
                                    canvas[y * width + x] = 0;
                        }
                        else if (disposal == 3)
                        {
                            canvas = previous;
                        }
                        transparentIndex = -1;
                        disposal = 0;
                        delay = 0;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch (EndOfStreamException)
            {
            }
            return result;
        }

        private static int[] ReadColorTable(BinaryReader reader, int sizeBits)
        {
            // Three bits give sizes from 2 << 0 = 2 up to 2 << 7 = 256 entries.
            int count = 2 << sizeBits;
            var table = new int[count];
            for (int i = 0; i < count; i++)
            {
                int r = reader.ReadByte(), g = reader.ReadByte(), b = reader.ReadByte();
                // Alpha is forced to 0xFF, so every table colour is opaque; only transparent
                // indexes leave alpha 0.
                table[i] = unchecked((int)0xFF000000) | (r << 16) | (g << 8) | b;
            }
            return table;
        }

        private static void SkipSubBlocks(BinaryReader reader)
        {
            int size;
            // Each sub-block is a length byte followed by that many bytes; a zero length ends the
            // chain.
            while ((size = reader.ReadByte()) > 0)
                reader.ReadBytes(size);
        }

        /// <summary>
        /// Row of the image that the i-th stored row of an interlaced frame belongs to: passes
        /// start at rows 0, 4, 2, 1 with steps 8, 8, 4, 2.
        /// </summary>
        private static int InterlacedRow(int i, int height)
        {
            // For height 10: pass 1 has 2 rows (0, 8), pass 2 has 1 (4), pass 3 has 2 (2, 6), and
            // the rest are 1, 3, 5, 7, 9.
            int pass1 = (height + 7) / 8;
            if (i < pass1)
                return i * 8;
            i -= pass1;
            int pass2 = (height + 3) / 8;
            if (i < pass2)
                return i * 8 + 4;
            i -= pass2;
            int pass3 = (height + 1) / 4;
            if (i < pass3)
                return i * 4 + 2;
            return (i - pass3) * 2 + 1;
        }

        /// <summary>
        /// Variable-length LZW (codes read least significant bit first) of the image data
        /// sub-blocks into pixelCount colour indexes; missing pixels stay 0.
        /// </summary>
        private static byte[] DecodeLzw(BinaryReader reader, int pixelCount)
        {
            int minCodeSize = reader.ReadByte();
            var data = new MemoryStream();
            int size;
            // All data sub-blocks are joined into one array before any bits are read.
            while ((size = reader.ReadByte()) > 0)
                data.Write(reader.ReadBytes(size), 0, size);
            byte[] bytes = data.ToArray();

            var output = new byte[pixelCount];
            // With minCodeSize 8, clear is 256, end is 257 and the first new code is 258.
            int clear = 1 << minCodeSize, end = clear + 1;
            var prefix = new int[4096];
            var suffix = new byte[4096];
            var first = new byte[4096];
            var length = new int[4096];
            // The roots are the single-byte strings, each its own first byte and length 1.
            for (int i = 0; i < clear; i++)
            {
                suffix[i] = first[i] = (byte)i;
                length[i] = 1;
            }

            // Codes start one bit wider than the minimum; previous -1 means no code has been read
            // since the start or a clear.
            int codeSize = minCodeSize + 1, next = end + 1, previous = -1, written = 0;
            int bitBuffer = 0, bitCount = 0, position = 0;
            var stack = new byte[4096];
            while (written < pixelCount)
            {
                while (bitCount < codeSize && position < bytes.Length)
                {
                    // Each new byte goes above the bits already held, so codes are read least
                    // significant bit first.
                    bitBuffer |= bytes[position++] << bitCount;
                    bitCount += 8;
                }
                // When the data runs out, the remaining output stays 0.
                if (bitCount < codeSize)
                    break;
                int code = bitBuffer & ((1 << codeSize) - 1);
                bitBuffer >>= codeSize;
                bitCount -= codeSize;

                // A clear resets the code width and next free code; old table entries are simply
                // overwritten later.
                if (code == clear)
                {
                    codeSize = minCodeSize + 1;
                    next = end + 1;
                    previous = -1;
                    continue;
                }
                if (code == end)
                    break;

                int entry;
                if (previous == -1)
                {
                    entry = code;
                }
                else
                {
                    // A code not yet in the table is the previous string plus its own first byte.
                    byte firstByte = code < next ? first[code] : first[previous];
                    // The table holds at most 4096 codes; once it is full, no entries are added
                    // and the width stays at 12.
                    if (next < 4096)
                    {
                        prefix[next] = previous;
                        suffix[next] = firstByte;
                        first[next] = first[previous];
                        length[next] = length[previous] + 1;
                        next++;
                        // The width grows when next reaches 2^codeSize: with codeSize 9, reaching
                        // 512 moves it to 10.
                        if (next == 1 << codeSize && codeSize < 12)
                            codeSize++;
                    }
                    // When code equals next before the add, the entry just made is that code, so
                    // it can be expanded.
                    entry = code;
                }
                // A first code after a clear with no table entry cannot be expanded, so decoding
                // stops.
                if (entry >= next && previous == -1)
                    break;

                int count = 0;
                // The prefix chain is walked from the last byte back to a root (length 1), leaving
                // the string reversed on the stack.
                for (int c = entry; ; c = prefix[c])
                {
                    stack[count++] = suffix[c];
                    if (length[c] == 1)
                        break;
                }
                // Popping restores the string's order; output stops at pixelCount.
                while (count > 0 && written < pixelCount)
                    output[written++] = stack[--count];
                previous = code;
            }
            return output;
        }
    }
}
