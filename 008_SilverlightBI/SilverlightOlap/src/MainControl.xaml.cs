/*
 * Connects to a cube over XMLA, shows its metadata as a tree, and runs an MDX query built from the
 * items the user places on the row, column and filter zones. AppOptions is the central state:
 * SyncLayout copies the zones into it before every query, save or hash, and SetOptions rebuilds
 * the zones from it when a report or other options arrive. Metadata and query calls are
 * asynchronous, and their callbacks fill the tree, the member-filter dialog, or the grid, chart
 * and map via ProcessExecuteXmlaResults. Filters mirrors AppOptions.FilteredMembers and Levels by
 * unique name. savedHash, compared with ReportHash, tells whether the view differs from the last
 * saved state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SilverlightBI.Library;

namespace SilverlightOlap
{
    /// <summary>
    /// The ad-hoc analysis view: connects to a cube over XMLA, lists its measures, dimensions,
    /// hierarchies and levels in a tree, lets the user drag them onto rows, columns and filters,
    /// builds the MDX, runs it and shows the cell set as a grid and a chart; filter (member lists),
    /// drill (grid headers), save and load of the view as a report.
    /// </summary>
    public partial class MainControl : UserControl
    {
        public static bool InBIPMode;
        /// <summary>
        /// Perspectives offered through AddPerspective, kept free of repeats by database,
        /// perspective and measure group; FillCubeList lists those of the current database in the
        /// cube combo box.
        /// </summary>
        readonly List<Tuple3> perspectives = new List<Tuple3>();
        Dictionary<string, string> appConfig = new Dictionary<string, string>();
        List<MetadataNode> cubeTree = new List<MetadataNode>();
        /// <summary>
        /// savedHash stays null until UpdateReportHash runs; while it is null the Save button is
        /// never bolded, and HasReportChanged instead checks whether anything is placed on rows or
        /// columns.
        /// </summary>
        string reportName = "", reportDescription = "", savedHash;
        /// <summary>
        /// State of the single drag in progress: StartDrag sets dragging and dragStart, and
        /// mouse-up clears them; ghost exists only once the pointer has moved past the drag
        /// threshold.
        /// </summary>
        DragDropItem dragging;
        Border ghost;
        Point dragStart;
        /// <summary>
        /// connecting is true while FillCubeList rebuilds the combo box, so the SelectionChanged
        /// events raised by Clear and by setting SelectedItem do not reconnect.
        /// </summary>
        bool dragMoved, connecting;

        /// <summary>
        /// The private setter is used only by SetOptions, which substitutes a new AppOptions for
        /// null, so the property is not null after construction.
        /// </summary>
        public AppOptions AppOptions { get; private set; }
        /// <summary>
        /// Keyed by the item's unique name; SetFilter writes this and both AppOptions dictionaries
        /// together, and RemoveItem, ClearResults and SetOptions keep them in step.
        /// </summary>
        public Dictionary<string, Filter> Filters { get; private set; }
        public int ConfigurationID { get; set; }
        public bool UseCustomConnect { get; set; }
        public bool InDashboardMode { get; set; }
        /// <summary>
        /// Set from each parsed query answer and reset to null by ClearView.
        /// </summary>
        public CellSet LastCellSet { get; private set; }

        public event EventHandler Connect;
        public event EventHandler OnOpenReport;
        public event EventHandler OnSaveReport;
        public event EventHandler OnSaveSnapshot;
        public event EventHandler ActionWebInvoked;

        /// <summary>
        /// Without a language, Xmla.LocaleID keeps its current value.
        /// </summary>
        public MainControl() : this(null)
        {
        }

        public MainControl(string language)
        {
            // Xmla.LocaleID is static, so a language given to one view sets the locale for every
            // Xmla request that follows.
            if (!string.IsNullOrEmpty(language)) Xmla.LocaleID = LocaleOf(language);
            AppOptions = new AppOptions();
            Filters = new Dictionary<string, Filter>();
            InitializeComponent();
            // Must run after InitializeComponent, which creates the three zones; each zone gets a
            // back-reference to this control.
            foreach (var zone in new[] { selRows, selColumns, selFilters }) zone.MainControl = this;
            // The grid reads the options from its Tag; the Tag is reassigned after every query and
            // in SetOptions because AppOptions can be replaced.
            grid.Tag = AppOptions;
            grid.Rebuild += (s, e) => BuildAndExecuteMdx();
            grid.CellClicked += Grid_CellClicked;
            Toolbar.menuConnect.Click += (s, e) => ShowConnect();
            Toolbar.menuOpen.Click += (s, e) => { if (OnOpenReport != null) OnOpenReport(this, EventArgs.Empty); };
            Toolbar.menuSave.Click += (s, e) => { if (OnSaveReport != null) OnSaveReport(this, EventArgs.Empty); };
            Toolbar.menuSnapshot.Click += (s, e) => Snapshot();
            Toolbar.menuExecute.Click += (s, e) => BuildAndExecuteMdx();
            Toolbar.menuClear.Click += (s, e) => ClearResults();
            Toolbar.menuSwap.Click += (s, e) => SwapAxes();
            // The checkbox writes NonEmpty and requeries at once, whereas SetNonEmpty changes the
            // same flag and checkbox without running anything.
            Toolbar.chkNonEmpty.Click += (s, e) => { AppOptions.NonEmpty = Toolbar.chkNonEmpty.IsChecked == true; BuildAndExecuteMdx(); };
            cbCubes.SelectionChanged += cbCubes_SelectionChanged;
            // These handlers, together with CaptureMouse in StartDrag, let a drag started in the
            // tree or a zone end anywhere over the control.
            MouseMove += MainControl_MouseMove;
            MouseLeftButtonUp += MainControl_MouseLeftButtonUp;
            // Runs last, because it wires Toolbar menus and sets the viewer defaults
            // NeedsReportDefinition and ShowMessages to true.
            InitViewer();
        }

        /// <summary>
        /// Static pass-through to Xmla, so the cookies are shared by every view and every request.
        /// </summary>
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

        /// <summary>The same options, under the name the dashboards use.</summary>
        public AppOptions appOptions
        {
            get { return AppOptions; }
            // Unlike the AppOptions property, this setter goes through SetOptions, which rebuilds
            // the zones, Filters and tooltips from the new options.
            set { SetOptions(value); }
        }

        /// <summary>The host's configuration (XmlaServer, Datasource, Database, Cube, Perspective,
        /// MeasureGroup, Description, ToolbarVisibilityMask).</summary>
        public Dictionary<string, string> AppConfig
        {
            get { return appConfig; }
            set
            {
                // A null configuration becomes an empty dictionary, so Config lookups always fall
                // back instead of failing.
                appConfig = value ?? new Dictionary<string, string>();
                // The toolbar mask is reapplied on every assignment; when the key is missing or
                // empty it is "1".
                Toolbar.ApplyMask(ToolbarVisibilityMask);
            }
        }

        public string ToolbarVisibilityMask
        {
            get { return Config("ToolbarVisibilityMask", "1"); }
        }

        public int SelectedTabIndex
        {
            get { return tabResults.SelectedIndex; }
            set { tabResults.SelectedIndex = value; }
        }

        public bool ShowDefaultMeasure
        {
            get { return AppOptions.ShowDefaultMember; }
            set { AppOptions.ShowDefaultMember = value; }
        }

        /// <summary>
        /// An empty value counts as missing: with {"Cube": ""}, Config("Cube", "X") returns "X".
        /// </summary>
        string Config(string key, string fallback)
        {
            string v;
            return appConfig.TryGetValue(key, out v) && !string.IsNullOrEmpty(v) ? v : fallback;
        }

        /// <summary>
        /// Turns a culture name into its LCID as a decimal string; an unknown name throws
        /// ArgumentException (culture-not-found derives from it), and the current locale is kept.
        /// </summary>
        static string LocaleOf(string language)
        {
            try { return System.Globalization.CultureInfo.GetCultureInfo(language).LCID.ToString(); }
            catch (ArgumentException) { return Xmla.LocaleID; }
        }

        #region Connection

        /// <summary>Connects to a cube (or perspective) and loads its tree; a null argument keeps the current value.</summary>
        public void ConnectToPerspective(string xmlaServer, string datasource, string database, string cube, string perspective, string measureGroup, string perspectiveDescriptions)
        {
            // A null argument keeps the current value, but an empty string overwrites it; a cube
            // name also becomes BaseCube.
            AppOptions.XmlaServer = xmlaServer ?? AppOptions.XmlaServer;
            AppOptions.DataSource = datasource ?? AppOptions.DataSource;
            AppOptions.Database = database ?? AppOptions.Database;
            if (cube != null) AppOptions.Cube = AppOptions.BaseCube = cube;
            AppOptions.Perspective = perspective ?? AppOptions.Perspective;
            AppOptions.MeasureGroup = measureGroup ?? AppOptions.MeasureGroup;
            AppOptions.PerspectiveDescription = perspectiveDescriptions ?? AppOptions.PerspectiveDescription;
            // Loads the tree only; the query is not run.
            LoadCubeTree(false);
        }

        /// <summary>Connects with the current options, the configuration filling what they lack.</summary>
        public void ConnectToDefaultPerspective()
        {
            // Each empty option is taken from the configuration; when that is empty too, "" rather
            // than null is passed, so the option is set to "".
            ConnectToPerspective(Or(AppOptions.XmlaServer, "XmlaServer"), Or(AppOptions.DataSource, "Datasource"), Or(AppOptions.Database, "Database"),
                Or(AppOptions.Cube, "Cube"), Or(AppOptions.Perspective, "Perspective"), Or(AppOptions.MeasureGroup, "MeasureGroup"), Or(AppOptions.PerspectiveDescription, "Description"));
        }

        string Or(string value, string key)
        {
            return string.IsNullOrEmpty(value) ? Config(key, "") : value;
        }

        /// <summary>Connects with the configuration's values (the host chose another configuration).</summary>
        public void RefreshPerspective(string description)
        {
            // The layout belongs to the old cube, so it is cleared before reconnecting.
            ClearResults();
            // Perspective falls back to the configured Cube, then to the current perspective;
            // MeasureGroup becomes "" when not configured, which drops any earlier measure-group
            // restriction.
            ConnectToPerspective(Config("XmlaServer", AppOptions.XmlaServer), Config("Datasource", AppOptions.DataSource), Config("Database", AppOptions.Database),
                Config("Cube", AppOptions.Cube), Config("Perspective", Config("Cube", AppOptions.Perspective)), Config("MeasureGroup", ""), description);
        }

        /// <summary>Offers a perspective (optionally one measure group of it) in the cube list.</summary>
        public void AddPerspective(string database, string perspective, string measureGroup, string description)
        {
            // Empty perspective names and entries already offered are ignored.
            if (string.IsNullOrEmpty(perspective) || perspectives.Any(p => p.Database == database && p.Perspective == perspective && p.MeasureGroup == measureGroup)) return;
            perspectives.Add(new Tuple3 { Database = database, Perspective = perspective, MeasureGroup = measureGroup ?? "", Description = description ?? "" });
            // Null keeps the combo's existing entries and merges in the new perspective.
            FillCubeList(null);
            // Only the first perspective offered to an unconnected view connects automatically,
            // using the perspective name as both cube and perspective.
            if (string.IsNullOrEmpty(AppOptions.Cube) && string.IsNullOrEmpty(AppOptions.Perspective))
                ConnectToPerspective(null, null, database, perspective, perspective, measureGroup, description);
        }

        void ShowConnect()
        {
            // A custom dialog is used only when UseCustomConnect is set and someone listens to
            // Connect; otherwise the built-in XmlaConnection window opens.
            if (UseCustomConnect && Connect != null) Connect(this, EventArgs.Empty);
            else new XmlaConnection(this).Show();
        }

        Metadata NewMetadata()
        {
            // A new Xmla client per call, so later changes to the server or database in AppOptions
            // take effect.
            return new Metadata(new Xmla(AppOptions.XmlaServer, null, false), AppOptions.Database);
        }

        void LoadCubeTree(bool execute)
        {
            // The tree is emptied even when the connection is incomplete and the method returns
            // early.
            tvCube.Items.Clear();
            if (string.IsNullOrEmpty(AppOptions.XmlaServer) || string.IsNullOrEmpty(AppOptions.Database)) return;
            // The perspective name wins over the cube name; FillCubeList, OpenFilter and
            // Grid_CellClicked use the same rule.
            string cube = string.IsNullOrEmpty(AppOptions.Perspective) ? AppOptions.Cube : AppOptions.Perspective;
            var metadata = NewMetadata();
            // The cube list is requested separately and fills the combo box whenever it answers,
            // independently of the tree.
            metadata.LoadCubes((cubes, error) => FillCubeList(cubes));
            if (string.IsNullOrEmpty(cube)) return;
            SetProgress(true);
            metadata.LoadCube(cube, (tree, error) =>
            {
                SetProgress(false);
                if (error != null) { RaiseErrorEvent(error); return; }
                // All nodes are kept except measure groups, and those are kept only when no
                // MeasureGroup is set or their caption equals it.
                cubeTree = tree.Where(n => n.Type != TreeNodeType.MeasureGroup || string.IsNullOrEmpty(AppOptions.MeasureGroup) || n.Caption == AppOptions.MeasureGroup).ToList();
                foreach (var node in cubeTree) tvCube.Items.Add(TreeItem(node));
                // LoadReport passes execute = true, so a loaded report queries only once its tree
                // exists.
                if (execute) BuildAndExecuteMdx();
            });
        }

        void FillCubeList(List<string> cubes)
        {
            connecting = true;
            // Perspectives of the current database come first, then the server's cubes (or, with
            // null, the combo's current entries); Distinct drops names that appear in both.
            var names = perspectives.Where(p => p.Database == AppOptions.Database).Select(p => p.Perspective)
                .Concat(cubes ?? cbCubes.Items.OfType<ComboBoxItem>().Select(i => (string)i.Content)).Distinct().ToList();
            cbCubes.Items.Clear();
            foreach (var name in names)
            {
                // The tooltip comes from the first perspective of that name in any database.
                var p = perspectives.FirstOrDefault(x => x.Perspective == name);
                var item = new ComboBoxItem { Content = name };
                if (p != null && p.Description != "") ToolTipService.SetToolTip(item, p.Description);
                cbCubes.Items.Add(item);
                // The entry matching the current perspective, or the cube when there is none,
                // becomes the selection while connecting is still true.
                if (name == (string.IsNullOrEmpty(AppOptions.Perspective) ? AppOptions.Cube : AppOptions.Perspective)) cbCubes.SelectedItem = item;
            }
            connecting = false;
        }

        void cbCubes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = cbCubes.SelectedItem as ComboBoxItem;
            if (connecting || item == null) return;
            string name = (string)item.Content;
            var p = perspectives.FirstOrDefault(x => x.Perspective == name && x.Database == AppOptions.Database);
            ClearResults();
            // The chosen name serves as both cube and perspective; measure group and description
            // come from a matching perspective entry, otherwise "".
            ConnectToPerspective(null, null, null, name, name, p == null ? "" : p.MeasureGroup, p == null ? "" : p.Description);
        }

        /// <summary>
        /// Builds one tree node with icon and caption, recursing into the children; the unique name
        /// is the tooltip.
        /// </summary>
        TreeViewItem TreeItem(MetadataNode node)
        {
            var header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(new Image { Source = new BitmapImage(new Uri(DragDropItem.ImageOf(node.Type, node.LevelNumber), UriKind.Relative)), Width = 16, Height = 16, Margin = new Thickness(0, 0, 3, 0) });
            header.Children.Add(new TextBlock { Text = node.Caption });
            var item = new TreeViewItem { Header = header, Tag = node };
            ToolTipService.SetToolTip(item, node.UniqueName);
            foreach (var child in node.Children) item.Items.Add(TreeItem(child));
            // Only measures, hierarchies and levels can be dragged or double-clicked.
            if (node.Type == TreeNodeType.Measure || node.Type == TreeNodeType.Hierarchy || node.Type == TreeNodeType.Level)
                header.MouseLeftButtonDown += (s, e) =>
                {
                    // Handled keeps the press from also reaching the TreeViewItem and its parents.
                    e.Handled = true;
                    var dragged = NewItem(node);
                    // A double-click skips dragging: measures go to columns, hierarchies and
                    // levels to rows.
                    if (e.ClickCount > 1)
                    {
                        var zone = node.Type == TreeNodeType.Measure ? selColumns : selRows;
                        zone.Drop(dragged, e);
                    }
                    else StartDrag(dragged, e);
                };
            return item;
        }

        DragDropItem NewItem(MetadataNode node)
        {
            // A level's own unique name is its level and a hierarchy uses its DefaultLevel; the
            // hierarchy argument is the unique name only for hierarchies.
            return new DragDropItem(this, node.Type, node.UniqueName, node.Caption, DragDropItem.ImageOf(node.Type, node.LevelNumber),
                node.Type == TreeNodeType.Level ? node.UniqueName : node.DefaultLevel, null, "", null, node.LevelCount, node.LevelNumber, node.LevelNumber,
                node.Type == TreeNodeType.Hierarchy ? node.UniqueName : "", "-1");
        }

        #endregion

        #region Layout and drag and drop

        /// <summary>
        /// Capturing the mouse keeps MouseMove and MouseLeftButtonUp coming to this control
        /// wherever the pointer goes.
        /// </summary>
        internal void StartDrag(DragDropItem item, MouseButtonEventArgs e)
        {
            dragging = item;
            dragStart = e.GetPosition(this);
            dragMoved = false;
            CaptureMouse();
        }

        void MainControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragging == null) return;
            var p = e.GetPosition(this);
            // A drag starts only at a Manhattan distance of 5 pixels: 3 right and 1 down sums to 4
            // and is ignored, while 3 right and 2 down sums to 5 and starts it.
            if (!dragMoved && Math.Abs(p.X - dragStart.X) + Math.Abs(p.Y - dragStart.Y) < 5) return;
            if (!dragMoved)
            {
                dragMoved = true;
                // The ghost is not hit-test visible, so it never hides the zone under the pointer.
                ghost = new Border { Background = new SolidColorBrush(Color.FromArgb(200, 232, 240, 250)), BorderBrush = new SolidColorBrush(Colors.Gray), BorderThickness = new Thickness(1), Padding = new Thickness(4, 1, 4, 1), IsHitTestVisible = false, Child = new TextBlock { Text = dragging.Item.DisplayName } };
                MainCanvas.Children.Add(ghost);
            }
            // Kept 8 pixels right of and below the pointer so the pointer stays uncovered.
            Canvas.SetLeft(ghost, p.X + 8);
            Canvas.SetTop(ghost, p.Y + 8);
        }

        void MainControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (dragging == null) return;
            var item = dragging;
            // Drag state is cleared before any drop handling runs, so a drop that starts another
            // drag is not undone.
            dragging = null;
            ReleaseMouseCapture();
            if (ghost != null) { MainCanvas.Children.Remove(ghost); ghost = null; }
            // A press without movement is a click: a placed item that is not a measure opens its
            // member filter, and a tree item (no Owner) does nothing.
            if (!dragMoved)
            {
                if (item.Owner != null && (TreeNodeType)item.Item.NodeType != TreeNodeType.Measure) OpenFilter(item);
                return;
            }
            // Zones are tested in the order filters, columns, rows, and the first whose bounds
            // contain the pointer, relative to that zone, receives the drop.
            var zone = new[] { selFilters, selColumns, selRows }.FirstOrDefault(z =>
            {
                var p = e.GetPosition(z);
                return p.X >= 0 && p.Y >= 0 && p.X < z.ActualWidth && p.Y < z.ActualHeight;
            });
            if (zone != null) ((IDropReceiver)zone).Drop(item, e);
            else if (item.Owner != null) RemoveItem(item);
        }

        /// <summary>
        /// Filter data is dropped only for items leaving the filter zone; items on rows or columns
        /// keep their FilteredMembers entries.
        /// </summary>
        internal void RemoveItem(DragDropItem item)
        {
            if (item.ParentPanel != null) item.ParentPanel.Children.Remove(item);
            if (item.Owner == selFilters)
            {
                AppOptions.FilteredMembers.Remove(item.Item.UniqueName);
                AppOptions.Levels.Remove(item.Item.UniqueName);
                Filters.Remove(item.Item.UniqueName);
            }
            item.Owner = null;
            item.ParentPanel = null;
            LayoutChanged(item);
        }

        internal void LayoutChanged(DragDropItem item)
        {
            // A null item, or one that asks for it, requeries immediately.
            if (item == null || item.ExecuteOnChange) BuildAndExecuteMdx();
        }

        void SwapAxes()
        {
            // Both lists are copied before the panels are cleared so the items can be placed on
            // the other axis.
            var rows = selRows.Items.ToList();
            var columns = selColumns.Items.ToList();
            selRows.ParentStackPanel.Children.Clear();
            selColumns.ParentStackPanel.Children.Clear();
            foreach (var i in columns) Place(selRows, i);
            foreach (var i in rows) Place(selColumns, i);
            BuildAndExecuteMdx();
        }

        /// <summary>
        /// Adds the item to the zone's panel and records zone and panel on the item; callers remove
        /// it from any previous panel first.
        /// </summary>
        static void Place(ColumnGrid zone, DragDropItem item)
        {
            zone.ParentStackPanel.Children.Add(item);
            item.Owner = zone;
            item.ParentPanel = zone.ParentStackPanel;
        }

        /// <summary>Puts an item on the filters with its picked members (unique name to caption) and their levels.</summary>
        public void AddFilter(DragDropItem itemFilter, Dictionary<string, string> members, Dictionary<string, int> levels)
        {
            string name = itemFilter.Item.UniqueName;
            // Any earlier filter item with the same unique name is removed, so each name appears
            // once on the filters.
            foreach (var old in selFilters.Items.Where(i => i.Item.UniqueName == name).ToList()) selFilters.ParentStackPanel.Children.Remove(old);
            Place(selFilters, itemFilter);
            SetFilter(itemFilter.Item, members, levels);
            SetAllFilterTooltip();
            LayoutChanged(itemFilter);
        }

        /// <summary>
        /// The same dictionaries are shared by AppOptions and the Filter entry, so a change through
        /// one is seen through the other.
        /// </summary>
        void SetFilter(PanelItem item, Dictionary<string, string> members, Dictionary<string, int> levels)
        {
            AppOptions.FilteredMembers[item.UniqueName] = members;
            AppOptions.Levels[item.UniqueName] = levels;
            Filters[item.UniqueName] = new Filter { Item = item, FilteredMembers = members, Levels = levels };
        }

        /// <summary>Each placed item's tooltip names the members it is filtered to.</summary>
        public void SetAllFilterTooltip()
        {
            // For an item filtered to Berlin and Paris with inverse selection the tooltip reads
            // "All but: Berlin, Paris"; an item without filtered members shows its unique name.
            foreach (var i in selFilters.Items.Concat(selRows.Items).Concat(selColumns.Items))
            {
                Dictionary<string, string> members;
                ToolTipService.SetToolTip(i, AppOptions.FilteredMembers.TryGetValue(i.Item.UniqueName, out members) && members.Count > 0
                    ? (i.Item.IsInverseSelection ? TalteVo.Translate("rsAllBut", "All but") + ": " : "") + string.Join(", ", members.Values)
                    : i.Item.UniqueName);
            }
        }

        /// <summary>The member list of a placed item: the members of its level (of a hierarchy, its first
        /// level) with the picked ones checked; OK filters the item to the checked members.</summary>
        void OpenFilter(DragDropItem item)
        {
            // The level listed is the item itself when it is a level, else its LevelUniqueName,
            // else the DefaultLevel of the matching hierarchy in the cube tree, or null when none
            // matches.
            string level = (TreeNodeType)item.Item.NodeType == TreeNodeType.Level ? item.Item.UniqueName
                : !string.IsNullOrEmpty(item.Item.LevelUniqueName) ? item.Item.LevelUniqueName
                : cubeTree.SelectMany(n => n.Children).Where(h => h.UniqueName == item.Item.Hierarchy).Select(h => h.DefaultLevel).FirstOrDefault();
            Dictionary<string, string> picked;
            // picked stays null when the item has no filter, and then nothing starts checked.
            AppOptions.FilteredMembers.TryGetValue(item.Item.UniqueName, out picked);
            var list = new StackPanel();
            var inverse = new CheckBox { Content = TalteVo.Translate("rsInverseSelection", "All but the checked members"), IsChecked = item.Item.IsInverseSelection, Margin = new Thickness(2) };
            var panel = new StackPanel { Width = 320 };
            panel.Children.Add(new ScrollViewer { Content = list, Height = 260, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
            panel.Children.Add(inverse);
            SetProgress(true);
            // Members arrive asynchronously; the dialog is built and shown only inside the
            // callback, and only when there is no error.
            NewMetadata().LoadMembers(string.IsNullOrEmpty(AppOptions.Perspective) ? AppOptions.Cube : AppOptions.Perspective, item.Item.Hierarchy, level, null, (members, error) =>
            {
                SetProgress(false);
                if (error != null) { RaiseErrorEvent(error); return; }
                foreach (var m in members)
                    list.Children.Add(new CheckBox { Content = m.Caption, Tag = m, IsChecked = picked != null && picked.ContainsKey(m.UName), Margin = new Thickness(2) });
                var dialog = new DialogWindow();
                dialog.Closed += (s, e) =>
                {
                    // Closing without OK leaves the filter and the inverse flag unchanged.
                    if (dialog.DialogResult != true) return;
                    var chosen = list.Children.OfType<CheckBox>().Where(c => c.IsChecked == true).Select(c => (Item)c.Tag).ToList();
                    // The inverse flag is stored even when no member is checked.
                    item.Item.IsInverseSelection = inverse.IsChecked == true;
                    // With nothing checked the item's filter is dropped from FilteredMembers and
                    // Filters instead of filtering to no members.
                    if (chosen.Count == 0)
                    {
                        AppOptions.FilteredMembers.Remove(item.Item.UniqueName);
                        Filters.Remove(item.Item.UniqueName);
                    }
                    else SetFilter(item.Item, chosen.ToDictionary(c => c.UName, c => c.Caption), chosen.GroupBy(c => level ?? "").ToDictionary(g => g.Key, g => g.First().LevelNumber));
                    SetAllFilterTooltip();
                    BuildAndExecuteMdx();
                };
                dialog.Show(item.Item.DisplayName, panel);
            });
        }

        /// <summary>The options' lists from the placed items; measures on rows put the measures on rows.</summary>
        void SyncLayout()
        {
            // Called before every build, save and hash, so the options always describe the zones
            // as they are now.
            AppOptions.ItemsOnRow = selRows.Items.Select(i => i.Item).ToList();
            AppOptions.ItemsOnColumns = selColumns.Items.Select(i => i.Item).ToList();
            AppOptions.ItemsOnFilter = selFilters.Items.Select(i => i.Item).ToList();
            // Measures stay on columns unless some row item belongs to the [Measures] hierarchy.
            AppOptions.MeasuresOnColumns = !AppOptions.ItemsOnRow.Any(i => i.Hierarchy == "[Measures]");
            AppOptions.SelectedTabIndex = tabResults.SelectedIndex;
        }

        #endregion

        #region Query

        public void SetNonEmpty(bool nonEmpty)
        {
            AppOptions.NonEmpty = nonEmpty;
            Toolbar.chkNonEmpty.IsChecked = nonEmpty;
        }

        /// <summary>Builds the MDX of the placed items and runs it; the answer goes into the grid and the chart.</summary>
        public void BuildAndExecuteMdx()
        {
            SyncLayout();
            // With nothing on rows or columns the view is emptied without contacting the server.
            if (AppOptions.ItemsOnRow.Count == 0 && AppOptions.ItemsOnColumns.Count == 0)
            {
                ClearView();
                return;
            }
            if (string.IsNullOrEmpty(AppOptions.XmlaServer)) { RaiseErrorEvent(TalteVo.Translate("rsNotConnected", "Connect to a cube first.")); return; }
            // The text returned by Mdx.Build is shown, and the request below sends AppOptions.MDX,
            // which the call has filled.
            tbMdx.Text = Mdx.Build(AppOptions);
            SetProgress(true);
            // The request is asynchronous; ProcessExecuteXmlaResults gets the answer as an object
            // array.
            new Xmla(AppOptions.XmlaServer, null, false).Execute(Xmla.EncodeXml(AppOptions.MDX), Xmla.Properties(AppOptions.Database, true, AppOptions.XmlaTimeout), "", this,
                new Xmla.ProcessXmlaResultsDelegate(ProcessExecuteXmlaResults));
        }

        void ProcessExecuteXmlaResults(object[] state)
        {
            SetProgress(false);
            // state[1] holds the answer document; when it is missing, state[3] supplies the error
            // message if it is an exception, otherwise a generic one is shown.
            var answer = state[1] as System.Xml.Linq.XDocument;
            if (answer == null)
            {
                RaiseErrorEvent(state.Length > 3 && state[3] is Exception ? ((Exception)state[3]).Message : TalteVo.Translate("rsInvalidResponse", "The server did not return valid data."));
                return;
            }
            LastCellSet = CellSet.Parse(answer);
            grid.Tag = AppOptions;
            TalteVo.DrawGrid(grid, LastCellSet.Cells, LastCellSet.RowTuples, LastCellSet.ColumnTuples, TalteVo.InnermostTuples(LastCellSet.RowTuples),
                TalteVo.InnermostTuples(LastCellSet.ColumnTuples), new Dictionary<int, double>(), new Dictionary<int, double>());
            chart.ChartOptions = AppOptions;
            chart.SetOptions();
            chart.Draw(LastCellSet.Cells, LastCellSet.RowTuples, LastCellSet.ColumnTuples);
            // The map is redrawn only while its tab is the selected one.
            if (tabResults.SelectedItem == tabMap) DrawMap();
            // Save turns bold only when the view was saved before and its hash has changed since.
            Toolbar.menuSave.FontWeight = savedHash != null && savedHash != ReportHash() ? FontWeights.Bold : FontWeights.Normal;
        }

        /// <summary>A cell with a URL action: its actions (MDSCHEMA_ACTIONS of the cell's tuple) go to
        /// the host as { name, type, caption, URL, description }.</summary>
        void Grid_CellClicked(object sender, EventArgs e)
        {
            // The sender is the clicked cell's tuples; null tuples are skipped, so members
            // "[A].[x]" and "[B].[y]" give the coordinate "([A].[x],[B].[y])".
            var cell = sender as Tuple[];
            // Without an ActionWebInvoked listener no request is sent.
            if (cell == null || ActionWebInvoked == null) return;
            string coordinate = "(" + string.Join(",", cell.Where(t => t != null).SelectMany(t => t.Members).Select(m => m.strUName)) + ")";
            string cube = string.IsNullOrEmpty(AppOptions.Perspective) ? AppOptions.Cube : AppOptions.Perspective;
            NewMetadata().Discover("MDSCHEMA_ACTIONS", Xmla.Restrictions("CATALOG_NAME", AppOptions.Database, "CUBE_NAME", cube, "COORDINATE", coordinate, "COORDINATE_TYPE", "6"), (rows, error) =>
            {
                if (error != null) { RaiseErrorEvent(error); return; }
                // Only rows with a CONTENT column are reported, one event per action, with the
                // string array as the sender.
                foreach (var a in rows.Where(r => r.ContainsKey("CONTENT")))
                    ActionWebInvoked(new[] { Get(a, "ACTION_NAME"), Get(a, "ACTION_TYPE"), Get(a, "ACTION_CAPTION"), a["CONTENT"], Get(a, "DESCRIPTION") }, EventArgs.Empty);
            });
        }

        /// <summary>
        /// A missing column reads as "".
        /// </summary>
        static string Get(Dictionary<string, string> row, string key)
        {
            string v;
            return row.TryGetValue(key, out v) ? v : "";
        }

        /// <summary>
        /// Empties the grid, chart, MDX text and LastCellSet, but leaves the layout and filters in
        /// place.
        /// </summary>
        void ClearView()
        {
            LastCellSet = null;
            grid.Draw(new Dictionary<int, RawCell>(), new List<Tuple>(), new List<Tuple>(), new List<int>(), new List<int>());
            chart.Draw(new Dictionary<int, RawCell>(), new List<Tuple>(), new List<Tuple>());
            tbMdx.Text = "";
        }

        /// <summary>Empties the layout (rows, columns, filters, filtered and drilled members) and the results.</summary>
        public void ClearResults()
        {
            // Panels, filtered members, levels, expanded members and Filters are all cleared;
            // SyncLayout then empties the options' item lists.
            foreach (var zone in new[] { selRows, selColumns, selFilters }) zone.ParentStackPanel.Children.Clear();
            AppOptions.FilteredMembers.Clear();
            AppOptions.Levels.Clear();
            AppOptions.ExpandedMembers.Clear();
            Filters.Clear();
            SyncLayout();
            ClearView();
        }

        /// <summary>
        /// Also raises OnBusy or OnIdle for the host, through RaiseBusy.
        /// </summary>
        public void SetProgress(bool busy)
        {
            tbStatus.Text = busy ? TalteVo.Translate("rsWorking", "Working...") : "";
            Cursor = busy ? Cursors.Wait : null;
            RaiseBusy(busy);
        }

        /// <summary>
        /// The message stays in the status bar; a box pops up only when there is no OnError
        /// listener and ShowMessages is set.
        /// </summary>
        public void RaiseErrorEvent(string message)
        {
            tbStatus.Text = message;
            if (OnError != null) OnError(this, message);
            else if (ShowMessages) SilverlightBI.Library.TalteVo.NotifyBox(message);
        }

        #endregion

        #region Report

        /// <summary>
        /// Layout and MDX are refreshed first so the saved report matches what is on screen.
        /// </summary>
        public byte[] SaveReportToBytes(bool isCompressed)
        {
            SyncLayout();
            Mdx.Build(AppOptions);
            return Report.FromOptions(AppOptions, reportName, reportDescription).SaveToBytes(isCompressed);
        }

        /// <summary>Opens a report; a filter ("member,member,...") from the host is put on the filters.</summary>
        public void LoadReportFromBytes(byte[] bytes, bool isCompressed, string reportName, string reportDescription, string filter = null, bool filterIsInverseSelection = false)
        {
            // The given name and description replace the ones stored in the bytes.
            var report = Report.CreateObjectFromBytes(bytes, isCompressed);
            report.ReportName = reportName;
            report.ReportDescription = reportDescription;
            // false keeps the server, database and cube stored in the report.
            LoadReport(report, false);
            if (string.IsNullOrWhiteSpace(filter)) return;
            // The filter text is split on commas, trimmed, freed of empty entries and grouped by
            // PanelItem.HierarchyOf; each group becomes one hierarchy item whose members map to
            // themselves as captions.
            foreach (var h in filter.Split(',').Select(m => m.Trim()).Where(m => m != "").GroupBy(PanelItem.HierarchyOf))
            {
                var item = new DragDropItem(this, TreeNodeType.Hierarchy, h.Key, h.Key, DragDropItem.ImageOf(TreeNodeType.Hierarchy, 0), "", null, "", null, 0, 0, 0, h.Key, "-1", false);
                item.Item.IsInverseSelection = filterIsInverseSelection;
                AddFilter(item, h.Distinct().ToDictionary(m => m, m => m), new Dictionary<string, int>());
            }
            BuildAndExecuteMdx();
        }

        /// <summary>Shows a report: its options and layout, its cube's tree, its results. With
        /// overwriteValues the host's configuration names the server, database and cube.</summary>
        public void LoadReport(Report report, bool overwriteValues)
        {
            // The report supplies its options with the layout applied; the configuration can then
            // override the connection.
            var options = report.ApplyLayout();
            if (overwriteValues)
            {
                options.XmlaServer = Config("XmlaServer", options.XmlaServer);
                options.DataSource = Config("Datasource", options.DataSource);
                options.Database = Config("Database", options.Database);
                options.Cube = Config("Cube", options.Cube);
                options.Perspective = Config("Perspective", options.Perspective);
            }
            reportName = report.ReportName ?? "";
            reportDescription = report.ReportDescription ?? "";
            SetOptions(options);
            // Runs the query once the report's cube tree has loaded.
            LoadCubeTree(true);
        }

        /// <summary>Takes another options' settings, keeping the connection and the layout (execute: run the query).</summary>
        public void LoadOptions(AppOptions options, bool execute)
        {
            // The layout is synced first, so the copies below hold the zones as they are now.
            SyncLayout();
            var current = AppOptions;
            // Connection, layout, filters and expanded members are kept from the current options;
            // every other setting comes from the options passed in.
            options.XmlaServer = current.XmlaServer; options.DataSource = current.DataSource; options.Database = current.Database;
            options.Cube = current.Cube; options.BaseCube = current.BaseCube; options.Perspective = current.Perspective; options.MeasureGroup = current.MeasureGroup;
            options.ItemsOnRow = current.ItemsOnRow; options.ItemsOnColumns = current.ItemsOnColumns; options.ItemsOnFilter = current.ItemsOnFilter;
            options.FilteredMembers = current.FilteredMembers; options.Levels = current.Levels; options.ExpandedMembers = current.ExpandedMembers;
            SetOptions(options);
            if (execute) BuildAndExecuteMdx();
        }

        void SetOptions(AppOptions options)
        {
            // A null argument gives fresh default options.
            AppOptions = options ?? new AppOptions();
            Filters.Clear();
            // Panels are rebuilt from the option lists, so items placed before the call are
            // discarded.
            foreach (var zone in new[] { selRows, selColumns, selFilters }) zone.ParentStackPanel.Children.Clear();
            foreach (var i in AppOptions.ItemsOnRow) Place(selRows, new DragDropItem(this, i));
            foreach (var i in AppOptions.ItemsOnColumns) Place(selColumns, new DragDropItem(this, i));
            foreach (var i in AppOptions.ItemsOnFilter)
            {
                Place(selFilters, new DragDropItem(this, i));
                Dictionary<string, string> members;
                Dictionary<string, int> levels;
                // A filter item gets a Filters entry only when FilteredMembers has members for it;
                // missing levels become an empty dictionary.
                if (AppOptions.FilteredMembers.TryGetValue(i.UniqueName, out members))
                    Filters[i.UniqueName] = new Filter { Item = i, FilteredMembers = members, Levels = AppOptions.Levels.TryGetValue(i.UniqueName, out levels) ? levels : new Dictionary<string, int>() };
            }
            Toolbar.chkNonEmpty.IsChecked = AppOptions.NonEmpty;
            // The saved tab index is clamped to the tabs that exist: 5 with three tabs gives 2,
            // and -1 gives 0.
            tabResults.SelectedIndex = Math.Max(0, Math.Min(AppOptions.SelectedTabIndex, tabResults.Items.Count - 1));
            grid.Tag = AppOptions;
            SetAllFilterTooltip();
        }

        /// <summary>Marks the shown report as saved: the Save button shows later changes.</summary>
        public void UpdateReportHash()
        {
            // The current state becomes the saved one, so Save is no longer bold until something
            // changes.
            savedHash = ReportHash();
            Toolbar.menuSave.FontWeight = FontWeights.Normal;
        }

        /// <summary>
        /// Not a digest: the MDX, database and server joined with "|", so any change in query or
        /// connection alters it; it also syncs the layout and rebuilds the MDX as a side effect.
        /// </summary>
        string ReportHash()
        {
            SyncLayout();
            Mdx.Build(AppOptions);
            return AppOptions.MDX + "|" + AppOptions.Database + "|" + AppOptions.XmlaServer;
        }

        /// <summary>The results tab as a PNG, handed to OnSaveSnapshot as the sender.</summary>
        void Snapshot()
        {
            // The selected results tab is rendered at its current size, at least 1 by 1 pixel, at
            // 96 DPI.
            var content = (FrameworkElement)((TabItem)tabResults.SelectedItem).Content;
            var bitmap = new RenderTargetBitmap(Math.Max(1, (int)content.ActualWidth), Math.Max(1, (int)content.ActualHeight), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(content);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = new System.IO.MemoryStream())
            {
                encoder.Save(stream);
                // The PNG bytes are passed as the sender; without a listener the image is
                // discarded.
                if (OnSaveSnapshot != null) OnSaveSnapshot(stream.ToArray(), EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// An entry of the perspectives list, with MeasureGroup and Description stored as "" rather
        /// than null.
        /// </summary>
        class Tuple3
        {
            public string Database, Perspective, MeasureGroup, Description;
        }
    }
}
