using System;
using System.Web;

namespace BIPortal.Helpers
{
    /// <summary>
    /// A local cube file (.cub) opened for XMLA requests. The local-cube engine behind it
    /// (msmdlocal) runs on Windows only; on other platforms the requests report that it is missing.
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
            if (!_open) throw new ObjectDisposedException("LocalCube");
            throw new PlatformNotSupportedException(string.Format("The local-cube engine for '{0}' is not available on this platform.", _path));
        }

        public void GetXmlaResponseBytes(byte[] request, HttpResponse response)
        {
            response.BinaryWrite(System.Text.Encoding.UTF8.GetBytes(GetXmlaResponse(request)));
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
