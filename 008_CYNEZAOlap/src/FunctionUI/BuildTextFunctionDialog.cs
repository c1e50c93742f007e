/*
 * Lets the user pick one of three function builders from a drop-down list, shows that builder's
 * control and description, and on OK pastes the builder's definition into the DocText given to the
 * constructor. The builder controls are created once and swapped in and out of the panel, so each
 * keeps what was entered when the user switches back to it. The combo's selected index also
 * indexes m_builders, so the item list and the array must stay in the same order.
 */
namespace CYNEZA.Olap.FunctionUI
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using CYNEZA.DocModel;
	using CYNEZA.Olap.Tools;
	using NLS = CYNEZA.Olap.Tools.NLS;

	/// <summary>
	/// Builds a text field function (dimension selection, member property or slicer selection)
	/// with one of the function builders and pastes it into a text element.
	/// </summary>
	internal class BuildTextFunctionDialog : Form
	{
		private DocText m_docText;
		private ComboBox m_comboFunction;
		private Panel m_panel;
		private Label m_lblDescription;
		private Control[] m_builders;

		public BuildTextFunctionDialog(DocText docText)
		{
			m_docText = docText;
			Text = NLS.GetString(248);
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = new Size(420, 300);
			// The order must match the combo items below: index 0 is DimSelection, 1
			// MemberProperty and 2 SlicerSelection.
			m_builders = new Control[] { new DimSelectionFunctionBuilder(docText), new MemberPropertyFunctionBuilder(docText), new SlicerSelectionFunctionBuilder(docText) };
			m_comboFunction = new ComboBox();
			m_comboFunction.DropDownStyle = ComboBoxStyle.DropDownList;
			m_comboFunction.Location = new Point(12, 12);
			m_comboFunction.Size = new Size(396, 21);
			m_comboFunction.Items.AddRange(new object[] { "DimSelection", "MemberProperty", "SlicerSelection" });
			m_comboFunction.SelectedIndexChanged += new EventHandler(m_comboFunction_SelectedIndexChanged);
			m_panel = new Panel();
			m_panel.Location = new Point(12, 40);
			m_panel.Size = new Size(396, 160);
			m_lblDescription = new Label();
			m_lblDescription.Location = new Point(12, 206);
			m_lblDescription.Size = new Size(396, 48);
			Controls.AddRange(new Control[] { m_comboFunction, m_panel, m_lblDescription });
			Button ok = DialogButtons.Add(this, NLS.GetString(120), NLS.GetString(116));
			// None keeps the dialog open when the builder has nothing to give; ok_Click sets OK
			// itself after pasting.
			ok.DialogResult = DialogResult.None;
			ok.Click += new EventHandler(ok_Click);
			// Set last, so the handler finds the panel and label already created; it fills the
			// panel with the first builder.
			m_comboFunction.SelectedIndex = 0;
		}

		private IFunctionBuilder Builder
		{
			// Casts the selected control, so every entry of m_builders must implement
			// IFunctionBuilder or this throws InvalidCastException.
			get { return (IFunctionBuilder)m_builders[m_comboFunction.SelectedIndex]; }
		}

		private void m_comboFunction_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Only the current builder stays in the panel; clearing removes the controls without
			// disposing them, so the other builders keep their state.
			m_panel.Controls.Clear();
			Control builder = m_builders[m_comboFunction.SelectedIndex];
			builder.Dock = DockStyle.Fill;
			m_panel.Controls.Add(builder);
			m_lblDescription.Text = Builder.Description;
		}

		private void ok_Click(object sender, EventArgs e)
		{
			// Stays null when the builder reports an error or throws while building, and both
			// cases lead to the warning below.
			string definition = null;
			try
			{
				if (!Builder.InError)
					definition = Builder.FunctionDefinition;
			}
			catch (NullReferenceException)
			{
				// A builder whose lists have no selection yet has nothing to give.
			}
			if (definition == null)
			{
				// The builder's Message says what is missing, and returning leaves the dialog open
				// for a correction.
				MessageBox.Show(Builder.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// Pasted only on success, so the text element is untouched by a cancelled or failed
			// attempt.
			m_docText.PasteText(definition);
			DialogResult = DialogResult.OK;
		}
	}
}
