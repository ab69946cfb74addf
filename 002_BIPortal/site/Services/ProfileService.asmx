<%@ WebService Language="C#" CodeBehind="ProfileService.asmx.cs" Class="BIPortal.Services.ProfileService" %>
