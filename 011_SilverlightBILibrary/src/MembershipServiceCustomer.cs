namespace SilverlightBI.Library
{
    /// <summary>A customer of the portal (SqlStorageDataService's MembershipCustomerEx) as the client keeps it.</summary>
    public class MembershipServiceCustomer
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
