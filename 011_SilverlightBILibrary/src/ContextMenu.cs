using System.Windows;
using System.Windows.Controls;

namespace SilverlightBI.Library
{
    /// <summary>
    /// A Menu of MenuItems shown as a popup in the given panel at Position (panel coordinates).
    /// </summary>
    public class ContextMenu
    {
        private readonly Menu mainMenu;

        public Point Position;

        public ContextMenu(Panel parent)
        {
            mainMenu = new Menu(parent);
            // Above the panel's other children.
            Canvas.SetZIndex(mainMenu, 10000);
        }

        public UIElementCollection Items
        {
            get { return mainMenu.Items; }
        }

        public void Hide()
        {
            mainMenu.Hide();
        }

        public void ShowContextMenu()
        {
            mainMenu.ShowPopup(Position, Position);
        }
    }
}
