using System;
using System.Windows;

namespace SilverlightBI
{
    /// <summary>
    /// What the shell (MainPage, its header's windows) reads of the application: the authentication mode
    /// and the portal's root address, the folder above ClientBin that the xap comes from.
    /// </summary>
    public partial class App
    {
        public bool IsWindowsAuthenticationMode
        {
            get { return AuthenticationMode == AuthenticationModeEnum.Windows; }
        }

        /// <summary>The portal's root without the closing slash, e.g. "http://host/BIPortal" for http://host/BIPortal/ClientBin/SilverlightBI.xap.</summary>
        public string WebRootUrl
        {
            get { return new Uri(Current.Host.Source, "../").AbsoluteUri.TrimEnd('/'); }
        }
    }
}
