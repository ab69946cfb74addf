namespace SilverlightBI
{
    /// <summary>
    /// What the dashboards read of the application's settings: the maps their map elements show (shape maps by
    /// name, GIS maps, Bing maps and geocoding) and how their filters apply.
    /// </summary>
    public partial class App
    {
        /// <summary>The shape map shown when a query names none ("World"); for GIS maps "first|second" map ids.</summary>
        public string DefaultMap
        {
            get { return GetAppConfigValue<string>("DefaultMap", "World"); }
        }

        /// <summary>The GIS map whose areas a query's members are looked up in ("-1": none).</summary>
        public string DefaultGISMap
        {
            get { return GetAppConfigValue<string>("DefaultGISMap", "-1"); }
        }

        /// <summary>Hierarchies, besides a map's own, whose members are places on the map (a list of names).</summary>
        public string GeoHierarchies
        {
            get { return GetAppConfigValue<string>("GeoHierarchies", ""); }
        }

        public string MapsLocationURL
        {
            get { return GetAppConfigValue<string>("MapsLocationURL", ""); }
        }

        public bool UseGIS
        {
            get { return GetAppConfigValue<bool>("UseGIS", false); }
        }

        public bool UsePreCalculatedGIS
        {
            get { return GetAppConfigValue<bool>("UsePreCalculatedGIS", false); }
        }

        public bool UseMapCaching
        {
            get { return GetAppConfigValue<bool>("UseMapCaching", false); }
        }

        public bool UseBingMaps
        {
            get { return GetAppConfigValue<bool>("UseBingMaps", false); }
        }

        public bool UseBingGeocoding
        {
            get { return GetAppConfigValue<bool>("UseBingGeocoding", false); }
        }

        /// <summary>Whether the map shows its Bing map switch.</summary>
        public bool BingMapsVisibility
        {
            get { return GetAppConfigValue<bool>("BingMapsVisibility", false); }
        }

        public string BingMapsToken
        {
            get { return GetAppConfigValue<string>("BingMapsToken", ""); }
        }

        /// <summary>Whether a dashboard's filter applies to all its elements, not only those of the filter's hierarchy.</summary>
        public bool DashboardApplyAllFiltersToAllElements
        {
            get { return GetAppConfigValue<bool>("DashboardApplyAllFiltersToAllElements", false); }
        }
    }
}
