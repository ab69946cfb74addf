// Data contracts of the SqlStorageDataService proxy, as Services/SqlStorageDataService.asmx answers
// them (namespace http://teltatia.com/, members in schema order). ReportItemEntity is the portal's
// folder/report row (BIPortal.Models.ReportItemEntity); the older ReportItemEntity of
// SqlStorageDataService.cs (tempuri.org, other columns) is not built.
namespace SilverlightBI.SqlStorageDataService {
    using System.Runtime.Serialization;

    [DataContract(Name="ReportItemEntity", Namespace="http://teltatia.com/")]
    public partial class ReportItemEntity {
        [DataMember(IsRequired=true, Order=0)]
        public int Id { get; set; }
        [DataMember(IsRequired=true, Order=1)]
        public int ParentId { get; set; }
        [DataMember(IsRequired=true, Order=2)]
        public int CustomerId { get; set; }
        [DataMember(EmitDefaultValue=false, Order=3)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue=false, Order=4)]
        public string Description { get; set; }
        [DataMember(IsRequired=true, Order=5)]
        public int Depth { get; set; }
        [DataMember(EmitDefaultValue=false, Order=6)]
        public string Lineage { get; set; }
        [DataMember(IsRequired=true, Order=7)]
        public bool IsSystem { get; set; }
        [DataMember(IsRequired=true, Order=8)]
        public bool IsReport { get; set; }
        [DataMember(IsRequired=true, Order=9)]
        public byte ScopeId { get; set; }
        [DataMember(IsRequired=true, Order=10)]
        public byte ConfigurationId { get; set; }
        [DataMember(IsRequired=true, Order=11)]
        public int TypeID { get; set; }
        [DataMember(IsRequired=true, Order=12)]
        public bool IsHidden { get; set; }
        [DataMember(IsRequired=true, Order=13)]
        public bool IsDefault { get; set; }
        [DataMember(IsRequired=true, Order=14)]
        public bool IsCompressed { get; set; }
        [DataMember(EmitDefaultValue=false, Order=15)]
        public string Extension { get; set; }
        [DataMember(IsRequired=true, Order=16)]
        public int Create { get; set; }
        [DataMember(IsRequired=true, Order=17)]
        public int Read { get; set; }
        [DataMember(IsRequired=true, Order=18)]
        public int Update { get; set; }
        [DataMember(IsRequired=true, Order=19)]
        public int Delete { get; set; }
        [DataMember(IsRequired=true, Order=20)]
        public int Owner { get; set; }
        [DataMember(EmitDefaultValue=false, Order=21)]
        public string CreatedBy { get; set; }
        [DataMember(IsRequired=true, Order=22)]
        public System.DateTime CreatedDate { get; set; }
        [DataMember(EmitDefaultValue=false, Order=23)]
        public string ModifiedBy { get; set; }
        [DataMember(IsRequired=true, Order=24)]
        public System.DateTime ModifiedDate { get; set; }
    }

    [DataContract(Name="MembershipUserWrap", Namespace="http://teltatia.com/")]
    public partial class MembershipUserWrap {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string Comment { get; set; }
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
        [DataMember(IsRequired=true, Order=14)]
        public bool IsAdmin { get; set; }
    }

    [DataContract(Name="MembershipCustomerEx", Namespace="http://teltatia.com/")]
    public partial class MembershipCustomerEx {
        [DataMember(IsRequired=true, Order=0)]
        public int Id { get; set; }
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Name { get; set; }
    }
}
