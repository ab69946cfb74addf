<%@ Page Language="C#" AutoEventWireup="false" CodeBehind="PDF.cs" Inherits="BIPortal.PDF" EnableViewState="false" %>
