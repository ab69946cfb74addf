// Data contracts of the EMailService proxy beside SubscriptionEntity.cs: a schedule (the columns of
// the report server's schedule that the schedule editors read and write) and a report scheduled by
// a subscription.
namespace SilverlightBI.EMailService {
    using System.Runtime.Serialization;

    [DataContract(Name="ScheduleEntity", Namespace="http://teltatia.com/")]
    public partial class ScheduleEntity {
        /// <summary>
        /// Every string member here, and the object ReportID, has EmitDefaultValue false, so a null
        /// leaves its element out of the message entirely.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string ScheduleID { get; set; }
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Name { get; set; }
        /// <summary>
        /// IsRequired members are always written, and on reading they must be present or
        /// deserialization fails; a nullable one that is null is written as an explicit nil element
        /// rather than left out.
        /// </summary>
        [DataMember(IsRequired=true, Order=2)]
        public System.DateTime StartDate { get; set; }
        [DataMember(IsRequired=true, Order=3)]
        public System.Nullable<System.DateTime> NextRunTime { get; set; }
        [DataMember(IsRequired=true, Order=4)]
        public System.Nullable<System.DateTime> LastRunTime { get; set; }
        [DataMember(IsRequired=true, Order=5)]
        public System.Nullable<System.DateTime> EndDate { get; set; }
        /// <summary>
        /// Order fixes the sequence of the elements, so reordering or renaming members changes the
        /// XML exchanged with the service.
        /// </summary>
        [DataMember(IsRequired=true, Order=6)]
        public System.Nullable<int> RecurrenceType { get; set; }
        [DataMember(IsRequired=true, Order=7)]
        public System.Nullable<int> MinutesInterval { get; set; }
        [DataMember(IsRequired=true, Order=8)]
        public System.Nullable<int> DaysInterval { get; set; }
        [DataMember(IsRequired=true, Order=9)]
        public System.Nullable<int> WeeksInterval { get; set; }
        [DataMember(IsRequired=true, Order=10)]
        public System.Nullable<int> DaysOfWeek { get; set; }
        [DataMember(IsRequired=true, Order=11)]
        public System.Nullable<int> DaysOfMonth { get; set; }
        [DataMember(IsRequired=true, Order=12)]
        public System.Nullable<int> Month { get; set; }
        [DataMember(IsRequired=true, Order=13)]
        public System.Nullable<int> MonthlyWeek { get; set; }
        [DataMember(IsRequired=true, Order=14)]
        public System.Nullable<int> State { get; set; }
        [DataMember(EmitDefaultValue=false, Order=15)]
        public string EventType { get; set; }
    }

    [DataContract(Name="ScheduledReportEntity", Namespace="http://teltatia.com/")]
    public partial class ScheduledReportEntity {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string ScheduleID { get; set; }
        /// <summary>
        /// Typed object, so the serializer writes the runtime type of whatever value it holds, and
        /// that type must be one the serializer knows.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=1)]
        public object ReportID { get; set; }
        [DataMember(EmitDefaultValue=false, Order=2)]
        public string SubscriptionID { get; set; }
    }
}
