/*
 * Adapts an ADOMD.NET connection to the OlapDataSource contract used by investigators and
 * selection trees. The Connection property is the single gateway: it resolves masked credentials,
 * lazily opens the connection, and on failure either re-prompts the user or throws, and most
 * queries go through it. Metadata arrives either from the client object model (cubes, dimensions,
 * hierarchies, members) or from schema rowsets read by fixed column index, with separate
 * restriction layouts for the DataSourceType.SAP branch. Save and Load move the connection details
 * to and from a document element, and Close drops the connection together with the cached cube
 * definition and measure-group captions.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using System.Xml;
using ADODB;
using MSDASC;
using Microsoft.AnalysisServices.AdomdClient;
using CYNEZA.DocModel;
using CYNEZA.License;
using CYNEZA.Olap.Tools;
using CYNEZA.Olap.InvestigatorInternals;
using CYNEZA.Olap.DataSourceService;
using CYNEZA.Common.Utils;

namespace CYNEZA.Olap
{
	/// <summary>
	/// Many methods branch on SourceType. MicrosoftAnalysisServices enables attribute hierarchies,
	/// measure groups and display folders, and DataSourceType.SAP uses its own schema-rowset
	/// restriction and column layouts.
	/// </summary>
	public class AdomdDataSource : OlapDataSource
	{
		#region Fields

		/// <summary>
		/// Created lazily by the Connection getter, or supplied by the constructor. Close sets it
		/// back to null so the next access rebuilds it.
		/// </summary>
		AdomdConnection m_connection = null;
		/// <summary>
		/// Static, so it is shared by every instance. Once the user declines to reconnect, every
		/// later Connection access on any data source throws DatasourceException(true), and nothing
		/// shown here sets it back to false.
		/// </summary>
		static bool m_ignoreConnectionErrors = false;
		/// <summary>
		/// Set only through the CubeDef property and cleared by Close; nothing else here reads it.
		/// </summary>
		CubeDef m_cubedef = null;
		/// <summary>
		/// Cache mapping a measure-group name to its caption, filled on first use by
		/// GetMeasureGroupCaptions and cleared by Close.
		/// </summary>
		System.Collections.SortedList m_measureGroupCaptions = null;
		/// <summary>
		/// Guards LoadLevel's single automatic retry after an exception; see the catch block there.
		/// </summary>
		bool m_errorRecursion = false;

		#endregion

		#region Constructors

		public AdomdDataSource()  : base()
		{
		}

		/// <summary>
		/// Only stores the string; the connection is opened on the first Connection access.
		/// </summary>
		public AdomdDataSource(string connectionString) : base()
		{
			this.m_connectionString = connectionString;
		}

		/// <summary>
		/// Adopts an existing connection and copies its connection string so Save and reconnect
		/// prompts see the same details. If the connection is closed, the Connection getter reopens
		/// it on first use.
		/// </summary>
		public AdomdDataSource(AdomdConnection connection) : base()
		{
			this.m_connection = connection;
			this.m_connectionString = this.m_connection.ConnectionString;
		}

		#endregion
				
		#region Properties

		public CubeDef CubeDef
		{
			get { return m_cubedef; }
			set { m_cubedef = value; }
		}

		public AdomdConnection Connection
		{
			// Every access runs this logic, so a dropped or closed connection is repaired whenever
			// any method next goes through Connection.
			get
			{
				// Set after the user chose to continue without a connection, and checked first so
				// no further dialogs appear.
				if (m_ignoreConnectionErrors)
				{
					throw new DatasourceException(true);
				}
				else
				{
					if (this.SourceType == DataSourceType.SAP)
					{
						throw new Exception("SAP Data source is not supported in this release.");
					}
					else
					{
				if (this.SourceType != DataSourceType.SAP)
				{
					// Credential handling runs only when a new or reopened connection is about to
					// be made, never while an open connection is reused.
					if (this.m_connection == null || this.m_connection.State != ConnectionState.Open)
					{
						// Obtain the current connection string.
						ConnectionStringHelper csh = new ConnectionStringHelper(this.ConnectionString);

						// If this is not an integrated connection, ensure any credentials
						// are valid and decrypted.
						if (csh.GetValue("integrated security") == null)
						{
							// A user id or password beginning with "*" is treated as masked and
							// must be replaced before connecting. Integrated-security strings skip
							// this check entirely.
							if ((csh.GetValue("user id") != null && csh.GetValue("user id").StartsWith("*")) ||
								(csh.GetValue("password") != null && csh.GetValue("password").StartsWith("*")))
							{
										// The cache is keyed by the connection string as it stands
										// before substitution, which is the same key
										// SetCredentials uses below.
										Credentials cred = InvestigatorInternals.CredentialCache.GetCredentials(this.ConnectionString);
								if (cred != null)
								{
									// Got credentials, lets use them
									csh.SetValue("user id", cred.UserName);
									// Substitution edits only the helper; the real connection
									// string changes at the assignment after this block.
									csh.SetValue("password", cred.Password);
								}
								else
								{
									//Prompt user
									AuthenticationDialog ad = new AuthenticationDialog(csh.GetValue("user id"), csh.GetValue("password"));

									// If the dialog is cancelled, the helper keeps the masked
									// values and they are written back unchanged.
									if (ad.ShowDialog() == DialogResult.OK)
									{
												InvestigatorInternals.CredentialCache.SetCredentials(this.ConnectionString, ad.UserName, ad.Password);
										csh.SetValue("user id", ad.UserName);
										csh.SetValue("password", ad.Password);
									}
								}

								// Persists the substituted credentials into ConnectionString, so
								// Save and later connections use them from now on.
								this.ConnectionString = csh.ConnectionString;
							}
						}
					}
				}

						// If there is no connection currently, open one, and
						// if necessary get or set the datasource server details.
						if (this.m_connection == null)
						{
							// Works on a local copy so the locale suffix below reaches the live
							// connection but never the stored m_connectionString.
							string connectionString = this.ConnectionString;

							// If a Culture Info has been specified, apply it to the connection.
							if (OlapDataSource.Culture != null)
									connectionString += "; Locale Identifier=" + OlapDataSource.Culture.LCID.ToString();

							// Create the connection.
							m_connection = new AdomdConnection(connectionString);

							// Declared here because it is first needed only in the failure path
							// below.
							ConnectionStringHelper csh;
						
							// Attempt to open the connection.
							try
							{
								// A failure here, or the empty-cube check just after it, both land
								// in the same catch and so go through the same reconnect prompt.
								m_connection.Open();

								// Check for cubes.
								if (m_connection.Cubes.Count == 0)
								{
									// A database that opens but has no cubes is treated as a
									// connection failure.
									throw new Exception("There are no cubes in the database");
								}
							}
							catch (Exception ex)
							{
								// m_allowMessageBox comes from Load. Without it, or once errors
								// are being ignored, the original exception is rethrown to the
								// caller.
								if (this.m_allowMessageBox && !m_ignoreConnectionErrors)
								{
									// Determine whether we are able to re-prompt for a connection string.
									// If this is a server datasource, we cannot, otherwise show a message
									// box and allow the user to choose how to proceed.
									csh = new ConnectionStringHelper(connectionString);

									// "Yes" offers a reconnect; "No" switches every instance into
									// ignore mode and throws.
									if (MessageBox.Show("A problem occurred whilst attempting to open the datasource.\nThe server or database may be unavailable or have moved.\nWould you like to try and re-connect?\n\nThe error message was:\n\n" + ex.Message, "Elralia", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
									{
										// Server-managed sources cannot be re-pointed locally, so
										// they fall through to leave m_connection null and the
										// getter returns null.
										if (!this.IsServerDataSource)
										{
											try
											{
												// A null result means the user cancelled the
												// connection dialog; the new connection string is
												// kept only after the new connection opens.
												csh = csh.ShowConnectionDialog();

												if (csh != null)
												{
													// Try and open the connection.
													m_connection = new AdomdConnection(csh.ConnectionString);

													// Opened before m_connectionString is overwritten,
													// so a failed attempt leaves the stored string
													// unchanged.
													m_connection.Open();

													// Store the new details.
													m_connectionString = csh.ConnectionString;
												}
											}
											catch (Exception e)
											{
												// Any failure of the reconnect attempt is reported
												// and results in a null connection being returned.
												MessageBox.Show("The attempt to re-connect has failed\nThe error message was\n\n" + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
												m_connection = null;
											}
											// Returns directly from inside the getter, whatever
											// the outcome of the reconnect attempt.
											return m_connection;
										}

										// Unable to handle - server datasource.
										m_connection = null;
									}
									else
									{
										// User wants to proceed without a connection.
										m_connection = null;
										// Setting the static flag before throwing makes the next
										// access on any instance throw at the top of the getter
										// instead of showing another dialog.
										m_ignoreConnectionErrors = true;
										throw new DatasourceException(true);
									}
								}
								else
								{
									// Cannot show message box - throw the exception on up.
									throw ex;
								}
							}
						}
						else if(m_connection.State == ConnectionState.Closed)
						{
							// Reopens an existing connection object that was closed; any other
							// state is returned as it is.
							m_connection.Open();
						}
					}
				}

				return m_connection;
			}
		}

		public override string ConnectionString
		{
			// Exposes the stored string without the locale suffix that the Connection getter
			// appends.
			get { return m_connectionString; }
			set { m_connectionString = value; }
		}

		#endregion
		#region Public Methods

		public override Investigator GetInvestigator()
		{
			// The investigator keeps a reference back to this data source and issues its metadata
			// and member requests through it.
			AdomdInvestigator investigator = new AdomdInvestigator();
			investigator.DataSource = this;

			return investigator;
		}

		public override string[] Cubes
		{
			get 
			{
				// Two passes: the first counts cube names not starting with "$" to size the array,
				// and the second fills it. For example, cubes "Sales" and "$Time" give an array
				// holding just "Sales".
				int valid = 0;

				for (int cube = 0; cube < Connection.Cubes.Count; cube++)
					if (Connection.Cubes[cube].Name.Substring(0,1) != "$")
						valid++;

				string[] cubes = new string[valid];

				valid=0;

				for (int cube = 0; cube < Connection.Cubes.Count; cube++)
					if (Connection.Cubes[cube].Name.Substring(0,1) != "$")
					{
						cubes[valid] = Connection.Cubes[cube].Name;
						valid++;
					}

				return cubes;
			}
		}

		public override void Close()
		{
			// Safe to call repeatedly; a second call finds m_connection null and returns
			// immediately.
			if (m_connection == null) return;

			if (m_connection.State == ConnectionState.Open)
			{
				m_connection.Close();
			}

			// Dropping the caches as well makes the next use of the data source rebuild them
			// against a fresh connection.
			m_connection = null;
			m_cubedef = null;
			m_measureGroupCaptions = null;
		}

		public override DialogResult ShowDialog()
		{
			// A server data source's connection details are managed elsewhere, so editing is
			// refused before any dialog opens.
			if (IsServerDataSource)
			{
				MessageBox.Show("The data source '" + this.Name + "' is a server data source and cannot be edited.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return DialogResult.Cancel;
			}

			// Uses the OLE DB Data Link dialog on an ADODB connection that is only a holder for
			// the connection string; no ADODB connection is opened here.
			DataLinks dl = new DataLinksClass();
			ADODB.Connection conn = new ADODB.ConnectionClass();

			conn = new ADODB.ConnectionClass();

			conn.ConnectionString = this.m_connectionString;

			object o = conn;

			try
			{	
				// PromptEdit returns true when the user confirms; the edited string is read back
				// from the same connection object.
				if ((bool)dl.PromptEdit(ref o))
				{
					this.m_connectionString = conn.ConnectionString;
					return DialogResult.OK;
				}
				else
				{
					// This block will reset the connection string...
					// Principal use case: client subsequently attempts to save doc whilst server remains unavailable.
					conn.ConnectionString = this.m_connectionString;
					// Cancel leaves m_connectionString untouched.
					return DialogResult.Cancel;
				}
			}
			catch (Exception ex)
			{
				// Editing throws when the stored string's provider cannot be loaded; the user is
				// then offered a new-connection dialog instead.
				MessageBox.Show("Elralia was unable to open the default Olap provider, please select a valid provider.\nThe message was - " + ex.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				object newConn = dl.PromptNew();
				// A null result means the user cancelled the new-connection dialog.
				if (newConn == null)
					return DialogResult.Cancel;
				this.m_connectionString = ((ADODB.Connection)newConn).ConnectionString;
				return DialogResult.OK;
			}
		}

		/// <summary>True when the connection is (or can be) open.</summary>
		protected override bool HasConnection
		{
			// Reading Connection may open the connection, show dialogs or throw, so this check has
			// side effects.
			get { return Connection != null; }
		}

		/// <summary>The formatted value of the first cell of an MDX query's result.</summary>
		protected override string FormattedValue(string query)
		{
			// Assumes the query returns at least one cell; cellSet[0] is the first cell in the
			// result's ordinal order.
			AdomdCommand command = new AdomdCommand(query, this.Connection);
			CellSet cellSet = (CellSet)command.Execute();
			return cellSet[0].FormattedValue;
		}

		public override bool SetInfo(string request, object[] parms)
		{
			// Always returns false; no request is handled by this data source.
			return false;
		}

		public override bool IsDimensionReadWrite(string cubeName, string dimensionUniqueName)
		{
			// Dimension lookup needs the plain name, so every bracket is stripped: "[Product]"
			// becomes "Product". Uses m_connection directly, so the connection must already be
			// open.
			return (bool)m_connection.Cubes[cubeName].Dimensions[dimensionUniqueName.Replace("[", "").Replace("]", "")].Properties["IS_READWRITE"].Value;
		}

		#endregion
		#region Private Methods

		public override XmlElement Save(XmlElement parent)
		{
			XmlElement adomdDataSource;

			// The element is named after the runtime type's full name and appended as the parent's
			// last child.
			adomdDataSource = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(adomdDataSource, parent.LastChild);

			ConnectionStringHelper csh = new ConnectionStringHelper(this.ConnectionString);

			// The connection string is always written, through the helper's SaveConnectionString
			// form; the other attributes appear only when they differ from their defaults.
			adomdDataSource.SetAttribute("connectionString", csh.SaveConnectionString);
			if (m_name != null && m_name.Length > 0)
				adomdDataSource.SetAttribute("name", m_name);

			// Written after connectionString. Load handles attributes in document order, so the
			// server lookup triggered by serverId overrides the stored string.
			if (m_serverId != Guid.Empty)
				adomdDataSource.SetAttribute("serverId", this.ServerId.ToString());

			if (this.Location != SourceLocation.Local)
				adomdDataSource.SetAttribute("location", this.Location.ToString());

			if (this.Url != null)
				adomdDataSource.SetAttribute("url", this.Url);

			if (this.RSName != null)
				adomdDataSource.SetAttribute("rsName", this.RSName);

			return adomdDataSource;
		}

		public override void Load(XmlElement parent, string version, bool allowMessageBox)
		{
			//Store allowMessageBox for access by Connection property.
			this.m_allowMessageBox = allowMessageBox;

			// Unrecognised attributes are ignored, and whichever attribute comes later wins. That
			// is why Save writes serverId after connectionString.
			foreach (XmlAttribute o in parent.Attributes)
			{
				switch (o.Name)
				{
					case "name":
						this.m_name = o.Value;
						break;
					case "connectionString":
						this.m_connectionString = o.Value;
						break;
					case "serverId":
						this.m_serverId = new Guid(o.Value);

						// Load the connection string corresponding to the server GUID - it may have changed!
						// If no datasource server URL has been specified, ignore this process.
						if (UI.InvestigatorOptions.GetInstance().ElraliaServerUrl != null)
						{
							DataSourceServer dsv = new DataSourceServer();
							// Calls the service as the current Windows user.
							dsv.Credentials = System.Net.CredentialCache.DefaultCredentials;
							dsv.Url = UI.InvestigatorOptions.GetInstance().ElraliaServerUrl + "/DataSourceService.asmx";

							try
							{
								string connectionStr;
								connectionStr = dsv.GetConnection(this.m_serverId);

								// Store the ConnectionString.
								if (connectionStr != null && connectionStr != this.m_connectionString)
								{
									this.m_connectionString = connectionStr;
								}
							}
							catch
							{
								// Any failure of the service call is swallowed; the warning
								// appears only when message boxes are allowed.
								if (allowMessageBox)
								{
									MessageBox.Show("A problem occurred connecting to the datasource server.\nElralia will proceed using the datasource details stored in the document", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
								}
							}
						}
						break;
					case "location":
						// Enum.Parse throws on an unknown location name, which ends loading of the
						// remaining attributes.
						this.Location = (SourceLocation)System.Enum.Parse(typeof(SourceLocation), o.Value);
						break;
					case "url":
						this.Url = o.Value;
						break;
					case "rsName":
						this.RSName = o.Value;
						break;
				}
			}
		}

		/// <summary>
		/// Returns a count of the child members.
		/// </summary>
		/// <param name="memberUniqueName"></param>
		/// <returns></returns>
		public override int GetChildCount(string cube, string memberUniqueName)
		{
			AdomdCommand cmd;
			CellSet cs;

			try
			{
				// Uses m_connection directly rather than Connection, so the connection must
				// already be open.
				cmd = m_connection.CreateCommand();

				// Builds a calculated member that counts the member's children. The
				// non-MicrosoftAnalysisServices form quotes the expression, uses COUNT, and adds
				// an empty row axis.
				if (SourceType == DataSourceType.MicrosoftAnalysisServices)
					cmd.CommandText = "WITH MEMBER " + memberUniqueName + ".[ChildCount] AS " + memberUniqueName + ".Children.Count SELECT " + memberUniqueName + ".[ChildCount] ON COLUMNS FROM [" + cube + "]"; 
				else
					cmd.CommandText = "WITH MEMBER " + memberUniqueName + ".[ChildCount] AS 'COUNT(" + memberUniqueName + ".Children)' SELECT {" + memberUniqueName + ".[ChildCount]} ON COLUMNS, {} ON ROWS FROM [" + cube + "]";

				cs = cmd.ExecuteCellSet();

				// The single cell's value is parsed from its text form.
				int count = Int32.Parse(cs.Cells[0].Value.ToString());
				cmd.Dispose();

				return count;
			}
			catch
			{
				// Any failure, including an unknown member or a non-numeric cell, reports zero
				// children.
				return 0;
			}
		}

		public override string GetDefaultMember(string cube, string dimensionUniqueName, string hierarchyUniqueName, bool doClose)
		{
			Dimension ndim = null;

			// The dimension is matched on its exact unique name, brackets included; no match
			// returns null.
			foreach (Dimension dim in this.Connection.Cubes[cube].Dimensions)
			{
				if (dim.UniqueName == dimensionUniqueName)
				{
					ndim = dim;
					break;
				}
			}

			if (ndim == null)
			{
				// Could not find the dimension.
				return null;
			}

			// Then find the hierarchy unique name; we
			// always default to the standalone hierarchy.
			Microsoft.AnalysisServices.AdomdClient.Hierarchy hier = null;

			// Attribute hierarchies are tried first only for MicrosoftAnalysisServices; other
			// sources search only the user hierarchies.
			if (this.SourceType == DataSourceType.MicrosoftAnalysisServices)
			{
				foreach (Microsoft.AnalysisServices.AdomdClient.Hierarchy attributeHier in ndim.AttributeHierarchies)
				{
					if (attributeHier.UniqueName == hierarchyUniqueName)
					{
						hier = attributeHier;
						break;
					}
				}
			}

			if (hier == null)
			{
				// We couldn't find the attribute hierarchy within the dimension,
				// now we look for the dimensional heirarchy.
				foreach (Microsoft.AnalysisServices.AdomdClient.Hierarchy dimHier in ndim.Hierarchies)
				{
					if (dimHier.UniqueName == hierarchyUniqueName)
					{
						hier = dimHier;
						break;
					}
				}
			}

			if (hier != null)
				return hier.DefaultMember;

			return null;
		}

		public override string GetDisplayFolder(string cube, string dimensionUniqueName, string hierarchyUniqueName)
		{
			// Display folders are read only for MicrosoftAnalysisServices; every other source gets
			// an empty string.
			if (this.SourceType != DataSourceType.MicrosoftAnalysisServices)
				return "";

			try
			{
				// Strips the outer brackets. For example, "[Date]" becomes "Date".
				string dimensionName = dimensionUniqueName.Substring(1, dimensionUniqueName.Length - 2);
				string hierarchyName;

				// Takes the part after "[Date]." without its brackets. For example,
				// "[Date].[Year]" (length 13) gives Substring(8, 13 - 6 - 3 = 4), which is "Year".
				// A hierarchy name no longer than the dimension name is used as it stands.
				if (dimensionUniqueName.Length < hierarchyUniqueName.Length)
					hierarchyName = hierarchyUniqueName.Substring(dimensionUniqueName.Length + 2, hierarchyUniqueName.Length - dimensionUniqueName.Length - 3);
				else
					hierarchyName = hierarchyUniqueName;

				return m_connection.Cubes[cube].Dimensions[dimensionName].Hierarchies[hierarchyName].DisplayFolder;
			}
			catch
			{
				// Any lookup or substring failure yields an empty folder.
				return "";
			}
		}

		public override string GetDefaultHierarchy(string cube, string dimensionUniqueName)
		{
			// Strips every bracket to get the plain dimension name, then returns the dimension's
			// DEFAULT_HIERARCHY property as text. The connection must already be open.
			return (m_connection.Cubes[cube].Dimensions[dimensionUniqueName.Replace("[", "").Replace("]", "")].Properties["DEFAULT_HIERARCHY"].Value.ToString());
		}

		public DataTable GetMeasureGroupDimensions(string cube)
		{
			// Restricts the schema rowset to the given cube (the third restriction slot); catalog
			// and schema are left unrestricted.
			object[] restrictions = {null, null, cube};

			DataSet ds = this.Connection.GetSchemaDataSet(AdomdSchemaGuid.MeasureGroupDimensions, restrictions);
			return ds.Tables[0];
		}

		public DataTable GetMeasureGroups(string cube)
		{
			object[] restrictions = {null, null, cube};

			// Uses m_connection directly, so a prior Connection access must have opened it.
			// GetMeasureGroupCaptions reads columns 3 and 6 of this table.
			DataSet ds = m_connection.GetSchemaDataSet(AdomdSchemaGuid.MeasureGroups, restrictions);
			return ds.Tables[0];
		}

		public override bool MemberExists(string cube, string memberUniqueName)
		{
			object[] restrictions;

			// The two restriction layouts place the cube and member unique name in different
			// slots.
			if(SourceType == DataSourceType.SAP)
			{
				restrictions =  new object[] {null, cube, null, null, null, null, memberUniqueName, null};
			}
			else
			{
				restrictions = new object[] {null, null, cube, null, null, null, null, null, memberUniqueName};
			}
			// CATALOG_NAME
			// SCHEMA_NAME
			// CUBE_NAME
			// DIMENSION_UNIQUE_NAME
			// HIERARCHY_UNIQUE_NAME
			// LEVEL_UNIQUE_NAME
			// LEVEL_NUMBER
			// MEMBER_UNIQUE_NAME

			try
			{
				DataSet ds = this.Connection.GetSchemaDataSet(AdomdSchemaGuid.Members, restrictions);
				DataTable dt = ds.Tables[0];

				// Any matching row counts as existing; a query error also returns false.
				if (dt.Rows.Count > 0)
					return true;

				return false;
			}
			catch
			{
				return false;
			}
		}

		public override SortedList GetMemberProperties(string cube, string uniqueName)
		{
			// Member properties for dropdown parameters.
			int defaultmemberIndex = uniqueName.ToLower().IndexOf(".defaultmember");
			// A match at index 0 is not treated as a default-member reference.
			if (defaultmemberIndex > 0)
			{
				//dropdown parameter. Use default member from database
				//set the "uniqueName" as the defaulthierarchy of the default member
				string dim_name = uniqueName.Substring(0,defaultmemberIndex);
				string hie_name = GetDefaultHierarchy(cube, dim_name);
				uniqueName = GetDefaultMember(cube, dim_name, hie_name, true);
			}

			object[] restrictions;

			if (this.SourceType == DataSourceType.SAP)
				restrictions = new object[] {null, cube, null, null, null, null, uniqueName, null};
			else
				restrictions = new object[] {null, null, cube, null, null, null, null, null, uniqueName};
			// CATALOG_NAME
			// SCHEMA_NAME
			// CUBE_NAME
			// DIMENSION_UNIQUE_NAME
			// HIERARCHY_UNIQUE_NAME
			// LEVEL_UNIQUE_NAME
			// LEVEL_NUMBER
			// MEMBER_UNIQUE_NAME

			SortedList sortedList = new SortedList();

			try
			{
				DataSet ds = this.Connection.GetSchemaDataSet(AdomdSchemaGuid.Members, restrictions);
				DataTable dt = ds.Tables[0];

				if (dt.Rows.Count > 0)
				{
					// Only the first matching row is read, with one entry per column.
					for (int i = 0; i < dt.Columns.Count; i++)
					{
						string memberProperty = dt.Columns[i].Caption;
						string memberValue = dt.Rows[0].ItemArray.GetValue(i).ToString();
						sortedList.Add(memberProperty, memberValue);
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are swallowed. A failure part-way, such as a duplicate column caption in
				// Add, returns the entries added so far.
				ex.ToString();
			}
			return sortedList;
		}

		public override string ToString()
		{
			return this.Name;
		}

		public override SortedList GetLevelProperties(SelectionLevel level)
		{
			SortedList listOfProperties = new SortedList();

			try
			{
				object[] restrictions;

				// CATALOG_NAME
				// SCHEMA_NAME
				// CUBE_NAME
				// DIMENSION_UNIQUE_NAME
				// HIERARCHY_UNIQUE_NAME
				// LEVEL_UNIQUE_NAME

				if (this.SourceType == DataSourceType.SAP)
				{
					// The DataTypeSource.SAP layout has no SCHEMA_NAME slot, so the cube moves to
					// the second position; property names (column 8) also lose their brackets
					// here.
					restrictions = new object[] { null, level.Dimension.Investigator.Cube, 
						level.Dimension.DimensionUniqueName, level.Dimension.HierarchyUniqueName, 
						level.UniqueName };

					DataSet ds = m_connection.GetSchemaDataSet(AdomdSchemaGuid.MemberProperties, restrictions);
					DataTable dt = ds.Tables[0];

					for (int i = 0; i < dt.Rows.Count; i++)
					{
						string memberProperty = dt.Rows[i].ItemArray.GetValue(8).ToString().Replace("[", "").Replace("]", "");
						string memberValue = dt.Rows[i].ItemArray.GetValue(9).ToString();
						listOfProperties.Add(memberProperty, memberValue);
					}
				}
				else
				{
					restrictions = new object[] { null, null, level.Dimension.Investigator.Cube,
						level.Dimension.DimensionUniqueName, level.Dimension.HierarchyUniqueName,
						level.UniqueName };

					// Invoke Schema handler.
					DataSet ds = m_connection.GetSchemaDataSet(AdomdSchemaGuid.MemberProperties, restrictions);
					DataTable dt = ds.Tables[0];

					// Add property handler, OLE DB method is to return all, so have to filter
					for (int i = 0; i < dt.Rows.Count; i++)
					{
						// Column 23 is cast to bool and treated as the visible flag; invisible
						// properties are skipped.
						if ((bool)dt.Rows[i].ItemArray.GetValue(23)) // Property is marked visible.
						{
							string memberProperty = dt.Rows[i].ItemArray.GetValue(8).ToString();
							string memberValue = dt.Rows[i].ItemArray.GetValue(9).ToString();
							listOfProperties.Add(memberProperty, memberValue);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Failures are logged as warnings and the properties gathered so far are returned.
				Logger.LogError(ex, CYNEZALogLevel.Warning);
			}

			return listOfProperties;
		}

		/// <summary>
		/// Gets all catalogs contained by connection's data source.
		/// </summary>
		/// <returns></returns>
		public ArrayList GetCatalogs()
		{
			ArrayList list = new ArrayList();

			// CATALOG_NAME (String)
			 
			object[] restrictions = new object[] { null };

			DataSet ds = this.Connection.GetSchemaDataSet(AdomdSchemaGuid.Catalogs, restrictions);

			DataTable dt = ds.Tables[0];

			for (int i = 0; i < dt.Rows.Count; i++)
				list.Add(dt.Rows[i].ItemArray[0].ToString());

			return list;
		}

		/// <summary>
		/// Returns a list of Selection Level Objects for a tree
		/// </summary>
		/// <param name="tree"></param>
		/// <returns></returns>
		public override ArrayList GetLevels(SelectionTree tree)
		{
			if (this.SourceType == DataSourceType.SAP)
			{
				ArrayList list = new ArrayList();

				object[] restrictions;

				// CATALOG_NAME
				// SCHEMA_NAME
				// CUBE_NAME
				// DIMENSION_UNIQUE_NAME
				// HIERARCHY_UNIQUE_NAME
				// LEVEL_UNIQUE_NAME (String),
				// LEVEL_CAPTION (String)
				// LEVEL_NUMBER(Integer),
				// LEVEL_NAME (String),
				// LEVEL_DESCRIPTION (String),
				// LEVEL_GUID (String)
				// LEVEL_CAPTION (String)
				// LEVEL_ORIGIN(Short)
				// LEVEL_DBMS_TYPE(Short)
				// LEVEL_CARDINALITY (integer)
				// LEVEL_TYPE (long)
				// LEVEL_NAMESQL_COLUMN_NAME (String)
				// LEVEL_NAMESQL_TABLE_NAME (String)
				// LEVEL_KEYSQL_COLUMN_NAME (String)
				// LEVEL_KEYSQL_TABLE_NAME (String)
				// LEVEL_UNIQUENESS_RULE (short)
				// LEVEL_TABLE_JOIN (short)
				// LEVEL_VALUESQL_COLUMN_NAME (String)
				// LEVEL_VALUESQL_TABLE_NAME (String)
				// LEVEL_IS_VISIBLE (Boolean)
				// LEVEL_DATE_TYPE(short)
				// LEVEL_SPHIERARCHY_TPYE(short)

				restrictions = new object[] {null, tree.Investigator.Cube, tree.DimensionUniqueName, tree.HierarchyUniqueName, null};

				DataSet ds = this.Connection.GetSchemaDataSet(AdomdSchemaGuid.Levels, restrictions);
				DataTable dt = ds.Tables[0];
				SelectionLevel level;
				string uniqueName;
				string caption;
				string description;
				int levelNumber;
				for (int i = 0; i < dt.Rows.Count; i++)
				{
					// DataTypeSource.SAP column positions: 5 is the unique name, 6 the caption, 8
					// the description, 9 the parent depth, 10 the level number and 11 the level
					// type.
					uniqueName = dt.Rows[i].ItemArray.GetValue(5).ToString();
					caption = dt.Rows[i].ItemArray.GetValue(6).ToString();
					description = dt.Rows[i].ItemArray.GetValue(8).ToString();
					// Stays -1 when the depth column is not read.
					int parentDepth = -1;
					if (dt.Rows[i].ItemArray.GetValue(8) != null)
					{
						parentDepth = int.Parse(dt.Rows[i].ItemArray.GetValue(9).ToString());
					}
					levelNumber = int.Parse(dt.Rows[i].ItemArray.GetValue(10).ToString());
					string levelType = null;
					if (dt.Rows[i].ItemArray.GetValue(11) != null)
					{
						levelType = dt.Rows[i].ItemArray.GetValue(11).ToString();
					}
					level = new SelectionLevel(tree, uniqueName, caption, description, levelNumber, parentDepth, levelType);
					list.Add(level);
				}

				return list;
			}
			else
			{
				ArrayList list = new ArrayList();

				object[] restrictions;

				// CATALOG_NAME
				// SCHEMA_NAME
				// CUBE_NAME
				// DIMENSION_UNIQUE_NAME
				// HIERARCHY_UNIQUE_NAME
				// LEVEL_UNIQUE_NAME (String),
				// LEVEL_CAPTION (String)
				// LEVEL_NUMBER(Integer),
				// LEVEL_NAME (String),
				// LEVEL_DESCRIPTION (String),
				// LEVEL_GUID (String)
				// LEVEL_CAPTION (String)
				// LEVEL_ORIGIN(Short)
				// LEVEL_DBMS_TYPE(Short)
				// LEVEL_CARDINALITY (integer)
				// LEVEL_TYPE (long)
				// LEVEL_NAMESQL_COLUMN_NAME (String)
				// LEVEL_NAMESQL_TABLE_NAME (String)
				// LEVEL_KEYSQL_COLUMN_NAME (String)
				// LEVEL_KEYSQL_TABLE_NAME (String)
				// LEVEL_UNIQUENESS_RULE (short)
				// LEVEL_TABLE_JOIN (short)
				// LEVEL_VALUESQL_COLUMN_NAME (String)
				// LEVEL_VALUESQL_TABLE_NAME (String)
				// LEVEL_IS_VISIBLE (Boolean)
				// LEVEL_DATE_TYPE(short)
				// LEVEL_SPHIERARCHY_TPYE(short)

				restrictions = new object[] { null, null, tree.Investigator.Cube, tree.DimensionUniqueName,
					tree.HierarchyUniqueName, null };

				DataSet ds = this.Connection.GetSchemaDataSet(AdomdSchemaGuid.Levels, restrictions);
				DataTable dt = ds.Tables[0];
				SelectionLevel level;
				string uniqueName;
				string caption;
				string description;
				int levelNumber;

				for (int i = 0; i < dt.Rows.Count; i++)
				{
					uniqueName = dt.Rows[i].ItemArray.GetValue(5).ToString();
					caption = dt.Rows[i].ItemArray.GetValue(6).ToString();
					description = dt.Rows[i].ItemArray.GetValue(8).ToString();

					// -1 marks an unknown parent depth.
					int parentDepth = -1;
					if (dt.Rows[i].ItemArray.GetValue(9) != null)
						parentDepth = int.Parse(dt.Rows[i].ItemArray.GetValue(9).ToString());

					// In this layout the level number is at column 11 and the type at column 12,
					// one position later than in the SAP branch.
					levelNumber = int.Parse(dt.Rows[i].ItemArray.GetValue(11).ToString());
					
					string levelType = null;
					if (dt.Rows[i].ItemArray.GetValue(12) != null)
						levelType = dt.Rows[i].ItemArray.GetValue(12).ToString();

					level = new SelectionLevel(tree, uniqueName, caption, description, levelNumber, parentDepth, levelType);

					list.Add(level);
				}

				return list;
			}
		}

		/// <summary>
		/// Sets a trees attributes for filtering and behaviuor
		/// </summary>
		/// <param name="tree"></param>
		public override void SetAttributes(SelectionTree tree)
		{
			// Same dimension-then-hierarchy lookup as GetDefaultMember, but ndim and hier are
			// dereferenced without null checks, so the tree must name a dimension and hierarchy
			// that exist in the cube.
			Dimension ndim = null;

			foreach (Dimension dim in this.Connection.Cubes[tree.Investigator.Cube].Dimensions)
			{
				if (dim.UniqueName == tree.DimensionUniqueName)
				{
					ndim = dim;
					break;
				}
			}

			// Then find the hierarchy unique name; we always default to the standalone hierarchy.
			Microsoft.AnalysisServices.AdomdClient.Hierarchy hier = null;

			if (this.SourceType == DataSourceType.MicrosoftAnalysisServices)
			{
				foreach (Microsoft.AnalysisServices.AdomdClient.Hierarchy attributeHier in ndim.AttributeHierarchies)
				{
					if (attributeHier.UniqueName == tree.HierarchyUniqueName)
					{
						hier = attributeHier;
						break;
					}
				}
			}

			if (hier == null)
			{
				// We couldn't find the attribute hierarchy within the dimension,
				// now we look for the dimensional heirarchy.
				foreach (Microsoft.AnalysisServices.AdomdClient.Hierarchy dimHier in ndim.Hierarchies)
				{
					if (dimHier.UniqueName == tree.HierarchyUniqueName)
					{
						hier = dimHier;
						break;
					}
				}
			}

			tree.DefaultMemberUniqueName = hier.DefaultMember;

			if (this.SourceType == DataSourceType.MicrosoftAnalysisServices)
			{
				// An INSTANCE_SELECTION value above 1 gives a filter-style selector; a null value
				// or 1 or less gives a drop-down. The property is cast to UInt16.
				if (hier.Properties["INSTANCE_SELECTION"].Value != null && (UInt16)hier.Properties["INSTANCE_SELECTION"].Value > 1)
					tree.SelectionMethod = SelectionTree.MemberSelectionMethod.Filter;
				else
					tree.SelectionMethod = SelectionTree.MemberSelectionMethod.DropDown;
			}
			else
			{
				tree.SelectionMethod = SelectionTree.MemberSelectionMethod.DropDown;
			}

			// Taken from the hierarchy's parent dimension. LoadLevel relies on this value to
			// detect the measures dimension.
			tree.DimensionType = hier.ParentDimension.DimensionType;
		}

		public override void LoadLevelNodes(SelectionTree tree)
		{
			Dimension ndim = null;

			foreach (Dimension dim in this.Connection.Cubes[tree.Investigator.Cube].Dimensions)
			{
				if (dim.UniqueName == tree.DimensionUniqueName)
				{
					ndim = dim;
					break;
				}
			}

			// Unlike SetAttributes, a missing dimension is reported with a dedicated exception.
			if (ndim == null) throw new DimensionNotFoundException(tree.DimensionUniqueName);

			// Then find the hierarchy unique name; we always default to the standalone hierarchy.
			Microsoft.AnalysisServices.AdomdClient.Hierarchy hier = null;

			if (this.SourceType == DataSourceType.MicrosoftAnalysisServices)
			{
				foreach (Microsoft.AnalysisServices.AdomdClient.Hierarchy attributeHier in ndim.AttributeHierarchies)
				{
					if (attributeHier.UniqueName == tree.HierarchyUniqueName)
					{
						hier = attributeHier;
						break;
					}
				}
			}

			if (hier == null)
			{
				// We couldn't find the attribute hierarchy within the dimension,
				// now we look for the dimensional heirarchy.
				foreach (Microsoft.AnalysisServices.AdomdClient.Hierarchy dimHier in ndim.Hierarchies)
				{
					if (dimHier.UniqueName == tree.HierarchyUniqueName)
					{
						hier = dimHier;
						break;
					}
				}
			}

			SelectionTreeLevelNode node;

			if (hier != null)
			{
				foreach (Microsoft.AnalysisServices.AdomdClient.Level nlevel2 in hier.Levels)
				{
					// One level node per hierarchy level, all included by default, with visibility
					// taken from LEVEL_IS_VISIBLE.
					node = new SelectionTreeLevelNode(tree, nlevel2.UniqueName, nlevel2.Caption, nlevel2.LevelNumber, (bool)nlevel2.Properties["LEVEL_IS_VISIBLE"].Value, SelectionInclusion.Include);
					// Keyed by the level unique name.
					tree.LevelNodes.Add(node.UniqueName, node);
				}
			}
		}

		public void LoadSets(SelectionTree tree)
		{
			// Goes through Connection, so this may open the connection or prompt the user.
			CubeDef cdef = this.Connection.Cubes[tree.Investigator.Cube];

			foreach (Microsoft.AnalysisServices.AdomdClient.NamedSet set in cdef.NamedSets)
			{
				string expr = set.Expression;

				// Plain substring matching: a set qualifies when its expression mentions this
				// tree's hierarchy unique name.
				if (expr.IndexOf(tree.HierarchyUniqueName) >= 0)
				{
					bool valid = true;

					// That set only deals with this hierarchy.
					for (int i = 0 ; i < tree.Investigator.DimensionCount ; i ++)
					{
						SelectionTree othertree = tree.Investigator.GetDimension(i);

						// A set is rejected if its expression also mentions the hierarchy of any
						// other tree in the investigator.
						if (!othertree.Equals(tree) && (expr.IndexOf(othertree.HierarchyUniqueName) >= 0))
						{
							valid = false;
							break;
						}
					}

					if (valid)
					{
						// Registered under the bracketed set name, for example "[Top Products]".
						tree.NamedSets.Add("[" + set.Name + "]", new SelectionTreeSet(tree, set.Name, set.Description, set.Expression, null));
					}
				}
			}
		}

		/// <summary>
		/// Returns false when there is nothing to load at this level (no rows, or a level index
		/// past the last level). Otherwise it returns true, including after an exception has been
		/// handled.
		/// </summary>
		public override bool LoadLevel(SelectionTree tree, int level)
		{
			SelectionTreeNode node;
			string uniqueName = null;
			string description = null;
			string caption = null;
			string linkUrl = "";
			double childCount;

			// In SAP mode, we use ADO.NET approach to get results, because they
			// are different enough from Olap mode to make abstraction tricky.
			try
			{
				if (tree.Investigator.DataSource.SourceType == DataSourceType.SAP)
				{
					object[] restrictions;

					// The level number goes in the sixth restriction slot, so only members of that
					// level are returned.
					restrictions = new object[] {null, tree.Investigator.Cube, tree.DimensionUniqueName, tree.HierarchyUniqueName, null, level};

					// CATALOG_NAME
					// SCHEMA_NAME
					// CUBE_NAME
					// DIMENSION_UNIQUE_NAME
					// HIERARCHY_UNIQUE_NAME
					// LEVEL_UNIQUE_NAME (String),
					// LEVEL_CAPTION (String)
					// LEVEL_NUMBER(Integer),
					// LEVEL_NAME (String),
					// LEVEL_DESCRIPTION (String),
					// LEVEL_GUID (String)
					// MEMBER_NAME
					// MEMBER_UNIQUE_NAME
					// MEMBER_CAPTION
					// MEMBER_TYPE
					// PARENT_LEVEL
					// PARENT_COUNT
					// PARENT_UNIQUE_NAME

					DataSet ds = this.Connection.GetSchemaDataSet(AdomdSchemaGuid.Members, restrictions);
					DataTable dt = ds.Tables[0];

					// Zero rows tell the caller that the level does not exist.
					if (dt.Rows.Count == 0) return false;

					for (int i = 0; i < dt.Rows.Count; i++)
					{
						// Column 4 is stored as the node's LevelUniqueName; columns 8, 11, 13 and
						// 15 give the unique name, caption, child count and parent.
						description = (string)dt.Rows[i].ItemArray[4];
						uniqueName = (string)dt.Rows[i].ItemArray[8];
						caption = (string)dt.Rows[i].ItemArray[11];
						childCount = double.Parse(dt.Rows[i].ItemArray[13].ToString());

					string parentUniqueName = null;
					linkUrl = "";

					if (dt.Rows[i].ItemArray[15] != System.DBNull.Value)
						parentUniqueName = (string)dt.Rows[i].ItemArray[15];

					// An empty parent name is normalised to null, the same way a DBNull parent is
					// treated.
					if (parentUniqueName == "") parentUniqueName = null;

					// Plain nodes without links are used in names-only mode, or for non-leaf
					// members when non-leaf links are disallowed.
					if (tree.DisplayMode == SelectionTreeDisplayMode.NamesOnly || (!tree.AllowNonleafLinks && childCount != 0))
						{
						node = tree.AddNode(parentUniqueName, uniqueName, caption, (int)childCount);

						// Assign everything else
						node.LevelUniqueName = description; // Check!
					}
					else if (tree.AllowNonleafLinks || childCount == 0)
					{
						// Leaf and non-leaf links differ only in their base URL and target frame.
						if (childCount == 0)	// Always create a link for leaf nodes
						{
							// The parameter is the URL-encoded "[data source name].[this name]." +
							// member unique name, appended to the tree's leaf URL.
							linkUrl = tree.LeafUrl + "&OlapParam1=" + System.Web.HttpUtility.UrlEncode("[" + ((tree.Investigator).DataSource).Name + "].[" + this.Name + "]." + uniqueName);
							// The mac value is Crypto.createHash over the entire link built so
							// far, so any change to the link format must keep the hash input
							// identical to what is sent.
							node = tree.AddNode(parentUniqueName, uniqueName, caption, linkUrl + "&mac=" + Crypto.createHash(linkUrl), tree.LeafTarget, (int)childCount);
							node.LevelUniqueName = description;
						}
						else
						{
							linkUrl = tree.NonLeafUrl + "&OlapParam1=" + System.Web.HttpUtility.UrlEncode("[" + ((tree.Investigator).DataSource).Name + "].[" + this.Name + "]." + uniqueName);
							node = tree.AddNode(parentUniqueName, uniqueName, caption, linkUrl + "&mac=" + Crypto.createHash(linkUrl), tree.NonLeafTarget, (int)childCount);
							node.LevelUniqueName = description;
						}
					}
					}
				}
				else
				{
					if (tree.DimensionType == DimensionTypeEnum.Measure)
					{
						// Measures are listed flat: each one is a root node with a child count of
						// 0.
						Microsoft.AnalysisServices.AdomdClient.CubeDef cdef = this.Connection.Cubes[tree.Investigator.Cube];

						// Enumerate all Measures
						foreach (Microsoft.AnalysisServices.AdomdClient.Measure measure in cdef.Measures)
						{
							node = tree.AddNode(null, measure.UniqueName, measure.Caption, 0);

							// SSAS 2005
							if (this.SourceType == DataSourceType.MicrosoftAnalysisServices)
							{
								string group = (string)measure.Properties["MEASUREGROUP_NAME"].Value;

								// Measures without a group name get no group properties.
								if (group != null && group.Length > 0)
								{
									// The cache is built on first use from this investigator's
									// cube and reused afterwards.
									SortedList measureGroupCaptions = GetMeasureGroupCaptions((AdomdInvestigator)tree.Investigator);

									node.Properties.Add("MEASUREGROUP_NAME", group);

									if (measureGroupCaptions.ContainsKey(group))
									{
										node.Properties.Add("MEASUREGROUP_CAPTION", measureGroupCaptions[group]);
									}
									else
									{
										// Falls back to the group name when the group has no
										// caption entry.
										node.Properties.Add("MEASUREGROUP_CAPTION", group);
									}
									
									node.Properties.Add("MEASURE_DISPLAY_FOLDER", measure.DisplayFolder);
								}
							}
						}
					}
					else
					{
						// Logical dimension.

						CubeDef cubedef = this.Connection.Cubes[tree.Investigator.Cube];
						
						// Find the dimension.
						Dimension dimension = null;

						foreach (Dimension dim in cubedef.Dimensions)
						{
							if (dim.UniqueName == tree.DimensionUniqueName)
							{
								dimension = dim;
								break;
							}
						}

						Hierarchy hierarchy = null;

						// SSAS 2005
						if (this.SourceType == DataSourceType.MicrosoftAnalysisServices)
						{
							// Then check the attribute hierarchies for the correct one.
							foreach (Hierarchy hier in dimension.AttributeHierarchies)
							{
								if (hier.UniqueName == tree.HierarchyUniqueName)
								{
									hierarchy = hier;
									break;
								}
							}
						}

						if (hierarchy == null)
						{
							// Check the dimensional hierarchies for the correct one.
							foreach (Hierarchy hier in dimension.Hierarchies)
							{
								if (hier.UniqueName == tree.HierarchyUniqueName)
								{
									hierarchy = hier;
									break;
								}
							}
						}

						// A level index past the hierarchy's last level tells the caller there are
						// no more levels.
						if (level >= hierarchy.Levels.Count) return false;

						foreach (Member member in hierarchy.Levels[level].GetMembers())
						{
							linkUrl = "";
                            string parentUniqueName = null;

							if (member.Parent != null)
								parentUniqueName = member.Parent.UniqueName;

							// Same split as the SAP branch: names-only mode, or a non-leaf member
							// when non-leaf links are disallowed, gives a plain node.
							if (tree.DisplayMode == SelectionTreeDisplayMode.NamesOnly || (!tree.AllowNonleafLinks && member.ChildCount != 0))
							{
								// Plain nodes get their child count from GetChildCount, a separate
								// MDX query per member, and keep the ADOMD member so LoadChildren
								// can expand it through GetChildren.
								node = tree.AddNode(parentUniqueName, member.UniqueName, member.Caption, GetChildCount(tree.Investigator.Cube, member.UniqueName));

								node.Member = member;

								// Assign everything else
								node.Description = member.Description;
								node.LevelUniqueName = member.LevelName;
							}
							else if (tree.AllowNonleafLinks || member.ChildCount == 0)
							{
								if (member.ChildCount == 0) // Always create link for leaf node.
								{
									// Same link and mac construction as the SAP branch, using the
									// ADOMD member's unique name.
									linkUrl = tree.LeafUrl + "&OlapParam1=" + System.Web.HttpUtility.UrlEncode("[" + ((tree.Investigator).DataSource).Name + "].[" + this.Name + "]." + member.UniqueName);
									node = tree.AddNode(parentUniqueName, member.UniqueName, member.Caption, linkUrl + "&mac=" + Crypto.createHash(linkUrl), tree.LeafTarget, (int)member.ChildCount);
									node.Description = member.Description;
									node.LevelUniqueName = member.LevelName;
								}
								else
								{
									linkUrl = tree.NonLeafUrl + "&OlapParam1=" + System.Web.HttpUtility.UrlEncode("[" + ((tree.Investigator).DataSource).Name + "].[" + this.Name + "]." + member.UniqueName);
									node = tree.AddNode(parentUniqueName, member.UniqueName, member.Caption, linkUrl + "&mac=" + Crypto.createHash(linkUrl), tree.NonLeafTarget, (int)member.ChildCount);
									node.Description = member.Description;
									node.LevelUniqueName = member.LevelName;
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// The first failure sets the flag and retries the whole load once. While the flag
				// is set, further failures are logged instead of retried, and only an
				// AdomdCacheExpiredException clears the flag and tells the user.
				if (m_errorRecursion)
				{
					if (ex.GetType() == typeof(AdomdCacheExpiredException))
					{
						Logger.LogError(ex, CYNEZALogLevel.Fatal);
						m_errorRecursion = false;
						MessageBox.Show(CYNEZA.Olap.Tools.NLS.GetString(485), CYNEZA.Olap.Tools.NLS.GetString(53), MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					else
					{
						Logger.LogError(ex, CYNEZALogLevel.Warning);
					}
				}
				else
				{
					m_errorRecursion = true;
					return LoadLevel(tree, level);
				}
			}

			return true;
		}

		public SortedList GetMeasureGroupCaptions(AdomdInvestigator investigator)
		{
			// Built once per instance and not keyed by cube, so it reflects the cube that first
			// filled it until Close clears it.
			if (this.m_measureGroupCaptions == null)
			{
				this.m_measureGroupCaptions = new SortedList();

				DataTable dt = GetMeasureGroups(investigator.Cube);

				for (int i = 0; i < dt.Rows.Count; i++)
				{
					// Column 3 is the group name (the key) and column 6 the caption. A repeated
					// group name makes Add throw.
					this.m_measureGroupCaptions.Add(dt.Rows[i].ItemArray[3].ToString(), dt.Rows[i].ItemArray[6].ToString());
				}
			}

			return this.m_measureGroupCaptions;
		}

		public override void LoadChildren(SelectionTreeNode node)
		{
			// Check if we are loading from root or below.
			if (node.Member != null)
			{
				SelectionTreeNode newnode;

				foreach (Microsoft.AnalysisServices.AdomdClient.Member member in node.Member.GetChildren())
				{
					newnode = node.SelectionTree.AddNode(node.UniqueName, member.UniqueName, member.Caption, (int)member.ChildCount);
					newnode.LevelUniqueName = member.LevelName;
					newnode.Description = member.Description;
					// Storing the member lets the next expansion of these children use the same
					// object-model path.
					newnode.Member = member;
				}
			}
			else
			{
				SelectionTree tree = node.SelectionTree;

				// Null node - build root
				object[] restrictions;

				if (this.SourceType == DataSourceType.SAP)
				{
					// CATALOG_NAME
					// SCHEMA_NAME
					// CUBE_NAME
					// DIMENSION_UNIQUE_NAME
					// HIERARCHY_UNIQUE_NAME
					// LEVEL_UNIQUE_NAME
					// LEVEL_NUMBER
					// LEVEL_NAME
					// LEVEL_DESCRIPTION
					// LEVEL_GUID
					// MEMBER_NAME (String),
					// MEMBER_UNIQUE_NAME (String),
					// MEMBER_CAPTION (String)
					// MEMBER_TYPE
					// PARENT_LEVEL
					// PARENT_COUNT
					// PARENT_UNIQUE_NAME

					restrictions = new object[] {null, tree.Investigator.Cube, tree.DimensionUniqueName, tree.HierarchyUniqueName, null, null, null, null, null};
				}
				else
				{
					// CATALOG_NAME
					// SCHEMA_NAME
					// CUBE_NAME
					// DIMENSION_UNIQUE_NAME
					// HIERARCHY_UNIQUE_NAME
					// LEVEL_UNIQUE_NAME
					// LEVEL_GENERATION
					// LEVEL_NAME
					// LEVEL_DESCRIPTION
					// LEVEL_GUID
					// MEMBER_NAME (String),
					// MEMBER_UNIQUE_NAME (String),
					// MEMBER_CAPTION (String)
					// MEMBER_TYPE
					// PARENT_LEVEL
					// PARENT_COUNT
					// PARENT_UNIQUE_NAME

					restrictions = new object[] {null, null, tree.Investigator.Cube, tree.DimensionUniqueName, tree.HierarchyUniqueName, null, null, null, node.UniqueName, null, null, 1};
				}


				DataSet ds = this.Connection.GetSchemaDataSet(AdomdSchemaGuid.Members, restrictions);
				DataTable dt = ds.Tables[0];
				SelectionTreeNode newnode;

				for (int i = 0; i < dt.Rows.Count; i++)
				{
					if (this.SourceType == DataSourceType.SAP)
					{
						// The SAP query is not narrowed to the node, so rows are filtered here by
						// comparing the parent unique name in column 15.
						if (dt.Rows[i].ItemArray.GetValue(15).ToString() == node.UniqueName)
						{
							newnode = node.SelectionTree.AddNode(node.UniqueName, dt.Rows[i].ItemArray.GetValue(8).ToString(), dt.Rows[i].ItemArray.GetValue(11).ToString(), int.Parse(dt.Rows[i].ItemArray.GetValue(13).ToString()));
							newnode.LevelUniqueName = dt.Rows[i].ItemArray.GetValue(4).ToString();
						}
					}
					else
					{
						// Non-SAP rows are already limited to children; column 9 is the unique
						// name, 12 the caption, 13 the child count and 5 the level.
						newnode = node.SelectionTree.AddNode(node.UniqueName, dt.Rows[i].ItemArray.GetValue(9).ToString(), dt.Rows[i].ItemArray.GetValue(12).ToString(), int.Parse(dt.Rows[i].ItemArray.GetValue(13).ToString()));
						newnode.LevelUniqueName = dt.Rows[i].ItemArray.GetValue(5).ToString();
					}
				}

				// Set only on the schema-query path; the ADOMD member path above leaves
				// ChildrenLoaded unchanged.
				node.ChildrenLoaded = true;
			}
		}

		public override string GetParentUniqueName(SelectionTree tree, string uniqueName)
		{
			object[] restrictions;

			if (this.SourceType == DataSourceType.SAP)
			{
				// CATALOG_NAME
				// SCHEMA_NAME
				// CUBE_NAME
				// DIMENSION_UNIQUE_NAME
				// HIERARCHY_UNIQUE_NAME
				// LEVEL_UNIQUE_NAME
				// LEVEL_GENERATION
				// LEVEL_NAME
				// LEVEL_DESCRIPTION
				// LEVEL_GUID
				// MEMBER_NAME (String),
				// MEMBER_UNIQUE_NAME (String),
				// MEMBER_CAPTION (String)
				// MEMBER_TYPE
				// PARENT_LEVEL
				// PARENT_COUNT
				// PARENT_UNIQUE_NAME

				restrictions = new object[] {null, tree.Investigator.Cube, tree.DimensionUniqueName, tree.HierarchyUniqueName, null, null, uniqueName, null, null};

				DataSet ds = this.Connection.GetSchemaDataSet(AdomdSchemaGuid.Members, restrictions);

				string parent = null;
				if (ds.Tables[0].Rows.Count > 0)
				{
					// The parent unique name is read from column 15 of the first matching row; no
					// match returns null.
					parent = ds.Tables[0].Rows[0].ItemArray.GetValue(15).ToString();
				}

				return parent;
			}
			else
			{
				// CATALOG_NAME
				// SCHEMA_NAME
				// CUBE_NAME
				// DIMENSION_UNIQUE_NAME
				// HIERARCHY_UNIQUE_NAME
				// LEVEL_UNIQUE_NAME
				// LEVEL_GENERATION
				// LEVEL_NAME
				// LEVEL_DESCRIPTION
				// LEVEL_GUID
				// MEMBER_NAME (String),
				// MEMBER_UNIQUE_NAME (String),
				// MEMBER_CAPTION (String)
				// MEMBER_TYPE
				// PARENT_LEVEL
				// PARENT_COUNT
				// PARENT_UNIQUE_NAME

				restrictions = new object[] {null, null, tree.Investigator.Cube, tree.DimensionUniqueName, tree.HierarchyUniqueName, null, null, null, uniqueName};

				// Same lookup using the layout that includes a SCHEMA_NAME slot, with the member
				// unique name in slot 8.
				DataSet ds = this.Connection.GetSchemaDataSet(AdomdSchemaGuid.Members, restrictions);

				string parent = null;

				if (ds.Tables[0].Rows.Count > 0)
				{
					parent = ds.Tables[0].Rows[0].ItemArray.GetValue(15).ToString();
				}

				return parent;
			}
		}

		public override ArrayList GetSetAsArray(string cube, string set)
		{
			ArrayList list = new ArrayList();

			try
			{
				// Puts the de-duplicated set on rows with no columns, so only the axis members are
				// needed and no cell values are fetched.
				string query = "SELECT {} ON COLUMNS, Distinct(" + set + ") ON ROWS FROM[" + cube + "]";

				AdomdCommand cmd = new AdomdCommand(query, this.Connection);
				CellSet results = (CellSet)cmd.Execute();

				for (int i = 0; i < results.Axes[1].Positions.Count; i++)
				{
					// Only the first member of each row tuple is kept.
					list.Add(results.Axes[1].Positions[i].Members[0].UniqueName);
				}
			}
			catch (Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.Error);
				MessageBox.Show("A problem occurred whilst attempting to retrieve the parameter values. The message was:\n\n" + ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// An error is logged and shown, and then an empty list is returned, the same
				// result as an empty set.
				return new ArrayList();
			}
			return list;
		}
		#endregion
	}
}
