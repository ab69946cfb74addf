// Stand-in for Silverlight's HTML bridge (System.Windows.Browser): HttpUtility's encoders (over
// System.Net.WebUtility, which encodes as Silverlight's did: a space as '+') and the attributes that
// expose a type or member to the page's script (the browser host is not rebuilt: they mark only).
namespace System.Windows.Browser
{
    public static partial class HttpUtility
    {
        public static string UrlEncode(string url)
        {
            return System.Net.WebUtility.UrlEncode(url);
        }

        public static string UrlDecode(string url)
        {
            return System.Net.WebUtility.UrlDecode(url);
        }

        public static string HtmlEncode(string html)
        {
            return System.Net.WebUtility.HtmlEncode(html);
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct, Inherited = false)]
    public sealed class ScriptableTypeAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event, Inherited = false)]
    public sealed class ScriptableMemberAttribute : Attribute
    {
        public string ScriptAlias { get; set; }
    }
}
