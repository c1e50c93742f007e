/*
 * Builds its controls in code and is used in a fixed order: the caller sets Document to fill the
 * style list, then sets Style and DialogText, shows the form, and reads both back after OK. Style
 * turns the chosen name back into the document's style by key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// Edits the text of a DocText and picks its style from the document's styles.
	/// </summary>
	public class DocTextDialog : Form
	{
		private TextBox m_tbText;
		private ComboBox m_cbStyle;
		private Button m_btnOK;
		private Button m_btnCancel;
		private Document m_document;

		public DocTextDialog()
		{
			m_tbText = new TextBox();
			m_cbStyle = new ComboBox();
			m_btnOK = new Button();
			m_btnCancel = new Button();
			SuspendLayout();
			// DropDownList limits the choice to the listed names, so the selected item is a listed
			// name or nothing.
			m_cbStyle.DropDownStyle = ComboBoxStyle.DropDownList;
			m_cbStyle.Location = new Point(12, 12);
			m_cbStyle.Size = new Size(200, 21);
			m_tbText.Multiline = true;
			m_tbText.AcceptsReturn = true;
			m_tbText.ScrollBars = ScrollBars.Vertical;
			m_tbText.Location = new Point(12, 40);
			m_tbText.Size = new Size(400, 180);
			m_btnOK.Location = new Point(256, 230);
			m_btnOK.Size = new Size(75, 23);
			m_btnOK.Text = "OK";
			// Each button's DialogResult closes the form when clicked; no AcceptButton is set, and
			// with AcceptsReturn Enter puts a line break into the text box.
			m_btnOK.DialogResult = DialogResult.OK;
			m_btnCancel.Location = new Point(337, 230);
			m_btnCancel.Size = new Size(75, 23);
			m_btnCancel.Text = "Cancel";
			m_btnCancel.DialogResult = DialogResult.Cancel;
			ClientSize = new Size(424, 265);
			Controls.AddRange(new Control[] { m_cbStyle, m_tbText, m_btnOK, m_btnCancel });
			CancelButton = m_btnCancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}

		/// <summary>
		/// The document whose styles are offered.
		/// </summary>
		public Document Document
		{
			// Only a setter; the document is kept so Style can resolve names later. Names are
			// listed in the index order of value.Styles.
			set
			{
				m_document = value;
				m_cbStyle.Items.Clear();
				for (int i = 0; i < value.Styles.Count; i++)
					m_cbStyle.Items.Add(value.Styles.GetByIndex(i).Name);
			}
		}

		public Style Style
		{
			// Finds the position of the selected name with IndexOfKey and takes the style at that
			// position, so the style names must be the keys of Styles.
			get { return m_document.Styles.GetByIndex(m_document.Styles.IndexOfKey((string)m_cbStyle.SelectedItem)); }
			// Document must be set first, so the name is in the list to match.
			set { m_cbStyle.SelectedItem = value.Name; }
		}

		public string DialogText
		{
			get { return m_tbText.Text; }
			set { m_tbText.Text = value; }
		}
	}
}
