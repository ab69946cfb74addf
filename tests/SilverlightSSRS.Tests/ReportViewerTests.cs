/*
 * Runs ReportSession, the viewer's callback-based execution client, against the report server
 * shared through the "report server" collection fixture. Each test loads a report that takes two
 * parameters. One then supplies both values and checks the XAML pages it renders; the other
 * renders without them and checks the SOAP fault's error code. Wait turns each callback into a
 * blocking result, so every step on a session finishes before the next one starts.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using SilverlightSSRS.ReportService;
using Xunit;

namespace SilverlightSSRS.Tests
{
    /// <summary>The report viewer's execution (ReportSession) against the report-server stand-in.</summary>
    [Collection("report server")]
    public class ReportViewerTests
    {
        /// <summary>
        /// The rendered XAML's elements sit in this namespace, so the Descendants and Elements
        /// lookups must qualify their names with it or they match nothing.
        /// </summary>
        static readonly XNamespace Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        readonly ReportServerFixture m_server;

        public ReportViewerTests(ReportServerFixture server)
        {
            m_server = server;
        }

        /// <summary>
        /// Turns a callback API into a blocking call by completing a TaskCompletionSource from the
        /// callback. Because the task signals completion, a null result such as "no exception"
        /// still counts as an answer. TrySetResult ignores a second callback, and the 60-second
        /// timeout fails the test instead of hanging it.
        /// </summary>
        static T Wait<T>(Action<Action<T>> start)
        {
            var done = new TaskCompletionSource<T>();
            start(r => done.TrySetResult(r));
            Assert.True(done.Task.Wait(TimeSpan.FromSeconds(60)), "no answer within a minute");
            return done.Task.Result;
        }

        [Fact]
        public void RendersTheReportWithTheTwoParameterValuesAsXamlPages()
        {
            var session = new ReportSession(m_server.ServerUrl + "ReportService2005.asmx", null);
            // Loading fetches the report's parameter definitions; no values are set yet, so the
            // report still reports parameters as required.
            Assert.Null(Wait<Exception>(done => session.Load("/Sales/Customers by Id", null, done)));
            Assert.True(session.Info.ParametersRequired);
            Assert.Equal(new[] { "From", "To" }, session.Info.Parameters.Select(p => p.Name));

            var values = new[] { new ParameterValue { Name = "From", Value = "2" }, new ParameterValue { Name = "To", Value = "2" } };
            Assert.Null(Wait<Exception>(done => session.SetParameters(values, done)));
            Assert.False(session.Info.ParametersRequired);

            // Render's callback takes three arguments, so bytes and error are packed into one
            // tuple to travel through Wait's single result.
            var rendered = Wait<Tuple<byte[], Exception>>(done => session.Render("XAML", null, (bytes, mimeType, error) => done(Tuple.Create(bytes, error))));
            Assert.Null(rendered.Item2);
            // The output holds one StackPanel whose Grid children are the pages. From = To = 2
            // selects a single customer, so Single expects one page whose TextBlocks are the two
            // column headers followed by that row's two values.
            var pages = XDocument.Parse(Encoding.UTF8.GetString(rendered.Item1)).Descendants(Presentation + "StackPanel").Single().Elements(Presentation + "Grid").ToList();
            Assert.Equal(new[] { "CustomerId", "Name", "2", "South Sports" }, pages.Single().Elements(Presentation + "TextBlock").Select(t => (string)t.Attribute("Text")));
        }

        [Fact]
        public void RenderWithoutTheParametersValuesFailsWithTheServersErrorCode()
        {
            var session = new ReportSession(m_server.ServerUrl, null);
            Assert.Null(Wait<Exception>(done => session.Load("/Sales/Customers by Id", null, done)));

            var rendered = Wait<Exception>(done => session.Render("XAML", null, (bytes, mimeType, error) => done(error)));

            // With no parameter values set, the server answers with a fault. IsType checks its
            // exact generic type and returns it, so its ReportServerError detail can be read.
            Assert.Equal("rsReportParameterValueNotSet", Assert.IsType<FaultException<ReportServerError>>(rendered).Detail.ErrorCode);
        }
    }
}
