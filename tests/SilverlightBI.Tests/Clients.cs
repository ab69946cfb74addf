using System;
using System.ComponentModel;
using System.Net;
using System.ServiceModel;
using System.Threading;
using BIPortal.Tests;
using SilverlightBI.AuthenticationService;
using SilverlightBI.Library;
using SilverlightBI.MembershipService;
using SilverlightBI.SqlStorageDataService;
using Xunit;

namespace SilverlightBI.Tests
{
    /// <summary>
    /// The portal's service clients as App.Create*ServiceSoapClient makes them with the plug-in's own HTTP
    /// stack (UseClientHttp: the binding's cookie container set to the application's shared one), on the
    /// site's Services/*.asmx; one cookie jar for one signed-in client.
    /// </summary>
    public class Clients
    {
        readonly string _baseUrl;
        public CookieContainer Cookies { get; } = new CookieContainer();

        public Clients(SiteFixture site)
        {
            _baseUrl = site.BaseUrl;
        }

        static BasicHttpMessageInspectorBinding Binding()
        {
            return new BasicHttpMessageInspectorBinding
            {
                ReceiveTimeout = new TimeSpan(0, 60, 0),
                SendTimeout = new TimeSpan(0, 60, 0),
                OpenTimeout = new TimeSpan(0, 10, 0),
                CloseTimeout = new TimeSpan(0, 10, 0),
                MaxReceivedMessageSize = int.MaxValue,
                TextEncoding = System.Text.Encoding.UTF8,
                EnableHttpCookieContainer = true,
            };
        }

        EndpointAddress Address(string service) => new EndpointAddress(_baseUrl + "Services/" + service);

        public AuthenticationServiceSoapClient Authentication()
        {
            var client = new AuthenticationServiceSoapClient(Binding(), Address("AuthenticationService.asmx"));
            client.CookieContainer = Cookies;
            return client;
        }

        public MembershipServiceSoapClient Membership()
        {
            var client = new MembershipServiceSoapClient(Binding(), Address("MembershipService.asmx"));
            client.CookieContainer = Cookies;
            return client;
        }

        public SqlStorageDataServiceSoapClient Storage()
        {
            var client = new SqlStorageDataServiceSoapClient(Binding(), Address("SqlStorageDataService.asmx"));
            client.CookieContainer = Cookies;
            return client;
        }

        /// <summary>Starts an asynchronous call and returns its completed-event arguments.</summary>
        public static TArgs Await<TArgs>(Action<EventHandler<TArgs>> subscribe, Action start) where TArgs : AsyncCompletedEventArgs
        {
            TArgs result = null;
            var done = new ManualResetEventSlim();
            subscribe((s, e) => { result = e; done.Set(); });
            // Completions go to the thread pool, not to the test runner's context that this thread blocks.
            var context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                start();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
            Assert.True(done.Wait(120000), "no answer from the service");
            Assert.Null(result.Error);
            return result;
        }

        /// <summary>Signs in through AuthenticationService.Login as LoginHelper.Login does.</summary>
        public void LogIn(string user, string password)
        {
            var auth = Authentication();
            var r = Await<LoginCompletedEventArgs>(h => auth.LoginCompleted += h, () => auth.LoginAsync(user, password, null, false));
            Assert.True(r.Result, r.Message);
        }

        /// <summary>Registers a new user as LoginHelper.CreateUser does (CreateUser3, approved) and signs the client in as the user.</summary>
        public string Register(string prefix, string password)
        {
            string name = SiteFixture.NewUserName(prefix);
            var membership = Membership();
            var r = Await<CreateUser3CompletedEventArgs>(h => membership.CreateUser3Completed += h,
                () => membership.CreateUser3Async(name, password, name + "@example.test", null, null, true));
            Assert.Equal("", r.Message ?? "");
            Assert.Equal(MembershipCreateStatus.Success, r.status);
            LogIn(name, password);
            return name;
        }
    }
}
