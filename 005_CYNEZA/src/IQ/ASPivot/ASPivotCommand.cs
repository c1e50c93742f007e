using System;
using System.Collections;
using System.Xml;
using System.IO;
using Microsoft.AnalysisServices.AdomdClient;
using CYNEZA.Common.Utils;

using Microsoft.ReportingServices.DataProcessing;


namespace CYNEZA.IQ.ASPivot
{
	/// <summary>
	/// IDbCommand implementation. Runs an MDX statement or a query document
	/// against the connection and returns the result as a data reader.
	/// </summary>
	public class ASPivotCommand : IDbCommand
	{
		private ASPivotConnection m_connection;                                   // Owning connection
		private ASPivotTransaction m_txn;                                         // Transaction (not supported)
		private string m_cmdText;                                                 // Command text, including the comment block
		private AdomdCommand m_comm = new AdomdCommand();                         // Underlying ADOMD command
		/// <summary>
		/// Holds both caller-supplied parameters and those created from the command text; entries
		/// with a null or DBNull value are dropped before rebuilding and before MDX substitution.
		/// </summary>
		private ASPivotParameterCollection m_parameters = new ASPivotParameterCollection();

		public ASPivotCommand()
		{
		}

		public ASPivotCommand(ASPivotConnection connection)
		{
			m_connection = connection;
		}

		public ASPivotCommand(string cmdText)
		{
			m_cmdText = cmdText;
		}

		public ASPivotCommand(string cmdText, ASPivotConnection connection)
		{
			m_cmdText = cmdText;
			m_connection = connection;
		}

		public ASPivotCommand(string cmdText, ASPivotConnection connection, ASPivotTransaction txn)
		{
			m_cmdText = cmdText;
			m_connection = connection;
			m_txn = txn;
		}

		public void ClearParameters()
		{
			m_parameters.Clear();
		}

		string IDbCommand.CommandText
		{
			get { return m_cmdText; }
			set
			{
				m_cmdText = value;
				// The marker must appear after position 0, so text that begins with it takes the
				// else branch.
				if (m_cmdText != null && m_cmdText.IndexOf("QUERYDOCUMENT:") > 0)
				{
					ClearNullParameters();
					// Rebuilding happens only when the number of kept parameters differs from the
					// number of declarations in the comment block, so parameters that already have
					// values are not replaced.
					if (m_parameters.Count != ParameterCount && m_cmdText != null && m_cmdText != "" && m_cmdText.IndexOf('@') > 0)
					{
						CreateParameters();
					}
				}
				else
				{
					ClearNullParameters();
					if (m_cmdText != null && m_parameters.Count != ParameterCount && m_cmdText != "" && m_cmdText.IndexOf('@') > 0)
					{
						CreateParameters();
					}
				}
			}
		}

		// Removes parameters that have no value
		private void ClearNullParameters()
		{
			for (int x = m_parameters.Count - 1; x >= 0; x--)
			{
				IDataParameter p = (IDataParameter)m_parameters[x];
				if (p.Value == null || p.Value.GetType() == typeof(DBNull))
				{
					m_parameters.RemoveAt(x);
				}
			}
		}

		// Adds a parameter for each @name found after the comment block
		private void CreateParameters()
		{
			int index = 0;
			string name;
			while ((name = ParseParameter(ref index)) != null)
			{
				if (!m_parameters.Contains(name))
				{
					// A name that is already present keeps its existing entry, so the first
					// occurrence of a repeated @name wins.
					m_parameters.Add(new ASPivotParameter(name, ParseParameterDefault(name), true));
				}
			}
		}

