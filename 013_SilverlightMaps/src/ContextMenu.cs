/*
 * Wraps a Menu hosted on a Map as a context menu, keeping a stored position, a tag and an item
 * collection for callers. The stored Position lets a menu be filled first and shown later without
 * passing the point again.
 */
using System.Windows;
using System.Windows.Controls;

namespace SilverlightMaps
{
    public class ContextMenu
    {
        internal Menu mainMenu;
        internal Point Position;
        internal Map mainPage;

        public ContextMenu(Map parent)
        {
            mainPage = parent;
            mainMenu = new Menu(parent);
            // The high z-index keeps the popup above other elements on the map.
            Canvas.SetZIndex(mainMenu, 10000);
        }

        internal void Hide()
        {
            mainMenu.Hide();
        }

        public void ShowContextMenu(Point point)
        {
            mainMenu.ShowPopup(point, point);
        }

        /// <summary>
        /// Shows the menu at the Position set beforehand. The default point is used if Position was
        /// never assigned.
        /// </summary>
        public void ShowContextMenu()
        {
            mainMenu.ShowPopup(Position, Position);
        }

        public object Tag
        {
            get
            {
                return mainMenu.Tag;
            }
            set
            {
                mainMenu.Tag = value;
            }
        }

        public UIElementCollection Items
        {
            get
            {
                return mainMenu.Items;
            }
        }
    }
}
