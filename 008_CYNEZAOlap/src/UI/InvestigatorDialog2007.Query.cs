/*
 * Handles the investigator form's query-side work: switching culture, the table and format style
 * galleries, the function library menus, running queries, undo and redo, choosing a cube, the
 * active axis and its tuple list, and sorting. Most handlers change state on m_investigator or one
 * of its axes, call DoExecute when auto-execute is on, and then call UpdateMenuItems to refresh
 * the ribbon. DoExecute acts only when the investigator reports NeedExecute. The m_isUndo flag,
 * set by Undo and Redo, tells DoExecute not to record a new undo state. SetCulture must save the
 * document before clearing the investigator and must detach event handlers before reloading, then
 * reattach them to the new instance.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using CYNEZA.Common.Utils;
using Microsoft.AnalysisServices.AdomdClient;
using Microsoft.AnalysisServices;
using DevComponents.DotNetBar.SuperGrid;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using CYNEZA.Olap;
using CYNEZA.Olap.Tools;
using CYNEZA.Olap.Mdx2;


namespace CYNEZA.Olap.UI
{
   internal partial class InvestigatorDialog2007 : DevComponents.DotNetBar.Office2007RibbonForm
   {
      /// <summary>
      /// Records the culture on the indicator first, so the choice is kept even with no open
      /// document; it then reloads the whole query document under the new culture and re-runs it.
      /// </summary>
      private void SetCulture(CultureInfo info)
      {
         Cursor.Current = Cursors.WaitCursor;

         m_currentCulture.Tag = info;
         // Shows the two-letter ISO code in upper case, for example "FR" for fr-FR.
         m_currentCulture.Text = info.TwoLetterISOLanguageName.ToUpper();

         // With no document only the indicator changes; OlapDataSource.Culture is left as it was.
         if(m_dockingControl.QueryDocument==null)
         {
            return;
         }

         // save a copy of the current document
         System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
         // The XML copy must be taken before Clear below, because after that it is the only record
         // of the query state.
         m_dockingControl.QueryDocument.Save(doc);

         // clear the investigator
         m_investigator.Clear();
         m_calculationControl.Clear();

         // Handlers are detached while the investigator is replaced and are attached again by
         // HookUpEventHandlers once the new instance is in place.
         UnHookEventHandlers();


         if (m_dockingControl.QueryDocument == null)
         {
            m_dockingControl.CreateDocument();
         }

         // The global culture is assigned before Load, so anything Load reads from
         // OlapDataSource.Culture sees the new value.
         CYNEZA.Olap.OlapDataSource.Culture = info;
         m_dockingControl.QueryDocument.Load(doc,true,false);
         // The reloaded document builds a new investigator, taken from the table in the section
         // body; the casts require that body to be a DocTable whose DataSet is an Investigator.
         m_investigator = (Investigator)((CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.QueryDocument.Section.Body).DataSet;

         // The chained assignment gives both controls the same new investigator instance.
         m_calculationControl.Investigator = m_dockingControl.Investigator = m_investigator;

         HookUpEventHandlers();

         // Re-runs the query, but only if the reloaded investigator has NeedExecute set.
         DoExecute();

         Cursor.Current = Cursors.Default;
      }

      private void manageCultures_Click(object sender, EventArgs e)
      {
         // The culture list is rebuilt after the dialog closes and the current culture is applied
         // again, which reloads the document even when nothing was changed.
         ManageCulturesDialog ctrl = new ManageCulturesDialog();
         ctrl.ShowDialog();

         PopulateCultures();

         SetCulture((CultureInfo)m_currentCulture.Tag);
      }

      /// <summary>
      /// Builds one gallery button per theme and layout pair, named "theme:layout" so that
      /// TableGalleryItem_Click can parse both indexes back out.
      /// </summary>
      private void InitializeLayoutGallery()
      {
         // Table Layouts
         m_tableStylesGallery.SubItems.Clear();

         // The first pass uses themes 0 to 6 for every layout and the second uses themes 7 onward,
         // so the first seven themes come first; with two layouts the order is 0:0 to 6:0, 0:1 to
         // 6:1, then 7:0 and up. There must be at least seven themes.
         for (int i = 0; i < TableLayout.Layouts.Count; i++)
         {
            for (int j = 0; j < 7; j++)
            {

               // The layout bitmap is fetched by the layout's key; the theme's SetImage result
               // becomes the button image.
               Bitmap layout = (Bitmap)m_imageListGallery.Images[TableLayout.Layouts.Keys[i]];

               layout = Theme.Themes.Values[j].SetImage(layout);

               // The single-string ButtonItem constructor sets the item Name, for example "8:2"
               // for theme 8 and layout 2.
               ButtonItem button = new ButtonItem(j.ToString() + ":" + i.ToString());
               button.Image = layout;
               button.Click += new EventHandler(TableGalleryItem_Click);
               m_tableStylesGallery.SubItems.Add(button);
            }
         }

         for (int i = 0; i < TableLayout.Layouts.Count; i++)
         {
            for (int j = 7; j < Theme.Themes.Count; j++)
            {


               Bitmap layout = (Bitmap)m_imageListGallery.Images[TableLayout.Layouts.Keys[i]];

               layout = Theme.Themes.Values[j].SetImage(layout);

               ButtonItem button = new ButtonItem(j.ToString() + ":" + i.ToString());
               button.Image = layout;
               button.Click += new EventHandler(TableGalleryItem_Click);
               m_tableStylesGallery.SubItems.Add(button);
            }
         }
      }

      private void InitializeFormatStyleGallery()
      {
         // Click handlers are detached from the old buttons before they are cleared, so the
         // discarded items keep no link to this form.
         for (int i = 0; i < m_formatStylesGallery.SubItems.Count; i++)
         {
            (m_formatStylesGallery.SubItems[i] as ButtonItem).Click -= FormatGalleryItem_Click;
         }
         m_formatStylesGallery.SubItems.Clear();

         CYNEZA.DocModel.StyleCollection styles;

         // The exact-type test means a subclass of DocTable falls through to the document-wide
         // styles.
         if (m_dockingControl.DocView.SelectedElement!=null 
            && m_dockingControl.DocView.SelectedElement.GetType() == typeof( CYNEZA.DocModel.DocTable.DocTable ) )
         {
            styles = ((CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.DocView.SelectedElement).TableStyles;
         }
         else
         {
            styles = m_dockingControl.DocView.Document.Styles;
         }

         for (int i = 0; i < styles.Count; i++)
         {
            CYNEZA.DocModel.Style style = styles.GetByIndex( i );

            // Styles meant for whole tables are left out; only non-table styles become format
            // buttons.
            if (style.StyleUsage == CYNEZA.DocModel.StyleUsage.Table)
               continue;

            Image image = CYNEZA.DocModel.Style.GetGalleryImage( style );

            // Table Formatting
            ButtonItem buttonItem = new ButtonItem(style.Name);
            buttonItem.Tooltip = style.Name;
            buttonItem.Image = image;
            buttonItem.Click += new EventHandler( FormatGalleryItem_Click );
            m_formatStylesGallery.SubItems.Add(buttonItem);
         }
         // Stretch is set to false and then to true, so the gallery sees a change even when it was
         // already stretched.
         m_formatStylesGallery.Stretch = false;
         m_formatStylesGallery.Stretch = true;
         m_formatStyles.Width = 325;
      }

      private void FormatGalleryItem_Click( object sender, EventArgs args )
      {
         ButtonItem button = (ButtonItem)sender;

         // The button Name is the style name; it is turned into an index in the query document's
         // style list, and that style is applied to the selected element.
         CYNEZA.DocModel.Style selectedStyle = m_dockingControl.QueryDocument.Styles.GetByIndex(
            m_dockingControl.QueryDocument.Styles.IndexOfKey( button.Name ));
         m_dockingControl.DocView.SelectedElement.SelectedStyle = selectedStyle;
      }

      private void TableGalleryItem_Click(object sender, EventArgs args)
      {
         // Unchecks every item before checking the clicked one, so only one gallery item is shown
         // as chosen.
         for (int i = 0; i < m_tableStylesGallery.SubItems.Count; i++)
         {
            (m_tableStylesGallery.SubItems[i] as ButtonItem).Checked = false;
         }
         ((ButtonItem)sender).Checked = true;
         string name = ((ButtonItem)sender).Name;
         // Parses the "theme:layout" name built by InitializeLayoutGallery; for example "8:2"
         // gives theme 8 and layout 2.
         string[] val = name.Split(':');
         int styleIndex = int.Parse(val[0] );
         int layoutIndex = int.Parse(val[1] );

         Theme theme = Theme.Themes.Values[styleIndex];
         TableLayout layout = TableLayout.Layouts.Values[layoutIndex];

         // The theme always goes to the query table's styles; the layout below is applied only
         // when the selected element is exactly a DocTable.
         theme.ApplyTheme(m_dockingControl.QueryDocument.Table.TableStyles);

         if (m_dockingControl.DocView.SelectedElement.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
         {
            layout.Apply((CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.DocView.SelectedElement);
         }

         m_dockingControl.QueryDocument.IsModified = true;

         // Marks the section for measuring again, so the new styling is laid out on the next pass.
         m_dockingControl.QueryDocument.Section.NeedMeasure = true;

         m_refreshStyleGallery = true;

         UpdateMenuItems();
      }

      private void DocView_SelectedElementChanged( object sender, EventArgs e )
      {
         UpdateMenuItems();
      }

      private void m_ribbonControl_SelectedRibbonTabChanged( object sender, EventArgs e )
      {
         // Choosing the calculations tab shows the calculation area; leaving it hides the area
         // only if that tab is visible.
         if (m_ribbonControl.SelectedRibbonTabItem.Equals(m_calculationsTab ) )
         {
            ShowCalculationArea();
         }
         else if (m_calculationsTab.Visible )
         {
            HideCalculationArea();
         }
         UpdateMenuItems();
      }

      private void m_dockingControl_SelectedTabChanged(object sender, EventArgs e)
      {
         // Print layout shows the formatting tabs and rebuilds the format gallery; the gallery is
         // built before the table is selected, so it reflects the earlier selection.
         if( m_dockingControl.View == DockingControl.ViewType.PrintLayout )
         {
            InitializeFormatStyleGallery();
            m_printLayoutTabGroup.Visible = true;
            m_formattingTab.Visible = true;
            m_dockingControl.DocView.Select(m_dockingControl.QueryDocument.Table);
            m_formattingTab.Select();
         }
         else
         {
            m_printLayoutTabGroup.Visible = false;
            m_formattingTab.Visible = false;
            m_homeTab.Select();
         }
      }

      private void m_calculationControl_EditFocusChanged(object sender, EventArgs e)
      {
         UpdateMenuItems();
      }

      private void InitializeFunctionLibrary()
      {
         // Compatibility checks below read m_investigator.DataSource, so nothing is built without
         // an investigator.
         if (m_investigator == null)
         {
            return;
         }

         try
         {
            InitializeFunctionGroup(m_calculationControl.MdxFunctions, m_functionLibraryMdx, m_imageListMdxFunctions);
            InitializeFunctionGroup(m_calculationControl.VbFunctions, m_functionLibraryVb, m_imageListVbFunctions);

            // A ribbon bar that ends up with no groups is hidden; one with groups is shown again.
            if (m_functionLibraryMdx.Items.Count == 0)
            {
               m_functionLibraryMdx.Visible =false;
            }
            else
            {
               m_functionLibraryMdx.Visible = true;
            }

            if (m_functionLibraryVb.Items.Count == 0)
            {
               m_functionLibraryVb.Visible =false;
            }
            else
            {
               m_functionLibraryVb.Visible = true;
            }
         }
         catch (Exception e)
         {
            // Load failures are logged and shown to the user, and the form carries on without a
            // function library.
            CYNEZA.Common.Utils.Logger.LogError(e, CYNEZALogLevel.Error );
            MessageBox.Show("A problem occurred whilst loading the function specifications library\n" +
               "The error message was.\n\n" +
               e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }

      /// <param name="functions">
      /// Collection of function spec (function defs) to add to the library,
      /// each function may have multiple definitions (one for each prototype)
      /// </param>
      private void InitializeFunctionGroup(SortedList<string, FunctionSpecification> functions, RibbonBar menuItem, ImageList imageList)
      {
         // A null collection leaves the ribbon bar as it is; otherwise the bar is cleared and
         // rebuilt as one button per FunctionGroup, each holding a sub-item per function or
         // prototype name that is visible and compatible with the data source.
         if (functions == null)
         {
            return;
         }
         menuItem.Items.Clear();

         for (int i = 0; i < functions.Count; i++)
         {
            FunctionSpecification functionSpec = functions.Values[i];

            if (functionSpec.Visible)
            {
               // A function with several prototypes places each prototype under that prototype's
               // own group. For example, prototypes in groups "Set" and "Numeric" produce entries
               // under both buttons.
               if (functionSpec.Prototypes.Length > 1)
               {
                  // this function has more than one prototype
                  // create a top level group
                  foreach (FunctionPrototype prototype in functionSpec.Prototypes)
                  {
                     if (prototype.Visible)
                     {
                        if (prototype.IsCompatibleWithSource(m_investigator.DataSource.SourceType))
                        {
                           // put this group into it's own folder
                           ButtonItem topLevelGroup;
                           // Group buttons are found by name; the group string serves as both the
                           // item name and the lookup key.
                           if (!menuItem.Items.Contains(prototype.FunctionGroup))
                           {
                              topLevelGroup = new ButtonItem(prototype.FunctionGroup);
                              topLevelGroup.Text = NLS.Translate( prototype.FunctionGroup );
                              topLevelGroup.ButtonStyle = eButtonStyle.ImageAndText;
                              topLevelGroup.ImagePosition = eImagePosition.Top;
                              if (imageList.Images.ContainsKey(prototype.FunctionGroup))
                              {
                                 topLevelGroup.Image = imageList.Images[prototype.FunctionGroup];
                              }
                              else
                              {
                                 // Groups with no matching image fall back to the "GenericBook"
                                 // icon.
                                 topLevelGroup.Image = imageList.Images["GenericBook"];
                              }
                              m_superTooltip.SetSuperTooltip( topLevelGroup, new SuperTooltipInfo(prototype.FunctionGroup,"",
                                 "Displays the list of functions in the " + prototype.FunctionGroup+ " function group",
                                 null,null,eTooltipColor.Lime)) ;
                              menuItem.Items.Add(topLevelGroup);
                           }
                           else
                           {
                              topLevelGroup = (ButtonItem)menuItem.Items[prototype.FunctionGroup];
                           }
                           // Prototypes that share a name appear once, tagged with the first
                           // compatible prototype found; later ones are skipped.
                           if (topLevelGroup != null && !topLevelGroup.SubItems.Contains(prototype.Name))
                           {
                              ButtonItem subItem = new ButtonItem(prototype.Name, prototype.Name);
                              subItem.Tooltip = prototype.Description;
                              // The Tag holds the prototype, which SelectFunctionClick receives
                              // through the clicked item.
                              subItem.Tag = prototype;
                              subItem.Click += new EventHandler(SelectFunctionClick);
                              topLevelGroup.SubItems.Add(subItem);
                           }
                        }
                     }
                  }
               }
               else
               {
                  // this function has one prototype, so
                  // there's no need for a grouped display
                  if (functionSpec.Visible)
                  {
                     // A single-prototype function is added directly, and the Tag holds the
                     // function specification itself rather than a prototype.
                     if (functionSpec.IsCompatibleWithSource(m_investigator.DataSource.SourceType))
                     {
                        // put this group into it's own folder
                        ButtonItem topLevelGroup;
                        if (!menuItem.Items.Contains(functionSpec.FunctionGroup))
                        {
                           topLevelGroup = new ButtonItem(functionSpec.FunctionGroup);
                           topLevelGroup.Text = NLS.Translate( functionSpec.FunctionGroup );
                           topLevelGroup.ButtonStyle = eButtonStyle.ImageAndText;
                           topLevelGroup.ImagePosition = eImagePosition.Top;
                           if (imageList.Images.ContainsKey(functionSpec.FunctionGroup))
                           {
                              topLevelGroup.Image = imageList.Images[functionSpec.FunctionGroup];
                           }
                           else
                           {
                              topLevelGroup.Image = imageList.Images["GenericBook"];
                           }
                           m_superTooltip.SetSuperTooltip(topLevelGroup, new SuperTooltipInfo(functionSpec.FunctionGroup, "",
                              "Displays the list of functions in the " + functionSpec.FunctionGroup + " function group",
                              null, null, eTooltipColor.Lime));
                           menuItem.Items.Add(topLevelGroup);
                        }
                        else
                        {
                           topLevelGroup = (ButtonItem)menuItem.Items[functionSpec.FunctionGroup];
                        }
                        if (topLevelGroup != null && !topLevelGroup.SubItems.Contains(functionSpec.Name))
                        {
                           ButtonItem subItem = new ButtonItem(functionSpec.Name, functionSpec.Name);
                           subItem.Tooltip = functionSpec.Description;
                           subItem.Tag = functionSpec;
                           subItem.Click += new EventHandler(SelectFunctionClick);
                           topLevelGroup.SubItems.Add(subItem);
                        }
                     }
                  }
               }
            }
         }
         
         // move the 'other' folder to the end
         if (menuItem.Items.Contains("Other"))
         {
            // Removing and re-adding the "Other" group puts it last, whatever order the sorted
            // function list produced.
            ButtonItem otherItem = (ButtonItem)menuItem.Items["Other"];
            menuItem.Items.Remove(otherItem);
            menuItem.Items.Add(otherItem);
         }
      }

      private void GridControl_SelectionChanged(object sender, EventArgs e)
      {
         // Menus are refreshed even when no event args are supplied; a null e skips the
         // calculated-member check.
         UpdateMenuItems();

         if (e == null)
         {
            return;
         }

         OlapGridControl.SelectionChangedEventArgs args = (OlapGridControl.SelectionChangedEventArgs)e;
         // Selecting a calculated member opens the calculation area and checks its tab, unless an
         // edit is already in progress there.
         if (args.IsCalculatedMember)
         {
            if (!m_calculationControl.HasEditFocus)
            {
               m_calculationsTab.Checked = true;
               ShowCalculationArea();
            }
         }
      }

      private void HideCalculationArea()
      {
         // An edit in progress is accepted before the panel is hidden.
         if (m_calculationControl.HasEditFocus)
         {
            m_calculationControl.AcceptEdit();
         }
         m_calculationPanel.Hide();
         m_calcAreaSplitter.Hide();
      }

      private void ShowCalculationArea()
      {
         m_calculationPanel.Show();
         m_calcAreaSplitter.Show();
      }

      protected override void OnShown(EventArgs e)
      {
         base.OnShown(e);

         try
         {
            // When requested, the query runs before the cube dialog appears; the cube dialog is
            // shown unless m_suppressCubeDialog is set.
            if (m_doExecuteOnShown)
            {
               m_investigator.Execute();
               m_investigator.Execute();
            }
            if (!m_suppressCubeDialog)
            {
               SelectCube();
            }
            // Each ribbon bar lays itself out again now that the form is on screen.
            m_sourceRibbonBar.RecalcLayout();
            m_clipboardBar.RecalcLayout();
            m_ribbonBarSAP.RecalcLayout();
            m_axisOptionsRibbonBar.RecalcLayout();
            m_sortRibbonBar.RecalcLayout();
            m_ribbonBarData.RecalcLayout();
            m_modelingRibbonBar.RecalcLayout();
            m_toolsRibbonBar.RecalcLayout();
            // Setting TopMost to true and then false brings the window to the front without
            // leaving it topmost.
            TopMost = true;
            TopMost = false;
         }
         catch(Exception ex)
         {
            // Any failure here is only logged, at Debug level, and the form stays open.
            Logger.LogError(ex, CYNEZALogLevel.Debug );
         }
      }

      private void m_investigator_Change(object sender, EventArgs e)
      {
         // With auto-execute on, every investigator change re-runs the query; the calculation
         // control is reset in either case.
         if (m_autoExecuteCheckbox.Checked)
         {
            DoExecute();
         }
         m_calculationControl.Reset();
      }

      /// <summary>
      /// Clears the old query, executes the new query and enables the appropriate ui widgets
      /// </summary>
      private void m_buttonExecute_Click(object sender, EventArgs e)
      {
         //
         // Mark the investigator as needing a refresh
         //
         m_investigator.NeedExecute = true;

         // NeedExecute is forced to true above, so DoExecute runs even when nothing has changed;
         // the view switches to the grid before it runs.
         if (m_dockingControl.View != DockingControl.ViewType.GridView)
         {
            m_dockingControl.View = DockingControl.ViewType.GridView;
         }

         DoExecute();
      }

      /// <summary>
      /// Returns at once unless NeedExecute is set. Pending write-back updates are committed first,
      /// and then the query runs through the modal ExecuteDialog.
      /// </summary>
      internal void DoExecute()
      {
         if (!m_investigator.NeedExecute)
         {
            return;
         }

         // The commit happens only when modeling is active, data entry is allowed and the
         // investigator reports uncommitted changes.
         if( m_investigator.FormAttributes.ModelingActive &&
             m_investigator.FormAttributes.AllowDataEntry &&
             m_investigator.NeedCommit )
         {
             Cursor.Current = Cursors.WaitCursor;

             m_investigator.CommitUpdates();

             Cursor.Current = Cursors.Default;
         }

         // IsModified is set before the dialog, so it stays set even if the execution is
         // cancelled.
         m_investigator.IsModified = true;

         try
         {
            ExecuteDialog dlg = new ExecuteDialog(m_investigator, m_dockingControl);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
               Cursor.Current = Cursors.WaitCursor;

               // On OK the asynchronous run is finished and an undo snapshot is taken, unless
               // execution came from Undo or Redo.
               m_investigator.AsyncExecuteComplete();
               if (!m_isUndo)
               {
                  m_dockingControl.DocView.SetUndo();
               }

               UpdateMenuItems();

               Cursor.Current = Cursors.Default;
            }
         }
         catch( Exception e )
         {
            CYNEZA.Common.Utils.Logger.LogError( e, CYNEZALogLevel.Debug );
            // If execution fails, the error is logged and the grid is emptied, so it does not show
            // stale results.
            m_dockingControl.GridControl.Clear();
         }
      }

      private void Undo()
      {
         // m_isUndo is true only while the manager runs, and DoExecute checks it to skip SetUndo,
         // so an execution reached during undo adds no new undo state.
         m_isUndo = true;
         CYNEZA.Common.Utils.UndoRedoManager.GetInstance().Undo();
         m_isUndo = false;
         UpdateMenuItems();
      }

      private void Redo()
      {
         // The same flag guards Redo, for the same reason as in Undo.
         m_isUndo = true;
         CYNEZA.Common.Utils.UndoRedoManager.GetInstance().Redo();
         m_isUndo = false;
         UpdateMenuItems();
      }

      /// <summary>
      /// Select Cube from source
      /// </summary>
      private void m_selectCubeButton_Click(object sender, EventArgs e)
      {
         try
         {
            // With no investigator, one is created from the connection dialog; if that dialog is
            // cancelled the investigator stays null and nothing more happens.
            if (m_investigator == null)
            {
               //
               // If no investigator, then make one and connect
               //
               ConnectionDialog dlg = new ConnectionDialog();
               if (dlg.ShowDialog() == DialogResult.OK)
               {
                  m_investigator = Investigator.InvestigatorFromDataSource(dlg.OlapDataSource);
               }
            }
            if (m_investigator != null)
            {
               SelectCube();
            }
         }
         catch (Exception ex)
         {
            CYNEZA.Common.Utils.Logger.LogError(ex, CYNEZALogLevel.Debug);
         }
      }

      private void SelectCube()
      {
         try
         {
            // On OK the cube is replaced, the form is initialised for it, and the cube caption
            // becomes both the window title and the investigator's caption.
            SelectCubeDialog cubeDlg = new SelectCubeDialog(m_investigator );
            if (cubeDlg.ShowDialog() == DialogResult.OK)
            {
               Cursor.Current = Cursors.WaitCursor;
               m_investigator.Cube = null;
               m_investigator.Cube = cubeDlg.SelectedCube;
               this.Initialize(true);

               this.Text = m_investigator.CubeCaption = cubeDlg.SelectedCaption;

               Cursor.Current = Cursors.Default;
            }
         }
         catch (Exception ex)
         {
            Cursor.Current = Cursors.Default;
            CYNEZA.Common.Utils.Logger.LogError(ex, CYNEZALogLevel.Debug);
         }

         // Runs whether the dialog was accepted, cancelled or threw, so the culture indicator
         // always shows the thread's current culture afterwards.
         m_currentCulture.Text = CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToUpper();
         m_currentCulture.Tag = CultureInfo.CurrentCulture;

         UpdateMenuItems();
      }

      private void m_viewMdxButton_Click(object sender, EventArgs e)
      {
         ShowMdxDialog dlg = new ShowMdxDialog();
         // Shows the MDX text held by the investigator.
         dlg.Mdx = m_investigator.Mdx;
         dlg.ShowDialog();
      }

      private void m_autoExecuteCheckbox_Click(object sender, EventArgs e)
      {
         // The Execute button is turned off while auto-execute is on and turned back on when
         // auto-execute is switched off.
         if (m_autoExecuteCheckbox.Checked)
         {
            m_buttonExecute.Enabled = false;
         }
         else
         {
            m_buttonExecute.Enabled = true;
         }
      }

      private void OnAxisSelected(object sender, EventArgs e)
      {
          OlapGridAxisControl.AxisSelectedEventArgs args = (OlapGridAxisControl.AxisSelectedEventArgs)e;

          // Matches the radios to the axis clicked in the grid; a radio is set only if it is
          // unchecked, so a radio that already matches is left alone.
          if (args.Orientation == AxisOrientation.Column)
         {
            if (m_columnAxisRadio.Checked == false)
            {
               m_columnAxisRadio.Checked = true;
            }
         }
         else
         {
            if (m_rowAxisRadio.Checked == false)
            {
               m_rowAxisRadio.Checked = true;
            }
         }
      }

      private void m_memberPropertiesButton_Click(object sender, EventArgs e)
      {
         SelectionAxis axis;
         // The column radio chooses the column axis; otherwise the row axis is edited.
         if (m_columnAxisRadio.Checked)
         {
            axis = m_investigator.ColumnAxis;
         }
         else
         {
            axis = m_investigator.RowAxis;
         }

         DimensionPropertiesDialog dlg = new DimensionPropertiesDialog(axis);
         dlg.Properties = axis.DimensionProperties;
         dlg.ShowDialog();
         // The dialog's result is not checked; whatever dlg.Properties holds afterwards is written
         // back to the axis.
         axis.DimensionProperties = dlg.Properties;
      }

      private void m_rowAxisRadio_CheckedChanged(object sender, CheckBoxChangeEventArgs e)
      {
         // Sets the other radio to the opposite value, so only one axis is active, then rebuilds
         // the tuple list and menus for it.
         m_columnAxisRadio.Checked = !m_rowAxisRadio.Checked;
         SetTuple();
         UpdateMenuItems();
      }

      private void m_columnAxisRadio_CheckedChanged(object sender, CheckBoxChangeEventArgs e)
      {
         // Mirror of the row handler; whichever radio changes, the other takes the opposite value.
         m_rowAxisRadio.Checked = !m_columnAxisRadio.Checked;
         SetTuple();
         UpdateMenuItems();
      }

      #region Tuple stuff
      private void TupleAdded(object sender, EventArgs e)
      {
         SetTuple();
      }

      private void TupleRemoved(object sender, EventArgs e)
      {
         SetTuple();
      }

      private void TupleIndexChanged(object sender, EventArgs e)
      {
         // The combo follows the axis only when TupleIndex is below Count - 1; with three tuples,
         // indexes 0 and 1 are followed and index 2 is not.
         SelectionAxis axis = (SelectionAxis)sender;

         if (axis.TupleIndex < m_tupleCombo.Items.Count - 1)
         {
            m_tupleCombo.SelectedIndex = axis.TupleIndex;
         }
      }

      /// <summary>
      /// Rebuilds the tuple combo for the active axis and sets the non-empty checkbox from that
      /// axis.
      /// </summary>
      private void SetTuple()
      {
         m_tupleCombo.Items.Clear();
         SelectionAxis axis;
         int index = 0;
         if (m_columnAxisRadio.Checked)
         {
            axis = m_investigator.ColumnAxis;

            // A stored index past the last tuple returns to 0; for example, index 4 with three
            // tuples becomes 0.
            if (m_columnAxisSelectedTupleIndex > axis.TupleCount - 1)
            {
               m_columnAxisSelectedTupleIndex = 0;
            }

            index = m_columnAxisSelectedTupleIndex;
            m_cbNonEmpty.Checked = axis.NonEmpty;
         }
         else
         {
            axis = m_investigator.RowAxis;

            if (m_rowAxisSelectedTupleIndex > axis.TupleCount - 1)
            {
               m_rowAxisSelectedTupleIndex = 0;
            }

            index = m_rowAxisSelectedTupleIndex;
            m_cbNonEmpty.Checked = axis.NonEmpty;
         }

         if (axis.TupleCount > 0)
         {
            for (int i = 0; i < axis.TupleCount; i++)
            {
               // The item value is the zero-based index and the label adds a one-based number, so
               // tuple 0 is shown with 1.
               ComboBoxItem item = new ComboBoxItem(i.ToString(), NLS.GetString(64) + (i+1).ToString());
               m_tupleCombo.Items.Add(item);
            }

            // A selection is set only when the axis has tuples; otherwise the combo is left empty.
            m_tupleCombo.SelectedIndex = index;
         }
      }
      #endregion

      #region Sort Actions
      private void m_sortButton_Click(object sender, EventArgs e)
      {
         // Only exact AdomdInvestigator or OdboInvestigator types open the sort dialog; any other
         // investigator type does nothing.
         if (m_investigator.GetType() == typeof(AdomdInvestigator))
         {
            Microsoft.AnalysisServices.AdomdClient.Axis mdAxis;
            SelectionAxis axis;
            if (m_columnAxisRadio.Checked)
            {
               // Cell set axis 0 is used with the column axis and axis 1 with the row axis.
               mdAxis = ((AdomdInvestigator)m_investigator).CellSet.Axes[0];
               axis = m_investigator.ColumnAxis;
            }
            else
            {
               mdAxis = ((AdomdInvestigator)m_investigator).CellSet.Axes[1];
               axis = m_investigator.RowAxis;
            }
            SortDialog dlg = new SortDialog(axis,mdAxis);
            dlg.Sort = axis.Sort;
            dlg.SortAscending = axis.SortAscending;
            dlg.SortBreakHierarchy = axis.SortBreakHierarchy;
            dlg.SortMember = axis.SortMember;
            dlg.SortEachLevel = axis.SortEachLevel;
            // With no sort member set, the dialog starts at the member currently selected in the
            // grid for that axis.
            if (axis.SortMember == null || axis.SortMember == "")
            {
               if (m_columnAxisRadio.Checked)
               {
                  dlg.SelectedIndex =
                     m_dockingControl.GridControl.ColumnAxisControl.SelectionIndex;
               }
               else
               {
                  dlg.SelectedIndex =
                     m_dockingControl.GridControl.RowAxisControl.SelectionIndex;
               }
            }
            if (dlg.ShowDialog() == DialogResult.OK)
            {
               // The undo snapshot is taken before the axis is altered, so Undo brings back the
               // earlier sort.
               m_investigator.SetUndo();
               if (dlg.Sort)
               {
                  // SuppressInvokeChange is true only across these five assignments. When sorting
                  // is turned off, only Sort is cleared and the other sort settings stay as they
                  // were.
                  m_investigator.SuppressInvokeChange = true;
                  axis.Sort = dlg.Sort;
                  axis.SortAscending = dlg.SortAscending;
                  axis.SortBreakHierarchy = dlg.SortBreakHierarchy;
                  axis.SortMember = dlg.SortMember;
                  axis.SortEachLevel = dlg.SortEachLevel;
                  m_investigator.SuppressInvokeChange = false;
               }
               else
               {
                  axis.Sort = false;
               }
               if (m_autoExecuteCheckbox.Checked)
               {
                  DoExecute();
               }
            }
         }
         else if (m_investigator.GetType() == typeof(OdboInvestigator))
         {
            ADOMD.Axis mdAxis;
            SelectionAxis axis;
            if (m_columnAxisRadio.Checked)
            {
               mdAxis = ((OdboInvestigator)m_investigator).CellSet.Axes[0];
               axis = m_investigator.ColumnAxis;
            }
            else
            {
               mdAxis = ((OdboInvestigator)m_investigator).CellSet.Axes[1];
               axis = m_investigator.RowAxis;
            }
            SortDialog dlg = new SortDialog(axis, mdAxis);
            dlg.Sort = axis.Sort;
            dlg.SortAscending = axis.SortAscending;
            dlg.SortBreakHierarchy = axis.SortBreakHierarchy;
            dlg.SortMember = axis.SortMember;
            dlg.SortEachLevel = axis.SortEachLevel;
            if (axis.SortMember == null || axis.SortMember == "")
            {
               if (m_columnAxisRadio.Checked)
               {
                  dlg.SelectedIndex =
                     m_dockingControl.GridControl.ColumnAxisControl.SelectionIndex;
               }
               else
               {
                  dlg.SelectedIndex =
                     m_dockingControl.GridControl.RowAxisControl.SelectionIndex;
               }
            }
            if (dlg.ShowDialog() == DialogResult.OK)
            {
               // In this branch the settings are copied with no undo snapshot and with
               // SuppressInvokeChange left as it was.
               axis.Sort = dlg.Sort;
               axis.SortAscending = dlg.SortAscending;
               axis.SortBreakHierarchy = dlg.SortBreakHierarchy;
               axis.SortMember = dlg.SortMember;
               axis.SortEachLevel = dlg.SortEachLevel;
               if (m_autoExecuteCheckbox.Checked)
               {
                  DoExecute();
               }
            }

         }
      }

      /// <summary>
      /// Sorts the active axis in ascending order by the member selected in its grid control. Break
      /// hierarchy is turned off and SortEachLevel is left unchanged.
      /// </summary>
      private void m_sortAscendingButton_Click(object sender, EventArgs e)
      {
         SelectionAxis axis;
         OlapGridAxisControl axisControl;
         if (m_columnAxisRadio.Checked)
         {
            axis = m_investigator.ColumnAxis;
            axisControl = m_dockingControl.GridControl.ColumnAxisControl;
         }
         else
         {
            axis = m_investigator.RowAxis;
            axisControl = m_dockingControl.GridControl.RowAxisControl;
         }

         m_investigator.SuppressInvokeChange = true;
         axis.Sort = true;
         axis.SortAscending = true;
         axis.SortBreakHierarchy = false;
         // GetMdxAddress turns the selection index into the member reference stored as SortMember.
         axis.SortMember = axisControl.GetMdxAddress(axisControl.SelectionIndex);
         m_investigator.SuppressInvokeChange = false;

         if (m_autoExecuteCheckbox.Checked)
         {
            DoExecute();
         }

         UpdateMenuItems();
      }

      /// <summary>
      /// Same as the ascending handler, except that SortAscending is false.
      /// </summary>
      private void m_sortDescendingButton_Click(object sender, EventArgs e)
      {
         SelectionAxis axis;
         OlapGridAxisControl axisControl;
         if (m_columnAxisRadio.Checked)
         {
            axis = m_investigator.ColumnAxis;
            axisControl = m_dockingControl.GridControl.ColumnAxisControl;
         }
         else
         {
            axis = m_investigator.RowAxis;
            axisControl = m_dockingControl.GridControl.RowAxisControl;
         }

         m_investigator.SuppressInvokeChange = true;
         axis.Sort = true;
         axis.SortAscending = false;
         axis.SortBreakHierarchy = false;
         axis.SortMember = axisControl.GetMdxAddress(axisControl.SelectionIndex);
         m_investigator.SuppressInvokeChange = false;

         if (m_autoExecuteCheckbox.Checked)
         {
            DoExecute();
         }

         UpdateMenuItems();
      }
      #endregion
   }
}
