<%@ WebService Language="C#" CodeBehind="GISMapService.asmx.cs" Class="BIPortal.Services.GISMapService" %>
