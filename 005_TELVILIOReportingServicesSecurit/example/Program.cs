// Does the report server's part for the e-mail delivery extension: loads the extension named in
// rsreportserver.config, hands it the server information and its configuration, shows its settings,
// validates each subscription of subscriptions.xml and delivers a notification for the valid ones.
// Reports are rendered by ReportHost.cs (the server's renderers are not part of the product).
//
// Usage: mono EmailDeliveryExample.exe [rsreportserver.config] [subscriptions.xml]
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.Security;
using System.Xml;
using Microsoft.ReportingServices.Interfaces;

namespace EmailDeliveryExample
{
    public static class Program
    {
        /// <summary>
        /// Exits with 0 whatever the deliveries returned. If Run throws, the program ends before
        /// any line is printed.
        /// </summary>
        public static int Main(string[] args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Given paths are made absolute against the current directory. Without arguments, both
            // files are looked for next to the executable.
            string configFile = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(dir, "rsreportserver.config");
            string subscriptionsFile = args.Length > 1 ? Path.GetFullPath(args[1]) : Path.Combine(dir, "subscriptions.xml");
            // The executable's folder becomes the site folder. Run executes in the new domain, and
            // its lines are printed only after every subscription is done.
            foreach (string line in DeliveryHost.Create(dir).Run(configFile, subscriptionsFile))
                Console.WriteLine(line);
            return 0;
        }
    }

    /// <summary>
    /// The report server's ASP.NET application domain (its web.config holds the settings the extension reads).
    /// Each delivery runs inside a request context of that domain.
    /// </summary>
    public class DeliveryHost : MarshalByRefObject
    {
        public static DeliveryHost Create(string siteFolder)
        {
            // An ASP.NET application loads its assemblies from the site's bin folder.
            string bin = Path.Combine(siteFolder, "bin");
            // Every .dll and .exe beside the running program is copied into the site's bin folder,
            // overwriting older copies, so the new domain can load DeliveryHost's assembly and the
            // others.
            Directory.CreateDirectory(bin);
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                if (file.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) || file.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                    File.Copy(file, Path.Combine(bin, Path.GetFileName(file)), true);
            }
            // The object is created inside the new domain under the virtual path /ReportServer.
            // Because it derives from MarshalByRefObject, it is reached here through a proxy.
            return (DeliveryHost)ApplicationHost.CreateApplicationHost(typeof(DeliveryHost), "/ReportServer", siteFolder);
        }

        public string[] Run(string configFile, string subscriptionsFile)
        {
            var output = new List<string>();
            // Run executes in the ASP.NET domain, so AppDomainAppPath is the site folder passed to
            // Create. Membership is set up before the extension is loaded.
            PrepareMembership(HttpRuntime.AppDomainAppPath);
            IDeliveryExtension extension = LoadExtension(configFile, "Report Server Email");
            output.Add("Extension: " + extension.LocalizedName);
            foreach (Setting s in extension.ExtensionSettings)
                output.Add(string.Format("  setting {0} = {1}{2}", s.Name, s.Value, s.Required ? " (required)" : ""));

            var subscriptions = new XmlDocument();
            subscriptions.Load(subscriptionsFile);
            foreach (XmlElement sub in subscriptions.SelectNodes("/Subscriptions/Subscription"))
            {
                output.Add(string.Format("Subscription '{0}' of {1} on {2}", sub.GetAttribute("Name"), sub.GetAttribute("Owner"), sub.GetAttribute("Report")));
                var settings = new List<Setting>();
                // Each Setting child becomes a pair of its Name attribute and its text.
                foreach (XmlElement p in sub.SelectNodes("Setting"))
                    settings.Add(new Setting { Name = p.GetAttribute("Name"), Value = p.InnerText });

                bool valid = true;
                // Every error of a subscription is reported before it is skipped. A subscription
                // with any error is not delivered.
                foreach (Setting s in extension.ValidateUserData(settings.ToArray()))
                {
                    if (!string.IsNullOrEmpty(s.Error))
                    {
                        output.Add(string.Format("  invalid {0}: {1}", s.Name, s.Error));
                        valid = false;
                    }
                }
                if (!valid)
                    continue;

                var report = new HostReport(sub.GetAttribute("Report"), Path.Combine(HttpRuntime.AppDomainAppPath, "reports"));
                var notification = new HostNotification(sub.GetAttribute("Owner"), settings.ToArray(), report);
                // Deliver gets a request context of its own, whose output goes to an unread
                // StringWriter. The finally clears it even when Deliver throws, though the
                // exception still ends Run.
                HttpContext.Current = new HttpContext(new SimpleWorkerRequest("subscriptions", "", new StringWriter()));
                try
                {
                    bool result = extension.Deliver(notification);
                    // Retry and Status are whatever the extension set on the notification.
                    output.Add(string.Format("  delivered: result={0} retry={1} status={2}", result, notification.Retry, notification.Status));
                }
                finally
                {
                    HttpContext.Current = null;
                }
            }
            return output.ToArray();
        }

