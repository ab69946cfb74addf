using System.Collections.Generic;

namespace TELVILIO.ReportingServices.Security
{
    public static class AuthenticationUtilities
    {
        /// <summary>
        /// Users whose forms cookie is made persistent when they log on through the report server's web service.
        /// </summary>
        public static readonly List<string> UserNamesWithPersistantCookie = new List<string>();
    }
}
