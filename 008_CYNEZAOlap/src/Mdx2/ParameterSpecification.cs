using System;

namespace CYNEZA.Olap.Mdx2
{
	/// <summary>
	/// One parameter of a function prototype, read from a parameter element of
	/// FunctionSpecifications.xml. A Constant parameter may list the words it accepts in values,
	/// separated by '|', as the provider attribute is.
	/// </summary>
	internal class ParameterSpecification
	{
		private ReturnType m_returnType;
		private bool m_optional;
		private bool m_recurrent;
		private string[] m_values;
		private string m_description;

		internal ParameterSpecification(ReturnType returnType, bool optional, bool recurrent)
		{
			m_returnType = returnType;
			m_optional = optional;
			m_recurrent = recurrent;
			m_values = new string[0];
		}

		internal ParameterSpecification(ReturnType returnType, bool optional, bool recurrent, string values)
			: this(returnType, optional, recurrent)
		{
			m_values = values.Split('|');
		}

		internal ReturnType ReturnType
		{
			get { return m_returnType; }
		}

		internal bool Optional
		{
			get { return m_optional; }
		}

		internal bool Recurrent
		{
			get { return m_recurrent; }
		}

		internal string Description
		{
			get { return m_description; }
			set { m_description = value; }
		}

		/// <summary>
		/// True when value is one of the listed words; MDX words match in any letter case.
		/// </summary>
		internal bool IsValue(string value)
		{
			for (int i = 0; i < m_values.Length; i++)
			{
				if (string.Compare(m_values[i].Trim(), value, true) == 0)
					return true;
			}
			return false;
		}

		public override string ToString()
		{
			return m_returnType.ToString();
		}
	}
}
