namespace Gis.Data.ShapeClient
{
    /// <summary>
    /// Shape type codes of the ESRI shapefile format. The Z types are the base code plus 10, the
    /// M types the base code plus 20.
    /// </summary>
    public enum ShapeType
    {
        Null = 0,
        Point = 1,
        PolyLine = 3,
        Polygon = 5,
        MultiPoint = 8,
        PointZ = 11,
        PolyLineZ = 13,
        PolygonZ = 15,
        MultiPointZ = 18,
        PointM = 21,
        PolyLineM = 23,
        PolygonM = 25,
        MultiPointM = 28,
        MultiPatch = 31
    }
}
