/*
 * Runs the reports helper's ReportService2005 calls against the fixture's catalogue, one scenario
 * per test, by chaining asynchronous client operations. The Call helpers attach a handler to an
 * operation's Completed event, start its Async method and hand back the event arguments, failing
 * at once if an error came back. Calls that are meant to fail go straight through
 * ReportServerFixture.Call, and Fault reads the server's error code from them. Items are created
 * under names with random suffixes, so tests in the shared collection do not clash. NewReport
 * copies the definition of /Sales/Customers, so each new report starts with its data source and
 * parameters.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.Text;
using SilverlightBI.Library;
using SilverlightSSRS.ReportService;
using Xunit;

namespace SilverlightSSRS.Tests
{
    /// <summary>The reports helper's ReportService2005 calls, as it sends them, against the report-server stand-in's catalogue.</summary>
    [Collection("report server")]
    public class CatalogStoreTests
    {
        /// <summary>
        /// Kept after construction so a test can open further sessions, such as the anonymous one
        /// in the permissions test.
        /// </summary>
        readonly ReportServerFixture m_server;
        /// <summary>
        /// One session client per test instance; the owner and permission assertions compare what
        /// it reports against ReportServerFixture.User.
        /// </summary>
        readonly ReportingService2005SoapClient m_client;

        /// <summary>
        /// xUnit injects the collection's shared fixture and builds a new instance for each test,
        /// so each test gets a fresh session from Session().
        /// </summary>
        public CatalogStoreTests(ReportServerFixture server)
        {
            m_server = server;
            m_client = server.Session();
        }

        /// <summary>
        /// T is fixed by the Completed event's handler type. Asserting a null Error here makes a
        /// fault fail the test at this call, with the server's error shown. Otherwise it would only
        /// surface later, as the exception that reading Result raises when Error is set.
        /// </summary>
        T Call<T>(Action<EventHandler<T>> subscribe, Action start) where T : AsyncCompletedEventArgs
        {
            var e = ReportServerFixture.Call(subscribe, start);
            Assert.Null(e.Error);
            return e;
        }

        /// <summary>
        /// For operations that return nothing, whose Completed events carry plain
        /// AsyncCompletedEventArgs.
        /// </summary>
        void Call(Action<EventHandler<AsyncCompletedEventArgs>> subscribe, Action start)
        {
            Call<AsyncCompletedEventArgs>(subscribe, start);
        }

        /// <summary>
        /// IsType fails the test if the call succeeded or failed with anything but a
        /// ReportServerError fault. Otherwise the method returns the detail's code, for example
        /// "rsItemNotFound".
        /// </summary>
        static string Fault(AsyncCompletedEventArgs e)
        {
            return Assert.IsType<FaultException<ReportServerError>>(e.Error).Detail.ErrorCode;
        }

        /// <summary>A new report in /Sales (the definition of /Sales/Customers) under a name of its own.</summary>
        string NewReport(string name, string description = "")
        {
            // Reads the RDL bytes of the existing report so that the new report is a working copy
            // of it.
            byte[] rdl = Call<GetReportDefinitionCompletedEventArgs>(h => m_client.GetReportDefinitionCompleted += h, () => m_client.GetReportDefinitionAsync("/Sales/Customers")).Result;
            // "N" formats the GUID as 32 hex digits with no hyphens, and the first six become the
            // suffix: "Totals" becomes something like "Totals 3f9a1c".
            name += " " + Guid.NewGuid().ToString("N").Substring(0, 6);
            // Overwrite is false, so a name clash would fault and fail inside Call. The
            // description is set here as a property at creation time.
            Call<CreateReportCompletedEventArgs>(h => m_client.CreateReportCompleted += h,
                () => m_client.CreateReportAsync(name, "/Sales", false, rdl, new[] { new Property { Name = "Description", Value = description } }));
            // CreateReport takes the name and parent folder separately, so the full path is
            // rebuilt for the callers.
            return "/Sales/" + name;
        }

        /// <summary>
        /// Lists the parent folder one level deep and picks the item out by its full path. For
        /// "/Sales/Totals 3f9a1c" the folder is "/Sales". The result is null when the item is gone,
        /// which the rename test relies on.
        /// </summary>
        CatalogItem Listed(string path)
        {
            string folder = path.Substring(0, path.LastIndexOf('/'));
            return Call<ListChildrenCompletedEventArgs>(h => m_client.ListChildrenCompleted += h, () => m_client.ListChildrenAsync(folder, false)).Result.SingleOrDefault(i => i.Path == path);
        }

        [Fact]
        public void ARenameMovesTheItemWhichKeepsItsIdentityAndDescription()
        {
            // The description is given here so the test can check that it survives both the move
            // and the overwrite.
            string path = NewReport("Totals", "Totals of the week");
            // Captured before the move so the item's ID can be compared afterwards.
            var before = Listed(path);
            string target = path + " renamed";

            Call(h => m_client.MoveItemCompleted += h, () => m_client.MoveItemAsync(path, target));
            // The helper then writes the definition over the moved report.
            byte[] rdl = Call<GetReportDefinitionCompletedEventArgs>(h => m_client.GetReportDefinitionCompleted += h, () => m_client.GetReportDefinitionAsync(target)).Result;
            // Substring(7) strips the seven characters of "/Sales/" to get the bare name.
            // Overwrite true replaces the moved report instead of faulting. The empty property
            // array leaves the description alone, which is what the check after this asserts.
            Call<CreateReportCompletedEventArgs>(h => m_client.CreateReportCompleted += h, () => m_client.CreateReportAsync(target.Substring(7), "/Sales", true, rdl, new Property[0]));

            var after = Listed(target);
            // An equal ID shows that the item was moved and then overwritten, not deleted and
            // created again.
            Assert.Equal(before.ID, after.ID);
            Assert.Equal("Totals of the week", after.Description);
            Assert.Null(Listed(path));
            // Passing null asks for the default property set; the old path now faults as a missing
            // item.
            Assert.Equal("rsItemNotFound", Fault(ReportServerFixture.Call<GetPropertiesCompletedEventArgs>(h => m_client.GetPropertiesCompleted += h, () => m_client.GetPropertiesAsync(path, null))));
            // Moving onto an existing path faults, and /Sales/Customers is left in place for the
            // other tests.
            Assert.Equal("rsItemAlreadyExists", Fault(ReportServerFixture.Call<AsyncCompletedEventArgs>(h => m_client.MoveItemCompleted += h, () => m_client.MoveItemAsync(target, "/Sales/Customers"))));
        }

        [Fact]
        public void PermissionsAreThoseThePoliciesInForceGiveTheSignedInUser()
        {
            // A wrong password faults with rsLogonFailed, yet the session's later calls still
            // succeed, so the failed logon does not log it out.
            Assert.Equal("rsLogonFailed", Fault(ReportServerFixture.Call<AsyncCompletedEventArgs>(h => m_client.LogonUserCompleted += h,
                () => m_client.LogonUserAsync(ReportServerFixture.User, "wrong", null))));
            string folder = "Team " + Guid.NewGuid().ToString("N").Substring(0, 6);
            Call(h => m_client.CreateFolderCompleted += h, () => m_client.CreateFolderAsync(folder, "/Sales", null));
            string path = "/Sales/" + folder;
            // Runs a fresh GetPermissions on each use, so every check sees the policies set just
            // before it.
            Func<string, string[]> permissions = item => Call<GetPermissionsCompletedEventArgs>(h => m_client.GetPermissionsCompleted += h, () => m_client.GetPermissionsAsync(item)).Result;

            // The root's Content Manager, inherited.
            Assert.Contains("Delete", permissions(path));
            // A new folder with no policies of its own gets the root's rights through inheritance.
            Assert.Contains("Create Report", permissions(path));
            Assert.Contains("Update System Security Policies",
                Call<GetSystemPermissionsCompletedEventArgs>(h => m_client.GetSystemPermissionsCompleted += h, () => m_client.GetSystemPermissionsAsync()).Result);

            // Setting explicit policies gives the folder only the Browser role for the user and
            // cuts it off from its parent.
            Call(h => m_client.SetPoliciesCompleted += h, () => m_client.SetPoliciesAsync(path,
                new[] { new Policy { GroupUserName = ReportServerFixture.User, Roles = new[] { new Role { Name = "Browser" } } } }));
            var own = Call<GetPoliciesCompletedEventArgs>(h => m_client.GetPoliciesCompleted += h, () => m_client.GetPoliciesAsync(path));
            // InheritParent is false once the folder has policies of its own.
            Assert.False(own.InheritParent);
            Assert.Equal("Browser", own.Result.Single().Roles.Single().Name);
            // Browser grants reading but not deleting, so the inherited Delete right is gone.
            Assert.Contains("Read Properties", permissions(path));
            Assert.DoesNotContain("Delete", permissions(path));

            // Drops the folder's own policies; Delete returns because the root's Content Manager
            // applies again.
            Call(h => m_client.InheritParentSecurityCompleted += h, () => m_client.InheritParentSecurityAsync(path));
            Assert.True(Call<GetPoliciesCompletedEventArgs>(h => m_client.GetPoliciesCompleted += h, () => m_client.GetPoliciesAsync(path)).InheritParent);
            Assert.Contains("Delete", permissions(path));

            // A session with no user gets an empty permission list rather than a fault.
            var anonymous = m_server.Session(null);
            Assert.Empty(Call<GetPermissionsCompletedEventArgs>(h => anonymous.GetPermissionsCompleted += h, () => anonymous.GetPermissionsAsync(path)).Result);
            // Asking for permissions on a path that does not exist faults instead of returning an
            // empty list.
            Assert.Equal("rsItemNotFound", Fault(ReportServerFixture.Call<GetPermissionsCompletedEventArgs>(h => m_client.GetPermissionsCompleted += h, () => m_client.GetPermissionsAsync(path + "/none"))));

            // Copying or moving into a folder waits for the folder's own permissions only, not its children's.
            var destination = new ReportTreeItem { Path = path, Type = ReportTreeItemType.Folder };
            // The child's ItemPermissions is never set.
            destination.Children.Add(new ReportTreeItem { Path = path + "/Report", Type = ReportTreeItemType.RdlFile });
            Assert.False(destination.ChildrenPermissionsRetreived);
            destination.ItemPermissions = permissions(path).ToList();
            // Assigning only the folder's ItemPermissions flips the flag.
            Assert.True(destination.ChildrenPermissionsRetreived);
        }

        [Fact]
        public void AReportsDataSourcesAreItsDefinitionsUntilSetByName()
        {
            string report = NewReport("Sources");
            string source = "Other " + Guid.NewGuid().ToString("N").Substring(0, 6);
            // Enabled is only sent when EnabledSpecified is true, as generated XML-serialized
            // proxies require. Overwrite false means a clash would fault.
            Call(h => m_client.CreateDataSourceCompleted += h, () => m_client.CreateDataSourceAsync(source, "/Data Sources", false,
                new DataSourceDefinition { Extension = "SQL", ConnectString = "Data Source=127.0.0.1", CredentialRetrieval = CredentialRetrievalEnum.Integrated, Enabled = true, EnabledSpecified = true }, null));
            // Single fails if the report ever gains a second data source, so each read checks that
            // the count stays at one.
            Func<DataSource> first = () => Call<GetItemDataSourcesCompletedEventArgs>(h => m_client.GetItemDataSourcesCompleted += h, () => m_client.GetItemDataSourcesAsync(report)).Result.Single();

            // Until something else is set, the report's data source is the one named "Portal" in
            // its definition, pointing at the shared /Data Sources/Portal.
            Assert.Equal("Portal", first().Name);
            Assert.Equal("/Data Sources/Portal", Assert.IsType<DataSourceReference>(first().Item).Reference);
            // The binding is matched by data-source name: "Portal" is rebound to the new shared
            // source.
            Call(h => m_client.SetReportDataSourcesCompleted += h, () => m_client.SetReportDataSourcesAsync(report,
                new[] { new DataSource { Name = "Portal", Item = new DataSourceReference { Reference = "/Data Sources/" + source } } }));
            Assert.Equal("/Data Sources/" + source, ((DataSourceReference)first().Item).Reference);
            // "Nothing" names no data source in the report, so the call faults even though the
            // referenced item exists.
            Assert.Equal("rsDataSourceNotFound", Fault(ReportServerFixture.Call<AsyncCompletedEventArgs>(h => m_client.SetReportDataSourcesCompleted += h,
                () => m_client.SetReportDataSourcesAsync(report, new[] { new DataSource { Name = "Nothing", Item = new DataSourceReference { Reference = "/Data Sources/Portal" } } }))));
            // The new source has exactly one dependent, the report just bound to it.
            Assert.Equal(report, Call<ListDependentItemsCompletedEventArgs>(h => m_client.ListDependentItemsCompleted += h,
                () => m_client.ListDependentItemsAsync("/Data Sources/" + source)).Result.Single().Path);

            Func<DataSourceDefinition> contents = () => Call<GetDataSourceContentsCompletedEventArgs>(h => m_client.GetDataSourceContentsCompleted += h,
                () => m_client.GetDataSourceContentsAsync("/Data Sources/" + source)).Result;
            // Each contents() call fetches the stored definition again.
            Assert.True(contents().Enabled);
            Assert.Equal(CredentialRetrievalEnum.Integrated, contents().CredentialRetrieval);
            // After disabling, Enabled reads false with EnabledSpecified still true, so the false
            // is really sent and not left out.
            Call(h => m_client.DisableDataSourceCompleted += h, () => m_client.DisableDataSourceAsync("/Data Sources/" + source));
            Assert.False(contents().Enabled);
            Assert.True(contents().EnabledSpecified);
        }

        [Fact]
        public void SchedulesAndSubscriptionsAreKeptAsSentUntilDeleted()
        {
            string report = NewReport("Mailed");
            // A daily recurrence every two days; the same definition is reused for the rename
            // below.
            var definition = new ScheduleDefinition { StartDateTime = new DateTime(2030, 1, 1, 6, 0, 0), Item = new DailyRecurrence { DaysInterval = 2 } };
            // CreateSchedule returns the new schedule's ID, which every later schedule call uses.
            string schedule = Call<CreateScheduleCompletedEventArgs>(h => m_client.CreateScheduleCompleted += h, () => m_client.CreateScheduleAsync("Mornings", definition)).Result;
            // Renames the schedule by sending the same definition under a new name.
            Call(h => m_client.SetSchedulePropertiesCompleted += h, () => m_client.SetSchedulePropertiesAsync("Early mornings", schedule, definition));
            var kept = Call<GetSchedulePropertiesCompletedEventArgs>(h => m_client.GetSchedulePropertiesCompleted += h, () => m_client.GetSchedulePropertiesAsync(schedule)).Result;
            Assert.Equal("Early mornings", kept.Name);
            Assert.Equal(2, Assert.IsType<DailyRecurrence>(kept.Definition.Item).DaysInterval);

            // An e-mail delivery with one TO parameter. The same settings object is reused for the
            // other subscriptions in this test.
            var settings = new ExtensionSettings { Extension = "Report Server Email", ParameterValues = new ParameterValueOrFieldReference[] { new ParameterValue { Name = "TO", Value = "alice@example.com" } } };
            // With the "SharedSchedule" event type, the match data is the shared schedule's ID.
            // "From" is a report parameter value.
            string id = Call<CreateSubscriptionCompletedEventArgs>(h => m_client.CreateSubscriptionCompleted += h,
                () => m_client.CreateSubscriptionAsync(report, settings, "To Alice", "SharedSchedule", schedule, new[] { new ParameterValue { Name = "From", Value = "1" } })).Result;
            var listed = Call<ListSubscriptionsCompletedEventArgs>(h => m_client.ListSubscriptionsCompleted += h, () => m_client.ListSubscriptionsAsync(report, null)).Result.Single();
            Assert.Equal(id, listed.SubscriptionID);
            // The owner is the signed-in user, not anything given in the request.
            Assert.Equal(ReportServerFixture.User, listed.Owner);
            Assert.Equal("alice@example.com", ((ParameterValue)listed.DeliverySettings.ParameterValues.Single()).Value);
            Assert.Equal(report, Call<ListScheduledReportsCompletedEventArgs>(h => m_client.ListScheduledReportsCompleted += h, () => m_client.ListScheduledReportsAsync(schedule)).Result.Single().Path);
            // ReferencesPresent turns true once a subscription uses the schedule.
            Assert.True(Call<ListSchedulesCompletedEventArgs>(h => m_client.ListSchedulesCompleted += h, () => m_client.ListSchedulesAsync()).Result.Single(s => s.ScheduleID == schedule).ReferencesPresent);

            // Switches to a timed event whose match data is an inline schedule definition. Null
            // parameters are sent, and the properties read back must match what was sent.
            Call(h => m_client.SetSubscriptionPropertiesCompleted += h, () => m_client.SetSubscriptionPropertiesAsync(id, settings, "To Alice, weekly", "TimedSubscription", "<ScheduleDefinition />", null));
            var properties = Call<GetSubscriptionPropertiesCompletedEventArgs>(h => m_client.GetSubscriptionPropertiesCompleted += h, () => m_client.GetSubscriptionPropertiesAsync(id));
            Assert.Equal("To Alice, weekly", properties.Description);
            Assert.Equal("TimedSubscription", properties.EventType);
            Assert.Equal("<ScheduleDefinition />", properties.MatchData);
            // Firing the subscription's event records an execution, shown by LastExecutedSpecified
            // becoming true.
            Call(h => m_client.FireEventCompleted += h, () => m_client.FireEventAsync("TimedSubscription", id));
            Assert.True(Call<ListSubscriptionsCompletedEventArgs>(h => m_client.ListSubscriptionsCompleted += h, () => m_client.ListSubscriptionsAsync(report, null)).Result.Single().LastExecutedSpecified);
            // An event type the server does not know faults, even for a valid subscription ID.
            Assert.Equal("rsUnknownEventType", Fault(ReportServerFixture.Call<AsyncCompletedEventArgs>(h => m_client.FireEventCompleted += h, () => m_client.FireEventAsync("Nothing", id))));

            // A data-driven one keeps its query's data source and its parameters' field references.
            var plan = new DataRetrievalPlan { Item = new DataSourceReference { Reference = "/Data Sources/Portal" }, DataSet = new DataSetDefinition { Query = new QueryDefinition { CommandText = "SELECT Name FROM Customers" } } };
            string driven = Call<CreateDataDrivenSubscriptionCompletedEventArgs>(h => m_client.CreateDataDrivenSubscriptionCompleted += h, () => m_client.CreateDataDrivenSubscriptionAsync(report, settings, plan,
                "Each customer", "TimedSubscription", "<ScheduleDefinition />", new ParameterValueOrFieldReference[] { new ParameterFieldReference { ParameterName = "From", FieldAlias = "Name" } })).Result;
            var drivenProperties = Call<GetDataDrivenSubscriptionPropertiesCompletedEventArgs>(h => m_client.GetDataDrivenSubscriptionPropertiesCompleted += h,
                () => m_client.GetDataDrivenSubscriptionPropertiesAsync(driven));
            Assert.Equal("Name", Assert.IsType<ParameterFieldReference>(drivenProperties.Parameters.Single()).FieldAlias);
            // Because the plan's query uses /Data Sources/Portal, the subscription appears there
            // and is flagged as data-driven.
            Assert.Contains(Call<ListSubscriptionsUsingDataSourceCompletedEventArgs>(h => m_client.ListSubscriptionsUsingDataSourceCompleted += h,
                () => m_client.ListSubscriptionsUsingDataSourceAsync("/Data Sources/Portal")).Result, s => s.SubscriptionID == driven && s.IsDataDriven);

            // After deletion, reading the subscription faults instead of returning empty
            // properties.
            Call(h => m_client.DeleteSubscriptionCompleted += h, () => m_client.DeleteSubscriptionAsync(id));
            Assert.Equal("rsSubscriptionNotFound", Fault(ReportServerFixture.Call<GetSubscriptionPropertiesCompletedEventArgs>(h => m_client.GetSubscriptionPropertiesCompleted += h,
                () => m_client.GetSubscriptionPropertiesAsync(id))));
            Call(h => m_client.DeleteScheduleCompleted += h, () => m_client.DeleteScheduleAsync(schedule));
            Assert.DoesNotContain(Call<ListSchedulesCompletedEventArgs>(h => m_client.ListSchedulesCompleted += h, () => m_client.ListSchedulesAsync()).Result, s => s.ScheduleID == schedule);
            // Deleting the report also drops the data-driven subscription, which was never deleted
            // itself. Passing null and null lists every subscription.
            Call(h => m_client.DeleteItemCompleted += h, () => m_client.DeleteItemAsync(report));
            Assert.DoesNotContain(Call<ListSubscriptionsCompletedEventArgs>(h => m_client.ListSubscriptionsCompleted += h, () => m_client.ListSubscriptionsAsync(null, null)).Result, s => s.SubscriptionID == driven);
        }

        [Fact]
        public void RolesTasksAndTheServersPropertiesAndPoliciesAreKept()
        {
            // System-scope tasks include schedule management but not "View reports", which belongs
            // to the catalog scope.
            var tasks = Call<ListTasksCompletedEventArgs>(h => m_client.ListTasksCompleted += h, () => m_client.ListTasksAsync(SecurityScopeEnum.System)).Result;
            Assert.Contains(tasks, t => t.Name == "Manage shared schedules");
            Assert.DoesNotContain(tasks, t => t.Name == "View reports");
            string role = "Schedulers " + Guid.NewGuid().ToString("N").Substring(0, 6);
            // Roles take task IDs, not names, so the ID is looked up from the listing.
            string task = tasks.First(t => t.Name == "Manage shared schedules").TaskID;
            Call(h => m_client.CreateRoleCompleted += h, () => m_client.CreateRoleAsync(role, "Keep the schedules", new[] { task }));
            // A second role with the same name faults, whatever its description and tasks.
            Assert.Equal("rsRoleAlreadyExists", Fault(ReportServerFixture.Call<AsyncCompletedEventArgs>(h => m_client.CreateRoleCompleted += h, () => m_client.CreateRoleAsync(role, "", new string[0]))));
            // A role built from system tasks appears in the system scope's listing but not the
            // catalog's.
            Assert.Contains(Call<ListRolesCompletedEventArgs>(h => m_client.ListRolesCompleted += h, () => m_client.ListRolesAsync(SecurityScopeEnum.System)).Result, r => r.Name == role);
            Assert.DoesNotContain(Call<ListRolesCompletedEventArgs>(h => m_client.ListRolesCompleted += h, () => m_client.ListRolesAsync(SecurityScopeEnum.Catalog)).Result, r => r.Name == role);
            // SetRoleProperties replaces the task list, so the role now holds exactly two tasks.
            Call(h => m_client.SetRolePropertiesCompleted += h, () => m_client.SetRolePropertiesAsync(role, "Keep and fire the schedules", new[] { task, tasks.First(t => t.Name == "Generate events").TaskID }));
            var properties = Call<GetRolePropertiesCompletedEventArgs>(h => m_client.GetRolePropertiesCompleted += h, () => m_client.GetRolePropertiesAsync(role));
            Assert.Equal("Keep and fire the schedules", properties.Description);
            Assert.Equal(2, properties.Result.Length);

            // The system's policies give the role's operations to whom they name.
            var policies = Call<GetSystemPoliciesCompletedEventArgs>(h => m_client.GetSystemPoliciesCompleted += h, () => m_client.GetSystemPoliciesAsync()).Result;
            // Replaces all system policies with one that gives the user only the new role.
            Call(h => m_client.SetSystemPoliciesCompleted += h, () => m_client.SetSystemPoliciesAsync(new[] { new Policy { GroupUserName = ReportServerFixture.User, Roles = new[] { new Role { Name = role } } } }));
            var permissions = Call<GetSystemPermissionsCompletedEventArgs>(h => m_client.GetSystemPermissionsCompleted += h, () => m_client.GetSystemPermissionsAsync()).Result;
            Assert.Contains("Generate Events", permissions);
            // The user's earlier system rights are gone, so permissions come from the policies in
            // force and not from the user.
            Assert.DoesNotContain("Update System Properties", permissions);
            // Restored before the delete, so no policy still names the role when it is removed.
            Call(h => m_client.SetSystemPoliciesCompleted += h, () => m_client.SetSystemPoliciesAsync(policies));
            Call(h => m_client.DeleteRoleCompleted += h, () => m_client.DeleteRoleAsync(role));
            Assert.Equal("rsUnknownRoleName", Fault(ReportServerFixture.Call<GetRolePropertiesCompletedEventArgs>(h => m_client.GetRolePropertiesCompleted += h, () => m_client.GetRolePropertiesAsync(role))));

            // SiteName is set here and read back by naming it in the request list.
            Call(h => m_client.SetSystemPropertiesCompleted += h, () => m_client.SetSystemPropertiesAsync(new[] { new Property { Name = "SiteName", Value = "Sales reports" } }));
            Assert.Equal("Sales reports", Call<GetSystemPropertiesCompletedEventArgs>(h => m_client.GetSystemPropertiesCompleted += h,
                () => m_client.GetSystemPropertiesAsync(new[] { new Property { Name = "SiteName" } })).Result.Single().Value);
            // SQL is the only data extension.
            Assert.Equal(new[] { "SQL" }, Call<ListExtensionsCompletedEventArgs>(h => m_client.ListExtensionsCompleted += h, () => m_client.ListExtensionsAsync(ExtensionTypeEnum.Data)).Result.Select(x => x.Name));
            // The list of secure methods is empty.
            Assert.Empty(Call<ListSecureMethodsCompletedEventArgs>(h => m_client.ListSecureMethodsCompleted += h, () => m_client.ListSecureMethodsAsync()).Result);
        }

        [Fact]
        public void AReportsOptionsSnapshotsLinksAndPropertiesAreGivenBack()
        {
            string report = NewReport("Options");
            // The schedule ID is stored and handed back as sent.
            var reference = new ScheduleReference { ScheduleID = "nightly" };
            Call(h => m_client.SetExecutionOptionsCompleted += h, () => m_client.SetExecutionOptionsAsync(report, ExecutionSettingEnum.Snapshot, reference));
            var execution = Call<GetExecutionOptionsCompletedEventArgs>(h => m_client.GetExecutionOptionsCompleted += h, () => m_client.GetExecutionOptionsAsync(report));
            Assert.Equal(ExecutionSettingEnum.Snapshot, execution.Result);
            Assert.Equal("nightly", Assert.IsType<ScheduleReference>(execution.Item).ScheduleID);
            // Caching is turned on with an expiry of 30 minutes.
            Call(h => m_client.SetCacheOptionsCompleted += h, () => m_client.SetCacheOptionsAsync(report, true, new TimeExpiration { Minutes = 30 }));
            var cache = Call<GetCacheOptionsCompletedEventArgs>(h => m_client.GetCacheOptionsCompleted += h, () => m_client.GetCacheOptionsAsync(report));
            Assert.True(cache.Result);
            Assert.Equal(30, Assert.IsType<TimeExpiration>(cache.Item).Minutes);
            // The first flag comes back as Result and the second as KeepExecutionSnapshots.
            // NoSchedule means no history snapshots are scheduled.
            Call(h => m_client.SetReportHistoryOptionsCompleted += h, () => m_client.SetReportHistoryOptionsAsync(report, false, true, new NoSchedule()));
            var history = Call<GetReportHistoryOptionsCompletedEventArgs>(h => m_client.GetReportHistoryOptionsCompleted += h, () => m_client.GetReportHistoryOptionsAsync(report));
            Assert.False(history.Result);
            Assert.True(history.KeepExecutionSnapshots);
            // UseSystem false keeps a limit of the report's own, five, instead of the server
            // default, so IsSystem reads false.
            Call(h => m_client.SetReportHistoryLimitCompleted += h, () => m_client.SetReportHistoryLimitAsync(report, false, 5));
            var limit = Call<GetReportHistoryLimitCompletedEventArgs>(h => m_client.GetReportHistoryLimitCompleted += h, () => m_client.GetReportHistoryLimitAsync(report));
            Assert.Equal(5, limit.Result);
            Assert.False(limit.IsSystem);

            // Returns the new history ID that the listing and the delete refer to.
            string snapshot = Call<CreateReportHistorySnapshotCompletedEventArgs>(h => m_client.CreateReportHistorySnapshotCompleted += h, () => m_client.CreateReportHistorySnapshotAsync(report)).Result;
            Func<ReportHistorySnapshot[]> snapshots = () => Call<ListReportHistoryCompletedEventArgs>(h => m_client.ListReportHistoryCompleted += h, () => m_client.ListReportHistoryAsync(report)).Result;
            Assert.Equal(snapshot, snapshots().Single().HistoryID);
            Call(h => m_client.DeleteReportHistorySnapshotCompleted += h, () => m_client.DeleteReportHistorySnapshotAsync(report, snapshot));
            Assert.Empty(snapshots());
            // Deleting the same snapshot twice faults on the second call.
            Assert.Equal("rsReportHistoryNotFound", Fault(ReportServerFixture.Call<AsyncCompletedEventArgs>(h => m_client.DeleteReportHistorySnapshotCompleted += h,
                () => m_client.DeleteReportHistorySnapshotAsync(report, snapshot))));
            // Refreshing the execution snapshot gives the catalogue item an execution date.
            Call(h => m_client.UpdateReportExecutionSnapshotCompleted += h, () => m_client.UpdateReportExecutionSnapshotAsync(report));
            Assert.True(Listed(report).ExecutionDateSpecified);

            string linked = "Linked " + Guid.NewGuid().ToString("N").Substring(0, 6);
            // Null properties; the link's target is the report's full path.
            Call(h => m_client.CreateLinkedReportCompleted += h, () => m_client.CreateLinkedReportAsync(linked, "/Sales", report, null));
            Assert.Equal(report, Call<GetReportLinkCompletedEventArgs>(h => m_client.GetReportLinkCompleted += h, () => m_client.GetReportLinkAsync("/Sales/" + linked)).Result);
            // The report's only dependent is its linked report.
            Assert.Equal("/Sales/" + linked, Call<ListDependentItemsCompletedEventArgs>(h => m_client.ListDependentItemsCompleted += h, () => m_client.ListDependentItemsAsync(report)).Result.Single().Path);

            string image = "Logo " + Guid.NewGuid().ToString("N").Substring(0, 6) + ".png";
            // The bytes and MIME type are read back unchanged.
            Call(h => m_client.CreateResourceCompleted += h, () => m_client.CreateResourceAsync(image, "/Sales", false, new byte[] { 137, 80, 78, 71 }, "image/png", null));
            var contents = Call<GetResourceContentsCompletedEventArgs>(h => m_client.GetResourceContentsCompleted += h, () => m_client.GetResourceContentsAsync("/Sales/" + image));
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, contents.Result);
            Assert.Equal("image/png", contents.MimeType);

            // Description, Hidden and Thumbnail are all set in one call.
            Call(h => m_client.SetPropertiesCompleted += h, () => m_client.SetPropertiesAsync(report,
                new[] { new Property { Name = "Description", Value = "Options kept" }, new Property { Name = "Hidden", Value = "True" }, new Property { Name = "Thumbnail", Value = "AAAA" } }));
            var values = Call<GetPropertiesCompletedEventArgs>(h => m_client.GetPropertiesCompleted += h,
                () => m_client.GetPropertiesAsync(report, new[] { new Property { Name = "Description" }, new Property { Name = "Hidden" }, new Property { Name = "Thumbnail" } })).Result;
            // Values come back in the order they were asked for.
            Assert.Equal(new[] { "Options kept", "True", "AAAA" }, values.Select(v => v.Value));
            // The Hidden property also shows on the listed catalogue item.
            Assert.True(Listed(report).Hidden);

            // ForRendering is true and the value "2" is supplied for From; the history ID and
            // credentials are null.
            var parameters = Call<GetReportParametersCompletedEventArgs>(h => m_client.GetReportParametersCompleted += h,
                () => m_client.GetReportParametersAsync("/Sales/Customers by Id", null, true, new[] { new ParameterValue { Name = "From", Value = "2" } }, null)).Result;
            Assert.Equal(new[] { "From", "To" }, parameters.Select(p => p.Name));
            // With the value given for rendering, From's defaults read back as that value, "2".
            Assert.Equal(new[] { "2" }, parameters[0].DefaultValues);
        }
    }
}
