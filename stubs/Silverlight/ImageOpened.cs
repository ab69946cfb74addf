// Stand-in for Silverlight's Image.ImageOpened, raised when the image's source has been read (a BitmapSource
// that is still downloading: when its download completes; one already there: at once, on the dispatcher).
// C# has no extension events, so ImageOpened is an extension property whose value (one per Image) takes handlers
// with + and - (image.ImageOpened += handler); it follows the Image's Source from the first handler on.
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;

namespace System.Windows.Controls
{
    public sealed class ImageOpenedEvent
    {
        readonly Image image;
        EventHandler<RoutedEventArgs> handlers;
        bool watching;

        internal ImageOpenedEvent(Image image)
        {
            this.image = image;
        }

        public static ImageOpenedEvent operator +(ImageOpenedEvent e, EventHandler<RoutedEventArgs> handler)
        {
            e.handlers += handler;
            if (!e.watching)
            {
                e.watching = true;
                DependencyPropertyDescriptor.FromProperty(Image.SourceProperty, typeof(Image)).AddValueChanged(e.image, (s, a) => e.SourceChanged());
            }
            return e;
        }

        public static ImageOpenedEvent operator -(ImageOpenedEvent e, EventHandler<RoutedEventArgs> handler)
        {
            e.handlers -= handler;
            return e;
        }

        void SourceChanged()
        {
            var bitmap = image.Source as BitmapSource;
            if (bitmap == null)
                return;
            if (bitmap.IsDownloading)
                bitmap.DownloadCompleted += (s, e) => Raise();
            else
                image.Dispatcher.BeginInvoke(new Action(Raise));
        }

        void Raise()
        {
            var handler = handlers;
            if (handler != null)
                handler(image, new RoutedEventArgs());
        }
    }

    public static partial class SilverlightImageExtensions
    {
        static readonly ConditionalWeakTable<Image, ImageOpenedEvent> events = new ConditionalWeakTable<Image, ImageOpenedEvent>();

        extension(Image image)
        {
            public ImageOpenedEvent ImageOpened
            {
                get { return events.GetValue(image, i => new ImageOpenedEvent(i)); }
                set
                {
                    events.Remove(image);
                    events.Add(image, value);
                }
            }
        }
    }
}
