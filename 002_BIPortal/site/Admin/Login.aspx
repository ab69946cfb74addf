<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="BIPortal.Admin.Login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>BI Portal - Log in</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Panel ID="UpdateNamePanel" runat="server">
            <asp:LoginName ID="LoginName1" runat="server" FormatString="Logged in as {0}" />
            <asp:LoginStatus ID="LoginStatusControl" runat="server" />
        </asp:Panel>
        <asp:Login ID="LoginControl" runat="server" OnLoggedIn="LoginControl_LoggedIn" />
        <asp:Button ID="btnUseDemoAccount" runat="server" Text="Use demo account" OnClick="btnUseDemoAccount_Click" />
    </form>
</body>
</html>
