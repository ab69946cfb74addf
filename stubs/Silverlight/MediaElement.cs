// Stand-in for Silverlight's MediaElement.SetSource(Stream) and AutoPlay (dashboard video and audio
// elements): WPF's MediaElement plays from a URI, so the stream is written to a temporary file that
// becomes its Source; the element is driven by its Play/Stop/Pause calls (WPF's Manual behaviour) and,
// with AutoPlay (Silverlight's default), starts playing when its source is set.
using System.IO;

namespace System.Windows.Controls
{
    public static partial class SilverlightMediaElementExtensions
    {
        static readonly DependencyProperty AutoPlayProperty =
            DependencyProperty.RegisterAttached("AutoPlay", typeof(bool), typeof(SilverlightMediaElementExtensions), new PropertyMetadata(true));

        extension(MediaElement element)
        {
            public void SetSource(Stream stream)
            {
                string path = Path.Combine(Path.GetTempPath(), "media-" + Guid.NewGuid().ToString("N"));
                using (var file = File.Create(path))
                    stream.CopyTo(file);
                element.LoadedBehavior = MediaState.Manual;
                element.Source = new Uri(path);
                if ((bool)element.GetValue(AutoPlayProperty))
                    element.Play();
            }

            public bool AutoPlay
            {
                get { return (bool)element.GetValue(AutoPlayProperty); }
                set { element.SetValue(AutoPlayProperty, value); }
            }
        }
    }
}
