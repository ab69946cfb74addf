using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using SilverlightSSRS.ReportExecutionService;

namespace SilverlightSSRS
{
    /// <summary>
    /// One report's execution on the report server (ReportExecution2005.asmx), as the report viewer runs it:
    /// log on, load the report (or a snapshot of its history), set its credentials and parameter values, and
    /// render it in a format. Every call after the load names the execution in the ExecutionHeader SOAP header.
    /// Each step answers once on its callback (on the caller's synchronization context, as the client's
    /// completed events do).
    /// </summary>
    public class ReportSession
    {
        public const string Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices";
        readonly ReportExecutionServiceSoapClient client;

        public ExecutionInfo Info { get; private set; }
        public string ExecutionID { get { return Info != null ? Info.ExecutionID : null; } }

        public ReportSession(string ssrsEndpoint, CookieContainer cookies)
        {
            string url = ServerUrl(ssrsEndpoint) + "ReportExecution2005.asmx";
            var binding = new BasicHttpBinding(url.StartsWith("https", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None)
            {
                MaxReceivedMessageSize = int.MaxValue,
                ReceiveTimeout = TimeSpan.FromMinutes(60),
                SendTimeout = TimeSpan.FromMinutes(60),
                TextEncoding = Encoding.UTF8,
                AllowCookies = cookies != null
            };
            client = new ReportExecutionServiceSoapClient(binding, new EndpointAddress(url));
            if (cookies != null)
                client.CookieContainer = cookies;
        }

        /// <summary>The report server's address ending in "/", from the server's address or one of its services'.</summary>
        public static string ServerUrl(string ssrsEndpoint)
        {
            string url = (ssrsEndpoint ?? "").Trim();
            foreach (var page in new[] { "ReportService2005.asmx", "ReportExecution2005.asmx" })
                if (url.EndsWith(page, StringComparison.OrdinalIgnoreCase))
                    url = url.Substring(0, url.Length - page.Length);
            return url.EndsWith("/") ? url : url + "/";
        }

        public void Logon(string userName, string password, Action<Exception> done)
        {
            EventHandler<System.ComponentModel.AsyncCompletedEventArgs> handler = null;
            handler = (s, e) => { client.LogonUserCompleted -= handler; done(e.Error); };
            client.LogonUserCompleted += handler;
            client.LogonUserAsync(userName, password, null);
        }

        /// <summary>Opens a new execution of the report (historyID: a snapshot of its history, or null).</summary>
        public void Load(string reportPath, string historyID, Action<Exception> done)
        {
            Info = null;
            EventHandler<LoadReportCompletedEventArgs> handler = null;
            handler = (s, e) =>
            {
                client.LoadReportCompleted -= handler;
                if (e.Error == null)
                    Info = e.Result;
                done(e.Error);
            };
            client.LoadReportCompleted += handler;
            client.LoadReportAsync(reportPath, historyID);
        }

        /// <summary>The values of the report's parameters (a multi-value parameter once per value).</summary>
        public void SetParameters(IEnumerable<SilverlightSSRS.ReportService.ParameterValue> values, Action<Exception> done)
        {
            var parameters = values.Select(v => new ParameterValue { Name = v.Name, Value = v.Value, Label = v.Label }).ToArray();
            EventHandler<SetExecutionParametersCompletedEventArgs> handler = null;
            handler = (s, e) =>
            {
                client.SetExecutionParametersCompleted -= handler;
                if (e.Error == null)
                    Info = e.Result;
                done(e.Error);
            };
            client.SetExecutionParametersCompleted += handler;
            InExecution(() => client.SetExecutionParametersAsync(parameters, null));
        }

        public void SetCredentials(DataSourceCredentials[] credentials, Action<Exception> done)
        {
            EventHandler<SetExecutionCredentialsCompletedEventArgs> handler = null;
            handler = (s, e) =>
            {
                client.SetExecutionCredentialsCompleted -= handler;
                if (e.Error == null)
                    Info = e.Result;
                done(e.Error);
            };
            client.SetExecutionCredentialsCompleted += handler;
            InExecution(() => client.SetExecutionCredentialsAsync(credentials));
        }

        /// <summary>The report rendered by one of the server's rendering extensions (XAML for the viewer's
        /// pages; CSV, XML, PDF, ... for export): its bytes and MIME type, or the error.</summary>
        public void Render(string format, string deviceInfo, Action<byte[], string, Exception> done)
        {
            EventHandler<RenderCompletedEventArgs> handler = null;
            handler = (s, e) =>
            {
                client.RenderCompleted -= handler;
                if (e.Error != null)
                    done(null, null, e.Error);
                else
                    done(e.Result, e.MimeType, null);
            };
            client.RenderCompleted += handler;
            InExecution(() => client.RenderAsync(format, deviceInfo));
        }

        /// <summary>Drops the request on its way (the viewer's cancel).</summary>
        public void Abort()
        {
            client.Abort();
        }

        /// <summary>Starts a call with the ExecutionHeader naming the loaded execution.</summary>
        void InExecution(Action start)
        {
            if (ExecutionID == null)
                throw new InvalidOperationException("No report is loaded.");
            using (new OperationContextScope(client.InnerChannel))
            {
                OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader("ExecutionHeader", Namespace, new ExecutionHeader { ExecutionID = ExecutionID }));
                start();
            }
        }

        [DataContract(Name = "ExecutionHeader", Namespace = Namespace)]
        class ExecutionHeader
        {
            [DataMember] public string ExecutionID;
        }
    }
}
