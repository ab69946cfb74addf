<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EditAppSettings.aspx.cs" Inherits="BIPortal.Admin.EditAppSettings" %>
<%@ Register TagPrefix="bi" Namespace="BIPortal.Controls" Assembly="BIPortal" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>BI Portal - Application settings</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:LinkButton ID="LinkButton1" runat="server" Text="Back" OnClick="LinkButton1_Click" />
        <asp:DataGrid ID="grdArrayKeys" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanged="grdArrayKeys_SelectedIndexChanged">
            <SelectedItemStyle Font-Bold="true" />
            <Columns>
                <asp:ButtonColumn CommandName="Select" DataTextField="Key" HeaderText="Group" />
            </Columns>
        </asp:DataGrid>
        <bi:XmlEditGrid ID="grdSettings" runat="server" OnSortCommand="grdSettings_SortCommand" />
        <asp:HiddenField ID="xCoordHolder" runat="server" />
        <asp:HiddenField ID="yCoordHolder" runat="server" />
    </form>
</body>
</html>
