using System;
using System.ServiceModel;
using SilverlightMaps.GISMapService;

namespace SilverlightMaps
{
    /// <summary>The map's client of the portal's GISMapService (SetGisData, SetGisDataByKey, GetGisMapList).</summary>
    public static class GisClient
    {
        /// <summary>The client of the service at the endpoint: SOAP 1.1, answers of any size.</summary>
        public static GISMapServiceSoapClient Create(string endpoint)
        {
            BasicHttpBinding binding = new BasicHttpBinding(endpoint.StartsWith("https:", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None);
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            return new GISMapServiceSoapClient(binding, new EndpointAddress(endpoint));
        }
    }
}
