/*
 * Shows a 120x22 strip of four flat icon buttons (properties, cancel, accept, insert function)
 * that drive a CalculationControl, over a custom-painted gradient background with a rounded left
 * end. Each button's mouse enter and leave handlers set one of four hover flags, and OnPaint reads
 * those flags to draw a translucent highlight box over the hovered button. Clicks are passed on to
 * the CalculationControl: accept and cancel of the edit, pasting a chosen function prototype, or
 * opening a properties dialog for the selected member.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using CYNEZA.Olap.InvestigatorInternals;

#endregion Using Directives

namespace CYNEZA.Olap.UI
{
	internal class FunctionSelectionControl : UserControl
	{
		/// <summary>
		/// Target of every button action; it is also the source of the MDX editor, the selected
		/// member and the Investigator that this control passes to its dialogs.
		/// </summary>
		private CalculationControl m_calculationControl;
		/// <summary>
		/// Hover flags read by OnPaint; each is true only between its button's MouseEnter and
		/// MouseLeave.
		/// </summary>
		private bool m_functionInsertButton_MouseOver, m_acceptButton_MouseOver, m_cancelButton_MouseOver, m_propertiesButton_MouseOver;
		/// <summary>
		/// Created once and reused for every insert, so choices made in it carry over between
		/// openings.
		/// </summary>
		private InsertFunctionDialog m_insertFunctionDialog;
		#region Constructor
		/// <summary>
		/// The calculationControl argument must not be null, because its MdxEditControl is read
		/// here to bind the insert dialog.
		/// </summary>
		internal FunctionSelectionControl(CalculationControl calculationControl)
		{
			InitializeComponent();

			m_calculationControl = calculationControl;
			m_insertFunctionDialog = new InsertFunctionDialog(calculationControl.MdxEditControl);
		}
		#endregion Constructor

		#region Protected Overridden Methods

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Antialiasing is needed so the arc at the left end and the round logo are drawn
			// smoothly.
			e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			// paint background
			Brush brush = new LinearGradientBrush(ClientRectangle, OlapGridAxisControl.SSLabelTopColor, OlapGridAxisControl.SSLabelBorderColor, LinearGradientMode.Vertical);
			Pen pen = new Pen(OlapGridAxisControl.SSLabelBorderColor, 1);

			// With the designer height of 22, the outline runs along the top from x=11 to 119,
			// down the right edge to y=21, and back along the bottom to x=11.
			GraphicsPath borderPath = new GraphicsPath();
			borderPath.AddLine(ClientRectangle.Height / 2, 0, ClientRectangle.Right - 1, 0);
			borderPath.AddLine(ClientRectangle.Right - 1, 0, ClientRectangle.Right - 1, ClientRectangle.Bottom - 1);
			borderPath.AddLine(ClientRectangle.Right - 1, ClientRectangle.Bottom - 1, ClientRectangle.Left + ClientRectangle.Height / 2, ClientRectangle.Bottom - 1);
			// This arc's bounding square is 21x21 at the origin; starting at 90 degrees and
			// sweeping 180 degrees traces the left half circle from bottom to top, which rounds
			// the left end.
			borderPath.AddArc(new Rectangle(0, 0, ClientRectangle.Height - 1, ClientRectangle.Height - 1), 90, 180);
			// Closes the small gap between the end of the arc and the start of the top line, so
			// that FillPath fills one closed shape.
			borderPath.CloseAllFigures();

			e.Graphics.FillPath(brush, borderPath);
			e.Graphics.DrawPath(pen, borderPath);

			borderPath.Dispose();

			// A 10x10 square centred on the middle of the rounded end; at height 22 it is (6, 6,
			// 10, 10).
			Rectangle logoLocation = new Rectangle(ClientRectangle.Height / 2 - 5, ClientRectangle.Height / 2 - 5, 10, 10);
			Brush ellipseBrush = new LinearGradientBrush(logoLocation, SystemColors.ControlDark, SystemColors.Window, LinearGradientMode.BackwardDiagonal);

			e.Graphics.FillEllipse(ellipseBrush, logoLocation);
			// The highlight is inset by one pixel; for the insert button at (98, 0), size 22, it
			// is (99, 1, 20, 20), and because DrawRectangle reaches the right edge at 119, the box
			// stays inside the 120-pixel width.
			if (m_functionInsertButton_MouseOver)
			{
				Brush mouseOverBackBrush = new SolidBrush(Color.FromArgb(10, 0, 0, 0));
				e.Graphics.FillRectangle(mouseOverBackBrush, new Rectangle(m_functionInsertButton.Location.X + 1, m_functionInsertButton.Location.Y + 1, m_functionInsertButton.Width - 2, m_functionInsertButton.Height - 2));
				e.Graphics.DrawRectangle(pen, new Rectangle(m_functionInsertButton.Location.X + 1, m_functionInsertButton.Location.Y + 1, m_functionInsertButton.Width - 2, m_functionInsertButton.Height - 2));
			}
			if (m_acceptButton_MouseOver)
			{
				Brush mouseOverBackBrush = new SolidBrush(Color.FromArgb(10, 0, 0, 0));
				e.Graphics.FillRectangle(mouseOverBackBrush, new Rectangle(m_acceptButton.Location.X + 1, m_acceptButton.Location.Y + 1, m_acceptButton.Width - 2, m_acceptButton.Height - 2));
				e.Graphics.DrawRectangle(pen, new Rectangle(m_acceptButton.Location.X + 1, m_acceptButton.Location.Y + 1, m_acceptButton.Width - 2, m_acceptButton.Height - 2));
			}

			if (m_cancelButton_MouseOver)
			{
				Brush mouseOverBackBrush = new SolidBrush(Color.FromArgb(10, 0, 0, 0));
				e.Graphics.FillRectangle(mouseOverBackBrush, new Rectangle(m_cancelButton.Location.X + 1, m_cancelButton.Location.Y + 1, m_cancelButton.Width - 2, m_cancelButton.Height - 2));
				e.Graphics.DrawRectangle(pen, new Rectangle(m_cancelButton.Location.X + 1, m_cancelButton.Location.Y + 1, m_cancelButton.Width - 2, m_cancelButton.Height - 2));
			}
			if (m_propertiesButton_MouseOver)
			{
				Brush mouseOverBackBrush = new SolidBrush(Color.FromArgb(10, 0, 0, 0));
				e.Graphics.FillRectangle(mouseOverBackBrush, new Rectangle(m_propertiesButton.Location.X + 1, m_propertiesButton.Location.Y + 1, m_propertiesButton.Width - 2, m_propertiesButton.Height - 2));
				e.Graphics.DrawRectangle(pen, new Rectangle(m_propertiesButton.Location.X + 1, m_propertiesButton.Location.Y + 1, m_propertiesButton.Width - 2, m_propertiesButton.Height - 2));
			}
		}
		#endregion

		#region Private Methods

		private void m_functionInsertButton_MouseEnter(object sender, EventArgs e)
		{
			m_functionInsertButton_MouseOver = true;
			m_functionInsertButton.Invalidate();
		}

		private void m_functionInsertButton_MouseLeave(object sender, EventArgs e)
		{
			m_functionInsertButton_MouseOver = false;
			m_functionInsertButton.Invalidate();
		}

		private void m_functionInsertButton_Click(object sender, EventArgs e)
		{
			ShowInsertFunctionDialog();
		}

		/// <summary>
		/// Internal, so code outside this control can open the same dialog. The selected prototype
		/// replaces the current selection in the calculation control only when the dialog returns
		/// OK; on any other result nothing changes.
		/// </summary>
		internal void ShowInsertFunctionDialog()
		{
			if (m_insertFunctionDialog.ShowDialog() == DialogResult.OK)
				m_calculationControl.SetSelectionText(m_insertFunctionDialog.SelectedFunction.PastePrototype);
		}

		/// <summary>
		/// Enabled separately from the three edit buttons, so properties can stay available while
		/// MDX editing is off, and the reverse.
		/// </summary>
		internal bool PropertiesEnabled
		{
			get { return m_propertiesButton.Enabled; }
			set { m_propertiesButton.Enabled = value; }
		}

		/// <summary>
		/// The getter reads only the accept button, which is enough because the setter always sets
		/// the accept, cancel and insert buttons together.
		/// </summary>
		internal bool MdxEditEnabled
		{
			get { return m_acceptButton.Enabled; }
			set { m_acceptButton.Enabled = m_cancelButton.Enabled = m_functionInsertButton.Enabled = value; }
		}

		private void m_acceptButton_Click(object sender, EventArgs e)
		{
			m_calculationControl.AcceptEdit();
		}

		private void m_cancelButton_Click(object sender, EventArgs e)
		{
			m_calculationControl.CancelEdit();
		}

		private void m_acceptButton_MouseEnter(object sender, EventArgs e)
		{
			m_acceptButton_MouseOver = true;
			m_acceptButton.Invalidate();
		}

		private void m_acceptButton_MouseLeave(object sender, EventArgs e)
		{
			m_acceptButton_MouseOver = false;
			m_acceptButton.Invalidate();
		}

		private void m_cancelButton_MouseEnter(object sender, EventArgs e)
		{
			m_cancelButton_MouseOver = true;
			m_cancelButton.Invalidate();
		}

		private void m_cancelButton_MouseLeave(object sender, EventArgs e)
		{
			m_cancelButton_MouseOver = false;
			m_cancelButton.Invalidate();
		}

		private void m_propertiesButton_Click(object sender, EventArgs e)
		{
			// With no selected member the click does nothing.
			if (m_calculationControl.SelectedMember == null)
				return;

			// The exact-type comparison matches only CalculatedMember and CellCalculation
			// themselves, not subclasses; a member of any other type opens no dialog.
			if (m_calculationControl.SelectedMember.GetType() == typeof(CYNEZA.Olap.InvestigatorInternals.CalculatedMember))
			{
				CalculatedMemberPropertiesDialog calculatedMemberPropertiesDialog = new CalculatedMemberPropertiesDialog(m_calculationControl.Investigator, (CalculatedMember)m_calculationControl.SelectedMember);
				// The dialog is opened non-modally, so the user can keep working while it is open.
				// It is placed after Show, 20 pixels in from the left edge and just below this
				// strip, in screen coordinates.
				calculatedMemberPropertiesDialog.Show();
				calculatedMemberPropertiesDialog.Location = PointToScreen(new Point(ClientRectangle.Left + 20, ClientRectangle.Bottom));
			}
			else if (m_calculationControl.SelectedMember.GetType() == typeof(CYNEZA.Olap.InvestigatorInternals.CellCalculation))
			{
				CellCalculationPropertiesDialog cellCalculationDialog = new CellCalculationPropertiesDialog(m_calculationControl.Investigator, (CellCalculation)m_calculationControl.SelectedMember);
				cellCalculationDialog.Show();
				cellCalculationDialog.Location = PointToScreen(new Point(ClientRectangle.Left + 20, ClientRectangle.Bottom));
			}
		}

		/// <summary>
		/// Sets only the flag and does not invalidate, so the highlight shows up on the next
		/// repaint.
		/// </summary>
		private void m_propertiesButton_MouseEnter(object sender, EventArgs e)
		{
			m_propertiesButton_MouseOver = true;
		}

		private void m_propertiesButton_MouseLeave(object sender, EventArgs e)
		{
			m_propertiesButton_MouseOver = false;
		}
		#endregion

		/// <summary>
		/// The components container owns the tooltip, so disposing it here also frees the tooltip.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (FunctionSelectionControl));
			this.m_functionInsertButton = new System.Windows.Forms.Button();
			this.m_cancelButton = new System.Windows.Forms.Button();
			this.m_acceptButton = new System.Windows.Forms.Button();
			this.m_propertiesButton = new System.Windows.Forms.Button();
			this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// m_functionInsertButton
			// 
			this.m_functionInsertButton.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.m_functionInsertButton.FlatAppearance.BorderSize = 0;
			this.m_functionInsertButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.m_functionInsertButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.m_functionInsertButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_functionInsertButton.Image = ((System.Drawing.Image) (resources.GetObject("m_functionInsertButton.Image")));
			this.m_functionInsertButton.Location = new System.Drawing.Point(98, 0);
			this.m_functionInsertButton.Name = "m_functionInsertButton";
			this.m_functionInsertButton.Size = new System.Drawing.Size(22, 22);
			this.m_functionInsertButton.TabIndex = 0;
			this.m_functionInsertButton.TabStop = false;
			this.m_toolTip.SetToolTip(this.m_functionInsertButton, "Select function");
			this.m_functionInsertButton.MouseLeave += new System.EventHandler(this.m_functionInsertButton_MouseLeave);
			this.m_functionInsertButton.Click += new System.EventHandler(this.m_functionInsertButton_Click);
			this.m_functionInsertButton.MouseEnter += new System.EventHandler(this.m_functionInsertButton_MouseEnter);
			// 
			// m_cancelButton
			// 
			this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.m_cancelButton.FlatAppearance.BorderSize = 0;
			this.m_cancelButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.m_cancelButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.m_cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_cancelButton.Image = ((System.Drawing.Image) (resources.GetObject("m_cancelButton.Image")));
			this.m_cancelButton.Location = new System.Drawing.Point(50, 0);
			this.m_cancelButton.Name = "m_cancelButton";
			this.m_cancelButton.Size = new System.Drawing.Size(22, 22);
			this.m_cancelButton.TabIndex = 1;
			this.m_cancelButton.TabStop = false;
			this.m_toolTip.SetToolTip(this.m_cancelButton, "Cancel");
			this.m_cancelButton.MouseLeave += new System.EventHandler(this.m_cancelButton_MouseLeave);
			this.m_cancelButton.Click += new System.EventHandler(this.m_cancelButton_Click);
			this.m_cancelButton.MouseEnter += new System.EventHandler(this.m_cancelButton_MouseEnter);
			// 
			// m_acceptButton
			// 
			this.m_acceptButton.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.m_acceptButton.FlatAppearance.BorderSize = 0;
			this.m_acceptButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.m_acceptButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.m_acceptButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_acceptButton.Image = ((System.Drawing.Image) (resources.GetObject("m_acceptButton.Image")));
			this.m_acceptButton.Location = new System.Drawing.Point(74, 0);
			this.m_acceptButton.Name = "m_acceptButton";
			this.m_acceptButton.Size = new System.Drawing.Size(22, 22);
			this.m_acceptButton.TabIndex = 1;
			this.m_acceptButton.TabStop = false;
			this.m_toolTip.SetToolTip(this.m_acceptButton, "Accept");
			this.m_acceptButton.MouseLeave += new System.EventHandler(this.m_acceptButton_MouseLeave);
			this.m_acceptButton.Click += new System.EventHandler(this.m_acceptButton_Click);
			this.m_acceptButton.MouseEnter += new System.EventHandler(this.m_acceptButton_MouseEnter);
			// 
			// m_propertiesButton
			// 
			this.m_propertiesButton.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.m_propertiesButton.FlatAppearance.BorderSize = 0;
			this.m_propertiesButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.m_propertiesButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.m_propertiesButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_propertiesButton.Image = ((System.Drawing.Image) (resources.GetObject("m_propertiesButton.Image")));
			this.m_propertiesButton.Location = new System.Drawing.Point(26, 0);
			this.m_propertiesButton.Name = "m_propertiesButton";
			this.m_propertiesButton.Size = new System.Drawing.Size(22, 22);
			this.m_propertiesButton.TabIndex = 2;
			this.m_propertiesButton.TabStop = false;
			this.m_toolTip.SetToolTip(this.m_propertiesButton, "Properties");
			this.m_propertiesButton.MouseLeave += new System.EventHandler(this.m_propertiesButton_MouseLeave);
			this.m_propertiesButton.Click += new System.EventHandler(this.m_propertiesButton_Click);
			this.m_propertiesButton.MouseEnter += new System.EventHandler(this.m_propertiesButton_MouseEnter);
			// 
			// FunctionSelectionControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.m_propertiesButton);
			this.Controls.Add(this.m_acceptButton);
			this.Controls.Add(this.m_cancelButton);
			this.Controls.Add(this.m_functionInsertButton);
			this.Name = "FunctionSelectionControl";
			this.Size = new System.Drawing.Size(120, 22);
			this.ResumeLayout(false);
		}
		#endregion Component Designer generated code
		/// <summary>
		/// Created in InitializeComponent and disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button m_functionInsertButton;
		private System.Windows.Forms.Button m_cancelButton;
		private System.Windows.Forms.Button m_acceptButton;
		private System.Windows.Forms.Button m_propertiesButton;
		private System.Windows.Forms.ToolTip m_toolTip;
	}
}
