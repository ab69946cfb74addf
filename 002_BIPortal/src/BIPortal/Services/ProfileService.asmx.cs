/*
 * Declares an ASMX web service class that conforms to WS-I Basic Profile 1.1 but defines no web
 * methods, so it exposes no operations.
 */
namespace BIPortal.Services
{
    using System.ComponentModel;
    using System.Security.Principal;
    using System.Web;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.Services;

    [WebService(Namespace = "http://teltatia.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class ProfileService : WebService
    {

    }
}
