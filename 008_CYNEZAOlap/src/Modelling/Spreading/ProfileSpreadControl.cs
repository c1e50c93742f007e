/*
 * Spreads a target total over a single grid row or column in proportion to a source array of
 * numbers. SourceToArray parses text that is typed, pasted or copied from the grid into
 * m_sourceData, and it sums the values into the source total. Calculate scales each value by
 * target divided by source total and rounds it. It also writes a preview, sets the valid flag and,
 * on success, raises Changed. Calculate reruns whenever the source text, the target total or the
 * grid selection changes. PasteData acts only after a successful Calculate and pushes the results
 * to the grid through the clipboard. Disconnect detaches the control from the grid's
 * SelectionChanged event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CYNEZA.Olap.UI;
using System.Xml.Serialization;
using System.ComponentModel;


namespace CYNEZA.Olap.Modelling.Spreading
{
    internal class ProfileSpreadControl : System.Windows.Forms.UserControl
    {
        private OlapGridControl m_grid;
        private Form m_parent;
        private int m_rowCount;
        private int m_colCount;
        /// <summary>
        /// Parsed source values held as a single row: [0, i] is the i-th entry, and entries that
        /// fail to parse stay 0.
        /// </summary>
        private double[,] m_sourceData;
        /// <summary>
        /// Spread results indexed [column, row] over the selection, so a one-column, three-row
        /// selection is stored in m_data[0, 0..2].
        /// </summary>
        private double[,] m_data;
        /// <summary>
        /// Sum of the rounded results; it can differ from the target total by the rounding.
        /// </summary>
        private double m_total;
        /// <summary>
        /// Set false at the start of every Calculate and true only at its end, so any failed check
        /// makes PasteData do nothing.
        /// </summary>
        private bool m_valid; // data validty

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox m_sample;
        private System.Windows.Forms.Label m_valueLabel2;
        private CYNEZA.FormControls.NumericTextBox m_numberBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private DevComponents.DotNetBar.Controls.ComboBoxEx m_comboDecimals;
        private CYNEZA.FormControls.PasteBox m_sourceArray;
        private System.Windows.Forms.Label label4;
        private CYNEZA.FormControls.NumericTextBox m_sourceTotal;
        private DevComponents.Editors.ComboItem DU;
        private DevComponents.Editors.ComboItem D0;
        private DevComponents.Editors.ComboItem D1;
        private DevComponents.Editors.ComboItem D2;
        private DevComponents.Editors.ComboItem D3;
        private DevComponents.Editors.ComboItem D4;
        private DevComponents.DotNetBar.ButtonX m_fetchGrid;
        private DevComponents.DotNetBar.ButtonX m_btnPasteClipboard;

        /// <summary>
        /// Raised only when Calculate finishes with valid results.
        /// </summary>
        internal event EventHandler Changed;

        internal ProfileSpreadControl(Form parent, OlapGridControl grid)
        {
	        InitializeComponent();
	        m_parent = parent;
	        m_grid = grid;
            // Paired with Disconnect, which removes this same handler.
            m_grid.SelectionChanged += new EventHandler(this.m_gridControl_SelectionChanged);
	        // Index 3 is the "2" item after the unrounded DU entry; setting it fires
	        // SelectedIndexChanged, which also sets both number boxes to 2 decimals.
	        m_comboDecimals.SelectedIndex = 3; // Default to two decimal places
	        m_sourceTotal.DecimalPlaces = m_numberBox2.DecimalPlaces = 2;
        }
        
        // UI event sink
        internal void m_gridControl_SelectionChanged(object sender, System.EventArgs e)
        {
	        // Selection changes are ignored while the hosting form is hidden.
	        if ( m_parent.Visible == false )
		        return;
            Calculate();
        }

        private void Calculate()
        {
            m_valid = false;
            if ( m_sourceArray.Text.Length == 0 || m_sourceData == null ||
                m_sourceData.Length == 0 || double.IsNaN(m_numberBox2.NumberValue ) )
	        {
                m_sample.Text = "Enter a source array and target total";
		        return;
	        }

	        if ( double.IsNaN(m_numberBox2.NumberValue) )
	        {
                m_sample.Text = "Enter a target total";
		        return;
	        }

	        if ( m_grid.ActiveSelection == null )
	        {
                m_sample.Text = "Select a region in the grid.";
		        return;
	        }

	        // A selection from row 4 to row 6 in one column gives 3 rows and 1 column.
	        m_rowCount = m_grid.ActiveSelection.HighestRow - m_grid.ActiveSelection.LowestRow + 1;
	        m_colCount = m_grid.ActiveSelection.HighestColumn - m_grid.ActiveSelection.LowestColumn + 1;

	        if ( m_rowCount > 1 && m_colCount > 1 )
	        {
                m_sample.Text = "Region must contain only a single row or column.";
		        return;
	        }

	        // Length of the 1×n source array is n, so the selection must hold exactly as many
	        // cells as there are source entries.
	        if ( m_rowCount * m_colCount != m_sourceData.Length )
	        {
                m_sample.Text = "Source and Target regions are not the same length";
		        return;
	        }
            
	        m_data = new double[m_colCount, m_rowCount];

            int index = 0;
	        m_sample.Text = "{ ";
	        m_total = 0.0;

	        for ( int c = 0; c < m_colCount; c++ )
	        {
		        for ( int r = 0; r < m_rowCount; r++ )
		        {
			        // Example: source { 1; 3 } sums to 4 and a target of 100 gives a factor of 25,
			        // so the cells get 25 and 75; because one dimension is 1, index follows the
			        // selection in order.
			        m_data[c,r] = m_sourceData[0,index] * ( m_numberBox2.NumberValue / m_sourceTotal.NumberValue );
                    // Index 0 (DU) leaves values unrounded; index k rounds to k-1 decimals.
                    // Math.Round with a digit count rounds midpoints to even by default.
                    if ( m_comboDecimals.SelectedIndex > 0 )
				        m_data[c,r] = System.Math.Round ( m_data[c,r], m_comboDecimals.SelectedIndex - 1 );
			        
			        m_total += m_data[c,r];

			        if ( index > 0 )
                        m_sample.Text += ", ";

			        m_sample.Text += m_data[c, r].ToString(m_numberBox2.Format);
			        index++;
		        }
	        }
            
	        m_sample.Text += " }";

	        // Add Total value
	        m_sample.Text = "Total: " + m_total.ToString(m_numberBox2.Format) + " " + m_sample.Text;
	        m_valid = true;

	        if ( Changed != null )
		        Changed(this, EventArgs.Empty);
        }

        internal bool Valid //bool attribute
        {
	        get
	        {
		        return m_valid;
	        }
        }

        /// <summary>
        /// Rows are joined by CRLF and columns by tabs, the same layout m_btnFetch_Click splits
        /// when copying from the grid. Values use the default ToString rather than the preview
        /// format, and the previous clipboard contents are replaced.
        /// </summary>
        internal void PasteData()
        {
	        if ( !m_valid )
		        return;

	        string data = "";
	        for ( int r = 0; r < m_rowCount; r++ )
	        {
		        if ( r > 0 )
			        data += ("\r\n");

		        for ( int c = 0; c < m_colCount; c++ )
		        {
			        if ( c > 0 )
				        data += ("\t");

			        data += ( m_data[c, r].ToString() );
		        }
	        }

	        Clipboard.Clear();
	        Clipboard.SetText(data);
	        m_grid.Paste();
            
        }

        private int SourceToArray()
        {
            // Braces are stripped and entries split on ';', so "{ 1; 2 }" yields " 1" and " 2 ";
            // double.TryParse accepts the surrounding spaces and parses with the current culture.
            string sourceArray = m_sourceArray.Text.Replace("{", "").Replace( "}", "");
	        string[] sValues = sourceArray.Split(';');
	    
	        m_sourceData = new double[1, sValues.Length];
	        bool foundBadData = false;
	        double sum = 0.0;

	        for ( int x = 0; x < sValues.Length; x++ )
	        {
		        double newVal = double.NaN;
        		
		        // An entry that fails to parse keeps the array's default 0, is left out of the sum
		        // and turns the text red; an empty box yields one empty entry and so counts as bad
		        // data.
		        if ( double.TryParse( sValues[x], out newVal ) )
		        {
			        m_sourceData[0,x] = newVal;
			        sum += newVal;
		        }
		        else
		        {
			        foundBadData = true;
		        }
	        }

	        // The read-only source total is the sum of the parsed entries only.
	        m_sourceTotal.NumberValue = sum;

	        if (foundBadData )
		        m_sourceArray.ForeColor = System.Drawing.Color.Red;
	        else
		        m_sourceArray.ForeColor = System.Drawing.Color.Black;

	        return sValues.Length;
        
        }

        /// <summary>
        /// Lets digits, minus, separator and space keys through and after each one keeps the text
        /// wrapped in "{ " and " }" with the caret clamped between them. Delete and Right are
        /// blocked once the caret is past Length-3, Back and Left while it is before index 3, so
        /// the braces cannot be edited away. Return passes and every other key is suppressed.
        /// </summary>
        private void m_sourceArray_OnKeyDown ( object sender, System.Windows.Forms.KeyEventArgs e )
        {
	        string allowed = "-0123456789";
	        if ( allowed.Contains(((char)e.KeyValue).ToString()) ||
		        e.KeyValue == (int)Keys.OemSemicolon ||
		        e.KeyValue == (int)Keys.OemPeriod ||
		        e.KeyValue == (int)Keys.Oemcomma ||
		        e.KeyValue == (int)Keys.OemMinus ||
		        e.KeyValue == (int)Keys.Space )
	        {
		        string t = this.m_sourceArray.Text;
		
		        if ( !t.StartsWith("{ ") )
		        {
			        t = "{ " + t;
			        // Shifts the caret past the "{ " prefix being inserted in front of it.
			        m_sourceArray.SelectionStart += 2;
		        }
		        if ( !t.EndsWith(" }") )
			        t = t + " }";

		        // Setting Text raises TextChanged, which reparses the array and recalculates.
		        m_sourceArray.Text = t;
        		
		        if ( m_sourceArray.SelectionStart < 2 )
			        m_sourceArray.SelectionStart = 2;
		        if ( m_sourceArray.SelectionStart > m_sourceArray.Text.Length - 2 )
			        m_sourceArray.SelectionStart = m_sourceArray.Text.Length - 2;
        		
	        }
	        else if ( e.KeyCode == System.Windows.Forms.Keys.Delete )
	        {
		        if ( m_sourceArray.SelectionStart > m_sourceArray.Text.Length - 3 )
			        e.SuppressKeyPress = true;
		        else
			        e.SuppressKeyPress = false;
	        }
	        else if ( e.KeyCode == System.Windows.Forms.Keys.Back )
	        {
		        if ( m_sourceArray.SelectionStart < 3 )
			        e.SuppressKeyPress = true;
		        else
			        e.SuppressKeyPress = false;
	        }
	        else if ( e.KeyCode == System.Windows.Forms.Keys.Right )
	        {
		        if ( m_sourceArray.SelectionStart > m_sourceArray.Text.Length - 3 )
			        e.SuppressKeyPress = true;
		        else
			        e.SuppressKeyPress = false;
	        }
	        else if ( e.KeyCode == System.Windows.Forms.Keys.Left )
	        {
		        if ( m_sourceArray.SelectionStart < 3 )
			        e.SuppressKeyPress = true;
		        else
			        e.SuppressKeyPress = false;
	        }
	        else if ( e.KeyCode == System.Windows.Forms.Keys.Return )
	        {
		        e.SuppressKeyPress = false;
	        }
	        else
		        e.SuppressKeyPress = true;
        }

        private void m_sourceArray_TextChanged(object sender, System.EventArgs e)
        {
            SourceToArray();
	        Calculate();
        }

        private void m_comboDecimals_SelectedIndexChanged(object sender, System.EventArgs e)
        {
	         // Index 0 (DU) gives -1, the value the designer gives both boxes; index k gives k-1
	         // decimals.
	         m_sourceTotal.DecimalPlaces = m_numberBox2.DecimalPlaces = m_comboDecimals.SelectedIndex - 1;
        }

        private void m_numberBox2_TextChanged(object sender, System.EventArgs e)
        {
	        Calculate();
        }

        private void m_btnFetch_Click(object sender, System.EventArgs e)
        {
	        // The grid copies its selection to the clipboard, and the tabs and line breaks become
	        // "; ". For example, "10\t20\r\n" becomes "10; 20; ", is trimmed to "10; 20" and is
	        // wrapped as "{ 10; 20 }". Setting Text then triggers the parse and Calculate.
	        Clipboard.Clear();
	        m_grid.Copy();
	        string t = Clipboard.GetText(TextDataFormat.Text);
	        m_sourceArray.Text = "{ " + t.Replace("\t", "; ").Replace("\r\n", "; ").TrimEnd(';', ' ') + " }";
        }

        private void m_btnPasteClipboard_Click(object sender, System.EventArgs e)
        {
	        string t = Clipboard.GetText(TextDataFormat.Text);
	        // Text that already starts with a brace is taken as an array as it stands; anything
	        // else is converted like grid data.
	        if ( t.Trim().StartsWith("{") )
	        {
		        m_sourceArray.Text = t;
	        }
	        else
	        {
		        m_sourceArray.Text = "{ " + t.Replace("\t", "; ").Replace("\r\n", "; ").TrimEnd(';',' ') + " }";
	        }
        }

        private string ConvertClip(string text)
        {
	        return "";
        }

        internal void Disconnect()
        {
            // Removing a newly built delegate works because delegates to the same method on the
            // same instance compare equal; without this the grid keeps a reference to the control
            // and keeps calling Calculate on selection changes.
            this.m_grid.SelectionChanged -= new EventHandler(this.m_gridControl_SelectionChanged);
        }

        protected override void Dispose(bool disposing)
        {
            // Designer-created components are released only on explicit disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_btnPasteClipboard = new DevComponents.DotNetBar.ButtonX();
            this.m_fetchGrid = new DevComponents.DotNetBar.ButtonX();
            this.label4 = new System.Windows.Forms.Label();
            this.m_sourceTotal = new CYNEZA.FormControls.NumericTextBox();
            this.m_sourceArray = new CYNEZA.FormControls.PasteBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_sample = new System.Windows.Forms.TextBox();
            this.m_valueLabel2 = new System.Windows.Forms.Label();
            this.m_numberBox2 = new CYNEZA.FormControls.NumericTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_comboDecimals = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.DU = new DevComponents.Editors.ComboItem();
            this.D0 = new DevComponents.Editors.ComboItem();
            this.D1 = new DevComponents.Editors.ComboItem();
            this.D2 = new DevComponents.Editors.ComboItem();
            this.D3 = new DevComponents.Editors.ComboItem();
            this.D4 = new DevComponents.Editors.ComboItem();
            this.SuspendLayout();
            // 
            // m_btnPasteClipboard
            // 
            this.m_btnPasteClipboard.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_btnPasteClipboard.Location = new System.Drawing.Point(260, 3);
            this.m_btnPasteClipboard.Name = "m_btnPasteClipboard";
            this.m_btnPasteClipboard.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlV);
            this.m_btnPasteClipboard.Size = new System.Drawing.Size(140, 21);
            this.m_btnPasteClipboard.TabIndex = 18;
            this.m_btnPasteClipboard.Text = "Paste from clipboard";
            this.m_btnPasteClipboard.Tooltip = "Paste data values from the clipboard";
            this.m_btnPasteClipboard.Click += new System.EventHandler(this.m_btnPasteClipboard_Click);
            // 
            // m_fetchGrid
            // 
            this.m_fetchGrid.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_fetchGrid.Location = new System.Drawing.Point(114, 3);
            this.m_fetchGrid.Name = "m_fetchGrid";
            this.m_fetchGrid.Size = new System.Drawing.Size(140, 21);
            this.m_fetchGrid.TabIndex = 17;
            this.m_fetchGrid.Text = "Copy from grid";
            this.m_fetchGrid.Tooltip = "Copy data values from the grid";
            this.m_fetchGrid.Click += new System.EventHandler(this.m_btnFetch_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(19, 68);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(71, 13);
            this.label4.TabIndex = 15;
            this.label4.Text = "Source Total:";
            // 
            // m_sourceTotal
            // 
            this.m_sourceTotal.AllowNegative = true;
            this.m_sourceTotal.Border.Class = "TextBoxBorder";
            this.m_sourceTotal.DecimalPlaces = -1;
            this.m_sourceTotal.Location = new System.Drawing.Point(114, 66);
            this.m_sourceTotal.Name = "m_sourceTotal";
            this.m_sourceTotal.NumberValue = double.NaN;
            this.m_sourceTotal.ReadOnly = true;
            this.m_sourceTotal.Size = new System.Drawing.Size(164, 20);
            this.m_sourceTotal.TabIndex = 16;
            this.m_sourceTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // m_sourceArray
            // 
            this.m_sourceArray.Border.Class = "TextBoxBorder";
            this.m_sourceArray.Location = new System.Drawing.Point(22, 30);
            this.m_sourceArray.Multiline = true;
            this.m_sourceArray.Name = "m_sourceArray";
            this.m_sourceArray.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_sourceArray.ShortcutsEnabled = false;
            this.m_sourceArray.Size = new System.Drawing.Size(540, 31);
            this.m_sourceArray.TabIndex = 11;
            this.m_sourceArray.WatermarkText = "Enter Array in the form { 0.00; 0.00; 0.00; 0.00 } or copy data from the grid";
            this.m_sourceArray.TextChanged += new System.EventHandler(this.m_sourceArray_TextChanged);
            this.m_sourceArray.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_sourceArray_OnKeyDown);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(28, 84);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(42, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Sample";
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(22, 92);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(540, 2);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            // 
            // m_sample
            // 
            this.m_sample.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_sample.Location = new System.Drawing.Point(22, 100);
            this.m_sample.Multiline = true;
            this.m_sample.Name = "m_sample";
            this.m_sample.ReadOnly = true;
            this.m_sample.Size = new System.Drawing.Size(540, 28);
            this.m_sample.TabIndex = 8;
            // 
            // m_valueLabel2
            // 
            this.m_valueLabel2.AutoSize = true;
            this.m_valueLabel2.Location = new System.Drawing.Point(302, 68);
            this.m_valueLabel2.Name = "m_valueLabel2";
            this.m_valueLabel2.Size = new System.Drawing.Size(68, 13);
            this.m_valueLabel2.TabIndex = 6;
            this.m_valueLabel2.Text = "Target Total:";
            // 
            // m_numberBox2
            // 
            this.m_numberBox2.AllowNegative = true;
            this.m_numberBox2.Border.Class = "TextBoxBorder";
            this.m_numberBox2.DecimalPlaces = -1;
            this.m_numberBox2.Location = new System.Drawing.Point(397, 66);
            this.m_numberBox2.Name = "m_numberBox2";
            this.m_numberBox2.NumberValue = double.NaN;
            this.m_numberBox2.Size = new System.Drawing.Size(164, 20);
            this.m_numberBox2.TabIndex = 7;
            this.m_numberBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_numberBox2.TextChanged += new System.EventHandler(this.m_numberBox2_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(423, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Decimal Places:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Source Array:";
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
            this.m_comboDecimals.Location = new System.Drawing.Point(512, 3);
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
            // ProfileSpreadControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_btnPasteClipboard);
            this.Controls.Add(this.m_fetchGrid);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.m_comboDecimals);
            this.Controls.Add(this.m_sourceTotal);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_sourceArray);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_numberBox2);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.m_valueLabel2);
            this.Controls.Add(this.m_sample);
            this.Name = "ProfileSpreadControl";
            this.Size = new System.Drawing.Size(584, 140);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
