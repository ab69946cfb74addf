<%@ WebService Language="C#" CodeBehind="ReportServerService.asmx.cs" Class="BIPortal.Services.ReporServerService" %>
