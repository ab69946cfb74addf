/*
 * Shows one piece of content inside a grid cell. The content can come from two places: a file
 * dropped from the operating system (audio, video, XAML or an image), or a report-tree item
 * dragged inside the application through IDropReceiver. For a file drop, the handler reads the
 * whole file into memory, builds a matching child element and stores a TreeItem in Tag, holding
 * base64 bytes or XAML text. For a tree drop, it finds the ReportTreeItem and stores it in Tag. It
 * then fetches the item's bytes from the report server (with retries) or from SQL storage, and
 * LoadReportResults picks a viewer from the item's type and extension. One lazily created
 * report-server client is reused across drops, and SetProgress toggles the application-wide
 * progress control throughout.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.ServiceModel;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Shapes;

using Telerik.Windows.Controls;

using TeltaTia;
using SilverlightBI.Library;
using TalteVo = SilverlightBI.Library.TalteVo;
using SilverlightBI.SqlStorageDataService;
using SilverlightSSRS.ReportService;
using SilverlightOlap;
using SilverlightBI.Views;

namespace SilverlightBI.Controls
{
    /// <summary>
    /// The Drop event handles files from the operating system, while IDropReceiver.Drop handles
    /// controls dragged within the application.
    /// </summary>
    public class GridItem : System.Windows.Controls.Grid, IDropReceiver        
    {
        /// <summary>
        /// Created on first use by CreateClient, and only when reports are stored on the report
        /// server. It stays null when the endpoint is not configured, and the tree-drop path checks
        /// for that before fetching.
        /// </summary>
        private ReportingService2005SoapClient client=null;
        /// <summary>
        /// Passed on to every OLAP control and report viewer this cell creates.
        /// </summary>
        private bool InDashboardMode;
        
        /// <summary>
        /// Defaults to non-dashboard mode.
        /// </summary>
        public GridItem() : this(false)
        {
        }

        public GridItem(bool InDashboardMode)
            : base()
        {
            this.InDashboardMode = InDashboardMode;
            // Without AllowDrop the platform does not raise Drop for files dragged in from the
            // desktop.
            this.AllowDrop = true;
            base.Drop += new System.Windows.DragEventHandler(GridItem_Drop);            
        }

        /// <summary>
        /// Only the first dropped file is handled, because the loop breaks after one iteration
        /// whether loading succeeded or failed. Each branch replaces the cell's children and Tag
        /// only after its content was built.
        /// </summary>
        void GridItem_Drop(object sender, DragEventArgs e)
        {            
            if (e.Data != null && e.Data.GetDataPresent(DataFormats.FileDrop))
            {                
                // The as-cast leaves files null when the payload is not a FileInfo array, and then
                // nothing happens.
                FileInfo[] files = e.Data.GetData(DataFormats.FileDrop) as FileInfo[];
                if (files != null)
                {
                    foreach (var file in files)
                    {
                        try
                        {
                            // Every branch reads from this stream inside the using block, so it is
                            // disposed once the chosen branch finishes.
                            using (FileStream reader = file.OpenRead())
                            {
                                // Names are lowercased before the extension test, so matching
                                // ignores case.
                                if (file.Name.ToLower().EndsWith(".mp3") || file.Name.ToLower().EndsWith("wma"))
                                {                                    
                                    MediaElement mediaElement = new MediaElement();
                                    // The whole file is copied into memory with a single Read
                                    // call.
                                    Byte[] Data = new Byte[reader.Length];
                                    reader.Read(Data, 0, Data.Length);
                                    mediaElement.AutoPlay = true;
                                    // Restarting on MediaEnded makes the audio loop indefinitely.
                                    mediaElement.MediaEnded += delegate(object s1, RoutedEventArgs e1)
                                    {
                                        if (s1 == null || s1 is MediaElement == false) { return; }
                                        MediaElement me = (MediaElement)s1;
                                        me.Stop(); me.Play();
                                    };                                    
                                    // The media source is a MemoryStream over the copied bytes, so
                                    // playback does not depend on the file stream that the using
                                    // block disposes.
                                    mediaElement.SetSource(new MemoryStream(Data));
                                    // Clearing first keeps the cell to a single child.
                                    this.Children.Clear();
                                    this.Children.Add(mediaElement);

                                    //store the data
                                    TreeItem item = new TreeItem() { DisplayName = file.Name.Split('.')[0], TypeID = ReportTreeItemType.Audio, Content = Convert.ToBase64String(Data) };
                                    // DisplayName is the text before the first dot, so
                                    // "song.live.mp3" gives "song"; Content holds the file bytes
                                    // as base64.
                                    base.Tag = item;

                                }
                                else if (file.Name.ToLower().EndsWith("wmv"))
                                {
                                    // Same handling as audio, except the stored TypeID marks the
                                    // content as video.
                                    MediaElement mediaElement = new MediaElement();
                                    Byte[] Data = new Byte[reader.Length];
                                    reader.Read(Data, 0, Data.Length);
                                    mediaElement.AutoPlay = true;
                                    mediaElement.MediaEnded += delegate(object s1, RoutedEventArgs e1)
                                    {
                                        if (s1 == null || s1 is MediaElement == false) { return; }
                                        MediaElement me = (MediaElement)s1;
                                        me.Stop(); me.Play();
                                    };                                    
                                    mediaElement.SetSource(new MemoryStream(Data));
                                    this.Children.Clear();
                                    this.Children.Add(mediaElement);

                                    //store the data
                                    TreeItem item = new TreeItem() { DisplayName = file.Name.Split('.')[0], TypeID = ReportTreeItemType.Video, Content = Convert.ToBase64String(Data) };
                                    base.Tag = item;
                                }
                                else if (file.Name.ToLower().EndsWith("xaml"))
                                {
                                    // The file is read as text and parsed as XAML. A root that is
                                    // not a UIElement is ignored, leaving the previous content and
                                    // Tag in place.
                                    using (StreamReader streamreader = new StreamReader(reader))
                                    {
                                        string text = streamreader.ReadToEnd();
                                        // Malformed XAML throws here and is reported by the outer
                                        // catch as an unsupported format.
                                        object content = System.Windows.Markup.XamlReader.Load(text);
                                        if (content is UIElement)
                                        {
                                            this.Children.Clear();
                                            this.Children.Add((UIElement)content);

                                            //store the data
                                            TreeItem item = new TreeItem() { DisplayName = file.Name.Split('.')[0], TypeID = ReportTreeItemType.Xaml, Content = text };
                                            // For XAML, Tag keeps the markup text itself rather
                                            // than base64 bytes.
                                            base.Tag = item;
                                        }
                                    }
                                }

                                else if (file.Name.ToLower().EndsWith("jpg") || file.Name.ToLower().EndsWith("jpeg") || file.Name.ToLower().EndsWith("gif")
                                    || file.Name.ToLower().EndsWith("png") || file.Name.ToLower().EndsWith("bmp"))
                                {
                                    // Set to true only by a decoding path that managed to give the
                                    // BitmapImage a source.
                                    bool result = false;

                                    Image image = new Image();
                                    BitmapImage scrBitmapImage = new BitmapImage();

                                    // Reading starts from the beginning of the file.
                                    reader.Position = 0;
                                    byte[] data = new byte[reader.Length];
                                    reader.Read(data, 0, data.Length);

                                    // The first three bytes are compared with the GIF signature;
                                    // GIFs skip the bitmap attempts and go straight to the GIF
                                    // decoder. A file shorter than three bytes throws here and
                                    // lands in the outer catch.
                                    bool isBitmap = true;
                                    if (data[0] == 0x47 && data[1] == 0x49 && data[2] == 0x46)
                                    {
                                        isBitmap = false; //it's a GIF file
                                    }
                                    if (isBitmap)
                                    {
                                        //check if it can be opened as a Bitmap file                                    
                                        try
                                        {
                                            // First attempt: the platform's own BitmapImage
                                            // decoder. If it throws, the library BMP decoder is
                                            // tried next.
                                            reader.Position = 0;
                                            scrBitmapImage.SetSource(reader);
                                            result = true;
                                        }
                                        catch
                                        {
                                            try
                                            {
                                                reader.Position = 0;
                                                // Second attempt: the stream is rewound and decoded
                                                // with BMPDecoder. A null result or an exception
                                                // hands the file on to the GIF decoder.
                                                var image2 = BMPDecoder.Decode(reader);

                                                if (image2 != null)
                                                {
                                                    scrBitmapImage.SetSource(image2.GetStream());
                                                    result = true;
                                                }
                                                else //maybe it's an animated GIF ?
                                                {
                                                    isBitmap = false;
                                                }
                                            }
                                            catch
                                            {
                                                isBitmap = false;  //maybe it's an animated GIF ?   
                                            }
                                        }
                                    }
                                    // GIF path, used for files detected as GIF or rejected by both
                                    // bitmap decoders. Only the first frame is displayed, so an
                                    // animated GIF shows as a still image.
                                    if (!isBitmap)
                                    {
                                        reader.Position = 0;
                                        // If the file is not a GIF either, an exception from the
                                        // decoder is caught by the outer catch and reported as
                                        // unsupported.
                                        var logo = GIFDecoder.Decode(reader);
                                        if (logo.Frames.Count > 0)
                                        {
                                            var st = logo.Frames[0].Image.GetStream();
                                            // data now holds the first frame's stream bytes, so
                                            // the Tag stored below carries those bytes rather than
                                            // the original file.
                                            data = new byte[st.Length];
                                            st.Read(data, 0, data.Length);

                                            // The source comes from a separate GetStream call,
                                            // because st has already been read to its end.
                                            scrBitmapImage.SetSource(logo.Frames[0].Image.GetStream());
                                            result = true;
                                        }
                                    }
                                    // When no decoder succeeded, a warning is shown and the cell
                                    // keeps its previous content and Tag.
                                    if (result)
                                    {
                                        image.Source = scrBitmapImage;
                                        this.Children.Clear();
                                        this.Children.Add(image);

                                        //store the data
                                        TreeItem item = new TreeItem() { DisplayName = file.Name.Split('.')[0], TypeID = ReportTreeItemType.Image, Content = Convert.ToBase64String(data) };
                                        base.Tag = item;
                                    }
                                    else { MessageWindow.ShowWarning("Unsupported file format", null); }
                                }
                                else
                                {
                                    MessageWindow.ShowWarning("Unsupported file format", null);                                    
                                }
                            }
                            // Reached on every branch that did not throw, including the
                            // unsupported-extension branch, so the drop is marked handled.
                            e.Handled = true;
                        }
                        catch (Exception)
                        {
                            // Any failure while reading, parsing or decoding is reported to the
                            // user as an unsupported file format.
                            MessageWindow.ShowWarning("Unsupported file format", null);
                        }
                        break;
                    }
                }
            }
            
        }
        internal void SaveContent() { }
        /// <summary>
        /// Does nothing unless storage is the report server and no client exists yet. A missing
        /// endpoint shows a warning and leaves client null.
        /// </summary>
        private void CreateClient()
        {
            if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer && client == null)
            {
                if (string.IsNullOrWhiteSpace(App.TheApp.SSRSEndpoint))
                {
                    // Turns the indicator off in case the caller had already turned it on.
                    SetProgress(false);
                    MessageWindow.ShowWarning("Please, configure the SSRSEndpoint option in the xap.xml file", null);              
                    return;
                }
                if (App.TheApp.UseBrowserHttpStack == false) //The browser network stack uses Windows security. 
                {
                    // Without the browser stack, the client HTTP stack is registered for the
                    // endpoint prefix so that cookies can go through the shared container set
                    // below.
                    WebRequest.RegisterPrefix(App.TheApp.SSRSEndpoint, System.Net.Browser.WebRequestCreator.ClientHttp);
                }

                // Send and receive timeouts are 60 minutes and open and close timeouts 10 minutes.
                // MaxReceivedMessageSize is Int32.MaxValue so large resources are not rejected.
                var binding = new BasicHttpMessageInspectorBinding(App.TheApp.SecurityMode)
                {
                    ReceiveTimeout = new TimeSpan(0, 60, 0),
                    SendTimeout = new TimeSpan(0, 60, 0),
                    OpenTimeout = new TimeSpan(0, 10, 0),
                    CloseTimeout = new TimeSpan(0, 10, 0),
                    MaxReceivedMessageSize = Int32.MaxValue,
                    TextEncoding = Encoding.UTF8,

                    EnableHttpCookieContainer = App.TheApp.UseBrowserHttpStack ? false : true,
                };                
                var endpoint = new EndpointAddress(App.TheApp.SSRSEndpoint);

                client = new ReportingService2005SoapClient(binding, endpoint);
                if (App.TheApp.UseBrowserHttpStack == false) //The browser network stack uses Windows security. 
                {
                    // Sharing the application's cookie container lets this client reuse cookies
                    // held in that container by the application's other clients.
                    client.CookieContainer = App.TheApp.SharedCookieContainer;
                }
            }
        }

        #region IDropReceiver members
        /// <summary>
        /// Ignores anything that is not a TreeItem. It looks the item up by ID in the report tree
        /// and stores the match in Tag before loading, so Tag names the source even while data is
        /// still arriving.
        /// </summary>
        void IDropReceiver.Drop(IDragable draggedControl, System.Windows.Input.MouseButtonEventArgs mouseButtonArgs)
        {

            if (draggedControl == null || draggedControl is TreeItem == false)
            { return; }
                           
            // Must run before the report-server branch below, which returns early when client is
            // still null.
            CreateClient();

            var TreeItemID = ((TreeItem)draggedControl).ID;
            // The search starts at the application's report tree root.
            var source = App.TheApp.ReportTreeRootItem.Find(x => x.ID == TreeItemID, true);
            
            if (draggedControl == null) { return; }
            this.Tag = source;

            // On the report server, File items have their bytes fetched, while Report items go
            // straight to LoadReportResults with null bytes because the SSRS viewer loads them by
            // path.
            if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer)
            {
                if (client == null) { return; }

                SetProgress(true);
                if (source.Type == ReportTreeItemType.File)
                {
                    // The retrying wrapper issues GetResourceContentsAsync with source as user
                    // state, attaches client_GetResourceContentsCompleted through the given
                    // lambda, and retries up to App.RequestRetries times.
                    client.ExecuteAsyncRepeatedly<ReportingService2005Soap, GetResourceContentsCompletedEventArgs>(    //It is expected that we will request a large amount of data, so we will use our own wrapper that will retry the service request multiple times on timeout.
                        () => client.GetResourceContentsAsync(source.Path, source),  //the service call
                        (handler) => client.GetResourceContentsCompleted += handler, //how to add the results event handler
                        client_GetResourceContentsCompleted, //the event handler                        
                        "GetResourceContentsCompleted", //of what type is the results event
                        App.RequestRetries //how many times should we try
                    );
                    return;
                }
                else if (source.Type == ReportTreeItemType.Report)
                {                    
                    // Null bytes are expected here: LoadReportResults builds the viewer from
                    // source.Path.
                    LoadReportResults(source, null);                    
                    return;
                }


            }
            else if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.SQLServer)
            {
                SetProgress(true);
                // A new storage client is created for every drop, and its completion lambda
                // captures source.
                var Data = App.CreateSqlStorageDataServiceSoapClient();

                Data.GetReportDefinitionCompleted += (object sender1, SilverlightBI.SqlStorageDataService.GetReportDefinitionCompletedEventArgs e1) => {

                            SetProgress(false);
                            // A non-empty Message counts as a failure just like Error. Error is
                            // shown when present; otherwise Message is wrapped in an exception.
                            if (e1.Error != null || TeltaTia.Extensions.IsNotNullNorEmpty(e1.Message))
                            {
                                MessageWindow.ShowWarning(e1.Error ?? new Exception(e1.Message), "Drop Grid Item");                                
                                return;
                            }
                            else if (e1.Result == null)
                            {
                                MessageWindow.ShowInformation(TalteVo.Translate("rsReportIsEmpty", "The Report is empty."), TalteVo.Translate("rsInformation", "Information"));                                
                            }
                            else
                            {
                                LoadReportResults(source, e1.Result);
                            }                            
                        };
                // The tree item's ID is sent as an int key.
                Data.GetReportDefinitionAsync((int)source.ID);

                return;
            }
            

        }

        /// <summary>
        /// The handler detaches itself first. The client is shared, so handlers left attached by
        /// earlier drops would otherwise fire again on later completions. UserState carries the
        /// ReportTreeItem passed in the request.
        /// </summary>
        void client_GetResourceContentsCompleted(object sender, GetResourceContentsCompletedEventArgs e)
        {
            client.GetResourceContentsCompleted -= client_GetResourceContentsCompleted; 
            if (e.Error != null)
            {
                SetProgress(false);
                MessageWindow.ShowError(e.Error, null);
                return;
            }
            else if (e.Result == null)
            {
                SetProgress(false);
                MessageWindow.ShowInformation(TalteVo.Translate("rsReportIsEmpty", "The Report is empty."), TalteVo.Translate("rsInformation", "Information"));
                return;
            }
            
            LoadReportResults((ReportTreeItem)e.UserState, e.Result);
        }
        /// <summary>
        /// Tests run in order and the first match wins; for example, an OLAP item is loaded as OLAP
        /// even when its extension is "tif". An item matching no branch leaves the cell empty. Any
        /// exception turns progress off and is shown as an error.
        /// </summary>
        private void LoadReportResults(ReportTreeItem source, byte[] bytes)
        {
            try
            {
                // Clearing up front means a failed load leaves an empty cell rather than the
                // previous content.
                this.Children.Clear();
                if (source.Type == ReportTreeItemType.OLAP || source.Extension == "asr")
                {
                    // The saved OLAP report is rebuilt from bytes, decompressed first when the
                    // item is flagged as compressed.
                    Report report = Report.CreateObjectFromBytes(bytes, source.IsCompressed);

                    bool InDashboardMode = this.InDashboardMode;

                    var olapControl = new MainControl()
                    {
                        UseCustomConnect = App.TheApp.UseCustomConnectDialog,
                        AppConfig = App.TheApp.AppConfig,
                        InDashboardMode = InDashboardMode,
                    };

                    // Connect requests from the OLAP control are routed to the main page's shared
                    // handler.
                    olapControl.Connect += new EventHandler(MainPage.BIControl_Connect);

                    report.ReportName = source.DisplayName;
                    report.ReportDescription = source.Description;
                    // Name and description are copied from the tree item before loading, so the
                    // tree item's labels take precedence over those stored in the report.
                    olapControl.LoadReport(report, App.TheApp.OverwriteValues);
                    olapControl.SetProgress(true);

                    this.Children.Clear();
                    this.Children.Add(olapControl);
                }
                else if (source.Extension == "tiff" || source.Extension == "tif")
                {
                    // TIFF bytes are passed on unprocessed, and the item is marked as not
                    // compressed.
                    source.IsCompressed = false;
                    TiffViewer reportViewer = new TiffViewer(false) { Background = new SolidColorBrush(Colors.White) };

                    // With ShowMessages off, the viewer's busy, idle, error and message events are
                    // routed to this cell's handlers, which drive the progress indicator and the
                    // message windows.
                    reportViewer.OnBusy += new MessageEventHandler(reportViewer_ControlIsBusyEvent);
                    reportViewer.OnIdle += new MessageEventHandler(reportViewer_ControlIsIdleEvent);
                    reportViewer.ShowMessages = false;
                    reportViewer.OnError += new MessageEventHandler(reportViewer_ErrorEvent);
                    reportViewer.OnMessage += new MessageEventHandler(reportViewer_MessageEvent);
                    reportViewer.LoadReportFromBytes(bytes, false, source.DisplayName, source.Description, source);
                    reportViewer.InDashboardMode = InDashboardMode;
                    this.Children.Add(reportViewer);
                }
                else if (source.Type == ReportTreeItemType.ReportViewer || source.Extension == "rsr" || source.Type == ReportTreeItemType.Report)
                {
                    RSReportDefinition report = null;
                    if (source.Type == ReportTreeItemType.ReportViewer || source.Extension == "rsr")
                    {
                        report = RSReportDefinition.CreateObjectFromBytes(bytes, source.IsCompressed);
                    }
                    // The viewer endpoint comes from the saved definition when there is one.
                    // Otherwise it is the configured endpoint lowercased with
                    // "reportservice2005.asmx" removed, so "Server/ReportService2005.asmx" becomes
                    // "server/".
                    SilverlightSSRS.ReportViewer reportViewer = new SilverlightSSRS.ReportViewer(report != null ? report.SSRSEndpoint : App.TheApp.SSRSEndpoint.ToLower().Replace("ReportService2005.asmx".ToLower(), ""), true) { Background = new SolidColorBrush(Colors.White) };
                    reportViewer.OnBusy += new MessageEventHandler(reportViewer_ControlIsBusyEvent);
                    reportViewer.OnIdle += new MessageEventHandler(reportViewer_ControlIsIdleEvent);
                    reportViewer.ShowMessages = false;
                    reportViewer.OnError += new MessageEventHandler(reportViewer_ErrorEvent);
                    reportViewer.OnMessage += new MessageEventHandler(reportViewer_MessageEvent);
                    // A saved definition restores the zoom, report URL, parameters and current
                    // page.
                    if (report != null)
                    {
                        report = RSReportDefinition.CreateObjectFromBytes(bytes, source.IsCompressed);
                        reportViewer.SetZoomLevel(report.ZoomFactor);
                        reportViewer.LoadReport(report.ReportURL, report.Parameters);
                        reportViewer.CurrentPage = report.CurrentPage;
                    }
                    else
                    {
                        // A plain Report item opens by its path at zoom 1, provided an endpoint is
                        // configured.
                        if (string.IsNullOrWhiteSpace(App.TheApp.SSRSEndpoint))
                        {
                            SetProgress(false);
                            MessageWindow.ShowWarning("Please, configure the SSRSEndpoint option in the xap.xml file", null);
                            return;
                        }
                        else
                        {
                            reportViewer.SetZoomLevel(1);
                            reportViewer.LoadReport(source.Path);
                        }

                    }
                    reportViewer.InDashboardMode = InDashboardMode;
                    this.Children.Add(reportViewer);
                }
                else if (source.Extension == "mp3" || source.Extension == "wma")
                {
                    // Audio from stored bytes loops like the file-drop version. Tag was already
                    // set by the drop.
                    MediaElement mediaElement = new MediaElement();
                    mediaElement.AutoPlay = true;
                    mediaElement.MediaEnded += delegate(object s1, RoutedEventArgs e1)
                    {
                        if (s1 == null || s1 is MediaElement == false) { return; }
                        MediaElement me = (MediaElement)s1;
                        me.Stop(); me.Play();
                    };                                    
                    mediaElement.SetSource(new MemoryStream(bytes));
                    this.Children.Add(mediaElement);
                }
                else if (source.Extension == "wmv")
                {
                    // Video from stored bytes, looped on MediaEnded.
                    MediaElement mediaElement = new MediaElement();
                    mediaElement.AutoPlay = true;
                    mediaElement.MediaEnded += delegate(object s1, RoutedEventArgs e1)
                    {
                        if (s1 == null || s1 is MediaElement == false) { return; }
                        MediaElement me = (MediaElement)s1;
                        me.Stop(); me.Play();
                    };                                    
                    mediaElement.SetSource(new MemoryStream(bytes));
                    this.Children.Add(mediaElement);
                }
                else if (source.Extension == "xaml")
                {
                    // Stored XAML is decoded as UTF-8. A root that is not a UIElement leaves the
                    // cell empty.
                    string text = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                    object content = System.Windows.Markup.XamlReader.Load(text);
                    if (content is UIElement)
                    {
                        this.Children.Add((UIElement)content);
                    }
                }
                else if (source.Extension == "jpg" || source.Extension == "jpeg" || source.Extension == "gif" || source.Extension == "png" || source.Extension == "bmp")
                {
                    bool result = false;

                    Image image = new Image();
                    BitmapImage scrBitmapImage = new BitmapImage();

                    bool isBitmap = true;
                    // Same GIF signature test as for file drops. Fewer than three bytes throws,
                    // and the catch below reports it.
                    if (bytes[0] == 0x47 && bytes[1] == 0x49 && bytes[2] == 0x46)
                    {
                        isBitmap = false; //it's a GIF file
                    }
                    if (isBitmap)
                    {
                        //check if it can be opened as a Bitmap file                        
                        Stream stream = new MemoryStream(bytes);
                        // Bitmap decoding runs in the same order as for file drops: the platform
                        // decoder first, then BMPDecoder on the rewound stream.
                        try
                        {
                            scrBitmapImage.SetSource(stream);
                            result = true;
                        }
                        catch
                        {
                            try
                            {
                                stream.Position = 0;
                                var image2 = BMPDecoder.Decode(stream);

                                if (image2 != null)
                                {
                                    scrBitmapImage.SetSource(image2.GetStream());
                                    result = true;
                                }
                                else //maybe it's an animated GIF ?
                                {
                                    isBitmap = false;
                                }
                            }
                            catch
                            {
                                isBitmap = false;  //maybe it's an animated GIF ?   
                            }
                        }
                    }
                    if (!isBitmap)
                    {
                        // The GIF decoder reads a fresh stream over the same bytes.
                        Stream stream2 = new MemoryStream(bytes);
                        stream2.Position = 0;
                        var logo = GIFDecoder.Decode(stream2);
                        if (logo.Frames.Count > 0)
                        {
                            var st = logo.Frames[0].Image.GetStream();
                            bytes = new byte[st.Length];
                            st.Read(bytes, 0, bytes.Length);

                            scrBitmapImage.SetSource(logo.Frames[0].Image.GetStream());
                            result = true;
                        }
                    }
                    if (result)
                    {
                        image.Source = scrBitmapImage;
                        this.Children.Add(image);
                    }
                    else
                    {
                        // A null extension is reported as "unknown".
                        MessageWindow.ShowWarning("Unsupported file format: " + (source.Extension ?? "unknown"), null);
                    }
                }
                // Turns progress off once a branch completes, including the case where no branch
                // matched. Report viewers may turn it back on through their busy events.
                SetProgress(false);
            }
            catch (Exception ex)
            {
                SetProgress(false);
                MessageWindow.ShowError(ex, null);
            }
        }

        /// <summary>
        /// The busy flag is taken from the sender when it is a boxed bool; any other sender is
        /// ignored.
        /// </summary>
        private void olapControl_IsBusy(object sender, EventArgs e)
        {
            if (sender is bool)
            {
                SetProgress((bool)sender);
            }
        }
        /// <summary>
        /// Empty or whitespace-only messages are dropped.
        /// </summary>
        void reportViewer_MessageEvent(object sender, string message)
        {
            if (string.IsNullOrWhiteSpace(message)) { return; }
            MessageWindow.ShowInformation(message, null);
        }
        /// <summary>
        /// Empty or whitespace-only errors are dropped; the rest open an error window.
        /// </summary>
        void reportViewer_ErrorEvent(object sender, string message)
        {
            if (string.IsNullOrWhiteSpace(message)) { return; }
            MessageWindow.ShowError(message, null);
        }
        /// <summary>
        /// The viewer's idle event hides the progress indicator.
        /// </summary>
        void reportViewer_ControlIsIdleEvent(object sender, string message)
        {
            SetProgress(false);
        }
        /// <summary>
        /// The viewer's busy event shows the progress indicator.
        /// </summary>
        void reportViewer_ControlIsBusyEvent(object sender, string message)
        {
            SetProgress(true);
        }

        /// <summary>
        /// Does nothing when the application has no progress control.
        /// </summary>
        public void SetProgress(bool bShow)
        {
            if (App.TheApp.ProgressBarControl != null)
            {
                App.TheApp.ProgressBarControl.IsActive = bShow;
            }
        }

        #endregion
    }
}
