/*
 * Shows one check box per form attribute of an investigator, lets the user lock or unlock those
 * attributes, and writes the boxes back into the investigator's FormAttributes when the dialog
 * closes with OK. The boxes are enabled only while the attributes are unprotected.
 * UpdateProtection must run after every lock change to keep the button caption and the boxes in
 * step. Locking first writes the current boxes, so the lock covers what the user sees.
 */
namespace CYNEZA.Olap.Modelling.FormDesign
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using CYNEZA.Olap.Tools;

	/// <summary>
	/// Designs the modelling form of an investigator: what its users may do (FormAttributes), and
	/// the protection that fixes those choices (Lock Form / Unlock Form). The choices can only be
	/// changed while the form is unprotected; OK writes them back.
	/// </summary>
	internal class FormDesignDialog : Form
	{
		private FormAttributes m_attributes;
		private CheckBox[] m_boxes;
		private Button m_btnProtect;
		/// <summary>
		/// The order of these captions, the values array below and the indices in WriteAttributes
		/// must all match: index 0 is EditModeOnStart and index 8 is AllowDimensionUpdate.
		/// </summary>
		private static readonly string[] m_captions = new string[] {
			"Edit mode on start", "Enable modeling", "Allow query calculated members", "Allow data entry",
			"Allow script update", "Allow row navigation", "Allow column navigation",
			"Allow adding and removing dimensions", "Allow dimension update" };

		public FormDesignDialog(Investigator investigator)
		{
			m_attributes = investigator.FormAttributes;
			Text = "Form Design";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(320, 330);
			bool[] values = new bool[] { m_attributes.EditModeOnStart, m_attributes.EnableModeling,
				m_attributes.AllowQueryCalculatedMembers, m_attributes.AllowDataEntry, m_attributes.AllowScriptUpdate,
				m_attributes.AllowNavigationRows, m_attributes.AllowNavigationColumns,
				m_attributes.AllowAddRemoveDimensions, m_attributes.AllowDimensionUpdate };
			m_boxes = new CheckBox[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				m_boxes[i] = new CheckBox();
				m_boxes[i].Text = m_captions[i];
				m_boxes[i].Checked = values[i];
				// Rows are 26 pixels apart, so the ninth box (i = 8) sits at y = 220.
				m_boxes[i].Location = new Point(12, 12 + i * 26);
				m_boxes[i].Size = new Size(296, 22);
				Controls.Add(m_boxes[i]);
			}
			m_btnProtect = new Button();
			m_btnProtect.Size = new Size(100, 23);
			// Placed 35 pixels above the bottom edge: y = 295 for the client height of 330.
			m_btnProtect.Location = new Point(12, ClientSize.Height - 35);
			m_btnProtect.Click += new EventHandler(m_btnProtect_Click);
			Controls.Add(m_btnProtect);
			DialogButtons.Add(this, NLS.GetString(120), NLS.GetString(116));
			UpdateProtection();
		}

		private void UpdateProtection()
		{
			m_btnProtect.Text = m_attributes.Protected ? NLS.GetString(447) : NLS.GetString(446);
			// Disabled boxes keep their values, so a locked form's choices can't change until it
			// is unlocked.
			foreach (CheckBox box in m_boxes)
				box.Enabled = !m_attributes.Protected;
		}

		private void m_btnProtect_Click(object sender, EventArgs e)
		{
			if (m_attributes.Protected)
			{
				// The dialog's result isn't checked; the Protected flag after it closes decides
				// the new state.
				new UnlockFormDialog(m_attributes).ShowDialog(this);
			}
			else
			{
				// The choices made so far are what the protection fixes.
				WriteAttributes();
				new LockFormDialog(m_attributes).ShowDialog(this);
			}
			// Runs whatever the outcome of either dialog, refreshing the button and boxes from
			// Protected.
			UpdateProtection();
		}

		private void WriteAttributes()
		{
			m_attributes.EditModeOnStart = m_boxes[0].Checked;
			m_attributes.EnableModeling = m_boxes[1].Checked;
			m_attributes.AllowQueryCalculatedMembers = m_boxes[2].Checked;
			m_attributes.AllowDataEntry = m_boxes[3].Checked;
			m_attributes.AllowScriptUpdate = m_boxes[4].Checked;
			m_attributes.AllowNavigationRows = m_boxes[5].Checked;
			m_attributes.AllowNavigationColumns = m_boxes[6].Checked;
			m_attributes.AllowAddRemoveDimensions = m_boxes[7].Checked;
			m_attributes.AllowDimensionUpdate = m_boxes[8].Checked;
		}

		protected override void OnClosed(EventArgs e)
		{
			// A protected form keeps its attributes as they are, and otherwise OK writes the
			// boxes. Cancel writes nothing here, though locking during the dialog has already
			// written them.
			if (DialogResult == DialogResult.OK && !m_attributes.Protected)
				WriteAttributes();
			base.OnClosed(e);
		}
	}
}
