using System;

namespace SilverlightBI
{
    /// <summary>
    /// The About window's ripples over the logo: a water height field of width x height (two
    /// generations) that Splash disturbs and Step propagates and damps; Display draws the logo's
    /// pixels (raster: its red, green and blue planes) refracted by the water's slope, lighter where
    /// the wave faces the light.
    /// </summary>
    public class Renderer
    {
        private readonly int width;
        private readonly int height;
        private int[] current;
        private int[] previous;

        public Renderer(int width, int height)
        {
            this.width = Math.Max(0, width);
            this.height = Math.Max(0, height);
            current = new int[this.width * this.height];
            previous = new int[this.width * this.height];
        }

        /// <summary>Raises the water in a disc of radius strength + 1 around (x, y); strength 0 leaves it.</summary>
        public void Splash(int x, int y, int strength)
        {
            if (strength <= 0)
                return;
            int radius = strength + 1;
            for (int dy = -radius; dy <= radius; dy++)
            {
                for (int dx = -radius; dx <= radius; dx++)
                {
                    int px = x + dx, py = y + dy;
                    if (dx * dx + dy * dy > radius * radius || px < 0 || py < 0 || px >= width || py >= height)
                        continue;
                    current[py * width + px] += 128 * strength;
                }
            }
        }

        /// <summary>One step of the wave: each point from its four neighbours less its last height, damped by 1/32.</summary>
        public void Step()
        {
            for (int y = 1; y < height - 1; y++)
            {
                for (int x = 1; x < width - 1; x++)
                {
                    int i = y * width + x;
                    int value = ((current[i - 1] + current[i + 1] + current[i - width] + current[i + width]) >> 1) - previous[i];
                    previous[i] = value - (value >> 5);
                }
            }
            var swap = current;
            current = previous;
            previous = swap;
        }

        /// <summary>Writes the refracted, shaded logo into the surface (same size as the raster).</summary>
        public void Display(PngEncoder surface, byte[][,] raster)
        {
            if (surface == null || raster == null || raster.Length < 3)
                return;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int i = y * width + x;
                    int slopeX = x > 0 && x < width - 1 ? current[i - 1] - current[i + 1] : 0;
                    int slopeY = y > 0 && y < height - 1 ? current[i - width] - current[i + width] : 0;
                    int sx = Math.Min(width - 1, Math.Max(0, x + (slopeX >> 4)));
                    int sy = Math.Min(height - 1, Math.Max(0, y + (slopeY >> 4)));
                    int light = slopeX >> 3;
                    surface.SetPixel(x, y, Shade(raster[0][sx, sy], light), Shade(raster[1][sx, sy], light), Shade(raster[2][sx, sy], light), 255);
                }
            }
        }

        private static byte Shade(byte value, int light)
        {
            return (byte)Math.Min(255, Math.Max(0, value + light));
        }
    }
}
