// Stand-in for Microsoft.AnalysisServices.AdomdServer.SafeToPrepareAttribute: marks a procedure the
// server may call while it only prepares a statement.
using System;

namespace Microsoft.AnalysisServices.AdomdServer
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class SafeToPrepareAttribute : Attribute
    {
        public SafeToPrepareAttribute(bool isSafeToPrepare)
        {
            IsSafeToPrepare = isSafeToPrepare;
        }

        public bool IsSafeToPrepare { get; private set; }
    }
}
