using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace SilverlightMaps
{
    /// <summary>
    /// Fills a canvas with Bing Maps (Virtual Earth) tiles around a longitude/latitude at a zoom
    /// level (TileSystem): road ("r"), aerial ("a") or hybrid ("h") imagery, each tile an Image whose
    /// Tag is its quad key, the centre of the view in the middle of the canvas. Clicking a tile
    /// (right button) raises TileClicked with the tile as sender.
    /// </summary>
    public class VEUtils
    {
        private const string TileUrl = "http://ecn.t{0}.tiles.virtualearth.net/tiles/{1}{2}.{3}?g=1";
        private const int TileSize = 256;

        private readonly Canvas canvas;
        private int clientAreaX;
        private int clientAreaY;
        private double longitude;
        private double latitude;
        private string mapType;
        private string token;
        private int pendingTiles;

        public event EventHandler<MouseButtonEventArgs> TileClicked;

        public VEUtils(Canvas canvas, int zoomLevel, int clientAreaX, int clientAreaY, double longitude, double latitude, string mapType, string token)
        {
            this.canvas = canvas;
            this.ZoomLevel = zoomLevel;
            this.clientAreaX = clientAreaX;
            this.clientAreaY = clientAreaY;
            this.longitude = longitude;
            this.latitude = latitude;
            this.mapType = mapType;
            this.token = token;
            Fill();
        }

        /// <summary>The level of detail the tiles are drawn at (1 to 19).</summary>
        public int ZoomLevel { get; private set; }

        /// <summary>True while tiles asked for are still loading.</summary>
        public bool ExtraTileRequested
        {
            get { return pendingTiles > 0; }
        }

        public void SetToken(string token)
        {
            if (this.token == token)
                return;
            this.token = token;
            Fill();
        }

        public void GetTiles(int zoomLevel, double longitude, double latitude)
        {
            GetTiles(zoomLevel, longitude, latitude, clientAreaX, clientAreaY);
        }

        public void GetTiles(int clientAreaX, int clientAreaY)
        {
            GetTiles(ZoomLevel, longitude, latitude, clientAreaX, clientAreaY);
        }

        public void GetTiles(string mapType)
        {
            this.mapType = mapType;
            Fill();
        }

        public void GetTiles(int zoomLevel, double longitude, double latitude, int clientAreaX, int clientAreaY)
        {
            this.ZoomLevel = Math.Max(1, Math.Min(19, zoomLevel));
            this.longitude = longitude;
            this.latitude = latitude;
            this.clientAreaX = clientAreaX;
            this.clientAreaY = clientAreaY;
            Fill();
        }

        /// <summary>
        /// Sets the scale bar: the longest round distance (1, 2 or 5 times a power of ten, in m or
        /// km) that fits in 100 pixels at the view's centre, the bar as wide as it is drawn.
        /// </summary>
        public void GetScale(TextBlock scaleText, Rectangle rect)
        {
            double metresPerPixel = TileSystem.GroundResolution(latitude, ZoomLevel);
            double maxMetres = metresPerPixel * 100;
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(maxMetres)));
            double metres = magnitude;
            foreach (double step in new[] { 5, 2, 1 })
                if (step * magnitude <= maxMetres)
                {
                    metres = step * magnitude;
                    break;
                }
            rect.Width = metres / metresPerPixel;
            scaleText.Text = metres >= 1000
                ? (metres / 1000).ToString("#,##0.###", CultureInfo.CurrentCulture) + " km"
                : metres.ToString("#,##0.###", CultureInfo.CurrentCulture) + " m";
        }

        private void Fill()
        {
            canvas.Children.Clear();
            pendingTiles = 0;
            canvas.Width = clientAreaX;
            canvas.Height = clientAreaY;
            int centreX, centreY;
            TileSystem.LatLongToPixelXY(latitude, longitude, ZoomLevel, out centreX, out centreY);
            // The world pixel that lands on the canvas's upper-left corner.
            int originX = centreX - clientAreaX / 2;
            int originY = centreY - clientAreaY / 2;
            int tiles = (int)(TileSystem.MapSize(ZoomLevel) / TileSize);
            int firstX = (int)Math.Floor(originX / (double)TileSize), lastX = (int)Math.Floor((originX + clientAreaX) / (double)TileSize);
            int firstY = Math.Max(0, (int)Math.Floor(originY / (double)TileSize)), lastY = Math.Min(tiles - 1, (int)Math.Floor((originY + clientAreaY) / (double)TileSize));
            for (int tileY = firstY; tileY <= lastY; tileY++)
                for (int tileX = firstX; tileX <= lastX; tileX++)
                {
                    // Tiles repeat around the world from east to west.
                    int wrappedX = ((tileX % tiles) + tiles) % tiles;
                    string quadKey = TileSystem.TileXYToQuadKey(wrappedX, tileY, ZoomLevel);
                    Image image = new Image { Width = TileSize, Height = TileSize, Tag = quadKey };
                    Canvas.SetLeft(image, tileX * TileSize - originX);
                    Canvas.SetTop(image, tileY * TileSize - originY);
                    image.MouseRightButtonUp += (s, e) =>
                    {
                        if (TileClicked != null)
                            TileClicked(s, e);
                    };
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.DownloadCompleted += (s, e) => pendingTiles--;
                    bitmap.DownloadFailed += (s, e) => pendingTiles--;
                    bitmap.BeginInit();
                    bitmap.UriSource = new Uri(GetTileUrl(quadKey));
                    bitmap.EndInit();
                    if (bitmap.IsDownloading)
                        pendingTiles++;
                    image.Source = bitmap;
                    canvas.Children.Add(image);
                }
        }

        private string GetTileUrl(string quadKey)
        {
            string url = string.Format(CultureInfo.InvariantCulture, TileUrl, quadKey[quadKey.Length - 1], mapType, quadKey, mapType == "r" ? "png" : "jpeg");
            if (!string.IsNullOrEmpty(token) && token.ToLower() != "demo")
                url += "&token=" + Uri.EscapeDataString(token);
            return url;
        }
    }
}
