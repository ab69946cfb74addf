namespace TELVILIO.ReportingServices.DataExtension
{
	using System.Data;
	using Microsoft.ReportingServices.DataProcessing;
	using IDataParameter = System.Data.IDataParameter;

    /// <summary>
    /// Wrapper class for having Multivalue parameters associtaed with the command inside the parameter wrapper itself. Useful when 
    /// the underlying OLE DB provider doesn't handle multivalue parameters. The parameter wrapper then will take care of generating
    /// the list and substituting the parameter placeholder with the list
    /// </summary>
    public class ParameterMultiValueWrapper : ParameterWrapper, IDataMultiValueParameter
    {
        /// <summary>
        /// Null unless the caller sets several values; the command wrapper then expands them into a
        /// list in place of the placeholder.
        /// </summary>
        private object[] m_values;

        /// <summary>
        /// Constructor
        /// </summary>
        public ParameterMultiValueWrapper(IDataParameter param) : base(param) { }

        #region IParameterValues Members

        /// <summary>
        /// Values property that returns an array of multiple values with this parameter
        /// </summary>
        public virtual object[] Values
        {
            get
            {
                return m_values;
            }
            set
            {
                m_values = value;
            }
        }

        #endregion
    }
}
