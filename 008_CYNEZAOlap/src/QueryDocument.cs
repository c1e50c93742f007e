/*
 * Builds and persists a query document that holds one pivot-style table bound to an OLAP
 * investigator, and opens the query dialog on it. The constructors each create a single section,
 * bind or load a table, reset the modified flag, and then copy styles from the configured
 * template. Files ending in .igq hold the whole document as XML; files ending in .igx hold only
 * the investigator under a versioned root element. The Load and Save overrides add the initialView
 * attribute to the base document XML. ParmMdx joins the saved XML, the parameters and the MDX text
 * into one block-commented query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Data.Common;
using ADODB;
using ADOMD = Microsoft.AnalysisServices.AdomdClient;

using CYNEZA.DocModel;
using CYNEZA.DocModel.DocTable;
using CYNEZA.Olap;
using CYNEZA.Olap.UI;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap
{
	public class QueryDocument:Document
	{
		private static string m_serverUrl;
		private UI.DockingControl.ViewType m_initialView;

        public event EventHandler FormClosed;
        public event EventHandler FormBeforeShown;

        /// <summary>
        /// Sets up a blank query: a 2000 by 2000 page with margins of 1 and paper resizing on. The
        /// modified flag is cleared after the section is added, so the setup does not count as a
        /// user edit.
        /// </summary>
        public QueryDocument()
        {

            bool useTemplate = true;
            
            //General doc properties
            Name = "Query 1";
            DocumentType = DocumentType.Query;

            //Section
            Section section = new Section(this);
            section._Initialize();
            section.Paper.Size = new SizeF(2000, 2000);
            section.Paper.BottomMargin = 1;
            section.Paper.TopMargin   = 1;
            section.Paper.LeftMargin  = 1;
            section.Paper.RightMargin = 1;
            AddSection(section);

            //Return document in unmodified state
            IsModified = false;

            PaperResize = true;

            //Sprint 15a - All initial temp, new and default are subject to template
            if (useTemplate && InvestigatorOptions.GetInstance().TemplatePath.Length > 0)
            {
                this.ApplyTemplate(InvestigatorOptions.GetInstance().TemplatePath);
            }
        }

		/// <summary>
		/// The same setup as the parameterless constructor, except that the template step can be
		/// skipped. ApplyTemplate passes false here, so the template document it loads does not
		/// apply the template to itself again.
		/// </summary>
		internal QueryDocument(bool useTemplate)
		{
			//General doc properties
			Name = "Query 1";
            DocumentType = DocumentType.Query;

			//Section
			Section section = new Section(this);
			section._Initialize();
            section.Paper.Size = new SizeF(2000, 2000);
            section.Paper.BottomMargin = 1;
            section.Paper.TopMargin = 1;
            section.Paper.LeftMargin = 1;
            section.Paper.RightMargin = 1;
			AddSection(section);

			//Return document in unmodified state
			IsModified = false;

			PaperResize = true;

			//Sprint 15a - All initial temp, new and default are subject to template
			if(useTemplate && InvestigatorOptions.GetInstance().TemplatePath.Length > 0)
			{
				this.ApplyTemplate(InvestigatorOptions.GetInstance().TemplatePath);
			}
		}

        /// <summary>
        /// The data source is added only when its name is not already a key. This lets several
        /// queries share a source.
        /// </summary>
        public QueryDocument(Investigator investigator)
        {
            this.DocumentType = DocumentType.Query;
            this.Name = "Query 1";

            if (!DataSources.ContainsKey(investigator.DataSource.Name))
                this.DataSources.Add(investigator.DataSource.Name, investigator.DataSource);

            Section section = new Section(this);
            section._Initialize();

            CYNEZA.DocModel.DocTable.DocTable table = new CYNEZA.DocModel.DocTable.DocTable(section);
            table.DataSet = investigator;
            section.InsertElement(table, null, true);
            this.AddSection(section);

            //Return document in unmodified state
            this.IsModified = false;

            //Sprint 15a - All initial temp, new and default are subject to template
            if (InvestigatorOptions.GetInstance().TemplatePath.Length > 0)
            {
                this.ApplyTemplate(InvestigatorOptions.GetInstance().TemplatePath);
            }
        }

		/// <summary>
		/// The existing table is moved onto the new section before the section is initialized. Its
		/// data source is registered under the source's name.
		/// </summary>
		public QueryDocument(CYNEZA.DocModel.DocTable.DocTable table)
		{
			this.DocumentType = DocumentType.Query;
			this.Name = "Query 1";

			this.DataSources.Add(((Investigator)table.DataSet).DataSource.Name, ((Investigator)table.DataSet).DataSource);
			Section section = new Section(this);
			table.Section = section;
			section._Initialize();

			section.InsertElement(table, null, true);
			this.AddSection(section);

			//Return document in unmodified state
			this.IsModified = false;

			//Sprint 15a - All initial temp, new and default are subject to template
			if(InvestigatorOptions.GetInstance().TemplatePath.Length > 0)
			{
				this.ApplyTemplate(InvestigatorOptions.GetInstance().TemplatePath);
			}
		}


		/// <summary>
		/// Extensions are matched case-sensitively, so a file ending in ".IGQ" reaches the
		/// invalid-extension branch.
		/// </summary>
		public QueryDocument(string fileName)
		{
			if (!System.IO.File.Exists(fileName))
				throw new System.Exception("The file '"+fileName+"' does not exist.");

			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver set, external DTDs and entities referenced by the file are not
			// fetched while it loads.
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(fileName);
			XmlElement root	= xmlDoc.DocumentElement;

			if (fileName.EndsWith(@".igq"))
			{
				Load(xmlDoc, true, false);
			}
			else if (fileName.EndsWith(@".igx"))
			{
				Investigator investigator = null;
				// Only the first child element that names a recognized investigator type is used.
				// It is loaded with the same document version string that Save(string) writes for
				// .igx files.
				foreach (XmlElement element in root.ChildNodes)
				{
					if (element.Name == "CYNEZA.Olap.AdomdInvestigator")
					{
						investigator = new AdomdInvestigator();
						investigator.Load(element, "1,0,0,4", false);
						break;
					}
					else if (element.Name == "CYNEZA.Olap.OdboInvestigator")
					{
						investigator = new OdboInvestigator();
						investigator.Load(element, "1,0,0,4", false);
						break;
					}
				}

				if (investigator != null)
				{
					this.DocumentType = DocumentType.Query;
					this.Name = fileName;
					this.DataSources.Add(investigator.DataSource.Name, investigator.DataSource);
					Section section = new Section(this);
					section._Initialize();

					CYNEZA.DocModel.DocTable.DocTable table = new CYNEZA.DocModel.DocTable.DocTable(section);
					table.DataSet = investigator;
					section.InsertElement(table, null, true);
					this.AddSection(section);

					//Return document in unmodified state
					this.IsModified = false;

					//Sprint 15a - All initial temp, new and default are subject to template
					if(InvestigatorOptions.GetInstance().TemplatePath.Length > 0)
					{
						this.ApplyTemplate(InvestigatorOptions.GetInstance().TemplatePath);
					}
				}
				else
					throw new System.Exception("The file does not contain a valid Elralia document!");
			}
			else
				throw new System.Exception("Invalid file extension!");
		}

		#region Internal Methods and Properties

		internal UI.DockingControl.ViewType InitialView
		{
			get
			{
				return m_initialView;
			}
			set
			{
				m_initialView = value;
			}
		}

		/// <summary>
		/// Replaces this document's styles with copies of the template's styles; nothing else is
		/// taken from the template. Any exception while opening the template is caught and shown as
		/// a message box, so a constructor that calls this never throws because of the template.
		/// </summary>
		internal void ApplyTemplate(string templatePath)
		{
			try
			{
				//Sprint 15a - This overrides any style format other than the template and system.
				QueryDocument templateDoc = new QueryDocument(false);
				templateDoc.Open(templatePath);
				this.Styles = Style.CopyStyles(templateDoc.Styles);
			}
			catch(Exception)
			{
				MessageBox.Show("The template '"+templatePath+"' Does not exist.", "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		internal static string ServerUrl
		{
			set {m_serverUrl = value;}
		}

        /// <summary>
        /// Event args used for QueryDocument.FormClosed event.
        /// </summary>
        public class FormClosedEventArgs : EventArgs
        {

            private DialogResult m_dialogResult;

            public FormClosedEventArgs(DialogResult dialogResult)
            {
                m_dialogResult = dialogResult;
            }

            public DialogResult DialogResult
            {
                get
                {
                    return m_dialogResult;
                }
            }
        }

		#endregion

		#region Public Methods
        /// <summary>
        /// FormBeforeShown is raised with the dialog as sender before it is displayed. Handlers can
        /// therefore change the dialog before the user sees it.
        /// </summary>
        public DialogResult ShowQueryDialog()
        {
            InvestigatorDialog2007 dlg = new InvestigatorDialog2007(this);
            if (FormBeforeShown != null)
                FormBeforeShown(dlg, EventArgs.Empty);
            return dlg.ShowDialog();
        }

		public DialogResult ShowQueryDialog(InvestigatorFeatures features)
		{
			return this.ShowQueryDialog(QueryMode.Query, features);
		}

        /// <summary>
        /// Only the modal path returns the user's choice; both modeless paths return OK at once.
        /// The document's FormClosed event is hooked only when an owner is given. In that case the
        /// result reaches callers through that event, and with no owner nothing reports the close.
        /// </summary>
        public DialogResult ShowQueryDialog(QueryMode queryMode, InvestigatorFeatures features)
        {
            //Sprint 15a - Adjust to return result and support owner control
            DialogResult result = DialogResult.OK;

            //Associate the dialog
            InvestigatorDialog2007 dlg = new InvestigatorDialog2007(this);
            dlg.QueryMode = queryMode;
            dlg.Features = features;


            if (FormBeforeShown != null)
                FormBeforeShown(dlg, EventArgs.Empty);

            if (features.WindowBehavior.Modal)
            {
                result = dlg.ShowDialog();
            }
            else if (features.WindowBehavior.Owner != null)
            {
                dlg.Owner = features.WindowBehavior.Owner;
                dlg.Show();
                dlg.FormClosed += new FormClosedEventHandler(dlg_FormClosed);

                if (features.WindowBehavior.BringToFront)
                {
                    dlg.BringToFront();
                }
            }
            else
            {
                dlg.Show();
            }
            return result;
        }

        /// <summary>
        /// Turns the dialog's WinForms close event into this document's FormClosed event. The event
        /// carries the dialog's DialogResult, and the document is the sender.
        /// </summary>
        void dlg_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            InvestigatorDialog2007 investigator = (InvestigatorDialog2007)sender;
            if (FormClosed != null)
                FormClosed(this, new FormClosedEventArgs(investigator.DialogResult));
        }

        [Obsolete]
		internal DialogResult ShowQueryDialog(string fileName)
		{
			InvestigatorDialog2007 dlg = new InvestigatorDialog2007(this);
			dlg.QueryMode = QueryMode.View;
			dlg.FileName = fileName;
			if (fileName.ToLower().EndsWith(@".igx"))
			{
				dlg.Features = new InvestigatorFeatures(false);
			}
			else
			{
				dlg.Features = new InvestigatorFeatures(true);
			}
            if (FormBeforeShown != null)
                FormBeforeShown(dlg, EventArgs.Empty);
            return dlg.ShowDialog();
        }

		#endregion

		#region Public Methods
		internal void RefreshData()
		{
			this.Table.RefreshData();
		}

		/// <summary>
		/// Walks each section's body chain through Successor links and returns the first element
		/// whose type is exactly DocTable, so subclasses are skipped. Returns null when no section
		/// holds one.
		/// </summary>
		public CYNEZA.DocModel.DocTable.DocTable Table
		{
			get
			{
				for(int i=0; i < SectionCount; i++)
				{
					DocElement element = Sections.GetByIndex(i).Body;
					while(element != null)
					{
						if(element.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
						{
							return (CYNEZA.DocModel.DocTable.DocTable)element;
						}
						element = element.Successor;
					}
				}
				return null;
			}
		}

		#endregion

		#region Overridden Methods

		/// <summary>
		/// Chooses the investigator class from the name of the first child element. Both the older
		/// generic name and the ODBO name load as OdboInvestigator. Returns null for any other
		/// name.
		/// </summary>
		public override IDataSet LoadDataSet(System.Xml.XmlElement element, string version, bool allowMessageBox)
		{
			IDataSet dataSet = null;

			XmlElement node = (XmlElement)element.FirstChild;
            // Older "CYNEZA.Olap.Investigator" elements load as OdboInvestigator.
            if (node.Name == "CYNEZA.Olap.Investigator" || node.Name == "CYNEZA.Olap.OdboInvestigator")
            {
                Investigator investigator = new OdboInvestigator();
				investigator.Load(node, this.DataSources, version, true);
				dataSet = investigator;
			}
            else if (node.Name == "CYNEZA.Olap.AdomdInvestigator")
            {
                Investigator investigator = new AdomdInvestigator();
                investigator.Load(node, this.DataSources, version, true);
                dataSet = investigator;
            }
			return dataSet;
		}

		/// <summary>
		/// Creates the data source class that matches the element name and returns null for an
		/// unknown name.
		/// </summary>
		public override IDataSource LoadDataSource(System.Xml.XmlElement element, string version, bool allowMessageBox)
		{
			IDataSource dataSource = null;
            if (element.Name == "CYNEZA.Olap.OdboDataSource")
            {
                OdboDataSource adoDataSource = new OdboDataSource();
                adoDataSource.Load(element, version, allowMessageBox);
                dataSource = adoDataSource;
            }
            else if (element.Name == "CYNEZA.Olap.AdomdDataSource")
            {
                AdomdDataSource adomdDataSource = new AdomdDataSource();
                adomdDataSource.Load(element, version, allowMessageBox);
                dataSource = adomdDataSource;
            }
			return dataSource;
		}

        [Obsolete]
		public override IDataSource ShowDatasourceDialog(bool selectMode)
		{
            ConnectionDialog dlgConnection = new ConnectionDialog();
            if (dlgConnection.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
            {
                OlapDataSource dataSource = dlgConnection.OlapDataSource;
                if (!this.DataSources.ContainsKey(dataSource.Name))
                {
                    this.DataSources.Add(dataSource.Name, dataSource);
                }
                else
                {
                    return this.DataSources.GetByIndex(this.DataSources.IndexOfKey(dataSource.Name));
                }
                return dataSource;
            }
            return null;
        }
		
		/// <summary>
		/// Both filter flags are ignored; the choice comes from OlapDataSource's own dialog.
		/// </summary>
		public override IDataSource EnumerateDatasources( bool filterOlap, bool filterRelational )
		{
			return OlapDataSource.SourceFromDialog();
		}

		/// <summary>
		/// Reads the initialView attribute after the base load. Enum.Parse throws if the saved name
		/// is not a ViewType member, and a missing attribute leaves the current value unchanged.
		/// </summary>
		public override bool Load(XmlElement root, bool allowMessageBox, bool isUndo, bool preload)
		{
			bool versionMatch = base.Load(root, allowMessageBox, isUndo, preload);

			foreach (XmlAttribute attribute in root.Attributes)
			{
                switch (attribute.Name)
                {
                    case "initialView":
                        m_initialView = (UI.DockingControl.ViewType)Enum.Parse(typeof(UI.DockingControl.ViewType), attribute.Value);
                        break;
                }
			}

			return versionMatch;
		}

		/// <summary>
		/// Writes initialView onto the root that the base save produced, so Load can restore it.
		/// </summary>
		public override void Save(XmlDocument xmlDoc, bool isUndoRedo)
		{
			base.Save(xmlDoc, isUndoRedo);

			//root is the Document node
			XmlElement root	= xmlDoc.DocumentElement;
			
			root.SetAttribute("initialView", this.m_initialView.ToString());
		}


		/// <summary>
		/// For .igq files the initial view is forced to GridView and the document is renamed to the
		/// file path before the full document is saved.
		/// </summary>
		public void Save(string fileName)
		{
			if(fileName.EndsWith(@".igq"))
			{
				this.InitialView	= UI.DockingControl.ViewType.GridView;
				this.Name		= fileName;
				Cursor.Current	= Cursors.WaitCursor;

				XmlDocument xmlDoc = new XmlDocument();

				this.Save(xmlDoc);
				xmlDoc.Save(fileName);
			}
			else if (fileName.EndsWith(@".igx"))
			{
				Investigator investigator = (Investigator) this.Table.DataSet;
				Cursor.Current = Cursors.WaitCursor;

				XmlDocument xmlDoc = new XmlDocument();

				//Xml Declaration
				XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
				// LastChild is null on the empty document, and XmlNode.InsertAfter with a null
				// reference node inserts at the start. The declaration therefore comes first and
				// the root element follows it.
				xmlDoc.InsertAfter(xmldecl, xmlDoc.LastChild);

				//ElraliaQuery
				XmlElement root = xmlDoc.CreateElement("ElraliaQuery");
				// This version string is the one the .igx branch of the file constructor passes to
				// Investigator.Load.
				root.SetAttribute("documentVersion", "1,0,0,4");
				xmlDoc.InsertAfter(root, xmlDoc.LastChild);

				investigator.Save(root);
				xmlDoc.Save(fileName);
			}
			else
			{
				throw new Exception("Invalid file extension specified, the filename must end with .igq or .igx");
			}
		}
		#endregion

        #region ParmMdx
        /// <summary>
		/// Returns the current query mdx with named-parameter caption comments (optionally appended
		/// with current selection), annotated with current query document info for possible 
		/// re-loading as an .igq file.  ParmMdx is used to generate an mdx query based on the 
		/// values of the document as currently selected.
		/// </summary>
		public string ParmMdx
		{
			get
			{
				Investigator investigator = (Investigator) this.Table.DataSet;
                // The indicator is true only while Mdx is read and formatted, and it is cleared
                // straight after.
                investigator.ParmMdxIndicator = true;
                string query = Investigator.FormatMdx( investigator.Mdx );
                investigator.ParmMdxIndicator = false;
				string sComment = "";
				XmlDocument xmlDoc = new XmlDocument();
				this.Save(xmlDoc);
				string queryDoc = "QUERYDOCUMENT:" + xmlDoc.DocumentElement.OuterXml.ToString().Replace("*/","\\*\\/");

				sComment = "/*\r\n";

				if (investigator.Commentary != null && investigator.Commentary != "")
				{
					sComment += investigator.Commentary + "\r\n";
				}

				//Add parameters
				SortedList parmList = new SortedList();
				// The SortedList keeps the parameters in key order, so the Parameter lines come
				// out in a stable order.
				investigator.GetParameters(parmList);
				for (int i = 0; i < parmList.Count; i++)
				{
					InvestigatorParameter parameter = (InvestigatorParameter)parmList.GetByIndex(i);
					sComment += "Parameter:" + parameter.Caption + ":" + parameter.CurrentSelection.GetMdx(null)+"\r\n";
				}

                // Sprint 15c - + Support Reporting Services compatibility options
                if (investigator.ReportingServicesOptions != null)
                {
                    // Produces one line of four booleans joined by pipes, for example
                    // "OPTIONS:True|False|True|False".
                    sComment += "OPTIONS:" + 
                        investigator.ReportingServicesOptions.IncludeHierarchyNamesInFieldNames.ToString() + "|" +
                        investigator.ReportingServicesOptions.IncludeIsTotalFlags.ToString() + "|" +
                        investigator.ReportingServicesOptions.IndentCaptions.ToString() + "|" +
                        investigator.ReportingServicesOptions.PivotResults.ToString() + "\r\n";
                }

				sComment += queryDoc;

				// The final layout is the comment block, holding the commentary, the Parameter
				// lines, the OPTIONS line and the QUERYDOCUMENT XML, followed by the formatted
				// MDX.
				sComment += "\r\n */\r\n" + query;

				return sComment;
			}
		}
		#endregion
	}
}
