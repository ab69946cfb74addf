/*
 * Sizes or scales the dashboard canvas to its contents, builds MDX set fragments for expanded and
 * filtered hierarchy members, and implements the viewer contract (events, report load and save,
 * thumbnails) for the dashboard designer control. The MDX helpers are static and read AppOptions
 * dictionaries keyed by hierarchy name. GetExpandedDimension first tries a filter member list from
 * GetFilterMemberList and otherwise combines GetHighestLevel with expansions located through
 * IsContainedInSelection and GetNextLevel, while GetExpandedDimensionCreateCrossJoin emits
 * comma-led fragments for crossjoin keys. The splitter handler and ShowProperties share
 * prevGridSplitterPos, and the Raise methods keep isBusy in step with the busy and idle events
 * that GetThumbnail checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.ServiceModel;
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel;
using Telerik.Windows.Controls;
using SilverlightBI.Library;
using TalteVo = SilverlightBI.Library.TalteVo;
using SilverlightOlap;
using SilverlightBI.Utils;


namespace SilverlightBI
{
    public partial class DashboardCanvasDesigner : UserControl, IOpenSave, IMainPage, INotifyPropertyChanged, IViewer
    {
        /// <summary>
        /// Finds the bottom-right corner of the children's bounding box, then either scales the
        /// whole canvas to fit the viewport (show mode with auto size) or sets minimum sizes so the
        /// scroll viewer can reach every element.
        /// </summary>
        private void AdjustDashboardCanvasMinSize()
        {
            double maxX = 0;
            double maxY = 0;
            foreach (var e in DashboardCanvas.Children)
            {
                // The cast throws InvalidCastException if a child is not a FrameworkElement.
                var elem = (FrameworkElement)e;
                // An unset Width or Height is NaN, so the laid-out ActualWidth or ActualHeight is
                // used instead.
                double elemWidth = double.IsNaN(elem.Width) ? elem.ActualWidth : elem.Width;
                double elemHeight = double.IsNaN(elem.Height) ? elem.ActualHeight : elem.Height;
                if (maxX < Canvas.GetLeft(elem) + elemWidth)
                    maxX = Canvas.GetLeft(elem) + elemWidth;
                if (maxY < Canvas.GetTop(elem) + elemHeight)
                    maxY = Canvas.GetTop(elem) + elemHeight;
            }
            // Uses one uniform factor so the content keeps its aspect ratio: a 800x600 viewport
            // with content reaching 1600x900 gives kx 0.5 and ky 0.667, so the scale is 0.5.
            if (IsInShowMode && IsAutoSize)
            {
                // An empty canvas or zero extent would divide by zero and give an infinite scale,
                // so the previous scale is left unchanged.
                if (maxX == 0 || maxY == 0)
                    return;
                double kx = DashboardScrollViewer.ViewportWidth / maxX;
                double ky = DashboardScrollViewer.ViewportHeight / maxY;
                DashboardScaleTransform.ScaleX = DashboardScaleTransform.ScaleY = Math.Min(kx, ky);
            }
            else
            {
                // MinWidth and MinHeight take precedence over Width and Height in layout, so the
                // canvas never shrinks below its contents even when the lines below set a smaller
                // Width or Height.
                DashboardCanvas.MinWidth = maxX;
                DashboardCanvas.MinHeight = maxY;
                // When a scrollbar is showing although the content fits, the canvas is stretched
                // to the viewport, less 2 pixels so the bar can disappear.
                if (DashboardScrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible && DashboardCanvas.MinWidth < DashboardScrollViewer.ViewportWidth)
                {
                        DashboardCanvas.Width = DashboardScrollViewer.ViewportWidth;
                        // Hack to get rid of horizontal scroll if residual scroll remains
                        if(DashboardCanvas.Width > 2)
                            DashboardCanvas.Width -= 2;
                }
                if (DashboardScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible && DashboardCanvas.MinHeight < DashboardScrollViewer.ViewportHeight)
                {
                        DashboardCanvas.Height = DashboardScrollViewer.ViewportHeight;
                        // Hack to get rid of vertical scroll if residual scroll remains
                        if (DashboardCanvas.Height > 2)
                            DashboardCanvas.Height -= 2;
                }
            }
        }

        /// <summary>
        /// Returns fragments that each begin with a newline, tab and comma so they can be appended
        /// inside an existing set; only expanded-member keys containing "}*{" are used, and each
        /// member expression is wrapped in its stored Before and After text.
        /// </summary>
        private static string GetExpandedDimensionCreateCrossJoin(AppOptions options, string v_sDimId, List<PanelItem> hierachyLevels)
        {
            string sMdx = "";
            Dictionary<string, ExpandedMember> expandedMembers = null;

            //crossjoin fix
            if (options.ExpandedMembers.ContainsKey(GetHierarchyFromString(v_sDimId)))
            {
                expandedMembers = options.ExpandedMembers[GetHierarchyFromString(v_sDimId)];
            }
            if (expandedMembers == null)
            {
                // Fallback lookup that only matches a key equal to v_sDimId exactly, used when the
                // derived hierarchy name has no entry.
                foreach (string key in options.ExpandedMembers.Keys)
                {
                    if (key == v_sDimId)
                    {
                        expandedMembers = options.ExpandedMembers[key];
                        break;
                    }
                }
            }
            // If the dimension is the first selected panel item, the member's children are added;
            // otherwise descendants down to the next selected level are added.
            if (IsContainedInSelection(v_sDimId, hierachyLevels))
            {
                if (expandedMembers != null)
                {
                    foreach (string v_sKey in expandedMembers.Keys)
                    {
                        if (v_sKey.IndexOf("}*{") != -1)
                        {
                            ExpandedMember member = expandedMembers[v_sKey];
                            string v_uName = member.UName;
                            string v_sBefore = member.Before;
                            string v_sAfter = member.After;

                            // Example: Before and After empty and UName "[Geo].[US]" append
                            // "\n\t,{[Geo].[US].Children}".
                            sMdx += "\n\t,{" + v_sBefore + v_uName + ".Children" + v_sAfter + "}";
                        }
                    }
                }
            }
            else
            {
                if (expandedMembers != null)
                {
                    foreach (string v_sKey in expandedMembers.Keys)
                    {
                        ExpandedMember member = expandedMembers[v_sKey];
                        string v_uName = member.UName;
                        string v_sBefore = member.Before;
                        string v_sAfter = member.After;
                        string v_lName = member.LName;
                        string v_sLevel = GetNextLevel(options, v_lName, hierachyLevels);

                        // Members whose next level cannot be found (empty result) are skipped.
                        if (v_sLevel != "" && v_sKey.IndexOf("}*{") != -1)
                        {
                            sMdx += "\n\t,{" + v_sBefore + "Descendants(" + v_uName + "," + v_sLevel + ")" + v_sAfter + "}";
                        }
                    }
                }
            }
            return sMdx;
        }

        /// <summary>
        /// Without inverse selection, the result is the keys joined as "{k1, k2}". With inverse
        /// selection, each key becomes Descendants(key, level, SELF_AND_AFTER) and the list is
        /// subtracted from the deepest common level through Except. Returns "" for null or empty
        /// input.
        /// </summary>
        private static string GetFilterMemberList(Dictionary<string, string> filteredMembers, Dictionary<string, int> levels, bool isInverseSelection)
        {
            if(filteredMembers == null || filteredMembers.Count == 0)
                return "";

            string memberList = "";
            string commonLevelName = "";
            string commonLevelParent = "";
            string commonLevelParentFromkey = "";

            int maxIndex = 0;

            if (isInverseSelection)
            {
                // Entries whose value equals the translated "Direct MDX" label carry raw MDX in
                // the key; the key is added in its own braces here and skipped in the second loop.
                string rsDirectMDX = TalteVo.Translate("rsDirectMDX", "Direct MDX");
                foreach (string key in filteredMembers.Keys)
                {
                    if (filteredMembers[key] == rsDirectMDX)
                    {
                        if (!string.IsNullOrEmpty(key))
                            memberList += (memberList == "" ? "" : ", ") + "{" + key + "}";
                        continue;
                    }
                    // The level is rebuilt from the first part plus at most two more parts,
                    // stopping at a key part (starting with "&") or an "all" part; for parts
                    // "[Geo", "[City", "&[X]]" this gives "[Geo].[City]".
                    String[] parts = key.Split(TalteVo.PartsSplitter, StringSplitOptions.RemoveEmptyEntries);
                    commonLevelParentFromkey = parts.Length > 0 ? parts[0] : "";
                    for (int i = 1; i < Math.Min(parts.Length, 3); i++)
                    {
                        if (parts[i].StartsWith("&") || parts[i].ToLower() == "all" || parts[i].ToLower() == "all]")
                            break;
                        commonLevelParentFromkey = commonLevelParentFromkey + "]." + parts[i];
                    }
                    if (!commonLevelParentFromkey.EndsWith("]")) commonLevelParentFromkey += "]";
                    // The first level found is taken; later keys replace it only when their index
                    // in levels is higher, so the deepest level listed in levels wins.
                    if (commonLevelName == "")
                    {
                        commonLevelName = commonLevelParentFromkey;
                        if (levels != null && levels.ContainsKey(commonLevelParentFromkey))
                            maxIndex = levels[commonLevelParentFromkey];
                    }
                    else if (levels != null && levels.ContainsKey(commonLevelParentFromkey) && maxIndex < levels[commonLevelParentFromkey])
                    {
                        commonLevelName = commonLevelParentFromkey;
                        maxIndex = levels[commonLevelParentFromkey];
                    }
                }
            }

            foreach (string key in filteredMembers.Keys)
            {
                if (isInverseSelection && filteredMembers[key] == TalteVo.Translate("rsDirectMDX", "Direct MDX"))
                    continue;
                // commonLevelParentFromkey holds the value from the last non-direct key processed;
                // if it is blank the level argument becomes 0.
                memberList += (memberList == "" ? "" : ", ") + (isInverseSelection ? "Descendants(" : "") + key + (isInverseSelection ? "," + (string.IsNullOrWhiteSpace(commonLevelParentFromkey) ? "0" : commonLevelName) + ", SELF_AND_AFTER)" : "");
            }
            // Returning "" lets GetExpandedDimension fall back to the highest-level expression.
            if (memberList == "") return memberList;
            return (isInverseSelection ? "Except({" + commonLevelName + "}," : "") + "{" + memberList + "}" + (isInverseSelection ? ")" : "");
        }

        /// <summary>
        /// Builds the axis set for one hierarchy. iIndex 0 yields the highest level plus expanded
        /// members; any other index yields only the highest level in braces.
        /// </summary>
        private static string GetExpandedDimension(AppOptions options, string sHierarchy, List<string> levelsUNames, int iIndex, List<PanelItem> hierachyLevels)
        {
            string sMdx = "";
            string  sHighest = "";
            Dictionary<string, ExpandedMember> expandedMembers = null;
            if (options.ExpandedMembers.ContainsKey(sHierarchy))
                expandedMembers = options.ExpandedMembers[sHierarchy];
            // The filter shortcut applies only when the hierarchy has filtered members, its
            // filter's default level contains ".levels(0)" and exactly one panel item is selected.
            if ((options.FilteredMembers.ContainsKey(sHierarchy)) && options.FilteredMembers[sHierarchy].Count > 0 && options.Filters.ContainsKey(sHierarchy) && options.Filters[sHierarchy] != null && options.Filters[sHierarchy].DefaultLevel != null && options.Filters[sHierarchy].DefaultLevel.ToLower().Contains(".levels(0)") && hierachyLevels.Count == 1)
            {
                bool isInverseSelection = false;
                // Starts as an empty dictionary so GetFilterMemberList never receives null when
                // the hierarchy has no level map.
                Dictionary<string, int> levels = new Dictionary<string, int>();
                if (options.Filters.ContainsKey(sHierarchy) && options.Filters[sHierarchy] != null)
                {
                    isInverseSelection = options.Filters[sHierarchy].IsInverseSelection;
                    if (options.Levels.ContainsKey(sHierarchy))
                        levels = options.Levels[sHierarchy];
                }
                sMdx = GetFilterMemberList(options.FilteredMembers[sHierarchy], levels, isInverseSelection);
                if (!string.IsNullOrWhiteSpace(sMdx)) return sMdx;
            }
            sHighest = GetHighestLevel(options, levelsUNames, sHierarchy, hierachyLevels);
            if (iIndex == 0)
            {
                // Every appended entry ends with a comma, so the Substring at the end always has
                // one to remove.
                sMdx = "\n\t" + sHighest + ",";
          
            }
            else
            {
                return "\n\t{" + sHighest + "}";
            }
            if (expandedMembers != null)
            {
                // For the first selected item children are added; otherwise Descendants to the
                // next selected level, and members with no next level are dropped.
                if (IsContainedInSelection(sHierarchy, hierachyLevels))
                {
                    foreach (string key in expandedMembers.Keys)
                    {
                        sMdx += "\n\t" + key + ".Children,";
                    }
                }
                else
                {
                    foreach (string key in expandedMembers.Keys)
                    {
                        string v_lName = expandedMembers[key].LName;
                        string v_sLevel = GetNextLevel(options, v_lName, hierachyLevels);

                        if (v_sLevel != "")
                        {
                            sMdx += "\n\tDescendants(" + key + ", " + v_sLevel + "),";
                        }
                    }
                }
            }
            // Example: highest "[Geo].[Country].members" and one expanded key "[Geo].[US]" in
            // selection give "{\n\t[Geo].[Country].members,\n\t[Geo].[US].Children}".
            return "{" + sMdx.Substring(0, sMdx.Length - 1) + "}";
        }

        /// <summary>
        /// Returns false for an empty list; only the first panel item is compared.
        /// </summary>
        private static bool IsContainedInSelection(string v_sVal, List<PanelItem> hierachyLevels)
        {
            if (hierachyLevels.Count > 0 && hierachyLevels[0].UniqueName == v_sVal)
                return true;
            return false;
        }

        /// <summary>
        /// Chooses the starting set. With no panel items it returns the hierarchy name itself, and
        /// a first item with NodeType 14 uses its DefaultLevel when that is set.
        /// </summary>
        private static string GetHighestLevel(AppOptions options, List<string> levelsUNames, string sHierarchy, List<PanelItem> hierachyLevels)
        {
            if (hierachyLevels == null || hierachyLevels.Count == 0)
            {
                return sHierarchy;
            }
            if (hierachyLevels[0].NodeType == 14 && !string.IsNullOrEmpty(hierachyLevels[0].DefaultLevel))
                return hierachyLevels[0].DefaultLevel;

            // A first item at level 0, or the only item, is used directly, with ".members" added
            // here rather than the suffix from GetAllMembersSuffix.
            if (hierachyLevels[0].CurrentLevel == 0 || hierachyLevels.Count == 1)
            {
                return hierachyLevels[0].UniqueName + (hierachyLevels[0].UniqueName == sHierarchy ? ".defaultmember" : ".members");
            }
            PanelItem highest = hierachyLevels[0];
            // Picks the item with the smallest CurrentLevel; on ties the earlier item is kept
            // because the comparison is strict.
            foreach (PanelItem pi in hierachyLevels)
            {
                if (highest.CurrentLevel > pi.CurrentLevel)
                    highest = pi;
            }
            // A hierarchy's own name gets ".defaultmember", and any other name gets ".Members" or
            // ".AllMembers".
            return highest.UniqueName + (highest.UniqueName == sHierarchy ? ".defaultmember" : GetAllMembersSuffix(options));
        }

        /// <summary>
        /// ".AllMembers" is chosen when calculated members are requested.
        /// </summary>
        private static string GetAllMembersSuffix(AppOptions options)
        {
            if (!options.AddCalculatedMembers )  return ".Members";
            return ".AllMembers";         
        }

        /// <summary>
        /// Returns the unique name of the panel item with the smallest CurrentLevel strictly above
        /// that of the item named levelUName, or "" if there are fewer than two items, the name is
        /// empty, or the name is not found.
        /// </summary>
        private static string GetNextLevel(AppOptions options, string levelUName, List<PanelItem> hierachyLevels)
        {
            if (hierachyLevels == null || hierachyLevels.Count < 2 || string.IsNullOrEmpty(levelUName))
                return "";
            bool iLevelFound = false;
            // A NodeType 14 first item at its highest level that matches the name has no next
            // level.
            if (hierachyLevels[0].NodeType == 14 && hierachyLevels[0].HighestLevel == hierachyLevels[0].CurrentLevel && hierachyLevels[0].UniqueName == levelUName)
                return "";

            int selectedLevelIndex = 0;
            PanelItem nextPanelItem = null;

            foreach (PanelItem item in hierachyLevels)
            {
                if (levelUName == item.UniqueName)
                {
                    selectedLevelIndex = item.CurrentLevel;
                    iLevelFound = true;
                    break;
                }
            }

            if (!iLevelFound)
                return "";

            // Example: levels 1, 3 and 2 with the named item at level 1 give the item at level 2,
            // and on ties the first item found is kept.
            foreach (PanelItem item in hierachyLevels)
            {
                if (selectedLevelIndex < item.CurrentLevel)
                {
                    if (nextPanelItem == null)
                        nextPanelItem = item;
                    else if (nextPanelItem.CurrentLevel > item.CurrentLevel)
                        nextPanelItem = item;
                }
            }
            if (nextPanelItem != null)
                return nextPanelItem.UniqueName;
            return "";
        }

        /// <summary>
        /// Fits the canvas to the viewport on every resize, less 2 pixels, and MinWidth/MinHeight
        /// from AdjustDashboardCanvasMinSize still keep it large enough for its contents.
        /// </summary>
        private void DashboardScrollViewer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            DashboardCanvas.Width = DashboardScrollViewer.ViewportWidth;
            // Hack to get rid of horizontal scroll if residual scroll remains
            if (DashboardCanvas.Width > 2)
                DashboardCanvas.Width -= 2;
            DashboardCanvas.Height = DashboardScrollViewer.ViewportHeight;
            // Hack to get rid of vertical scroll if residual scroll remains
            if (DashboardCanvas.Height > 2)
                DashboardCanvas.Height -= 2;
        }

        /// <summary>
        /// A double click toggles the properties column. Hiding stores the dashboard column width
        /// in prevGridSplitterPos, and showing restores that split or falls back to 3:1.
        /// </summary>
        private void DashboardGridSplitter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                if (PropertiesColDefinition.Width.Value != 0)
                {
                    prevGridSplitterPos = DashboardColDefinition.ActualWidth;
                    // Star units are given pixel values, so with the properties column at 0* the
                    // dashboard column takes all the space.
                    DashboardColDefinition.Width = new GridLength(DashboardGridLayout.ActualWidth - DashboardGridSplitter.ActualWidth, GridUnitType.Star);
                    PropertiesColDefinition.Width = new GridLength(0, GridUnitType.Star);
                }
                else
                {
                    if (prevGridSplitterPos <= 0)
                    {
                        DashboardColDefinition.Width = new GridLength(3, GridUnitType.Star);
                        PropertiesColDefinition.Width = new GridLength(1, GridUnitType.Star);
                    }
                    else
                    {
                        // Example: layout 1000, splitter 5 and stored position 700 give weights
                        // 700* and 295*, reproducing the old pixel split.
                        DashboardColDefinition.Width = new GridLength(prevGridSplitterPos, GridUnitType.Star);
                        PropertiesColDefinition.Width = new GridLength(DashboardGridLayout.ActualWidth - prevGridSplitterPos - DashboardGridSplitter.ActualWidth, GridUnitType.Star);
                    }
                }
            }
        }
        /// <summary>
        /// Same restore logic as the splitter double click, but it only opens the column and never
        /// hides it.
        /// </summary>
        private void ShowProperties()
        {
            if (PropertiesColDefinition.Width.Value == 0)
            {
                if (prevGridSplitterPos <= 0)
                {
                    DashboardColDefinition.Width = new GridLength(3, GridUnitType.Star);
                    PropertiesColDefinition.Width = new GridLength(1, GridUnitType.Star);
                }
                else
                {
                    DashboardColDefinition.Width = new GridLength(prevGridSplitterPos, GridUnitType.Star);
                    PropertiesColDefinition.Width = new GridLength(DashboardGridLayout.ActualWidth - prevGridSplitterPos - DashboardGridSplitter.ActualWidth, GridUnitType.Star);
                }
            }
        }

        /// <summary>
        /// Pushes edits back to the dashboard element through ApplyPropertyValues; other senders or
        /// selected objects are ignored.
        /// </summary>
        private void DashboardPropertyGrid_PropertyValueChanged(object sender, SLPropertyGrid.PropertyItemEventArgs e)
        {
            SLPropertyGrid.PropertyGrid grid = sender as SLPropertyGrid.PropertyGrid;
            if (grid == null) return;
            BaseObjectProperties props = grid.SelectedObject as BaseObjectProperties;
            if (props == null) return;
            props.ApplyPropertyValues();
        }
   
        /// <summary>
        /// A dashboard element is the FrameworkElement child of the Border that forms the
        /// DropTarget's content, and null is returned if any step is missing.
        /// </summary>
        internal static FrameworkElement GetDashboardElement(DropTarget dropTarget)
        {
            if (dropTarget == null) return null;
            var border = dropTarget.Content as Border;
            if (border == null || border.Child == null) return null;
            var elem = border.Child as FrameworkElement;
            return elem;
        }
        internal static FrameworkElement GetDashboardElement(DragResizeElementManager mngr)
        {
            var dropTarget = mngr.ContentElement as DropTarget;
            if (dropTarget == null) return null;
            return GetDashboardElement(dropTarget);
        }

        #region IViewer
        /// <summary>
        /// Handlers are stored in a private field so RaisePropertyChanged can invoke them directly.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }
        protected void RaisePropertyChanged(string propertyName)
        {
            // Copying to a local first means an unsubscribe between the null check and the call
            // cannot leave a null delegate.
            PropertyChangedEventHandler handler = propertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Assigning an item with an ID switches Area mode to BI, and the save visibility
        /// properties are raised so bindings re-read them.
        /// </summary>
        public ReportTreeItem ReportItem
        {
            get
            {
                return _ReportItem;
            }
            set
            {
                _ReportItem = value;
                if (OpenMode == ViewerOpenMode.Area && _ReportItem != null && _ReportItem.ID != null)
                    OpenMode = ViewerOpenMode.BI;
                RaisePropertyChanged("SaveReportVisibility");
                RaisePropertyChanged("SaveAsReportVisibility");
            }
        }
        public bool NeedsReportDefinition
        {
            get { return _NeedsReportDefinition; }
            set { _NeedsReportDefinition = value; }
        }
        public bool ShowMessages
        {
            get { return _ShowMessages; }
            set { _ShowMessages = value; }
        }
        public ViewerOpenMode OpenMode { get; set; }
        /// <summary>
        /// These events forward to private delegate fields, which the Raise methods below invoke.
        /// </summary>
        public event MessageEventHandler OnError
        {
            add { onError += value; }
            remove { onError -= value; }
        }
        public event MessageEventHandler OnMessage
        {
            add { onMessage += value; }
            remove { onMessage -= value; }
        }
        public event MessageEventHandler OnBusy
        {
            add { onBusy += value; }
            remove { onBusy -= value; }
        }
        public event MessageEventHandler OnIdle
        {
            add { onIdle += value; }
            remove { onIdle -= value; }
        }
        public event EventHandler OnOpenReport
        {
            add { onOpenReport += value; }
            remove { onOpenReport -= value; }
        }
        public event EventHandler OnSaveReport
        {
            add { onSaveReport += value; }
            remove { onSaveReport -= value; }
        }
        public event EventHandler OnSaveAsReport
        {
            add { onSaveAsReport += value; }
            remove { onSaveAsReport -= value; }
        }
        public event EventHandler OnSaveSnapshot
        {
            add { onSaveSnapshot += value; }
            remove { onSaveSnapshot -= value; }
        }
        public event EventHandler OnLoadOptions
        {
            add { onLoadOptions += value; }
            remove { onLoadOptions -= value; }
        }
        public event EventHandler OnSaveOptions
        {
            add { onSaveOptions += value; }
            remove { onSaveOptions -= value; }
        }

        /// <summary>
        /// Null items and items without an ID are ignored. The stored IsCompressed flag tells the
        /// loader how to read the bytes.
        /// </summary>
        public void LoadReport(ReportTreeItem ReportItem, byte[] ReportDefinition)
        {
            if (ReportItem == null) return;
            if (ReportItem.ID != null)
            {
                Dashboard.LoadDashboardFromBytes(this, ReportItem, ReportDefinition, ReportItem.IsCompressed, false);
                RaisePropertyChanged("SaveReportVisibility");
            }
        }

        /// <summary>
        /// Returns null when no report item is set.
        /// </summary>
        public byte[] GetReportDefinition(bool bCompressDefinition = false)
        {
            if (ReportItem != null)
                return SaveReportToBytes(bCompressDefinition, null);
            return null;
        }

        /// <summary>
        /// Renders the canvas to JPEG bytes fitted into the requested box while keeping the aspect
        /// ratio. Returns null when busy, not loaded, of zero size, or when rendering throws.
        /// </summary>
        public byte[] GetThumbnail(double width, double height, int compressionRation)
        {
            var currentBrush = DashboardCanvas.Background;
            try
            {
                if (this.isBusy || !isLoaded) return null;

                if (DashboardCanvas.ActualWidth > 0 && DashboardCanvas.ActualHeight > 0)
                {
                    // A landscape canvas with a portrait request swaps the box to landscape.
                    if (DashboardCanvas.ActualWidth > DashboardCanvas.ActualHeight && width < height)
                    {
                        var orgWidth = width;
                        width = height;
                        height = orgWidth;
                    }
                    var ms = new MemoryStream();
                    double kx = width / DashboardCanvas.ActualWidth;
                    double ky = height / DashboardCanvas.ActualHeight;
                    var k = Math.Min(kx, ky);
                    // Example: canvas 1000x500 and request 200x300 become 300x200, so kx 0.3, ky
                    // 0.4, k 0.3, and height becomes 150, giving a 300x150 image.
                    if (kx > ky)
                    {
                        width = (DashboardCanvas.ActualWidth * k);
                    }
                    else
                    {
                        height = (DashboardCanvas.ActualHeight * k);
                    }
                    // A transparent canvas borrows the main grid's background for the render, and
                    // the original brush is restored afterwards on both the success and failure
                    // paths.
                    if (DashboardCanvas.Background == null)
                    {
                        DashboardCanvas.Background = grdMain.Background;
                    }
                    JpegEncoder.RenderElementToStream(ms, DashboardCanvas, compressionRation, k, k,  width, height);
                    DashboardCanvas.Background = currentBrush;
                    return ms.ToArray();
                }
            }
            catch
            {
            }
            DashboardCanvas.Background = currentBrush;
            return null;
        }

        /// <summary>
        /// Always reports no unsaved changes.
        /// </summary>
        public bool HasReportChanged()
        {
            return false;
        }

        /// <summary>
        /// Signals idle before the error so busy indicators are cleared, and shows a message window
        /// only when nobody handles onError and ShowMessages is set.
        /// </summary>
        public void RaiseErrorEvent(string message)
        {
            if (onIdle != null)
                onIdle(this, message);
            if (onError != null)
            {
                onError(this, message);
            }
            else if (ShowMessages)
                MessageWindow.ShowError(message, null);
            isBusy = false;
        }

        /// <summary>
        /// Mirrors RaiseErrorEvent but for information messages through onMessage.
        /// </summary>
        public void RaiseMessageEvent(string message)
        {
            if (onIdle != null)
                onIdle(this, message);
            if (onMessage != null)
                onMessage(this, message);
            else if (ShowMessages)
                MessageWindow.ShowInformation(message, null);
            isBusy = false;
        }

        /// <summary>
        /// Setting isBusy makes GetThumbnail return null until an idle, message or error event
        /// clears it.
        /// </summary>
        public void RaiseBusyEvent(string message)
        {
            if (onBusy != null)
                onBusy(this, message);
            isBusy = true;
        }

        /// <summary>
        /// Clears the busy state set by RaiseBusyEvent.
        /// </summary>
        public void RaiseIdleEvent(string message)
        {
            if (onIdle != null)
                onIdle(this, message);
            isBusy = false;
        }
        #endregion
    }
}
