/*
 * Serves a page that turns posted form fields into a PDF export and writes nothing else. The
 * constructor attaches the Load handler. On each request, Page_Load passes the posted fields to
 * PdfExport.MakePdfTable, but only when "data" is present and non-empty. It then ends the
 * response.
 */
using System;
using System.Web;
using System.Web.Caching;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;

namespace BIPortal
{
    public class PDF : System.Web.UI.Page
    {
        public string sError;

        /// <summary>
        /// The handlers are attached here in code, which is how Page_Load gets called on each
        /// request.
        /// </summary>
        public PDF()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.Page_Init);
            sError = "";
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
          // An expiry of zero minutes marks the response as already stale, so a cached copy is not
          // reused.
          Response.Expires =0;

          BIPortal.Helpers.PdfExport pdfExport = new BIPortal.Helpers.PdfExport();
          pdfExport.sFilePath = "";

          // If "data" is missing or empty, no export happens and the page goes on to render
          // normally.
          if (Request.Form["data"] != null && Request.Form["data"] != "")
            {
              pdfExport.MakePdfTable(Request.Form["reportname"],
                Request.Form["reportdesc"],
                Request.Form["data"],
                Request.Form["filter"],
                Request.Form["columnswidths"],
                Request.Form["includeimage"],
                Request.Form["image"],
                Request.Form["ismap"]
                );
              // Ends the response right after the export, so the later page stages add nothing to
              // the output.
              Response.End();
            }
        }

        private void Page_Init(object sender, EventArgs e)
        {
        }
    }
}
