using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using SilverlightSSRS.ReportExecutionService;
using SilverlightSSRS.ReportService;
using Xunit;

namespace SilverlightSSRS.Tests
{
    [Collection("report server")]
    public class ReportServerClientTests
    {
        const string Ns = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices";
        readonly ReportServerFixture m_server;

        public ReportServerClientTests(ReportServerFixture server)
        {
            m_server = server;
        }

        [Fact]
        public void ListChildrenListsTheCatalogueBelowAFolder()
        {
            var client = m_server.ReportService();
            var e = ReportServerFixture.Call<ListChildrenCompletedEventArgs>(h => client.ListChildrenCompleted += h, () => client.ListChildrenAsync("/", true, "state"));

            Assert.Null(e.Error);
            Assert.Equal("state", e.UserState);
            CatalogItem report = e.Result.Single(i => i.Path == "/Sales/Customers");
            Assert.Equal(ItemTypeEnum.Report, report.Type);
            Assert.Equal("Customers", report.Name);
            Assert.True(report.CreationDateSpecified);
            Assert.Equal(ItemTypeEnum.Folder, e.Result.Single(i => i.Path == "/Sales").Type);
        }

        [Fact]
        public void ListChildrenOfAMissingFolderFailsWithTheServersErrorCode()
        {
            var client = m_server.ReportService();
            var e = ReportServerFixture.Call<ListChildrenCompletedEventArgs>(h => client.ListChildrenCompleted += h, () => client.ListChildrenAsync("/No Such Folder", false));

            var fault = Assert.IsType<FaultException<ReportServerError>>(e.Error);
            Assert.Equal("rsItemNotFound", fault.Detail.ErrorCode);
            Assert.Contains("/No Such Folder", fault.Message);
        }

        [Fact]
        public void GetItemTypeTellsAReportFromAFolder()
        {
            var client = m_server.ReportService();
            var report = ReportServerFixture.Call<GetItemTypeCompletedEventArgs>(h => client.GetItemTypeCompleted += h, () => client.GetItemTypeAsync("/Sales/Customers"));
            Assert.Equal(ItemTypeEnum.Report, report.Result);

            client = m_server.ReportService();
            var folder = ReportServerFixture.Call<GetItemTypeCompletedEventArgs>(h => client.GetItemTypeCompleted += h, () => client.GetItemTypeAsync("/Data Sources"));
            Assert.Equal(ItemTypeEnum.Folder, folder.Result);
        }

        [Fact]
        public void CreateFolderAddsTheFolderUnderItsParent()
        {
            var client = m_server.ReportService();
            var created = ReportServerFixture.Call<AsyncCompletedEventArgs>(h => client.CreateFolderCompleted += h,
                () => client.CreateFolderAsync("Quarterly", "/Sales", new[] { new Property { Name = "Description", Value = "Reports of each quarter" } }));
            Assert.Null(created.Error);

            var listed = ReportServerFixture.Call<ListChildrenCompletedEventArgs>(h => client.ListChildrenCompleted += h, () => client.ListChildrenAsync("/Sales", false));
            Assert.Equal(ItemTypeEnum.Folder, listed.Result.Single(i => i.Path == "/Sales/Quarterly").Type);
        }

        [Fact]
        public void LoadReportThenRenderReturnsTheReportsRows()
        {
            var client = m_server.ReportExecution();
            var loaded = ReportServerFixture.Call<LoadReportCompletedEventArgs>(h => client.LoadReportCompleted += h, () => client.LoadReportAsync("/Sales/Customers", null));
            Assert.Null(loaded.Error);
            Assert.False(loaded.Result.CredentialsRequired);

            // Render runs on the execution that LoadReport opened, named by the ExecutionHeader.
            var rendered = ReportServerFixture.Call<RenderCompletedEventArgs>(h => client.RenderCompleted += h, () =>
            {
                using (new OperationContextScope(client.InnerChannel))
                {
                    OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader("ExecutionHeader", Ns, new ExecutionHeader { ExecutionID = loaded.Result.ExecutionID }));
                    client.RenderAsync("CSV", "<DeviceInfo><FieldDelimiter>\t</FieldDelimiter></DeviceInfo>");
                }
            });

            Assert.Null(rendered.Error);
            Assert.Equal("text/csv", rendered.MimeType);
            string[] lines = Encoding.UTF8.GetString(rendered.Result).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(new[] { "CustomerId\tName", "1\tNorth Cycles", "2\tSouth Sports" }, lines);
        }

        [DataContract(Name = "ExecutionHeader", Namespace = Ns)]
        class ExecutionHeader
        {
            [DataMember] public string ExecutionID;
        }
    }
}
