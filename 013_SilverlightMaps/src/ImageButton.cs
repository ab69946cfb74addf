/*
 * Button whose default style is looked up by the ImageButton type, with an ImageSource dependency
 * property that its template can show as the button image.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SilverlightMaps.CustomControls
{
    public class ImageButton : Button
    {
        public ImageButton()
        {
            DefaultStyleKey = typeof(ImageButton);
        }

        public static readonly DependencyProperty BackgroundImageProperty =
         DependencyProperty.Register("Source", typeof(ImageSource), typeof(ImageButton), null);

        public ImageSource BackgroundImage
        {
            get { return (ImageSource)GetValue(BackgroundImageProperty); }
            set { SetValue(BackgroundImageProperty, value); }
        }
    }
}
