/*
 * Popup menu that lives in a StandardPopup over a given panel and lists its entries as child
 * elements. A menu opened from a MenuItem records that item as ParentItem, which lets TopMenu
 * climb to the root of a cascade. ShowPopup measures the menu, places it so it stays inside the
 * panel, then opens the popup. SetSelected keeps at most one item shown at a time, and losing
 * focus to anything but a MenuItem, CheckBox or HyperlinkButton closes the topmost menu.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System;
using System.Windows.Input;
using System.Windows.Markup;

namespace SilverlightBI.Library
{
    public partial class Menu : UserControl
    {
        /// <summary>
        /// The single item currently shown through SetSelected; null when none is.
        /// </summary>
        private MenuItem selectedMenuItem;
        /// <summary>
        /// Given this control as its child in the constructor, so opening or closing it shows or
        /// hides the menu.
        /// </summary>
        internal StandardPopup Popup;
        /// <summary>
        /// Panel whose actual size bounds placement in ShowPopup.
        /// </summary>
        private Panel _parent;
        /// <summary>
        /// Item that owns this menu as a submenu; null for a root menu.
        /// </summary>
        internal MenuItem ParentItem;
        public event EventHandler OnHide;

        public Menu(Panel parent)
            : this(parent, null) {
        }

        public Menu(Panel parent, MenuItem parentItem) {
            ParentItem = parentItem;
            _parent = parent;
            Popup = new StandardPopup(parent);
            this.InitializeComponent();
            // Lets the menu take focus, which the LostFocus handler needs in order to notice focus
            // moving elsewhere.
            IsTabStop = true;
            Popup.Child = this;
        }

        private void FocusNextItem(bool down) {
        }

        private void Menu_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
            object o = FocusManager.GetFocusedElement();
            // Focus moving to a menu entry, or to an embedded checkbox or link, keeps the menu
            // open.
            if (!(o is MenuItem) && !(o is CheckBox) && !(o is HyperlinkButton)) {
                // Closes the cascade from its root instead of only this submenu.
                Menu topMenu = TopMenu;
                if (topMenu != null)
                    topMenu.Hide();
                else
                    Hide();
            }
        }

        public Menu TopMenu {
            get {
                if (ParentItem == null)
                    return this;

                Menu res = this;
                // Walks up through each parent item's MainMenu and stops when there is no parent
                // item or it has no MainMenu.
                while (res.ParentItem != null && res.ParentItem.MainMenu != null)
                    res = res.ParentItem.MainMenu;
                return res;
            }
        }

        internal void ShowPopup(Point leftPoint, Point rightPoint) {
            ShowSubmenuIndicator();
            double maxDY = Math.Max(_parent.ActualHeight - leftPoint.Y, leftPoint.Y);
            double maxDX = Math.Max(_parent.ActualWidth - leftPoint.X, rightPoint.Y);
            if (maxDY < 0) maxDY = double.MaxValue;
            if (maxDX < 0) maxDX = double.MaxValue;
            // Measures with unbounded size so that DesiredSize gives the menu's full natural size.
            Measure(new Size(double.MaxValue, double.MaxValue));
            double top = leftPoint.Y;
            // If the menu would run past the panel's bottom, it is lifted so its bottom sits one
            // item height (26) below the anchor, or pinned to the top. Example: panel height 600,
            // top 500 and menu height 200 give top 326.
            if (this.DesiredSize.Height > _parent.ActualHeight - top) {
                if (top - this.DesiredSize.Height + 26 < 0) // Height of MenuItem
                    top = 0;
                else
                    top -= this.DesiredSize.Height - 26; // Height of MenuItem
            }

            double left = rightPoint.X;
            // Equal X values mean a single anchor point. The menu opens at it, or shifts left so
            // it ends at the panel's right edge.
            if (leftPoint.X == rightPoint.X) {
                if (_parent.ActualWidth - left < this.DesiredSize.Width) {
                    left = _parent.ActualWidth - this.DesiredSize.Width;
                }
            }
            else {
                // A submenu opens to the right of its parent item, or to its left when there is no
                // room. Example: panel width 800, right edge 700, left edge 500 and menu width 200
                // give 300. If that result is negative, the menu is aligned to the panel's right
                // edge.
                if (_parent.ActualWidth - left < this.DesiredSize.Width) {
                    left = leftPoint.X - this.DesiredSize.Width;
                    if (left < 0) {
                        left = _parent.ActualWidth - this.DesiredSize.Width;
                    }
                }
            }

            Popup.HorizontalOffset = left;
            Popup.VerticalOffset = top;
            Show();
        }

        /// <summary>
        /// Shows the submenu arrow only on items that have child items.
        /// </summary>
        private void ShowSubmenuIndicator() {
            foreach (var o in Items) {
                var mi = o as MenuItem;
                if (mi != null) {
                    if (mi.Items.Count > 0) {
                        mi.imSubmenu.Visibility = Visibility.Visible;
                    }
                    else {
                        mi.imSubmenu.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Hides each item's open child box and clears the selection, closes the popup, then raises
        /// OnHide. Any exception is swallowed, so Hide never throws.
        /// </summary>
        public void Hide() {
            try {
                foreach (var o in Items) {
                    var mi = o as MenuItem;
                    if (mi != null && mi.childrenBox != null) {
                        mi.childrenBox.Hide();
                        SetSelected(null);
                    }
                }
                if (Popup != null)
                    Popup.IsOpen = false;
                if (OnHide != null)
                    OnHide(this, new EventArgs());
            }
            catch { }
        }

        internal void SetSelected(MenuItem mi) {
            // Reselecting the current item does nothing; otherwise the old item is hidden before
            // the new one is shown.
            if (selectedMenuItem != mi) {
                if (selectedMenuItem != null)
                    selectedMenuItem.Hide();
                selectedMenuItem = mi;
                if (selectedMenuItem != null)
                    selectedMenuItem.Show();
            }
        }

        public void Show() {
            Popup.IsOpen = true;
        }

        public bool IsOpen {
            get {
                return Popup.IsOpen;
            }
        }

        public UIElementCollection Items {
            get { return LB.Children; }
        }
    }
}
