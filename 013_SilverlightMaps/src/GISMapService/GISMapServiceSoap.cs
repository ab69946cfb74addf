/*
 * Declares a WCF client-side contract for a SOAP map service with three operations, each in the
 * Begin/End asynchronous pattern. Every request and response is an unwrapped message contract. Its
 * single body member is a data contract whose element name is the operation name, or the name plus
 * "Response", which rebuilds the document/literal wrapper by hand. Responses carry lists of
 * GISPath shapes or GISMap entries. The CompletedEventArgs classes hand those lists to event-based
 * callers through Result.
 */
namespace SilverlightMaps.GISMapService {
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    /// <summary>
    /// The contract of the portal's Services/GISMapService.asmx (002, namespace http://teltatia.com/,
    /// document/literal SOAP 1.1) as GISMapServiceSoapClient calls it.
    /// </summary>
    [ServiceContract(Namespace = "http://teltatia.com/", ConfigurationName = "GISMapService.GISMapServiceSoap")]
    public interface GISMapServiceSoap {

        /// <summary>
        /// Action is sent as the SOAPAction of the request, and ReplyAction "*" accepts a reply
        /// with any action. Each Begin call must be finished by the matching End call with the
        /// IAsyncResult it returned.
        /// </summary>
        [OperationContract(AsyncPattern = true, Action = "http://teltatia.com/GetMapById", ReplyAction = "*")]
        System.IAsyncResult BeginGetMapById(GetMapByIdRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Returns the response or throws the error the call ran into.
        /// </summary>
        GetMapByIdResponse EndGetMapById(System.IAsyncResult result);

        [OperationContract(AsyncPattern = true, Action = "http://teltatia.com/GetMapByKey", ReplyAction = "*")]
        System.IAsyncResult BeginGetMapByKey(GetMapByKeyRequest request, System.AsyncCallback callback, object asyncState);

        GetMapByKeyResponse EndGetMapByKey(System.IAsyncResult result);

        [OperationContract(AsyncPattern = true, Action = "http://teltatia.com/GetGISList", ReplyAction = "*")]
        System.IAsyncResult BeginGetGISList(GetGISListRequest request, System.AsyncCallback callback, object asyncState);

        GetGISListResponse EndGetGISList(System.IAsyncResult result);
    }

