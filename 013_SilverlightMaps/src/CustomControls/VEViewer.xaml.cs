using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using SilverlightBI.Library;

namespace SilverlightMaps.CustomControls {
    public partial class VEViewer : UserControl {
        /// <summary>
        /// Start longitude and latitude given to VEUtils when it is first created; SetCoordinates
        /// can request other positions later.
        /// </summary>
        const double initialLon = -96;
        const double initialLat = 39.5;

        bool bLoaded;
        /// <summary>
        /// Replaced by three times the viewport size on every SizeChanged, so these starting values
        /// matter only before the first resize.
        /// </summary>
        int ClientAreaX = 1200;
        int ClientAreaY = 900;
        /// <summary>
        /// Current zoom level; the slider release temporarily overwrites it with the level decoded
        /// from a tile's quadkey, then sets it to the slider value plus one.
        /// </summary>
        int zoomLevel = 4;
        /// <summary>
        /// Starts empty; SetToken replaces it and forwards it once vu exists.
        /// </summary>
        string token = "";

        VEUtils vu;

        /// <summary>
        /// Last pointer position in root coordinates during a drag; each MouseMove moves by the
        /// difference and then stores the new position.
        /// </summary>
        Point pos;
        Point initialPoint = new Point();
        /// <summary>
        /// Press positions recorded in three coordinate spaces on left-button down;
        /// startMainMapPoint is hit-tested again by the slider release when no tile click is
        /// pending.
        /// </summary>
        Point startMouseMove;
        Point startImagesPoint = new Point();
        Point startMainMapPoint = new Point();
        Rect rectMouseMove;
        Point lastExtraTileRequestedPoint = new Point();
        /// <summary>
        /// Top-left of the zoom panel from the last right-button release; also hit-tested on the
        /// next left press.
        /// </summary>
        Point showSliderPosition;

        TextBlock copywrite;
        StackPanel info;
        TextBlock scaleText;
        Rectangle rect;
        TextBlock tbDistance;

        /// <summary>
        /// Created lazily, because TransformToVisual can throw before the canvas is in svMainMap's
        /// visual tree; a failure leaves it null for a later attempt.
        /// </summary>
        GeneralTransform generalTransform;
        /// <summary>
        /// Last tile click reported through TileClicked; used and cleared by
        /// slZoomLevel_MouseLeftButtonUp.
        /// </summary>
        MouseButtonEventArgs imageMouseEventArgs;
        Image imageClicked;
        /// <summary>
        /// Pixel origin and level of the tile under showSliderPosition at the last left press.
        /// </summary>
        int startTileX, startTileY, startZoomLevel;

        /// <summary>
        /// True between left press and release; MouseMove detaches itself if it finds this false.
        /// </summary>
        bool bMouseDown = false;

