namespace CYNEZA.Olap.UI
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Microsoft.AnalysisServices.AdomdClient;
	using CYNEZA.Olap.Tools;

	/// <summary>
	/// Edits the MDX that overrides the generated query, and runs it against the investigator's
	/// connection to show whether it works and what shape of result it gives.
	/// </summary>
	internal class TestMdx : Form
	{
		private TextBox m_tbMdx;
		private Label m_lblResult;
		private Button m_btnRun;
		private Investigator m_investigator;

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
			m_lblResult = new Label();
			m_lblResult.Location = new Point(12, 318);
			m_lblResult.Size = new Size(536, 40);
			m_lblResult.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Controls.Add(m_lblResult);
			m_btnRun = new Button();
			m_btnRun.Text = NLS.GetString(6);
			m_btnRun.Size = new Size(75, 23);
			m_btnRun.Location = new Point(12, ClientSize.Height - 35);
			m_btnRun.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			m_btnRun.Click += new EventHandler(m_btnRun_Click);
			Controls.Add(m_btnRun);
			DialogButtons.Add(this, NLS.GetString(120), NLS.GetString(116));
		}

		public string Mdx
		{
			get { return m_tbMdx.Text; }
			set { m_tbMdx.Text = value; }
		}

		/// <summary>
		/// The investigator whose connection runs the text; without one the text can only be edited.
		/// </summary>
		public Investigator Investigator
		{
			get { return m_investigator; }
			set { m_investigator = value; }
		}

		private void m_btnRun_Click(object sender, EventArgs e)
		{
			AdomdDataSource source = m_investigator == null ? null : m_investigator.OlapDataSource as AdomdDataSource;
			if (source == null || source.Connection == null)
			{
				m_lblResult.Text = "No connection to run the query on.";
				return;
			}
			try
			{
				AdomdCommand command = new AdomdCommand(m_tbMdx.Text, source.Connection);
				CellSet cellSet = command.ExecuteCellSet();
				string text = "";
				for (int i = 0; i < cellSet.Axes.Count; i++)
					text += "Axis " + i.ToString() + ": " + cellSet.Axes[i].Positions.Count.ToString() + " positions. ";
				m_lblResult.Text = text + cellSet.Cells.Count.ToString() + " cells.";
			}
			catch (Exception ex)
			{
				m_lblResult.Text = ex.Message;
			}
		}
	}
}
