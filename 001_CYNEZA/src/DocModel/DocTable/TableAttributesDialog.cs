/*
 * Shows a three-tab modal form for viewing and editing a DocTable's appearance, paging and layout
 * settings. The constructor builds the controls, replaces their captions with localized text, and
 * then copies the table's current values into them, in that order, because each step needs the one
 * before it. Nothing is written back to the table until OK runs SetAttributes, which mirrors
 * Initialize setting by setting. Cancel closes without touching the table. Key-press and
 * text-changed handlers keep the numeric boxes holding text that can be parsed, and Page lets the
 * caller choose or read the active tab.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace CYNEZA.DocModel.DocTable
{
    public class TableAttributesDialog : Form
    {
        /// <summary>
        /// Table being edited. It is read by Initialize and written only by SetAttributes, so the
        /// object passed in changes only when the user presses OK.
        /// </summary>
        DocTable m_table;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl m_tabTable;
        private System.Windows.Forms.TabPage m_tpAppearance;
        private System.Windows.Forms.TabPage m_tpTableLayout;
        private DevComponents.DotNetBar.RibbonBar ribbonBar1;
        private DevComponents.DotNetBar.ButtonItem m_justifyLeft;
        private DevComponents.DotNetBar.ButtonItem m_justifyCenter;
        private System.Windows.Forms.GroupBox groupBox1;
        private DevComponents.DotNetBar.ButtonItem m_justifyRight;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.Button m_btnCancel;
        private DevComponents.DotNetBar.ButtonItem m_negativeRed;
        private System.Windows.Forms.TabPage m_tpPaging;
        private System.Windows.Forms.CheckBox m_pageBreakAfter;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox4;
        private System.Windows.Forms.TextBox m_pageBreakBlocks2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox m_pageBreakBlocks1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox m_pageBreakOnLevelChange;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.TextBox textBox6;
        private System.Windows.Forms.TextBox m_keepGroupsTogether;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.RadioButton m_rbPageBreak4;
        private System.Windows.Forms.RadioButton m_rbPageBreak3;
        private System.Windows.Forms.RadioButton m_rbPageBreak2;
        private System.Windows.Forms.RadioButton m_rbPageBreak1;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox m_pageBreakBlocks0;
        private System.Windows.Forms.TextBox m_tbSpaceAfterTotalsRows;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox m_tbSpaceBeforeTotalsRows;
        private System.Windows.Forms.TextBox m_tbSpaceBetweenDetailRows;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox m_tbSpaceAfterLabelsRows;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox m_tbSpaceBetweenDetailColumns;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox m_tbSpaceAfterLabelsColumns;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox m_tbSpaceAfterTotalsColumns;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox m_tbSpaceBeforeTotalsColumns;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.CheckBox m_cbMergeColumnLabels;
        private System.Windows.Forms.TextBox m_tbRowLabelOrdinal;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox m_tbFormatString;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox m_cbMergeRowLabels;
        private System.Windows.Forms.TextBox m_tbMinimumColumnWidthString;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox m_comboLevelIndentation;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.CheckBox m_cbCollapseRowLabels;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.GroupBox groupBox11;
        private DevComponents.DotNetBar.LabelItem labelItem1;
        private DevComponents.DotNetBar.ComboBoxItem m_comboDataScale;
        private DevComponents.Editors.ComboItem m_scaleUnits;
        private DevComponents.Editors.ComboItem m_scaleThousands;
        private DevComponents.Editors.ComboItem m_scaleMillions;
        private TextBox textBox1;

        /// <summary>
        /// Text of the decimal box that last received a key press, captured before that key is
        /// applied so DecimalTextChanged can restore it. All eight spacing boxes share this one
        /// field.
        /// </summary>
        private string m_decimal;

        /// <summary>
        /// InitializeComponent must run first because SetUICulture and Initialize both write to
        /// controls it creates. SetUICulture also runs after the designer's default captions, so
        /// the localized strings replace them.
        /// </summary>
        public TableAttributesDialog(DocTable table)
        {
            // required for Win Form Designer support
            InitializeComponent();

            SetUICulture();

            m_table = table;
            Initialize();
        }

        /// <summary>
        /// Sets every visible caption from NLS by numeric id. Some labels get a trailing colon
        /// added here, and the row and column spacing groups reuse the same four ids for their
        /// matching labels.
        /// </summary>
        private void SetUICulture()
        {
            Text = NLS.GetString(50);
            m_tpAppearance.Text = NLS.GetString(21);
            m_tpPaging.Text = NLS.GetString(51);
            m_tpTableLayout.Text = NLS.GetString(52);
            groupBox1.Text = NLS.GetString(21);
            groupBox6.Text = NLS.GetString(53);
            m_rbPageBreak1.Text = NLS.GetString(54);
            m_rbPageBreak2.Text = NLS.GetString(55);
            m_rbPageBreak3.Text = NLS.GetString(56);
            m_rbPageBreak4.Text = NLS.GetString(57);
            groupBox9.Text = NLS.GetString(58);
            m_cbMergeColumnLabels.Text = NLS.GetString(59);
            m_cbCollapseRowLabels.Text = NLS.GetString(84);
            groupBox10.Text = NLS.GetString(61);
            label14.Text = NLS.GetString(47);
            label15.Text = NLS.GetString(62);

            m_btnOK.Text = NLS.GetString(19);
            m_btnCancel.Text = NLS.GetString(20);

            groupBox2.Text = NLS.GetString(63);
            textBox4.Text = NLS.GetString(64);

            label11.Text = NLS.GetString(65);
            label2.Text = NLS.GetString(66);
            label3.Text = NLS.GetString(67);

            groupBox5.Text = NLS.GetString(68);
            textBox6.Text = NLS.GetString(69);

            groupBox3.Text = NLS.GetString(70);
            m_pageBreakOnLevelChange.Text = NLS.GetString(71);

            groupBox4.Text = NLS.GetString(72);
            m_pageBreakAfter.Text = NLS.GetString(73);

            groupBox7.Text = NLS.GetString(74);
            label6.Text = NLS.GetString(75) + ":";
            label7.Text = NLS.GetString(76) + ":";
            label4.Text = NLS.GetString(77) + ":";
            label5.Text = NLS.GetString(78) + ":";

            groupBox8.Text = NLS.GetString(79);
            label9.Text = NLS.GetString(75) + ":";
            label8.Text = NLS.GetString(76) + ":";
            label11.Text = NLS.GetString(77) + ":";
            label10.Text = NLS.GetString(78) + ":";

            groupBox11.Text = NLS.GetString(80);
            label12.Text = NLS.GetString(81);
            label13.Text = NLS.GetString(82);
            textBox1.Text = NLS.GetString(83);

            m_cbCollapseRowLabels.Text = NLS.GetString(84);
            m_cbMergeRowLabels.Text = NLS.GetString(60);
        }

        /// <summary>
        /// Copies the table's state into the controls. Each block here has a matching block in
        /// SetAttributes, so a setting added to one must also be added to the other.
        /// </summary>
        private void Initialize()
        {
            // Any alignment other than Left or Center checks the Right button, so the dialog
            // always opens with exactly one alignment button checked.
            if(m_table.Style.Align == HorizontalAlign.Left)
                m_justifyLeft.Checked = true;
            else if(m_table.Style.Align == HorizontalAlign.Center)
                m_justifyCenter.Checked = true;
            else
                m_justifyRight.Checked = true;
            m_negativeRed.Checked = m_table.NegativeValuesRed;

            // A ColumnHeaders value not listed here leaves all four radio buttons unchecked.
            // SetAttributes then writes no value, so the table keeps its original setting.
            switch(m_table.ColumnHeaders)
            {
                case ColumnHeaders.TableStart:
                    m_rbPageBreak1.Checked = true;
                    break;
                case ColumnHeaders.PageBreak:
                    m_rbPageBreak2.Checked = true;
                    break;
                case ColumnHeaders.Group:
                    m_rbPageBreak3.Checked = true;
                    break;
                case ColumnHeaders.None:
                    m_rbPageBreak4.Checked = true;
                    break;
                default:
                    break;
            }
            m_cbMergeColumnLabels.Checked = m_table.MergeColumnCells;
            m_cbMergeRowLabels.Checked = m_table.MergeRowCells;
            m_tbFormatString.Text = m_table.FormatString;
            // The enum is cast straight to a combo index, so LevelIndent's numeric values must
            // follow the item order None, Space, Double Space, Dot. The reverse cast in
            // SetAttributes depends on the same order.
            m_comboLevelIndentation.SelectedIndex = (int)m_table.LevelIndent;

            m_pageBreakBlocks0.Text = m_table.PageBreakBlocks0.ToString();
            m_pageBreakBlocks1.Text = m_table.PageBreakBlocks1.ToString();
            m_pageBreakBlocks2.Text = m_table.PageBreakBlocks2.ToString();
            m_keepGroupsTogether.Text = m_table.KeepBlocksTogether.ToString();

            m_pageBreakOnLevelChange.Checked = m_table.BreakOnLevelChange;
            m_pageBreakAfter.Checked = m_table.PageBreakAfter;

            m_cbCollapseRowLabels.Checked = m_table.CollapseRowLabels;
            m_tbMinimumColumnWidthString.Text = m_table.MinimumColumnWidthString;
            m_tbRowLabelOrdinal.Text = m_table.RowLabelOrdinal.ToString();
            m_tbSpaceAfterLabelsColumns.Text = m_table.SpaceAfterLabelsColumns.ToString();
            m_tbSpaceAfterLabelsRows.Text = m_table.SpaceAfterLabelsRows.ToString();
            m_tbSpaceAfterTotalsColumns.Text = m_table.SpaceAfterLevelChangeColumns.ToString();
            m_tbSpaceAfterTotalsRows.Text = m_table.SpaceAfterLevelChangeRows.ToString();
            m_tbSpaceBeforeTotalsColumns.Text = m_table.SpaceBeforeLevelChangeColumns.ToString();
            m_tbSpaceBeforeTotalsRows.Text = m_table.SpaceBeforeLevelChangeRows.ToString();
            m_tbSpaceBetweenDetailColumns.Text = m_table.SpaceBetweenDetailColumns.ToString();
            m_tbSpaceBetweenDetailRows.Text = m_table.SpaceBetweenDetailRows.ToString();

            // The default label falls through to case 1, so any scale other than 1000 or 1000000
            // shows as Units. For example, a DataScale of 500 selects index 0, and pressing OK
            // then saves it as 1.
            switch (m_table.DataScale)
            {
                default:
                case 1: m_comboDataScale.SelectedIndex = 0; break;
                case 1000: m_comboDataScale.SelectedIndex = 1; break;
                case 1000000: m_comboDataScale.SelectedIndex = 2; break;
            }

            // The row label position can only be edited when the table has at most one row label.
            if (m_table.RowLabelCount > 1)
                m_tbRowLabelOrdinal.Enabled = false;
            else
                m_tbRowLabelOrdinal.Enabled = true;

        }

        /// <summary>
        /// Writes every control back to the table; only the OK handler calls this. The int.Parse
        /// and float.Parse calls rely on the text-changed handlers having left each numeric box
        /// with parseable text.
        /// </summary>
        private void SetAttributes()
        {
            if (m_justifyLeft.Checked)
                m_table.Style.Align = HorizontalAlign.Left;
            else if(m_justifyCenter.Checked)
                m_table.Style.Align = HorizontalAlign.Center;
            else
                m_table.Style.Align = HorizontalAlign.Right;
            m_table.NegativeValuesRed = m_negativeRed.Checked;

            // If no radio button is checked, none of these branches runs and ColumnHeaders stays
            // as it was.
            if(m_rbPageBreak1.Checked)
                m_table.ColumnHeaders = ColumnHeaders.TableStart;
            else if(m_rbPageBreak2.Checked)
                m_table.ColumnHeaders = ColumnHeaders.PageBreak;
            else if(m_rbPageBreak3.Checked)
                m_table.ColumnHeaders = ColumnHeaders.Group;
            else if(m_rbPageBreak4.Checked)
                m_table.ColumnHeaders = ColumnHeaders.None;
            m_table.MergeColumnCells = m_cbMergeColumnLabels.Checked;
            m_table.MergeRowCells = m_cbMergeRowLabels.Checked;


            // An empty format box is stored as null rather than as an empty string.
            if (m_tbFormatString.Text == null || m_tbFormatString.Text.Length == 0)
                m_table.FormatString = null;
            else
                m_table.FormatString = m_tbFormatString.Text;
            m_table.LevelIndent = (LevelIndent)m_comboLevelIndentation.SelectedIndex;

            // The integer boxes only accept digits and backspace, and IntegerTextChanged rewrites
            // their contents to a plain non-negative integer, which is what these parses expect.
            m_table.PageBreakBlocks0 = int.Parse(m_pageBreakBlocks0.Text);
            m_table.PageBreakBlocks1 = int.Parse(m_pageBreakBlocks1.Text);
            m_table.PageBreakBlocks2 = int.Parse(m_pageBreakBlocks2.Text);
            m_table.KeepBlocksTogether = int.Parse(m_keepGroupsTogether.Text);
            
            m_table.BreakOnLevelChange = m_pageBreakOnLevelChange.Checked;
            m_table.PageBreakAfter = m_pageBreakAfter.Checked;

            m_table.CollapseRowLabels = m_cbCollapseRowLabels.Checked;            
            m_table.MinimumColumnWidthString = m_tbMinimumColumnWidthString.Text;
            m_table.RowLabelOrdinal = int.Parse(m_tbRowLabelOrdinal.Text);
            // Parsed with the current culture. The decimal boxes accept both ',' and '.' and roll
            // back any text that float.TryParse rejects.
            m_table.SpaceAfterLabelsColumns = float.Parse(m_tbSpaceAfterLabelsColumns.Text);
            m_table.SpaceAfterLabelsRows = float.Parse(m_tbSpaceAfterLabelsRows.Text);
            m_table.SpaceAfterLevelChangeColumns = float.Parse(m_tbSpaceAfterTotalsColumns.Text);
            m_table.SpaceAfterLevelChangeRows = float.Parse(m_tbSpaceAfterTotalsRows.Text);
            m_table.SpaceBeforeLevelChangeColumns = float.Parse(m_tbSpaceBeforeTotalsColumns.Text);
            m_table.SpaceBeforeLevelChangeRows = float.Parse(m_tbSpaceBeforeTotalsRows.Text);
            m_table.SpaceBetweenDetailColumns = float.Parse(m_tbSpaceBetweenDetailColumns.Text);
            m_table.SpaceBetweenDetailRows = float.Parse(m_tbSpaceBetweenDetailRows.Text);

            // Reverse of the mapping in Initialize. An index outside 0 to 2, such as -1 with
            // nothing selected, leaves DataScale unchanged.
            switch (m_comboDataScale.SelectedIndex)
            {
                case 0: m_table.DataScale = 1; break;
                case 1: m_table.DataScale = 1000; break;
                case 2: m_table.DataScale = 1000000; break;
            }
        }

        /// <summary>
        /// Tab index in the order the pages were added: 0 is General, 1 is Paging and 2 is Layout.
        /// </summary>
        public int Page
        {
            set { m_tabTable.SelectedIndex = value; }
            get { return m_tabTable.SelectedIndex; }
        }

        #region Event handlers
        /// <summary>
        /// Applies the edits before closing so the caller sees DialogResult.OK only after the table
        /// has been updated.
        /// </summary>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            SetAttributes();
            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// The three justify handlers make the alignment buttons behave as one exclusive group by
        /// clearing the other two buttons each time.
        /// </summary>
        private void m_justifyLeft_Click(object sender, EventArgs e)
        {
            m_justifyLeft.Checked = true;
            m_justifyCenter.Checked = false;
            m_justifyRight.Checked = false;
        }

        private void m_justifyCenter_Click(object sender, EventArgs e)
        {
            m_justifyLeft.Checked = false;
            m_justifyCenter.Checked = true;
            m_justifyRight.Checked = false;
        }

        private void m_justifyRight_Click(object sender, EventArgs e)
        {
            m_justifyLeft.Checked = false;
            m_justifyCenter.Checked = false;
            m_justifyRight.Checked = true;
        }

        /// <summary>
        /// Toggles the check state on each click. SetAttributes reads the state only when OK is
        /// pressed.
        /// </summary>
        private void m_negativeRed_Click(object sender, EventArgs e)
        {
            m_negativeRed.Checked = ! m_negativeRed.Checked;
        }

        /// <summary>
        /// Rejects every key except a digit or backspace by marking the event handled. This means a
        /// minus sign cannot be typed, so values entered by key stay non-negative.
        /// </summary>
        private void IntegerKeyPress(object sender, KeyPressEventArgs e)
        {
            string valid = "0123456789\b";
            if (!valid.Contains(e.KeyChar.ToString()))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Rewrites the text through int.TryParse so the box always holds a plain integer. For
        /// example, "007" becomes "7", and an emptied box becomes "0" with the caret after the
        /// digit.
        /// </summary>
        private void IntegerTextChanged(object sender, EventArgs e)
        {
            // Wired to the four paging boxes and the row label position box.
            TextBox tb = (TextBox)sender;

            int oldlen = tb.Text.Length;
            if (tb.Text != null && tb.Text.Length > 0)
            {
                int value;
                // Text that does not fit in an int fails TryParse and becomes "0". For example,
                // "99999999999" is replaced by "0".
                if (int.TryParse(tb.Text, out value))
                    tb.Text = value.ToString();
                else
                    tb.Text = "0";
            }
            else
            {
                tb.Text = "0";

                tb.SelectionStart = 1;
            }
            // A shorter result means characters were dropped during normalisation, so the caret is
            // moved forward one place.
            if (tb.Text.Length < oldlen)
            {
                tb.SelectionStart = tb.SelectionStart + 1;
            }
        }

        /// <summary>
        /// Allows digits, comma, period and backspace. Because KeyPress fires before the key
        /// changes the text, the current text saved here is the value that DecimalTextChanged
        /// restores.
        /// </summary>
        private void DecimalKeyPress(object sender, KeyPressEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            m_decimal = tb.Text;
            string valid = "0123456789,.\b";
            if (!valid.Contains(e.KeyChar.ToString()))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Unlike the integer handler, this one does not reformat valid text. For example, "1.50"
        /// stays as "1.50".
        /// </summary>
        private void DecimalTextChanged(object sender, EventArgs e)
        {
            TextBox tb = (TextBox)sender;

            int oldlen = tb.Text.Length;
            if (tb.Text != null && tb.Text.Length > 0)
            {
                float f;
                // Unparseable text reverts to the text saved at the last key press, and the caret
                // moves to the end. For example, typing a second '.' into "1.2" gives "1.2." if
                // the parse fails, and the box goes back to "1.2".
                if (!float.TryParse(tb.Text, out f))
                {
                    tb.Text = m_decimal;
                    tb.SelectionStart = tb.Text.Length;
                }
            }
            else
            {
                // An emptied box becomes "0", so float.Parse in SetAttributes never sees an empty
                // string.
                tb.Text = "0";

                tb.SelectionStart = 1;
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Releases the designer's component container when disposing managed resources, then lets
        /// the base Form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three tab pages and the OK and Cancel buttons, and wires the handlers.
        /// IntegerKeyPress and IntegerTextChanged go to the five integer boxes, and DecimalKeyPress
        /// and DecimalTextChanged go to the eight spacing boxes. The captions set here are defaults
        /// that SetUICulture overwrites.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableAttributesDialog));
            this.m_tabTable = new System.Windows.Forms.TabControl();
            this.m_tpAppearance = new System.Windows.Forms.TabPage();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.m_comboLevelIndentation = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.m_tbFormatString = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.m_cbMergeRowLabels = new System.Windows.Forms.CheckBox();
            this.m_cbMergeColumnLabels = new System.Windows.Forms.CheckBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.m_rbPageBreak4 = new System.Windows.Forms.RadioButton();
            this.m_rbPageBreak3 = new System.Windows.Forms.RadioButton();
            this.m_rbPageBreak2 = new System.Windows.Forms.RadioButton();
            this.m_rbPageBreak1 = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ribbonBar1 = new DevComponents.DotNetBar.RibbonBar();
            this.m_justifyLeft = new DevComponents.DotNetBar.ButtonItem();
            this.m_justifyCenter = new DevComponents.DotNetBar.ButtonItem();
            this.m_justifyRight = new DevComponents.DotNetBar.ButtonItem();
            this.m_negativeRed = new DevComponents.DotNetBar.ButtonItem();
            this.labelItem1 = new DevComponents.DotNetBar.LabelItem();
            this.m_comboDataScale = new DevComponents.DotNetBar.ComboBoxItem();
            this.m_scaleUnits = new DevComponents.Editors.ComboItem();
            this.m_scaleThousands = new DevComponents.Editors.ComboItem();
            this.m_scaleMillions = new DevComponents.Editors.ComboItem();
            this.m_tpPaging = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.m_pageBreakAfter = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_pageBreakOnLevelChange = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.m_keepGroupsTogether = new System.Windows.Forms.TextBox();
            this.textBox6 = new System.Windows.Forms.TextBox();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.m_pageBreakBlocks2 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_pageBreakBlocks1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_pageBreakBlocks0 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_tpTableLayout = new System.Windows.Forms.TabPage();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.m_cbCollapseRowLabels = new System.Windows.Forms.CheckBox();
            this.m_tbMinimumColumnWidthString = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.m_tbRowLabelOrdinal = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.m_tbSpaceBetweenDetailColumns = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.m_tbSpaceAfterLabelsColumns = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.m_tbSpaceAfterTotalsColumns = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.m_tbSpaceBeforeTotalsColumns = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.m_tbSpaceBetweenDetailRows = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.m_tbSpaceAfterLabelsRows = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.m_tbSpaceAfterTotalsRows = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.m_tbSpaceBeforeTotalsRows = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_tabTable.SuspendLayout();
            this.m_tpAppearance.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.m_tpPaging.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.m_tpTableLayout.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tabTable
            // 
            this.m_tabTable.Controls.Add(this.m_tpAppearance);
            this.m_tabTable.Controls.Add(this.m_tpPaging);
            this.m_tabTable.Controls.Add(this.m_tpTableLayout);
            this.m_tabTable.Location = new System.Drawing.Point(6, 9);
            this.m_tabTable.Name = "m_tabTable";
            this.m_tabTable.SelectedIndex = 0;
            this.m_tabTable.Size = new System.Drawing.Size(469, 291);
            this.m_tabTable.TabIndex = 0;
            // 
            // m_tpAppearance
            // 
            this.m_tpAppearance.Controls.Add(this.groupBox10);
            this.m_tpAppearance.Controls.Add(this.groupBox9);
            this.m_tpAppearance.Controls.Add(this.groupBox6);
            this.m_tpAppearance.Controls.Add(this.groupBox1);
            this.m_tpAppearance.Location = new System.Drawing.Point(4, 22);
            this.m_tpAppearance.Name = "m_tpAppearance";
            this.m_tpAppearance.Padding = new System.Windows.Forms.Padding(3);
            this.m_tpAppearance.Size = new System.Drawing.Size(461, 265);
            this.m_tpAppearance.TabIndex = 0;
            this.m_tpAppearance.Text = "General";
            this.m_tpAppearance.UseVisualStyleBackColor = true;
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.m_comboLevelIndentation);
            this.groupBox10.Controls.Add(this.label15);
            this.groupBox10.Controls.Add(this.m_tbFormatString);
            this.groupBox10.Controls.Add(this.label14);
            this.groupBox10.Location = new System.Drawing.Point(11, 193);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(440, 52);
            this.groupBox10.TabIndex = 14;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Data formatting";
            // 
            // m_comboLevelIndentation
            // 
            this.m_comboLevelIndentation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_comboLevelIndentation.FormattingEnabled = true;
            this.m_comboLevelIndentation.Items.AddRange(new object[] {
            "None",
            "Space \' \'",
            "Double Space \'  \'",
            "Dot \'.\'"});
            this.m_comboLevelIndentation.Location = new System.Drawing.Point(312, 18);
            this.m_comboLevelIndentation.Name = "m_comboLevelIndentation";
            this.m_comboLevelIndentation.Size = new System.Drawing.Size(110, 21);
            this.m_comboLevelIndentation.TabIndex = 13;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(215, 21);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(91, 13);
            this.label15.TabIndex = 12;
            this.label15.Text = "Level indentation:";
            // 
            // m_tbFormatString
            // 
            this.m_tbFormatString.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_tbFormatString.Location = new System.Drawing.Point(80, 19);
            this.m_tbFormatString.Name = "m_tbFormatString";
            this.m_tbFormatString.Size = new System.Drawing.Size(111, 20);
            this.m_tbFormatString.TabIndex = 11;
            this.m_tbFormatString.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(4, 21);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(70, 13);
            this.label14.TabIndex = 10;
            this.label14.Text = "Format string:";
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.m_cbMergeRowLabels);
            this.groupBox9.Controls.Add(this.m_cbMergeColumnLabels);
            this.groupBox9.Location = new System.Drawing.Point(9, 134);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(443, 49);
            this.groupBox9.TabIndex = 3;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Label merging";
            // 
            // m_cbMergeRowLabels
            // 
            this.m_cbMergeRowLabels.AutoSize = true;
            this.m_cbMergeRowLabels.Location = new System.Drawing.Point(181, 19);
            this.m_cbMergeRowLabels.Name = "m_cbMergeRowLabels";
            this.m_cbMergeRowLabels.Size = new System.Drawing.Size(106, 17);
            this.m_cbMergeRowLabels.TabIndex = 1;
            this.m_cbMergeRowLabels.Text = "Merge row labels";
            this.m_cbMergeRowLabels.UseVisualStyleBackColor = true;
            // 
            // m_cbMergeColumnLabels
            // 
            this.m_cbMergeColumnLabels.AutoSize = true;
            this.m_cbMergeColumnLabels.Location = new System.Drawing.Point(11, 19);
            this.m_cbMergeColumnLabels.Name = "m_cbMergeColumnLabels";
            this.m_cbMergeColumnLabels.Size = new System.Drawing.Size(123, 17);
            this.m_cbMergeColumnLabels.TabIndex = 0;
            this.m_cbMergeColumnLabels.Text = "Merge column labels";
            this.m_cbMergeColumnLabels.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.m_rbPageBreak4);
            this.groupBox6.Controls.Add(this.m_rbPageBreak3);
            this.groupBox6.Controls.Add(this.m_rbPageBreak2);
            this.groupBox6.Controls.Add(this.m_rbPageBreak1);
            this.groupBox6.Location = new System.Drawing.Point(7, 64);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(445, 64);
            this.groupBox6.TabIndex = 2;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Column headers";
            // 
            // m_rbPageBreak4
            // 
            this.m_rbPageBreak4.AutoSize = true;
            this.m_rbPageBreak4.Location = new System.Drawing.Point(182, 41);
            this.m_rbPageBreak4.Name = "m_rbPageBreak4";
            this.m_rbPageBreak4.Size = new System.Drawing.Size(80, 17);
            this.m_rbPageBreak4.TabIndex = 3;
            this.m_rbPageBreak4.TabStop = true;
            this.m_rbPageBreak4.Text = "No headers";
            this.m_rbPageBreak4.UseVisualStyleBackColor = true;
            // 
            // m_rbPageBreak3
            // 
            this.m_rbPageBreak3.AutoSize = true;
            this.m_rbPageBreak3.Location = new System.Drawing.Point(12, 41);
            this.m_rbPageBreak3.Name = "m_rbPageBreak3";
            this.m_rbPageBreak3.Size = new System.Drawing.Size(143, 17);
            this.m_rbPageBreak3.TabIndex = 2;
            this.m_rbPageBreak3.TabStop = true;
            this.m_rbPageBreak3.Text = "On each new data group";
            this.m_rbPageBreak3.UseVisualStyleBackColor = true;
            // 
            // m_rbPageBreak2
            // 
            this.m_rbPageBreak2.AutoSize = true;
            this.m_rbPageBreak2.Location = new System.Drawing.Point(182, 19);
            this.m_rbPageBreak2.Name = "m_rbPageBreak2";
            this.m_rbPageBreak2.Size = new System.Drawing.Size(116, 17);
            this.m_rbPageBreak2.TabIndex = 1;
            this.m_rbPageBreak2.TabStop = true;
            this.m_rbPageBreak2.Text = "On each new page";
            this.m_rbPageBreak2.UseVisualStyleBackColor = true;
            // 
            // m_rbPageBreak1
            // 
            this.m_rbPageBreak1.AutoSize = true;
            this.m_rbPageBreak1.Location = new System.Drawing.Point(12, 18);
            this.m_rbPageBreak1.Name = "m_rbPageBreak1";
            this.m_rbPageBreak1.Size = new System.Drawing.Size(97, 17);
            this.m_rbPageBreak1.TabIndex = 0;
            this.m_rbPageBreak1.TabStop = true;
            this.m_rbPageBreak1.Text = "Table start only";
            this.m_rbPageBreak1.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ribbonBar1);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(446, 52);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "General";
            // 
            // ribbonBar1
            // 
            this.ribbonBar1.AutoOverflowEnabled = true;
            this.ribbonBar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_justifyLeft,
            this.m_justifyCenter,
            this.m_justifyRight,
            this.m_negativeRed,
            this.labelItem1,
            this.m_comboDataScale});
            this.ribbonBar1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.ribbonBar1.Location = new System.Drawing.Point(6, 16);
            this.ribbonBar1.Name = "ribbonBar1";
            this.ribbonBar1.Size = new System.Drawing.Size(434, 30);
            this.ribbonBar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonBar1.TabIndex = 0;
            this.ribbonBar1.TitleVisible = false;
            // 
            // m_justifyLeft
            // 
            this.m_justifyLeft.BeginGroup = true;
            this.m_justifyLeft.Image = ((System.Drawing.Image)(resources.GetObject("m_justifyLeft.Image")));
            this.m_justifyLeft.ImagePaddingHorizontal = 8;
            this.m_justifyLeft.Name = "m_justifyLeft";
            this.m_justifyLeft.Text = "Justify Left";
            this.m_justifyLeft.Tooltip = "Justify Left";
            this.m_justifyLeft.Click += new System.EventHandler(this.m_justifyLeft_Click);
            // 
            // m_justifyCenter
            // 
            this.m_justifyCenter.Image = ((System.Drawing.Image)(resources.GetObject("m_justifyCenter.Image")));
            this.m_justifyCenter.ImagePaddingHorizontal = 8;
            this.m_justifyCenter.Name = "m_justifyCenter";
            this.m_justifyCenter.Text = "Justify Center";
            this.m_justifyCenter.Tooltip = "Justify Center";
            this.m_justifyCenter.Click += new System.EventHandler(this.m_justifyCenter_Click);
            // 
            // m_justifyRight
            // 
            this.m_justifyRight.Image = ((System.Drawing.Image)(resources.GetObject("m_justifyRight.Image")));
            this.m_justifyRight.ImagePaddingHorizontal = 8;
            this.m_justifyRight.Name = "m_justifyRight";
            this.m_justifyRight.Text = "Justify Right";
            this.m_justifyRight.Tooltip = "Justify Right";
            this.m_justifyRight.Click += new System.EventHandler(this.m_justifyRight_Click);
            // 
            // m_negativeRed
            // 
            this.m_negativeRed.BeginGroup = true;
            this.m_negativeRed.Image = ((System.Drawing.Image)(resources.GetObject("m_negativeRed.Image")));
            this.m_negativeRed.ImagePaddingHorizontal = 8;
            this.m_negativeRed.Name = "m_negativeRed";
            this.m_negativeRed.Text = "Negative values red";
            this.m_negativeRed.Tooltip = "Negative values red";
            this.m_negativeRed.Click += new System.EventHandler(this.m_negativeRed_Click);
            // 
            // labelItem1
            // 
            this.labelItem1.Name = "labelItem1";
            this.labelItem1.Text = "Data Scale:";
            // 
            // m_comboDataScale
            // 
            this.m_comboDataScale.ComboWidth = 100;
            this.m_comboDataScale.DropDownHeight = 106;
            this.m_comboDataScale.ItemHeight = 12;
            this.m_comboDataScale.Items.AddRange(new object[] {
            this.m_scaleUnits,
            this.m_scaleThousands,
            this.m_scaleMillions});
            this.m_comboDataScale.Name = "m_comboDataScale";
            // 
            // m_scaleUnits
            // 
            this.m_scaleUnits.Text = "Units";
            // 
            // m_scaleThousands
            // 
            this.m_scaleThousands.Text = "Thousands";
            // 
            // m_scaleMillions
            // 
            this.m_scaleMillions.Text = "Millions";
            // 
            // m_tpPaging
            // 
            this.m_tpPaging.Controls.Add(this.groupBox4);
            this.m_tpPaging.Controls.Add(this.groupBox3);
            this.m_tpPaging.Controls.Add(this.groupBox2);
            this.m_tpPaging.Location = new System.Drawing.Point(4, 22);
            this.m_tpPaging.Name = "m_tpPaging";
            this.m_tpPaging.Size = new System.Drawing.Size(461, 265);
            this.m_tpPaging.TabIndex = 2;
            this.m_tpPaging.Text = "Paging";
            this.m_tpPaging.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.m_pageBreakAfter);
            this.groupBox4.Location = new System.Drawing.Point(11, 216);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(441, 43);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Table";
            // 
            // m_pageBreakAfter
            // 
            this.m_pageBreakAfter.AutoSize = true;
            this.m_pageBreakAfter.Location = new System.Drawing.Point(11, 19);
            this.m_pageBreakAfter.Name = "m_pageBreakAfter";
            this.m_pageBreakAfter.Size = new System.Drawing.Size(131, 17);
            this.m_pageBreakAfter.TabIndex = 0;
            this.m_pageBreakAfter.Text = "Page break after table";
            this.m_pageBreakAfter.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.m_pageBreakOnLevelChange);
            this.groupBox3.Location = new System.Drawing.Point(11, 164);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(441, 46);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Data Attributes";
            // 
            // m_pageBreakOnLevelChange
            // 
            this.m_pageBreakOnLevelChange.AutoSize = true;
            this.m_pageBreakOnLevelChange.Location = new System.Drawing.Point(11, 19);
            this.m_pageBreakOnLevelChange.Name = "m_pageBreakOnLevelChange";
            this.m_pageBreakOnLevelChange.Size = new System.Drawing.Size(196, 17);
            this.m_pageBreakOnLevelChange.TabIndex = 0;
            this.m_pageBreakOnLevelChange.Text = "Page break after each level change";
            this.m_pageBreakOnLevelChange.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.groupBox5);
            this.groupBox2.Controls.Add(this.textBox4);
            this.groupBox2.Controls.Add(this.m_pageBreakBlocks2);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.m_pageBreakBlocks1);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.m_pageBreakBlocks0);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new System.Drawing.Point(11, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(441, 146);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Data Groups";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.m_keepGroupsTogether);
            this.groupBox5.Controls.Add(this.textBox6);
            this.groupBox5.Location = new System.Drawing.Point(245, 53);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(190, 87);
            this.groupBox5.TabIndex = 7;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Keep Groups Together";
            // 
            // m_keepGroupsTogether
            // 
            this.m_keepGroupsTogether.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_keepGroupsTogether.Location = new System.Drawing.Point(124, 59);
            this.m_keepGroupsTogether.Name = "m_keepGroupsTogether";
            this.m_keepGroupsTogether.Size = new System.Drawing.Size(55, 20);
            this.m_keepGroupsTogether.TabIndex = 2;
            this.m_keepGroupsTogether.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_keepGroupsTogether.TextChanged += new System.EventHandler(this.IntegerTextChanged);
            this.m_keepGroupsTogether.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IntegerKeyPress);
            // 
            // textBox6
            // 
            this.textBox6.BackColor = System.Drawing.Color.White;
            this.textBox6.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox6.Location = new System.Drawing.Point(4, 19);
            this.textBox6.Multiline = true;
            this.textBox6.Name = "textBox6";
            this.textBox6.ReadOnly = true;
            this.textBox6.Size = new System.Drawing.Size(180, 47);
            this.textBox6.TabIndex = 7;
            this.textBox6.Text = "Sets the number of rows to scan back in attempting to keep data groups on the sam" +
                "e page.";
            // 
            // textBox4
            // 
            this.textBox4.BackColor = System.Drawing.Color.White;
            this.textBox4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox4.Location = new System.Drawing.Point(10, 18);
            this.textBox4.Multiline = true;
            this.textBox4.Name = "textBox4";
            this.textBox4.ReadOnly = true;
            this.textBox4.Size = new System.Drawing.Size(409, 41);
            this.textBox4.TabIndex = 6;
            this.textBox4.Text = "Set page breaks based on the number of rows displayed in each nested hierarchy. \r" +
                "\nThis option can be used to ensure that each group of data appears on a new page" +
                ". ";
            // 
            // m_pageBreakBlocks2
            // 
            this.m_pageBreakBlocks2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pageBreakBlocks2.Location = new System.Drawing.Point(184, 117);
            this.m_pageBreakBlocks2.Name = "m_pageBreakBlocks2";
            this.m_pageBreakBlocks2.Size = new System.Drawing.Size(55, 20);
            this.m_pageBreakBlocks2.TabIndex = 5;
            this.m_pageBreakBlocks2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_pageBreakBlocks2.TextChanged += new System.EventHandler(this.IntegerTextChanged);
            this.m_pageBreakBlocks2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IntegerKeyPress);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 119);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(122, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "2nd Grouping Hierarchy:";
            // 
            // m_pageBreakBlocks1
            // 
            this.m_pageBreakBlocks1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pageBreakBlocks1.Location = new System.Drawing.Point(184, 91);
            this.m_pageBreakBlocks1.Name = "m_pageBreakBlocks1";
            this.m_pageBreakBlocks1.Size = new System.Drawing.Size(55, 20);
            this.m_pageBreakBlocks1.TabIndex = 3;
            this.m_pageBreakBlocks1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_pageBreakBlocks1.TextChanged += new System.EventHandler(this.IntegerTextChanged);
            this.m_pageBreakBlocks1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IntegerKeyPress);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 93);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(118, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "1st Grouping Hierarchy:";
            // 
            // m_pageBreakBlocks0
            // 
            this.m_pageBreakBlocks0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pageBreakBlocks0.Location = new System.Drawing.Point(184, 65);
            this.m_pageBreakBlocks0.Name = "m_pageBreakBlocks0";
            this.m_pageBreakBlocks0.Size = new System.Drawing.Size(55, 20);
            this.m_pageBreakBlocks0.TabIndex = 1;
            this.m_pageBreakBlocks0.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_pageBreakBlocks0.TextChanged += new System.EventHandler(this.IntegerTextChanged);
            this.m_pageBreakBlocks0.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IntegerKeyPress);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 67);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Innermost Hierarchy:";
            // 
            // m_tpTableLayout
            // 
            this.m_tpTableLayout.Controls.Add(this.groupBox11);
            this.m_tpTableLayout.Controls.Add(this.groupBox8);
            this.m_tpTableLayout.Controls.Add(this.groupBox7);
            this.m_tpTableLayout.Location = new System.Drawing.Point(4, 22);
            this.m_tpTableLayout.Name = "m_tpTableLayout";
            this.m_tpTableLayout.Padding = new System.Windows.Forms.Padding(3);
            this.m_tpTableLayout.Size = new System.Drawing.Size(461, 265);
            this.m_tpTableLayout.TabIndex = 1;
            this.m_tpTableLayout.Text = "Layout";
            this.m_tpTableLayout.UseVisualStyleBackColor = true;
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.textBox1);
            this.groupBox11.Controls.Add(this.m_cbCollapseRowLabels);
            this.groupBox11.Controls.Add(this.m_tbMinimumColumnWidthString);
            this.groupBox11.Controls.Add(this.label13);
            this.groupBox11.Controls.Add(this.m_tbRowLabelOrdinal);
            this.groupBox11.Controls.Add(this.label12);
            this.groupBox11.Location = new System.Drawing.Point(7, 157);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(437, 97);
            this.groupBox11.TabIndex = 11;
            this.groupBox11.TabStop = false;
            this.groupBox11.Text = "Miscellaneous";
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.Color.White;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Location = new System.Drawing.Point(293, 30);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(133, 44);
            this.textBox1.TabIndex = 11;
            this.textBox1.Text = "If the first letter is A this will be automatically generated";
            // 
            // m_cbCollapseRowLabels
            // 
            this.m_cbCollapseRowLabels.AutoSize = true;
            this.m_cbCollapseRowLabels.Location = new System.Drawing.Point(9, 71);
            this.m_cbCollapseRowLabels.Name = "m_cbCollapseRowLabels";
            this.m_cbCollapseRowLabels.Size = new System.Drawing.Size(274, 17);
            this.m_cbCollapseRowLabels.TabIndex = 10;
            this.m_cbCollapseRowLabels.Text = "Collapse row labels (Grouped report vs. Matrix report)";
            this.m_cbCollapseRowLabels.UseVisualStyleBackColor = true;
            // 
            // m_tbMinimumColumnWidthString
            // 
            this.m_tbMinimumColumnWidthString.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_tbMinimumColumnWidthString.Location = new System.Drawing.Point(137, 40);
            this.m_tbMinimumColumnWidthString.Name = "m_tbMinimumColumnWidthString";
            this.m_tbMinimumColumnWidthString.Size = new System.Drawing.Size(150, 20);
            this.m_tbMinimumColumnWidthString.TabIndex = 9;
            this.m_tbMinimumColumnWidthString.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(6, 43);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(113, 13);
            this.label13.TabIndex = 8;
            this.label13.Text = "Minimum column width";
            // 
            // m_tbRowLabelOrdinal
            // 
            this.m_tbRowLabelOrdinal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_tbRowLabelOrdinal.Location = new System.Drawing.Point(137, 14);
            this.m_tbRowLabelOrdinal.Name = "m_tbRowLabelOrdinal";
            this.m_tbRowLabelOrdinal.Size = new System.Drawing.Size(55, 20);
            this.m_tbRowLabelOrdinal.TabIndex = 7;
            this.m_tbRowLabelOrdinal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_tbRowLabelOrdinal.TextChanged += new System.EventHandler(this.IntegerTextChanged);
            this.m_tbRowLabelOrdinal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IntegerKeyPress);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(6, 16);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(93, 13);
            this.label12.TabIndex = 2;
            this.label12.Text = "Row label position";
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.m_tbSpaceBetweenDetailColumns);
            this.groupBox8.Controls.Add(this.label8);
            this.groupBox8.Controls.Add(this.m_tbSpaceAfterLabelsColumns);
            this.groupBox8.Controls.Add(this.label9);
            this.groupBox8.Controls.Add(this.m_tbSpaceAfterTotalsColumns);
            this.groupBox8.Controls.Add(this.label10);
            this.groupBox8.Controls.Add(this.m_tbSpaceBeforeTotalsColumns);
            this.groupBox8.Controls.Add(this.label11);
            this.groupBox8.Location = new System.Drawing.Point(235, 6);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(210, 145);
            this.groupBox8.TabIndex = 1;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Column spacing";
            // 
            // m_tbSpaceBetweenDetailColumns
            // 
            this.m_tbSpaceBetweenDetailColumns.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_tbSpaceBetweenDetailColumns.Location = new System.Drawing.Point(134, 55);
            this.m_tbSpaceBetweenDetailColumns.Name = "m_tbSpaceBetweenDetailColumns";
            this.m_tbSpaceBetweenDetailColumns.Size = new System.Drawing.Size(55, 20);
            this.m_tbSpaceBetweenDetailColumns.TabIndex = 16;
            this.m_tbSpaceBetweenDetailColumns.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_tbSpaceBetweenDetailColumns.TextChanged += new System.EventHandler(this.DecimalTextChanged);
            this.m_tbSpaceBetweenDetailColumns.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DecimalKeyPress);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 57);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(122, 13);
            this.label8.TabIndex = 15;
            this.label8.Text = "Between detail columns:";
            // 
            // m_tbSpaceAfterLabelsColumns
            // 
            this.m_tbSpaceAfterLabelsColumns.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_tbSpaceAfterLabelsColumns.Location = new System.Drawing.Point(134, 29);
            this.m_tbSpaceAfterLabelsColumns.Name = "m_tbSpaceAfterLabelsColumns";
            this.m_tbSpaceAfterLabelsColumns.Size = new System.Drawing.Size(55, 20);
            this.m_tbSpaceAfterLabelsColumns.TabIndex = 14;
            this.m_tbSpaceAfterLabelsColumns.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_tbSpaceAfterLabelsColumns.TextChanged += new System.EventHandler(this.DecimalTextChanged);
            this.m_tbSpaceAfterLabelsColumns.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DecimalKeyPress);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 31);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(62, 13);
            this.label9.TabIndex = 13;
            this.label9.Text = "After labels:";
            // 
            // m_tbSpaceAfterTotalsColumns
            // 
            this.m_tbSpaceAfterTotalsColumns.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_tbSpaceAfterTotalsColumns.Location = new System.Drawing.Point(134, 107);
            this.m_tbSpaceAfterTotalsColumns.Name = "m_tbSpaceAfterTotalsColumns";
            this.m_tbSpaceAfterTotalsColumns.Size = new System.Drawing.Size(55, 20);
            this.m_tbSpaceAfterTotalsColumns.TabIndex = 12;
            this.m_tbSpaceAfterTotalsColumns.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_tbSpaceAfterTotalsColumns.TextChanged += new System.EventHandler(this.DecimalTextChanged);
            this.m_tbSpaceAfterTotalsColumns.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DecimalKeyPress);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 109);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(60, 13);
            this.label10.TabIndex = 11;
            this.label10.Text = "After totals:";
            // 
            // m_tbSpaceBeforeTotalsColumns
            // 
            this.m_tbSpaceBeforeTotalsColumns.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_tbSpaceBeforeTotalsColumns.Location = new System.Drawing.Point(134, 81);
            this.m_tbSpaceBeforeTotalsColumns.Name = "m_tbSpaceBeforeTotalsColumns";
            this.m_tbSpaceBeforeTotalsColumns.Size = new System.Drawing.Size(55, 20);
            this.m_tbSpaceBeforeTotalsColumns.TabIndex = 10;
            this.m_tbSpaceBeforeTotalsColumns.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_tbSpaceBeforeTotalsColumns.TextChanged += new System.EventHandler(this.DecimalTextChanged);
            this.m_tbSpaceBeforeTotalsColumns.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DecimalKeyPress);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(6, 83);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(69, 13);
            this.label11.TabIndex = 9;
            this.label11.Text = "Before totals:";
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.m_tbSpaceBetweenDetailRows);
            this.groupBox7.Controls.Add(this.label7);
            this.groupBox7.Controls.Add(this.m_tbSpaceAfterLabelsRows);
            this.groupBox7.Controls.Add(this.label6);
            this.groupBox7.Controls.Add(this.m_tbSpaceAfterTotalsRows);
            this.groupBox7.Controls.Add(this.label5);
            this.groupBox7.Controls.Add(this.m_tbSpaceBeforeTotalsRows);
            this.groupBox7.Controls.Add(this.label4);
            this.groupBox7.Location = new System.Drawing.Point(6, 6);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(210, 145);
            this.groupBox7.TabIndex = 0;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Row spacing";
            // 
            // m_tbSpaceBetweenDetailRows
            // 
            this.m_tbSpaceBetweenDetailRows.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_tbSpaceBetweenDetailRows.Location = new System.Drawing.Point(134, 55);
            this.m_tbSpaceBetweenDetailRows.Name = "m_tbSpaceBetweenDetailRows";
            this.m_tbSpaceBetweenDetailRows.Size = new System.Drawing.Size(55, 20);
            this.m_tbSpaceBetweenDetailRows.TabIndex = 8;
            this.m_tbSpaceBetweenDetailRows.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_tbSpaceBetweenDetailRows.TextChanged += new System.EventHandler(this.DecimalTextChanged);
            this.m_tbSpaceBetweenDetailRows.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DecimalKeyPress);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 57);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(105, 13);
            this.label7.TabIndex = 7;
            this.label7.Text = "Between detail rows:";
            // 
            // m_tbSpaceAfterLabelsRows
            // 
            this.m_tbSpaceAfterLabelsRows.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_tbSpaceAfterLabelsRows.Location = new System.Drawing.Point(134, 29);
            this.m_tbSpaceAfterLabelsRows.Name = "m_tbSpaceAfterLabelsRows";
            this.m_tbSpaceAfterLabelsRows.Size = new System.Drawing.Size(55, 20);
            this.m_tbSpaceAfterLabelsRows.TabIndex = 6;
            this.m_tbSpaceAfterLabelsRows.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_tbSpaceAfterLabelsRows.TextChanged += new System.EventHandler(this.DecimalTextChanged);
            this.m_tbSpaceAfterLabelsRows.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DecimalKeyPress);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 31);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(62, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "After labels:";
            // 
            // m_tbSpaceAfterTotalsRows
            // 
            this.m_tbSpaceAfterTotalsRows.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_tbSpaceAfterTotalsRows.Location = new System.Drawing.Point(134, 107);
            this.m_tbSpaceAfterTotalsRows.Name = "m_tbSpaceAfterTotalsRows";
            this.m_tbSpaceAfterTotalsRows.Size = new System.Drawing.Size(55, 20);
            this.m_tbSpaceAfterTotalsRows.TabIndex = 4;
            this.m_tbSpaceAfterTotalsRows.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_tbSpaceAfterTotalsRows.TextChanged += new System.EventHandler(this.DecimalTextChanged);
            this.m_tbSpaceAfterTotalsRows.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DecimalKeyPress);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 109);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(60, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "After totals:";
            // 
            // m_tbSpaceBeforeTotalsRows
            // 
            this.m_tbSpaceBeforeTotalsRows.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_tbSpaceBeforeTotalsRows.Location = new System.Drawing.Point(134, 81);
            this.m_tbSpaceBeforeTotalsRows.Name = "m_tbSpaceBeforeTotalsRows";
            this.m_tbSpaceBeforeTotalsRows.Size = new System.Drawing.Size(55, 20);
            this.m_tbSpaceBeforeTotalsRows.TabIndex = 2;
            this.m_tbSpaceBeforeTotalsRows.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_tbSpaceBeforeTotalsRows.TextChanged += new System.EventHandler(this.DecimalTextChanged);
            this.m_tbSpaceBeforeTotalsRows.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DecimalKeyPress);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 83);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(69, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Before totals:";
            // 
            // m_btnOK
            // 
            this.m_btnOK.Location = new System.Drawing.Point(319, 306);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(75, 23);
            this.m_btnOK.TabIndex = 1;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Location = new System.Drawing.Point(400, 306);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // TableAttributesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(481, 334);
            this.ControlBox = false;
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_tabTable);
            this.Name = "TableAttributesDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Table Attributes";
            this.m_tabTable.ResumeLayout(false);
            this.m_tpAppearance.ResumeLayout(false);
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.m_tpPaging.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.m_tpTableLayout.ResumeLayout(false);
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
