namespace CYNEZA.Olap.UI
{
	using System.Drawing;
	using System.Windows.Forms;
	using CYNEZA.Olap.Tools;

	/// <summary>
	/// Edits the MDX that overrides the generated query.
	/// </summary>
	internal class TestMdx : Form
	{
		private TextBox m_tbMdx;

		public TestMdx()
		{
			Text = "Test Mdx";
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = new Size(560, 400);
			m_tbMdx = new TextBox();
			m_tbMdx.Multiline = true;
			m_tbMdx.AcceptsReturn = true;
			m_tbMdx.AcceptsTab = true;
			m_tbMdx.ScrollBars = ScrollBars.Both;
			m_tbMdx.WordWrap = false;
			m_tbMdx.Font = new Font(FontFamily.GenericMonospace, 9f);
			m_tbMdx.Location = new Point(12, 12);
			m_tbMdx.Size = new Size(536, 300);
			m_tbMdx.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Controls.Add(m_tbMdx);
			DialogButtons.Add(this, NLS.GetString(120), NLS.GetString(116));
		}

		public string Mdx
		{
			get { return m_tbMdx.Text; }
			set { m_tbMdx.Text = value; }
		}
	}
}
