/*
 * Connects an OLAP data source through ADO and ADOMD COM objects driven by an OLE DB connection
 * string. The Connection property opens one ADODB connection on demand and reuses it. Before
 * opening, it fills in a missing user id or password from a credential cache or a login dialog,
 * and on failure it can offer the data-link editor and a retry. Most metadata methods open a
 * schema rowset (members, levels, hierarchies, dimensions or properties) through a late-bound
 * OpenSchema call with a positional restriction array, read columns by ordinal, then close the
 * recordset and release the COM object. Save and Load keep the source's settings as XML
 * attributes, and Load may replace the stored string with one fetched from a data-source web
 * service. Several methods close the connection when they finish, and the next read of Connection
 * reopens it.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

using ADODB;
using ADOMD;


using CYNEZA.DocModel;
using CYNEZA.Common.Utils;
using CYNEZA.Olap.Tools;
using CYNEZA.Olap.InvestigatorInternals;
using CYNEZA.Olap.UI;


namespace CYNEZA.Olap
{
    /// <summary>
    /// ADODB-backed OlapDataSource; every schema query and cellset goes through the Connection
    /// property, so any of them may prompt the user or throw while opening.
    /// </summary>
    public class OdboDataSource : OlapDataSource
    {
        /// <summary>
        /// The single connection object for this instance. Connection or ShowDialog creates it,
        /// Connection reopens it whenever State is 0, and Close shuts it without discarding the
        /// object.
        /// </summary>
        ADODB.ConnectionClass m_connection;
        /// <summary>
        /// Static, so it is shared by all instances. It becomes true when the user cancels the
        /// retry prompt, and from then on every Connection read on any instance throws
        /// DatasourceException(true) at once; nothing here resets it.
        /// </summary>
        static bool m_ignoreConnectionErrors = false;
        
        public OdboDataSource()
        {
            
        }

        /// <summary>
        /// Only stores the string; nothing is opened until Connection is first read.
        /// </summary>
        public OdboDataSource(string connectionString)
        {
            m_connectionString = connectionString;
        }

        /// <summary>
        /// The finalizer closes a still-open connection through Close, which does nothing when
        /// State is not 1.
        /// </summary>
        ~OdboDataSource()
        {
            if (m_connection != null)
            {
                Close();
            }
        }

        /// <summary>
        /// GetType().ToString() gives the runtime type's full name, so a subclass reports its own
        /// name; Save uses the same string as the XML element name.
        /// </summary>
        public string ClassName
        {
            get { return GetType().ToString(); }
        }


        /// <summary>
        /// A new OdboInvestigator bound to this source is created on every call; none is cached.
        /// </summary>
        public override Investigator GetInvestigator()
        {
            OdboInvestigator p = new OdboInvestigator();
            p.DataSource = this;
            return p;
        }
        public override string[] Cubes
        {
            get
            {
                // A fresh ADOMD catalog is attached to Connection on each read, so listing cubes
                // can trigger the credential prompt or the open-failure handling.
                ADOMD.CatalogClass pCat = new ADOMD.CatalogClass();
                pCat.ActiveConnection = Connection;

                // The array is sized from CubeDefs.Count and filled in catalog order, giving an
                // empty array when the catalog has no cubes.
                string[] cubes = new string[pCat.CubeDefs.Count];

                for (int i = 0; i < pCat.CubeDefs.Count; i++)
                {
                    ADOMD.CubeDef cd = (ADOMD.CubeDef)pCat.CubeDefs[i];
                    cubes[i] = cd.Name;
                }

                return cubes;
            }
        }
        public override string ConnectionString
        {
            get { return m_connectionString; }
            set { m_connectionString = value; }
        }

        /// <summary>
        /// Returns an open connection or throws; no path shown returns null. The order is: fail
        /// fast on the static flag, fill in credentials if the connection is absent or closed, then
        /// open, with the retry dialog on failure.
        /// </summary>
        public ADODB.ConnectionClass Connection
        {
            get
            {

                // Checked before the credential step, so once a user has cancelled, no dialog or
                // open attempt happens again.
                if (m_ignoreConnectionErrors)
                {
                    throw new DatasourceException(true);
                }

                #region Credentials
                // If the user credentials were not saved with the document then save them in a CredentialsCache for the next attempt.
                if (m_connection == null || m_connection.State == 0)
                {
                    // State 0 is ADO's closed state. The credential step only runs when a new open
                    // is about to happen.
                    ConnectionStringHelper csh = new ConnectionStringHelper(ConnectionString);
                
                    // Credentials are only needed when the helper reports no value for integrated
                    // security.
                    if (csh.GetValue("integrated security") == null)
                    {
                        // A user id or password that is null, or that equals the literal run of
                        // asterisks, counts as missing, and either one missing triggers the
                        // lookup.
                        if (csh.GetValue("user id") == "**********" || csh.GetValue("user id") == null || 
                            csh.GetValue("password") == "**********" || csh.GetValue("password") == null)
                        {
                            // The cache is keyed on the whole current connection string, and the
                            // dialog stores under that same key, so a later open with an identical
                            // string reuses the answer without prompting.
                            InvestigatorInternals.Credentials cred = InvestigatorInternals.CredentialCache.GetCredentials(ConnectionString);
                            if (cred != null)
                            {
                                csh.SetValue("user id", cred.UserName);
                                csh.SetValue("password", cred.Password);
                            }
                            else
                            {
                                // The dialog is pre-filled with the current values. If it is
                                // cancelled nothing is cached or set, and the open below runs with
                                // the string unchanged.
                                CYNEZA.Olap.Tools.AuthenticationDialog dlg = new CYNEZA.Olap.Tools.AuthenticationDialog(csh.GetValue("user id"), csh.GetValue("password"));
                                if (dlg.ShowDialog() == DialogResult.OK)
                                {
                                    InvestigatorInternals.CredentialCache.SetCredentials(ConnectionString, dlg.UserName, dlg.Password);
                                    csh.SetValue("user id", dlg.UserName);
                                    csh.SetValue("password", dlg.Password);
                                }
                            }
                            // Writing back through the setter makes m_connectionString carry the
                            // substituted user id and password for this open, for later reopens
                            // and for Save.
                            ConnectionString = csh.ConnectionString;
                        }
                    }
                }
                #endregion

                // Checked again because the credential step above only rewrites the string and
                // never opens anything.
                if (this.m_connection == null || m_connection.State == 0)
                {
                    try
                    {
                        if (this.m_connection == null)
                        {
                            // An existing closed object is reused; a new one is created only when
                            // none exists.
                            m_connection = new ADODB.ConnectionClass();
                        }
                        // The user and password arguments are null and the options are 0, so the
                        // login details come only from ConnectionString.
                        m_connection.Open(ConnectionString, null, null, 0);
                    }
                    catch (Exception e)
                    {
                        // m_allowMessageBox is set by Load. When prompts are off, or the static
                        // flag is already set, the original exception is rethrown untouched.
                        if (m_allowMessageBox && !m_ignoreConnectionErrors)
                        {
                            // Retry leads to the edit dialog and a second open. Cancel sets the
                            // static flag and turns this and every later access into
                            // DatasourceException(true).
                            if (MessageBox.Show("A problem occurred whilst attempting to open the data source." + "\n" +
                                "The error message was:" + "\n\n" + e.Message, "Elralia", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Retry)
                            {
                                //Allow the user to modify the connection string
                                if (!IsServerDataSource)
                                {
                                    // A second failure is logged, the connection left null and
                                    // the error thrown on to the caller.
                                    try
                                    {
                                        // The result of ShowDialog is not checked. OK stores an
                                        // edited string and Cancel restores the old one, and a new
                                        // connection object then opens with whichever string is
                                        // current.
                                        ShowDialog();
                                        m_connection = new ADODB.ConnectionClass();
                                        this.m_connection.Open(ConnectionString, null, null, 0);
                                    }
                                    catch (Exception ex)
                                    {
                                        //The data source connection has not been changed so don't worry
                                        Logger.LogError(ex, CYNEZALogLevel.Inform);
                                        m_connection = null;
                                        throw ex;
                                    }
                                }
                                else
                                {
                                    // Server data sources cannot be edited, so Retry on one simply
                                    // rethrows the original error after clearing the connection.
                                    m_connection = null;
                                    throw e;
                                }
                            }
                            else
                            {
                                // Clearing the connection and setting the static flag before
                                // throwing means every instance's Connection fails at the first
                                // check from now on.
                                m_connection = null;
                                m_ignoreConnectionErrors = true;
                                throw new DatasourceException(true);
                            }
                        }
                        else
                        {
                            //Rethrow the error
                            throw e;
                        }
                    }
                }

                // Either the connection just opened or the one found already open.
                return m_connection;
            }
        }

        /// <summary>
        /// The object is kept after closing, so the next Connection read reopens it with the
        /// current ConnectionString; calling Close twice or with no connection does nothing.
        /// </summary>
        public override void Close()
        {
            if (m_connection == null)
            {
                return;
            }
            // State 1 is ADO's open state; closing only in that state avoids calling Close on a
            // connection that is not open.
            if (m_connection.State == 1)
            {
                m_connection.Close();
            }
        }

        /// <summary>
        /// Edits the connection string with the OLE DB Data Link dialogs and reports OK only when a
        /// string was accepted. It never opens the connection; Connection does that afterwards.
        /// </summary>
        public override DialogResult ShowDialog()
        {
            if (IsServerDataSource)
            {
                MessageBox.Show("The data source '" + Name + "' is a server data source and cannot be edited.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return DialogResult.Cancel;
            }
            else
            {
                // MSDASC.DataLinks provides the standard OLE DB Data Link dialogs; PromptEdit
                // edits the string of the connection object it is given.
                MSDASC.DataLinks dbql = new MSDASC.DataLinks();
                // Gives the dialog an object to edit, seeded with the stored string, when no
                // connection exists yet.
                if (m_connection == null)
                {
                    m_connection = new ADODB.ConnectionClass();
                    m_connection.ConnectionString = m_connectionString;
                }
                Object cl = m_connection;
                try
                {
                    // On acceptance the edited string is copied from the connection into
                    // m_connectionString, the field that Connection opens with.
                    if (dbql.PromptEdit(ref cl))
                    {
                        m_connectionString = m_connection.ConnectionString;
                        return DialogResult.OK;
                    }
                    else
                    {
                        // On cancel the stored string is put back onto the object, so edits left
                        // on it by the dialog do not carry over into a later open.
                        m_connection.ConnectionString = m_connectionString;
                        return DialogResult.Cancel;
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show("Elralia was unable to open the default Olap provider, please select a valid provider." +
                        "\n" + "The message was - " + e.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    // The string is taken from the connection the new-connection dialog returns;
                    // none (cancelled) is reported as Cancel.
                    Object newConn = dbql.PromptNew();
                    // PromptNew returns null when the user cancels, and that is reported as
                    // Cancel.
                    if (newConn == null)
                        return DialogResult.Cancel;
                    // Only the string is taken from the new connection object; m_connection keeps
                    // its old string, but Connection passes ConnectionString to Open explicitly,
                    // so the new value is the one used.
                    m_connectionString = ((ADODB.Connection)newConn).ConnectionString;

                    return DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// No info requests are handled by this source; every request returns false.
        /// </summary>
        public override bool SetInfo(string request, object[] parms)
        {
            return false;
        }

        /// <summary>True when the connection is (or can be) open.</summary>
        protected override bool HasConnection
        {
            // Reading Connection may prompt for credentials or open the connection, and a failure
            // comes out as an exception rather than as false.
            get { return Connection != null; }
        }

        /// <summary>
        /// The ODBO twin of AdomdDataSource.FormattedValue: the query is opened as an ADOMD cellset
        /// on this source's connection.
        /// </summary>
        protected override string FormattedValue(string query)
        {
            // The query runs as an ADOMD cellset on Connection, which is opened first if needed.
            ADOMD.CellsetClass cellset = new ADOMD.CellsetClass();
            cellset.Open(query, this.Connection);
            // Only the cell at ordinal 0 is read; for a query that returns a single value that is
            // the whole result, already formatted by the server.
            string result = cellset[0].FormattedValue;
            cellset.Close();
            return result;
        }

        /// <summary>
        /// Returns a count of the child members, read from the member's row of the members schema
        /// (column 13, the children cardinality), or 0 when the member is not found.
        /// </summary>
        public override int GetChildCount(string cube, string memberUniqueName)
        {
            // The result is -1-free: a schema error is logged as a warning and gives 0, and a
            // member not found also gives 0.
            object r = null;
            // Restriction positions follow the members rowset order named in LoadChildren: index 2
            // is the cube and index 8 the member unique name.
            Object[] Restrictions = new Object[] { null, null, cube, null, null, null, null, null, memberUniqueName };
            try
            {
                // OpenSchema is called late-bound through InvokeMember with two arguments, the
                // schema enum and the restriction array, and the recordset comes back typed as
                // object.
                r = this.Connection.GetType().InvokeMember
                    ("OpenSchema"
                    , System.Reflection.BindingFlags.InvokeMethod
                    , null, this.Connection, new object[] { ADODB.SchemaEnum.adSchemaMembers, Restrictions });
            }
            catch (Exception e)
            {
                Logger.LogError(e, CYNEZALogLevel.Warning);
                return 0;
            }

            ADODB.Recordset myRecordset = (ADODB.Recordset)r;
            int count = 0;
            if (!myRecordset.EOF)
            {
                // The value is parsed from its string form so that any numeric type the provider
                // returns works; a field holding 7 gives "7" and then 7.
                count = int.Parse(myRecordset.Fields[13].Value.ToString());
            }
            // The recordset is closed, then the wrapper in r is released until ReleaseComObject
            // reports zero remaining references, so the COM rowset is not left waiting for garbage
            // collection.
            myRecordset.Close();
            myRecordset = null;

            //release the com object
            while (System.Runtime.InteropServices.Marshal.IsComObject(r) && System.Runtime.InteropServices.Marshal.ReleaseComObject(r) > 0) { }
            return count;
        }

        //Saves data to XML element
        public override XmlElement Save(XmlElement parent)
        {
            // The element is named after the runtime type and appended as the parent's last child;
            // Load reads back the same attribute names.
            XmlElement pic = parent.OwnerDocument.CreateElement(GetType().ToString());
            parent.InsertAfter(pic, parent.LastChild);
            // The string is written through the helper's SaveConnectionString rather than as
            // m_connectionString itself.
            pic.SetAttribute("connectionString", new ConnectionStringHelper(m_connectionString).SaveConnectionString);
            pic.SetAttribute("name", m_name);
            // Optional attributes are written only when they differ from the defaults: serverId
            // when it is not Guid.Empty, location when it is not Local, and url and rsName when
            // they are not null.
            if (m_serverId != Guid.Empty)
            {
                pic.SetAttribute("serverId", ServerId.ToString());
            }
            if (Location != SourceLocation.Local)
            {
                pic.SetAttribute("location", Location.ToString());
            }
            if (Url != null)
            {
                pic.SetAttribute("url", Url);
            }
            if (RSName != null)
            {
                pic.SetAttribute("rsName", RSName);
            }

            return pic;
        }

        //Loads data from XML element
        public override void Load(XmlElement parent, string version, bool allowMessageBox)
        {
            // Stored for later use by Connection, which only shows its error prompts when this is
            // true.
            m_allowMessageBox = allowMessageBox;

            #region ReadIn settings
            string provider = null;
            string datasource = null;
            string db = null;
            bool integratedSecurityStringsRequired = true;
            string user = null;
            // Attributes are handled in document order and unknown names are ignored. Save writes
            // connectionString before serverId, so for a document it produced, the server's string
            // below replaces the stored one.
            foreach (XmlAttribute xmlItem in parent.Attributes)
            {
                switch (xmlItem.Name)
                {
                    case "name":
                        this.m_name = xmlItem.Value;
                        break;

                    case "connectionString":
                        this.m_connectionString = xmlItem.Value;
                        break;

                    case "serverId":
                        // new Guid throws FormatException for a malformed value, and that aborts
                        // the rest of the load.
                        this.m_serverId = new Guid(xmlItem.Value);
                        // The server is asked only when a server URL is configured. The service
                        // sits at that URL plus "/DataSourceService.asmx" and is called with the
                        // process's default Windows credentials.
                        if (InvestigatorOptions.GetInstance().ElraliaServerUrl != null)
                        {
                            DataSourceService.DataSourceServer soap = new DataSourceService.DataSourceServer();
                            soap.Credentials = System.Net.CredentialCache.DefaultCredentials;
                            soap.Url = InvestigatorOptions.GetInstance().ElraliaServerUrl + "/DataSourceService.asmx";
                            try
                            {
                                string result = soap.GetConnection(this.m_serverId);
                                // A null answer, or one equal to the stored string, leaves
                                // m_connectionString as it is.
                                if (result != null && result != m_connectionString)
                                {
                                    this.m_connectionString = result;
                                }
                            }
                            catch 
                            {
                                //Unable to connect to the datasource server so just proceed using the stored connection string
                                if (allowMessageBox)
                                {
                                    MessageBox.Show("A problem occurred connecting to the datasource server." + "\n" +
                                        "Elralia will proceed using the datasource details stored in the document", 
                                        "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                        }
                        break;

                    case "location":
                        // Enum.Parse is case-sensitive here and throws on a name SourceLocation
                        // does not define.
                        this.Location = (SourceLocation)Enum.Parse(typeof(SourceLocation), xmlItem.Value);
                        break;
                    case "url":
                        this.Url = xmlItem.Value;
                        break;
                    case "rsName":
                        this.RSName = xmlItem.Value;
                        break;
                    default:
                        break;
                }
            }
            #endregion ReadIn settings

            if (provider != null)
            {
                if (integratedSecurityStringsRequired)
                {
                    this.m_connectionString = "Provider=" + provider + "; Data Source=" + datasource + "; Initial Catalog=" + db + "; Integrated Security=SSPI; MDX Compatibility=2";
                }
                else
                {
                    if (SourceType == DataSourceType.ClarityGlassBox)
                    {
                        this.m_connectionString = "Provider=" + provider + "; Data Source=" + datasource + "; Initial Catalog=" +
                            db + "; User ID=" + user + "; MDX Compatibility=2; Prompt=CompleteRequired";
                    }
                    else
                    {
                        this.m_connectionString = "Provider=" + provider + "; Data Source=" + datasource + "; Initial Catalog=" +
                            db + "; User ID=" + user + "; MDX Compatibility=2";
                    }
                }
            }
        }

        #region Metadata/Display Techniques

        /// <summary>
        /// Reads the hierarchies rowset for the cube with the hierarchy unique name at index 5, and
        /// returns field 10 of the last row, the same column SetAttributes stores as the default
        /// member; it returns null when no row matches.
        /// </summary>
        public override string GetDefaultMember(string cube, string dimension, string hierarchy, bool doClose)
        {
            string uniqueName = null;

            object r = null;
            object[] Restrictions = new object[] { null, null, cube, null, null, hierarchy };
            r = this.Connection.GetType().InvokeMember
                ("OpenSchema"
                , System.Reflection.BindingFlags.InvokeMethod
                , null, this.Connection, new object[] { ADODB.SchemaEnum.adSchemaHierarchies, Restrictions });

            ADODB.Recordset myRecordset = (ADODB.Recordset)r;
            // Every row is visited and each overwrites uniqueName, so with several matching rows
            // the last one wins.
            while (!myRecordset.EOF)
            {
                uniqueName = (string)myRecordset.Fields[10].Value;
                myRecordset.MoveNext();
            }

            myRecordset.Close();
            myRecordset = null;

            //release the com object
            while (System.Runtime.InteropServices.Marshal.IsComObject(r) && System.Runtime.InteropServices.Marshal.ReleaseComObject(r) > 0) { }

            // GetMemberProperties passes true here, which closes the connection before it runs its
            // own query and reopens it.
            if (doClose)
            {
                Close();
            }
            return uniqueName;
        }

        /// <summary>
        /// Queries the dimensions rowset with the dimension unique name at index 4 and returns
        /// field 10 of the first row, or null when the dimension is not found.
        /// </summary>
        public override string GetDefaultHierarchy(string cube, string dimension)
        {
            string uniqueName = null;

            object r = null;
            object[] Restrictions = new object[] { null, null, cube, null, dimension };
            r = this.Connection.GetType().InvokeMember
                ("OpenSchema"
                , System.Reflection.BindingFlags.InvokeMethod
                , null, this.Connection, new object[] { ADODB.SchemaEnum.adSchemaDimensions, Restrictions });

            ADODB.Recordset myRecordset = (ADODB.Recordset)r;
            if (!myRecordset.EOF)
            {
                uniqueName = (string)myRecordset.Fields[10].Value;
            }
            myRecordset.Close();
            myRecordset = null;

            //release the com object
            while (System.Runtime.InteropServices.Marshal.IsComObject(r) && System.Runtime.InteropServices.Marshal.ReleaseComObject(r) > 0) { }
            return uniqueName;
        }

        /// <summary>
        /// Returns true when the members rowset for the cube has at least one row with this unique
        /// name, and closes the connection afterwards.
        /// </summary>
        public override bool MemberExists(string cube, string memberUniqueName)
        {
            object r = null;
            Object[] Restrictions = new Object[] { 
             null, 
             null, 
             cube, 
             null, 
             null, 
             null, 
             null, 
             null, 
             memberUniqueName}; 

            r = this.Connection.GetType().InvokeMember
                ("OpenSchema"
                , System.Reflection.BindingFlags.InvokeMethod
                , null, this.Connection, new object[] { ADODB.SchemaEnum.adSchemaMembers, Restrictions });

            ADODB.Recordset myRecordset = (ADODB.Recordset)r;
            bool found = false;
            if (!myRecordset.EOF)
            {
                found = true;
            }

            // Closing the connection here means the next metadata call pays for a reopen through
            // Connection.
            Close();

            //release the com object
            while (System.Runtime.InteropServices.Marshal.IsComObject(r) && System.Runtime.InteropServices.Marshal.ReleaseComObject(r) > 0) { }
            return found;
        }

        /// <summary>
        /// Returns every column of the member's schema row as a name-to-value list sorted by name,
        /// or null when the member is not found; the connection is closed afterwards.
        /// </summary>
        public override SortedList GetMemberProperties(string cube, string uniqueName)
        {
            //Handle the special case where we are setting a member to a dimensions default member
            int defaultMemberPos = uniqueName.ToLower().IndexOf(".defaultmember");
            // Only a match after position 0 counts. For "[Time].DefaultMember" the lowercase
            // search finds the text at 6, so the dimension is "[Time]", its default hierarchy is
            // looked up, and that hierarchy's default member becomes the name queried below.
            if (defaultMemberPos > 0)
            {
                string defaultDimension = uniqueName.Substring(0, defaultMemberPos);
                //Get the default hierachy
                string hierarchy = GetDefaultHierarchy(cube, defaultDimension);

                //Now get the dimensions default member
                uniqueName = GetDefaultMember(cube, defaultDimension, hierarchy, true);
            }

            object r = null;
            Object[] Restrictions = new Object[] { 
            null, 
            null, 
            cube, 
            null, 
            null, 
            null, 
            null, 
            null, 
            uniqueName}; 

            r = this.Connection.GetType().InvokeMember
                ("OpenSchema"
                , System.Reflection.BindingFlags.InvokeMethod
                , null, this.Connection, new object[] { ADODB.SchemaEnum.adSchemaMembers, Restrictions });

            ADODB.Recordset myRecordset = (ADODB.Recordset)r;
            SortedList attributes = null;
            if (!myRecordset.EOF)
            {
                attributes = new SortedList();

                // Each field of the single row is copied, and a repeated column name keeps the
                // later value instead of making Add throw.
                for (int i = 0; i < myRecordset.Fields.Count; i++)
                {
                    string name = myRecordset.Fields[i].Name;
                    object val = myRecordset.Fields[i].Value;

                    if (attributes.ContainsKey(name))
                    {
                        attributes[name] = val;
                    }
                    else
                    {
                        attributes.Add(name, val);
                    }
                }

                myRecordset.Close();
                myRecordset = null;
            }

            // The connection is closed on both the found and the not-found path.
            Close();

            //release the com object
            while (System.Runtime.InteropServices.Marshal.IsComObject(r) && System.Runtime.InteropServices.Marshal.ReleaseComObject(r) > 0) { }
            return attributes;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Reads the properties rowset for one level, restricted by cube, dimension, hierarchy and
        /// level unique name at indices 2 to 5, and maps field 8 to field 9 for each row; no rows
        /// give an empty list.
        /// </summary>
        public override SortedList GetLevelProperties(InvestigatorInternals.SelectionLevel level)
        {
            SortedList attributes = new SortedList();
            object r = null;
            Object[] Restrictions = new Object[] { null, null, level.Dimension.Investigator.Cube, level.Dimension.DimensionUniqueName, level.Dimension.HierarchyUniqueName, level.UniqueName };
            try
            {
                r = this.Connection.GetType().InvokeMember
                    ("OpenSchema"
                    , System.Reflection.BindingFlags.InvokeMethod
                    , null, this.Connection, new object[] { ADODB.SchemaEnum.adSchemaProperties, Restrictions });
            }
            catch (Exception e)
            {
                Logger.LogError(e, CYNEZALogLevel.Warning);
            }

            ADODB.Recordset myRecordset = (ADODB.Recordset)r;
            if (myRecordset.EOF)
            {
                myRecordset.Close();
                myRecordset = null;
                return attributes;
            }

            while (!myRecordset.EOF)
            {
                // SortedList.Add throws ArgumentException when two rows share the same field 8
                // value.
                attributes.Add((string)myRecordset.Fields[8].Value, myRecordset.Fields[9].Value);
                myRecordset.MoveNext();
            }
            myRecordset.Close();
            myRecordset = null;

            //release the com object
            while (System.Runtime.InteropServices.Marshal.IsComObject(r) && System.Runtime.InteropServices.Marshal.ReleaseComObject(r) > 0) { }
            return attributes;
        }

        /// <summary>
        /// Builds one SelectionLevel per row of the levels rowset for the tree's cube, dimension
        /// and hierarchy, in rowset order; no rows give null rather than an empty list.
        /// </summary>
        public override ArrayList GetLevels(SelectionTree tree)
        {
            ArrayList levels = new ArrayList();
            object r = null;
            Object[] Restrictions = new Object[] { null, null, tree.Investigator.Cube, tree.DimensionUniqueName, tree.HierarchyUniqueName, null };
            try
            {
                r = this.Connection.GetType().InvokeMember
                    ("OpenSchema"
                    , System.Reflection.BindingFlags.InvokeMethod
                    , null, this.Connection, new object[] { ADODB.SchemaEnum.adSchemaLevels, Restrictions });
            }
            catch (Exception e)
            {
                Logger.LogError(e, CYNEZALogLevel.Warning);
            }

            ADODB.Recordset myRecordset = (ADODB.Recordset)r;

            if (myRecordset.EOF)
            {
                myRecordset.Close();
                myRecordset = null;
                return null;
            }

            while (!myRecordset.EOF)
            {
                string name = (string)myRecordset.Fields[5].Value;
                string dimUniqueName = (string)myRecordset.Fields[6].Value;
                string levelUniqueName = (string)myRecordset.Fields[8].Value;
                // Field 9 becomes -1 when it is DBNull; otherwise it must already be a double,
                // because the cast unboxes.
                double val = -1;
                if (myRecordset.Fields[9].Value.GetType() != typeof(System.DBNull))
                {
                    val = (double)myRecordset.Fields[9].Value;
                }
                // Field 11 is unboxed as int and field 12 is kept as null when it is DBNull, so
                // the level's caption can be absent.
                int levelNumber = (int)myRecordset.Fields[11].Value;
                string caption = null;
                if (myRecordset.Fields[12].Value.GetType() != typeof(System.DBNull))
                {
                    caption = (string)myRecordset.Fields[12].Value;
                }
                SelectionLevel l = new SelectionLevel(tree, name, dimUniqueName, levelUniqueName, levelNumber, val, caption);
                levels.Add(l);
                myRecordset.MoveNext();
            }

            myRecordset.Close();
            myRecordset = null;

            //release the com object
            while (System.Runtime.InteropServices.Marshal.IsComObject(r) && System.Runtime.InteropServices.Marshal.ReleaseComObject(r) > 0) { }
            return levels;
        }

        /// <summary>
        /// Sets the tree's default member, dimension type and member selection method from the
        /// hierarchies rowset. SelectionMethod ends as DropDown unless a row with more than 24
        /// fields holds a value above 1 in field 24.
        /// </summary>
        public override void SetAttributes(SelectionTree tree)
        {
            SelectionTree.MemberSelectionMethod selection = SelectionTree.MemberSelectionMethod.DropDown;

            object r = null;
            // In this rowset the hierarchy unique name goes at index 5, one place later than in
            // the levels restrictions, with index 4 left empty.
            Object[] Restrictions = new Object[] { null, null, tree.Investigator.Cube, tree.DimensionUniqueName, null, tree.HierarchyUniqueName };
            try
            {
                r = this.Connection.GetType().InvokeMember
                    ("OpenSchema"
                    , System.Reflection.BindingFlags.InvokeMethod
                    , null, this.Connection, new object[] { ADODB.SchemaEnum.adSchemaHierarchies, Restrictions });
            }
            catch (Exception e)
            {
                Logger.LogError(e, CYNEZALogLevel.Warning);
            }

            ADODB.Recordset myRecordset = (ADODB.Recordset)r;

            if (myRecordset.EOF)
            {
                myRecordset.Close();
                myRecordset = null;
                tree.SelectionMethod = selection;
                return;
            }

            while (!myRecordset.EOF)
            {
                // Each row overwrites both values, so the last matching row decides them.
                tree.DefaultMemberUniqueName = (string)myRecordset.Fields[10].Value;
                // Index 8 holds the dimension type, as the Adomd path reads it from the dimension.
                tree.DimensionType = (Microsoft.AnalysisServices.AdomdClient.DimensionTypeEnum)Convert.ToInt32(myRecordset.Fields[8].Value);
                // Providers that return 25 or fewer columns leave the choice as it was. Field 24
                // holding DBNull, 0 or 1 gives DropDown; holding 3 gives Filter.
                if (myRecordset.Fields.Count > 24)
                {
                    if (myRecordset.Fields[24].Value.GetType() == typeof(System.DBNull) ||
                        (int)myRecordset.Fields[24].Value <= 1)
                    {
                        selection = SelectionTree.MemberSelectionMethod.DropDown;
                    }
                    else
                    {
                        selection = SelectionTree.MemberSelectionMethod.Filter;
                    }
                }
                myRecordset.MoveNext();
            }

            myRecordset.Close();
            myRecordset = null;

            while (System.Runtime.InteropServices.Marshal.IsComObject(r) && System.Runtime.InteropServices.Marshal.ReleaseComObject(r) > 0) { }

            //Must set this after closing the recordset
            tree.SelectionMethod = selection;
        }

        /// <summary>
        /// Loads the selecteable set of members for a particular level into the given tree.
        /// </summary>
        /// <param name="tree">The tree to take the levels.</param>
        public override void LoadLevelNodes(SelectionTree tree)
        {
            // Adds one SelectionTreeLevelNode per row of the levels rowset for the tree's cube,
            // dimension and hierarchy, keyed in LevelNodes by the node's UniqueName; no rows add
            // nothing.
            object r = null;

            Object[] Restrictions = new Object[] { null, null, tree.Investigator.Cube, tree.DimensionUniqueName, tree.HierarchyUniqueName };
            try
            {
                r = this.Connection.GetType().InvokeMember
                    ("OpenSchema"
                    , System.Reflection.BindingFlags.InvokeMethod
                    , null, this.Connection, new object[] { ADODB.SchemaEnum.adSchemaLevels, Restrictions });
            }
            catch (Exception e)
            {
                Logger.LogError(e, CYNEZALogLevel.Warning);

            }

            ADODB.Recordset myRecordset = (ADODB.Recordset)r;
            if (myRecordset.EOF)
            {
                myRecordset.Close();
                myRecordset = null;
                return;
            }

            while (!myRecordset.EOF)
            {
                // Field 6 and field 8 are passed to the node as its first and second names, and
                // field 9 is unboxed as a double and passed on as an int.
                string uniqueName = (string)myRecordset.Fields[6].Value;
                string levelUniqueName = (string)myRecordset.Fields[8].Value;
                double val = (double)myRecordset.Fields[9].Value;

                // This allows level selection for the each dimension (if allowed in the project plugin)
                bool allowSelectionAtLevel = true;
                // For any other source type every level allows selection; an OleDb source takes
                // the flag from field 15, which must hold a bool.
                if (this.SourceType == DataSourceType.OleDb)
                {
                    // NOTE - Assumes OLEDB source is OLAP1 source
                    allowSelectionAtLevel = (bool)myRecordset.Fields[15].Value;
                }

                SelectionTreeLevelNode n = new SelectionTreeLevelNode
                    (tree, uniqueName, levelUniqueName, (int)val, allowSelectionAtLevel, SelectionInclusion.Include);
                tree.LevelNodes.Add(n.UniqueName, n);
                myRecordset.MoveNext();
            }

            myRecordset.Close();
            myRecordset = null;

            //release the com object
            while (System.Runtime.InteropServices.Marshal.IsComObject(r) && System.Runtime.InteropServices.Marshal.ReleaseComObject(r) > 0) { }
        }

        /// <summary>
        /// Loads the levels for a particular level depth into the tree.
        /// </summary>
        /// <param name="tree">The tree structure to populate.</param>
        /// <param name="level">The level depth to populate.</param>
        /// <returns>True if any nodes were loaded.</returns>
        public override bool LoadLevel(SelectionTree tree, int level)
        {
            // Loads every member at one level depth, passed at restriction index 6 (LEVEL_NUMBER).
            // It returns false on a schema error or when there are no rows, and true once all rows
            // are added.
            object r = null;

            Object[] Restrictions = new Object[] { null, null, tree.Investigator.Cube, tree.DimensionUniqueName, tree.HierarchyUniqueName, null, level };
            try
            {

                r = this.Connection.GetType().InvokeMember
                    ("OpenSchema"
                    , System.Reflection.BindingFlags.InvokeMethod
                    , null, this.Connection, new object[] { ADODB.SchemaEnum.adSchemaMembers, Restrictions });
            }
            catch (Exception e)
            {
                Logger.LogError(e, CYNEZALogLevel.Warning);
                return false;
            }

            ADODB.Recordset myRecordset = (ADODB.Recordset)r;
            if (myRecordset.EOF)
            {
                myRecordset.Close();
                myRecordset = null;
                return false;
            }

            while (!myRecordset.EOF)
            {
                string uniqueName = (string)myRecordset.Fields[9].Value;
                string caption = (string)myRecordset.Fields[12].Value;
                // Field 13 holds the child count as a double; 0 marks a leaf, and that decides
                // which kind of node is added below.
                double val = (double)myRecordset.Fields[13].Value;
                string tipText = null;
                string url = "";
                if (myRecordset.Fields[15].Value != System.DBNull.Value)
                {
                    tipText = (string)myRecordset.Fields[15].Value;
                }
                // A DBNull or empty tip both end up as null.
                if (tipText == "")
                {
                    tipText = null;
                }

                // A plain node without a link is added in NamesOnly mode, or for a non-leaf when
                // non-leaf links are off. Whenever this test fails, the else-if below always
                // holds, so every row gets a node.
                if (tree.DisplayMode == SelectionTreeDisplayMode.NamesOnly || (!tree.AllowNonleafLinks && val != 0))
                {
                    SelectionTreeNode n = tree.AddNode(tipText, uniqueName, caption, (int)val);
                    if (myRecordset.Fields[5].Value != System.DBNull.Value)
                    {
                        n.LevelUniqueName = (myRecordset.Fields[5].Value).ToString();
                    }
                }
                else if (tree.AllowNonleafLinks || val == 0)
                {
                    // Leaves use LeafUrl and LeafTarget, and non-leaves (only reached when
                    // AllowNonleafLinks is on) use NonLeafUrl and NonLeafTarget.
                    if (val == 0)
                    {
                        // With data-source names "A" and "B" and member "[Time].[2001]", the text
                        // "[A].[B].[Time].[2001]" is URL-encoded and appended as OlapParam1.
                        url = tree.LeafUrl + "&OlapParam1=" + System.Web.HttpUtility.UrlEncode("[" + tree.Investigator.DataSource.Name + "].[" + Name + "]." + uniqueName);
                        // The link carries "&mac=" plus License.Crypto.createHash over the
                        // complete url built above, so the hash must be computed after OlapParam1
                        // is appended.
                        SelectionTreeNode n = tree.AddNode(tipText, uniqueName, caption, url + "&mac=" + License.Crypto.createHash(url), tree.LeafTarget, (int)val);
                        if (myRecordset.Fields[5].Value != System.DBNull.Value)
                        {
                            n.LevelUniqueName = (myRecordset.Fields[5].Value).ToString();
                        }
                    }
                    else
                    {
                        url = tree.NonLeafUrl + "&OlapParam1=" + System.Web.HttpUtility.UrlEncode("[" + tree.Investigator.DataSource.Name + "].[" + Name + "]." + uniqueName);
                        SelectionTreeNode n = tree.AddNode(tipText, uniqueName, caption, url + "&mac=" + License.Crypto.createHash(url), tree.NonLeafTarget, (int)val);
                        if (myRecordset.Fields[5].Value != System.DBNull.Value)
                        {
                            n.LevelUniqueName = (myRecordset.Fields[5].Value).ToString();
                        }
                    }
                }
                myRecordset.MoveNext();
            }

            myRecordset.Close();
            myRecordset = null;

            //release the com object
            while (System.Runtime.InteropServices.Marshal.IsComObject(r) && System.Runtime.InteropServices.Marshal.ReleaseComObject(r) > 0) { }
            // Reaching here means at least one row was read.
            return true;
        }

        /// <summary>
        /// Adds the direct children of a node under that node and then marks it loaded; a schema
        /// error or an empty result returns early and leaves ChildrenLoaded unchanged.
        /// </summary>
        public override void LoadChildren(SelectionTreeNode node)
        {
            object r = null;
            SelectionTree tree = node.SelectionTree;

            // The TREE_OP value 1 asks the members rowset for the children of MEMBER_UNIQUE_NAME
            // rather than the member itself.
            Object[] Restrictions = new Object[] { 
               null,      // CATALOG_NAME                   
               null,      // SCHEMA_NAME                       
               tree.Investigator.Cube,      // CUBE_NAME  
               tree.DimensionUniqueName,      // DIMENSION_UNIQUE_NAME            
               tree.HierarchyUniqueName,      // HIERARCHY_UNIQUE_NAME                          
               null,      // LEVEL_UNIQUE_NAME                               
               null,      // LEVEL_NUMBER                             
               null,      // MEMBER_NAME                                     
               node.UniqueName,      // MEMBER_UNIQUE_NAME                           
               null,      // MEMBER_CAPTION                               
               null,      // MEMBER_TYPE                                       
               1      // TREE_OP
            };

            try
            {
                r = this.Connection.GetType().InvokeMember
                    ("OpenSchema"
                    , System.Reflection.BindingFlags.InvokeMethod
                    , null, this.Connection, new object[] { ADODB.SchemaEnum.adSchemaMembers, Restrictions });
            }
            catch (Exception e)
            {
                Logger.LogError(e, CYNEZALogLevel.Warning);
                return;
            }

            ADODB.Recordset myRecordset = (ADODB.Recordset)r;
            if (myRecordset.EOF)
            {
                myRecordset.Close();
                myRecordset = null;
                return;
            }

            while (!myRecordset.EOF)
            {
                string uniqueName = (string)myRecordset.Fields[9].Value;
                string caption = (string)myRecordset.Fields[12].Value;
                // The child count is parsed from its string form, so whatever numeric type the
                // provider uses works.
                int childCount = int.Parse(myRecordset.Fields[13].Value.ToString());


                // Each child is attached under the parent's unique name, with field 12 as its
                // caption.
                SelectionTreeNode n = tree.AddNode(node.UniqueName, uniqueName, caption, childCount);

                if (myRecordset.Fields[5].Value != System.DBNull.Value)
                {
                    n.LevelUniqueName = (myRecordset.Fields[5].Value).ToString();
                }
                myRecordset.MoveNext();

            }

            myRecordset.Close();
            myRecordset = null;

            //release the com object
            while (System.Runtime.InteropServices.Marshal.IsComObject(r) && System.Runtime.InteropServices.Marshal.ReleaseComObject(r) > 0) { }
            // Set only after every row has been added and the COM object released.
            node.ChildrenLoaded = true;
        }

        public override string GetParentUniqueName(SelectionTree tree, string uniqueName)
        {
            object r = null;
            // Restricted by cube, dimension, hierarchy and the member unique name at index 8; a
            // schema error is logged and gives null, as does a member that is not found.
            Object[] Restrictions = new Object[] { null, null, tree.Investigator.Cube, tree.DimensionUniqueName, tree.HierarchyUniqueName, null, null, null, uniqueName};
            try
            {
                r = this.Connection.GetType().InvokeMember
                    ("OpenSchema"
                    , System.Reflection.BindingFlags.InvokeMethod
                    , null, this.Connection, new object[] { ADODB.SchemaEnum.adSchemaMembers, Restrictions });
            }
            catch (Exception e)
            {
                Logger.LogError(e, CYNEZALogLevel.Warning);
                return null;
            }
            
            ADODB.Recordset myRecordset = (ADODB.Recordset)r;

            if (myRecordset.EOF)
            {
                myRecordset.Close();
                myRecordset = null;
                return null;
            }

            // Only the first matching row is read. A root member's DBNull gives null.
            string parentUniqueName = myRecordset.Fields["PARENT_UNIQUE_NAME"].Value as string;

            myRecordset.Close();
            myRecordset = null;

            //release the com object
            while (System.Runtime.InteropServices.Marshal.IsComObject(r) && System.Runtime.InteropServices.Marshal.ReleaseComObject(r) > 0) { }
            return parentUniqueName;
        }

        /// <summary>
        /// This source reads no display folders from the schema; every hierarchy gets the empty
        /// string.
        /// </summary>
        public override string GetDisplayFolder(string cube, string dimensionUniqueName, string hierarchyUniqueName)
        {
            return "";
        }

        public override ArrayList GetSetAsArray(string cube, string set)
        {
            throw new Exception("OdboInvestigator::GetSetAsArray is not yet implemented!");
        }

        #endregion Metadata/Display Techniques

    }
}
