/*
 * Brings the investigator dialog's ribbon and menu in line with the form's current state: the
 * feature flags in m_features, the options singleton, the loaded investigator, the docking
 * control's grid and document view, and the selected ribbon tab. UpdateMenuItems runs top to
 * bottom, setting Visible, Enabled and Checked on controls. Where two steps touch the same
 * control, the later one wins, and the MDX-mode block at the end overrides several earlier
 * settings. With no investigator loaded, it disables most groups, refreshes plug-in items and
 * returns before any tab-specific work. Otherwise it re-enables the groups, and only the branch
 * for the selected tab reads selection, axis or page state, so controls on other tabs keep their
 * last values.
 */
#region

using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.SuperGrid;
using CYNEZA.Reporting.ObjectModel;
using Microsoft.AnalysisServices;
using Microsoft.AnalysisServices.AdomdClient;
using CYNEZA.Olap.Tools;
using NLS = CYNEZA.Olap.Tools.NLS;
using CYNEZA.Common.Utils;


using CYNEZA.DocModel;
using CYNEZA.DocModel.DocTable;
using System.Xml.Serialization;

#endregion

namespace CYNEZA.Olap.UI
{
	internal partial class InvestigatorDialog2007 : DevComponents.DotNetBar.Office2007RibbonForm
	{

        #region "UpdateMenuItems"
		
