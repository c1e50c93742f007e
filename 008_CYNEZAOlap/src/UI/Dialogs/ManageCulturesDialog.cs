/*
 * Fills the left list with the names of every specific culture on the machine and the right list
 * with the stored locales. Names move across with the arrow buttons or a double-click. The right
 * list is a working copy. The stored list is cleared and rebuilt from it, then saved, only when
 * the dialog closes with OK.
 */
namespace CYNEZA.Olap.UI
{
	using System;
	using System.Drawing;
	using System.Globalization;
	using System.Windows.Forms;
	using CYNEZA.Olap.Tools;

	/// <summary>
	/// Edits the list of locales offered in the culture menu (InvestigatorOptions.Locales): the
	/// cultures of the machine on the left, the chosen ones on the right. OK stores the list.
	/// </summary>
	internal class ManageCulturesDialog : Form
	{
		private ListBox m_available;
		private ListBox m_chosen;

		public ManageCulturesDialog()
		{
			Text = "Manage Locales";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(460, 320);
			m_available = new ListBox();
			m_available.Location = new Point(12, 12);
			m_available.Size = new Size(190, 260);
			// Only the left list sorts itself. The right list keeps insertion order, and that
			// order is what gets saved.
			m_available.Sorted = true;
			foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
				m_available.Items.Add(culture.Name);
			m_chosen = new ListBox();
			m_chosen.Location = new Point(258, 12);
			m_chosen.Size = new Size(190, 260);
			// Stored names are loaded as they stand, even one that is not among the machine's
			// cultures.
			foreach (string locale in InvestigatorOptions.GetInstance().Locales)
				m_chosen.Items.Add(locale);
			Button add = new Button();
			add.Text = ">";
			add.Location = new Point(212, 100);
			add.Size = new Size(36, 24);
			add.Click += new EventHandler(add_Click);
			Button remove = new Button();
			remove.Text = "<";
			remove.Location = new Point(212, 134);
			remove.Size = new Size(36, 24);
			remove.Click += new EventHandler(remove_Click);
			Controls.AddRange(new Control[] { m_available, m_chosen, add, remove });
			// Double-click reuses add_Click, so it follows the same selection and duplicate
			// checks.
			m_available.DoubleClick += new EventHandler(add_Click);
			DialogButtons.Add(this, NLS.GetString(120), NLS.GetString(116));
		}

		/// <summary>
		/// Does nothing with no selection or a name already chosen. The left list never loses
		/// items, so a removed culture can be added again.
		/// </summary>
		private void add_Click(object sender, EventArgs e)
		{
			if (m_available.SelectedItem != null && !m_chosen.Items.Contains(m_available.SelectedItem))
				m_chosen.Items.Add(m_available.SelectedItem);
		}

		private void remove_Click(object sender, EventArgs e)
		{
			if (m_chosen.SelectedItem != null)
				m_chosen.Items.Remove(m_chosen.SelectedItem);
		}

		/// <summary>
		/// Clearing first makes removals stick, and the saved order matches the right list.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				InvestigatorOptions options = InvestigatorOptions.GetInstance();
				options.Locales.Clear();
				foreach (string locale in m_chosen.Items)
					options.Locales.Add(locale);
				options.Save();
			}
			base.OnClosed(e);
		}
	}
}
