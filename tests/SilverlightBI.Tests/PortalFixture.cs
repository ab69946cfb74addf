using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Text;
using System.Threading.Tasks;
using SilverlightBI.SqlStorageDataService;
using Xunit;

namespace SilverlightBI.Tests
{
    /// <summary>
    /// The portal site as 002_BIPortal/start.sh starts it (idempotent; its settings BIPORTAL_STATE, BIPORTAL_PORT, ...)
    /// and clients of its services signed in as a user. The browser's part, sending the site's cookies with each
    /// call, is done by an endpoint behavior.
    /// </summary>
    public class PortalFixture
    {
        public const string AdminUser = "admin";
        public static readonly string AdminPassword = Environment.GetEnvironmentVariable("BIPORTAL_ADMIN_PASSWORD") ?? "admin#pass1";
        public string BaseUrl { get; }

        public PortalFixture()
        {
            BaseUrl = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("BIPORTAL_PORT") ?? "8080") + "/";
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (root != null && !File.Exists(Path.Combine(root, "002_BIPortal", "start.sh")))
                root = Path.GetDirectoryName(root);
            var start = new ProcessStartInfo("bash", "002_BIPortal/start.sh")
            {
                WorkingDirectory = root, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, RedirectStandardInput = true
            };
            using (var p = Process.Start(start))
            {
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                if (!p.WaitForExit(600000) || p.ExitCode != 0)
                    throw new InvalidOperationException("start.sh failed: " + output);
            }
        }

        /// <summary>A SqlStorageDataService client of a user signed in through AuthenticationService.Login.</summary>
        public SqlStorageDataServiceSoapClient StorageClient(string user, string password)
        {
            var cookies = new CookieContainer();
            var login = (HttpWebRequest)WebRequest.Create(BaseUrl + "Services/AuthenticationService.asmx");
            login.Method = "POST";
            login.ContentType = "text/xml; charset=utf-8";
            login.Headers["SOAPAction"] = "\"http://services.example/Login\"";
            login.CookieContainer = cookies;
            byte[] body = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><Login xmlns=\"http://services.example/\">" +
                "<username>" + WebUtility.HtmlEncode(user) + "</username><password>" + WebUtility.HtmlEncode(password) + "</password><customCredential /><isPersistent>false</isPersistent></Login></s:Body></s:Envelope>");
            using (var s = login.GetRequestStream()) s.Write(body, 0, body.Length);
            using (var response = (HttpWebResponse)login.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
                Assert.Contains("<LoginResult>true</LoginResult>", reader.ReadToEnd());

            var client = new SqlStorageDataServiceSoapClient(new BasicHttpBinding { MaxReceivedMessageSize = 1 << 24 },
                new EndpointAddress(BaseUrl + "Services/SqlStorageDataService.asmx"));
            client.Endpoint.Behaviors.Add(new BrowserCookies(cookies.GetCookieHeader(new Uri(BaseUrl))));
            return client;
        }

        /// <summary>Waits for a repository call to end in its callback.</summary>
        public static T Wait<T>(Action<Action<Exception, T>> call)
        {
            var done = new TaskCompletionSource<T>();
            call((error, result) => { if (error != null) done.TrySetException(error); else done.TrySetResult(result); });
            Assert.True(done.Task.Wait(TimeSpan.FromSeconds(60)), "no answer within a minute");
            return done.Task.Result;
        }

        public static void Wait(Action<Action<Exception>> call)
        {
            Wait<object>(done => call(error => done(error, null)));
        }

        /// <summary>The browser's part: the site's cookies on every request.</summary>
        sealed class BrowserCookies : IEndpointBehavior, IClientMessageInspector
        {
            readonly string m_cookies;

            public BrowserCookies(string cookies) { m_cookies = cookies; }

            public object BeforeSendRequest(ref Message request, IClientChannel channel)
            {
                var http = new HttpRequestMessageProperty();
                http.Headers[HttpRequestHeader.Cookie] = m_cookies;
                request.Properties[HttpRequestMessageProperty.Name] = http;
                return null;
            }

            public void AfterReceiveReply(ref Message reply, object correlationState) { }
            public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) { clientRuntime.MessageInspectors.Add(this); }
            public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }
            public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) { }
            public void Validate(ServiceEndpoint endpoint) { }
        }
    }

    [CollectionDefinition("portal site")]
    public class PortalCollection : ICollectionFixture<PortalFixture> { }
}
