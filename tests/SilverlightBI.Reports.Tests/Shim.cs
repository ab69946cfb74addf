// What the test run supplies in place of the plug-in, for the reports helpers compiled here from 008's files: App's
// settings that they read (App itself is a WPF Application, which Mono cannot load), and Silverlight's Deployment with
// its dispatcher, a thread of its own (the UI thread) with its timer (Mono's WindowsBase Dispatcher is not implemented).
// The namespaces at the end are those the files name in usings and take nothing from.
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Threading;
using SilverlightSSRS.Tests;

namespace SilverlightBI
{
    public class App
    {
        public enum ReportsStorageEnum { SQLServer, ReportServer }

        public static App TheApp { get; set; }

        public ReportsStorageEnum ReportsStorage = ReportsStorageEnum.ReportServer;
        public string SSRSEndpoint, SSRSExEndpoint;
        public CookieContainer SharedCookieContainer = new CookieContainer();
        public bool UseBrowserHttpStack;
        public bool CompressReportBeforeSaving;
        public Login LoginHelper = new Login();   // the user ReportsHelper's folder lookups read

        /// <summary>The stand-in's services, signed in as its administrator on the shared cookies.</summary>
        public App(ReportServerFixture server)
        {
            SSRSEndpoint = server.ServerUrl + "ReportService2005.asmx";
            SSRSExEndpoint = server.ServerUrl + "ReportExecution2005.asmx";
            var client = server.Session();
            SharedCookieContainer = client.CookieContainer;
        }

        public string _SSRSEndpoint { get { return SSRSEndpoint; } }
        public bool IsReportServerStorage { get { return ReportsStorage == ReportsStorageEnum.ReportServer; } }
        public bool IsSQLServerStorage { get { return ReportsStorage == ReportsStorageEnum.SQLServer; } }

        /// <summary>No other setting is given: each is its default.</summary>
        public T GetAppConfigValue<T>(string key, T defaultValue)
        {
            return defaultValue;
        }

        public static SqlStorageDataService.SqlStorageDataServiceSoapClient CreateSqlStorageDataServiceSoapClient()
        {
            throw new NotSupportedException("The run has no portal: its storage is the report server.");
        }

        public class Login
        {
            public LoginUser User = new LoginUser { UserName = ReportServerFixture.User, IsAdmin = true };
        }

        public class LoginUser
        {
            public string UserName;
            public bool IsAdmin;
            public Customer Customer = new Customer();
        }

        public class Customer
        {
            public string Name;
        }
    }
}

namespace System.Windows
{
    public sealed class Deployment
    {
        public static readonly Deployment Current = new Deployment();

        public readonly Threading.Dispatcher Dispatcher = new Threading.Dispatcher();
    }

    namespace Threading
    {
        /// <summary>A thread running what is handed to it in turn, the calls started on it completing there too.</summary>
        public sealed class Dispatcher : SynchronizationContext
        {
            readonly BlockingCollection<Action> m_queue = new BlockingCollection<Action>();
            readonly Thread m_thread;

            public Dispatcher()
            {
                m_thread = new Thread(() =>
                {
                    SetSynchronizationContext(this);
                    foreach (var action in m_queue.GetConsumingEnumerable())
                        action();
                }) { IsBackground = true, Name = "UI" };
                m_thread.Start();
            }

            public bool CheckAccess() { return Thread.CurrentThread == m_thread; }
            public void BeginInvoke(Action action) { m_queue.Add(action); }
            public override void Post(SendOrPostCallback d, object state) { BeginInvoke(() => d(state)); }
        }

        public class DispatcherTimer
        {
            readonly Dispatcher m_dispatcher = Deployment.Current.Dispatcher;
            Timer m_timer;
            public TimeSpan Interval { get; set; }
            public event EventHandler Tick;

            public void Start() { m_timer = new Timer(_ => m_dispatcher.BeginInvoke(() => { if (m_timer != null && Tick != null) Tick(this, EventArgs.Empty); }), null, Interval, Interval); }
            public void Stop() { if (m_timer != null) m_timer.Dispose(); m_timer = null; }
        }
    }

    namespace Browser { }
    namespace Controls { }
    namespace Documents { }
    namespace Ink { }
    namespace Media.Animation { }
}

namespace Telerik.Windows.Controls { }
