using System.Collections.Generic;

namespace BIPortal.Services
{
    /// <summary>
    /// One shape of a map as GISMapService returns it: either Data (the shape in SQL Server's
    /// binary form, as the procedure returned it) or Xaml (one encoded ring or XAML path per entry).
    /// </summary>
    public class GISPath
    {
        public GISPath()
        {
            Xaml = new List<string>();
        }

        public string ID { get; set; }
        public string ParentID { get; set; }
        public string ShortName { get; set; }
        public string LongName { get; set; }
        public string Type { get; set; }
        public byte[] Data { get; set; }
        public List<string> Xaml { get; set; }
        public double LabelX { get; set; }
        public double LabelY { get; set; }
        public bool LabelPositionSet { get; set; }
    }

    /// <summary>A map the client can load (GISMapService.GetGISList): its ID and level for GetMapById.</summary>
    public class GISMap
    {
        public int ID { get; set; }
        public int Level { get; set; }
        public string Type { get; set; }
        public string Data { get; set; }
    }
}
