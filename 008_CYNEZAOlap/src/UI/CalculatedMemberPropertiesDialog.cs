/*
 * Shows a borderless popup form for editing a calculated member's caption, solve order, format
 * string and non-empty behavior. The constructor copies the member's current values into text
 * boxes and disables the fields that the data source or the member does not support. Edits reach
 * the member only through SetAttributes, which runs when the form loses focus or Close is clicked.
 * SetAttributes compares each box with the member; on any difference it assigns all four values
 * and raises a change on the investigator. The ellipsis button borrows the member's selection tree
 * to build the non-empty behavior MDX, then restores the tree's single-select mode.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Microsoft.AnalysisServices;
using System.Data.OleDb;
using DevComponents.DotNetBar;
using System.Drawing;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.UI
{
	internal class CalculatedMemberPropertiesDialog : Form
	{
		/// <summary>
		/// The member is edited in place: SetAttributes writes straight into this object rather
		/// than into a copy.
		/// </summary>
		private CYNEZA.Olap.InvestigatorInternals.CalculatedMember m_calculatedMember;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox m_caption;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox m_solveOrder;
		private System.Windows.Forms.TextBox m_formatString;
		private System.Windows.Forms.Label label3;
		private DevComponents.DotNetBar.ButtonX m_buttonClose;
		private System.Windows.Forms.TextBox m_tbNonEmptyBehavior;
		private System.Windows.Forms.TextBox label4;
		private ButtonX m_selectNEB;
		
		internal CalculatedMemberPropertiesDialog(Investigator investigator, CYNEZA.Olap.InvestigatorInternals.CalculatedMember calculatedMember)
		{
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			SetUICulture();
			m_calculatedMember = calculatedMember;
			m_caption.Text = m_calculatedMember.Caption;
			m_solveOrder.Text = m_calculatedMember.SolveOrder.ToString();
			m_formatString.Text = m_calculatedMember.Format;
			m_tbNonEmptyBehavior.Text = calculatedMember.NonEmptyBehavior;

			// For a user-defined data source, only the caption stays editable, and the early
			// return skips the member's own support checks.
			if (investigator.DataSource.SourceType == CYNEZA.DocModel.DataSourceType.userDefined)
			{
				m_formatString.Enabled = false;
				m_solveOrder.Enabled = false;
				m_tbNonEmptyBehavior.Enabled = false;
				return;
			}

			if (!calculatedMember.SupportsFormatAttribute)
			{
				m_formatString.Enabled = false;
			}

			if (!calculatedMember.SupportsSolveOrderAttribute)
			{
				m_solveOrder.Enabled = false;
			}

			if (!calculatedMember.SupportsNonEmptyBehaviorAttribute)
			{
				m_tbNonEmptyBehavior.Enabled = false;
			}
		}

		private void SetUICulture()
		{
			// Close
			m_buttonClose.Text = NLS.GetString(178);

			// Caption:
			label1.Text = NLS.GetString(185) + ":"; 
			// NonEmptyBehavior:
			label4.Text = NLS.GetString(462) + ":"; 
			// SolveOrder:
			label2.Text = NLS.GetString(486) + ":"; 
			// Format string:
			label3.Text = NLS.GetString(25) + ":"; 
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
			// Losing focus commits the edits before closing, so clicking elsewhere acts like
			// pressing Close.
			SetAttributes();
			Close();
		}

		private void SetAttributes()
		{
			CYNEZA.Olap.InvestigatorInternals.CalculatedMember c = m_calculatedMember;

			// The comparison goes through ParseSolveOrder, so an empty box counts as 0. With
			// SolveOrder 5 and an empty box, this counts as a change and 0 is stored.
			if ((c.Caption != m_caption.Text) || 
				(c.SolveOrder != ParseSolveOrder()) || 
				(c.Format != m_formatString.Text) ||
				(c.NonEmptyBehavior != m_tbNonEmptyBehavior.Text))
			{
				string uniqueName =  m_calculatedMember.UniqueName;
				c.Caption = m_caption.Text;
				// This matches ParseSolveOrder's empty case, so the stored value and the compared
				// value agree.
				if (m_solveOrder.Text.Length > 0 )
				{
					c.SolveOrder = ParseSolveOrder();
				}
				else
				{
					c.SolveOrder = 0;
				}
				c.Format = m_formatString.Text;
				c.NonEmptyBehavior = m_tbNonEmptyBehavior.Text;
				// Only a real difference reaches here, so unchanged edits raise no change event.
				c.SelectionTree.Investigator.InvokeChange(EventArgs.Empty);
			}
		}

		private int ParseSolveOrder()
		{
			if (m_solveOrder.Text.Length == 0)
			{
				return 0;
			}
			int value;
			// Text that fails to parse, such as a value beyond int range like "99999999999", keeps
			// the member's existing solve order instead of failing.
			return int.TryParse(m_solveOrder.Text, out value) ? value : m_calculatedMember.SolveOrder;
		}

		private void CalculatedMemberPropertiesDialog_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Pen p = new Pen(OlapGridAxisControl.SSLabelBorderColor, 1);
			// The form has no border style, so the left, bottom and right edges are drawn by hand;
			// the top edge is left undrawn.
			e.Graphics.DrawLine(p, this.ClientRectangle.Left, this.ClientRectangle.Top, this.ClientRectangle.Left, this.ClientRectangle.Bottom - 1);
			e.Graphics.DrawLine(p, this.ClientRectangle.Left, this.ClientRectangle.Bottom - 1, this.ClientRectangle.Right, this.ClientRectangle.Bottom - 1);
			e.Graphics.DrawLine(p, this.ClientRectangle.Right - 1, this.ClientRectangle.Bottom - 1, this.ClientRectangle.Right - 1, this.ClientRectangle.Top);
		}

		private void m_buttonClose_Click(object sender, System.EventArgs e)
		{
			SetAttributes();			
			Close();
		}

		private void m_solveOrder_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			string acceptableKeys = "0123456789";
			// KeyData carries modifiers, so Shift+Left does not match Keys.Left. Ctrl+V is also
			// rejected, which blocks pasting through this handler.
			if (e.KeyData == Keys.Right ||
				e.KeyData == Keys.Left ||
				e.KeyData == Keys.Delete ||
				e.KeyData == Keys.Back ||
				acceptableKeys.IndexOf((char)e.KeyValue) >= 0)
			{
				// accept
				if (!e.Alt && !e.Control && !e.Shift)
				{
					e.SuppressKeyPress = false;
					return;
				}
			}
			// reject
			e.SuppressKeyPress = true;
		}

		private void m_selectNEB_Click(object sender, System.EventArgs e)
		{
			SelectionTree st = m_calculatedMember.SelectionTree;
			// The selection tree is shared with the member, so its single-select mode is saved
			// here and restored at the end.
			bool singleSelect = st.SingleSelect;
			st.SingleSelect = false;
			// Clearing first keeps earlier picks out of the new non-empty behavior.
			st.ClearSelections();
			st.ShowSelectionDialog(false);
			SelectionList sl = st.GetSelections(false);
			if (sl.Count == 0)
			{
				m_tbNonEmptyBehavior.Text = "";
			}
			else if (sl.Count == 1 && sl.GetByIndex(0).UniqueName.ToLower().Contains(".defaultmember"))
			{
				// A lone default member, matched case-insensitively, is treated as no non-empty
				// behavior.
				m_tbNonEmptyBehavior.Text = "";
			}
			else
			{
				m_tbNonEmptyBehavior.Text = st.GetSelectionMDX(false, false, false);
			}
			st.SingleSelect = singleSelect;
		}

		#region Windows Form Designer generated code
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

		/// <summary>
		/// label4 is a read-only, borderless multiline TextBox on the window background, so it
		/// reads as a label whose text can wrap.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.m_caption = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.m_solveOrder = new System.Windows.Forms.TextBox();
			this.m_formatString = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.m_buttonClose = new DevComponents.DotNetBar.ButtonX();
			this.m_tbNonEmptyBehavior = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.TextBox();
			this.m_selectNEB = new DevComponents.DotNetBar.ButtonX();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(46, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Caption:";
			// 
			// m_caption
			// 
			this.m_caption.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_caption.Location = new System.Drawing.Point(120, 7);
			this.m_caption.Name = "m_caption";
			this.m_caption.Size = new System.Drawing.Size(247, 20);
			this.m_caption.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 87);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(66, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Solve Order:";
			// 
			// m_solveOrder
			// 
			this.m_solveOrder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_solveOrder.Location = new System.Drawing.Point(120, 86);
			this.m_solveOrder.Name = "m_solveOrder";
			this.m_solveOrder.Size = new System.Drawing.Size(50, 20);
			this.m_solveOrder.TabIndex = 3;
			this.m_solveOrder.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_solveOrder_KeyDown);
			// 
			// m_formatString
			// 
			this.m_formatString.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_formatString.Location = new System.Drawing.Point(120, 111);
			this.m_formatString.Name = "m_formatString";
			this.m_formatString.Size = new System.Drawing.Size(119, 20);
			this.m_formatString.TabIndex = 5;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 112);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Format String:";
			// 
			// m_buttonClose
			// 
			this.m_buttonClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_buttonClose.Location = new System.Drawing.Point(290, 111);
			this.m_buttonClose.Name = "m_buttonClose";
			this.m_buttonClose.Size = new System.Drawing.Size(77, 21);
			this.m_buttonClose.TabIndex = 6;
			this.m_buttonClose.Text = "Close";
			this.m_buttonClose.Click += new System.EventHandler(this.m_buttonClose_Click);
			// 
			// m_tbNonEmptyBehavior
			// 
			this.m_tbNonEmptyBehavior.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_tbNonEmptyBehavior.Location = new System.Drawing.Point(120, 33);
			this.m_tbNonEmptyBehavior.Multiline = true;
			this.m_tbNonEmptyBehavior.Name = "m_tbNonEmptyBehavior";
			this.m_tbNonEmptyBehavior.ReadOnly = true;
			this.m_tbNonEmptyBehavior.Size = new System.Drawing.Size(247, 47);
			this.m_tbNonEmptyBehavior.TabIndex = 7;
			// 
			// label4
			// 
			this.label4.BackColor = System.Drawing.SystemColors.Window;
			this.label4.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.label4.Location = new System.Drawing.Point(12, 34);
			this.label4.Multiline = true;
			this.label4.Name = "label4";
			this.label4.ReadOnly = true;
			this.label4.Size = new System.Drawing.Size(107, 45);
			this.label4.TabIndex = 8;
			this.label4.Text = "Non Empty Behavior:";
			// 
			// m_selectNEB
			// 
			this.m_selectNEB.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_selectNEB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_selectNEB.Location = new System.Drawing.Point(371, 63);
			this.m_selectNEB.Name = "m_selectNEB";
			this.m_selectNEB.Size = new System.Drawing.Size(19, 16);
			this.m_selectNEB.TabIndex = 9;
			this.m_selectNEB.Text = "...";
			this.m_selectNEB.Click += new System.EventHandler(this.m_selectNEB_Click);
			// 
			// CalculatedMemberPropertiesDialog
			// 
			this.AcceptButton = this.m_buttonClose;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(395, 143);
			this.Controls.Add(this.m_selectNEB);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.m_tbNonEmptyBehavior);
			this.Controls.Add(this.m_buttonClose);
			this.Controls.Add(this.m_formatString);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.m_solveOrder);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.m_caption);
			this.Controls.Add(this.label1);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "CalculatedMemberPropertiesDialog";
			this.ShowInTaskbar = false;
			this.Text = "CalculatedMemberPropertiesDialog";
			this.ShowIcon = false;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.CalculatedMemberPropertiesDialog_Paint);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
