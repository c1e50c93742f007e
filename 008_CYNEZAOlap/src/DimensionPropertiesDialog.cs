/*
 * Shows a checkable tree of the axis's dimensions, their levels and each level's member
 * properties, and turns the checked items into a comma-separated list of property unique names.
 * The constructor builds the tree once from the axis. The caller can then pre-check nodes by
 * assigning Properties, and every user check rebuilds the string that Properties returns. The
 * m_checking flag is shared between the Properties setter and the AfterCheck handler so that
 * checks made by code neither cascade nor trigger a rebuild. For some data source types, intrinsic
 * member properties and properties common to all levels are added directly under the dimension
 * node.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using CYNEZA.Olap.InvestigatorInternals;
using CYNEZA.Olap.Tools;
using NLS = CYNEZA.Olap.Tools.NLS;
using CYNEZA.DocModel;

namespace CYNEZA.Olap
{
	internal class DimensionPropertiesDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button m_btnClose;
		private SelectionAxis m_axis;
		private System.Windows.Forms.TreeView m_tvProperties;
		private System.Windows.Forms.ImageList m_imageListLevels;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set while code changes Checked values so that m_tvProperties_AfterCheck returns at once
		/// instead of cascading or rebuilding m_text.
		/// </summary>
		private bool m_checking;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Comma-separated tags of the checked nodes; it starts empty, so Properties returns an
		/// empty string before anything is set or checked.
		/// </summary>
		private string m_text="";
		internal DimensionPropertiesDialog(SelectionAxis axis) 
		{
			m_axis = axis;
			InitializeComponent();
			SetUICulture();

			// Each dimension becomes a root node with image 6, and its children are one node per
			// level, each holding that level's property nodes.
			for (int d = 0; d < m_axis.DimensionCount; d++)
			{
				SelectionTree sT = m_axis.GetDimensionByIndex (d);
				TreeNode tN = new TreeNode(sT.Caption);
				tN.ImageIndex = tN.SelectedImageIndex = 6;
				m_tvProperties.Nodes.Add(tN);
				ArrayList levels = sT.Levels;

				//Hierarchy level

				for (int l = 0; l < levels.Count; l++)
				{
					CYNEZA.Olap.InvestigatorInternals.SelectionLevel level = (CYNEZA.Olap.InvestigatorInternals.SelectionLevel)levels[l];
					// Level numbers map to images 0 to 5 by subtracting one, so level 1 uses image
					// 0, and any level deeper than 6 reuses image 5.
					int lNumber = (int)level.LevelNumber - 1;
					if (lNumber > 5)
						lNumber = 5;
					TreeNode node = new TreeNode(level.Caption);
					node.ImageIndex = node.SelectedImageIndex = lNumber;
					tN.Nodes.Add(node);
					//Level properties
					for (int p = 0; p < level.Properties.Count; p++)
					{
						string key = (string)level.Properties.GetKey(p);
						string val = (string)level.Properties.GetByIndex(p);
						TreeNode pNode = new TreeNode(val);
						// The tag is the name that goes into Properties: level unique name
						// [Product].[Brand] with key Color gives [Product].[Brand].[Color]. The
						// node text shows the property's value from the level's list.
						pNode.Tag = level.UniqueName + ".[" + key + "]";
						pNode.ImageIndex = pNode.SelectedImageIndex = 7;
						node.Nodes.Add(pNode);
					}
				}

				// Only dimensions with at least one level get common or intrinsic properties;
				// tN.Nodes[l] lines up with levels[l] here because each level added exactly one
				// child.
				if (tN.Nodes.Count > 0)
				{
					ArrayList commonProps = new ArrayList();
					// A property of the first level counts as common when every other level has a
					// property with the same display text; levels with i or fewer properties are
					// not tested and do not rule it out.
					for (int i = 0; i < tN.Nodes[0].Nodes.Count; i++)
					{
						string name = tN.Nodes[0].Nodes[i].Text;
						bool isCommon=true;
						for (int l = 0; l < levels.Count; l++)
						{
							bool found=false;
							if (tN.Nodes[l].Nodes.Count > i)
							{
								foreach (TreeNode n in tN.Nodes[l].Nodes)
								{
									if (n.Text == name)
									{
										found=true;
										break;
									}
								}
								if (!found)
								{
									isCommon = false;
									break;
								}
							}
						}
						if (isCommon)
						{
							string pname = (string)tN.Nodes[0].Nodes[i].Tag;
							// Keeps only the last bracketed part of the tag: in
							// [Product].[Brand].[Color] the last "].[" sits just before .[Color],
							// so adding 2 leaves [Color], and the new tag becomes the hierarchy
							// name plus .[Color].
							pname = pname.Substring(pname.LastIndexOf("].[") + 2);
							TreeNode t = new TreeNode(name);
							t.Tag = sT.HierarchyUniqueName + "." + pname;
							commonProps.Add(t);
						}
					}

                    // For this source type the per-level nodes are removed, leaving only the
                    // common properties gathered above; those were built as new nodes, so they
                    // survive the clear.
                    if (axis.Investigator.OlapDataSource.SourceType == DataSourceType.OleDbOlapInternal)
                    {
                        tN.Nodes.Clear();   
                    }

					// Insertion point under the dimension node; intrinsic and common properties go
					// ahead of any remaining level nodes, in the order they are added.
					int index=0;


					// For these Analysis Services sources a fixed set of intrinsic member
					// properties is listed first, each with image 8 and a tag naming the property
					// on the hierarchy rather than on a level.
					if (sT.Investigator.OlapDataSource.SourceType == DataSourceType.AnalysisServices2000 || sT.Investigator.OlapDataSource.SourceType == DataSourceType.MicrosoftAnalysisServices)
					{
						TreeNode captionNode = new TreeNode("Caption", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[MEMBER_CAPTION]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Children Cardinality", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[CHILDREN_CARDINALITY]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Cube Name", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[CUBE_NAME]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Custom Rollup", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[CUSTOM_ROLLUP]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Custom Rollup Properties", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[CUSTOM_ROLLUP_PROPERTIES]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Description", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[DESCRIPTION]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Dimension Unique Name", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[DIMENSION_UNIQUE_NAME]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Hierarchy Unique Name", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[HIERARCHY_UNIQUE_NAME]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Is Data Member", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[IS_DATAMEMBER]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Level Number", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[LEVEL_NUMBER]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Level Unique Name", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[LEVEL_UNIQUE_NAME]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Member Caption", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[MEMBER_CAPTION]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Member Key", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[MEMBER_KEY]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Member Name", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[MEMBER_NAME]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Member Type", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[MEMBER_TYPE]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Member Unique Name", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[MEMBER_UNIQUE_NAME]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Member Value", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[MEMBER_VALUE]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Parent Count", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[PARENT_COUNT]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Parent Level", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[PARENT_LEVEL]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Parent Unique Name", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[PARENT_UNIQUE_NAME]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Skipped Levels", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[SKIPPED_LEVELS]";
						tN.Nodes.Insert(index, captionNode);
						index++;

						captionNode = new TreeNode("Unary Operator", 8, 8);
						captionNode.Tag = sT.HierarchyUniqueName + ".[UNARY_OPERATOR]";
						tN.Nodes.Insert(index, captionNode);
						index++;
					}


					// Common properties take image 7 and follow the intrinsic ones, or start at
					// the top when no intrinsic nodes were added.
					for (int i = 0; i < commonProps.Count; i++)
					{
						((TreeNode)commonProps[i]).ImageIndex = 7;
						((TreeNode)commonProps[i]).SelectedImageIndex = 7;
						tN.Nodes.Insert(index, (TreeNode)commonProps[i]);
						index++;
					}
				}
			}
			
			m_tvProperties.ExpandAll();
		}

		/// <summary>
		/// Replaces the designer's default texts with localized strings fetched by id.
		/// </summary>
		private void SetUICulture()
		{
			m_btnClose.Text = NLS.GetString(178);
			label1.Text = NLS.GetString(207);
			this.Text = NLS.GetString(16);
		}
		/// <summary>
		/// Reading returns the list built by the last check change. Writing stores the string and
		/// checks each node one or two steps under a dimension whose tag occurs in it as a
		/// substring.
		/// </summary>
		internal string Properties
		{
			get
			{
				return m_text;
			}
			set
			{
				m_text = value;
				// Raised so that setting Checked below does not run the AfterCheck cascade or
				// overwrite m_text with the tree's partial state.
				m_checking = true;
				// A match only ever sets Checked to true: nodes whose tags are absent keep their
				// current state, and untagged level nodes are never matched.
				for (int i = 0; i < m_tvProperties.Nodes.Count; i++)
				{
					if (m_tvProperties.Nodes[i].Nodes.Count > 0)
					{
						//Level
						for (int l = 0; l < m_tvProperties.Nodes[i].Nodes.Count; l++)
						{
							TreeNode node1 = m_tvProperties.Nodes[i].Nodes[l];
							if (node1.Tag != null)
							{
								string v1 = (string)node1.Tag;
								if (m_text.Contains(v1))
								{
									node1.Checked = true;
								}
							}
							if (m_tvProperties.Nodes[i].Nodes[l].Nodes.Count > 0)
							{
								//Property
								for (int p = 0; p < m_tvProperties.Nodes[i].Nodes[l].Nodes.Count; p++)
								{
									TreeNode node2 = m_tvProperties.Nodes[i].Nodes[l].Nodes[p];
									if (node2.Tag != null)
									{
										string v2 = (string)node2.Tag;
										if (m_text.Contains(v2))
										{
											node2.Checked = true;
										}
									}
								}
							}
						}
					}
				}
				m_checking = false;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DimensionPropertiesDialog));
			this.m_btnClose = new System.Windows.Forms.Button();
			this.m_tvProperties = new System.Windows.Forms.TreeView();
			this.m_imageListLevels = new System.Windows.Forms.ImageList(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_btnClose
			// 
			this.m_btnClose.Location = new System.Drawing.Point(288, 288);
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.Size = new System.Drawing.Size(88, 24);
			this.m_btnClose.TabIndex = 0;
			this.m_btnClose.Text = "Close";
			this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
			// 
			// m_tvProperties
			// 
			this.m_tvProperties.CheckBoxes = true;
			this.m_tvProperties.ImageIndex = 0;
			this.m_tvProperties.ImageList = this.m_imageListLevels;
			this.m_tvProperties.Location = new System.Drawing.Point(8, 24);
			this.m_tvProperties.Name = "m_tvProperties";
			this.m_tvProperties.SelectedImageIndex = 0;
			this.m_tvProperties.Size = new System.Drawing.Size(368, 258);
			this.m_tvProperties.TabIndex = 2;
			this.m_tvProperties.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.m_tvProperties_AfterCheck);
			// 
			// m_imageListLevels
			// 
			this.m_imageListLevels.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageListLevels.ImageStream")));
			this.m_imageListLevels.TransparentColor = System.Drawing.Color.Transparent;
			this.m_imageListLevels.Images.SetKeyName(0, "Level1.bmp");
			this.m_imageListLevels.Images.SetKeyName(1, "Level2.bmp");
			this.m_imageListLevels.Images.SetKeyName(2, "Level3.bmp");
			this.m_imageListLevels.Images.SetKeyName(3, "Level4.bmp");
			this.m_imageListLevels.Images.SetKeyName(4, "Level5.bmp");
			this.m_imageListLevels.Images.SetKeyName(5, "Level6.bmp");
			this.m_imageListLevels.Images.SetKeyName(6, "Dimension.bmp");
			this.m_imageListLevels.Images.SetKeyName(7, "Properties16.png");
			this.m_imageListLevels.Images.SetKeyName(8, "IntrinsicProperties16.png");
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(5, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(325, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "Select the properties required from the hierarchy/levels listed below.";
			// 
			// DimensionPropertiesDialog
			// 
			this.AcceptButton = this.m_btnClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(384, 324);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_tvProperties);
			this.Controls.Add(this.m_btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "DimensionPropertiesDialog";
			this.ShowInTaskbar = false;
			this.Text = "Member Properties";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void m_btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Runs on every check change the user makes. It cascades checks from untagged dimension
		/// and level nodes, then rebuilds m_text from the whole tree.
		/// </summary>
		private void m_tvProperties_AfterCheck(object sender, TreeViewEventArgs e)
		{
			// Changes made by the cascade below or by the Properties setter raise this event
			// again; returning here stops the recursion.
			if (m_checking)
				return;

			// Untagged nodes are dimensions and levels. Checking one sets its children and
			// grandchildren to the same state, which for a dimension reaches down to the property
			// nodes.
			if (e.Node.Tag == null)
			{
				m_checking = true;
				if (e.Node.Nodes.Count > 0)
				{
					for (int i = 0; i < e.Node.Nodes.Count; i++)
					{
						e.Node.Nodes[i].Checked = e.Node.Checked;
						if (e.Node.Nodes[i].Nodes.Count > 0)
						{
							for (int j = 0; j < e.Node.Nodes[i].Nodes.Count; j++)
							{
								e.Node.Nodes[i].Nodes[j].Checked = e.Node.Checked;
							}
						}
					}
				}
				m_checking = false;
			}
			// Walks the tree in display order and joins the tags of checked, tagged nodes with ",
			// ", so two checked properties give "A, B"; if nothing is checked the result is empty.
			string toReturn="";
			bool first=true;
			for (int i = 0; i < m_tvProperties.Nodes.Count; i++)
			{
				if (m_tvProperties.Nodes[i].Nodes.Count > 0)
				{
					//Level
					for (int l = 0; l < m_tvProperties.Nodes[i].Nodes.Count; l++)
					{
						TreeNode node1 = m_tvProperties.Nodes[i].Nodes[l];
						if (node1.Tag != null)
						{
							if (node1.Checked)
							{
								if (!first)
									toReturn = toReturn + ", ";

								toReturn = toReturn + (string)node1.Tag;
								if (first)
									first = false;
							}
						}
						if (m_tvProperties.Nodes[i].Nodes[l].Nodes.Count > 0)
						{
							//Property
							for (int p = 0; p < m_tvProperties.Nodes[i].Nodes[l].Nodes.Count; p++)
							{
								TreeNode node2 = m_tvProperties.Nodes[i].Nodes[l].Nodes[p];
								if (node2.Tag != null)
								{
									if (node2.Checked)
									{
										if (!first)
											toReturn = toReturn + ", ";
										
										toReturn = toReturn + (string)node2.Tag;
										if (first)
											first = false;
									}
								}
							}
						}
					}
				}
			}
			// The rebuilt string replaces the stored one that the Properties getter returns.
			m_text = toReturn;
		}
	}
}
