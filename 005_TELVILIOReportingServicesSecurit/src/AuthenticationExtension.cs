using System;
using System.IO;
using System.Web;

namespace TELVILIO.ReportingServices.Security
{
    public class AuthenticationExtension
    {
        /// <summary>
        /// True when the request is for one of the report server's web services
        /// (ReportService*.asmx, ReportExecution*.asmx).
        /// </summary>
        public static bool IsReportServerAsmx(HttpContext context)
        {
            if (context == null || context.Request == null)
                return false;

            string fileName = Path.GetFileName(context.Request.Url.LocalPath);
            return fileName.EndsWith(".asmx", StringComparison.OrdinalIgnoreCase)
                && (fileName.StartsWith("ReportService", StringComparison.OrdinalIgnoreCase)
                    || fileName.StartsWith("ReportExecution", StringComparison.OrdinalIgnoreCase));
        }
    }
}
