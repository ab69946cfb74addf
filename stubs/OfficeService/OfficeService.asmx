<%@ WebService Language="C#" Class="OfficeServiceStandIn.OfficeService, OfficeService.StandIn" %>
