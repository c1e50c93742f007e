/*
 * Handles the ribbon and toolbar commands of the investigator dialog: each click becomes calls on
 * the docking control, its grid and print layout view, the investigator query object, or a modal
 * dialog. The print layout edits take the first selection as a LayoutTable, change it, mark the
 * document modified and refresh the view. The modeling commands share the investigator's script
 * manager and its pending updates. Front-end script changes are saved before back-end updates are
 * committed, and turning modeling on or off attaches or detaches grid data refresh before flipping
 * the flag and rerunning the query. The scale and format handlers keep the grid and the query
 * table in step while the two still match, and loading a saved report rebinds the investigator and
 * records errors when an axis comes back empty.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CYNEZA.Olap.Modelling.FormDesign;
using CYNEZA.Common.Utils;
using CYNEZA.Olap.Tools;
using NLS = CYNEZA.Olap.Tools.NLS;
using CYNEZA.Reporting.ObjectModel;
using CYNEZA.DocModel;
using DevComponents.DotNetBar;
using CYNEZA.Olap.FunctionUI;
using CYNEZA.DocModel.DocTable;
using System.Xml;
using System.IO;
using CYNEZA.Olap.ReportingServices;
using CYNEZA.Olap.Modelling;

namespace CYNEZA.Olap.UI
{
    internal partial class InvestigatorDialog2007 : Office2007RibbonForm
    {
        #region Toolstrip code

        /// <summary>
        /// Insert a column to the right of the current column
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnInsertColumnRight_Click(object sender, EventArgs e)
        {
            // Every layout edit here takes the first selection as a LayoutTable, so the explicit
            // cast throws InvalidCastException if some other kind of element is selected first.
            DocView FView = m_dockingControl.DocView;
            LayoutTable subTable = (LayoutTable)FView.Selections.GetByIndex(0);
            // The flag picks the side: false puts the new column after the current one. The row
            // handlers pass true for above and false for below.
            subTable.InsertColumn(false);
            FView.Document.IsModified = true;
            FView.Refresh();
        }

        /// <summary>
        /// Insert a row above the current row
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnInsertRowAbove_Click(object sender, EventArgs e)
        {
            DocView FView = m_dockingControl.DocView;
            LayoutTable subTable = (LayoutTable)FView.Selections.GetByIndex(0);
            // true inserts the new row above the current row.
            subTable.InsertRow(true);
            FView.Document.IsModified = true;
            FView.Refresh();
        }

        /// <summary>
        /// Insert a row below the current row
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnInsertRowBelow_Click(object sender, EventArgs e)
        {
            DocView FView = m_dockingControl.DocView;
            LayoutTable subTable = (LayoutTable)FView.Selections.GetByIndex(0);
            // false inserts the new row below the current row, matching the column handler's
            // meaning of false.
            subTable.InsertRow(false);
            FView.Document.IsModified = true;
            FView.Refresh();
        }

        /// <summary>
        /// Delete the current column on the ruler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnDeleteColumn_Click(object sender, EventArgs e)
        {
            DocView FView = m_dockingControl.DocView;
            LayoutTable subTable = (LayoutTable)FView.Selections.GetByIndex(0);
            subTable.DeleteColumn();
            FView.Document.IsModified = true;
            FView.Refresh();
        }

        /// <summary>
        /// Delete the current row on the ruler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnDeleteRow_Click(object sender, EventArgs e)
        {
            DocView FView = m_dockingControl.DocView;
            LayoutTable subTable = (LayoutTable)FView.Selections.GetByIndex(0);
            subTable.DeleteRow();
            FView.Document.IsModified = true;
            FView.Refresh();
        }

        /// <summary>
        /// Create a Image Element in the current cell.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnMakeImage_Click(object sender, EventArgs e)
        {
            // Cancelling the dialog returns at once, so the document, the selection and the view
            // are left unchanged.
            OpenFileDialog openFile = new OpenFileDialog();
            // Entries alternate display text and pattern list, separated by bars. The first entry
            // gathers the extensions of the per-format entries after it, and it is the one the
            // dialog starts with.
            openFile.Filter = "All Pictures (*.emf;*.wmf;*.jpg;*.jpeg;*.jfif;*.jpe;*.png;*.bmp;*.dib;*.rle;*.bmz;*.gif;*.gfa;*.emz;*.pcz;*.pcd;*.pcx;*.cdr;*.cgm;*.eps;*.fpx;*.mix;*.pct;*.pict;*.tif;*.tiff;*.wpg)|*.emf;*.wmf;*.jpg;*.jpeg;*.jfif;*.jpe;*.png;*.bmp;*.dib;*.rle;*.bmz;*.gif;*.gfa;*.emz;*.pcz;*.pcd;*.pcx;*.cdr;*.cgm;*.eps;*.fpx;*.mix;*.pct;*.pict;*.tif;*.tiff;*.wpg|Windows Enhanced Metafile (*.emf)|*.emf|Windows Metafile (*.wmf)|*.wmf|JPEG File Interchange Format (*.jpg;*.jpeg;*.jfif;*.jpe)|*.jpg;*.jpeg;*.jfif;*.jpe|Portable Network Graphics (*.png)|*.png|Windows Bitmap (*.bmp;*.dib;*.rle;*.bmz)|*.bmp;*.dib;*.rle;*.bmz|Graphics Interchange Format (*.gif;*.gfa)|*.gif;*.gfa|Compressed Windows Metafile (*.emz)|*.emz|Compressed Macintosh PICT (*.pcz)|*.pcz|Kodak Photo CD (*.pcd)|*.pcd|PC Paintbrush (*.pcx)|*.pcx|CorelDraw (*.cdr)|*.cdr|Encapsulated Postscript (*.eps)|*.eps|FPX Format (*.fpx)|*.fpx|PictureIt! Format (*.mix)|*.mix|Macintosh PICT (*.pct|*.pict)|*.pct;*.pict|Tag Image File Format (*.tif|*.tiff)|*.tif;*.tiff|WordPerfect Graphics (*.wpg)|*.wpg";
            if (openFile.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            DocView FView = m_dockingControl.DocView;
            // The image is created against the document's section and then placed in the selected
            // cell of the table that is selected in the view.
            DocImage image = new DocImage(FView.Document.Section);
            // Image.FromFile keeps the chosen file locked for as long as the Image object lives.
            image.Image = Image.FromFile(openFile.FileName);
            LayoutTable subTable = (LayoutTable)FView.Selections.GetByIndex(0);
            subTable.SetSelectedCell(image);
            FView.Document.IsModified = true;
            // The selection moves from the table to the new element, and UpdateMenuItems is called
            // after that change so it sees the new element as selected.
            FView.DeselectAll();
            FView.Select(image);
            UpdateMenuItems();
            FView.Refresh();
        }

        /// <summary>
        /// Create a Text Area in the current cell.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnMakeTextArea_Click(object sender, EventArgs e)
        {
            DocView FView = m_dockingControl.DocView;
            DocText Text = new DocText(FView.Document.Section);
            // The new text area starts with three dots as its text, and the user edits it or
            // inserts fields afterwards.
            Text.Text = "...";
            LayoutTable subTable = (LayoutTable)FView.Selections.GetByIndex(0);
            subTable.SetSelectedCell(Text);
            FView.Document.IsModified = true;
            FView.DeselectAll();
            FView.Select(Text);
            UpdateMenuItems();
            FView.Refresh();
        }

        /// <summary>
        /// Delete the selected element
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnDeleteElement_Click(object sender, EventArgs e)
        {
            DocView FView = m_dockingControl.DocView;
            // Nothing happens when no element is selected. The first entry of Selections is
            // removed from the section and the whole selection is then cleared, because the
            // removed entry no longer belongs to the document.
            if (FView.SelectedElement != null)
            {
                FView.Document.Section.DeleteElement(FView.Selections.GetByIndex(0));
                FView.Selections.Clear();
                FView.Refresh();
            }
        }

        /// <summary>
        /// Edit the text fields of the current text area.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnInsertField_Click(object sender, EventArgs e)
        {
            DocView FView = m_dockingControl.DocView;
            // SelectedElement must be non-null here, or GetType throws NullReferenceException. The
            // type test compares exact types, so an element of a class derived from DocText does
            // not open the field dialog.
            if (FView.SelectedElement.GetType() == typeof(DocText))
            {
                DocText DocText = (DocText)FView.SelectedElement;
                BuildTextFunctionDialog dlg = new BuildTextFunctionDialog(DocText);
                // Only an OK result marks the document modified and repaints the view. A cancel
                // leaves IsModified as it was.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    FView.Document.IsModified = true;
                    FView.Refresh();
                }
            }
        }

        #region Server Methods
        /// <summary>
        /// Show the DataSources Dialog with the option of opening from the server.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_buttonOpenServer_Click(object sender, EventArgs e)
        {
            // The same dialog instance serves both opening and saving, so Mode is set before every
            // ShowDialog call.
            m_serverOpenDialog.Mode = ServerOpenDialog.FileMode.OpenMode;
            m_serverOpenDialog.ShowDialog();
        }

        /// <summary>
        /// Show the DataSources Dialog with the option of saving to the server.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_buttonSaveServer_Click(object sender, EventArgs e)
        {
            try
            {
                XmlDocument temp = null;
                // A print layout saves the full query document. Otherwise a bare
                // ElraliaQuery root carrying documentVersion is built and the investigator
                // writes its state into it.
                if (m_features.PrintLayout)
                {
                    temp = new XmlDocument();
                    m_dockingControl.QueryDocument.Save(temp);
                    m_serverOpenDialog.Document = temp;
                }
                else
                {
                    temp = new XmlDocument();
                    // InsertAfter with a null reference node puts the declaration at the start of
                    // the empty document. The root then goes after it, because LastChild is now
                    // the declaration.
                    XmlDeclaration dec = temp.CreateXmlDeclaration("1.0", "utf-8", "yes");
                    temp.InsertAfter(dec, temp.LastChild);
                    XmlElement root = temp.CreateElement("ElraliaQuery");
                    root.SetAttribute("documentVersion", m_documentVersion);
                    temp.InsertAfter(root, temp.LastChild);
                    m_investigator.Save(root);
                }
                
                // Mode and Document are assigned on every save, so the dialog saves the XML built
                // just above, in either branch.
                m_serverOpenDialog.Mode = ServerOpenDialog.FileMode.SaveMode;
                m_serverOpenDialog.Document = temp;
                // The suggested server name drops the .igq and .igx extensions and any folder
                // part. For example, C:\Reports\Sales.igq first becomes C:\Reports\Sales, and the
                // text after the last backslash, Sales, is kept.
                string fileName = m_currentFileName.Replace(".igq","").Replace(".igx","");
                if (fileName.LastIndexOf(@"\") > 0)
                {
                    fileName = fileName.Substring(m_currentFileName.LastIndexOf(@"\") + 1);
                }
                m_serverOpenDialog.FileName = fileName;
                m_serverOpenDialog.ShowDialog();
            }
            catch (Exception ex)
            {
                // Any exception while building the XML or showing the dialog is written to the log
                // instead of reaching the user.
                Logger.LogError(ex);
            }
        }



        #endregion
        #endregion
        #region Calculations controls
        private void m_btnSapVariables_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Show the Member selection form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_buttonFieldInsert_Click(object sender, EventArgs e)
        {
            // Both insert buttons delegate to the calculation control, which shows the member and
            // metadata forms.
            m_calculationControl.ShowMemberSelection();
        }

        /// <summary>
        /// Show the metadata control dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_buttonMetadataInsert_Click(object sender, EventArgs e)
        {
            m_calculationControl.ShowMetadataForm();
        }
        #endregion

        #region Toolbar Methods
        /// <summary>
        /// Data scale has been changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_comboScale_Click(object sender, EventArgs e)
        {
            // The handler returns while m_isInit is set, or when there is no docking control or
            // query document whose scale could change.
            if (m_isInit || m_dockingControl == null || m_dockingControl.QueryDocument == null)
            {
                return;
            }
            else
            {
                // Indexes 0, 1 and 2 map to the factors 1, 1000 and 1000000. Any other index,
                // including -1 when nothing is selected, changes no scale, but the control is
                // still invalidated.
                switch (m_comboScale.SelectedIndex)
                {
                    case 0:
                        // The table's saved scale follows the grid only while the two are equal.
                        // With both at 1000 and Millions chosen, both become 1000000. If the table
                        // holds 1 and the grid 1000, only the grid changes.
                        if (m_dockingControl.QueryDocument.Table.DataScale == m_dockingControl.GridControl.DataScale)
                        {
                            m_dockingControl.QueryDocument.Table.DataScale = 1; // Unlock the locked scale
                        }
                        m_dockingControl.GridControl.DataScale = 1; //Actual
                        break;
                    case 1:
                        if (m_dockingControl.QueryDocument.Table.DataScale == m_dockingControl.GridControl.DataScale)
                        {
                            m_dockingControl.QueryDocument.Table.DataScale = 1000; // Unlock the locked scale
                        }
                        m_dockingControl.GridControl.DataScale = 1000; //Thousands
                        break;
                    case 2:
                        if (m_dockingControl.QueryDocument.Table.DataScale == m_dockingControl.GridControl.DataScale)
                        {
                            m_dockingControl.QueryDocument.Table.DataScale = 1000000; // Unlock the locked scale
                        }
                        m_dockingControl.GridControl.DataScale = 1000000; //Millions
                        break;
                }
                // Invalidate(true) repaints the docking control and its children, so the grid
                // redraws its values at the new scale.
                m_dockingControl.Invalidate(true);
            }
        }

        /// <summary>
        /// Format string has changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_tbFormatString_LostFocus(object sender, EventArgs e)
        {
            // The trimmed text is written back to the box first, so the comparison and both stored
            // format strings use the trimmed value.
            m_tbFormatString.ControlText = m_tbFormatString.ControlText.Trim();
            if (m_tbFormatString.Text != m_dockingControl.GridControl.FormatString)
            {
                // As with the scale, the query table's format string is updated only while it
                // still equals the grid's. A table value that already differs is kept, and only
                // the grid takes the new format.
                if (m_dockingControl.GridControl.FormatString == m_dockingControl.QueryDocument.Table.FormatString)
                {
                    m_dockingControl.QueryDocument.Table.FormatString = m_tbFormatString.ControlText;
                }
                m_dockingControl.GridControl.FormatString = m_tbFormatString.ControlText;
                m_dockingControl.Invalidate(true);
            }
        }

        /// <summary>
        /// Format string has changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_tbFormatString_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only the Enter key commits the text here. It applies the same trimming and the same
            // grid-then-table rule as the lost-focus handler, so either route stores the format
            // the same way.
            if (e.KeyChar == '\r' && m_tbFormatString.TextBox.Text != null)
            {
                m_tbFormatString.TextBox.Text = m_tbFormatString.TextBox.Text.Trim();
                if (m_tbFormatString.TextBox.Text != m_dockingControl.GridControl.FormatString)
                {
                    if (m_dockingControl.GridControl.FormatString == m_dockingControl.QueryDocument.Table.FormatString)
                    {
                        m_dockingControl.QueryDocument.Table.FormatString = m_tbFormatString.TextBox.Text;
                    }
                    m_dockingControl.GridControl.FormatString = m_tbFormatString.TextBox.Text;
                    m_dockingControl.Invalidate(true);
                }
            }
        }

        #region Toggle Modeling
        /// <summary>
        /// Turn Modeling on and off.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_modelingButton_Click(object sender, System.EventArgs e)
        {
            ToggleModeling();
        }

        void ToggleModeling()
        {
            // The grid's refresh hooks change only for a write-enabled investigator, based on the
            // flag before it flips. Leaving modeling detaches refresh data, and entering modeling
            // attaches it.
            if (m_investigator.IsWriteEnabled)
            {
                if (m_investigator.FormAttributes.ModelingActive)
                {
                    m_dockingControl.GridControl.DetachRefreshData();
                }
                else
                {
                    m_dockingControl.GridControl.AttachRefreshData();
                }
            }

            // And finally, toggle the modeling state.
            m_modelingButton.Checked = m_investigator.FormAttributes.ModelingActive = !m_investigator.FormAttributes.ModelingActive;
            // DoExecute runs after the flag changes, so the query reruns in the new modeling
            // state.
            DoExecute();
        }
        #endregion

        private void m_modelSave_Click(object sender, EventArgs e)
        {
            CommitModelChanges();
        }

        void CommitModelChanges()
        {
            // CancelThis is the starting value, so the result is defined when no script needs
            // saving. Only CancelAll from SaveAll stops the back-end commit.
            MdxScriptManager.Action result = MdxScriptManager.Action.CancelThis;

            // Front-end model changes take precedence over back-end model changes!
            if (m_investigator.ScriptManager.NeedSave)
            {
                // Save front-end model changes and cancel back-end model changes, if necessary.
                result = m_investigator.ScriptManager.SaveAll();
                // Any other result from SaveAll, including CancelThis, still lets pending back-end
                // updates commit.
                if (result != MdxScriptManager.Action.CancelAll)
                {
                    if (m_investigator.NeedCommit)
                    {
                        m_investigator.CommitUpdates();
                    }
                }
            }
            else  if (m_investigator.NeedCommit)
            {
                // No front-end changes, so commit back-end changes.
                m_investigator.CommitUpdates();
            }
            // UpdateMenuItems runs on every path, whether or not anything was saved or committed.
            UpdateMenuItems();
        }

        private void m_rollbackButton_Click(object sender, EventArgs e)
        {
            // The two layers are discarded independently: script changes first, then back-end
            // updates, each only when it has something pending.
            if (m_investigator.ScriptManager.NeedSave)
            {
                m_investigator.ScriptManager.RollBack();
            }

            if (m_investigator.NeedCommit)
            {
                m_investigator.RollbackUpdates();
            }

            UpdateMenuItems();
        }
        #endregion

        /// <summary>
        /// Cell Properties dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_sourceRibbonBar_LaunchDialog(object sender, EventArgs e)
        {
            // With no investigator there are no cell properties to edit, so no dialog opens.
            if (m_investigator != null)
            {
                CellPropertiesDialog dlg = new CellPropertiesDialog(m_investigator.CellProperties);
                dlg.ShowDialog();
            }
        }
        /// <summary>
        /// Test MDX dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_testMdx_Click(object sender, EventArgs e)
        {
            TestMdx dlg = new TestMdx();
            // The dialog opens showing the current override query, which may be null.
            dlg.Mdx = m_investigator.OverrideMdx;
            dlg.ShowDialog();
            // Text made only of carriage returns, line feeds and tabs counts as empty and clears
            // the override, so "\r\n\t" gives null. Spaces are not removed, so text of spaces is
            // kept as the override. The query reruns after every close of the dialog.
            if (dlg.Mdx == null || dlg.Mdx.Replace("\r", "").Replace("\n", "").Replace("\t", "").Length == 0)
            {
                m_investigator.OverrideMdx = null;
            }
            else
            {
                m_investigator.OverrideMdx = dlg.Mdx;
            }
            DoExecute();
        }

        /// <summary>
        /// Paste into the grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnPaste_Click(object sender, EventArgs e)
        {
            // Paste runs only when the grid reports that it can take the clipboard content. Cut
            // and copy call the grid without such a check.
            if (m_dockingControl.GridControl.CanPaste)
            {
                m_dockingControl.GridControl.Paste();
            }
        }
        /// <summary>
        /// Cut from the grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnCut_Click(object sender, EventArgs e)
        {
            m_dockingControl.GridControl.Cut();
        }
        /// <summary>
        /// Copy from the grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnCopy_Click(object sender, EventArgs e)
        {
            m_dockingControl.GridControl.Copy();
        }

        private void m_pasteSpecialButton_Click(object sender, EventArgs e)
        {
            // Paste special opens the spreading dialog of the grid's cell matrix control instead
            // of pasting directly.
            m_dockingControl.GridControl.CellMatrixControl.ShowSpreadingDialog();
        }

        private void m_modelingRibbonBar_LaunchDialog(object sender, EventArgs e)
        {
            bool doExecute = false;
            // Active modeling is committed and then switched off before the form design dialog
            // opens. A wait cursor shows during the commit and the toggle, and the toggle also
            // reruns the query.
            if (m_investigator.FormAttributes.ModelingActive)
            {
                Cursor.Current = Cursors.WaitCursor;

                CommitModelChanges();
                ToggleModeling();

                Cursor.Current = Cursors.Default;
            }

            FormDesignDialog myDialog = new FormDesignDialog(m_investigator);
            myDialog.ShowDialog();

            if (doExecute)
            {
                DoExecute();
            }
            else
            {
                UpdateMenuItems();
            }

        }
        private void m_investigatorStatus_Click(object sender, EventArgs e)
        {
            // The status button shows the document's collected errors, one per line, and does
            // nothing when there are none. Each entry is cast to string, so a non-string entry
            // throws InvalidCastException.
            if (m_dockingControl.DocView.Document != null && m_dockingControl.DocView.Document.ErrorCollection.Count > 0)
            {
                string Errors = "";
                for (int i = 0; i < m_dockingControl.DocView.Document.ErrorCollection.Count; i++)
                {
                    Errors += (string)m_dockingControl.DocView.Document.ErrorCollection[i] + "\n";
                }
                ErrorDialog myError = new ErrorDialog();
                myError.Message = Errors;
                myError.ShowDialog();
            }
        }
        private void m_datasourceButton_Click(object sender, System.EventArgs e)
        {
            ConnectionDialog myDialog = new ConnectionDialog();
            if (myDialog.ShowDialog() == DialogResult.OK)
            {
                // A newly chosen data source replaces the investigator outright. The docking
                // control is cleared before the cube is selected and switched to the grid view
                // after that.
                m_investigator = Investigator.InvestigatorFromDataSource(myDialog.OlapDataSource);
                m_dockingControl.Clear();

                SelectCube();

                m_dockingControl.View = DockingControl.ViewType.GridView;
            }
        }

        private void m_cubeButton_Click(object sender, EventArgs e)
        {
            // Without an investigator the user picks a data source first. Cancelling leaves it
            // null, so no cube selection follows.
            if (m_investigator == null)
            {
                ConnectionDialog myDialog = new ConnectionDialog();
                if (myDialog.ShowDialog() == DialogResult.OK)
                {
                    m_investigator = Investigator.InvestigatorFromDataSource(myDialog.OlapDataSource);
                }
            }

            if (m_investigator != null)
            {
                SelectCube();
            }
        }

        #region File Menus

        private void m_publishToRS_Click(object sender, EventArgs e)
        {
            // Publishing hands the current query document to the Reporting Services dialog.
            // Opening passes null and then reads the Report the user chose.
            ReportingServicesFileDialog rsDialog = new ReportingServicesFileDialog(m_dockingControl.QueryDocument);
            rsDialog.ShowDialog();
        }
        
        private void m_fileOpenReportingServices_Click(object sender, EventArgs e)
        {
            ReportingServicesFileDialog rsDialog = new ReportingServicesFileDialog(null);
            rsDialog.ShowDialog();
            if (rsDialog.Report != null)
            {
                // The loaded document's body must be a DocTable whose DataSet is an Investigator,
                // or the casts throw. That one investigator is then shared by the calculation
                // control, the docking control and this form.
                m_dockingControl.QueryDocument = rsDialog.Report.QueryDocument;
                m_investigator = (Investigator)((DocTable)m_dockingControl.QueryDocument.Section.Body).DataSet;

                m_calculationControl.Investigator = m_dockingControl.Investigator = m_investigator;

                // Event handlers and the function library are set up for the new investigator
                // before DoExecute runs the query. The checks below read the grid counts that run
                // produced.
                HookUpEventHandlers();
                InitializeFunctionLibrary();
                DoExecute();
                // An axis that defines tuples but fills no grid rows is reported through the
                // document's error list, with its formatted MDX when it has dimensions. For
                // example, a row axis with 3 tuples and 0 grid rows adds one message, or two when
                // it has dimensions.
                if (m_dockingControl.GridControl.RowCount == 0 && m_investigator.RowAxis.TupleCount > 0)
                {
                    m_dockingControl.DocView.Document.ErrorCollection.Add("The saved query returned no rows. This is most likely due to a change in cube structure.");
                    if (m_investigator.RowAxis.DimensionCount > 0)
                    {
                        m_dockingControl.DocView.Document.ErrorCollection.Add("The Row axis specification is:\n" + Investigator.FormatMdx(m_investigator.RowAxis.Mdx));
                    }
                }
                if (m_dockingControl.GridControl.ColumnCount == 0 && m_investigator.ColumnAxis.TupleCount > 0)
                {
                    m_dockingControl.DocView.Document.ErrorCollection.Add("The saved query returned no columns. This is most likely due to a change in cube structure.");
                    if (m_investigator.ColumnAxis.DimensionCount > 0)
                    {
                        m_dockingControl.DocView.Document.ErrorCollection.Add("The Column axis specification is:\n" + Investigator.FormatMdx(m_investigator.ColumnAxis.Mdx));
                    }
                }

            }
        }
        #endregion



        private void m_btnAdvancedAxisOptions_Click(object sender, EventArgs e)
        {
            // The advanced options dialog edits the row axis when the row radio button is checked,
            // and the column axis otherwise.
            if (m_rowAxisRadio.Checked)
            {
                AxisOptionsDialog dlg = new AxisOptionsDialog(m_investigator.RowAxis);
                dlg.ShowDialog();
            }
            else
            {
                AxisOptionsDialog dlg = new AxisOptionsDialog(m_investigator.ColumnAxis);
                dlg.ShowDialog();
            }
        }

        private void m_axisBarsRowColumn_Click(object sender, EventArgs e)
        {
            // One toggle shows or hides the row and column bars together, while the filter bar has
            // its own toggle below.
            m_axisBarsRowColumn.Checked = !m_axisBarsRowColumn.Checked;
            m_dockingControl.ColumnBarVisible = m_axisBarsRowColumn.Checked;
            m_dockingControl.RowBarVisible = m_axisBarsRowColumn.Checked;
        }

        private void m_axisBarsFilter_Click(object sender, EventArgs e)
        {
            m_axisBarsFilter.Checked = !m_axisBarsFilter.Checked;
            m_dockingControl.FilterBarVisible = m_axisBarsFilter.Checked;
        }
        private void m_btnMdxMode_Click(object sender, EventArgs e)
        {
            // Entering MDX mode needs a Yes on the warning, and it cannot be undone here: a
            // checked button only shows a message.
            if (m_btnMdxMode.Checked == false)
            {
                if (MessageBox.Show(NLS.GetString(553), NLS.GetString(54), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    SetMdxMode();
                    UpdateMenuItems();
                }
            }
            else
            {
                MessageBox.Show("Cannot exit Mdx mode!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        void SetMdxMode()
        {
            // MDX mode switches to the MDX view and hides all three axis bars.
            m_dockingControl.View = DockingControl.ViewType.Mdx;
            m_dockingControl.MdxMode = true;
            m_dockingControl.ColumnBarVisible = false;
            m_dockingControl.RowBarVisible = false;
            m_dockingControl.FilterBarVisible = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components and is null when the form has none.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
