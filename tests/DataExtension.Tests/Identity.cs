using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Security.Principal;
using System.Web;
using System.Web.Hosting;
using System.Web.Security;
using TELVILIO.ReportingServices.DataExtension;

namespace DataExtension.Tests
{
    // The portal's membership and roles, as the report server's web.config (this assembly's
    // App.config) names them; only the look-ups answer, from the lists below.
    public class PortalMembership : SqlMembershipProvider
    {
        public static readonly Dictionary<string, bool> Users = new Dictionary<string, bool> { { "alice", true }, { "carol", false } };
        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            bool approved;
            if (!Users.TryGetValue(username, out approved)) return null;
            return new MembershipUser(Name, username, username, username + "@example.org", null, null, approved, false,
                DateTime.Now, DateTime.Now, DateTime.Now, DateTime.Now, DateTime.MinValue);
        }
    }

    public class PortalRoles : SqlRoleProvider
    {
        public override string[] GetRolesForUser(string username)
        {
            return username == "alice" ? new[] { "Sales", "Finance" } : new string[0];
        }
    }

    // The report server's web application: an ASP.NET application domain over a folder with the
    // web.config, in which each call runs as one report request.
    public class ReportServerSite : MarshalByRefObject
    {
        static ReportServerSite site;

        public static ReportServerSite Instance
        {
            get
            {
                if (site == null)
                {
                    string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
                    string root = Path.Combine(bin, "reportserver");
                    Directory.CreateDirectory(root);
                    File.Copy(typeof(ReportServerSite).Assembly.Location + ".config", Path.Combine(root, "web.config"), true);
                    if (!Directory.Exists(Path.Combine(root, "bin")))
                        System.Diagnostics.Process.Start("ln", "-s " + bin + " " + Path.Combine(root, "bin")).WaitForExit();
                    site = (ReportServerSite)ApplicationHost.CreateApplicationHost(typeof(ReportServerSite), "/", root);
                }
                return site;
            }
        }

        // Runs GetConnectionOptions for a request of the signed-in user with the query string, which names
        // a subscription's owner as the e-mail delivery extension does (also in the logical call context,
        // unless fromDelivery is false); gives the options or the name of the exception.
        public string Options(string user, string query, bool isSql, bool useSsasRoles = false, string unattendedRole = "", bool fromDelivery = true)
        {
            Utils.UseSsasRoles = useSsasRoles;
            Utils.UnattendedExecutionRole = unattendedRole;
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("default", query, TextWriter.Null));
            HttpContext.Current.User = new GenericPrincipal(new GenericIdentity(user), new string[0]);
            Owner(fromDelivery ? query : "");
            try { return Utils.GetConnectionOptions(isSql); }
            catch (Exception ex) { return ex.GetType().Name; }
            finally { HttpContext.Current = null; Owner(""); }
        }

        static void Owner(string query)
        {
            foreach (string name in new[] { "UserName", "Email", "Roles", "IsApproved" })
                CallContext.FreeNamedDataSlot(name);
            foreach (string pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                CallContext.LogicalSetData(pair.Split('=')[0], pair.Substring(pair.IndexOf('=') + 1));
        }

        // Runs an MDX command of the SSAS data extension for a request with the query string, on a
        // connection ADOMD.NET cannot open under Mono; gives the text sent and where it stopped.
        public string MdxCommand(string query, string mdx, bool manualFiltering)
        {
            Utils.UseManualFiltering = manualFiltering; Utils.UseSsasRoles = false;
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("default", query, TextWriter.Null));
            HttpContext.Current.User = new GenericPrincipal(new GenericIdentity(""), new string[0]);
            Owner(query);
            var command = new SsasConnectionWrapper().CreateCommand();
            command.CommandText = mdx;
            try { command.ExecuteReader(Microsoft.ReportingServices.DataProcessing.CommandBehavior.SingleResult); return command.CommandText; }
            catch (Exception ex) { return command.CommandText + " | " + ex.GetType().Name; }
            finally { HttpContext.Current = null; Owner(""); Utils.UseManualFiltering = false; }
        }

        public override object InitializeLifetimeService() { return null; }
    }
}
