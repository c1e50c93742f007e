/*
 * Lets the user edit the filter settings of one grid axis. These are a top/bottom range filter by
 * count, percent or sum on one chosen tuple, and a value filter of up to three comparisons joined
 * by AND or OR. Each constructor turns the positions of a query axis (AdomdClient or ADOMD) into
 * TupleEnumeration items for the member combo. It then copies the SelectionAxis settings into the
 * controls through the dialog's own properties. Those properties map enum values to fixed combo
 * indices and radio pairs in both directions, so the same properties serve to read the choices
 * back. SetEnabled and SetValueFilters keep enabled group boxes and visible comparison rows in
 * step with the check boxes and aggregator combos, and the change events re-run them.
 */
using System;
using System.Drawing;
using System.ComponentModel; 
using System.Windows.Forms;
using CYNEZA.Olap.Tools; 
using CYNEZA.Olap.UI; 


namespace CYNEZA.Olap
{
	/// <summary>
	/// Form whose controls are loaded from a SelectionAxis in the constructor and read back through
	/// the internal properties below; the Close button returns OK only once the range filter checks
	/// pass.
	/// </summary>
	internal class FilterDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button m_btnClose;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.GroupBox m_gbFilter;
		private System.Windows.Forms.CheckBox m_cbFilter;
		private System.Windows.Forms.RadioButton m_rbCount;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton m_rbTop;
		private System.Windows.Forms.RadioButton m_rbBottom;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton m_rbPercent;
		private System.Windows.Forms.RadioButton m_rbSum;
		private System.Windows.Forms.ComboBox m_comboFilterMember;
		private System.Windows.Forms.Label m_labelType;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Axis whose current filter settings seed the controls; the code here only reads from it.
		/// </summary>
		private SelectionAxis m_selectionAxis;
		private System.Windows.Forms.GroupBox m_gbValueFilter;
		private System.Windows.Forms.CheckBox m_cbValueFilter;
		/// <summary>
		/// Number for the range filter; the constructor and SetFilterType change its decimal places
		/// after the designer sets them.
		/// </summary>
		private CYNEZA.FormControls.NumericTextBox m_filterValue;
		/// <summary>
		/// First comparison value of the value filter; the second and third rows appear only when
		/// the aggregators allow it, see SetValueFilters.
		/// </summary>
		private CYNEZA.FormControls.NumericTextBox m_valueFilterValue;
		private CYNEZA.FormControls.NumericTextBox m_valueFilterValue2;
		/// <summary>
		/// All three comparison combos hold the same six items comboItem1 to comboItem6, so an
		/// index from 0 to 5 means the same operator in every row.
		/// </summary>
		private DevComponents.DotNetBar.Controls.ComboBoxEx m_comboValueFilter;
		private DevComponents.Editors.ComboItem comboItem1;
		private DevComponents.Editors.ComboItem comboItem2;
		private DevComponents.Editors.ComboItem comboItem3;
		private DevComponents.Editors.ComboItem comboItem5;
		private DevComponents.Editors.ComboItem comboItem6;
		private DevComponents.Editors.ComboItem comboItem4;
		private DevComponents.DotNetBar.Controls.ComboBoxEx m_comboValueFilter3;
		private CYNEZA.FormControls.NumericTextBox m_valueFilterValue3;
		private DevComponents.DotNetBar.Controls.ComboBoxEx m_comboValueFilter2;
		/// <summary>
		/// m_comboAgg joins row one to row two and m_comboAgg2 joins row two to row three; both
		/// hold comboItem7, comboItem8 and comboItem9, which the properties read as NONE, AND and
		/// OR by index.
		/// </summary>
		private DevComponents.DotNetBar.Controls.ComboBoxEx m_comboAgg;
		private DevComponents.DotNetBar.Controls.ComboBoxEx m_comboAgg2;
		private DevComponents.Editors.ComboItem comboItem7;
		private DevComponents.Editors.ComboItem comboItem8;
		private DevComponents.Editors.ComboItem comboItem9;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Combo item for one axis position: Value is the parenthesised list of member unique names
		/// that FilterMember matches on, while ToString gives the text shown in the combo.
		/// </summary>
		internal class TupleEnumeration
		{
			private AxisOrientation m_orientation; 
			private string m_value; 
			private string m_label; 
			private	string m_caption; 

			internal TupleEnumeration(AxisOrientation orientation, string value, string label, string caption)
			{
				m_orientation = orientation; 
				m_value = value; 
				m_label = label; 
				m_caption = caption; 
			}
	
			internal string Value
			{
				get
				{
					return m_value; 
				}
			}

			internal string Label
			{
				get
				{
					return m_label; 
				}
			}
	
			internal string Caption
			{
				get
				{
					return m_caption; 
				}
			}

			/// <summary>
			/// The combo displays this text, and m_btnClose_Click tests it through the combo's
			/// Text. It is a localized prefix chosen by orientation, then the grid label and the
			/// caption in parentheses.
			/// </summary>
			public override string ToString()
			{
                if (m_orientation == AxisOrientation.Column)
                    return NLS.GetString(210) + ' ' + m_label + " (" + m_caption + ")";
                else
                    return NLS.GetString(211) + ' ' + m_label + " (" + m_caption + ")";
			}
		}

