/*
 * Handles the ribbon commands that start, open, save and reopen queries, and the ones that change
 * page layout and text style in the printable document. Files ending in .igq are loaded into the
 * docking control's query document, and the investigator is taken from that document's table. Any
 * other file is read as XML whose root's child elements name the investigator type to build. After
 * a file opens, the query runs, and if an axis that has a saved spec returns nothing, a message is
 * added to the document's error list; the recent-file list and current file name are then updated.
 * The layout and style handlers change the paper or the selected element's style, mark the
 * document modified, set NeedMeasure and call UpdateMenuItems.
 */
using System;
using CYNEZA.Olap.Mdx2;
using CYNEZA.Olap;
using CYNEZA.Olap.Tools;
using System.Xml;
using System.Windows.Forms;
using System.Collections;
using System.Threading;


namespace CYNEZA.Olap.UI
{
	internal partial class InvestigatorDialog2007 : DevComponents.DotNetBar.Office2007RibbonForm
	{
		/// <summary>
		/// Pastes the prototype text of the function bound to the clicked button into the
		/// calculation control at its selection. Tag types are compared exactly, so a subclass of
		/// either type matches neither branch; a Tag of any other type does nothing, and the Tag
		/// must not be null because GetType is called on it.
		/// </summary>
		private void SelectFunctionClick(object sender, System.EventArgs e)
		{
			DevComponents.DotNetBar.ButtonItem button = (DevComponents.DotNetBar.ButtonItem)sender;
			if (button.Tag.GetType() == typeof(FunctionSpecification))
			{
				FunctionSpecification specification = (FunctionSpecification)button.Tag;
				m_calculationControl.SetSelectionText(specification.PastePrototype);
			}
			else if (button.Tag.GetType() == typeof(FunctionPrototype))
			{
				FunctionPrototype prototype = (FunctionPrototype) button.Tag;
				m_calculationControl.SetSelectionText(prototype.PastePrototypeString);
			}
		}

		/// <summary>
		/// One checkbox drives both the alias display in the calculation control and the docking
		/// control's spreadsheet mode, so the two stay in step.
		/// </summary>
		private void m_spreadsheetMode_CheckedChanged(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e)
		{
			m_calculationControl.ShowsAliases = m_spreadsheetMode.Checked;
			m_dockingControl.SpreadsheetMode = m_spreadsheetMode.Checked;
		}

		/// <summary>
		/// Starts an empty query. If the current query has unsaved changes, the user is first asked
		/// whether to save; after that, the cube, query, calculation and docking state are cleared
		/// and the culture indicator is reset to the thread culture.
		/// </summary>
		private void m_buttonNew_Click(object sender, System.EventArgs e)
		{
			// A Cancel answer leaves the query as it is. Yes saves
			// first, asking for a path if the query has never been saved.
			if (m_investigator != null && m_investigator.IsModified)
			{
                System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(CYNEZA.Olap.Tools.NLS.GetString(411), CYNEZA.Olap.Tools.NLS.GetString(29), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (result == DialogResult.Cancel)
				{
					return;
				}
				if (result == DialogResult.Yes)
				{
					if (m_currentFileName != null && m_currentFileName.Length > 0)
					{
						this.SaveFile(m_currentFileName);
					}
					else
					{
						// This dialog filters to the .igx format only, even when the print layout
						// feature is on.
						SaveFileDialog saveFileDialog = new SaveFileDialog();
						saveFileDialog.FilterIndex = 1;
						saveFileDialog.Filter = "Elralia Query (*.igx)|*.igx" ;
						if (saveFileDialog.ShowDialog() == DialogResult.OK)
						{
							this.SaveFile(saveFileDialog.FileName);
						}
						else
						{
							// Cancelling the save dialog abandons New, so the unsaved query is
							// kept.
							return;
						}
					}
				}
			}
			// The controls are reset only if an investigator exists; the culture label, file name
			// and tab below are reset in every case.
			if (m_investigator != null)
			{
				m_investigator.Cube = null;
				m_investigator.Clear();
				m_calculationControl.Clear();
				m_dockingControl.Clear();
				m_dockingControl.View = DockingControl.ViewType.GridView;
			}
			// Shows the two-letter language in upper case, for example "EN" for an English
			// culture, while the Tag keeps the CultureInfo itself.
			m_currentCulture.Text = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.ToUpper();
			m_currentCulture.Tag = Thread.CurrentThread.CurrentCulture;
			// With no current file name, the next Save asks for a path instead of overwriting.
			m_currentFileName = null;
			this.m_homeTab.Checked = true;
			HideCalculationArea();
			this.UpdateMenuItems();
		}

		/// <summary>
		/// Both formats are offered, and a file is opened only when the dialog returns OK.
		/// </summary>
		private void m_buttonOpen_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			openFileDialog1.Filter = "Elralia Query Document (*.igq)|*.igq|Elralia Query (*.igx)|*.igx" ;
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				this.OpenFile(openFileDialog1.FileName);
			}
		}

