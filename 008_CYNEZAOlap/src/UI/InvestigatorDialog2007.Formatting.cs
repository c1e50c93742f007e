/*
 * Handles the ribbon commands that format, insert and print elements of the document shown in the
 * docking control's view. Most handlers act on DocView.SelectedElement, either on its
 * SelectedStyle or, for table commands, on the DocTable itself. They then run the same closing
 * sequence: set QueryDocument.IsModified, set NeedMeasure on the current section, and call
 * UpdateMenuItems so the ribbon matches the new state. Table commands test for the exact DocTable
 * type, so subclasses are not matched. Handlers without a null or type check need a suitable
 * element to be selected. Print temporarily moves the document back to section 1, page 1, prints
 * through the document's own PrintPage handler, and then restores the view.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using CYNEZA.Reporting.ObjectModel;
using System.Drawing;
using CYNEZA.DocModel;
using CYNEZA.Common.Utils;

namespace CYNEZA.Olap.UI
{
  internal partial class InvestigatorDialog2007 : DevComponents.DotNetBar.Office2007RibbonForm
  {
    /// <summary>
    /// Moves the left margin of the selected style up in steps instead of adding a fixed amount.
    /// Traced cases: 0 becomes 0.5, 0.5 and 2.3 both become 5, 5 becomes 10, and 12 becomes 17.
    /// </summary>
    private void m_indentRight_Click(object sender, EventArgs e)
    {
      // With no selection there is nothing to indent, so the handler returns before the document
      // is marked modified.
      if (m_dockingControl.DocView.SelectedElement == null)
      {
        return;
      }
      float margin = m_dockingControl.DocView.SelectedElement.SelectedStyle.LeftMargin;
      // The two thresholds snap small margins to 0.5 and then to 5; only margins of 5 or more grow
      // by 5.
      if (margin < 0.5f)
        margin = .5f;
      else if (margin < 5f)
        margin = 5f;
      else
        margin += 5f;

      // The new margin goes back through the same SelectedStyle it was read from, so only the
      // style being edited changes.
      m_dockingControl.DocView.SelectedElement.SelectedStyle.LeftMargin = margin;
      // Marks the document as changed; every handler that edits the document in this file does
      // this.
      m_dockingControl.QueryDocument.IsModified = true;
      // Flags the current section for measuring again, because a margin change alters the layout;
      // the other formatting handlers set this for the same reason.
      m_dockingControl.QueryDocument.Section.NeedMeasure = true;

      // Refreshes the ribbon so the indent and related controls reflect the new margin.
      UpdateMenuItems();
    }

    /// <summary>
    /// Copies the colour chosen in the picker into the selected style's background. If nothing is
    /// selected it returns early, and the document stays unmodified.
    /// </summary>
    private void m_backgroundColor_SelectedColorChanged(object sender, EventArgs e)
    {
      if (m_dockingControl.DocView.SelectedElement == null)
      {
        return;
      }
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BackgroundColor = m_backgroundColor.SelectedColor;
      m_dockingControl.QueryDocument.IsModified = true;
      m_dockingControl.QueryDocument.Section.NeedMeasure = true;
      UpdateMenuItems();
    }

    /// <summary>
    /// Flips the button's checked state first, and the new state then decides between a Solid and a
    /// None bottom border. Width 1 and black are written either way, so switching the border off
    /// also replaces any earlier width or colour with 1 and black.
    /// </summary>
    private void m_borderSingleBottom_Click(object sender, EventArgs e)
    {
      // Because the toggle happens before the branch below, clicking an unchecked button gives a
      // Solid border and clicking a checked one gives None.
      m_borderSingleBottom.Checked = !m_borderSingleBottom.Checked;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Width = 1;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Color = Color.Black;

      if (m_borderSingleBottom.Checked)
      {
        m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Style = CYNEZA.DocModel.BorderStyle.Solid;
      }
      else
      {
        m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Style = CYNEZA.DocModel.BorderStyle.None;
      }

      m_dockingControl.QueryDocument.IsModified = true;
      m_dockingControl.QueryDocument.Section.NeedMeasure = true;
      UpdateMenuItems();
    }

    /// <summary>
    /// Same toggle pattern as the bottom border handler, applied to the top edge of the selected
    /// style.
    /// </summary>
    private void m_borderSingleTop_Click(object sender, EventArgs e)
    {
      m_borderSingleTop.Checked = !m_borderSingleTop.Checked;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Width = 1;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Color = Color.Black;

      if (m_borderSingleTop.Checked)
      {
        m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Style = CYNEZA.DocModel.BorderStyle.Solid;
      }
      else
      {
        m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Style = CYNEZA.DocModel.BorderStyle.None;
      }

      m_dockingControl.QueryDocument.IsModified = true;
      m_dockingControl.QueryDocument.Section.NeedMeasure = true;
      UpdateMenuItems();
    }

    /// <summary>
    /// Same toggle pattern, applied to the left edge of the selected style.
    /// </summary>
    private void m_borderSingleLeft_Click(object sender, EventArgs e)
    {
      m_borderSingleLeft.Checked = !m_borderSingleLeft.Checked;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderLeft.Width = 1;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderLeft.Color = Color.Black;

      if (m_borderSingleLeft.Checked)
      {
        m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderLeft.Style = CYNEZA.DocModel.BorderStyle.Solid;
      }
      else
      {
        m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderLeft.Style = CYNEZA.DocModel.BorderStyle.None;
      }

      m_dockingControl.QueryDocument.IsModified = true;
      m_dockingControl.QueryDocument.Section.NeedMeasure = true;
      UpdateMenuItems();
    }

    /// <summary>
    /// Same toggle pattern, applied to the right edge of the selected style.
    /// </summary>
    private void m_borderSingleRight_Click(object sender, EventArgs e)
    {
      m_borderSingleRight.Checked = !m_borderSingleRight.Checked;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderRight.Width = 1;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderRight.Color = Color.Black;

      if (m_borderSingleRight.Checked)
      {
        m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderRight.Style = CYNEZA.DocModel.BorderStyle.Solid;
      }
      else
      {
        m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderRight.Style = CYNEZA.DocModel.BorderStyle.None;
      }

      m_dockingControl.QueryDocument.IsModified = true;
      m_dockingControl.QueryDocument.Section.NeedMeasure = true;
      UpdateMenuItems();
    }

    /// <summary>
    /// Clears all four edges by setting their style to None, and resets width to 1 and colour to
    /// black. The checked state of the single-edge buttons is not changed here.
    /// </summary>
    private void m_borderNone_Click(object sender, EventArgs e)
    {
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Width = 1;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Color = Color.Black;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Style = CYNEZA.DocModel.BorderStyle.None;

      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Width = 1;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Color = Color.Black;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Style = CYNEZA.DocModel.BorderStyle.None;

      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderLeft.Width = 1;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderLeft.Color = Color.Black;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderLeft.Style = CYNEZA.DocModel.BorderStyle.None;

      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderRight.Width = 1;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderRight.Color = Color.Black;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderRight.Style = CYNEZA.DocModel.BorderStyle.None;

      m_dockingControl.QueryDocument.IsModified = true;
      m_dockingControl.QueryDocument.Section.NeedMeasure = true;
      UpdateMenuItems();
    }

    /// <summary>
    /// Sets all four edges to solid, 1 wide and black. Like the handler that clears all borders, it
    /// leaves the single-edge buttons' checked state alone.
    /// </summary>
    private void m_borderSingleAll_Click(object sender, EventArgs e)
    {
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Width = 1;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Color = Color.Black;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Style = CYNEZA.DocModel.BorderStyle.Solid;

      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Width = 1;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Color = Color.Black;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Style = CYNEZA.DocModel.BorderStyle.Solid;

      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderLeft.Width = 1;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderLeft.Color = Color.Black;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderLeft.Style = CYNEZA.DocModel.BorderStyle.Solid;

      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderRight.Width = 1;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderRight.Color = Color.Black;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderRight.Style = CYNEZA.DocModel.BorderStyle.Solid;

      m_dockingControl.QueryDocument.IsModified = true;
      m_dockingControl.QueryDocument.Section.NeedMeasure = true;
      UpdateMenuItems();
    }

    /// <summary>
    /// Works only when the selection is exactly a DocTable; for any other element nothing happens,
    /// not even the button toggle. The same width, colour and style are applied to each of the 16
    /// table style entries through SetBlockBorders.
    /// </summary>
    private void m_borderOutline_Click(object sender, EventArgs e)
    {
      if (m_dockingControl.DocView.SelectedElement.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
      {
        Color color = Color.Black;
        int width = 1;
        CYNEZA.DocModel.DocTable.DocTable docTable = (CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.DocView.SelectedElement;

        // The toggled checked state chooses the style: checked gives Solid and unchecked gives
        // None, with width 1 and black in both cases.
        m_borderOutline.Checked = !m_borderOutline.Checked;
        CYNEZA.DocModel.BorderStyle style = CYNEZA.DocModel.BorderStyle.None;
        if (m_borderOutline.Checked)
        {
          style = CYNEZA.DocModel.BorderStyle.Solid;
        }
        docTable.TableStyles.TableCellData.SetBlockBorders(width, color,
          style);
        docTable.TableStyles.TableCellTotal.SetBlockBorders(width, color,
          style);
        docTable.TableStyles.TableCellTotal1.SetBlockBorders(width, color,
          style);
        docTable.TableStyles.TableCellTotal2.SetBlockBorders(width, color,
          style);
        docTable.TableStyles.TableCellTotal3.SetBlockBorders(width, color,
          style);
        docTable.TableStyles.TableCellTotal4.SetBlockBorders(width, color,
          style);
        docTable.TableStyles.TableCellTotal5.SetBlockBorders(width, color,
          style);
        docTable.TableStyles.TableDeadCell.SetBlockBorders(width, color, style);
        docTable.TableStyles.TableLabel.SetBlockBorders(width, color, style);
        docTable.TableStyles.TableLabelColumn.SetBlockBorders(width, color,
          style);
        docTable.TableStyles.TableLabelTotal.SetBlockBorders(width, color,
          style);
        docTable.TableStyles.TableLabelTotal1.SetBlockBorders(width, color,
          style);
        docTable.TableStyles.TableLabelTotal2.SetBlockBorders(width, color,
          style);
        docTable.TableStyles.TableLabelTotal3.SetBlockBorders(width, color,
          style);
        docTable.TableStyles.TableLabelTotal4.SetBlockBorders(width, color,
          style);
        docTable.TableStyles.TableLabelTotal5.SetBlockBorders(width, color,
          style);
        // The document is marked modified only inside the table branch, so clicking with a
        // non-table selection leaves it unmodified.
        m_dockingControl.QueryDocument.IsModified = true;
        m_dockingControl.QueryDocument.Section.NeedMeasure = true;
        UpdateMenuItems();
      }
    }

    /// <summary>
    /// Gives the selected style no top border and a 3-wide black Double bottom border. The top
    /// width and colour are still reset to 1 and black.
    /// </summary>
    private void m_borderDouble1_Click(object sender, EventArgs e)
    {
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Width = 1;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Color = Color.Black;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Style = CYNEZA.DocModel.BorderStyle.None;

      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Width = 3;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Color = Color.Black;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Style = CYNEZA.DocModel.BorderStyle.Double;

      m_dockingControl.QueryDocument.IsModified = true;
      m_dockingControl.QueryDocument.Section.NeedMeasure = true;
      UpdateMenuItems();
    }

    /// <summary>
    /// Gives a 1-wide solid top border over a 3-wide Double bottom border.
    /// </summary>
    private void m_borderDouble2_Click(object sender, EventArgs e)
    {
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Width = 1;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Color = Color.Black;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Style = CYNEZA.DocModel.BorderStyle.Solid;

      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Width = 3;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Color = Color.Black;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Style = CYNEZA.DocModel.BorderStyle.Double;

      m_dockingControl.QueryDocument.IsModified = true;
      m_dockingControl.QueryDocument.Section.NeedMeasure = true;
      UpdateMenuItems();
    }

    /// <summary>
    /// Gives 3-wide Double borders on both top and bottom; the left and right edges are not
    /// touched.
    /// </summary>
    private void m_borderDouble3_Click(object sender, EventArgs e)
    {
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Width = 3;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Color = Color.Black;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderTop.Style = CYNEZA.DocModel.BorderStyle.Double;

      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Width = 3;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Color = Color.Black;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.BorderBottom.Style = CYNEZA.DocModel.BorderStyle.Double;

      m_dockingControl.QueryDocument.IsModified = true;
      m_dockingControl.QueryDocument.Section.NeedMeasure = true;
      UpdateMenuItems();
    }

    /// <summary>
    /// Seeds the font dialog with the selected style's current font, then copies the chosen font's
    /// family, size, bold, italic and underline back into FontDescriptor one by one.
    /// </summary>
    private void m_fontRibbonBar_LaunchDialog(object sender, EventArgs e)
    {
      m_fontDialog.Font = m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.Font;
      // The dialog result is not checked. After Cancel, Font keeps the value assigned above, so
      // the same settings are written back and the document is still marked modified.
      m_fontDialog.ShowDialog();

      m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.Family = m_fontDialog.Font.Name;
      // SizeInPoints is copied so the stored size stays in points whatever unit the dialog's font
      // uses.
      m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.SizeInPoints = m_fontDialog.Font.SizeInPoints;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.Bold = m_fontDialog.Font.Bold;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.Italic = m_fontDialog.Font.Italic;
      m_dockingControl.DocView.SelectedElement.SelectedStyle.FontDescriptor.Underline = m_fontDialog.Font.Underline;
      m_dockingControl.QueryDocument.IsModified = true;
      m_dockingControl.QueryDocument.Section.NeedMeasure = true;
      UpdateMenuItems();
    }

    /// <summary>
    /// Aligns the whole table through the element's own Style, not SelectedStyle. It does nothing
    /// unless the selection is exactly a DocTable.
    /// </summary>
    private void m_tableAlignLeft_Click(object sender, EventArgs e)
    {
      if (m_dockingControl.DocView.SelectedElement != null && m_dockingControl.DocView.SelectedElement.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
      {
        m_dockingControl.DocView.SelectedElement.Style.Align = HorizontalAlign.Left;
        m_dockingControl.QueryDocument.IsModified = true;
        m_dockingControl.QueryDocument.Section.NeedMeasure = true;
        UpdateMenuItems();
      }
    }

    /// <summary>
    /// Same as the left-align handler, but with Center.
    /// </summary>
    private void m_tableAlignCenter_Click(object sender, EventArgs e)
    {
      if (m_dockingControl.DocView.SelectedElement != null && m_dockingControl.DocView.SelectedElement.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
      {
        m_dockingControl.DocView.SelectedElement.Style.Align = HorizontalAlign.Center;
        m_dockingControl.QueryDocument.IsModified = true;
        m_dockingControl.QueryDocument.Section.NeedMeasure = true;
        UpdateMenuItems();
      }
    }

    /// <summary>
    /// Same as the left-align handler, but with Right.
    /// </summary>
    private void m_tableAlignRight_Click(object sender, EventArgs e)
    {
      if (m_dockingControl.DocView.SelectedElement != null && m_dockingControl.DocView.SelectedElement.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
      {
        m_dockingControl.DocView.SelectedElement.Style.Align = HorizontalAlign.Right;
        m_dockingControl.QueryDocument.IsModified = true;
        m_dockingControl.QueryDocument.Section.NeedMeasure = true;
        UpdateMenuItems();
      }
    }

    /// <summary>
    /// Sets CollapseRowLabels to true on a selected DocTable; the matrix layout handler below sets
    /// it back to false.
    /// </summary>
    private void m_layoutGrouped_Click(object sender, EventArgs e)
    {
      if (m_dockingControl.DocView.SelectedElement != null && m_dockingControl.DocView.SelectedElement.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
      {
        ((CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.DocView.SelectedElement).CollapseRowLabels = true;
        m_dockingControl.QueryDocument.IsModified = true;
        m_dockingControl.QueryDocument.Section.NeedMeasure = true;
        UpdateMenuItems();
      }
    }

    /// <summary>
    /// Turns CollapseRowLabels off again for a selected DocTable.
    /// </summary>
    private void m_layoutMatrix_Click(object sender, EventArgs e)
    {
      if (m_dockingControl.DocView.SelectedElement != null && m_dockingControl.DocView.SelectedElement.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
      {
        ((CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.DocView.SelectedElement).CollapseRowLabels = false;
        m_dockingControl.QueryDocument.IsModified = true;
        m_dockingControl.QueryDocument.Section.NeedMeasure = true;
        UpdateMenuItems();
      }
    }

    /// <summary>
    /// Adds 1 to SpaceBefore of the column that holds the table's selected cell, found through
    /// SelectedCell.ColumnOrdinal. There is no upper limit.
    /// </summary>
    private void m_columnIncreaseSpace_Click(object sender, EventArgs e)
    {
      if (m_dockingControl.DocView.SelectedElement != null && m_dockingControl.DocView.SelectedElement.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
      {
        CYNEZA.DocModel.DocTable.DocTable docTable = (CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.DocView.SelectedElement;
        docTable.ColumnAttributes[docTable.SelectedCell.ColumnOrdinal].SpaceBefore += 1;
        m_dockingControl.QueryDocument.IsModified = true;
        m_dockingControl.QueryDocument.Section.NeedMeasure = true;
        UpdateMenuItems();
      }
    }

    /// <summary>
    /// Subtracts 1 from the selected column's SpaceBefore and clamps the result at zero. For
    /// example, 0.5 becomes -0.5 and is then set to 0.
    /// </summary>
    private void m_columnDecreaseSpace_Click(object sender, EventArgs e)
    {
      if (m_dockingControl.DocView.SelectedElement != null && m_dockingControl.DocView.SelectedElement.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
      {
        CYNEZA.DocModel.DocTable.DocTable docTable = (CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.DocView.SelectedElement;
        docTable.ColumnAttributes[docTable.SelectedCell.ColumnOrdinal].SpaceBefore -= 1;
        if (docTable.ColumnAttributes[docTable.SelectedCell.ColumnOrdinal].SpaceBefore < 0.0f)
          docTable.ColumnAttributes[docTable.SelectedCell.ColumnOrdinal].SpaceBefore = 0.0f;
        m_dockingControl.QueryDocument.IsModified = true;
        m_dockingControl.QueryDocument.Section.NeedMeasure = true;
        UpdateMenuItems();
      }
    }

    /// <summary>
    /// Adds 1 to the table's SpaceBeforeLevelChangeRows; there is no upper limit.
    /// </summary>
    private void m_rowSpaceIncrease_Click(object sender, EventArgs e)
    {
      if (m_dockingControl.DocView.SelectedElement != null && m_dockingControl.DocView.SelectedElement.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
      {
        ((CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.DocView.SelectedElement).SpaceBeforeLevelChangeRows += 1;
        m_dockingControl.QueryDocument.IsModified = true;
        m_dockingControl.QueryDocument.Section.NeedMeasure = true;
        UpdateMenuItems();
      }
    }

    /// <summary>
    /// Subtracts 1 only when SpaceBeforeLevelChangeRows is above zero, then clamps at zero. For
    /// example, 0.4 becomes -0.6 and then 0, while 0 stays 0.
    /// </summary>
    private void m_rowSpaceDecrease_Click(object sender, EventArgs e)
    {
      if (m_dockingControl.DocView.SelectedElement != null && m_dockingControl.DocView.SelectedElement.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
      {
        if (((CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.DocView.SelectedElement).SpaceBeforeLevelChangeRows > 0.0f)
          ((CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.DocView.SelectedElement).SpaceBeforeLevelChangeRows -= 1;
        if (((CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.DocView.SelectedElement).SpaceBeforeLevelChangeRows < 0.0f)
          ((CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.DocView.SelectedElement).SpaceBeforeLevelChangeRows = 0.0f;
        m_dockingControl.QueryDocument.IsModified = true;
        m_dockingControl.QueryDocument.Section.NeedMeasure = true;
        UpdateMenuItems();
      }
    }

    /// <summary>
    /// Opens the style editor on the selected style. For a DocTable selection it passes that
    /// table's own TableStyles collection; for any other element it passes the document-wide
    /// Styles.
    /// </summary>
    private void m_formatStyles_LaunchDialog(object sender, EventArgs e)
    {
      EditStyleDialog2007 editStyle = new EditStyleDialog2007();
      editStyle.Document = m_dockingControl.QueryDocument;
      if (m_dockingControl.DocView.SelectedElement.GetType() == typeof(CYNEZA.DocModel.DocTable.DocTable))
        editStyle.Styles = ((CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.DocView.SelectedElement).TableStyles;
      else
        editStyle.Styles = m_dockingControl.QueryDocument.Styles;
      editStyle.Style = m_dockingControl.DocView.SelectedElement.SelectedStyle;
      // The dialog result is ignored, so the document is marked modified and re-measured even if
      // the editor is cancelled.
      editStyle.ShowDialog();
      m_dockingControl.QueryDocument.IsModified = true;
      m_dockingControl.QueryDocument.Section.NeedMeasure = true;
      UpdateMenuItems();
    }
    
    /// <summary>
    /// Opens the table attributes dialog for the selected element, which must be a DocTable for the
    /// cast to succeed. The document is marked modified only when the dialog returns OK.
    /// </summary>
    private void m_tableLayout_LaunchDialog(object sender, EventArgs e)
    {
      CYNEZA.DocModel.DocTable.DocTable docTable = (CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.DocView.SelectedElement;
      CYNEZA.DocModel.DocTable.TableAttributesDialog attributes = new CYNEZA.DocModel.DocTable.TableAttributesDialog(docTable);
      // When the click comes from the button named m_pageBreakMore, the dialog opens with Page set
      // to 1 instead of its default.
      if (sender.GetType() == typeof(DevComponents.DotNetBar.ButtonItem) &&
        ((DevComponents.DotNetBar.ButtonItem)sender).Name == "m_pageBreakMore")
        attributes.Page = 1;
      if (attributes.ShowDialog() == DialogResult.OK)
      {
        m_dockingControl.QueryDocument.IsModified = true;
        m_dockingControl.QueryDocument.Section.NeedMeasure = true;
        UpdateMenuItems();
      }
    }

    /// <summary>
    /// Prints with the print dialog shown, using no fixed printer and the document's own name.
    /// </summary>
    private void m_filePrint_Click(object sender, EventArgs e)
    {
      Print(true, null, null);
    }

    /// <summary>
    /// Toggles the button and copies its new checked state into BreakOnLevelChange of the selected
    /// table.
    /// </summary>
    private void m_pageBreakLevelChange_Click(object sender, EventArgs e)
    {
      m_pageBreakLevelChange.Checked = !m_pageBreakLevelChange.Checked;
      CYNEZA.DocModel.DocTable.DocTable docTable =
        (CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.DocView.SelectedElement;
      docTable.BreakOnLevelChange = m_pageBreakLevelChange.Checked;
      m_dockingControl.QueryDocument.IsModified = true;
      m_dockingControl.QueryDocument.Section.NeedMeasure = true;
      UpdateMenuItems();
    }

    /// <summary>
    /// Toggles the button and turns its checked state into a block count: checked gives
    /// PageBreakBlocks1 = 1 and unchecked gives 0.
    /// </summary>
    private void m_pageGroup1_Click(object sender, EventArgs e)
    {
      m_pageGroup1.Checked = !m_pageGroup1.Checked;
      CYNEZA.DocModel.DocTable.DocTable docTable =
        (CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.DocView.SelectedElement;
      if (m_pageGroup1.Checked)
        docTable.PageBreakBlocks1 = 1;
      else
        docTable.PageBreakBlocks1 = 0;
      m_dockingControl.QueryDocument.IsModified = true;
      m_dockingControl.QueryDocument.Section.NeedMeasure = true;
      UpdateMenuItems();
    }

    /// <summary>
    /// This runest the print process for a query document.
    /// </summary>
    /// <param name="showDialog"></param>
    /// <param name="printerName"></param>
    /// <param name="documentName"></param>
    /// 
    /// <remarks>
    /// This disables the document view, resets the page back to 1 (so the reordering report doesn't skip to the
    /// second page.
    /// </remarks>
    internal void Print(bool showDialog, string printerName, string documentName)
    {
      // Printing runs only when the view is exactly a DocView; otherwise the method does nothing,
      // not even refreshing the menus.
      CYNEZA.DocModel.DocView docView = m_dockingControl.DocView;
      if (docView != null && docView.GetType() == typeof(CYNEZA.DocModel.DocView))
      {
        // The view is hidden while the section and page numbers are changed for printing, and
        // shown again once they are restored below.
        docView.Visible = false;
        // The current section number and page number are saved, so the user's position can be put
        // back after printing.
        int pageNo = docView.Document.SectionNumber;
        int secPageNo = docView.Document.Section.PageNo;
        docView.Document.SectionNumber = 1;
        docView.Document.Section.PageNo = 1;

        System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
        if (documentName != null)
          pd.DocumentName = documentName;
        else
          pd.DocumentName = docView.Document.Name;
        // Page rendering is delegated to the document's PrintPage handler, which is attached to a
        // new PrintDocument on each call.
        pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(docView.Document.PrintPage);
        // a document can't have different paper orientation
        bool portraitSection = false;
        // Checks whether any section is portrait. For example, sections [landscape, portrait] set
        // portraitSection, so the default orientation is left as it is.
        for (int i = 0; i < docView.Document.Sections.Count; i++)
        {
          if (docView.Document.Sections.GetByIndex(i).Paper.Landscape == false)
            portraitSection = true;
        }
        // Landscape is set as the default only when every section is landscape; it is then taken
        // from the current section's paper.
        if (portraitSection == false)
          pd.DefaultPageSettings.Landscape = docView.Document.Section.Paper.Landscape;
        m_printDialog.Document = pd;
        // Lets the user choose a page range in the print dialog.
        m_printDialog.AllowSomePages = true;
        if (showDialog)
        {
          DialogResult result = m_printDialog.ShowDialog();

          if (result == DialogResult.OK)
          {
            // A failure while printing is logged and swallowed, so the restore steps below still
            // run.
            try
            {
              pd.PrinterSettings = m_printDialog.PrinterSettings;
              pd.Print();
            }
            catch (Exception e)
            {
              Logger.LogError(e, CYNEZALogLevel.Error);
            }
          }
        }
        else
        {
          // for command line printing
          pd.PrinterSettings.PrinterName = printerName;
          pd.Print();
        }
        // Puts back the section and page numbers saved before printing, then shows the view again
        // and reloads its data.
        docView.Document.SectionNumber = pageNo;
        docView.Document.Section.PageNo = secPageNo;
        docView.Visible = true;
        docView.Document.RefreshData();
        docView.Refresh();
        UpdateMenuItems();
      }
    }

    /// <summary>
    /// Opens RemoveFormattingDialog for the selected element, which must be a DocTable. On OK it
    /// passes the six chosen options to Unhide and reloads the table's data.
    /// </summary>
    private void m_clearFormatting_Click(object sender, EventArgs e)
    {
      CYNEZA.DocModel.DocTable.DocTable docTable =
        (CYNEZA.DocModel.DocTable.DocTable)m_dockingControl.DocView.SelectedElement;
      RemoveFormattingDialog form = new RemoveFormattingDialog();
      if (form.ShowDialog() == DialogResult.OK)
      {
        docTable.Unhide(form.UnhideColumns, form.UnhideRows, form.RemoveColumnFormatting,
          form.RemoveRowFormatting, form.RemoveMemberFormatting,
          form.RemoveCellFormatting);
        docTable.RefreshData();
        UpdateMenuItems();
      }
    }

    /// <summary>
    /// Creates a text element in the current section and inserts it next to the selection, or
    /// through a null anchor when nothing is selected. The new element becomes the only selection
    /// and the view gets focus.
    /// </summary>
    private void m_btnTextArea_Click(object sender, EventArgs e)
    {
      CYNEZA.DocModel.DocView docView = m_dockingControl.DocView;
      CYNEZA.DocModel.DocText text = new CYNEZA.DocModel.DocText(docView.Document.Section);
      bool insertBefore = false;
      if (docView.SelectedElement != null)
      {
        // The position dialog is shown only when there is a selection to anchor to. Its result is
        // ignored, and only its Before flag is read.
        CYNEZA.DocModel.InsertElementDialog insertElement = new CYNEZA.DocModel.InsertElementDialog();
        insertElement.ShowDialog();
        insertBefore = insertElement.Before;
      }
      if (docView.SelectedElement != null)
      {
        docView.Document.InsertElement(text, docView.SelectedElement, insertBefore);
      }
      else
      {
        docView.Document.InsertElement(text, null, insertBefore);
      }
      docView.Document.IsModified = true;
      docView.DeselectAll();
      docView.Select(text);

      UpdateMenuItems();
      docView.Focus();
      docView.Refresh();
    }

    /// <summary>
    /// Inserts a layout table sized by the column and row counts from the insert dialog, placing it
    /// before or after the selection according to the dialog's InsertBefore. Nothing happens if the
    /// dialog is not closed with OK.
    /// </summary>
    private void m_btnLayoutTable_Click(object sender, EventArgs e)
    {
      CYNEZA.DocModel.TableInsertDialog dlg = new CYNEZA.DocModel.TableInsertDialog();
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        CYNEZA.DocModel.DocView docView = m_dockingControl.DocView;
        CYNEZA.DocModel.DocTable.LayoutTable layoutTable = new CYNEZA.DocModel.DocTable.LayoutTable(
          docView.Document.Section, dlg.ColumnCount, dlg.RowCount);

        // With no selection there is nothing to anchor to, so the table is inserted through a null
        // anchor and the dialog's InsertBefore is not used.
        if (docView.SelectedElement != null)
        {
          if (dlg.InsertBefore)
            docView.Document.InsertElement(layoutTable, docView.SelectedElement, true);
          else
            docView.Document.InsertElement(layoutTable, docView.SelectedElement, false);
        }
        else
        {
          docView.Document.InsertElement(layoutTable, null, false);
        }
        docView.Document.IsModified = true;
        docView.DeselectAll();
        docView.Select(layoutTable);

        UpdateMenuItems();
        docView.Refresh();
      }
    }

    /// <summary>
    /// Lets the user pick an image file, loads it into a new image element, and inserts it after
    /// the selection, or through a null anchor when nothing is selected.
    /// </summary>
    private void m_btnPicture_Click(object sender, EventArgs e)
    {
      OpenFileDialog fileDlg = new OpenFileDialog();
      // The filter string alternates a description and a pattern list separated by '|'. The first
      // entry groups all the listed extensions, and the later entries list each format on its own.
      fileDlg.Filter = "All Pictures (*.emf;*.wmf;*.jpg;*.jpeg;*.jfif;*.jpe;*.png;*.bmp;*.dib;*.rle;" +
        "*.bmz;*.gif;*.gfa;*.emz;*.pcz;*.pcd;*.pcx;*.cdr;*.cgm;*.eps;*.fpx;*.mix;*.pct;*.pict;*.tif;" +
        "*.tiff;*.wpg)|*.emf;*.wmf;*.jpg;*.jpeg;*.jfif;*.jpe;*.png;*.bmp;*.dib;*.rle;*.bmz;*.gif;*.gfa;*.emz;" +
        "*.pcz;*.pcd;*.pcx;*.cdr;*.cgm;*.eps;*.fpx;*.mix;*.pct;*.pict;*.tif;*.tiff;*.wpg|Windows Enhanced Metafile " +
        "(*.emf)|*.emf|Windows Metafile (*.wmf)|*.wmf|JPEG File Interchange Format (*.jpg;*.jpeg;*.jfif;*.jpe)|" +
        "*.jpg;*.jpeg;*.jfif;*.jpe|Portable Network Graphics (*.png)|*.png|Windows Bitmap (*.bmp;*.dib;*.rle;*.bmz)|" +
        "*.bmp;*.dib;*.rle;*.bmz|Graphics Interchange Format (*.gif;*.gfa)|*.gif;*.gfa|Compressed Windows Metafile " +
        "(*.emz)|*.emz|Compressed Macintosh PICT (*.pcz)|*.pcz|Kodak Photo CD (*.pcd)|*.pcd|PC Paintbrush (*.pcx)|" +
        "*.pcx|CorelDraw (*.cdr)|*.cdr|Encapsulated Postscript (*.eps)|*.eps|FPX Format (*.fpx)|*.fpx|PictureIt! " +
        "Format (*.mix)|*.mix|Macintosh PICT (*.pct|*.pict)|*.pct;*.pict|Tag Image File Format (*.tif|*.tiff)|*.tif;" +
        "*.tiff|WordPerfect Graphics (*.wpg)|*.wpg";

      if (fileDlg.ShowDialog() == DialogResult.OK)
      {
        CYNEZA.DocModel.DocView docView = m_dockingControl.DocView;
        CYNEZA.DocModel.DocImage image = new CYNEZA.DocModel.DocImage(docView.Document.Section);
        // If the image fails to load, the error is logged and shown, and the method returns before
        // anything is inserted, so the document stays unmodified.
        try
        {
          image.Image = Image.FromFile(fileDlg.FileName);
        }
        catch (Exception ex)
        {
          Logger.LogError(ex, CYNEZALogLevel.Error);
          MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }
        if (docView.SelectedElement != null)
        {
          docView.Document.InsertElement(image, docView.SelectedElement, false);
        }
        else
        {
          docView.Document.InsertElement(image, null, false);
        }
        docView.Document.IsModified = true;
        docView.DeselectAll();
        docView.Select(image);

        UpdateMenuItems();
        docView.Refresh();
      }
    }

    /// <summary>
    /// Treats the first entry in the view's selections as a LayoutTable and calls
    /// InsertColumn(true) on it. This handler marks the document modified and refreshes the view,
    /// but does not set NeedMeasure or call UpdateMenuItems.
    /// </summary>
    private void m_btnInsertColumnLeft_Click(object sender, EventArgs e)
    {
      CYNEZA.DocModel.DocView docView = m_dockingControl.DocView;
      CYNEZA.DocModel.DocTable.LayoutTable docTable =
        (CYNEZA.DocModel.DocTable.LayoutTable)docView.Selections.GetByIndex(0);
      docTable.InsertColumn(true);
      docView.Document.IsModified = true;
      docView.Refresh();
    }
  }
}
