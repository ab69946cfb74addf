using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows;
using Telerik.Windows.Controls;
using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;

namespace SilverlightBI
{
    // Description (link)
    // http://www.telerik.com/community/blogs/silverlight/2013/may/04/how-to-create-tabcontrol-with-visual-studio-2010-look-and-scroll-functionality.aspx

    public class TabControlVS2010Style : TabControl
    {
        #region Fields and Properties

        // Scroll button top style
        public static readonly DependencyProperty TabLeftScrollButtonTopStyleProperty =
            DependencyProperty.Register("TabLeftScrollButtonTopStyle", typeof(Style), typeof(TabControlVS2010Style), new PropertyMetadata(null));
        [Description("Gets or sets the tab top left button style")]
        [Category("ScrollButton")]
        public Style TabLeftScrollButtonTopStyle
        {
            get { return (Style)GetValue(TabLeftScrollButtonTopStyleProperty); }
            set { SetValue(TabLeftScrollButtonTopStyleProperty, value); }
        }
        public static readonly DependencyProperty TabRightScrollButtonTopStyleProperty =
            DependencyProperty.Register("TabRightScrollButtonTopStyle", typeof(Style), typeof(TabControlVS2010Style), new PropertyMetadata(null));
        [Description("Gets or sets the tab top right button style")]
        [Category("ScrollButton")]
        public Style TabRightScrollButtonTopStyle
        {
            get { return (Style)GetValue(TabRightScrollButtonTopStyleProperty); }
            set { SetValue(TabRightScrollButtonTopStyleProperty, value); }
        }

        #endregion

        #region Constructor

        // Constructor
        public TabControlVS2010Style()
        {
            // Define the default style key
            this.DefaultStyleKey = typeof(TabControlVS2010Style);
            
            // Register for the tab selection change event
            this.SelectionChanged += OnSelectionChanged;
        }

        #endregion

        #region Template

        // Holds the scroll buttons
        private RepeatButton tabLeftScrollButton;
        private RepeatButton tabRightScrollButton;
        private RepeatButton tabManageButton;
        private Button tabAddItemButton;
        // Holds the scroll viewer
        private ScrollViewer tabScrollViewer;
        // Holds the tab panel
        private TabPanel tabPanelTop;

        // Override the OnApplyTemplate function
        public override void OnApplyTemplate()
        {
            // Get the base component
            base.OnApplyTemplate();

            // Get left scroll button
            tabLeftScrollButton = GetTemplateChild("TabLeftScrollButtonTop") as RepeatButton;
            // Get right scroll button
            tabRightScrollButton = GetTemplateChild("TabRightScrollButtonTop") as RepeatButton;
            // Get manage scroll button
            tabManageButton = GetTemplateChild("TabPanelManageButtonTop") as RepeatButton;
            // Get the scroll view
            tabScrollViewer = GetTemplateChild("TabScrollViewerTop") as ScrollViewer;
            // Get the tab panel
            tabPanelTop = GetTemplateChild("TabPanelTop") as TabPanel;

            tabAddItemButton = GetTemplateChild("TabAddItemButton") as Button;

            // If the tab left scroll button exists
            if (tabLeftScrollButton != null)
                // Register left scroll button click events
                tabLeftScrollButton.Click += tabLeftScrollButton_Click;
            // If the tab right scroll button exists
            if (tabRightScrollButton != null)
                // Register right scroll button click events
                tabRightScrollButton.Click += tabRightScrollButton_Click;
            // If the tab add item button exists
            if (tabAddItemButton != null)
                // Register add button click events
                tabAddItemButton.Click += tabAddItemButton_Click;
            // If the tab manage button exists
            if (tabManageButton != null)
                // Register manage button click events
                tabManageButton.Click += tabManageButton_Click;
        }

        
                
        #endregion

        #region Selection Management

        // Updates the scroll position every time the tab items are selected
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ScrollToSelectedItem();
        }

        #endregion

        #region Overrides

        protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
        {
            // Arrow availability is recomputed after every arrange, since adding, removing or
            // resizing tabs changes ScrollableWidth.
            var result = base.ArrangeOverride(finalSize);

            UpdateScrollButtonsAvailability();

            return result;
        }

        #endregion

        #region ScrollView Management

        void tabRightScrollButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.tabScrollViewer != null && this.tabPanelTop != null)
            {
                // Tabs are walked left to right, and the first one whose right edge passes the
                // viewport's right edge is scrolled fully into view. One click reveals one tab,
                // and the offset is capped at ScrollableWidth.
                for (int i = 0; i < this.Items.Count; i++)
                {
                    // Get the selected TabItem
                    TabItem selectedItem = this.Items[i] as TabItem;

                    // Calculate how much is to the right from the end of the key.
                    var transform = selectedItem.TransformToVisual(this.tabScrollViewer);
                    // The tab's right edge in viewer coordinates; e.g. a viewer 300 wide and an
                    // edge at 340 give an extra scroll of 40.
                    var right = transform.Transform(new Point(selectedItem.ActualWidth, 0)).X;
                    if (right <= this.tabScrollViewer.ActualWidth)
                        continue;
                    var extraScroll = right - this.tabScrollViewer.ActualWidth;

                    // Scroll to the key position.
                    var newOffset = Math.Min(
                        this.tabScrollViewer.HorizontalOffset + extraScroll,
                        this.tabScrollViewer.ScrollableWidth);

                    this.tabScrollViewer.ScrollToHorizontalOffset(newOffset);
                        
                    UpdateScrollButtonsAvailability(horizontalOffset: newOffset);

                    return;
                }
            }
        }


        void tabLeftScrollButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.tabScrollViewer != null)
            {
                // Holds the width of the last tab that lay wholly left of the viewport. If the
                // next tab starts exactly at 0, the click scrolls back by that whole width.
                double extraScroll = 0;
                for (int i = 0; i < this.Items.Count; i++)
                {
                    // Get the selected TabItem
                    TabItem selectedItem = this.Items[i] as TabItem;

                    // Calculate how much is to the left from the beginning of the key.
                    var transform = selectedItem.TransformToVisual(this.tabScrollViewer);
                    var left = transform.Transform(new Point(0, 0));
                    var right = transform.Transform(new Point(selectedItem.ActualWidth, 0));

                    

                    // A tab fully hidden to the left is skipped; the first tab that reaches into
                    // the viewport decides the scroll.
                    if (left.X < 0 && right.X <= 0)
                    {
                        extraScroll = selectedItem.ActualWidth;
                        continue;
                    }
                    else
                    {
                        // extraSroll = 0 if item is fully visable, -left.X if item is not fully visable
                        if (left.X < 0 && right.X > 0)
                            extraScroll = -left.X;

                        // Scroll to the key position.
                        var newOffset = Math.Min(
                            this.tabScrollViewer.HorizontalOffset - extraScroll,
                            this.tabScrollViewer.ScrollableWidth);
                        // The offset may come out below 0 here; the value sent to
                        // UpdateScrollButtonsAvailability is clamped to 0 there.
                        this.tabScrollViewer.ScrollToHorizontalOffset(newOffset);

                        UpdateScrollButtonsAvailability(horizontalOffset: newOffset);

                        return;
                    }

                }
            }
        }

        // Manage tabs 
        private RadContextMenu _manageTabsContextMenu = null;

        void tabManageButton_Click(object sender, RoutedEventArgs e)
        {
            // A second click on the manage button closes an open menu instead of building a new
            // one.
            if (_manageTabsContextMenu != null && _manageTabsContextMenu.IsOpen)
            {
                _manageTabsContextMenu.IsOpen = false;
                return;
            }
            var menuItems = new MenuItemsCollection();
            for (int i = 0; i < this.Items.Count; i++)
            {
                // Get the selected TabItem
                TabItem selectedItem = this.Items[i] as TabItem;
                if (selectedItem == null)
                    continue;

                TabItemHeaderVS2010Style selectedHeader = selectedItem.Header as TabItemHeaderVS2010Style;
                if (selectedHeader == null)
                    continue;

                // Calculate how much is to the left from the beginning of the key.
                var transform = selectedItem.TransformToVisual(this.tabScrollViewer);
                var left = transform.Transform(new Point(0, 0));
                var right = transform.Transform(new Point(selectedItem.ActualWidth, 0));

                var menuItem = new MenuItem()
                    {
                        Icon = selectedHeader.ImageSource,
                        Text = selectedHeader.Text,
                        Tag = selectedItem,
                        IsEnabled = true
                    };
                // Tabs that are partly or wholly scrolled out of view are shown in italics, and
                // the selected tab in bold.
                if (left.X < 0 || right.X > tabScrollViewer.ActualWidth)
                    menuItem.FontStyle = FontStyles.Italic;
                if (selectedItem.IsSelected)
                    menuItem.FontWeight = FontWeights.Bold;

                menuItems.Add(menuItem);
            }

            _manageTabsContextMenu = new RadContextMenu();
            _manageTabsContextMenu.ItemContainerStyle = App.TheApp.Resources["RadMenuItemStyle"] as Style;
            _manageTabsContextMenu.ItemTemplate = App.TheApp.Resources["RadMenuItemTemplate"] as Telerik.Windows.Controls.HierarchicalDataTemplate;
            // If either app resource is missing, the menu is never opened, so the button does
            // nothing.
            if (_manageTabsContextMenu.ItemContainerStyle == null 
                || _manageTabsContextMenu.ItemTemplate == null) return;
            _manageTabsContextMenu.HorizontalOffset = 0;
            // The menu opens directly under the manage button, using the button's height as the
            // vertical offset.
            _manageTabsContextMenu.VerticalOffset = tabManageButton.ActualHeight ;
            _manageTabsContextMenu.Placement = Telerik.Windows.Controls.PlacementMode.Relative;
            _manageTabsContextMenu.PlacementTarget = tabManageButton;
            _manageTabsContextMenu.Opening += (s1, e1) =>
            {
                // ItemsSource is reset to null first so the menu rebinds to the list on each
                // opening.
                _manageTabsContextMenu.ItemsSource = null;
                _manageTabsContextMenu.ItemsSource = menuItems;
            };
            _manageTabsContextMenu.ItemClick += (s1, e1) =>
                {
                    var menuItem = (e1.OriginalSource as RadMenuItem).DataContext as MenuItem;
                    if (menuItem == null)
                        return;
                    if (menuItem.Tag == null)
                        return;
                    var tabItem = menuItem.Tag as TabItem;
                    if (tabItem == null)
                        return;

                    // Selecting the tab raises SelectionChanged, which scrolls the chosen tab into
                    // view. The second check sets it again if the first assignment did not take.
                    tabItem.IsSelected = true;
                    if (!tabItem.IsSelected)
                        tabItem.IsSelected = true;
                };

            _manageTabsContextMenu.IsOpen = true;

        }

        // Updates the visibility and the enable state of the buttons
        private void UpdateScrollButtonsAvailability(double? horizontalOffset = null, 
                                                     double? extraScrollableWidth = null)
        {
            if (this.tabScrollViewer != null)
            {
                // An explicit offset is passed right after ScrollToHorizontalOffset, because the
                // viewer's HorizontalOffset may still hold the old value until the next layout
                // pass. Negative values are clamped to 0.
                double currentHorizontalOffset = Math.Max(horizontalOffset ?? this.tabScrollViewer.HorizontalOffset, 0d);
                // The optional width is subtracted from ScrollableWidth and the result floored at
                // 0; e.g. 120 scrollable minus 30 gives 90, and 20 minus 30 gives 0.
                double currentScrollableWidth = Math.Max(this.tabScrollViewer.ScrollableWidth - (extraScrollableWidth ?? 0d), 0);
                // With nothing to scroll (scrollable width 0) both arrows are collapsed rather
                // than just disabled, so a tab strip that fits takes no arrow space.
                if (this.tabLeftScrollButton != null)
                {
                    if (currentScrollableWidth == 0)
                        this.tabLeftScrollButton.Visibility = Visibility.Collapsed;
                    else this.tabLeftScrollButton.Visibility = Visibility.Visible;

                    this.tabLeftScrollButton.IsEnabled =
                        currentHorizontalOffset > 0;
                }

                if (this.tabRightScrollButton != null)
                {
                    if (currentScrollableWidth == 0)
                        this.tabRightScrollButton.Visibility = Visibility.Collapsed;
                    else this.tabRightScrollButton.Visibility = Visibility.Visible;

                    this.tabRightScrollButton.IsEnabled =
                        currentHorizontalOffset < currentScrollableWidth;
                }
            }
        }

        // Make selected tab visable
        private void ScrollToSelectedItem()
        {
            // Get the selected TabItem
            TabItem selectedItem = this.SelectedItem as TabItem;
            if (selectedItem == null || this.tabScrollViewer == null)
                return;

            // Sometimes the selected TabItem has no actual size,
            // so we update it's layout.
            if (selectedItem.ActualWidth == 0)
            {
                selectedItem.UpdateLayout();

                // If after the update its size is 0, return
                if (selectedItem.ActualWidth == 0)
                    return;

                // Recursive call this method after update the layout
                ScrollToSelectedItem();
                return;
            }

            // Calculate the distance between the left 
            // side of the ScrollViewer and the left 
            // side of the TabItemKey that fits in the ScrollViewer
            double leftMargin = this.Items
                                    .Cast<TabItem>()
                                    .TakeWhile(ti => ti != selectedItem)
                                    .Sum(ti => ti.ActualWidth);

            // Case where the tab's right edge lies past the visible window; e.g. offset 0,
            // viewport 300, left 250, width 100 give an extra scroll of 50.
            if (leftMargin + selectedItem.ActualWidth > this.tabScrollViewer.HorizontalOffset + this.tabScrollViewer.ViewportWidth)
            {
                var extraScroll = leftMargin + selectedItem.ActualWidth - (
                    this.tabScrollViewer.HorizontalOffset + this.tabScrollViewer.ViewportWidth);
                // Adds the panel's horizontal margins to the target offset. With the example above
                // and a left margin of 10, the offset becomes 0 + 50 + 10 = 60. This reads
                // tabPanelTop without a null check.
                var margin = this.tabPanelTop.Margin.Left + this.tabPanelTop.Margin.Right;

                // The selected TabItem is scrolled to the right, and instead of fully visible it is 
                // partially visible (the left part is visible, but the right part is not visible).
                // Stil a TabPanelKeys has "Margin = 10,0,0,0", so we have to compensate for that.
                extraScroll += this.tabScrollViewer.HorizontalOffset + margin;

                // Scroll the ScrollViewer to the left 
                // that it fits in the middle of ScrollViewer
                this.tabScrollViewer.ScrollToHorizontalOffset(extraScroll);
                UpdateScrollButtonsAvailability(horizontalOffset: extraScroll);

                return;
            }

            // If the selected TabItem is scrolled to the left 
            // which means that it is not visible at at all
            if (leftMargin < this.tabScrollViewer.HorizontalOffset)
            {
                // Scroll the TabControl to LeftMargin location as an offset
                this.tabScrollViewer.ScrollToHorizontalOffset(leftMargin);

                UpdateScrollButtonsAvailability(horizontalOffset: leftMargin);
            }
        }
        #endregion

        #region AddCommand
        public ICommand AddItemCommand
        {
            get { return (ICommand)GetValue(AddItemCommandProperty); }
            set { SetValue(AddItemCommandProperty, value); }
        }
        public static readonly DependencyProperty AddItemCommandProperty =
            DependencyProperty.Register("AddItemCommand", typeof(ICommand), typeof(TabControlVS2010Style), new PropertyMetadata(null));

        void tabAddItemButton_Click(object sender, RoutedEventArgs e)
        {
            // The command gets a null parameter; when it is unset or CanExecute is false, the add
            // button does nothing.
            if (AddItemCommand != null && AddItemCommand.CanExecute(null))
                AddItemCommand.Execute(null);
        }

        #endregion

    }
}