		// Reads the default value of a parameter from the comment block
		private string ParseParameterDefault(string parameter)
		{
			bool withoutAt = false;
			int pos = m_cmdText.ToLower().IndexOf("parameter:@" + parameter.ToLower());
			if (pos < 0)
			{
				pos = m_cmdText.ToLower().IndexOf("parameter:" + parameter.ToLower());
				withoutAt = true;
			}
			if (pos < 0)
			{
				return null;
			}

			if (withoutAt)
			{
				// The extra 1 skips the single separator character after the name, e.g.
				// "parameter:@Year 2004" reads "2004" up to the next CR, LF or tab, and trailing
				// spaces are trimmed.
				pos += ("parameter:" + parameter).Length + 1;
			}
			else
			{
				pos += ("parameter:@" + parameter).Length + 1;
			}

			string defaultValue = "";
			while (pos < m_cmdText.Length && "\r\n\t".IndexOf(m_cmdText[pos]) < 0)
			{
				defaultValue += m_cmdText[pos];
				pos++;
			}
			if (defaultValue.Length == 0)
			{
				return null;
			}
			return defaultValue.TrimEnd();
		}

		// Number of parameter declarations inside the comment block
		private int ParameterCount
		{
			get
			{
				int count = 0;
				int pos = 0;
				int commentEnd = m_cmdText.ToLower().IndexOf("*/");
				while (pos >= 0)
				{
					pos = m_cmdText.ToLower().IndexOf("parameter:", pos);
					if (pos > commentEnd || pos < 0)
					{
						pos = -1;
					}
					else
					{
						// Stepping past the match start lets the next search find the following
						// declaration.
						pos++;
						count++;
					}
				}
				return count;
			}
		}

		// Returns the next @name after the comment block, or null if there is none
		private string ParseParameter(ref int index)
		{
			if (index < m_cmdText.IndexOf("*/"))
			{
				index = m_cmdText.IndexOf("*/");
			}
			index = m_cmdText.IndexOf('@', index);
			if (index < 0)
			{
				return null;
			}
			index++;

			string name = "";
			// Name characters are ASCII letters, digits and underscore, so "@Year)" yields "Year"
			// and leaves index on the ')'.
			while (index < m_cmdText.Length && "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_0123456789".IndexOf(m_cmdText[index]) >= 0)
			{
				name += m_cmdText[index];
				index++;
			}
			return name;
		}

		int IDbCommand.CommandTimeout
		{
			// The timeout is fixed at 0 and any assigned value is discarded.
			get { return 0; }
			set { }
		}

		CommandType IDbCommand.CommandType
		{
			get { return CommandType.Text; }
			set
			{
				if (value != CommandType.Text)
				{
					throw new NotSupportedException();
				}
			}
		}

		IDataParameterCollection IDbCommand.Parameters
		{
			get { return m_parameters; }
		}

		IDbTransaction IDbCommand.Transaction
		{
			get { return m_txn; }
			// Assigning any transaction type other than ASPivotTransaction throws an
			// InvalidCastException.
			set { m_txn = (ASPivotTransaction)value; }
		}

		void IDbCommand.Cancel()
		{
		}

		IDataParameter IDbCommand.CreateParameter()
		{
			return new ASPivotParameter();
		}

