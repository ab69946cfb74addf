using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using SilverlightBI.Library;
using SilverlightSSRS;
using SilverlightSSRS.ReportService;
using TeltaTia;

namespace SilverlightBI.Helpers
{
    /// <summary>
    /// The clients of the report server that the helper calls, the events that .2–.6 raise and ReportsHelperSSRS.cs
    /// (the other version of the class, not built) declared, and the plumbing of the calls: a call on a client
    /// ends in its own completion (the user state tells the calls apart), a fault becomes the exception the
    /// completion events carry.
    /// </summary>
    public partial class ReportsHelperSSRS
    {
        private ReportingService2005SoapClient _client;
        private SilverlightSSRS.ReportExecutionService.ReportExecutionServiceSoapClient _clientEx;

        public event ProgressChangedEventHandler ProgressChanged;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> ListChildrenCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> DeleteItemCompleted;
        public event EventHandler<CompletedEventArgs<IEnumerable<ReportTreeItem>>> DeleteItemsCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> CreateItemCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> SaveReportCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> CopyItemCompleted;
        public event EventHandler<CompletedEventArgs<IEnumerable<ReportTreeItem>>> CopyItemsCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> MoveReportCompleted;
        public event EventHandler<CompletedEventArgs<IEnumerable<ReportTreeItem>>> MoveReportsCompleted;
        public event EventHandler<CompletedEventArgs> GetReportDefinitionCompleted;

        /// <summary>Progress of the items of CopyItems and MoveReports, in percent of the items done.</summary>
        public event ProgressChangedEventHandler ReportProgressChanged;

        /// <summary>A client of the report server's ReportService2005 (the SSRSEndpoint setting).</summary>
        public static ReportingService2005SoapClient CreateServiceClient()
        {
            var client = new ReportingService2005SoapClient(CreateBinding(), new EndpointAddress(App.TheApp.SSRSEndpoint));
            if (!App.TheApp.UseBrowserHttpStack)
                client.CookieContainer = App.TheApp.SharedCookieContainer;
            return client;
        }

        /// <summary>A client of the report server's ReportExecution2005 (the SSRSExEndpoint setting).</summary>
        public static SilverlightSSRS.ReportExecutionService.ReportExecutionServiceSoapClient CreateExecutionClient()
        {
            var client = new SilverlightSSRS.ReportExecutionService.ReportExecutionServiceSoapClient(CreateBinding(), new EndpointAddress(App.TheApp.SSRSExEndpoint));
            if (!App.TheApp.UseBrowserHttpStack)
                client.CookieContainer = App.TheApp.SharedCookieContainer;
            return client;
        }

        private SilverlightSSRS.ReportExecutionService.ReportExecutionServiceSoapClient CreateServiceClientEx()
        {
            return CreateExecutionClient();
        }

        static BasicHttpMessageInspectorBinding CreateBinding()
        {
            var binding = new BasicHttpMessageInspectorBinding
            {
                ReceiveTimeout = new TimeSpan(0, 60, 0),
                SendTimeout = new TimeSpan(0, 60, 0),
                OpenTimeout = new TimeSpan(0, 10, 0),
                CloseTimeout = new TimeSpan(0, 10, 0),
                MaxReceivedMessageSize = int.MaxValue,
                TextEncoding = System.Text.Encoding.UTF8,
                EnableHttpCookieContainer = !App.TheApp.UseBrowserHttpStack,
            };
            if (App.TheApp.SSRSEndpoint.ToLower().Contains("https://"))
                binding.Security.Mode = BasicHttpSecurityMode.Transport;
            return binding;
        }

        /// <summary>
        /// Runs one call of a client: the handler given to add is attached for this call only (it checks the user
        /// state and detaches itself); completed gets the arguments and the fault made readable.
        /// </summary>
        private void Invoke<TArgs>(Action<EventHandler<TArgs>> add, Action<EventHandler<TArgs>> remove, Action<object> start, Action<TArgs, Exception> completed)
            where TArgs : AsyncCompletedEventArgs
        {
            var token = new object();
            EventHandler<TArgs> handler = null;
            handler = (s, e) =>
            {
                if (e.UserState != token) return;
                remove(handler);
                Exception error = null;
                if (e.Error != null) error = this.ProcessSoapFaultRequest(s, e.Error);
                else if (e.Cancelled) error = new OperationCanceledException();
                completed(e, error);
            };
            add(handler);
            try
            {
                start(token);
            }
            catch (Exception ex)
            {
                remove(handler);
                completed(null, ex);
            }
        }

        /// <summary>
        /// The error of a failed call as the user reads it: the report server's message with its error code for a
        /// SOAP fault; a call that did not reach the server names the server.
        /// </summary>
        protected Exception ProcessSoapFaultRequest(object sender, Exception error)
        {
            var fault = error as FaultException<ReportServerError>;
            if (fault != null)
                return new Exception(fault.Message + (fault.Detail != null && fault.Detail.ErrorCode.IsNotNullNorEmpty() ? " (" + fault.Detail.ErrorCode + ")" : ""), fault);
            var client = sender as System.ServiceModel.ClientBase<ReportingService2005Soap>;
            if (error is CommunicationException && !(error is FaultException) && client != null)
                return new Exception("The report server at " + client.Endpoint.Address.Uri + " cannot be reached: " + error.Message, error);
            return error;
        }

        protected Exception ProcessSoapFaultRequest(Exception error)
        {
            return this.ProcessSoapFaultRequest(null, error);
        }

        /// <summary>Tells the progress listeners that the helper's task (the tree's loading) is done.</summary>
        private void RaiseTaskCompletedEvent()
        {
            var handler = this.ProgressChanged;
            if (handler != null) handler(this, new ProgressChangedEventArgs(100, null));
        }

        /// <summary>Tells the progress listeners that the helper's task ended with an error (the state is the error).</summary>
        private void RaiseErrorEvent(object userState, Exception error)
        {
            var handler = this.ProgressChanged;
            if (handler != null) handler(this, new ProgressChangedEventArgs(100, error ?? userState));
        }
    }
}