        public VEViewer() {
            InitializeComponent();

            this.svMainMap.SizeChanged += new SizeChangedEventHandler(svMainMap_SizeChanged);
            this.svMainMap.Loaded += new RoutedEventHandler(svMainMap_Loaded);

            // Only the press handler stays attached; move and release handlers are added for each
            // drag in VEViewer_MouseLeftButtonDown.
            this.canvasImages.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(VEViewer_MouseLeftButtonDown);
            this.MouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(VEViewer_MouseRightButtonDown);
            this.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(VEViewer_MouseRightButtonUp);
            bLoaded = true;

            // Each tooltip text goes through TalteVo.Translate with a resource key and a fallback
            // string.
            ToolTipService.SetToolTip(this.chkViewType, TalteVo.Translate("rsMapViewType", "Click to change the map view type to Aerial, Roads, or Hybrid"));
            ToolTipService.SetToolTip(this.slZoomLevel, TalteVo.Translate("rsZoomSelector", "Set the zoom level and click on the selector"));
            ToolTipService.SetToolTip(this.txtZoomLevel, TalteVo.Translate("rsZoomLevel", "Zool Level"));
            
            ToolTipService.SetToolTip(this.imgExport, TalteVo.Translate("rsExportMap", "Click to export the map"));

            this.slZoomLevel.Value = zoomLevel;
            this.txtZoomLevel.Text = zoomLevel.ToString();

            // tbDistance starts collapsed and ignores hit tests, so it never intercepts map drags;
            // its ZIndex of 110 keeps it above the info overlay at 60.
            this.tbDistance = new TextBlock();
            this.tbDistance.Text = "10,000.00 miles";
            this.tbDistance.Visibility = System.Windows.Visibility.Collapsed;
            this.tbDistance.Effect = new System.Windows.Media.Effects.DropShadowEffect {
                Color = Colors.Black
            };
            this.tbDistance.Foreground = new SolidColorBrush(Colors.White);
            this.tbDistance.IsHitTestVisible = false;
            this.pnlDragAndDrop.Children.Add(tbDistance);

            Canvas.SetZIndex(tbDistance, 110);

            info = new StackPanel();
            info.Orientation = System.Windows.Controls.Orientation.Horizontal;

            scaleText = new TextBlock();
            scaleText.Text = "";
            scaleText.Margin = new System.Windows.Thickness(6);
            scaleText.Foreground = new SolidColorBrush(Colors.White);
            scaleText.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            scaleText.Effect = new System.Windows.Media.Effects.DropShadowEffect {
                Color = Colors.Black,
                Opacity = 1
            };

            info.Children.Add(scaleText);

            Border border = new Border();
            border.BorderBrush = new SolidColorBrush(Colors.White);
            border.BorderThickness = new Thickness(2);
            border.Margin = new System.Windows.Thickness(6);
            border.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;

            rect = new Rectangle();
            rect.Fill = new SolidColorBrush(Colors.Cyan);
            rect.Stroke = new SolidColorBrush(Colors.Black);
            rect.Height = 4;

            border.Child = rect;

            info.Children.Add(border);

            copywrite = new TextBlock();
            // token still holds its initial empty string here, so the demo text is chosen during
            // construction.
            if (token == "" || token.ToLower() == "demo") {
                copywrite.Text = "DEMO VERSION © 2010 Microsoft Corporation  © 2009 NAVTEQ";
            } else {
                copywrite.Text = "© 2010 Microsoft Corporation  © 2009 NAVTEQ";
            }
            copywrite.Effect = new System.Windows.Media.Effects.DropShadowEffect {
                Color = Colors.Black
            };
            copywrite.Margin = new System.Windows.Thickness(6);
            copywrite.Foreground = new SolidColorBrush(Colors.White);
            copywrite.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            info.Children.Add(copywrite);

            this.pnlDragAndDrop.Children.Add(info);
            Canvas.SetZIndex(info, 60);
            // Final placement needs ActualWidth and ActualHeight, which are known only after
            // layout, so it waits for info_Loaded.
            info.Loaded += new RoutedEventHandler(info_Loaded);
        }

        /// <summary>
        /// Places pnlZoomLevel so the slider thumb for the current level sits under the pointer.
        /// Example: with Minimum 0, Maximum 20, level 5, slider Height 200 and text Height 20, the
        /// fraction is 0.25. The thumb then lies (1 - 0.25) * 200 + 20 = 170 below the panel top,
        /// so the top goes 170 above the pointer.
        /// </summary>
        void VEViewer_MouseRightButtonUp(object sender, MouseButtonEventArgs e) {
            showSliderPosition = e.GetPosition(canvasImages);

            showSliderPosition.X -= this.pnlZoomLevel.Width / 2;
            showSliderPosition.Y -= (1 - (vu.ZoomLevel - this.slZoomLevel.Minimum) / (this.slZoomLevel.Maximum - this.slZoomLevel.Minimum)) * this.slZoomLevel.Height + this.txtZoomLevel.Height;

            this.pnlZoomLevel.Visibility = System.Windows.Visibility.Visible;
            Canvas.SetTop(this.pnlZoomLevel, showSliderPosition.Y);
            Canvas.SetLeft(this.pnlZoomLevel, showSliderPosition.X);

            // Slider values are one below the displayed level, matching slZoomLevel_ValueChanged,
            // which shows Value + 1.
            this.slZoomLevel.Value = vu.ZoomLevel - 1;

            e.Handled = true;
        }

        /// <summary>
        /// Handling the press lets Silverlight raise MouseRightButtonUp on this control and keeps
        /// its built-in context menu from appearing.
        /// </summary>
        void VEViewer_MouseRightButtonDown(object sender, MouseButtonEventArgs e) {
            e.Handled = true;
        }

        /// <summary>
        /// Ignored until the first non-empty SizeChanged has created vu; the current zoomLevel is
        /// used.
        /// </summary>
        internal void SetCoordinates(double lon, double lat) {
            if (vu != null) {
                vu.GetTiles(zoomLevel, lon, lat);
            }
        }

        /// <summary>
        /// Detaches first, so the bottom-right placement, 6 pixels inside the viewport, runs only
        /// on the first Loaded; svMainMap_SizeChanged repeats it on each resize.
        /// </summary>
        void info_Loaded(object sender, RoutedEventArgs e) {
            this.info.Loaded -= new RoutedEventHandler(info_Loaded);
            Canvas.SetLeft(this.info, this.svMainMap.ViewportWidth - this.info.ActualWidth - 6);
            Canvas.SetTop(this.info, this.svMainMap.ViewportHeight - this.info.ActualHeight - 6);
        }

