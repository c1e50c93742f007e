/*
 * Handles the investigator window's filter, close and options commands. The filter button opens a
 * FilterDialog on the column or row SelectionAxis, chosen by the column radio button, together
 * with the matching axis of the current cell set. On OK it copies every filter setting back onto
 * that axis and re-executes when auto-execute is checked. Clear and reapply only switch the range
 * and value filter flags, so the stored filter settings survive between the two. Closing saves
 * user options, saves modelling scripts and commits updates, asks whether to save a modified
 * query, and sets DialogResult for the caller. The options button pushes the InvestigatorOptions
 * singleton's fonts, format and non-empty settings back into the grid after its dialog closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using Microsoft.AnalysisServices.AdomdClient;
using CYNEZA.Reporting.ObjectModel;
using CYNEZA.Olap.Tools;
using CYNEZA.Olap.Modelling;
using Microsoft.AnalysisServices;
using ADODB;

namespace CYNEZA.Olap.UI
{
    internal partial class InvestigatorDialog2007 : DevComponents.DotNetBar.Office2007RibbonForm
    {
        private void m_filterButton_Click(object sender, System.EventArgs e)
        {
            // The exact GetType comparison picks a branch only for these two concrete investigator
            // types; for any other type, including subclasses, the click does nothing.
            if (m_investigator.GetType() == typeof(AdomdInvestigator))
            {
                SelectionAxis axis;
                Microsoft.AnalysisServices.AdomdClient.Axis queryAxis;
                // The radio button keeps the pair aligned: columns use cell-set axis 0 with
                // ColumnAxis, rows use axis 1 with RowAxis.
                if (this.m_columnAxisRadio.Checked)
                {
                    queryAxis = ((AdomdInvestigator)m_investigator).CellSet.Axes[0];
                    axis = m_investigator.ColumnAxis;
                }
                else
                {
                    queryAxis = ((AdomdInvestigator)m_investigator).CellSet.Axes[1];
                    axis = m_investigator.RowAxis;
                }

                FilterDialog filterDialog = new FilterDialog(axis, queryAxis);
                // The dialog is preselected with the grid's current selection on that axis only
                // when no filter member is set yet; an axis that already has one keeps what the
                // dialog reads from the axis.
                if (axis.FilterMember == null || axis.FilterMember == "")
                {
                    if (this.m_columnAxisRadio.Checked)
                        filterDialog.SelectedIndex = this.m_dockingControl.GridControl.ColumnAxisControl.SelectionIndex;
                    else
                        filterDialog.SelectedIndex = this.m_dockingControl.GridControl.RowAxisControl.SelectionIndex;
                }
                // Any result other than OK leaves the axis untouched.
                if (filterDialog.ShowDialog() == DialogResult.OK)
                {
                    // The undo snapshot is taken before any filter property is overwritten, so
                    // undo returns the axis to its state before the dialog.
                    m_investigator.SetUndo();
                    axis.RangeFilter = filterDialog.RangeFilter;
                    axis.FilterMember = filterDialog.FilterMember;
                    axis.FilterType = filterDialog.FilterType;
                    axis.FilterValue = filterDialog.FilterValue;
                    axis.ValueFilter = filterDialog.ValueFilter;
                    axis.ValueFilterType = filterDialog.ValueFilterType;
                    axis.ValueFilterValue = filterDialog.ValueFilterValue;
                    axis.ValueFilterAggregator = filterDialog.ValueFilterAggregator;
                    axis.ValueFilterType2 = filterDialog.ValueFilterType2;
                    axis.ValueFilterValue2 = filterDialog.ValueFilterValue2;
                    axis.ValueFilterAggregator2 = filterDialog.ValueFilterAggregator2;
                    axis.ValueFilterType3 = filterDialog.ValueFilterType3;
                    axis.ValueFilterValue3 = filterDialog.ValueFilterValue3;
                    // With auto-execute off, the new filter is only stored on the axis and takes
                    // effect at the next execution.
                    if (this.m_autoExecuteCheckbox.Checked)
                        DoExecute();
                }
            }
            else if (m_investigator.GetType() == typeof(OdboInvestigator))
            {
                SelectionAxis axis;
                // This branch works on the ADOMD cell set of the OdboInvestigator, so queryAxis
                // has a different type from the AdomdClient branch, and FilterDialog is built from
                // that type instead.
                ADOMD.Axis queryAxis;
                if (this.m_columnAxisRadio.Checked)
                {
                    queryAxis = ((OdboInvestigator)m_investigator).CellSet.Axes[0];
                    axis = m_investigator.ColumnAxis;
                }
                else
                {
                    queryAxis = ((OdboInvestigator)m_investigator).CellSet.Axes[1];
                    axis = m_investigator.RowAxis;
                }

                FilterDialog filterDialog = new FilterDialog(axis, queryAxis);
                if (axis.FilterMember == null || axis.FilterMember == "")
                {
                    if (this.m_columnAxisRadio.Checked)
                        filterDialog.SelectedIndex = this.m_dockingControl.GridControl.ColumnAxisControl.SelectionIndex;
                    else
                        filterDialog.SelectedIndex = this.m_dockingControl.GridControl.RowAxisControl.SelectionIndex;
                }
                if (filterDialog.ShowDialog() == DialogResult.OK)
                {
                    // This branch takes no undo snapshot.
                    axis.RangeFilter = filterDialog.RangeFilter;
                    axis.FilterMember = filterDialog.FilterMember;
                    axis.FilterType = filterDialog.FilterType;
                    axis.FilterValue = filterDialog.FilterValue;
                    axis.ValueFilter = filterDialog.ValueFilter;
                    axis.ValueFilterType = filterDialog.ValueFilterType;
                    axis.ValueFilterValue = filterDialog.ValueFilterValue;
                    axis.ValueFilterAggregator = filterDialog.ValueFilterAggregator;
                    axis.ValueFilterType2 = filterDialog.ValueFilterType2;
                    axis.ValueFilterValue2 = filterDialog.ValueFilterValue2;
                    axis.ValueFilterAggregator2 = filterDialog.ValueFilterAggregator2;
                    axis.ValueFilterType3 = filterDialog.ValueFilterType3;
                    axis.ValueFilterValue3 = filterDialog.ValueFilterValue3;
                    if (this.m_autoExecuteCheckbox.Checked)
                        DoExecute();
                }
            }
        }

        /// <summary>
        /// Close runs OnClosing below, which may cancel the close.
        /// </summary>
        private void m_exitButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The order is: persist options, then save scripts and commit data entry, then prompt for
        /// the modified query, and finally turn paging off.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The base call raises the Closing event before this override decides whether to
            // cancel.
            base.OnClosing(e);

            // Any failure while saving options is logged as critical and swallowed, so it never
            // blocks closing.
            try
            {
                // The logger's current user and log options are copied into the options only when
                // they differ from the stored values.
                if (CYNEZA.Common.Utils.Logger.User != InvestigatorOptions.GetInstance().SupportEmail)
                    InvestigatorOptions.GetInstance().SupportEmail = CYNEZA.Common.Utils.Logger.User;

                if (CYNEZA.Common.Utils.Logger.LogOptions != InvestigatorOptions.GetInstance().LogOptions)
                    InvestigatorOptions.GetInstance().LogOptions = CYNEZA.Common.Utils.Logger.LogOptions;

                // The quick-access toolbar layout and window size are stored on every close,
                // before Save writes them out.
                InvestigatorOptions.GetInstance().QatLayout = this.m_ribbonControl.QatLayout;
                InvestigatorOptions.GetInstance().WindowWidth = this.Width;
                InvestigatorOptions.GetInstance().WindowHeight = this.Height;
                InvestigatorOptions.GetInstance().Save();
            }
            catch (Exception err)
            {
                CYNEZA.Common.Utils.Logger.LogError(err, CYNEZA.Common.Utils.CYNEZALogLevel.Critical, "InvestigatorDialog2007::OnClosing()");
            }

            // In cells-query mode both the script and commit step and the save prompt are skipped,
            // and DialogResult is left unchanged.
            if (m_queryMode != DocModel.DocTable.QueryMode.CellsQuery)
            {
                if (m_investigator != null && m_investigator.FormAttributes.ModelingActive && m_investigator.FormAttributes.AllowDataEntry)
                {
                    // CancelThis is only the starting value. Only a CancelAll returned by SaveAll
                    // stops the commit. For example, if SaveAll returns CancelThis and NeedCommit
                    // is true, updates are still committed.
                    MdxScriptManager.Action action = MdxScriptManager.Action.CancelThis;
                    if (m_investigator.ScriptManager.NeedSave)
                    {
                        action = m_investigator.ScriptManager.SaveAll();
                        if (action != MdxScriptManager.Action.CancelAll && m_investigator.NeedCommit)
                            m_investigator.CommitUpdates();
                    }
                    else if (m_investigator.NeedCommit)
                        m_investigator.CommitUpdates();
                }
            }

            if (m_queryMode != DocModel.DocTable.QueryMode.CellsQuery)
            {
                if (m_investigator != null)
                {
                    // Yes saves the query and returns OK, No discards it and returns Cancel, and
                    // the third button keeps the window open.
                    if (m_investigator.IsModified)
                    {
                        DialogResult result = MessageBox.Show(
                            CYNEZA.Olap.Tools.NLS.GetString(411),
                            CYNEZA.Olap.Tools.NLS.GetString(29),
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                        if (result == DialogResult.Yes)
                        {
                            // The file is written only in the stand-alone (ITConsole) application; elsewhere Yes
                            // just returns OK and the caller handles the modified query.
                            if (Investigator.Application == Investigator.ContainerApplication.StandAlone)
                            {
                                if (m_currentFileName != null && m_currentFileName.Length > 0)
                                    SaveFile(m_currentFileName);
                                else
                                {
                                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                                    saveFileDialog.FilterIndex = 1;
                                    // The filter string limits the dialog to a single file type,
                                    // so FilterIndex 1 selects it.
                                    saveFileDialog.Filter = "Elralia Query (*.igx)|*.igx";
                                    // If the user cancels the file dialog, nothing is saved and
                                    // closing is cancelled.
                                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                                        SaveFile(saveFileDialog.FileName);
                                    else
                                        e.Cancel = true;
                                }
                            }
                            DialogResult = DialogResult.OK;
                        }
                        else if (result == DialogResult.No)
                            DialogResult = DialogResult.Cancel;
                        else
                            e.Cancel = true;
                    }
                    else
                        DialogResult = DialogResult.OK;
                }
            }

            // Paging is switched off at every close, even when e.Cancel was set above and the
            // window stays open.
            if (m_investigator != null)
                m_investigator.UsePaging = false;
        }

        private void m_buttonClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The options dialog's own result is ignored, so the current options are always applied
        /// afterwards.
        /// </summary>
        private void m_optionsButton_Click(object sender, System.EventArgs e)
        {
            InvestigatorOptionsDialog optionsDlg = new InvestigatorOptionsDialog();
            optionsDlg.ShowDialog();
            
            if (m_investigator != null)
            {
                // Fonts are pushed into the grid controls only when a valid cell set exists.
                if (m_investigator.ValidCellSet)
                {
                    // The chained assignment gives the row and column axis controls the same label
                    // font object.
                    this.m_dockingControl.GridControl.RowAxisControl.AxisLabelFont =
                        this.m_dockingControl.GridControl.ColumnAxisControl.AxisLabelFont =
                            InvestigatorOptions.GetInstance().AxisLabelFont;

                    this.m_dockingControl.GridControl.TopLeftControl.SSLabelFont =
                        this.m_dockingControl.GridControl.RowAxisControl.SSLabelFont =
                            this.m_dockingControl.GridControl.ColumnAxisControl.SSLabelFont =
                                InvestigatorOptions.GetInstance().SpreadsheetLabelFont;

                    this.m_dockingControl.GridControl.CellMatrixControl.CellFont =
                        InvestigatorOptions.GetInstance().CellFont;
                }
                // The default format is written to the document table only when both the document
                // and its table exist.
                if (this.m_dockingControl.QueryDocument != null && this.m_dockingControl.QueryDocument.Table != null)
                    this.m_dockingControl.QueryDocument.Table.FormatString = InvestigatorOptions.GetInstance().DefaultFormat;
                
                // The text box and the grid receive the same default format string.
                this.m_tbFormatString.ControlText = this.m_dockingControl.GridControl.FormatString = InvestigatorOptions.GetInstance().DefaultFormat;
                this.m_autoExecuteCheckbox.Checked = InvestigatorOptions.GetInstance().AutoExecute;
                // NonEmpty is set on both axes and affects the query only at the next execution.
                this.m_investigator.ColumnAxis.NonEmpty =
                    this.m_investigator.RowAxis.NonEmpty =
                        InvestigatorOptions.GetInstance().NonEmpty;

                this.m_dockingControl.Invalidate(true);
            }
            // The layout gallery and menu items are refreshed even when there is no investigator.
            this.InitializeLayoutGallery();
            this.UpdateMenuItems();
            m_ribbonControl.Invalidate(true);
        }

        /// <summary>
        /// Clearing only switches off the range and value filter flags. The filter member and
        /// values stay on the axis, so the reapply button can restore them.
        /// </summary>
        private void m_filterClearButton_Click(object sender, System.EventArgs e)
        {
            SelectionAxis axis;
            if (this.m_columnAxisRadio.Checked)
                axis = m_investigator.ColumnAxis;
            else
                axis = m_investigator.RowAxis;

            // If neither filter is active, nothing changes and no execution happens.
            if (axis.RangeFilter || axis.ValueFilter)
            {
                axis.RangeFilter = false;
                axis.ValueFilter = false;
                if (this.m_autoExecuteCheckbox.Checked)
                    this.DoExecute();
            }
        }

        private void m_filterReapplyButton_Click(object sender, System.EventArgs e)
        {
            // As in the clear handler, the column radio button decides which axis is affected.
            SelectionAxis axis;
                if (this.m_columnAxisRadio.Checked)
            axis = m_investigator.ColumnAxis;
                else
            axis = m_investigator.RowAxis;
            // The range filter is restored first. The value filter is considered only when the
            // range filter is already on and a value filter value is stored (not NaN). For
            // example, after a clear, the first click re-enables the range filter and a second
            // click re-enables the value filter.
            if (axis.RangeFilter == false) // last would have cleared it
            {
                    axis.RangeFilter = true;
                    if (this.m_autoExecuteCheckbox.Checked)
                        this.DoExecute();
            }
            else if (axis.ValueFilter == false && !Double.IsNaN(axis.ValueFilterValue)) // last would have cleared it
            {
                        // Reapplying sets only the flag; the stored type, value and aggregator
                        // settings from the last filter dialog come back with it.
                        axis.ValueFilter = true;
                        if (this.m_autoExecuteCheckbox.Checked)
                            this.DoExecute();
                    }
        }
    }
}