		IDataReader IDbCommand.ExecuteReader(CommandBehavior behavior)
		{
			try
			{
				int docStart = m_cmdText.ToUpper().IndexOf("QUERYDOCUMENT:");
				if (docStart > 0)
				{
					// Query document stored in the comment block
					CYNEZA.Olap.Investigator.CustomerName = "Example Licensee";
					CYNEZA.Olap.Investigator.LicenseKey = "YOUR-LICENSE-KEY";

					int docEnd = m_cmdText.IndexOf("*/");
					string docXml = m_cmdText.Substring(docStart + 14, docEnd - (docStart + 14));
					XmlDocument xmlDoc = new XmlDocument();
					// A null resolver stops the loader from fetching external entities or DTDs.
					xmlDoc.XmlResolver = null;
					TextReader docReader = new StringReader(docXml);
					xmlDoc.Load(docReader);

					CYNEZA.Olap.QueryDocument queryDoc = new CYNEZA.Olap.QueryDocument();
					CYNEZA.Olap.OlapDataSource dataSource = CYNEZA.Olap.OlapDataSource.SourceFromConnection(m_connection.GetASPivotConnection);
					// The data source list is shared document state; it is cleared so the
					// connection's source is the only one the query document can resolve.
					CYNEZA.DocModel.Document.ServerDataSources.Clear();
					CYNEZA.DocModel.Document.ServerDataSources.Add(dataSource.Name, dataSource);
					queryDoc.Load(xmlDoc, false, false);

					if (m_parameters != null && m_parameters.Count > 0)
					{
						SortedList macroParameters = new SortedList();
						foreach (IDataParameter p in m_parameters)
						{
							// Keys carry the @ prefix, and a name that is already present keeps
							// its first value.
							if (!macroParameters.ContainsKey("@" + p.ParameterName))
							{
								macroParameters.Add("@" + p.ParameterName, p.Value);
							}
						}
						((CYNEZA.Olap.Investigator)queryDoc.Table.DataSet).SetMacroParameters(macroParameters);
					}
					return new QueryDocumentDataReader(queryDoc, m_connection.Licensed);
				}

				// Plain MDX statement
				ASPivotDataReader reader = null;
				m_comm.Connection = m_connection.GetASPivotConnection;
				m_comm.CommandText = m_cmdText;

				ClearNullParameters();
				foreach (IDataParameter p in m_parameters)
				{
					// A declaration default that starts with a quote marks a string parameter, so
					// its value is quoted and inner quotes doubled, e.g. He said "hi" becomes "He
					// said ""hi""".
					if ((ParseParameterDefault(p.ParameterName) ?? "").StartsWith("\""))
					{
						m_comm.CommandText = m_comm.CommandText.Replace("@" + p.ParameterName, "\"" + ((string)p.Value).Replace("\"", "\"\"") + "\"");
					}
					else
					{
						// Values are cast to string, so a non-string value raises an
						// InvalidCastException, which is logged and rethrown.
						m_comm.CommandText = m_comm.CommandText.Replace("@" + p.ParameterName, (string)p.Value);
					}
				}

				// Strip the comment block
				int commentStart = m_comm.CommandText.IndexOf("/*");
				int commentEnd = m_comm.CommandText.IndexOf("*/");
				if (commentStart != -1 && commentEnd != -1)
				{
					m_comm.CommandText = m_comm.CommandText.Substring(commentEnd + 2);
				}

				CellSet cst = m_comm.ExecuteCellSet();

				// Read options from the comment block
				bool includeHierarchyNamesInFieldNames = false;
				bool includeIsTotalFlags = false;
				bool indentCaptions = false;
				bool pivotResults = true;
				if (commentStart >= 0 && commentEnd > 0)
				{
					TextReader optionReader = new StringReader(m_cmdText);
					string line;
					while ((line = optionReader.ReadLine()) != null && (line = line.Trim()) != "*/")
					{
						if (line.ToUpper().StartsWith("OPTIONS:"))
						{
							// Splitting "OPTIONS:true|false|true|false" on ':' and '|' puts the
							// four flags in elements 1 to 4, and bool.Parse throws on anything but
							// true or false.
							string[] options = line.Split(new char[] { ':', '|' });
							if (options.Length > 1)
							{
								includeHierarchyNamesInFieldNames = bool.Parse(options[1]);
							}
							if (options.Length > 2)
							{
								includeIsTotalFlags = bool.Parse(options[2]);
							}
							if (options.Length > 3)
							{
								indentCaptions = bool.Parse(options[3]);
							}
							if (options.Length > 4)
							{
								pivotResults = bool.Parse(options[4]);
							}
						}
					}
				}

				reader = new ASPivotDataReader(cst, m_connection.Licensed, includeHierarchyNamesInFieldNames,
					includeIsTotalFlags, indentCaptions, pivotResults);
				return reader;
			}
			catch (Exception ex)
			{
				// Every failure from either path is logged before it propagates to the caller.
				Logger.LogError(ex, CYNEZALogLevel.Error);
				throw ex;
			}
		}

		void IDisposable.Dispose()
		{
			// Only the underlying ADOMD command is disposed; the connection is left open.
			m_comm.Dispose();
		}
	}
}
