/*
 * A designer-built form; after OK the caller reads ColumnCount, RowCount and InsertBefore. Both
 * counts come from boxes limited to 1 to 50 that start at 2.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// Asks for the column and row counts of a new layout table and whether it goes before or
	/// after the selected element.
	/// </summary>
	public class TableInsertDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblColumns;
		private System.Windows.Forms.Label m_lblRows;
		private System.Windows.Forms.NumericUpDown m_columns;
		private System.Windows.Forms.NumericUpDown m_rows;
		private System.Windows.Forms.RadioButton m_before;
		private System.Windows.Forms.RadioButton m_after;
		private System.Windows.Forms.Button m_btnOK;
		private System.Windows.Forms.Button m_btnCancel;

		public TableInsertDialog()
		{
			InitializeComponent();
		}

		public int ColumnCount
		{
			// Value stays within 1 to 50, so the int is in that range too.
			get { return (int)m_columns.Value; }
		}

		public int RowCount
		{
			get { return (int)m_rows.Value; }
		}

		public bool InsertBefore
		{
			// False unless the user picks Before; the designer checks m_after.
			get { return m_before.Checked; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lblColumns = new System.Windows.Forms.Label();
			this.m_lblRows = new System.Windows.Forms.Label();
			this.m_columns = new System.Windows.Forms.NumericUpDown();
			this.m_rows = new System.Windows.Forms.NumericUpDown();
			this.m_before = new System.Windows.Forms.RadioButton();
			this.m_after = new System.Windows.Forms.RadioButton();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.m_columns)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_rows)).BeginInit();
			this.SuspendLayout();
			// 
			// m_lblColumns
			// 
			this.m_lblColumns.Location = new System.Drawing.Point(8, 10);
			this.m_lblColumns.Name = "m_lblColumns";
			this.m_lblColumns.Size = new System.Drawing.Size(100, 20);
			this.m_lblColumns.TabIndex = 0;
			this.m_lblColumns.Text = "Columns:";
			// 
			// m_columns
			// 
			this.m_columns.Location = new System.Drawing.Point(112, 8);
			this.m_columns.Minimum = new decimal(new int[] {1, 0, 0, 0});
			this.m_columns.Maximum = new decimal(new int[] {50, 0, 0, 0});
			this.m_columns.Name = "m_columns";
			this.m_columns.Size = new System.Drawing.Size(60, 20);
			this.m_columns.TabIndex = 1;
			this.m_columns.Value = new decimal(new int[] {2, 0, 0, 0});
			// 
			// m_lblRows
			// 
			this.m_lblRows.Location = new System.Drawing.Point(8, 38);
			this.m_lblRows.Name = "m_lblRows";
			this.m_lblRows.Size = new System.Drawing.Size(100, 20);
			this.m_lblRows.TabIndex = 2;
			this.m_lblRows.Text = "Rows:";
			// 
			// m_rows
			// 
			this.m_rows.Location = new System.Drawing.Point(112, 36);
			this.m_rows.Minimum = new decimal(new int[] {1, 0, 0, 0});
			this.m_rows.Maximum = new decimal(new int[] {50, 0, 0, 0});
			this.m_rows.Name = "m_rows";
			this.m_rows.Size = new System.Drawing.Size(60, 20);
			this.m_rows.TabIndex = 3;
			this.m_rows.Value = new decimal(new int[] {2, 0, 0, 0});
			// 
			// m_before
			// 
			this.m_before.Location = new System.Drawing.Point(8, 66);
			this.m_before.Name = "m_before";
			this.m_before.Size = new System.Drawing.Size(184, 24);
			this.m_before.TabIndex = 4;
			this.m_before.Text = "Before the selected element";
			// 
			// m_after
			// 
			this.m_after.Checked = true;
			this.m_after.Location = new System.Drawing.Point(8, 90);
			this.m_after.Name = "m_after";
			this.m_after.Size = new System.Drawing.Size(184, 24);
			this.m_after.TabIndex = 5;
			this.m_after.TabStop = true;
			this.m_after.Text = "After the selected element";
			// 
			// m_btnOK
			// 
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.Location = new System.Drawing.Point(78, 122);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 6;
			this.m_btnOK.Text = "OK";
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(159, 122);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 7;
			this.m_btnCancel.Text = "Cancel";
			// 
			// TableInsertDialog
			// 
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(244, 154);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.m_after);
			this.Controls.Add(this.m_before);
			this.Controls.Add(this.m_rows);
			this.Controls.Add(this.m_lblRows);
			this.Controls.Add(this.m_columns);
			this.Controls.Add(this.m_lblColumns);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TableInsertDialog";
			this.ShowInTaskbar = false;
			this.Text = "Insert Table";
			((System.ComponentModel.ISupportInitialize)(this.m_columns)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_rows)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
