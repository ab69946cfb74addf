// Stand-in for Silverlight's XamlReader.Load(string): the object a XAML text describes (WPF's Parse).
namespace System.Windows.Markup
{
    public static partial class SilverlightXamlReaderExtensions
    {
        extension(XamlReader)
        {
            public static object Load(string xaml)
            {
                return XamlReader.Parse(xaml);
            }
        }
    }
}
