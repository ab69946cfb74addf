/*
 * Holds the metadata of one report server catalog item, along with the SOAP client it came from,
 * so a bound view can show it and UrlConverter can fetch its thumbnail.
 */
using System;

using SilverlightSSRS.ReportService;


namespace SilverlightBI.Helpers
{
    /// <summary>
    /// Report item utility object
    /// </summary>
    public class ReportItem
    {
        public String Id { get; set; }
        public String Name { get; set; }
        public String Studio { get; set; }
        public DateTime ModifiedDate { get; set; }
        public DateTime CreationDate { get; set; }
        public String ModifiedBy { get; set; }
        public String CreatedBy { get; set; }
        public String Description { get; set; }
        public String Path { get; set; }
        public String VirtualPath { get; set; }
        public String MimeType { get; set; }
        public bool Hidden { get; set; }
        public Int32 Size { get; set; }
        public ItemTypeEnum Type { get; set; }
        /// <summary>
        /// UrlConverter requests the thumbnail only when this and Path are both set.
        /// </summary>
        public ReportingService2005SoapClient SsrsClient { get; set; }
    }
}
