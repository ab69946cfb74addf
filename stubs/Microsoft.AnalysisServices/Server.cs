// Stands in for AMO's (Microsoft.AnalysisServices) Server, XmlaRequestType, Database, Cube, MdxScript and
// Command: only the members the XMLA pages call. Requests go over HTTP to the analysis server (XmlaTransport).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Microsoft.AnalysisServices
{
    public enum XmlaRequestType
    {
        Undefined = 0,
        Discover = 1,
        Execute = 2,
        Generic = 3
    }

    public class Server : IDisposable
    {
        XmlaTransport transport;
        List<Database> databases;

        public bool Connected { get { return transport != null; } }

        public void Connect(string connectionString)
        {
            transport = new XmlaTransport(connectionString);
            databases = null;
        }

        public void Disconnect()
        {
            transport = null;
        }

        public void Disconnect(bool endSession)
        {
            // The endSession argument is ignored here. In AMO, true also ends the server session.
            Disconnect();
        }

        /// <summary>Sends the XMLA request as it is (with the connection's properties) and reads the reply
        /// from its envelope element.</summary>
        public XmlReader SendXmlaRequest(XmlaRequestType requestType, Stream xmla)
        {
            string request = new StreamReader(xmla).ReadToEnd().TrimStart('\uFEFF');
            string action = requestType == XmlaRequestType.Discover ? XmlaTransport.Xa + ":Discover"
                : requestType == XmlaRequestType.Execute ? XmlaTransport.Xa + ":Execute" : null;
            string response = Open().Send(action, request).TrimStart('\uFEFF');
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(response);
            return new XmlNodeReader(doc.DocumentElement);
        }

        /// <summary>Runs an MDX statement or an XMLA command on the server.</summary>
        public string Execute(string command)
        {
            // This returns the raw response text, where AMO's Execute returns an
            // XmlaResultCollection.
            string trimmed = command.TrimStart();
            string body = trimmed.StartsWith("<") ? trimmed : "<Statement>" + XmlaTransport.Escape(command) + "</Statement>";
            string response = Open().Execute(body, Open().PropertyXml(""));
            XmlaTransport.Check(response);
            return response;
        }

        public IList<Database> Databases
        {
            get
            {
                if (databases == null)
                {
                    var doc = XmlaTransport.Check(Open().Send(XmlaTransport.Xa + ":Discover",
                        "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><Discover xmlns=\"" + XmlaTransport.Xa +
                        "\"><RequestType>DBSCHEMA_CATALOGS</RequestType><Restrictions /><Properties><PropertyList></PropertyList></Properties></Discover></soap:Body></soap:Envelope>"));
                    databases = doc.SelectNodes("//*[local-name()='row']/*[local-name()='CATALOG_NAME']").Cast<XmlNode>()
                        .Select(n => new Database(this, n.InnerText)).ToList();
                }
                return databases;
            }
        }

        internal XmlaTransport Open()
        {
            if (transport == null) throw new InvalidOperationException("The server is not connected.");
            return transport;
        }

        public void Dispose()
        {
            Disconnect();
        }
    }

    public class Database
    {
        readonly Server server;
        List<Cube> cubes;

        internal Database(Server server, string name)
        {
            this.server = server;
            Name = name;
        }

        public string Name { get; private set; }

        public IList<Cube> Cubes
        {
            get
            {
                if (cubes == null)
                {
                    var doc = XmlaTransport.Check(server.Open().Send(XmlaTransport.Xa + ":Discover",
                        "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><Discover xmlns=\"" + XmlaTransport.Xa +
                        "\"><RequestType>MDSCHEMA_CUBES</RequestType><Restrictions><RestrictionList><CATALOG_NAME>" + XmlaTransport.Escape(Name) +
                        "</CATALOG_NAME></RestrictionList></Restrictions><Properties><PropertyList><Catalog>" + XmlaTransport.Escape(Name) +
                        "</Catalog></PropertyList></Properties></Discover></soap:Body></soap:Envelope>"));
                    cubes = doc.SelectNodes("//*[local-name()='row']/*[local-name()='CUBE_NAME']").Cast<XmlNode>()
                        .Select(n => new Cube(server, this, n.InnerText)).ToList();
                }
                return cubes;
            }
        }
    }

    public class Cube
    {
        internal Cube(Server server, Database database, string name)
        {
            Name = name;
            // Each cube gets one script whose Commands start empty, where AMO reads the cube's
            // script from the server. Update therefore sends only the commands added here.
            MdxScripts = new List<MdxScript> { new MdxScript(server, database, this) };
        }

        public string Name { get; private set; }

        public IList<MdxScript> MdxScripts { get; private set; }
    }

    public class MdxScript
    {
        readonly Server server;
        readonly Database database;
        readonly Cube cube;

        internal MdxScript(Server server, Database database, Cube cube)
        {
            this.server = server;
            this.database = database;
            this.cube = cube;
            Commands = new List<Command>();
        }

        public IList<Command> Commands { get; private set; }

        /// <summary>Sends the script's commands to the server with an XMLA Alter.</summary>
        public void Update()
        {
            string commands = string.Concat(Commands.Select(c => "<Command><Text>" + XmlaTransport.Escape(c.Text) + "</Text></Command>"));
            server.Execute("<Alter AllowCreate=\"true\" ObjectExpansion=\"ExpandFull\" xmlns=\"http://schemas.microsoft.com/analysisservices/2003/engine\"><Object><DatabaseID>" +
                XmlaTransport.Escape(database.Name) + "</DatabaseID><CubeID>" + XmlaTransport.Escape(cube.Name) + "</CubeID><MdxScriptID>MdxScript</MdxScriptID></Object>" +
                "<ObjectDefinition><MdxScript><ID>MdxScript</ID><Name>MdxScript</Name><Commands>" + commands + "</Commands></MdxScript></ObjectDefinition></Alter>");
        }
    }

    public class Command
    {
        public Command(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
    }
}
