// Stand-in for Silverlight's System.Windows.Documents.FontSource (a font from a stream, for Glyphs and text) and
// Glyphs.FontSource: WPF's Glyphs reads its font from FontUri, so the font's bytes go to a file of their own
// (one per FontSource) that FontUri names.
using System.IO;

namespace System.Windows.Documents
{
    public class FontSource
    {
        public FontSource(Stream stream)
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "FontSource-" + Guid.NewGuid().ToString("N") + ".ttf");
            using (var file = File.Create(Path))
                stream.CopyTo(file);
        }

        internal string Path { get; private set; }
    }

    public static partial class SilverlightGlyphsExtensions
    {
        extension(Glyphs glyphs)
        {
            public FontSource FontSource
            {
                set { glyphs.FontUri = new Uri(value.Path); }
            }
        }
    }
}
