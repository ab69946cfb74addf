using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using SilverlightSSRS.ReportExecutionService;
using SilverlightBI.Library;
using SilverlightSSRS.ReportService;
using Xunit;

namespace SilverlightSSRS.Tests
{
    /// <summary>
    /// The report-server stand-in (stubs/ReportServerStandIn with its sample catalogue) on a free loopback port, its
    /// data sources on the SQL Server stand-in (stubs/SqlServerStandIn/start.sh, port SQLSTANDIN_PORT or 1433) with
    /// the database of customers.sql (its rows and its membership user). Ended with the test collection.
    /// </summary>
    public sealed class ReportServerFixture : IDisposable
    {
        readonly Process m_process;
        public readonly string ServerUrl;

        public ReportServerFixture()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string root = dir;
            while (!File.Exists(Path.Combine(root, "stubs", "SqlServerStandIn", "start.sh")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            var start = new ProcessStartInfo("bash", "stubs/SqlServerStandIn/start.sh SilverlightSSRS \"" + Path.Combine(dir, "customers.sql") + "\"") { UseShellExecute = false, WorkingDirectory = root };
            using (Process p = Process.Start(start))
            {
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new InvalidOperationException("the SQL Server stand-in did not start");
            }
            string database = "Data Source=127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSTANDIN_PORT") ?? "1433") + ";Initial Catalog=SilverlightSSRS;User ID=sa;Password=any";

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            m_process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "ReportServerStandIn.exe") + "\" " + port + " \"" + Path.Combine(dir, "catalog") + "\" \"" + database + "\"")
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
            });
            for (int i = 0; i < 150; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) break; }
                catch (SocketException) { Thread.Sleep(200); }
            }
            ServerUrl = "http://127.0.0.1:" + port + "/ReportServer/";
        }

        public ReportingService2005SoapClient ReportService()
        {
            return new ReportingService2005SoapClient(new BasicHttpBinding { MaxReceivedMessageSize = 1 << 24 }, new EndpointAddress(ServerUrl + "ReportService2005.asmx"));
        }

        /// <summary>customers.sql's membership user, whom the catalogue's ReportServer.xml makes its administrator.</summary>
        public const string User = "admin", Password = "admin#pass1";

        /// <summary>A client as the reports helper makes it (its binding keeping the session's cookies), signed in with LogonUser unless no password is given.</summary>
        public ReportingService2005SoapClient Session(string password = Password)
        {
            var client = new ReportingService2005SoapClient(new BasicHttpMessageInspectorBinding { MaxReceivedMessageSize = 1 << 24, EnableHttpCookieContainer = true },
                new EndpointAddress(ServerUrl + "ReportService2005.asmx"));
            if (password != null)
                Assert.Null(Call<AsyncCompletedEventArgs>(h => client.LogonUserCompleted += h, () => client.LogonUserAsync(User, password, null)).Error);
            return client;
        }

        public ReportExecutionServiceSoapClient ReportExecution()
        {
            return new ReportExecutionServiceSoapClient(new BasicHttpBinding { MaxReceivedMessageSize = 1 << 24 }, new EndpointAddress(ServerUrl + "ReportExecution2005.asmx"));
        }

        /// <summary>Subscribes to the client's XxxCompleted event, starts XxxAsync and waits for its completion.</summary>
        public static T Call<T>(Action<EventHandler<T>> subscribe, Action start) where T : AsyncCompletedEventArgs
        {
            var done = new TaskCompletionSource<T>();
            subscribe((s, e) => done.TrySetResult(e));
            start();
            Assert.True(done.Task.Wait(TimeSpan.FromSeconds(60)), "no completion within a minute");
            return done.Task.Result;
        }

        public void Dispose()
        {
            try { m_process.Kill(); } catch (InvalidOperationException) { }
            m_process.Dispose();
        }
    }

    [CollectionDefinition("report server")]
    public class ReportServerCollection : ICollectionFixture<ReportServerFixture> { }
}
