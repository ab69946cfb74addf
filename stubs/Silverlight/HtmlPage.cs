// Stand-in for Silverlight's HTML bridge page (System.Windows.Browser.HtmlPage): the objects the
// application registers for the page's script, and the page's window. The browser page is the host
// and is not rebuilt: Navigate opens the address in the system's browser, and Eval hands the script
// to System.Diagnostics.Trace (the page's console), as there is no script engine to run it.
using System.Collections.Generic;
using System.Diagnostics;

namespace System.Windows.Browser
{
    public static partial class HtmlPage
    {
        static readonly HtmlWindow window = new HtmlWindow();
        static readonly Dictionary<string, object> scriptableObjects = new Dictionary<string, object>();

        public static HtmlWindow Window
        {
            get { return window; }
        }

        /// <summary>Makes the object reachable from the page's script under the name; a name is given once.</summary>
        public static void RegisterScriptableObject(string scriptKey, object instance)
        {
            if (string.IsNullOrEmpty(scriptKey))
                throw new ArgumentException("A scriptable object needs a name", "scriptKey");
            if (instance == null)
                throw new ArgumentNullException("instance");
            if (scriptableObjects.ContainsKey(scriptKey))
                throw new ArgumentException("A scriptable object is registered as " + scriptKey + " already", "scriptKey");
            scriptableObjects.Add(scriptKey, instance);
        }

        internal static IDictionary<string, object> ScriptableObjects
        {
            get { return scriptableObjects; }
        }
    }

    public partial class HtmlWindow
    {
        internal HtmlWindow() { }

        public object Eval(string code)
        {
            Trace.WriteLine(code, "HtmlPage.Window.Eval");
            return null;
        }

        public void Navigate(Uri navigateToUri)
        {
            Process.Start(new ProcessStartInfo(navigateToUri.ToString()) { UseShellExecute = true });
        }
    }
}
