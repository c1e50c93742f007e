/*
 * Implements the Reporting Services query designer interface on top of an OLAP query tool. The
 * host sets Connection and Command, then shows the designer control and toolbar. The command text
 * is kept in step with the control's Query whenever the view is deactivated, an option changes, or
 * Command is read. ShowInvestigator is the main editing path: it checks whether the command text
 * holds a commented header with a saved query document, a stored query, or no header, opens the
 * matching query dialog, and on OK writes the result back to both the command and the control. The
 * investigator and query document are cached in fields across calls, and Connection must be set
 * before any path that builds an investigator from its connection string.
 */
using System;
using System.Xml;
using System.IO;
using Microsoft.ReportingServices.Interfaces;
using Microsoft.ReportingServices.DataProcessing;
using System.Windows.Forms;
namespace CYNEZA.IQ.ReportingServices
{
	public class IQQueryDesigner: 
		Microsoft.ReportingServices.Interfaces.IQueryDesigner
	{	
        /// <summary>
        /// Raised with a disabled flag by InvokeEnableAltDesignerChanged, both when the view is
        /// activated and when the service provider is assigned.
        /// </summary>
        public event EnableEventHandler EnableAltDesignerChanged;
        //
        // IQQueryDesigner
        //
        private IQQueryDesignerControl		m_querydesigner;
		private IServiceProvider			m_serviceProvider;
		private IDbConnection				m_connection;
		/// <summary>
		/// Command being edited; its CommandText holds the persisted query. It must be assigned
		/// before OnDeactivateView or ShowInvestigator, which dereference it without a null check.
		/// </summary>
		private IDbCommand					m_command;
		private IQQueryDesignerToolBar		m_toolbar;
		/// <summary>
		/// Built lazily from the connection string and replaced by the investigator returned from
		/// an accepted dialog, so later calls start from the last accepted query.
		/// </summary>
		private CYNEZA.Olap.Investigator				m_investigator;
        /// <summary>
        /// Cached between ShowInvestigator calls. Null means the next call builds a fresh document,
        /// either by parsing the header in the command text or from the connection.
        /// </summary>
        private CYNEZA.Olap.QueryDocument				m_queryDocument;



        /// <summary>
        /// The static registry key location is set here before any investigator is created, and set
        /// again in ShowInvestigator before dialogs open.
        /// </summary>
        public IQQueryDesigner ()
        {
            CYNEZA.Olap.Investigator.RegistryKeyLocation = "Software\\iT-Workplace Limited\\Elralia Query\\Investigator";
            m_toolbar = new IQQueryDesignerToolBar(this);
        }

        public void Dispose ()
		{
		}
        /// <summary>
        /// Does nothing when no handler is subscribed; otherwise always sends false.
        /// </summary>
        private void InvokeEnableAltDesignerChanged ()
        {
            if (EnableAltDesignerChanged != null)
            {
                EnableEventArgs eventArgs = new EnableEventArgs(false);
                EnableAltDesignerChanged (this, eventArgs);
            }
        }
		/*
		 * Reporting Services Query Designer API 
		 */
        public	bool		InitializeQueryDesigner()
		{
			// No setup is needed here, so initialization always reports success.
			return true;
		}
		public void OnActivateView()
		{
			InvokeEnableAltDesignerChanged();
		}
		public void OnDeactivateView()
		{
			// Copies the control's text into the command as the host leaves the view, so edits
			// made in the control are kept.
			m_command.CommandText	= m_querydesigner.Query;
		}
        public System.IServiceProvider ServiceProvider
        {
            set
            {
                m_serviceProvider		= value;
				InvokeEnableAltDesignerChanged();
            }
        }
		public Microsoft.ReportingServices.DataProcessing.IDbConnection Connection
		{
			get
			{
				return m_connection;
			}
			set
			{
				m_connection		= value;
			}
		}
        public Microsoft.ReportingServices.DataProcessing.IDbCommand Command
		{
			get
			{
				// Reading Command pushes any unsaved text from the control into the command first,
				// so the host never gets stale text.
				if ( m_querydesigner != null )
				{
					m_command.CommandText	= m_querydesigner.Query;
				}
				return m_command;
			}
			set
			{
				// switch the command
				m_command			= value;
				// On the first assignment the control is created and subscribed, but the command's
				// text is not pushed into it; later assignments push the new command's text into
				// the existing control.
				if ( m_querydesigner == null )
				{
					m_querydesigner	= new IQQueryDesignerControl(this,null);
					m_querydesigner.OptionChanged += new EventHandler(m_querydesigner_OptionChanged);
				}
				else
				{
					m_querydesigner.Query	= m_command.CommandText;
				}
			}
		}

		/// <summary>
		/// Keeps the command text current whenever the control reports an option change, without
		/// waiting for deactivation.
		/// </summary>
		private void m_querydesigner_OptionChanged(object sender, EventArgs e)
		{
			m_command.CommandText	= m_querydesigner.Query;
		}

		public System.Windows.Forms.Control QueryDesigner
		{
			get
			{
				// Same lazy creation as the Command setter, so whichever runs first creates the
				// control and the handler is attached exactly once.
				if ( m_querydesigner == null )
				{
					m_querydesigner	= new IQQueryDesignerControl(this,null);
					m_querydesigner.OptionChanged += new EventHandler(m_querydesigner_OptionChanged);
				}
				return m_querydesigner;
			}
		}
        public System.Windows.Forms.Control ToolBar
		{
			get
			{
				return m_toolbar;
			}
		}
        public string LocalizedName
		{
			get
			{
				return "IQQueryDesigner";
			}
		}

        public void SetConfiguration(System.String config)
        {
        }

        public CYNEZA.Olap.Investigator Investigator
        {
            get
            {
                // Created on first read from the connection string, so Connection must already be
                // set.
                if (m_investigator == null)
                {
                    m_investigator = CYNEZA.Olap.Investigator.InvestigatorFromConnectionString(
                        m_connection.ConnectionString);
                }
                return m_investigator;
            }
        }
        public void ShowInvestigator()
        {
            try
            {
                // Licensing, host application and registry settings are static on the investigator
                // type and are set before any dialog opens.
                CYNEZA.Olap.Investigator.CustomerName = "Example Licensee Ltd";
                CYNEZA.Olap.Investigator.LicenseKey = "XXXX-XXXX-XXXX-XXXX-XXXX-XXXX";

                CYNEZA.Olap.Investigator.Application = CYNEZA.Olap.Investigator.ContainerApplication.ReportingServices;
                CYNEZA.Olap.Investigator.RegistryKeyLocation = "Software\\iT-Workplace Limited\\Elralia Query\\Investigator";
                ((CYNEZA.IQ.ASPivot.ASPivotCommand)this.m_command).ClearParameters();
                // Takes the control's current text first so the dialog works on any unsaved edits.
                this.m_command.CommandText	= m_querydesigner.Query;



                // A leading comment marks a header; any other text falls through to the
                // query-document or new-query branches below.
                if (m_command.CommandText != null && m_command.CommandText.StartsWith("/*"))
                {
                    //This is either a StoredQuery in a RS like this:
                    // QUERY:[stored query ID goes here] */
                    //or this is a QueryDocument (new version in Reporting Services 8.0)
                    // QUERYDOCUMENT: [QueryDocument xml goes here] */
                    //

                    bool includeHierarchyNameInFieldNames = false;
                    // Defaults used when the header has no OPTIONS line: pivoting on, the other
                    // three flags off.
                    bool includeIsTotalFlags = false;
                    bool indentCaptions = false;
                    bool pivotResults = true;

                    int startPivot	= m_command.CommandText.IndexOf("/*");
									
					int endPivot		= m_command.CommandText.IndexOf("*/");

                    if (startPivot>=0 && endPivot > 0 )
                    {
                        StringReader sr = new StringReader(this.m_command.CommandText);
                        string aLine;
                        // Each header line is trimmed and checked; the scan ends at end of text or
                        // at a line that is exactly the closing marker.
                        while ( (aLine = sr.ReadLine()) != null && (aLine = aLine.TrimStart(null).TrimEnd(null)) != "*/")
                        {
                            if (aLine.ToUpper().StartsWith("OPTIONS:"))
                            {
                                // Splitting on both ':' and '|' puts the keyword in slot 0. For
                                // example "OPTIONS:true|false|true|false" sets hierarchy names
                                // true, total flags false, indent true, pivot false. Missing
                                // trailing values keep their defaults, and text bool.Parse rejects
                                // throws into the catch.
                                string[] options = aLine.Split(new char[] {':','|'});
                                if (options.Length>1)
                                    includeHierarchyNameInFieldNames =bool.Parse(options[1]);
                                if (options.Length>2)
                                    includeIsTotalFlags =bool.Parse(options[2]);
                                if (options.Length>3)
                                    indentCaptions =bool.Parse(options[3]);
                                if (options.Length>4 )
                                    pivotResults = bool.Parse(options[4]);
                            }
                        }
                    }


                    // Case-insensitive search; the value is compared with > 0 because the header
                    // always begins with the opening marker at position 0.
                    startPivot	= m_command.CommandText.ToUpper().IndexOf("QUERYDOCUMENT:");

                    if ( startPivot > 0 )
                    {
                        // A cached document from an earlier call is reused rather than re-parsed,
                        // so the options below are applied to it directly.
                        if ( m_queryDocument == null )
                        {
                            startPivot	= m_command.CommandText.IndexOf("QUERYDOCUMENT:");
									
                            endPivot	= m_command.CommandText.IndexOf("*/");

                            string queryDocument;

                            // The += advances startPivot past the marker before the length
                            // argument is evaluated. For example, marker at 4 and closing marker
                            // at 100 give start 18 and length 82, exactly the text between them.
                            queryDocument = m_command.CommandText.Substring(startPivot+="QUERYDOCUMENT:".Length,
                                                                            endPivot-startPivot);

                            XmlDocument doc = new XmlDocument();
                            // A null resolver stops the XML loader from fetching any external
                            // entities or DTDs named in the text.
                            doc.XmlResolver = null;
                            doc.Load(new StringReader(queryDocument));

                            m_queryDocument = new CYNEZA.Olap.QueryDocument();
                            m_queryDocument.Load(doc, false, false);
                        }
                        // save settings set at load time by user
                        ((CYNEZA.Olap.Investigator)m_queryDocument.Table.DataSet).ReportingServicesOptions.PivotResults = pivotResults;
                        ((CYNEZA.Olap.Investigator)m_queryDocument.Table.DataSet).ReportingServicesOptions.IncludeHierarchyNamesInFieldNames= includeHierarchyNameInFieldNames;
                        ((CYNEZA.Olap.Investigator)m_queryDocument.Table.DataSet).ReportingServicesOptions.IndentCaptions = indentCaptions;
                        ((CYNEZA.Olap.Investigator)m_queryDocument.Table.DataSet).ReportingServicesOptions.IncludeIsTotalFlags = includeIsTotalFlags;
                        // On OK the command text becomes the saved document under the QUERYDOCUMENT
                        // header. On cancel the cached document is dropped, so the next open
                        // parses the command text again.
                        if ( m_queryDocument.ShowQueryDialog() == DialogResult.OK )
                        {
                            // The saved XML has any closing comment marker escaped so the header
                            // is not cut short. The closing marker sits alone on its own line,
                            // which is what ends the OPTIONS scan next time. The rewritten header
                            // carries no OPTIONS line.
                            XmlDocument doc = new XmlDocument();
                            m_queryDocument.Save(doc);
							   
                            this.m_command.CommandText	= m_querydesigner.Query =
                                "/*\n QUERYDOCUMENT:" + doc.OuterXml.ToString().Replace("*/",@"\*\/") + "\n */";
                        }
                        else
                            m_queryDocument = null;
                    }
                    else
                    {
                        // This else branch is reached only when there is no QUERYDOCUMENT marker,
                        // so a match here is a stored-query header.
                        startPivot	= m_command.CommandText.ToUpper().IndexOf("QUERY:");

                        if ( startPivot > 0 )
                        {
                            // Defaults to Yes so the dialog opens unless the mismatch warning
                            // below is declined.
                            DialogResult rc = DialogResult.Yes;
                            // Get the stored query.
                            System.Text.StringBuilder storedQuery = new System.Text.StringBuilder();
                            // Starts 6 characters past the marker, which skips "QUERY:". It copies
                            // characters until a CRLF pair or a closing marker, so the stored
                            // query must fit on one line.
                            for (int j=startPivot+6; j<m_command.CommandText.Length; j++)
                            {
                                if ( m_command.CommandText.Substring(j,2) != "\r\n" &&
                                    m_command.CommandText.Substring(j,2) != "*/")
                                    storedQuery.Append(m_command.CommandText[j]);
                                else
                                    break;
                            }
                            // create query document using the stored query
                            XmlDocument storedQueryDoc = new XmlDocument();
                            storedQueryDoc.XmlResolver = null;
                            // Reverses the escaping of closing markers applied when a document is
                            // written into a header.
                            storedQueryDoc.LoadXml(storedQuery.ToString().Replace(@"\*\/","*/"));
                            XmlElement elemD = storedQueryDoc.DocumentElement;
                            CYNEZA.Olap.QueryDocument tempQD = null;
                            // The first child with either investigator element name is loaded and
                            // the loop ends. Both branches apply the same three flags, and
                            // pivoting is set later only if the user proceeds.
                            foreach (XmlElement elem in elemD.ChildNodes)
                                if (elem.Name == "CYNEZA.Olap.AdomdInvestigator")
                                {
                                    CYNEZA.Olap.Investigator tempInv = CYNEZA.Olap.Investigator.InvestigatorFromConnectionString(
                                        this.m_connection.ConnectionString);
                                    tempInv.Load(elem, CYNEZA.DocModel.Document.DefaultVersion, false);
                                    tempInv.ReportingServicesOptions.IncludeHierarchyNamesInFieldNames = includeHierarchyNameInFieldNames;
                                    tempInv.ReportingServicesOptions.IncludeIsTotalFlags = includeIsTotalFlags;
                                    tempInv.ReportingServicesOptions.IndentCaptions = indentCaptions;
                                    tempQD = new CYNEZA.Olap.QueryDocument(tempInv);
                                    break;
                                }
                                else if (elem.Name == "CYNEZA.Olap.OdboInvestigator")
                                {
                                    CYNEZA.Olap.Investigator tempInv = CYNEZA.Olap.Investigator.InvestigatorFromConnectionString(
                                        this.m_connection.ConnectionString);
                                    tempInv.Load(elem, CYNEZA.DocModel.Document.DefaultVersion, false);
                                    tempInv.ReportingServicesOptions.IncludeHierarchyNamesInFieldNames = includeHierarchyNameInFieldNames;
                                    tempInv.ReportingServicesOptions.IncludeIsTotalFlags = includeIsTotalFlags;
                                    tempInv.ReportingServicesOptions.IndentCaptions = indentCaptions;
                                    tempQD = new CYNEZA.Olap.QueryDocument(tempInv);
                                    break;
                                }
                            // there should be a query document
                            if (tempQD != null)
                            {
                                // check that the mdx statement and stored query are the same
                                string s = m_command.CommandText.ToLower();
                                s = s.Replace(" ","");
                                s = s.Replace("\r","");
                                s = s.Replace("\n","");
                                s = s.Replace("\t","");
                                int i = s.IndexOf("*/");
                                if ( i > 0 )
                                    s = s.Substring(i+2);
									
                                // The cached investigator is replaced by the stored-query one even
                                // if the user later declines.
                                m_investigator = (CYNEZA.Olap.Investigator)tempQD.Table.DataSet;
                                string s1 = m_investigator.ParmMdx.ToLower(); 
                                s1 = s1.Replace(" ","");
                                s1 = s1.Replace("\r","");
                                s1 = s1.Replace("\n","");
                                s1 = s1.Replace("\t","");
                                i = s1.IndexOf("*/");
                                if (i  > 0)
                                    s1 = s1.Substring(i+2);
                                // The warning appears only for documents at version 2.0 or above;
                                // older ones open without asking even when the text differs.
                                if ( s != s1 && m_investigator.xmlVersion >= 2.0 )
                                    rc = MessageBox.Show(
                                        "The Mdx expression is not consistent with the stored query. If you proceed\nany manual changes will be lost and the query will be revert to the stored definition.\n\nDo you wish to continue?",
                                        "Warning",
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Warning) ;
                                if ( rc == DialogResult.Yes )
                                {
                                    ((CYNEZA.Olap.Investigator)tempQD.Table.DataSet).ReportingServicesOptions.PivotResults = pivotResults;
                                    ((CYNEZA.Olap.Investigator)tempQD.Table.DataSet).ReportingServicesOptions.IncludeHierarchyNamesInFieldNames = includeHierarchyNameInFieldNames;
                                    ((CYNEZA.Olap.Investigator)tempQD.Table.DataSet).ReportingServicesOptions.IndentCaptions = indentCaptions;
                                    ((CYNEZA.Olap.Investigator)tempQD.Table.DataSet).ReportingServicesOptions.IncludeIsTotalFlags = includeIsTotalFlags;
                                    // The query-document branch further down passes true here
                                    // instead.
                                    CYNEZA.Olap.InvestigatorFeatures features = new CYNEZA.Olap.InvestigatorFeatures(false);
                                    // On OK the command and control both receive the
                                    // investigator's MDX, which replaces the stored-query header
                                    // text.
                                    if (tempQD.ShowQueryDialog(CYNEZA.DocModel.DocTable.QueryMode.CONFIGURE,
                                        features) == DialogResult.OK)
                                        this.m_command.CommandText	= 
                                            m_querydesigner.Query =
                                            ((CYNEZA.Olap.Investigator)tempQD.Table.DataSet).ParmMdx;
                                }
                            }
                        }
                        else
                        {
                            // Header present but with no recognised marker: the cached
                            // investigator, or a new one, is opened with the parsed options.
                            if (m_investigator == null)
                                m_investigator	= CYNEZA.Olap.Investigator.InvestigatorFromConnectionString(
                                    m_connection.ConnectionString);
                            CYNEZA.Olap.InvestigatorFeatures features = new CYNEZA.Olap.InvestigatorFeatures(false);
                            m_investigator.ReportingServicesOptions.PivotResults = pivotResults;
                            m_investigator.ReportingServicesOptions.IncludeHierarchyNamesInFieldNames = includeHierarchyNameInFieldNames;
                            m_investigator.ReportingServicesOptions.IndentCaptions = indentCaptions;
                            m_investigator.ReportingServicesOptions.IncludeIsTotalFlags = includeIsTotalFlags;
                            CYNEZA.Olap.QueryDocument tempQD = new CYNEZA.Olap.QueryDocument(m_investigator);
                            if (tempQD.ShowQueryDialog(CYNEZA.DocModel.DocTable.QueryMode.CONFIGURE,
                                features) == DialogResult.OK)
                            {
                                // Keeps the investigator from the accepted dialog so the next call
                                // resumes from it.
                                m_investigator = (CYNEZA.Olap.Investigator)tempQD.Table.DataSet;
                                this.m_command.CommandText	= 
                                    m_querydesigner.Query =
                                    m_investigator.ParmMdx;
                            }
                        }
                    }
                }
                else if (m_querydesigner.IsQueryDocument)
                {   // editing a query document
                    // The control is in query-document mode but the text has no header yet, so an
                    // empty document is built from the connection.
                    if (m_queryDocument == null)
                    {
                        CYNEZA.Olap.Investigator inv = CYNEZA.Olap.Investigator.InvestigatorFromConnectionString(
                            m_connection.ConnectionString);
                        m_queryDocument = new CYNEZA.Olap.QueryDocument(inv);
                    }
                    CYNEZA.Olap.InvestigatorFeatures features = new CYNEZA.Olap.InvestigatorFeatures(true);
                    // Any result other than Cancel saves, unlike the other branches, which need
                    // OK. The cached document is kept on cancel here, unlike in the header branch.
                    if (m_queryDocument.ShowQueryDialog(CYNEZA.DocModel.DocTable.QueryMode.CONFIGURE,
                        features) != DialogResult.Cancel)
                    {
                        XmlDocument doc = new XmlDocument();
                        m_queryDocument.Save(doc);
                        this.m_command.CommandText	= 
                            m_querydesigner.Query =
                            "/*\n QUERYDOCUMENT:" + doc.OuterXml.ToString().Replace("*/",@"\*\/") + "\n */";
												
                    }
                }
                else
                {   // new query, start at investigator
                    // No header and not in document mode: the text is treated as a new query
                    // started from the investigator.
                    if (m_investigator == null)
                        m_investigator	= CYNEZA.Olap.Investigator.InvestigatorFromConnectionString(
                            m_connection.ConnectionString);
                    CYNEZA.Olap.QueryDocument tempQD = new CYNEZA.Olap.QueryDocument(m_investigator);
                    CYNEZA.Olap.InvestigatorFeatures features = new CYNEZA.Olap.InvestigatorFeatures(false);
													
                    if (tempQD.ShowQueryDialog(CYNEZA.DocModel.DocTable.QueryMode.CONFIGURE,
                        features) == DialogResult.OK)
                    {
                        m_investigator = (CYNEZA.Olap.Investigator)tempQD.Table.DataSet;
								
                        // A null MDX result leaves the existing command text unchanged.
                        if (m_investigator.ParmMdx != null)
                            this.m_command.CommandText	= m_querydesigner.Query = m_investigator.ParmMdx;
                    }
                }
							
            }
            catch(Exception e)
            {
                // Every failure in the paths above ends here with the full exception text. Any
                // text copied from the control earlier in the call stays in the command.
                MessageBox.Show ( e.ToString() );
                return;
						
            }
                        
        }

        /// <summary>
        /// Loads the XML at the given path. A name ending in ".igy" (case-sensitive) is loaded as a
        /// whole query document tagged with the file name. Otherwise each child element with the
        /// ADOMD investigator name is loaded in turn, so the last one wins. The result is null when
        /// nothing matches.
        /// </summary>
        private CYNEZA.Olap.QueryDocument OpenFile(string fileName)
        {
            CYNEZA.Olap.QueryDocument tempQD = null;
            XmlDocument doc;
            doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(fileName);
            XmlElement elem;
            elem = doc.DocumentElement;
            if ( fileName.EndsWith(".igy") )
            {
                tempQD =  new CYNEZA.Olap.QueryDocument();
                tempQD.Load(doc, true, false);
                ((CYNEZA.Olap.Investigator)tempQD.Table.DataSet).Commentary = fileName;
            }
            else
            {
                CYNEZA.Olap.Investigator tempInv;
                foreach (XmlElement e in elem.ChildNodes)
                    if (e.Name == "CYNEZA.Olap.AdomdInvestigator")
                    {
                        tempInv = new CYNEZA.Olap.AdomdInvestigator();
                        tempInv.Load(e, CYNEZA.DocModel.Document.DefaultVersion, false);
                        tempQD = new CYNEZA.Olap.QueryDocument(tempInv);
                    }
            }
            return tempQD;
        }
    }
}
