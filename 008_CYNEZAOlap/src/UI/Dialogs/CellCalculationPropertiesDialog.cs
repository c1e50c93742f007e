/*
 * Builds a borderless pop-up by hand, positioned by the caller, with a caption box and a disabled
 * check box filled from the cell calculation. Every way of closing goes through OnClosed, which
 * calls SetAttributes. The close button, a click outside the pop-up (OnDeactivate) and any other
 * close all end there. The m_saved flag lets SetAttributes write and raise InvokeChange at most
 * once.
 */
namespace CYNEZA.Olap.UI
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using CYNEZA.Olap.Tools;
	using CYNEZA.Olap.InvestigatorInternals;

	/// <summary>
	/// The pop-up properties of a cell calculation, the sibling of CalculatedMemberPropertiesDialog:
	/// its caption and whether it is disabled. Close, or losing focus, writes changes back and
	/// raises the investigator's change.
	/// </summary>
	internal class CellCalculationPropertiesDialog : Form
	{
		private Investigator m_investigator;
		private CellCalculation m_cellCalculation;
		private TextBox m_caption;
		private CheckBox m_cbDisabled;
		/// <summary>
		/// Set by the first SetAttributes call, so any later call returns without writing or
		/// raising the change again.
		/// </summary>
		private bool m_saved = false;

		public CellCalculationPropertiesDialog(Investigator investigator, CellCalculation cellCalculation)
		{
			m_investigator = investigator;
			m_cellCalculation = cellCalculation;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			ClientSize = new Size(260, 100);
			Label label = new Label();
			label.Text = NLS.GetString(185) + ":";
			label.Location = new Point(8, 12);
			label.Size = new Size(70, 20);
			m_caption = new TextBox();
			m_caption.Text = cellCalculation.Caption;
			m_caption.Location = new Point(80, 10);
			m_caption.Size = new Size(170, 20);
			m_cbDisabled = new CheckBox();
			m_cbDisabled.Text = "Disabled";
			m_cbDisabled.Checked = cellCalculation.Disabled;
			m_cbDisabled.Location = new Point(80, 38);
			m_cbDisabled.Size = new Size(170, 22);
			Controls.AddRange(new Control[] { label, m_caption, m_cbDisabled });
			Button close = DialogButtons.Add(this, NLS.GetString(178), null);
			// DialogButtons sets the button to OK. Clearing it keeps the button from setting the
			// form's DialogResult, so closing runs only through close_Click.
			close.DialogResult = DialogResult.None;
			close.Click += new EventHandler(close_Click);
		}

		private void close_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Losing focus closes the pop-up, and through OnClosed this also stores the edits.
		/// </summary>
		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			Close();
		}

		protected override void OnClosed(EventArgs e)
		{
			SetAttributes();
			base.OnClosed(e);
		}

		/// <summary>
		/// Example: the caption is unchanged and the box goes from false to true. The test holds,
		/// both values are written and one change is raised. With neither value changed, nothing is
		/// written or raised.
		/// </summary>
		private void SetAttributes()
		{
			if (m_saved)
				return;
			m_saved = true;
			// Written and announced only when something differs.
			if (m_cellCalculation.Caption != m_caption.Text || m_cellCalculation.Disabled != m_cbDisabled.Checked)
			{
				m_cellCalculation.Caption = m_caption.Text;
				m_cellCalculation.Disabled = m_cbDisabled.Checked;
				m_investigator.InvokeChange(EventArgs.Empty);
			}
		}
	}
}
