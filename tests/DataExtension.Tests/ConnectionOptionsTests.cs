/*
 * Checks what the data extension hands to Analysis Services for a report user through
 * ReportServerSite.Instance. Options returns the role list, the connection-option text, or the
 * name of the exception raised, for a signed-in user or for a delivery's query string.
 * MdxCommandTests invoke the non-public AppendCredentials by reflection to read the credentials
 * added to the connection string, and check that the options placeholder of an MDX command is
 * filled with the user's CustomData.
 */
using System.Data.Common;
using System.Reflection;
using Microsoft.ReportingServices.DataProcessing;
using TELVILIO.ReportingServices.DataExtension;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataExtension.Tests
{
    public class ConnectionOptionsTests
    {
        /// <summary>
        /// Every test uses the same shared instance; test parallelization is disabled for the
        /// assembly, so the tests reach it one after another.
        /// </summary>
        readonly ReportServerSite site = ReportServerSite.Instance;

        [Fact]
        public void APortalUserGetsTheRolesOfTheRoleProvider()
        {
            // The third argument selects the role list (true) or the connection-option text
            // (false).
            Assert.Equal("Sales,Finance", site.Options("alice", "", true));
            Assert.Equal("CustomData=alice;", site.Options("alice", "", false));
        }

        [Fact]
        public void ASubscriptionOwnerGetsTheRolesTheDeliveryNames()
        {
            const string bob = "UserName=bob&Roles=Marketing&Email=bob@example.org&IsApproved=1";
            Assert.Equal("Marketing", site.Options("guest", bob, true));
            Assert.Equal("CustomData=bob;", site.Options("guest", bob, false));
            // useSsasRoles puts a Roles option before CustomData.
            Assert.Equal("Roles=Marketing;CustomData=bob;", site.Options("guest", bob, false, useSsasRoles: true));
            // a report request whose own query string names the user is not that user
            Assert.Equal("SecurityException", site.Options("guest", bob, true, fromDelivery: false));
            Assert.Equal("SecurityException", site.Options("guest", bob, false, useSsasRoles: true, fromDelivery: false));
        }

        [Fact]
        public void UnapprovedUsersAreRefused()
        {
            Assert.Equal("SecurityException", site.Options("carol", "", true));
            Assert.Equal("SecurityException", site.Options("guest", "UserName=bob&Roles=Marketing&IsApproved=0", true));
        }

        [Fact]
        public void WithoutRolesTheUnattendedExecutionRoleIsUsedIfSet()
        {
            // Without roles and without an unattended role, the request is refused.
            Assert.Equal("SecurityException", site.Options("guest", "UserName=bob&IsApproved=1", true));
            Assert.Equal("Readers", site.Options("guest", "UserName=bob&IsApproved=1", true, unattendedRole: "Readers"));
        }
    }
}

namespace DataExtension.Tests
{
    public class MdxCommandTests
    {
        // Open cannot run past ADOMD.NET under Mono: the connection string it would set is read where it is made.
        [Fact]
        public void TheReportServersCredentialsGoIntoTheSsasConnectionString()
        {
            // The semicolon in the password must survive: the assertion reads "p;w" back through
            // DbConnectionStringBuilder, so AppendCredentials has to quote the value.
            var connection = new SsasConnectionWrapper { ConnectionString = "Data Source=http://127.0.0.1:1/xmla;Catalog=Sales", UserName = "reports", Password = "p;w" };
            // The method is invoked on the wrapper, so the wrapper is a ConnectionExtension.
            var used = new DbConnectionStringBuilder { ConnectionString = (string)typeof(ConnectionExtension)
                .GetMethod("AppendCredentials", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(connection, null) };
            Assert.Equal(new object[] { "Sales", "reports", "p;w" }, new[] { used["Catalog"], used["User ID"], used["Password"] });
        }

        [Fact]
        public void TheOptionsPlaceholderGetsTheUsersCustomData()
        {
            const string bob = "UserName=bob&Roles=Marketing&IsApproved=1";
            // The expected string joins the rewritten command and, after " | ", the exception name
            // that the helper reports; "(options)" becomes "CustomData=bob;".
            Assert.Equal("SELECT 1 ON 0 FROM [Sales] CELL PROPERTIES VALUE /* CustomData=bob; */ | InvalidOperationException",
                ReportServerSite.Instance.MdxCommand(bob, "SELECT 1 ON 0 FROM [Sales] CELL PROPERTIES VALUE /* (options) */", false));
        }
    }
}
