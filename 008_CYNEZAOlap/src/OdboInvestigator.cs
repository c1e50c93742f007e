/*
 * Presents the result of an MDX query against an OLAP cube as a grid of label and data cells, read
 * through ADOMD and ADODB COM objects, and persists the query definition to XML. Open reads the
 * cube's dimension and hierarchy schema rowsets into SelectionTree objects. Execute takes the
 * override MDX or the generated one and opens m_cellset, which the grid accessors then read.
 * Row-axis member labels fill the first RowLabelCount grid columns and column-axis labels the
 * first ColumnLabelCount rows, with cellset cells below and to the right. The count getters re-run
 * Execute when the cellset is closed and set m_zeroRecords on an empty axis, which GetData then
 * honours; writes go back through an UPDATE CUBE statement inside a transaction.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using CYNEZA.DocModel;
using CYNEZA.DocModel.DocTable;
using CYNEZA.Common.Utils;
using CYNEZA.Olap.InvestigatorInternals;

namespace CYNEZA.Olap
{
    /// <summary>
    /// Investigator over an ODBO connection. The cube schema comes from ADODB OpenSchema rowsets
    /// and the data from an ADOMD CellsetClass. Axes, dimensions, substitutions and MDX generation
    /// are inherited from Investigator.
    /// </summary>
    public class OdboInvestigator : Investigator
    {
        /// <summary>
        /// Connection holder for schema reads, queries and updates. It is set by the constructor
        /// taking a connection string, by the OlapDataSource or DataSource setters, or by Load,
        /// either from a shared collection or from XML.
        /// </summary>
        private OdboDataSource m_dataSource;
        /// <summary>
        /// Result of the last executed MDX. It is null before any execution, after Clear, when the
        /// cube or all axes are empty, or when opening failed. Axes[0] supplies the grid's column
        /// positions and Axes[1] its row positions.
        /// </summary>
        private ADOMD.CellsetClass m_cellset;

        /// <summary>
        /// Grid width is one label column per row-axis dimension plus one column per column
        /// position; 5 column positions and 2 row dimensions give 7. A missing cellset, or an empty
        /// column axis, yields 2 instead.
        /// </summary>
        public override int ColumnCount
        {
            get
            {
                if (m_cellset != null)
                {
                    // A closed cellset is re-executed first so the counts describe a live result
                    // rather than stale positions.
                    if (m_cellset.State == (int)ADODB.ObjectStateEnum.adStateClosed)
                    {
                        Execute();
                    }
                    if (m_cellset.Axes[0].Positions.Count > 0)
                        return m_cellset.Axes[0].Positions.Count + m_cellset.Axes[1].DimensionCount;
                    // Set true here and in the other count getters, and reset by Execute and
                    // AsyncExecute; GetData reads it to return "No Data" fields.
                    m_zeroRecords = true;
                    return 2;//2
                }
                else
                {
                    return 2;//2
                }
            }
        }

        /// <summary>
        /// Grid height is one label row per column-axis dimension plus one row per row position; 10
        /// row positions and 1 column dimension give 11. A missing cellset, or an empty row axis,
        /// yields 4.
        /// </summary>
        public override int RowCount
        {
            get
            {
                if (m_cellset != null)
                {
                    if(m_cellset.State == (int)ADODB.ObjectStateEnum.adStateClosed)
                    {
                        Execute();
                    }
                    if (m_cellset.Axes[1].Positions.Count > 0)
                        return m_cellset.Axes[1].Positions.Count + m_cellset.Axes[0].DimensionCount;
                    m_zeroRecords = true;
                    return 4;
                }
                else
                {
                    return 4;
                }
            }
        }

        /// <summary>
        /// Counts column positions alone, without the label columns. It yields 2 when the column
        /// axis is empty and 1 when there is no cellset.
        /// </summary>
        public override int ColumnPositionCount
        {
            get
            {
                if (m_cellset != null)
                {
                    if (m_cellset.State == (int)ADODB.ObjectStateEnum.adStateClosed)
                    {
                        Execute();
                    }
                    if (m_cellset.Axes[0].Positions.Count > 0)
                        return m_cellset.Axes[0].Positions.Count;
                    m_zeroRecords = true;
                    return 2;//2
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Counts row positions alone, without the label rows. It yields 4 when the row axis is
        /// empty and 3 when there is no cellset.
        /// </summary>
        public override int RowPositionCount
        {
            get
            {
                if (m_cellset != null)
                {
                    if (m_cellset.State == (int)ADODB.ObjectStateEnum.adStateClosed)
                    {
                        Execute();
                    }
                    if (m_cellset.Axes[1].Positions.Count > 0)
                        return m_cellset.Axes[1].Positions.Count;
                    m_zeroRecords = true;
                    return 4;
                }
                else
                {
                    return 3;
                }
            }
        }

        /// <summary>
        /// Resolves a textual cell reference to grid ordinals through OrdinalsFromCellRef and
        /// returns the value GetData finds there. Problems come back as message strings rather than
        /// exceptions, so callers may receive text in place of a value.
        /// </summary>
        public override object GetCellValue(string cellRef)
        {
            int column = -1;
            int row = -1;
            if (!OrdinalsFromCellRef(cellRef, ref column, ref row))
            {
                return "The cell reference '" + cellRef + "' is invalid";
            }
            else
            {
                // The bounds test reads ColumnCount and RowCount, which can re-execute a closed
                // cellset before GetData runs.
                if (column <= this.ColumnCount && row <= this.RowCount && column >= 0 && row >= 0)
                {
                    DataField df = GetData(column, row);
                    // A double NaN is returned as an empty string; other values are returned as
                    // stored in the DataField.
                    if (df.Data.GetType() == typeof(double) && double.IsNaN((double)df.Data))
                    {
                        return "";
                    }
                    else
                    {
                        return df.Data;
                    }
                }
                else
                {
                    return "The cell reference '" + cellRef + "' refers to a cell that is outside the query.";
                }
            }
        }

        /// <summary>
        /// The ODBO twin of AdomdInvestigator.GetData: maps a grid cell to a cellset cell, a label
        /// or the empty corner. Row labels fill the first RowLabelCount columns and column labels
        /// fill the first ColumnLabelCount rows.
        /// </summary>
        public override DataField GetData(int column, int row)
        {
            int col = column;
            int rw = row;
            int rowLabelCnt = RowLabelCount;
            int colLabelCnt = ColumnLabelCount;
            // ColumnCount and RowCount are read before the m_zeroRecords test below because their
            // getters re-execute a closed cellset and set m_zeroRecords for an empty axis.
            int colCnt = ColumnCount;
            int rowCnt = RowCount;
            DataField fld = new DataField();

            // With no cellset or an empty axis, every cell, labels included, becomes a level-0
            // field holding "No Data".
            if (m_cellset != null && !m_zeroRecords)
            {
                // Worked mapping: with rowLabelCnt 2 and colLabelCnt 1, grid cell (3, 4) reads
                // cellset cell (1, 3), which is column position 1 and row position 3.
                if (col >= rowLabelCnt && rw >= colLabelCnt)  // data cell
                {
                    try
                    {
                        // FieldType is set before any cellset access, so a failed read still
                        // yields a DataCell carrying "#Error".
                        fld.FieldType = DataField.DataFieldType.DataCell;
                        ADOMD.Cell cell = m_cellset[col - rowLabelCnt, rw - colLabelCnt];
                        fld.Data = cell.Value;
                        fld.FormattedValue = cell.FormattedValue;
                        // The data cell's Level is the depth of the innermost row-axis member at
                        // this row position.
                        ADOMD.Member memDef = m_cellset.Axes[1].Positions[rw - colLabelCnt].Members[rowLabelCnt - 1];
                        fld.Level = memDef.LevelDepth;

                        // Every provider cell property is copied by name into the field's
                        // Properties.
                        for (int i = 0; i < cell.Properties.Count; i++)
                            fld.Properties.Add(cell.Properties[i].Name, cell.Properties[i].Value);
                    }
                    catch (Exception e)
                    {
                        // A failure anywhere in the block, from the cellset index to a property
                        // copy, is reported through the ErrorMessage property and "#Error" data
                        // rather than thrown.
                        fld.Properties.Add("ErrorMessage", e.Message);
                        fld.Data = "#Error";
                    }
                }
                else if (col < rowLabelCnt) // row label
                {
                    // The top-left block, where label columns and label rows meet, holds empty
                    // DeadCell fields.
                    if (rw < colLabelCnt)
                    {
                        fld.FieldType = DataField.DataFieldType.DeadCell;
                        fld.Data = "";
                    }
                    else
                    {
                        fld.FieldType = DataField.DataFieldType.RowLabel;
                        // Grid column col selects row dimension col, and grid row rw selects row
                        // position rw - colLabelCnt.
                        ADOMD.Member mem = m_cellset.Axes[1].Positions[rw - colLabelCnt].Members[col];
                        LabelData(fld, mem);

                        // HyperlinkUrl receives the member's level name, a lookup that returns the
                        // unique name of the i-th member at this same position, col + 1 and the
                        // row orientation. A null result adds no CYNEZA_URL property.
                        string url = HyperlinkUrl(mem.LevelName, i => m_cellset.Axes[1].Positions[rw - colLabelCnt].Members[i].UniqueName, col + 1, AxisOrientation.Row);
                        if (url != null)
                            fld.Properties.Add("CYNEZA_URL", url);
                    }
                }
                else if (rw < colLabelCnt && col >= rowLabelCnt) // column label
                {
                    // Grid row rw selects column dimension rw at column position col -
                    // rowLabelCnt; with rowLabelCnt 2, cell (5, 0) reads position 3, member 0.
                    fld.FieldType = DataField.DataFieldType.ColumnLabel;
                    ADOMD.Member mem = m_cellset.Axes[0].Positions[col - rowLabelCnt].Members[rw];
                    LabelData(fld, mem);

                    string url = HyperlinkUrl(mem.LevelName, i => m_cellset.Axes[0].Positions[col - rowLabelCnt].Members[i].UniqueName, rw + 1, AxisOrientation.Column);
                    if (url != null)
                        fld.Properties.Add("CYNEZA_URL", url);
                }

                // check if this column row is expanded
                if (rw >= colLabelCnt + 1)
                {
                    // This check runs for every cell from the second data row down, whatever its
                    // type. It compares the innermost row member of the previous position with
                    // this one, and col is reused to hold that dimension's index. When this member
                    // has children and is shallower than its predecessor, for example depth 1
                    // after depth 2, the field is flagged IsExpanded.
                    col = rowLabelCnt - 1;
                    ADOMD.Member mem = m_cellset.Axes[1].Positions[rw - colLabelCnt - 1].Members[col];
                    ADOMD.Member nextMem = m_cellset.Axes[1].Positions[rw - colLabelCnt].Members[col];

                    if (nextMem.ChildCount > 0 && nextMem.LevelDepth < mem.LevelDepth) fld.IsExpanded = true;
                }
            }
            else
            {
                fld.Level = 0;
                fld.Data = "No Data";
            }

            return fld;
        }

        /// <summary>
        /// A label's unique name, caption (or substitution), level and non-empty member properties.
        /// </summary>
        private void LabelData(DataField fld, ADOMD.Member mem)
        {
            // A member without a unique name uses its caption both as the UniqueName property and
            // as the displayed text.
            if (mem.UniqueName != null)
            {
                fld.Properties.Add("UniqueName", mem.UniqueName);
                // A substitution keyed by the unique name replaces the caption, and each "#BLANK#"
                // in its text becomes a space, so "Net#BLANK#Sales" shows as "Net Sales".
                if (m_substitutions.ContainsKey(mem.UniqueName))
                    fld.Data = ((string)m_substitutions.GetByIndex(m_substitutions.IndexOfKey(mem.UniqueName))).Replace("#BLANK#", " ");
                else
                    fld.Data = mem.Caption;
            }
            else
            {
                fld.Properties.Add("UniqueName", mem.Caption);
                fld.Data = mem.Caption;
            }

            fld.Level = mem.LevelDepth;
            // Only member properties whose value renders as a non-empty string are copied.
            for (int i = 0; i < mem.Properties.Count; i++)
            {
                if (mem.Properties[i].Value.ToString().Length > 0)
                    fld.Properties.Add(mem.Properties[i].Name, mem.Properties[i].Value);
            }
        }

        /// <summary>
        /// Data cells and the corner report 0. A row or column label reports the size of its
        /// member's Children collection, with the member located the same way GetData locates it.
        /// </summary>
        public override long GetChildCount(int column, int row)
        {
            int c = column;
            int r = row;
            
            
            if (c >= this.RowLabelCount && r >= this.ColumnLabelCount)
                return 0;
            
            if (c < this.RowLabelCount)
            {
                if (r < this.ColumnLabelCount)
                    return 0;
                ADOMD.Member m = m_cellset.Axes[1].Positions[r - this.ColumnLabelCount].Members[c];
                return m.Children.Count;
            }
            
            else if (r < this.ColumnLabelCount && c >= this.RowLabelCount)
            {
                ADOMD.Member m = m_cellset.Axes[0].Positions[c - this.RowLabelCount].Members[r];
                return m.Children.Count;
            }
            
            return 0;
            
        }
        
        /// <summary>
        /// Writes newValue to the cube cell at the grid position through MDX, taking the tuple text
        /// from CellTuple. With cube Sales, tuple "[Region].[North], [Measures].[Units]", value
        /// 12.5 and equal allocation, the statement is "UPDATE CUBE [Sales] SET ([Region].[North],
        /// [Measures].[Units]) = 12.5 USE_EQUAL_ALLOCATION".
        /// </summary>
        public override void UpdateCell(int column, int row, object newValue)
        {
            // InvariantCulture keeps '.' as the decimal separator, so 12.5 is never written as
            // "12,5" under a comma-decimal locale.
            string szUpdateCommand = "UPDATE CUBE [" + m_cube + "] SET (" + CellTuple(column, row) + ") = " + Convert.ToString(newValue, System.Globalization.CultureInfo.InvariantCulture);

            // Allocation values without a case here append no clause. The weighted forms add "BY"
            // and the weight expression only when WeightExpression is set.
            switch (Allocation)
            {
                case AllocationType.EqualAllocation:
                    szUpdateCommand += " USE_EQUAL_ALLOCATION";
                    break;
                case AllocationType.EqualIncrement:
                    szUpdateCommand += " USE_EQUAL_INCREMENT";
                    break;
                case AllocationType.WeightedAllocation:
                    szUpdateCommand += " USE_WEIGHTED_ALLOCATION";
                    if (WeightExpression != null)
                        szUpdateCommand += " BY " + WeightExpression;
                    break;
                case AllocationType.WeightedIncrement:
                    szUpdateCommand += " USE_WEIGHTED_INCREMENT";
                    if (WeightExpression != null)
                        szUpdateCommand += " BY " + WeightExpression;
                    break;
            }
            // The update runs inside its own transaction. A failure is logged and the transaction
            // rolled back, so the next update can open its own; as in AdomdInvestigator the
            // exception is not passed on (the grid and document callers do not catch it).
            bool inTrans = false;
            try
            {
                m_dataSource.Connection.BeginTrans();
                // inTrans becomes true only after BeginTrans succeeds, so a failure to start the
                // transaction is logged without a rollback attempt.
                inTrans = true;
                object affected = null;
                int flags = 0;
                // ADO's Connection.Execute reports the affected record count through affected;
                // flags 0 passes no execution options.
                m_dataSource.Connection.Execute(szUpdateCommand, out affected, flags);
                m_dataSource.Connection.CommitTrans();
            }
            catch(Exception ex)
            {
                Logger.LogError(ex, CYNEZALogLevel.Debug);
                if (inTrans)
                    m_dataSource.Connection.RollbackTrans();
            }
        }
        
        /// <summary>
        /// Joins with ", " the unique names of every row-dimension member at the grid row's
        /// position, for example "[Region].[North], [Product].[Bikes]". The column argument plays
        /// no part, and a closed cellset is re-executed first so that positions exist.
        /// </summary>
        protected override string RowTuple(int column, int row)
        {
            if (m_cellset.State == (int)ADODB.ObjectStateEnum.adStateClosed)
            {
                Execute();
            }
            string dimMdx = "";
            for (int i = 0; i < this.RowLabelCount; i++ )
            {
                if (i > 0)
                    dimMdx += ", ";
                ADOMD.Member m = m_cellset.Axes[1].Positions[row - this.ColumnLabelCount].Members[i];
                dimMdx += m.UniqueName;
            }
            return dimMdx;
        }
        
        /// <summary>
        /// Joins with ", " the unique names of every column-dimension member at column position
        /// column - RowLabelCount. A closed cellset is re-executed first.
        /// </summary>
        protected override string ColumnTuple(int column, int row)
        {
            if (m_cellset.State == (int)ADODB.ObjectStateEnum.adStateClosed)
            {
                Execute();
            }
            string dimMdx = "";
            for (int i = 0; i < this.ColumnLabelCount; i++)
            {
                if (i > 0)
                    dimMdx += ", ";
                ADOMD.Member m = m_cellset.Axes[0].Positions[column - this.RowLabelCount].Members[i];
                dimMdx += m.UniqueName;
            }
            
            return dimMdx;
        }
        
        /// <summary>
        /// Reads only the filter axis's first position, one member per slicer dimension. Unlike the
        /// row and column forms, it does not re-execute a closed cellset.
        /// </summary>
        protected override string SlicerTuple(int column, int row)
        {
            string dimMdx = "";
            for (int i = 0; i < m_cellset.FilterAxis.DimensionCount; i++)
            {
                if (i > 0)
                    dimMdx += ", ";
                ADOMD.Member m = m_cellset.FilterAxis.Positions[0].Members[i];
                dimMdx += m.UniqueName;
            }
            return dimMdx;
        }

        
        /// <summary>
        /// Labels, the corner and every cell read without a cellset are Protected. A data cell is
        /// Spread as soon as any member on its column position, its row position or the slicer has
        /// children, so only cells whose members are all childless return Unprotected.
        /// </summary>
        public override ProtectionLevel GetProtectionLevel(int column, int row)
        {
            if (m_cellset != null)
            {

                if (column >= this.RowLabelCount && row >= this.ColumnLabelCount)
                {

                    for (int i = 0; i < this.ColumnLabelCount; i++)
                    {
                        ADOMD.Member m = m_cellset.Axes[0].Positions[column - this.RowLabelCount].Members[i];
                        if (m.ChildCount > 0)
                            return ProtectionLevel.Spread;
                    }

                    for (int i = 0; i < this.RowLabelCount; i++)
                    {
                        ADOMD.Member m = m_cellset.Axes[1].Positions[row - this.ColumnLabelCount].Members[i];
                        if (m.ChildCount > 0)
                            return ProtectionLevel.Spread;
                    }
                    for (int i = 0; i < m_cellset.FilterAxis.DimensionCount; i++)
                    {
                        ADOMD.Member m = m_cellset.FilterAxis.Positions[0].Members[i];
                        if (m.ChildCount > 0)
                            return ProtectionLevel.Spread;
                    }
                    return ProtectionLevel.Unprotected;
                }
                else
                {
                    return ProtectionLevel.Protected;
                }
            }
            else
                return ProtectionLevel.Protected;
        }

        /// <summary>
        /// The setter routes through OlapDataSource, so assigning a source also opens the cube when
        /// one is set; a source of any other type fails the cast.
        /// </summary>
        public override IDataSource DataSource
        {
            get
            {
                return m_dataSource;
            }
            set
            {
                this.OlapDataSource = (OdboDataSource)value;
            }
        }

        /// <summary>
        /// Each overload opens a modal InvestigatorDialog2007 bound to this investigator, sets the
        /// requested mode and, where passed, the feature set. The table argument is not handed to
        /// the dialog.
        /// </summary>
        public override System.Windows.Forms.DialogResult ShowQueryDialog(CYNEZA.DocModel.DocTable.QueryMode mode, CYNEZA.DocModel.DocTable.DocTable table)
        {
            CYNEZA.Olap.UI.InvestigatorDialog2007 iid = new CYNEZA.Olap.UI.InvestigatorDialog2007(this);
            iid.QueryMode = mode;
            return iid.ShowDialog();
        }

        public override System.Windows.Forms.DialogResult ShowQueryDialog(CYNEZA.DocModel.DocTable.QueryMode mode, CYNEZA.DocModel.DocTable.DocTable table, InvestigatorFeatures features)
         {
            CYNEZA.Olap.UI.InvestigatorDialog2007 iid = new CYNEZA.Olap.UI.InvestigatorDialog2007(this);
            iid.QueryMode = mode;
            iid.Features = features; 
            return iid.ShowDialog();
        }

        /// <summary>
        /// The parameterless form goes through the mode-only overload with QueryExisting.
        /// </summary>
        public override System.Windows.Forms.DialogResult ShowQueryDialog()
        {
            return ShowQueryDialog(QueryMode.QueryExisting);
        }

        public override System.Windows.Forms.DialogResult ShowQueryDialog(CYNEZA.DocModel.DocTable.QueryMode mode)
        {
            CYNEZA.Olap.UI.InvestigatorDialog2007 iid = new CYNEZA.Olap.UI.InvestigatorDialog2007(this);
            iid.QueryMode = mode;
            return iid.ShowDialog();
        }

        public override System.Windows.Forms.DialogResult ShowQueryDialog(CYNEZA.DocModel.DocTable.QueryMode mode, InvestigatorFeatures features)
        {
            CYNEZA.Olap.UI.InvestigatorDialog2007 iid = new CYNEZA.Olap.UI.InvestigatorDialog2007(this);
            iid.QueryMode = mode;
            iid.Features = features; 
            return iid.ShowDialog();
        }

        /// <summary>
        /// Writes the definition as one element named after the runtime type, appended as the
        /// parent's last child. Its children follow a fixed order: data source, dimensions,
        /// hyperlink attributes, the row, column and slicer axes, substitutions, then calculated
        /// cells and cell properties when present. Only the definition is stored, never cellset
        /// data.
        /// </summary>
        public override XmlElement Save(XmlElement parent)
        {
            XmlElement iOlapElement = parent.OwnerDocument.CreateElement(this.GetType().ToString());
            parent.InsertAfter(iOlapElement, parent.LastChild);

            // Load parses this attribute back into m_xmlVersion.
            iOlapElement.SetAttribute("xmlVersion", "2.0");

            iOlapElement.SetAttribute("cube", m_cube);
            // A null or empty caption or commentary is omitted, while overridemdx is written
            // whenever it is non-null, even if empty.
            if (m_caption != null && m_caption.Length > 0)
                iOlapElement.SetAttribute("caption", m_caption);
            if (m_commentary != null && m_commentary.Length > 0)
                iOlapElement.SetAttribute("commentary", m_commentary);
            if (m_overrideMdx != null)
                iOlapElement.SetAttribute("overridemdx", m_overrideMdx);

            m_dataSource.Save(iOlapElement);

            XmlElement dimensionsElement = parent.OwnerDocument.CreateElement("dimensions");
            dimensionsElement.SetAttribute("count", m_dimensions.Count.ToString());
            iOlapElement.InsertAfter(dimensionsElement, iOlapElement.LastChild);
            for (int i = 0; i < m_dimensions.Count; i++)
            {
                SelectionTree srt = (SelectionTree)m_dimensions[i];
                srt.Save(dimensionsElement);
            }

            XmlElement hyperlinkAttributesElement = parent.OwnerDocument.CreateElement("hyperlinkattributes");
            iOlapElement.InsertAfter(hyperlinkAttributesElement, iOlapElement.LastChild);
            // Inactive hyperlink attribute sets are not written, so they do not survive a save and
            // reload.
            for (int i = 0; i < m_hyperlinkAttributes.Count; i++)
            {
                HyperlinkAttributes ha = m_hyperlinkAttributes.GetByIndex(i);
                if (ha.Active)
                    ha.Save(hyperlinkAttributesElement);
            }

            XmlElement rowAxisElement = parent.OwnerDocument.CreateElement("rowAxis");
            iOlapElement.InsertAfter(rowAxisElement, iOlapElement.LastChild);
            m_rowAxis.Save(rowAxisElement);

            XmlElement columnAxisElement = parent.OwnerDocument.CreateElement("columnAxis");
            iOlapElement.InsertAfter(columnAxisElement, iOlapElement.LastChild);
            m_columnAxis.Save(columnAxisElement);

            XmlElement slicerAxisElement = parent.OwnerDocument.CreateElement("slicerAxis");
            iOlapElement.InsertAfter(slicerAxisElement, iOlapElement.LastChild);
            m_slicerAxis.Save(slicerAxisElement);

            XmlElement substitutionsElement = parent.OwnerDocument.CreateElement("substitutions");
            substitutionsElement.SetAttribute("count", m_substitutions.Count.ToString());
            iOlapElement.InsertAfter(substitutionsElement, iOlapElement.LastChild);
            // Each pair becomes an element Substitute0, Substitute1 and so on, carrying the key
            // and the text as attributes. Load reads every child regardless of its element name,
            // so only the attributes matter.
            for (int i = 0; i < m_substitutions.Count; i++)
            {
                XmlElement substitutionElement = substitutionsElement.OwnerDocument.CreateElement("Substitute" + i.ToString());
                substitutionElement.SetAttribute("memberUniqueName", (string)m_substitutions.GetKey(i));
                substitutionElement.SetAttribute("text", (string)m_substitutions.GetByIndex(i));
                substitutionsElement.InsertAfter(substitutionElement, substitutionsElement.LastChild);
            }

            // Calculated cells are written only when there are any, and cell properties only when
            // their MDX is non-empty.
            if (this.CalculatedCells.Count > 0)
            {
                XmlElement calculatedCellsElement = parent.OwnerDocument.CreateElement("calculatedCells");
                calculatedCellsElement.SetAttribute("count", this.CalculatedCells.Count.ToString());
                iOlapElement.InsertAfter(calculatedCellsElement, iOlapElement.LastChild);
                for (int i = 0; i < this.CalculatedCells.Count; i++)
                    this.CalculatedCells.GetByIndex(i).Save(calculatedCellsElement);
            }

            if (this.CellProperties.Mdx.Length > 0)
            {
                XmlElement cellPropertiesElement = parent.OwnerDocument.CreateElement("cellProperties");
                iOlapElement.InsertAfter(cellPropertiesElement, iOlapElement.LastChild);
                this.CellProperties.Save(cellPropertiesElement);
            }
            
            return iOlapElement;
        }

        /// <summary>
        /// Restores what Save wrote. Change notifications and undo are suppressed, the dimension
        /// list is emptied and the state stays Closed until the end, when it becomes Loaded and
        /// IsModified is cleared.
        /// </summary>
        public override void Load(XmlElement parent, IDataSourceCollection dataSources, string version, bool allowMessageBox)
        {
            this.ErrorCollection.Clear();
            m_suppressInvokeChange = true;
            m_suppressSetUndo = true;
            m_dimensions.Clear();
            m_state = InvestigatorState.Closed;

            DocumentVersion dv = new DocumentVersion(version);
            // Documents older than 1,0,0,3 take the legacy loader and return early; newer ones
            // continue below.
            if (dv.LessThan(new DocumentVersion("1,0,0,3")))
            {
                Load_V1_0_0_2(parent, dataSources, version, allowMessageBox);
                return;
            }

            // Attributes not named here are ignored.
            foreach (XmlAttribute attr in parent.Attributes)
            {
                switch (attr.Name)
                {
                    case "xmlVersion":
                        m_xmlVersion = double.Parse(attr.Value);
                        break;
                    case "cube":
                        m_cube = attr.Value;
                        break;
                    case "caption":
                        m_caption = attr.Value;
                        break;
                    case "commentary":
                        m_commentary = attr.Value;
                        break;
                    case "overridemdx":
                        m_overrideMdx = attr.Value;
                        break;
                }
            }
            foreach (XmlElement e in parent.ChildNodes)
            {
                switch (e.Name)
                {
                    case "CYNEZA.Olap.OdboDataSource":
                        // The data source is looked up by its name attribute in the shared
                        // collection, so investigators loaded with the same collection reuse that
                        // instance. If the name is not found, an already assigned m_dataSource is
                        // kept, and only when none is assigned is a new source loaded from the
                        // element.
                        if(dataSources!= null && dataSources.ContainsKey(e.GetAttribute("name")))
                        {
                            m_dataSource = (OdboDataSource)dataSources.GetByIndex(dataSources.IndexOfKey(e.GetAttribute("name")));
                        }
                        if (m_dataSource == null)
                        {
                            m_dataSource = new OdboDataSource();
                            m_dataSource.Load(e, version, allowMessageBox);
                        }
                        // In files written by Save the data source element precedes the axis
                        // elements, so these tuples exist before the axes load.
                        m_rowAxis.AddTuple();
                        m_columnAxis.AddTuple();
                        m_slicerAxis.AddTuple();
                        break;
                    case "dimensions":
                        // The count attribute is parsed, but the loop walks the actual child
                        // elements.
                        int count = int.Parse(e.GetAttribute("count"));
                        foreach (XmlElement dimension in e.ChildNodes)
                        {
                            SelectionTree st = null;
                            try
                            {
                                // Trees loaded here are marked LoadState Load. Open later removes
                                // any tree still in that state, meaning one that LoadHierarchies
                                // did not match to a hierarchy of the cube.
                                st = new SelectionTree();
                                st.Investigator = this;
                                st.Load(dimension, version, allowMessageBox);
                                st.LoadState = SelectionTree.TreeLoadState.Load;
                                m_dimensions.Add(st);
                            }
                            catch (System.Exception ex)
                            {
                                // A dimension that fails to load is logged and its message added
                                // to ErrorCollection, and the remaining dimensions still load.
                                Logger.LogError(ex, CYNEZALogLevel.Fatal);
                                this.ErrorCollection.Add(ex.Message);
                            }
                        }
                        break;
                    case "hyperlinkattributes":
                        foreach(XmlElement xe in e.ChildNodes)
                        {
                            HyperlinkAttributes ha = new HyperlinkAttributes();
                            ha.Load(xe, version);
                            // Hyperlink attributes are keyed by their level name.
                            m_hyperlinkAttributes.Add(ha.LevelName, ha);
                        }
                        break;
                    case "substitutions":
                        // Substitutions are replaced wholesale rather than merged.
                        m_substitutions.Clear();
                        foreach (XmlElement xe in e.ChildNodes)
                        {
                            string memberUniqueName = xe.GetAttribute("memberUniqueName");
                            string text = xe.GetAttribute("text");
                            m_substitutions.Add(memberUniqueName, text);
                        }
                        break;
                    case "calculatedCells":
                        foreach (XmlElement xe in e.ChildNodes)
                        {
                            // Calculated cells are keyed by their UniqueName after loading.
                            InvestigatorInternals.CellCalculation cellCalc = new InvestigatorInternals.CellCalculation(null);
                            cellCalc.Load(xe, version, allowMessageBox);
                            this.CalculatedCells.Add(cellCalc.UniqueName, cellCalc);
                        }
                        break;
                    case "cellProperties":
                        this.CellProperties.Load(e);
                        break;
                    case "rowAxis":
                        // The axis data sits in the first child of each axis element.
                        m_rowAxis.Load((XmlElement)e.FirstChild, version, allowMessageBox);                           
                        break;
                    case "columnAxis":
                        m_columnAxis.Load((XmlElement)e.FirstChild, version, allowMessageBox);
                        break;
                    case "slicerAxis":
                        m_slicerAxis.Load((XmlElement)e.FirstChild, version, allowMessageBox);
                        break;
                }
            }
            // Dimensions with a parameter definition start from its initial selection: every tuple
            // of the dimension's axis receives that list at the dimension's index within the axis.
            for (int i = 0; i < m_dimensions.Count; i++)
            {
                SelectionTree st = GetDimension(i);
                if (st.ParameterDefinition != null && st.Axis != null)
                {
                    for (int t = 0; t < st.Axis.TupleCount; t++)
                    {
                        SelectionTuple tuple = st.Axis.GetTupleByIndex(t);
                        tuple.SetList(st.ParameterDefinition.InitialSelection, st.Axis.IndexOfDimension(st));
                    }
                }
            }
 
            // While the state is Loaded, Open returns immediately.
            m_state = InvestigatorState.Loaded;
            this.IsModified = false;
            m_suppressInvokeChange = false;
                
        }

        /// <summary>
        /// True whenever a cellset object exists, whatever its open state or contents.
        /// </summary>
        internal override bool ValidCellSet
        {
            get
            {
                if (m_cellset == null)
                    return false;
                return true;
            }
        }
        
        /// <summary>
        /// Reads the older layout, in which the data source element is named
        /// "CYNEZA.Olap.OlapDataSource". The cube is opened as soon as the source is read, so the
        /// dimensions element then merges into trees built from the schema. Unlike Load, it also
        /// re-enables undo at the end.
        /// </summary>
        public void Load_V1_0_0_2(XmlElement parent, IDataSourceCollection dataSources, string version, bool allowMessageBox)
        {
            m_suppressInvokeChange = true;
            m_suppressSetUndo = true;
            // Clearing the source first lets the lookup below decide which source is used.
            m_dataSource = null;

            foreach (XmlAttribute attr in parent.Attributes)
            {
                switch (attr.Name)
                {
                    case "cube":
                        m_cube = attr.Value;
                        break;
                    case "caption":
                        m_caption = attr.Value;
                        break;
                }
            }
            foreach (XmlElement e in parent.ChildNodes)
            {
                switch (e.Name)
                {
                    case "CYNEZA.Olap.OlapDataSource":
                        if (dataSources != null && dataSources.ContainsKey(e.GetAttribute("name")))
                        {
                            m_dataSource = (OdboDataSource)dataSources.GetByIndex(dataSources.IndexOfKey(e.GetAttribute("name")));
                        }
                        if (m_dataSource == null)
                        {
                            m_dataSource = new OdboDataSource();
                            m_dataSource.Load(e, version, allowMessageBox);
                        }
                        // Open proceeds here because Load set the state to Closed before
                        // delegating to this method. Open fills m_dimensions from the cube schema
                        // and resets m_suppressSetUndo to false, which is why the flag is set
                        // again right after.
                        Open();
                        m_suppressSetUndo = true;
                        if (m_rowAxis.TupleCount == 0)
                            m_rowAxis.AddTuple();
                        if (m_columnAxis.TupleCount == 0)
                            m_columnAxis.AddTuple();
                        if (m_slicerAxis.TupleCount == 0)
                            m_slicerAxis.AddTuple();
                        // Trees already bound to the slicer or column axis are added to that
                        // SelectionAxis; row-axis trees are not added here.
                        for (int i = 0; i < m_dimensions.Count; i++)
                        {
                            SelectionTree st = (SelectionTree)m_dimensions[i];
                            if (st.Axis.Axis == AxisOrientation.Slicer)
                                m_slicerAxis.AddDimension(st);
                            else if (st.Axis.Axis == AxisOrientation.Column)
                                m_columnAxis.AddDimension(st);
                        }
                        break;
                    case "dimensions":
                        int count = int.Parse(e.GetAttribute("count"));
                        foreach (XmlElement dimension in e.ChildNodes)
                        {
                            // A dimension element whose hierarchyUniqueName matches an existing
                            // tree reloads into that tree. Otherwise a new tree is created and
                            // placed on the slicer axis.
                            SelectionTree st = GetDimension(dimension.GetAttribute("hierarchyUniqueName"));
                            if (st != null)
                            {
                                st.Load(dimension, version, allowMessageBox);
                            }
                            else
                            {
                                st = new SelectionTree();
                                st.Load(dimension, version, allowMessageBox);
                                st.Investigator = this;
                                m_dimensions.Add(st);
                                m_slicerAxis.AddDimension(st);
                            }
                        }
                        // A non-zero count sets the state to Open, but it is set to Loaded after
                        // the loop regardless.
                        if (count > 0)
                            m_state = InvestigatorState.Open;
                        break;
                    case "substitutions":
                        m_substitutions.Clear();
                        foreach (XmlElement xe in e.ChildNodes)
                        {
                            string memberUniqueName = xe.GetAttribute("memberUniqueName");
                            string text = xe.GetAttribute("text");
                            m_substitutions.Add(memberUniqueName, text);
                        }
                        break;
                    case "rowAxis":
                        m_rowAxis.Load((XmlElement)e.FirstChild, version, allowMessageBox);
                        break;
                    case "columnAxis":
                        m_columnAxis.Load((XmlElement)e.FirstChild, version, allowMessageBox);
                        break;
                    case "slicerAxis":
                        m_slicerAxis.Load((XmlElement)e.FirstChild, version, allowMessageBox);           
                        break;
                }
            }
            m_state = InvestigatorState.Loaded;
            this.IsModified = false;
            m_suppressInvokeChange = false;
            m_suppressSetUndo = false;
        }
        
        /// <summary>
        /// Creates the three axes and a data source of its own from the connection string, with
        /// message boxes disabled. No cube is set here, so nothing is opened yet.
        /// </summary>
        public OdboInvestigator(string connectionString)
        {
            CheckLicense();
            m_rowAxis = new SelectionAxis(this, AxisOrientation.Row);
            m_columnAxis = new SelectionAxis(this, AxisOrientation.Column);
            m_slicerAxis = new SelectionAxis(this, AxisOrientation.Slicer);
            m_dataSource = new OdboDataSource();
            m_dataSource.AllowMessageBox = false;
            m_dataSource.ConnectionString = connectionString;
        }

        /// <summary>
        /// m_dataSource stays null until DataSource, OlapDataSource or Load assigns one.
        /// </summary>
        public OdboInvestigator()
        {
            CheckLicense();
            m_rowAxis = new SelectionAxis(this, AxisOrientation.Row);
            m_columnAxis = new SelectionAxis(this, AxisOrientation.Column);
            m_slicerAxis = new SelectionAxis(this, AxisOrientation.Slicer);
        }
        /// <summary>
        /// Drops the cellset after the base reset, so ValidCellSet turns false and the count
        /// properties return their fallback sizes.
        /// </summary>
        internal override void Clear()
        {
            base.Clear();
            m_cellset = null;
        }
        
        /// <summary>
        /// Opening needs both a source and a cube; a null source or a missing cube leaves the state
        /// Closed instead. The cast rejects sources that are not OdboDataSource.
        /// </summary>
        public override OlapDataSource OlapDataSource
        {
            get
            {
                return m_dataSource;
            }
            set
            {
                m_dataSource = (OdboDataSource)value;
                if (m_dataSource != null && m_cube != null)
                    Open();
                else
                    m_state = InvestigatorState.Closed;
            }
        }

        /// <summary>
        /// Binds a new ADOMD catalog to the data source connection on every read and looks the cube
        /// definition up by m_cube, so each call returns a freshly obtained object.
        /// </summary>
        internal ADOMD.CubeDef CubeDef
        {
            get
            {
                ADOMD.CatalogClass cat = new ADOMD.CatalogClass();
#pragma warning disable 612,618
                cat.ActiveConnection = m_dataSource.Connection;
#pragma warning restore 612,618
                return cat.CubeDefs[m_cube];
            }
        }
        internal ADOMD.CellsetClass CellSet
        {
            get
            {
                return m_cellset;
            }
        }

        /// <summary>
        /// Builds the dimension list from the cube schema. Each row of the cube's dimensions rowset
        /// goes to LoadHierarchies, which adds or refreshes one SelectionTree per hierarchy.
        /// Afterwards every axis has at least one tuple, trees loaded from a document but absent
        /// from the cube are dropped, and the data source is closed. A Loaded investigator returns
        /// at once, and a null cube throws.
        /// </summary>
        public override void Open()
        {
            if (State == CYNEZA.Olap.Investigator.InvestigatorState.Loaded)
                return;
            m_suppressSetUndo = true;
            if (m_cube == null)
            {
                m_valid = false;
                throw new Exception("CYNEZA.OLAPControls.Investigator.Open() - Function called when m_cube is set to null");
            }
            m_suppressInvokeChange = true;
            object ret = null;
            // In the restriction array the two leading nulls leave the first two restrictions
            // open, and the third limits the rowset to this cube.
            object[] obj = new object[3] { null, null, Cube };
            
            try
            {
                // OpenSchema is invoked late-bound, through reflection on the connection's runtime
                // type, with the schema kind and the restriction array. A failure marks the
                // investigator invalid and is rethrown after logging.
                ret = m_dataSource.Connection.GetType().InvokeMember(
                            "OpenSchema",
                            System.Reflection.BindingFlags.InvokeMethod,
                            null,
                            m_dataSource.Connection,
                            new object[] { ADODB.SchemaEnum.adSchemaDimensions, obj });
            }
            catch (System.Exception ex)
            {
                Logger.LogError(ex, CYNEZALogLevel.Debug);
                this.m_valid = false;
                throw ex;
            }
            ADODB.Recordset rs = (ADODB.Recordset)ret;
            while (!rs.EOF)
            {
                // Fields 3, 4 and 10 are read as the dimension name, unique name and default
                // hierarchy. The description in field 11 may be DBNull, in which case it stays
                // empty.
                string dimensionName = (string)rs.Fields[3].Value;
                string dimensionUniqueName = (string)rs.Fields[4].Value;
                string defaultHierarchy = (string)rs.Fields[10].Value;
                string dimensionDescription = "";
                 
                if(rs.Fields[11].Value.GetType() != typeof(DBNull))
                    dimensionDescription = (string)rs.Fields[11].Value;
                LoadHierarchies(dimensionName, dimensionUniqueName, dimensionDescription, defaultHierarchy);
                rs.MoveNext();
            }
            if (this.m_rowAxis.TupleCount == 0)
                this.m_rowAxis.AddTuple();
            if (this.m_columnAxis.TupleCount == 0)
                this.m_columnAxis.AddTuple();
            if (this.m_slicerAxis.TupleCount == 0)
                this.m_slicerAxis.AddTuple();
            // The loop walks backwards so RemoveAt does not shift trees not yet visited. Each tree
            // still marked Load is detached from its axis and removed.
            for (int i = m_dimensions.Count - 1; i >= 0; i--)
            {
                SelectionTree st = (SelectionTree)m_dimensions[i];
                if (st.LoadState == SelectionTree.TreeLoadState.Load)
                {
                    st.Axis.RemoveDimension(st);
                    m_dimensions.RemoveAt(i);
                }
            }
            // Closing the recordset and releasing its COM wrapper until the reference count
            // reaches zero frees the provider object now instead of at finalization.
            rs.Close();
            rs = null;
            while (System.Runtime.InteropServices.Marshal.IsComObject(ret) && System.Runtime.InteropServices.Marshal.ReleaseComObject(ret) > 0) ;
            m_dataSource.Close();
            m_state = InvestigatorState.Open;
            m_suppressSetUndo = false;
            m_suppressInvokeChange = false;
        }

        /// <summary>
        /// Reads the hierarchies rowset restricted to this cube and dimension. A hierarchy whose
        /// field 22 is named HIERARCHY_ORIGIN and holds -1 is skipped; an absent, null or
        /// differently named field leaves h at 1, and the hierarchy is kept. Known hierarchies are
        /// refreshed and new ones created, each filled and marked Open.
        /// </summary>
        protected void LoadHierarchies(string dimensionName, string dimensionUniqueName, string dimensionDescription, string defaultHierarchy)
        {
            object ret = null;
            object[] obj = new object[4] { null, null, Cube, dimensionUniqueName };

            try
            {
                ret = m_dataSource.Connection.GetType().InvokeMember(
                            "OpenSchema",
                            System.Reflection.BindingFlags.InvokeMethod,
                            null,
                            m_dataSource.Connection,
                            new object[] { ADODB.SchemaEnum.adSchemaHierarchies, obj });
            }
            catch (System.Exception ex)
            {
                Logger.LogError(ex, CYNEZALogLevel.Debug);
                this.m_valid = false;
                throw ex;
            }
            ADODB.Recordset rs = (ADODB.Recordset)ret;

            while (!rs.EOF)
            {
                int h = 1;
                if (rs.Fields.Count > 22 && rs.Fields[22].Value.GetType() != typeof(DBNull) && rs.Fields[22].Name == "HIERARCHY_ORIGIN")
                {
                    h = (int)rs.Fields[22].Value;
                }
                if (h != -1)
                {
                    // The name falls back to the dimension name when field 4 is null, and the
                    // caption from field 7 may be empty.
                    string hierarchyName = dimensionName;
                    if (rs.Fields[4].Value.GetType() != typeof(DBNull))
                        hierarchyName = (string)rs.Fields[4].Value;
                    string hierarchyUniqueName = (string)rs.Fields[5].Value;
                    string hierarchyCaption = "";
                    if (rs.Fields[7].Value.GetType() != typeof(DBNull))
                        hierarchyCaption = (string)rs.Fields[7].Value;

                    SelectionTree st = GetDimension(hierarchyUniqueName);
                    if (st == null)
                    {
                        // A new tree takes the hierarchy caption as its description, whereas an
                        // existing tree below takes the dimension description.
                        st = new SelectionTree(dimensionUniqueName, dimensionName, hierarchyUniqueName, hierarchyName);
                        st.Description = hierarchyCaption;
                        st.Investigator = this;
                        st.Fill();
                        st.LoadState = SelectionTree.TreeLoadState.Open;
                        m_dimensions.Add(st);
                    }
                    else
                    {
                        st.Description = dimensionDescription;
                        st.Investigator = this;
                        st.Fill();
                        st.LoadState = SelectionTree.TreeLoadState.Open; ;
                    }
                }
                rs.MoveNext();
            }
            rs.Close();
            rs = null;
            while (System.Runtime.InteropServices.Marshal.IsComObject(ret) && System.Runtime.InteropServices.Marshal.ReleaseComObject(ret) > 0) ;
        }

        /// <summary>
        /// Runs the current query into m_cellset. A null cube or empty axes clear the cellset and
        /// still raise Executed. A BeforeExecute handler can cancel, which keeps the previous
        /// cellset and raises nothing. The MDX is m_overrideMdx when set, otherwise the generated
        /// Mdx.
        /// </summary>
        protected override void Execute(bool allowMessageBox)
        {
            base.Execute(allowMessageBox);
            if (m_cube == null)
            {
                m_cellset = null;
                m_valid = false;
                this.InvokeExecuted();
                return;
            }
            if (m_columnAxis.DimensionCount == 0 && m_rowAxis.DimensionCount == 0 && m_slicerAxis.DimensionCount == 0)
            {
                m_cellset = null;
                m_valid = false;
                this.InvokeExecuted();
                return;
            }
            BeforeExecuteEventArgs bee = new BeforeExecuteEventArgs();
            this.InvokeBeforeExecute(bee);
            if (bee.CancelExecute)
                return;
            // m_zeroRecords is reset so the count getters can re-evaluate the new result.
            m_zeroRecords = false;
            try
            {
                string mdx;
                if (m_overrideMdx != null)
                    mdx = m_overrideMdx;
                else
                    mdx = this.Mdx;
                // An open cellset whose MDX equals the new text is reused without a round trip.
                // The return still passes through finally, so m_noData is recomputed, but Executed
                // is not raised.
                if ((m_cellset != null) && m_cellset.State == (int)ADODB.ObjectStateEnum.adStateOpen && m_strMdx == mdx)
                {
                    m_executing = false;
                    return;
                }
                // m_strMdx is recorded before opening; if the open fails, m_cellset becomes null,
                // so the next call cannot take the reuse path.
                m_strMdx = mdx;
                
                if (mdx == null)
                {
                    // A null MDX opens nothing and leaves the previous cellset in place; the
                    // message box appears only when allowed.
                    if (allowMessageBox)
                        System.Windows.Forms.MessageBox.Show("MDX Expression cannot be null.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    if (m_cellset == null)
                        m_cellset = new ADOMD.CellsetClass();
                    // The same CellsetClass object is reused, so an open one is closed before Open
                    // runs again.
                    if (m_cellset.State == (int)ADODB.ObjectStateEnum.adStateOpen)
                        m_cellset.Close();
                    try
                    {
                        m_cellset.Open(mdx, m_dataSource.Connection);
                        m_valid = true;
                    }
                    catch (Exception ex)
                    {
                        // With allowMessageBox true the error is only logged, with the MDX
                        // appended to the text; otherwise it is rethrown to the caller.
                        m_cellset = null;
                        m_valid = false;
                        if (allowMessageBox)
                        {
                            Logger.LogError(new Exception(ex.ToString() + "\n\n" + mdx), CYNEZALogLevel.Debug);
                        }
                        else
                        {
                            throw ex;
                        }
                    }
                }
            }
            catch (MdxException ex)
            {

                // An MdxException raised anywhere in the try block, including one rethrown by the
                // inner handler, clears the cellset and is logged or rethrown by the same rule.
                m_cellset = null;
                m_valid = false;
                if (allowMessageBox)
                    Logger.LogError(ex, CYNEZALogLevel.Debug);
                else
                    throw ex;
            }
            finally
            {
                // m_noData is true when there is no cellset or when either the column or the row
                // axis has no positions, as with a query returning 5 columns and 0 rows.
                if (m_cellset == null || m_cellset.Axes[0].Positions.Count == 0 || m_cellset.Axes[1].Positions.Count == 0)
                {
                    m_noData = true;
                }
                else
                {
                    m_noData = false;
                }
            }
            InvokeExecuted();
        }

        /// <summary>
        /// Follows Execute but omits the BeforeExecute event, message boxes and the closing
        /// Executed event, and open failures are only logged. A null cube returns without raising
        /// Executed, while empty axes raise it. The base AsyncExecute runs only after both early
        /// checks pass.
        /// </summary>
        internal override void AsyncExecute()
        {
            if (m_cube == null)
            {
                m_cellset = null;
                m_valid = false;
                return;
            }
            if (m_columnAxis.DimensionCount == 0 && m_rowAxis.DimensionCount == 0 && m_slicerAxis.DimensionCount == 0)
            {
                m_cellset = null;
                m_valid = false;
                this.InvokeExecuted();
                return;
            }
            base.AsyncExecute();
            m_zeroRecords = false;
            string mdx;
            if (m_overrideMdx != null)
                mdx = m_overrideMdx;
            else
                mdx = this.Mdx;
            // Same reuse test as Execute: identical MDX on an open cellset skips reopening.
            if ((m_cellset != null) && m_cellset.State == (int)ADODB.ObjectStateEnum.adStateOpen && m_strMdx == mdx)
            {
                m_executing = false;
                return;
            }
            m_strMdx = mdx;

            
            if (m_cellset == null)
                m_cellset = new ADOMD.CellsetClass();
            if (m_cellset.State == (int)ADODB.ObjectStateEnum.adStateOpen)
                m_cellset.Close();
            // An aborted worker thread leaves m_cellset and m_valid as they were and is not
            // logged; the runtime re-raises the abort when the empty handler ends.
            try
            {
                m_cellset.Open(mdx, m_dataSource.Connection);
                m_valid = true;
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                m_cellset = null;
                m_valid = false;
                Logger.LogError(ex, CYNEZALogLevel.Debug);
            }
        }

        /// <summary>
        /// The ODBO twin of AdomdInvestigator.RunValidationQuery: opens the query as an ADOMD
        /// cellset, reads its first cell and returns the members of each row position.
        /// </summary>
        protected override System.Collections.ArrayList RunValidationQuery(string query)
        {
            ADOMD.CellsetClass cs = new ADOMD.CellsetClass();
            cs.Open(query, m_dataSource.Connection);
            // Reading the first cell value makes the provider evaluate the expression.
            if (CellCount(cs) > 0)
            {
                object value = cs[0].Value;
            }

            System.Collections.ArrayList rows = new System.Collections.ArrayList();
            // Each row position becomes one SetValue array holding a unique name and a caption per
            // member. The query must produce a row axis, because Axes[1] is indexed directly.
            for (int p = 0; p < cs.Axes[1].Positions.Count; p++)
            {
                ADOMD.Members members = cs.Axes[1].Positions[p].Members;
                Investigator.SetValue[] row = new Investigator.SetValue[members.Count];
                for (int i = 0; i < row.Length; i++)
                    row[i] = new Investigator.SetValue(members[i].UniqueName, members[i].Caption);
                rows.Add(row);
            }
            cs.Close();
            return rows;
        }

        /// <summary>
        /// The number of cells of a cellset: the product of its axes' position counts.
        /// </summary>
        private static int CellCount(ADOMD.Cellset cs)
        {
            // The count starts at 1, so a cellset with no axes counts one cell and any axis with
            // zero positions makes it 0; 3 columns by 4 rows give 12.
            int count = 1;
            for (int i = 0; i < cs.Axes.Count; i++)
                count *= cs.Axes[i].Positions.Count;
            return count;
        }

        /// <summary>
        /// Maps a label cell to its axis, the dimension index within that axis and the
        /// SelectionTree: row labels use the column ordinal, column labels the row ordinal. Data
        /// cells, the corner and a missing cellset leave the ref arguments untouched. With
        /// RowLabelCount 2 and ColumnLabelCount 1, cell (1, 3) gives the row axis and dimension 1,
        /// and cell (4, 0) the column axis and dimension 0.
        /// </summary>
        private void MemberInfoFromOrdinals(int ColumnOrdinal, int RowOrdinal, ref SelectionAxis selectionAxis, ref int location, ref SelectionTree dimension)
        {
            if (m_cellset == null)
                return;
            if (ColumnOrdinal > RowLabelCount - 1 && RowOrdinal > ColumnLabelCount - 1)
                return;//Cell text
            if (ColumnOrdinal < RowLabelCount && RowOrdinal < ColumnLabelCount)
                return;//empty
            if (ColumnOrdinal < RowLabelCount)
            {
                selectionAxis = RowAxis;
                location = ColumnOrdinal;
                dimension = selectionAxis.GetDimensionByIndex(ColumnOrdinal);
            }
            else
            {
                selectionAxis = ColumnAxis;
                location = RowOrdinal;
                dimension = selectionAxis.GetDimensionByIndex(RowOrdinal);
            }
        }

        
    }
}
