<%@ WebService Language="C#" CodeBehind="SqlStorageDataService.asmx.cs" Class="BIPortal.Services.SqlStorageDataService" %>
