/*
 * Modal dialog for editing one table row's or column's layout. The first tab holds space before,
 * sizing behaviour, fixed size, page break, headers and a format string, and the second tab holds
 * cell formatting through an embedded CellFormatControl. Callers fill it through the properties
 * and read them back after OK. Rows, and then Percent, must be set before AutoSize, because both
 * setters clear and refill the behaviour list that AutoSize selects from. The size box is enabled
 * only for Fixed or Percent, and both number boxes accept only digits, backspace and one decimal
 * separator.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CYNEZA.DocModel.DocTable
{
	public class RowColumnAttributesDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox m_spaceBefore;
		private System.Windows.Forms.Label m_label1;
		private System.Windows.Forms.TextBox m_size;
		private DevComponents.DotNetBar.ButtonX m_btnOK;
		private DevComponents.DotNetBar.ButtonX m_btnCancel;
		private System.Windows.Forms.Label m_label3;
		private System.Windows.Forms.ComboBox m_autoSize;
		private System.Windows.Forms.Label m_label2;
		private System.Windows.Forms.CheckBox m_pageBreak;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		/// <summary>
		/// True when editing a row; it decides which behaviour options are offered and whether the
		/// page break box is shown.
		/// </summary>
		private bool m_rows;
		private bool m_percent;
		private System.Windows.Forms.TextBox m_cellFormat;
		private System.Windows.Forms.Label m_label4;
		private System.Windows.Forms.Label m_label5;
		private System.Windows.Forms.Label m_label6;
		private System.Windows.Forms.TabControl m_tabControl;
		private System.Windows.Forms.TabPage m_tpGeneral;
		private System.Windows.Forms.TabPage m_tpFormat;
		private System.Windows.Forms.CheckBox m_cbHeaders;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Created here but placed on the Format tab only in the constructor, after
		/// InitializeComponent has built that tab.
		/// </summary>
		private CellFormatControl m_formatControl = new CellFormatControl();

		public RowColumnAttributesDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Runs after InitializeComponent so that the localized NLS texts replace the
			// designer's fixed strings.
			SetUICulture();


			m_tpFormat.Controls.Add(this.m_formatControl);

			m_formatControl.Dock = DockStyle.Fill;
			
			// Opens on the first (General) tab.
			m_tabControl.SelectedIndex = 0;
		}

		private void SetUICulture()
		{
			// dialog title
			this.Text = NLS.GetString(95);
			// tab pages
			this.m_tpGeneral.Text = NLS.GetString(96);
			this.m_tpFormat.Text = NLS.GetString(22);

			this.m_label4.Text = NLS.GetString(15);	// column properties
			
			this.m_label1.Text = NLS.GetString(97)+":";	//spacebefore
			this.m_label2.Text = NLS.GetString(96)+":";	//Behavior
			this.m_label3.Text = NLS.GetString(98)+":";	//Size
			this.m_pageBreak.Text = NLS.GetString(99);	//PageBreak
			this.m_cbHeaders.Text = NLS.GetString(100);	//Headers
			this.m_label5.Text = NLS.GetString(101);		// Cell Attributes
			this.m_label6.Text = NLS.GetString(47)+":";	// Format string
			
			this.m_btnOK.Text = NLS.GetString(19);		// OK
			this.m_btnCancel.Text = NLS.GetString(20);	// Cancel			
		}

		/// <summary>
		/// Reads and writes the embedded format control directly, so the value is whatever that
		/// control currently holds.
		/// </summary>
		public CellFormatInfo CellFormatInfo
		{
			get
			{
				return this.m_formatControl.CellFormatInfo;
			}
			set
			{
				// if null then the column may have been deleted so do not update
				if (value != null)
				{
					this.m_formatControl.CellFormatInfo = value;
				}
			}
		}

		/// <summary>
		/// Setting this rebuilds the behaviour list. Rows get five options, while columns also get
		/// MinWidthString and have the page break box hidden. The previous selection is lost, so
		/// set AutoSize afterwards.
		/// </summary>
		public bool Rows
		{
			get
			{ 
				return this.m_rows; 
			} 
			set
			{
				this.m_rows = value; 
				this.m_autoSize.Items.Clear();
				if (this.m_rows)
				{
					this.Text = NLS.GetString(16);	// row properties
					this.m_label4.Text = NLS.GetString(16);	// row properties

					this.m_autoSize.Items.Add(RowColumnSize.Fixed);
					this.m_autoSize.Items.Add(RowColumnSize.Hidden);
					this.m_autoSize.Items.Add(RowColumnSize.LargestAny);
					this.m_autoSize.Items.Add(RowColumnSize.LargestCell);
					this.m_autoSize.Items.Add(RowColumnSize.LargestHeader);
				}
				else
				{
					this.Text = NLS.GetString(15);	// column properties
					this.m_label4.Text = NLS.GetString(15);	// column properties

					this.m_autoSize.Items.Add(RowColumnSize.Fixed);
					this.m_autoSize.Items.Add(RowColumnSize.Hidden);
					this.m_autoSize.Items.Add(RowColumnSize.LargestAny);
					this.m_autoSize.Items.Add(RowColumnSize.LargestCell);
					this.m_autoSize.Items.Add(RowColumnSize.LargestHeader);
					this.m_autoSize.Items.Add(RowColumnSize.MinWidthString);

					this.m_pageBreak.Hide();
				}
			}
		}


		/// <summary>
		/// Setting false keeps the list built by Rows. Setting true replaces it with LargestCell
		/// only for rows, or with LargestCell and Percent for columns; it reads m_rows, so set Rows
		/// first.
		/// </summary>
		public bool Percent
		{
			get
			{ 
				return this.m_percent; 
			} 
			set
			{
				this.m_percent = value; 
				if (!value)
					return;
				this.m_autoSize.Items.Clear();
				if (this.m_rows)
				{
					this.Text = "Row Properties";  // this isn't localized
					this.m_label4.Text = "Row Properties";
					this.m_autoSize.Items.Add(RowColumnSize.LargestCell);
				}
				else
				{
					this.Text = "Column Properties";  // this isn't localized
					this.m_label4.Text = "Column Properties";
					this.m_autoSize.Items.Add(RowColumnSize.LargestCell);
					this.m_autoSize.Items.Add(RowColumnSize.Percent);
					this.m_pageBreak.Hide();
				}
			}
		}

		/// <summary>
		/// Write-only; true hides the headers box, and false leaves its visibility unchanged.
		/// </summary>
		public bool ColumnDialog
		{
			set
			{
				if (value)
				{
					this.m_cbHeaders.Visible = false;
				}
			}
		}

		public string CellFormat
		{
			get{ return this.m_cellFormat.Text;	}
			set{ this.m_cellFormat.Text = value; }
		}

		public float ColumnSize
		{
			// Parsed with the current culture. An empty box, or one holding only a separator,
			// gives zero.
			get{ float size; return float.TryParse(this.m_size.Text, out size) ? size : 0; }
			// Formatted with the current culture, which matches the parse in the getter and the
			// separator allowed by the key filter.
			set{ this.m_size.Text = value.ToString(); }
		}

		/// <summary>
		/// Selecting a value also enables the size box for Fixed or Percent and disables it
		/// otherwise, the same rule the selection handler applies to user changes.
		/// </summary>
		public RowColumnSize AutoSize
		{
			get{ return (RowColumnSize)this.m_autoSize.SelectedItem; }
			set
			{
				this.m_autoSize.SelectedItem = value; 

				if (value == RowColumnSize.Fixed || 
					value == RowColumnSize.Percent)
				{
					this.m_size.Enabled = true;
				}
				else
				{
					this.m_size.Enabled = false;
				}
			}
		}

		public bool Headers
		{
			get{ return this.m_cbHeaders.Checked; }
			set{ this.m_cbHeaders.Checked = value; }
		}

		public float SpaceBefore
		{
			get
			{
				// An empty box, or one holding only a separator, counts as zero space.
				float spaceBefore;
				return float.TryParse(this.m_spaceBefore.Text, out spaceBefore) ? spaceBefore : 0;
			}
			set
			{
				this.m_spaceBefore.Text = value.ToString(); 
			}
		}

		public bool PageBreak
		{
			get{ return this.m_pageBreak.Checked; }
			set{ this.m_pageBreak.Checked = value; }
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
			this.m_spaceBefore = new System.Windows.Forms.TextBox();
			this.m_label1 = new System.Windows.Forms.Label();
			this.m_label3 = new System.Windows.Forms.Label();
			this.m_size = new System.Windows.Forms.TextBox();
			this.m_autoSize = new System.Windows.Forms.ComboBox();
			this.m_label2 = new System.Windows.Forms.Label();
			this.m_btnOK = new DevComponents.DotNetBar.ButtonX();
			this.m_btnCancel = new DevComponents.DotNetBar.ButtonX();
			this.m_pageBreak = new System.Windows.Forms.CheckBox();
			this.m_cellFormat = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_label4 = new System.Windows.Forms.Label();
			this.m_label5 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.m_label6 = new System.Windows.Forms.Label();
			this.m_tabControl = new System.Windows.Forms.TabControl();
			this.m_tpGeneral = new System.Windows.Forms.TabPage();
			this.m_cbHeaders = new System.Windows.Forms.CheckBox();
			this.m_tpFormat = new System.Windows.Forms.TabPage();
			this.m_tabControl.SuspendLayout();
			this.m_tpGeneral.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_spaceBefore
			// 
			this.m_spaceBefore.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_spaceBefore.Location = new System.Drawing.Point(128, 48);
			this.m_spaceBefore.Name = "m_spaceBefore";
			this.m_spaceBefore.Size = new System.Drawing.Size(88, 20);
			this.m_spaceBefore.TabIndex = 2;
			this.m_spaceBefore.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.m_spaceBefore.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_spaceBefore_KeyPress);
			// 
			// m_label1
			// 
			this.m_label1.Location = new System.Drawing.Point(16, 48);
			this.m_label1.Name = "m_label1";
			this.m_label1.Size = new System.Drawing.Size(104, 16);
			this.m_label1.TabIndex = 1;
			this.m_label1.Text = "Space Before:";
			// 
			// m_label3
			// 
			this.m_label3.Location = new System.Drawing.Point(16, 96);
			this.m_label3.Name = "m_label3";
			this.m_label3.Size = new System.Drawing.Size(104, 16);
			this.m_label3.TabIndex = 5;
			this.m_label3.Text = "Size:";
			// 
			// m_size
			// 
			this.m_size.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_size.Location = new System.Drawing.Point(128, 96);
			this.m_size.Name = "m_size";
			this.m_size.Size = new System.Drawing.Size(88, 20);
			this.m_size.TabIndex = 6;
			this.m_size.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_size_KeyPress);
			// 
			// m_autoSize
			// 
			this.m_autoSize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_autoSize.Location = new System.Drawing.Point(128, 72);
			this.m_autoSize.Name = "m_autoSize";
			this.m_autoSize.Size = new System.Drawing.Size(176, 21);
			this.m_autoSize.TabIndex = 4;
			this.m_autoSize.SelectedIndexChanged += new System.EventHandler(this.m_autoSize_SelectedIndexChanged);
			// 
			// m_label2
			// 
			this.m_label2.Location = new System.Drawing.Point(16, 72);
			this.m_label2.Name = "m_label2";
			this.m_label2.Size = new System.Drawing.Size(104, 16);
			this.m_label2.TabIndex = 3;
			this.m_label2.Text = "Behavior:";
			// 
			// m_btnOK
			// 
			this.m_btnOK.Location = new System.Drawing.Point(144, 256);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(104, 24);
			this.m_btnOK.TabIndex = 7;
			this.m_btnOK.Text = "OK";
			this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(256, 256);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(104, 24);
			this.m_btnCancel.TabIndex = 8;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// 
			// m_pageBreak
			// 
			this.m_pageBreak.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_pageBreak.Location = new System.Drawing.Point(128, 120);
			this.m_pageBreak.Name = "m_pageBreak";
			this.m_pageBreak.Size = new System.Drawing.Size(160, 16);
			this.m_pageBreak.TabIndex = 10;
			this.m_pageBreak.Text = "Page Break";
			// 
			// m_cellFormat
			// 
			this.m_cellFormat.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_cellFormat.Location = new System.Drawing.Point(128, 184);
			this.m_cellFormat.Name = "m_cellFormat";
			this.m_cellFormat.Size = new System.Drawing.Size(112, 20);
			this.m_cellFormat.TabIndex = 11;
			this.m_cellFormat.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(120, 21);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(216, 7);
			this.groupBox1.TabIndex = 12;
			this.groupBox1.TabStop = false;
			// 
			// m_label4
			// 
			this.m_label4.BackColor = System.Drawing.Color.Transparent;
			this.m_label4.Location = new System.Drawing.Point(16, 16);
			this.m_label4.Name = "m_label4";
			this.m_label4.Size = new System.Drawing.Size(152, 21);
			this.m_label4.TabIndex = 13;
			this.m_label4.Text = "Column Properties";
			// 
			// m_label5
			// 
			this.m_label5.BackColor = System.Drawing.Color.Transparent;
			this.m_label5.Location = new System.Drawing.Point(16, 163);
			this.m_label5.Name = "m_label5";
			this.m_label5.Size = new System.Drawing.Size(122, 18);
			this.m_label5.TabIndex = 15;
			this.m_label5.Text = "Cell Attributes";
			// 
			// groupBox2
			// 
			this.groupBox2.Location = new System.Drawing.Point(104, 168);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(232, 7);
			this.groupBox2.TabIndex = 14;
			this.groupBox2.TabStop = false;
			// 
			// m_label6
			// 
			this.m_label6.Location = new System.Drawing.Point(16, 186);
			this.m_label6.Name = "m_label6";
			this.m_label6.Size = new System.Drawing.Size(104, 16);
			this.m_label6.TabIndex = 16;
			this.m_label6.Text = "Format String:";
			// 
			// m_tabControl
			// 
			this.m_tabControl.Controls.Add(this.m_tpGeneral);
			this.m_tabControl.Controls.Add(this.m_tpFormat);
			this.m_tabControl.Location = new System.Drawing.Point(8, 8);
			this.m_tabControl.Name = "m_tabControl";
			this.m_tabControl.SelectedIndex = 0;
			this.m_tabControl.Size = new System.Drawing.Size(352, 240);
			this.m_tabControl.TabIndex = 17;
			// 
			// m_tpGeneral
			// 
			this.m_tpGeneral.BackColor = System.Drawing.SystemColors.Window;
			this.m_tpGeneral.Controls.Add(this.m_label5);
			this.m_tpGeneral.Controls.Add(this.m_label4);
			this.m_tpGeneral.Controls.Add(this.m_cbHeaders);
			this.m_tpGeneral.Controls.Add(this.groupBox2);
			this.m_tpGeneral.Controls.Add(this.groupBox1);
			this.m_tpGeneral.Controls.Add(this.m_cellFormat);
			this.m_tpGeneral.Controls.Add(this.m_pageBreak);
			this.m_tpGeneral.Controls.Add(this.m_label2);
			this.m_tpGeneral.Controls.Add(this.m_autoSize);
			this.m_tpGeneral.Controls.Add(this.m_size);
			this.m_tpGeneral.Controls.Add(this.m_label3);
			this.m_tpGeneral.Controls.Add(this.m_label1);
			this.m_tpGeneral.Controls.Add(this.m_spaceBefore);
			this.m_tpGeneral.Controls.Add(this.m_label6);
			this.m_tpGeneral.Location = new System.Drawing.Point(4, 22);
			this.m_tpGeneral.Name = "m_tpGeneral";
			this.m_tpGeneral.Size = new System.Drawing.Size(344, 214);
			this.m_tpGeneral.TabIndex = 0;
			this.m_tpGeneral.Text = "Behavior";
			// 
			// m_cbHeaders
			// 
			this.m_cbHeaders.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_cbHeaders.Location = new System.Drawing.Point(128, 136);
			this.m_cbHeaders.Name = "m_cbHeaders";
			this.m_cbHeaders.Size = new System.Drawing.Size(104, 24);
			this.m_cbHeaders.TabIndex = 17;
			this.m_cbHeaders.Text = "Headers";
			// 
			// m_tpFormat
			// 
			this.m_tpFormat.BackColor = System.Drawing.SystemColors.Window;
			this.m_tpFormat.Location = new System.Drawing.Point(4, 22);
			this.m_tpFormat.Name = "m_tpFormat";
			this.m_tpFormat.Size = new System.Drawing.Size(344, 214);
			this.m_tpFormat.TabIndex = 1;
			this.m_tpFormat.Text = "Appearance";
			// 
			// RowColumnAttributesDialog
			// 
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(370, 287);
			this.ControlBox = false;
			this.Controls.Add(this.m_tabControl);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.m_btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "RowColumnAttributesDialog";
			this.ShowInTaskbar = false;
			this.Text = "Row/Column Properties";
			this.m_tabControl.ResumeLayout(false);
			this.m_tpGeneral.ResumeLayout(false);
			this.m_tpGeneral.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private void m_btnOK_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult before Close makes ShowDialog return OK.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Applies the same enable rule as the AutoSize setter whenever the user changes the
		/// selection.
		/// </summary>
		private void m_autoSize_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ((RowColumnSize)this.m_autoSize.SelectedItem==RowColumnSize.Fixed ||
				(RowColumnSize)this.m_autoSize.SelectedItem==RowColumnSize.Percent)
			{
				this.m_size.Enabled=true;
			}
			else
			{
				this.m_size.Enabled=false;
			}
		}

		/// <summary>
		/// Rejects any key other than a digit, backspace or the first character of the current
		/// culture's decimal separator, and rejects a second separator once the box holds one. With
		/// '.' as the separator, typing 1.5. leaves 1.5 in the box. Pasted text is not filtered,
		/// and the getters return zero when the text fails to parse.
		/// </summary>
		private void m_spaceBefore_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			string seperator;
			seperator=System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
			if ((e.KeyChar<'0' || e.KeyChar>'9')&& e.KeyChar!='\b' && e.KeyChar!=seperator[0])
				e.Handled = true;
			if(m_spaceBefore.Text.IndexOf(seperator)>=0 && e.KeyChar==seperator[0])
				e.Handled = true;
		}

		/// <summary>
		/// Same filter as m_spaceBefore_KeyPress, applied to the size box.
		/// </summary>
		private void m_size_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			string seperator;
			seperator=System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
			if ((e.KeyChar<'0' || e.KeyChar>'9')&& e.KeyChar!='\b' && e.KeyChar!=seperator[0])
				e.Handled = true;
			if(m_size.Text.IndexOf(seperator)>=0 && e.KeyChar==seperator[0])
				e.Handled = true;
		}
	}
}