        /// <summary>
        /// Only detaches itself; nothing else is done on load.
        /// </summary>
        void svMainMap_Loaded(object sender, RoutedEventArgs e) {
            this.svMainMap.Loaded -= new RoutedEventHandler(svMainMap_Loaded);
        }

        void svMainMap_SizeChanged(object sender, SizeChangedEventArgs e) {
            if (generalTransform == null) {
                try {
                    generalTransform = this.canvasImages.TransformToVisual(this.svMainMap);
                } catch { }
            }

            // Example: an 800 by 600 viewport gives a 2400 by 1800 client area and puts the canvas
            // at (-800, -600). The visible region is then its middle ninth, with one viewport of
            // margin on every side for dragging.
            ClientAreaX = (int)(this.svMainMap.ViewportWidth * 3);
            ClientAreaY = (int)(this.svMainMap.ViewportHeight * 3);

            Canvas.SetTop(this.canvasImages, -(int)this.svMainMap.ViewportHeight);
            Canvas.SetLeft(this.canvasImages, -(int)this.svMainMap.ViewportWidth);

            Size size = e.NewSize;
            // Zero-size notifications are skipped, so VEUtils is never built for an empty area.
            if (size.Width > 0) {
                if (e.NewSize.Height > 0) {
                    if (vu == null) {
                        // View type comes from the three-state check box: null gives "r", true
                        // gives "h" and false gives "a". vu is built only once; later resizes pass
                        // the new client area to GetTiles.
                        this.vu = new VEUtils(this.canvasImages, zoomLevel, ClientAreaX, ClientAreaY, initialLon, initialLat, ((chkViewType.IsChecked == null) ? "r" : ((bool)chkViewType.IsChecked ? "h" : "a")), token);
                        vu.TileClicked += new EventHandler<MouseButtonEventArgs>(vu_TileClicked);
                    } else {
                        vu.GetTiles(ClientAreaX, ClientAreaY);
                    }

                    Canvas.SetLeft(this.info, this.svMainMap.ViewportWidth - this.info.ActualWidth - 6);
                    Canvas.SetTop(this.info, this.svMainMap.ViewportHeight - this.info.ActualHeight - 6);

                    if (scaleText != null && rect != null) {
                        vu.GetScale(scaleText, rect);
                    }
                }
            }
        }

        /// <summary>
        /// Stored so that a VEUtils created later receives it in its constructor; forwarded at once
        /// if one already exists.
        /// </summary>
        internal void SetToken(string token) {
            this.token = token;
            if (vu != null) {
                vu.SetToken(token);
            }
        }

        /// <summary>
        /// Keeps the event and the tile Image for the next slider release, which needs the click
        /// position inside that tile; sender must be an Image or the cast throws.
        /// </summary>
        void vu_TileClicked(object sender, MouseButtonEventArgs e) {
            imageMouseEventArgs = e;
            imageClicked = (Image)sender;
        }

