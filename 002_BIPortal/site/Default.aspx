<%@ Page Language="C#" AutoEventWireup="true" EnableViewState="false" %>
<!DOCTYPE html>
<html>
<head>
    <title>BI Portal</title>
    <style type="text/css">
        html, body, #silverlightControlHost { height: 100%; margin: 0; padding: 0; overflow: hidden; }
    </style>
</head>
<body>
    <%-- The Silverlight client: the plug-in loads ClientBin/SilverlightBI.xap, whose App reads its settings
         from ClientBin/SilverlightBI.xap.xml and this page's query string (hash=... of the password-reset
         link, ReportID, DashboardID). --%>
    <div id="silverlightControlHost">
        <object data="data:application/x-silverlight-2," type="application/x-silverlight-2" width="100%" height="100%">
            <param name="source" value="ClientBin/SilverlightBI.xap" />
            <param name="background" value="white" />
            <param name="minRuntimeVersion" value="5.0.61118.0" />
            <param name="enableHtmlAccess" value="true" />
            The BI Portal client needs the Silverlight 5 plug-in.
        </object>
    </div>
</body>
</html>
