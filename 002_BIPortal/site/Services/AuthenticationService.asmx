<%@ WebService Language="C#" CodeBehind="AuthenticationService.cs" Class="BIPortal.Services.AuthenticationService" %>
