using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SilverlightBI.Library
{
    /// <summary>
    /// The framed panel of menus and dialogs: a rounded border with a light background.
    /// </summary>
    public class StyledBorder : Border
    {
        public StyledBorder()
        {
            Background = new SolidColorBrush(Colors.White);
            BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x7F, 0x9D, 0xB9));
            BorderThickness = new Thickness(1);
            CornerRadius = new CornerRadius(3);
            Padding = new Thickness(2);
        }
    }
}