        internal void VEViewer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            FrameworkElement fe = sender as FrameworkElement;
            if (fe != null) {
                if (this.vu != null) {
                    // initialPoint moves to the press position only while vu.ExtraTileRequested is
                    // false.
                    if (!vu.ExtraTileRequested) {
                        this.initialPoint = this.startMouseMove;
                    }

                    Point p = e.GetPosition(this.pnlDragAndDrop);

                    // A Rect built from two points uses their absolute differences, so Width and
                    // Height are the drag distances whatever the direction.
                    this.rectMouseMove = new Rect(this.startMouseMove, p);

                    double diff = 0;

                    if (p.X >= this.startMouseMove.X) {
                        diff = -this.startMouseMove.X + (this.startImagesPoint.X - this.rectMouseMove.Width) - this.svMainMap.ViewportWidth;
                        if (diff < 0) {
                            int tiles = (int)diff / 256;
                        }
                    } else {
                        diff = this.startImagesPoint.X + this.rectMouseMove.Width + (this.pnlDragAndDrop.ActualWidth - this.startMouseMove.X) + this.svMainMap.ViewportWidth - this.canvasImages.Width;
                        if (diff > 0) {
                            int tiles = (int)diff / 256;
                        }
                    }

                    diff = 0;

                    if (p.Y >= this.startMouseMove.Y) {
                        diff = -this.startMouseMove.Y + (this.startImagesPoint.Y - this.rectMouseMove.Height) - this.svMainMap.ViewportHeight;
                        if (diff < 0) {
                            int tiles = (int)diff / 256;
                        }
                    } else {
                        diff = this.startImagesPoint.Y + this.rectMouseMove.Height + (this.pnlDragAndDrop.ActualHeight - this.startMouseMove.Y) + this.svMainMap.ViewportHeight - this.canvasImages.Height;
                        if (diff > 0) {
                            int tiles = (int)diff / 256;
                        }
                    }
                }

                // Clears the drag state and removes the move and release handlers added on press,
                // so the next press starts without duplicate subscriptions.
                bMouseDown = false;

                fe.ReleaseMouseCapture();
                fe.MouseMove -= new System.Windows.Input.MouseEventHandler(VEViewer_MouseMove);
                this.canvasImages.MouseLeftButtonUp -= new System.Windows.Input.MouseButtonEventHandler(VEViewer_MouseLeftButtonUp);
                fe.Cursor = Cursors.Arrow;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Starts a drag by recording start positions, attaching per-drag handlers and capturing
        /// the mouse.
        /// </summary>
        internal void VEViewer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            bMouseDown = true;

            FrameworkElement fe = sender as FrameworkElement;

            if (fe == null) {
                return;
            }

            this.startMouseMove = e.GetPosition(this.pnlDragAndDrop);
            this.startImagesPoint = e.GetPosition(this.canvasImages);
            this.startMainMapPoint = e.GetPosition(this.svMainMap);

            this.rectMouseMove = new Rect();

            // The move handler goes on the sender and the release handler on canvasImages; both
            // are removed on release.
            fe.MouseMove += new System.Windows.Input.MouseEventHandler(VEViewer_MouseMove);
            this.canvasImages.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(VEViewer_MouseLeftButtonUp);

            // Hit-tests at the last right-button position and keeps the first Image whose Tag is
            // set, reading that Tag as a quadkey to get the tile's pixel origin and level.
            List<UIElement> all = VisualTreeHelper.FindElementsInHostCoordinates(showSliderPosition, this.canvasImages).ToList();

            if (all.Count > 0) {
                Image image = all.Where(l => l is Image && ((Image)l).Tag != null).Select(l => l as Image).FirstOrDefault();
                if (image != null) {
                    int tileX, tileY;
                    TileSystem.QuadKeyToTileXY((string)image.Tag, out tileX, out tileY, out startZoomLevel);
                    TileSystem.TileXYToPixelXY(tileX, tileY, out startTileX, out startTileY);
                }
            }

            // Root coordinates are used because the sender itself moves during the drag; positions
            // relative to it would shift with every step.
            this.pos = e.GetPosition(null);

            // Capturing keeps move events arriving after the pointer leaves the element.
            fe.CaptureMouse();
            fe.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Moves the sender by the pointer change since the previous event. Example: with pos at
        /// (100, 100) and the pointer now at (112, 95), Left grows by 12, Top shrinks by 5, and pos
        /// becomes (112, 95).
        /// </summary>
        internal void VEViewer_MouseMove(object sender, MouseEventArgs e) {
            FrameworkElement fe = sender as FrameworkElement;

            // A move without a press means the release was not seen, so the per-drag handlers and
            // the capture are dropped here.
            if (!bMouseDown) {
                fe.MouseMove -= new System.Windows.Input.MouseEventHandler(VEViewer_MouseMove);
                this.canvasImages.MouseLeftButtonUp -= new System.Windows.Input.MouseButtonEventHandler(VEViewer_MouseLeftButtonUp);
                fe.ReleaseMouseCapture();
                return;
            }

            Point p = e.GetPosition(null);
            this.rectMouseMove = new Rect(this.startMouseMove, p);

            double x = e.GetPosition(null).X - this.pos.X;
            double y = e.GetPosition(null).Y - this.pos.Y;
            Canvas.SetTop(fe, y + Canvas.GetTop(fe));
            Canvas.SetLeft(fe, x + Canvas.GetLeft(fe));

            this.pos = e.GetPosition(null);
        }

        /// <summary>
        /// The null check covers the event firing while XAML sets the initial value, before the
        /// field is assigned.
        /// </summary>
        private void slZoomLevel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            if (slZoomLevel != null) {
                this.txtZoomLevel.Text = ((int)slZoomLevel.Value + 1).ToString();
            }
        }

        /// <summary>
        /// Applies the slider's level, Value + 1. It picks a tile and an offset inside it, converts
        /// that point to latitude and longitude at the tile's own level, then passes the new level,
        /// the point and the client area to vu.GetTiles.
        /// </summary>
        private void slZoomLevel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            // Releasing on the current level leaves everything unchanged, including the open
            // panel.
            if (zoomLevel == ((int)slZoomLevel.Value + 1)) {
                return;
            }

