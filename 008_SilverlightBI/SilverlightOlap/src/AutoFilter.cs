/*
 * Builds a bordered filter panel for one hierarchy: a header with a caption, Filter and Play
 * checkboxes and a close button, then a horizontal scroll bar and a multi-select list of members.
 * The list is filled either from the members saved in the AutoFilterState or from an XMLA query
 * (GetHierarchyMembers), and it keeps its picks across refills. The filling flag tells the event
 * handlers when the code itself is changing the list or the scroll bar, so that only user changes
 * are written to State. User changes also update the page tooltip and raise SelectionChanged. With
 * Play checked, a DispatcherTimer moves the selection forward one member at a time and wraps to
 * the first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Xml.Linq;

namespace SilverlightOlap
{
    /// <summary>
    /// A dashboard's filter on one hierarchy: the hierarchy's members (or those of its subspace, an
    /// MDX set) in a list to pick from, which the dashboard's queries then take (GetSelectedMembersMdx);
    /// with the scroll bar shown it plays through the members one by one, a step each PlayInterval seconds.
    /// </summary>
    public class AutoFilter : Border
    {
        /// <summary>
        /// This may be null; the close button and Changed check for that.
        /// </summary>
        readonly IMainPage page;
        readonly DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// Starts hidden, and the Play checkbox shows it. Its Value is a list index, and
        /// SmallChange and LargeChange of 1 move one member per click.
        /// </summary>
        readonly ScrollBar scrollBar = new ScrollBar { Orientation = Orientation.Horizontal, Visibility = Visibility.Collapsed, SmallChange = 1, LargeChange = 1 };
        /// <summary>
        /// True while Fill or Step set the selection or scroll position. The handlers then neither
        /// write State nor fire SelectionChanged.
        /// </summary>
        bool filling;

        public AutoFilterState State { get; private set; }
        public AppOptions appOptions { get; private set; }
        public ListBox listBox { get; private set; }
        public CheckBox chkShowScrollbar { get; private set; }
        public CheckBox chkUseForFiltering { get; private set; }
        public ObservableCollection<Item> DataCollection { get; private set; }
        public event EventHandler SelectionChanged;

        public AutoFilter(IMainPage page, AppOptions options, AutoFilterState state, string filterSubspace, int playInterval)
        {
            this.page = page;
            appOptions = options;
            State = state;
            // The subspace comes from the constructor argument on every construction, replacing
            // what the saved state held.
            State.filterSubspace = filterSubspace;
            // Only when the state has no server does it take the server, data source and database
            // from the options, all three together.
            if (string.IsNullOrEmpty(State.XmlaServer)) { State.XmlaServer = options.XmlaServer; State.DataSource = options.DataSource; State.Database = options.Database; }
            DataCollection = new ObservableCollection<Item>();
            // Extended mode allows several picks, which is why State keeps SelectedIndexes as well
            // as SelectedIndex.
            listBox = new ListBox { ItemsSource = DataCollection, DisplayMemberPath = "Caption", SelectionMode = SelectionMode.Extended, MaxHeight = 200 };
            // Hidden at start, so playing needs code that makes this checkbox visible.
            chkShowScrollbar = new CheckBox { Content = TalteVo.Translate("rsPlay", "Play"), Visibility = Visibility.Collapsed };
            chkUseForFiltering = new CheckBox { Content = TalteVo.Translate("rsUseForFiltering", "Filter"), IsChecked = true };
            var close = new Button { Content = "x", Padding = new Thickness(3, 0, 3, 0) };
            var header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(new TextBlock { Text = string.IsNullOrEmpty(state.Caption) ? state.Hierarchy : state.Caption, FontWeight = FontWeights.Bold, Margin = new Thickness(2, 0, 6, 0) });
            header.Children.Add(chkUseForFiltering);
            header.Children.Add(chkShowScrollbar);
            header.Children.Add(close);
            var panel = new StackPanel { Margin = new Thickness(2) };
            panel.Children.Add(header);
            panel.Children.Add(scrollBar);
            panel.Children.Add(listBox);
            Child = panel;
            BorderThickness = new Thickness(1);
            BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGray);
            // The interval is clamped to at least 1 second, so a playInterval of 0 or less plays
            // at 1 second.
            timer.Interval = TimeSpan.FromSeconds(Math.Max(1, playInterval));
            timer.Tick += (s, e) => Step();
            // Stops playback before passing this filter to the page's AdjustAutoFilter.
            close.Click += (s, e) => { timer.Stop(); if (page != null) page.AdjustAutoFilter(this); };
            chkUseForFiltering.Click += (s, e) => Changed();
            chkShowScrollbar.Checked += (s, e) => { scrollBar.Visibility = Visibility.Visible; timer.Start(); };
            chkShowScrollbar.Unchecked += (s, e) => { scrollBar.Visibility = Visibility.Collapsed; timer.Stop(); };
            // Scrolling selects the member at the scroll position; Fill keeps Maximum at Count-1,
            // so the index stays in range. Ignored while filling or when the list is empty.
            scrollBar.ValueChanged += (s, e) => { if (!filling && DataCollection.Count > 0) { listBox.SelectedIndex = (int)scrollBar.Value; } };
            listBox.SelectionChanged += (s, e) =>
            {
                if (filling) return;
                // Indexes are taken in list order, not click order; picking items 3 then 1 stores
                // [1, 3].
                State.SelectedIndexes = Enumerable.Range(0, DataCollection.Count).Where(i => listBox.SelectedItems.Contains(DataCollection[i])).ToList();
                State.SelectedIndex = listBox.SelectedIndex;
                Changed();
            };
            // A saved filter lists its saved members (an empty list is read from the server: GetHierarchyMembers).
            if (State.DictionaryCollection.Count > 0)
                Fill(State.DictionaryCollection.Values.ToList(), PickedUNames());
        }

        /// <summary>The unique names of the members the state has picked (SelectedIndexes, else SelectedIndex).</summary>
        List<string> PickedUNames()
        {
            // Indexes are positions in the key order the dictionary enumerates, which is how
            // Fill's listing is read back.
            var listed = State.DictionaryCollection.Keys.ToList();
            // Falls back to the single SelectedIndex when SelectedIndexes is empty. For example,
            // an index of -1 gives [-1], the range check drops it, and nothing is picked.
            var indexes = State.SelectedIndexes.Count > 0 ? State.SelectedIndexes : new List<int> { State.SelectedIndex };
            return indexes.Where(i => i >= 0 && i < listed.Count).Select(i => listed[i]).ToList();
        }

        void Fill(List<Item> members, List<string> picked)
        {
            // Stays true through Clear and every SelectedItems.Add, so the list's SelectionChanged
            // handler returns at once and picks made here don't echo back.
            filling = true;
            DataCollection.Clear();
            // Rebuilt from scratch. A member with a blank UName is listed but not stored, and for
            // a duplicate UName the last member wins.
            State.DictionaryCollection = new Dictionary<string, Item>();
            foreach (var i in members)
            {
                DataCollection.Add(i);
                if (!string.IsNullOrWhiteSpace(i.UName)) State.DictionaryCollection[i.UName] = i;
            }
            // Counts distinct level numbers; members on levels 0, 1, 1, 2 give 3.
            State.LevelCount = DataCollection.Select(i => i.LevelNumber).Distinct().Count();
            foreach (var i in DataCollection.Where(i => picked.Contains(i.UName))) listBox.SelectedItems.Add(i);
            // Recomputes SelectedIndexes to match the restored picks; SelectedIndex is left as it
            // was.
            State.SelectedIndexes = Enumerable.Range(0, DataCollection.Count).Where(i => picked.Contains(DataCollection[i].UName)).ToList();
            // 0 when the list is empty, so the scroll bar never gets a negative maximum.
            scrollBar.Maximum = Math.Max(0, DataCollection.Count - 1);
            filling = false;
        }

        public bool UseForFiltering
        {
            // IsChecked is a bool?, and null counts as not filtering.
            get { return chkUseForFiltering.IsChecked == true; }
        }

        public List<string> CurrentMembersUNames
        {
            // Follows the order of the list box's SelectedItems, which can differ from the list
            // order.
            get { return listBox.SelectedItems.Cast<Item>().Select(i => i.UName).ToList(); }
        }

        /// <summary>The picked members as an MDX set's content ("" when none is picked).</summary>
        public string GetSelectedMembersMdx()
        {
            // Two picks with unique names A and B give "A,B".
            return string.Join(",", CurrentMembersUNames);
        }

        public void AutoPlayIntervalChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Uses the same 1-second floor as the constructor, so the slider can't make the timer
            // spin.
            timer.Interval = TimeSpan.FromSeconds(Math.Max(1, e.NewValue));
        }

        /// <summary>Lists the hierarchy's members (its subspace's, when it has one), keeping the picked ones.</summary>
        public void GetHierarchyMembers()
        {
            // Without a subspace it asks for the hierarchy's Members set; otherwise it uses the
            // subspace expression as given.
            string set = string.IsNullOrWhiteSpace(State.filterSubspace) ? State.Hierarchy + ".Members" : State.filterSubspace;
            string cube = string.IsNullOrEmpty(appOptions.Perspective) ? appOptions.Cube : appOptions.Perspective;
            // Columns are empty and the members are on rows, so each row tuple is one member. Any
            // "]" in the cube name is doubled to keep it inside the bracketed name.
            string mdx = "SELECT {} ON COLUMNS, {" + set + "} ON ROWS FROM [" + (cube ?? "").Replace("]", "]]") + "]";
            // The callback reads the answer from state[1]. Anything that isn't an XDocument leaves
            // the list as it was.
            new Xmla(State.XmlaServer, page, false).Execute(Xmla.EncodeXml(mdx), Xmla.Properties(State.Database, true), "", this, new Xmla.ProcessXmlaResultsDelegate(state =>
            {
                var answer = state[1] as XDocument;
                if (answer == null) return;
                // On a refill it keeps what is selected now. On the first load, with an empty
                // list, it uses the picks saved in the state.
                var picked = DataCollection.Count > 0 ? CurrentMembersUNames : PickedUNames();
                // Takes the first member of each row tuple along with its unique name, caption and
                // level number.
                Fill(CellSet.Parse(answer).RowTuples.Select(t => new Item { UName = t.Members[0].strUName, Caption = t.Members[0].strCaption, LevelNumber = t.Members[0].nLNum }).ToList(), picked);
            }));
        }

        public void Refresh()
        {
            GetHierarchyMembers();
        }

        void Step()
        {
            // Nothing to play through when the list is empty.
            if (DataCollection.Count == 0) return;
            // Wraps around: with 5 members and index 4 selected, the next is 0. With nothing
            // selected, SelectedIndex is -1 and the next is 0.
            int next = (listBox.SelectedIndex + 1) % DataCollection.Count;
            filling = true;
            // filling is true here only so that setting the scroll value doesn't select through
            // the scroll handler.
            scrollBar.Value = next;
            filling = false;
            // This assignment runs with filling false, so the list's handler stores the new index
            // in State and raises SelectionChanged, just as a user click would.
            listBox.SelectedIndex = next;
        }

        void Changed()
        {
            // Updates the page tooltip before SelectionChanged, so listeners see the tooltip
            // already refreshed.
            if (page != null) page.SetAllFilterTooltip();
            if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
        }
    }
}
