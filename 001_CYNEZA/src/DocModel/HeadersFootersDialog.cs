/*
 * Keeps header and footer regions in step, either within the current section or across every
 * section of the given document. Each copy is an XML round trip: the source region saves itself
 * under a "root" element in a new XmlDocument, and the target region loads the first child of that
 * root, using the document's Version. The section Apply button copies the current section's
 * first-page header and footer onto its even and odd regions, as the checkboxes select. The
 * document Apply button asks for confirmation, then copies all six regions from the current
 * section onto each other section.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace CYNEZA.DocModel
{
	public class HeadersFootersDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Gives the sections, the current section (Section) and the Version passed to every Load
		/// call.
		/// </summary>
		private Document m_document;
		private System.Windows.Forms.Button m_btnClose;
		private System.Windows.Forms.GroupBox m_gb1;
		private System.Windows.Forms.GroupBox m_gb2;
		private System.Windows.Forms.CheckBox m_cbEvenHeader;
		private System.Windows.Forms.CheckBox m_cbOddHeader;
		private System.Windows.Forms.CheckBox m_cbOddFooter;
		private System.Windows.Forms.CheckBox m_cbEvenFooter;
		private System.Windows.Forms.Button m_btnSectionApply;
		private System.Windows.Forms.CheckBox m_cbDocument;
		private System.Windows.Forms.Button m_btnDocument;
		private System.Windows.Forms.Label m_lblInfo;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public HeadersFootersDialog(Document document)
		{
			m_document=document;
			InitializeComponent();
			// Must follow InitializeComponent, because the controls it relabels are created there;
			// it replaces the designer's English texts with NLS strings.
			SetUICulture();
		}
		
		private void SetUICulture()
		{
			this.Text=NLS.GetString(85);
			m_lblInfo.Text=NLS.GetString(86);
			m_gb1.Text=NLS.GetString(87);
			m_cbEvenHeader.Text=NLS.GetString(88);
			m_cbEvenFooter.Text=NLS.GetString(89);
			m_cbOddHeader.Text=NLS.GetString(90);
			m_cbOddFooter.Text=NLS.GetString(91);
			m_gb2.Text=NLS.GetString(92);
			m_cbDocument.Text=NLS.GetString(93);
			// Both Apply buttons take the same string, 42.
			m_btnSectionApply.Text=NLS.GetString(42);
			m_btnDocument.Text=NLS.GetString(42);
			m_btnClose.Text=NLS.GetString(94);

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_btnClose = new System.Windows.Forms.Button();
            this.m_gb1 = new System.Windows.Forms.GroupBox();
            this.m_btnSectionApply = new System.Windows.Forms.Button();
            this.m_cbOddFooter = new System.Windows.Forms.CheckBox();
            this.m_cbEvenFooter = new System.Windows.Forms.CheckBox();
            this.m_cbOddHeader = new System.Windows.Forms.CheckBox();
            this.m_cbEvenHeader = new System.Windows.Forms.CheckBox();
            this.m_gb2 = new System.Windows.Forms.GroupBox();
            this.m_btnDocument = new System.Windows.Forms.Button();
            this.m_cbDocument = new System.Windows.Forms.CheckBox();
            this.m_lblInfo = new System.Windows.Forms.Label();
            this.m_gb1.SuspendLayout();
            this.m_gb2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_btnClose
            // 
            this.m_btnClose.Location = new System.Drawing.Point(352, 184);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(80, 24);
            this.m_btnClose.TabIndex = 0;
            this.m_btnClose.Text = "Close";
            this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
            // 
            // m_gb1
            // 
            this.m_gb1.Controls.Add(this.m_btnSectionApply);
            this.m_gb1.Controls.Add(this.m_cbOddFooter);
            this.m_gb1.Controls.Add(this.m_cbEvenFooter);
            this.m_gb1.Controls.Add(this.m_cbOddHeader);
            this.m_gb1.Controls.Add(this.m_cbEvenHeader);
            this.m_gb1.Location = new System.Drawing.Point(8, 64);
            this.m_gb1.Name = "m_gb1";
            this.m_gb1.Size = new System.Drawing.Size(432, 56);
            this.m_gb1.TabIndex = 1;
            this.m_gb1.TabStop = false;
            this.m_gb1.Text = "Section";
            // 
            // m_btnSectionApply
            // 
            this.m_btnSectionApply.Location = new System.Drawing.Point(344, 24);
            this.m_btnSectionApply.Name = "m_btnSectionApply";
            this.m_btnSectionApply.Size = new System.Drawing.Size(80, 24);
            this.m_btnSectionApply.TabIndex = 4;
            this.m_btnSectionApply.Text = "Apply";
            this.m_btnSectionApply.Click += new System.EventHandler(this.m_btnSectionApply_Click);
            // 
            // m_cbOddFooter
            // 
            this.m_cbOddFooter.Checked = true;
            this.m_cbOddFooter.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_cbOddFooter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_cbOddFooter.Location = new System.Drawing.Point(176, 32);
            this.m_cbOddFooter.Name = "m_cbOddFooter";
            this.m_cbOddFooter.Size = new System.Drawing.Size(160, 16);
            this.m_cbOddFooter.TabIndex = 3;
            this.m_cbOddFooter.Text = "Odd Footer same as First";
            // 
            // m_cbEvenFooter
            // 
            this.m_cbEvenFooter.Checked = true;
            this.m_cbEvenFooter.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_cbEvenFooter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_cbEvenFooter.Location = new System.Drawing.Point(176, 16);
            this.m_cbEvenFooter.Name = "m_cbEvenFooter";
            this.m_cbEvenFooter.Size = new System.Drawing.Size(160, 16);
            this.m_cbEvenFooter.TabIndex = 2;
            this.m_cbEvenFooter.Text = "Even Footer same as First";
            // 
            // m_cbOddHeader
            // 
            this.m_cbOddHeader.Checked = true;
            this.m_cbOddHeader.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_cbOddHeader.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_cbOddHeader.Location = new System.Drawing.Point(16, 32);
            this.m_cbOddHeader.Name = "m_cbOddHeader";
            this.m_cbOddHeader.Size = new System.Drawing.Size(160, 16);
            this.m_cbOddHeader.TabIndex = 1;
            this.m_cbOddHeader.Text = "Odd Header same as First";
            // 
            // m_cbEvenHeader
            // 
            this.m_cbEvenHeader.Checked = true;
            this.m_cbEvenHeader.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_cbEvenHeader.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_cbEvenHeader.Location = new System.Drawing.Point(16, 16);
            this.m_cbEvenHeader.Name = "m_cbEvenHeader";
            this.m_cbEvenHeader.Size = new System.Drawing.Size(160, 16);
            this.m_cbEvenHeader.TabIndex = 0;
            this.m_cbEvenHeader.Text = "Even Header same as First";
            // 
            // m_gb2
            // 
            this.m_gb2.Controls.Add(this.m_btnDocument);
            this.m_gb2.Controls.Add(this.m_cbDocument);
            this.m_gb2.Location = new System.Drawing.Point(8, 128);
            this.m_gb2.Name = "m_gb2";
            this.m_gb2.Size = new System.Drawing.Size(432, 48);
            this.m_gb2.TabIndex = 2;
            this.m_gb2.TabStop = false;
            this.m_gb2.Text = "Document";
            // 
            // m_btnDocument
            // 
            this.m_btnDocument.Location = new System.Drawing.Point(344, 16);
            this.m_btnDocument.Name = "m_btnDocument";
            this.m_btnDocument.Size = new System.Drawing.Size(80, 24);
            this.m_btnDocument.TabIndex = 5;
            this.m_btnDocument.Text = "Apply";
            this.m_btnDocument.Click += new System.EventHandler(this.m_btnDocument_Click);
            // 
            // m_cbDocument
            // 
            this.m_cbDocument.Checked = true;
            this.m_cbDocument.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_cbDocument.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_cbDocument.Location = new System.Drawing.Point(16, 16);
            this.m_cbDocument.Name = "m_cbDocument";
            this.m_cbDocument.Size = new System.Drawing.Size(232, 24);
            this.m_cbDocument.TabIndex = 0;
            this.m_cbDocument.Text = "All Sections same as Current";
            // 
            // m_lblInfo
            // 
            this.m_lblInfo.Location = new System.Drawing.Point(8, 8);
            this.m_lblInfo.Name = "m_lblInfo";
            this.m_lblInfo.Size = new System.Drawing.Size(432, 48);
            this.m_lblInfo.TabIndex = 3;
            this.m_lblInfo.Text = "The Headers and Footers dialog allows to to synchronise header and footer regions" +
                " across the document. Select the options that you want below and then press the " +
                "required Apply button.";
            // 
            // HeadersFootersDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(450, 215);
            this.ControlBox = false;
            this.Controls.Add(this.m_lblInfo);
            this.Controls.Add(this.m_gb2);
            this.Controls.Add(this.m_gb1);
            this.Controls.Add(this.m_btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "HeadersFootersDialog";
            this.ShowInTaskbar = false;
            this.Text = "Headers and Footers";
            this.m_gb1.ResumeLayout(false);
            this.m_gb2.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void m_btnClose_Click(object sender, System.EventArgs e)
		{
			// The form is built with ControlBox false, so this button is the only way the form
			// offers to close itself.
			this.Close();
		}

		private void m_btnDocument_Click(object sender, System.EventArgs e)
		{
			// On No, no section is touched.
			if(System.Windows.Forms.MessageBox.Show("Are you sure that you want to synchronize all sections?", "Synchronize Sections", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question)==DialogResult.Yes)
			{
				for(int i=0;i<m_document.Sections.Count;i++)
				{
					Section sec=m_document.Sections.GetByIndex(i);
					// The current section is the source, so it is skipped; Equals decides which
					// entry that is.
					if(!sec.Equals(m_document.Section))
					{
						// Every flag is true here, so all six regions of each other section become
						// copies of the current section's, and regions the source lacks become
						// null.
						SynchroniseSections(m_document.Section, sec, true, true, true, true, true, true);
					}
				}
			}
		}

		private void m_btnSectionApply_Click(object sender, System.EventArgs e)
		{
			SynchroniseHeaders(m_document.Section, m_cbEvenHeader.Checked, m_cbOddHeader.Checked, m_cbEvenFooter.Checked, m_cbOddFooter.Checked);
		}


		#region Methods
		/// <summary>
		/// Each flag handles one region in the same way: a null source region nulls the target's;
		/// otherwise the target gets a new LayoutTable if it has none, then loads the source's
		/// saved XML.
		/// </summary>
		private void SynchroniseSections(Section source, Section target, bool firstHeader, bool firstFooter, bool evenHeader, bool oddHeader, bool evenFooter, bool oddFooter)
		{
			if(firstHeader)
			{	
				if(source.FirstPageHeader==null)
				{
					target.FirstPageHeader=null;
				}
				else
				{
					// The temporary document holds a declaration followed by an empty root, so
					// whatever Save writes into the root becomes DocumentElement.FirstChild, which
					// the Load call below casts to XmlElement.
					XmlDocument doc = new XmlDocument();
					XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
					doc.InsertAfter(dec, doc.LastChild);
					XmlElement el=doc.CreateElement("root");
					doc.InsertAfter(el, doc.LastChild);
					source.FirstPageHeader.Save(el);
					if(target.FirstPageHeader==null)
					{
						// The new table is constructed with the target section, not the source.
						target.FirstPageHeader=new CYNEZA.DocModel.DocTable.LayoutTable(target);
					}
					// The true argument is passed in the same way in every Load call in this
					// dialog.
					target.FirstPageHeader.Load((System.Xml.XmlElement)doc.DocumentElement.FirstChild, m_document.Version, true);
				}
			}
			
			if(firstFooter)
			{
				if(source.FirstPageFooter==null)
				{
					target.FirstPageFooter=null;
				}
				else
				{
					XmlDocument doc = new XmlDocument();
					XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
					doc.InsertAfter(dec, doc.LastChild);
					XmlElement el=doc.CreateElement("root");
					doc.InsertAfter(el, doc.LastChild);
					source.FirstPageFooter.Save(el);
					if(target.FirstPageFooter==null)
					{
						target.FirstPageFooter=new CYNEZA.DocModel.DocTable.LayoutTable(target);
					}
					target.FirstPageFooter.Load((System.Xml.XmlElement)doc.DocumentElement.FirstChild, m_document.Version, true);
				}
			}
			
			if(evenHeader)
			{
				if(source.EvenPageHeader==null)
				{
					target.EvenPageHeader=null;
				}
				else
				{
					XmlDocument doc = new XmlDocument();
					XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
					doc.InsertAfter(dec, doc.LastChild);
					XmlElement el=doc.CreateElement("root");
					doc.InsertAfter(el, doc.LastChild);
					source.EvenPageHeader.Save(el);
					if(target.EvenPageHeader==null)
					{
						target.EvenPageHeader=new CYNEZA.DocModel.DocTable.LayoutTable(target);
					}
					target.EvenPageHeader.Load((System.Xml.XmlElement)doc.DocumentElement.FirstChild, m_document.Version, true);
				}
			}
			
			if(oddHeader)
			{
				if(source.OddPageHeader==null)
				{
					target.OddPageHeader=null;
				}
				else
				{
					XmlDocument doc = new XmlDocument();
					XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
					doc.InsertAfter(dec, doc.LastChild);
					XmlElement el=doc.CreateElement("root");
					doc.InsertAfter(el, doc.LastChild);
					source.OddPageHeader.Save(el);
					if(target.OddPageHeader==null)
					{
						target.OddPageHeader=new CYNEZA.DocModel.DocTable.LayoutTable(target);
					}
					target.OddPageHeader.Load((System.Xml.XmlElement)doc.DocumentElement.FirstChild, m_document.Version, true);
				}
			}

			if(evenFooter)
			{
				if(source.EvenPageFooter==null)
				{
					target.EvenPageFooter=null;
				}
				else
				{
					XmlDocument doc = new XmlDocument();
					XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
					doc.InsertAfter(dec, doc.LastChild);
					XmlElement el=doc.CreateElement("root");
					doc.InsertAfter(el, doc.LastChild);
					source.EvenPageFooter.Save(el);
					if(target.EvenPageFooter==null)
					{
						target.EvenPageFooter=new CYNEZA.DocModel.DocTable.LayoutTable(target);
					}
					target.EvenPageFooter.Load((System.Xml.XmlElement)doc.DocumentElement.FirstChild, m_document.Version, true);
				}
			}
			
			if(oddFooter)
			{
				if(source.OddPageFooter==null)
				{
					target.OddPageFooter=null;
				}
				else
				{
					XmlDocument doc = new XmlDocument();
					XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
					doc.InsertAfter(dec, doc.LastChild);
					XmlElement el=doc.CreateElement("root");
					doc.InsertAfter(el, doc.LastChild);
					source.OddPageFooter.Save(el);
					if(target.OddPageFooter==null)
					{
						target.OddPageFooter=new CYNEZA.DocModel.DocTable.LayoutTable(target);
					}
					target.OddPageFooter.Load((System.Xml.XmlElement)doc.DocumentElement.FirstChild, m_document.Version, true);
				}
			}
		}
	
		/// <summary>
		/// Requires FirstPageHeader and FirstPageFooter, plus each even or odd region whose flag is
		/// set, to exist; unlike SynchroniseSections it creates no tables. For example, evenHeader
		/// true and oddHeader false reloads only EvenPageHeader from the first-page header's XML.
		/// </summary>
		private void SynchroniseHeaders(Section section, bool evenHeader, bool oddHeader, bool evenFooter, bool oddFooter)
		{
			// First Page
			XmlDocument doc = new XmlDocument();
			XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
			doc.InsertAfter(dec, doc.LastChild);
			XmlElement el=doc.CreateElement("root");
			doc.InsertAfter(el, doc.LastChild);
			section.FirstPageHeader.Save(el);

			// The one saved element is loaded into each selected region, so both can take their
			// content from the same XML.
			if(evenHeader)
				section.EvenPageHeader.Load((System.Xml.XmlElement)doc.DocumentElement.FirstChild, m_document.Version, true);
			if(oddHeader)
				section.OddPageHeader.Load((System.Xml.XmlElement)doc.DocumentElement.FirstChild, m_document.Version, true);
			
			// First Page Footer
			doc = new XmlDocument();
			dec = doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
			doc.InsertAfter(dec, doc.LastChild);
			el=doc.CreateElement("root");
			doc.InsertAfter(el, doc.LastChild);
			section.FirstPageFooter.Save(el);

			if(evenFooter)
				section.EvenPageFooter.Load((System.Xml.XmlElement)doc.DocumentElement.FirstChild, m_document.Version, true);
			if(oddFooter)
				section.OddPageFooter.Load((System.Xml.XmlElement)doc.DocumentElement.FirstChild, m_document.Version, true);
		}
		#endregion	
	}
}
