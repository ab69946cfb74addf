/*
 * Plain field bag carrying a mouse button event, a longitude and latitude, and string details;
 * every string field starts empty rather than null.
 */
using System.Windows.Input;

namespace SilverlightMaps {
    public class PathClickArgs {
        public MouseButtonEventArgs MouseArgs;
        public double Longitude;
        public double Latitude;
        public string Link = "";

        public string Data = "";

        public bool IsLowestLevel;
        public string ID = "";
        public string ParentID = "";
        public string ShortName = "";
        public string LongName = "";
    }
}
