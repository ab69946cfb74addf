// Stand-in for Silverlight's RichTextBox.Xaml and RichTextBox.ContentStart on WPF's RichTextBox:
// Xaml is the document as a <Section> in the presentation namespace (read and written with WPF's
// XamlReader/XamlWriter), ContentStart the start of the document.
using System.Linq;
using System.Windows.Documents;
using System.Windows.Markup;

namespace System.Windows.Controls
{
    public static partial class SilverlightRichTextBoxExtensions
    {
        extension(RichTextBox box)
        {
            public string Xaml
            {
                get
                {
                    var section = box.Document.Blocks.Count == 1 ? box.Document.Blocks.FirstBlock as Section : null;
                    if (section == null)
                    {
                        section = new Section();
                        section.Blocks.AddRange(box.Document.Blocks.Select(b => (Block)XamlReader.Parse(XamlWriter.Save(b))).ToList());
                    }
                    return XamlWriter.Save(section);
                }
                set
                {
                    box.Document = new FlowDocument((Section)XamlReader.Parse(value));
                }
            }

            public TextPointer ContentStart
            {
                get { return box.Document.ContentStart; }
            }
        }
    }
}
