/*
 * Holds a grid of dashboard cells and splitters that the user arranges, and writes that layout out
 * as a serialized dashboard; it does not load one back. SaveReportToBytes walks the grid's
 * children and records each row and column as a fraction of the grid's size, plus each cell's
 * report metadata and position. GetReportDefinition and GetThumbnail give the host a definition
 * and a JPEG preview. The busy, idle, error and message helpers raise the matching events and keep
 * a shared busy flag. GetThumbnail checks that flag, together with a loaded flag set once by the
 * Loaded handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls;
using SilverlightBI.Library;

using TalteVo = SilverlightBI.Library.TalteVo;
using SilverlightOlap;


namespace SilverlightBI.Controls
{
    public class DashboardGridDesigner : Grid, IOpenSave, IViewer
    {
       
        private bool InDashboardMode;
       
        internal bool AutoSize = false;
       
        public DashboardGridDesigner() : this(false)
        {      
        }

        private bool _CompressReportBeforeSaving = true;
       
        private bool _NeedsReportDefinition = true;
       
        private bool _ShowMessages = true;
	
        /// <summary>
        /// Reads CompressReportBeforeSaving from the application configuration. A missing or empty
        /// entry leaves the default, and a value that bool.TryParse rejects (for example "yes")
        /// falls back to true.
        /// </summary>
        public DashboardGridDesigner(bool InDashboardMode)
        {
            this.InDashboardMode = InDashboardMode;
            Background = new SolidColorBrush(Colors.White);

            if (App.TheApp.AppConfig.ContainsKey("CompressReportBeforeSaving"))
            {
                if (App.TheApp.AppConfig["CompressReportBeforeSaving"] != "")
                {
                    bool bRes = true;
                    if (bool.TryParse(App.TheApp.AppConfig["CompressReportBeforeSaving"], out bRes))
                    {
                        CompressReportBeforeSaving = bRes;
                    }
                    else
                    {
                        CompressReportBeforeSaving = true;
                    }
                }
            }

            Loaded += new RoutedEventHandler(DashboardGridDesigner_Loaded);
        }

        /// <summary>
        /// Unsubscribes itself so it runs only on the first Loaded. The isLoaded flag it sets stays
        /// true, and GetThumbnail refuses to render until then.
        /// </summary>
        void DashboardGridDesigner_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= new RoutedEventHandler(DashboardGridDesigner_Loaded);
            isLoaded = true;
        }

        /// <summary>
        /// Turns a show or hide request into the busy or idle event, always with the fixed source
        /// text. The busy event also sets isBusy, which blocks thumbnails.
        /// </summary>
        public void SetProgress(bool bShow)
        {
            if (bShow)
            {
                RaiseBusyEvent("Dashboard Grid Designer");
            }
            else
            {
                RaiseIdleEvent("Dashboard Grid Designer");
            }
        }

        /// <summary>
        /// Carga el informe a partir del array de bytes indicado
        /// </summary>
        public void LoadReportFromBytes(byte[] bytes, bool isCompressed, string reportName, string reportDescription, object state)
        {
            // Loading is not supported on this control; callers must catch the
            // NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Guarda el dashboard en un array de bytes
        /// </summary>
        public byte[] SaveReportToBytes(bool isCompressed, object state = null)
        {
            // Stays null if anything throws: the exception is reported through RaiseErrorEvent and
            // the caller gets null instead of bytes.
            byte[] definition = null;
            try
            {
                Utils.Dashboard dashboard = new Utils.Dashboard();
                dashboard.DashboardType = Utils.DashboardTypes.GridLayout;

                // Rows
                dashboard.RowDefinitions = new double[RowDefinitions.Count];
                for (int i = 0; i < RowDefinitions.Count; i++)
                {
                    // Each row is stored as its share of the grid height, e.g. a 100 px row in a
                    // 400 px grid gives 0.25. A grid that was never measured (height 0) gets 0.5
                    // for every row.
                    dashboard.RowDefinitions[i] = ActualHeight == 0 ? 0.5 : RowDefinitions[i].ActualHeight / ActualHeight;
                }

                // Columns
                dashboard.ColumnDefinitions = new double[ColumnDefinitions.Count];
                for (int j = 0; j < ColumnDefinitions.Count; j++)
                {
                    dashboard.ColumnDefinitions[j] = ActualWidth == 0 ? 0.5 : ColumnDefinitions[j].ActualWidth / ActualWidth;
                }

                // Only GridItem and ExtendedGridSplitter children are written; any other child is
                // left out of the definition.
                foreach (UIElement child in Children)
                {
                    if (child is GridItem)
                    {
                        GridItem item = (GridItem)child;

                        Utils.DashboardItem dashboardItem = new Utils.DashboardItem();

                        // Cells whose Tag is not a TreeItem go to the else branch and are saved as
                        // empty cells with ReportID -1.
                        if (item.Tag is TreeItem)
                        {
                            TreeItem selectedItem = (TreeItem)((GridItem)child).Tag;
                            if (selectedItem != null)
                            {
                                dashboardItem.DisplayName = selectedItem.DisplayName;
                                dashboardItem.ReportID = selectedItem.ID;
                                dashboardItem.TypeID = selectedItem.TypeID;
                                dashboardItem.Content = selectedItem.Content is string ? (string)selectedItem.Content : null;
                                // The six layout-only kinds (empty, command button, text box,
                                // menu, report band, tabs) keep just the name, ID, type and text
                                // content. Every other kind also gets its storage metadata, and
                                // its GridItem is told to save its own content.
                                if (selectedItem.TypeID != ReportTreeItemType.EmptyGridItem && 
                                    selectedItem.TypeID != ReportTreeItemType.CommandButtonGridItem &&
                                    selectedItem.TypeID != ReportTreeItemType.TextBoxGridItem       &&
                                    selectedItem.TypeID != ReportTreeItemType.MenuItemGridItem      &&
                                    selectedItem.TypeID != ReportTreeItemType.ReportBandGridItem    &&
                                    selectedItem.TypeID != ReportTreeItemType.TabsItemGridItem)
                                {
                                    dashboardItem.RID = selectedItem.RID;
                                    dashboardItem.Path = selectedItem.Path;
                                    dashboardItem.FullPath = selectedItem.FullPath;
                                    dashboardItem.Extension = selectedItem.Extension;
                                    dashboardItem.Description = selectedItem.Description;
                                    dashboardItem.ParentID = selectedItem.ParentID;
                                    // The isCompressed argument is only recorded on the item here.
                                    // The final serialization uses CompressReportBeforeSaving
                                    // instead.
                                    dashboardItem.IsCompressed = isCompressed;
                                    dashboardItem.IsHidden = selectedItem.IsHidden;
                                    dashboardItem.IsDefault = selectedItem.IsDefault;
                                    item.SaveContent();
                                }
                            }
                        }
                        else
                        {
                            dashboardItem.DisplayName = "";
                            dashboardItem.ReportID = -1;
                            dashboardItem.TypeID = ReportTreeItemType.EmptyGridItem;
                        }

                        // Keeps the active tab when the cell hosts a MainControl, so a tabbed cell
                        // can reopen on the same tab.
                        if (item.Children.Count > 0 && item.Children[0] is MainControl)
                        {
                            dashboardItem.SelectedTabIndex = ((MainControl)item.Children[0]).SelectedTabIndex;
                        }

                        // Row y Column
                        dashboardItem.Row = Grid.GetRow(item);
                        dashboardItem.Column = Grid.GetColumn(item);
                        dashboardItem.RowSpan = Grid.GetRowSpan(item);
                        dashboardItem.ColumnSpan = Grid.GetColumnSpan(item);

                        // Acordamos las medidas relativas fijadas por el usuario para el grid
                        if (dashboardItem.Row >= 0 && dashboardItem.Row < dashboard.RowDefinitions.Length && dashboardItem.RowSpan == 1)
                        {
                            dashboard.RowDefinitions[dashboardItem.Row] = ActualHeight == 0 ? 0.5 : item.ActualHeight / ActualHeight;
                        }

                        if (dashboardItem.Column >= 0 && dashboardItem.Column < dashboard.ColumnDefinitions.Length && dashboardItem.ColumnSpan == 1)
                        {
                            dashboard.ColumnDefinitions[dashboardItem.Column] = ActualWidth == 0 ? 0.5 : item.ActualWidth / ActualWidth;
                        }

                        // Width
                        dashboardItem.ZIndex = 0;
                        dashboardItem.Left = -1;
                        dashboardItem.Top = -1;
                        dashboardItem.Width = item.ActualWidth;
                        dashboardItem.ParentWidth = ActualWidth;
                        dashboardItem.Height = item.ActualHeight;
                        dashboardItem.ParentHeight = ActualHeight;
                        dashboard.Items.Add(dashboardItem);
                    }
                    else if (child is ExtendedGridSplitter)
                    {
                        ExtendedGridSplitter splitter = (ExtendedGridSplitter)child;

                        Utils.DashboardItem splitterItem = new Utils.DashboardItem();
                        // A ReportID of -2 is what marks this entry as a splitter rather than a
                        // cell. TypeID carries the splitter's own type value instead of a report
                        // type.
                        splitterItem.ReportID = -2; // Marca para reconocer un splitter
                        splitterItem.TypeID = splitter.SplitterType;
                        splitterItem.Row = Grid.GetRow(splitter);
                        splitterItem.Column = Grid.GetColumn(splitter);
                        splitterItem.RowSpan = Grid.GetRowSpan(splitter);
                        splitterItem.ColumnSpan = Grid.GetColumnSpan(splitter);
                        splitterItem.ZIndex = 0;
                        splitterItem.Left = -1;
                        splitterItem.Top = -1;
                        splitterItem.Width = splitter.ActualWidth;
                        splitterItem.ParentWidth = ActualWidth;
                        splitterItem.Height = splitter.ActualHeight;
                        splitterItem.ParentHeight = ActualHeight;
                        dashboard.Items.Add(splitterItem);
                    }
                }
                // Serializes with the value returned by CompressReportBeforeSaving, which the
                // getter reads from App.TheApp.
                definition = TalteVo.WriteObjectToBytes<Utils.Dashboard>(dashboard, CompressReportBeforeSaving);
            }
            catch (Exception ex)
            {
                RaiseErrorEvent(ex.Message);
            }

            return definition;
        }

        /// <summary>
        /// Determina si se comprime el informe o no
        /// </summary>
        public bool CompressReportBeforeSaving
        {
            get
            {
                return App.TheApp.CompressReportBeforeSaving;
            }
            set
            {
                _CompressReportBeforeSaving = value;
            }
        }

        /// <summary>
        /// Informe actual
        /// </summary>
        public ReportTreeItem ReportItem { get; set; }

       
        /// <summary>
        /// Determina si el control necesita la definición del informe
        /// </summary>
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

   
        /// <summary>
        /// Muestra mensajes?
        /// </summary>
        public bool ShowMessages
        {
            get
            {
                return _ShowMessages;
            }
            set
            {
                _ShowMessages = value;
            }
        }

       
        /// <summary>
        /// Modo de apertura del control
        /// </summary>
        public ViewerOpenMode OpenMode { get; set; }

       
        /// <summary>
        /// Error
        /// </summary>
        public event MessageEventHandler OnError;

       
        /// <summary>
        /// Mensaje intercambiado con el usuario (información y diálogos)
        /// </summary>
        public event MessageEventHandler OnMessage;

       
        /// <summary>
        /// El control está ocupado
        /// </summary>
        public event MessageEventHandler OnBusy;

       
        /// <summary>
        /// El control está libre
        /// </summary>
        public event MessageEventHandler OnIdle;

       
        public event EventHandler OnOpenReport;

       
        public event EventHandler OnSaveReport;

       
        public event EventHandler OnSaveAsReport;

       
        public event EventHandler OnSaveSnapshot;

       
        public event EventHandler OnLoadOptions;

       
        public event EventHandler OnSaveOptions;

       
        private bool isLoaded = false;
       
        private bool isBusy = false;

        #region IViewer Members

        /// <summary>
        /// Like LoadReportFromBytes, this viewer entry point only throws NotSupportedException.
        /// </summary>
        public void LoadReport(ReportTreeItem ReportItem, byte[] ReportDefinition)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns null until ReportItem is assigned; otherwise it builds the layout bytes with
        /// bCompressDefinition passed as isCompressed.
        /// </summary>
        public byte[] GetReportDefinition(bool bCompressDefinition = false)
        {
            if (ReportItem != null)
            {
                
                return SaveReportToBytes(bCompressDefinition);
            }

            return null;
        }

       
        /// <summary>
        /// Obtiene el thumbnail
        /// </summary>
        public byte[] GetThumbnail(double width, double height, int compressionRation)
        {
            try
            {
                // No thumbnail while a busy event is pending or before the control has loaded. A
                // zero-sized grid also ends up returning null.
                if (isBusy || (!isLoaded))
                {
                    return null;
                }

                if (ActualWidth > 0 && ActualHeight > 0)
                {
                    // Swaps the requested box when the grid is landscape but the request is
                    // portrait, so the preview keeps the grid's orientation.
                    if (ActualWidth > ActualHeight && width < height)
                    {
                        double w = width;
                        width = height;
                        height = w;
                    }

                    System.IO.MemoryStream ms = new System.IO.MemoryStream();

                    double scaleX = width / ActualWidth;
                    double scaleY = height / ActualHeight;
                    // Uses one uniform scale, the smaller of the two, and shrinks the other side
                    // to fit. For an 800x400 grid and a 200x200 request, scaleX is 0.25 and scaleY
                    // is 0.5, so the scale is 0.25 and the height becomes 100, giving 200x100.
                    double scale = Math.Min(scaleX, scaleY);
                    if (scaleX > scaleY)
                    {
                        width = ActualWidth * scale;
                    }
                    else
                    {
                        height = ActualHeight * scale;
                    }
                    JpegEncoder.RenderElementToStream(ms, this, compressionRation, scale, scale, width, height);

                    return ms.ToArray();
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Always reports no changes, so hosts calling it never see unsaved edits for this
        /// designer.
        /// </summary>
        public bool HasReportChanged()
        {
            return false;
        }

		
        #endregion

       
        #region IControl Members
        
        /// <summary>
        /// Raises idle before the error, so a listener can clear its busy state first. With no
        /// OnError subscriber, a message box is shown only when ShowMessages is true. In every case
        /// isBusy is cleared.
        /// </summary>
        public void RaiseErrorEvent(string message)
        {
            
            if (OnIdle != null)
            {
                OnIdle(this, message);
            }

            if (OnError != null)
            {
                OnError(this, message);
            }
            else
            {
                if (ShowMessages)
                {
                    MessageWindow.ShowError(message, null);
                }
            }
            isBusy = false;
        }

       
        /// <summary>
        /// Works like RaiseErrorEvent but for information: idle first, then OnMessage, or an
        /// information box as a fallback.
        /// </summary>
        public void RaiseMessageEvent(string message)
        {
            
            if (OnIdle != null)
            {
                OnIdle(this, message);
            }

            if (OnMessage != null)
            {
                OnMessage(this, message);
            }
            else
            {
                if (ShowMessages)
                {
                    MessageWindow.ShowInformation(message, null);
                }
            }
            isBusy = false;
        }

        
        /// <summary>
        /// Sets isBusy after notifying, which suspends GetThumbnail until an idle, error or message
        /// event clears it.
        /// </summary>
        public void RaiseBusyEvent(string message)
        {
            
            if (OnBusy != null)
            {
                OnBusy(this, message);
            }
            isBusy = true;
        }

       
        public void RaiseIdleEvent(string message)
        {
           
            if (OnIdle != null)
            {
                OnIdle(this, message);
            }
            isBusy = false;
        }
        #endregion


    }
}
