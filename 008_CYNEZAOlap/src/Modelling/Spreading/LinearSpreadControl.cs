/*
 * Generates a linear series of numbers for a single-row or single-column selection in an OLAP grid
 * and pastes it into the grid. The user picks one of three techniques (start plus increment, start
 * plus end value, start plus total) and a rounding precision. Every input edit, technique or
 * precision change, and grid selection change reruns Calculate, which rebuilds m_data, m_total and
 * the preview text and then raises Changed. The owning form reads Valid, calls PasteData to push
 * m_data into the grid through the clipboard, and calls Disconnect to stop listening to the grid's
 * selection events.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;


using CYNEZA.Reporting.ObjectModel;
using ADOMD = Microsoft.AnalysisServices.AdomdClient;
#endregion

namespace CYNEZA.Olap.Modelling.Spreading
{
   public class LinearSpreadControl : System.Windows.Forms.UserControl
   {
      private System.ComponentModel.IContainer components;
      private DevComponents.DotNetBar.Controls.ComboBoxEx m_comboDecimals;
      private CYNEZA.FormControls.NumericTextBox m_numberBox1;
      private DevComponents.Editors.ComboItem DU;
      private DevComponents.Editors.ComboItem D0;
      private DevComponents.Editors.ComboItem D1;
      private DevComponents.Editors.ComboItem D2;
      private DevComponents.Editors.ComboItem D3;
      private DevComponents.Editors.ComboItem D4;
      private System.Windows.Forms.Label m_valueLabel1;
      private System.Windows.Forms.Label label2;
      private System.Windows.Forms.Label label1;
      private DevComponents.DotNetBar.Controls.ComboBoxEx m_comboTechnique;
      private DevComponents.Editors.ComboItem T1;
      private DevComponents.Editors.ComboItem T2;
      private DevComponents.Editors.ComboItem T3;
      private System.Windows.Forms.GroupBox groupBox2;
      private System.Windows.Forms.TextBox m_sample;
      private System.Windows.Forms.Label m_valueLabel2;
      private CYNEZA.FormControls.NumericTextBox m_numberBox2;
      private System.Windows.Forms.Label label3;

      private CYNEZA.Olap.UI.OlapGridControl m_grid;
      private System.Windows.Forms.Form m_parent;
      /// <summary>
      /// Active technique, kept equal to the technique combo's SelectedIndex: 0 is start plus
      /// increment, 1 is start plus end, 2 is start plus total.
      /// </summary>
      int m_technique;
      int m_rowCount;
      int m_colCount;
      /// <summary>
      /// Generated series indexed [column, row]; one of the two dimensions is 1 whenever Calculate
      /// succeeds, so filling columns and then rows walks the single line in order.
      /// </summary>
      double[,] m_data;
      /// <summary>
      /// Sum of the generated values; it is shown in the preview and carried into the Total box
      /// when switching to technique 2.
      /// </summary>
      double m_total;
      /// <summary>
      /// Set only once Calculate has produced a full series; it gates PasteData, the Valid property
      /// and the carry-over of inputs on a technique change.
      /// </summary>
      bool m_valid;

      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         this.label3 = new System.Windows.Forms.Label();
         this.groupBox2 = new System.Windows.Forms.GroupBox();
         this.m_sample = new System.Windows.Forms.TextBox();
         this.m_valueLabel2 = new System.Windows.Forms.Label();
         this.m_numberBox2 = new CYNEZA.FormControls.NumericTextBox();
         this.label2 = new System.Windows.Forms.Label();
         this.label1 = new System.Windows.Forms.Label();
         this.m_comboTechnique = new DevComponents.DotNetBar.Controls.ComboBoxEx();
         this.T1 = new DevComponents.Editors.ComboItem();
         this.T2 = new DevComponents.Editors.ComboItem();
         this.T3 = new DevComponents.Editors.ComboItem();
         this.m_valueLabel1 = new System.Windows.Forms.Label();
         this.m_comboDecimals = new DevComponents.DotNetBar.Controls.ComboBoxEx();
         this.DU = new DevComponents.Editors.ComboItem();
         this.D0 = new DevComponents.Editors.ComboItem();
         this.D1 = new DevComponents.Editors.ComboItem();
         this.D2 = new DevComponents.Editors.ComboItem();
         this.D3 = new DevComponents.Editors.ComboItem();
         this.D4 = new DevComponents.Editors.ComboItem();
         this.m_numberBox1 = new CYNEZA.FormControls.NumericTextBox();
         this.SuspendLayout();
         // 
         // label3
         // 
         this.label3.AutoSize = true;
         this.label3.Location = new System.Drawing.Point(23, 70);
         this.label3.Name = "label3";
         this.label3.Size = new System.Drawing.Size(42, 13);
         this.label3.TabIndex = 10;
         this.label3.Text = "Sample";
         // 
         // groupBox2
         // 
         this.groupBox2.Location = new System.Drawing.Point(17, 78);
         this.groupBox2.Name = "groupBox2";
         this.groupBox2.Size = new System.Drawing.Size(540, 2);
         this.groupBox2.TabIndex = 9;
         this.groupBox2.TabStop = false;
         // 
         // m_sample
         // 
         this.m_sample.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.m_sample.Location = new System.Drawing.Point(17, 86);
         this.m_sample.Multiline = true;
         this.m_sample.Name = "m_sample";
         this.m_sample.ReadOnly = true;
         this.m_sample.Size = new System.Drawing.Size(540, 39);
         this.m_sample.TabIndex = 8;
         // 
         // m_valueLabel2
         // 
         this.m_valueLabel2.AutoSize = true;
         this.m_valueLabel2.Location = new System.Drawing.Point(297, 44);
         this.m_valueLabel2.Name = "m_valueLabel2";
         this.m_valueLabel2.Size = new System.Drawing.Size(57, 13);
         this.m_valueLabel2.TabIndex = 6;
         this.m_valueLabel2.Text = "Increment:";
         // 
         // m_numberBox2
         // 
         this.m_numberBox2.AllowNegative = true;
         this.m_numberBox2.Border.Class = "TextBoxBorder";
         this.m_numberBox2.DecimalPlaces = -1;
         this.m_numberBox2.Location = new System.Drawing.Point(384, 42);
         this.m_numberBox2.Name = "m_numberBox2";
         this.m_numberBox2.NumberValue = double.NaN;
         this.m_numberBox2.Size = new System.Drawing.Size(173, 20);
         this.m_numberBox2.TabIndex = 7;
         this.m_numberBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.m_numberBox2.TextChanged += new System.EventHandler(this.m_numberBox2_TextChanged);
         // 
         // label2
         // 
         this.label2.AutoSize = true;
         this.label2.Location = new System.Drawing.Point(419, 10);
         this.label2.Name = "label2";
         this.label2.Size = new System.Drawing.Size(83, 13);
         this.label2.TabIndex = 2;
         this.label2.Text = "Decimal Places:";
         // 
         // label1
         // 
         this.label1.AutoSize = true;
         this.label1.Location = new System.Drawing.Point(14, 10);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(61, 13);
         this.label1.TabIndex = 0;
         this.label1.Text = "Technique:";
         // 
         // m_comboTechnique
         // 
         this.m_comboTechnique.DisplayMember = "Text";
         this.m_comboTechnique.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
         this.m_comboTechnique.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.m_comboTechnique.FormattingEnabled = true;
         this.m_comboTechnique.Items.AddRange(new object[] {
            this.T1,
            this.T2,
            this.T3});
         this.m_comboTechnique.Location = new System.Drawing.Point(109, 6);
         this.m_comboTechnique.Name = "m_comboTechnique";
         this.m_comboTechnique.Size = new System.Drawing.Size(213, 21);
         this.m_comboTechnique.TabIndex = 1;
         this.m_comboTechnique.SelectedIndexChanged += new System.EventHandler(this.m_comboTechnique_SelectedIndexChanged);
         // 
         // T1
         // 
         this.T1.Text = "Start Value + Increment";
         // 
         // T2
         // 
         this.T2.Text = "Start Value + End Value";
         // 
         // T3
         // 
         this.T3.Text = "Start Value + Total";
         // 
         // m_valueLabel1
         // 
         this.m_valueLabel1.AutoSize = true;
         this.m_valueLabel1.Location = new System.Drawing.Point(14, 44);
         this.m_valueLabel1.Name = "m_valueLabel1";
         this.m_valueLabel1.Size = new System.Drawing.Size(64, 13);
         this.m_valueLabel1.TabIndex = 4;
         this.m_valueLabel1.Text = "Initial Value:";
         // 
         // m_comboDecimals
         // 
         this.m_comboDecimals.DisplayMember = "Text";
         this.m_comboDecimals.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
         this.m_comboDecimals.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.m_comboDecimals.FormattingEnabled = true;
         this.m_comboDecimals.Items.AddRange(new object[] {
            this.DU,
            this.D0,
            this.D1,
            this.D2,
            this.D3,
            this.D4});
         this.m_comboDecimals.Location = new System.Drawing.Point(508, 6);
         this.m_comboDecimals.Name = "m_comboDecimals";
         this.m_comboDecimals.Size = new System.Drawing.Size(49, 21);
         this.m_comboDecimals.TabIndex = 3;
         this.m_comboDecimals.SelectedIndexChanged += new System.EventHandler(this.m_comboDecimals_SelectedIndexChanged);
         // 
         // D0
         // 
         this.D0.Text = "0";
         // 
         // D1
         // 
         this.D1.Text = "1";
         // 
         // D2
         // 
         this.D2.Text = "2";
         // 
         // D3
         // 
         this.D3.Text = "3";
         // 
         // D4
         // 
         this.D4.Text = "4";
         // 
         // m_numberBox1
         // 
         this.m_numberBox1.AllowNegative = true;
         this.m_numberBox1.Border.Class = "TextBoxBorder";
         this.m_numberBox1.DecimalPlaces = -1;
         this.m_numberBox1.Location = new System.Drawing.Point(109, 42);
         this.m_numberBox1.Name = "m_numberBox1";
         this.m_numberBox1.NumberValue = double.NaN;
         this.m_numberBox1.Size = new System.Drawing.Size(164, 20);
         this.m_numberBox1.TabIndex = 5;
         this.m_numberBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.m_numberBox1.TextChanged += new System.EventHandler(this.m_numberBox1_TextChanged);
         // 
         // LinearSpreadControl
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.label3);
         this.Controls.Add(this.groupBox2);
         this.Controls.Add(this.label1);
         this.Controls.Add(this.m_sample);
         this.Controls.Add(this.m_numberBox1);
         this.Controls.Add(this.m_valueLabel2);
         this.Controls.Add(this.m_comboDecimals);
         this.Controls.Add(this.m_numberBox2);
         this.Controls.Add(this.m_valueLabel1);
         this.Controls.Add(this.label2);
         this.Controls.Add(this.m_comboTechnique);
         this.Name = "LinearSpreadControl";
         this.Size = new System.Drawing.Size(584, 140);
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      internal event System.EventHandler Changed;

      internal LinearSpreadControl(System.Windows.Forms.Form parent, CYNEZA.Olap.UI.OlapGridControl grid)
      {
         InitializeComponent();
         m_parent = parent;
         m_grid = grid;
         // The grid has to be stored before the combo indexes are set below, because setting them
         // raises SelectedIndexChanged, whose handlers call Calculate and read
         // m_grid.ActiveSelection.
         m_grid.SelectionChanged += new System.EventHandler(m_gridControl_SelectionChanged);
         // The items are the unrounded entry followed by 0 to 4, so index 3 is the "2" item and
         // the default is two decimal places, matching the boxes' DecimalPlaces on the next line.
         m_comboDecimals.SelectedIndex = 3;
         m_numberBox1.DecimalPlaces = m_numberBox2.DecimalPlaces = 2;
         // Set last so its handler runs once the precision is in place; the handler sets
         // m_technique to 0 and computes the first preview.
         m_comboTechnique.SelectedIndex = 0;
      }

      internal void Disconnect()
      {
         // Without this call the grid keeps a reference to this control through the handler;
         // removing with a fresh delegate works because delegates compare by target and method.
         m_grid.SelectionChanged -= new System.EventHandler(m_gridControl_SelectionChanged);
      }

      internal void m_gridControl_SelectionChanged(object sender, EventArgs e)
      {
         // Selection changes while the owning form is hidden are ignored; the next input change
         // recalculates against whatever is selected at that time.
         if (!m_parent.Visible)
            return;
         Calculate();
      }

      private void m_comboTechnique_SelectedIndexChanged(object sender, EventArgs e)
      {
         // When the previous series is valid, the second input is filled from it so the same
         // series survives the switch: the difference of the last two cells, the last cell, or
         // m_total.
         switch (m_comboTechnique.SelectedIndex)
         {
            case 0:
               {
                  m_valueLabel2.Text = "Increment:";
                  if (m_valid)
                  {
                     // The column direction is checked first; for a single cell neither branch
                     // runs, and the box keeps its value.
                     if (m_colCount > 1)
                        m_numberBox2.NumberValue = m_data[m_colCount - 1, m_rowCount - 1] - m_data[m_colCount - 2, m_rowCount - 1];
                     else if (m_rowCount > 1)
                        m_numberBox2.NumberValue = m_data[m_colCount - 1, m_rowCount - 1] - m_data[m_colCount - 1, m_rowCount - 2];
                  }
                  m_technique = 0;
                  break;
               }
            case 1:
               {
                  m_valueLabel2.Text = "End Value:";
                  if (m_valid)
                     m_numberBox2.NumberValue = m_data[m_colCount - 1, m_rowCount - 1];
                  m_technique = 1;
                  break;
               }
            case 2:
               {
                  m_valueLabel2.Text = "Total:";
                  if (m_valid)
                     m_numberBox2.NumberValue = m_total;
                  m_technique = 2;
                  break;
               }
         }
         Calculate();
      }

      private void InvokeChange()
      {
         if (Changed != null)
            this.Changed(this, System.EventArgs.Empty);
      }

      private void Calculate()
      {
         // Cleared first so that every early exit or rejected input leaves the control invalid and
         // makes PasteData do nothing.
         m_valid = false;
         int n;
         if (m_grid.ActiveSelection == null)
         {
            // This return and the one below skip InvokeChange, so Changed is raised only after a
            // technique branch has run.
            m_sample.Text = "Select a region in the grid.";
            return;
         }

         // Bounds are inclusive: rows 3 to 7 give 5 rows.
         m_rowCount = m_grid.ActiveSelection.HighestRow - m_grid.ActiveSelection.LowestRow + 1;
         m_colCount = m_grid.ActiveSelection.HighestColumn - m_grid.ActiveSelection.LowestColumn + 1;
         // A region spanning several rows and several columns at once is rejected; a single cell
         // passes.
         if ((m_rowCount > 1) && (m_colCount > 1))
         {
            m_sample.Text = "Region must contain only a single row or column.";
            return;
         }
         switch (m_technique)
         {
            case 0: // start and increment
               {
                  if (double.IsNaN(m_numberBox1.NumberValue) ||
                      double.IsNaN(m_numberBox2.NumberValue))
                  {
                     m_sample.Text = "Enter start and increment values.";
                  }
                  else
                  {
                     // Example: start 10, increment 2.5, four cells give 10, 12.5, 15, 17.5 with a
                     // total of 55.
                     m_data = new double[m_colCount, m_rowCount];
                     n = 0;
                     m_sample.Text = "{ ";
                     m_total = 0;
                     for (int i = 0; i < m_colCount; i++)
                     {
                        for (int j = 0; j < m_rowCount; j++)
                        {
                           m_data[i, j] = m_numberBox1.NumberValue + n * m_numberBox2.NumberValue;
                           // Index 0 leaves values unrounded; index k rounds to k-1 places, so
                           // index 3 rounds to 2.
                           if (m_comboDecimals.SelectedIndex > 0)
                              m_data[i, j] = Math.Round(m_data[i, j], m_comboDecimals.SelectedIndex - 1);
                           m_total += m_data[i, j];
                           if (n > 0)
                              m_sample.Text += ", ";
                           // The preview uses the number box's display format, while m_data keeps
                           // the rounded double.
                           m_sample.Text = m_sample.Text + m_data[i, j].ToString(m_numberBox1.Format);
                           n++;
                        }
                     }
                     m_sample.Text += " }";
                     // The total is prefixed after the list is closed, giving text of the form
                     // Total: t { a, b, ... }.
                     m_sample.Text = "Total: " + m_total.ToString(m_numberBox1.Format) + " " + m_sample.Text;
                     m_valid = true;
                  }
                  break;
               }
            case 1:  // start and end
               {
                  if (double.IsNaN(m_numberBox1.NumberValue) ||
                      double.IsNaN(m_numberBox2.NumberValue))
                  {
                     m_sample.Text = "Enter start and end values.";
                  }
                  else
                  {
                     m_data = new double[m_colCount, m_rowCount];
                     n = 0;
                     m_sample.Text = "{ ";
                     m_total = 0;
                     // N cells span N-1 steps: start 10, end 20 and five cells give an increment
                     // of (20-10)/4 = 2.5.
                     double increment = (m_numberBox2.NumberValue - m_numberBox1.NumberValue) / (m_colCount * m_rowCount - 1);
                     // The step itself is rounded, so each cell is the start plus n times the
                     // rounded step.
                     if (m_comboDecimals.SelectedIndex > 0)
                        increment = Math.Round(increment, m_comboDecimals.SelectedIndex - 1);
                     // A step that rounds to zero, for example 0.004 at two places, is reported
                     // and the result stays invalid.
                     if (increment == 0)
                     {
                        m_sample.Text = "Incremental increase rounds to zero at the specified number of decimal places.";
                     }
                     else
                     {
                        for (int i = 0; i < m_colCount; i++)
                        {
                           for (int j = 0; j < m_rowCount; j++)
                           {
                              m_data[i, j] = m_numberBox1.NumberValue + n * increment;
                              // The last cell takes the entered end value instead of the computed
                              // one, so rounding in the step cannot move the endpoint.
                              if (i == m_colCount - 1 && j == m_rowCount - 1)
                                 m_data[i, j] = m_numberBox2.NumberValue;
                              else if (m_comboDecimals.SelectedIndex > 0)
                                 m_data[i, j] = Math.Round(m_data[i, j], m_comboDecimals.SelectedIndex - 1);
                              m_total += m_data[i, j];

                              if (n > 0)
                                 m_sample.Text += ", ";
                              m_sample.Text = m_sample.Text + m_data[i, j].ToString(m_numberBox1.Format);
                              n++;
                           }
                        }
                        m_sample.Text += " }";
                        m_sample.Text = "Total: " + m_total.ToString(m_numberBox1.Format) + " " + m_sample.Text;
                        m_valid = true;
                     }
                  }
                  break;
               }
            case 2: // start and tot
               {
                  if (double.IsNaN(m_numberBox1.NumberValue) ||
                      double.IsNaN(m_numberBox2.NumberValue))
                  {
                     m_sample.Text = "Enter start value and total value.";
                  }
                  else
                  {
                     m_data = new double[m_colCount, m_rowCount];
                     n = 0;
                     m_sample.Text = "{ ";
                     m_total = 0;
                     // den is 0+1+...+(N-1), the sum of the step multipliers; solving N*start +
                     // den*increment = total gives the increment on the next line.
                     int den = 0;
                     for (int i = 0; i < m_colCount * m_rowCount; i++)
                        den += i;
                     // Example: start 10, total 100, four cells: den = 6 and increment = (100 -
                     // 40) / 6 = 10.
                     double increment = (m_numberBox2.NumberValue - m_numberBox1.NumberValue * (m_colCount * m_rowCount)) / den;
                     if (m_comboDecimals.SelectedIndex > 0)
                        increment = Math.Round(increment, m_comboDecimals.SelectedIndex - 1);
                     if (increment == 0)
                     {
                        m_sample.Text = "Incremental increase rounds to zero at the specified number of decimal places.";
                     }
                     else
                     {
                        for (int i = 0; i < m_colCount; i++)
                        {
                           for (int j = 0; j < m_rowCount; j++)
                           {
                              m_data[i, j] = m_numberBox1.NumberValue + n * increment;
                              // The last cell takes what remains of the total after the earlier
                              // cells, so the series sums exactly to the entered total; in the
                              // example that is 100 - (10+20+30) = 40.
                              if (i == m_colCount - 1 && j == m_rowCount - 1)
                                 m_data[i, j] = m_numberBox2.NumberValue - m_total;
                              else if (m_comboDecimals.SelectedIndex > 0)
                                 m_data[i, j] = Math.Round(m_data[i, j], m_comboDecimals.SelectedIndex - 1);
                              m_total += m_data[i, j];
                              if (n > 0)
                                 m_sample.Text += "; ";
                              m_sample.Text += m_data[i, j].ToString(m_numberBox1.Format);
                              n++;
                           }
                        }
                        m_sample.Text += " }";
                        m_sample.Text = "Total: " + m_total.ToString(m_numberBox1.Format) + " " + m_sample.Text;
                        m_valid = true;
                     }
                  }
                  break;
               }
         }
         // Raised after every completed technique branch, whether or not the result became valid.
         InvokeChange();
      }

      private void m_comboDecimals_SelectedIndexChanged(object sender, EventArgs e)
      {
         // Index k above 0 maps to k-1 places, matching the rounding in Calculate; index 0
         // restores -1, the value the designer gives the boxes.
         if (m_comboDecimals.SelectedIndex > 0)
            m_numberBox1.DecimalPlaces = m_numberBox2.DecimalPlaces = m_comboDecimals.SelectedIndex - 1;
         else
            m_numberBox1.DecimalPlaces = m_numberBox2.DecimalPlaces = -1;
         Calculate();
      }

      private void m_numberBox2_TextChanged(object sender, EventArgs e)
      {
         // Each text change in either box recalculates the preview immediately.
         Calculate();
      }

      private void m_numberBox1_TextChanged(object sender, EventArgs e)
      {
         Calculate();
      }

      internal bool Valid
      {
         get
         {
            return m_valid;
         }
      }

      internal void PasteData()
      {
         if (!m_valid)
            return;
         // Rows are the outer loop and columns the inner one, with tabs between columns and CRLF
         // between rows, so a single column a, b, c becomes a CRLF b CRLF c.
         string s = "";
         for (int j = 0; j < m_rowCount; j++)
         {
            if (j > 0)
               s += "\r\n";
            for (int i = 0; i < m_colCount; i++)
            {
               if (i > 0)
                  s += "\t";
               // Uses plain ToString with the current culture rather than the preview's display
               // format.
               s += m_data[i, j].ToString();
            }
         }
         // Replaces whatever was on the clipboard; the text has to be placed there before
         // m_grid.Paste is called.
         Clipboard.Clear();
         Clipboard.SetText(s);
         m_grid.Paste();
      }

   }
}
