namespace SilverlightBI.EMailService {
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://services.example/", ConfigurationName="EMailService.EMailServiceSoap")]
    public interface EMailServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.example/ListSchedules", ReplyAction="*")]
        System.IAsyncResult BeginListSchedules(SilverlightBI.EMailService.ListSchedulesRequest request, System.AsyncCallback callback, object asyncState);
        
        SilverlightBI.EMailService.ListSchedulesResponse EndListSchedules(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.example/CreateSchedule", ReplyAction="*")]
        System.IAsyncResult BeginCreateSchedule(SilverlightBI.EMailService.CreateScheduleRequest request, System.AsyncCallback callback, object asyncState);
        
        SilverlightBI.EMailService.CreateScheduleResponse EndCreateSchedule(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.example/UpdateSchedule", ReplyAction="*")]
        System.IAsyncResult BeginUpdateSchedule(SilverlightBI.EMailService.UpdateScheduleRequest request, System.AsyncCallback callback, object asyncState);
        
        SilverlightBI.EMailService.UpdateScheduleResponse EndUpdateSchedule(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.example/GetSchedule", ReplyAction="*")]
        System.IAsyncResult BeginGetSchedule(SilverlightBI.EMailService.GetScheduleRequest request, System.AsyncCallback callback, object asyncState);
        
        SilverlightBI.EMailService.GetScheduleResponse EndGetSchedule(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.example/DeleteSchedule", ReplyAction="*")]
        System.IAsyncResult BeginDeleteSchedule(SilverlightBI.EMailService.DeleteScheduleRequest request, System.AsyncCallback callback, object asyncState);
        
        SilverlightBI.EMailService.DeleteScheduleResponse EndDeleteSchedule(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.example/AddEvent", ReplyAction="*")]
        System.IAsyncResult BeginAddEvent(SilverlightBI.EMailService.AddEventRequest request, System.AsyncCallback callback, object asyncState);
        
        SilverlightBI.EMailService.AddEventResponse EndAddEvent(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.example/ListSubscriptions", ReplyAction="*")]
        System.IAsyncResult BeginListSubscriptions(SilverlightBI.EMailService.ListSubscriptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        SilverlightBI.EMailService.ListSubscriptionsResponse EndListSubscriptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.example/CreateSubscription", ReplyAction="*")]
        System.IAsyncResult BeginCreateSubscription(SilverlightBI.EMailService.CreateSubscriptionRequest request, System.AsyncCallback callback, object asyncState);
        
        SilverlightBI.EMailService.CreateSubscriptionResponse EndCreateSubscription(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.example/UpdateSubscription", ReplyAction="*")]
        System.IAsyncResult BeginUpdateSubscription(SilverlightBI.EMailService.UpdateSubscriptionRequest request, System.AsyncCallback callback, object asyncState);
        
        SilverlightBI.EMailService.UpdateSubscriptionResponse EndUpdateSubscription(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.example/GetSubscription", ReplyAction="*")]
        System.IAsyncResult BeginGetSubscription(SilverlightBI.EMailService.GetSubscriptionRequest request, System.AsyncCallback callback, object asyncState);
        
        SilverlightBI.EMailService.GetSubscriptionResponse EndGetSubscription(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.example/DeleteSubscription", ReplyAction="*")]
        System.IAsyncResult BeginDeleteSubscription(SilverlightBI.EMailService.DeleteSubscriptionRequest request, System.AsyncCallback callback, object asyncState);
        
        SilverlightBI.EMailService.DeleteSubscriptionResponse EndDeleteSubscription(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.example/ListScheduledReports", ReplyAction="*")]
        System.IAsyncResult BeginListScheduledReports(SilverlightBI.EMailService.ListScheduledReportsRequest request, System.AsyncCallback callback, object asyncState);
        
        SilverlightBI.EMailService.ListScheduledReportsResponse EndListScheduledReports(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.example/GetEmailDeliveryReportTemplate", ReplyAction="*")]
        System.IAsyncResult BeginGetEmailDeliveryReportTemplate(SilverlightBI.EMailService.GetEmailDeliveryReportTemplateRequest request, System.AsyncCallback callback, object asyncState);
        
        SilverlightBI.EMailService.GetEmailDeliveryReportTemplateResponse EndGetEmailDeliveryReportTemplate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.example/GetBIPortalAppSettings", ReplyAction="*")]
        System.IAsyncResult BeginGetBIPortalAppSettings(SilverlightBI.EMailService.GetBIPortalAppSettingsRequest request, System.AsyncCallback callback, object asyncState);
        
        SilverlightBI.EMailService.GetBIPortalAppSettingsResponse EndGetBIPortalAppSettings(System.IAsyncResult result);
    }
}
