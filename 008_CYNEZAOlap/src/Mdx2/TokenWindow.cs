using System;
using System.Drawing;
using System.Windows.Forms;

namespace CYNEZA.Olap.Mdx2
{
	/// <summary>
	/// Shows the parser's token tree of the expression being edited (F12 in the editor).
	/// </summary>
	internal class TokenWindow : Form
	{
		private TextBox m_tokens;

		internal TokenWindow()
		{
			m_tokens = new TextBox();
			m_tokens.Multiline = true;
			m_tokens.ReadOnly = true;
			m_tokens.ScrollBars = ScrollBars.Both;
			m_tokens.WordWrap = false;
			m_tokens.Font = new Font("Courier New", 9f);
			m_tokens.Dock = DockStyle.Fill;
			this.Controls.Add(m_tokens);
			this.Text = "Tokens";
			this.Size = new Size(640, 480);
			this.StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>
		/// The text of MdxParser.TokenString, one token a line.
		/// </summary>
		internal string Tokens
		{
			get { return m_tokens.Text; }
			set { m_tokens.Text = value == null ? "" : value.Replace("\n", Environment.NewLine); }
		}
	}
}
