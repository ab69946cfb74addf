/*
 * Drives the generated ReportService and ReportExecution SOAP clients against the fixture's
 * server, making a new client for each scenario. ReportServerFixture.Call attaches a handler to an
 * operation's Completed event, starts its Async method and returns the event arguments for the
 * test to check. Rendering needs an execution opened first by LoadReport or LoadReportDefinition.
 * Its ID goes back to the server in an ExecutionHeader SOAP header, added inside an
 * OperationContextScope over the client's channel, and the nested data contract gives that header
 * its element name and namespace.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml.Linq;
using SilverlightSSRS.ReportExecutionService;
using SilverlightSSRS.ReportService;
using Xunit;

namespace SilverlightSSRS.Tests
{
    [Collection("report server")]
    public class ReportServerClientTests
    {
        /// <summary>
        /// The namespace of the Reporting Services SOAP schema. The header must carry it for the
        /// server to read it.
        /// </summary>
        const string Ns = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices";
        readonly ReportServerFixture m_server;

        public ReportServerClientTests(ReportServerFixture server)
        {
            m_server = server;
        }

        [Fact]
        public void ListChildrenListsOneLevelOfTheCatalogueAsTheReportsTreeLoadsIt()
        {
            var client = m_server.ReportService();
            // The third argument is user state, which comes back unchanged in UserState.
            var e = ReportServerFixture.Call<ListChildrenCompletedEventArgs>(h => client.ListChildrenCompleted += h, () => client.ListChildrenAsync("/", false, "state"));

            Assert.Null(e.Error);
            Assert.Equal("state", e.UserState);
            Assert.Equal(ItemTypeEnum.Folder, e.Result.Single(i => i.Path == "/Sales").Type);
            // The listing is not recursive: items inside /Sales do not appear at the root.
            Assert.DoesNotContain(e.Result, i => i.Path.StartsWith("/Sales/"));

            e = ReportServerFixture.Call<ListChildrenCompletedEventArgs>(h => client.ListChildrenCompleted += h, () => client.ListChildrenAsync("/Sales", false));
            CatalogItem report = e.Result.Single(i => i.Path == "/Sales/Customers");
            Assert.Equal(ItemTypeEnum.Report, report.Type);
            Assert.Equal("Customers", report.Name);
            Assert.True(report.CreationDateSpecified);
        }

        [Fact]
        public void ListChildrenOfAMissingFolderFailsWithTheServersErrorCode()
        {
            var client = m_server.ReportService();
            var e = ReportServerFixture.Call<ListChildrenCompletedEventArgs>(h => client.ListChildrenCompleted += h, () => client.ListChildrenAsync("/No Such Folder", false));

            var fault = Assert.IsType<FaultException<ReportServerError>>(e.Error);
            Assert.Equal("rsItemNotFound", fault.Detail.ErrorCode);
            // The fault's message names the missing path.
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
            // The folder's description is sent as a property when it is created.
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
            // No credentials are needed, so Render can run straight on this execution.
            Assert.False(loaded.Result.CredentialsRequired);

            // Render runs on the execution that LoadReport opened, named by the ExecutionHeader.
            var rendered = ReportServerFixture.Call<RenderCompletedEventArgs>(h => client.RenderCompleted += h, () =>
            {
                using (new OperationContextScope(client.InnerChannel))
                {
                    // MessageHeader.CreateHeader serializes the object with the ExecutionHeader
                    // contract, so the header's element name and namespace come from the nested
                    // class.
                    OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader("ExecutionHeader", Ns, new ExecutionHeader { ExecutionID = loaded.Result.ExecutionID }));
                    // The device info sets a tab delimiter, so each row's fields split on tabs.
                    client.RenderAsync("CSV", "<DeviceInfo><FieldDelimiter>\t</FieldDelimiter></DeviceInfo>");
                }
            });

            Assert.Null(rendered.Error);
            Assert.Equal("text/csv", rendered.MimeType);
            // RemoveEmptyEntries drops the empty entry left after the final CRLF.
            string[] lines = Encoding.UTF8.GetString(rendered.Result).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            // A header row of field names comes first, followed by the rows in query order.
            Assert.Equal(new[] { "CustomerId\tName", "1\tNorth Cycles", "2\tSouth Sports" }, lines);
        }

        /// <summary>The explorer's metadata reports (GetMetaData): each template filled with a data source and a query of its columns, rendered as tab-separated CSV.</summary>
        [Fact]
        public void MetadataTemplatesShowTheirQuerysFieldsInATable()
        {
            // Each template ID is paired with the number of columns its table holds.
            foreach (var template in new[] { new { Id = 1, Columns = 3 }, new { Id = 2, Columns = 3 }, new { Id = 7, Columns = 12 }, new { Id = 8, Columns = 12 } })
            {
                XDocument definition = SilverlightRSC.RSCompanion.TemplatesXML[template.Id];
                // Even IDs use the 2008 report-definition namespace and odd IDs the 2005 one: 7
                // uses 2005, 8 uses 2008.
                XNamespace ns = template.Id % 2 == 0 ? "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition" : "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition";
                // One alias per column, for example c1, c2, c3 for three columns.
                var columns = Enumerable.Range(1, template.Columns).Select(i => "c" + i).ToList();
                definition.Descendants(ns + "DataSourceReference").First().Value = "/Data Sources/Portal";
                // Every column aliases Name, so each cell of a row holds the same customer. For
                // three columns this gives "SELECT Name AS c1, Name AS c2, Name AS c3 FROM
                // Customers ORDER BY CustomerId". The ordering puts customer 1 first.
                definition.Descendants(ns + "CommandText").First().Value = "SELECT " + string.Join(", ", columns.Select(c => "Name AS " + c)) + " FROM Customers ORDER BY CustomerId";
                // Single checks that the report body holds exactly one item, the table.
                var region = definition.Descendants(ns + "ReportItems").First().Elements().Single();
                // The table's values, in document order, are exactly one field expression per
                // column.
                Assert.Equal(columns.Select(c => "=Fields!" + c + ".Value"), region.Descendants(ns + "Value").Select(v => v.Value));

                var client = m_server.ReportExecution();
                var loaded = ReportServerFixture.Call<LoadReportDefinitionCompletedEventArgs>(h => client.LoadReportDefinitionCompleted += h,
                    () => client.LoadReportDefinitionAsync(Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + definition)));
                var rendered = ReportServerFixture.Call<RenderCompletedEventArgs>(h => client.RenderCompleted += h, () =>
                {
                    using (new OperationContextScope(client.InnerChannel))
                    {
                        OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader("ExecutionHeader", Ns, new ExecutionHeader { ExecutionID = loaded.Result.ExecutionID }));
                        client.RenderAsync("CSV", "<DeviceInfo><FieldDelimiter>\t</FieldDelimiter></DeviceInfo>");
                    }
                });
                string[] lines = Encoding.UTF8.GetString(rendered.Result).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                // Only the header and first row are compared: the column names, then "North
                // Cycles" in each column.
                Assert.Equal(new[] { string.Join("\t", columns), string.Join("\t", columns.Select(c => "North Cycles")) }, lines.Take(2));
            }
        }

        /// <summary>
        /// The name and namespace here fix the serialized header element that the server looks for.
        /// </summary>
        [DataContract(Name = "ExecutionHeader", Namespace = Ns)]
        class ExecutionHeader
        {
            [DataMember] public string ExecutionID;
        }
    }
}
