// The XAML namespace of the Silverlight Toolkit that the toolkit's assemblies map to System.Windows.Controls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/toolkit", "System.Windows.Controls")]
