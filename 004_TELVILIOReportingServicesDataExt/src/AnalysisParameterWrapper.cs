namespace TELVILIO.ReportingServices.DataExtension
{
    using System.Data;
    using Microsoft.ReportingServices.DataProcessing;
    using IDataParameter = System.Data.IDataParameter;

    /// <summary>
    /// Parameter wrapper class required to get Parameter object into the MDX
    /// </summary>
    public sealed class AnalysisParameterWrapper : ParameterWrapper
    {
        /// <summary>
        /// Wraps a provider parameter so it can be passed into the MDX.
        /// </summary>
        internal AnalysisParameterWrapper(IDataParameter param) : base(param) { }

        /// <summary>
        /// UnderlyingParameter property
        /// </summary>
        public IDataParameter UnderlyingParameter 
        { 
            get 
            { 
                return (IDataParameter)UnderlyingObject;
            } 
        }
    }
}
