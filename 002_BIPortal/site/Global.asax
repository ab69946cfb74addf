<%@ Application Codebehind="Global.asax.cs" Inherits="BIPortal.Global" Language="C#" %>
