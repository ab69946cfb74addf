<%@ Application Language="C#" %>
<script runat="server">
    // The site's membership users (Mono's SQLite membership provider, schema of example/members.sql): alice and bob.
    void Application_Start(object sender, EventArgs e)
    {
        var members = System.Configuration.ConfigurationManager.ConnectionStrings["Members"];
        System.IO.Directory.CreateDirectory(Server.MapPath("~/App_Data"));
        using (var connection = System.Data.Common.DbProviderFactories.GetFactory(members.ProviderName).CreateConnection())
        {
            connection.ConnectionString = members.ConnectionString;
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandText = System.IO.File.ReadAllText(Server.MapPath("~/members.sql"));
            command.ExecuteNonQuery();
        }
        foreach (string user in new[] { "alice", "bob" })
            if (Membership.GetUser(user) == null)
                Membership.CreateUser(user, "Example-Passw0rd", user + "@example.com");
    }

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
