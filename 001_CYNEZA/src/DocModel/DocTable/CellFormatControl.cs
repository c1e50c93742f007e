/*
 * Lets the user choose one of five traffic-light styles for a table cell from a combo box and edit
 * the chosen formatter's properties in a property grid. The CellFormatInfo setter loads an
 * existing format: it stores the object, selects the combo item that matches the formatter's exact
 * runtime type, and shows that formatter in the grid. Each change of the combo selection runs the
 * selection handler. The handler keeps the current formatter if it already has the chosen type;
 * otherwise it creates a new one, stores it in the shared m_formatInfo, and points the grid at it.
 * The order of the combo items must match the indexes tested in both the setter and the handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Web;
using System.Text;

namespace CYNEZA.DocModel.DocTable
{
	public class CellFormatControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// The format info being edited, shared by the setter and the selection handler; the
        /// handler writes new formatters into this same object, so the caller that supplied it sees
        /// the change.
        /// </summary>
        private CellFormatInfo m_formatInfo;
        /// <summary>
        /// Item positions 0 to 4 are the style indexes that the setter and the handler rely on.
        /// </summary>
        private System.Windows.Forms.ComboBox m_cbFormat;
        private System.Windows.Forms.PropertyGrid m_propertyGrid;
		private System.Windows.Forms.Panel m_panelTop;
		private System.Windows.Forms.Panel m_panelBottom;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.Container components = null;

		public CellFormatControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // Runs after InitializeComponent so the localized label text replaces the designer's
            // default text rather than being overwritten by it.
            SetUICulture();
            m_cbFormat.Items.Add(TrafficLightStyle.None);
            m_cbFormat.Items.Add(TrafficLightStyle.DocumentStyle);
            m_cbFormat.Items.Add(TrafficLightStyle.RAG);
            m_cbFormat.Items.Add(TrafficLightStyle.GAR);
            m_cbFormat.Items.Add(TrafficLightStyle.Tone);

            // Moving from no selection to index 0 raises SelectedIndexChanged, so the handler
            // already runs during construction; with m_formatInfo still null it builds a
            // CellFormatInfo through the property setter.
            m_cbFormat.SelectedIndex = 0;
            
		}
        private void SetUICulture()
        {
            label1.Text = NLS.GetString(NLSID.GenericTable_StyleLabel); //"Style:"
        }        
        public CellFormatInfo CellFormatInfo
        {
            get { return m_formatInfo; }
            // A null value is ignored and the previous format info stays in place.
            set
            {
                if (value != null)
                {
                    // Assigned before any SelectedIndex change because that change raises the
                    // handler, which then finds this object and its formatter already in place.
                    m_formatInfo = value;

                    // With no formatter the combo goes back to "None" and the grid is not touched
                    // here.
                    if (m_formatInfo.CellFormatter == null)
                    {
                        m_cbFormat.SelectedIndex = 0;

                        return;
                    }
                    
                    value.CellFormatter.GetType().ToString();

                    // Exact type comparisons, so a formatter whose runtime type is a subclass of
                    // one of these matches none of them and leaves the selection unchanged. When
                    // the index does change, the handler sees a formatter of the chosen type and
                    // keeps it, so edited values survive loading.
                    if (value.CellFormatter.GetType() == typeof(TrafficLightDocumentStyle))
                    {
                        m_cbFormat.SelectedIndex = 1;
                    }

                    if (value.CellFormatter.GetType() == typeof(TrafficLightRAG))
                    {

                        m_cbFormat.SelectedIndex = 2;

                    }

                    if (value.CellFormatter.GetType() == typeof(TrafficLightGAR))
                    {

                        m_cbFormat.SelectedIndex = 3;

                    }

                    if (value.CellFormatter.GetType() == typeof(TrafficLightTone))
                    {

                        m_cbFormat.SelectedIndex = 4;

                    }


                    // The grid edits the formatter instance itself, so every property change lands
                    // directly in m_formatInfo.CellFormatter.
                    m_propertyGrid.SelectedObject = m_formatInfo.CellFormatter;

                }
            }
        }		

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed disposal releases the designer container; the base class handles the
			// rest.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.m_cbFormat = new System.Windows.Forms.ComboBox();
            this.m_panelTop = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.m_panelBottom = new System.Windows.Forms.Panel();
            this.m_panelTop.SuspendLayout();
            this.m_panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_propertyGrid
            // 
            this.m_propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.m_propertyGrid.Location = new System.Drawing.Point(0, 0);
            this.m_propertyGrid.Name = "m_propertyGrid";
            this.m_propertyGrid.Size = new System.Drawing.Size(368, 152);
            this.m_propertyGrid.TabIndex = 0;
            // 
            // m_cbFormat
            // 
            this.m_cbFormat.Location = new System.Drawing.Point(48, 8);
            this.m_cbFormat.Name = "m_cbFormat";
            this.m_cbFormat.Size = new System.Drawing.Size(184, 21);
            this.m_cbFormat.TabIndex = 1;
            this.m_cbFormat.SelectedIndexChanged += new System.EventHandler(this.m_cbFormat_SelectedIndexChanged);
            // 
            // m_panelTop
            // 
            this.m_panelTop.Controls.Add(this.m_cbFormat);
            this.m_panelTop.Controls.Add(this.label1);
            this.m_panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_panelTop.Location = new System.Drawing.Point(0, 0);
            this.m_panelTop.Name = "m_panelTop";
            this.m_panelTop.Size = new System.Drawing.Size(368, 32);
            this.m_panelTop.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Style:";
            // 
            // m_panelBottom
            // 
            this.m_panelBottom.Controls.Add(this.m_propertyGrid);
            this.m_panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_panelBottom.Location = new System.Drawing.Point(0, 32);
            this.m_panelBottom.Name = "m_panelBottom";
            this.m_panelBottom.Size = new System.Drawing.Size(368, 152);
            this.m_panelBottom.TabIndex = 3;
            // 
            // CellFormatControl
            // 
            this.Controls.Add(this.m_panelBottom);
            this.Controls.Add(this.m_panelTop);
            this.Name = "CellFormatControl";
            this.Size = new System.Drawing.Size(368, 184);
            this.m_panelTop.ResumeLayout(false);
            this.m_panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void m_cbFormat_SelectedIndexChanged(object sender, System.EventArgs e)
        {


            // An index of -1 matches no case and leaves everything unchanged.
            int iIndex = m_cbFormat.SelectedIndex;

            switch (iIndex)
            {
                case 0: //none
                    {
                        if (m_formatInfo != null)
                        {
                            // Clears the formatter on the shared info and empties the grid in one
                            // assignment chain.
                            m_propertyGrid.SelectedObject = m_formatInfo.CellFormatter = null;
                        }
                        else
                        {
                            // The setter path is used here so the new info gets the same combo and
                            // grid handling as one passed in from outside.
                            CellFormatInfo = new CellFormatInfo(null);
                        }
                        
                        // The index is already 0 when this case runs, so this does not raise the
                        // event again.
                        m_cbFormat.SelectedIndex = 0;

                        break;
                    }

                // Cases 1 to 4 follow the same pattern. For example, if the info holds a
                // TrafficLightRAG and the user picks index 1, the RAG formatter is replaced by a
                // new TrafficLightDocumentStyle. Picking index 1 again keeps the existing instance
                // and its edited values.
                case 1:
                    {
                        // With no info yet, one is created directly in the field, not through the
                        // setter, because the combo already shows the wanted style.
                        if (m_formatInfo == null)
                        {
                            m_formatInfo = new CellFormatInfo(null);
                            CellFormatter cf;
                            m_propertyGrid.SelectedObject = m_formatInfo.CellFormatter = cf = new TrafficLightDocumentStyle();
                        }
                        else
                        {
                            if (m_formatInfo.CellFormatter != null)
                            {
                                // Keeping the existing instance is what lets the setter's index
                                // change reuse the loaded formatter instead of resetting it.
                                if (m_formatInfo.CellFormatter.GetType() == typeof(TrafficLightDocumentStyle))
                                {
                                    m_propertyGrid.SelectedObject = m_formatInfo.CellFormatter;
                                }
                                else
                                {
                                    CellFormatter cf;
                                    m_propertyGrid.SelectedObject = m_formatInfo.CellFormatter = cf = new TrafficLightDocumentStyle();
                                }
                            }
                            else
                            {
                                // A null formatter falls through to creating a fresh one of the
                                // chosen type.
                                CellFormatter cf;
                                m_propertyGrid.SelectedObject = m_formatInfo.CellFormatter = cf = new TrafficLightDocumentStyle();
                            }
                        }

                        break;
                    }

                // RAG style; same keep-or-replace rule as index 1.
                case 2:
                    {
                        if (m_formatInfo == null)
                        {
                            m_formatInfo = new CellFormatInfo(null);
                            CellFormatter cf;
                            m_propertyGrid.SelectedObject = m_formatInfo.CellFormatter = cf = new TrafficLightRAG();
                        }
                        else
                        {
                            if (m_formatInfo.CellFormatter != null)
                            {
                                if (m_formatInfo.CellFormatter.GetType() == typeof(TrafficLightRAG))
                                {
                                    m_propertyGrid.SelectedObject = m_formatInfo.CellFormatter;
                                }
                                else
                                {
                                    CellFormatter cf;
                                    m_propertyGrid.SelectedObject = m_formatInfo.CellFormatter = cf = new TrafficLightRAG();
                                }
                            }
                            else
                            {
                                CellFormatter cf;
                                m_propertyGrid.SelectedObject = m_formatInfo.CellFormatter = cf = new TrafficLightRAG();
                            }
                        }

                        break;
                    }

                // GAR style; same keep-or-replace rule as index 1.
                case 3:
                    {
                        if (m_formatInfo == null)
                        {
                            m_formatInfo = new CellFormatInfo(null);
                            CellFormatter cf;
                            m_propertyGrid.SelectedObject = m_formatInfo.CellFormatter = cf = new TrafficLightGAR();
                        }
                        else
                        {
                            if (m_formatInfo.CellFormatter != null)
                            {
                                if (m_formatInfo.CellFormatter.GetType() == typeof(TrafficLightGAR))
                                {
                                    m_propertyGrid.SelectedObject = m_formatInfo.CellFormatter;
                                }
                                else
                                {
                                    CellFormatter cf;
                                    m_propertyGrid.SelectedObject = m_formatInfo.CellFormatter = cf = new TrafficLightGAR();
                                }
                            }
                            else
                            {
                                CellFormatter cf;
                                m_propertyGrid.SelectedObject = m_formatInfo.CellFormatter = cf = new TrafficLightGAR();
                            }
                        }

                        break;
                    }

                // Tone style; same keep-or-replace rule as index 1.
                case 4:
                    {
                        if (m_formatInfo == null)
                        {
                            m_formatInfo = new CellFormatInfo(null);
                            CellFormatter cf;
                            m_propertyGrid.SelectedObject = m_formatInfo.CellFormatter = cf = new TrafficLightTone();
                        }
                        else
                        {
                            if (m_formatInfo.CellFormatter != null)
                            {
                                // Only an exact TrafficLightTone is kept; any other formatter type
                                // is replaced.
                                if (m_formatInfo.CellFormatter.GetType() == typeof(TrafficLightTone))
                                {
                                    m_propertyGrid.SelectedObject = m_formatInfo.CellFormatter;
                                }
                                else
                                {
                                    CellFormatter cf;
                                    m_propertyGrid.SelectedObject = m_formatInfo.CellFormatter = cf = new TrafficLightTone();
                                }
                            }
                            else
                            {
                                CellFormatter cf;
                                m_propertyGrid.SelectedObject = m_formatInfo.CellFormatter = cf = new TrafficLightTone();
                            }
                        }

                        break;
                    }
            }

 
        }

	}
}
