// Part of the report-server stand-in (Program): the rest of the catalogue as a plain store, for the ReportService2005
// operations the client sends. Kept with each item (so they move and go with it): its properties, policies, data
// sources, link, execution, cache and history options and history snapshots. Kept for the server: its tasks, roles,
// system policies and properties and extensions (first read from the catalogue folder's ReportServer.xml), shared
// schedules and subscriptions. What is set is given back as the client sent it; an unknown item, role, schedule or
// subscription gives the report server's fault. A user's permissions are the operations of the tasks of the roles that
// the policies in force (an item's own, else its nearest folder's; the system's) give the user by name. LogonUser checks
// the password in the membership database (the connection string) as the portal's membership provider keeps it:
// clear, or hashed (HMACSHA256 keyed with the machine key's validation key, of the salt and the password), under the
// membership application and machine key of the web.config given.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace ReportServerStandIn
{
    class ServerTask { public string Id, Name, Description, Scope; public string[] Operations; }
    class ServerRole { public string Name, Description; public List<string> Tasks; }
    class Schedule { public string Id = Guid.NewGuid().ToString(), Name, Definition, Creator; public DateTime? LastRun; }

    class Subscription
    {
        public string Id = Guid.NewGuid().ToString(), Owner, ModifiedBy, Status = "New Subscription";
        public CatalogItem Report;
        public bool DataDriven;
        public DateTime Modified = DateTime.Now;
        public DateTime? LastExecuted;
        /// <summary>The elements of its last create or set (ExtensionSettings, Description, EventType, MatchData, Parameters, DataRetrievalPlan).</summary>
        public Dictionary<string, XmlElement> Sent;

        public string Outer(string name) { XmlElement e; return Sent.TryGetValue(name, out e) ? e.OuterXml : ""; }
    }

    partial class Program
    {
        static readonly List<ServerTask> Tasks = new List<ServerTask>();
        static readonly List<ServerRole> Roles = new List<ServerRole>();
        static readonly List<Schedule> Schedules = new List<Schedule>();
        static readonly List<Subscription> Subscriptions = new List<Subscription>();
        static readonly Dictionary<string, string> SystemProperties = new Dictionary<string, string>();
        static string systemPolicies = "", extensions = "", membershipConfig;

        static void LoadServer(string file)
        {
            var doc = new XmlDocument();
            if (File.Exists(file)) doc.Load(file); else doc.LoadXml("<ReportServer />");
            foreach (XmlElement t in doc.SelectNodes("/ReportServer/Tasks/Task"))
                Tasks.Add(new ServerTask { Id = t.GetAttribute("TaskID"), Name = t.GetAttribute("Name"), Description = t.GetAttribute("Description"), Scope = t.GetAttribute("Scope"), Operations = t.InnerText.Split(';') });
            foreach (XmlElement r in doc.SelectNodes("/ReportServer/Roles/Role"))
                Roles.Add(new ServerRole { Name = r.GetAttribute("Name"), Description = r.GetAttribute("Description"), Tasks = r.InnerText.Split(';').ToList() });
            foreach (XmlElement p in doc.SelectNodes("/ReportServer/SystemProperties/Property"))
                SystemProperties[Text(p, "Name")] = Text(p, "Value");
            Func<string, string> inner = name => { var n = doc.SelectSingleNode("/ReportServer/" + name); return n == null ? "" : n.InnerXml; };
            Catalog["/"].Slots["Policies"] = inner("Policies");
            systemPolicies = inner("SystemPolicies");
            extensions = inner("Extensions");
        }

        /// <summary>The store's operations; null for one it does not answer.</summary>
        static string Manage(string method, XmlElement call, string user)
        {
            string path = Arg(call, "Item") ?? Arg(call, "Report") ?? Arg(call, "Resource") ?? Arg(call, "DataSource");
            lock (Catalog)
                switch (method)
                {
                    case "GetReportParameters":
                    {
                        var item = Report(path);
                        // Only Values are read in this stub: HistoryID, ForRendering and
                        // DataSourceCredentials are ignored, so no dataset query runs. The report
                        // server, when ForRendering is true, evaluates query-based defaults and
                        // valid values against the data.
                        var given = call.SelectNodes("*[local-name()='Values']/*").Cast<XmlNode>().GroupBy(v => Text(v, "Name"), StringComparer.OrdinalIgnoreCase)
                            .ToDictionary(g => g.Key, g => g.Select(v => Text(v, "Value")).ToList(), StringComparer.OrdinalIgnoreCase);
                        bool required;
                        return "<Parameters>" + ParametersXml(ReportParameters(Xml((item.Link ?? item).Content)), p => given.ContainsKey(p.Name) ? given[p.Name] : p.Defaults, out required) + "</Parameters>";
                    }
                    case "SetProperties":
                    {
                        var item = Find(path);
                        SetProperties(item, call);
                        item.Modified = DateTime.Now;
                        item.ModifiedBy = user;
                        return "";
                    }
                    case "MoveItem":
                        Move(Find(path), (Arg(call, "Target") ?? "").TrimEnd('/'), user);
                        return "";
                    case "CreateResource":
                        Create(call, ChildPath(call, "Resource"), "Resource", Convert.FromBase64String(Arg(call, "Contents") ?? ""), user).MimeType = Arg(call, "MimeType");
                        return "";
                    case "GetResourceContents":
                    {
                        var item = Find(path, "Resource");
                        return "<Contents>" + Convert.ToBase64String(item.Content ?? new byte[0]) + "</Contents><MimeType>" + Esc(item.MimeType) + "</MimeType>";
                    }
                    case "CreateLinkedReport":
                    {
                        var link = Find(Arg(call, "Link"), "Report");
                        Create(call, ChildPath(call, "Report"), "LinkedReport", null, user).Link = link;
                        return "";
                    }
                    case "GetReportLink":
                        return "<Link>" + Esc(Find(path, "LinkedReport").Link.Path) + "</Link>";
                    case "ListDependentItems":
                    {
                        var item = Find(path);
                        return "<CatalogItems>" + string.Concat(Catalog.Values.Where(i => i.Link == item || item.Type == "DataSource" && i.Type == "Report" &&
                            ItemDataSources(i).Contains(">" + Esc(item.Path) + "<")).OrderBy(i => i.Path).Select(ItemXml)) + "</CatalogItems>";
                    }

                    case "CreateDataSource":
                        Create(call, ChildPath(call, "DataSource"), "DataSource", Definition(call), user);
                        return "";
                    case "SetDataSourceContents":
                        Find(path, "DataSource").Content = Definition(call);
                        return "";
                    case "EnableDataSource":
                    case "DisableDataSource":
                    {
                        var item = Find(path, "DataSource");
                        var definition = Xml(item.Content).DocumentElement;
                        var enabled = definition.SelectSingleNode("*[local-name()='Enabled']") ?? definition.AppendChild(definition.OwnerDocument.CreateElement("Enabled", definition.NamespaceURI));
                        enabled.InnerText = method == "EnableDataSource" ? "True" : "False";
                        item.Content = Encoding.UTF8.GetBytes(definition.OuterXml);
                        return "";
                    }
                    case "GetReportDataSources":
                        return "<DataSources>" + ItemDataSources(Report(path)) + "</DataSources>";
                    case "SetReportDataSources":
                    {
                        var item = Report(path);
                        var current = Named(ItemDataSources(item));
                        foreach (var given in Named(Inner(call, "DataSources")))
                        {
                            int i = current.FindIndex(c => string.Equals(c.Key, given.Key, StringComparison.OrdinalIgnoreCase));
                            if (i < 0) throw new SoapFault("rsDataSourceNotFound", "The data source '" + given.Key + "' cannot be found in '" + item.Path + "'.");
                            current[i] = given;
                        }
                        item.Slots["DataSources"] = string.Concat(current.Select(c => c.Value));
                        return "";
                    }

                    case "GetPolicies":
                    {
                        var item = Find(path);
                        var own = PolicyHolder(item);
                        return "<Policies>" + own.Slots["Policies"] + "</Policies><InheritParent>" + Bool(own != item) + "</InheritParent>";
                    }
                    case "SetPolicies":
                        Find(path).Slots["Policies"] = Inner(call, "Policies");
                        return "";
                    case "InheritParentSecurity":
                    {
                        var item = Find(path);
                        if (item.Path == "/") throw new SoapFault("rsInvalidParameter", "The root folder has no parent to inherit security from.");
                        item.Slots.Remove("Policies");
                        return "";
                    }
                    case "GetSystemPolicies":
                        return "<Policies>" + systemPolicies + "</Policies>";
                    case "SetSystemPolicies":
                        systemPolicies = Inner(call, "Policies");
                        return "";
                    case "GetPermissions":
                        return Permissions(PolicyHolder(Find(path)).Slots["Policies"], user);
                    case "GetSystemPermissions":
                        return Permissions(systemPolicies, user);
                    case "ListTasks":
                        return "<Tasks>" + string.Concat(Tasks.Where(t => InScope(t.Scope, call)).Select(t => "<Task><TaskID>" + Esc(t.Id) + "</TaskID><Name>" + Esc(t.Name) +
                            "</Name><Description>" + Esc(t.Description) + "</Description></Task>")) + "</Tasks>";
                    case "ListRoles":
                        return "<Roles>" + string.Concat(Roles.Where(r => InScope(Tasks.Where(t => r.Tasks.Contains(t.Id)).Select(t => t.Scope).FirstOrDefault() ?? "Catalog", call))
                            .Select(r => "<Role><Name>" + Esc(r.Name) + "</Name><Description>" + Esc(r.Description) + "</Description></Role>")) + "</Roles>";
                    case "CreateRole":
                        if (Roles.Any(r => string.Equals(r.Name, Arg(call, "Name"), StringComparison.OrdinalIgnoreCase)))
                            throw new SoapFault("rsRoleAlreadyExists", "The role '" + Arg(call, "Name") + "' already exists.");
                        Roles.Add(new ServerRole { Name = Arg(call, "Name"), Description = Arg(call, "Description"), Tasks = TaskIds(call) });
                        return "";
                    case "GetRoleProperties":
                    {
                        var role = FindRole(call);
                        return "<TaskIDs>" + string.Concat(role.Tasks.Select(t => "<Task>" + Esc(t) + "</Task>")) + "</TaskIDs><Description>" + Esc(role.Description) + "</Description>";
                    }
                    case "SetRoleProperties":
                    {
                        var role = FindRole(call);
                        role.Description = Arg(call, "Description");
                        role.Tasks = TaskIds(call);
                        return "";
                    }
                    case "DeleteRole":
                        Roles.Remove(FindRole(call));
                        return "";
                    case "ListSecureMethods":
                        // Served over HTTP: no method asks for a secure connection.
                        return "<ListSecureMethodsResult />";

                    case "ListSchedules":
                        return "<Schedules>" + string.Concat(Schedules.Select(ScheduleXml)) + "</Schedules>";
                    case "GetScheduleProperties":
                        return ScheduleXml(FindSchedule(Arg(call, "ScheduleID")));
                    case "CreateSchedule":
                    {
                        var schedule = new Schedule { Name = Arg(call, "Name"), Definition = Inner(call, "ScheduleDefinition"), Creator = user };
                        Schedules.Add(schedule);
                        return "<ScheduleID>" + schedule.Id + "</ScheduleID>";
                    }
                    case "SetScheduleProperties":
                    {
                        var schedule = FindSchedule(Arg(call, "ScheduleID"));
                        schedule.Name = Arg(call, "Name");
                        schedule.Definition = Inner(call, "ScheduleDefinition");
                        return "";
                    }
                    case "DeleteSchedule":
                        Schedules.Remove(FindSchedule(Arg(call, "ScheduleID")));
                        return "";
                    case "ListScheduledReports":
                        return "<Reports>" + string.Concat(ScheduledReports(FindSchedule(Arg(call, "ScheduleID"))).Select(ItemXml)) + "</Reports>";
                    case "FireEvent":
                    {
                        string type = Arg(call, "EventType"), data = Arg(call, "EventData");
                        // In this stub an event only stamps the schedule's LastRun or the
                        // subscription's LastExecuted with the current time, and nothing is
                        // processed or delivered. The report server would run the subscriptions
                        // tied to the event.
                        if (type == "SharedSchedule") FindSchedule(data).LastRun = DateTime.Now;
                        else if (type == "TimedSubscription") FindSubscription(data).LastExecuted = DateTime.Now;
                        else throw new SoapFault("rsUnknownEventType", "The event type '" + type + "' is not known.");
                        return "";
                    }

                    case "ListSubscriptions":
                    {
                        string owner = Arg(call, "Owner");
                        return "<SubscriptionItems>" + string.Concat(Subscriptions.Where(x => (string.IsNullOrEmpty(path) || x.Report == Find(path)) &&
                            (string.IsNullOrEmpty(owner) || string.Equals(x.Owner, owner, StringComparison.OrdinalIgnoreCase))).Select(SubscriptionXml)) + "</SubscriptionItems>";
                    }
                    case "ListSubscriptionsUsingDataSource":
                    {
                        var source = Find(path, "DataSource");
                        return "<SubscriptionItems>" + string.Concat(Subscriptions.Where(x => x.Outer("DataRetrievalPlan").Contains(">" + Esc(source.Path) + "<")).Select(SubscriptionXml)) + "</SubscriptionItems>";
                    }
                    case "CreateSubscription":
                    case "CreateDataDrivenSubscription":
                    {
                        // The sent elements are kept as they come, without the checks of delivery
                        // settings, parameters or schedule that the report server makes. Status
                        // stays "New Subscription" because nothing here ever changes it, while the
                        // report server updates it after each delivery.
                        var subscription = new Subscription { Owner = user, ModifiedBy = user, Report = Report(path), DataDriven = method == "CreateDataDrivenSubscription", Sent = Sent(call) };
                        Subscriptions.Add(subscription);
                        return "<SubscriptionID>" + subscription.Id + "</SubscriptionID>";
                    }
                    case "SetSubscriptionProperties":
                    case "SetDataDrivenSubscriptionProperties":
                    {
                        var subscription = FindSubscription(Arg(call, "SubscriptionID") ?? Arg(call, "DataDrivenSubscriptionID"));
                        subscription.Sent = Sent(call);
                        subscription.Modified = DateTime.Now;
                        subscription.ModifiedBy = user;
                        return "";
                    }
                    case "GetSubscriptionProperties":
                    case "GetDataDrivenSubscriptionProperties":
                    {
                        var x = FindSubscription(Arg(call, "SubscriptionID") ?? Arg(call, "DataDrivenSubscriptionID"));
                        return "<Owner>" + Esc(x.Owner) + "</Owner>" + x.Outer("ExtensionSettings") + x.Outer("DataRetrievalPlan") + x.Outer("Description") + "<Active />" +
                            "<Status>" + Esc(x.Status) + "</Status>" + x.Outer("EventType") + x.Outer("MatchData") + x.Outer("Parameters");
                    }
                    case "DeleteSubscription":
                        Subscriptions.Remove(FindSubscription(Arg(call, "SubscriptionID")));
                        return "";

                    case "GetExecutionOptions":
                        return Slot(Report(path), "Execution", "<ExecutionSetting>Live</ExecutionSetting>");
                    case "GetCacheOptions":
                        return Slot(Report(path), "Cache", "<CacheReport>false</CacheReport>");
                    case "GetReportHistoryOptions":
                        return Slot(Report(path), "History", "<EnableManualSnapshotCreation>true</EnableManualSnapshotCreation><KeepExecutionSnapshots>false</KeepExecutionSnapshots>");
                    case "SetExecutionOptions":
                    case "SetCacheOptions":
                    case "SetReportHistoryOptions":
                        Report(path).Slots[method == "SetExecutionOptions" ? "Execution" : method == "SetCacheOptions" ? "Cache" : "History"] = string.Concat(
                            call.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName != "Report").Select(e => e.OuterXml));
                        return "";
                    case "FlushCache":
                        // Only checks that the path is a report. This stub keeps no cached copies,
                        // where the report server discards the report's cached copies.
                        Report(path);
                        return "";
                    case "UpdateReportExecutionSnapshot":
                        // Only ExecutionDate is stamped. The report server processes the report
                        // into a new execution snapshot, which this stub does not do.
                        Report(path).ExecutionDate = DateTime.Now;
                        return "";
                    case "GetReportHistoryLimit":
                    {
                        string system, limit;
                        if (!SystemProperties.TryGetValue("SystemSnapshotLimit", out system)) system = "-1";
                        var set = Report(path).Slots.TryGetValue("HistoryLimit", out limit) ? limit.Split('|') : new[] { "true", system };
                        bool useSystem = set[0] == "true";
                        return "<Value>" + (useSystem ? system : set[1]) + "</Value><IsSystem>" + Bool(useSystem) + "</IsSystem><SystemLimit>" + system + "</SystemLimit>";
                    }
                    case "SetReportHistoryLimit":
                        Report(path).Slots["HistoryLimit"] = Arg(call, "UseSystem") + "|" + Arg(call, "HistoryLimit");
                        return "";
                    case "ListReportHistory":
                    {
                        var item = Report(path);
                        // Size here is the byte length of the report's definition (the link
                        // target's for a linked report), because no snapshot data is kept. The
                        // report server gives the size of the snapshot itself.
                        return "<ReportHistory>" + string.Concat(item.History.Select(h => "<ReportHistorySnapshot><HistoryID>" + h.Key + "</HistoryID><CreationDate>" + h.Value.ToString("o") +
                            "</CreationDate><Size>" + ((item.Link ?? item).Content ?? new byte[0]).Length + "</Size></ReportHistorySnapshot>")) + "</ReportHistory>";
                    }
                    case "CreateReportHistorySnapshot":
                    {
                        var now = DateTime.Now;
                        // The snapshot is only the current time, used both as its HistoryID (in
                        // round-trip "o" form) and as its CreationDate. No report is processed or
                        // stored, unlike the report server, which keeps a processed snapshot.
                        Report(path).History.Add(new KeyValuePair<string, DateTime>(now.ToString("o"), now));
                        return "<HistoryID>" + now.ToString("o") + "</HistoryID><Warnings />";
                    }
                    case "DeleteReportHistorySnapshot":
                        if (Report(path).History.RemoveAll(h => h.Key == Arg(call, "HistoryID")) == 0)
                            throw new SoapFault("rsReportHistoryNotFound", "The history snapshot '" + Arg(call, "HistoryID") + "' of '" + path + "' cannot be found.");
                        return "";

                    case "GetSystemProperties":
                    {
                        var asked = call.SelectNodes("*[local-name()='Properties']/*").Cast<XmlNode>().Select(p => Text(p, "Name")).ToList();
                        return "<Values>" + string.Concat(SystemProperties.Where(p => asked.Count == 0 || asked.Contains(p.Key))
                            .Select(p => "<Property><Name>" + Esc(p.Key) + "</Name><Value>" + Esc(p.Value) + "</Value></Property>")) + "</Values>";
                    }
                    case "SetSystemProperties":
                        foreach (XmlNode p in call.SelectNodes("*[local-name()='Properties']/*"))
                            SystemProperties[Text(p, "Name")] = Text(p, "Value");
                        return "";
                    case "ListExtensions":
                    {
                        string type = Arg(call, "ExtensionType");
                        return "<Extensions>" + string.Concat(Named(extensions).Select(e => e.Value).Where(e => type == "All" || e.Contains("<ExtensionType>" + type + "<"))) + "</Extensions>";
                    }
                    default:
                        return null;
                }
        }

        /// <summary>A new item of the catalogue (with Overwrite, the item of that path and kind given the new contents), with the properties sent.</summary>
        static CatalogItem Create(XmlElement call, string path, string type, byte[] content, string user)
        {
            lock (Catalog)
            {
                CatalogItem item;
                if (Catalog.TryGetValue(path, out item) && (item.Type != type || type == "Folder" || !string.Equals(Arg(call, "Overwrite"), "true", StringComparison.OrdinalIgnoreCase)))
                    throw new SoapFault("rsItemAlreadyExists", "An item with the name '" + path + "' already exists.");
                if (item == null) Catalog[path] = item = new CatalogItem { Path = path, Type = type, CreatedBy = user };
                item.Content = content;
                item.Modified = DateTime.Now;
                item.ModifiedBy = user;
                SetProperties(item, call);
                return item;
            }
        }

        static string ChildPath(XmlElement call, string name)
        {
            var parent = Find(Arg(call, "Parent"), "Folder");
            return (parent.Path == "/" ? "" : parent.Path) + "/" + Arg(call, name);
        }

        /// <summary>The properties sent: Description and Hidden are the item's own, others are kept by name.</summary>
        static void SetProperties(CatalogItem item, XmlElement call)
        {
            // Any property name is stored, including ones the report server holds as read-only
            // (such as CreationDate), for which it throws instead.
            foreach (XmlNode p in call.SelectNodes("*[local-name()='Properties']/*"))
            {
                string name = Text(p, "Name"), value = Text(p, "Value") ?? "";
                if (name == "Description") item.Description = value;
                else if (name == "Hidden") item.Hidden = string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
                else item.Properties[name] = value;
            }
        }

        /// <summary>The item and everything below it to the target path, whose folder must be there.</summary>
        static void Move(CatalogItem item, string target, string user)
        {
            CatalogItem there;
            if (item.Path == "/" || !target.StartsWith("/") || target.StartsWith(item.Path + "/", StringComparison.OrdinalIgnoreCase))
                throw new SoapFault("rsInvalidMove", "The item '" + item.Path + "' cannot be moved to '" + target + "'.");
            if (Catalog.TryGetValue(target, out there) && there != item)
                throw new SoapFault("rsItemAlreadyExists", "An item with the name '" + target + "' already exists.");
            int slash = target.LastIndexOf('/');
            Find(slash <= 0 ? "/" : target.Substring(0, slash), "Folder");
            string from = item.Path;
            foreach (var moved in Catalog.Values.Where(x => x == item || x.Path.StartsWith(from + "/", StringComparison.OrdinalIgnoreCase)).ToList())
            {
                Catalog.Remove(moved.Path);
                moved.Path = target + moved.Path.Substring(from.Length);
                Catalog[moved.Path] = moved;
            }
            item.Modified = DateTime.Now;
            item.ModifiedBy = user;
        }

        static CatalogItem Report(string path)
        {
            var item = Find(path);
            if (item.Type != "Report" && item.Type != "LinkedReport")
                throw new SoapFault("rsWrongItemType", "The item '" + path + "' is not a report.");
            return item;
        }

        static XmlDocument Xml(byte[] content)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(Encoding.UTF8.GetString(content ?? new byte[0]).TrimStart('\uFEFF'));
            return doc;
        }

        static string Inner(XmlElement call, string name)
        {
            var node = call.SelectSingleNode("*[local-name()='" + name + "']");
            return node == null ? "" : node.InnerXml;
        }

        /// <summary>The elements of a stored fragment by their Name (or local name), as they were sent.</summary>
        static List<KeyValuePair<string, string>> Named(string fragment)
        {
            var doc = new XmlDocument();
            doc.LoadXml("<x>" + fragment + "</x>");
            return doc.DocumentElement.ChildNodes.OfType<XmlElement>().Select(e => new KeyValuePair<string, string>(Text(e, "Name") ?? e.LocalName, e.OuterXml)).ToList();
        }

        static Dictionary<string, XmlElement> Sent(XmlElement call)
        {
            return call.ChildNodes.OfType<XmlElement>().ToDictionary(e => e.LocalName, e => e);
        }

        static string Slot(CatalogItem item, string name, string unset)
        {
            string set;
            return item.Slots.TryGetValue(name, out set) ? set : unset;
        }

        /// <summary>A shared data source's definition as sent, in the form of a .rsds file.</summary>
        static byte[] Definition(XmlElement call)
        {
            return Encoding.UTF8.GetBytes("<DataSourceDefinition>" + Inner(call, "Definition") + "</DataSourceDefinition>");
        }

        /// <summary>A report's data sources: as set, else from its definition (a shared one's reference, or its own connection).</summary>
        static string ItemDataSources(CatalogItem item)
        {
            string set;
            if (item.Slots.TryGetValue("DataSources", out set)) return set;
            var sb = new StringBuilder();
            foreach (XmlElement d in Xml((item.Link ?? item).Content).SelectNodes("/*/*[local-name()='DataSources']/*[local-name()='DataSource']"))
            {
                string reference = Text(d, "DataSourceReference");
                var connection = d.SelectSingleNode("*[local-name()='ConnectionProperties']");
                sb.Append("<DataSource><Name>" + Esc(d.GetAttribute("Name")) + "</Name>" + (reference != null
                    ? "<DataSourceReference><Reference>" + Esc(reference.StartsWith("/") ? reference : "/" + reference) + "</Reference></DataSourceReference>"
                    : "<DataSourceDefinition><Extension>" + Esc(Text(connection, "DataProvider")) + "</Extension><ConnectString>" + Esc(Text(connection, "ConnectString")) +
                      "</ConnectString><CredentialRetrieval>" + (Text(connection, "IntegratedSecurity") == "true" ? "Integrated" : "None") + "</CredentialRetrieval></DataSourceDefinition>") +
                    "</DataSource>");
            }
            return sb.ToString();
        }

        static CatalogItem PolicyHolder(CatalogItem item)
        {
            while (!item.Slots.ContainsKey("Policies")) item = Catalog[item.Parent];
            return item;
        }

        /// <summary>The operations of the tasks of the roles that the policies give the user.</summary>
        static string Permissions(string policies, string user)
        {
            var doc = new XmlDocument();
            doc.LoadXml("<x>" + policies + "</x>");
            // Groups are not expanded here, so a policy that names a Windows group gives nothing
            // to its members. The report server also grants a user what the user's groups are
            // given.
            var roles = doc.DocumentElement.ChildNodes.OfType<XmlElement>().Where(p => string.Equals(Text(p, "GroupUserName"), user, StringComparison.OrdinalIgnoreCase) && user != "")
                .SelectMany(p => p.SelectNodes("*[local-name()='Roles']/*").Cast<XmlNode>().Select(r => Text(r, "Name"))).ToList();
            var operations = Roles.Where(r => roles.Contains(r.Name, StringComparer.OrdinalIgnoreCase)).SelectMany(r => r.Tasks)
                .SelectMany(id => Tasks.Where(t => t.Id == id)).SelectMany(t => t.Operations).Distinct();
            return "<Permissions>" + string.Concat(operations.Select(o => "<Operation>" + Esc(o) + "</Operation>")) + "</Permissions>";
        }

        static bool InScope(string scope, XmlElement call)
        {
            string asked = Arg(call, "SecurityScope");
            return asked == "All" || asked == scope;
        }

        static List<string> TaskIds(XmlElement call)
        {
            return call.SelectNodes("*[local-name()='TaskIDs']/*").Cast<XmlNode>().Select(t => t.InnerText).ToList();
        }

        static ServerRole FindRole(XmlElement call)
        {
            return Roles.FirstOrDefault(r => string.Equals(r.Name, Arg(call, "Name"), StringComparison.OrdinalIgnoreCase))
                ?? throw new SoapFault("rsUnknownRoleName", "The role '" + Arg(call, "Name") + "' cannot be found.");
        }

        static Schedule FindSchedule(string id)
        {
            return Schedules.FirstOrDefault(s => s.Id == id) ?? throw new SoapFault("rsScheduleNotFound", "The schedule '" + id + "' cannot be found.");
        }

        static Subscription FindSubscription(string id)
        {
            return Subscriptions.FirstOrDefault(s => s.Id == id) ?? throw new SoapFault("rsSubscriptionNotFound", "The subscription '" + id + "' cannot be found.");
        }

        /// <summary>The reports whose options or subscriptions name the schedule.</summary>
        static IEnumerable<CatalogItem> ScheduledReports(Schedule schedule)
        {
            return Catalog.Values.Where(i => i.Slots.Values.Any(v => v.Contains(schedule.Id)) || Subscriptions.Any(x => x.Report == i && x.Outer("MatchData").Contains(schedule.Id)))
                .OrderBy(i => i.Path);
        }

        static string ScheduleXml(Schedule s)
        {
            // State is always Ready in this stub. The report server also reports states such as
            // Running, Paused or Expired.
            return "<Schedule><ScheduleID>" + s.Id + "</ScheduleID><Name>" + Esc(s.Name) + "</Name><Definition>" + s.Definition + "</Definition><Creator>" + Esc(s.Creator) + "</Creator>" +
                (s.LastRun != null ? "<LastRunTime>" + s.LastRun.Value.ToString("o") + "</LastRunTime>" : "") + "<ReferencesPresent>" + Bool(ScheduledReports(s).Any()) +
                "</ReferencesPresent><State>Ready</State></Schedule>";
        }

        static string SubscriptionXml(Subscription x)
        {
            XmlElement settings, description, eventType;
            return "<Subscription><SubscriptionID>" + x.Id + "</SubscriptionID><Owner>" + Esc(x.Owner) + "</Owner><Path>" + Esc(x.Report.Path) + "</Path><Report>" + Esc(x.Report.Name) +
                "</Report><DeliverySettings>" + (x.Sent.TryGetValue("ExtensionSettings", out settings) ? settings.InnerXml : "") + "</DeliverySettings><Description>" +
                (x.Sent.TryGetValue("Description", out description) ? Esc(description.InnerText) : "") + "</Description><Status>" + Esc(x.Status) + "</Status><Active />" +
                (x.LastExecuted != null ? "<LastExecuted>" + x.LastExecuted.Value.ToString("o") + "</LastExecuted>" : "") + "<ModifiedBy>" + Esc(x.ModifiedBy) +
                "</ModifiedBy><ModifiedDate>" + x.Modified.ToString("o") + "</ModifiedDate><EventType>" + (x.Sent.TryGetValue("EventType", out eventType) ? Esc(eventType.InnerText) : "") +
                "</EventType><IsDataDriven>" + Bool(x.DataDriven) + "</IsDataDriven></Subscription>";
        }

        /// <summary>Whether the password is the user's in the membership database (an approved user).</summary>
        static bool ValidUser(string name, string password)
        {
            if (connectionOverride == null) return false;
            string application = "/", key = null;
            if (membershipConfig != null)
            {
                var config = new XmlDocument();
                config.Load(membershipConfig);
                var membership = config.SelectSingleNode("/configuration/system.web/membership") as XmlElement;
                var provider = membership == null ? null : membership.SelectSingleNode("providers/add[@name='" + membership.GetAttribute("defaultProvider") + "']") as XmlElement;
                if (provider != null && provider.HasAttribute("applicationName")) application = provider.GetAttribute("applicationName");
                var machineKey = config.SelectSingleNode("/configuration/system.web/machineKey") as XmlElement;
                if (machineKey != null) key = machineKey.GetAttribute("validationKey");
            }
            using (var conn = new SqlConnection(connectionOverride))
            using (var cmd = new SqlCommand("dbo.aspnet_Membership_GetPasswordWithFormat", conn) { CommandType = CommandType.StoredProcedure })
            {
                cmd.Parameters.AddWithValue("@ApplicationName", application);
                cmd.Parameters.AddWithValue("@UserName", name);
                cmd.Parameters.AddWithValue("@UpdateLastLoginActivityDate", false);
                cmd.Parameters.AddWithValue("@CurrentTimeUtc", DateTime.UtcNow);
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                {
                    if (!reader.Read() || !Convert.ToBoolean(reader["IsApproved"])) return false;
                    string stored = Convert.ToString(reader["Password"]);
                    switch (Convert.ToInt32(reader["PasswordFormat"]))
                    {
                        case 0:
                            return stored == password;
                        case 1:
                            if (string.IsNullOrEmpty(key)) return false;
                            using (var hmac = new HMACSHA256(Enumerable.Range(0, key.Length / 2).Select(i => Convert.ToByte(key.Substring(2 * i, 2), 16)).ToArray()))
                                return stored == Convert.ToBase64String(hmac.ComputeHash(Convert.FromBase64String(Convert.ToString(reader["PasswordSalt"]))
                                    .Concat(Encoding.Unicode.GetBytes(password)).ToArray()));
                        default:
                            return false;   // encrypted passwords are not read back
                    }
                }
            }
        }
    }
}
