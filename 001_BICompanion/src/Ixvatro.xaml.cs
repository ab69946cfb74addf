/*
 * Hosts a BIControl and feeds it reports from three sources: a URL named in the query string, a
 * report file kept in isolated storage, and XML typed or preloaded into txtInput. Startup runs
 * BIControl_Loaded once the control loads or the app options arrive. It reads the storage setting
 * from the app config, then starts an asynchronous download, connects to the default perspective,
 * or opens the stored report. Save and open events from BIControl use one isolated-storage file.
 * The parse buttons turn a layout XML document into row, column, measure and filter items on
 * BIControl, set the database and cube from the connection string and MDX, and run the query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO.IsolatedStorage;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using SilverlightOlap;


namespace BICompanion
{
    public partial class Ixvatro : UserControl
    {
        /// <summary>
        /// Name of the one isolated-storage file used for both saving and opening; the part before
        /// the first dot, "Test", is passed as the report name when it is loaded.
        /// </summary>
        private string reportName = "Test.xml";
        /// <summary>
        /// Set only after a startup run that does not start a URL download; until then
        /// BIControl_ReportOpened stays silent when the stored file is missing, so the automatic
        /// open at startup does not prompt the user.
        /// </summary>
        private bool IsLoaded = false;
        /// <summary>
        /// While false, BIControl's save and open events do nothing here. It becomes the inverse of
        /// the UseFileStorage config value, so "true" there turns isolated storage off; a missing
        /// or unparseable value leaves the previous setting.
        /// </summary>
        private bool bUseIsolatedStorage = false;

        #region Initialization



        /// <summary>
        /// Subscribes to both BIControl's Loaded event and the app's OptionsLoaded event so startup
        /// can run whichever comes first; the other two subscriptions route BIControl's open and
        /// save requests to the isolated-storage handlers below.
        /// </summary>
        public Ixvatro()
        {
            InitializeComponent();

            BIControl.OnOpenReport += new EventHandler(BIControl_ReportOpened);
            BIControl.OnSaveReport += new EventHandler(BIControl_ReportSaved);
            BIControl.Loaded += new RoutedEventHandler(BIControl_Loaded);
            App.TheApp.OptionsLoaded += new EventHandler<EventArgs>(TheApp_OptionsLoaded);
        }

        /// <summary>
        /// Removes the Loaded subscription before running startup directly, so a later Loaded event
        /// does not repeat it; if Loaded already fired, this is a second run, now with the
        /// downloaded options available.
        /// </summary>
        void TheApp_OptionsLoaded(object sender, EventArgs e)
        {
            BIControl.Loaded -= new RoutedEventHandler(BIControl_Loaded);
            BIControl_Loaded(this, null);
        }

        /// <summary>
        /// Startup sequence, reached from Loaded and from each OptionsLoaded event, so every step
        /// below can run more than once. It unsubscribes itself first, so Loaded triggers it at
        /// most once. Config is applied only when options have been downloaded; otherwise the
        /// earlier storage setting stands.
        /// </summary>
        void BIControl_Loaded(object sender, RoutedEventArgs e)
        {
            BIControl.Loaded -= new RoutedEventHandler(BIControl_Loaded);
            if (App.OptionsDownloaded && BIControl != null)
            {
                BIControl.AppConfig = App.TheApp.AppConfig;


                bool bFileStorage;
                // The storage flag changes only when the key exists and its value parses as a
                // boolean in any letter case.
                if (App.TheApp.AppConfig.ContainsKey("UseFileStorage") && bool.TryParse(App.TheApp.AppConfig["UseFileStorage"], out bFileStorage))
                {
                    bUseIsolatedStorage = !bFileStorage;
                }
            }

            BIControl.ClearResults();
           
            // The key match ignores case, so LoadReportUrl or loadreporturl both trigger a
            // download, and the first key with a non-blank value wins. The early return skips the
            // default perspective, the stored report, setting IsLoaded and the Sample.xml preload;
            // the report arrives later in client_DownloadStringCompleted.
            foreach (string sKey in App.QueryStringParameters.Keys)
            {
                if (sKey.ToLower() == "loadreporturl" && !string.IsNullOrWhiteSpace(App.QueryStringParameters[sKey]))
                {
                    WebClient w = new WebClient();
                    w.DownloadStringCompleted += new DownloadStringCompletedEventHandler(client_DownloadStringCompleted);
                    // RelativeOrAbsolute lets the parameter be either a full address or a relative
                    // path.
                    w.DownloadStringAsync(new Uri(App.QueryStringParameters[sKey], UriKind.RelativeOrAbsolute));
                    return;
                }
            }

            // Without isolated storage the control opens its default perspective; with it, the
            // stored report is opened instead, before IsLoaded is set, so a missing file raises no
            // message here.
            if (!bUseIsolatedStorage)
            {
                BIControl.ConnectToDefaultPerspective();
            }
            else
            {
                BIControl_ReportOpened(sender, e);
            }

            IsLoaded = true;
            
            // Preloads txtInput with the Sample.xml resource, decoded as UTF-8, so the parse
            // buttons have input; when the resource is not found, GetResourceStream returns null
            // and nothing is loaded.
            System.Windows.Resources.StreamResourceInfo streamResourceInfo = Application.GetResourceStream(new Uri("Sample.xml", UriKind.Relative));

            if (streamResourceInfo != null)
            {
                // The buffer is sized to the whole stream and filled by a single Read call.
                var content = new Byte[streamResourceInfo.Stream.Length];
                streamResourceInfo.Stream.Read(content, 0, content.Length);
                txtInput.Text = System.Text.Encoding.UTF8.GetString(content, 0, content.Length);
                streamResourceInfo.Stream.Close();
            }
        }

        /// <summary>
        /// Completion of the URL download. A failed download, with Error set, is ignored without a
        /// message, and an empty or whitespace-only body shows a message. Otherwise the text is
        /// loaded as a report, together with the optional filter and filterisinverseselection query
        /// parameters. Exceptions while reading the result or loading it are shown in a message
        /// box.
        /// </summary>
        private void client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                try
                {
                    string xmlstr = e.Result;
                    if (string.IsNullOrWhiteSpace(xmlstr))
                    {
                        MessageBox.Show("The report is empty");
                    }
                    else
                    {
                        // Both parameter lookups match keys without regard to case and take the
                        // first non-blank value; when no filter is given, sFilter stays null.
                        string sFilter = null;
                        foreach (string sKey in App.QueryStringParameters.Keys)
                        {
                            if (sKey.ToLower() == "filter" && !string.IsNullOrWhiteSpace(App.QueryStringParameters[sKey]))
                            {
                                sFilter = App.QueryStringParameters[sKey];
                                break;
                            }
                        }
                        bool bIsInverseSelection = false;
                        foreach (string sKey in App.QueryStringParameters.Keys)
                        {
                            if (sKey.ToLower() == "filterisinverseselection" && !string.IsNullOrWhiteSpace(App.QueryStringParameters[sKey]))
                            {
                                // A value that does not parse as a boolean leaves
                                // bIsInverseSelection false, since TryParse writes false on
                                // failure.
                                bool.TryParse(App.QueryStringParameters[sKey], out bIsInverseSelection);
                                break;
                            }
                        }
                        // LoadReportFromBytes takes bytes, so the downloaded string is encoded
                        // back to UTF-8; the false flag and the two empty strings are passed
                        // unchanged.
                        byte[] content = System.Text.Encoding.UTF8.GetBytes(xmlstr);
                        BIControl.LoadReportFromBytes(content, false, "", "", sFilter, bIsInverseSelection);
                        
                    }
                
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Report Downlaoding Error: " + exc.Message);
                }
            }
        }


        /// <summary>
        /// Writes the current report to reportName in isolated storage each time BIControl raises
        /// its save event, but only when config has enabled isolated storage. CreateFile replaces
        /// any existing file of that name, so only the last saved report is kept. Any exception is
        /// shown in a message box.
        /// </summary>
        void BIControl_ReportSaved(object sender, EventArgs e)
        {
            if (!bUseIsolatedStorage) return;
            try
            {
                IsolatedStorageFile FileStore = IsolatedStorageFile.GetUserStoreForApplication();
                IsolatedStorageFileStream fileStream = FileStore.CreateFile(reportName);
                // SaveReportToBytes(false) supplies the content; when it returns null, nothing is
                // written.
                byte[] content = BIControl.SaveReportToBytes(false);
                if (content != null)
                {
                    fileStream.Write(content, 0, content.Length);
                    fileStream.Close();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Loads the report written by BIControl_ReportSaved, both on BIControl's open event and at
        /// startup. It does nothing when config has turned isolated storage off, and shows a
        /// message when the platform has isolated storage disabled. A missing file prompts the user
        /// only after startup has set IsLoaded.
        /// </summary>
        void BIControl_ReportOpened(object sender, EventArgs e)
        {
            if (!bUseIsolatedStorage) return;
            if (!IsolatedStorageFile.IsEnabled)
            {
                MessageBox.Show("IsolatedStorage is not enabled. Report cannot be retrieved.");
                return;
            }
            IsolatedStorageFile FileStore = IsolatedStorageFile.GetUserStoreForApplication();
            if (FileStore.FileExists(reportName))
            {
                // The whole file is read into a buffer sized to its length and closed before the
                // report is loaded.
                IsolatedStorageFileStream filestream = FileStore.OpenFile(reportName, FileMode.Open);
                byte[] content = new byte[filestream.Length];
                filestream.Read(content, 0, content.Length);
                filestream.Close();
                // Split('.')[0] turns "Test.xml" into "Test", which is passed as the report name.
                BIControl.LoadReportFromBytes(content, false, reportName.Split('.')[0], "");
            }
            else if (IsLoaded)
            {
                MessageBox.Show("First create and save the Test report.");
            }
        }


        #endregion

        


        #region Events

        /// <summary>
        /// Clears BIControl's results and leaves the text in txtInput as it is.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            BIControl.ClearResults();

        }



        /// <summary>
        /// Parses while placing only the active level of each laid-out hierarchy.
        /// </summary>
        private void btParseXML_Click(object sender, RoutedEventArgs e)
        {
            ParseXML(false);
        }

        /// <summary>
        /// Parses while placing every level of each laid-out hierarchy.
        /// </summary>
        private void btParseXML2_Click(object sender, RoutedEventArgs e)
        {
            ParseXML(true);
        }

        #endregion

        /// <summary>
        /// Rebuilds BIControl's layout from the XML in txtInput and runs the query. Sections are
        /// read in a fixed order: row layouts, column layouts, measures, filters, slicers, then
        /// connection string and MDX. Measures depend on the Values marker found in the row and
        /// column passes, and slicers merge into filters created earlier. Any exception, including
        /// malformed XML, is reported through NotifyBox and stops the remaining steps.
        /// </summary>
        private void ParseXML(bool bShowLevels)
        {
            try
            {
                // Blank input returns before ClearResults, so the current layout stays untouched.
                if (string.IsNullOrWhiteSpace(txtInput.Text)) return;

                // XDocument.Parse throws on malformed XML, which the catch below reports.
                XDocument xdoc = XDocument.Parse(txtInput.Text);

                BIControl.ClearResults();
                BIControl.SetNonEmpty(true);

                //Row Layouts
                XNamespace vividDataLayoutNS = "http://schemas.ixvatro.com/VividCubeModel.xsd";

                // Selects RowLayout elements whose parent is also a RowLayout, that is, the items
                // inside a RowLayout container, in document order.
                IEnumerable<XElement> rowLayout1 = from elem in xdoc.Root.Descendants(vividDataLayoutNS + "RowLayout").Elements(vividDataLayoutNS + "RowLayout")
                                                   select elem;
                if (rowLayout1 == null) rowLayout1 = new List<XElement>();
                // Decides where measures go later: it starts true, becomes false when a row item
                // is named Values, and true again when a column item is. True sends measures to
                // columns, false to rows. Example: Values listed only among row items leaves it
                // false, so measures land on rows.
                bool bIsRow = true;


                foreach (XElement rlayout in rowLayout1)
                {
                    // GetXmlNodeAttributeValue returns "" for missing attributes, so the ToLower
                    // calls below never receive null. Items without a Name are skipped, and an
                    // item named Values, in any case, only marks the measure position and adds
                    // nothing.
                    string sName = GetXmlNodeAttributeValue(rlayout.Attribute("Name"));
                    if (string.IsNullOrWhiteSpace(sName)) continue;
                    if (sName.ToLower() == "values")
                    {
                        bIsRow = false;
                        continue;
                    }
                    bool bIsInOverlay = GetXmlNodeAttributeValue(rlayout.Attribute("IsInOverlay")).ToLower() == "true";
                    // Only items whose IsInOverlay is "true", in any case, are placed; other items
                    // are skipped along with their VisibleItems.
                    if (!bIsInOverlay) continue;
                    string sCaption = GetXmlNodeAttributeValue(rlayout.Attribute("Caption"));
                    string sLevelName = GetXmlNodeAttributeValue(rlayout.Attribute("LevelName"));
                    string sLevelCount = GetXmlNodeAttributeValue(rlayout.Attribute("NumberOfLevels"));
                    int iLevelCount = 0;
                    // A missing or non-numeric NumberOfLevels becomes 0.
                    if (!int.TryParse(sLevelCount, out iLevelCount))
                    {
                        iLevelCount = 0;
                    }

                    // With a Levels element, level items take the place of the hierarchy item;
                    // without one, a single hierarchy or level item is built from the layout's own
                    // attributes.
                    XElement xlevels = rlayout.Element(vividDataLayoutNS + "Levels");
                    if (xlevels != null)
                    {
                        bool bLevelThere = false;
                        if (!bShowLevels)
                        {
                            // Descendants walks every nested element under Levels, not only direct
                            // children. The first one marked IsActive supplies caption, name and
                            // depth, and the loop stops after adding it.
                            foreach (XElement level in xlevels.Descendants())
                            {
                                if (GetXmlNodeAttributeValue(level.Attribute("IsActive")).ToLower() == "true")
                                {
                                    sCaption = GetXmlNodeAttributeValue(level.Attribute("Caption"));
                                    sLevelName = GetXmlNodeAttributeValue(level.Attribute("Name"));
                                    // The (all) level name is replaced by the translated text for
                                    // rsTotal, with Total as the fallback.
                                    if (sLevelName.ToLower() == "(all)") sLevelName = TalteVo.Translate("rsTotal", "Total");

                                    string sDepth = GetXmlNodeAttributeValue(level.Attribute("LevelDepth"));
                                    if (!string.IsNullOrWhiteSpace(sName))
                                    {
                                        int depth = 0;
                                        if (!int.TryParse(sDepth, out depth))
                                        {
                                            depth = 0;
                                        }
                                        // The icon path embeds the depth, so LevelDepth 2 gives
                                        // l2.png, while a missing or non-numeric depth gives
                                        // l0.png.
                                        BIControl.selRows.ParentStackPanel.Children.Add(new DragDropItem(BIControl, TreeNodeType.Level, sLevelName, sCaption, "/SilverlightOlap;component/Images/l" + depth.ToString() + ".png",
                                            sLevelName, BIControl.selRows.ParentStackPanel, "", BIControl.selRows, depth, depth, depth, "", "-1"));
                                        bLevelThere = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if (!bLevelThere) //if bShowLevels is false and the previous loop didn't find any levels, or if we want to show all levels
                        {
                            // Adds one level item per descendant of Levels, using the same
                            // caption, (all) and depth handling as above.
                            foreach (XElement level in xlevels.Descendants())
                            {
                                sCaption = GetXmlNodeAttributeValue(level.Attribute("Caption"));
                                sLevelName = GetXmlNodeAttributeValue(level.Attribute("Name"));
                                if (sLevelName.ToLower() == "(all)") sLevelName = TalteVo.Translate("rsTotal", "Total");

                                string sDepth = GetXmlNodeAttributeValue(level.Attribute("LevelDepth"));
                                if (!string.IsNullOrWhiteSpace(sName))
                                {
                                    int depth = 0;
                                    if (!int.TryParse(sDepth, out depth))
                                    {
                                        depth = 0;
                                    }
                                    // iLevelCount ends as the parsed NumberOfLevels, or 0 when
                                    // that does not parse; this value, not the depth, is the first
                                    // numeric argument of the item added here.
                                    iLevelCount = depth;
                                    if (!int.TryParse(sLevelCount, out iLevelCount))
                                    {
                                        iLevelCount = 0;
                                    }


                                    BIControl.selRows.ParentStackPanel.Children.Add(new DragDropItem(BIControl, TreeNodeType.Level, sLevelName, sCaption, "/SilverlightOlap;component/Images/l" + depth.ToString() + ".png",
                                        sLevelName, BIControl.selRows.ParentStackPanel, "", BIControl.selRows, iLevelCount, depth, depth, "", "-1"));
                                }
                            }
                        }
                    }
                    else if (string.IsNullOrWhiteSpace(sLevelName) || bShowLevels)
                    {
                        // A hierarchy item is added when the layout has no LevelName or all levels
                        // are requested; it carries NumberOfLevels and its own name. Otherwise a
                        // single depth-0 level item named after LevelName is added.
                        BIControl.selRows.ParentStackPanel.Children.Add(new DragDropItem(BIControl, TreeNodeType.Hierarchy, sName, sCaption, "/SilverlightOlap;component/Images/hierarchy.png",
                                        sLevelName, BIControl.selRows.ParentStackPanel, "", BIControl.selRows, iLevelCount, 0, 0, sName, "-1"));
                    }
                    else
                    {
                        BIControl.selRows.ParentStackPanel.Children.Add(new DragDropItem(BIControl, TreeNodeType.Level, sLevelName, sCaption, "/SilverlightOlap;component/Images/l0.png",
                                        sLevelName, BIControl.selRows.ParentStackPanel, "", BIControl.selRows, 0, 0, 0, sLevelName, "-1"));
                    }

                    // VisibleItems also turns the item into a filter. Each member's text maps to a
                    // display label, and duplicates are kept once. Example:
                    // [Product].[Color].&[Red] becomes [Product].[Color]->[Red], then
                    // [Product->[Color]->[Red], then Product->Color->Red.
                    XElement xvisibleItems = rlayout.Element(vividDataLayoutNS + "VisibleItems");
                    if (xvisibleItems != null)
                    {
                        Dictionary<string, string> members = new Dictionary<string, string>();
                        foreach (var member in xvisibleItems.Descendants())
                        {
                            if (!members.ContainsKey(member.Value))
                            {
                                members.Add(member.Value, member.Value.Replace(".&", "->").Replace("].", "->").Replace("&", "_").Replace("[", "").Replace("]", ""));
                            }
                        }

                        // The filter item goes to selFilters with a final false argument, and
                        // AddFilter receives the member map and an empty dictionary.
                        DragDropItem itemFilter = new DragDropItem(BIControl, TreeNodeType.Hierarchy, sName, sCaption, "/SilverlightOlap;component/Images/filtergrid.png",
                                                                sLevelName, BIControl.selFilters.ParentStackPanel, "", BIControl.selFilters, 0, 0, 0, sName, "-1", false);
                        BIControl.AddFilter(itemFilter, members, new Dictionary<string, int>());
                    }

                }

                //Column Layouts
                IEnumerable<XElement> columnLayout1 = from elem in xdoc.Root.Descendants(vividDataLayoutNS + "ColumnLayout").Elements(vividDataLayoutNS + "ColumnLayout")
                                                      select elem;
                if (columnLayout1 == null) columnLayout1 = new List<XElement>();
                // Mirrors the row pass but adds items to selColumns. A Values item here sets
                // bIsRow back to true, and because this pass runs second, it decides measure
                // placement when both axes list Values.
                foreach (XElement clayout in columnLayout1)
                {
                    // The Values test comes first, and the blank-name test follows the overlay
                    // test; a missing Name yields "", so ToLower does not fail.
                    string sName = GetXmlNodeAttributeValue(clayout.Attribute("Name"));
                    if (sName.ToLower() == "values")
                    {
                        bIsRow = true;
                        continue;
                    }
                    bool bIsInOverlay = GetXmlNodeAttributeValue(clayout.Attribute("IsInOverlay")).ToLower() == "true";
                    if (!bIsInOverlay) continue;
                    string sCaption = GetXmlNodeAttributeValue(clayout.Attribute("Caption"));
                    string sLevelName = GetXmlNodeAttributeValue(clayout.Attribute("LevelName"));
                    string sLevelCount = GetXmlNodeAttributeValue(clayout.Attribute("NumberOfLevels"));
                    if (string.IsNullOrWhiteSpace(sName)) continue;
                    XElement xlevels = clayout.Element(vividDataLayoutNS + "Levels");
                    int iLevelCount = 0;
                    if (!int.TryParse(sLevelCount, out iLevelCount))
                    {
                        iLevelCount = 0;
                    }
                    if (xlevels != null)
                    {
                        bool bLevelThere = false;
                        if (!bShowLevels)
                        {
                            // Same active-level search as in the row pass, adding the first active
                            // level to selColumns.
                            foreach (XElement level in xlevels.Descendants())
                            {
                                if (GetXmlNodeAttributeValue(level.Attribute("IsActive")).ToLower() == "true")
                                {
                                    sCaption = GetXmlNodeAttributeValue(level.Attribute("Caption"));
                                    sLevelName = GetXmlNodeAttributeValue(level.Attribute("Name"));
                                    if (sLevelName.ToLower() == "(all)") sLevelName = TalteVo.Translate("rsTotal", "Total");

                                    string sDepth = GetXmlNodeAttributeValue(level.Attribute("LevelDepth"));
                                    if (!string.IsNullOrWhiteSpace(sName))
                                    {
                                        int depth = 0;
                                        if (!int.TryParse(sDepth, out depth))
                                        {
                                            depth = 0;
                                        }
                                        BIControl.selColumns.ParentStackPanel.Children.Add(new DragDropItem(BIControl, TreeNodeType.Level, sLevelName, sCaption, "/SilverlightOlap;component/Images/l" + depth.ToString() + ".png",
                                            sLevelName, BIControl.selColumns.ParentStackPanel, "", BIControl.selColumns, depth, depth, depth, "", "-1"));
                                        bLevelThere = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if (!bLevelThere) //if bShowLevels is false and the previous loop didn't find any levels, or if we want to show all levels
                        {
                            foreach (XElement level in xlevels.Descendants())
                            {
                                sCaption = GetXmlNodeAttributeValue(level.Attribute("Caption"));
                                sLevelName = GetXmlNodeAttributeValue(level.Attribute("Name"));
                                if (sLevelName.ToLower() == "(all)") sLevelName = TalteVo.Translate("rsTotal", "Total");

                                string sDepth = GetXmlNodeAttributeValue(level.Attribute("LevelDepth"));
                                if (!string.IsNullOrWhiteSpace(sName))
                                {
                                    int depth = 0;
                                    if (!int.TryParse(sDepth, out depth))
                                    {
                                        depth = 0;
                                    }
                                    iLevelCount = depth;
                                    if (!int.TryParse(sLevelCount, out iLevelCount))
                                    {
                                        iLevelCount = 0;
                                    }

                                    // In the column pass, all-levels items receive the depth for
                                    // all three numeric arguments.
                                    BIControl.selColumns.ParentStackPanel.Children.Add(new DragDropItem(BIControl, TreeNodeType.Level, sLevelName, sCaption, "/SilverlightOlap;component/Images/l" + depth.ToString() + ".png",
                                        sLevelName, BIControl.selColumns.ParentStackPanel, "", BIControl.selColumns, depth, depth, depth, "", "-1"));
                                }
                            }
                        }

                    }
                    else if (string.IsNullOrWhiteSpace(sLevelName) || bShowLevels)
                    {
                        BIControl.selColumns.ParentStackPanel.Children.Add(new DragDropItem(BIControl, TreeNodeType.Hierarchy, sName, sCaption, "/SilverlightOlap;component/Images/hierarchy.png",
                                        sLevelName, BIControl.selColumns.ParentStackPanel, "", BIControl.selColumns, iLevelCount, 0, 0, sName, "-1"));
                    }
                    else
                    {
                        // The single-level column item uses the hierarchy.png icon with depth 0.
                        BIControl.selColumns.ParentStackPanel.Children.Add(new DragDropItem(BIControl, TreeNodeType.Level, sLevelName, sCaption, "/SilverlightOlap;component/Images/hierarchy.png",
                                        sLevelName, BIControl.selColumns.ParentStackPanel, "", BIControl.selColumns, 0, 0, 0, sLevelName, "-1"));

                    }

                    // Builds the same member-to-label map and filter item as the row pass.
                    XElement xvisibleItems = clayout.Element(vividDataLayoutNS + "VisibleItems");
                    if (xvisibleItems != null)
                    {
                        Dictionary<string, string> members = new Dictionary<string, string>();
                        foreach (var member in xvisibleItems.Descendants())
                        {
                            if (!members.ContainsKey(member.Value))
                            {
                                members.Add(member.Value, member.Value.Replace(".&", "->").Replace("].", "->").Replace("&", "_").Replace("[", "").Replace("]", ""));
                            }
                        }
                        DragDropItem itemFilter = new DragDropItem(BIControl, TreeNodeType.Hierarchy, sName, sCaption, "/SilverlightOlap;component/Images/filtergrid.png",
                                                                sLevelName, BIControl.selFilters.ParentStackPanel, "", BIControl.selFilters, 0, 0, 0, sName, "-1", false);
                        BIControl.AddFilter(itemFilter, members, new Dictionary<string, int>());
                    }
                }


                //Measure Layouts
                IEnumerable<XElement> measureLayout1 = from elem in xdoc.Root.Descendants(vividDataLayoutNS + "ValuesLayout").Elements(vividDataLayoutNS + "ValuesLayout")
                                                       select elem;
                if (measureLayout1 == null) measureLayout1 = new List<XElement>();
                // Each ValuesLayout item in the overlay that has a Name becomes a measure item, on
                // columns when bIsRow is true and on rows otherwise.
                foreach (XElement mlayout in measureLayout1)
                {
                    bool bIsInOverlay = GetXmlNodeAttributeValue(mlayout.Attribute("IsInOverlay")).ToLower() == "true";
                    if (!bIsInOverlay) continue;
                    string sCaption = GetXmlNodeAttributeValue(mlayout.Attribute("Caption"));
                    string sName = GetXmlNodeAttributeValue(mlayout.Attribute("Name"));
                    if (string.IsNullOrWhiteSpace(sName)) continue;

                    if (bIsRow)
                    {
                        BIControl.selColumns.ParentStackPanel.Children.Add(new DragDropItem(BIControl, TreeNodeType.Measure, sName, sCaption, "/SilverlightOlap;component/Images/measure.png",
                                        sName, BIControl.selColumns.ParentStackPanel, "", BIControl.selColumns, 0, 0, 0, sName, "-1"));
                    }
                    else
                    {
                        BIControl.selRows.ParentStackPanel.Children.Add(new DragDropItem(BIControl, TreeNodeType.Measure, sName, sCaption, "/SilverlightOlap;component/Images/measure.png",
                                        sName, BIControl.selRows.ParentStackPanel, "", BIControl.selRows, 0, 0, 0, sName, "-1"));
                    }
                }

                //Filter Layouts
                IEnumerable<XElement> filterLayout1 = from elem in xdoc.Root.Descendants(vividDataLayoutNS + "FilterLayout").Elements(vividDataLayoutNS + "FilterLayout")
                                                      select elem;
                if (filterLayout1 == null) filterLayout1 = new List<XElement>();
                // FilterLayout items become filters only when they have VisibleItems; without them
                // nothing is added. Unlike the axis passes, the item's name serves as both
                // hierarchy and level name.
                foreach (XElement flayout in filterLayout1)
                {
                    bool bIsInOverlay = GetXmlNodeAttributeValue(flayout.Attribute("IsInOverlay")).ToLower() == "true";
                    if (!bIsInOverlay) continue;
                    string sCaption = GetXmlNodeAttributeValue(flayout.Attribute("Caption"));
                    string sName = GetXmlNodeAttributeValue(flayout.Attribute("Name"));
                    if (string.IsNullOrWhiteSpace(sName)) continue;
                    XElement xvisibleItems = flayout.Element(vividDataLayoutNS + "VisibleItems");
                    if (xvisibleItems != null)
                    {
                        Dictionary<string, string> members = new Dictionary<string, string>();
                        foreach (var member in xvisibleItems.Descendants())
                        {
                            if (!members.ContainsKey(member.Value))
                            {
                                members.Add(member.Value, member.Value.Replace(".&", "->").Replace("].", "->").Replace("&", "_").Replace("[", "").Replace("]", ""));
                            }
                        }
                        DragDropItem itemFilter = new DragDropItem(BIControl, TreeNodeType.Hierarchy, sName, sCaption, "/SilverlightOlap;component/Images/filtergrid.png",
                                                                sName, BIControl.selFilters.ParentStackPanel, "", BIControl.selFilters, 0, 0, 0, sName, "-1", false);
                        BIControl.AddFilter(itemFilter, members, new Dictionary<string, int>());


                    }
                }

                //Slicer
                IEnumerable<XElement> slicerLayout1 = from elem in xdoc.Root.Descendants(vividDataLayoutNS + "SlicerLayout").Elements(vividDataLayoutNS + "SlicerLayout")
                                                      select elem;
                if (slicerLayout1 == null) slicerLayout1 = new List<XElement>();
                // Slicer items are read without an IsInOverlay check.
                foreach (XElement slayout in slicerLayout1)
                {
                    string sCaption = GetXmlNodeAttributeValue(slayout.Attribute("Caption"));
                    string sName = GetXmlNodeAttributeValue(slayout.Attribute("Name"));
                    if (string.IsNullOrWhiteSpace(sName)) continue;
                    // Keeps only the first two bracketed parts of the name. Example:
                    // [Product].[Color].[Color] splits into [Product, Color, Color] and becomes
                    // [Product].[Color]; [Product].[Color] splits into [Product, Color] and comes
                    // back unchanged. A name without ].[ stays as it is.
                    string[] hiers = sName.Split(new [] {"].["}, StringSplitOptions.RemoveEmptyEntries);
                    if (hiers.Length > 1)
                    {
                        sName = hiers[0] + "].[" + hiers[1] + (hiers[1].EndsWith("]") ? "" : "]");
                    }

                    XElement xvisibleItems = slayout.Element(vividDataLayoutNS + "VisibleItems");
                    if (xvisibleItems != null)
                    {
                        // When BIControl.Filters already holds this name, for example from a
                        // filter added in an earlier pass, the slicer's members are added to its
                        // FilteredMembers, skipping ones already present; otherwise a new filter
                        // is created as in the filter pass.
                        if (BIControl.Filters.ContainsKey(sName))
                        {
                            Filter filt = BIControl.Filters[sName];
                            foreach (var member in xvisibleItems.Descendants())
                            {
                                if (!filt.FilteredMembers.ContainsKey(member.Value))
                                {
                                    filt.FilteredMembers.Add(member.Value, member.Value.Replace(".&", "->").Replace("].", "->").Replace("&", "_").Replace("[", "").Replace("]", ""));
                                }
                            }
                        }
                        else
                        {
                            Dictionary<string, string> members = new Dictionary<string, string>();
                            foreach (var member in xvisibleItems.Descendants())
                            {
                                if (!members.ContainsKey(member.Value))
                                {
                                    members.Add(member.Value, member.Value.Replace(".&", "->").Replace("].", "->").Replace("&", "_").Replace("[", "").Replace("]", ""));
                                }
                            }
                            DragDropItem itemFilter = new DragDropItem(BIControl, TreeNodeType.Hierarchy, sName, sCaption, "/SilverlightOlap;component/Images/filtergrid.png",
                                                                    sName, BIControl.selFilters.ParentStackPanel, "", BIControl.selFilters, 0, 0, 0, sName, "-1", false);
                            BIControl.AddFilter(itemFilter, members, new Dictionary<string, int>());

                        }
                    }
                }

                // An empty namespace matches ConnectionString and Mdx elements that carry no
                // namespace, unlike the layout elements.
                XNamespace vividDataSourceNS = "";

                XElement xcon = (from elem in xdoc.Root.Descendants(vividDataSourceNS + "ConnectionString")
                                 select elem).FirstOrDefault();
                if (xcon != null)
                {
                    // Uses the first ConnectionString anywhere in the document and sets the
                    // database from its Initial Catalog pair. Keys are compared without regard to
                    // case but untrimmed, and a value containing = is cut at that sign. Example:
                    // Data Source=x;Initial Catalog=Sales sets Database to Sales.
                    var optionPairs = xcon.Value.Split(';');
                    foreach (var pair in optionPairs)
                    {
                        var option = pair.Split('=');
                        if (option[0].ToLower() == "initial catalog" && option.Length > 1)
                        {
                            BIControl.AppOptions.Database = option[1];
                        }

                    }
                }

                XElement xmdx = (from elem in xdoc.Root.Descendants(vividDataSourceNS + "Mdx")
                                 select elem).FirstOrDefault();
                if (xmdx != null)
                {
                    // Line breaks and tabs become spaces, so a FROM at the start of a line still
                    // matches " from [". The cube name runs from after that bracket to the next ],
                    // found in the lower-case copy; 7 is the length of " from [". Example: SELECT
                    // ... FROM [Sales] WHERE ... gives Sales.
                    var mdx = xmdx.Value.Replace("\n", " ").Replace("\t", " ");
                    var mdxlower = mdx.ToLower();
                    int fromIndex = mdxlower.IndexOf(" from [");
                    if (fromIndex > -1)
                    {
                        int endBracket = mdxlower.IndexOf("]", fromIndex + 1);
                        // The search starts after fromIndex, so this test fails only when no ]
                        // follows and IndexOf returns -1, which leads to the NotifyBox message.
                        if (endBracket > fromIndex)
                        {
                            // BaseCube and Cube both receive the extracted name.
                            BIControl.AppOptions.BaseCube = BIControl.AppOptions.Cube = mdx.Substring(fromIndex + 7, endBracket - fromIndex - 7);
                        }
                        else
                        {
                            SilverlightBI.Library.TalteVo.NotifyBox("Cube has not been extracted correctly!");
                        }
                        
                    }
                }
                // Runs the query only after layout, filters, database and cube are set; it is
                // skipped when any earlier step threw.
                BIControl.BuildAndExecuteMdx();
            }
            catch (Exception exc)
            {
                SilverlightBI.Library.TalteVo.NotifyBox(exc.Message);
            }

        }

        /// <summary>
        /// Returns the element's text, or "" when the element is null.
        /// </summary>
        private string GetXmlNodeValue(XElement node)
        {
            if (node != null)
            {
                return node.Value;
            }
            return "";
        }

        /// <summary>
        /// Returns "" for a missing attribute, so callers can apply ToLower, int.TryParse and
        /// IsNullOrWhiteSpace to the result without null checks.
        /// </summary>
        private string GetXmlNodeAttributeValue(XAttribute attr)
        {
            if (attr != null)
            {
                return attr.Value;
            }
            return "";
        }

    }
}
