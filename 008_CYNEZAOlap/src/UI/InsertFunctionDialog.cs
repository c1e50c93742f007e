/*
 * Lets the user choose a function from the edit control's MDX and VB function lists, either by
 * picking a group in the combo or by typing search terms, and returns the choice through
 * SelectedFunction. Each listing scans the MDX list first and then the VB list, and entries whose
 * Visible is false are skipped in every listing. The description panel paints the selected
 * function's paste prototype in bold with its description beneath it. OK is enabled only while a
 * function is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CYNEZA.Olap.UI
{
	internal class InsertFunctionDialog : Form
	{
		private CYNEZA.Olap.Mdx2.MdxEditControl m_calculationControl;
		/// <summary>
		/// Bold font for the prototype line and normal font for the description text below it, both
		/// used by the description panel's Paint handler.
		/// </summary>
		private Font m_boldFont = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
		private Font m_normalFont = new Font("Microsoft Sans Serif", 8.25F);
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private DevComponents.DotNetBar.Controls.TextBoxX m_tbSearchText;
		private System.Windows.Forms.Button m_btnSearch;
		private System.Windows.Forms.Label label2;
		private DevComponents.DotNetBar.Controls.ComboBoxEx m_comboFunctionGroup;
		private System.Windows.Forms.ListBox m_lbFunctions;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel m_panelDescription;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Button m_btnOK;
		private System.Windows.Forms.GroupBox groupBox1;

		internal InsertFunctionDialog(CYNEZA.Olap.Mdx2.MdxEditControl calculationControl)
		{
			InitializeComponent();
			
			// Called after InitializeComponent so that the localized strings overwrite the
			// designer's default texts.
			SetUICulture();

			m_calculationControl = calculationControl;

			// Needs m_calculationControl set first, because it reads both of its function lists.
			Populate();
		}

		private void SetUICulture()
		{
			this.Text = Tools.NLS.GetString(515);
			label1.Text = Tools.NLS.GetString(516);
			m_btnSearch.Text = Tools.NLS.GetString(517);
			label2.Text = Tools.NLS.GetString(518);
			label3.Text = Tools.NLS.GetString(519);
			m_btnOK.Text = Tools.NLS.GetString(120);
			m_btnCancel.Text = Tools.NLS.GetString(116);
			m_tbSearchText.WatermarkText = Tools.NLS.GetString(520);
		}

		internal CYNEZA.Olap.Mdx2.FunctionSpecification SelectedFunction
		{
			get
			{
				// Null when nothing is selected; the cast holds because the list box is only ever
				// filled with FunctionSpecification items.
				return (CYNEZA.Olap.Mdx2.FunctionSpecification)m_lbFunctions.SelectedItem;
			}
		}

		private void Populate()
		{
			PopulateGroup(m_calculationControl.MdxFunctions);
			PopulateGroup(m_calculationControl.VbFunctions);

			// Turned on after both lists are read, so the group names show in sorted order rather
			// than in the order they were first met.
			m_comboFunctionGroup.Sorted = true;
		}

		private void PopulateGroup(SortedList<string, CYNEZA.Olap.Mdx2.FunctionSpecification> functions)
		{
			for (int a = 0; a < functions.Count; a++)
			{
				CYNEZA.Olap.Mdx2.FunctionSpecification data = functions.Values[a];

				if (data.Visible)
				{
					// A group is added once even when many functions, from either list, share it,
					// and it is added only if at least one of its functions is visible.
					if (!m_comboFunctionGroup.Items.Contains(data.FunctionGroup))
					{
						m_comboFunctionGroup.Items.Add(data.FunctionGroup);
					}
				}
			}
		}

		private void m_btnOK_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void m_btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		private void m_comboFunctionGroup_SelectedIndexChanged(object sender, EventArgs e)
		{
			 // The function list is always emptied first; with no group selected it stays empty.
			 m_lbFunctions.Items.Clear();
			 if (m_comboFunctionGroup.SelectedIndex >= 0)
			 {
				 PopulateFunctionsFromGroup(m_comboFunctionGroup.Text);
			 }

			// Clearing the list drops the selection, so the description panel is repainted blank.
			m_panelDescription.Invalidate();
		}

		private void PopulateFunctionsFromGroup(string groupName)
		{
			PopulateFunctionsFromGroup(m_calculationControl.MdxFunctions, groupName);
			PopulateFunctionsFromGroup(m_calculationControl.VbFunctions, groupName);
		}

		private void PopulateFunctionsFromGroup(SortedList<string, CYNEZA.Olap.Mdx2.FunctionSpecification> functions, string groupName)
		{
			for (int a = 0; a < functions.Count; a++)
			{
				CYNEZA.Olap.Mdx2.FunctionSpecification data = functions.Values[a];

				// The list box is Sorted, so matching items appear in its sort order and not in
				// the MDX-then-VB order in which they are added.
				if (data.Visible && data.FunctionGroup == groupName)
				{
					m_lbFunctions.Items.Add(data);
				}
			}
		}

		private void m_lbFunctions_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_panelDescription.Invalidate();
			// Mirrors the designer's initial disabled OK button: OK is usable only while a
			// function is selected.
			if (m_lbFunctions.SelectedIndex >= 0)
			{
				m_btnOK.Enabled = true;
			}
			else
			{
				m_btnOK.Enabled = false;
			}
		}

		private void m_panelDescription_Paint(object sender, PaintEventArgs e)
		{
			// With no selection nothing is drawn, leaving the panel blank.
			if (m_lbFunctions.SelectedItem != null)
			{
				Rectangle cliprect = m_panelDescription.ClientRectangle;
				Brush brush = new SolidBrush(System.Drawing.SystemColors.ControlText);

				CYNEZA.Olap.Mdx2.FunctionSpecification data = (CYNEZA.Olap.Mdx2.FunctionSpecification)m_lbFunctions.SelectedItem;
				// Measured with the panel width as the wrap limit, so the height covers a
				// prototype that wraps onto several lines; that height then pushes the description
				// down.
				SizeF size = e.Graphics.MeasureString(data.PastePrototype, m_boldFont, m_panelDescription.ClientRectangle.Width);
				e.Graphics.DrawString(data.PastePrototype, m_boldFont, brush, cliprect);

				// For example, a measured height of 26.4 truncates to 26, so the description
				// starts 26 pixels lower and its rectangle loses 26 pixels of height.
				cliprect.Y += (int)size.Height;
				cliprect.Height -= (int)size.Height;
				e.Graphics.DrawString(data.Description, m_normalFont, brush, cliprect);
			}
		}

		// search
		private void m_btnSearch_Click(object sender, EventArgs e)
		{
			m_lbFunctions.Items.Clear();
			// Empty terms from adjacent separators or an empty box are dropped, since an empty term
			// would match every visible function. For example, "sum, avg" gives "sum" and "avg".
			string[] searchStringArray = m_tbSearchText.Text.Split(new char[]{' ', ';', ',', ':'}, StringSplitOptions.RemoveEmptyEntries);
			// Functions from both lists are appended to the same list box; an empty search leaves
			// it empty.
			PopulateFromSearch(m_calculationControl.MdxFunctions, ref searchStringArray);
			PopulateFromSearch(m_calculationControl.VbFunctions, ref searchStringArray);
		}

		private void PopulateFromSearch(SortedList<string, CYNEZA.Olap.Mdx2.FunctionSpecification> functions, ref string[] searchArray)
		{
			for (int a = 0; a < functions.Count; a++)
			{
				CYNEZA.Olap.Mdx2.FunctionSpecification data = functions.Values[a];

				// match the search terms with the function names.
				for (int b = 0; b < searchArray.Length; b++)
				{
					// Case-insensitive substring match on the name under the current culture;
					// break stops after the first matching term, so terms "sum" and "su" add a
					// function named Sum only once per list.
					if (data.Visible && data.Name.IndexOf(searchArray[b], 0, StringComparison.CurrentCultureIgnoreCase) >= 0)
					{
						m_lbFunctions.Items.Add(data);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer components container is released here.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			this.label1 = new System.Windows.Forms.Label();
			this.m_tbSearchText = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.m_btnSearch = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.m_comboFunctionGroup = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.m_lbFunctions = new System.Windows.Forms.ListBox();
			this.label3 = new System.Windows.Forms.Label();
			this.m_panelDescription = new System.Windows.Forms.Panel();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(2, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(109, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Search for a function:";
			// 
			// m_tbSearchText
			// 
			// 
			// 
			// 
			this.m_tbSearchText.Border.Class = "TextBoxBorder";
			this.m_tbSearchText.Location = new System.Drawing.Point(16, 24);
			this.m_tbSearchText.Name = "m_tbSearchText";
			this.m_tbSearchText.Size = new System.Drawing.Size(334, 35);
			this.m_tbSearchText.TabIndex = 1;
			this.m_tbSearchText.WatermarkColor = System.Drawing.SystemColors.ControlText;
			this.m_tbSearchText.WatermarkText = "Type a brief description of what you want to do and then click Go";
			// 
			// m_btnSearch
			// 
			this.m_btnSearch.Location = new System.Drawing.Point(357, 24);
			this.m_btnSearch.Name = "m_btnSearch";
			this.m_btnSearch.Size = new System.Drawing.Size(75, 23);
			this.m_btnSearch.TabIndex = 2;
			this.m_btnSearch.Text = "Go";
			this.m_btnSearch.UseVisualStyleBackColor = true;
			this.m_btnSearch.Click += new System.EventHandler(this.m_btnSearch_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(2, 69);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(105, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Or select a category:";
			// 
			// m_comboFunctionGroup
			// 
			this.m_comboFunctionGroup.DisplayMember = "Text";
			this.m_comboFunctionGroup.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_comboFunctionGroup.FormattingEnabled = true;
			this.m_comboFunctionGroup.Location = new System.Drawing.Point(148, 65);
			this.m_comboFunctionGroup.Name = "m_comboFunctionGroup";
			this.m_comboFunctionGroup.Size = new System.Drawing.Size(202, 21);
			this.m_comboFunctionGroup.TabIndex = 4;
			this.m_comboFunctionGroup.SelectedIndexChanged += new System.EventHandler(this.m_comboFunctionGroup_SelectedIndexChanged);
			// 
			// m_lbFunctions
			// 
			this.m_lbFunctions.FormattingEnabled = true;
			this.m_lbFunctions.Location = new System.Drawing.Point(16, 117);
			this.m_lbFunctions.Name = "m_lbFunctions";
			this.m_lbFunctions.Size = new System.Drawing.Size(416, 82);
			this.m_lbFunctions.Sorted = true;
			this.m_lbFunctions.TabIndex = 5;
			this.m_lbFunctions.SelectedIndexChanged += new System.EventHandler(this.m_lbFunctions_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(2, 101);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(90, 13);
			this.label3.TabIndex = 6;
			this.label3.Text = "Select a function:";
			// 
			// m_panelDescription
			// 
			this.m_panelDescription.Location = new System.Drawing.Point(16, 209);
			this.m_panelDescription.Name = "m_panelDescription";
			this.m_panelDescription.Size = new System.Drawing.Size(414, 75);
			this.m_panelDescription.TabIndex = 7;
			this.m_panelDescription.Paint += new System.Windows.Forms.PaintEventHandler(this.m_panelDescription_Paint);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(358, 303);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 8;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.UseVisualStyleBackColor = true;
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// 
			// m_btnOK
			// 
			this.m_btnOK.Enabled = false;
			this.m_btnOK.Location = new System.Drawing.Point(277, 303);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 9;
			this.m_btnOK.Text = "OK";
			this.m_btnOK.UseVisualStyleBackColor = true;
			this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(9, 291);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(423, 2);
			this.groupBox1.TabIndex = 10;
			this.groupBox1.TabStop = false;
			// 
			// InsertFunctionDialog
			// 
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(442, 333);
			this.ControlBox = false;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_panelDescription);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.m_lbFunctions);
			this.Controls.Add(this.m_comboFunctionGroup);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.m_btnSearch);
			this.Controls.Add(this.m_tbSearchText);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "InsertFunctionDialog";
			this.ShowInTaskbar = false;
			this.Text = "Insert Function";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