        /// <summary>Loads the delivery extension the way the report server does: by its type in rsreportserver.config.</summary>
        public static IDeliveryExtension LoadExtension(string configFile, string name)
        {
            var config = new XmlDocument();
            config.Load(configFile);
            // Takes the Delivery extension with the given Name. When none matches, node is null
            // and a later line throws.
            var node = (XmlElement)config.SelectSingleNode("//Delivery/Extension[@Name='" + name + "']");
            // Because throwOnError is true, an unresolvable type throws instead of giving null. A
            // type that is not an IDeliveryExtension fails at the cast.
            Type type = Type.GetType(node.GetAttribute("Type"), true);
            var extension = (IDeliveryExtension)Activator.CreateInstance(type);
            extension.ReportServerInformation = new ServerInformation(config);
            extension.IsPrivilegedUser = true;
            // The Configuration element's inner XML is passed as one string, after the server
            // information and the privileged flag are set.
            extension.SetConfiguration(node.SelectSingleNode("Configuration").InnerXml);
            return extension;
        }

        /// <summary>Creates the membership store (Mono's SQLite membership provider) with the example users.</summary>
        static void PrepareMembership(string dir)
        {
            // The connection uses the "Members" entry of the domain's configuration for both its
            // provider and its connection string.
            Directory.CreateDirectory(Path.Combine(dir, "App_Data"));
            ConnectionStringSettings cs = ConfigurationManager.ConnectionStrings["Members"];
            DbProviderFactory factory = DbProviderFactories.GetFactory(cs.ProviderName);
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = cs.ConnectionString;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                // The whole members.sql file runs as one command on every run.
                command.CommandText = File.ReadAllText(Path.Combine(dir, "members.sql"));
                command.ExecuteNonQuery();
            }
            foreach (string[] user in new[] { new[] { "alice", "alice@example.com" }, new[] { "bob", "bob@example.org" } })
            {
                // Users are created only when the name is free, so repeated runs skip CreateUser's
                // duplicate failure.
                if (Membership.GetUser(user[0]) == null)
                    Membership.CreateUser(user[0], "Example-Passw0rd", user[1]);
            }
        }
    }

    class ServerInformation : IDeliveryReportServerInformation
    {
        readonly Extension[] m_renderers;
        readonly Setting[] m_settings;

        public ServerInformation(XmlDocument config)
        {
            var renderers = new List<Extension>();
            foreach (XmlElement r in config.SelectNodes("//Render/Extension"))
                renderers.Add(new Extension(r.GetAttribute("Name"), r.GetAttribute("LocalizedName"), true));
            m_renderers = renderers.ToArray();
            // The only server setting is SubscriptionOwnerAddress, with an empty value.
            m_settings = new[] { new Setting { Name = "SubscriptionOwnerAddress", Value = "" } };
        }

        public Extension[] RenderingExtension { get { return m_renderers; } }
        public Setting[] ServerSettings { get { return m_settings; } }
    }
}
