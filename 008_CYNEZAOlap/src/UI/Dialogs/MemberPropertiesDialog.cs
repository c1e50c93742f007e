/*
 * Lists a member's properties in a two-column details view that fills the window. Assigning
 * Properties rebuilds the rows each time, and the window closes itself as soon as another window
 * becomes active.
 */
namespace CYNEZA.Olap.UI
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Microsoft.AnalysisServices.AdomdClient;

	/// <summary>
	/// The pop-up list of a member's properties (name and value), opened from the call-out of an
	/// axis label. It closes when it loses focus.
	/// </summary>
	internal class MemberPropertiesDialog : Form
	{
		private ListView m_listView;
		private MemberPropertyCollection m_properties;

		public MemberPropertiesDialog()
		{
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			// With a manual start position, the window opens at whatever Location is set before it
			// is shown.
			StartPosition = FormStartPosition.Manual;
			Text = Tools.NLS.GetString(16);
			ClientSize = new Size(300, 180);
			m_listView = new ListView();
			m_listView.View = View.Details;
			m_listView.FullRowSelect = true;
			m_listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			m_listView.Columns.Add("Name", 120);
			m_listView.Columns.Add("Value", 170);
			m_listView.Dock = DockStyle.Fill;
			Controls.Add(m_listView);
		}

		public MemberPropertyCollection Properties
		{
			get { return m_properties; }
			set
			{
				m_properties = value;
				// Old rows are cleared first, so assigning null leaves an empty list rather than
				// the previous member's properties.
				m_listView.Items.Clear();
				if (value == null)
					return;
				// A property whose Value is null is shown with an empty value cell.
				foreach (MemberProperty property in value)
					m_listView.Items.Add(new ListViewItem(new string[] { property.Name, property.Value == null ? "" : property.Value.ToString() }));
			}
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			Close();
		}
	}
}
