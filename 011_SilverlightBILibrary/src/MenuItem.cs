/*
 * A Silverlight menu entry shows an icon plus text, custom content or a hyperlink, and owns a
 * child Menu that holds its submenu items. Pressing and releasing the left button on an entry with
 * no children raises Click and hides the enclosing Menu. Show puts the entry in the "Selected"
 * visual state and, if Items is non-empty, opens the child popup beside it. MainMenu finds the
 * containing Menu by walking up the Parent chain, and TopMenu follows ParentItem links from there
 * up to the outermost menu.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SilverlightBI.Library
{
    public partial class MenuItem : UserControl
    {
        /// <summary>
        /// Submenu owned by this entry, built in the base constructor; Items reads its children,
        /// and a non-empty Items is what makes this entry a branch rather than a leaf.
        /// </summary>
        internal Menu childrenBox;
        private string strImage = null;
        public string TextData = "";
        public event EventHandler Click = null;
        /// <summary>
        /// Hides the inherited Parent; it is the panel used as the coordinate reference for the
        /// submenu popup, while MainMenu deliberately reads base.Parent.
        /// </summary>
        private Panel Parent;

        /// <summary>
        /// Every other constructor chains here, so childrenBox and the mouse handlers exist before
        /// any text, image or content is applied.
        /// </summary>
        public MenuItem(Panel parent)
        {
            Parent = parent;
            InitializeComponent();
            childrenBox = new Menu(parent, this);
            IsTabStop = true;

            Parent.IsHitTestVisible = true;

            MouseLeftButtonUp += new MouseButtonEventHandler(UserControl_MouseLeftButtonUp);
            // The down handler only marks the event handled so it does not bubble up to containing
            // elements.
            MouseLeftButtonDown += new MouseButtonEventHandler(UserControl_MouseLeftButtonDown);
        }

        /// <summary>
        /// After this, members that go through childrenBox (Items, Show, Hide) can no longer be
        /// used; removing with a new delegate works because delegates compare by target and method.
        /// </summary>
        public void Clear()
        {
            Parent = null;
            childrenBox = null;
            MouseLeftButtonUp -= new MouseButtonEventHandler(UserControl_MouseLeftButtonUp);
            MouseLeftButtonDown -= new MouseButtonEventHandler(UserControl_MouseLeftButtonDown);
        }

        /// <summary>
        /// Branch entries return early so an open submenu stays up; otherwise the menu tree is
        /// hidden unless focus moved to another MenuItem, a CheckBox or a HyperlinkButton.
        /// </summary>
        void Menu_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Items.Count > 0)
                return;

            object obj = FocusManager.GetFocusedElement();

            if (!(obj is MenuItem) && !(obj is CheckBox) && !(obj is HyperlinkButton))
            {
                Menu m = TopMenu;
                if (m != null)
                    m.Hide();
                else if (MainMenu != null)
                    MainMenu.Hide();
                else
                    this.Hide();
            }
        }


        public MenuItem(string text, string imgSource, Panel parent) : this(parent)
        {
            Text = text;
            Image = imgSource;
        }

        /// <summary>
        /// Clearing the grid removes the icon and text block, so the image and text set just before
        /// are not displayed; only content remains.
        /// </summary>
        public MenuItem(string text, string imgSource, FrameworkElement content, Panel parent) : this(parent)
        {
            Image = imgSource;
            Text = text;
            grdMenuItem.Children.Clear();
            grdMenuItem.Children.Add(content);
        }

        /// <summary>
        /// Content is added alongside the existing icon and text without a column, so it lands in
        /// the grid's first column.
        /// </summary>
        public MenuItem(FrameworkElement content, string text, Panel parent) : this(parent)
        {
            Image = "";
            Text = text;
            grdMenuItem.Children.Add(content);
        }

        /// <summary>
        /// The text block is removed and the content takes its column 1 slot; Text still reads the
        /// detached text block.
        /// </summary>
        public MenuItem(string imgSource, FrameworkElement content, Panel parent) : this(parent)
        {
            Image = imgSource;
            grdMenuItem.Children.Remove(txtMenuItem);
            grdMenuItem.Children.Add(content);
            content.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            content.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            Grid.SetColumn(content, 1);
        }

        /// <summary>
        /// The label lives in the hyperlink, not in txtMenuItem, so Text stays empty; the link
        /// opens in a new window and clicking it hides the containing menu.
        /// </summary>
        public MenuItem(string text, string imgSource, Uri uri, Panel parent) : this(parent)
        {
            Image = imgSource;

            grdMenuItem.Children.Remove(txtMenuItem);
            HyperlinkButton hl = new HyperlinkButton();
            hl.NavigateUri = uri;
            hl.IsTabStop = false;
            hl.BorderThickness = new System.Windows.Thickness(0);
            hl.TargetName = "_blank";
            hl.Foreground = new SolidColorBrush(Colors.Black);
            hl.Content = new TextBlock { Text = text };
            hl.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            hl.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            hl.Margin = new Thickness(3, 5, 5, 5);
            HyperlinkButton h = hl;
            h.Click += (s3, e3) => MainMenu.Hide();
            grdMenuItem.Children.Add(h);
            Grid.SetColumn(h, 1);
        }

        /// <summary>
        /// Resets the visual state and recursively hides the submenu.
        /// </summary>
        internal void Hide()
        {
            VisualStateManager.GoToState(this, "Normal", true);
            childrenBox.Hide();
        }

        public Grid Content
        {
            get
            {
                return grdMenuItem;
            }
        }

        void Item_MouseEnter(object sender, MouseEventArgs e)
        {
            if (MainMenu != null)
            {
                MainMenu.SetSelected(this);
            }
        }

        /// <summary>
        /// An open submenu keeps this entry highlighted so the user can move into it.
        /// </summary>
        void Item_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!childrenBox.IsOpen)
            {
                MainMenu.SetSelected(null);
            }
        }

        internal void OnClick()
        {
            if (Click != null)
            {
                Click(this, new EventArgs());
            }
        }

        /// <summary>
        /// The popup gets two candidate points relative to Parent: left edge plus 2 and right edge
        /// minus 2, both 2 pixels higher. An entry at (10,40) with width 100 gives (12,38) and
        /// (108,38). Positioning errors are swallowed and focus is still taken.
        /// </summary>
        public void Show()
        {
            VisualStateManager.GoToState(this, "Selected", true);

            if (Items.Count > 0)
            {
                try
                {
                    Point p = GetRelCoord(Parent);
                    double y = p.Y - 2;
                    double x = p.X;

                    childrenBox.ShowPopup(new Point(x + 2, y), new Point(x + ActualWidth - 2, y));
                }
                catch { }
            }
            this.Focus();
        }

        /// <summary>
        /// Returns this entry's top-left corner in relativeTo's coordinates, or (0,0) when
        /// relativeTo is null or the transform fails.
        /// </summary>
        public Point GetRelCoord(UIElement relativeTo)
        {
            if (this != null && relativeTo != null)
            {
                try
                {
                    return this.TransformToVisual(relativeTo).Transform(new Point(0, 0));
                }
                catch
                {
                    return new Point();
                }
            }
            else
                return new Point();
        }

        /// <summary>
        /// Uses the supplied point without the 2-pixel adjustments: (10,40) with width 100 gives
        /// (10,40) and (110,40).
        /// </summary>
        public void Show(Point coord)
        {
            VisualStateManager.GoToState(this, "Selected", true);

            if (Items.Count > 0)
            {
                try
                {
                    double y = coord.Y; ;
                    double x = coord.X;

                    childrenBox.ShowPopup(new Point(x, y), new Point(x + ActualWidth, y));
                }
                catch { }
            }
            this.Focus();
        }

        /// <summary>
        /// Branch entries never raise Click; the event is marked handled only when the entry sits
        /// inside a Menu.
        /// </summary>
        void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (Items.Count > 0)
                    return;

                OnClick();

                if (MainMenu != null)
                {
                    MainMenu.Hide();
                    e.Handled = true;
                }
            }
            catch { }
        }

        void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// The getter returns empty instead of null; the setter keeps the original string in
        /// strImage.
        /// </summary>
        public string Image
        {
            get
            {
                if (strImage != null)
                {
                    return strImage;
                }

                return string.Empty;
            }
            // A value containing ';' is used as a relative resource URI as is. Otherwise the file
            // name after the last '/' is lowercased, ".png.gif" and ".gif" endings become ".png",
            // and it is loaded from the library's Images folder. For "icons/Save.GIF": "save.gif",
            // then "save.png", giving "/SilverlightBI.Library;component/Images/save.png".
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.strImage = null;
                    imgMenuItem.Source = null;
                }
                else
                {
                    string imgStr = value.Substring(value.LastIndexOf("/") + 1).ToLower();

                    if (imgStr.EndsWith(".png.gif"))
                    {
                        imgStr = imgStr.Replace(".gif", "");
                    }

                    if (imgStr.EndsWith(".gif"))
                    {
                        imgStr = imgStr.Replace(".gif", ".png");
                    }

                    BitmapImage img = new BitmapImage();

                    if (value.IndexOf(";") > -1) img.UriSource = new Uri(value, UriKind.Relative); else img.UriSource = new Uri("/SilverlightBI.Library;component/Images/" + imgStr.ToLower().Replace(".png", "") + ".png", UriKind.Relative);

                    this.imgMenuItem.SetValue(System.Windows.Controls.Image.SourceProperty, img);
                    strImage = value;
                }
            }
        }

        public UIElementCollection Items
        {
            get
            {
                return this.childrenBox.Items;
            }
        }

        /// <summary>
        /// Climbs through each menu's ParentItem to that item's MainMenu until a menu has no parent
        /// item; returns null when this entry is not inside a Menu.
        /// </summary>
        public Menu TopMenu
        {
            get
            {
                if (MainMenu == null || MainMenu.ParentItem == null)
                    return MainMenu;
                else
                {
                    Menu m = MainMenu;

                    while (m != null && m.ParentItem != null && m.ParentItem.MainMenu != null) {
                        m = m.ParentItem.MainMenu;
                    }

                    return m;
                }
            }
        }

        /// <summary>
        /// Nearest Menu ancestor via base.Parent; null until the entry is placed in a Menu.
        /// </summary>
        public Menu MainMenu
        {
            get
            {
                FrameworkElement el = base.Parent as FrameworkElement;

                while (el != null)
                {
                    if (el is Menu)
                    {
                        return (Menu)el;
                    }
                    el = el.Parent as FrameworkElement;
                }
                return null;
            }
        }

        public string Text
        {
            get
            {
                if (this.txtMenuItem != null)
                    return txtMenuItem.Text;
                else
                    return "";
            }
            // Writes to txtMenuItem even when the content constructor has detached it from the
            // grid, so the change is not shown.
            set
            {
                this.txtMenuItem.Text = value;
            }
        }

        public TextBlock TextBlockItem
        {
            get
            {
                return txtMenuItem;
            }
        }
    }
}
