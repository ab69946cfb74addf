// Stand-in for Microsoft.AnalysisServices.AdomdServer.Server: the analysis server the procedures run in.
using System;

namespace Microsoft.AnalysisServices.AdomdServer
{
    public class Server
    {
        public Server()
        {
            Name = Environment.MachineName;
        }

        /// <summary>Server name, "MACHINE" for the default instance or "MACHINE\INSTANCE" for a named one.</summary>
        public string Name { get; set; }
    }
}
