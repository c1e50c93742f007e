/*
 * Shows a small top-most window holding a tree of one cube's metadata, and lets the user pick an
 * entry, whose stored name the owner then reads through SelectedItem. The tree is built by
 * Populate from the parser's investigator: an AdomdInvestigator is read through its AdomdClient
 * connection, and an OdboInvestigator through a COM ADOMD catalog. Populate runs when Parser is
 * assigned with an investigator, or when the form becomes visible and the investigator's cube
 * differs from the one last loaded. Enter, double-click, space and period raise ItemSelected.
 * Escape or loss of focus on the tree hides the form.
 */
using System;
using System.Windows.Forms;

using Microsoft.AnalysisServices;
using Microsoft.AnalysisServices.AdomdClient;

namespace CYNEZA.Olap.Mdx2
{
	internal class MetadataCompleteForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TreeView m_tvMeta;
        private System.Windows.Forms.ImageList m_imageList;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// ItemSelected - Event raised when either the user double clicks on a node or selects a node and presses enter
        /// This event is also raised when a period or space are entered
        /// </summary>
        internal event EventHandler ItemSelected;

        MdxParser m_parser = null;
        /// <summary>
        /// Name of the cube the tree was last built for. OnVisibleChanged compares it with the
        /// investigator's cube to decide whether the tree must be rebuilt.
        /// </summary>
        string m_cube = "";

