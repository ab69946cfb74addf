// Stand-in for Silverlight's HTTP stacks (System.Net.Browser.WebRequestCreator), which an application
// registers for "http://" and "https://": BrowserHttp goes through the browser, which keeps the site's
// cookies itself (here one cookie jar for the process); ClientHttp is the plug-in's own stack, whose
// requests carry the CookieContainer the application gives them. Both send the browser's User-Agent.
using System.Net;

namespace System.Net.Browser
{
    public static class WebRequestCreator
    {
        static readonly CookieContainer browserCookies = new CookieContainer();

        public static IWebRequestCreate BrowserHttp { get; } = new Creator(true);

        public static IWebRequestCreate ClientHttp { get; } = new Creator(false);

        class Creator : IWebRequestCreate
        {
            readonly bool browser;

            public Creator(bool browser)
            {
                this.browser = browser;
            }

            public WebRequest Create(Uri uri)
            {
                var request = (HttpWebRequest)WebRequest.CreateDefault(uri);
                request.UserAgent = "Mozilla/5.0 (compatible; Silverlight/5.0)";
                if (browser)
                    request.CookieContainer = browserCookies;
                return request;
            }
        }
    }
}
