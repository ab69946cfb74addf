using System.Xml.Serialization;

namespace SilverlightSSRS.ReportService
{
    /// <summary>
    /// The schedule an execution or history setting runs on. The client builds one empty and puts the definition,
    /// reference or NoSchedule it stands for in Item; the helper sends Item (an empty one: no schedule).
    /// </summary>
    public partial class ScheduleDefinitionOrReference
    {
        [XmlIgnore]
        public ScheduleDefinitionOrReference Item { get; set; }
    }
}
