// Stand-in for the WURFL device-detection library (Wurfl.AspNet.DeviceBrowser.Helpers.WurflLoader):
// the members the portal calls, answering capabilities from the request's User-Agent.
using System;
using System.Web;

namespace Wurfl.AspNet.DeviceBrowser.Helpers
{
    public static class WurflLoader
    {
        static WurflManager _manager;

        public static void Start()
        {
            _manager = new WurflManager();
        }

        public static WurflManager GetManager()
        {
            if (_manager == null) Start();
            return _manager;
        }
    }

    public class WurflManager
    {
        static readonly string[] TouchAgents = { "iphone", "ipad", "ipod", "android", "windows phone", "touch", "mobile safari" };

        public WurflDevice GetDeviceForRequest(HttpRequest request)
        {
            return new WurflDevice(request.UserAgent ?? string.Empty);
        }

        internal static bool IsTouch(string userAgent)
        {
            string ua = userAgent.ToLowerInvariant();
            return Array.Exists(TouchAgents, a => ua.Contains(a));
        }
    }

    public class WurflDevice
    {
        readonly string _userAgent;

        public WurflDevice(string userAgent)
        {
            _userAgent = userAgent;
        }

        public string GetCapability(string name)
        {
            if (name == "pointing_method")
                return WurflManager.IsTouch(_userAgent) ? "touchscreen" : string.Empty;
            // Only pointing_method is answered here; WURFL's device data answers every known
            // capability.
            return string.Empty;
        }
    }
}
