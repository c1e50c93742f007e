/*
 * Describes one MDX function signature read from an XML element: the element's attributes set the
 * name, caption, return type, provider list and flags, and each child element becomes one
 * parameter specification, in document order. Load must run before Parameters,
 * PastePrototypeString or ToString are read, since only Load creates the parameter array. The two
 * string forms render the signature for pasting and for display, and switch to a "<<first>>.name"
 * layout for dot functions. The == operator compares return type and parameters only.
 */
using System;

using System.Xml;
using CYNEZA.DocModel;

namespace CYNEZA.Olap.Mdx2
{
	#region FunctionPrototype class
    internal class FunctionPrototype
	{
		private string m_name;
		private ReturnType m_returnType;
		private ParameterSpecification[] m_parms;
		private string m_caption;
        private string m_description;
        private string m_functionGroup;
        private bool m_dotFunction;
        /// <summary>
        /// Holds both the AS2K and SSAS tokens, so a prototype loaded without a provider attribute
        /// passes IsCompatibleWithSource for both of those source types.
        /// </summary>
        private string m_provider = "AS2K|SSAS";
		private bool m_visible = true;

		internal FunctionPrototype()
		{
            
		}	

		internal string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}


		internal ReturnType ReturnType
		{
			get
			{
				return m_returnType;
			}
			set
			{
				m_returnType = value;
			}
		}


		internal ParameterSpecification[] Parameters
		{
			get
			{
				return m_parms;
			}
		}

        internal bool DotFunction
        {
            get
            {
                return m_dotFunction;
            }
        }


		internal string Caption
		{
			get
			{
				// Falls back to the name when Load saw no caption attribute.
				if (m_caption != null)
					return m_caption;
				else
					return m_name;
			}
		}

        internal string FunctionGroup
        {
            get
            {
                return m_functionGroup;
            }
        }

        internal string Provider
        {
            get
            {
                return m_provider;
            }
        }


        internal string Description
        {
            get
            {
                return m_description;
            }
        }

        /// <summary>
        /// Matches by substring on the provider string. For example, "AS2K|SSAS" contains "SSAS",
        /// so MicrosoftAnalysisServices gives true, while SAP gives false. Source types not listed
        /// here give true.
        /// </summary>
        internal bool IsCompatibleWithSource(DataSourceType sourceType)
        {
            switch (sourceType)
            {
                case DataSourceType.AnalysisServices2000:
                    if (m_provider.IndexOf("AS2K") >= 0)
                        return true;
                    return false;
                case DataSourceType.MicrosoftAnalysisServices:
                    if (m_provider.IndexOf("SSAS") >= 0)
                        return true;
                    return false;
                case DataSourceType.SAP:
                    if (m_provider.IndexOf("SAP") >= 0)
                        return true;
                    return false;
                case DataSourceType.ApplixTM1:
                    if (m_provider.IndexOf("TM1") >= 0)
                        return true;
                    return false;
                case DataSourceType.SAS:
                    if (m_provider.IndexOf("SAS") >= 0)
                        return true;
                    return false;
                default:
                    return true;

            }
        }

        /// <summary>
        /// For a non-dot function named Foo with a required Set and an optional Numeric parameter,
        /// this yields "Foo(&lt;Set&gt;, [&lt;Numeric&gt;])". Dot functions put the first
        /// parameter's own ToString in double angle brackets before the name, then append each
        /// remaining parameter as "(Type)" or "([Type])".
        /// </summary>
        internal string PastePrototypeString
        {
            get
            {
                string retStr;
                int i;

                if (m_dotFunction)
                {
                    // Parameter 0 is the receiver of the dot form, so a dot function with no child
                    // elements makes this index throw.
                    retStr = "<<" + m_parms[0].ToString() + ">>." + m_name;

                    for (i = 1; i < m_parms.Length; i++)
                    {
                        if (m_parms[i].Optional)
                            retStr = retStr + "([" + m_parms[i].ReturnType.ToString() + "])";
                        else
                            retStr = retStr + "(" + m_parms[i].ReturnType.ToString() + ")";
                    }

                    return retStr;
                }
                

                retStr = m_name + "(";
                for (i = 0; i < m_parms.Length; i++)
                {
                    if (i > 0)
                    {
                        retStr += ", ";
                    }
                    if (m_parms[i].Optional)
                    {
                        retStr = retStr + "[<" + m_parms[i].ReturnType.ToString() + ">]";
                    }
                    else
                    {
                        retStr = retStr + "<" + m_parms[i].ReturnType.ToString() + ">";
                    }

                }
                retStr += ")";
                return retStr;
                

            }
        }

