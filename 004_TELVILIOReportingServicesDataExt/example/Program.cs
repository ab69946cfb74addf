// Does the report server's part for the data extension: in the report server's web application
// (site/), it loads a data extension named in rsreportserver.config, gives it the connection string
// and credentials, opens it for a report request of one user, runs a command with (multi-value)
// parameters and prints the rows.
//
// ReportServerExample.exe <extension> <connection string> <user:password> <request> <command text> [name=value[,value...]]...
//   request: a signed-in portal user ("alice"), or a subscription's owner as the e-mail delivery
//   extension names it, in the request and the logical call context ("?UserName=bob&Roles=Marketing&IsApproved=1").
using System;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Security.Principal;
using System.Web;
using System.Web.Hosting;
using System.Xml;
using Microsoft.ReportingServices.DataProcessing;

namespace ReportServerExample
{
    static class Program
    {
        /// <summary>
        /// Checks the argument count and returns 2 on too few. Otherwise it hosts ReportServer in
        /// an ASP.NET application domain rooted at the site folder and returns Run's exit code: 0
        /// when the rows were printed, 1 on any error.
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length < 5)
            {
                Console.Error.WriteLine("usage: ReportServerExample.exe <extension> <connection string> <user:password> <request> <command text> [name=value[,value...]]...");
                return 2;
            }
            // TrimEnd drops the trailing separator so that GetDirectoryName yields the parent of
            // the program's folder, e.g. "C:\app\bin\" gives "C:\app", not "C:\app\bin".
            string site = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            // CreateApplicationHost makes a new application domain with virtual path "/" and
            // returns a proxy to a ReportServer created in it, so Run sees HttpRuntime and
            // HttpContext as a web application does.
            var server = (ReportServer)ApplicationHost.CreateApplicationHost(typeof(ReportServer), "/", site);
            return server.Run(args, Console.Out);
        }
    }

    public class ReportServer : MarshalByRefObject
    {
        public int Run(string[] args, TextWriter output)
        {
            // Declared outside the try so that the finally block can close the connection even
            // when Open or a later step throws.
            IDbConnectionExtension connection = null;
            try
            {
                var config = new XmlDocument();
                config.Load(Path.Combine(HttpRuntime.AppDomainAppPath, "rsreportserver.config"));
                // With no Extension of that name, entry is null and the next line throws, which
                // ends in the error path with exit code 1.
                var entry = (XmlElement)config.SelectSingleNode("//Extensions/Data/Extension[@Name='" + args[0] + "']");
                connection = (IDbConnectionExtension)Activator.CreateInstance(Type.GetType(entry.GetAttribute("Type"), true));
                connection.SetConfiguration(entry.InnerXml);
                output.WriteLine("extension: " + connection.LocalizedName);

                // The report request: its user and query string.
                string request = args[3], user = request.StartsWith("?") ? "" : request;
                // The request is built before Open. For "alice" the query string is "alice"; for
                // "?UserName=bob&Roles=Marketing" it is the text after the '?'.
                HttpContext.Current = new HttpContext(new SimpleWorkerRequest("ReportServer", request.TrimStart('?'), TextWriter.Null));
                // A query-string request gets an identity with an empty name and no roles.
                HttpContext.Current.User = new GenericPrincipal(new GenericIdentity(user), new string[0]);
                // Each pair is split at its first '=': "Roles=Marketing" sets key "Roles" to
                // "Marketing". A pair without '=' uses the whole pair as both key and value.
                if (request.StartsWith("?"))
                    foreach (string pair in request.Substring(1).Split('&'))
                        CallContext.LogicalSetData(pair.Split('=')[0], pair.Substring(pair.IndexOf('=') + 1));

                connection.ConnectionString = args[1];
                // An empty third argument leaves UserName and Password unset. "bob:pa:ss" splits
                // at the first colon into "bob" and "pa:ss".
                if (args[2].Length > 0)
                {
                    connection.UserName = args[2].Split(':')[0];
                    connection.Password = args[2].Substring(args[2].IndexOf(':') + 1);
                }
                connection.Open();

                // Collation is only printed when the extension implements IDbCollationProperties.
                // "not known" is printed when it returns false.
                var collation = connection as IDbCollationProperties;
                string culture; bool cs, accent, kana, width;
                if (collation != null)
                    output.WriteLine("collation: " + (collation.GetCollationProperties(out culture, out cs, out accent, out kana, out width)
                        ? culture + " case " + cs + ", accent " + accent + ", kana " + kana + ", width " + width : "not known"));

                using (IDbCommand command = connection.CreateCommand())
                {
                    command.CommandText = args[4];
                    for (int i = 5; i < args.Length; i++)
                    {
                        IDataParameter parameter = command.CreateParameter();
                        parameter.ParameterName = args[i].Substring(0, args[i].IndexOf('='));
                        string[] values = args[i].Substring(args[i].IndexOf('=') + 1).Split(',');
                        // "region=North,South" becomes a multi-value parameter only if the
                        // parameter supports it. Otherwise only "North" is sent. An argument
                        // without '=' makes Substring throw and Run returns 1.
                        if (values.Length > 1 && parameter is IDataMultiValueParameter)
                            ((IDataMultiValueParameter)parameter).Values = values;
                        else
                            parameter.Value = values[0];
                        command.Parameters.Add(parameter);
                    }
                    // SingleResult reads only the first result set.
                    using (IDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
                    {
                        // The names array is reused for each row's values, so the header and every
                        // row have the same column count. Null values print as empty text.
                        string[] names = new string[reader.FieldCount];
                        for (int i = 0; i < names.Length; i++) names[i] = reader.GetName(i);
                        output.WriteLine(string.Join("\t", names));
                        while (reader.Read())
                        {
                            for (int i = 0; i < names.Length; i++) names[i] = Convert.ToString(reader.GetValue(i));
                            output.WriteLine(string.Join("\t", names));
                        }
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                // The exception and each inner exception go to the same output, not to standard
                // error.
                output.WriteLine("error: " + ex.GetType().Name + ": " + ex.Message);
                for (Exception inner = ex.InnerException; inner != null; inner = inner.InnerException)
                    output.WriteLine("  because: " + inner.GetType().Name + ": " + inner.Message);
                return 1;
            }
            finally
            {
                // Close has its own try so that a failing Close neither replaces the earlier
                // exception nor changes the returned exit code.
                if (connection != null)
                    try { connection.Close(); } catch (Exception ex) { output.WriteLine("close: " + ex.GetType().Name + ": " + ex.Message); }
                // Clears the context made for this request so it does not stay on the thread.
                HttpContext.Current = null;
            }
        }

        /// <summary>
        /// A null lease keeps the proxied object alive for the life of its domain. Without it the
        /// remoting lease could expire and calls through the proxy would fail.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }
    }
}
