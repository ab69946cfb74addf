// Message contracts, bodies and completed-event arguments of the EMailService proxy, as the service
// answers them (elements in the order of its WSDL, namespace http://services.example/).
namespace SilverlightBI.EMailService {
    using System.Runtime.Serialization;
    using System.ServiceModel;

    /// <summary>
    /// Unwrapped message contract: the SOAP body holds only Body's element, named ListSchedules in
    /// the service namespace, so the Body class decides the whole payload. Every request and
    /// response in this file has this shape, one pair per service operation.
    /// </summary>
    [MessageContract(IsWrapped=false)]
    public class ListSchedulesRequest {
        /// <summary>
        /// This Name and Namespace, not the class names, set the element written into the SOAP
        /// body; changing them changes the XML sent.
        /// </summary>
        [MessageBodyMember(Name="ListSchedules", Namespace="http://services.example/", Order=0)]
        public ListSchedulesRequestBody Body;

        public ListSchedulesRequest() { }

        public ListSchedulesRequest(ListSchedulesRequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// No members, so the ListSchedules element goes out empty and the operation takes no
    /// arguments.
    /// </summary>
    [DataContract(Namespace="http://services.example/")]
    public class ListSchedulesRequestBody {
    }

    /// <summary>
    /// The reply counterpart: its one member is read from the ListSchedulesResponse element, whose
    /// children arrive in their Order.
    /// </summary>
    [MessageContract(IsWrapped=false)]
    public class ListSchedulesResponse {
        [MessageBodyMember(Name="ListSchedulesResponse", Namespace="http://services.example/", Order=0)]
        public ListSchedulesResponseBody Body;

        /// <summary>
        /// Every message contract here has a parameterless constructor, which leaves Body null
        /// until it is set.
        /// </summary>
        public ListSchedulesResponse() { }

        public ListSchedulesResponse(ListSchedulesResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class ListSchedulesResponseBody {
        /// <summary>
        /// Left out of the XML when null; a reply without this element leaves the field null, so
        /// callers must expect null and not only an empty list.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public System.Collections.ObjectModel.ObservableCollection<ScheduleEntity> ListSchedulesResult;
        /// <summary>
        /// Also left out when null; a null Message means the body carried no message.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Carries one call's outcome to its completed handler: the results array, plus the error,
    /// cancel flag and user state kept by AsyncCompletedEventArgs. Every completed-arguments class
    /// below uses the same layout except GetEmailDeliveryReportTemplate's.
    /// </summary>
    public class ListSchedulesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Positional: index 0 holds Message and index 1 the result, the reverse of the body's
        /// Order, so whoever fills the array must follow this order and not the body's.
        /// </summary>
        private object[] results;

        public ListSchedulesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            // RaiseExceptionIfNecessary throws when the call failed or was cancelled (a
            // TargetInvocationException around Error, or an InvalidOperationException), so
            // handlers check Error before they read Message or Result.
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public System.Collections.ObjectModel.ObservableCollection<ScheduleEntity> Result {
            // A plain cast: a null at index 1 gives a null collection, and an object of another
            // type throws InvalidCastException.
            get { this.RaiseExceptionIfNecessary(); return ((System.Collections.ObjectModel.ObservableCollection<ScheduleEntity>)(this.results[1])); }
        }
    }

    /// <summary>
    /// Creating, updating, getting and deleting a schedule each get a request, a response and
    /// completed arguments on the same pattern as ListSchedules.
    /// </summary>
    [MessageContract(IsWrapped=false)]
    public class CreateScheduleRequest {
        [MessageBodyMember(Name="CreateSchedule", Namespace="http://services.example/", Order=0)]
        public CreateScheduleRequestBody Body;

        public CreateScheduleRequest() { }

        public CreateScheduleRequest(CreateScheduleRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class CreateScheduleRequestBody {
        /// <summary>
        /// DataMember gives no Name, so the element takes this field's name, schedule; renaming the
        /// field renames the element sent.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ScheduleEntity schedule;
    }

    [MessageContract(IsWrapped=false)]
    public class CreateScheduleResponse {
        [MessageBodyMember(Name="CreateScheduleResponse", Namespace="http://services.example/", Order=0)]
        public CreateScheduleResponseBody Body;

        public CreateScheduleResponse() { }

        public CreateScheduleResponse(CreateScheduleResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class CreateScheduleResponseBody {
        /// <summary>
        /// A string result, left out of the XML when null; CreateScheduleCompletedEventArgs.Result
        /// hands it on through index 1.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string CreateScheduleResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class CreateScheduleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateScheduleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public string Result {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class UpdateScheduleRequest {
        [MessageBodyMember(Name="UpdateSchedule", Namespace="http://services.example/", Order=0)]
        public UpdateScheduleRequestBody Body;

        public UpdateScheduleRequest() { }

        public UpdateScheduleRequest(UpdateScheduleRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class UpdateScheduleRequestBody {
        /// <summary>
        /// Same shape as the create body: only the whole schedule is sent, with no separate ID
        /// element.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ScheduleEntity schedule;
    }

    [MessageContract(IsWrapped=false)]
    public class UpdateScheduleResponse {
        [MessageBodyMember(Name="UpdateScheduleResponse", Namespace="http://services.example/", Order=0)]
        public UpdateScheduleResponseBody Body;

        public UpdateScheduleResponse() { }

        public UpdateScheduleResponse(UpdateScheduleResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class UpdateScheduleResponseBody {
        /// <summary>
        /// Without EmitDefaultValue false, a bool is always written, so false appears in the XML
        /// instead of being left out; every bool result in this file is declared this way.
        /// </summary>
        [DataMember(Order=0)]
        public bool UpdateScheduleResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class UpdateScheduleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public UpdateScheduleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            // Unboxing needs a bool at index 1; a null there throws NullReferenceException rather
            // than giving false.
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetScheduleRequest {
        [MessageBodyMember(Name="GetSchedule", Namespace="http://services.example/", Order=0)]
        public GetScheduleRequestBody Body;

        public GetScheduleRequest() { }

        public GetScheduleRequest(GetScheduleRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class GetScheduleRequestBody {
        /// <summary>
        /// Sent as an element named scheduleId; a null ID leaves it out and sends an empty
        /// GetSchedule element.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string scheduleId;
    }

    [MessageContract(IsWrapped=false)]
    public class GetScheduleResponse {
        [MessageBodyMember(Name="GetScheduleResponse", Namespace="http://services.example/", Order=0)]
        public GetScheduleResponseBody Body;

        public GetScheduleResponse() { }

        public GetScheduleResponse(GetScheduleResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class GetScheduleResponseBody {
        /// <summary>
        /// The schedule comes back whole in one element and stays null when the reply leaves that
        /// element out.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ScheduleEntity GetScheduleResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class GetScheduleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetScheduleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public ScheduleEntity Result {
            get { this.RaiseExceptionIfNecessary(); return ((ScheduleEntity)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class DeleteScheduleRequest {
        [MessageBodyMember(Name="DeleteSchedule", Namespace="http://services.example/", Order=0)]
        public DeleteScheduleRequestBody Body;

        public DeleteScheduleRequest() { }

        public DeleteScheduleRequest(DeleteScheduleRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class DeleteScheduleRequestBody {
        /// <summary>
        /// The same single-ID shape as GetSchedule's body, under the DeleteSchedule element.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string scheduleId;
    }

    [MessageContract(IsWrapped=false)]
    public class DeleteScheduleResponse {
        [MessageBodyMember(Name="DeleteScheduleResponse", Namespace="http://services.example/", Order=0)]
        public DeleteScheduleResponseBody Body;

        public DeleteScheduleResponse() { }

        public DeleteScheduleResponse(DeleteScheduleResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class DeleteScheduleResponseBody {
        [DataMember(Order=0)]
        public bool DeleteScheduleResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class DeleteScheduleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public DeleteScheduleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    /// <summary>
    /// AddEvent's pair keeps the unwrapped shape; its reply has a bool result and a Message.
    /// </summary>
    [MessageContract(IsWrapped=false)]
    public class AddEventRequest {
        [MessageBodyMember(Name="AddEvent", Namespace="http://services.example/", Order=0)]
        public AddEventRequestBody Body;

        public AddEventRequest() { }

        public AddEventRequest(AddEventRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class AddEventRequestBody {
        /// <summary>
        /// Two strings sent in this order, eventType then eventData, each left out when null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string eventType;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string eventData;
    }

    [MessageContract(IsWrapped=false)]
    public class AddEventResponse {
        [MessageBodyMember(Name="AddEventResponse", Namespace="http://services.example/", Order=0)]
        public AddEventResponseBody Body;

        public AddEventResponse() { }

        public AddEventResponse(AddEventResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class AddEventResponseBody {
        [DataMember(Order=0)]
        public bool AddEventResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class AddEventCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public AddEventCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    /// <summary>
    /// The subscription operations repeat the shape of the schedule operations, with
    /// SubscriptionEntity in place of ScheduleEntity and a second schedule element on create and
    /// update.
    /// </summary>
    [MessageContract(IsWrapped=false)]
    public class ListSubscriptionsRequest {
        [MessageBodyMember(Name="ListSubscriptions", Namespace="http://services.example/", Order=0)]
        public ListSubscriptionsRequestBody Body;

        public ListSubscriptionsRequest() { }

        public ListSubscriptionsRequest(ListSubscriptionsRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class ListSubscriptionsRequestBody {
        /// <summary>
        /// Both arguments are strings, and each is left out when null, so a call may carry one,
        /// both or neither.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string reportPath;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string userName;
    }

    [MessageContract(IsWrapped=false)]
    public class ListSubscriptionsResponse {
        [MessageBodyMember(Name="ListSubscriptionsResponse", Namespace="http://services.example/", Order=0)]
        public ListSubscriptionsResponseBody Body;

        public ListSubscriptionsResponse() { }

        public ListSubscriptionsResponse(ListSubscriptionsResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class ListSubscriptionsResponseBody {
        /// <summary>
        /// Deserialized into an ObservableCollection, so anything bound to Result sees later adds
        /// and removes on that collection.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public System.Collections.ObjectModel.ObservableCollection<SubscriptionEntity> ListSubscriptionsResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class ListSubscriptionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListSubscriptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public System.Collections.ObjectModel.ObservableCollection<SubscriptionEntity> Result {
            // Like Message, this throws instead of returning when the call failed or was
            // cancelled.
            get { this.RaiseExceptionIfNecessary(); return ((System.Collections.ObjectModel.ObservableCollection<SubscriptionEntity>)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class CreateSubscriptionRequest {
        [MessageBodyMember(Name="CreateSubscription", Namespace="http://services.example/", Order=0)]
        public CreateSubscriptionRequestBody Body;

        public CreateSubscriptionRequest() { }

        public CreateSubscriptionRequest(CreateSubscriptionRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class CreateSubscriptionRequestBody {
        /// <summary>
        /// The subscription and customSchedule are separate elements; either may be null and is
        /// then left out of the message.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public SubscriptionEntity subscription;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public ScheduleEntity customSchedule;
    }

    [MessageContract(IsWrapped=false)]
    public class CreateSubscriptionResponse {
        [MessageBodyMember(Name="CreateSubscriptionResponse", Namespace="http://services.example/", Order=0)]
        public CreateSubscriptionResponseBody Body;

        public CreateSubscriptionResponse() { }

        public CreateSubscriptionResponse(CreateSubscriptionResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class CreateSubscriptionResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string CreateSubscriptionResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class CreateSubscriptionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateSubscriptionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public string Result {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class UpdateSubscriptionRequest {
        [MessageBodyMember(Name="UpdateSubscription", Namespace="http://services.example/", Order=0)]
        public UpdateSubscriptionRequestBody Body;

        public UpdateSubscriptionRequest() { }

        public UpdateSubscriptionRequest(UpdateSubscriptionRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class UpdateSubscriptionRequestBody {
        /// <summary>
        /// The same two elements as the create body, in the same order.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public SubscriptionEntity subscription;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public ScheduleEntity customSchedule;
    }

    [MessageContract(IsWrapped=false)]
    public class UpdateSubscriptionResponse {
        [MessageBodyMember(Name="UpdateSubscriptionResponse", Namespace="http://services.example/", Order=0)]
        public UpdateSubscriptionResponseBody Body;

        public UpdateSubscriptionResponse() { }

        public UpdateSubscriptionResponse(UpdateSubscriptionResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class UpdateSubscriptionResponseBody {
        [DataMember(Order=0)]
        public bool UpdateSubscriptionResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class UpdateSubscriptionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public UpdateSubscriptionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetSubscriptionRequest {
        [MessageBodyMember(Name="GetSubscription", Namespace="http://services.example/", Order=0)]
        public GetSubscriptionRequestBody Body;

        public GetSubscriptionRequest() { }

        public GetSubscriptionRequest(GetSubscriptionRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class GetSubscriptionRequestBody {
        /// <summary>
        /// A single string element named subscriptionId, left out when null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string subscriptionId;
    }

    [MessageContract(IsWrapped=false)]
    public class GetSubscriptionResponse {
        [MessageBodyMember(Name="GetSubscriptionResponse", Namespace="http://services.example/", Order=0)]
        public GetSubscriptionResponseBody Body;

        public GetSubscriptionResponse() { }

        public GetSubscriptionResponse(GetSubscriptionResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class GetSubscriptionResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public SubscriptionEntity GetSubscriptionResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class GetSubscriptionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetSubscriptionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public SubscriptionEntity Result {
            get { this.RaiseExceptionIfNecessary(); return ((SubscriptionEntity)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class DeleteSubscriptionRequest {
        [MessageBodyMember(Name="DeleteSubscription", Namespace="http://services.example/", Order=0)]
        public DeleteSubscriptionRequestBody Body;

        public DeleteSubscriptionRequest() { }

        public DeleteSubscriptionRequest(DeleteSubscriptionRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class DeleteSubscriptionRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string subscriptionId;
    }

    [MessageContract(IsWrapped=false)]
    public class DeleteSubscriptionResponse {
        [MessageBodyMember(Name="DeleteSubscriptionResponse", Namespace="http://services.example/", Order=0)]
        public DeleteSubscriptionResponseBody Body;

        public DeleteSubscriptionResponse() { }

        public DeleteSubscriptionResponse(DeleteSubscriptionResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class DeleteSubscriptionResponseBody {
        [DataMember(Order=0)]
        public bool DeleteSubscriptionResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class DeleteSubscriptionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public DeleteSubscriptionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class ListScheduledReportsRequest {
        [MessageBodyMember(Name="ListScheduledReports", Namespace="http://services.example/", Order=0)]
        public ListScheduledReportsRequestBody Body;

        public ListScheduledReportsRequest() { }

        public ListScheduledReportsRequest(ListScheduledReportsRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class ListScheduledReportsRequestBody {
        /// <summary>
        /// The only argument is a schedule ID string; each ScheduledReportEntity in the reply
        /// carries ScheduleID, ReportID and SubscriptionID.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string scheduleId;
    }

    [MessageContract(IsWrapped=false)]
    public class ListScheduledReportsResponse {
        [MessageBodyMember(Name="ListScheduledReportsResponse", Namespace="http://services.example/", Order=0)]
        public ListScheduledReportsResponseBody Body;

        public ListScheduledReportsResponse() { }

        public ListScheduledReportsResponse(ListScheduledReportsResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class ListScheduledReportsResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public System.Collections.ObjectModel.ObservableCollection<ScheduledReportEntity> ListScheduledReportsResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class ListScheduledReportsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListScheduledReportsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public System.Collections.ObjectModel.ObservableCollection<ScheduledReportEntity> Result {
            get { this.RaiseExceptionIfNecessary(); return ((System.Collections.ObjectModel.ObservableCollection<ScheduledReportEntity>)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetEmailDeliveryReportTemplateRequest {
        /// <summary>
        /// An unwrapped body with one element like the other requests, but its reply below has no
        /// Message member.
        /// </summary>
        [MessageBodyMember(Name="GetEmailDeliveryReportTemplate", Namespace="http://services.example/", Order=0)]
        public GetEmailDeliveryReportTemplateRequestBody Body;

        public GetEmailDeliveryReportTemplateRequest() { }

        public GetEmailDeliveryReportTemplateRequest(GetEmailDeliveryReportTemplateRequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// Empty, so the operation takes no arguments.
    /// </summary>
    [DataContract(Namespace="http://services.example/")]
    public class GetEmailDeliveryReportTemplateRequestBody {
    }

    [MessageContract(IsWrapped=false)]
    public class GetEmailDeliveryReportTemplateResponse {
        [MessageBodyMember(Name="GetEmailDeliveryReportTemplateResponse", Namespace="http://services.example/", Order=0)]
        public GetEmailDeliveryReportTemplateResponseBody Body;

        public GetEmailDeliveryReportTemplateResponse() { }

        public GetEmailDeliveryReportTemplateResponse(GetEmailDeliveryReportTemplateResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class GetEmailDeliveryReportTemplateResponseBody {
        /// <summary>
        /// The only member: the reply carries its result alone, with no Message.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string GetEmailDeliveryReportTemplateResult;
    }

    public class GetEmailDeliveryReportTemplateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Holds a single result at index 0, unlike the other completed-arguments classes here,
        /// which put Message first.
        /// </summary>
        private object[] results;

        public GetEmailDeliveryReportTemplateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            // Reads index 0 after the same error and cancel check as the others; since there is no
            // Message, Error is the only sign of failure.
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }
    }

    /// <summary>
    /// GetBIPortalAppSettings has an empty request and a reply with an XML element and a Message.
    /// </summary>
    [MessageContract(IsWrapped=false)]
    public class GetBIPortalAppSettingsRequest {
        [MessageBodyMember(Name="GetBIPortalAppSettings", Namespace="http://services.example/", Order=0)]
        public GetBIPortalAppSettingsRequestBody Body;

        public GetBIPortalAppSettingsRequest() { }

        public GetBIPortalAppSettingsRequest(GetBIPortalAppSettingsRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class GetBIPortalAppSettingsRequestBody {
    }

    [MessageContract(IsWrapped=false)]
    public class GetBIPortalAppSettingsResponse {
        [MessageBodyMember(Name="GetBIPortalAppSettingsResponse", Namespace="http://services.example/", Order=0)]
        public GetBIPortalAppSettingsResponseBody Body;

        public GetBIPortalAppSettingsResponse() { }

        public GetBIPortalAppSettingsResponse(GetBIPortalAppSettingsResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class GetBIPortalAppSettingsResponseBody {
        /// <summary>
        /// Typed XElement, so the settings arrive as a raw XML element that the caller reads itself
        /// instead of as typed members.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public System.Xml.Linq.XElement GetBIPortalAppSettingsResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class GetBIPortalAppSettingsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetBIPortalAppSettingsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public System.Xml.Linq.XElement Result {
            // Hands back the XElement at index 1 after the usual error and cancel check; Message
            // sits at index 0 as elsewhere.
            get { this.RaiseExceptionIfNecessary(); return ((System.Xml.Linq.XElement)(this.results[1])); }
        }
    }

}
