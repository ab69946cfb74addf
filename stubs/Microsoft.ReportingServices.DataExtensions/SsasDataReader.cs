// Stand-in for the report server's SsasDataReader (data-extension base classes): the reader an
// Analysis Services command returns over the ADOMD.NET reader.
namespace Microsoft.ReportingServices.DataProcessing
{
    public sealed class SsasDataReader : DataReader
    {
        public SsasDataReader(System.Data.IDataReader reader) : base(reader) { }

        // A field the query did not return gives -1.
        public override int GetOrdinal(string fieldName)
        {
            for (int i = 0; i < Reader.FieldCount; i++)
            {
                if (string.Equals(Reader.GetName(i), fieldName, System.StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
