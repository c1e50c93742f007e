/*
 * Builds one entry control for each editable attribute of a cube dimension, so the user can type a
 * value for each attribute key. Assigning Dimension is the only trigger. The setter stores the
 * dimension and calls Populate. Populate reads each attribute's single key column and asks
 * GetColumn for the matching DataColumn in the dimension's data source view, to learn whether
 * nulls are allowed. It then maps the column's OleDb type to an entry field type and, for text
 * types, a length.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Microsoft.AnalysisServices;
using System.Data.OleDb;

namespace CYNEZA.Olap.Modelling
{
    public class AttributesPanel : System.Windows.Forms.UserControl
    {
        #region Constructors and Destructors
        public AttributesPanel()
        {
            InitializeComponent();
        }
        #endregion
        #region Member Fields
        /// <summary>
        /// Dimension whose attributes are shown; it is only assigned through the Dimension
        /// property, which fills the panel at the same moment.
        /// </summary>
        private CubeDimension m_dimension;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Properties
        public CubeDimension Dimension
        {
            get
            {
                return m_dimension;
            }
            set
            {
                m_dimension = value;
                // The value must not be null, because Populate reads its attributes straight away;
                // the panel is filled when the dimension is assigned, not when it is shown.
                Populate();
            }
        }
        #endregion

        #region Methods
        private void Populate()
        {
            // Walks the attributes from last to first while docking each entry to the top;
            // WinForms places later-added Top-docked controls above earlier ones, so the first
            // attribute ends up at the top of the panel.
            for (int i = m_dimension.Attributes.Count - 1; i >= 0; i--)
            {
                CubeAttribute a = m_dimension.Attributes[i];
                // Parent-usage attributes get no entry; every other attribute gets one, as long as
                // it has exactly one key column.
                if (a.Attribute.Usage != Microsoft.AnalysisServices.AttributeUsage.Parent)
                {
                    // Its probably dimensionally complicated if there are multiple key columns
                    // so just skip it altogether for the time being
                    if (a.Attribute.KeyColumns.Count != 1)
                        continue;

                    AttributeEntryControl aec = new AttributeEntryControl();
                    aec.AttributeName = a.Attribute.Name;
                    aec.Dock = DockStyle.Top;

                    // Nullability comes from the relational column behind the key, found by name
                    // in the data source view, not from the attribute itself.
                    DataColumn col = GetColumn(a.Attribute.KeyColumns[0].Source.ToString());
                    aec.AllowNullValue = col.AllowDBNull;

                    OleDbType type = a.Attribute.KeyColumns[0].DataType;

                    // Example: a VarWChar key with DataSize 50 becomes a String entry limited to
                    // 50 characters, a Char key is fixed at length 1, and numeric, date and
                    // boolean types carry no length.
                    switch (type)
                    {
                        case OleDbType.BigInt:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.Integer;
                            break;

                        case OleDbType.Boolean:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.Boolean;
                            break;

                        case OleDbType.BSTR:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.String;
                            aec.FieldLength = a.Attribute.KeyColumns[0].DataSize;
                            break;

                        case OleDbType.Char:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.String;
                            aec.FieldLength = 1;
                            break;

                        case OleDbType.Currency:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.Number;
                            break;

                        case OleDbType.Date:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.DateTime;
                            break;

                        case OleDbType.DBDate:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.DateTime;
                            break;

                        case OleDbType.Decimal:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.Number;
                            break;

                        case OleDbType.Double:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.Number;
                            break;

                        case OleDbType.Integer:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.Integer;
                            break;

                        case OleDbType.Numeric:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.Number;
                            break;

                        case OleDbType.Single:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.Number;
                            break;

                        case OleDbType.SmallInt:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.Integer;
                            break;

                        case OleDbType.TinyInt:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.Integer;
                            break;

                        case OleDbType.UnsignedBigInt:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.UnsignedInteger;
                            break;

                        case OleDbType.UnsignedInt:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.UnsignedInteger;
                            break;

                        case OleDbType.UnsignedSmallInt:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.UnsignedInteger;
                            break;

                        case OleDbType.UnsignedTinyInt:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.UnsignedInteger;
                            break;

                        case OleDbType.VarChar:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.String;
                            aec.FieldLength = a.Attribute.KeyColumns[0].DataSize;
                            break;

                        case OleDbType.VarNumeric:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.Number;
                            break;

                        case OleDbType.VarWChar:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.String;
                            aec.FieldLength = a.Attribute.KeyColumns[0].DataSize;
                            break;

                        case OleDbType.WChar:
                            aec.FieldType = AttributeTextEntryBox.AttributeFieldType.String;
                            aec.FieldLength = a.Attribute.KeyColumns[0].DataSize;
                            break;

                        // Any other type, such as Guid or Binary, throws and stops Populate;
                        // entries already added for earlier attributes stay on the panel.
                        default:
                            throw new Exception("CYNEZA.Olap.Modeling.AttributesPanel::Populate() - Field Type not supported");
                    }
                    Controls.Add(aec);
                }
            }
        }

        /// <summary>
        /// Splits the binding text on dots and uses the first part as the table name and the second
        /// as the column name, e.g. "DimCustomer.CustomerKey" gives table DimCustomer and column
        /// CustomerKey; text without a dot makes sTables[1] throw IndexOutOfRangeException, and
        /// parts after the second are ignored.
        /// </summary>
        private DataColumn GetColumn(string tableRef)
        {
            string[] sTables = tableRef.Split('.');

            // The data source view is the dimension's own. An unknown
            // table or column name yields null from the DataTable and DataColumn indexers, which
            // fails when the column is used.
            return m_dimension.Dimension.DataSourceView.Schema.Tables[sTables[0]].Columns[sTables[1]];
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Designer-created components are released only on explicit disposal, not when called
            // from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AttributesPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Name = "AttributesPanel";
            this.Size = new System.Drawing.Size(310, 200);
            this.ResumeLayout(false);
        }
    }
}
