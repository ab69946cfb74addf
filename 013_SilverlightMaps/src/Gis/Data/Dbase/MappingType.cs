namespace Gis.Data.Dbase
{
    /// <summary>
    /// How a column is written to XML (System.Data's MappingType, which Silverlight lacks): as an
    /// element, an attribute, the element's text, or not at all.
    /// </summary>
    internal enum MappingType
    {
        Element = 1,
        Attribute = 2,
        SimpleContent = 3,
        Hidden = 4
    }
}
