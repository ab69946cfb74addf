using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace SilverlightMaps
{
    public partial class Menu : UserControl
    {
        MenuItem selectedMenuItem;

        internal StandardPopup Popup;
        private Map mainPage;
        internal MenuItem ParentItem;

        public Menu(Map parent) : this(parent, null)
        { 
        }

        public Menu(Map parent, MenuItem parentItem)
        {
            ParentItem = parentItem;
            mainPage = parent;
            Popup = new StandardPopup(parent);
            InitializeComponent();
            // Needed so the menu can take focus; otherwise LostFocus never fires.
            IsTabStop = true;
            Popup.Child = this;
            LostFocus += new RoutedEventHandler(Menu_LostFocus);
        }

        /// <summary>
        /// A left click anywhere on the page closes the menu. Marking it handled keeps the click
        /// from also reaching the map underneath.
        /// </summary>
        void parent_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Hide();
            e.Handled = true;
        }

        private void FocusNextItem(bool down)
        {
        }

        /// <summary>
        /// Focus moving onto a MenuItem or CheckBox keeps the menu open. Anywhere else closes from
        /// the top menu, so the whole tree of submenus closes, not just this one.
        /// </summary>
        private void Menu_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!(FocusManager.GetFocusedElement() is MenuItem)
                && !(FocusManager.GetFocusedElement() is CheckBox))
            {
                Menu topMenu = TopMenu;
                if (topMenu != null)
                    topMenu.Hide();
                else
                    Hide();
            }
        }

        public Menu TopMenu
        {
            get
            {
                if (ParentItem == null)
                    return this;
                Menu ret = this;
                // Walks up through each parent item's MainMenu until an item has no owning menu;
                // that menu is the root.
                while (ret.ParentItem != null && ret.ParentItem.MainMenu != null)
                    ret = ret.ParentItem.MainMenu;
                return ret;
            }
        }

        internal void ShowPopup(Point leftPoint, Point rightPoint)
        {
            ShowSubmenuIndicator();
            //Ok, we need to make sure we fit the window, so we want to know the top or bottom, 
            //depending on which part of the screen we are. We set the height large enough to
            //cover top and bottom, as we can adjust as necessary from there. As
            //for the width, we have to go with the larger
            //   of the two sides, as we don't know how wide we will be.
            //Measure doesn't work well unless we put in required values.
            var heightOfWindow = Math.Max(mainPage.ActualHeight - leftPoint.Y, leftPoint.Y);
            //Width: Take greater of two sides
            var widthOfWindow = Math.Max(mainPage.ActualWidth - leftPoint.X, leftPoint.X);
            // Measure with the larger free side on each axis so DesiredSize reflects the menu's
            // natural size whichever way it ends up opening.
            this.Measure(new Size(widthOfWindow, heightOfWindow));
            //PopupPoint
            var popupPoint = leftPoint.Y;
            //Height : We need to determine if we will fit in the window from this position
            //If we don't, bump up by our height
            if (this.DesiredSize.Height > (mainPage.ActualHeight - leftPoint.Y))
            {
                // Flip above the anchor when the space below is too short, e.g. height 600, Y 500,
                // menu 150: 150 > 100, so the top becomes 350.
                popupPoint = popupPoint - this.DesiredSize.Height;
            }

            //Width
            double xScreenPoint = rightPoint.X;

                //If we would be off the screen, pop up over onto the left side
                if (leftPoint.X == rightPoint.X)
                {
                    if (mainPage.ActualWidth - xScreenPoint < this.DesiredSize.Width)
                    {
                        xScreenPoint = mainPage.ActualWidth - this.DesiredSize.Width;
                    }
                }
                else if ((mainPage.ActualWidth - xScreenPoint < this.DesiredSize.Width))
                {
                    xScreenPoint = leftPoint.X - this.DesiredSize.Width;
                    if ((xScreenPoint < 0))
                    {
                        xScreenPoint = mainPage.ActualWidth - this.DesiredSize.Width;
                    }
                }

            Popup.HorizontalOffset = xScreenPoint;
            Popup.VerticalOffset = popupPoint + 12;

            Show();
        }

        void ShowSubmenuIndicator()
        {
            foreach (object o in Items)
            {
                MenuItem item = o as MenuItem;

                if (item != null)
                {
                    if (item.Items.Count > 0)
                    {
                        item.imSubmenu.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        item.imSubmenu.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        internal void Hide()
        {
            if (mainPage != null)
            {
                // Removing a new delegate instance still works because delegates compare equal by
                // target and method.
                mainPage.MouseLeftButtonUp -= new MouseButtonEventHandler(parent_MouseLeftButtonUp);
            }

            foreach (Object o in this.Items)
            {
                MenuItem item = o as MenuItem;
                if (item != null)
                {
                    item.childrenBox.Hide();
                    SetSelected(null);
                }
            }

            if (Popup != null) Popup.IsOpen = false;
            
            mainPage.IsHitTestVisible = true;
        }

        internal void SetSelected(MenuItem mi)
        {
            // Only one item is selected at a time. The old one is hidden before the new one shows,
            // and reselecting the same item does nothing.
            if (selectedMenuItem != mi)
            {
                if (selectedMenuItem != null)
                    selectedMenuItem.Hide();
                selectedMenuItem = mi;
                if (selectedMenuItem != null)
                    selectedMenuItem.Show();
            }
        }

        private void Show()
        {
            if (mainPage != null)
            {
                //If there is a map within this view, capture the events and stop them
                mainPage.MouseLeftButtonUp += new MouseButtonEventHandler(parent_MouseLeftButtonUp);
            }

            Popup.IsOpen = true;

        }

        public bool IsOpen
        {
            get
            {
                return Popup.IsOpen;
            }
        }

        public UIElementCollection Items
        {
            get
            {
                return ItemsPanel.Children;
            }
        }
    }
}
