// Stands in for AMO's Microsoft.AnalysisServices.Xmla.XmlaClient: the members the XMLA gateway calls,
// over HTTP to the analysis server (XmlaTransport).
namespace Microsoft.AnalysisServices.Xmla
{
    public class XmlaClient
    {
        XmlaTransport transport;

        public void Connect(string connectionString)
        {
            transport = new XmlaTransport(connectionString);
        }

        public void Disconnect()
        {
            transport = null;
        }

        /// <summary>Sends command (XMLA command markup) with the given PropertyList content and hands back
        /// the whole reply; a fault in the reply is raised as an exception.</summary>
        public void Execute(string command, string properties, out string result, bool skipResults, bool setLastRequestTime)
        {
            if (transport == null) throw new System.InvalidOperationException("The client is not connected.");
            result = transport.Execute(command, (properties ?? "") + transport.PropertyXml(properties ?? ""));
            XmlaTransport.Check(result);
            if (skipResults) result = null;
        }
    }
}
