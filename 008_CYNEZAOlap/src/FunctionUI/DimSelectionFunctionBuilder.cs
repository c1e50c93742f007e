/*
 * A user control that builds a DimSelection function call from a dataset and one of its
 * dimensions. The constructor lists the captions of the tables found by walking the successor
 * chain that starts at the text element's section body. Choosing a dataset refills and enables the
 * dimension list from that table's Investigator. Choosing a dimension updates the error flag.
 * FunctionDefinition reads both combos, so it needs a selection in each.
 */
using System;
using CYNEZA.DocModel;
using System.Windows.Forms;
using CYNEZA.DocModel.DocTable;

namespace CYNEZA.Olap.FunctionUI {
  public class DimSelectionFunctionBuilder : System.Windows.Forms.UserControl, IFunctionBuilder{
    DocElement m_textObj;
    bool m_inError;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ComboBox m_comboDataset;
    private System.Windows.Forms.ComboBox m_comboDimension;
    private System.Windows.Forms.Label label2;
    string m_message = "OK";

    public DimSelectionFunctionBuilder(DocElement textObj){
      m_textObj = textObj;
      InitializeComponent();

      // Only elements whose runtime type is exactly DocTable count; a subclass of DocTable fails
      // the GetType() equality test and is skipped.
      for (DocElement de = m_textObj.Section.Body; de != null; de = de.Successor) {
        if (de.GetType() == typeof(DocTable)) {
          DocTable dt = (DocTable)de;
          this.m_comboDataset.Items.Add(dt.Caption);
        }
      }
      // With no tables in the section, the warning appears while the control is still being built,
      // and the flag marks the builder as unusable.
      if (this.m_comboDataset.Items.Count == 0) {
        m_message = "There are no available datasets in this section!";
        MessageBox.Show(m_message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        m_inError = true;
      }
      // The dimension list stays disabled until a chosen dataset yields at least one dimension.
      this.m_comboDimension.Enabled = false;
    }

    public bool InError {
      get { return m_inError; }
    }

    public string Message {
      get { return m_message; }
    }

    /// <summary>
    /// Selecting dataset "Sales" and dimension "Region" gives fn{DimSelection("Sales", "Region")}.
    /// If either combo has no selection, SelectedItem is null and ToString throws
    /// NullReferenceException.
    /// </summary>
    public string FunctionDefinition {
      get {
        string ret = "fn{DimSelection(";
        ret += "\"" + m_comboDataset.SelectedItem.ToString() + "\"";
        ret += ", \"" + m_comboDimension.SelectedItem.ToString() + "\"";
        ret += ")}";
        return ret;
      }
    }

    public string Description {
      get { return "Returns the selected member of the specified dimension from the specified dataset."; }
    }

    /// <summary>
    /// Tables are matched by caption, so if several share a caption, the dimensions of every match
    /// are appended. The cast throws InvalidCastException if a matching table's DataSet is not an
    /// Investigator.
    /// </summary>
    private void m_comboDataset_SelectedIndexChanged(object sender, EventArgs e) {
      DocElement de = m_textObj.Section.Body;
      // Clearing first keeps the previous dataset's dimensions out of the list.
      this.m_comboDimension.Items.Clear();
      for (; de != null; de = de.Successor) {
        if (de.GetType() == typeof(DocTable)) {
          DocTable dt = (DocTable)de;
          if (dt.Caption == this.m_comboDataset.SelectedItem.ToString()) {
            Investigator cube = (Investigator)dt.DataSet;
            for (int i = 0; i < cube.DimensionCount; i++) {
              m_comboDimension.Items.Add(cube.GetDimension(i).Caption);
            }
          }
        }
      }
      if (this.m_comboDimension.Items.Count > 0) {
        this.m_comboDimension.Enabled = true;
      } else {
        MessageBox.Show("Unable to load dimensions from the specified dataset.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        this.m_comboDimension.Enabled = false;
      }
    }

    /// <summary>
    /// The error flag follows whether a dimension is currently selected: index -1 sets it and any
    /// real index clears it.
    /// </summary>
    private void m_comboDimension_SelectedIndexChanged(object sender, EventArgs e) {
      if (this.m_comboDimension.SelectedIndex >= 0) {
        this.m_inError = false;
      } else {
        this.m_inError = true;
      }
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.label1 = new System.Windows.Forms.Label();
      this.m_comboDataset = new System.Windows.Forms.ComboBox();
      this.m_comboDimension = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(11, 15);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(78, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Dataset Name:";
      // 
      // m_comboDataset
      // 
      this.m_comboDataset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.m_comboDataset.FormattingEnabled = true;
      this.m_comboDataset.Location = new System.Drawing.Point(124, 11);
      this.m_comboDataset.Name = "m_comboDataset";
      this.m_comboDataset.Size = new System.Drawing.Size(208, 21);
      this.m_comboDataset.TabIndex = 1;
      this.m_comboDataset.SelectedIndexChanged += new System.EventHandler(this.m_comboDataset_SelectedIndexChanged);
      // 
      // m_comboDimension
      // 
      this.m_comboDimension.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.m_comboDimension.FormattingEnabled = true;
      this.m_comboDimension.Location = new System.Drawing.Point(124, 38);
      this.m_comboDimension.Name = "m_comboDimension";
      this.m_comboDimension.Size = new System.Drawing.Size(208, 21);
      this.m_comboDimension.TabIndex = 3;
      this.m_comboDimension.SelectedIndexChanged += new System.EventHandler(this.m_comboDimension_SelectedIndexChanged);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(11, 42);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(90, 13);
      this.label2.TabIndex = 2;
      this.label2.Text = "Dimension Name:";
      // 
      // DimSelectionFunctionBuilder
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_comboDimension);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.m_comboDataset);
      this.Controls.Add(this.label1);
      this.Name = "DimSelectionFunctionBuilder";
      this.Size = new System.Drawing.Size(350, 250);
      this.ResumeLayout(false);
      this.PerformLayout();
    }


  }
}
