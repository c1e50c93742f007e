/*
 * Describes one MDX function: its library, name, group, description, visibility and the array of
 * FunctionPrototype overloads it accepts. DotFunction, IsCompatibleWithSource and PastePrototype
 * all answer from the first prototype, so that entry stands for the whole function. AddPrototype
 * grows the array by copying it into a new array one slot larger.
 */
using CYNEZA.DocModel;

namespace CYNEZA.Olap.Mdx2
{
    internal class FunctionSpecification
    {
        
        #region Constructor
        internal FunctionSpecification(string library, string name, FunctionPrototype[] prototypes,
            string functionGroup, string description, bool visible)
        {
            m_library = library;
            m_name = name;
            m_prototypes = prototypes;
            m_functionGroup = functionGroup;
            m_description = description;
            m_visible = visible;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Read from the first prototype. A null array gives false here rather than an exception,
        /// while the other members that read m_prototypes[0] have no such check.
        /// </summary>
        internal bool DotFunction
        {
            get
            {
                if (m_prototypes == null)
                    return false;
                else
                    return m_prototypes[0].DotFunction;
            }
        }
        internal string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                m_description = value;
            }
        }

        internal string Name
        {
            get
            {
                return m_name;
            }
        }

        internal FunctionPrototype[] Prototypes
        {
            get
            {
                return m_prototypes;
            }
        }

        internal string Library
        {
            get
            {
                return m_library;
            }
            set
            {
                m_library = value;
            }
        }

        internal string FunctionGroup
        {
            get
            {
                return m_functionGroup;
            }
            set
            {
                m_functionGroup = value;
            }
        }

        internal bool Visible
        {
            get
            {
                return m_visible;
            }
            set
            {
                m_visible = value;
            }
        }

        #endregion

        #region Member Functions

        /// <summary>
        /// Copies the existing prototypes into an array one element longer and appends the new one
        /// last. Earlier indexes, including the first prototype that the other members rely on,
        /// keep their place. Duplicates are not checked; ContainsPrototype can be called first.
        /// </summary>
        internal void AddPrototype(FunctionPrototype prototype)
        {
            FunctionPrototype[] newPrototypes = new FunctionPrototype[m_prototypes.Length + 1];
            for (int i = 0; i < m_prototypes.Length; i++)
            {
                newPrototypes[i] = m_prototypes[i];
            }
            newPrototypes[newPrototypes.Length - 1] = prototype;
            m_prototypes = newPrototypes;
        }


        /// <summary>
        /// Compatibility is decided by the first prototype alone.
        /// </summary>
        internal bool IsCompatibleWithSource(DataSourceType source)
        {
            return m_prototypes[0].IsCompatibleWithSource(source);
        }

        /// <summary>
        /// Compares with ==, which is reference identity unless FunctionPrototype defines its own
        /// == operator.
        /// </summary>
        internal bool ContainsPrototype(FunctionPrototype prototype)
        {
            for (int i = 0; i < m_prototypes.Length; i++)
            {
                if (m_prototypes[i] == prototype)
                    return true;
            }

            return false;
        }
        
        /// <summary>
        /// Builds a pattern from the first prototype's parameters, with optional ones bracketed.
        /// For a dot function the first parameter goes before the dot and each remaining one is
        /// appended in its own parentheses: name F, a first parameter printing as X, then an
        /// optional parameter whose ReturnType prints as Number give &lt;&lt;X&gt;&gt;.F([Number]).
        /// Otherwise all parameters are listed with commas: a required String then an optional
        /// Number give F(&lt;String&gt;, [&lt;Number&gt;]).
        /// </summary>
        internal string PastePrototype
        {
            get
            {
                if (m_prototypes[0].DotFunction)
                {
                    string type = "<<" + m_prototypes[0].Parameters[0].ToString() + ">>" + "." + m_name;
                    for (int i = 1; i < m_prototypes[0].Parameters.Length; i++)
                    {
                        if (m_prototypes[0].Parameters[i].Optional)
                            type += "([" + m_prototypes[0].Parameters[i].ReturnType + "])";
                        else
                            type += "(" + m_prototypes[0].Parameters[i].ReturnType + ")";
                    }
                    return type;
                }

                string prototype = m_name + "(";
                for (int i = 0; i < m_prototypes[0].Parameters.Length; i++)
                {
                    if (i > 0)
                        prototype += ", ";

                    if (m_prototypes[0].Parameters[i].Optional)
                        prototype += "[<" + m_prototypes[0].Parameters[i].ReturnType + ">]";
                    else
                        prototype += "<" + m_prototypes[0].Parameters[i].ReturnType + ">";

                }
                prototype += ")";
                return prototype;
            }
        }

        public override string ToString()
        {
            return m_name;
        }
        #endregion

        #region Member Variables
        /// <summary>
        /// These two fields are internal, so other code in the assembly can read or replace the
        /// name and the prototype array directly without going through the properties.
        /// </summary>
        internal string m_name;
        internal FunctionPrototype[] m_prototypes;
        private string m_description;
        private string m_library = "Undeclared";
        private string m_functionGroup;
        private bool m_visible = true;
 
        #endregion

    }
}
