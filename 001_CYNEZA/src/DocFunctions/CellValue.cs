/*
 * Evaluates a document cell by finding a named data source in the document, asking it for a
 * "CellValue" with the cube name and extra arguments, and returning the answer as display text.
 * Numeric answers are reformatted with the stored format string, and other answers pass through
 * unchanged. Failures come back as message text rather than exceptions, so every return is a
 * string.
 */
using System;
using CYNEZA.DocModel;

namespace CYNEZA.DocFunctions {
    public class CellValue : Function {
        private Document m_document;
        private string m_datasourceName;
        private string m_cubeName;
        private string m_format;
        private string[] m_parms;
        private bool m_useParameters = true;

        public CellValue(Document document, string datasourceName, string cubeName, string format, bool useParameters, string[] parms ) {
            m_document = document;
            m_datasourceName = datasourceName;
            m_cubeName = cubeName;
            m_format = format;
            m_parms = parms;
            m_useParameters = useParameters;
        }

        public override object Evaluate() {
            // find datasource

            int i = m_document.DataSources.IndexOfKey(m_datasourceName);
            // A missing data source name is reported as text in the cell instead of throwing.
            if(i < 0) { 
                return "DataSource '" + m_datasourceName + "' was not found in the current section.";
            }
            IDataSource ds = m_document.DataSources.GetByIndex(i);
            // Argument layout handed to GetInfo: document parameters, the use-parameters flag, the
            // cube name, then the caller's arguments in order. With two extra arguments the array
            // has 5 slots, and indexes 3 and 4 hold them.
            object [] parms = new object[3 + m_parms.Length];
            parms[0] = m_document.Parameters;
            parms[1] = m_useParameters;
            parms[2] = m_cubeName;
            for(int ii = 0; ii <  m_parms.Length; ii++){
                parms[3+ii] = m_parms[ii];
            }
            
            string cellValue = ds.GetInfo("CellValue",parms);
            // A null answer is shown as the literal <NULL>.
            if (cellValue == null) return "<NULL>";

            double test;
            // Only text that parses as a double under the current culture is reformatted. For
            // example, "1234.5" with format "N2" gives "1,234.50" under an en-US culture.
            if (double.TryParse(cellValue, out test))
            {
                try
                {
                    try
                    {
                        cellValue = test.ToString(m_format);
                        // When the document flag is set, digits 1 to 9 become 0, so the layout
                        // stays but the value is hidden: "1,234.50" becomes "0,000.00".
                        if (m_document.Obfuscate)
                        {
                            cellValue = cellValue.Replace("1", "0")
                                    .Replace("2", "0")
                                    .Replace("3", "0")
                                    .Replace("4", "0")
                                    .Replace("5", "0")
                                    .Replace("6", "0")
                                    .Replace("7", "0")
                                    .Replace("8", "0")
                                    .Replace("9", "0");
                        }
                        return cellValue;
                    }
                    catch (Exception ex)
                    {
                        // An invalid format string leaves its exception message in cellValue, and
                        // the final return hands that message back.
                        cellValue = ex.Message;
                    }

                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            }
            else
            {
                return cellValue;
            }
            return cellValue;
        }

        public override Type ReturnType() {
            return typeof(string);
        }
    }
}
