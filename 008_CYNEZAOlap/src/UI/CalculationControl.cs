using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CYNEZA.Olap.InvestigatorInternals;
using CYNEZA.Olap.Mdx2;

namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// The calculation bar of the main window: the function buttons on the left and the MDX editor
	/// holding the formula of the calculated member or cell calculation selected in the grid.
	/// While an edit is open, a grid selection is pasted into the formula as a reference instead.
	/// </summary>
	internal class CalculationControl : UserControl
	{
		private InvestigatorDialog2007 m_dialog;
		private Investigator m_investigator;
		private OlapGridControl m_gridControl;
		private FunctionSelectionControl m_functionSelectionControl;
		private MdxEditControl m_mdxEditControl;
		private object m_selectedMember;
		private string m_selectedAddress;
		private bool m_hasEditFocus;
		private bool m_showsAliases;
		/// <summary>
		/// Set while this control itself rewrites the editor text, so that only typing opens an
		/// edit.
		/// </summary>
		private bool m_settingText;

		internal event EventHandler EditFocusChanged;

		internal CalculationControl(InvestigatorDialog2007 dialog)
		{
			m_dialog = dialog;

			m_mdxEditControl = new MdxEditControl();
			m_mdxEditControl.Dock = DockStyle.Fill;
			m_mdxEditControl.Name = "m_mdxEditControl";
			m_mdxEditControl.LineNumbers = false;
			m_mdxEditControl.ReadOnly = true;
			m_mdxEditControl.GotEditFocus += new EventHandler(m_mdxEditControl_GotEditFocus);
			m_mdxEditControl.ReturnKeyDown += new KeyEventHandler(m_mdxEditControl_ReturnKeyDown);
			m_mdxEditControl.EscKeyDown += new KeyEventHandler(m_mdxEditControl_EscKeyDown);
			m_mdxEditControl.TextChanged += new EventHandler(m_mdxEditControl_TextChanged);

			// The function strip needs the editor, since its insert dialog reads the editor's
			// function lists.
			m_functionSelectionControl = new FunctionSelectionControl(this);
			m_functionSelectionControl.Dock = DockStyle.Left;
			m_functionSelectionControl.Name = "m_functionSelectionControl";
			m_functionSelectionControl.MdxEditEnabled = false;
			m_functionSelectionControl.PropertiesEnabled = false;

			this.Controls.Add(m_mdxEditControl);
			this.Controls.Add(m_functionSelectionControl);
		}

		internal Investigator Investigator
		{
			get { return m_investigator; }
			set
			{
				m_investigator = value;
				m_mdxEditControl.Investigator = value;
				Clear();
			}
		}

		/// <summary>
		/// Setting the grid also points the grid back at this control, so either side can be
		/// assigned first.
		/// </summary>
		internal OlapGridControl GridControl
		{
			get { return m_gridControl; }
			set
			{
				if (m_gridControl != null)
					m_gridControl.SelectionChanged -= new EventHandler(m_gridControl_SelectionChanged);
				m_gridControl = value;
				if (m_gridControl == null)
					return;
				m_gridControl.SelectionChanged += new EventHandler(m_gridControl_SelectionChanged);
				if (m_gridControl.CalculationControl == null || !m_gridControl.CalculationControl.Equals(this))
					m_gridControl.CalculationControl = this;
			}
		}

		internal MdxEditControl MdxEditControl
		{
			get { return m_mdxEditControl; }
		}

		internal SortedList<string, FunctionSpecification> MdxFunctions
		{
			get { return m_mdxEditControl.MdxFunctions; }
		}

		internal SortedList<string, FunctionSpecification> VbFunctions
		{
			get { return m_mdxEditControl.VbFunctions; }
		}

		/// <summary>
		/// The CalculatedMember or CellCalculation whose formula is shown, or null.
		/// </summary>
		internal object SelectedMember
		{
			get { return m_selectedMember; }
		}

		internal bool HasEditFocus
		{
			get { return m_hasEditFocus; }
		}

		/// <summary>
		/// True in spreadsheet mode: the formula shows cell aliases, and grid selections are pasted
		/// as spreadsheet addresses rather than MDX tuples.
		/// </summary>
		internal bool ShowsAliases
		{
			get { return m_showsAliases; }
			set
			{
				m_showsAliases = value;
				m_settingText = true;
				m_mdxEditControl.ShowsAliases = value;
				m_settingText = false;
			}
		}

		/// <summary>
		/// Replaces the editor's selection with the text and puts the caret after it.
		/// </summary>
		internal void SetSelectionText(string text)
		{
			if (m_selectedMember == null || text == null)
				return;
			int start = m_mdxEditControl.SelectionStart;
			string current = m_mdxEditControl.Text;
			m_mdxEditControl.Text = current.Substring(0, start) + text + current.Substring(start + m_mdxEditControl.SelectionLength);
			m_mdxEditControl.SelectionStart = start + text.Length;
			m_mdxEditControl.SelectionLength = 0;
			SetEditFocus(true);
			m_mdxEditControl.Focus();
		}

		internal void ShowInsertFunctionDialog()
		{
			m_functionSelectionControl.ShowInsertFunctionDialog();
		}

		internal void ShowMemberSelection()
		{
			m_mdxEditControl.ShowMemberSelection();
		}

		internal void ShowMetadataForm()
		{
			m_mdxEditControl.ShowMetadataForm();
		}

		/// <summary>
		/// Writes the edited formula into the selected member and checks it against the cube. A
		/// valid formula re-runs the query; an invalid one puts the old formula and error flag back on
		/// the member and leaves the edit open for correction.
		/// </summary>
		internal void AcceptEdit()
		{
			if (!m_hasEditFocus || m_selectedMember == null)
				return;
			ICalculatedMemberUI member = (ICalculatedMemberUI)m_selectedMember;
			string oldFormula = member.Formula;
			bool oldErrorFlag = member.ErrorFlag;
			string formula = m_mdxEditControl.MdxExpression;
			if (formula != oldFormula)
			{
				member.Formula = formula;
				if (!m_investigator.ValidateCalculatedMember(member))
				{
					member.ErrorFlag = oldErrorFlag;
					member.Formula = oldFormula;
					return;
				}
			}
			SetEditFocus(false);
			if (formula != oldFormula)
			{
				m_investigator.NeedExecute = true;
				m_dialog.DoExecute();
			}
		}

		/// <summary>
		/// Drops the edit and shows the member's formula again.
		/// </summary>
		internal void CancelEdit()
		{
			SetEditFocus(false);
			ShowFormula();
		}

		/// <summary>
		/// Forgets the selected member and empties the editor.
		/// </summary>
		internal void Clear()
		{
			m_selectedMember = null;
			m_selectedAddress = null;
			SetEditFocus(false);
			ShowFormula();
		}

		/// <summary>
		/// After a change to the query the selected member may be gone or changed. An open edit is
		/// kept; otherwise the member is looked up again by its address.
		/// </summary>
		internal void Reset()
		{
			if (m_hasEditFocus)
				return;
			m_selectedMember = FindMember(m_selectedAddress);
			ShowFormula();
		}

		private void ShowFormula()
		{
			m_settingText = true;
			m_mdxEditControl.MdxExpression = m_selectedMember == null ? "" : ((ICalculatedMemberUI)m_selectedMember).Formula;
			m_settingText = false;
			m_mdxEditControl.ReadOnly = m_selectedMember == null;
			m_functionSelectionControl.PropertiesEnabled = m_selectedMember != null;
		}

		private void SetEditFocus(bool hasFocus)
		{
			if (m_hasEditFocus == hasFocus)
				return;
			m_hasEditFocus = hasFocus;
			m_functionSelectionControl.MdxEditEnabled = hasFocus;
			if (EditFocusChanged != null)
				EditFocusChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// A cell calculation is keyed by the cell's MDX address; a calculated member by its unique
		/// name in the calculated or server calculated nodes of one hierarchy.
		/// </summary>
		private object FindMember(string address)
		{
			if (address == null || m_investigator == null)
				return null;
			if (m_investigator.CalculatedCells.Contains(address))
				return m_investigator.CalculatedCells.GetByIndex(m_investigator.CalculatedCells.Keys.IndexOf(address));
			if (m_investigator.ServerCalculatedCells.Contains(address))
				return m_investigator.ServerCalculatedCells.GetByIndex(m_investigator.ServerCalculatedCells.Keys.IndexOf(address));
			for (int i = 0; i < m_investigator.DimensionCount; i++)
			{
				SelectionTree tree = m_investigator.GetDimension(i);
				if (tree.CalculatedNodes.Keys.Contains(address))
					return tree.CalculatedNodes.GetByIndex(tree.CalculatedNodes.Keys.IndexOf(address));
				if (tree.ServerCalculatedNodes.Keys.Contains(address))
					return tree.ServerCalculatedNodes.GetByIndex(tree.ServerCalculatedNodes.Keys.IndexOf(address));
			}
			return null;
		}

		private void m_gridControl_SelectionChanged(object sender, EventArgs e)
		{
			OlapGridControl.SelectionChangedEventArgs args = e as OlapGridControl.SelectionChangedEventArgs;
			if (args == null)
				return;
			if (m_hasEditFocus)
			{
				SetSelectionText(m_showsAliases ? args.SpreadsheetAddress : args.MdxAddress);
				return;
			}
			m_selectedAddress = args.IsCalculatedMember ? args.MdxAddress : null;
			m_selectedMember = FindMember(m_selectedAddress);
			ShowFormula();
		}

		private void m_mdxEditControl_GotEditFocus(object sender, EventArgs e)
		{
			if (m_selectedMember != null)
				SetEditFocus(true);
		}

		private void m_mdxEditControl_TextChanged(object sender, EventArgs e)
		{
			if (!m_settingText && m_selectedMember != null)
				SetEditFocus(true);
		}

		private void m_mdxEditControl_ReturnKeyDown(object sender, KeyEventArgs e)
		{
			e.Handled = e.SuppressKeyPress = true;
			AcceptEdit();
		}

		private void m_mdxEditControl_EscKeyDown(object sender, KeyEventArgs e)
		{
			e.Handled = e.SuppressKeyPress = true;
			CancelEdit();
		}
	}
}