            List<UIElement> all = VisualTreeHelper.FindElementsInHostCoordinates(startImagesPoint, this.canvasImages).ToList();

            // If the transform cannot be created, the method returns before any tile request.
            try {
                if (generalTransform == null) {
                    generalTransform = this.canvasImages.TransformToVisual(this.svMainMap);
                }
            } catch {
                return;
            }

            // A tile click reported by TileClicked takes precedence. Example: if the tile's pixel
            // origin is (768, 1280) and the click lies at (10, 20) inside it, pixel (778, 1300) is
            // converted at the tile's level.
            if (imageClicked != null && imageClicked.Tag != null && imageClicked.Tag.ToString() != "") {
                int tileX, tileY;
                TileSystem.QuadKeyToTileXY((string)imageClicked.Tag, out tileX, out tileY, out zoomLevel);
                int pixelX, pixelY;
                TileSystem.TileXYToPixelXY(tileX, tileY, out pixelX, out pixelY);
                double lat, lon;
                Point p = imageMouseEventArgs.GetPosition(imageClicked);
                TileSystem.PixelXYToLatLong( pixelX + (int)p.X, pixelY + (int)p.Y, zoomLevel, out lat, out lon);
                // zoomLevel held the tile's level only for the conversion above; it now becomes
                // the target level.
                zoomLevel = (int)slZoomLevel.Value + 1;
                vu.GetTiles(zoomLevel, lon, lat, ClientAreaX, ClientAreaY);
                if (scaleText != null && rect != null) {
                    vu.GetScale(scaleText, rect);
                }
            } else {
                generalTransform.Transform(startImagesPoint);

                // With no pending tile click, the tile under the last left-press point is used,
                // and this release's pointer position relative to that tile becomes the offset.
                all = VisualTreeHelper.FindElementsInHostCoordinates(startMainMapPoint, this.canvasImages).ToList();

                if (all.Count > 0) {
                    Image image = all.Where(l => l is Image && ((Image)l).Tag != null).Select(l => l as Image).FirstOrDefault();
                    if (image != null) {
                        int tileX, tileY;
                        TileSystem.QuadKeyToTileXY((string)image.Tag, out tileX, out tileY, out zoomLevel);
                        int pixelX, pixelY;
                        TileSystem.TileXYToPixelXY(tileX, tileY, out pixelX, out pixelY);
                        double lat, lon;
                        Point p = e.GetPosition(image);
                        TileSystem.PixelXYToLatLong(pixelX + (int)p.X, pixelY + (int)p.Y, zoomLevel, out lat, out lon);
                        zoomLevel = (int)slZoomLevel.Value + 1;
                        vu.GetTiles(zoomLevel, lon, lat, ClientAreaX, ClientAreaY);
                        if (scaleText != null && rect != null) {
                            vu.GetScale(scaleText, rect);
                        }
                    }
                }
            }

            // Cleared so that a later zoom does not reuse this click.
            imageClicked = null;

            ReleaseMouseCapture();
            this.canvasImages.MouseMove -= new System.Windows.Input.MouseEventHandler(VEViewer_MouseMove);
            this.canvasImages.MouseLeftButtonUp -= new System.Windows.Input.MouseButtonEventHandler(VEViewer_MouseLeftButtonUp);
            this.pnlZoomLevel.Visibility = System.Windows.Visibility.Collapsed;

            e.Handled = true;
        }

        /// <summary>
        /// Hides the zoom panel whenever the pointer leaves the map.
        /// </summary>
        private void svMainMap_MouseLeave(object sender, MouseEventArgs e) {
            this.pnlZoomLevel.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Uses the same "r"/"h"/"a" mapping as at creation, then refreshes the scale.
        /// </summary>
        private void chkViewType_Click(object sender, RoutedEventArgs e) {
            vu.GetTiles((chkViewType.IsChecked == null) ? "r" : (bool)chkViewType.IsChecked ? "h" : "a");
            if (scaleText != null && rect != null) {
                vu.GetScale(scaleText, rect);
            }
        }

        /// <summary>
        /// Hides the zoom panel, marks the press handled and passes canvasImages to the export
        /// dialog.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            this.pnlZoomLevel.Visibility = System.Windows.Visibility.Collapsed;
            e.Handled = true;
            ImageExportLib.UIElementToImage.ShowSaveUIElementDialog(this.canvasImages, 1, 1);
        }
    }
}