		/// <summary>
		/// Builds one TupleEnumeration per axis position, then loads every setting from the
		/// SelectionAxis. The properties are assigned before SetFilterType and SetEnabled so that
		/// those two see the final control states.
		/// </summary>
		internal FilterDialog(SelectionAxis selectionAxis, Microsoft.AnalysisServices.AdomdClient.Axis axis)
		{
			InitializeComponent();
			SetUICulture(); 

			m_selectionAxis = selectionAxis; 
			// These override the designer settings; SetFilterType at the end of the constructor
			// sets DecimalPlaces again.
			m_filterValue.AcceptsReturn = true;
			m_filterValue.AcceptsTab = true;
			m_filterValue.AllowNegative = false;
			m_filterValue.DecimalPlaces = 4; 
			m_filterValue.Width = 80; 

			// One item per position, in axis order, so the combo index equals the position index.
			TupleEnumeration[] m = new TupleEnumeration[axis.Positions.Count]; 

			for (int index = 0; index < axis.Positions.Count; index++)
			{
				string strMeasure = "("; 
				string strMeasureCaption = ""; 
				int num; 
				// The member count comes from position 0, so every position needs at least that
				// many members. For members [A].[x] and [B].[y] with captions x and y, the loop
				// gives the Value "([A].[x], [B].[y])" and the caption "x, y".
				for (num=0; num < axis.Positions[0].Members.Count; num++)
				{
					if (num > 0)
					{
						strMeasure = strMeasure + ", "; 
						strMeasureCaption = strMeasureCaption + ", "; 
					}

					strMeasure = strMeasure + axis.Positions[index].Members[num].UniqueName; 
					strMeasureCaption = strMeasureCaption + axis.Positions[index].Members[num].Caption; 
				}

				strMeasure = strMeasure + ")"; 

                    // Shifts the position index by the dimension count of the other axis before
                    // asking OlapGridControl for the label. For example, position 2 on a Column
                    // axis with 3 row dimensions asks for label 5; any other orientation keeps the
                    // raw index.
                    int myIndex = index; 
                    if (selectionAxis.Axis == AxisOrientation.Column)
                        myIndex = index + selectionAxis.Investigator.RowAxis.DimensionCount;
                    else if (selectionAxis.Axis == AxisOrientation.Row)
                        myIndex = index + selectionAxis.Investigator.ColumnAxis.DimensionCount; 

				// build the member label
				m[index] = new TupleEnumeration(selectionAxis.Axis, strMeasure, 
					OlapGridControl.Label(selectionAxis.Axis, myIndex), strMeasureCaption); 
			}

			m_comboFilterMember.Items.AddRange(m); 

			// The RangeFilter and ValueFilter setters also call SetEnabled; FilterMember falls
			// back to the first item when the stored member is not found.
			RangeFilter = m_selectionAxis.RangeFilter; 
			FilterMember = m_selectionAxis.FilterMember;
			// Setting FilterType raises the radio CheckedChanged events. When the designer default
			// Count is kept no event fires, which is why SetFilterType is called explicitly below.
			FilterType = m_selectionAxis.FilterType; 
			FilterValue = m_selectionAxis.FilterValue; 

			this.ValueFilter = m_selectionAxis.ValueFilter; 
			ValueFilterType = m_selectionAxis.ValueFilterType; 
			ValueFilterValue = m_selectionAxis.ValueFilterValue;
            // Each aggregator assignment that changes the combo index raises SelectedIndexChanged
            // and re-runs SetValueFilters; the final SetEnabled repeats this once all values are
            // in place.
            ValueFilterAggregator = m_selectionAxis.ValueFilterAggregator;
            ValueFilterType2 = m_selectionAxis.ValueFilterType2;
            ValueFilterValue2 = m_selectionAxis.ValueFilterValue2;
            ValueFilterAggregator2 = m_selectionAxis.ValueFilterAggregator2;
            ValueFilterType3 = m_selectionAxis.ValueFilterType3;
            ValueFilterValue3 = m_selectionAxis.ValueFilterValue3;
			
			SetFilterType(); 
			SetEnabled(); 
		}

		/// <summary>
		/// Same steps as the constructor above, for an ADOMD axis; it copies the range filter
		/// settings and the first comparison row only.
		/// </summary>
		internal FilterDialog(SelectionAxis selectionAxis, ADOMD.Axis axis)
		{
			InitializeComponent();
			SetUICulture(); 

			m_selectionAxis = selectionAxis; 
			m_filterValue.AcceptsReturn = true;
			m_filterValue.AcceptsTab = true;
			m_filterValue.AllowNegative = false;
			m_filterValue.DecimalPlaces = 4; 
			m_filterValue.Width = 80; 

			TupleEnumeration[] m = new TupleEnumeration[axis.Positions.Count]; 

			for (int index = 0; index < axis.Positions.Count; index++)
			{
				string strMeasure = "("; 
				string strMeasureCaption = ""; 
				int num; 
				for (num=0; num < axis.Positions[0].Members.Count; num++)
				{
					if (num > 0)
					{
						strMeasure = strMeasure + ", "; 
						strMeasureCaption = strMeasureCaption + ", "; 
					}

					strMeasure = strMeasure + axis.Positions[index].Members[num].UniqueName; 
					strMeasureCaption = strMeasureCaption + axis.Positions[index].Members[num].Caption; 
				}

				strMeasure = strMeasure + ")"; 

                int myIndex = index; 
                if (selectionAxis.Axis == AxisOrientation.Column)
                    myIndex = index + selectionAxis.Investigator.RowAxis.DimensionCount;
                else if (selectionAxis.Axis == AxisOrientation.Row)
                    myIndex = index + selectionAxis.Investigator.ColumnAxis.DimensionCount; 

				// build the member label
				m[index] = new TupleEnumeration(selectionAxis.Axis, strMeasure, 
					OlapGridControl.Label(selectionAxis.Axis, myIndex), strMeasureCaption); 
			}

			m_comboFilterMember.Items.AddRange(m); 

			RangeFilter = m_selectionAxis.RangeFilter; 
			FilterMember = m_selectionAxis.FilterMember;
			FilterType = m_selectionAxis.FilterType; 
			FilterValue = m_selectionAxis.FilterValue; 

			this.ValueFilter = m_selectionAxis.ValueFilter; 
			ValueFilterType = m_selectionAxis.ValueFilterType; 
			ValueFilterValue = m_selectionAxis.ValueFilterValue;
			
			SetFilterType(); 
			SetEnabled(); 
		}

