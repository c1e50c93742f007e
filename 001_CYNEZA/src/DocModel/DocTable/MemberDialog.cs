/*
 * Shows a modal properties dialog for one table field, displaying its position and formatted text
 * and editing the format settings of its row or column. Callers set DocField to fill the read-only
 * position boxes. Setting RowColumnFormatInfo loads the hidden state, the headers flag, the
 * comment, the format string and the cell formatting into the controls, and the cell formatting is
 * edited by a CellFormatControl on the Appearance tab. Clicking OK writes the controls back into
 * that same RowColumnFormatInfo object, or into a new one if none was set and cell formatting
 * remains, then closes with DialogResult.OK. Cancel closes with DialogResult.Cancel and writes
 * nothing back.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;


namespace CYNEZA.DocModel.DocTable
{
	/// <summary>
	/// Properties dialog for a table member.
	/// </summary>
	public class MemberDialog : System.Windows.Forms.Form
	{
		private CYNEZA.DocModel.DocTable.DocField m_field;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox m_columnOrdinal;
		private System.Windows.Forms.TextBox m_rowOrdinal;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox m_formattedValue;
		private System.Windows.Forms.TabControl m_tabControl;
		private System.Windows.Forms.TabPage m_tpGeneral;
		private System.Windows.Forms.TabPage m_tpFormat;
		private DevComponents.DotNetBar.ButtonX m_btnCancel;
		private System.Windows.Forms.TextBox m_tbComment;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.CheckBox m_cbHidden;
		private System.Windows.Forms.CheckBox m_cbHeaders;
		private System.Windows.Forms.TextBox m_tbFormatString;
		private System.Windows.Forms.Label label4;
		private DevComponents.DotNetBar.ButtonX m_btnOK;
        private CellFormatControl m_formatControl = new CellFormatControl();

        public MemberDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Runs after InitializeComponent so that the localized strings replace the designer's
            // English texts.
            SetUICulture();

			// The format control is created by the field initializer and is placed here to fill
			// the Appearance tab page.
			m_tpFormat.Controls.Add(m_formatControl);
			m_formatControl.Dock = DockStyle.Fill;
            // The headers checkbox is hidden, but the setter still loads its value and OK still
            // saves it.
            m_cbHeaders.Hide();
		}
        private void SetUICulture()
        {
            Text = NLS.GetString(11); // Properties
            m_tpGeneral.Text = NLS.GetString(21); // General
            m_tpFormat.Text = NLS.GetString(22); // Appearance
            label1.Text = NLS.GetString(23); // Column Ordinal
            label2.Text = NLS.GetString(24); // RowOrdinal
            label3.Text = NLS.GetString(25); // Formatted Value
            label4.Text = NLS.GetString(47); // Format String
            m_cbHidden.Text = NLS.GetString(48); // Hidden
            m_cbHeaders.Text = NLS.GetString(49); // Headers (When Displayed on Rows)
            m_btnOK.Text = NLS.GetString(19); // OK
            m_btnCancel.Text = NLS.GetString(20); // Cancel
        }
		/// <summary>
		/// Stays null until a caller sets it; OK later changes this object in place.
		/// </summary>
		private RowColumnFormatInfo m_formatInfo; 
		public RowColumnFormatInfo RowColumnFormatInfo
		{
			get { return m_formatInfo; }
			set 
			{ 
				// A null value is ignored, so the previous object and the control contents stay as
				// they were.
				if (value != null)
				{
					// Column Info
					m_formatInfo = value;
					m_cbHeaders.Checked = m_formatInfo.Headers; 
					// Only Hidden checks the box. Because OK saves an unchecked box as Ignore, any
					// other AutoSize value becomes Ignore once OK is clicked.
					if (m_formatInfo.AutoSize == RowColumnSize.Hidden)
					{
						m_cbHidden.Checked = true;
					}
					// The comment and format string boxes are filled only when the cell format
					// object is not null.
					m_formatControl.CellFormatInfo = m_formatInfo.CellFormatInfo;
					if (m_formatInfo.CellFormatInfo != null)
					{
						m_tbComment.Text = m_formatInfo.CellFormatInfo.Comment;
					}
					// Format String...
					if (m_formatInfo.CellFormatInfo != null && m_formatInfo.CellFormatInfo.FormatString != null)
					{
						m_tbFormatString.Text = m_formatInfo.CellFormatInfo.FormatString;
					}
				}
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_btnOK = new DevComponents.DotNetBar.ButtonX();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_columnOrdinal = new System.Windows.Forms.TextBox();
            this.m_rowOrdinal = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_formattedValue = new System.Windows.Forms.TextBox();
            this.m_tabControl = new System.Windows.Forms.TabControl();
            this.m_tpGeneral = new System.Windows.Forms.TabPage();
            this.label4 = new System.Windows.Forms.Label();
            this.m_tbFormatString = new System.Windows.Forms.TextBox();
            this.m_cbHeaders = new System.Windows.Forms.CheckBox();
            this.m_cbHidden = new System.Windows.Forms.CheckBox();
            this.m_tpFormat = new System.Windows.Forms.TabPage();
            this.label5 = new System.Windows.Forms.Label();
            this.m_tbComment = new System.Windows.Forms.TextBox();
            this.m_btnCancel = new DevComponents.DotNetBar.ButtonX();
            this.m_tabControl.SuspendLayout();
            this.m_tpGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_btnOK
            // 
            this.m_btnOK.Location = new System.Drawing.Point(168, 248);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(80, 23);
            this.m_btnOK.TabIndex = 0;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Column Ordinal:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "Row Ordinal:";
            // 
            // m_columnOrdinal
            // 
            this.m_columnOrdinal.BackColor = System.Drawing.SystemColors.Window;
            this.m_columnOrdinal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_columnOrdinal.Location = new System.Drawing.Point(136, 8);
            this.m_columnOrdinal.Name = "m_columnOrdinal";
            this.m_columnOrdinal.ReadOnly = true;
            this.m_columnOrdinal.Size = new System.Drawing.Size(48, 20);
            this.m_columnOrdinal.TabIndex = 3;
            this.m_columnOrdinal.Text = "";
            this.m_columnOrdinal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // m_rowOrdinal
            // 
            this.m_rowOrdinal.BackColor = System.Drawing.SystemColors.Window;
            this.m_rowOrdinal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_rowOrdinal.Location = new System.Drawing.Point(136, 32);
            this.m_rowOrdinal.Name = "m_rowOrdinal";
            this.m_rowOrdinal.ReadOnly = true;
            this.m_rowOrdinal.Size = new System.Drawing.Size(48, 20);
            this.m_rowOrdinal.TabIndex = 4;
            this.m_rowOrdinal.Text = "";
            this.m_rowOrdinal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 56);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 16);
            this.label3.TabIndex = 6;
            this.label3.Text = "Formatted Value:";
            // 
            // m_formattedValue
            // 
            this.m_formattedValue.BackColor = System.Drawing.SystemColors.Window;
            this.m_formattedValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_formattedValue.Location = new System.Drawing.Point(136, 56);
            this.m_formattedValue.Name = "m_formattedValue";
            this.m_formattedValue.ReadOnly = true;
            this.m_formattedValue.Size = new System.Drawing.Size(160, 20);
            this.m_formattedValue.TabIndex = 7;
            this.m_formattedValue.Text = "";
            // 
            // m_tabControl
            // 
            this.m_tabControl.Controls.Add(this.m_tpGeneral);
            this.m_tabControl.Controls.Add(this.m_tpFormat);
            this.m_tabControl.Location = new System.Drawing.Point(8, 8);
            this.m_tabControl.Name = "m_tabControl";
            this.m_tabControl.SelectedIndex = 0;
            this.m_tabControl.Size = new System.Drawing.Size(328, 232);
            this.m_tabControl.TabIndex = 8;
            // 
            // m_tpGeneral
            // 
            this.m_tpGeneral.BackColor = System.Drawing.SystemColors.Window;
            this.m_tpGeneral.Controls.Add(this.label4);
            this.m_tpGeneral.Controls.Add(this.m_tbFormatString);
            this.m_tpGeneral.Controls.Add(this.m_cbHeaders);
            this.m_tpGeneral.Controls.Add(this.m_cbHidden);
            this.m_tpGeneral.Controls.Add(this.label3);
            this.m_tpGeneral.Controls.Add(this.m_formattedValue);
            this.m_tpGeneral.Controls.Add(this.label1);
            this.m_tpGeneral.Controls.Add(this.label2);
            this.m_tpGeneral.Controls.Add(this.m_columnOrdinal);
            this.m_tpGeneral.Controls.Add(this.m_rowOrdinal);
            this.m_tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.m_tpGeneral.Name = "m_tpGeneral";
            this.m_tpGeneral.Size = new System.Drawing.Size(320, 206);
            this.m_tpGeneral.TabIndex = 0;
            this.m_tpGeneral.Text = "General";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 82);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(104, 16);
            this.label4.TabIndex = 11;
            this.label4.Text = "Format String:";
            // 
            // m_tbFormatString
            // 
            this.m_tbFormatString.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_tbFormatString.Location = new System.Drawing.Point(136, 80);
            this.m_tbFormatString.Name = "m_tbFormatString";
            this.m_tbFormatString.Size = new System.Drawing.Size(160, 20);
            this.m_tbFormatString.TabIndex = 10;
            // 
            // m_cbHeaders
            // 
            this.m_cbHeaders.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_cbHeaders.Location = new System.Drawing.Point(8, 128);
            this.m_cbHeaders.Name = "m_cbHeaders";
            this.m_cbHeaders.Size = new System.Drawing.Size(272, 24);
            this.m_cbHeaders.TabIndex = 9;
            this.m_cbHeaders.Text = "Headers (When Displayed on Rows)";
            // 
            // m_cbHidden
            // 
            this.m_cbHidden.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_cbHidden.Location = new System.Drawing.Point(8, 112);
            this.m_cbHidden.Name = "m_cbHidden";
            this.m_cbHidden.Size = new System.Drawing.Size(208, 16);
            this.m_cbHidden.TabIndex = 8;
            this.m_cbHidden.Text = "Hidden";
            // 
            // m_tpFormat
            // 
            this.m_tpFormat.BackColor = System.Drawing.SystemColors.Window;
            this.m_tpFormat.Location = new System.Drawing.Point(4, 22);
            this.m_tpFormat.Name = "m_tpFormat";
            this.m_tpFormat.Size = new System.Drawing.Size(320, 206);
            this.m_tpFormat.TabIndex = 1;
            this.m_tpFormat.Text = "Appearance";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(112, 16);
            this.label5.TabIndex = 3;
            this.label5.Text = "Comment:";
            // 
            // m_tbComment
            // 
            this.m_tbComment.Location = new System.Drawing.Point(8, 24);
            this.m_tbComment.Multiline = true;
            this.m_tbComment.Name = "m_tbComment";
            this.m_tbComment.Size = new System.Drawing.Size(304, 176);
            this.m_tbComment.TabIndex = 2;
            this.m_tbComment.Text = "";
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Location = new System.Drawing.Point(256, 248);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(80, 23);
            this.m_btnCancel.TabIndex = 9;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // MemberDialog
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(346, 279);
            this.ControlBox = false;
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_tabControl);
            this.Controls.Add(this.m_btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MemberDialog";
            this.ShowInTaskbar = false;
            this.Text = "Properties";
            this.m_tabControl.ResumeLayout(false);
            this.m_tpGeneral.ResumeLayout(false);
            this.m_tpGeneral.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// The setter reads members of the value, so it must be given a non-null field.
		/// </summary>
		public DocField DocField 
		{
			get {return m_field;}
			set 
			{
				// Field...
				m_field = value;
				m_columnOrdinal.Text = m_field.ColumnOrdinal.ToString();
				m_rowOrdinal.Text = m_field.RowOrdinal.ToString();
				m_formattedValue.Text = m_field.FormattedText;
			}
		}
		public void m_btnOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			// General
			m_formatControl.CellFormatInfo.Comment = m_tbComment.Text;
			// A cell format that has neither a formatter nor a comment is dropped as null, so no
			// empty formatting is stored.
			if (m_formatControl.CellFormatInfo.CellFormatter == null &&
				m_formatControl.CellFormatInfo.Comment == null)
			{
				m_formatControl.CellFormatInfo = null;
			}
            // A new RowColumnFormatInfo is created only when cell formatting remains; callers read
            // it back through the property.
            if (m_formatInfo == null && m_formatControl.CellFormatInfo != null)
            {
                m_formatInfo = new RowColumnFormatInfo(null);
            }

            // Cell Info
            m_formatInfo.CellFormatInfo = m_formatControl.CellFormatInfo;
	
			// Column Info
			m_formatInfo.Headers = m_cbHeaders.Checked;
			// A checked box maps to RowColumnSize.Hidden and an unchecked box to Ignore.
			if (m_cbHidden.Checked)
			{
				m_formatInfo.AutoSize = RowColumnSize.Hidden;
			}
			else
			{
				m_formatInfo.AutoSize = RowColumnSize.Ignore;
			}
			// Format Info...
			if (m_tbFormatString.Text == null || m_tbFormatString.Text == "")
			{
				// An empty format string box is stored as null rather than as an empty string.
				m_formatInfo.CellFormatInfo.FormatString = null;
			}
			else
			{
				m_formatInfo.CellFormatInfo.FormatString = m_tbFormatString.Text;
			}

			Close();
		}

		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			// Cancel reduces an empty cell format to null on the control in the same way as OK,
			// but leaves m_formatInfo unchanged.
			if (m_formatControl.CellFormatInfo.CellFormatter == null &&
				m_formatControl.CellFormatInfo.Comment == null)
			{
				m_formatControl.CellFormatInfo = null;
			}
			Close();
		}
	}
}
