// Stand-in for the report server's ParameterWrapper and ParameterCollectionWrapper
// (data-extension base classes): report-server parameters over ADO.NET parameters.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.ReportingServices.DataProcessing
{
    public class ParameterWrapper : BaseDataWrapper, IDataParameter
    {
        public ParameterWrapper(System.Data.IDataParameter parameter) : base(parameter) { }

        internal System.Data.IDataParameter UnderlyingDataParameter
        {
            get { return (System.Data.IDataParameter)UnderlyingObject; }
        }

        public virtual string ParameterName
        {
            get { return UnderlyingDataParameter.ParameterName; }
            set { UnderlyingDataParameter.ParameterName = value; }
        }

        public virtual object Value
        {
            get { return UnderlyingDataParameter.Value; }
            set { UnderlyingDataParameter.Value = value; }
        }
    }

    // The report server's parameters of one command; each added one also goes, as its provider
    // parameter, to the provider command.
    public class ParameterCollectionWrapper : IDataParameterCollection
    {
        private readonly System.Data.IDataParameterCollection m_underlying;
        private readonly List<IDataParameter> m_parameters = new List<IDataParameter>();

        public ParameterCollectionWrapper(System.Data.IDataParameterCollection underlying)
        {
            m_underlying = underlying;
        }

        public virtual int Add(IDataParameter parameter)
        {
            ParameterWrapper wrapper = parameter as ParameterWrapper;
            if (wrapper == null)
                throw new ArgumentException("The parameter was not created by this command.", "parameter");
            m_underlying.Add(wrapper.UnderlyingDataParameter);
            m_parameters.Add(parameter);
            return m_parameters.Count - 1;
        }

        public Enumerator GetEnumerator()
        {
            return new Enumerator(m_parameters);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public sealed class Enumerator : IEnumerator
        {
            private readonly List<IDataParameter> m_list;
            private int m_index = -1;

            internal Enumerator(List<IDataParameter> list)
            {
                m_list = list;
            }

            public IDataParameter Current
            {
                get { return m_list[m_index]; }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                return ++m_index < m_list.Count;
            }

            public void Reset()
            {
                m_index = -1;
            }
        }
    }
}
