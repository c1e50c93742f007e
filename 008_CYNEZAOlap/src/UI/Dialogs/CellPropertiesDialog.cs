/*
 * Uses reflection to list each public, writable bool instance property of CellProperties as a
 * check item named after the property, checked from its current value. m_properties and the list
 * items are filled in one pass in the same order, so item i always stands for m_properties[i].
 * OnClosed relies on that to write the values back, and only on OK.
 */
namespace CYNEZA.Olap.UI
{
	using System;
	using System.Drawing;
	using System.Reflection;
	using System.Windows.Forms;
	using CYNEZA.Olap.Tools;

	/// <summary>
	/// Chooses which cell properties the query asks for: one check box for each on/off property of
	/// CellProperties. OK writes the choices back.
	/// </summary>
	internal class CellPropertiesDialog : Form
	{
		private CellProperties m_cellProperties;
		private CheckedListBox m_list;
		private PropertyInfo[] m_properties;

		public CellPropertiesDialog(CellProperties cellProperties)
		{
			m_cellProperties = cellProperties;
			Text = "Cell Properties";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(260, 290);
			m_list = new CheckedListBox();
			m_list.CheckOnClick = true;
			m_list.Location = new Point(12, 12);
			m_list.Size = new Size(236, 230);
			Controls.Add(m_list);
			// Only properties that are bool and writable are kept, so the bool from GetItemChecked
			// matches each SetValue target.
			m_properties = Array.FindAll(typeof(CellProperties).GetProperties(BindingFlags.Public | BindingFlags.Instance),
				delegate(PropertyInfo p) { return p.PropertyType == typeof(bool) && p.CanWrite; });
			foreach (PropertyInfo p in m_properties)
				m_list.Items.Add(p.Name, (bool)p.GetValue(cellProperties, null));
			DialogButtons.Add(this, NLS.GetString(120), NLS.GetString(116));
		}

		protected override void OnClosed(EventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				// Any other DialogResult leaves every property as it was.
				for (int i = 0; i < m_properties.Length; i++)
					m_properties[i].SetValue(m_cellProperties, m_list.GetItemChecked(i), null);
			}
			base.OnClosed(e);
		}
	}
}
