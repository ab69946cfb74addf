// Data contracts of the MembershipService proxy, as Services/MembershipService.asmx answers them
// (its MembershipUserEx and string lists, namespace http://teltatia.com/, members in schema order).
namespace SilverlightBI.MembershipService {
    using System.Runtime.Serialization;

    [DataContract(Name="MembershipUserEx", Namespace="http://teltatia.com/")]
    public partial class MembershipUserEx {
        /// <summary>
        /// Each string member is marked EmitDefaultValue=false, so a null value is left out of the
        /// XML. Order fixes where each element sits. The serializer reads elements in that order,
        /// so one sent out of place is not matched to its member.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string Comment { get; set; }
        /// <summary>
        /// Every date and flag is a value type marked IsRequired. A response that lacks any one of
        /// them fails deserialization instead of quietly yielding a default. Here that means
        /// CreationDate, IsApproved, IsLockedOut, IsOnline and the four other dates.
        /// </summary>
        [DataMember(IsRequired=true, Order=1)]
        public System.DateTime CreationDate { get; set; }
        [DataMember(EmitDefaultValue=false, Order=2)]
        public string Email { get; set; }
        [DataMember(IsRequired=true, Order=3)]
        public bool IsApproved { get; set; }
        [DataMember(IsRequired=true, Order=4)]
        public bool IsLockedOut { get; set; }
        [DataMember(IsRequired=true, Order=5)]
        public bool IsOnline { get; set; }
        [DataMember(IsRequired=true, Order=6)]
        public System.DateTime LastActivityDate { get; set; }
        /// <summary>
        /// LastLockoutDate is required like the other dates, so the service has to send one even
        /// for a user who was never locked out.
        /// </summary>
        [DataMember(IsRequired=true, Order=7)]
        public System.DateTime LastLockoutDate { get; set; }
        [DataMember(IsRequired=true, Order=8)]
        public System.DateTime LastLoginDate { get; set; }
        [DataMember(IsRequired=true, Order=9)]
        public System.DateTime LastPasswordChangedDate { get; set; }
        [DataMember(EmitDefaultValue=false, Order=10)]
        public string PasswordQuestion { get; set; }
        [DataMember(EmitDefaultValue=false, Order=11)]
        public string ProviderName { get; set; }
        [DataMember(EmitDefaultValue=false, Order=12)]
        public string ProviderUserKey { get; set; }
        [DataMember(EmitDefaultValue=false, Order=13)]
        public string UserName { get; set; }
    }

    /// <summary>
    /// Serializes under the name ArrayOfString, with one element named string for each item.
    /// Because it derives from List&lt;string&gt;, callers fill and read it like any list.
    /// </summary>
    [CollectionDataContract(Name="ArrayOfString", Namespace="http://teltatia.com/", ItemName="string")]
    public class ArrayOfString : System.Collections.Generic.List<string> {
    }
}
