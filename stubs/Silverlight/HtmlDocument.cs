// Stand-in for the parts of Silverlight's HTML bridge that the companions read: whether the bridge is
// there (IsEnabled: the application is hosted in a browser), the page's document with its address and
// query string (from the address the application was started from), the plug-in element (its id) and
// calls of the page's script functions (Window.Invoke, handed to Trace as Eval is: no script engine).
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Interop;

namespace System.Windows.Browser
{
    public static partial class HtmlPage
    {
        static readonly HtmlDocument document = new HtmlDocument();
        static readonly HtmlElement plugin = new HtmlElement("silverlightControlHost");

        public static bool IsEnabled
        {
            get { return BrowserInteropHelper.IsBrowserHosted; }
        }

        public static HtmlDocument Document
        {
            get { return document; }
        }

        public static HtmlElement Plugin
        {
            get { return plugin; }
        }
    }

    public class HtmlDocument
    {
        internal HtmlDocument() { }

        public Uri DocumentUri
        {
            get { return Application.Current != null ? Application.Current.Host.Source : null; }
        }

        /// <summary>The query string's parameters, unescaped ("a=1&amp;b=x%20y": a, b).</summary>
        public IDictionary<string, string> QueryString
        {
            get
            {
                var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                var uri = DocumentUri;
                if (uri == null || string.IsNullOrEmpty(uri.Query))
                    return result;
                foreach (var pair in uri.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int i = pair.IndexOf('=');
                    string key = Uri.UnescapeDataString((i < 0 ? pair : pair.Substring(0, i)).Replace('+', ' '));
                    if (!result.ContainsKey(key))
                        result.Add(key, i < 0 ? "" : Uri.UnescapeDataString(pair.Substring(i + 1).Replace('+', ' ')));
                }
                return result;
            }
        }
    }

    public partial class HtmlElement
    {
        internal HtmlElement(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
    }

    public partial class HtmlWindow
    {
        public object Invoke(string name, params object[] args)
        {
            Trace.WriteLine(name + "(" + string.Join(", ", args ?? new object[0]) + ")", "HtmlPage.Window.Invoke");
            return null;
        }
    }
}
