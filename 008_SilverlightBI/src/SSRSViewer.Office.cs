/*
 * Shows an Office-format document as paged XAML that a SOAP office service renders, with paging,
 * zoom, text search, slicer popups, printing and export. The raw file bytes and their extension go
 * out through GetXamlFromFileAsync. client_GetXamlFromFileCompleted parses the returned XAML and
 * reads its named StackPanels into dictionaries and the pages list, then SetPage puts the current
 * page grid into pnlReport. CurrentPage_LayoutUpdated measures that page once layout has run,
 * trims its canvas and applies the zoom through scaleTransform and canvasZoomHandler. Slicer
 * glyphs, toggles and slicer checkboxes resend the stored FileBytes with a tag, so each of those
 * interactions rebuilds all pages from a fresh response. The Raise* methods send errors, messages
 * and busy or idle state to subscribers or to message windows, and keep isBusy up to date;
 * GetThumbnail checks isBusy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SilverlightBI.Library;
using Colors = System.Windows.Media.Colors;
using TextBox = System.Windows.Controls.TextBox;
using System.Windows.Printing;
using System.Windows.Browser;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;
using System.Windows.Automation.Provider;
using System.Xml.Linq;
using Telerik.Windows.Controls;
using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;
using System.Windows.Shapes;
using TreeView = System.Windows.Controls.TreeView;
using System.Globalization;
using SilverlightBI.OfficeService;
using ListBox = System.Windows.Controls.ListBox;

namespace SilverlightBI
    {
    public partial class OfficeViewer : UserControl,IViewer
        {
        public static bool InBIPMode = false;
        public static bool ShowExportLinks = false;
        bool _InDashboardMode;
        /// <summary>
        /// When true, the setter collapses the toolbar row to zero height; when false, the row
        /// sizes to its content. The flag also changes how a new response is handled: in dashboard
        /// mode the current page index is kept and SetZoomLevel is applied again, and otherwise the
        /// viewer returns to the first page.
        /// </summary>
        public bool InDashboardMode
            {
            get
                {
                return _InDashboardMode;
                }
            set
                {
                _InDashboardMode = value;
                if(value)
                    {
                    Toolbar.Height = new GridLength(0);
                    }
                else
                    {
                    Toolbar.Height = new GridLength(1, GridUnitType.Auto);
                    }
                }
            }


        public static int RequestRetries = 1;
        static bool _UseBrowserHttpStack = true;

        public static bool UseBrowserHttpStack
            {
            get
                {
                return _UseBrowserHttpStack;
                }
            set
                {
                _UseBrowserHttpStack = value;
                }
            }
        static bool httpResult = true;
        static bool httpsResult = true;
        static CookieContainer _CookieContainer;
        public static CookieContainer CookieContainer
            {
            get
                {
                return _CookieContainer;
                }
            set
                {
                _CookieContainer = value;
                }
            }
        /// <summary>
        /// A static dictionary, so every viewer instance shares the same font streams. The Fonts
        /// property hands out this same shared instance and not a copy.
        /// </summary>
        static readonly Dictionary<string, Stream> fonts = new Dictionary<string, Stream>();
        public Dictionary<string, Stream> Fonts
            { get { return fonts; } }

        /// <summary>
        /// Holds one Grid per page, taken from the response's "Pages" panel and named MainReport1,
        /// MainReport2 and so on. It is cleared on every response, and nCurrentPage indexes into
        /// it.
        /// </summary>
        internal List<Grid> pages = new List<Grid>();
        private List<UIElement> elements = new List<UIElement>();
        /// <summary>
        /// The yellow brush for search highlights. The constructor lowers its opacity to 0.6 so the
        /// text stays readable under the highlight.
        /// </summary>
        private SolidColorBrush colorSelection = new SolidColorBrush(Colors.Yellow);
        /// <summary>
        /// Kept up to date by the pnlReport MouseMove handler, in coordinates relative to this
        /// viewer.
        /// </summary>
        Point lastMousePosition = new Point();
        /// <summary>
        /// The constructor sets this from the application's services endpoint, and it is sent with
        /// every GetXamlFromFileAsync request.
        /// </summary>
        string xmlaEndpoint = "";
        /// <summary>
        /// Stays true until the first response for a file has been processed. popupWindows is only
        /// cleared while this is true, so slicer popups survive re-renders of the same file;
        /// btLoadReport_Click sets it back to true.
        /// </summary>
        private bool bNewFile = true;
        /// <summary>
        /// Names of slicer glyphs, built as "e" plus the marker TextBlock name without its first
        /// character. The page click handler does not turn these glyphs into requests.
        /// </summary>
        private List<string> slicers = new List<string>();
        /// <summary>
        /// Maps a glyph element name to its text in upper case; btnFind_Click searches these
        /// values.
        /// </summary>
        private Dictionary<string, string> textBoxes = new Dictionary<string, string>();
        /// <summary>
        /// Maps an element name suffix to a resource name. The element the resource belongs to is
        /// named "e" plus the suffix.
        /// </summary>
        Dictionary<string, string> resourceMap = new Dictionary<string, string>();
        /// <summary>
        /// Maps a resource name to its base64 text, taken from the "Resources" panel of the current
        /// response.
        /// </summary>
        Dictionary<string, string> resources = new Dictionary<string, string>();
        /// <summary>
        /// Maps a zero-based page index to that page's slicer descriptors. Each descriptor key is a
        /// '|'-separated string holding position, size and title, and each value is a
        /// "-||-"-separated list of "value|label|checked" entries.
        /// </summary>
        Dictionary<int, Dictionary<string, string>> slicerWindows = new Dictionary<int, Dictionary<string, string>>();
        private static readonly SolidColorBrush brushHyperlink = new SolidColorBrush(Colors.Blue);
        /// <summary>
        /// Most handlers return at once when this is blank or whitespace, so an empty endpoint
        /// makes the viewer inert.
        /// </summary>
        internal string OfficeServiceEndpoint = "Default";
        /// <summary>
        /// The extension sent to the service with the bytes. btLoadReport_Click fills it from the
        /// chosen file in lower case.
        /// </summary>
        internal string fileExtension = "";
        /// <summary>
        /// Set by KeyDown and cleared by KeyUp for the Shift key.
        /// </summary>
        internal bool IsShiftPressed;
        /// <summary>
        /// Pages whose slicer popups have already been built for the current response; the list is
        /// cleared on each response, so popups are built again at most once per page.
        /// </summary>
        List<int> slicersAdded = new List<int> ();
        /// <summary>
        /// Popup windows for each page index. They live in the page's first Canvas and are hidden
        /// whenever another page is shown.
        /// </summary>
        Dictionary<int, List<PopupWindow>> popupWindows = new Dictionary<int, List<PopupWindow>>();
        Image imgAction;
        /// <summary>
        /// Set once the Loaded event fires. GetThumbnail returns null before that.
        /// </summary>
        bool isLoaded = false;
        /// <summary>
        /// Constructor
        /// </summary>
        public OfficeViewer()
            {
            // The XMLA endpoint is computed before InitializeComponent, so it is ready before any
            // control event can send a request.
            xmlaEndpoint = App.TheApp.ServicesEndpoint + "Xmla.aspx";
            InitializeComponent();
            // Partial opacity lets the glyphs behind a search highlight show through.
            colorSelection.Opacity = 0.6;

            // Each toolbar button gets its own new Image. An element can only have one visual
            // parent, so one instance cannot serve two buttons; imgAction is simply reassigned.
            imgAction = new Image();
            imgAction.Source = new BitmapImage(new Uri("/SilverlightBI;component/Images/FirstPage.png", UriKind.Relative));
            btnFirstPage.Content = imgAction;
            imgAction = new Image();
            imgAction.Source = new BitmapImage(new Uri("/SilverlightBI;component/Images/PreviousPage.png", UriKind.Relative));
            btnPreviousPage.Content = imgAction;
            imgAction = new Image();
            imgAction.Source = new BitmapImage(new Uri("/SilverlightBI;component/Images/NextPage.png", UriKind.Relative));
            btnNextPage.Content = imgAction;
            imgAction = new Image();
            imgAction.Source = new BitmapImage(new Uri("/SilverlightBI;component/Images/LastPage.png", UriKind.Relative));
            btnLastPage.Content = imgAction;
            imgAction = new Image();
            imgAction.Source = new BitmapImage(new Uri("/SilverlightBI;component/Images/Print.png", UriKind.Relative));
            btnPrint.Content = imgAction;
            imgAction = new Image();
            imgAction.Source = new BitmapImage(new Uri("/SilverlightBI;component/Images/Refresh.png", UriKind.Relative));
            btnRefresh.Content = imgAction;
            imgAction = new Image();
            imgAction.Source = new BitmapImage(new Uri("/SilverlightBI;component/Images/Save.png", UriKind.Relative));
            btnSave.Content = imgAction;

            // The pointer position is tracked relative to the whole viewer, not to the report
            // panel.
            this.pnlReport.MouseMove += (s, em) =>
            {
                lastMousePosition = em.GetPosition(this);
            };

            // Keyboard handlers keep IsShiftPressed in step with the Shift key.
            this.KeyDown += new KeyEventHandler(ReportViewer_KeyDown);
            this.KeyUp += new KeyEventHandler(ReportViewer_KeyUp);
            this.Loaded += new RoutedEventHandler(OfficeViewer_Loaded);
            }

        void OfficeViewer_Loaded(object sender, RoutedEventArgs e)
            {
            // Unsubscribing makes the handler run only the first time the control is loaded.
            this.Loaded -= new RoutedEventHandler(OfficeViewer_Loaded);
            isLoaded = true;
            }

        /// <summary>
        /// Returns JPEG bytes of the current page, scaled to fit inside width by height with its
        /// aspect ratio kept. It returns null while busy, before Loaded, when there is no valid
        /// page, or when rendering throws. Example: a page of 800 by 600 and a request of 200 by
        /// 300 swap to 300 by 200; mw is 0.375 and mh is 0.333, so scale is 0.333, the width
        /// becomes 266.7 and the height stays 200.
        /// </summary>
        public byte[] GetThumbnail(double width, double height, int compressionRation)
            {
            try
                {
                if(isBusy || !isLoaded)
                    {
                    return null;
                    }

                // Checking the count guards the pages[nCurrentPage] index below.
                if(pages.Count > 0 && pages.Count > nCurrentPage)
                    {
                    // A landscape page asked for in portrait proportions swaps the target width
                    // and height, so the thumbnail keeps the page's orientation.
                    if(originalWidth > originalHeight && width < height)
                        {
                        double d = width;
                        width = height;
                        height = d;
                        }
                    MemoryStream ms = new MemoryStream();
                    double mw = width / originalWidth;
                    double mh = height / originalHeight;
                    // The smaller ratio is used on both axes. Then only the dimension with spare
                    // room is shrunk to the page's scaled size, and the other stays at the
                    // requested size.
                    double scale = Math.Min(mw, mh);
                    if (mw > mh)
                        width = originalWidth * scale;
                    else
                        height = originalHeight * scale;
                    // compressionRation is passed through to the encoder unchanged, together with
                    // the same scale on both axes and the fitted output size.
                    JpegEncoder.RenderElementToStream(ms, pages[nCurrentPage], compressionRation, scale, scale,
                    width, height
                    );
                    return ms.ToArray();
                    }
                }
            catch(Exception e)
                {

                }
            // Reached when there are no pages, the index is out of range, or rendering threw;
            // callers must handle null.
            return null;
            }

        void ReportViewer_KeyUp(object sender, KeyEventArgs e)
            {
            if (e.Key == Key.Shift)
                {
                IsShiftPressed = false;
                }
            }

        void ReportViewer_KeyDown(object sender, KeyEventArgs e)
            {
            if (e.Key == Key.Shift)
                {
                IsShiftPressed = true;
                }
            }

        /// <summary>
        /// Hit-tests every element under the release point. For a Path inside a Canvas, it walks
        /// back through the earlier siblings to the nearest Canvas whose first child is a Glyphs.
        /// If that glyph has a non-empty Tag and is not a slicer, the file is sent again with that
        /// tag, and the response redraws every page.
        /// </summary>
        void OfficeViewer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
            {
            bool bContinue = true;
            // bContinue is set to true before every element is handled, so every element under the
            // pointer gets examined.
            foreach (UIElement elem in VisualTreeHelper.FindElementsInHostCoordinates(e.GetPosition(this), this))
                {
                if (bContinue == false)
                    {
                    break;
                    }
                bContinue = true;
                if (elem is System.Windows.Shapes.Path)
                    {
                    System.Windows.Shapes.Path path = (System.Windows.Shapes.Path)elem;
                    String name = path.Name;
                    if(path.Parent is Canvas)
                        {
                        Canvas parent = (Canvas)path.Parent;
                        // Starting one index below the path means only siblings drawn before it
                        // are candidates, and the closest one wins.
                        int l = parent.Children.IndexOf(path);
                        int i = l - 1;
                        for(; i > -1;i--)
                            {
                            if(parent.Children[i] is Canvas && ((Canvas)parent.Children[i]).Children.Count > 0)
                                {
                                if (((Canvas)parent.Children[i]).Children[0] is Glyphs)
                                    {
                                    Glyphs glyph = ((Canvas)parent.Children[i]).Children[0] as Glyphs;
                                    string textBlockText = glyph.UnicodeString;
                                    String tag = (String)glyph.Tag;
                                    // The walk stops at the first glyph canvas it finds, whether
                                    // or not that glyph triggers a request.
                                    if (String.IsNullOrEmpty(tag) || slicers.Contains(glyph.Name))
                                        {
                                        break;
                                        }
                                    RaiseBusyEvent("Office File");
                                    OfficeServiceSoapClient client = App.CreateOfficeServiceSoapClient();
                                    // Removing the handler before adding it keeps exactly one
                                    // subscription on the new client.
                                    client.GetXamlFromFileCompleted -= client_GetXamlFromFileCompleted;
                                    client.GetXamlFromFileCompleted += client_GetXamlFromFileCompleted;
                                    // The tag of the clicked glyph goes in the third argument.
                                    // Refresh and the slicer checkboxes use the same call, with
                                    // true in the fourth or the fifth argument.
                                    client.GetXamlFromFileAsync(this.FileBytes, this.fileExtension, tag, false, false, xmlaEndpoint);
                                    break;
                                    }
                                }
                            }
                        }
                    }
                else if (elem is FrameworkElement)
                    {
                    String name = ((FrameworkElement)elem).Name;
                    }
                }
            }

        /// <summary>
        /// The document bytes that every request sends. A response that carries non-empty FileBytes
        /// replaces them, so later requests, export and GetReportDefinition all use the service's
        /// updated copy.
        /// </summary>
        byte[] _FileBytes;
        internal byte[] FileBytes
            {
            get { return _FileBytes; }
            set { _FileBytes = value; }
            }

        /// <summary>
        /// Handles every GetXamlFromFile response. It checks for cancellation, errors and empty or
        /// error payloads, then loads the XAML and resets all per-response state. Next it reads the
        /// marker panels into resourceMap, resources, slicers, textBoxes and slicerWindows, wires
        /// up the toggles, and collects the page grids before showing a page through SetPage.
        /// </summary>
        void client_GetXamlFromFileCompleted(object sender, GetXamlFromFileCompletedEventArgs e)
            {
            // The load button and the idle state are restored before any early return, so a failed
            // or cancelled request still unlocks the viewer.
            btLoadReport.IsEnabled = true;
            RaiseIdleEvent("Office File");
            // Only a sender that is an office service client is accepted. The handler then
            // detaches itself from that client, so a reused client never calls it twice.
            OfficeServiceSoapClient client = sender as OfficeServiceSoapClient;
            if (client == null)
                {
                return;
                }
            client.GetXamlFromFileCompleted -= client_GetXamlFromFileCompleted;
            if (e.Cancelled)
                {
                return;
                }
            // A failed request disables export, zoom and save, so they cannot act on a document
            // that never rendered.
            if (e.Error != null)
                {
                btnExport.IsEnabled = false;
                cbZoom.IsEnabled = false;
                btnSave.IsEnabled = false;
                RaiseErrorEvent(e.Error.Message);
                return;
                }
            cbZoom.IsEnabled = true;
            var xaml = e.Result;
            // Bytes returned by the service are stored even when the XAML turns out to be empty or
            // an error.
            if (e.FileBytes != null && e.FileBytes.Length > 0)
                {
                FileBytes = e.FileBytes;
                }
            if (string.IsNullOrEmpty(xaml))
                {
                RaiseErrorEvent("Response is empty and cannot be used.");
                return;
                }
            // A payload that starts with an error element is shown without its tags. For example
            // "<Error>Bad file</Error>" becomes "Error: Bad file".
            if (xaml.StartsWith("<Error>"))
                {
                RaiseErrorEvent("Error: " + xaml.Replace("<Error>", "").Replace("</Error>", ""));
                return;
                }
            UserControl frontPage = (UserControl)XamlReader.Load(xaml);
            // All dictionaries derived from the previous response are reset, and originalWidth and
            // originalHeight go to zero so the next layout pass measures again.
            resourceMap.Clear();
            resources.Clear();
            pages.Clear();
            extraZooms.Clear();
            offSets.Clear();
            originalWidth = 0;
            originalHeight = 0;
            // Popups are only thrown away for a newly opened file. Re-renders of the same file
            // reuse them and only update their checkbox states in SetPage.
            if (bNewFile)
                {
                popupWindows.Clear();
                }
            slicerWindows.Clear();
            slicersAdded.Clear();
            bNewFile = false;

            // Each named TextBlock in "ResourceMap" maps an element suffix to a resource name, and
            // the first entry wins on duplicate names. The marker panel is emptied afterwards so
            // its TextBlocks leave the loaded tree.
            StackPanel panel = (StackPanel)frontPage.FindName("ResourceMap");
            if (panel != null)
                {
                foreach (UIElement item in panel.Children)
                    {
                    if (item is TextBlock)
                        {
                        var itm = (TextBlock)item;
                        if (itm != null && !String.IsNullOrEmpty(itm.Name))
                            {
                            if (!resourceMap.ContainsKey(itm.Name))
                                {
                                resourceMap.Add(itm.Name, itm.Text);
                                }
                            }
                        }
                    }
                panel.Children.Clear();
                }
            // One FontSource is created per resource name within this response, so glyphs that
            // share an embedded font share a single stream.
            Dictionary<string, System.Windows.Documents.FontSource> createdFonts = new Dictionary<string, System.Windows.Documents.FontSource>();
            panel = (StackPanel)frontPage.FindName("Resources");
            // Resources are only applied when some element actually refers to them.
            if ((panel != null) && (resourceMap.Count > 0))
                {
                foreach (UIElement item in panel.Children)
                    {
                    if (item is TextBlock)
                        {
                        var itm = (TextBlock)item;
                        // resources.Add needs every resource name in the panel to be unique.
                        resources.Add(itm.Name, itm.Text);
                        // Every map entry that points at this resource gets it applied to the
                        // element named "e" plus the entry's key; one resource can serve several
                        // elements.
                        foreach (string k in resourceMap.Keys)
                            {
                            if (resourceMap[k] == itm.Name)
                                {
                                object o = frontPage.FindName("e" + k);
                                if (o is Image)
                                    {
                                    Image im = (Image)o;
                                    // The render transform is removed before the bitmap is
                                    // applied, so the image draws at its laid-out size.
                                    im.RenderTransform = null;
                                    byte[] imBytes = Convert.FromBase64String(itm.Text);
                                    BitmapImage b = new BitmapImage();
                                    b.SetSource(new MemoryStream(imBytes));
                                    // With Stretch None, clearing the explicit size lets the image
                                    // take the bitmap's pixel size.
                                    if (im.Stretch == Stretch.None)
                                        {
                                        im.Height = Double.NaN;
                                        im.Width = Double.NaN;
                                        }
                                    // When the declared size is within 2 pixels of the bitmap's
                                    // size, stretching is turned off so the image draws at native
                                    // resolution. For example, a 100 by 50 box holding a 101 by 50
                                    // bitmap switches to None.
                                    if (im.Stretch != Stretch.None && Math.Abs(im.Height - b.PixelHeight) < 2 && Math.Abs(im.Width - b.PixelWidth) < 2)
                                        {
                                        im.Stretch = Stretch.None;
                                        }
                                    im.Source = b;
                                    }
                                else if (o is ImageBrush)
                                    {
                                    ImageBrush br = (ImageBrush)o;
                                    br.Transform = null;
                                    byte[] imBytes = Convert.FromBase64String(itm.Text);
                                    BitmapImage b = new BitmapImage();
                                    b.SetSource(new MemoryStream(imBytes));
                                    br.ImageSource = b;
                                    }
                                else if (o is Glyphs)
                                    {
                                    // Glyphs get the embedded font decoded from the base64
                                    // resource, taken from createdFonts so it is decoded only once
                                    // per resource.
                                    Glyphs glyphs = (Glyphs)o;
                                    glyphs.RenderTransform = null;
                                    string[] fontInfo = glyphs.FontUri.OriginalString.Split(new char[] { '.' });
                                    string[] pathInfo = fontInfo[0].Split(new char[] { '/' });
                                    var fontNameWithHash = pathInfo[pathInfo.Length - 1];
                                    var fontExtension = fontInfo[fontInfo.Length - 1].ToLower();
                                    if (!createdFonts.ContainsKey(itm.Name))
                                        {
                                        createdFonts.Add(itm.Name, new System.Windows.Documents.FontSource(new MemoryStream(Convert.FromBase64String(itm.Text))));
                                        }
                                    glyphs.FontSource = createdFonts[itm.Name];
                                    }
                                }
                            }
                        }
                    }
                panel.Children.Clear();
                }

            // Slicer marker names map to element names by replacing the first character with "e";
            // for example "s12" becomes "e12". Duplicates are added only once.
            slicers.Clear();
            panel = (StackPanel)frontPage.FindName("Slicers");
            if (panel != null)
                {
                foreach (UIElement item in panel.Children)
                    {
                    if (item is TextBlock)
                        {
                        var itm = (TextBlock)item;
                        var name = "e" + itm.Name.Substring(1);
                        if (itm != null && !slicers.Contains(name))
                            {
                            slicers.Add(name);
                            }
                        }
                    }
                panel.Children.Clear();
                }

            // Text is stored in upper case so that btnFind_Click, which upper-cases the query too,
            // matches without regard to case. The find controls are enabled only when at least one
            // entry exists.
            textBoxes.Clear();
            panel = (StackPanel)frontPage.FindName("TextBoxes");
            if (panel != null)
                {
                foreach (UIElement item in panel.Children)
                    {
                    if (item is TextBlock)
                        {
                        var itm = (TextBlock)item;
                        var name = "e" + itm.Name.Substring(1);
                        if (itm != null && !textBoxes.ContainsKey(name))
                            {
                            textBoxes.Add(name, itm.Text.ToUpper());
                            }
                        }
                    }
                if (textBoxes.Count > 0)
                    {
                    btnNext.IsEnabled = true;
                    txtFindText.IsEnabled = true;
                    btnFind.IsEnabled = true;
                    }
                else
                    {
                    btnNext.IsEnabled = false;
                    txtFindText.IsEnabled = false;
                    btnFind.IsEnabled = false;
                    }
                panel.Children.Clear();
                }

            // Only TextBlocks with a non-empty string Tag count. The Text "page-||-key" gives the
            // page index and the descriptor key, and the Tag holds the encoded checkbox values.
            // For example "0-||-k" stores the Tag under key k for page 0, which SetPage compares
            // with the zero-based nCurrentPage.
            panel = (StackPanel)frontPage.FindName("SlicerWindows");
            if (panel != null)
                {
                foreach (UIElement item in panel.Children)
                    {
                    if ((item is TextBlock) && ((TextBlock)item).Tag is String && !String.IsNullOrEmpty((String)((TextBlock)item).Tag))
                        {
                        var itm = (TextBlock)item;
                        var info = itm.Text.Split (new String[] { "-||-" }, StringSplitOptions.RemoveEmptyEntries);
                        if (info.Length >= 2)
                            {
                            int pageNr;
                            if (int.TryParse(info[0], out pageNr))
                                {
                                if (!slicerWindows.ContainsKey(pageNr))
                                    {
                                    slicerWindows.Add(pageNr, new Dictionary<string, string>());
                                    }
                                slicerWindows[pageNr].Add(info[1], (String)itm.Tag);
                                }
                            }
                        }
                    }
                panel.Children.Clear();
                }

            // Each toggle marker points to a glyph named "e" plus its suffix. That glyph gets a
            // hand cursor and mouse-up and key-up handlers that send the file again with the
            // glyph's Tag.
            panel = (StackPanel)frontPage.FindName("Toggles");
            if (panel != null)
                {
                foreach (UIElement item in panel.Children)
                    {
                    if (item is TextBlock)
                        {
                        var itm = (TextBlock)item;
                        MouseButtonEventHandler handler = null;
                        KeyEventHandler keyHandler = null;
                        Glyphs glyphs = frontPage.FindName("e" + itm.Name.Substring (1)) as Glyphs;
                        if(glyphs != null)
                            {
                            glyphs.Cursor = System.Windows.Input.Cursors.Hand;
                            glyphs.MouseLeftButtonUp += handler = (s, a) =>
                            {
                                string tag = (String)glyphs.Tag;
                                RaiseBusyEvent("Office File");
                                // The handlers capture the client that delivered this response.
                                // The completed handler detached itself from that client, so it is
                                // added back before each new request.
                                client.GetXamlFromFileCompleted -= client_GetXamlFromFileCompleted;
                                client.GetXamlFromFileCompleted += client_GetXamlFromFileCompleted;
                                client.GetXamlFromFileAsync(this.FileBytes, this.fileExtension, tag, false, false, xmlaEndpoint);
                            };
                            glyphs.KeyUp += keyHandler = (s, a) =>
                            {
                                string tag = (String)glyphs.Tag;
                                RaiseBusyEvent("Office File");
                                client.GetXamlFromFileCompleted -= client_GetXamlFromFileCompleted;
                                client.GetXamlFromFileCompleted += client_GetXamlFromFileCompleted;
                                client.GetXamlFromFileAsync(this.FileBytes, this.fileExtension, tag, false, false, xmlaEndpoint);
                            };
                            }
                        }
                    }
                panel.Children.Clear();
                }

            // The children are copied to a list before the panel is emptied. Each page Grid is
            // thereby detached from the panel and can later become the only child of pnlReport.
            panel = (StackPanel)frontPage.FindName("Pages");
            if (panel != null)
                {
                List<UIElement> objs = panel.Children.ToList();
                panel.Children.Clear();
                int k = 1;
                foreach (UIElement item in objs)
                    {
                    if (item is Grid)
                        {
                        var itm = (Grid)item;
                        // The one-based names MainReport1, MainReport2 and so on are what the
                        // print code looks up with FindName.
                        itm.Name = "MainReport"+k;
                        k++;
                        // Pages without a background get a white one, so rendering and printing do
                        // not come out transparent.
                        if (itm.Background == null)
                            {
                            itm.Background = new SolidColorBrush(Colors.White);
                            }
                        pages.Add(itm);
                        }
                    }

                // In normal mode a new response returns to the first page. In dashboard mode the
                // page index is kept and the stored zoom factor is applied again through
                // SetZoomLevel.
                if (pages.Count > 0)
                    {
                    if (!InDashboardMode)
                        {
                        nCurrentPage = 0;
                        }
                    else
                        {
                        this.SetZoomLevel(zoomFactor);
                        }
                    }
                if (pages.Count > 0)
                    {
                    btnFirstPage.IsEnabled = false;
                    btnFirstPage.IsEnabled = false;
                    // The page box and the next and last buttons are only usable when there is
                    // more than one page.
                    if (pages.Count > 1)
                        {
                        tbCurrentPage.IsEnabled = true;
                        btnNextPage.IsEnabled = true;
                        btnLastPage.IsEnabled = true;
                        }
                    else
                        {
                        tbCurrentPage.IsEnabled = false;
                        btnNextPage.IsEnabled = false;
                        btnLastPage.IsEnabled = false;
                        }
                    // Shows the total next to the page box; for example three pages read "of 3".
                    lblTotalPage.Text = "of " + pages.Count.ToString();
                    cbZoom.IsEnabled = true;
                    btnExport.IsEnabled = true;
                    btnPrint.IsEnabled = true;
                    btnSave.IsEnabled = true;
                    btnRefresh.IsEnabled = true;
                    btnSave.IsEnabled = true;
                    // The idle event goes out before SetPage, so listeners see the load as
                    // finished even while the page is still being laid out and measured.
                    RaiseIdleEvent("ProcessReportResponse");
                    SetPage();
                    }
                }
            }

        /// <summary>
        /// Shows pages[nCurrentPage] as the only child of pnlReport and hides every popup. It then
        /// reattaches or builds the slicer popups for this page, and hooks
        /// CurrentPage_LayoutUpdated so the page gets measured and zoomed after layout. It does
        /// nothing when the endpoint is blank, there are no pages, or the index is negative.
        /// </summary>
        void SetPage()
            {
            if (String.IsNullOrWhiteSpace(this.OfficeServiceEndpoint))
                {
                return;
                }
            if ((pages.Count == 0) || nCurrentPage < 0)
                {
                return;
                }
            svReport.ScrollToTop();
            // The page box is one-based. Setting it fires tbCurrentPage_TextChanged, which asks
            // ChangePage for the page already shown and so changes nothing.
            tbCurrentPage.Text = (nCurrentPage + 1).ToString();
            pnlReport.Children.Clear();
            pnlReport.Children.Add(pages[nCurrentPage]);
            // Popups from every page are hidden, not only those of the previous page; the current
            // page's popups are shown again below.
            foreach(int key in popupWindows.Keys)
                {
                foreach (PopupWindow pw in popupWindows[key])
                    {
                    pw.Hide();
                    }
                }
            // Removing and then adding keeps a single click handler on a page that has been shown
            // before.
            pages[nCurrentPage].MouseLeftButtonUp -= OfficeViewer_MouseLeftButtonUp;
            pages[nCurrentPage].MouseLeftButtonUp += OfficeViewer_MouseLeftButtonUp;
            // Slicer popups can only be placed on a page whose first child is a Canvas, which also
            // becomes their parent.
            if (slicerWindows.ContainsKey(nCurrentPage))
                {
                if (pages[nCurrentPage].Children.Count > 0 && pages[nCurrentPage].Children[0] is Canvas)
                    {
                    // Popups already exist for this page. Each one is moved into this page's
                    // canvas if it has no parent or sits in another canvas, and then its
                    // checkboxes are updated from the latest slicer values.
                    if(popupWindows.ContainsKey(nCurrentPage))
                        {
                        foreach(PopupWindow pw in popupWindows[nCurrentPage])
                            {
                            if (pages[nCurrentPage].Children.Count > 0 && pages[nCurrentPage].Children[0] is Canvas)
                                {
                                if (pw.Parent == null || (pw.Parent is Canvas && (Canvas)pw.Parent != (Canvas)pages[nCurrentPage].Children[0]))
                                    {
                                    if (pw.Parent is Canvas)
                                        {
                                        ((Canvas)pw.Parent).Children.Remove(pw);
                                        }
                                    ((Canvas)pages[nCurrentPage].Children[0]).Children.Add(pw);
                                    }
                                }
                            // Each value entry is "value|label|checked". A checkbox whose Tag ends
                            // with the value takes the parsed checked state, and only the first
                            // such checkbox is updated. For example "v1|One|true" checks the box
                            // tagged with a string ending in "v1".
                            ScrollViewer scroll = pw.Content as ScrollViewer;
                            if (scroll != null && scroll.Content is StackPanel && slicerWindows.ContainsKey(nCurrentPage))
                                {
                                var buttonPanel = scroll.Content as StackPanel;
                                foreach (string sw in slicerWindows[nCurrentPage].Keys)
                                    {
                                    var todel = sw.Split(new Char[] { '|' });
                                    var vals = slicerWindows[nCurrentPage][sw].Split(new String[] { "-||-" }, StringSplitOptions.RemoveEmptyEntries);
                                    if (vals.Length > 0)
                                        {
                                        for (int i = 0; i < vals.Length; i++)
                                            {
                                            var vali = vals[i].Split(new Char[] { '|' });
                                            if (vali.Length >= 3 && !String.IsNullOrEmpty(vali[0]))
                                                {
                                                foreach (CheckBox cb in buttonPanel.Children)
                                                    {
                                                    String tag = cb.Tag as String;
                                                    if (!String.IsNullOrEmpty(tag) && tag.EndsWith(vali[0]))
                                                        {
                                                        bool chkd;
                                                        if (vali.Length > 2 && bool.TryParse(vali[2], out chkd))
                                                            {
                                                            cb.IsChecked = chkd;
                                                            }
                                                        break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            pw.Show();
                            }
                        }
                    else
                        {
                        // Popups are built at most once per page per response, because
                        // slicersAdded is cleared with every response.
                        if (!slicersAdded.Contains(nCurrentPage))
                            {
                            slicersAdded.Add(nCurrentPage);
                            try
                                {
                                // Z-order starts at 100 and rises by one per popup, so popups
                                // stack above the page content and later ones sit above earlier
                                // ones.
                                int popupIndex = 100;
                                foreach(String slicerWindow in slicerWindows[nCurrentPage].Keys)
                                    {
                                    // The descriptor key is split on '|'. Fields 2 to 5 are left,
                                    // top, width and height, field 6 is the title, and field 9 is
                                    // an optional checkbox width. A key with fewer than ten fields
                                    // throws, and the catch below reports it as an error.
                                    var dims = slicerWindow.Split (new Char[] { '|' });
                                    var vals = slicerWindows[nCurrentPage][slicerWindow].Split(new String[] { "-||-" }, StringSplitOptions.RemoveEmptyEntries);
                                    if (vals.Length > 0)
                                        {
                                        string title = dims[6];
                                        // These defaults remain when a field does not parse:
                                        // position 0,0, width 120 and height 60. oth stays -1 to
                                        // mean no checkbox width override.
                                        double left = 0;
                                        double top = 0;
                                        double width = 120;
                                        double height = 60;
                                        double oth = -1;
                                        double d;
                                        // Numbers are parsed with the invariant culture, so "12.5"
                                        // reads the same under any locale.
                                        if (double.TryParse(dims[2], NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                                          {
                                          left = d;
                                          }
                                        if (double.TryParse(dims[3], NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                                            {
                                            top = d;
                                            }
                                        if (double.TryParse(dims[4], NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                                            {
                                            width = d;
                                            }
                                        if (double.TryParse(dims[5], NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                                            {
                                            height = d;
                                            }

                                        if (double.TryParse(dims[9], NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                                            {
                                            oth = d;
                                            }
                                        // The popup content scrolls vertically only; horizontal
                                        // overflow is hidden.
                                        ScrollViewer scroll = new ScrollViewer();
                                        scroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
                                        scroll.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                                        scroll.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                                        scroll.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
                                        StackPanel buttonPanel = new StackPanel();
                                        // The list is capped at the slicer's height plus 20, so
                                        // long value lists scroll instead of growing the popup.
                                        buttonPanel.MaxHeight = height + 20;
                                        buttonPanel.Orientation = System.Windows.Controls.Orientation.Vertical;
                                        scroll.Content = buttonPanel;

                                        // Every entry with at least three fields and a non-empty
                                        // value becomes a checkbox: field 0 is its Tag, field 1
                                        // its label, and field 2 its initial checked state when
                                        // that parses as a boolean.
                                        for (int i = 0; i < vals.Length; i++)
                                            {
                                            var vali = vals[i].Split(new Char[] { '|' });
                                            if (!String.IsNullOrEmpty(vali[0]) && vali.Length >= 3)
                                                {
                                                var button = new CheckBox();
                                                button.Width = width;
                                                button.Tag = vali[0];
                                                button.IsChecked = false;
                                                button.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                                                button.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
                                                button.Content = (String)vali[1];
                                                // A checkbox width from field 9 replaces the slicer
                                                // width when it is zero or more.
                                                if (oth > -1)
                                                    {
                                                    button.Width = oth;
                                                    }
                                                bool chkd;
                                                if (vali.Length > 2 && bool.TryParse(vali[2], out chkd))
                                                    {
                                                    button.IsChecked = chkd;
                                                    }
                                                button.ClickMode = ClickMode.Release;
                                                // A click sends the file again with the checkbox's
                                                // Tag and true as the fifth argument, using a new
                                                // client, and remembers the checkbox in
                                                // lastClickedButton. Checkboxes without a tag send
                                                // nothing.
                                                button.Click += new RoutedEventHandler((s, e) =>
                                                    {
                                                    var btn = s as CheckBox;
                                                    if (btn == null)
                                                        {
                                                        return;
                                                        }
                                                    lastClickedButton = btn;
                                                    String tag = btn.Tag as String;
                                                    if (String.IsNullOrEmpty(tag))
                                                        {
                                                        return;
                                                        }
                                                    OfficeServiceSoapClient client = App.CreateOfficeServiceSoapClient();
                                                    RaiseBusyEvent("Office File");
                                                    client.GetXamlFromFileCompleted -= client_GetXamlFromFileCompleted;
                                                    client.GetXamlFromFileCompleted += client_GetXamlFromFileCompleted;
                                                    client.GetXamlFromFileAsync(this.FileBytes, this.fileExtension, tag, false, true, xmlaEndpoint);
                                                    });
                                                buttonPanel.Children.Add(button);
                                                }

                                            }

                                        // A slicer whose values produced no checkboxes gets no
                                        // popup.
                                        if (buttonPanel.Children.Count > 0)
                                            {
                                            if (!popupWindows.ContainsKey(nCurrentPage))
                                                {
                                                popupWindows.Add(nCurrentPage, new List<PopupWindow>());
                                                }
                                            var popupWindow = new PopupWindow();
                                            // Dragging or resizing a popup ends with a mouse-up,
                                            // and this handler then measures the page bounds
                                            // again.
                                            popupWindow.MouseLeftButtonUp += new MouseButtonEventHandler(pw_MouseLeftButtonUp);
                                            popupWindow.CanResize = true;
                                            popupWindow.CanMove = true;
                                            popupWindows[nCurrentPage].Add(popupWindow);
                                            if (pages[nCurrentPage].Children.Count > 0 && pages[nCurrentPage].Children[0] is Canvas)
                                                {
                                                ((Canvas)pages[nCurrentPage].Children[0]).Children.Add(popupWindow);
                                                }
                                            // The stored page offset is added back because the
                                            // canvas is shifted by the negative of that offset.
                                            // For example, a slicer at left 200 on a page whose
                                            // content starts at x 50 gets OffsetX 250.
                                            popupWindow.OffsetX = left + (offSets.ContainsKey (nCurrentPage) ? offSets[nCurrentPage].X : 0);
                                            popupWindow.OffsetY = top + (offSets.ContainsKey(nCurrentPage) ? offSets[nCurrentPage].Y : 0);
                                            popupWindow.IsEnabled = true;
                                            Canvas.SetZIndex(popupWindow, popupIndex);
                                            popupWindow.Content = scroll;
                                            popupWindow.Title = title;
                                            popupWindow.Show();
                                            popupIndex++;
                                            }
                                        }

                                    }
                                }
                            catch (Exception ex)
                                {
                                // Any failure while building popups is reported, and the page
                                // itself stays displayed.
                                RaiseErrorEvent("Show Slicers Error: " + ex.ToFormattedString());
                                }
                            }
                        }
                    }
                }
            // The layout handler detaches itself when it runs, so it has to be hooked again every
            // time a page is shown.
            this.pages[nCurrentPage].LayoutUpdated -= CurrentPage_LayoutUpdated;
            this.pages[nCurrentPage].LayoutUpdated += CurrentPage_LayoutUpdated;
            }

        /// <summary>
        /// After a popup is moved or resized, measures the bounds of the current page canvas again,
        /// popups included. It stores the offset, resizes the page grid to the new extent, shifts
        /// the canvas so the top-left of its content lands at the origin, and applies the zoom by
        /// calling CurrentPage_LayoutUpdated directly.
        /// </summary>
        void pw_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
            {
            PopupWindow pw = sender as PopupWindow;
            if(pw == null)
                {
                return;
                }
            if (pages[nCurrentPage].Children.Count > 0 && pages[nCurrentPage].Children[0] is Canvas)
                {
                Canvas c = (Canvas)pages[nCurrentPage].Children[0];
                double w = 0;
                double h = 0;
                double l = double.MaxValue;
                double t = double.MaxValue;
                // GetCanvasBounds returns the right and bottom edges in Width and Height, so
                // subtracting X and Y gives the extent. For example, content from 50,20 to 850,620
                // gives an 800 by 600 page and a canvas margin of -50,-20.
                Rect ir = GetCanvasBounds(c);
                w = ir.Width;
                h = ir.Height;
                l = ir.X;
                t = ir.Y;
                w -= l;
                h -= t;
                if(!offSets.ContainsKey(nCurrentPage))
                    {
                    offSets.Add(nCurrentPage, ir);
                    }
                else
                    {
                    offSets[nCurrentPage] = ir;
                    }
                // A zero or negative extent, such as the one produced by an empty canvas, leaves
                // the page size unchanged.
                if(w > 0 && h > 0)
                    {
                    pages[nCurrentPage].Width = w;
                    pages[nCurrentPage].Height = h;
                    c.Margin = new Thickness(-1 * l, -1 * t, 0, 0);
                    originalWidth = w;
                    originalHeight = h;
                    this.CurrentPage_LayoutUpdated(this.pages[nCurrentPage], null);
                    }
                }
            }

        /// <summary>
        /// Walks the canvas children recursively. It returns a Rect whose X and Y are the smallest
        /// left and top found, and whose Width and Height are the largest right and bottom edges,
        /// not sizes. A clip's bounds replace an element's own size when present. Left and top
        /// values within 1 of zero snap to 0. A null canvas gives an empty rect; a canvas without
        /// children gives X and Y of double.MaxValue with zero Width and Height.
        /// </summary>
        Rect GetCanvasBounds(Canvas canvas)
            {
            if (canvas == null)
                {
                return new Rect(0, 0, 0, 0);
                }
            double w = 0;
            double h = 0;
            double l = double.MaxValue;
            double t = double.MaxValue;
            foreach (FrameworkElement item in canvas.Children)
                {
                if (item != null)
                    {
                    // A clipped element counts only by its clip rectangle, since nothing outside
                    // the clip is visible.
                    if (item.Clip != null)
                        {
                        Rect clipBounds = item.Clip.Bounds;
                        if (l > clipBounds.X)
                            {
                            l = clipBounds.X;
                            }
                        if (t > clipBounds.Y)
                            {
                            t = clipBounds.Y;
                            }
                        if (w < (clipBounds.X + clipBounds.Width))
                            {
                            w = (clipBounds.X + clipBounds.Width);
                            }
                        if (h < (clipBounds.Y + clipBounds.Height))
                            {
                            h = (clipBounds.Y + clipBounds.Height);
                            }
                        }
                    else
                        {
                        // An unset size falls back to the rendered size. If that is zero as well,
                        // the element is measured with unlimited space and its desired size is
                        // used.
                        double width = double.IsNaN(item.Width) ? item.ActualWidth : item.Width;
                        double height = double.IsNaN(item.Height) ? item.ActualHeight : item.Height;
                        if (width == 0 || height == 0)
                            {
                            item.Measure(new Size(double.MaxValue, double.MaxValue));
                            // For a popup, the desired size of its content is used in place of the
                            // popup's own.
                            if (item is PopupWindow)
                                {
                                FrameworkElement fe = ((PopupWindow)item).Content as FrameworkElement;
                                if (fe != null)
                                    {
                                    width = fe.DesiredSize.Width;
                                    height = fe.DesiredSize.Height;
                                    }
                                }
                            else
                                {
                                width = item.DesiredSize.Width;
                                height = item.DesiredSize.Height;
                                }
                            }
                        // A popup's drag offsets are added to its canvas position, so a moved
                        // popup widens the bounds where it now sits.
                        double layerLeft = Canvas.GetLeft(item) + (item is PopupWindow ? ((PopupWindow)item).OffsetX : 0);
                        double layerTop = Canvas.GetTop(item) + (item is PopupWindow ? ((PopupWindow)item).OffsetY : 0);
                        if (w < (layerLeft + width))
                            {
                            w = (layerLeft + width);
                            }
                        if (h < (layerTop + height))
                            {
                            h = (layerTop + height);
                            }
                        if (l > layerLeft)
                            {
                            l = layerLeft;
                            }
                        if (t > layerTop)
                            {
                            t = layerTop;
                            }
                        }
                    // A nested canvas contributes its own recursive bounds, so children drawn
                    // several canvases deep still count.
                    if (item is Canvas)
                        {
                        Rect subBounds = GetCanvasBounds((Canvas)item);
                        if (w < subBounds.Width)
                            {
                            w = subBounds.Width;
                            }
                        if (h < subBounds.Height)
                            {
                            h = subBounds.Height;
                            }
                        if (l > subBounds.X)
                            {
                            l = subBounds.X;
                            }
                        if (t > subBounds.Y)
                            {
                            t = subBounds.Y;
                            }
                        }
                    }
                }
            // Values close to zero are rounded to 0, so sub-pixel positions do not produce a
            // visible margin shift.
            return new Rect(Math.Abs(l) < 1 ? 0 : l, Math.Abs(t) < 1 ? 0 : t, w, h);
            }

        /// <summary>
        /// The scale the canvas carried in its own transform. The getter only applies it when the
        /// zoom box index is 2 or higher; indices 0 and 1 are the page width and whole page fits,
        /// which already size the page themselves.
        /// </summary>
        double _extraZoom = 1;
        double extraZoom
            {
            get
                {
                if (cbZoom.SelectedIndex >= 2)
                    {
                    return _extraZoom;
                    }
                return 1;
                }
            set
                {
                _extraZoom = value;
                }
            }

        /// <summary>
        /// extraZooms and offSets keep each page's measured canvas scale and bounds, so returning
        /// to a page restores them without measuring again.
        /// </summary>
        Dictionary<int, double> extraZooms = new Dictionary<int, double>();
        Dictionary<int, Rect> offSets = new Dictionary<int, Rect>();
        /// <summary>
        /// Runs once for each time it is hooked. A page without an explicit size is measured for
        /// the first time: a uniform scale in the canvas's matrix becomes extraZoom, the transform
        /// is removed, and the page is sized from its canvas bounds. A page already measured gets
        /// its stored scale, offset and size back. Otherwise the page's actual size is used when it
        /// changed. Then the selected zoom mode is applied.
        /// </summary>
        void CurrentPage_LayoutUpdated(object sender, EventArgs e)
            {
            if((pages.Count == 0) || nCurrentPage < 0)
                {
                return;
                }
            this.pages[nCurrentPage].LayoutUpdated -= CurrentPage_LayoutUpdated;
            if (double.IsNaN(this.pages[nCurrentPage].Width) || double.IsNaN(this.pages[nCurrentPage].Height))
                {
                if (pages[nCurrentPage].Children.Count > 0 && pages[nCurrentPage].Children[0] is Canvas)
                    {
                    Canvas c = (Canvas)pages[nCurrentPage].Children[0];
                    // Only a uniform scale, where M11 equals M22, is taken over as extraZoom; any
                    // other matrix counts as scale 1.
                    if(c.RenderTransform is MatrixTransform && ((MatrixTransform)c.RenderTransform).Matrix.M22 == ((MatrixTransform)c.RenderTransform).Matrix.M11)
                        {
                        extraZoom = ((MatrixTransform)c.RenderTransform).Matrix.M11;
                        }
                    else
                        {
                        extraZoom = 1;
                        }
                    if(!extraZooms.ContainsKey(nCurrentPage))
                        {
                        extraZooms.Add(nCurrentPage, extraZoom);
                        }
                    else
                        {
                        extraZooms[nCurrentPage] = extraZoom;
                        }
                    // The canvas transform is removed so the bounds are measured unscaled, and the
                    // scale is not applied twice once scaleTransform carries it.
                    c.RenderTransform = null;
                    double w = 0;
                    double h = 0;
                    double l = double.MaxValue;
                    double t = double.MaxValue;
                    Rect ir = GetCanvasBounds (c);
                    w = ir.Width;
                    h = ir.Height;
                    l = ir.X;
                    t = ir.Y;
                    w -= l;
                    h -= t;
                    if (!offSets.ContainsKey(nCurrentPage))
                        {
                        offSets.Add(nCurrentPage, ir);
                        }
                    else
                        {
                        offSets[nCurrentPage] = ir;
                        }
                    if (w > 0 && h > 0)
                        {
                        pages[nCurrentPage].Width = w;
                        pages[nCurrentPage].Height = h;
                        c.Margin = new Thickness(-1 * l, -1 * t, 0, 0);
                        originalWidth = w;
                        originalHeight = h;
                        }
                    else
                        {
                        // A canvas with nothing measurable leaves the zoom untouched.
                        return;
                        }
                    }
                }
            else
                {
                if(offSets.ContainsKey(nCurrentPage))
                    {
                    if(extraZooms.ContainsKey(nCurrentPage))
                        {
                        extraZoom = extraZooms[nCurrentPage];
                        }
                    else
                        {
                        extraZoom = 1;
                        }
                    Rect r = offSets[nCurrentPage];
                    if (pages[nCurrentPage].Children.Count > 0 && pages[nCurrentPage].Children[0] is Canvas)
                        {
                        ((Canvas)pages[nCurrentPage].Children[0]).Margin = new Thickness(-1 * r.X, -1 * r.Y, 0, 0);
                        }
                    // The stored Rect holds right and bottom edges, so subtracting its X and Y
                    // gives the page size.
                    originalWidth = r.Width - r.X;
                    originalHeight = r.Height - r.Y;
                    }
                else
                    {
                    // A page without a stored offset only triggers a zoom update when its actual
                    // size differs from the last measurement, which keeps this handler from
                    // looping on unchanged layouts.
                    if (originalWidth != pages[nCurrentPage].ActualWidth ||
                        originalHeight != pages[nCurrentPage].ActualHeight)
                        {
                        pages[nCurrentPage].Margin = new Thickness(0, 0, 0, 0);
                        originalWidth = pages[nCurrentPage].ActualWidth;
                        originalHeight = pages[nCurrentPage].ActualHeight;
                        if(extraZooms.ContainsKey(nCurrentPage))
                            {
                            extraZoom = extraZooms[nCurrentPage];
                            }
                        else
                            {
                            extraZoom = 1;
                            }
                        }
                    else
                        {
                        return;
                        }
                    }
                }
            this.canvasZoomHandler.Width = (originalWidth + 2);
            this.canvasZoomHandler.Height = (originalHeight + 2);

            // Only the fit modes compute a new factor here; presets and the mouse-wheel mode keep
            // the current zoomFactor. Page width example: a viewer 1000 wide and a page 740 wide
            // give 1000 / (740 + 60) = 1.25, the 60 leaving room for margins and the scroll bar.
            switch ((String)((ComboBoxItem)(cbZoom.SelectedItem)).Content)
                {

                case "Page Width":
                    zoomFactor = (this.svReport.ActualWidth) / (originalWidth + 60);
                    bManualZoomSet = false;

                    break;
                // Whole page takes the smaller of the width fit and the height fit. For example, a
                // viewer of 1000 by 700 and a page of 740 by 900 give min(1.25, 700 / 960), which
                // is 0.729.
                case "Whole Page":
                    bManualZoomSet = false;
                    zoomFactor = (this.svReport.ActualWidth) / (originalWidth + 60);

                    if (zoomFactor > ((this.svReport.ActualHeight) / (originalHeight + 60)))
                        zoomFactor = ((this.svReport.ActualHeight) / (originalHeight + 60));
                    break;
                }
            // The visible scale is the chosen zoom times the canvas's own scale. canvasZoomHandler
            // is then sized to the scaled page, so the scroll extents follow the zoom.
            scaleTransform.ScaleX = zoomFactor * extraZoom;
            scaleTransform.ScaleY = zoomFactor * extraZoom;
            this.canvasZoomHandler.Width = (originalWidth * scaleTransform.ScaleX);
            this.canvasZoomHandler.Height = (originalHeight * scaleTransform.ScaleY);
            }
        /// <summary>
        /// Recomputes the fit when the report panel is resized, but only in the page width and
        /// whole page modes. The fit uses the panel's new size rather than the scroll viewer's
        /// size.
        /// </summary>
        void pnlReport_SizeChanged(object sender, SizeChangedEventArgs e)
            {
            if (String.IsNullOrWhiteSpace(this.OfficeServiceEndpoint))
                {
                return;
                }
            if (((String)((ComboBoxItem)(cbZoom.SelectedItem)).Content) != "Page Width" && ((String)((ComboBoxItem)(cbZoom.SelectedItem)).Content) != "Whole Page")
                {
                return;
                }
            switch ((String)((ComboBoxItem)(cbZoom.SelectedItem)).Content)
                {
                case "Page Width":
                    zoomFactor = (e.NewSize.Width) / (originalWidth + 60);
                    bManualZoomSet = false;
                    break;
                case "Whole Page":
                    bManualZoomSet = false;
                    zoomFactor = (e.NewSize.Width) / (originalWidth + 60);

                    if (zoomFactor > ((e.NewSize.Height) / (originalHeight + 60)))
                        {
                        zoomFactor = ((e.NewSize.Height) / (originalHeight + 60));
                        }
                    break;
                }

            scaleTransform.ScaleX = zoomFactor * extraZoom;
            scaleTransform.ScaleY = zoomFactor * extraZoom;
            this.canvasZoomHandler.Width = (originalWidth * scaleTransform.ScaleX);
            this.canvasZoomHandler.Height = (originalHeight * scaleTransform.ScaleY);

            }

        /// <summary>
        /// Setting the factor applies it to the scale and the canvas size at once, and leaves the
        /// zoom box selection as it is.
        /// </summary>
        public double ZoomFactor
            {
            get
                {
                return zoomFactor;
                }
            set
                {
                zoomFactor = value;
                scaleTransform.ScaleX = zoomFactor * extraZoom;
                scaleTransform.ScaleY = zoomFactor * extraZoom;
                this.canvasZoomHandler.Width = (originalWidth * scaleTransform.ScaleX);
                this.canvasZoomHandler.Height = (originalHeight * scaleTransform.ScaleY);
                }
            }
        double zoomFactor = 1;
        /// <summary>
        /// A value of -1 means not measured yet. The zoom box handler and SetZoomLevel then read
        /// the size of the element shown in pnlReport.
        /// </summary>
        double originalHeight = -1;
        double originalWidth = -1;
        /// <summary>
        /// Applies a new zoom box choice. Mouse Wheel resets the scale to 1 and hooks the wheel
        /// handler. Any other choice unhooks the wheel handler, sets zoomFactor from a fit or a
        /// preset, and multiplies it by extraZoom.
        /// </summary>
        void cbZoom_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            if (String.IsNullOrWhiteSpace(this.OfficeServiceEndpoint))
                {
                return;
                }
            if (cbZoom == null || cbZoom.SelectedIndex == -1 || cbZoom.SelectedItem == null || !(cbZoom.SelectedItem is ComboBoxItem))
                {
                return;
                }

            if ((String)((ComboBoxItem)(cbZoom.SelectedItem)).Content == "Mouse Wheel")
                {
                bManualZoomSet = true;
                this.pnlReport.MouseWheel += new MouseWheelEventHandler(ReportViewer_MouseWheel);
                scaleTransform.ScaleX = 1;
                scaleTransform.ScaleY = 1;
                this.canvasZoomHandler.Width = (originalWidth * scaleTransform.ScaleX);
                this.canvasZoomHandler.Height = (originalHeight * scaleTransform.ScaleY);
                }
            else
                {
                this.pnlReport.MouseWheel -= ReportViewer_MouseWheel;
                switch ((String)((ComboBoxItem)(cbZoom.SelectedItem)).Content)
                    {
                    case "Page Width":
                        zoomFactor = (this.svReport.ActualWidth) / (originalWidth + 60);
                        bManualZoomSet = false;
                        break;
                    case "Whole Page":
                        bManualZoomSet = false;
                        zoomFactor = (this.svReport.ActualWidth) / (originalWidth + 60);

                        if (zoomFactor > ((this.svReport.ActualHeight) / (originalHeight + 60)))
                            zoomFactor = ((this.svReport.ActualHeight) / (originalHeight + 60));
                        break;
                    // Each preset is its percentage divided by 100; for example "750%" gives 7.5.
                    case "2000%":
                        zoomFactor = 20;
                        break;
                    case "1500%":
                        zoomFactor = 15;
                        break;
                    case "1000%":
                        zoomFactor = 10;
                        break;
                    case "750%":
                        zoomFactor = 7.5;
                        break;
                    case "500%":
                        zoomFactor = 5;
                        break;
                    case "200%":
                        zoomFactor = 2;
                        break;
                    case "150%":
                        zoomFactor = 1.5;
                        break;
                    case "100%":
                        zoomFactor = 1;
                        break;
                    case "75%":
                        zoomFactor = 0.75;
                        break;
                    case "50%":
                        zoomFactor = 0.5;
                        break;
                    case "25%":
                        zoomFactor = 0.25;
                        break;
                    case "10%":
                        zoomFactor = .1;
                        break;
                    }
                scaleTransform.ScaleX = zoomFactor * extraZoom;
                scaleTransform.ScaleY = zoomFactor * extraZoom;
                // The negative sentinel is replaced by the size of the element currently shown
                // before it is used to size canvasZoomHandler.
                if (originalHeight < 0)
                    {
                    originalHeight = ((FrameworkElement)pnlReport.Children[0]).ActualHeight;
                    }
                if (originalWidth < 0)
                    {
                    originalWidth = ((FrameworkElement)pnlReport.Children[0]).ActualWidth;
                    }
                this.canvasZoomHandler.Width = (originalWidth * scaleTransform.ScaleX);
                this.canvasZoomHandler.Height = (originalHeight * scaleTransform.ScaleY);
                }
            }

        /// <summary>
        /// Selects the zoom box entry that matches a factor and then applies that factor without
        /// extraZoom. bManualZoomSet is true while the selection changes, so the SelectionChanged
        /// handler can tell a programmatic change, and it is cleared again at the end. The switch
        /// truncates the factor times 100, so 1.5 gives 150 and index 7, while 0.333 gives 33 and
        /// falls through to default.
        /// </summary>
        public void SetZoomLevel(Double ZoomFactor)
            {
            this.pnlReport.MouseWheel -= ReportViewer_MouseWheel;

            bManualZoomSet = true;
            zoomFactor = ZoomFactor;
            switch ((int)(ZoomFactor * 100))
                {
                case 2000:
                    cbZoom.SelectedIndex = 2;
                    break;
                case 1500:
                    cbZoom.SelectedIndex = 3;
                    break;
                case 1000:
                    cbZoom.SelectedIndex = 4;
                    break;
                case 750:
                    cbZoom.SelectedIndex = 5;
                    break;
                case 500:
                    cbZoom.SelectedIndex = 6;
                    break;
                case 200:
                    // The 200% entry is found by its label rather than by a fixed index.
                    cbZoom.SelectedItem = cbZoom.Items.OfType<ComboBoxItem>().FirstOrDefault(item => "200%".Equals(item.Content));
                    break;
                case 150:
                    cbZoom.SelectedIndex = 7;
                    break;
                case 100:
                    cbZoom.SelectedIndex = 8;
                    break;
                case 75:
                    cbZoom.SelectedIndex = 9;
                    break;
                case 50:
                    cbZoom.SelectedIndex = 10;
                    break;
                case 25:
                    cbZoom.SelectedIndex = 11;
                    break;
                case 10:
                    cbZoom.SelectedIndex = 12;
                    break;
                // A factor that equals the current page width fit selects index 0, one that equals
                // the whole page fit selects index 1, and any other value selects index 10 and
                // hooks the mouse-wheel handler.
                default:
                    if (ZoomFactor == ((this.svReport.ActualWidth) / (originalWidth + 60)))
                        {
                        cbZoom.SelectedIndex = 0;
                        }
                    else
                        {
                        double z = (this.svReport.ActualWidth) / (originalWidth + 60);

                        if (z > ((this.svReport.ActualHeight) / (originalHeight + 60)))
                            {
                            z = ((this.svReport.ActualHeight) / (originalHeight + 60));
                            }
                        if (z == ZoomFactor)
                            {
                            cbZoom.SelectedIndex = 1;
                            }
                        else
                            {
                            cbZoom.SelectedIndex = 10;
                            this.pnlReport.MouseWheel += new MouseWheelEventHandler(ReportViewer_MouseWheel);
                            }
                        }
                    break;
                }
            // The pan is reset, and the scale is set to the bare factor. This runs after the
            // selection change handler and overrides its scale times extraZoom.
            translateTransform.X = translateTransform.Y = 0;
            scaleTransform.ScaleX = scaleTransform.ScaleY = zoomFactor;
            if (originalHeight < 0 && pnlReport != null && pnlReport.Children.Count > 0)
                {
                originalHeight = ((FrameworkElement)pnlReport.Children[0]).ActualHeight;
                }
            if (originalWidth < 0 && pnlReport != null && pnlReport.Children.Count > 0)
                {
                originalWidth = ((FrameworkElement)pnlReport.Children[0]).ActualWidth;
                }
            // Here canvasZoomHandler gets the unscaled page size, and only once both dimensions
            // are known.
            if (originalHeight >= 0 && originalWidth >= 0)
                {
                this.canvasZoomHandler.Width = originalWidth;
                this.canvasZoomHandler.Height = originalHeight;
                }
            bManualZoomSet = false;
            }

        /// <summary>
        /// Each wheel notch up adds 0.1 to the scale. A notch down subtracts 0.1 only while the
        /// scale is at least 0.11, so it stays positive; for example, 0.15 goes to 0.05 and then
        /// stops. The last zoom box entry is selected first. Handling the event keeps the scroll
        /// viewer from also scrolling.
        /// </summary>
        void ReportViewer_MouseWheel(object sender, MouseWheelEventArgs e)
            {
            if (String.IsNullOrWhiteSpace(this.OfficeServiceEndpoint))
                {
                return;
                }
            cbZoom.SelectedIndex = cbZoom.Items.Count - 1;

            double delta = e.Delta;
            if (delta > 0)
                {
                scaleTransform.ScaleX += 0.1;
                scaleTransform.ScaleY += 0.1;
                }
            else if (delta < 0 && scaleTransform.ScaleX >= .11)
                {
                scaleTransform.ScaleX -= 0.1;
                scaleTransform.ScaleY -= 0.1;
                }

            // The canvas gets the scaled page size plus 2 pixels, so the scroll area follows the
            // wheel zoom.
            this.canvasZoomHandler.Width = (originalWidth * scaleTransform.ScaleX + 2);
            this.canvasZoomHandler.Height = (originalHeight * scaleTransform.ScaleY + 2);
            e.Handled = true;
            }

        /// <summary>
        /// Lets the user pick a document, reads all of its bytes into FileBytes, and marks it as a
        /// new file, so that old slicer popups are dropped when the response arrives. The
        /// lower-cased extension goes to LoadReport with the bytes.
        /// </summary>
        private void btLoadReport_Click(object sender, RoutedEventArgs e)
            {
            try
                {
                if (String.IsNullOrWhiteSpace(this.OfficeServiceEndpoint))
                    {
                    return;
                    }
                OpenFileDialog dialog = new OpenFileDialog();
                // Filter index 1 makes the first entry in this list the starting file type filter.
                dialog.Filter = "Excel Files(.xlsx)|*.xlsx|Word Files(.docx)|*.docx|PowerPoint Files(.pptx)|*.pptx|Publisher Files(.pub)|*.pub|XPS Files(.xps)|*.xps|All Files (*.*)|*.*";
                dialog.FilterIndex = 1;
                dialog.Multiselect = false;
                Nullable<bool> result = dialog.ShowDialog();
                if (result == true)
                    {
                    Stream fileStream = dialog.File.OpenRead();
                    FileBytes = new byte[fileStream.Length];
                    fileStream.Read(FileBytes, 0, FileBytes.Length);
                    fileStream.Close();

                    this.bNewFile = true;
                    this.LoadReport(FileBytes, dialog.File.Extension.ToLower());
                    }
                }
            catch (Exception ex)
                {
                RaiseErrorEvent(ex.Message);
                }
            }

        /// <summary>
        /// Stores the bytes and extension and clears the search state and the displayed page. It
        /// disables loading, zoom, export, print, refresh, save and navigation until the response
        /// handler enables them again, then sends the request with an empty tag.
        /// </summary>
        internal void LoadReport(byte[] FileBytes, string fileExtension)
            {
            this.fileExtension = fileExtension;
            this.FileBytes = FileBytes;
            this.btLoadReport.IsEnabled = false;
            textBoxes.Clear();
            currentTextBlock = null;
            currentParent = null;
            RaiseBusyEvent("Office File");
            this.cbZoom.IsEnabled = false;
            this.btnExport.IsEnabled = false;
            this.btnPrint.IsEnabled = false;
            this.btnRefresh.IsEnabled = false;
            this.btnSave.IsEnabled = false;
            this.btnNextPage.IsEnabled = false;
            this.btnLastPage.IsEnabled = false;
            this.btnPreviousPage.IsEnabled = false;
            this.btnFirstPage.IsEnabled = false;
            this.pnlReport.Children.Clear();
            nRetries = 0;
            OfficeServiceSoapClient client = App.CreateOfficeServiceSoapClient();
            client.GetXamlFromFileCompleted -= client_GetXamlFromFileCompleted;
            client.GetXamlFromFileCompleted += client_GetXamlFromFileCompleted;
            client.GetXamlFromFileAsync(this.FileBytes, this.fileExtension, "", false, false, xmlaEndpoint);
            }
        /// <summary>
        /// Each navigation handler first clears the search selection, so the next search starts
        /// over on the page shown.
        /// </summary>
        void btnFirstPage_Click(object sender, RoutedEventArgs e)
            {
            if (String.IsNullOrWhiteSpace(this.OfficeServiceEndpoint))
                {
                return;
                }
            if ((UIElement)currentParent != null)
                {
                ((Panel)currentParent).Background = null;
                }
            currentParent = null;
            currentTextBlock = null;
            if (pages.Count > 0)
                {
                // The index only moves when there are pages. The enabled states below are set
                // either way, and SetPage ignores an empty page list.
                nCurrentPage = 0;
                }
            btnNextPage.IsEnabled = true;
            btnLastPage.IsEnabled = true;
            btnPreviousPage.IsEnabled = false;
            this.btnFirstPage.IsEnabled = false;
            SetPage();
            }

        /// <summary>
        /// Steps back one page and stops at 0. Reaching the first page disables the previous and
        /// first buttons.
        /// </summary>
        void btnPreviousPage_Click(object sender, RoutedEventArgs e)
            {
            if (String.IsNullOrWhiteSpace(this.OfficeServiceEndpoint))
                {
                return;
                }
            if (currentParent != null)
                {
                currentParent.Background = null;
                }
            currentParent = null;
            currentTextBlock = null;
            nCurrentPage--;
            if (nCurrentPage <= 0)
                {
                nCurrentPage = 0;
                btnPreviousPage.IsEnabled = false;
                this.btnFirstPage.IsEnabled = false;
                }
            this.btnNextPage.IsEnabled = true;
            this.btnLastPage.IsEnabled = true;
            SetPage();
            }

        /// <summary>
        /// Steps forward one page and stops at the last. With no pages the index becomes -1, which
        /// SetPage rejects.
        /// </summary>
        void btnNextPage_Click(object sender, RoutedEventArgs e)
            {
            if (String.IsNullOrWhiteSpace(this.OfficeServiceEndpoint))
                {
                return;
                }
            if (currentParent != null)
                {
                currentParent.Background = null;
                }
            currentParent = null;
            currentTextBlock = null;
            nCurrentPage++;
            if (nCurrentPage >= pages.Count - 1)
                {
                nCurrentPage = pages.Count - 1;
                this.btnLastPage.IsEnabled = false;
                this.btnNextPage.IsEnabled = false;
                }
            this.btnPreviousPage.IsEnabled = true;
            this.btnFirstPage.IsEnabled = true;
            SetPage();
            }

        void btnLastPage_Click(object sender, RoutedEventArgs e)
            {
            if (String.IsNullOrWhiteSpace(this.OfficeServiceEndpoint))
                {
                return;
                }
            if (currentParent != null)
                {
                currentParent.Background = null;
                }
            currentParent = null;
            currentTextBlock = null;
            // With no pages this sets the index to -1, so SetPage shows nothing.
            nCurrentPage = pages.Count - 1;
            this.btnNextPage.IsEnabled = false;
            this.btnLastPage.IsEnabled = false;
            this.btnPreviousPage.IsEnabled = true;
            this.btnFirstPage.IsEnabled = true;
            SetPage();
            }

        private void btnNext_Click(object sender, RoutedEventArgs e)
            {
            if (String.IsNullOrWhiteSpace(this.OfficeServiceEndpoint))
                {
                return;
                }
            }
        /// <summary>
        /// Jumps to the one-based page typed in the box. When bSendManually is set, a single change
        /// is ignored and the flag is cleared. Text that does not parse puts the current number
        /// back, which fires this handler again with a valid number for the page already shown;
        /// ChangePage then does nothing.
        /// </summary>
        private void tbCurrentPage_TextChanged(object sender, TextChangedEventArgs e)
            {
            if (String.IsNullOrWhiteSpace(this.OfficeServiceEndpoint))
                {
                return;
                }
            if (bSendManually)
                {
                bSendManually = false;
                return;
                }
            if (currentParent != null)
                {
                currentParent.Background = null;
                }
            currentParent = null;
            currentTextBlock = null;
            bSendManually = false;
            int currentPage = 0;
            if (int.TryParse(tbCurrentPage.Text, out currentPage))
                {
                ChangePage(currentPage);
                }
            else
                {
                tbCurrentPage.Text = (nCurrentPage + 1).ToString();
                }
            }
        #region FindText
        /// <summary>
        /// A one-time flag: when set, the next page box change is ignored and the flag is cleared.
        /// </summary>
        bool bSendManually = false;
        /// <summary>
        /// True between RaiseBusyEvent and the next idle, message or error event; GetThumbnail
        /// returns null while it is set.
        /// </summary>
        bool isBusy;
        private CheckBox lastClickedButton = null;
        /// <summary>
        /// Zero-based index into pages; the page box and ChangePage work one-based.
        /// </summary>
        private int nCurrentPage = 0;
        private bool bManualZoomSet = false;
        int nRetries = 0;
        /// <summary>
        /// currentTextBlock is the glyph of the last search hit and currentParent is the canvas
        /// that holds it. While they are set, the next search continues after that hit.
        /// </summary>
        Glyphs currentTextBlock = null;
        Canvas currentParent = null;
        /// <summary>
        /// The highlight border added behind the last hit, and the canvas it was added to, so the
        /// next search can remove it.
        /// </summary>
        Border lastHighlight = null;
        Canvas lastHighlightParent = null;
        /// <summary>
        /// Finds the next glyph whose stored text contains the query, in the order of the textBoxes
        /// entries. Without a current hit it starts at the first entry; with one it skips up to
        /// that hit and searches the entries after it. If that finds nothing, the hit is cleared
        /// and the loop runs one more time from the start, which gives wrap-around. Example: hits A
        /// and B, with B current; the pass after B finds nothing, so the search restarts and
        /// highlights A.
        /// </summary>
        private void btnFind_Click(object sender, RoutedEventArgs e)
            {
            if (this.lastHighlightParent != null && this.lastHighlight != null)
                {
                    this.lastHighlightParent.Children.Remove(this.lastHighlight);
                }
            if (String.IsNullOrWhiteSpace(this.OfficeServiceEndpoint))
                {
                return;
                }
            RaiseIdleEvent("ProcessFindText");
            btnFind.IsEnabled = false;
            txtFindText.IsEnabled = false;
            try
                {
                bool FoundPage = false;
                bool bContinue = true;
                // The query is upper-cased to match the upper-case text stored in textBoxes.
                String txt = txtFindText.Text.ToUpper();
                while (true)
                    {
                    if (currentTextBlock == null)
                        {
                        foreach (string elementName in textBoxes.Keys)
                            {
                            if (textBoxes[elementName].Contains(txt))
                                {
                                Glyphs foundGlyphs = svReport.FindName(elementName) as Glyphs;
                                if (foundGlyphs != null)
                                    {
                                    currentTextBlock = foundGlyphs;
                                    FrameworkElement parent = foundGlyphs.Parent as FrameworkElement;
                                    if (parent == null)
                                        {
                                        break;
                                        }
                                    if (parent is Canvas)
                                        {
                                        FoundPage = true;
                                        currentParent = (Canvas)parent;
                                        // The highlight is a Border sized from a TextBlock holding
                                        // the same string. It sits 3 pixels left of the glyph
                                        // origin and half its height above the baseline, with a
                                        // ZIndex one below the glyph so the text draws over it.
                                        lastHighlight = new Border();
                                        lastHighlight.Background = colorSelection;
                                        lastHighlight.Opacity = 1;
                                        lastHighlight.Width = 10000;
                                        lastHighlight.Height = 10000;
                                        var textBlock = new TextBlock() { Text = foundGlyphs.UnicodeString };

                                        lastHighlight.Width = textBlock.ActualWidth;
                                        lastHighlight.Height = textBlock.ActualHeight;
                                        Canvas.SetLeft (lastHighlight, (double)foundGlyphs.OriginX - 3);
                                        Canvas.SetTop (lastHighlight, (double)foundGlyphs.OriginY - 3 - lastHighlight.Height / 2);
                                        Canvas.SetZIndex(lastHighlight, Canvas.GetZIndex(foundGlyphs) - 1);
                                        this.currentParent.Children.Add(lastHighlight);
                                        this.lastHighlightParent = currentParent;
                                        break;
                                        }
                                    else if (parent is HyperlinkButton)
                                        {
                                        parent = parent.Parent as FrameworkElement;
                                        if (parent == null)
                                            {
                                            break;
                                            }
                                        if (parent is Canvas)
                                            {
                                            FoundPage = true;
                                            currentParent = (Canvas)parent;
                                            lastHighlight = new Border();
                                            lastHighlight.Background = colorSelection;
                                            lastHighlight.Opacity = 1;
                                            lastHighlight.Width = 10000;
                                            lastHighlight.Height = 10000;
                                            var textBlock = new TextBlock() { Text = foundGlyphs.UnicodeString };

                                            lastHighlight.Width = textBlock.ActualWidth;
                                            lastHighlight.Height = textBlock.ActualHeight;
                                            Canvas.SetLeft(lastHighlight, (double)foundGlyphs.OriginX - 3);
                                            Canvas.SetTop(lastHighlight, (double)foundGlyphs.OriginY - 3 - lastHighlight.Height / 2);
                                            Canvas.SetZIndex(lastHighlight, Canvas.GetZIndex(foundGlyphs) - 1);
                                            this.currentParent.Children.Add(lastHighlight);
                                            this.lastHighlightParent = currentParent;
                                            break;
                                            }
                                        else
                                            {
                                            break;
                                            }
                                        }
                                    else
                                        {
                                        break;
                                        }
                                    }
                                }
                            }
                        }
                    else
                        {
                        // bGotControl turns true once the current hit is reached; only entries
                        // after it can become the next hit.
                        bool bGotControl = false;
                        foreach (string elementName in textBoxes.Keys)
                            {
                            Glyphs foundGlyphs = svReport.FindName(elementName) as Glyphs;
                            if (foundGlyphs != null)
                                {
                                if (foundGlyphs == currentTextBlock)
                                    {
                                    bGotControl = true;
                                    continue;
                                    }
                                else if (bGotControl && textBoxes[elementName].Contains(txt))
                                    {
                                    currentTextBlock = foundGlyphs;
                                    FrameworkElement parent = foundGlyphs.Parent as FrameworkElement;
                                    if (parent == null)
                                        {
                                        break;
                                        }
                                    if (parent is Canvas)
                                        {
                                        FoundPage = true;
                                        if (currentParent != null)
                                            {
                                            currentParent.Background = null;
                                            }
                                        currentParent = (Canvas)parent;
                                        lastHighlight = new Border();
                                        lastHighlight.Background = colorSelection;
                                        lastHighlight.Opacity = 1;
                                        lastHighlight.Width = 10000;
                                        lastHighlight.Height = 10000;
                                        var textBlock = new TextBlock() { Text = foundGlyphs.UnicodeString };

                                        lastHighlight.Width = textBlock.ActualWidth;
                                        lastHighlight.Height = textBlock.ActualHeight;
                                        Canvas.SetLeft(lastHighlight, (double)foundGlyphs.OriginX - 3);
                                        Canvas.SetTop(lastHighlight, (double)foundGlyphs.OriginY - 3 - lastHighlight.Height / 2);
                                        Canvas.SetZIndex(lastHighlight, Canvas.GetZIndex(foundGlyphs) - 1);
                                        this.currentParent.Children.Add(lastHighlight);
                                        this.lastHighlightParent = currentParent;
                                        break;
                                        }
                                    else if (parent is HyperlinkButton)
                                        {
                                        parent = parent.Parent as FrameworkElement;
                                        if (parent == null)
                                            {
                                            break;
                                            }
                                        if (parent is Canvas)
                                            {
                                            FoundPage = true;
                                            if (currentParent != null)
                                                {
                                                currentParent.Background = null;
                                                }
                                            currentParent = (Canvas)parent;
                                            lastHighlight = new Border();
                                            lastHighlight.Background = colorSelection;
                                            lastHighlight.Opacity = 1;
                                            lastHighlight.Width = 10000;
                                            lastHighlight.Height = 10000;
                                            var textBlock = new TextBlock() { Text = foundGlyphs.UnicodeString };

                                            lastHighlight.Width = textBlock.ActualWidth;
                                            lastHighlight.Height = textBlock.ActualHeight;
                                            Canvas.SetLeft(lastHighlight, (double)foundGlyphs.OriginX - 3);
                                            Canvas.SetTop(lastHighlight, (double)foundGlyphs.OriginY - 3 - lastHighlight.Height / 2);
                                            Canvas.SetZIndex(lastHighlight, Canvas.GetZIndex(foundGlyphs) - 1);
                                            this.currentParent.Children.Add(lastHighlight);
                                            this.lastHighlightParent = currentParent;
                                            break;
                                            }
                                        else
                                            {
                                            break;
                                            }
                                        }
                                    else
                                        {
                                        break;
                                        }
                                    }
                                }
                            }
                        }
                    // The loop ends after a hit or after the wrap-around pass. bContinue allows
                    // exactly one restart.
                    if (FoundPage || !bContinue)
                        {
                        break;
                        }
                    bContinue = false;
                    if (currentParent != null)
                        {
                        currentParent.Background = null;
                        }
                    currentTextBlock = null;
                    }
                // Both outcomes go idle, and a miss also shows a not-found message.
                if (FoundPage)
                    {
                    RaiseIdleEvent("ProcessFindText");
                    }
                else
                    {
                    RaiseIdleEvent("ProcessFindText");
                    RaiseMessageEvent("The search text was not found.");
                    }
                }
            catch (Exception ex)
                {
                // Any failure during the search is reported, and the find controls are turned back
                // on below.
                RaiseIdleEvent("ProcessFindText");
                String s = ProcessError(ex.Message, "");
                RaiseErrorEvent(s);
                }
            txtFindText.IsEnabled = true;
            btnFind.IsEnabled = true;
            }
        /// <summary>
        /// Returns the message unchanged; the page argument has no effect.
        /// </summary>
        internal string ProcessError(string error, string page)
            {
             return error;
            }
        #endregion

        #region Export Methods

        /// <summary>
        /// Writes the current FileBytes to a file the user picks; this may be the service's updated
        /// copy rather than the file that was opened. The filter offers a type matched to
        /// fileExtension, followed by All Files; an extension that matches none of the listed types
        /// offers All Files only.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
            {
            if (FileBytes == null || FileBytes.Length ==0)
                {
                RaiseErrorEvent("There is nothing to export");
                return;
                }
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.DefaultExt = fileExtension.Replace(".", "");
            dialog.Filter = (fileExtension == "xlsx" ? "Excel Files(.xlsx)|*.xlsx|" : fileExtension == "docx" ? "Word Files(.docx)|*.docx|" : fileExtension == "pptx" ? "PowerPoint Files(.pptx)|*.pptx|" : fileExtension == "xps" ? "XPS Files(.xps)|*.xps|" : fileExtension == "pub" ? "Publisher Files(.pub)|*.pub|" : fileExtension == "csv" ? "CSV Files(.csv)|*.csv|" : "") + "All Files (*.*)|*.*";
            dialog.FilterIndex = 1;
            Nullable<bool> result = dialog.ShowDialog();
            if (result == true)
                {
                try
                    {
                    btnExport.IsEnabled = false;
                    Stream fileStream = dialog.OpenFile();
                    if (fileStream != null && fileStream.CanWrite)
                        {
                        RaiseBusyEvent("ReportExport");
                        // The using block disposes the stream even if Write throws; the catch
                        // below re-enables export and goes idle.
                        using (fileStream)
                            {
                            fileStream.Write (FileBytes, 0, FileBytes.Length);
                            fileStream.Close();
                            }
                        RaiseIdleEvent("SaveReportBytes");
                        }
                    btnExport.IsEnabled = true;
                    }
                catch (Exception ex)
                    {
                    btnExport.IsEnabled = true;
                    RaiseIdleEvent("SaveReportBytes");
                    RaiseErrorEvent(ex.Message);
                    }
                }
            }
        #endregion

        /// <summary>
        /// Sends the current bytes again with an empty tag and true as the fourth argument. Unlike
        /// LoadReport, it leaves the controls enabled while it waits.
        /// </summary>
        private void btnRefresh_Click(object sender, RoutedEventArgs e)
            {
            OfficeServiceSoapClient client = App.CreateOfficeServiceSoapClient();
            RaiseBusyEvent("Office File");
            client.GetXamlFromFileCompleted -= client_GetXamlFromFileCompleted;
            client.GetXamlFromFileCompleted += client_GetXamlFromFileCompleted;
            client.GetXamlFromFileAsync(this.FileBytes, this.fileExtension, "", true, false, xmlaEndpoint);
            }

        /// <summary>
        /// The getter returns the zero-based index of the page shown.
        /// </summary>
        public int CurrentPage
            {
            get
                {
                return nCurrentPage;
                }
            set
                {
                // An index out of range falls back to 0; ChangePage then takes a one-based number,
                // so the zero-based index is passed plus one.
                int index = value < 0 || value >= pages.Count ? 0 : value;
                ChangePage(index + 1);
                }
            }

        /// <summary>
        /// Shows the one-based page i. A number outside 1 to the page count leaves the index
        /// unchanged. The navigation buttons and SetPage are only updated when the index actually
        /// changes. Example: with five pages, ChangePage(3) selects index 2 and enables all four
        /// buttons.
        /// </summary>
        public void ChangePage(int i)
            {
            int cp = nCurrentPage;
            if (i > 0 && i <= pages.Count)
                {
                nCurrentPage = i - 1;
                }
            if (cp != nCurrentPage)
                {
                if (nCurrentPage <= 0)
                    {
                    btnPreviousPage.IsEnabled = false;
                    this.btnFirstPage.IsEnabled = false;
                    }
                else
                    {
                    btnPreviousPage.IsEnabled = true;
                    this.btnFirstPage.IsEnabled = true;
                    }
                if (nCurrentPage >= pages.Count - 1)
                    {
                    this.btnLastPage.IsEnabled = false;
                    this.btnNextPage.IsEnabled = false;
                    }
                else
                    {
                    this.btnLastPage.IsEnabled = true;
                    this.btnNextPage.IsEnabled = true;
                    }

                SetPage();
                }
            }
        /// <summary>
        /// Zero-based index of the next page that doc_PrintPage sends to the printer.
        /// </summary>
        int currentPrintPage = 0;
        /// <summary>
        /// Resets all print state before starting a print job, so images left over from an earlier
        /// job are not reused. The empty string is the name of the print document.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
            {
            if (String.IsNullOrWhiteSpace(this.OfficeServiceEndpoint))
                {
                return;
                }
            printImages.Clear();
            printBitmapImages.Clear();
            bFirstPrintingPass = true;
            bReadyForPrint = false;
            bMeasuringDone = false;
            currentPrintPage = 0;
            PrintDocument doc = new PrintDocument();
            doc.PrintPage += new EventHandler<PrintPageEventArgs>(doc_PrintPage);
            doc.Print("");
            }

        /// <summary>
        /// Page index mapped to the JPEG snapshot rendered for it during the measuring cycle.
        /// doc_PrintPage takes and removes each entry as it prints that page.
        /// </summary>
        Dictionary<int, Image> printImages = new Dictionary<int, Image>();
        Dictionary<int, BitmapImage> printBitmapImages = new Dictionary<int, BitmapImage>();

        /// <summary>
        /// Runs after a page shown for printing has been laid out, and waits until bMeasuringDone
        /// is set. It renders the page to a JPEG image and stores it, then moves to the next page,
        /// wrapping after the last. Once the page that was current when printing began comes round
        /// again, bReadyForPrint is set and the cycle stops.
        /// </summary>
        void grid_LayoutUpdated(object sender, EventArgs e)
            {
            if ((pages.Count == 0) || nCurrentPage < 0)
                {
                return;
                }
            if (!bMeasuringDone)
                {
                return;
                }
            ((Grid)pages[nCurrentPage]).LayoutUpdated -= grid_LayoutUpdated;
            MemoryStream ms = new MemoryStream(300000);
            // The page Grid is first looked up by the name given when it was loaded. If that
            // fails, the Grid is taken from a fixed Grid, Border, Grid nesting under the page.
            Grid g = (Grid)((Grid)pages[nCurrentPage]).FindName("MainReport"+(nCurrentPage +1));
            if (g == null)
                {
                g = (Grid)((Grid)((Border)((Grid)pages[nCurrentPage].Children[0]).Children[0]).Child).Children[0];
                }
            if (g != null)
                {
                if (g.Background == null)
                    {
                    g.Background = new SolidColorBrush(Colors.White);
                    }
                JpegEncoder.RenderElementToStream(ms, g, 100);
                ms.Position = 0;
                Image i = new Image();
                BitmapImage source = new BitmapImage();
                source.SetSource(ms);
                i.Source = source;
                i.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                i.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                i.Stretch = System.Windows.Media.Stretch.None;
                printImages.Add(nCurrentPage, i);
                printBitmapImages.Add(nCurrentPage, source);
                }
            // Wrapping to 0 after the last page lets the cycle continue until it comes back to the
            // starting page.
            if (nCurrentPage + 1 == pages.Count)
                {
                nCurrentPage = 0;
                }
            else if (this.CurrentPage != lastCurrentPage)
                {
                nCurrentPage++;
                }
            // More pages to render means hooking the next page and waiting for its layout. Back at
            // the starting page, the snapshots are complete.
            if (this.CurrentPage != lastCurrentPage)
                {
                ((Grid)pages[nCurrentPage]).LayoutUpdated += grid_LayoutUpdated;
                bMeasuringDone = false;
                }
            else
                {
                bReadyForPrint = true;
                }
            // Showing the next page starts the layout pass that calls this handler again.
            SetPage();
            }

        /// <summary>
        /// The page shown when printing began; the render cycle ends there, so the viewer returns
        /// to it.
        /// </summary>
        int lastCurrentPage = 0;
        bool bReadyForPrint = false;
        bool bFirstPrintingPass = true;
        bool bMeasuringDone = false;
        /// <summary>
        /// Prints one sheet per call. With several pages, the first call renders the current page,
        /// asks for more pages and starts the render cycle; later calls ask for more pages with no
        /// visual until bReadyForPrint. Then each call prints the stored image for
        /// currentPrintPage. Example: three pages viewing index 1 are rendered in the order 1, 2,
        /// 0. A single page is rendered and printed directly.
        /// </summary>
        void doc_PrintPage(object sender, PrintPageEventArgs e)
            {
            if ((pages.Count == 0) || nCurrentPage < 0)
                {
                return;
                }
            try
                {
                if ((pages.Count == 0) || nCurrentPage < 0)
                    {
                    return;
                    }
                // The render cycle is only needed when there is more than one page; a single page
                // skips straight to printing.
                if (pages.Count > 1)
                    {
                    if (bFirstPrintingPass)
                        {
                        bFirstPrintingPass = false;
                        e.HasMorePages = true;
                        this.lastCurrentPage = nCurrentPage;
                        MemoryStream ms = new MemoryStream(300000);
                        Grid g = (Grid)((Grid)pages[nCurrentPage]).FindName("MainReport" + (nCurrentPage + 1));
                        if (g == null)
                            {
                            g = (Grid)((Grid)((Border)((Grid)pages[nCurrentPage].Children[0]).Children[0]).Child).Children[0];
                            }
                        if (g != null)
                            {
                            if (g.Background == null)
                                {
                                g.Background = new SolidColorBrush(Colors.White);
                                }
                            JpegEncoder.RenderElementToStream(ms, g, 100);
                            ms.Position = 0;
                            Image i = new Image();
                            BitmapImage source = new BitmapImage();
                            source.SetSource(ms);
                            i.Source = source;
                            i.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                            i.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                            i.Stretch = System.Windows.Media.Stretch.None;
                            printImages.Add(nCurrentPage, i);
                            printBitmapImages.Add(nCurrentPage, source);
                            }
                        if (pages.Count > nCurrentPage + 1)
                            {
                            nCurrentPage++;
                            }
                        else
                            {
                            nCurrentPage = 0;
                            }
                        ((Grid)pages[nCurrentPage]).LayoutUpdated += grid_LayoutUpdated;
                        SetPage();
                        return;
                        }
                    else
                        {
                        if (!bReadyForPrint)
                            {
                            e.HasMorePages = true;
                            return;
                            }
                        }
                    }
                Image img;
                BitmapImage source1;
                if (pages.Count > 1)
                    {
                    // A page without a stored snapshot prints as an empty image, so the page count
                    // still comes out right.
                    if (printImages.ContainsKey(currentPrintPage))
                        {
                        img = printImages[currentPrintPage];
                        source1 = printBitmapImages[currentPrintPage];
                        printImages.Remove(currentPrintPage);
                        printBitmapImages.Remove(currentPrintPage);
                        }
                    else
                        {
                        img = new Image();
                        source1 = new BitmapImage();
                        }
                    }
                else
                    {
                    // A single page is rendered on the spot. When no named grid is found, the page
                    // Grid itself is used.
                    MemoryStream ms = new MemoryStream(300000);
                    Grid g = (Grid)((Grid)pages[currentPrintPage]).FindName("MainReport" + (nCurrentPage + 1));
                    img = new Image();
                    source1 = new BitmapImage();
                    if (g == null)
                        {
                        g = pages[nCurrentPage];
                        }
                    if (g != null)
                        {
                        if (g.Background == null)
                            {
                            g.Background = new SolidColorBrush(Colors.White);
                            }
                        JpegEncoder.RenderElementToStream(ms, g, 100);
                        ms.Position = 0;
                        source1.SetSource(ms);
                        img.Source = source1;
                        }
                    img.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                    img.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                    img.Stretch = System.Windows.Media.Stretch.None;
                    }
                // Past the last page nothing more prints. The last page ends the job, and any
                // earlier page asks for another sheet.
                if (currentPrintPage + 1 > pages.Count)
                    {
                    return;
                    }
                else if (currentPrintPage + 1 == pages.Count)
                    {
                    e.HasMorePages = false;
                    }
                else
                    {
                    e.HasMorePages = true;
                    }
                Grid grid = new Grid();
                grid.Children.Add(img);
                // An image larger than the printable area is scaled down uniformly to fit; smaller
                // images print at their pixel size.
                if (source1.PixelWidth > e.PrintableArea.Width)
                    {
                    img.Stretch = System.Windows.Media.Stretch.Uniform;
                    img.Width = e.PrintableArea.Width;
                    }
                if(source1.PixelHeight > e.PrintableArea.Height)
                    {
                    img.Stretch = System.Windows.Media.Stretch.Uniform;
                    img.Height = e.PrintableArea.Height;
                    }
                e.PageVisual = grid;
                // Moves on to the next stored snapshot for the next print callback.
                currentPrintPage++;
                }
            catch (Exception ex)
                {
                // A print failure goes idle and reports the message; the job does not restart.
                RaiseIdleEvent("PrintPage");
                String s = ProcessError(ex.Message, "");
                RaiseErrorEvent(s);
                }
            }

        /// <summary>
        /// When btnSave is null, the getter reports Collapsed and the setter does nothing.
        /// </summary>
        public Visibility SaveButtonVisibility
            {
            get
                {
                if (btnSave != null)
                    {
                    return btnSave.Visibility;
                    }
                else
                    {
                    return System.Windows.Visibility.Collapsed;
                    }
                }
            set
                {
                if (btnSave != null)
                    {
                    btnSave.Visibility = value;
                    }
                }
            }

        /// <summary>
        /// Saving is left to whoever subscribes to OnSaveReport; with no subscriber the click does
        /// nothing.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
            {
            if (OnSaveReport != null)
                {
                OnSaveReport(this, e);
                }
            }

#region IViewer Members

        public event MessageEventHandler OnError;

        public event MessageEventHandler OnMessage;

        public event MessageEventHandler OnBusy;

        public event MessageEventHandler OnIdle;

        public event EventHandler OnOpenReport;

        public event EventHandler OnSaveReport;

        public ReportTreeItem ReportItem { get; set; }

        /// <summary>
        /// A null item is ignored. Otherwise the item's extension travels with the bytes through
        /// the same path as opening a file.
        /// </summary>
        public void LoadReport(ReportTreeItem ReportItem, byte[] ReportDefinition)
            {
            if (ReportItem == null)
                {
                return;
                }
            this.LoadReport(ReportDefinition, ReportItem.Extension);
            }

        /// <summary>
        /// Returns the current bytes whatever the compression flag, including any copy updated by
        /// the service.
        /// </summary>
        public byte[] GetReportDefinition ( bool bCompressDefinition = false)
            {
            return this.FileBytes;
            }

        /// <summary>
        /// This viewer never reports unsaved changes.
        /// </summary>
        public bool HasReportChanged()
            {
            return false;
            }

        private bool _NeedsReportDefinition = true;
        public bool NeedsReportDefinition
            {
            get
                {
                return _NeedsReportDefinition;
                }
            set
                {
                _NeedsReportDefinition = value;
                }
            }
        private bool _ShowMessages = true;
        public bool ShowMessages
            {
            get
                {
                return this._ShowMessages;
                }
            set
                {
                _ShowMessages = value;
                }
            }

        public event EventHandler OnSaveAsReport;

        public event EventHandler OnSaveSnapshot;

        public event EventHandler OnLoadOptions;

        public event EventHandler OnSaveOptions;

        /// <summary>
        /// A subscriber receives the error. Without one, a message window shows it when
        /// ShowMessages is true. In both cases the busy state is cleared, so an error ends a busy
        /// period.
        /// </summary>
        public void RaiseErrorEvent(string message)
            {
            if (OnError != null)
                {
                OnError(this, message);
                }
            else if (this.ShowMessages)
                {
                MessageWindow.ShowError(message);
                }
            this.isBusy = false;
            }

        /// <summary>
        /// Same routing as errors, but with an information window; it also clears the busy state.
        /// </summary>
        public void RaiseMessageEvent(string message)
            {
            if (OnMessage != null)
                {
                OnMessage(this, message);
                }
            else if (this.ShowMessages)
                {
                MessageWindow.ShowInformation(message);
                }
            this.isBusy = false;
            }

        /// <summary>
        /// Marks the viewer busy, which makes GetThumbnail return null until an idle, message or
        /// error event clears it.
        /// </summary>
        public void RaiseBusyEvent(string message)
            {
            if (OnBusy != null)
                {
                OnBusy(this, message);
                }
            isBusy = true;
            }

        /// <summary>
        /// Clears the busy state whether or not anyone subscribes to OnIdle.
        /// </summary>
        public void RaiseIdleEvent(string message)
            {
            if (OnIdle != null)
                {
                OnIdle(this, message);
                }
            this.isBusy = false;
            }

        #endregion

        public ViewerOpenMode OpenMode { get; set; }
        }

    }
