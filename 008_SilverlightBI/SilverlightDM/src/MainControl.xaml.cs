/*
 * A data-mining panel that walks a chain of asynchronous XMLA requests: once loaded it lists the
 * databases, and choosing one lists its mining models, and choosing a model lists its columns and
 * fills the query box. Every request goes through Discover or Execute with a continuation, and
 * Answered clears the busy state and passes the answer's rows to that continuation. The options
 * object is the state they share: each selection and query writes into it, and saving serializes
 * it unless the host has put its own bytes into ReportBytes. In view-only mode the lists are
 * skipped and the saved query runs straight away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using SilverlightBI.Library;
using SilverlightOlap;

namespace SilverlightDM
{
    /// <summary>
    /// The data-mining panel: connects to the XMLA server of its options, lists the analysis
    /// databases (DBSCHEMA_CATALOGS), their mining models (DMSCHEMA_MINING_MODELS) and a model's
    /// columns (DMSCHEMA_MINING_COLUMNS), runs a DMX query (Execute, tabular rowset) and shows its
    /// rows. Save hands the options (server, database, model, query) to the host as bytes; a saved
    /// report opens read-only through OpenReport.
    /// </summary>
    public partial class MainControl : UserControl, IOpenSave
    {
        public static bool InBIPMode;

        readonly bool viewOnly;
        readonly IDictionary<string, string> appConfig;
        readonly IMainPage page;
        /// <summary>
        /// Replaced as a whole when a report is loaded.
        /// </summary>
        AppOptions options;

        /// <summary>
        /// Raised with the busy flag itself, boxed as a bool, as sender.
        /// </summary>
        public event EventHandler IsBusy;
        public event EventHandler ReportSaved;
        public event EventHandler OnSaveReport;
        public event MessageEventHandler OnError;
        public event MessageEventHandler OnMessage;

        /// <summary>The bytes the host saves (set from ReportSaved's bytes before its save dialog).</summary>
        public byte[] ReportBytes { get; set; }
        public bool CompressReportBeforeSaving { get; set; }

        public MainControl(bool viewOnly, AppOptions appOptions, IDictionary<string, string> appConfig)
            : this(viewOnly, appOptions, appConfig, null)
        {
        }

        MainControl(bool viewOnly, AppOptions appOptions, IDictionary<string, string> appConfig, IMainPage page)
        {
            this.viewOnly = viewOnly;
            // A missing configuration becomes empty, so Config simply returns null.
            this.appConfig = appConfig ?? new Dictionary<string, string>();
            this.page = page;
            options = appOptions ?? new AppOptions();
            // A report without a database falls back to the configured "Database", which may also
            // be missing.
            if (string.IsNullOrEmpty(options.Catalog))
                options.Catalog = Config("Database");
            CompressReportBeforeSaving = true;
            InitializeComponent();
            if (viewOnly)
            {
                // View-only mode hides the toolbar, the column list and the query row by giving
                // them zero size.
                Toolbar.Height = new GridLength(0);
                colColumns.Width = new GridLength(0);
                rowQuery.Height = new GridLength(0);
            }
            // Requests wait until the control is loaded; the handler unhooks itself so a second
            // Loaded starts nothing.
            Loaded += MainControl_Loaded;
        }

        public static CookieContainer CookieContainer
        {
            get { return Xmla.CookieContainer; }
            set { Xmla.CookieContainer = value; }
        }

        public static bool UseBrowserHttpStack
        {
            get { return Xmla.UseBrowserHttpStack; }
            set { Xmla.UseBrowserHttpStack = value; }
        }

        public bool ShowSaveIcon
        {
            get { return btnSave.Visibility == Visibility.Visible; }
            set { btnSave.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// A saved report, read-only: the query of the options runs as soon as the view is shown.
        /// Errors go to the page that holds it (a dashboard) or, without one, to OnError.
        /// </summary>
        public static FrameworkElement OpenReport(IMainPage page, AppOptions appOptions)
        {
            // Only this path passes a page; the public constructor passes null, so errors then go
            // to OnError.
            return new MainControl(true, appOptions, null, page);
        }

        string Config(string key)
        {
            string v;
            return appConfig.TryGetValue(key, out v) ? v : null;
        }

        void MainControl_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= MainControl_Loaded;
            if (string.IsNullOrEmpty(options.XmlaServer))
            {
                // Without a server nothing else is requested.
                RaiseError("No XMLA server is configured for data mining.");
                return;
            }
            if (viewOnly)
                Execute();
            else
                Discover("DBSCHEMA_CATALOGS", "", null, CatalogsLoaded);
        }

        #region XMLA

        void Discover(string requestType, string restrictions, string catalog, Action<List<Dictionary<string, string>>> done)
        {
            SetBusy(true);
            // Each request uses a new Xmla; the continuation rides along in the request state and
            // comes back to Answered.
            new Xmla(options.XmlaServer, page, false).Discover(requestType, restrictions, Xmla.Properties(catalog, false), "", done,
                new Xmla.ProcessXmlaResultsDelegate(Answered));
        }

        void Execute()
        {
            // View-only mode uses the saved query, as its query box is hidden; an empty query
            // returns before the busy state is set.
            string query = viewOnly ? options.Query : tbQuery.Text;
            if (string.IsNullOrWhiteSpace(query))
                return;
            // Stored so a later save keeps the query that ran.
            options.Query = query;
            SetBusy(true);
            Action<List<Dictionary<string, string>>> done = ShowRows;
            // The query text is XML-encoded before it goes into the request.
            new Xmla(options.XmlaServer, page, false).Execute(Xmla.EncodeXml(query), Xmla.Properties(options.Catalog, false), "", done,
                new Xmla.ProcessXmlaResultsDelegate(Answered));
        }

        /// <summary>state: { Xmla, answer (null on error), the continuation, error }.</summary>
        void Answered(object[] state)
        {
            SetBusy(false);
            var answer = state[1] as XDocument;
            var error = state.Length > 3 ? state[3] as Exception : null;
            // With no answer the continuation is never called, so the lists or results keep their
            // previous content.
            if (answer == null)
            {
                // A page reports the error itself (Xmla calls its ErrorOccurred).
                if (page == null)
                    RaiseError(error != null ? error.Message : "The XMLA server sent no answer.");
                return;
            }
            ((Action<List<Dictionary<string, string>>>)state[2])(Xmla.Rows(answer));
        }

        #endregion

        #region Lists

        void CatalogsLoaded(List<Dictionary<string, string>> rows)
        {
            cbCatalogs.Items.Clear();
            // Value gives "" for a missing column, so rows without a name are dropped.
            foreach (var name in rows.Select(r => Value(r, "CATALOG_NAME")).Where(n => n != ""))
                cbCatalogs.Items.Add(name);
            // The earlier choice is kept while still listed, else the first is taken; either way
            // the selection change chains on to the model request, and with no databases the chain
            // stops here.
            if (cbCatalogs.Items.Contains(options.Catalog ?? ""))
                cbCatalogs.SelectedItem = options.Catalog;
            else if (cbCatalogs.Items.Count > 0)
                cbCatalogs.SelectedIndex = 0;
        }

        void cbCatalogs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var catalog = cbCatalogs.SelectedItem as string;
            if (catalog == null)
                return;
            // A new database drops the old model so the first of its models gets picked.
            if (catalog != options.Catalog)
                options.MiningModel = null;
            options.Catalog = catalog;
            Discover("DMSCHEMA_MINING_MODELS", Xmla.Restrictions("CATALOG_NAME", catalog), catalog, ModelsLoaded);
        }

        void ModelsLoaded(List<Dictionary<string, string>> rows)
        {
            cbModels.Items.Clear();
            // The column list belongs to the previous model, so it is emptied too.
            lbColumns.Items.Clear();
            foreach (var name in rows.Select(r => Value(r, "MODEL_NAME")).Where(n => n != ""))
                cbModels.Items.Add(name);
            // Same rule as for databases; with no models only a message is shown and no column
            // request follows.
            if (cbModels.Items.Contains(options.MiningModel ?? ""))
                cbModels.SelectedItem = options.MiningModel;
            else if (cbModels.Items.Count > 0)
                cbModels.SelectedIndex = 0;
            else
                RaiseMessage(string.Format("The database '{0}' has no mining models.", options.Catalog));
        }

        void cbModels_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var model = cbModels.SelectedItem as string;
            if (model == null)
                return;
            // A saved query stays with its own model; another model starts from its content.
            if (model != options.MiningModel || string.IsNullOrWhiteSpace(options.Query))
                tbQuery.Text = AppOptions.ContentQuery(model);
            else
                tbQuery.Text = options.Query;
            // Stored only after the comparison above, which needs the previous model.
            options.MiningModel = model;
            Discover("DMSCHEMA_MINING_COLUMNS", Xmla.Restrictions("CATALOG_NAME", options.Catalog, "MODEL_NAME", model), options.Catalog, ColumnsLoaded);
        }

        void ColumnsLoaded(List<Dictionary<string, string>> rows)
        {
            lbColumns.Items.Clear();
            foreach (var row in rows)
            {
                string name = Value(row, "COLUMN_NAME");
                // Only the exact text "true" marks a column as predictable; the Tag keeps the bare
                // name for inserting.
                string usage = Value(row, "IS_PREDICTABLE") == "true" ? " (predictable)" : "";
                lbColumns.Items.Add(new ListBoxItem { Content = name + usage, Tag = name });
            }
        }

        /// <summary>A click on a column writes its name into the query at the caret.</summary>
        void lbColumns_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var item = lbColumns.SelectedItem as ListBoxItem;
            if (item == null)
                return;
            string text = "[" + item.Tag + "]";
            // Example: text "SELECT  FROM" with the caret at 7 and column Age inserts "[Age]" and
            // moves the caret to 12; selected text is not replaced.
            int at = tbQuery.SelectionStart;
            tbQuery.Text = tbQuery.Text.Insert(at, text);
            tbQuery.SelectionStart = at + text.Length;
        }

        static string Value(Dictionary<string, string> row, string key)
        {
            string v;
            // A missing key gives "", which fills cells for columns a row lacks.
            return row.TryGetValue(key, out v) ? v : "";
        }

        #endregion

        #region Results

        void btnExecute_Click(object sender, RoutedEventArgs e)
        {
            Execute();
        }

        /// <summary>The rowset as a table: a header row of the column names, then one row each.</summary>
        void ShowRows(List<Dictionary<string, string>> rows)
        {
            grdResults.Children.Clear();
            grdResults.RowDefinitions.Clear();
            grdResults.ColumnDefinitions.Clear();
            // The columns are every key seen in any row, in first-seen order; an empty rowset
            // leaves just an empty header row and "0 rows".
            var columns = rows.SelectMany(r => r.Keys).Distinct().ToList();
            foreach (var c in columns)
                grdResults.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // Row 0 is the header, so row r shows rows[r - 1] and the loop runs to rows.Count.
            for (int r = 0; r <= rows.Count; r++)
            {
                grdResults.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                for (int c = 0; c < columns.Count; c++)
                {
                    var cell = new TextBlock
                    {
                        Text = r == 0 ? columns[c] : Value(rows[r - 1], columns[c]),
                        FontWeight = r == 0 ? FontWeights.Bold : FontWeights.Normal,
                        Margin = new Thickness(4, 1, 4, 1)
                    };
                    Grid.SetRow(cell, r);
                    Grid.SetColumn(cell, c);
                    grdResults.Children.Add(cell);
                }
            }
            tbStatus.Text = string.Format("{0} rows", rows.Count);
        }

        #endregion

        #region Save

        void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The query box is copied in and ReportBytes cleared so an OnSaveReport subscriber can
            // supply bytes; otherwise the options are serialized and passed as ReportSaved's
            // sender.
            options.Query = tbQuery.Text;
            ReportBytes = null;
            if (OnSaveReport != null)
                OnSaveReport(this, e);
            if (ReportSaved != null)
                ReportSaved(SaveReportToBytes(CompressReportBeforeSaving), e);
        }

        public byte[] SaveReportToBytes(bool isCompressed, object state = null)
        {
            // Non-empty bytes from the host win over serializing the options.
            return ReportBytes != null && ReportBytes.Length > 0 ? ReportBytes : options.SaveReportToBytes(isCompressed);
        }

        public void LoadReportFromBytes(byte[] bytes, bool isCompressed, string reportName, string reportDescription, object state)
        {
            var loaded = AppOptions.CreateObjectFromBytes(bytes, isCompressed);
            // A report saved without a server keeps the current one.
            if (string.IsNullOrEmpty(loaded.XmlaServer))
                loaded.XmlaServer = options.XmlaServer;
            options = loaded;
            // Cleared so a later save serializes the loaded options and not earlier host bytes.
            ReportBytes = null;
            tbQuery.Text = options.Query ?? "";
            if (viewOnly)
                Execute();
            else
                Discover("DBSCHEMA_CATALOGS", "", null, CatalogsLoaded);
        }

        #endregion

        void SetBusy(bool value)
        {
            if (IsBusy != null)
                IsBusy(value, EventArgs.Empty);
        }

        void RaiseError(string message)
        {
            // The status line shows errors and messages even when nobody handles the events.
            tbStatus.Text = message;
            if (OnError != null)
                OnError(this, message);
        }

        void RaiseMessage(string message)
        {
            tbStatus.Text = message;
            if (OnMessage != null)
                OnMessage(this, message);
        }
    }
}
