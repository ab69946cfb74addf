// Stand-in for Silverlight's BitmapImage.SetSource(Stream): the picture is read from the stream
// (whole, at once, so the stream may be closed afterwards).
using System.IO;
using System.Windows.Media.Imaging;

namespace System.Windows.Media.Imaging
{
    public static partial class SilverlightBitmapImageExtensions
    {
        extension(BitmapImage image)
        {
            public void SetSource(Stream streamSource)
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = streamSource;
                image.EndInit();
            }
        }
    }
}
