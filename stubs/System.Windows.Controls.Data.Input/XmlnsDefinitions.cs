// The XAML namespace of the Silverlight SDK that the SDK's System.Windows.Controls.Data.Input assembly maps to its namespace.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/sdk", "System.Windows.Controls")]
