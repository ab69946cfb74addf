using System.Runtime.Serialization;
using SilverlightBI.Library;

namespace SilverlightDM
{
    /// <summary>
    /// A data-mining report: the XMLA server, the catalog (analysis database) and mining model it
    /// reads, and the DMX query whose rows it shows. The repository keeps it as data-contract XML
    /// (".dmr"), compressed or not.
    /// </summary>
    [DataContract]
    public class AppOptions
    {
        [DataMember] public string XmlaServer { get; set; }
        [DataMember] public string Catalog { get; set; }
        [DataMember] public string MiningModel { get; set; }
        [DataMember] public string Query { get; set; }

        public static AppOptions CreateObjectFromBytes(byte[] bytes, bool isCompressed)
        {
            return TalteVo.CreateObjectFromBytes<AppOptions>(bytes, isCompressed);
        }

        public byte[] SaveReportToBytes(bool isCompressed)
        {
            return TalteVo.WriteObjectToBytes<AppOptions>(this, isCompressed);
        }

        /// <summary>The query shown for a model until the user writes another: its content
        /// (nodes with their captions, support and probability).</summary>
        public static string ContentQuery(string model)
        {
            return "SELECT NODE_CAPTION, NODE_SUPPORT, NODE_PROBABILITY, NODE_DESCRIPTION FROM [" + model.Replace("]", "]]") + "].CONTENT";
        }
    }
}
