using System.Windows;
using System.Windows.Controls;

namespace SilverlightBI.Library
{
    /// <summary>
    /// A Menu shown as a popup in the given panel at Position (or at a point); Tag and Items are the
    /// menu's own.
    /// </summary>
    public class ContextMenu
    {
        internal Menu mainMenu;

        public ContextMenu(Panel parent)
        {
            mainMenu = new Menu(parent);
            // Above the panel's other children.
            Canvas.SetZIndex(mainMenu, 10000);
        }

        public Point Position { get; set; }

        public void Hide()
        {
            mainMenu.Hide();
        }

        public void ShowContextMenu()
        {
            mainMenu.ShowPopup(Position, Position);
        }

        public void ShowContextMenu(Point point)
        {
            Position = point;
            mainMenu.ShowPopup(point, point);
        }

        public object Tag
        {
            get { return mainMenu.Tag; }
            set { mainMenu.Tag = value; }
        }

        public UIElementCollection Items
        {
            get { return mainMenu.Items; }
        }
    }
}