		/// <summary>
		/// Method used to update the menu items if there are changes that require it updated
		/// </summary>
		private void UpdateMenuItems()
		{

            // The feature flags are copied first, so later steps can override them. The chained
            // assignment gives all six file buttons the single NewOpenSaveVisible value.
            m_dockingControl.PrintLayout = m_features.PrintLayout;
            m_buttonSave.Visible = m_buttonSaveAs.Visible = m_buttonSaveServer.Visible = m_buttonOpenServer.Visible = m_buttonOpen.Visible = m_buttonNew.Visible = m_features.NewOpenSaveVisible;
            m_publishButton.Visible = m_fileOpenReportingServices.Visible = m_features.PublishVisible;
            m_selectCubeButton.Enabled = m_features.SourceEnabled;
            // The layout-table tab and the insert-table and insert-picture buttons are hidden on
            // every pass, whatever the features or options say.
            m_layoutTableTab.Visible = false;
            m_btnInsertLayoutTable.Visible = false;
            m_btnInsertPicture.Visible = false;

            // Reapply starts disabled on every pass. Only the home-tab filter logic further down
            // turns it back on, and only when the axis has a stored filter member.
            m_filterReapplyButton.Enabled = false;

            // The options singleton decides whether the MDX-mode button is shown. It can only be
            // clicked while an investigator is loaded.
            m_btnMdxMode.Visible = InvestigatorOptions.GetInstance().ShowMdxMode;
                            
            if (m_investigator == null) 
                m_btnMdxMode.Enabled = false;
            else
                m_btnMdxMode.Enabled = true;

            // Cut stays hidden. Its Enabled value is still written below, from the options flag or
            // from the grid's CanCut.
            m_btnCut.Visible = false;

            // With modeling options off, the whole modeling bar is hidden and paste and cut are
            // disabled. Nothing about the investigator's modeling state is read in this case.
            if (!InvestigatorOptions.GetInstance().ShowModelingOptions)
            {
                m_modelingRibbonBar.Visible = false;
                m_btnPaste.Enabled = false;
                m_btnCut.Enabled = false;
            }
            else
            {
                m_modelingRibbonBar.Visible = true;
                // A missing investigator, or a null or empty cube name, disables the modeling bar,
                // the modeling toggle, rollback and save together.
                if (m_investigator == null || (m_investigator.Cube == null || m_investigator.Cube.Length == 0))
                {
                    m_modelingRibbonBar.Enabled = false;
                    m_modelingButton.Enabled = false;
                    m_rollbackButton.Enabled = m_modelSave.Enabled = false;
                }
                else
                {
                    m_modelingRibbonBar.Enabled = true;
                    // The toggle's Checked state is only written when modeling is enabled. When
                    // modeling is disabled, the toggle keeps whatever Checked value it had before.
                    m_modelingButton.Enabled = m_investigator.FormAttributes.EnableModeling;

                    //Check state of button
                    if (m_investigator.FormAttributes.EnableModeling)
                        m_modelingButton.Checked =  m_investigator.FormAttributes.ModelingActive;

                    // Rollback and model save are enabled only when all three hold: modeling is
                    // active, data entry or script update is allowed, and there is pending work
                    // (the script manager needs saving or the investigator needs a commit). Every
                    // other combination disables both.
                    if (m_investigator.FormAttributes.ModelingActive)
                    {
                        if (m_investigator.FormAttributes.AllowDataEntry || m_investigator.FormAttributes.AllowScriptUpdate)
                        {
                            if (m_investigator.ScriptManager.NeedSave || m_investigator.NeedCommit)
                            {
                                m_rollbackButton.Enabled = m_modelSave.Enabled = true;
                            }
                            else
                            {
                                m_rollbackButton.Enabled = m_modelSave.Enabled = false;
                            }
                        }
                        else
                        {
                            m_rollbackButton.Enabled = m_modelSave.Enabled = false;
                        }
                    }
                    else
                    {
                        m_rollbackButton.Enabled = m_modelSave.Enabled = false;
                    }
                }

                // This paste button follows the active-modeling flag. The null check is needed
                // here because this point is also reached when no investigator is loaded.
                if (m_investigator != null && m_investigator.FormAttributes.ModelingActive == true)
                {
                    m_btnPaste.Enabled = true;
                }
                else
                {
                    m_btnPaste.Enabled = false;
                }


                // The second paste button and cut take their state from what the grid reports it
                // can do, while paste special stays enabled whenever modeling options are shown.
                m_pasteButton2.Enabled = m_dockingControl.GridControl.CanPaste;
                m_pasteSpecialButton.Enabled = true;

                m_btnCut.Enabled = m_dockingControl.GridControl.CanCut;
            }

            // Copy depends only on the grid, whether or not modeling options are shown.
            m_btnCopy.Enabled = m_dockingControl.GridControl.CanCopy;

            // These assignments come after the NewOpenSaveVisible assignment above, so the server
            // open and save buttons end up hidden regardless of that feature flag.
            m_ribbonBarSAP.Visible = false;
            m_buttonOpenServer.Visible = false;
            m_buttonSaveServer.Visible = false;
			
			// List recent files 
			System.Collections.ArrayList recentFiles = InvestigatorOptions.GetInstance().RecentFiles;
			// The counter is the next free menu slot (1 to 6), and it advances only when a listed
			// file exists. Missing files are therefore skipped and later ones move up. Only the
			// first six list entries are examined.
			int counter = 1;
			for (int i = 0; i < 6; i++)
			{
				// Each slot is cleared and disabled in order. A file is always written to slot
				// counter, which is never beyond i + 1, so that slot has already been cleared in
				// this pass and is never cleared after being filled.
				switch (i)
				{
					case 0:
						m_recentFile1.Text = "";
						m_recentFile1.Enabled = false;
						break;
					case 1:
						m_recentFile2.Text = "";
						m_recentFile2.Enabled = false;
						break;
					case 2:
						m_recentFile3.Text = "";
						m_recentFile3.Enabled = false;
						break;
					case 3:
						m_recentFile4.Text = "";
						m_recentFile4.Enabled = false;
						break;
					case 4:
						m_recentFile5.Text = "";
						m_recentFile5.Enabled = false;
						break;
					case 5:
						m_recentFile6.Text = "";
						m_recentFile6.Enabled = false;
						break;
				}

				if (i < recentFiles.Count)
				{
					// Worked example: if the list holds a (exists), b (missing) and c (exists),
					// then a fills slot 1, b is skipped, and c fills slot 2 as "&2. c". Slots 3 to
					// 6 stay empty and disabled.
					RecentFile recentFile = (RecentFile)recentFiles[i];
					if (recentFile.Exists)
					{
						switch (counter)
						{
							case 1:
								// The ampersand makes the digit the item's access key, and the
								// tooltip carries the full path while the text shows only the file
								// name.
								m_recentFile1.Text = "&1. " + recentFile.FileName;
								m_recentFile1.Tooltip = recentFile.FilePath;
								m_recentFile1.Enabled = true;
								break;
							case 2:
								m_recentFile2.Text = "&2. " + recentFile.FileName;
								m_recentFile2.Tooltip = recentFile.FilePath;
								m_recentFile2.Enabled = true;
								break;
							case 3:
								m_recentFile3.Text = "&3. " + recentFile.FileName;
								m_recentFile3.Tooltip = recentFile.FilePath;
								m_recentFile3.Enabled = true;
								break;
							case 4:
								m_recentFile4.Text = "&4. " + recentFile.FileName;
								m_recentFile4.Tooltip = recentFile.FilePath;
								m_recentFile4.Enabled = true;
								break;
							case 5:
								m_recentFile5.Text = "&5. " + recentFile.FileName;
								m_recentFile5.Tooltip = recentFile.FilePath;
								m_recentFile5.Enabled = true;
								break;
							case 6:
								m_recentFile6.Text = "&6. " + recentFile.FileName;
								m_recentFile6.Tooltip = recentFile.FilePath;
								m_recentFile6.Enabled = true;
								break;
						}
						counter++;
					}
				}
			}

			// With no investigator loaded, the editing, axis, sort, data, modeling, calculation,
			// file and undo controls are disabled. Plug-in items are then refreshed, and the
			// method returns early, so none of the tab, status or MDX steps below run.
			if (m_investigator == null)
			{
				m_clipboardBar.Enabled = false;
                m_axisOptionsRibbonBar.Enabled = false;
                m_sortRibbonBar.Enabled = false;
				m_ribbonBarData.Enabled = false;
                m_modelingRibbonBar.Enabled = false;
                m_calculationsTab.Enabled = false;

                m_autoExecuteCheckbox.Enabled = false;
                m_buttonNew.Enabled = false;
                m_buttonSave.Enabled = false;
                m_buttonSaveServer.Enabled = false;
                m_buttonSaveAs.Enabled = false;
                
                m_filePrint.Enabled = false;
                m_publishToRS.Enabled = false;
				
				// Undo and redo have to be cleared here because the UndoRedoEnabled check further
				// down is never reached on this path.
				m_buttonUndo.Enabled = m_buttonRedo.Enabled = false;

                m_rowAxisRadio.Enabled = false;
                m_columnAxisRadio.Enabled = false;
                m_cbNonEmpty.Enabled = false;


				UpdatePluginMenuItems();
				return;
			}

            // These re-enable the groups that the no-investigator path disables, because the same
            // controls may still be disabled from an earlier pass.
            m_clipboardBar.Enabled = true;
            m_axisOptionsRibbonBar.Enabled = true;
            m_sortRibbonBar.Enabled = true;
			m_ribbonBarData.Enabled = true;
            m_modelingRibbonBar.Enabled = true;

            // The calculations tab is only turned on outside MDX mode. In MDX mode it is left as
            // it was here and is explicitly disabled in the MDX block at the end.
            if (m_dockingControl.MdxMode == false)
                m_calculationsTab.Enabled = true;


            m_autoExecuteCheckbox.Enabled = true;
            m_buttonNew.Enabled = true;
            m_buttonSave.Enabled = true;
            m_buttonSaveAs.Enabled = true;
            m_buttonSaveServer.Enabled = true;
            m_filePrint.Enabled = true;
            m_rowAxisRadio.Enabled = true;
            m_columnAxisRadio.Enabled = true;
            m_cbNonEmpty.Enabled = true;


            // Publishing to Reporting Services is offered only when the data source itself is
            // located in Reporting Services.
            if (m_investigator.OlapDataSource.Location == OlapDataSource.SourceLocation.ReportingServices)
                m_publishToRS.Enabled = true;
            else
                m_publishToRS.Enabled = false;	


			// In the IQ container, the cube selector button loses its drop-down sub-items on every
			// pass.
			if (Investigator.Application == Investigator.ContainerApplication.IQ)
				m_selectCubeButton.SubItems.Clear();
			
			// Only the branch for the currently selected ribbon tab runs, so selection-dependent
			// controls on other tabs are refreshed only when their tab is selected.
			if (m_ribbonControl.SelectedRibbonTabItem.Equals(m_homeTab))
			{
				// The axis the user is working on is picked by the column/row radio buttons. A
				// null axis disables the axis options bar and every sort and filter button below.
				SelectionAxis axis = null;
				if (m_investigator != null)
				{
					if (m_columnAxisRadio.Checked)
					{
						axis = m_investigator.ColumnAxis;
					}
					else
					{
						axis = m_investigator.RowAxis;
					}
					m_axisBarsFilter.Checked = m_dockingControl.FilterBarVisible;
					m_axisBarsRowColumn.Checked = m_dockingControl.RowBarVisible;
				}

                if (axis == null)
				{
                    m_axisOptionsRibbonBar.Enabled = false;
				}
				else
				{
                    m_axisOptionsRibbonBar.Enabled = true;


                    // An axis with no dimensions disables the member-properties button and the
                    // tuple combo. Otherwise member properties also requires the investigator to
                    // support dimension properties.
                    if (axis.DimensionCount == 0)
                    {
                        m_memberPropertiesButton.Enabled = false;
                        m_tupleCombo.Enabled = false;
                    }
                    else
                    {
                        if (!m_investigator.SupportsDimensionProperties)
                            m_memberPropertiesButton.Enabled = false;
                        else
                            m_memberPropertiesButton.Enabled = true;

                        
                        m_tupleCombo.Enabled = true;
                    }

                    // The non-empty checkbox mirrors the chosen axis's own NonEmpty flag.
                    m_cbNonEmpty.Checked = axis.NonEmpty;

					
				}

                // Ascending and descending sort are enabled only when the grid's control for the
                // chosen axis reports a selection index of 0 or more. The general sort and filter
                // buttons need only a non-empty axis.
                m_sortAscendingButton.Enabled = false;
                m_sortDescendingButton.Enabled = false;
				if (axis == null || axis.DimensionCount == 0)
				{
                    m_sortButton.Enabled = false;
                    m_filterButton.Enabled = false;
                    m_filterClearButton.Enabled = false;
                    m_filterReapplyButton.Enabled = false;
				}
				else
				{
                    if (m_columnAxisRadio.Checked && m_dockingControl.GridControl.ColumnAxisControl.SelectionIndex >= 0)
                    {
                        m_sortAscendingButton.Enabled = true;
                        m_sortDescendingButton.Enabled = true;
                    }
                    else if (m_rowAxisRadio.Checked && m_dockingControl.GridControl.RowAxisControl.SelectionIndex >= 0)
                    {
                        m_sortAscendingButton.Enabled = true;
                        m_sortDescendingButton.Enabled = true;
                    }

                    m_sortButton.Enabled = true;
                    m_filterButton.Enabled = true;
                    // An active range or value filter allows clearing but not reapplying. With
                    // neither active, reapply is enabled only when a non-empty filter member is
                    // stored; otherwise it keeps the false set near the top.
                    if (axis.RangeFilter || axis.ValueFilter)
                    {
                        m_filterClearButton.Enabled = true;
                        m_filterReapplyButton.Enabled = false;
                    }
                    else
                    {
                        m_filterClearButton.Enabled = false;
                        if (axis.FilterMember != null && axis.FilterMember.Length > 0)
                            m_filterReapplyButton.Enabled = true;
                    }
				}
			
			}
			else if (m_ribbonControl.SelectedRibbonTabItem.Equals(m_calculationsTab))
			{
				// Every function-library item and insert button on the calculations tab follows
				// whether the calculation editor currently has edit focus.
				for (int i = 0; i < m_functionLibraryMdx.Items.Count; i++)
					m_functionLibraryMdx.Items[i].Enabled = m_calculationControl.HasEditFocus;
            
				for (int i = 0; i < m_functionLibraryVb.Items.Count; i++)
					m_functionLibraryVb.Items[i].Enabled = m_calculationControl.HasEditFocus;

				m_buttonFunctionInsert.Enabled = m_calculationControl.HasEditFocus;
				m_buttonFieldInsert.Enabled = m_calculationControl.HasEditFocus;
				m_buttonMetadataInsert.Enabled = m_calculationControl.HasEditFocus;
			}
			else if (m_ribbonControl.SelectedRibbonTabItem.Equals(m_formattingTab))
			{
				// The formatting tab is refreshed only when a query document exists. Insert-field
				// and delete-element start disabled and are enabled only for particular selection
				// types.
				if (m_dockingControl.QueryDocument != null)
				{
					m_btnInsertField.Enabled = false;
					m_btnDeleteElement.Enabled = false;

					// The GARDERIX and I4XL containers hide the elements bar entirely. Any other
					// container instead disables it when the first selection is a header/footer
					// layout table.
					if(Investigator.Application == Investigator.ContainerApplication.GARDERIX || Investigator.Application == Investigator.ContainerApplication.I4XL)
						m_elementsBar.Visible = false;
					else if (m_dockingControl.DocView.Selections.Count > 0 && m_dockingControl.DocView.Selections.GetByIndex(0) is HFLayoutTable)
						m_elementsBar.Enabled = false;
					else
					{
						m_elementsBar.Enabled = true;
						if (m_dockingControl.DocView.SelectedElement != null)
						{
							// These are exact type comparisons, so a subclass of LayoutTable,
							// DocText or DocImage does not enable delete. The layout-table tab
							// further down uses "is" instead, which does accept subclasses.
							if (m_dockingControl.DocView.Selections.GetByIndex(0).GetType() == typeof(LayoutTable) ||
								m_dockingControl.DocView.Selections.GetByIndex(0).GetType() == typeof(DocText) ||
								m_dockingControl.DocView.Selections.GetByIndex(0).GetType() == typeof(DocImage))
							{
								m_btnDeleteElement.Enabled = true;
							}
							else
							{
								m_btnDeleteElement.Enabled = false;
							}

							if (m_dockingControl.DocView.Selections.GetByIndex(0).GetType() == typeof(DocText))
							{
								m_btnInsertField.Enabled = true;
							}
						}
					}

					// The style gallery is rebuilt once after the refresh flag is set, and the
					// flag is cleared so later passes reuse it.
					if (m_refreshStyleGallery) 
					{
						InitializeFormatStyleGallery();
						m_refreshStyleGallery = false;
					}

					// The gallery item whose Name equals the selected style's name is checked and
					// all others are unchecked. Each sub-item is cast to ButtonItem, so the
					// gallery must hold only button items.
					if (m_dockingControl.DocView.SelectedElement == null) 
					{
						m_formatStyles.Enabled = false;
					} 
					else 
					{	
						m_formatStyles.Enabled = true;
						for (int i = 0; i < m_formatStylesGallery.SubItems.Count; i++)
						{
							if (m_formatStylesGallery.SubItems[i].Name == m_dockingControl.DocView.SelectedElement.SelectedStyle.Name) 
							{
								((ButtonItem)m_formatStylesGallery.SubItems[i]).Checked = true;
							} 
							else 
							{
								((ButtonItem)m_formatStylesGallery.SubItems[i]).Checked = false;
							}
						}
					}


					// Margins are compared to preset values in millimetres, since they are divided
					// by 10 and shown in cm. Top and bottom must both be exactly 25.4. Left and
					// right select the preset: 25.4 is normal, 12.7 narrow, 19.1 moderate and 50.8
					// wide. Any other combination falls through to the custom item.
					m_pageLayoutLandscape.Checked = m_dockingControl.QueryDocument.Section.Paper.Landscape;
					m_pageLayoutPortrait.Checked = !m_dockingControl.QueryDocument.Section.Paper.Landscape;
					if ((m_dockingControl.QueryDocument.Section.Paper.TopMargin == 25.4f && m_dockingControl.QueryDocument.Section.Paper.BottomMargin == 25.4f && m_dockingControl.QueryDocument.Section.Paper.LeftMargin == 25.4f && m_dockingControl.QueryDocument.Section.Paper.RightMargin == 25.4f))
					{
						m_marginsNormal.Checked = true;
						m_marginsModerate.Checked = false;
						m_marginsNarrow.Checked = false;
						m_marginsWide.Checked = false;
						m_marginsLastCustom.Visible = false;
					}
					else if ((m_dockingControl.QueryDocument.Section.Paper.TopMargin == 25.4f && m_dockingControl.QueryDocument.Section.Paper.BottomMargin == 25.4f && m_dockingControl.QueryDocument.Section.Paper.LeftMargin == 12.7f && m_dockingControl.QueryDocument.Section.Paper.RightMargin == 12.7f))
					{
						m_marginsNormal.Checked = false;
						m_marginsModerate.Checked = false;
						m_marginsNarrow.Checked = true;
						m_marginsWide.Checked = false;
						m_marginsLastCustom.Visible = false;
					}
					else if ((m_dockingControl.QueryDocument.Section.Paper.TopMargin == 25.4f && m_dockingControl.QueryDocument.Section.Paper.BottomMargin == 25.4f && m_dockingControl.QueryDocument.Section.Paper.LeftMargin == 19.1f && m_dockingControl.QueryDocument.Section.Paper.RightMargin == 19.1f))
					{
						m_marginsNormal.Checked = false;
						m_marginsModerate.Checked = true;
						m_marginsNarrow.Checked = false;
						m_marginsWide.Checked = false;
						m_marginsLastCustom.Visible = false;
					}
					else if ((m_dockingControl.QueryDocument.Section.Paper.TopMargin == 25.4f && m_dockingControl.QueryDocument.Section.Paper.BottomMargin == 25.4f && m_dockingControl.QueryDocument.Section.Paper.LeftMargin == 50.8f && m_dockingControl.QueryDocument.Section.Paper.RightMargin == 50.8f))
					{
						m_marginsNormal.Checked = false;
						m_marginsModerate.Checked = false;
						m_marginsNarrow.Checked = false;
						m_marginsWide.Checked = true;
						m_marginsLastCustom.Visible = false;
					}
					else
					{
						m_marginsNormal.Checked = false;
						m_marginsModerate.Checked = false;
						m_marginsNarrow.Checked = false;
						m_marginsWide.Checked = false;
						m_marginsLastCustom.Visible = true;
						m_marginsLastCustom.Checked = true;
						// The custom item shows the four margins in DotNetBar markup, with labels
						// from localized strings looked up by id. For example, a 20 mm top margin
						// becomes 20 / 10 formatted with "#.00", giving "2.00cm". A 5 mm margin
						// gives ".50cm" because "#" drops the leading zero.
						m_marginsLastCustom.Text = "<b>" + NLS.GetString(229) + "</b><br/><span width='50'>" + NLS.GetString(217) + ":</span><span width='50'>" +(m_dockingControl.QueryDocument.Section.Paper.TopMargin / 10).ToString("#.00")  + "cm</span><span width='50'>" + NLS.GetString(218) + ":</span><span width='50'>" + (m_dockingControl.QueryDocument.Section.Paper.BottomMargin / 10).ToString("#.00") + "cm</span><br/><span width='50'>" + NLS.GetString(230) + ":</span><span width='50'>" + (m_dockingControl.QueryDocument.Section.Paper.LeftMargin / 10).ToString("#.00") + "cm</span><span width='50'>" + NLS.GetString(231) + ":</span><span width='50'>" +  (m_dockingControl.QueryDocument.Section.Paper.RightMargin / 10).ToString("#.00") + "cm</span>";
					}

					// All paper-size items are unchecked first. A paper name outside the five
					// listed cases leaves every item unchecked.
					m_paperSizeA4.Checked = false;
					m_paperSizeA5.Checked = false;
					m_paperSizeLetter.Checked = false;
					m_paperSizeLegal.Checked = false;
					m_paperSizeExecutive.Checked = false;

					switch (m_dockingControl.QueryDocument.Section.Paper.PaperName)
					{
						case "A4":
							m_paperSizeA4.Checked = true;
							break;
						case "A5":
							m_paperSizeA5.Checked = true;
							break;
						case "USLetter":
							m_paperSizeLetter.Checked = true;
							break;
						case "USLegal":
							m_paperSizeLegal.Checked = true;
							break;
						case "USExecutive":
							m_paperSizeExecutive.Checked = true;
							break;
					}

					// The table-align, font and paragraph bars are usable only while a document
					// element is selected.
					if (m_dockingControl.DocView.SelectedElement == null)
					{
						m_tableAlignBar.Enabled = false;
            
						m_fontRibbonBar.Enabled = false;
						m_paragraphRibbonBar.Enabled = false;
					}
					else
					{
						m_tableAlignBar.Enabled = true;
            
						m_fontRibbonBar.Enabled = true;
						m_paragraphRibbonBar.Enabled = true;
					}

					// The three justify buttons are cleared and then one is checked. Any alignment
					// other than Left or Center checks Right.
					m_justifyLeft.Checked = false;
					m_justifyCenter.Checked = false;
					m_justifyRight.Checked = false;

					if (m_dockingControl.DocView.SelectedElement != null)
					{
						m_fontBold.Checked = m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.Bold;
						m_fontUnderline.Checked = m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.Underline;
						m_fontItalic.Checked = m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.Italic;

						if (m_dockingControl.DocView.SelectedElement.SelectedStyle.Align == CYNEZA.DocModel.HorizontalAlign.Left)
							m_justifyLeft.Checked = true;
						else if (m_dockingControl.DocView.SelectedElement.SelectedStyle.Align == CYNEZA.DocModel.HorizontalAlign.Center)
							m_justifyCenter.Checked = true;
						else
							m_justifyRight.Checked = true;
						
						// FindStringExact returns -1 when no item's text matches exactly. The size
						// is matched by its ToString text, so a non-integer size only matches if
						// the combo lists the same culture-formatted string.
						m_fontCombo.SelectedIndex = m_fontCombo.ComboBoxEx.FindStringExact(m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.Family); 
						m_fontSizeCombo.SelectedIndex = m_fontSizeCombo.ComboBoxEx.FindStringExact(m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.SizeInPoints.ToString());

						// The font-color button's bitmap is modified in place. Columns 0 to 15 and
						// rows 12 to 15 are painted with the foreground color, a 16-by-4 strip, so
						// the image has to be a Bitmap at least 16 pixels square or SetPixel
						// throws.
						Bitmap bitmap = (Bitmap)m_fontColor.Image;

						for (int i = 0; i < 16; i++)
						{
							for (int j = 12; j < 16; j++)
							{
								bitmap.SetPixel(i, j, m_dockingControl.DocView.SelectedElement.SelectedStyle.ForegroundColor);
							}
						}

						m_fontColor.Image = bitmap;
	
						// The background-color strip is smaller: columns 1 to 14 and rows 13 to
						// 14, painted with the style's background color.
						bitmap = (Bitmap)m_backgroundColor.Image;

						for (int i = 1; i < 15; i++)
						{
							for (int j = 13; j < 15; j++)
							{
								bitmap.SetPixel(i, j, m_dockingControl.DocView.SelectedElement.SelectedStyle.BackgroundColor);
							}
						}

						m_backgroundColor.Image = bitmap;

						// All border items are reset, and then each pattern is tested on its own.
						// Several can be checked at once: four solid width-1 borders check top,
						// bottom, left, right and all together.
						m_borderSingleTop.Checked = false;
						m_borderSingleBottom.Checked = false;
						m_borderSingleLeft.Checked = false;
						m_borderSingleRight.Checked = false;
						m_borderNone.Checked = false;
						m_borderSingleAll.Checked = false;
						m_borderDouble1.Checked = false;
						m_borderDouble2.Checked = false;
						m_borderDouble3.Checked = false;

						if (m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Style == CYNEZA.DocModel.BorderStyle.Solid && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Width == 1)
						{
							m_borderSingleTop.Checked = true;
						}

						if (m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Style == CYNEZA.DocModel.BorderStyle.Solid && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Width == 1)
						{
							m_borderSingleBottom.Checked = true;
						}

						if (m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderLeft.Style == CYNEZA.DocModel.BorderStyle.Solid && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderLeft.Width == 1)
						{
							m_borderSingleLeft.Checked = true;
						}

						if (m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderRight.Style == CYNEZA.DocModel.BorderStyle.Solid && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderRight.Width == 1)
						{
							m_borderSingleRight.Checked = true;
						}

						if (m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Style == CYNEZA.DocModel.BorderStyle.None && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Style == CYNEZA.DocModel.BorderStyle.None && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderLeft.Style == CYNEZA.DocModel.BorderStyle.None && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderRight.Style == CYNEZA.DocModel.BorderStyle.None)
						{
							m_borderNone.Checked = true;
						}

						if (m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Style == CYNEZA.DocModel.BorderStyle.Solid && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Style == CYNEZA.DocModel.BorderStyle.Solid && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderLeft.Style == CYNEZA.DocModel.BorderStyle.Solid && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderRight.Style == CYNEZA.DocModel.BorderStyle.Solid && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Width == 1 && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Width == 1 && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderLeft.Width == 1 && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderRight.Width == 1)
						{
							m_borderSingleAll.Checked = true;
						}

						// The double patterns always need both side borders set to None. The first
						// has no top border and a double bottom. The second has a solid width-1
						// top over a double bottom. The third has double borders on both top and
						// bottom.
						if (m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Style == CYNEZA.DocModel.BorderStyle.None && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Style == CYNEZA.DocModel.BorderStyle.Double && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderLeft.Style == CYNEZA.DocModel.BorderStyle.None && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderRight.Style == CYNEZA.DocModel.BorderStyle.None)
						{
							m_borderDouble1.Checked = true;
						}

						if (m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Style == CYNEZA.DocModel.BorderStyle.Solid && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Style == CYNEZA.DocModel.BorderStyle.Double && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderLeft.Style == CYNEZA.DocModel.BorderStyle.None && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderRight.Style == CYNEZA.DocModel.BorderStyle.None && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Width == 1)
						{
							m_borderDouble2.Checked = true;
						}

						if (m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Style == CYNEZA.DocModel.BorderStyle.Double && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Style == CYNEZA.DocModel.BorderStyle.Double && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderLeft.Style == CYNEZA.DocModel.BorderStyle.None && m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderRight.Style == CYNEZA.DocModel.BorderStyle.None)
						{
							m_borderDouble3.Checked = true;
						}

					}
					else
					{
						// With nothing selected, the font combos show Arial at size 11, while the
						// color strips and border items keep their previous state.
						m_fontCombo.SelectedIndex = m_fontCombo.ComboBoxEx.FindStringExact("Arial");
						m_fontSizeCombo.SelectedIndex = m_fontSizeCombo.ComboBoxEx.FindStringExact("11");
					}
				}
			}
			else if (m_ribbonControl.SelectedRibbonTabItem.Equals(m_layoutTableTab))
			{
				// The layout-table bar is enabled only when an element is selected and the first
				// selection is a LayoutTable or a subclass of it.
				m_layoutTableBar.Enabled = false;

				if (m_dockingControl.DocView.SelectedElement != null && m_dockingControl.DocView.Selections.GetByIndex(0) is LayoutTable)
				{
					m_layoutTableBar.Enabled = true;
				}
			}
			else if (m_ribbonControl.SelectedRibbonTabItem.Equals(m_tableTab))
			{
				if (m_dockingControl.DocView.SelectedElement != null)
				{
					m_tableAlignLeft.Checked = false;
					m_tableAlignCenter.Checked = false;
					m_tableAlignRight.Checked = false;
					// Only an element whose exact type is DocTable enables the table bars. Any
					// other selection, or no selection, disables all four.
					if (m_dockingControl.DocView.SelectedElement.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
					{
						m_tableAlignBar.Enabled = true;
						m_tableLayout.Enabled = true;
						m_tableStylesBar.Enabled = true;
						m_tableClearBar.Enabled = true;

						CYNEZA.DocModel.DocTable.DocTable dt = (CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.DocView.SelectedElement;
						if (dt.Style.Align == CYNEZA.DocModel.HorizontalAlign.Left)
						{
							m_tableAlignLeft.Checked = true;
						}
						else if (dt.Style.Align == CYNEZA.DocModel.HorizontalAlign.Center)
						{
							m_tableAlignCenter.Checked = true;
						}
						else if (dt.Style.Align == CYNEZA.DocModel.HorizontalAlign.Right)
						{
							m_tableAlignRight.Checked = true;
						}

						// The collapse-labels button borrows its image from the grouped or matrix
						// layout button, according to the table's CollapseRowLabels flag.
						if (dt.CollapseRowLabels)
						{
							m_collapseLabels.Image = this.m_layoutGrouped.Image;
						}
						else
						{
							m_collapseLabels.Image = this.m_layoutMatrix.Image;
						}

						m_pageBreakLevelChange.Checked = (dt.BreakOnLevelChange);

						// The first page-group item is checked only when PageBreakBlocks1 equals
						// exactly 1. Any other value unchecks it.
						if (dt.PageBreakBlocks1 == 1)
						{
							m_pageGroup1.Checked = true;
						}
						else
						{
							m_pageGroup1.Checked = false;
						}
					}
					else
					{
						m_tableAlignBar.Enabled = false;
						m_tableLayout.Enabled = false;
						m_tableStylesBar.Enabled = false;
						m_tableClearBar.Enabled = false;
					}
				}
				else
				{
					m_tableAlignBar.Enabled = false;
					m_tableLayout.Enabled = false;
					m_tableStylesBar.Enabled = false;
					m_tableClearBar.Enabled = false;
				}
			}

			// Undo and redo read the shared undo manager's state, but only when the feature is
			// enabled. Otherwise both stay disabled.
			if (m_features.UndoRedoEnabled)
			{
				m_buttonUndo.Enabled = CYNEZA.Common.Utils.UndoRedoManager.GetInstance().CanUndo;
				m_buttonRedo.Enabled = CYNEZA.Common.Utils.UndoRedoManager.GetInstance().CanRedo;
			}
			else
			{
				m_buttonUndo.Enabled = m_buttonRedo.Enabled = false;
			}

			// In print layout view, keyboard focus is moved to the document view on every pass.
			if (m_dockingControl.View == DockingControl.ViewType.PrintLayout)
				m_dockingControl.DocView.Focus();

			// The status image switches to the error icon when the current document has at least
			// one recorded error, and back to the OK icon otherwise.
			if (m_investigator != null && m_dockingControl.DocView.Document != null && m_dockingControl.DocView.Document.ErrorCollection != null && m_dockingControl.DocView.Document.ErrorCollection.Count > 0)
				m_investigatorStatus.Image = m_imageListStatusBar.Images["InvestigatorError"];
			else
				m_investigatorStatus.Image = m_imageListStatusBar.Images["InvestigatorOK"];

            m_gridInfo.Text = m_dockingControl.GridControl.Information;

            // MDX mode runs after the tab branches and overrides them. Auto-execute is unchecked
            // and disabled, manual execute is enabled, axis, sort and calculation controls are
            // disabled, and the axis bars are unchecked. Plug-in items are refreshed only outside
            // MDX mode.
            if (m_dockingControl.MdxMode == true)
            {
                m_autoExecuteCheckbox.Checked = false;
                m_autoExecuteCheckbox.Enabled = false;
                m_buttonExecute.Enabled = true;

                m_axisOptionsRibbonBar.Enabled = false;
                m_sortRibbonBar.Enabled = false;
                
                m_calculationsTab.Enabled = false;

                m_axisBarsFilter.Checked = false;
                m_axisBarsRowColumn.Checked = false;
                m_axisBars.Enabled = false;

                m_rowAxisRadio.Enabled = false;
                m_columnAxisRadio.Enabled = false;
                m_cbNonEmpty.Enabled = false;

            }
            else
            {
                //Plug-in menu updates
                UpdatePluginMenuItems();
            }

        }
        #endregion

	}
}
