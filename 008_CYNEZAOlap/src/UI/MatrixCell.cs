/*
 * Represents one value cell of a grid matrix, built from either an AdomdClient cell or a wrapped
 * cell, and works out how that value is shown, sized and painted. Display text, font, format
 * string and data scale come from the cell's own settings first and otherwise from the owning
 * CellMatrixControl, which every cell keeps a reference to. Whether the cell is leaf,
 * intersection, calculated or protected is worked out from the grid's column and row axis
 * controls, the control's filter flags and the investigator's form attributes. Those flags in turn
 * choose the background brush colours. Measure and Paint both go through DisplayText and CellFont,
 * or through GetImage when the value is a KPI code or base64 image data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.AnalysisServices.AdomdClient;
using CYNEZA.Olap.Tools;
using System.IO;

namespace CYNEZA.Olap.UI
{
    using ADOMD = CYNEZAAdomdWrap;

    internal class MatrixCell : CellBase
    {

        /// <summary>
        /// Margins are added twice to each measured size and taken off twice in Paint, e.g. text
        /// measured at 40.2 x 13.6 gives Ceiling 41 + 4 = 45 wide and 14 + 2 = 16 high.
        /// </summary>
        private static int m_cellMarginWidth = 2;
        private static int m_cellMarginHeight = 1;


        /// <summary>
        /// Static, so one pen is shared by every MatrixCell; it is created on first access of its
        /// property and not disposed here.
        /// </summary>
        private static Pen m_borderPen;
        
        
        private static Pen m_borderPenSelected;
        
        
        private static Pen m_borderPenInherited;
        
        
        /// <summary>
        /// Transparent means no colour has been set; ForegroundBrush and Paint compare against it
        /// to fall back to the control's colours or to skip the fill.
        /// </summary>
        private Color m_backgroundColor = Color.Transparent;
        
        
        private Color m_foregroundColor = Color.Transparent;
        
        
        /// <summary>
        /// Ordinals index this cell's position into the column and row axis controls for leaf,
        /// calculated-member, protection and address lookups.
        /// </summary>
        private int m_columnOrdinal;
        
        
        private int m_rowOrdinal;
        
        
        /// <summary>
        /// Set only from exceptions, in the AdomdClient constructor and in DisplayText.
        /// </summary>
        private string m_tooltip;

        /// <summary>
        /// Starts protected; only the AdomdClient constructor can clear it, and IsProtected can
        /// still report true for other reasons.
        /// </summary>
        private bool m_protected = true;
        private CellMatrixControl m_matrixControl;


        /// <summary>
        /// Raw cell value; m_formattedValue is null when the AdomdClient cell gave no formatted
        /// text, so DisplayText falls back to the raw value.
        /// </summary>
        private object m_value;
        private string m_formattedValue;

        /// <summary>
        /// Per-cell font overrides; null, 0 and false mean the matching part of the control's
        /// CellFont is used.
        /// </summary>
        private string m_fontName;
        private bool m_bold;
        private bool m_italic;
        private float m_fontSize;
        private string m_formatString;

        /// <summary>
        /// Three-state cache for IsCalculated: -1 not yet worked out, 0 false, 1 true; once set it
        /// is never reset, not even by UpdateData.
        /// </summary>
        private short m_isCalculated = -1;
        private bool m_valueModified;

        /// <summary>
        /// Takes value, formatted text and updatability from an AdomdClient cell; any failure while
        /// reading them turns the cell into an error cell.
        /// </summary>
        internal MatrixCell(CellMatrixControl matrixControl, Cell cell, int columnOrdinal, int rowOrdinal)
        {
            m_matrixControl = matrixControl;
            try
            {
                m_value = cell.Value;
                // An empty formatted string is stored as null, so DisplayText treats it the same
                // as a missing one.
                if (cell.FormattedValue == null || cell.FormattedValue.Length == 0)
                {
                    m_formattedValue = null;
                }
                else
                {
                    m_formattedValue = cell.FormattedValue;
                }
                // When the cell has no UPDATEABLE property, m_protected stays true.
                CellProperty property = cell.CellProperties.Find("UPDATEABLE");
                if (property != null)
                {
                    // The property value is unboxed as uint, so a value of another type throws and
                    // lands in the catch below; 0, 1 and 2 are the only values that clear
                    // protection.
                    if ((uint)property.Value == 0u || (uint)property.Value == 1u || (uint)property.Value == 2u)
                        m_protected = false;
                }
            }
            catch (Exception ex)
            {
                // The exception message becomes the tooltip and both value fields hold the
                // localized calculation-error text, so IsImage is false and DisplayText shows that
                // text.
                m_tooltip = ex.Message;
                m_value = m_formattedValue = NLS.GetString(NLS.str_CalculationError);
            }
            
            // Ordinals are set after the try, so they hold even when reading the cell failed.
            this.m_columnOrdinal = columnOrdinal;
            this.m_rowOrdinal = rowOrdinal;
        }


        /// <summary>
        /// The wrapped-cell overload has no UPDATEABLE check, so the cell stays protected by
        /// m_protected; the formatted value is not normalized, and a failure gives the literal text
        /// "Error" with no tooltip.
        /// </summary>
        internal MatrixCell(CellMatrixControl matrixControl, ADOMD.Cell cell, int columnOrdinal, int rowOrdinal)
        {
            m_matrixControl = matrixControl;
            try
            {
                m_value = cell.Value;
                m_formattedValue = cell.FormattedValue;
            }
            catch
            {
                m_value = m_formattedValue = "Error";
            }
            this.m_columnOrdinal = columnOrdinal;
            this.m_rowOrdinal = rowOrdinal;
        }

        internal Color BackgroundColor
        {
            get
            {
                return m_backgroundColor;
            }
            set
            {
                m_backgroundColor = value;
            }
        }

        internal Color ForegroundColor
        {
            get
            {
                return m_foregroundColor;
            }
            set
            {
                m_foregroundColor = value;
            }
        }

        internal bool Bold
        {
            get
            {
                return m_bold;
            }
            set
            {
                m_bold = value;
            }
        }

        internal bool Italic
        {
            get
            {
                return m_italic;
            }
            set
            {
                m_italic = value;
            }
        }

        internal float FontSize
        {
            get
            {
                return m_fontSize;
            }
            set
            {
                m_fontSize = value;
            }
        }

        internal string FontName
        {
            get
            {
                return m_fontName;
            }
            set
            {
                m_fontName = value;
            }
        }

        internal string CellFormatString
        {
            get
            {
                return m_formatString;
            }
            set
            {
                m_formatString = value;
            }
        }
        /// <summary>
        /// All three border pens are created with the same colour and width.
        /// </summary>
        internal override Pen BorderPenNotSelected
        {
            get
            {
                if (m_borderPen == null)
                {
                    m_borderPen = new Pen(Color.FromArgb(208, 215, 229), 1);
                }
                return m_borderPen;
            }
        }


        internal override Pen BorderPenSelected
        {
            get
            {
                if (m_borderPenSelected == null)
                {
                    m_borderPenSelected = new Pen(Color.FromArgb(208, 215, 229), 1);
                }
                return m_borderPenSelected;
            }
        }


        internal override Pen BorderPenInherited
        {
            get
            {
                if (m_borderPenInherited == null)
                {
                    m_borderPenInherited = new Pen(Color.FromArgb(208, 215, 229), 1);
                }
                return m_borderPenInherited;
            }
        }

        /// <summary>
        /// Precedence: a modified value is blue, then an explicit foreground colour, then the
        /// control's ForeColor; each get returns a new brush, which Paint disposes after drawing.
        /// </summary>
        internal Brush ForegroundBrush
        {
            get
            {
                if (m_valueModified)
                {
                    return new SolidBrush(Color.Blue);
                }
                else if (m_foregroundColor != Color.Transparent)
                {
                    return new SolidBrush(m_foregroundColor);
                }
                else
                {
                    return new SolidBrush(m_matrixControl.ForeColor);
                }
            }
        }
        /// <summary>
        /// In modeling mode with data entry allowed, a write-enabled protected cell is light grey,
        /// a cell that is not write-enabled or is a leaf gets the window colour, and any other
        /// (write-enabled, unprotected, non-leaf) cell is wheat. The last else pairs with the outer
        /// if, so outside modeling mode the window colour is used. Reading IsProtected also fills
        /// the IsCalculated cache.
        /// </summary>
        internal override Brush BackgroundBrushNotSelected
        {
            get
            {
                if (m_matrixControl.GridControl.Investigator.FormAttributes.ModelingActive && m_matrixControl.GridControl.Investigator.FormAttributes.AllowDataEntry)
                    if (m_matrixControl.GridControl.Investigator.IsWriteEnabled && this.IsProtected)
                        return new SolidBrush(Color.FromArgb(230, 230, 230));
                    else if (!m_matrixControl.GridControl.Investigator.IsWriteEnabled || this.IsLeaf)
                        return new SolidBrush(SystemColors.Window);
                    else
                        return new SolidBrush(Color.Wheat);
                else
                    return new SolidBrush(SystemColors.Window);
            }
        }


        /// <summary>
        /// Uses the same decision and the same colours as the not-selected brush; a new brush is
        /// returned on each get.
        /// </summary>
        internal override Brush BackgroundBrushSelected
        {
            get
            {
                if (m_matrixControl.GridControl.Investigator.FormAttributes.ModelingActive && m_matrixControl.GridControl.Investigator.FormAttributes.AllowDataEntry)
                    if (m_matrixControl.GridControl.Investigator.IsWriteEnabled && this.IsProtected)
                        return new SolidBrush(Color.FromArgb(230, 230, 230));
                    else if (!m_matrixControl.GridControl.Investigator.IsWriteEnabled || this.IsLeaf)
                        return new SolidBrush(SystemColors.Window);
                    else
                        return new SolidBrush(Color.Wheat);
                else
                    return new SolidBrush(SystemColors.Window);
            }
        }


        /// <summary>
        /// Same decision as the other background brushes, but each case has its own inherited
        /// colour; outside modeling mode it is still the window colour.
        /// </summary>
        internal override Brush BackgroundBrushInherited
        {
            get
            {
                if (m_matrixControl.GridControl.Investigator.FormAttributes.ModelingActive && m_matrixControl.GridControl.Investigator.FormAttributes.AllowDataEntry)
                    if (m_matrixControl.GridControl.Investigator.IsWriteEnabled && this.IsProtected)
                        return new SolidBrush(Color.FromArgb(200, 200, 200));
                    else if (!m_matrixControl.GridControl.Investigator.IsWriteEnabled || this.IsLeaf)
                        return new SolidBrush(Color.FromArgb(234, 236, 245));
                    else
                        return new SolidBrush(Color.FromArgb(239, 203, 137));
                else
                    return new SolidBrush(SystemColors.Window);
            }
        }

        internal int ColumnOrdinal
        {
            get
            {
                return m_columnOrdinal;
            }
        }


        internal int RowOrdinal
        {
            get
            {
                return m_rowOrdinal;
            }
        }
        /// <summary>
        /// The cell's own format string wins whenever it is not null, even if empty; otherwise the
        /// control's string is used only when non-empty, so null means no format anywhere.
        /// </summary>
        internal string FormatString
        {
            get
            {
                if (m_formatString != null)
                {
                    return m_formatString;
                }
                if (m_matrixControl.FormatString != null && m_matrixControl.FormatString.Length > 0)
                {
                    return m_matrixControl.FormatString;
                }
                return null;
            }
        }

        /// <summary>
        /// Any override builds a new Font that mixes the overrides with the control's font, e.g.
        /// only m_bold set gives the control's family and size in bold. Callers must dispose the
        /// result when it is not the control's CellFont, as Measure and Paint do.
        /// </summary>
        private Font CellFont
        {
            get
            {

                if (m_fontName != null || m_fontSize > 0 || m_bold || m_italic)
                {
                    string font = m_fontName;
                    if (m_fontName == null)
                    {
                        font = m_matrixControl.CellFont.FontFamily.Name;
                    }
                    float size = m_fontSize;
                    if (m_fontSize == 0)
                    {
                        size = m_matrixControl.CellFont.SizeInPoints;
                    }
                    FontStyle fontStyle = FontStyle.Regular;
                    if (m_bold)
                    {
                        fontStyle |= FontStyle.Bold;
                    }
                    if (m_italic)
                    {
                        fontStyle |= FontStyle.Italic;
                    }
                    return new Font(font, size, fontStyle);
                }
                return m_matrixControl.CellFont;
            }
        }
        /// <summary>
        /// Divisor applied to numeric values in DisplayText; values above 1 force the raw value to
        /// be reformatted.
        /// </summary>
        internal int DataScale
        {
            get
            {
                return m_matrixControl.DataScale;
            }
        }

        internal string Tooltip
        {
            get
            {
                return m_tooltip;
            }
        }
        internal bool IsImage
        {
            get
            {
                if (m_value != null)
                {
                    string strVal = m_value.ToString();
                    if (strVal.StartsWith("@KPI") || strVal.StartsWith("iVBORw0"))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns a new Image each call; callers dispose it, as Measure and Paint do.
        /// </summary>
        private Image GetImage()
        {
            Image img = null;
            if (this.DisplayText.StartsWith("@KPI"))
            {
                // KPI text is split on colons as @KPI:set:level, e.g. "@KPI:Road Signs:-1" gives
                // set "ROAD SIGNS" and level -1, which selects RedRoadSign.
                string[] parts = this.DisplayText.Split(':');
                int l = 0;
                // With no set part, SHAPES is used; with a missing or non-integer level, level 0
                // (amber) is used.
                string set = "SHAPES";
                if (parts.Length > 1)
                {
                    set = parts[1].ToUpper();
                }
                if (parts.Length > 2 && int.TryParse(parts[2], out l))
                {
                    //Don't change anything
                }
                else
                {
                    l = 0;
                }
                // Positive, zero and negative levels select green, amber and red images; unknown
                // set names fall to the shapes images.
                switch (set)
                {
                    case "SHAPES":
                        if (l>0)
                            img = m_matrixControl.KpiImages.Images["ShapeGreen"];
                        else if (l==0)
                            img = m_matrixControl.KpiImages.Images["ShapeAmber"];
                        else
                            img = m_matrixControl.KpiImages.Images["ShapeRed"];
                        break;
                    case "ROAD SIGNS":
                        if (l>0)
                            img = m_matrixControl.KpiImages.Images["GreenRoadSign"];
                        else if (l==0)
                            img = m_matrixControl.KpiImages.Images["AmberRoadSign"];
                        else
                            img = m_matrixControl.KpiImages.Images["RedRoadSign"];
                        break;
                    case "SMILEY FACE":
                        if (l>0)
                            img = m_matrixControl.KpiImages.Images["GreenSmiley"];
                        else if (l==0)
                            img = m_matrixControl.KpiImages.Images["AmberSmiley"];
                        else
                            img = m_matrixControl.KpiImages.Images["RedSmiley"];
                        break;
                    case "STANDARD ARROW":
                        if (l > 0)
                            img = m_matrixControl.KpiImages.Images["GreenArrowUp"];
                        else if (l == 0)
                            img = m_matrixControl.KpiImages.Images["AmberArrowRight"];
                        else
                            img = m_matrixControl.KpiImages.Images["RedArrowDown"];
                        break;
                    case "STATUS ARROW - ASCENDING":
                        if (l > 0)
                            img = m_matrixControl.KpiImages.Images["GreenArrowUp"];
                        else if (l == 0)
                            img = m_matrixControl.KpiImages.Images["AmberArrowRight"];
                        else
                            img = m_matrixControl.KpiImages.Images["RedArrowDown"];
                        break;
                    // Descending reverses the colours: a positive level shows a red up arrow and a
                    // negative one a green down arrow.
                    case "STATUS ARROW - DESCENDING":
                        if (l > 0)
                            img = m_matrixControl.KpiImages.Images["RedArrowUp"];
                        else if (l == 0)
                            img = m_matrixControl.KpiImages.Images["AmberArrowRight"];
                        else
                            img = m_matrixControl.KpiImages.Images["GreenArrowDown"];
                        break;
                    default:
                        if (l > 0)
                            img = m_matrixControl.KpiImages.Images["ShapeGreen"];
                        else if (l == 0)
                            img = m_matrixControl.KpiImages.Images["ShapeAmber"];
                        else
                            img = m_matrixControl.KpiImages.Images["ShapeRed"];
                        break;
                }
                
            }
            else
            {
                // Non-KPI image values are decoded from base64 into a memory stream, which is
                // rewound to 0 before Image.FromStream reads it.
                Byte[] bytes = Convert.FromBase64String(m_value.ToString());
                MemoryStream stream = new MemoryStream(bytes, 0, bytes.Length);
                stream.Write(bytes, 0, bytes.Length);
                stream.Position = 0;
                img = Image.FromStream(stream, true);
            }
            return img;
        }

        /// <summary>
        /// Computed on each get and never cached, so changes to the control's DataScale or
        /// FormatString show up on the next paint.
        /// </summary>
        internal string DisplayText
        {
            get
            {
                try
                {
                    // The raw value is reformatted when there is no formatted text, when a scale
                    // above 1 is set, or when any format string applies; a null raw value falls
                    // through to the formatted text.
                    if (m_formattedValue == null || DataScale > 1 || FormatString != null)
                    {
                        if (m_value != null)
                        {
                            double doubleValue;
                            // Only values whose text parses as a double are scaled, e.g. 1234567
                            // with DataScale 1000 and no format gives 1234.567 shown with "N" in
                            // the current culture, "1,234.57" under en-US; other values show their
                            // ToString text.
                            if (Double.TryParse(m_value.ToString(), out doubleValue))
                            {
                                if (FormatString != null)
                                {
                                    return (doubleValue / DataScale).ToString(FormatString);
                                }
                                else
                                {
                                    return (doubleValue / DataScale).ToString("N", System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
                                }
                            }
                            else
                            {
                                return m_value.ToString();
                            }
                        }
                    }
                    // Reached when the value is null or no reformatting was needed: formatted text
                    // wins, otherwise the raw value's text, or an empty string when both are null.
                    if (m_formattedValue == null)
                    {
                        if (m_value == null)
                        {
                            return "";
                        }
                        else
                        {
                            return m_value.ToString();
                        }
                    }
                    else
                    {
                        return m_formattedValue;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, e.g. from a bad format string, stores the full exception text
                    // as the tooltip and shows "#Error" in the cell.
                    m_tooltip = ex.ToString();
                    return "#Error";
                }
            }
        }

        /// <summary>
        /// When true, ForegroundBrush draws the text in blue.
        /// </summary>
        internal bool ValueModified
        {
            get { return m_valueModified; }
            set { m_valueModified = value; }
        }

        /// <summary>
        /// A cell is a leaf only when its column position, its row position and the control's
        /// filter are all leaves.
        /// </summary>
        internal bool IsLeaf
        {
            get
            {
                if (!m_matrixControl.GridControl.ColumnAxisControl.IsLeaf(ColumnOrdinal))
                    return false;
                if (!m_matrixControl.GridControl.RowAxisControl.IsLeaf(RowOrdinal))
                    return false;
                if (!m_matrixControl.IsLeafFilter)
                    return false;
                return true;
            }
        }
        
        /// <summary>
        /// Counts the non-leaf parts among column, row and filter and reports an intersection when
        /// at least two are non-leaf, e.g. non-leaf column, leaf row and non-leaf filter give 2 and
        /// return true. When both axes are non-leaf, the filter is not checked.
        /// </summary>
        internal bool IsIntersection
        {
            get
            {
                int score = 0;
                if (!m_matrixControl.GridControl.ColumnAxisControl.IsLeaf(ColumnOrdinal))
                    score++;
                if (!m_matrixControl.GridControl.RowAxisControl.IsLeaf(RowOrdinal))
                    score++;
                if (score > 1)
                    return true;
                if (!m_matrixControl.IsLeafFilter)
                    score++;
                if (score > 1)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Checks run in order: the control's calculated-member filter, the column member, the row
        /// member, then the cell's MDX address in the investigator's calculated cells, and in its
        /// server-calculated cells only when script update is allowed. The first result is cached
        /// in m_isCalculated, so later changes to those sets are not seen by this cell.
        /// </summary>
        internal bool IsCalculated
        {
            get
            {
                if (m_isCalculated == 0)
                    return false;
                if (m_isCalculated == 1)
                    return true;
                else if (m_matrixControl.IsCalculatedMemberFilter)
                {
                    m_isCalculated = 1;
                    return true;
                }
                else if (m_matrixControl.GridControl.ColumnAxisControl.IsCalculatedMember(ColumnOrdinal))
                {
                    m_isCalculated = 1;
                    return true;
                }
                else if (m_matrixControl.GridControl.RowAxisControl.IsCalculatedMember(RowOrdinal))
                {
                    m_isCalculated = 1;
                    return true;
                }
                else
                {
                    string address = m_matrixControl.GetMdxAddress(m_columnOrdinal, m_rowOrdinal);
                    if (m_matrixControl.GridControl.Investigator.CalculatedCells.Contains(address))
                    {
                        m_isCalculated = 1;
                        return true;
                    }
                    else if(m_matrixControl.GridControl.Investigator.FormAttributes.AllowScriptUpdate &&
                        m_matrixControl.GridControl.Investigator.ServerCalculatedCells.Contains(address))
                    {
                        m_isCalculated = 1;
                        return true;
                    }
                    else
                    {
                        m_isCalculated = 0;
                        return false;
                    }
                }
            }
        }



        /// <summary>
        /// Any structural reason (calculated, intersection, non-leaf filter, protected column or
        /// row) makes the cell protected; otherwise the UPDATEABLE-derived flag decides.
        /// IsCalculated is read first, so this also fills its cache.
        /// </summary>
        internal bool IsProtected
        {
            get
            {
                if (IsCalculated || 
                    IsIntersection || 
                    !m_matrixControl.IsLeafFilter || 
                    m_matrixControl.GridControl.ColumnAxisControl.IsProtected(ColumnOrdinal) || 
                    m_matrixControl.GridControl.RowAxisControl.IsProtected(RowOrdinal))
                {
                    return true;
                }
                return m_protected;
            }
        }

        /// <summary>
        /// Unlike the constructor, this has no catch and keeps an empty formatted string, so
        /// DisplayText then shows empty text unless scale or format forces reformatting; tooltip,
        /// protection and the calculated cache are left as they were.
        /// </summary>
        internal void UpdateData(Cell cell)
        {
            m_value = cell.Value;
            m_formattedValue = cell.FormattedValue;
        }

        /// <summary>
        /// One sorted list is filled by the column axis, then the row axis, then the matrix
        /// control's own part (passed by ref), with parentOnly forwarded to each.
        /// </summary>
        internal SortedList<string, string> GetAddress(bool parentOnly)
        {
            SortedList<string, string> addressList = new SortedList<string, string>();
            m_matrixControl.GridControl.ColumnAxisControl.GetAddress(m_columnOrdinal, ref addressList, parentOnly);
            m_matrixControl.GridControl.RowAxisControl.GetAddress(m_rowOrdinal, ref addressList, parentOnly);
            m_matrixControl.GetAddress(ref addressList, parentOnly);
            return addressList;
        }

        internal object Value
        {
            get
            {
                return m_value;
            }
        }

        /// <summary>
        /// Images report their own size with no margins; text is measured in the cell's font with
        /// margins added, and a font built by CellFont is disposed after measuring.
        /// </summary>
        internal Size Measure(Graphics g)
        {
            if (IsImage)
            {
                using (Image img = GetImage())
                {
                    return img.Size;
                }
            }
            
            Font font = CellFont;
            SizeF size = g.MeasureString(DisplayText, font);
            if (font != m_matrixControl.CellFont)
                font.Dispose();
            return new Size((int)(Math.Ceiling(size.Width) + m_cellMarginWidth * 2), (int)(Math.Ceiling(size.Height) + m_cellMarginHeight * 2));
        }

        /// <summary>
        /// Same as the single-argument Measure, but the text is measured with a wrapping width of
        /// constraint.
        /// </summary>
        internal Size Measure(Graphics g, int constraint)
        {
            if (IsImage)
            {
                using (Image img = GetImage())
                {
                    return img.Size;
                }
            }
            Font font = CellFont;
            SizeF size = g.MeasureString(DisplayText, font, constraint);
            if (font != m_matrixControl.CellFont)
                font.Dispose();
            return new Size((int)(Math.Ceiling(size.Width) + m_cellMarginWidth * 2), (int)(Math.Ceiling(size.Height) + m_cellMarginHeight * 2));
        }

        internal override void OnMouseMove(int x, int y)
        {
            base.OnMouseMove(x, y);
        }


        /// <summary>
        /// Hidden cells draw nothing, not even the base part; base.Paint runs before anything else
        /// this method draws.
        /// </summary>
        internal override void Paint(Graphics g, CellBase[] neighbours)
        {
            if (this.Hidden)
                return;
            base.Paint(g, neighbours);

            if (IsImage)
            {
                Image img = GetImage();
                if (img != null)
                {
                    string strVal = m_value.ToString();
                    // Decoded base64 images are drawn at the left edge and centred vertically; KPI
                    // icons are centred both ways.
                    if (strVal.StartsWith("iVBORw0"))
                    {
                        g.DrawImage(img, DrawRect.X, DrawRect.Y + ((DrawRect.Height - img.Height) / 2), img.Width, img.Height);
                        img.Dispose();
                        return;
                    }
                    else
                    {
                        g.DrawImage(img, DrawRect.X + ((DrawRect.Width - img.Width) / 2), DrawRect.Y + ((DrawRect.Height - img.Height) / 2), img.Width, img.Height);
                        img.Dispose();
                        return;
                    }
                }
                // An image cell whose image is null draws no text and no calculated marker.
                return;
            }


            // An explicit background colour is filled over whatever base.Paint drew.
            if (m_backgroundColor != Color.Transparent)
            {
                Brush backgroundBrush = new SolidBrush(m_backgroundColor);
                g.FillRectangle(backgroundBrush, DrawRect);
                backgroundBrush.Dispose();
            }


            // Text is right-aligned, centred vertically and cut with an ellipsis when it does not
            // fit.
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Far;
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // The text box is inset by the margins, e.g. DrawRect (10, 5, 100, 20) gives (12, 6,
            // 96, 18).
            Rectangle drawArea = new Rectangle(DrawRect.X + m_cellMarginWidth, DrawRect.Y + m_cellMarginHeight, DrawRect.Width - m_cellMarginWidth * 2, DrawRect.Height - m_cellMarginHeight * 2);

            Brush brush = ForegroundBrush;
            Font cellFont = CellFont;
            g.DrawString(DisplayText, cellFont, brush, drawArea, format);
            if (cellFont != m_matrixControl.CellFont)
                cellFont.Dispose();
            format.Dispose();
            brush.Dispose();

            //Draw a small marker to show that the cell was calculated by a function or in the script.
            if (IsCalculated)
                g.DrawImage(m_matrixControl.CellFunctionImage, new Point(DrawRect.X + 2, DrawRect.Y + 2));
        }

    }
}
