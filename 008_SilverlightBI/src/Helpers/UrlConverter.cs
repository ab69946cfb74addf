/*
 * Converts a bound ReportItem into an ImageBrush for display. It starts an asynchronous request
 * for the item's Thumbnail property, using the item's own client and path. It then returns the
 * brush at once, showing a default report icon.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using SilverlightSSRS.ReportService;


namespace SilverlightBI.Helpers
{
    /// <summary>
    /// Converter utility for db side url to image brush
    /// </summary>
    public class UrlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Obtain thumbnail
            ImageBrush imageBrush = new ImageBrush();
            ReportItem reportItem = value as ReportItem;
            // Any other value, an empty path or a missing client skips the request but still
            // yields the default icon.
            if (reportItem != null)
            {
                String path = reportItem.Path;
                ReportingService2005SoapClient ssrsClient = reportItem.SsrsClient;
                if (!String.IsNullOrEmpty(path) &&
                    ssrsClient != null)
                {
                    Property thumbnail = new Property() { Name = "Thumbnail" };
                    Property[] properies = new Property[] { thumbnail };
                    // The brush is passed as the user state, so it comes back with the call's
                    // completion.
                    ssrsClient.GetPropertiesAsync(path, properies, imageBrush);
                }
            }

            // Default icon for report item
            imageBrush.ImageSource = new BitmapImage(new Uri(@"/SilverlightBI;component/Images/reportlarge.png", UriKind.Relative));
            return imageBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way conversion is supported.
            throw new NotSupportedException();
        }
    }
}
