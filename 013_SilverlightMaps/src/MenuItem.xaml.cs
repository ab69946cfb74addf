/*
 * Builds one entry of a popup menu: an icon, a text and optional custom content, with its own
 * child Menu for sub-items. Clicking raises Click and hides the enclosing menu; hovering marks the
 * item selected in that menu. Show moves the item to the Selected state, opens the child menu next
 * to it when there are sub-items and takes focus, so that a later loss of focus to anything other
 * than another MenuItem or a CheckBox hides the whole menu chain. The enclosing menus are found by
 * walking Parent links, so the item must be inside a Menu for selection and hiding to work.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace SilverlightMaps
{
    public partial class MenuItem : UserControl
    {
        /// <summary>
        /// Child menu created in every constructor; Items exposes its collection, so sub-items
        /// added there appear in the popup opened by Show.
        /// </summary>
        internal Menu childrenBox;
        private string strImage;

        /// <summary>
        /// Backing delegate for Click, changed only through the compare-and-swap loops below.
        /// </summary>
        private EventHandler click;

        private Map mainPage;

        internal string TextData = "";

        // Raised when the menu item is clicked
        public event EventHandler Click
        {
            // Builds the combined delegate from a snapshot and swaps it in only if click still
            // equals that snapshot; if another thread changed it meanwhile the loop retries, so no
            // subscription is lost.
            add
            {
                EventHandler previous, combined;
                do
                {
                    previous = click;
                    combined = (EventHandler)Delegate.Combine(previous, value);
                } while (System.Threading.Interlocked.CompareExchange(ref click, combined, previous) != previous);
            }

            remove
            {
                EventHandler previous, combined;
                do
                {
                    previous = click;
                    combined = (EventHandler)Delegate.Remove(previous, value);
                } while (System.Threading.Interlocked.CompareExchange(ref click, combined, previous) != previous);
            }
        }

        /// <summary>
        /// Base constructor used by all others; it must run before Text or Image are set because it
        /// calls InitializeComponent, which creates txtMenuItem and imgMenuItem.
        /// </summary>
        public MenuItem(Map parent)
        {
            mainPage = parent;
            InitializeComponent();
            childrenBox = new Menu(parent, this);
            this.LostFocus += new RoutedEventHandler(Menu_LostFocus);
            // Makes the item focusable; Show calls Focus, and that focus is what later raises
            // LostFocus to close the menu.
            this.IsTabStop = true;
            this.mainPage.IsHitTestVisible = true;

            this.MouseLeftButtonUp += new MouseButtonEventHandler(UserControl_MouseLeftButtonUp);
            this.MouseLeftButtonDown += new MouseButtonEventHandler(UserControl_MouseLeftButtonDown);
        }

        private void Menu_LostFocus(object sender, RoutedEventArgs e)
        {
            // Focus moving to another MenuItem or a CheckBox keeps the menu open, so moving
            // between items or toggling a check box inside the menu does not close it.
            if (!(FocusManager.GetFocusedElement() is MenuItem))
            {
                if (!(FocusManager.GetFocusedElement() is CheckBox))
                {
                    // Hides the outermost menu if there is one, else the nearest menu, else only
                    // this item and its submenu.
                    Menu r = this.TopMenu;
                    if (r != null) r.Hide();
                    else if (this.MainMenu != null) this.MainMenu.Hide();
                    else this.Hide();
                }
            }
        }

        // Creates a menu item with an icon and a Text
        public MenuItem(string text, string imgSource, Map parent) : this(parent)
        {
            this.Text = text;
            this.Image = imgSource;
        }

        // Creates a menu item with an icon, a Text, and a custom content
        public MenuItem(string text, string imgSource, FrameworkElement content, Map parent) : this(parent)
        {
            // Clears every child of the item grid, including the icon and text elements, so only
            // the custom content remains visible even though Image and Text were set.
            this.Image = imgSource;
            this.Text = text;
            this.grdMenuItem.Children.Clear();
            this.grdMenuItem.Children.Add(content);
        }

        // Creates a menu item with a Text and a custom content
        public MenuItem(FrameworkElement content, string text, Map parent)
            : this(parent)
        {
            // Clearing the icon sets its source to null; the content is added beside the existing
            // icon and text, not in place of them.
            this.Image = "";
            this.Text = text;
            this.grdMenuItem.Children.Add(content);
        }

        // Creates a menu item with an icon and a custom content
        public MenuItem(string imgSource, FrameworkElement content, Map parent)
            : this(parent)
        {
            this.Image = imgSource;
            // Removes the text block and places the content in grid column 1 at left and centre.
            this.grdMenuItem.Children.Remove(txtMenuItem);
            this.grdMenuItem.Children.Add(content);
            content.HorizontalAlignment = HorizontalAlignment.Left;
            content.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(content, 1);
        }

        /// <summary>
        /// Climbs from the nearest Menu through each menu's ParentItem to the outermost menu; e.g.
        /// a third-level item returns the root menu, while a top-level item returns its own
        /// MainMenu.
        /// </summary>
        public Menu TopMenu
        {
            get
            {
                if (this.MainMenu == null || this.MainMenu.ParentItem == null)
                {
                    return this.MainMenu;
                }

                Menu m = this.MainMenu;
                while (m != null && m.ParentItem != null && m.ParentItem.MainMenu != null)
                {
                    m = m.ParentItem.MainMenu;
                }

                return m;
            }
        }

        /// <summary>
        /// Walks the Parent chain to the nearest Menu ancestor, or null when the item sits in no
        /// Menu.
        /// </summary>
        public Menu MainMenu
        {
            get
            {
                FrameworkElement fe = this.Parent as FrameworkElement;
                while (fe != null)
                {
                    if (fe is Menu) return (Menu)fe;
                    fe = fe.Parent as FrameworkElement;
                }

                return null;
            }
        }

        // The path of the menu icon
        public string Image
        {
            get
            {
                // Never returns null; an unset icon reads as an empty string.
                if (strImage != null)
                    return strImage;
                else
                    return string.Empty;
            }
            set
            {
                // Null or empty clears both the stored path and the image source.
                if (string.IsNullOrEmpty(value))
                {
                    strImage = null;
                    imgMenuItem.Source = null;
                }
                else
                {
                    // Keeps only the lower-cased file name and maps it to a .png resource; e.g.
                    // "icons/Zoom.png.gif" becomes "zoom.png.gif", then "zoom.png", and "a/B.gif"
                    // becomes "b.png".
                    string filename = value.Substring(value.LastIndexOf("/") + 1).ToLower();
                    if (filename.EndsWith(".png.gif")) filename = filename.Replace(".gif", "");
                    if (filename.EndsWith(".gif")) filename = filename.Replace(".gif", ".png");
                    BitmapImage b = new BitmapImage();
                    // Strips ".png" and adds it back once, so the resource path always ends in a
                    // single ".png" under the assembly's Images folder.
                    b.UriSource = new Uri("/SilverlightMaps;component/Images/" + filename.ToLower().Replace(".png", "") + ".png", UriKind.Relative);
                    imgMenuItem.SetValue(System.Windows.Controls.Image.SourceProperty, b);
                    // Stores the value as given, not the rewritten name, so the getter returns
                    // what the caller set.
                    strImage = value;
                }
            }
        }

        // Child menu items
        public UIElementCollection Items
        {
            get
            {
                return this.childrenBox.Items;
            }
        }

        // Hide the menu item
        internal void Hide()
        {
            // Returns to the Normal visual state and closes the submenu, leaving the item itself
            // visible.
            VisualStateManager.GoToState(this, "Normal", true);
            this.childrenBox.Hide();
        }

        // Show the menu item
        internal void Show()
        {
            VisualStateManager.GoToState(this, "Selected", true);
            // The submenu opens only when there are sub-items, placed from the item's position
            // relative to the map with anchor points 2 px inside its left and right edges; any
            // error during placement is swallowed.
            if (Items.Count > 0)
            {
                try
                {
                    Point x = this.GetRelCoord(mainPage);
                    double y = x.Y;
                    double AX = x.X;
                    childrenBox.ShowPopup(new Point(AX + 2, y), new Point(AX + ActualWidth - 2, y));
                }
                catch { }
            }
            // Focus is taken even without sub-items, so a later loss of focus still closes the
            // menu.
            Focus();
        }

        public Point GetRelCoord(UIElement relativeTo)
        {
            if (this != null && relativeTo != null)
            {
                try
                {
                    // Returns the item's top-left corner in relativeTo's coordinates; when there
                    // is no target or the transform throws, the result is (0,0).
                    return this.TransformToVisual(relativeTo).Transform(new Point(0, 0));
                }
                catch { return new Point(); }
            }
            else return new Point();
        }

        /// <summary>
        /// Same as Show but with a caller-supplied position instead of one computed from the map.
        /// </summary>
        internal void Show(Point coord)
        {
            VisualStateManager.GoToState(this, "Selected", true);
            if (Items.Count > 0)
            {
                try
                {
                    double y = coord.Y;
                    double AX = coord.X;
                    childrenBox.ShowPopup(new Point(AX + 2, y), new Point(AX + ActualWidth - 2, y));
                }
                catch { }
            }
            Focus();
        }

        private void Item_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.MainMenu != null)
                this.MainMenu.SetSelected(this);
        }

        private void Item_MouseLeave(object sender, MouseEventArgs e)
        {
            // Keeps the item selected while its submenu is open, so moving into the submenu does
            // not clear the highlight.
            if (!this.childrenBox.IsOpen && this.MainMenu != null)
                this.MainMenu.SetSelected(null);
        }

        internal void OnClick()
        {
            if (click != null) click(this, new EventArgs());
        }

        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marks the event handled so it does not bubble to parent items or the map, then
            // raises Click and closes the nearest menu.
            e.Handled = true;
            this.OnClick();
            if (this.MainMenu != null) this.MainMenu.Hide();
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handling the press too keeps it from reaching elements beneath the menu.
            e.Handled = true;
        }

        public string Text
        {
            get
            {
                // Returns an empty string when the text block is absent.
                if (this.txtMenuItem != null)
                    return txtMenuItem.Text;
                else
                    return "";
            }
            set
            {
                txtMenuItem.Text = value;
            }
        }

        public System.Windows.Controls.TextBlock TextBlockItem
        {
            get
            {
                return this.txtMenuItem;
            }
        }
    }
}
