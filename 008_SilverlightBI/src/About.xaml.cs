/*
 * Drives the About child window: the constructor translates the labels, reads the logo's pixels
 * into a three-channel raster, then starts a timer whose ticks have the renderer splash, step and
 * redraw the animated logo through the PNG encoder into imgLogo. LoadBackgroundImage must run
 * before the encoder and renderer are built, because it sets the width and height they are sized
 * with. Mouse moves and clicks on the logo add splashes between ticks, and the timer is stopped
 * when the window closes. The same constructor fills the user, authentication, storage and version
 * fields.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SilverlightBI.Library;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace SilverlightBI
{
    /// <summary>
    /// About window
    /// </summary>
    public partial class About : ChildWindow
    {
        // Animation timer
        private DispatcherTimer mainTimer = null;
        // Object for Image manipulations
        private PngEncoder surface = null;
        // Image Width
        private int width = 0;
        // Image Height
        private int height = 0;
        // Logo animation renderer
        private Renderer renderer = null;
        // Current image
        private byte[][,] raster = null;

        private Random r = new Random();

        /// <summary>
        /// Constructor of the About class
        /// </summary>
        public About()
        {
            InitializeComponent();
            Title = TalteVo.Translate("rsAbout", (string)Title);

            lbVersion.Text = "TELVILIO " + TalteVo.Translate("rsVersion", "Version") + ":";
            lbOSVersion.Text = "OS " + TalteVo.Translate("rsVersion", "Version") + ":";
            lbSLVersion.Text = "SL " + TalteVo.Translate("rsVersion", "Version") + ":";
            tbCredits.Text = TalteVo.Translate("rsCredits", "Credits");
            btOK.Content = TalteVo.Translate("rsOK", (string)btOK.Content);
            hlbEula.NavigateUri = new Uri(string.Format("{0}/Documents/EULA.txt", App.TheApp.WebRootUrl));

            // The logo's pixels give the size of the picture the ripples are drawn on.
            LoadBackgroundImage();

            // The encoder is sized from the width and height that LoadBackgroundImage has just
            // set.
            surface = new PngEncoder(width, height);

            // Let's draw something
            renderer = new Renderer(width, height);

            renderer.Splash(100, 100, 1);

            // At 50 ms a tick, the logo is re-rendered up to 20 times a second.
            mainTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(50) };
            mainTimer.Tick += mainTimer_Tick;
            mainTimer.Start();
            // Stopping the timer on Closed keeps the ticks from rendering into a window that has
            // been closed.
            Closed += (s, e) => mainTimer.Stop();

            try
            {
                if (App.TheApp.LoginHelper != null && App.TheApp.LoginHelper.User != null)
                {
                    tbUserName.Text = App.TheApp.LoginHelper.User.UserName;
                }

                // Forms is tested first, so it is shown when both modes report true, and the text
                // stays empty when neither does.
                tbAuthMode.Text = App.TheApp.IsFormsAuthenticationMode ? "Forms" : App.TheApp.IsWindowsAuthenticationMode ? "Windows" : "";
                tbStorage.Text = App.TheApp.ReportsStorage == App.ReportsStorageEnum.SQLServer ? "SQL Server" : App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer ? "Report Server" : "";

                tbOSVersion.Text = Environment.OSVersion.Version.ToString();
                tbSLVersion.Text = Environment.Version.ToString();
                tbVersion.Text = Assembly.GetExecutingAssembly().ToString().Split(',')[1].Split('=')[1];
            }
            catch
            {
                // Any exception in the block lands here; fields filled before the failure keep
                // their text.
                tbVersion.Text = "Unknown";
            }
        }

        // Render image on the timer events
        private void mainTimer_Tick(object sender, EventArgs e)
        {
            // r.Next(width) gives 0 to width-1 and r.Next(height) gives 0 to height-1, so the
            // random splash falls inside the image; r.Next(4) gives 0 to 3.
            renderer.Splash(r.Next(width), r.Next(height), r.Next(4));
            renderer.Step();
            renderer.Display(surface, raster);
            var image1 = new BitmapImage();
            // Each tick wraps the encoder's current stream in a new BitmapImage, because that is
            // how the freshly drawn frame is shown.
            image1.SetSource(surface.GetImageStream());
            imgLogo.Source = image1;
        }

        /// <summary>
        /// Load background image
        /// </summary>
        private void LoadBackgroundImage()
        {
            WriteableBitmap backgroundBitmap = null;

            try
            {
                BitmapImage image = null;
                System.IO.Stream backgroundStream = null;
                if (backgroundStream != null)
                {
                    image = new BitmapImage();
                    image.SetSource(backgroundStream);
                }
                else
                {
                    image = new BitmapImage(new Uri("/SilverlightBI;component/Images/logolarge.png", UriKind.Relative));
                    image.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                }

                backgroundBitmap = new WriteableBitmap(image);
                backgroundBitmap.Invalidate();

                width = Convert.ToInt32(backgroundBitmap.PixelWidth);
                height = Convert.ToInt32(backgroundBitmap.PixelHeight);
                int depth = 3;

                raster = new byte[depth][,];
                for (int i = 0; i < raster.Length; i++)
                {
                    raster[i] = new byte[width, height];
                }

                int destintion = -1;
                Color destinationColor = Colors.Black;

                if (mainBorder.Background != null)
                {
                    if (mainBorder.Background is LinearGradientBrush && ((LinearGradientBrush)mainBorder.Background).GradientStops.Count > 0)
                    {
                        // With two or more gradient stops the second stop's color is used, and
                        // with exactly one the first stop's color is used.
                        destinationColor = (((LinearGradientBrush)mainBorder.Background).GradientStops.Count > 1) ? ((LinearGradientBrush)mainBorder.Background).GradientStops[1].Color : ((LinearGradientBrush)mainBorder.Background).GradientStops[0].Color;
                        destintion = 255 * 255 * destinationColor.R + 255 * destinationColor.G + destinationColor.B;
                    }
                    else if (mainBorder.Background is SolidColorBrush)
                    {
                        destinationColor = ((SolidColorBrush)mainBorder.Background).Color;
                        destintion = 255 * 255 * destinationColor.R + 255 * destinationColor.G + destinationColor.B;
                    }
                }

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        // Pixels is stored row by row, so with a width of 200 the pixel (3, 2) is
                        // at index 2 * 200 + 3 = 403.
                        int px = backgroundBitmap.Pixels[width * y + x];
                        // The top byte of the ARGB integer is the alpha value, 0 to 255.
                        double a = (px >> 24) & 255;
                        // Pixels with alpha below 191.25 are drawn this way. They are only used
                        // when a background color was found; a black background gives 0 and so
                        // leaves every pixel unchanged.
                        if (destintion > 0 && a < 0.75 * 255)
                        {
                            // invα grows as the pixel gets more transparent: alpha 0 gives 1, the
                            // full background color, and alpha 102 gives 0.6, turning a red of 200
                            // into 120.
                            double invα = 1 - a / 255;
                            raster[0][x, y] = (byte)(destinationColor.R * invα);
                            raster[1][x, y] = (byte)(destinationColor.G * invα);
                            raster[2][x, y] = (byte)(destinationColor.B * invα);
                        }
                        else
                        {
                            // The byte casts keep the low eight bits, so the shifts by 16, 8 and 0
                            // pick out red, green and blue.
                            raster[0][x, y] = (byte)(px >> 16);
                            raster[1][x, y] = (byte)(px >> 8);
                            raster[2][x, y] = (byte)px;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void imgLogo_MouseMove(object sender, MouseEventArgs e)
        {
            var p = e.GetPosition(imgLogo);
            // The position is relative to imgLogo and is truncated to whole pixels; a move adds a
            // splash with strength 1.
            renderer.Splash((int)p.X, (int)p.Y, 1);
        }

        private void imgLogo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var p = e.GetPosition(imgLogo);
            // A click adds a splash with strength 4, against 1 for a move.
            renderer.Splash((int)p.X, (int)p.Y, 4);
        }

        private void btOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the ChildWindow and reports true to whoever opened it.
            DialogResult = true;
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

    }
}
