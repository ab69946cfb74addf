// The XAML namespace that the Blend SDK's System.Windows.Interactivity maps to its namespace.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
