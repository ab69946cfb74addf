/*
 * Forwards XMLA requests for a cube file to an HTTP XMLA endpoint named by the LocalCubeEndpoint
 * app setting, and returns the reply either as a string or written straight into an ASP.NET
 * response. Both entry points go through Send, which posts the request bytes and buffers the whole
 * reply. CloseFile and Dispose only clear the open flag, after which Send throws
 * ObjectDisposedException.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace BIPortal.Helpers
{
    /// <summary>
    /// A local cube file (.cub) answering XMLA requests. The local-cube engine (msmdlocal.dll) is Windows-only;
    /// the requests go to the XMLA engine at the LocalCubeEndpoint app setting, with the cube file named in the
    /// address (?LocalCube=path).
    /// </summary>
    public class LocalCube : IDisposable
    {
        public static int OlapVersion = 10;

        readonly string _path;
        readonly string _password;
        bool _open;

        public LocalCube(string path, string password)
        {
            _path = path;
            _password = password;
            _open = true;
        }

        public string GetXmlaResponse(byte[] request)
        {
            // The reply is decoded as UTF-8 and a leading byte-order mark character is trimmed, so
            // the string starts at the XML itself.
            return Encoding.UTF8.GetString(Send(request)).TrimStart('\uFEFF');
        }

        public void GetXmlaResponseBytes(byte[] request, HttpResponse response)
        {
            response.BinaryWrite(Send(request));
        }

        byte[] Send(byte[] request)
        {
            if (!_open) throw new ObjectDisposedException("LocalCube");
            string endpoint = ConfigurationManager.AppSettings["LocalCubeEndpoint"];
            if (string.IsNullOrEmpty(endpoint))
            {
                throw new PlatformNotSupportedException(string.Format("The local-cube engine for '{0}' is not available: set LocalCubeEndpoint to an XMLA address.", _path));
            }
            // The cube path is escaped into the query string: an endpoint already holding "?" gets
            // "&LocalCube=", any other gets "?LocalCube=", and a null path is sent empty.
            HttpWebRequest web = (HttpWebRequest)WebRequest.Create(endpoint + (endpoint.Contains("?") ? "&" : "?") + "LocalCube=" + Uri.EscapeDataString(_path ?? ""));
            web.Method = "POST";
            web.ContentType = "text/xml; charset=utf-8";
            using (Stream s = web.GetRequestStream())
            {
                s.Write(request, 0, request.Length);
            }
            using (WebResponse response = web.GetResponse())
            using (MemoryStream m = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(m);
                return m.ToArray();
            }
        }

        public void CloseFile()
        {
            _open = false;
        }

        public void Dispose()
        {
            CloseFile();
        }
    }
}
