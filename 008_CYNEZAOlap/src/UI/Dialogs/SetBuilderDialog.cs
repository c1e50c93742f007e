/*
 * Builds a resizable form with three labelled boxes filled from the set, an OK/Cancel pair and a
 * Delete button on the left. OK is taken off automatic closing and runs through ok_Click, which
 * validates, writes the fields into the set, and then sets DialogResult. Cancel and Delete close
 * without touching the set.
 */
namespace CYNEZA.Olap.UI
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using CYNEZA.Olap.Tools;
	using CYNEZA.Olap.InvestigatorInternals;

	/// <summary>
	/// Defines a named set of a hierarchy: its name, description and MDX set expression. OK writes
	/// them to the set; Delete returns Abort, which the member tree takes as removing the set.
	/// </summary>
	internal class SetBuilderDialog : Form
	{
		private SelectionTreeSet m_set;
		private TextBox m_tbName;
		private TextBox m_tbDescription;
		private TextBox m_tbExpression;

		public SetBuilderDialog(SelectionTreeSet set)
		{
			m_set = set;
			Text = "Set";
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = new Size(440, 320);
			m_tbName = AddField("Name:", set.Name, 12, false);
			m_tbDescription = AddField("Description:", set.Description, 40, false);
			m_tbExpression = AddField("Mdx:", set.Expression, 68, true);
			m_tbExpression.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_tbExpression.Size = new Size(330, 200);
			Button ok = DialogButtons.Add(this, NLS.GetString(120), NLS.GetString(116));
			// With None, a click that fails validation leaves the form open. ok_Click sets OK
			// itself only after the set is written.
			ok.DialogResult = DialogResult.None;
			ok.Click += new EventHandler(ok_Click);
			Button delete = new Button();
			delete.Text = NLS.GetString(244);
			delete.DialogResult = DialogResult.Abort;
			delete.Size = new Size(75, 23);
			delete.Location = new Point(12, ClientSize.Height - 35);
			delete.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			// A set still being made has nothing to delete.
			delete.Visible = set.Name != null;
			Controls.Add(delete);
		}

		/// <summary>
		/// The label sits 2 pixels below its box's top to line up the text. Each box starts at x
		/// 98, is 330 wide (ending 12 short of the 440 client) and stretches with the form. The
		/// caller resizes the multiline box afterwards.
		/// </summary>
		private TextBox AddField(string caption, string text, int top, bool multiline)
		{
			Label label = new Label();
			label.Text = caption;
			label.Location = new Point(12, top + 2);
			label.Size = new Size(85, 20);
			TextBox box = new TextBox();
			box.Text = text;
			box.Multiline = multiline;
			if (multiline)
			{
				box.AcceptsReturn = true;
				box.ScrollBars = ScrollBars.Both;
			}
			box.Location = new Point(98, top);
			box.Size = new Size(330, 20);
			box.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			Controls.Add(label);
			Controls.Add(box);
			return box;
		}

		private void ok_Click(object sender, EventArgs e)
		{
			// A name or expression of only whitespace counts as empty, but the description may be
			// blank. Only the name is stored trimmed; the description and expression keep their
			// text as typed.
			if (m_tbName.Text.Trim().Length == 0 || m_tbExpression.Text.Trim().Length == 0)
			{
				MessageBox.Show("A set needs a name and an expression.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			m_set.Name = m_tbName.Text.Trim();
			m_set.Description = m_tbDescription.Text;
			m_set.Expression = m_tbExpression.Text;
			DialogResult = DialogResult.OK;
		}
	}
}
