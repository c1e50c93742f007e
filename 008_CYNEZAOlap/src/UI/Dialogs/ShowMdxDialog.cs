namespace CYNEZA.Olap.UI
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using CYNEZA.Olap.Tools;

	/// <summary>
	/// Shows the MDX of the current query, read only (it can be selected and copied). The editable
	/// form (TestMdx) edits the MDX that overrides the generated query, with OK and Cancel.
	/// </summary>
	internal class ShowMdxDialog : Form
	{
		private TextBox m_tbMdx;

		public ShowMdxDialog() : this(false)
		{
		}

		protected ShowMdxDialog(bool edit)
		{
			Text = edit ? "Test Mdx" : "Mdx";
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = edit ? new Size(560, 400) : new Size(520, 360);
			m_tbMdx = new TextBox();
			m_tbMdx.Multiline = true;
			m_tbMdx.ReadOnly = !edit;
			m_tbMdx.AcceptsReturn = edit;
			m_tbMdx.AcceptsTab = edit;
			m_tbMdx.ScrollBars = ScrollBars.Both;
			m_tbMdx.WordWrap = false;
			m_tbMdx.Font = new Font(FontFamily.GenericMonospace, 9f);
			m_tbMdx.Location = new Point(12, 12);
			m_tbMdx.Size = new Size(ClientSize.Width - 24, 300);
			m_tbMdx.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Controls.Add(m_tbMdx);
			DialogButtons.Add(this, NLS.GetString(edit ? 120 : 178), edit ? NLS.GetString(116) : null);
		}

		public string Mdx
		{
			get { return m_tbMdx.Text; }
			set { m_tbMdx.Text = value; }
		}
	}
}
