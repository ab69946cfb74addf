<%@ WebService Language="C#" CodeBehind="RoleService.asmx.cs" Class="BIPortal.Services.RoleService" %>
