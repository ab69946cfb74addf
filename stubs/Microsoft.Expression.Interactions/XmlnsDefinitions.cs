// The XAML namespace that the Blend SDK's Microsoft.Expression.Interactions maps to its namespaces (of those, this
// stand-in holds Microsoft.Expression.Interactivity.Media).
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactions", "Microsoft.Expression.Interactivity.Media")]
