<%@ Application Language="C#" %>
<script runat="server">
    // Shows who the request runs as once authentication is over (in a response header, also on redirects and errors).
    void Application_PostAuthenticateRequest(object sender, EventArgs e)
    {
        var user = HttpContext.Current.User;
        HttpContext.Current.Items["ReportUser"] = user == null || string.IsNullOrEmpty(user.Identity.Name) ? "(anonymous)" : user.Identity.Name;
    }

    void Application_PreSendRequestHeaders(object sender, EventArgs e)
    {
        if (HttpContext.Current != null && HttpContext.Current.Items["ReportUser"] != null)
            Response.AppendHeader("X-Report-User", (string)HttpContext.Current.Items["ReportUser"]);
    }
</script>
