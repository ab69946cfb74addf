using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DataExtension.Tests")]
