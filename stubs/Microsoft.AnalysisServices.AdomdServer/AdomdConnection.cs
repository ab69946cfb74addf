// Stand-in for Microsoft.AnalysisServices.AdomdServer.AdomdConnection: the client connection of the call.
using System.Globalization;

namespace Microsoft.AnalysisServices.AdomdServer
{
    public class AdomdConnection
    {
        /// <summary>The culture the client asked for (LocaleIdentifier); null when it gave none.</summary>
        public CultureInfo ClientCulture { get; set; }
    }
}
