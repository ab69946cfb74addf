/*
 * Wraps the basic HTTP binding's channel stack with an extra request channel that handles every
 * message on its way out and back. CreateBindingElements puts InspectorBindingElement on top of
 * the stack. That element builds an InspectorChannelFactory, whose channels call the factory's
 * BeforeSendRequest before passing each request down and AfterReceiveReply on each reply. These
 * steps read and write state on the binding object itself, so SoapHeaders and ServerVersion are
 * shared by every factory and channel the binding builds, while each factory owns its own cookie
 * store.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

namespace SilverlightBI.Library
{
    /// <summary>
    /// The basic HTTP binding of the report-server and portal clients with a message inspector in its
    /// channel stack: each request carries the SOAP headers of SoapHeaders (the report server's
    /// ExecutionHeader with the LastExecutionID of a loaded report, ...), and each reply's
    /// ServerInfoHeader gives ServerVersion. With EnableHttpCookieContainer the channel keeps the
    /// cookies of the client's CookieContainer (IHttpCookieContainerManager), sending them with each
    /// request and storing those the server sets.
    /// </summary>
    public class BasicHttpMessageInspectorBinding : BasicHttpBinding
    {
        /// <summary>
        /// A SOAP header as a tree: an element with optional text and nested child elements.
        /// </summary>
        public class SoapHeader
        {
            public SoapHeader(string name, string ns, string value)
                : this(name, ns, value, null)
            {
            }

            public SoapHeader(string name, string ns, string value, List<SoapHeader> children)
            {
                Name = name;
                Namespace = ns;
                Value = value;
                // A null child list becomes an empty one, so WriteContents can loop over Children
                // without a check.
                Children = children ?? new List<SoapHeader>();
            }

            public string Name { get; private set; }
            public string Namespace { get; private set; }
            public string Value { get; private set; }
            public List<SoapHeader> Children { get; private set; }

            /// <summary>
            /// Writes the whole element and is used for children. The top-level element is written
            /// by HeaderOf, which calls WriteContents alone.
            /// </summary>
            internal void Write(XmlDictionaryWriter writer)
            {
                writer.WriteStartElement(Name, Namespace);
                WriteContents(writer);
                writer.WriteEndElement();
            }

            /// <summary>
            /// Text comes before the children, and null or empty text writes nothing. Example: a
            /// header with no value and one child "ExecutionID" valued "abc" writes just the child
            /// element with text abc inside the header.
            /// </summary>
            internal void WriteContents(XmlDictionaryWriter writer)
            {
                if (!string.IsNullOrEmpty(Value))
                    writer.WriteString(Value);
                foreach (var child in Children)
                    child.Write(writer);
            }
        }

        /// <summary>
        /// Read at send time by every request of every channel, so adding or removing a header here
        /// changes the requests that follow.
        /// </summary>
        private readonly List<SoapHeader> _soapHeaders = new List<SoapHeader>();
        private string _serverVersion = string.Empty;

        public BasicHttpMessageInspectorBinding()
        {
        }

        public BasicHttpMessageInspectorBinding(BasicHttpSecurityMode securityMode)
            : base(securityMode)
        {
        }

        public List<SoapHeader> SoapHeaders
        {
            get { return _soapHeaders; }
        }

        public string LastExecutionID { get; set; }

        /// <summary>The report server's version number from the last reply's ServerInfoHeader ("" before one).</summary>
        public string ServerVersion
        {
            get { return _serverVersion; }
            set { _serverVersion = value ?? string.Empty; }
        }

        public bool EnableHttpCookieContainer { get; set; }

        /// <summary>
        /// Index 0 is the top of the stack, so the inspector handles messages before the encoder
        /// and transport elements that the base returns beneath it.
        /// </summary>
        public override BindingElementCollection CreateBindingElements()
        {
            var elements = base.CreateBindingElements();
            elements.Insert(0, new InspectorBindingElement(this));
            return elements;
        }

        private class InspectorBindingElement : BindingElement
        {
            private readonly BasicHttpMessageInspectorBinding _binding;

            public InspectorBindingElement(BasicHttpMessageInspectorBinding binding)
            {
                _binding = binding;
            }

            /// <summary>
            /// Clones share the same binding, so its headers, cookie setting and ServerVersion stay
            /// common to all copies.
            /// </summary>
            public override BindingElement Clone()
            {
                return new InspectorBindingElement(_binding);
            }

            public override T GetProperty<T>(BindingContext context)
            {
                // Asks the elements below, so properties such as the message version come from the
                // encoder and transport.
                return context.GetInnerProperty<T>();
            }

            public override bool CanBuildChannelFactory<TChannel>(BindingContext context)
            {
                // Only the request-reply shape is offered, and only when the inner elements can
                // build it too.
                return typeof(TChannel) == typeof(IRequestChannel) && context.CanBuildInnerChannelFactory<TChannel>();
            }

            public override IChannelFactory<TChannel> BuildChannelFactory<TChannel>(BindingContext context)
            {
                if (typeof(TChannel) != typeof(IRequestChannel))
                    throw new ArgumentException("Only request channels are supported.", "TChannel");
                var inner = context.BuildInnerChannelFactory<IRequestChannel>();
                // The cast through object is needed because the concrete factory cannot be
                // converted to the generic type directly. The check above makes it valid at run
                // time.
                return (IChannelFactory<TChannel>)(object)new InspectorChannelFactory(_binding, inner, context.Binding);
            }
        }

        /// <summary>
        /// Returned by the factory's GetProperty, so callers can read or replace the factory's
        /// CookieContainer.
        /// </summary>
        private class CookieContainerManager : IHttpCookieContainerManager
        {
            public CookieContainer CookieContainer { get; set; }
        }

        private class InspectorChannelFactory : ChannelFactoryBase<IRequestChannel>
        {
            private readonly BasicHttpMessageInspectorBinding _binding;
            private readonly IChannelFactory<IRequestChannel> _inner;
            private readonly CookieContainerManager _cookies;

            public InspectorChannelFactory(BasicHttpMessageInspectorBinding binding, IChannelFactory<IRequestChannel> inner, IDefaultCommunicationTimeouts timeouts)
                : base(timeouts)
            {
                _binding = binding;
                _inner = inner;
                // EnableHttpCookieContainer is read once here, so changing it after a factory is
                // built does not affect that factory. With it off, _cookies stays null and no
                // cookies are sent or stored.
                _cookies = binding.EnableHttpCookieContainer ? new CookieContainerManager { CookieContainer = new CookieContainer() } : null;
            }

            public override T GetProperty<T>()
            {
                // A null _cookies never matches, so with cookies off a request for
                // IHttpCookieContainerManager falls through to the inner factory.
                if (_cookies is T)
                    return (T)(object)_cookies;
                return _inner.GetProperty<T>();
            }

            protected override IRequestChannel OnCreateChannel(EndpointAddress address, Uri via)
            {
                // Each channel wraps one inner channel and routes its traffic through this
                // factory's hooks.
                return new InspectorChannel(this, _inner.CreateChannel(address, via));
            }

            protected override void OnOpen(TimeSpan timeout)
            {
                _inner.Open(timeout);
            }

            protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
            {
                return _inner.BeginOpen(timeout, callback, state);
            }

            protected override void OnEndOpen(IAsyncResult result)
            {
                _inner.EndOpen(result);
            }

            protected override void OnClose(TimeSpan timeout)
            {
                // The base class closes the channels created by this factory first; then the inner
                // factory beneath them is closed.
                base.OnClose(timeout);
                _inner.Close(timeout);
            }

            protected override void OnAbort()
            {
                base.OnAbort();
                _inner.Abort();
            }

            /// <summary>
            /// One new header is added per SoapHeaders entry, in list order, on every message.
            /// </summary>
            internal void BeforeSendRequest(Message request, Uri to)
            {
                foreach (var header in _binding.SoapHeaders)
                    request.Headers.Add(new HeaderOf(header));
                // Without a cookie store or container, the message goes out with only the SOAP
                // headers.
                if (_cookies == null || _cookies.CookieContainer == null)
                    return;
                // Cookies are chosen for the channel's Via address. If there are none, no Cookie
                // header is set.
                string cookies = _cookies.CookieContainer.GetCookieHeader(to);
                if (string.IsNullOrEmpty(cookies))
                    return;
                object property;
                HttpRequestMessageProperty http;
                // An HTTP property already on the message is reused so its other headers survive;
                // only its Cookie entry is overwritten.
                if (request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out property))
                    http = (HttpRequestMessageProperty)property;
                else
                    request.Properties.Add(HttpRequestMessageProperty.Name, http = new HttpRequestMessageProperty());
                http.Headers[HttpRequestHeader.Cookie] = cookies;
            }

            internal void AfterReceiveReply(Message reply, Uri from)
            {
                // A null reply is ignored, leaving cookies and ServerVersion unchanged.
                if (reply == null)
                    return;
                object property;
                if (_cookies != null && _cookies.CookieContainer != null && reply.Properties.TryGetValue(HttpResponseMessageProperty.Name, out property))
                {
                    // Set-Cookie values are stored against the same Via address that
                    // BeforeSendRequest later sends them to.
                    string setCookie = ((HttpResponseMessageProperty)property).Headers[HttpResponseHeader.SetCookie];
                    if (!string.IsNullOrEmpty(setCookie))
                        _cookies.CookieContainer.SetCookies(from, setCookie);
                }
                // A reply without this header leaves ServerVersion at its previous value.
                int i = reply.Headers.FindHeader("ServerInfoHeader", "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices");
                if (i >= 0)
                {
                    using (var reader = reply.Headers.GetReaderAtHeader(i))
                    {
                        // Reads forward through the header to the first ReportServerVersionNumber
                        // element. The break stops after that one, as ReadElementContentAsString
                        // has already moved the reader past it.
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "ReportServerVersionNumber")
                            {
                                _binding.ServerVersion = reader.ReadElementContentAsString();
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// MessageHeader writes the outer element from Name and Namespace itself, which is why only
        /// the contents are written here; calling Write would nest the element twice.
        /// </summary>
        private class HeaderOf : MessageHeader
        {
            private readonly SoapHeader _header;

            public HeaderOf(SoapHeader header)
            {
                _header = header;
            }

            public override string Name
            {
                get { return _header.Name; }
            }

            public override string Namespace
            {
                get { return _header.Namespace; }
            }

            protected override void OnWriteHeaderContents(XmlDictionaryWriter writer, MessageVersion messageVersion)
            {
                _header.WriteContents(writer);
            }
        }

        private class InspectorChannel : ChannelBase, IRequestChannel
        {
            private readonly InspectorChannelFactory _factory;
            private readonly IRequestChannel _inner;

            public InspectorChannel(InspectorChannelFactory factory, IRequestChannel inner)
                : base(factory)
            {
                _factory = factory;
                _inner = inner;
            }

            public EndpointAddress RemoteAddress
            {
                get { return _inner.RemoteAddress; }
            }

            public Uri Via
            {
                get { return _inner.Via; }
            }

            public override T GetProperty<T>()
            {
                // Factory-level properties, such as the cookie manager, come first. The inner
                // channel answers only when the factory returns null.
                var property = _factory.GetProperty<T>();
                return property != null ? property : _inner.GetProperty<T>();
            }

            public Message Request(Message message)
            {
                return Request(message, DefaultSendTimeout);
            }

            /// <summary>
            /// Synchronous path: headers and cookies are applied before the send, and the reply is
            /// inspected before it reaches the caller.
            /// </summary>
            public Message Request(Message message, TimeSpan timeout)
            {
                _factory.BeforeSendRequest(message, Via);
                var reply = _inner.Request(message, timeout);
                _factory.AfterReceiveReply(reply, Via);
                return reply;
            }

            public IAsyncResult BeginRequest(Message message, AsyncCallback callback, object state)
            {
                return BeginRequest(message, DefaultSendTimeout, callback, state);
            }

            public IAsyncResult BeginRequest(Message message, TimeSpan timeout, AsyncCallback callback, object state)
            {
                // The request is prepared when the send begins, while the reply is inspected only
                // when EndRequest collects it.
                _factory.BeforeSendRequest(message, Via);
                return _inner.BeginRequest(message, timeout, callback, state);
            }

            public Message EndRequest(IAsyncResult result)
            {
                var reply = _inner.EndRequest(result);
                _factory.AfterReceiveReply(reply, Via);
                return reply;
            }

            /// <summary>
            /// Open, close and abort pass straight to the inner channel, as this channel holds
            /// nothing of its own.
            /// </summary>
            protected override void OnAbort()
            {
                _inner.Abort();
            }

            protected override void OnClose(TimeSpan timeout)
            {
                _inner.Close(timeout);
            }

            protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state)
            {
                return _inner.BeginClose(timeout, callback, state);
            }

            protected override void OnEndClose(IAsyncResult result)
            {
                _inner.EndClose(result);
            }

            protected override void OnOpen(TimeSpan timeout)
            {
                _inner.Open(timeout);
            }

            protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
            {
                return _inner.BeginOpen(timeout, callback, state);
            }

            protected override void OnEndOpen(IAsyncResult result)
            {
                _inner.EndOpen(result);
            }
        }
    }
}