		/// <summary>
		/// Replaces the designer texts with NLS strings and runs before any values are loaded.
		/// comboItem1 to comboItem6 are shared by all three comparison combos, so each assignment
		/// relabels every row; the operator symbol is appended to each localized name.
		/// </summary>
		private void SetUICulture()
		{
			this.m_btnClose.Text = NLS.GetString(178); 
			this.m_btnCancel.Text = NLS.GetString(116); 
			this.label1.Text = NLS.GetString(212) + ":"; 
			// SetFilterType later overwrites this label with fixed text for the current type.
			this.m_labelType.Text = "(" + NLS.GetString(213) + ")"; 
			this.groupBox2.Text = NLS.GetString(214); 
			this.m_rbSum.Text = NLS.GetString(90); 
			this.m_rbPercent.Text = NLS.GetString(215); 
			this.m_rbCount.Text = NLS.GetString(213); 
			this.groupBox1.Text = NLS.GetString(217) + "/" + NLS.GetString(218); 
			this.m_rbBottom.Text = NLS.GetString(218); 
			this.m_rbTop.Text = NLS.GetString(217); 
			this.m_cbFilter.Text = NLS.GetString(219); 
            comboItem1.Text = NLS.GetString(153) + " (>)"; 
			comboItem2.Text = NLS.GetString(152) + " (>=)"; 
			comboItem3.Text = NLS.GetString(151) + " (=)"; 
			comboItem4.Text = NLS.GetString(220) + " (<>)"; 
			comboItem5.Text = NLS.GetString(150) + " (<=)"; 
			comboItem6.Text = NLS.GetString(149) + " (<)"; 
			this.m_cbValueFilter.Text = NLS.GetString(221); 
			this.Text = NLS.GetString(222); 
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on explicit disposal; the base Form handles
			// its child controls.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_btnClose = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_gbFilter = new System.Windows.Forms.GroupBox();
            this.m_filterValue = new CYNEZA.FormControls.NumericTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_labelType = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_rbSum = new System.Windows.Forms.RadioButton();
            this.m_rbPercent = new System.Windows.Forms.RadioButton();
            this.m_rbCount = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_rbBottom = new System.Windows.Forms.RadioButton();
            this.m_rbTop = new System.Windows.Forms.RadioButton();
            this.m_cbFilter = new System.Windows.Forms.CheckBox();
            this.m_comboFilterMember = new System.Windows.Forms.ComboBox();
            this.m_gbValueFilter = new System.Windows.Forms.GroupBox();
            this.m_comboAgg2 = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.comboItem7 = new DevComponents.Editors.ComboItem();
            this.comboItem8 = new DevComponents.Editors.ComboItem();
            this.comboItem9 = new DevComponents.Editors.ComboItem();
            this.m_comboAgg = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.m_comboValueFilter3 = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.comboItem1 = new DevComponents.Editors.ComboItem();
            this.comboItem2 = new DevComponents.Editors.ComboItem();
            this.comboItem3 = new DevComponents.Editors.ComboItem();
            this.comboItem4 = new DevComponents.Editors.ComboItem();
            this.comboItem5 = new DevComponents.Editors.ComboItem();
            this.comboItem6 = new DevComponents.Editors.ComboItem();
            this.m_valueFilterValue3 = new CYNEZA.FormControls.NumericTextBox();
            this.m_comboValueFilter2 = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.m_valueFilterValue2 = new CYNEZA.FormControls.NumericTextBox();
            this.m_comboValueFilter = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.m_valueFilterValue = new CYNEZA.FormControls.NumericTextBox();
            this.m_cbValueFilter = new System.Windows.Forms.CheckBox();
            this.m_gbFilter.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.m_gbValueFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_btnClose
            // 
            this.m_btnClose.Location = new System.Drawing.Point(360, 263);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(75, 23);
            this.m_btnClose.TabIndex = 0;
            this.m_btnClose.Text = "Close";
            this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(441, 263);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 1;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_gbFilter
            // 
            this.m_gbFilter.Controls.Add(this.m_filterValue);
            this.m_gbFilter.Controls.Add(this.label1);
            this.m_gbFilter.Controls.Add(this.m_labelType);
            this.m_gbFilter.Controls.Add(this.groupBox2);
            this.m_gbFilter.Controls.Add(this.groupBox1);
            this.m_gbFilter.Location = new System.Drawing.Point(4, 40);
            this.m_gbFilter.Name = "m_gbFilter";
            this.m_gbFilter.Size = new System.Drawing.Size(512, 95);
            this.m_gbFilter.TabIndex = 8;
            this.m_gbFilter.TabStop = false;
            // 
            // m_filterValue
            // 
            this.m_filterValue.AllowNegative = true;
            this.m_filterValue.Border.Class = "TextBoxBorder";
            this.m_filterValue.DecimalPlaces = -1;
            this.m_filterValue.Location = new System.Drawing.Point(59, 68);
            this.m_filterValue.Name = "m_filterValue";
            this.m_filterValue.NumberValue = double.NaN;
            this.m_filterValue.Size = new System.Drawing.Size(120, 20);
            this.m_filterValue.TabIndex = 15;
            this.m_filterValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(13, 70);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 16);
            this.label1.TabIndex = 14;
            this.label1.Text = "Value:";
            // 
            // m_labelType
            // 
            this.m_labelType.Location = new System.Drawing.Point(185, 70);
            this.m_labelType.Name = "m_labelType";
            this.m_labelType.Size = new System.Drawing.Size(46, 16);
            this.m_labelType.TabIndex = 13;
            this.m_labelType.Text = "(Count)";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_rbSum);
            this.groupBox2.Controls.Add(this.m_rbPercent);
            this.groupBox2.Controls.Add(this.m_rbCount);
            this.groupBox2.Location = new System.Drawing.Point(202, 19);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(304, 38);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Filter Type";
            // 
            // m_rbSum
            // 
            this.m_rbSum.Location = new System.Drawing.Point(198, 17);
            this.m_rbSum.Name = "m_rbSum";
            this.m_rbSum.Size = new System.Drawing.Size(104, 16);
            this.m_rbSum.TabIndex = 10;
            this.m_rbSum.Text = "Sum";
            this.m_rbSum.CheckedChanged += new System.EventHandler(this.m_rbSum_CheckedChanged);
            // 
            // m_rbPercent
            // 
            this.m_rbPercent.Location = new System.Drawing.Point(104, 17);
            this.m_rbPercent.Name = "m_rbPercent";
            this.m_rbPercent.Size = new System.Drawing.Size(104, 16);
            this.m_rbPercent.TabIndex = 9;
            this.m_rbPercent.Text = "Percent";
            this.m_rbPercent.CheckedChanged += new System.EventHandler(this.m_rbPercent_CheckedChanged);
            // 
            // m_rbCount
            // 
            this.m_rbCount.Checked = true;
            this.m_rbCount.Location = new System.Drawing.Point(10, 17);
            this.m_rbCount.Name = "m_rbCount";
            this.m_rbCount.Size = new System.Drawing.Size(104, 16);
            this.m_rbCount.TabIndex = 8;
            this.m_rbCount.TabStop = true;
            this.m_rbCount.Text = "Count";
            this.m_rbCount.CheckedChanged += new System.EventHandler(this.m_rbCount_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_rbBottom);
            this.groupBox1.Controls.Add(this.m_rbTop);
            this.groupBox1.Location = new System.Drawing.Point(10, 19);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(176, 38);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Top/Bottom";
            // 
            // m_rbBottom
            // 
            this.m_rbBottom.Location = new System.Drawing.Point(74, 16);
            this.m_rbBottom.Name = "m_rbBottom";
            this.m_rbBottom.Size = new System.Drawing.Size(78, 18);
            this.m_rbBottom.TabIndex = 1;
            this.m_rbBottom.Text = "Bottom";
            // 
            // m_rbTop
            // 
            this.m_rbTop.Checked = true;
            this.m_rbTop.Location = new System.Drawing.Point(10, 16);
            this.m_rbTop.Name = "m_rbTop";
            this.m_rbTop.Size = new System.Drawing.Size(64, 18);
            this.m_rbTop.TabIndex = 0;
            this.m_rbTop.TabStop = true;
            this.m_rbTop.Text = "Top";
            // 
            // m_cbFilter
            // 
            this.m_cbFilter.Location = new System.Drawing.Point(18, 31);
            this.m_cbFilter.Name = "m_cbFilter";
            this.m_cbFilter.Size = new System.Drawing.Size(85, 24);
            this.m_cbFilter.TabIndex = 7;
            this.m_cbFilter.Text = "Range Filter";
            this.m_cbFilter.CheckedChanged += new System.EventHandler(this.m_cbFilter_CheckedChanged);
            // 
            // m_comboFilterMember
            // 
            this.m_comboFilterMember.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboFilterMember.Location = new System.Drawing.Point(22, 2);
            this.m_comboFilterMember.Name = "m_comboFilterMember";
            this.m_comboFilterMember.Size = new System.Drawing.Size(494, 21);
            this.m_comboFilterMember.TabIndex = 7;
            // 
            // m_gbValueFilter
            // 
            this.m_gbValueFilter.Controls.Add(this.m_comboAgg2);
            this.m_gbValueFilter.Controls.Add(this.m_comboAgg);
            this.m_gbValueFilter.Controls.Add(this.m_comboValueFilter3);
            this.m_gbValueFilter.Controls.Add(this.m_valueFilterValue3);
            this.m_gbValueFilter.Controls.Add(this.m_comboValueFilter2);
            this.m_gbValueFilter.Controls.Add(this.m_valueFilterValue2);
            this.m_gbValueFilter.Controls.Add(this.m_comboValueFilter);
            this.m_gbValueFilter.Controls.Add(this.m_valueFilterValue);
            this.m_gbValueFilter.Location = new System.Drawing.Point(7, 143);
            this.m_gbValueFilter.Name = "m_gbValueFilter";
            this.m_gbValueFilter.Size = new System.Drawing.Size(508, 114);
            this.m_gbValueFilter.TabIndex = 9;
            this.m_gbValueFilter.TabStop = false;
            // 
            // m_comboAgg2
            // 
            this.m_comboAgg2.DisplayMember = "Text";
            this.m_comboAgg2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboAgg2.FormattingEnabled = true;
            this.m_comboAgg2.Items.AddRange(new object[] {
            this.comboItem7,
            this.comboItem8,
            this.comboItem9});
            this.m_comboAgg2.Location = new System.Drawing.Point(311, 55);
            this.m_comboAgg2.Name = "m_comboAgg2";
            this.m_comboAgg2.Size = new System.Drawing.Size(50, 21);
            this.m_comboAgg2.TabIndex = 16;
            this.m_comboAgg2.SelectedIndexChanged += new System.EventHandler(this.m_comboAgg2_SelectedIndexChanged);
            // 
            // comboItem8
            // 
            this.comboItem8.Text = "AND";
            // 
            // comboItem9
            // 
            this.comboItem9.Text = "OR";
            // 
            // m_comboAgg
            // 
            this.m_comboAgg.DisplayMember = "Text";
            this.m_comboAgg.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboAgg.FormattingEnabled = true;
            this.m_comboAgg.Items.AddRange(new object[] {
            this.comboItem7,
            this.comboItem8,
            this.comboItem9});
            this.m_comboAgg.Location = new System.Drawing.Point(311, 28);
            this.m_comboAgg.Name = "m_comboAgg";
            this.m_comboAgg.Size = new System.Drawing.Size(50, 21);
            this.m_comboAgg.TabIndex = 15;
            this.m_comboAgg.SelectedIndexChanged += new System.EventHandler(this.m_comboAgg_SelectedIndexChanged);
            // 
            // m_comboValueFilter3
            // 
            this.m_comboValueFilter3.DisplayMember = "Text";
            this.m_comboValueFilter3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboValueFilter3.FormattingEnabled = true;
            this.m_comboValueFilter3.Items.AddRange(new object[] {
            this.comboItem1,
            this.comboItem2,
            this.comboItem3,
            this.comboItem4,
            this.comboItem5,
            this.comboItem6});
            this.m_comboValueFilter3.Location = new System.Drawing.Point(13, 80);
            this.m_comboValueFilter3.Name = "m_comboValueFilter3";
            this.m_comboValueFilter3.Size = new System.Drawing.Size(163, 21);
            this.m_comboValueFilter3.TabIndex = 14;
            // 
            // comboItem1
            // 
            this.comboItem1.Text = "Greater than (>)";
            // 
            // comboItem2
            // 
            this.comboItem2.Text = "Greater than or Equal (>=)";
            // 
            // comboItem3
            // 
            this.comboItem3.Text = "Equal (=)";
            // 
            // comboItem4
            // 
            this.comboItem4.Text = "Not Equal (<>)";
            // 
            // comboItem5
            // 
            this.comboItem5.Text = "Less than or Equal (<=)";
            // 
            // comboItem6
            // 
            this.comboItem6.Text = "Less than (<)";
            // 
            // m_valueFilterValue3
            // 
            this.m_valueFilterValue3.AllowNegative = true;
            this.m_valueFilterValue3.Border.Class = "TextBoxBorder";
            this.m_valueFilterValue3.DecimalPlaces = -1;
            this.m_valueFilterValue3.Location = new System.Drawing.Point(185, 81);
            this.m_valueFilterValue3.Name = "m_valueFilterValue3";
            this.m_valueFilterValue3.NumberValue = double.NaN;
            this.m_valueFilterValue3.Size = new System.Drawing.Size(120, 20);
            this.m_valueFilterValue3.TabIndex = 13;
            this.m_valueFilterValue3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // m_comboValueFilter2
            // 
            this.m_comboValueFilter2.DisplayMember = "Text";
            this.m_comboValueFilter2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboValueFilter2.FormattingEnabled = true;
            this.m_comboValueFilter2.Items.AddRange(new object[] {
            this.comboItem1,
            this.comboItem2,
            this.comboItem3,
            this.comboItem4,
            this.comboItem5,
            this.comboItem6});
            this.m_comboValueFilter2.Location = new System.Drawing.Point(13, 54);
            this.m_comboValueFilter2.Name = "m_comboValueFilter2";
            this.m_comboValueFilter2.Size = new System.Drawing.Size(163, 21);
            this.m_comboValueFilter2.TabIndex = 12;
            // 
            // m_valueFilterValue2
            // 
            this.m_valueFilterValue2.AllowNegative = true;
            this.m_valueFilterValue2.Border.Class = "TextBoxBorder";
            this.m_valueFilterValue2.DecimalPlaces = -1;
            this.m_valueFilterValue2.Location = new System.Drawing.Point(185, 55);
            this.m_valueFilterValue2.Name = "m_valueFilterValue2";
            this.m_valueFilterValue2.NumberValue = double.NaN;
            this.m_valueFilterValue2.Size = new System.Drawing.Size(120, 20);
            this.m_valueFilterValue2.TabIndex = 11;
            this.m_valueFilterValue2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // m_comboValueFilter
            // 
            this.m_comboValueFilter.DisplayMember = "Text";
            this.m_comboValueFilter.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboValueFilter.FormattingEnabled = true;
            this.m_comboValueFilter.Items.AddRange(new object[] {
            this.comboItem1,
            this.comboItem2,
            this.comboItem3,
            this.comboItem4,
            this.comboItem5,
            this.comboItem6});
            this.m_comboValueFilter.Location = new System.Drawing.Point(13, 27);
            this.m_comboValueFilter.Name = "m_comboValueFilter";
            this.m_comboValueFilter.Size = new System.Drawing.Size(163, 21);
            this.m_comboValueFilter.TabIndex = 10;
            // 
            // m_valueFilterValue
            // 
            this.m_valueFilterValue.AllowNegative = true;
            this.m_valueFilterValue.Border.Class = "TextBoxBorder";
            this.m_valueFilterValue.DecimalPlaces = -1;
            this.m_valueFilterValue.Location = new System.Drawing.Point(185, 28);
            this.m_valueFilterValue.Name = "m_valueFilterValue";
            this.m_valueFilterValue.NumberValue = double.NaN;
            this.m_valueFilterValue.Size = new System.Drawing.Size(120, 20);
            this.m_valueFilterValue.TabIndex = 9;
            this.m_valueFilterValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // m_cbValueFilter
            // 
            this.m_cbValueFilter.Location = new System.Drawing.Point(21, 136);
            this.m_cbValueFilter.Name = "m_cbValueFilter";
            this.m_cbValueFilter.Size = new System.Drawing.Size(84, 24);
            this.m_cbValueFilter.TabIndex = 8;
            this.m_cbValueFilter.Text = "Value Filter";
            this.m_cbValueFilter.CheckedChanged += new System.EventHandler(this.m_cbValueFilter_CheckedChanged);
            // 
            // FilterDialog
            // 
            this.AcceptButton = this.m_btnClose;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(524, 298);
            this.ControlBox = false;
            this.Controls.Add(this.m_cbFilter);
            this.Controls.Add(this.m_cbValueFilter);
            this.Controls.Add(this.m_gbValueFilter);
            this.Controls.Add(this.m_comboFilterMember);
            this.Controls.Add(this.m_gbFilter);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FilterDialog";
            this.ShowInTaskbar = false;
            this.Text = "Filter Values";
            this.m_gbFilter.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.m_gbValueFilter.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Reports false whenever no tuple is selected, even if the box is checked; the setter also
		/// refreshes the enabled state.
		/// </summary>
		internal bool ValueFilter
		{
			get
			{
				if (m_comboFilterMember.SelectedIndex < 0)
					return false; 

				return m_cbValueFilter.Checked; 
			}
			set
			{
				m_cbValueFilter.Checked = value; 
				SetEnabled(); 
			}
		}

		internal ValueFilterTypeEnum ValueFilterType
		{
			get
			{
				// An index of -1 (nothing selected) or any index past 5 reads as GT.
				switch(m_comboValueFilter.SelectedIndex)
				{
					case 0 : 
						return ValueFilterTypeEnum.GT; 
					case 1 : 
						return ValueFilterTypeEnum.GE; 
					case 2 : 
						return ValueFilterTypeEnum.EQ; 
					case 3 : 
						return ValueFilterTypeEnum.NE; 
					case 4 : 
						return ValueFilterTypeEnum.LE; 
					case 5 : 
						return ValueFilterTypeEnum.LT; 
					default : 
						return ValueFilterTypeEnum.GT; 
				}
			}
			set
			{
				// An enum value outside these six leaves the selection unchanged.
				switch(value)
				{
					case ValueFilterTypeEnum.GT : 
						m_comboValueFilter.SelectedIndex = 0; 
						break; 
					case ValueFilterTypeEnum.GE : 
						m_comboValueFilter.SelectedIndex = 1; 
						break; 
					case ValueFilterTypeEnum.EQ : 
						m_comboValueFilter.SelectedIndex = 2; 
						break; 
					case ValueFilterTypeEnum.NE : 
						m_comboValueFilter.SelectedIndex = 3; 
						break; 
					case ValueFilterTypeEnum.LE : 
						m_comboValueFilter.SelectedIndex = 4; 
						break; 
					case ValueFilterTypeEnum.LT : 
						m_comboValueFilter.SelectedIndex = 5; 
						break; 
				}
			}
		}

        /// <summary>
        /// Same index mapping as ValueFilterType, for the second comparison row.
        /// </summary>
        internal ValueFilterTypeEnum ValueFilterType2
        {
            get
            {
                switch (m_comboValueFilter2.SelectedIndex)
                {
                    case 0:
                        return ValueFilterTypeEnum.GT;
                    case 1:
                        return ValueFilterTypeEnum.GE;
                    case 2:
                        return ValueFilterTypeEnum.EQ;
                    case 3:
                        return ValueFilterTypeEnum.NE;
                    case 4:
                        return ValueFilterTypeEnum.LE;
                    case 5:
                        return ValueFilterTypeEnum.LT;
                    default:
                        return ValueFilterTypeEnum.GT;
                }
            }
            set
            {
                switch (value)
                {
                    case ValueFilterTypeEnum.GT:
                        m_comboValueFilter2.SelectedIndex = 0;
                        break;
                    case ValueFilterTypeEnum.GE:
                        m_comboValueFilter2.SelectedIndex = 1;
                        break;
                    case ValueFilterTypeEnum.EQ:
                        m_comboValueFilter2.SelectedIndex = 2;
                        break;
                    case ValueFilterTypeEnum.NE:
                        m_comboValueFilter2.SelectedIndex = 3;
                        break;
                    case ValueFilterTypeEnum.LE:
                        m_comboValueFilter2.SelectedIndex = 4;
                        break;
                    case ValueFilterTypeEnum.LT:
                        m_comboValueFilter2.SelectedIndex = 5;
                        break;
                }
            }
        }

        /// <summary>
        /// Same index mapping as ValueFilterType, for the third comparison row.
        /// </summary>
        internal ValueFilterTypeEnum ValueFilterType3
        {
            get
            {
                switch (m_comboValueFilter3.SelectedIndex)
                {
                    case 0:
                        return ValueFilterTypeEnum.GT;
                    case 1:
                        return ValueFilterTypeEnum.GE;
                    case 2:
                        return ValueFilterTypeEnum.EQ;
                    case 3:
                        return ValueFilterTypeEnum.NE;
                    case 4:
                        return ValueFilterTypeEnum.LE;
                    case 5:
                        return ValueFilterTypeEnum.LT;
                    default:
                        return ValueFilterTypeEnum.GT;
                }
            }
            set
            {
                switch (value)
                {
                    case ValueFilterTypeEnum.GT:
                        m_comboValueFilter3.SelectedIndex = 0;
                        break;
                    case ValueFilterTypeEnum.GE:
                        m_comboValueFilter3.SelectedIndex = 1;
                        break;
                    case ValueFilterTypeEnum.EQ:
                        m_comboValueFilter3.SelectedIndex = 2;
                        break;
                    case ValueFilterTypeEnum.NE:
                        m_comboValueFilter3.SelectedIndex = 3;
                        break;
                    case ValueFilterTypeEnum.LE:
                        m_comboValueFilter3.SelectedIndex = 4;
                        break;
                    case ValueFilterTypeEnum.LT:
                        m_comboValueFilter3.SelectedIndex = 5;
                        break;
                }
            }
        }

		/// <summary>
		/// The designer starts every number box at NaN. Only m_filterValue is checked for NaN in
		/// m_btnClose_Click, and this value is passed through as it stands.
		/// </summary>
		internal double ValueFilterValue
		{
			get
			{
				return m_valueFilterValue.NumberValue; 
			}
			set
			{
				m_valueFilterValue.NumberValue = value; 
			}
		}

        internal double ValueFilterValue2
        {
            get
            {
                return m_valueFilterValue2.NumberValue;
            }
            set
            {
                m_valueFilterValue2.NumberValue = value;
            }
        }

        internal double ValueFilterValue3
        {
            get
            {
                return m_valueFilterValue3.NumberValue;
            }
            set
            {
                m_valueFilterValue3.NumberValue = value;
            }
        }

        /// <summary>
        /// Index 0 is NONE, 1 is AND and 2 is OR, and nothing selected reads as NONE. The setter
        /// maps unknown values to NONE, and a changed index triggers
        /// m_comboAgg_SelectedIndexChanged.
        /// </summary>
        internal ValueFilterAggregator ValueFilterAggregator
        {
            get
            {
                switch (m_comboAgg.SelectedIndex)
                {
                    case 0:
                        return ValueFilterAggregator.NONE;
                    case 1:
                        return ValueFilterAggregator.AND;
                    case 2:
                        return ValueFilterAggregator.OR;
                    default:
                        return ValueFilterAggregator.NONE;
                }
            }
            set
            {
                switch (value)
                {
                    case ValueFilterAggregator.NONE:
                        m_comboAgg.SelectedIndex = 0;
                        break;
                    case ValueFilterAggregator.AND:
                        m_comboAgg.SelectedIndex = 1;
                        break;
                    case ValueFilterAggregator.OR:
                        m_comboAgg.SelectedIndex = 2;
                        break;
                    default:
                        m_comboAgg.SelectedIndex = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Joins row two to row three; SetValueFilters consults it only when the first aggregator
        /// is not NONE.
        /// </summary>
        internal ValueFilterAggregator ValueFilterAggregator2
        {
            get
            {
                switch (m_comboAgg2.SelectedIndex)
                {
                    case 0:
                        return ValueFilterAggregator.NONE;
                    case 1:
                        return ValueFilterAggregator.AND;
                    case 2:
                        return ValueFilterAggregator.OR;
                    default:
                        return ValueFilterAggregator.NONE;
                }
            }
            set
            {
                switch (value)
                {
                    case ValueFilterAggregator.NONE:
                        m_comboAgg2.SelectedIndex = 0;
                        break;
                    case ValueFilterAggregator.AND:
                        m_comboAgg2.SelectedIndex = 1;
                        break;
                    case ValueFilterAggregator.OR:
                        m_comboAgg2.SelectedIndex = 2;
                        break;
                    default:
                        m_comboAgg2.SelectedIndex = 0;
                        break;
                }
            }
        }

		/// <summary>
		/// Like ValueFilter: false with no tuple selected, and the setter refreshes the enabled
		/// state.
		/// </summary>
		internal bool RangeFilter
		{
			get
			{
				if (m_comboFilterMember.SelectedIndex < 0)
					return false; 

				return m_cbFilter.Checked; 
			}
			set
			{
				m_cbFilter.Checked = value; 
				SetEnabled(); 
			}
		}

		/// <summary>
		/// Combines the two radio groups into one enum. m_rbTop and m_rbBottom sit together in
		/// groupBox1, so an unchecked Top means Bottom; if none of Count, Percent and Sum is
		/// checked, TopCount is returned.
		/// </summary>
		internal OlapFilterType FilterType
		{
			get
			{
				if (m_rbTop.Checked == true && m_rbCount.Checked == true)
					return OlapFilterType.TopCount; 
				if (m_rbTop.Checked == true && m_rbPercent.Checked == true)
					return OlapFilterType.TopPercent; 
				if (m_rbTop.Checked == true && m_rbSum.Checked == true)
					return OlapFilterType.TopSum; 
				if (m_rbTop.Checked == false && m_rbCount.Checked == true)
					return OlapFilterType.BottomCount; 
				if (m_rbTop.Checked == false && m_rbPercent.Checked == true)
					return OlapFilterType.BottomPercent; 
				if (m_rbTop.Checked == false && m_rbSum.Checked == true)
					return OlapFilterType.BottomSum; 
				
				return OlapFilterType.TopCount; 
			}
			set
			{
				// Checking one radio clears its sibling in the same group box, so only the wanted
				// side is set, and the Count/Percent/Sum change fires SetFilterType. Values
				// outside the six leave the radios as they were.
				switch(value)
				{
					case OlapFilterType.BottomCount : 
						m_rbBottom.Checked = true; 
						m_rbCount.Checked = true; 
						break; 
					case OlapFilterType.BottomPercent : 
						m_rbBottom.Checked = true; 
						m_rbPercent.Checked = true; 
						break; 
					case OlapFilterType.BottomSum : 
						m_rbBottom.Checked = true; 
						m_rbSum.Checked = true; 
						break; 
					case OlapFilterType.TopCount : 
						m_rbTop.Checked = true; 
						m_rbCount.Checked = true; 
						break; 
					case OlapFilterType.TopPercent : 
						m_rbTop.Checked = true; 
						m_rbPercent.Checked = true; 
						break; 
					case OlapFilterType.TopSum : 
						m_rbTop.Checked = true; 
						m_rbSum.Checked = true; 
						break; 
				}
			}
		}

		/// <summary>
		/// Narrows the box's double to float, so digits beyond float precision are lost; NaN stays
		/// NaN.
		/// </summary>
		internal float FilterValue
		{
			get
			{
				return (float) m_filterValue.NumberValue; 
			}
			set
			{
				m_filterValue.NumberValue = value; 
			}
		}

		/// <summary>
		/// Returns the selected tuple's Value string, or null when nothing is selected.
		/// </summary>
		internal string FilterMember
		{
			get
			{
				if (m_comboFilterMember.SelectedIndex <0)
					return null; 
		
				return ((TupleEnumeration) m_comboFilterMember.SelectedItem).Value; 
			}
			set
			{
				int count; 
                // Linear search by exact string equality on Value; the first match wins.
                for (count = 0; count < m_comboFilterMember.Items.Count; count++)
				{
                    if (((TupleEnumeration)m_comboFilterMember.Items[count]).Value == value)
                    {
					m_comboFilterMember.SelectedIndex = count; 
						break; 
					}
				}

				// With no match, including null, the first tuple is selected, so a non-empty list
				// always ends with a selection.
				if (m_comboFilterMember.Items.Count > 0)
					if (m_comboFilterMember.SelectedIndex < 0)
						m_comboFilterMember.SelectedIndex = 0; 
			}
		}


		/// <summary>
		/// Direct access to the member combo index; -1 means no tuple, which makes RangeFilter and
		/// ValueFilter read false.
		/// </summary>
		internal int SelectedIndex
		{
			get
			{
				return m_comboFilterMember.SelectedIndex; 
			}
			set
			{
				m_comboFilterMember.SelectedIndex = value; 
			}
		}


		/// <summary>
		/// Disabling a group box disables all its child controls, so an unchecked filter cannot be
		/// edited; the visibility of the comparison rows is refreshed as well.
		/// </summary>
		private void SetEnabled()
		{
			m_gbFilter.Enabled = m_cbFilter.Checked; 
			m_gbValueFilter.Enabled = m_cbValueFilter.Checked; 
			SetValueFilters(); 
		}

		/// <summary>
		/// Validates the range filter only: it needs a selected tuple, detected through the combo's
		/// empty Text, and a number that is not NaN. On failure the dialog stays open.
		/// </summary>
		private void m_btnClose_Click(object sender, System.EventArgs e)
		{
			if (m_cbFilter.Checked == true && m_comboFilterMember.Text == "")	
			{
				MessageBox.Show("You must select a row/column for filtering!", "Error", 
					MessageBoxButtons.OK, MessageBoxIcon.Error); 
				return; 
			}

			if (m_cbFilter.Checked == true && double.IsNaN(m_filterValue.NumberValue))
			{
				MessageBox.Show("No value has been entered for the range filter!", "Error", 
					MessageBoxButtons.OK, MessageBoxIcon.Error); 
				return; 
			}

			DialogResult = DialogResult.OK; 
			Close (); 
		}

		/// <summary>
		/// Also reached with Escape, since the form's CancelButton is this button.
		/// </summary>
		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel; 
			Close (); 
		}

		private void m_cbSort_CheckedChanged(object sender, System.EventArgs e)
		{
			SetEnabled(); 
		}

		private void m_cbFilter_CheckedChanged(object sender, System.EventArgs e)
		{
			SetEnabled(); 
		}

		/// <summary>
		/// Matches the number box and unit label to the checked type: Count allows no decimals,
		/// Percent four, and Sum goes back to the designer's -1. The first checked radio wins; with
		/// none checked nothing changes.
		/// </summary>
		private void SetFilterType()
		{
			if (m_rbCount.Checked == true)
			{
				m_filterValue.DecimalPlaces = 0; 
				m_labelType.Text = "(Count)"; 
				return; 
			}

			if (m_rbPercent.Checked == true)
			{
				m_filterValue.DecimalPlaces = 4; 
				m_labelType.Text = "(%)"; 
				return; 
			}

			if (m_rbSum.Checked == true)
			{
				m_filterValue.DecimalPlaces = -1; 
				m_labelType.Text = "(Sum)"; 
				return; 
			}
		}

        /// <summary>
        /// Row two (comparison, value and second aggregator) is shown only when the first
        /// aggregator is not NONE, and row three only when both are. For example, AND then NONE
        /// shows rows one and two, and setting the first back to NONE hides rows two and three but
        /// keeps their values.
        /// </summary>
        private void SetValueFilters()
        {
            if (this.ValueFilterAggregator != ValueFilterAggregator.NONE)
            {
                this.m_comboValueFilter2.Visible = m_valueFilterValue2.Visible = m_comboAgg2.Visible = true;
                if (this.ValueFilterAggregator2 != ValueFilterAggregator.NONE)
                {
                    this.m_comboValueFilter3.Visible = m_valueFilterValue3.Visible = true;
                }
                else
                {
                    this.m_comboValueFilter3.Visible = m_valueFilterValue3.Visible = false;
                }
            }
            else
            {
                this.m_comboValueFilter2.Visible = m_valueFilterValue2.Visible = m_comboAgg2.Visible = false;
                this.m_comboValueFilter3.Visible = m_valueFilterValue3.Visible = false;
            }
        }

		/// <summary>
		/// CheckedChanged fires for both the radio being checked and the one being cleared;
		/// SetFilterType reads the final state either way.
		/// </summary>
		private void m_rbCount_CheckedChanged(object sender, System.EventArgs e)
		{
			SetFilterType(); 
		}

		private void m_rbPercent_CheckedChanged(object sender, System.EventArgs e)
		{
			SetFilterType(); 
		}

		private void m_rbSum_CheckedChanged(object sender, System.EventArgs e)
		{
			SetFilterType(); 
		}

		/// <summary>
		/// Toggling either check box re-runs SetEnabled so its group box follows it.
		/// </summary>
		private void m_cbValueFilter_CheckedChanged(object sender, System.EventArgs e)
		{
			SetEnabled(); 
		}

        /// <summary>
        /// A change to either aggregator re-runs the row visibility logic.
        /// </summary>
        private void m_comboAgg_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetValueFilters(); 
        }

        private void m_comboAgg2_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetValueFilters(); 
        }

	}
}
