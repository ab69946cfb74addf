using System;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;

namespace BIPortal.Services {
  /// <summary>
  /// Serves web service calls by handing each request to a handler from the AJAX script handler
  /// factory, loaded by assembly-qualified name at run time.
  /// </summary>
  public class WebServicesHandler : IHttpHandler {

    public bool IsReusable {
      get { return true; }
    }

    public void ProcessRequest(HttpContext context) {
      // A new factory is made on every call, so the reused handler instance keeps no state between
      // requests.
      IHttpHandlerFactory wsFactory = (IHttpHandlerFactory)Activator.CreateInstance(
        Type.GetType("System.Web.Script.Services.ScriptHandlerFactory, System.Web.Extensions, Version=3.5.0.0, Culture=neutral, PublicKeyToken=31BF3856AD364E35"));
      IHttpHandler wsHandler = wsFactory.GetHandler(context, context.Request.RequestType, context.Request.FilePath, context.Request.PhysicalApplicationPath);
      try {
        wsHandler.ProcessRequest(context);
        context.Response.StatusCode = (int)System.Net.HttpStatusCode.OK;
        context.ApplicationInstance.CompleteRequest();
      }
      finally {
        // Runs even if the inner handler throws, so the handler always goes back to the factory
        // that made it.
        wsFactory.ReleaseHandler(wsHandler);
      }
    }
  }
}