    /// <summary>
    /// One shape of a map: Data holds it in SQL Server's binary form (ReturnSqlBytes on), Xaml one
    /// entry per ring or figure, encoded (GetMapById, GetMapByKey) or as XAML path data
    /// (GetMapById2, GetMapByKey2). The members are in the order the service writes them.
    /// </summary>
    [DataContract(Name = "GISPath", Namespace = "http://teltatia.com/")]
    public partial class GISPath {
        /// <summary>
        /// Order fixes the element sequence the serializer writes and expects. EmitDefaultValue
        /// false leaves a null string out of the XML instead of writing it as nil.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string ID { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string ParentID { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 2)]
        public string ShortName { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 3)]
        public string LongName { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 4)]
        public string Type { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 5)]
        public byte[] Data { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 6)]
        public ArrayOfString Xaml { get; set; }

        /// <summary>
        /// IsRequired makes deserialization fail when the element is missing, so the three label
        /// members must always be present.
        /// </summary>
        [DataMember(IsRequired = true, Order = 7)]
        public double LabelX { get; set; }

        [DataMember(IsRequired = true, Order = 8)]
        public double LabelY { get; set; }

        [DataMember(IsRequired = true, Order = 9)]
        public bool LabelPositionSet { get; set; }
    }

    /// <summary>A map that can be opened at a point (GetGISList): Level and ID for GetMapById, its name in Type.</summary>
    [DataContract(Name = "GISMap", Namespace = "http://teltatia.com/")]
    public partial class GISMap {
        /// <summary>
        /// Both ID and Level are required, so a response missing either fails to deserialize rather
        /// than yielding 0.
        /// </summary>
        [DataMember(IsRequired = true, Order = 0)]
        public int ID { get; set; }

        [DataMember(IsRequired = true, Order = 1)]
        public int Level { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 2)]
        public string Type { get; set; }

        [DataMember(EmitDefaultValue = false, Order = 3)]
        public string Data { get; set; }
    }

    /// <summary>
    /// Each item is written as a "string" element in the service namespace, matching the ASMX
    /// array-of-string shape.
    /// </summary>
    [CollectionDataContract(Name = "ArrayOfString", Namespace = "http://teltatia.com/", ItemName = "string")]
    public class ArrayOfString : List<string> {
    }

    [MessageContract(IsWrapped = false)]
    public partial class GetMapByIdRequest {
        /// <summary>
        /// The body member's name and namespace form the operation's wrapper element, which the
        /// service uses to pick the operation.
        /// </summary>
        [MessageBodyMember(Name = "GetMapById", Namespace = "http://teltatia.com/", Order = 0)]
        public GetMapByIdRequestBody Body;
    }

    [DataContract(Namespace = "http://teltatia.com/")]
    public partial class GetMapByIdRequestBody {
        /// <summary>
        /// Without EmitDefaultValue false these ints are always written, including when they are 0.
        /// </summary>
        [DataMember(Order = 0)]
        public int level;

        [DataMember(Order = 1)]
        public int id;

        /// <summary>
        /// Left out of the request when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 2)]
        public string data;
    }

    [MessageContract(IsWrapped = false)]
    public partial class GetMapByIdResponse {
        [MessageBodyMember(Name = "GetMapByIdResponse", Namespace = "http://teltatia.com/", Order = 0)]
        public GetMapByIdResponseBody Body;
    }

    [DataContract(Namespace = "http://teltatia.com/")]
    public partial class GetMapByIdResponseBody {
        /// <summary>
        /// Stays null when the response has no result element, since the member is not required.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public List<GISPath> GetMapByIdResult;
    }

    [MessageContract(IsWrapped = false)]
    public partial class GetMapByKeyRequest {
        [MessageBodyMember(Name = "GetMapByKey", Namespace = "http://teltatia.com/", Order = 0)]
        public GetMapByKeyRequestBody Body;
    }

    [DataContract(Namespace = "http://teltatia.com/")]
    public partial class GetMapByKeyRequestBody {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string key;
    }

    [MessageContract(IsWrapped = false)]
    public partial class GetMapByKeyResponse {
        [MessageBodyMember(Name = "GetMapByKeyResponse", Namespace = "http://teltatia.com/", Order = 0)]
        public GetMapByKeyResponseBody Body;
    }

    [DataContract(Namespace = "http://teltatia.com/")]
    public partial class GetMapByKeyResponseBody {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public List<GISPath> GetMapByKeyResult;
    }

    [MessageContract(IsWrapped = false)]
    public partial class GetGISListRequest {
        [MessageBodyMember(Name = "GetGISList", Namespace = "http://teltatia.com/", Order = 0)]
        public GetGISListRequestBody Body;
    }

    [DataContract(Namespace = "http://teltatia.com/")]
    public partial class GetGISListRequestBody {
        /// <summary>
        /// Longitude is written before latitude, and the order is part of the contract.
        /// </summary>
        [DataMember(Order = 0)]
        public double longitude;

        [DataMember(Order = 1)]
        public double latitude;

        [DataMember(EmitDefaultValue = false, Order = 2)]
        public string data;
    }

    [MessageContract(IsWrapped = false)]
    public partial class GetGISListResponse {
        [MessageBodyMember(Name = "GetGISListResponse", Namespace = "http://teltatia.com/", Order = 0)]
        public GetGISListResponseBody Body;
    }

    [DataContract(Namespace = "http://teltatia.com/")]
    public partial class GetGISListResponseBody {
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public List<GISMap> GetGISListResult;
    }

    public partial class GetMapByIdCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Slot 0 holds the operation's return value.
        /// </summary>
        private object[] results;

        public GetMapByIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public List<GISPath> Result {
            get {
                // Throws if the call failed or was cancelled, so Result never hands back a value
                // from an unsuccessful call.
                base.RaiseExceptionIfNecessary();
                return ((List<GISPath>)(this.results[0]));
            }
        }
    }

    public partial class GetMapByKeyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMapByKeyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public List<GISPath> Result {
            get {
                // Same guard as for GetMapById before the result list is cast.
                base.RaiseExceptionIfNecessary();
                return ((List<GISPath>)(this.results[0]));
            }
        }
    }

    public partial class GetGISListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetGISListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public List<GISMap> Result {
            get {
                // Same guard before the list of GISMap entries is read.
                base.RaiseExceptionIfNecessary();
                return ((List<GISMap>)(this.results[0]));
            }
        }
    }
}
