namespace CYNEZA.Olap.UI
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using CYNEZA.Olap.Tools;
	using CYNEZA.Olap.AdvancedSelection;
	using CYNEZA.Olap.UI.AdvancedSelection;

	/// <summary>
	/// The advanced selection of a member: the set editor (SetControl) on the node. OK gives the
	/// chosen set as an AdvancedSelectionDefinition. With showApply the accept button reads Apply.
	/// </summary>
	internal class AdvancedSelection2 : Form
	{
		private SetControl m_setControl;

		public AdvancedSelection2(SelectionTreeNode node, bool showApply)
		{
			Text = NLS.GetString(466);
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = new Size(620, 480);
			m_setControl = new SetControl();
			m_setControl.Location = new Point(0, 0);
			m_setControl.Size = new Size(620, 430);
			m_setControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Controls.Add(m_setControl);
			m_setControl.Node = node;
			DialogButtons.Add(this, showApply ? "Apply" : NLS.GetString(120), NLS.GetString(116));
		}

		public AdvancedSelectionDefinition AdvancedSelection
		{
			get
			{
				AdvancedSelectionDefinition definition = new AdvancedSelectionDefinition();
				definition.Set = m_setControl.Set;
				return definition;
			}
		}
	}
}
