<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CompareAppSettings.aspx.cs" Inherits="BIPortal.Admin.CompareAppSettings" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>BI Portal - Compare application settings</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
