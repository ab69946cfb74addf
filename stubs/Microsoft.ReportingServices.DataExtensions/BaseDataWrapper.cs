// Stand-in for the report server's BaseDataWrapper (data-extension base classes):
// holds the provider object a wrapper hands calls on to.
using System;

namespace Microsoft.ReportingServices.DataProcessing
{
    public class BaseDataWrapper : IDisposable
    {
        private object m_underlyingObject;

        protected BaseDataWrapper(object underlyingObject)
        {
            m_underlyingObject = underlyingObject;
        }

        protected object UnderlyingObject
        {
            get { return m_underlyingObject; }
        }

        public virtual void Dispose()
        {
            IDisposable disposable = m_underlyingObject as IDisposable;
            if (disposable != null)
                disposable.Dispose();
        }
    }

    // Stand-in for the report server's ServerType: the kind of server a command's
    // multi-value parameters are written for.
    public enum ServerType
    {
        SQLServer,
        AnalysisServices
    }
}
