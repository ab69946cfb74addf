/*
 * Plain data holder for one item in a tree of reports and folders. It holds ids for the item, its
 * parent and its customer, plus name, description, depth and lineage, several flags, scope and
 * configuration bytes, and a type and extension. It also holds integer Create, Read, Update,
 * Delete and Owner fields and audit names with dates, and has no behavior of its own.
 */
namespace BIPortal.Models
{
    public class ReportItemEntity
    {
        public int Id { get; set; }
        /// <summary>
        /// Non-nullable, so every item carries some parent value; which value marks a root is
        /// decided outside this class.
        /// </summary>
        public int ParentId { get; set; }
        public int CustomerId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Depth { get; set; }
        public string Lineage { get; set; }
        public bool IsSystem { get; set; }
        public bool IsReport { get; set; }
        public byte ScopeId { get; set; }
        public byte ConfigurationId { get; set; }
        public int TypeID { get; set; }
        public bool IsHidden { get; set; }
        public bool IsDefault { get; set; }
        public bool IsCompressed { get; set; }
        public string Extension { get; set; }
        public int Create { get; set; }
        public int Read { get; set; }
        public int Update { get; set; }
        public int Delete { get; set; }
        public int Owner { get; set; }
        public string CreatedBy { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public string ModifiedBy { get; set; }
        public System.DateTime ModifiedDate { get; set; }
    }
}
