using System;

namespace TELVILIO.ReportingServices.DataExtension
{
    using System;
    using System.Data;
    using Microsoft.ReportingServices.DataProcessing;
    using IDataReader = System.Data.IDataReader;

    /// <summary>
    /// Base class of any derived data reader wrapper
    /// </summary>
    public class DataReaderWrapper : BaseDataWrapper, Microsoft.ReportingServices.DataProcessing.IDataReader
	{
		/// <summary>
		/// constructor
		/// </summary>
		public DataReaderWrapper(IDataReader underlyingReader)
			: base(underlyingReader) { }

		/// <summary>
		/// FieldCount property
		/// </summary>
		public virtual int FieldCount 
		{ 
			get 
			{ 
				return UnderlyingReader.FieldCount;
			} 
		}

		/// <summary>
		/// GetFieldType method
		/// </summary>
		public virtual Type GetFieldType(int fieldIndex)
		{
			return UnderlyingReader.GetFieldType(fieldIndex);
		}

		/// <summary>
		/// GetName method
		/// </summary>
		public virtual string GetName(int fieldIndex)
		{
			return UnderlyingReader.GetName(fieldIndex);
		}

		/// <summary>
		/// GetOrdinal method
		/// </summary>
		public virtual int GetOrdinal(string fieldName)
		{
			// A missing or null field name gives -1 instead of an exception.
			int idx = -1;
			if (fieldName != null)
			{
				try
				{
					idx = UnderlyingReader.GetOrdinal (fieldName);	
				}
				catch(IndexOutOfRangeException) 
				{
				}
			}
			return idx;
		}

		/// <summary>
		/// GetValue method
		/// </summary>
		public virtual object GetValue(int fieldIndex)
		{
            object value = UnderlyingReader.GetValue(fieldIndex);
            return value;
		}

		/// <summary>
		/// Read method
		/// </summary>
		public virtual bool Read()
		{
			// When the current result set runs out the reader moves on to the next one, so a later
			// Read can continue there.
			if (UnderlyingReader.Read()) 
			{
				return true;
			}
			UnderlyingReader.NextResult();
			return false;
		}
		/// <summary>
		/// Underlying Reader property
		/// </summary>
		public IDataReader UnderlyingReader 
		{ 
			get 
			{ 
				return (IDataReader)UnderlyingObject;
			} 
		}
	}
}