		// opens a query file
		private void OpenFile(string fileName) 
		{
			// Loading, running and checking all happen before the recent list, title and ribbon
			// are updated, so an exception while loading propagates before any of those change.
			Cursor.Current = Cursors.WaitCursor;
			m_dockingControl.Clear();
			// The extension test is case-sensitive, so a name ending in ".IGQ" takes the XML
			// investigator branch.
			if (fileName.EndsWith(".igq"))
			{
				if (m_investigator != null)
				{
					m_investigator.Clear();
				}
				m_calculationControl.Clear();
				// Handlers stay detached while the investigator is replaced, and are hooked up
				// again only after both controls hold the new instance.
				UnHookEventHandlers();
				XmlDocument doc0 = new XmlDocument();
				doc0.Load(fileName);

				if (m_dockingControl.QueryDocument == null)
				{
					// The query document is created on the first .igq open and is reused after
					// that.
					m_dockingControl.CreateDocument();
				}
				m_dockingControl.QueryDocument.Load(doc0, true, false);
				// The investigator is not built here; it is the data set of the document's table
				// body. The body must therefore be a DocTable whose DataSet is an Investigator, or
				// the casts throw.
				m_investigator = (Investigator)((CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.QueryDocument.Section.Body).DataSet;
				m_investigator.UsePaging = true;
				// The chained assignment gives the calculation and docking controls the same
				// instance.
				m_calculationControl.Investigator = m_dockingControl.Investigator = m_investigator;

				// A saved query that carries override MDX brings up a warning and switches the
				// dialog into MDX mode.
				if (m_investigator.OverrideMdx != null)
				{
					System.Windows.Forms.MessageBox.Show(CYNEZA.Olap.Tools.NLS.GetString(552), CYNEZA.Olap.Tools.NLS.GetString(54), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					this.SetMdxMode();
				}
                HookUpEventHandlers();
                InitializeFunctionLibrary();
			}
			else
			{
				if (m_investigator != null)
				{
					m_investigator.Clear();
				}
				m_calculationControl.Clear();
				UnHookEventHandlers();

                XmlDocument doc = new XmlDocument();
                doc.Load(fileName);
                XmlElement root = doc.DocumentElement;

                // Each child element named after one of the two investigator types creates and
                // loads a new investigator, so if several match, the last one wins. If none match,
                // the cleared previous investigator stays in place.
                foreach (XmlElement node in root.ChildNodes)
		{
			if (node.Name == "CYNEZA.Olap.AdomdInvestigator")
			    {
				    m_investigator = new AdomdInvestigator();
				    // The dialog's document version is passed along with the element being loaded.
				    m_investigator.Load(node, m_documentVersion, false);
			    }
			    else if (node.Name == "CYNEZA.Olap.OdboInvestigator")
			    {
				    m_investigator = new OdboInvestigator();
				    m_investigator.Load(node, m_documentVersion, false);
			    }
                }
                m_calculationControl.Investigator = m_dockingControl.Investigator = m_investigator;
                HookUpEventHandlers();
                InitializeFunctionLibrary();
            }
            // The query runs before the checks below because they read the row and column counts
            // it fills into the grid.
            DoExecute();
			
			// An empty result is reported, not thrown: for example, RowCount 0 with three saved
			// row tuples adds the message, plus the formatted row MDX if the axis has any
			// dimensions.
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

			// SetRecentFile at the end repeats this move to the front and also trims the list to
			// ten.
			ArrayList recentFiles = CYNEZA.Olap.UI.InvestigatorOptions.GetInstance().RecentFiles;
			recentFiles.Insert(0, new RecentFile(fileName));
			// Walking backward from the end down to index 1 keeps removal indexes valid and skips
			// the new entry at 0, so only older entries with the same path are dropped.
			for (int i = recentFiles.Count - 1; i > 0; i--)
			{
				if (((RecentFile)recentFiles[i]).FilePath == fileName)
				{
					recentFiles.RemoveAt(i);
				}
			}
			if (fileName.EndsWith(".igq"))
			{
				// A query document restores the view, data scale and format string it stored; the
				// XML format only selects the Home tab.
				m_dockingControl.View = m_dockingControl.QueryDocument.InitialView;
				int scale = m_dockingControl.QueryDocument.Table.DataScale;
				// Scale 1000 selects combo entry 1, 1000000 selects entry 2, and any other value,
				// such as 1, selects entry 0.
				switch (scale)
				{
					case 1000:
						this.m_comboScale.SelectedIndex = 1; break;
					case 1000000:
						this.m_comboScale.SelectedIndex = 2; break;
					default:
						this.m_comboScale.SelectedIndex = 0; break;
				}
				// The stored format string goes to both the grid and the ribbon text box.
				this.m_tbFormatString.ControlText = m_dockingControl.GridControl.FormatString = m_dockingControl.QueryDocument.Table.FormatString;
			}
			else
			{
				this.m_homeTab.Checked = true;
			}
			HideCalculationArea();
			SetRecentFile(fileName);
			// The full path becomes both the window title and the current file name, so a later
			// Save writes back to this file.
			base.Text = m_currentFileName = fileName;
			UpdateMenuItems();
			Cursor.Current = Cursors.Default;

			//To ensure a repaint
			base.Width++;
		}

		/// <summary>
		/// Moves fileName to the front of the recent list held by the shared options instance,
		/// removes older entries with exactly the same path, and keeps at most ten. For example, a
		/// full list of ten that already holds the path grows to 11 and goes back to 10 when the
		/// duplicate is removed; a new path grows it to 11, and the trim below removes index 10.
		/// </summary>
		private void SetRecentFile(string fileName)
		{
			ArrayList recentFiles = CYNEZA.Olap.UI.InvestigatorOptions.GetInstance().RecentFiles;
			recentFiles.Insert(0, new RecentFile(fileName));
			for (int i = recentFiles.Count - 1; i > 0; i --)
			{
				if (((RecentFile)recentFiles[i]).FilePath == fileName)
				{
					recentFiles.RemoveAt(i);
				}
			}
			if (recentFiles.Count > 10)
			{
				// Removes from the tail, so every entry beyond index 9 goes and the newest ten
				// remain.
				for (int i = recentFiles.Count - 1; i >= 10; i--)
				{
					recentFiles.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Saves to the current file when one is known; otherwise it asks for a path, offering the
		/// .igq format only when the PrintLayout feature is on.
		/// </summary>
		private void m_buttonSave_Click(object sender, System.EventArgs e)
		{
			if (m_currentFileName != null && m_currentFileName.Length > 0)
			{
				this.SaveFile(m_currentFileName);
			}
			else
			{
				SaveFileDialog saveFileDialog1 = new SaveFileDialog();
				saveFileDialog1.FilterIndex = 1;
				if (this.m_features.PrintLayout)
				{
					saveFileDialog1.Filter = "Elralia Query Document (*.igq)|*.igq|Elralia Query (*.igx)|*.igx" ;
				}
				else
				{
					saveFileDialog1.Filter = "Elralia Query (*.igx)|*.igx" ;
				}
				if (saveFileDialog1.ShowDialog() == DialogResult.OK)
				{
					this.SaveFile(saveFileDialog1.FileName);
				}
			}
		}

		/// <summary>
		/// Always asks for a path, and the chosen file becomes the current file through SaveFile.
		/// </summary>
		private void m_buttonSaveAs_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog saveFileDialog1 = new SaveFileDialog();
			saveFileDialog1.FilterIndex = 1;
			if (this.m_features.PrintLayout)
			{
				saveFileDialog1.Filter = "Elralia Query Document (*.igq)|*.igq|Elralia Query (*.igx)|*.igx" ;
			}
			else
			{
				saveFileDialog1.Filter = "Elralia Query (*.igx)|*.igx" ;
			}
			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				this.SaveFile(saveFileDialog1.FileName);
			}
		}

		/// <summary>
		/// Chooses the format by extension, as OpenFile does. The .igq branch needs an existing
		/// query document and saves the whole document; any other name saves only the investigator
		/// in an XML wrapper.
		/// </summary>
		private void SaveFile(String fileName)
		{
			if (fileName.EndsWith(".igq"))
			{
				// The current view is stored so that OpenFile can restore it.
				m_dockingControl.QueryDocument.InitialView = m_dockingControl.View;
				// The name is the path without its last four characters, so "C:\q\sales.igq"
				// becomes "C:\q\sales".
				m_dockingControl.QueryDocument.Name = fileName.Substring(0, fileName.Length - 4);

				Cursor.Current = Cursors.WaitCursor;
				XmlDocument doc0 = new XmlDocument();
				m_dockingControl.QueryDocument.Save(doc0);
				doc0.Save(fileName);
                    
				// Both the investigator and the document are marked unmodified, so New no longer
				// prompts to save.
				m_investigator.IsModified = m_dockingControl.QueryDocument.IsModified = false;
				Cursor.Current = Cursors.Default;
			}
			else
			{
				Cursor.Current = Cursors.WaitCursor;
				XmlDocument doc = new XmlDocument();
				// Builds the layout that OpenFile's XML branch reads back: a declaration, then an
				// ElraliaQuery root carrying documentVersion, into which the investigator writes
				// its own element.
				XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
				// With doc.LastChild still null, InsertAfter puts the declaration first; the next
				// call then puts the root after it.
				doc.InsertAfter(xmldecl, doc.LastChild);
				XmlElement elem = doc.CreateElement("ElraliaQuery");
				elem.SetAttribute("documentVersion", this.m_documentVersion);
				doc.InsertAfter(elem, doc.LastChild);

				m_investigator.Save(elem);
				doc.Save(fileName);
				m_investigator.IsModified = false;
				Cursor.Current = Cursors.Default;
			}
			// After either format is saved, the path moves to the front of the recent list and
			// becomes the current file, so a Save As target is used by later Saves.
			SetRecentFile(fileName);
			m_currentFileName = fileName;
			UpdateMenuItems();
		}

		/// <summary>
		/// Maps the six recent-file buttons to list positions 0 to 5 and opens that path. The
		/// position must exist in the list; any other sender opens nothing.
		/// </summary>
		private void RecentFileClick(object sender, System.EventArgs e)
		{
			DevComponents.DotNetBar.ButtonItem button = (DevComponents.DotNetBar.ButtonItem)sender;
			ArrayList recentFiles = CYNEZA.Olap.UI.InvestigatorOptions.GetInstance().RecentFiles;
			RecentFile selectedRecentFile = null;
			if (button.Equals(m_recentFile1))
			{
				selectedRecentFile = (RecentFile) recentFiles[0];
			}
			else if (button.Equals(m_recentFile2))
			{
				selectedRecentFile = (RecentFile) recentFiles[1];
			}
			else if (button.Equals(m_recentFile3))
			{
				selectedRecentFile = (RecentFile) recentFiles[2];
			}
			else if (button.Equals(m_recentFile4))
			{
				selectedRecentFile = (RecentFile) recentFiles[3];
			}
			else if (button.Equals(m_recentFile5))
			{
				selectedRecentFile = (RecentFile) recentFiles[4];
			}
			else if (button.Equals(m_recentFile6))
			{
				selectedRecentFile = (RecentFile) recentFiles[5];
			}
			if (selectedRecentFile != null)
			{
				this.OpenFile(selectedRecentFile.FilePath);
			}
		}

		/// <summary>
		/// NonEmpty is applied to whichever axis the radio button selects, and is skipped while
		/// m_isUndo is set, so a checkbox change made during undo does not write to the axis.
		/// </summary>
		private void m_cbNonEmpty_CheckedChanged(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e)
		{
			SelectionAxis selAxis;
			if (m_columnAxisRadio.Checked)
			{
				selAxis = m_investigator.ColumnAxis;
			}
			else
			{
				selAxis = m_investigator.RowAxis;
			}
			if (!m_isUndo)
			{
				selAxis.NonEmpty = m_cbNonEmpty.Checked;
			}
		}

		private void m_buttonRedo_Click(object sender, System.EventArgs e)
		{
			Redo();
		}

		private void m_buttonUndo_Click(object sender, System.EventArgs e)
		{
			Undo();
		}

		/// <summary>
		/// The dialog launcher shows the task pane of the axis chosen by the radio buttons and
		/// hides the other one.
		/// </summary>
		private void m_axisOptionsRibbonBar_LaunchDialog(object sender, System.EventArgs e)
		{
			if (m_rowAxisRadio.Checked)
			{
				m_dockingControl.ColumnAxisTaskPane.Visible = false;
				m_dockingControl.RowAxisTaskPane.Visible = true;
			}
			else
			{
				m_dockingControl.RowAxisTaskPane.Visible = false;
				m_dockingControl.ColumnAxisTaskPane.Visible = true;
			}
		}

		/// <summary>
		/// The combo's selected index becomes the tuple index of the row axis when the row radio is
		/// checked, and of the column axis otherwise.
		/// </summary>
		private void m_tupleCombo_Click(object sender, System.EventArgs e)
		{
			DevComponents.DotNetBar.ComboBoxItem selCombo = (DevComponents.DotNetBar.ComboBoxItem)sender;
			if (m_rowAxisRadio.Checked)
			{
				m_investigator.RowAxis.TupleIndex = selCombo.SelectedIndex;
			}
			else
			{
				m_investigator.ColumnAxis.TupleIndex = selCombo.SelectedIndex;
			}
		}

		private void m_buttonFunctionInsert_Click(object sender, System.EventArgs e)
		{
			m_calculationControl.ShowInsertFunctionDialog();
		}

        private void m_helpButton_Click(object sender, System.EventArgs e)
        {
            string path = System.Windows.Forms.Application.ExecutablePath;
            // Keeps the executable's directory with its trailing backslash, so "C:\App\x.exe"
            // becomes "C:\App\".
            path = path.Substring(0, path.LastIndexOf("\\") + 1);

            if (path == null)
            {
                CYNEZA.Common.Utils.Logger.LogError(new Exception("InvestigatorDialog2007::m_helpButton_Click - FunctionSpecifications path is not set")
                                                    , CYNEZA.Common.Utils.CYNEZALogLevel.Error);
                return;
            }

            // The help file is named after the NLS culture, so "en" opens Investigator_en.chm in
            // the executable's directory.
            String language = CYNEZA.Olap.Tools.NLS.Culture.TwoLetterISOLanguageName;
            System.Windows.Forms.Help.ShowHelp(this, path + "Investigator_" + language + ".chm");
        }

		/// <summary>
		/// Acts only when the paper is landscape: width and height are swapped, so 297 by 210
		/// becomes 210 by 297, and the flag and both ribbon checks are updated together.
		/// </summary>
		private void m_pageLayoutPortrait_Click(object sender, System.EventArgs e)
		{
			if (m_dockingControl.QueryDocument.Section.Paper.Landscape)
			{
				float height = m_dockingControl.QueryDocument.Section.Paper.Height;
				float width = m_dockingControl.QueryDocument.Section.Paper.Width;
				m_dockingControl.QueryDocument.Section.Paper.Width = height;
				m_dockingControl.QueryDocument.Section.Paper.Height = width;
				this.m_pageLayoutLandscape.Checked = m_dockingControl.QueryDocument.Section.Paper.Landscape = false;
				this.m_pageLayoutPortrait.Checked = true;
				m_dockingControl.QueryDocument.IsModified = true;
				m_dockingControl.QueryDocument.Section.NeedMeasure = true;
				this.UpdateMenuItems();
			}
		}

		/// <summary>
		/// The mirror of the portrait handler; it swaps the dimensions only when the paper is
		/// currently portrait, so repeated clicks change nothing.
		/// </summary>
		private void m_pageLayoutLandscape_Click(object sender, System.EventArgs e)
		{
			if (!m_dockingControl.QueryDocument.Section.Paper.Landscape)
			{
				float height = m_dockingControl.QueryDocument.Section.Paper.Height;
				float width = m_dockingControl.QueryDocument.Section.Paper.Width;
				m_dockingControl.QueryDocument.Section.Paper.Width = height;
				m_dockingControl.QueryDocument.Section.Paper.Height = width;
				this.m_pageLayoutLandscape.Checked = m_dockingControl.QueryDocument.Section.Paper.Landscape = true;
				this.m_pageLayoutPortrait.Checked = false;
				m_dockingControl.QueryDocument.IsModified = true;
				m_dockingControl.QueryDocument.Section.NeedMeasure = true;
				this.UpdateMenuItems();
			}
		}

		private void m_marginsLastCustom_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Sets all four margins to 25.4.
		/// </summary>
		private void m_marginsNormal_Click(object sender, System.EventArgs e)
		{
			m_dockingControl.QueryDocument.Section.Paper.TopMargin =
				m_dockingControl.QueryDocument.Section.Paper.BottomMargin =
				m_dockingControl.QueryDocument.Section.Paper.LeftMargin =
				m_dockingControl.QueryDocument.Section.Paper.RightMargin = 25.4f;
			m_dockingControl.QueryDocument.IsModified = true;
			m_dockingControl.QueryDocument.Section.NeedMeasure = true;
			this.UpdateMenuItems();
		}

		/// <summary>
		/// Keeps top and bottom at 25.4 and halves the side margins to 12.7.
		/// </summary>
		private void m_marginsNarrow_Click(object sender, System.EventArgs e)
		{
			m_dockingControl.QueryDocument.Section.Paper.TopMargin =
				m_dockingControl.QueryDocument.Section.Paper.BottomMargin = 25.4f;
			m_dockingControl.QueryDocument.Section.Paper.LeftMargin =
				m_dockingControl.QueryDocument.Section.Paper.RightMargin = 12.7f;

			m_dockingControl.QueryDocument.IsModified = true;
			m_dockingControl.QueryDocument.Section.NeedMeasure = true;
			this.UpdateMenuItems();
		}

		/// <summary>
		/// Keeps top and bottom at 25.4 and sets the sides to 19.1, between narrow and normal.
		/// </summary>
		private void m_marginsModerate_Click(object sender, System.EventArgs e)
		{
			m_dockingControl.QueryDocument.Section.Paper.TopMargin =
				m_dockingControl.QueryDocument.Section.Paper.BottomMargin = 25.4f;
			m_dockingControl.QueryDocument.Section.Paper.LeftMargin =
				m_dockingControl.QueryDocument.Section.Paper.RightMargin = 19.1f;

			m_dockingControl.QueryDocument.IsModified = true;
			m_dockingControl.QueryDocument.Section.NeedMeasure = true;
			this.UpdateMenuItems();
		}

		/// <summary>
		/// Keeps top and bottom at 25.4 and doubles the side margins to 50.8.
		/// </summary>
		private void m_marginsWide_Click(object sender, System.EventArgs e)
		{
			m_dockingControl.QueryDocument.Section.Paper.TopMargin =
				m_dockingControl.QueryDocument.Section.Paper.BottomMargin = 25.4f;

			m_dockingControl.QueryDocument.Section.Paper.LeftMargin =
				m_dockingControl.QueryDocument.Section.Paper.RightMargin = 50.8f;

			m_dockingControl.QueryDocument.IsModified = true;
			m_dockingControl.QueryDocument.Section.NeedMeasure = true;
			this.UpdateMenuItems();
		}

		/// <summary>
		/// The dialog edits the section's paper object, and the document is marked modified
		/// whatever the dialog returns.
		/// </summary>
		private void m_marginsCustom_Click(object sender, System.EventArgs e)
		{
			PageSetupDialog dialog = new PageSetupDialog();
			dialog.Paper = m_dockingControl.QueryDocument.Section.Paper;
			dialog.ShowDialog();
			m_dockingControl.QueryDocument.IsModified = true;
			m_dockingControl.QueryDocument.Section.NeedMeasure = true;
			this.UpdateMenuItems();
		}

		/// <summary>
		/// Each fixed paper size is set on the section's paper, followed by the same modified,
		/// NeedMeasure and menu refresh steps used throughout.
		/// </summary>
		private void m_paperSizeLetter_Click(object sender, System.EventArgs e)
		{
			m_dockingControl.QueryDocument.Section.Paper.PaperSize = CYNEZA.DocModel.PaperSizes.USLetter;
			m_dockingControl.QueryDocument.IsModified = true;
			m_dockingControl.QueryDocument.Section.NeedMeasure = true;
			m_dockingControl.QueryDocument.PaperResize = false;
			this.UpdateMenuItems();
		}

		private void m_paperSizeLegal_Click(object sender, System.EventArgs e)
		{
			m_dockingControl.QueryDocument.Section.Paper.PaperSize = CYNEZA.DocModel.PaperSizes.USLegal;
			m_dockingControl.QueryDocument.IsModified = true;
			m_dockingControl.QueryDocument.Section.NeedMeasure = true;
			m_dockingControl.QueryDocument.PaperResize = false;
			this.UpdateMenuItems();
		}

		private void m_paperSizeExecutive_Click(object sender, System.EventArgs e)
		{
			m_dockingControl.QueryDocument.Section.Paper.PaperSize = CYNEZA.DocModel.PaperSizes.USExecutive;
			m_dockingControl.QueryDocument.IsModified = true;
			m_dockingControl.QueryDocument.Section.NeedMeasure = true;
			m_dockingControl.QueryDocument.PaperResize = false;
			this.UpdateMenuItems();
		}

		private void m_paperSizeA4_Click(object sender, System.EventArgs e)
		{
			m_dockingControl.QueryDocument.Section.Paper.PaperSize = CYNEZA.DocModel.PaperSizes.A4;
			m_dockingControl.QueryDocument.IsModified = true;
			m_dockingControl.QueryDocument.Section.NeedMeasure = true;
			this.UpdateMenuItems();
		}

		private void m_paperSizeA5_Click(object sender, System.EventArgs e)
		{
			m_dockingControl.QueryDocument.Section.Paper.PaperSize = CYNEZA.DocModel.PaperSizes.A5;
			m_dockingControl.QueryDocument.IsModified = true;
			m_dockingControl.QueryDocument.Section.NeedMeasure = true;
			m_dockingControl.QueryDocument.PaperResize = false;
			this.UpdateMenuItems();
		}

		/// <summary>
		/// Like the custom margins handler, this marks the document modified whatever the dialog
		/// returns, and also clears PaperResize.
		/// </summary>
		private void m_paperSizesMore_Click(object sender, System.EventArgs e)
		{
			PageSetupDialog dialog = new PageSetupDialog();
			dialog.Paper = m_dockingControl.QueryDocument.Section.Paper;
			dialog.ShowDialog();
			m_dockingControl.QueryDocument.PaperResize = false;
			m_dockingControl.QueryDocument.IsModified = true;
			m_dockingControl.QueryDocument.Section.NeedMeasure = true;
			this.UpdateMenuItems();
		}

		/// <summary>
		/// Toggles the button and then rebuilds the font. Turning bold on applies SetBold to the
		/// current font; turning it off resets to regular and reapplies the italic and underline
		/// read beforehand, so bold italic becomes plain italic.
		/// </summary>
		private void m_fontBold_Click(object sender, System.EventArgs e)
		{
			if (m_dockingControl.DocView.SelectedElement != null)
			{
				this.m_fontBold.Checked = !this.m_fontBold.Checked;
				bool isItalic  = m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.Italic;
				bool isUnderline = m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.Underline;

				if (this.m_fontBold.Checked)
				{
					m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor = CYNEZA.DocModel.DocFont.SetBold(m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor);
				}
				else
				{
					m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor = CYNEZA.DocModel.DocFont.SetRegular(m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor);
					if (isItalic)
					{
						m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor = CYNEZA.DocModel.DocFont.SetItalic(m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor);
					}
					if (isUnderline)
					{
						m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor = CYNEZA.DocModel.DocFont.SetUnderline(m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor);
					}
				}
				m_dockingControl.QueryDocument.IsModified = true;
				m_dockingControl.QueryDocument.Section.NeedMeasure = true;
				this.UpdateMenuItems();
			}
		}

		/// <summary>
		/// Same scheme as bold: unchecking resets the font to regular and then reapplies the bold
		/// and underline captured before the reset.
		/// </summary>
		private void m_fontItalic_Click(object sender, System.EventArgs e)
		{
			if (m_dockingControl.DocView.SelectedElement != null)
			{
				this.m_fontItalic.Checked = !this.m_fontItalic.Checked;
				bool isBold = m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.Bold;
				bool isUnderline = m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.Underline;

				if (this.m_fontItalic.Checked)
				{
					m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor = CYNEZA.DocModel.DocFont.SetItalic(m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor);
				}
				else
				{
					m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor = CYNEZA.DocModel.DocFont.SetRegular(m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor);
					if (isBold)
					{
						m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor = CYNEZA.DocModel.DocFont.SetBold(m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor);
					}
					if (isUnderline)
					{
						m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor = CYNEZA.DocModel.DocFont.SetUnderline(m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor);
					}
				}
				m_dockingControl.QueryDocument.IsModified = true;
				m_dockingControl.QueryDocument.Section.NeedMeasure = true;
				this.UpdateMenuItems();
			}
		}

		/// <summary>
		/// Same scheme as bold: unchecking resets the font to regular and then reapplies the bold
		/// and italic captured before the reset.
		/// </summary>
		private void m_fontUnderline_Click(object sender, System.EventArgs e)
		{
			if (m_dockingControl.DocView.SelectedElement != null)
			{
				this.m_fontUnderline.Checked = !this.m_fontUnderline.Checked;
				bool isBold = m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.Bold;
				bool isItalic  = m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.Italic;

				if (this.m_fontUnderline.Checked)
				{
					m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor = CYNEZA.DocModel.DocFont.SetUnderline(m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor);
				}
				else
				{
					m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor = CYNEZA.DocModel.DocFont.SetRegular(m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor);
					if (isBold)
					{
						m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor = CYNEZA.DocModel.DocFont.SetBold(m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor);
					}
					if (isItalic)
					{
						m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor = CYNEZA.DocModel.DocFont.SetItalic(m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor);
					}
				}
				m_dockingControl.QueryDocument.IsModified = true;
				m_dockingControl.QueryDocument.Section.NeedMeasure = true;
				this.UpdateMenuItems();
			}
		}

		/// <summary>
		/// Takes the next entry in the size list, not the current size plus a step; with entries 8,
		/// 9, 10, 12 and 10 selected, the size becomes 12. The guard stops at the last entry.
		/// </summary>
		private void m_fontLarger_Click(object sender, System.EventArgs e)
		{
			if (m_dockingControl.DocView.SelectedElement != null && m_fontSizeCombo.SelectedIndex < m_fontSizeCombo.Items.Count - 1)
			{
				float size = float.Parse(m_fontSizeCombo.Items[m_fontSizeCombo.SelectedIndex + 1].ToString());
				m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.SizeInPoints = size;
				m_dockingControl.QueryDocument.IsModified = true;
				m_dockingControl.QueryDocument.Section.NeedMeasure = true;
				this.UpdateMenuItems();
			}
		}

		/// <summary>
		/// Takes the previous entry in the size list, so 10 becomes 9 in the list above; nothing
		/// happens when the first entry is selected.
		/// </summary>
		private void m_fontSmaller_Click(object sender, System.EventArgs e)
		{
			if (m_dockingControl.DocView.SelectedElement != null && m_fontSizeCombo.SelectedIndex > 0)
			{
				float size = float.Parse(m_fontSizeCombo.Items[m_fontSizeCombo.SelectedIndex - 1].ToString());
				m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.SizeInPoints = size;
				m_dockingControl.QueryDocument.IsModified = true;
				m_dockingControl.QueryDocument.Section.NeedMeasure = true;
				this.UpdateMenuItems();
			}
		}

		/// <summary>
		/// The family comes from the FontName of the selected ComboItem, and every part of the
		/// selection chain must be non-null.
		/// </summary>
		private void m_fontCombo_Click(object sender, System.EventArgs e)
		{
			if (m_dockingControl.DocView.SelectedElement != null && m_dockingControl.DocView.SelectedElement.SelectedStyle != null && m_fontCombo.SelectedItem != null)
			{
				m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.Family = ((DevComponents.Editors.ComboItem)m_fontCombo.SelectedItem).FontName;
				m_dockingControl.QueryDocument.IsModified = true;
				m_dockingControl.QueryDocument.Section.NeedMeasure = true;
				this.UpdateMenuItems();
			}
		}

		/// <summary>
		/// The selected item's text is parsed as a point size, so every entry must be numeric.
		/// </summary>
		private void m_fontSizeCombo_Click(object sender, System.EventArgs e)
		{
			if (m_dockingControl.DocView.SelectedElement != null && m_dockingControl.DocView.SelectedElement.SelectedStyle != null && m_fontSizeCombo.SelectedItem != null)
			{
				float size = float.Parse(m_fontSizeCombo.SelectedItem.ToString());
				m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.SizeInPoints = size;
				m_dockingControl.QueryDocument.IsModified = true;
				m_dockingControl.QueryDocument.Section.NeedMeasure = true;
				this.UpdateMenuItems();
			}
		}

		/// <summary>
		/// The colour is applied to the selected element's style; without a selection, nothing
		/// changes.
		/// </summary>
		private void m_fontColor_SelectedColorChanged(object sender, System.EventArgs e)
		{
			if (m_dockingControl.DocView.SelectedElement == null)
			{
				return;
			}
			m_dockingControl.DocView.SelectedElement.SelectedStyle.ForegroundColor = m_fontColor.SelectedColor;
			m_dockingControl.QueryDocument.IsModified = true;
			m_dockingControl.QueryDocument.Section.NeedMeasure = true;
			this.UpdateMenuItems();
		}

		/// <summary>
		/// The three alignment handlers differ only in the HorizontalAlign value written to the
		/// selected style.
		/// </summary>
		private void m_justifyLeft_Click(object sender, System.EventArgs e)
		{
			if (m_dockingControl != null && m_dockingControl.DocView.SelectedElement != null)
			{
				m_dockingControl.DocView.SelectedElement.SelectedStyle.Align = CYNEZA.DocModel.HorizontalAlign.Left;
				m_dockingControl.QueryDocument.IsModified = true;
				m_dockingControl.QueryDocument.Section.NeedMeasure = true;
				this.UpdateMenuItems();
			}
		}

		private void m_justifyCenter_Click(object sender, System.EventArgs e)
		{
			if (m_dockingControl != null && m_dockingControl.DocView.SelectedElement != null)
			{
				m_dockingControl.DocView.SelectedElement.SelectedStyle.Align = CYNEZA.DocModel.HorizontalAlign.Center;
				m_dockingControl.QueryDocument.IsModified = true;
				m_dockingControl.QueryDocument.Section.NeedMeasure = true;
				this.UpdateMenuItems();
			}
		}

		private void m_justifyRight_Click(object sender, System.EventArgs e)
		{
			if (m_dockingControl != null && m_dockingControl.DocView.SelectedElement != null)
			{
				m_dockingControl.DocView.SelectedElement.SelectedStyle.Align = CYNEZA.DocModel.HorizontalAlign.Right;
				m_dockingControl.QueryDocument.IsModified = true;
				m_dockingControl.QueryDocument.Section.NeedMeasure = true;
				this.UpdateMenuItems();
			}
		}

		/// <summary>
		/// Steps the left indent down: values at or below 0.5 go to 0, values up to 5 go to 0.5,
		/// and larger values drop by 5, so 12 becomes 7, then 2, then 0.5, then 0.
		/// </summary>
		private void m_indentLeft_Click(object sender, System.EventArgs e)
		{
			if (m_dockingControl.DocView.SelectedElement == null)
			{
				return;
			}
			float indent = m_dockingControl.DocView.SelectedElement.SelectedStyle.LeftMargin;
			if (indent <= 0.5f)
			{
				indent = 0;
			}
			else if (indent <= 5f)
			{
				indent = 0.5f;
			}
			else
			{
				indent -= 5;
			}
			m_dockingControl.DocView.SelectedElement.SelectedStyle.LeftMargin = indent;
			m_dockingControl.QueryDocument.IsModified = true;
			m_dockingControl.QueryDocument.Section.NeedMeasure = true;
			this.UpdateMenuItems();
		}

	}
}
