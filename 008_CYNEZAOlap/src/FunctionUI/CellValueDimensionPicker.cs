using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Microsoft.AnalysisServices;

namespace CYNEZA.Olap.FunctionUI
{
  /// <summary>
  /// Pairs a dimension combo with a member tree to give one slicer filter. Picking a dimension
  /// binds its tree and raises DimensionChanged.
  /// </summary>
  public class CellValueDimensionPicker : System.Windows.Forms.UserControl
  {
    private Investigator m_investigator;
    private System.EventHandler m_dimensionChanged;
    public event System.EventHandler DimensionChanged
    {
      // Synchronized locks on this instance during add and remove.
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add
      {
        m_dimensionChanged += value;
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove
      {
        m_dimensionChanged -= value;
      }
    }	//Eof DimensionChanged Event
		
    private System.Windows.Forms.ComboBox m_comboDimension;
    private CYNEZA.Olap.UI.OlapTreeCombo m_comboMember;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public CellValueDimensionPicker(Investigator investigator)
    {
      m_investigator = investigator;

      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

    }
    public System.Windows.Forms.ComboBox DimensionCombo
    {
      get
      {
        return m_comboDimension;
      }
    }
    public string Dimension
    {
      get
      {
        // Returns null when no dimension is selected.
        if(m_comboDimension.SelectedItem == null)
          return null;
        else
          return ((SelectionTree)m_comboDimension.SelectedItem).Caption;
      }
    }

    public void SetDimensionIndex(int index)
    {
      // An index at or past Items.Count is ignored. A value of -1 clears the selection, and
      // anything lower makes the ComboBox throw.
      if(index < m_comboDimension.Items.Count)
        m_comboDimension.SelectedIndex = index;

    }

    /// <summary>
    /// Needs a dimension to be selected first. Until then the member combo's SelectionTree is null.
    /// </summary>
    public string Member
    {
      get
      {
        //The Slicer by definition can accept only one value for each Dimension.  
        //Because of this limitation, we should never generate anything
        //but a single member (no { })
        //Also, since the Slicer is always "all" we do not want to include
        //the by type of expression.  Example:  "Year.members.item(0).item(0)"
        return m_comboMember.SelectionTree.GetSelectionMDX(false, false, false);
      }
    }

    private void m_comboDimension_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      SelectionTree tree = (SelectionTree)m_comboDimension.SelectedItem;
      // Only a tree with no axis yet is placed on the slicer axis. A tree already on another axis
      // keeps it.
      if(tree != null && tree.Axis == null)
      {
        tree.Axis = m_investigator.SlicerAxis;
      }
      m_comboMember.SelectionTree = tree;
      // Raised after the member tree is rebound, so handlers see the new dimension's tree.
      RaiseDimensionModified();
    }	//Eof m_comboDimension_SelectedIndexChanged

    private void RaiseDimensionModified()
    {
      // The handler is null when nothing is subscribed.
      if(m_dimensionChanged != null)
      {
        m_dimensionChanged(this, new EventArgs());
      }
    }	//Eof RaiseDimensionModified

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

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_comboDimension = new System.Windows.Forms.ComboBox();
      this.m_comboMember = new CYNEZA.Olap.UI.OlapTreeCombo();
      this.SuspendLayout();
      // 
      // m_comboDimension
      // 
      this.m_comboDimension.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.m_comboDimension.FormattingEnabled = true;
      this.m_comboDimension.Location = new System.Drawing.Point(3, 3);
      this.m_comboDimension.Name = "m_comboDimension";
      this.m_comboDimension.Size = new System.Drawing.Size(135, 21);
      this.m_comboDimension.TabIndex = 0;
      this.m_comboDimension.SelectedIndexChanged += new System.EventHandler(this.m_comboDimension_SelectedIndexChanged);
      // 
      // m_comboMember
      // 
      this.m_comboMember.FastFind = true;
      this.m_comboMember.Location = new System.Drawing.Point(145, 3);
      this.m_comboMember.Name = "m_comboMember";
      this.m_comboMember.SelectionTree = null;
      this.m_comboMember.Size = new System.Drawing.Size(172, 20);
      this.m_comboMember.TabIndex = 1;
      this.m_comboMember.TreeHeight = 120;
      // 
      // CellValueDimensionPicker
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_comboMember);
      this.Controls.Add(this.m_comboDimension);
      this.Name = "CellValueDimensionPicker";
      this.Size = new System.Drawing.Size(320, 28);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
