// Stand-in for Microsoft.AnalysisServices.AdomdServer.Context, the analysis server's view of the
// running call: the caller's connection, the server, and the server trace.
using System;
using System.Diagnostics;

namespace Microsoft.AnalysisServices.AdomdServer
{
    public static class Context
    {
        static AdomdConnection currentConnection = new AdomdConnection();
        static Server server = new Server();

        /// <summary>The connection of the call in progress; the host sets it before each call.</summary>
        public static AdomdConnection CurrentConnection
        {
            get { return currentConnection; }
            set { currentConnection = value ?? new AdomdConnection(); }
        }

        /// <summary>The server the procedures run in.</summary>
        public static Server Server
        {
            get { return server; }
            set { server = value ?? new Server(); }
        }

        /// <summary>Writes a user trace event to System.Diagnostics.Trace, as the server trace would carry it.</summary>
        public static void TraceEvent(int eventSubclass, int numberOfIntegerData, string text)
        {
            Trace.WriteLine(string.Format("{0}\t{1}\t{2}", eventSubclass, numberOfIntegerData, text), "TraceEvent");
        }
    }
}