		internal bool Visible
		{
			get
			{
				return m_visible;
			}
		}

		
		// load from XML
		internal void Load(XmlElement parent)
		{

			// load the attributes of this node

			foreach (XmlAttribute a in parent.Attributes)
			{
				// Attributes not listed here are ignored. Enum.Parse and Boolean.Parse throw on
				// values they cannot parse.
				switch (a.Name)
				{
					case "name":
						m_name=a.Value;
						break;
					case "caption":
						m_caption=a.Value;
						break;
					case "returnType":
						m_returnType=(ReturnType)Enum.Parse(typeof(ReturnType), a.Value);
						break;
					case "dotFunction":
						m_dotFunction = Boolean.Parse(a.Value);
						break;
                    case "description":
                        m_description = a.Value;
                        break;
                    case "functionGroup":
                        m_functionGroup = a.Value;
                        break;
                    case "provider":
                        m_provider = a.Value;
                        break;
					case "visible":
						m_visible = Boolean.Parse(a.Value);
						break;
				}
			}

			// The array is sized from ChildNodes.Count, which counts every node type. The loop
			// below casts each child to XmlElement, so the array only lines up when every child is
			// an element.
			m_parms = new ParameterSpecification[parent.ChildNodes.Count];
			
            int i = 0;
			// add the child element nodes
			foreach (XmlElement child in parent.ChildNodes)
			{

				// The returnType, optional and recurrent attributes are required on each child: a
				// missing one leaves the indexer null and the read throws. The values and
				// description attributes are optional.
				ReturnType childReturnType=(ReturnType)Enum.Parse(typeof(ReturnType), child.Attributes["returnType"].Value);
				bool childOptional=Boolean.Parse(child.Attributes["optional"].Value);
				bool childRecurrent=Boolean.Parse(child.Attributes["recurrent"].Value);

				if (child.Attributes["values"] != null)
				{
				
					string childValues = child.Attributes["values"].Value;
					m_parms[i]=new ParameterSpecification(childReturnType, childOptional, childRecurrent, childValues);
				}
				else
				{	
					m_parms[i]=new ParameterSpecification(childReturnType, childOptional, childRecurrent);
				}

                if (child.Attributes["description"] != null)
                {
                    m_parms[i].Description = child.Attributes["description"].Value;
                }
				
				i++;

			}
		}

		
		/// <summary>
		/// Unlike the paste form, the non-dot form here leads with the function's return type and
		/// leaves out the angle brackets, as in "Numeric = Foo(Set, [Numeric])". The dot form
		/// matches PastePrototypeString exactly.
		/// </summary>
		public override string ToString()
		{
			string retStr;
			int i;
			
			if (m_dotFunction)
			{
				retStr = "<<" + m_parms[0].ToString() + ">>." + m_name;

				for (i = 1; i < m_parms.Length; i++)
				{
					if (m_parms[i].Optional)
						retStr = retStr + "([" + m_parms[i].ReturnType.ToString() + "])";
					else
						retStr = retStr + "(" + m_parms[i].ReturnType.ToString() + ")";
				}

				return retStr;
			}
			

			retStr = m_returnType.ToString() + " = " + m_name + "(";
			for (i=0; i < m_parms.Length; i++)
			{
				if (i!=0)
				{
					retStr += ", ";
				}
				if (m_parms[i].Optional)
				{
					retStr = retStr + "[" + m_parms[i].ReturnType.ToString() + "]";
				}
				else retStr += m_parms[i].ReturnType.ToString();

			}
			retStr += ")";
			return retStr;
		}


		/// <summary>
		/// The name, caption and provider are not compared, so two functions with different names
		/// but the same signature are equal. Each parameter pair is tested with
		/// ParameterSpecification's != operator. A null operand throws, since ReturnType is read at
		/// once.
		/// </summary>
		public static bool operator == (FunctionPrototype type1, FunctionPrototype type2)
		{
			if (type1.ReturnType != type2.ReturnType)
				return false;

			if (type1.Parameters.Length != type2.Parameters.Length)
				return false;

			for (int i=0; i < type1.Parameters.Length; i++)
			{
				if (type1.Parameters[i] != type2.Parameters[i])
					return false;
			}

			return true;
		}

		public static bool operator != (FunctionPrototype type1, FunctionPrototype type2)
		{
			if (type1 == type2)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Equals and GetHashCode keep the base reference behaviour, so they can disagree with ==
		/// above.
		/// </summary>
		public override bool Equals(object obj)
		{
			return base.Equals (obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}



	}
	#endregion
}
