/*
 * A dialog for picking the members of one selection tree, along with its sort, filter,
 * visual-totals and parameter settings. The constructor first decides single or multiple selection
 * from the axis. The Dimension setter then builds the sort and filter option dialogs and loads
 * their values and the button states from the tree, while m_init marks that phase. Option changes
 * made while the dialog is open stay in those two dialogs and the buttons until SetAttributes
 * writes them back to the tree, which happens on OK and on Apply. For a parameterized tree, the
 * mode combo switches the tree between three selection lists held in its ParameterDefinition.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Text;
using Microsoft.AnalysisServices.AdomdClient;
using DevComponents.DotNetBar;
using CYNEZA.Olap.UI;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap
{
	internal class DimensionFastFind2 : System.Windows.Forms.Form
	{
        private DevComponents.DotNetBar.ButtonX m_btnSearch;
        private DevComponents.DotNetBar.ButtonX btnCancel;
        private DevComponents.DotNetBar.ButtonX m_btnOK;
        private CYNEZA.Olap.UI.OlapTreeControl m_olapTreeControl;
        private SelectDialogButton m_sortAscendingButton;
        private SelectDialogButton m_sortDescendingButton;
        private SelectDialogButton m_moreSortOptionsButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox m_groupBox1;
        private SelectDialogButton m_filterOptionsButton;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panel3;
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Created by the Dimension setter rather than the designer, so it is null until Dimension
        /// is first assigned in the constructor.
        /// </summary>
        private DimensionFastFindSortOptionsDialog m_sortOptionsDialog;
        private SelectDialogButton m_clearFilterButton;
        private SelectDialogButton m_visualTotalsButton;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// Like the sort dialog, it is rebuilt each time Dimension is set. Any filter options not
        /// yet written back by SetAttributes are then reloaded from the tree.
        /// </summary>
        private DimensionFastFindFilterOptionsDlg m_filterOptionsDialog;

		internal DimensionFastFind2(SelectionTree dimension, Boolean showApply)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            
            // While m_init is true, the Dimension setter copies any existing ParameterDefinition
            // for Cancel, and the Parameterized handler returns before creating a new definition.
            m_init = true;
            this.m_comboParameterMode.Enabled = false;
            // A tree on a row or column axis is always multi-select, and its checkbox is locked.
            // Setting Checked here fires the checkbox handler, but it does nothing because the
            // tree control has no SelectionTree until Dimension is assigned below.
            if (dimension.Axis != null && dimension.Axis.Axis != AxisOrientation.Slicer)
            {
                m_cbAllowMultipleSelections.Enabled = false;
                m_cbAllowMultipleSelections.Checked = true;
            }
            else
            {
                m_cbAllowMultipleSelections.Enabled = true;
                // Keeps the slicer's original mode so SetAttributes can restore multi-select on OK
                // or Apply, even though single-select may be forced below.
                m_dimensionSingleSelect = dimension.SingleSelect;
                
                // A slicer (or a tree with no axis) starts in multi-select only if all members are
                // selected or the current selections form a set. Otherwise it opens as
                // single-select.
                if (dimension.SelectAllMembers || dimension.GetSelections(false).IsSet)
                {
                    
                    dimension.SingleSelect = false;
                    m_cbAllowMultipleSelections.Checked = true;
                }
                else
                {
                    dimension.SingleSelect = true;
                    m_cbAllowMultipleSelections.Checked = false;
                }
            }

			// Must run before the lines below, because the setter is what creates
			// m_filterOptionsDialog and m_sortOptionsDialog.
			Dimension = dimension;

            // The Supports flags can only be set here, after the setter has created the dialogs.
            // The value lines that follow repeat what the setter already copied.
            m_filterOptionsDialog.SupportsAddCalculatedMembers = dimension.Investigator.SupportsAddCalculatedMembers;
            m_filterOptionsDialog.SupportsIntrinsicProperties = dimension.Investigator.SupportsIntrinsicProperties;
            m_sortOptionsDialog.SupportsPostHierarchize = dimension.Investigator.SupportsPostHierarchize;


            m_sortOptionsDialog.Hierarchize = dimension.Hierarchize;
            m_sortOptionsDialog.PostHierarchize = dimension.PostHierarchize;
            m_filterOptionsDialog.AddCalculatedMembers = dimension.AddCalculatedMembers;
            m_filterOptionsDialog.Distinct = dimension.Distinct;
            m_filterOptionsDialog.HeadTail = dimension.HeadTail;
            m_filterOptionsDialog.HeadTailCount = dimension.HeadTailCount;

            SelectionList selTree = dimension.GetSelections(false);

            // From here on, checking Parameterized builds a new ParameterDefinition from the
            // tree's current selections.
            m_init = false;
            // The advanced parameter button is shown only when the container application is IQ.
            if (Investigator.Application != Investigator.ContainerApplication.IQ)
            {
                this.m_advancedParameterOptions.Visible = false;
            }
            // Parameterization can be switched on only under IQ, GARDERIX or I4XL. In any other
            // host the checkbox stays disabled, although a definition already present is still
            // loaded by the setter.
            if (Investigator.Application != Investigator.ContainerApplication.IQ && Investigator.Application != Investigator.ContainerApplication.GARDERIX &&
                Investigator.Application != Investigator.ContainerApplication.I4XL)
            {
                m_cbParameterized.Enabled = false;
            }

            // The Apply button and the tree control's own Apply option are shown or hidden
            // together.
            m_btnApply.Visible = showApply;
            m_olapTreeControl.ShowApply = showApply;

            this.SetUICulture();
		}
        /// <summary>
        /// Runs after InitializeComponent, so these localized texts replace the designer's English
        /// captions. The two dialog-launcher captions get "..." appended.
        /// </summary>
        private void SetUICulture()
        {
            btnCancel.Text = CYNEZA.Olap.Tools.NLS.GetString(CYNEZA.Olap.Tools.NLSStringIndex.Cancel);
            this.m_btnSearch.Text = CYNEZA.Olap.Tools.NLS.GetString(CYNEZA.Olap.Tools.NLSStringIndex.Search);
            this.m_btnOK.Text = CYNEZA.Olap.Tools.NLS.GetString(CYNEZA.Olap.Tools.NLSStringIndex.OK);

            this.m_filterOptionsButton.Caption = CYNEZA.Olap.Tools.NLS.GetString(CYNEZA.Olap.Tools.NLSStringIndex.FilterOptions) + "...";
            this.m_moreSortOptionsButton.Caption = CYNEZA.Olap.Tools.NLS.GetString(CYNEZA.Olap.Tools.NLSStringIndex.MoreSortOptions) + "...";
            this.m_sortDescendingButton.Caption = CYNEZA.Olap.Tools.NLS.GetString(CYNEZA.Olap.Tools.NLSStringIndex.SortDescending);
            this.m_sortAscendingButton.Caption = CYNEZA.Olap.Tools.NLS.GetString(CYNEZA.Olap.Tools.NLSStringIndex.SortAscending);
            this.m_clearFilterButton.Caption = CYNEZA.Olap.Tools.NLS.GetString(CYNEZA.Olap.Tools.NLSStringIndex.ClearFilter);
            this.m_visualTotalsButton.Caption = CYNEZA.Olap.Tools.NLS.GetString(CYNEZA.Olap.Tools.NLSStringIndex.VisualTotals);

            this.m_cbAllowMultipleSelections.Text = CYNEZA.Olap.Tools.NLS.GetString(CYNEZA.Olap.Tools.NLSStringIndex.AllowMultipleSelections);
            this.m_cbParameterized.Text = CYNEZA.Olap.Tools.NLS.GetString(CYNEZA.Olap.Tools.NLSStringIndex.Parameterized);
            this.m_setInitial.Text = CYNEZA.Olap.Tools.NLS.GetString(CYNEZA.Olap.Tools.NLSStringIndex.SetInitialValues);
            this.m_setFilter.Text = CYNEZA.Olap.Tools.NLS.GetString(CYNEZA.Olap.Tools.NLSStringIndex.SetFilter);
            this.m_selectValue.Text = CYNEZA.Olap.Tools.NLS.GetString(CYNEZA.Olap.Tools.NLSStringIndex.SelectActiveValue);

            this.Text = CYNEZA.Olap.Tools.NLS.GetString(CYNEZA.Olap.Tools.NLSStringIndex.SelectMembers);

            this.m_btnApply.Text = CYNEZA.Olap.Tools.NLS.GetString(CYNEZA.Olap.Tools.NLSStringIndex.Apply);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					((IDisposable)components).Dispose();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DimensionFastFind2));
            this.btnCancel = new DevComponents.DotNetBar.ButtonX();
            this.m_btnSearch = new DevComponents.DotNetBar.ButtonX();
            this.m_btnApply = new DevComponents.DotNetBar.ButtonX();
            this.m_btnOK = new DevComponents.DotNetBar.ButtonX();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_filterOptionsButton = new CYNEZA.Olap.SelectDialogButton();
            this.m_moreSortOptionsButton = new CYNEZA.Olap.SelectDialogButton();
            this.m_sortDescendingButton = new CYNEZA.Olap.SelectDialogButton();
            this.m_sortAscendingButton = new CYNEZA.Olap.SelectDialogButton();
            this.m_olapTreeControl = new CYNEZA.Olap.UI.OlapTreeControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this.m_clearFilterButton = new CYNEZA.Olap.SelectDialogButton();
            this.m_visualTotalsButton = new CYNEZA.Olap.SelectDialogButton();
            this.panel4 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_cbAllowMultipleSelections = new System.Windows.Forms.CheckBox();
            this.m_cbParameterized = new System.Windows.Forms.CheckBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.m_comboParameterMode = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.m_setInitial = new DevComponents.Editors.ComboItem();
            this.m_setFilter = new DevComponents.Editors.ComboItem();
            this.m_selectValue = new DevComponents.Editors.ComboItem();
            this.label1 = new System.Windows.Forms.Label();
            this.m_advancedParameterOptions = new DevComponents.DotNetBar.ButtonX();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(231, 505);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // m_btnSearch
            // 
            this.m_btnSearch.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_btnSearch.Location = new System.Drawing.Point(215, 233);
            this.m_btnSearch.Name = "m_btnSearch";
            this.m_btnSearch.Size = new System.Drawing.Size(104, 24);
            this.m_btnSearch.TabIndex = 3;
            this.m_btnSearch.Text = "Search";
            this.m_btnSearch.Click += new System.EventHandler(this.m_btnSearch_Click);
            // 
            // m_btnApply
            // 
            this.m_btnApply.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_btnApply.Location = new System.Drawing.Point(43, 505);
            this.m_btnApply.Name = "m_btnApply";
            this.m_btnApply.Size = new System.Drawing.Size(88, 24);
            this.m_btnApply.TabIndex = 23;
            this.m_btnApply.Text = "Apply";
            this.m_btnApply.Click += new System.EventHandler(this.m_btnApply_Click);
            // 
            // m_btnOK
            // 
            this.m_btnOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_btnOK.Location = new System.Drawing.Point(137, 505);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(88, 24);
            this.m_btnOK.TabIndex = 5;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.m_groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 74);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(325, 8);
            this.panel1.TabIndex = 10;
            // 
            // m_groupBox1
            // 
            this.m_groupBox1.Location = new System.Drawing.Point(34, 4);
            this.m_groupBox1.Name = "m_groupBox1";
            this.m_groupBox1.Size = new System.Drawing.Size(280, 2);
            this.m_groupBox1.TabIndex = 0;
            this.m_groupBox1.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 126);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(325, 8);
            this.panel2.TabIndex = 12;
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(34, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(280, 2);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // m_filterOptionsButton
            // 
            this.m_filterOptionsButton.BackColor = System.Drawing.Color.Transparent;
            this.m_filterOptionsButton.ButtonBehavior = CYNEZA.Olap.SelectDialogButton.Behavior.DialogLauncher;
            this.m_filterOptionsButton.Caption = "Filter Options...";
            this.m_filterOptionsButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_filterOptionsButton.Image = ((System.Drawing.Image)(resources.GetObject("m_filterOptionsButton.Image")));
            this.m_filterOptionsButton.Location = new System.Drawing.Point(0, 104);
            this.m_filterOptionsButton.Name = "m_filterOptionsButton";
            this.m_filterOptionsButton.Selected = false;
            this.m_filterOptionsButton.Size = new System.Drawing.Size(325, 22);
            this.m_filterOptionsButton.TabIndex = 11;
            this.m_filterOptionsButton.Click += new System.EventHandler(this.m_filterOptionsButton_Click);
            // 
            // m_moreSortOptionsButton
            // 
            this.m_moreSortOptionsButton.BackColor = System.Drawing.Color.Transparent;
            this.m_moreSortOptionsButton.ButtonBehavior = CYNEZA.Olap.SelectDialogButton.Behavior.DialogLauncher;
            this.m_moreSortOptionsButton.Caption = "More Sort Options...";
            this.m_moreSortOptionsButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_moreSortOptionsButton.Image = null;
            this.m_moreSortOptionsButton.Location = new System.Drawing.Point(0, 50);
            this.m_moreSortOptionsButton.Name = "m_moreSortOptionsButton";
            this.m_moreSortOptionsButton.Selected = false;
            this.m_moreSortOptionsButton.Size = new System.Drawing.Size(325, 24);
            this.m_moreSortOptionsButton.TabIndex = 9;
            this.m_moreSortOptionsButton.Click += new System.EventHandler(this.m_moreSortOptionsButton_Click);
            // 
            // m_sortDescendingButton
            // 
            this.m_sortDescendingButton.BackColor = System.Drawing.Color.Transparent;
            this.m_sortDescendingButton.ButtonBehavior = CYNEZA.Olap.SelectDialogButton.Behavior.RadioButton;
            this.m_sortDescendingButton.Caption = "Sort Descending";
            this.m_sortDescendingButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_sortDescendingButton.Image = ((System.Drawing.Image)(resources.GetObject("m_sortDescendingButton.Image")));
            this.m_sortDescendingButton.Location = new System.Drawing.Point(0, 26);
            this.m_sortDescendingButton.Name = "m_sortDescendingButton";
            this.m_sortDescendingButton.Selected = false;
            this.m_sortDescendingButton.Size = new System.Drawing.Size(325, 24);
            this.m_sortDescendingButton.TabIndex = 8;
            this.m_sortDescendingButton.Click += new System.EventHandler(this.m_sortDescendingButton_Click);
            // 
            // m_sortAscendingButton
            // 
            this.m_sortAscendingButton.BackColor = System.Drawing.Color.Transparent;
            this.m_sortAscendingButton.ButtonBehavior = CYNEZA.Olap.SelectDialogButton.Behavior.RadioButton;
            this.m_sortAscendingButton.Caption = "Sort Ascending";
            this.m_sortAscendingButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_sortAscendingButton.Image = ((System.Drawing.Image)(resources.GetObject("m_sortAscendingButton.Image")));
            this.m_sortAscendingButton.Location = new System.Drawing.Point(0, 2);
            this.m_sortAscendingButton.Name = "m_sortAscendingButton";
            this.m_sortAscendingButton.Selected = false;
            this.m_sortAscendingButton.Size = new System.Drawing.Size(325, 24);
            this.m_sortAscendingButton.TabIndex = 7;
            this.m_sortAscendingButton.Click += new System.EventHandler(this.m_sortAscendingButton_Click);
            // 
            // m_olapTreeControl
            // 
            this.m_olapTreeControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_olapTreeControl.Combo = false;
            this.m_olapTreeControl.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.m_olapTreeControl.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_olapTreeControl.ImageIndex = 0;
            this.m_olapTreeControl.ItemHeight = 18;
            this.m_olapTreeControl.Location = new System.Drawing.Point(34, 263);
            this.m_olapTreeControl.Name = "m_olapTreeControl";
            this.m_olapTreeControl.SelectedImageIndex = 0;
            this.m_olapTreeControl.SelectionTree = null;
            this.m_olapTreeControl.ShowApply = true;
            this.m_olapTreeControl.Size = new System.Drawing.Size(285, 236);
            this.m_olapTreeControl.TabIndex = 2;
            this.m_olapTreeControl.UseParameterFilter = false;
            this.m_olapTreeControl.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_olapTreeControl_AfterSelect);
            this.m_olapTreeControl.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.m_olapTreeControl_BeforeSelect);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Transparent;
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(325, 2);
            this.panel3.TabIndex = 13;
            // 
            // m_clearFilterButton
            // 
            this.m_clearFilterButton.BackColor = System.Drawing.Color.Transparent;
            this.m_clearFilterButton.ButtonBehavior = CYNEZA.Olap.SelectDialogButton.Behavior.DialogLauncher;
            this.m_clearFilterButton.Caption = "Clear Filter";
            this.m_clearFilterButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_clearFilterButton.Image = ((System.Drawing.Image)(resources.GetObject("m_clearFilterButton.Image")));
            this.m_clearFilterButton.Location = new System.Drawing.Point(0, 82);
            this.m_clearFilterButton.Name = "m_clearFilterButton";
            this.m_clearFilterButton.Selected = false;
            this.m_clearFilterButton.Size = new System.Drawing.Size(325, 22);
            this.m_clearFilterButton.TabIndex = 14;
            this.m_clearFilterButton.Click += new System.EventHandler(this.m_clearFilterButton_Click);
            // 
            // m_visualTotalsButton
            // 
            this.m_visualTotalsButton.BackColor = System.Drawing.Color.Transparent;
            this.m_visualTotalsButton.ButtonBehavior = CYNEZA.Olap.SelectDialogButton.Behavior.RadioButton;
            this.m_visualTotalsButton.Caption = "Visual Totals";
            this.m_visualTotalsButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_visualTotalsButton.Image = ((System.Drawing.Image)(resources.GetObject("m_visualTotalsButton.Image")));
            this.m_visualTotalsButton.Location = new System.Drawing.Point(0, 134);
            this.m_visualTotalsButton.Name = "m_visualTotalsButton";
            this.m_visualTotalsButton.Selected = false;
            this.m_visualTotalsButton.Size = new System.Drawing.Size(325, 22);
            this.m_visualTotalsButton.TabIndex = 15;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.Transparent;
            this.panel4.Controls.Add(this.groupBox2);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 156);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(325, 8);
            this.panel4.TabIndex = 16;
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(34, 4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(280, 2);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            // 
            // m_cbAllowMultipleSelections
            // 
            this.m_cbAllowMultipleSelections.AutoSize = true;
            this.m_cbAllowMultipleSelections.Location = new System.Drawing.Point(34, 202);
            this.m_cbAllowMultipleSelections.Name = "m_cbAllowMultipleSelections";
            this.m_cbAllowMultipleSelections.Size = new System.Drawing.Size(139, 17);
            this.m_cbAllowMultipleSelections.TabIndex = 17;
            this.m_cbAllowMultipleSelections.Text = "Allow multiple selections";
            this.m_cbAllowMultipleSelections.UseVisualStyleBackColor = true;
            this.m_cbAllowMultipleSelections.CheckedChanged += new System.EventHandler(this.m_cbAllowMultipleSelections_CheckedChanged);
            // 
            // m_cbParameterized
            // 
            this.m_cbParameterized.AutoSize = true;
            this.m_cbParameterized.Location = new System.Drawing.Point(34, 168);
            this.m_cbParameterized.Name = "m_cbParameterized";
            this.m_cbParameterized.Size = new System.Drawing.Size(93, 17);
            this.m_cbParameterized.TabIndex = 18;
            this.m_cbParameterized.Text = "Parameterized";
            this.m_cbParameterized.UseVisualStyleBackColor = true;
            this.m_cbParameterized.CheckedChanged += new System.EventHandler(this.m_cbParameterized_CheckedChanged);
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.Transparent;
            this.panel5.Controls.Add(this.groupBox3);
            this.panel5.Location = new System.Drawing.Point(0, 189);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(325, 8);
            this.panel5.TabIndex = 19;
            // 
            // groupBox3
            // 
            this.groupBox3.Location = new System.Drawing.Point(34, 4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(280, 2);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.Transparent;
            this.panel6.Controls.Add(this.groupBox4);
            this.panel6.Location = new System.Drawing.Point(0, 219);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(325, 8);
            this.panel6.TabIndex = 24;
            // 
            // groupBox4
            // 
            this.groupBox4.Location = new System.Drawing.Point(34, 4);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(280, 2);
            this.groupBox4.TabIndex = 0;
            this.groupBox4.TabStop = false;
            // 
            // m_comboParameterMode
            // 
            this.m_comboParameterMode.DisplayMember = "Text";
            this.m_comboParameterMode.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboParameterMode.FormattingEnabled = true;
            this.m_comboParameterMode.Items.AddRange(new object[] {
            this.m_setFilter,
            this.m_setInitial,
            this.m_selectValue});
            this.m_comboParameterMode.Location = new System.Drawing.Point(133, 166);
            this.m_comboParameterMode.Name = "m_comboParameterMode";
            this.m_comboParameterMode.Size = new System.Drawing.Size(158, 21);
            this.m_comboParameterMode.TabIndex = 20;
            this.m_comboParameterMode.SelectedIndexChanged += new System.EventHandler(this.m_comboParameterMode_SelectedIndexChanged);
            // 
            // m_setFilter
            // 
            this.m_setFilter.Text = "Set Filter (Optional)";
            // 
            // m_setInitial
            // 
            this.m_setInitial.Text = "Set initial value(s)";
            // 
            // m_selectValue
            // 
            this.m_selectValue.Text = "Select active value(s)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.SystemColors.Control;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 168);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(24, 16);
            this.label1.TabIndex = 21;
            this.label1.Text = "@";
            // 
            // m_advancedParameterOptions
            // 
            this.m_advancedParameterOptions.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_advancedParameterOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_advancedParameterOptions.Location = new System.Drawing.Point(297, 166);
            this.m_advancedParameterOptions.Margin = new System.Windows.Forms.Padding(1);
            this.m_advancedParameterOptions.Name = "m_advancedParameterOptions";
            this.m_advancedParameterOptions.Size = new System.Drawing.Size(22, 21);
            this.m_advancedParameterOptions.TabIndex = 22;
            this.m_advancedParameterOptions.Text = "...";
            this.m_advancedParameterOptions.Click += new System.EventHandler(this.m_advancedParameterOptions_Click);
            // 
            // DimensionFastFind2
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(325, 535);
            this.ControlBox = false;
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.m_btnApply);
            this.Controls.Add(this.m_advancedParameterOptions);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_comboParameterMode);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.m_cbParameterized);
            this.Controls.Add(this.m_cbAllowMultipleSelections);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.m_visualTotalsButton);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.m_filterOptionsButton);
            this.Controls.Add(this.m_clearFilterButton);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.m_moreSortOptionsButton);
            this.Controls.Add(this.m_sortDescendingButton);
            this.Controls.Add(this.m_sortAscendingButton);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.m_olapTreeControl);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_btnSearch);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DimensionFastFind2";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Select Members";
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
         

        /// <summary>
        /// Reads and replaces the tree shown in the control. The setter needs a non-null value,
        /// since it reads value.Axis straight away.
        /// </summary>
        internal SelectionTree Dimension
        {
            get
            {
                return m_olapTreeControl.SelectionTree;
            }
            set
            {
                // A tree with no axis is treated as a slicer when the option dialogs are built.
                if (value.Axis != null)
                {
                    m_filterOptionsDialog = new DimensionFastFindFilterOptionsDlg(value.Axis.Axis, value);
                    m_sortOptionsDialog = new DimensionFastFindSortOptionsDialog(value.Axis.Axis);
                }
                else
                {
                    m_filterOptionsDialog = new DimensionFastFindFilterOptionsDlg(AxisOrientation.Slicer, value);
                    m_sortOptionsDialog = new DimensionFastFindSortOptionsDialog(AxisOrientation.Slicer);
                }

                m_olapTreeControl.SelectionTree = value;

                // Even when the constructor's Investigator says otherwise, post-hierarchize stays
                // off if the new tree's Investigator does not support it.
                if (!this.m_olapTreeControl.SelectionTree.Investigator.SupportsPostHierarchize)
                {
                    this.m_sortOptionsDialog.SupportsPostHierarchize = false;
                }

                // Snapshot that Cancel puts back. It is taken only while the constructor runs the
                // setter, not from the multi-select handler.
                if (m_init && value.ParameterDefinition != null)
                {
                    // The copy is taken only when a definition exists. Otherwise
                    // m_parameterDefinition stays null, and Cancel puts null back.
                    this.m_parameterDefinition = ParameterDefinition.Copy(value.ParameterDefinition);
                }
                if (value.ParameterDefinition != null)
                {
                    // Setting Checked fires m_cbParameterized_CheckedChanged, which enables the
                    // mode combo. During construction it then returns early, because m_init is
                    // true.
                    this.m_cbParameterized.Checked =  true;
                    if (value.ParameterDefinition.FilterList.Count > 0)
                    {
                        // A non-empty filter list makes the control restrict the shown members to
                        // that filter.
                        this.m_olapTreeControl.UseParameterFilter = true;
                    }
                    // Index 2 is "Select active value(s)", the third combo item. Changing the
                    // index runs m_comboParameterMode_SelectedIndexChanged, which loads
                    // CurrentSelection into the tree.
                    this.m_comboParameterMode.SelectedIndex = 2;
                }

                m_sortOptionsDialog.Hierarchize = value.Hierarchize;
                m_sortOptionsDialog.PostHierarchize = value.PostHierarchize;
                // The chained assignment sets the dialog's flag and the radio button's state from
                // the same tree value.
                m_sortAscendingButton.Selected = m_sortOptionsDialog.SortAscending = value.SortAscending;
                m_sortDescendingButton.Selected = m_sortOptionsDialog.SortDescending = value.SortDescending;
                m_sortOptionsDialog.BreakHierarchy = value.BreakHierarchy;
                m_filterOptionsDialog.AddCalculatedMembers = value.AddCalculatedMembers;
                m_filterOptionsDialog.Distinct = value.Distinct;
                m_filterOptionsDialog.Field = value.FilterField;
                m_filterOptionsDialog.Comparison = value.FilterComparator;
                m_filterOptionsDialog.ValueExpression = value.FilterValueExpression;
                m_filterOptionsDialog.HeadTail = value.HeadTail;
                m_filterOptionsDialog.HeadTailCount = value.HeadTailCount;

                // Clear Filter is enabled exactly when a filter value expression is present.
                if (m_filterOptionsDialog.ValueExpression != null)
                    m_clearFilterButton.Enabled = true;
                else
                    m_clearFilterButton.Enabled = false;

                // In single-select mode, sorting, filtering and visual totals are all disabled.
                m_sortAscendingButton.Enabled = !value.SingleSelect;
                m_sortDescendingButton.Enabled = !value.SingleSelect;
                m_moreSortOptionsButton.Enabled = !value.SingleSelect;
                m_filterOptionsButton.Enabled = !value.SingleSelect;
                m_visualTotalsButton.Enabled = !value.SingleSelect;
                m_visualTotalsButton.Selected = value.VisualTotals;
            }
        }
        
        
        /// <summary>
        /// Copies the dialog's state into the tree, for OK and Apply. If parameterized, it first
        /// stores the tree's selections in the list for the current mode. When that mode is not
        /// "active value", it then puts CurrentSelection back into the tree so the tree ends up
        /// holding the active values. If not parameterized, the definition is removed.
        /// </summary>
        private void SetAttributes()
        {
            if (this.m_cbParameterized.Checked)
            {
                this.UpdateParameterSelections();
                if (this.m_olapTreeControl.SelectionTree.ParameterDefinition != null && this.m_comboParameterMode.SelectedIndex != 2)
                    this.m_olapTreeControl.SelectionTree.SetSelections(this.m_olapTreeControl.SelectionTree.ParameterDefinition.CurrentSelection);
            }
            else
                this.m_olapTreeControl.SelectionTree.ParameterDefinition = null;

            m_olapTreeControl.SelectionTree.Hierarchize = m_sortOptionsDialog.Hierarchize;
            m_olapTreeControl.SelectionTree.PostHierarchize = m_sortOptionsDialog.PostHierarchize;
            m_olapTreeControl.SelectionTree.SortAscending = m_sortOptionsDialog.SortAscending;
            m_olapTreeControl.SelectionTree.SortDescending = m_sortOptionsDialog.SortDescending;
            m_olapTreeControl.SelectionTree.BreakHierarchy = m_sortOptionsDialog.BreakHierarchy;
            m_olapTreeControl.SelectionTree.AddCalculatedMembers = m_filterOptionsDialog.AddCalculatedMembers;
            m_olapTreeControl.SelectionTree.Distinct = m_filterOptionsDialog.Distinct;
            m_olapTreeControl.SelectionTree.FilterField = m_filterOptionsDialog.Field;
            m_olapTreeControl.SelectionTree.FilterComparator = m_filterOptionsDialog.Comparison;
            m_olapTreeControl.SelectionTree.FilterValueExpression = m_filterOptionsDialog.ValueExpression;
            m_olapTreeControl.SelectionTree.HeadTail = m_filterOptionsDialog.HeadTail;
            m_olapTreeControl.SelectionTree.HeadTailCount = m_filterOptionsDialog.HeadTailCount;
            m_olapTreeControl.SelectionTree.VisualTotals = m_visualTotalsButton.Selected;

            // For a slicer that was multi-select on entry, this undoes any single-select forced by
            // the constructor or by a mode change.
            if (m_olapTreeControl.SelectionTree.Axis != null && m_olapTreeControl.SelectionTree.Axis.Axis == AxisOrientation.Slicer && !m_dimensionSingleSelect)
            {
                m_olapTreeControl.SelectionTree.SingleSelect = false;
            }
        }

		private void m_btnOK_Click(object sender, System.EventArgs e)
		{
			SetAttributes();

            this.DialogResult = DialogResult.OK;

            // The chained assignment resets both the column and the row page number of the
            // Investigator to 0 after a new selection is accepted.
            m_olapTreeControl.SelectionTree.Investigator.PageNumberColumn = m_olapTreeControl.SelectionTree.Investigator.PageNumberRow = 0;
            Close();
		}

		/// <summary>
		/// Only the ParameterDefinition is put back here; selections, SingleSelect and other tree
		/// values keep whatever the dialog last set.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
            this.DialogResult = DialogResult.Cancel;
            m_olapTreeControl.SelectionTree.ParameterDefinition = m_parameterDefinition;
			Close();
		}

		private void m_btnSearch_Click(object sender, System.EventArgs e)
		{
            Search();
		}

        /// <summary>
        /// Opens a modal member search over the same tree the control shows.
        /// </summary>
        private void Search()
        {
            DimensionFilterFind ddf = new DimensionFilterFind(m_olapTreeControl.SelectionTree, true);

            ddf.ShowDialog();
        }
		
		/// <summary>
		/// Before the highlight moves, the node that is about to lose selection has its back colour
		/// set back to white.
		/// </summary>
		private void m_olapTreeControl_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			if (m_olapTreeControl.SelectedNode != null)
			{
                m_olapTreeControl.SelectedNode.BackColor = Color.White;
			}
		}

		private void m_olapTreeControl_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Pulls the dialog up when less than 30 pixels of the primary monitor's height lie
            // below its bottom. Example: height 1080 and Bottom 1100 give a gap of -20, so Y drops
            // by 20 and the bottom meets 1080.
            if (System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height - this.Bottom <30)
            {
                System.Drawing.Point newMenuPosition = new Point(this.Location.X, this.Location.Y - 
                    Math.Abs(System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height - this.Bottom));
                // When pulling the dialog up would push its top above the screen, the top is
                // pinned at 4. Example: Y 10 and a gap of -40 would give -30, so Y becomes 4. A
                // gap between 0 and 29 also moves the dialog up by that amount: a gap of 10 shifts
                // Y by 10, leaving a gap of 20.
                if (newMenuPosition.Y < 0)
                    newMenuPosition.Y = 4;
                this.Location = newMenuPosition;
            }
        }

        /// <summary>
        /// Paints a 24-pixel strip down the left in the Control colour, where the "@" label sits. A
        /// dark separator line is drawn at x = 25, and a border one pixel inside the right and
        /// bottom edges keeps the rectangle within the client area.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Brush back = new SolidBrush(System.Drawing.SystemColors.Control);
            Pen pen = new Pen(System.Drawing.SystemColors.ControlDark);

            e.Graphics.FillRectangle(back,
                new Rectangle(0, 0, 24, ClientRectangle.Height));

            e.Graphics.DrawLine(pen, 25, 0, 25, ClientRectangle.Height);
            e.Graphics.DrawRectangle(pen, new Rectangle(0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1));

            base.OnPaint(e);
        }

        private void m_moreSortOptionsButton_Click(object sender, System.EventArgs e)
        {
            this.m_sortOptionsDialog.ShowDialog();
        }

        /// <summary>
        /// The Clear Filter button is only ever enabled here, never disabled; clearing happens
        /// through m_clearFilterButton_Click.
        /// </summary>
        private void m_filterOptionsButton_Click(object sender, System.EventArgs e)
        {
            this.m_filterOptionsDialog.ShowDialog();
            if (m_filterOptionsDialog.ValueExpression != null)
                m_clearFilterButton.Enabled = true;
        }

        /// <summary>
        /// The button acts as a radio button, and its Selected state has already toggled when Click
        /// runs. Turning ascending off also turns post-hierarchize on.
        /// </summary>
        private void m_sortAscendingButton_Click(object sender, System.EventArgs e)
        {
            if (m_sortAscendingButton.Selected)
            {
                m_sortOptionsDialog.SortAscending = true;
            }
            else
            {
                m_sortOptionsDialog.SortAscending = false;
                m_sortOptionsDialog.PostHierarchize = true;
            }
        }

        /// <summary>
        /// Only the value expression is cleared. Field and comparison stay in the dialog and are
        /// still written to the tree by SetAttributes.
        /// </summary>
        private void m_clearFilterButton_Click(object sender, System.EventArgs e)
        {
            m_filterOptionsDialog.ValueExpression = null;
            m_clearFilterButton.Enabled = false;
        }

        private void m_sortDescendingButton_Click(object sender, System.EventArgs e)
        {
            if (m_sortDescendingButton.Selected)
            {
                m_sortOptionsDialog.SortDescending = true;
            }
            else
            {
                m_sortOptionsDialog.SortDescending = false;
                m_sortOptionsDialog.PostHierarchize = true;
            }
        }

        /// <summary>
        /// After SingleSelect is changed, Dimension is reassigned to refresh button states and
        /// rebuild both option dialogs from the tree's stored values. Because m_init is false, no
        /// new Cancel snapshot is taken.
        /// </summary>
        private void m_cbAllowMultipleSelections_CheckedChanged(object sender, EventArgs e)
        {
            if (this.m_olapTreeControl.SelectionTree != null)
            {
                this.m_olapTreeControl.SelectionTree.SingleSelect = !this.m_cbAllowMultipleSelections.Checked;
                this.Dimension = this.m_olapTreeControl.SelectionTree;
                this.m_olapTreeControl.Invalidate(true);
            }
        }

        private void m_cbParameterized_CheckedChanged(object sender, EventArgs e)
        {
            this.m_comboParameterMode.Enabled = this.m_cbParameterized.Checked;
            // During construction only the combo's Enabled state follows the checkbox. This keeps
            // the definition loaded by the setter from being replaced.
            if (this.m_init)
                return;

            if (m_cbParameterized.Checked)
            {
                // The new definition is keyed by the hierarchy's unique name, with a name
                // generated from its caption. The tree's current selections become its initial
                // values.
                this.m_olapTreeControl.SelectionTree.ParameterDefinition =  new ParameterDefinition(this.m_olapTreeControl.SelectionTree.HierarchyUniqueName,
                    this.m_olapTreeControl.SelectionTree.GenerateParameterName(this.m_olapTreeControl.SelectionTree.HierarchyCaption));
                this.m_olapTreeControl.SelectionTree.ParameterDefinition.InitialSelection = this.m_olapTreeControl.SelectionTree.GetSelections(false);
            }
            else
                this.m_olapTreeControl.SelectionTree.ParameterDefinition = null;
            // On the first check no mode has been chosen yet, so index 0 is selected. That runs
            // the mode handler and puts the tree into Filter mode.
            if (this.m_comboParameterMode.SelectedIndex < 0)
                this.m_comboParameterMode.SelectedIndex = 0;
        }

        /// <summary>
        /// Combo indexes follow the AddRange order: 0 Filter, 1 Initial, 2 Active value. The first
        /// switch saves the tree's selections into the list of the mode being left. The second
        /// loads the list of the mode being entered and sets single or multiple selection for it.
        /// </summary>
        private void m_comboParameterMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (this.m_oldParmModeIndex)
            {
                case 0:// filter index
                    // Leaving Filter mode with a non-empty filter makes the tree show only the
                    // filtered members in the other modes.
                    this.m_olapTreeControl.SelectionTree.ParameterDefinition.FilterList = this.m_olapTreeControl.SelectionTree.GetSelections(false);
                    if (this.m_olapTreeControl.SelectionTree.ParameterDefinition.FilterList.Count > 0)
                    {
                        this.m_olapTreeControl.UseParameterFilter = true;
                    }
                    else
                    {
                        this.m_olapTreeControl.UseParameterFilter = false;
                    }
                    break;
                case 1:// initial
                    this.m_olapTreeControl.SelectionTree.ParameterDefinition.InitialSelection = this.m_olapTreeControl.SelectionTree.GetSelections(false);
                    break;
                case 2:
                    this.m_olapTreeControl.SelectionTree.ParameterDefinition.CurrentSelection = this.m_olapTreeControl.SelectionTree.GetSelections(false);
                    break;
                default:
                    break;
            }

            switch (this.m_comboParameterMode.SelectedIndex)
            {
                case 0: // Filter
                    
                    // In Filter mode the whole hierarchy is shown and multi-select is forced, so
                    // the filter set can be edited freely.
                    this.m_olapTreeControl.UseParameterFilter = false;
                    m_olapTreeControl.SelectionTree.SingleSelect = false;
                    if (this.m_olapTreeControl.SelectionTree.ParameterDefinition.FilterList.Count > 0)
                    {
                        this.m_olapTreeControl.SelectionTree.SetSelections(this.m_olapTreeControl.SelectionTree.ParameterDefinition.FilterList);
                        this.m_olapTreeControl.Invalidate(true);
                    }
                    else
                    {
                        this.m_olapTreeControl.SelectionTree.ClearSelections();
                    }
                    this.m_oldParmModeIndex = 0;

                    break;
                case 1: // Initial
                    // Initial mode follows the axis. A row or column axis is multi-select, and no
                    // axis means single-select. On a slicer, multi-select is used if more than one
                    // initial value exists or the checkbox is checked.
                    if (m_olapTreeControl.SelectionTree.Axis != null)
                    {
                        if (m_olapTreeControl.SelectionTree.Axis.Axis != AxisOrientation.Slicer)
                        {
                            m_olapTreeControl.SelectionTree.SingleSelect = false;
                        }
                        else
                        {
                            if (this.m_olapTreeControl.SelectionTree.ParameterDefinition.InitialSelection.Count > 1
                                || m_cbAllowMultipleSelections.Checked)
                            {
                                m_olapTreeControl.SelectionTree.SingleSelect = false;
                            }
                            else
                            {
                                m_olapTreeControl.SelectionTree.SingleSelect = true;
                            }
                        }
                    }
                    else
                    {
                        m_olapTreeControl.SelectionTree.SingleSelect = true;
                    }

                    if (this.m_olapTreeControl.SelectionTree.ParameterDefinition.InitialSelection.Count > 0)
                    {
                        this.m_olapTreeControl.SelectionTree.SetSelections(this.m_olapTreeControl.SelectionTree.ParameterDefinition.InitialSelection);
                        this.m_olapTreeControl.Invalidate(true);
                    }
                    else
                    {
                        this.m_olapTreeControl.SelectionTree.ClearSelections();
                    }
                    this.m_oldParmModeIndex = 1;

                    break;
                case 2:
                    // Unlike Initial mode, a slicer here ignores the checkbox and goes by the
                    // InitialSelection count alone. Example: one initial member with the checkbox
                    // checked gives multi-select in mode 1 but single-select in mode 2.
                    if (m_olapTreeControl.SelectionTree.Axis != null)
                    {
                        if (m_olapTreeControl.SelectionTree.Axis.Axis != AxisOrientation.Slicer)
                        {
                            m_olapTreeControl.SelectionTree.SingleSelect = false;
                        }
                        else
                        {
                            if (this.m_olapTreeControl.SelectionTree.ParameterDefinition.InitialSelection.Count > 1)
                            {
                                m_olapTreeControl.SelectionTree.SingleSelect = false;
                            }
                            else
                            {
                                m_olapTreeControl.SelectionTree.SingleSelect = true;
                            }
                        }
                    }
                    else
                    {
                        m_olapTreeControl.SelectionTree.SingleSelect = true;
                    }

                    if (this.m_olapTreeControl.SelectionTree.ParameterDefinition.CurrentSelection.Count > 0)
                    {
                        this.m_olapTreeControl.SelectionTree.SetSelections(this.m_olapTreeControl.SelectionTree.ParameterDefinition.CurrentSelection);
                        this.m_olapTreeControl.Invalidate(true);
                    }
                    else
                    {
                        this.m_olapTreeControl.SelectionTree.ClearSelections();
                    }
                    this.m_oldParmModeIndex = 2;

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Stores the tree's selections into the list of the current mode and records that mode as
        /// the one last left. Unlike the mode handler, it does not change UseParameterFilter. If
        /// the box is unchecked, nothing happens.
        /// </summary>
        private void UpdateParameterSelections()
        {
            if (!this.m_cbParameterized.Checked)
                return;


            switch (this.m_comboParameterMode.SelectedIndex)
            {
                case 0: // Filter
                    
                    this.m_olapTreeControl.SelectionTree.ParameterDefinition.FilterList = this.m_olapTreeControl.SelectionTree.GetSelections(false);
                    this.m_oldParmModeIndex = 0;
                    break;
                case 1: // Initial
                    this.m_olapTreeControl.SelectionTree.ParameterDefinition.InitialSelection = this.m_olapTreeControl.SelectionTree.GetSelections(false);
                    this.m_oldParmModeIndex = 1;
                    break;
                case 2:
                    this.m_olapTreeControl.SelectionTree.ParameterDefinition.CurrentSelection = this.m_olapTreeControl.SelectionTree.GetSelections(false);
                    this.m_oldParmModeIndex = 2;
                    break;
                default:
                    break;
            }
        }


        private void m_advancedParameterOptions_Click(object sender, System.EventArgs e)
        {
            AdvancedParameterOptionsDialog dlg = new AdvancedParameterOptionsDialog(m_olapTreeControl.SelectionTree);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Writes the settings to the tree and updates its axis while the dialog stays open. Unlike
        /// OK, it does not reset page numbers.
        /// </summary>
        private void m_btnApply_Click(object sender, System.EventArgs e)
        {
            SetAttributes();
            m_olapTreeControl.SelectionTree.UpdateAxis();
        }


        /// <summary>
        /// Meaningful only for a slicer or a tree with no axis; for other axes it keeps its default
        /// of false.
        /// </summary>
        private Boolean m_dimensionSingleSelect;
        private ArrayList m_searchHistory = new ArrayList();
        private Boolean m_init;
        private DevComponents.DotNetBar.ButtonX m_advancedParameterOptions;
        private CheckBox m_cbAllowMultipleSelections;
        private CheckBox m_cbParameterized;
        private Panel panel5;
        private GroupBox groupBox3;
        private DevComponents.DotNetBar.Controls.ComboBoxEx m_comboParameterMode;
        private DevComponents.Editors.ComboItem m_setInitial;
        private DevComponents.Editors.ComboItem m_setFilter;
        private DevComponents.Editors.ComboItem m_selectValue;
        private Label label1;
        /// <summary>
        /// The definition copied at construction, which Cancel writes back to the tree.
        /// </summary>
        private ParameterDefinition m_parameterDefinition;
        private DevComponents.DotNetBar.ButtonX m_btnApply;
        private Panel panel6;
        private GroupBox groupBox4;
        /// <summary>
        /// The parameter mode whose selection list the tree currently holds. A value of -1 means
        /// none yet, so the first mode change saves nothing.
        /// </summary>
        private Int32 m_oldParmModeIndex = -1;
    }
}
