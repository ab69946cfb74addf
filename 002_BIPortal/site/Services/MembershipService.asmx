<%@ WebService Language="C#" CodeBehind="MembershipService.cs" Class="BIPortal.Services.MembershipService" %>
