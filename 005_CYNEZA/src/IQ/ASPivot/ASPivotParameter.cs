using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.ReportingServices.DataProcessing;

namespace CYNEZA.IQ.ASPivot
{
	/// <summary>
	/// Summary description for ASPivotParameter.
	/// </summary>
	public class ASPivotParameter : IDataMultiValueParameter
	{
		/// <summary>
		/// m_value holds the single value. m_values holds the multi-value list, which takes
		/// priority when it is non-empty.
		/// </summary>
		private object m_value;
		private bool m_iqParameter = false;
		private string m_paramName = null;
		private object[] m_values = null;

		public ASPivotParameter()
		{
		}

		public ASPivotParameter(string parameterName, object value)
		{
			m_paramName = parameterName;
			m_value = value;
		}

		public ASPivotParameter(string parameterName, object value, bool iqParameter)
		{
			m_paramName = parameterName;
			m_value = value;
			m_iqParameter = iqParameter;
		}

		public bool IQParameter
		{
			get
			{
				return m_iqParameter;
			}
			set
			{
				m_iqParameter = value;
			}
		}

		#region IDataParameter Members

		string IDataParameter.ParameterName
		{
			get
			{
				return m_paramName;
			}
			set
			{
				m_paramName = value;
			}
		}

		object IDataParameter.Value
		{
			get
			{
				// A non-empty multi-value list is returned as one comma-and-space joined string
				// instead of m_value. For example, {1, 2} gives "1, 2".
				if (m_values != null && m_values.Length > 0)
				{
					string result = "";
					for (int i=0; i < m_values.Length; i++)
					{
						if (i > 0) result += ", ";
						result += m_values[i];
					}
					return result;
				}
				return m_value;
			}
			set
			{
				m_value = value;
			}
		}
		#endregion

		#region IDataMultiValueParameter Members
		object[] IDataMultiValueParameter.Values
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

	internal class ASPivotParameterCollection  : ArrayList, IDataParameterCollection, System.Collections.IEnumerable
	{
		/// <summary>
		/// An unknown name gives index -1, which the base ArrayList indexer rejects with an
		/// exception.
		/// </summary>
		public new object this[string index] 
		{
			get 
			{ 
				return this[IndexOfName(index)]; 
			} 
			set 
			{ 
				this[IndexOfName(index)] = value;    
			} 
		} 

		private int IndexOfName(string name)
		{
			for (int i = 0; i < this.Count; i++)
			{
				// Names are compared exactly, so the match is case-sensitive. Add keeps each name
				// once.
				if (((IDataParameter)this[i]).ParameterName == name)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Both Add overloads reject unnamed parameters so that lookup by name always has something
		/// to compare. A value that is not an IDataParameter fails on the cast. A parameter whose
		/// name is already held takes that entry's place, so the report's value replaces the
		/// default the command text gave.
		/// </summary>
		public override int Add(object value)
		{
			IDataParameter dataParameter = (IDataParameter)value;
				
			if (dataParameter.ParameterName == null)
				throw new ArgumentException("parameter must be named");

			int index = IndexOfName(dataParameter.ParameterName);
			if (index >= 0)
			{
				this[index] = dataParameter;
				return index;
			}
			return base.Add(dataParameter);
		}

		int IDataParameterCollection.Add(IDataParameter parameter)
		{
			return Add(parameter);
		}

		public bool Contains(string item)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (((IDataParameter)this[i]).ParameterName == item)
					return true;
			}
			return false;
		}
	}
}
