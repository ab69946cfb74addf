// Stand-in for the host's Windows authentication (IIS's, which Mono's WindowsAuthenticationModule
// does not implement): for each request it puts the request's Windows user into HttpContext.User as
// an authenticated WindowsPrincipal, as IIS does. No Negotiate/NTLM handshake is had here, so the
// request's Windows user is the account the site runs as, the same identity that LoginNTUser reads
// from WindowsIdentity.GetCurrent(). 002_BIPortal/start.sh registers it in the /win copy's web.config only.
using System.Security.Principal;
using System.Web;

namespace WindowsAuthenticationStandIn
{
    public class WindowsAuthenticationModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.AuthenticateRequest += (sender, e) =>
                ((HttpApplication)sender).Context.User = new WindowsPrincipal(WindowsIdentity.GetCurrent());
        }

        public void Dispose() { }
    }
}