		internal MetadataCompleteForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Hides the form whenever the tree loses focus, for example when the user clicks
            // elsewhere.
            this.m_tvMeta.LostFocus += new EventHandler(m_tvMeta_LostFocus);
        }

        /// <summary>
        /// SelectedItem - The Selected Item in the tree view or null if nothing is selected
        /// </summary>
        internal string SelectedItem
        {
            get
            {
                // Returns the node's Tag rather than its caption. That is a server unique name, or
                // for the root the bracketed cube name, so a root node captioned Sales yields
                // "[Sales]".
                if (this.m_tvMeta.SelectedNode != null)
                    return (string)this.m_tvMeta.SelectedNode.Tag;
                else
                    return (null);
            }
        }

        /// <summary>
        /// Parser - The MDX Parser which holds an investigator object
        /// </summary>
        internal MdxParser Parser
        {
            get
            {
                return (m_parser);
            }
            set
            {
                // When the investigator is still null, nothing is built here. Building waits until
                // the form is shown with an investigator whose cube differs from m_cube.
                m_parser = value;
                if(m_parser.Investigator != null)
                {
                    Populate();
                }
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if(this.Visible == true)
            {
                // Rebuilds only when the cube has changed since the last Populate, so showing the
                // form again for the same cube does not query the server again.
                if (m_parser != null && m_parser.Investigator != null &&
                    m_cube != m_parser.Investigator.Cube)
                {
                    Populate();
                }
            }
        }

        /// <summary>
        /// Populate the Tree view from the m_parser object which should have a fully instantiated
        /// investigator
        /// </summary>
        private void Populate()
        {
            // Recorded before the tree is built, so OnVisibleChanged treats this cube as already
            // loaded.
            m_cube = m_parser.Investigator.Cube;
            m_tvMeta.Nodes.Clear();
			// The exact type is compared, so a subclass of either investigator matches neither
			// branch and the tree is left empty.
			if(m_parser.Investigator.GetType() == typeof(AdomdInvestigator))
			{
				AdomdDataSource adomdDS = (AdomdDataSource)m_parser.Investigator.OlapDataSource;
				// An unknown cube name gives null here, which is turned into an exception.
				CubeDef cubeDef = adomdDS.Connection.Cubes[m_parser.Investigator.Cube];
				if(cubeDef == null)
				{
					throw new Exception("Invalid Cube '" + m_parser.Investigator.Cube + "' specified");
				}

				// Image indices follow the ImageList keys: 0 cube, 1 dimension, 2 hierarchy, 3
				// level, 4 attribute hierarchy, 5 measures.
				TreeNode tnCube = new TreeNode(m_parser.Investigator.Cube, 0, 0);
				tnCube.Tag = "[" + m_parser.Investigator.Cube + "]";
				m_tvMeta.Nodes.Add(tnCube);
			
				foreach(Microsoft.AnalysisServices.AdomdClient.Dimension dim in cubeDef.Dimensions)
				{
					TreeNode tnDim;
					if(dim.DimensionType == Microsoft.AnalysisServices.AdomdClient.DimensionTypeEnum.Measure)
					{
						tnDim = new TreeNode(dim.Caption,5,5);
					}
					else
					{
						tnDim = new TreeNode(dim.Caption,1,1);
					}
					tnDim.Tag = dim.UniqueName;
					tnCube.Nodes.Add(tnDim);
					foreach(Microsoft.AnalysisServices.AdomdClient.Hierarchy hier in dim.Hierarchies)
					{
						TreeNode tnHier;
						// Attribute hierarchies get image 4 and all other hierarchies get image 2.
						// Every hierarchy still gets its own node with its levels under it.
						if(hier.HierarchyOrigin == Microsoft.AnalysisServices.AdomdClient.HierarchyOrigin.AttributeHierarchy)
						{
							tnHier = new TreeNode(hier.Caption, 4, 4);
						}
						else
						{
							tnHier = new TreeNode(hier.Caption, 2, 2);
						}
						tnHier.Tag = hier.UniqueName; 
						tnDim.Nodes.Add(tnHier);
						foreach(Microsoft.AnalysisServices.AdomdClient.Level level in hier.Levels)
						{
							TreeNode tnLevel = new TreeNode(level.Caption, 3, 3);
							tnLevel.Tag = level.UniqueName;
							tnHier.Nodes.Add(tnLevel);
						}
					}

				}
				// Expands only the root, so dimensions are visible at once while deeper levels
				// stay collapsed.
				tnCube.Expand();
			} // end if is adomdInvestigator

			if(m_parser.Investigator.GetType() == typeof(OdboInvestigator))
			{
				OdboDataSource odboDS = (OdboDataSource)m_parser.Investigator.OlapDataSource;
				
				// Opens a COM ADOMD catalog over the data source's existing connection to read the
				// cube definitions.
				ADOMD.Catalog cat = new ADOMD.CatalogClass();
				cat.ActiveConnection = odboDS.Connection;
				ADOMD.CubeDef cubeDef = cat.CubeDefs[m_parser.Investigator.Cube];
				if(cubeDef == null)
				{
					throw new Exception("Invalid Cube '" + m_parser.Investigator.Cube + "' specified");
				}

				TreeNode tnCube = new TreeNode(m_parser.Investigator.Cube, 0, 0);
				tnCube.Tag = "[" + m_parser.Investigator.Cube + "]";
				m_tvMeta.Nodes.Add(tnCube);
				foreach(ADOMD.Dimension dim in cubeDef.Dimensions)
				{
					TreeNode tnDim;
					// This path has no dimension type to test, so the measures dimension is
					// recognised by its name.
					if(dim.Name == "Measures")
					{
						tnDim = new TreeNode(dim.Name,5,5);
					}
					else
					{
						tnDim = new TreeNode(dim.Name,1,1);
					}
					tnDim.Tag = dim.UniqueName;
					tnCube.Nodes.Add(tnDim);
					foreach(ADOMD.Hierarchy hier in dim.Hierarchies)
					{
						// A hierarchy sharing its dimension's unique name gets no node of its own.
						// Its levels, shown by caption, hang directly under the dimension node,
						// while other hierarchies' levels are shown by name.
						if(hier.UniqueName == dim.UniqueName)
						{
							// this is a special hierarchy, it is the attribute hierarchy which we want to handle
							// slightly differently
							foreach(ADOMD.Level level in hier.Levels)
							{
								TreeNode tnLevel = new TreeNode(level.Caption, 3, 3);
								tnLevel.Tag = level.UniqueName;
								tnDim.Nodes.Add(tnLevel);
							}
						}
						else
						{
							TreeNode tnHier = new TreeNode(hier.Name, 2, 2);
							tnHier.Tag = hier.UniqueName; 
							tnDim.Nodes.Add(tnHier);
							foreach(ADOMD.Level level in hier.Levels)
							{
								TreeNode tnLevel = new TreeNode(level.Name, 3, 3);
								tnLevel.Tag = level.UniqueName;
								tnHier.Nodes.Add(tnLevel);
							}
						}
					}

				}
				tnCube.Expand();
			} // end if is odboInvestigator
        }
        private void m_tvMeta_LostFocus(object sender, EventArgs e)
        {
            this.Hide();
        }
        /// <summary>
        /// Enter sends EventArgs.Empty, while space and period send ItemSelectedArgs carrying that
        /// character, so a handler can tell which key made the selection.
        /// </summary>
        private void m_tvMeta_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                ItemSelected.Invoke(this, EventArgs.Empty);
            }
            else
                if (e.KeyCode == Keys.Escape)
            {
                this.Hide();
            }
            else
                if (e.KeyCode == Keys.Space)
            {
                ItemSelected.Invoke(this, new ItemSelectedArgs(' '));
            }
            else
                if (e.KeyCode == Keys.OemPeriod)
            {
                ItemSelected.Invoke(this, new ItemSelectedArgs('.'));
            }
        }
        /// <summary>
        /// Double-click raises the same plain selection as Enter.
        /// </summary>
        private void m_tvMeta_DoubleClick(object sender, EventArgs e)
        {
            ItemSelected.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // components owns the ImageList, so disposing it also releases the tree's images.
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MetadataCompleteForm));
            this.m_tvMeta = new System.Windows.Forms.TreeView();
            this.m_imageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // m_tvMeta
            // 
            this.m_tvMeta.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tvMeta.ImageIndex = 0;
            this.m_tvMeta.ImageList = this.m_imageList;
            this.m_tvMeta.Location = new System.Drawing.Point(3, 3);
            this.m_tvMeta.Name = "m_tvMeta";
            this.m_tvMeta.SelectedImageIndex = 0;
            this.m_tvMeta.Size = new System.Drawing.Size(263, 140);
            this.m_tvMeta.TabIndex = 0;
            this.m_tvMeta.DoubleClick += new System.EventHandler(this.m_tvMeta_DoubleClick);
            this.m_tvMeta.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_tvMeta_KeyDown);
            // 
            // m_imageList
            // 
            this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
            this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_imageList.Images.SetKeyName(0, "Cube.png");
            this.m_imageList.Images.SetKeyName(1, "Dimension.png");
            this.m_imageList.Images.SetKeyName(2, "Hierarchy.png");
            this.m_imageList.Images.SetKeyName(3, "Level.png");
            this.m_imageList.Images.SetKeyName(4, "AttributeHierarchy.png");
            this.m_imageList.Images.SetKeyName(5, "Measures.png");
            // 
            // MetadataCompleteForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(269, 146);
            this.ControlBox = false;
            this.Controls.Add(this.m_tvMeta);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MetadataCompleteForm";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.ResumeLayout(false);

        }
		#endregion
	}
}
