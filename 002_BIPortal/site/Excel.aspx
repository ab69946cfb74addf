<%@ Page Language="C#" AutoEventWireup="false" CodeBehind="Excel.aspx.cs" Inherits="BIPortal.Excel" EnableViewState="false" %>
