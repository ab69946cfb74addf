/*
 * Names the text encodings a local request can use, each bound to a fixed integer code from 0 to
 * 3.
 */
using System.Web;
using Microsoft.AnalysisServices;
using Ionic.Zip;
namespace BIPortal.Helpers
{
    /// <summary>
    /// The explicit values keep each code fixed, so reordering or adding members leaves existing
    /// codes unchanged.
    /// </summary>
    public enum MSMDLOCAL_REQUEST_ENCODING
    {
        /// MSMDLOCAL_REQUEST_DEFAULT -> 0
        MSMDLOCAL_REQUEST_DEFAULT = 0,

        /// MSMDLOCAL_REQUEST_UTF16 -> 1
        MSMDLOCAL_REQUEST_UTF16 = 1,

        /// MSMDLOCAL_REQUEST_UTF8 -> 2
        MSMDLOCAL_REQUEST_UTF8 = 2,

        /// MSMDLOCAL_REQUEST_US_ASCII -> 3
        MSMDLOCAL_REQUEST_US_ASCII = 3,
    }
}
