/*
 * Modal form that shows one DocField's position, formatted text, level and unique name as
 * read-only fields on a General tab, and hosts a CellFormatControl on an Appearance tab. The
 * CellFormatInfo property passes straight through to that control, and the OK and Cancel buttons
 * set DialogResult before closing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace CYNEZA.DocModel.DocTable
{
	public class DocFieldDialog : System.Windows.Forms.Form
	{
		private DocField m_field;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox m_columnOrdinal;
		private System.Windows.Forms.TextBox m_rowOrdinal;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox m_formattedValue;
		private System.Windows.Forms.TabControl m_tabControl;
		private System.Windows.Forms.TabPage m_tpGeneral;
		private System.Windows.Forms.TabPage m_tpFormat;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox m_level;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox m_tbUniqueName;
		private System.Windows.Forms.Button m_btnOK;
		/// <summary>
		/// Created with the form but placed on the Appearance tab only in the constructor, since
		/// the designer code does not know about it.
		/// </summary>
		private CellFormatControl		m_formatControl = new CellFormatControl();

		public DocFieldDialog()
		{
			InitializeComponent();
			// Runs after InitializeComponent because it overwrites the designer's captions, which
			// only exist once the controls are created.
			SetUICulture();
			
			m_tpFormat.Controls.Add(m_formatControl);
			m_formatControl.Dock = DockStyle.Fill;
			// Index 1 is the Appearance tab, so the dialog opens on the format settings rather
			// than on General.
			m_tabControl.SelectedIndex = 1;
		}

		private void SetUICulture()
		{
			m_btnOK.Text			= NLS.GetString(19);	//"OK"
			m_btnCancel.Text		= NLS.GetString(20);	//"Cancel"
			m_tpGeneral.Text		= NLS.GetString(21);	//"General"
			m_tpFormat.Text			= NLS.GetString(22);	//"Appearance"
			label1.Text				= NLS.GetString(23)+":";//"Column Ordinal"
			label2.Text				= NLS.GetString(24)+":";//"Row Ordinal"
			label3.Text				= NLS.GetString(25)+":";//"Formatted Value"
			label4.Text				= NLS.GetString(26)+":";//"Level"
			label5.Text				= NLS.GetString(27)+":";//"Unique Name"
			this.Text				= NLS.GetString(28);	//"Cell Properties"
		}

		public CellFormatInfo CellFormatInfo
		{
			get
			{
				return m_formatControl.CellFormatInfo;
			}
			set
			{
				m_formatControl.CellFormatInfo = value;
			}
		}

		private void InitializeComponent()
		{
            this.m_btnOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_columnOrdinal = new System.Windows.Forms.TextBox();
            this.m_rowOrdinal = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_formattedValue = new System.Windows.Forms.TextBox();
            this.m_tabControl = new System.Windows.Forms.TabControl();
            this.m_tpGeneral = new System.Windows.Forms.TabPage();
            this.label5 = new System.Windows.Forms.Label();
            this.m_tbUniqueName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.m_level = new System.Windows.Forms.TextBox();
            this.m_tpFormat = new System.Windows.Forms.TabPage();
            this.m_btnCancel = new System.Windows.Forms.Button();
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
            this.label1.Location = new System.Drawing.Point(8, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Column Ordinal:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 46);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "Row Ordinal:";
            // 
            // m_columnOrdinal
            // 
            this.m_columnOrdinal.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_columnOrdinal.Location = new System.Drawing.Point(112, 24);
            this.m_columnOrdinal.Name = "m_columnOrdinal";
            this.m_columnOrdinal.ReadOnly = true;
            this.m_columnOrdinal.Size = new System.Drawing.Size(48, 13);
            this.m_columnOrdinal.TabIndex = 3;
            // 
            // m_rowOrdinal
            // 
            this.m_rowOrdinal.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_rowOrdinal.Location = new System.Drawing.Point(112, 48);
            this.m_rowOrdinal.Name = "m_rowOrdinal";
            this.m_rowOrdinal.ReadOnly = true;
            this.m_rowOrdinal.Size = new System.Drawing.Size(48, 13);
            this.m_rowOrdinal.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 70);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(96, 16);
            this.label3.TabIndex = 6;
            this.label3.Text = "Formatted Value:";
            // 
            // m_formattedValue
            // 
            this.m_formattedValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_formattedValue.Location = new System.Drawing.Point(112, 72);
            this.m_formattedValue.Name = "m_formattedValue";
            this.m_formattedValue.ReadOnly = true;
            this.m_formattedValue.Size = new System.Drawing.Size(200, 13);
            this.m_formattedValue.TabIndex = 7;
            this.m_formattedValue.WordWrap = false;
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
            this.m_tpGeneral.Controls.Add(this.label5);
            this.m_tpGeneral.Controls.Add(this.m_tbUniqueName);
            this.m_tpGeneral.Controls.Add(this.label4);
            this.m_tpGeneral.Controls.Add(this.m_level);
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
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 118);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(96, 16);
            this.label5.TabIndex = 10;
            this.label5.Text = "Unique Name:";
            // 
            // m_tbUniqueName
            // 
            this.m_tbUniqueName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_tbUniqueName.Location = new System.Drawing.Point(112, 120);
            this.m_tbUniqueName.Name = "m_tbUniqueName";
            this.m_tbUniqueName.ReadOnly = true;
            this.m_tbUniqueName.Size = new System.Drawing.Size(160, 13);
            this.m_tbUniqueName.TabIndex = 11;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 94);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(96, 16);
            this.label4.TabIndex = 8;
            this.label4.Text = "Level:";
            // 
            // m_level
            // 
            this.m_level.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_level.Location = new System.Drawing.Point(112, 96);
            this.m_level.Name = "m_level";
            this.m_level.ReadOnly = true;
            this.m_level.Size = new System.Drawing.Size(48, 13);
            this.m_level.TabIndex = 9;
            // 
            // m_tpFormat
            // 
            this.m_tpFormat.Location = new System.Drawing.Point(4, 22);
            this.m_tpFormat.Name = "m_tpFormat";
            this.m_tpFormat.Size = new System.Drawing.Size(320, 206);
            this.m_tpFormat.TabIndex = 1;
            this.m_tpFormat.Text = "Appearance";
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
            // DocFieldDialog
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(346, 279);
            this.ControlBox = false;
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_tabControl);
            this.Controls.Add(this.m_btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DocFieldDialog";
            this.ShowInTaskbar = false;
            this.Text = "Cell Properties";
            this.m_tabControl.ResumeLayout(false);
            this.m_tpGeneral.ResumeLayout(false);
            this.m_tpGeneral.PerformLayout();
            this.ResumeLayout(false);

		}

		public DocField DocField
		{
			get {
				return m_field;
			}
			// Fills the read-only boxes at once, so the field must be non-null. The unique name
			// row is hidden when Properties is null or has no UniqueName key, and its value must
			// be a string for the cast to succeed.
			set {
				m_field							= value;
				m_columnOrdinal.Text			= m_field.ColumnOrdinal.ToString();
				m_rowOrdinal.Text				= m_field.RowOrdinal.ToString();
				m_formattedValue.Text			= m_field.FormattedText;
				m_level.Text					= m_field.Level.ToString();

				if (m_field.Properties != null && m_field.Properties.ContainsKey("UniqueName") == true)
				{
					m_tbUniqueName.Text			= (string) m_field.Properties["UniqueName"];
				} 
				else 
				{
					m_tbUniqueName.Visible		= false;
					label5.Visible				= false;
				}
			}
		}
        public void m_btnOK_Click(object sender, System.EventArgs e)
		{
			DialogResult	= DialogResult.OK;
			Close();
		}

		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult	= DialogResult.Cancel;
			Close();
		}
	}//end of class
}//end of namespace
