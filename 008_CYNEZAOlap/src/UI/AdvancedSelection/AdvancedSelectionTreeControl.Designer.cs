namespace CYNEZA.Olap.UI.AdvancedSelection
{
    partial class AdvancedSelectionTreeControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.r3c8 = new AdvancedSelectionNode();
            this.r3c5 = new AdvancedSelectionNode();
            this.r3c2 = new AdvancedSelectionNode();
            this.r3c7 = new AdvancedSelectionNode();
            this.r3c9 = new AdvancedSelectionNode();
            this.tree2_3R = new AdvancedSelectionLines();
            this.r2c8 = new AdvancedSelectionNode();
            this.r3c4 = new AdvancedSelectionNode();
            this.r3c6 = new AdvancedSelectionNode();
            this.tree2_3M = new AdvancedSelectionLines();
            this.r2c5 = new AdvancedSelectionNode();
            this.r3c1 = new AdvancedSelectionNode();
            this.r3c3 = new AdvancedSelectionNode();
            this.tree2_3L = new AdvancedSelectionLines();
            this.r2c2 = new AdvancedSelectionNode();
            this.r0c1 = new AdvancedSelectionNode();
            this.r1c1 = new AdvancedSelectionNode();
            this.r1c3 = new AdvancedSelectionNode();
            this.r1c2 = new AdvancedSelectionNode();
            this.tree0_1 = new AdvancedSelectionLines();
            this.r2c7 = new AdvancedSelectionNode();
            this.r2c9 = new AdvancedSelectionNode();
            this.tree1_2R = new AdvancedSelectionLines();
            this.r2c4 = new AdvancedSelectionNode();
            this.r2c6 = new AdvancedSelectionNode();
            this.tree1_2M = new AdvancedSelectionLines();
            this.r2c1 = new AdvancedSelectionNode();
            this.r2c3 = new AdvancedSelectionNode();
            this.tree1_2L = new AdvancedSelectionLines();
            this.SuspendLayout();
            // 
            // r3c8
            // 
            this.r3c8.BackColor = System.Drawing.Color.Transparent;
            this.r3c8.HasChildNodes = true;
            this.r3c8.HasParentNode = true;
            this.r3c8.Location = new System.Drawing.Point(134, 70);
            this.r3c8.Name = "r3c8";
            this.r3c8.Size = new System.Drawing.Size(14, 14);
            this.r3c8.State = AdvancedSelectionNode.SelectionState.NotSelected;
            this.r3c8.TabIndex = 25;
            // 
            // r3c5
            // 
            this.r3c5.BackColor = System.Drawing.Color.Transparent;
            this.r3c5.HasChildNodes = true;
            this.r3c5.HasParentNode = true;
            this.r3c5.Location = new System.Drawing.Point(79, 70);
            this.r3c5.Name = "r3c5";
            this.r3c5.Size = new System.Drawing.Size(14, 14);
            this.r3c5.State = AdvancedSelectionNode.SelectionState.SourceSelected;
            this.r3c5.TabIndex = 21;
            // 
            // r3c2
            // 
            this.r3c2.BackColor = System.Drawing.Color.Transparent;
            this.r3c2.HasChildNodes = true;
            this.r3c2.HasParentNode = true;
            this.r3c2.Location = new System.Drawing.Point(23, 70);
            this.r3c2.Name = "r3c2";
            this.r3c2.Size = new System.Drawing.Size(14, 14);
            this.r3c2.State = AdvancedSelectionNode.SelectionState.Selected;
            this.r3c2.TabIndex = 17;
            // 
            // r3c7
            // 
            this.r3c7.BackColor = System.Drawing.Color.Transparent;
            this.r3c7.HasChildNodes = false;
            this.r3c7.HasParentNode = true;
            this.r3c7.Location = new System.Drawing.Point(117, 70);
            this.r3c7.Name = "r3c7";
            this.r3c7.Size = new System.Drawing.Size(14, 14);
            this.r3c7.State = AdvancedSelectionNode.SelectionState.NotSelected;
            this.r3c7.TabIndex = 28;
            // 
            // r3c9
            // 
            this.r3c9.BackColor = System.Drawing.Color.Transparent;
            this.r3c9.HasChildNodes = false;
            this.r3c9.HasParentNode = true;
            this.r3c9.Location = new System.Drawing.Point(151, 70);
            this.r3c9.Name = "r3c9";
            this.r3c9.Size = new System.Drawing.Size(14, 14);
            this.r3c9.State = AdvancedSelectionNode.SelectionState.NotSelected;
            this.r3c9.TabIndex = 26;
            // 
            // tree2_3R
            // 
            this.tree2_3R.BackColor = System.Drawing.Color.Transparent;
            this.tree2_3R.LeftNode = this.r3c7;
            this.tree2_3R.Location = new System.Drawing.Point(117, 62);
            this.tree2_3R.MiddleNode = this.r3c8;
            this.tree2_3R.Name = "tree2_3R";
            this.tree2_3R.RightNode = this.r3c9;
            this.tree2_3R.Size = new System.Drawing.Size(48, 8);
            this.tree2_3R.TabIndex = 27;
            this.tree2_3R.TopNode = this.r2c8;
            // 
            // r2c8
            // 
            this.r2c8.BackColor = System.Drawing.Color.Transparent;
            this.r2c8.HasChildNodes = true;
            this.r2c8.HasParentNode = true;
            this.r2c8.Location = new System.Drawing.Point(134, 48);
            this.r2c8.Name = "r2c8";
            this.r2c8.Size = new System.Drawing.Size(14, 14);
            this.r2c8.State = AdvancedSelectionNode.SelectionState.NotSelected;
            this.r2c8.TabIndex = 8;
            // 
            // r3c4
            // 
            this.r3c4.BackColor = System.Drawing.Color.Transparent;
            this.r3c4.HasChildNodes = false;
            this.r3c4.HasParentNode = true;
            this.r3c4.Location = new System.Drawing.Point(62, 70);
            this.r3c4.Name = "r3c4";
            this.r3c4.Size = new System.Drawing.Size(14, 14);
            this.r3c4.State = AdvancedSelectionNode.SelectionState.Selected;
            this.r3c4.TabIndex = 24;
            // 
            // r3c6
            // 
            this.r3c6.BackColor = System.Drawing.Color.Transparent;
            this.r3c6.HasChildNodes = false;
            this.r3c6.HasParentNode = true;
            this.r3c6.Location = new System.Drawing.Point(96, 70);
            this.r3c6.Name = "r3c6";
            this.r3c6.Size = new System.Drawing.Size(14, 14);
            this.r3c6.State = AdvancedSelectionNode.SelectionState.NotSelected;
            this.r3c6.TabIndex = 22;
            // 
            // tree2_3M
            // 
            this.tree2_3M.BackColor = System.Drawing.Color.Transparent;
            this.tree2_3M.LeftNode = this.r3c4;
            this.tree2_3M.Location = new System.Drawing.Point(62, 62);
            this.tree2_3M.MiddleNode = this.r3c5;
            this.tree2_3M.Name = "tree2_3M";
            this.tree2_3M.RightNode = this.r3c6;
            this.tree2_3M.Size = new System.Drawing.Size(48, 8);
            this.tree2_3M.TabIndex = 23;
            this.tree2_3M.TopNode = this.r2c5;
            // 
            // r2c5
            // 
            this.r2c5.BackColor = System.Drawing.Color.Transparent;
            this.r2c5.HasChildNodes = true;
            this.r2c5.HasParentNode = true;
            this.r2c5.Location = new System.Drawing.Point(79, 48);
            this.r2c5.Name = "r2c5";
            this.r2c5.Size = new System.Drawing.Size(14, 14);
            this.r2c5.State = AdvancedSelectionNode.SelectionState.Inherited;
            this.r2c5.TabIndex = 4;
            // 
            // r3c1
            // 
            this.r3c1.BackColor = System.Drawing.Color.Transparent;
            this.r3c1.HasChildNodes = false;
            this.r3c1.HasParentNode = true;
            this.r3c1.Location = new System.Drawing.Point(6, 70);
            this.r3c1.Name = "r3c1";
            this.r3c1.Size = new System.Drawing.Size(14, 14);
            this.r3c1.State = AdvancedSelectionNode.SelectionState.Selected;
            this.r3c1.TabIndex = 20;
            // 
            // r3c3
            // 
            this.r3c3.BackColor = System.Drawing.Color.Transparent;
            this.r3c3.HasChildNodes = false;
            this.r3c3.HasParentNode = true;
            this.r3c3.Location = new System.Drawing.Point(40, 70);
            this.r3c3.Name = "r3c3";
            this.r3c3.Size = new System.Drawing.Size(14, 14);
            this.r3c3.State = AdvancedSelectionNode.SelectionState.Selected;
            this.r3c3.TabIndex = 18;
            // 
            // tree2_3L
            // 
            this.tree2_3L.BackColor = System.Drawing.Color.Transparent;
            this.tree2_3L.LeftNode = this.r3c1;
            this.tree2_3L.Location = new System.Drawing.Point(6, 62);
            this.tree2_3L.MiddleNode = this.r3c2;
            this.tree2_3L.Name = "tree2_3L";
            this.tree2_3L.RightNode = this.r3c3;
            this.tree2_3L.Size = new System.Drawing.Size(48, 8);
            this.tree2_3L.TabIndex = 19;
            this.tree2_3L.TopNode = this.r2c2;
            // 
            // r2c2
            // 
            this.r2c2.BackColor = System.Drawing.Color.Transparent;
            this.r2c2.HasChildNodes = true;
            this.r2c2.HasParentNode = true;
            this.r2c2.Location = new System.Drawing.Point(23, 48);
            this.r2c2.Name = "r2c2";
            this.r2c2.Size = new System.Drawing.Size(14, 14);
            this.r2c2.State = AdvancedSelectionNode.SelectionState.Inherited;
            this.r2c2.TabIndex = 0;
            // 
            // r0c1
            // 
            this.r0c1.BackColor = System.Drawing.Color.Transparent;
            this.r0c1.HasChildNodes = true;
            this.r0c1.HasParentNode = false;
            this.r0c1.Location = new System.Drawing.Point(79, 6);
            this.r0c1.Name = "r0c1";
            this.r0c1.Size = new System.Drawing.Size(14, 14);
            this.r0c1.State = AdvancedSelectionNode.SelectionState.Inherited;
            this.r0c1.TabIndex = 16;
            // 
            // r1c1
            // 
            this.r1c1.BackColor = System.Drawing.Color.Transparent;
            this.r1c1.HasChildNodes = true;
            this.r1c1.HasParentNode = true;
            this.r1c1.Location = new System.Drawing.Point(23, 26);
            this.r1c1.Name = "r1c1";
            this.r1c1.Size = new System.Drawing.Size(14, 14);
            this.r1c1.State = AdvancedSelectionNode.SelectionState.Inherited;
            this.r1c1.TabIndex = 15;
            // 
            // r1c3
            // 
            this.r1c3.BackColor = System.Drawing.Color.Transparent;
            this.r1c3.HasChildNodes = true;
            this.r1c3.HasParentNode = true;
            this.r1c3.Location = new System.Drawing.Point(134, 26);
            this.r1c3.Name = "r1c3";
            this.r1c3.Size = new System.Drawing.Size(14, 14);
            this.r1c3.State = AdvancedSelectionNode.SelectionState.NotSelected;
            this.r1c3.TabIndex = 13;
            // 
            // r1c2
            // 
            this.r1c2.BackColor = System.Drawing.Color.Transparent;
            this.r1c2.HasChildNodes = true;
            this.r1c2.HasParentNode = true;
            this.r1c2.Location = new System.Drawing.Point(79, 26);
            this.r1c2.Name = "r1c2";
            this.r1c2.Size = new System.Drawing.Size(14, 14);
            this.r1c2.State = AdvancedSelectionNode.SelectionState.Inherited;
            this.r1c2.TabIndex = 12;
            // 
            // tree0_1
            // 
            this.tree0_1.BackColor = System.Drawing.Color.Transparent;
            this.tree0_1.LeftNode = this.r1c1;
            this.tree0_1.Location = new System.Drawing.Point(23, 18);
            this.tree0_1.MiddleNode = this.r1c2;
            this.tree0_1.Name = "tree0_1";
            this.tree0_1.RightNode = this.r1c3;
            this.tree0_1.Size = new System.Drawing.Size(125, 8);
            this.tree0_1.TabIndex = 14;
            this.tree0_1.TopNode = this.r0c1;
            // 
            // r2c7
            // 
            this.r2c7.BackColor = System.Drawing.Color.Transparent;
            this.r2c7.HasChildNodes = false;
            this.r2c7.HasParentNode = true;
            this.r2c7.Location = new System.Drawing.Point(117, 48);
            this.r2c7.Name = "r2c7";
            this.r2c7.Size = new System.Drawing.Size(14, 14);
            this.r2c7.State = AdvancedSelectionNode.SelectionState.NotSelected;
            this.r2c7.TabIndex = 11;
            // 
            // r2c9
            // 
            this.r2c9.BackColor = System.Drawing.Color.Transparent;
            this.r2c9.HasChildNodes = false;
            this.r2c9.HasParentNode = true;
            this.r2c9.Location = new System.Drawing.Point(151, 48);
            this.r2c9.Name = "r2c9";
            this.r2c9.Size = new System.Drawing.Size(14, 14);
            this.r2c9.State = AdvancedSelectionNode.SelectionState.NotSelected;
            this.r2c9.TabIndex = 9;
            // 
            // tree1_2R
            // 
            this.tree1_2R.BackColor = System.Drawing.Color.Transparent;
            this.tree1_2R.LeftNode = this.r2c7;
            this.tree1_2R.Location = new System.Drawing.Point(117, 40);
            this.tree1_2R.MiddleNode = this.r2c8;
            this.tree1_2R.Name = "tree1_2R";
            this.tree1_2R.RightNode = this.r2c9;
            this.tree1_2R.Size = new System.Drawing.Size(48, 8);
            this.tree1_2R.TabIndex = 10;
            this.tree1_2R.TopNode = this.r1c3;
            // 
            // r2c4
            // 
            this.r2c4.BackColor = System.Drawing.Color.Transparent;
            this.r2c4.HasChildNodes = false;
            this.r2c4.HasParentNode = true;
            this.r2c4.Location = new System.Drawing.Point(62, 48);
            this.r2c4.Name = "r2c4";
            this.r2c4.Size = new System.Drawing.Size(14, 14);
            this.r2c4.State = AdvancedSelectionNode.SelectionState.NotSelected;
            this.r2c4.TabIndex = 7;
            // 
            // r2c6
            // 
            this.r2c6.BackColor = System.Drawing.Color.Transparent;
            this.r2c6.HasChildNodes = false;
            this.r2c6.HasParentNode = true;
            this.r2c6.Location = new System.Drawing.Point(96, 48);
            this.r2c6.Name = "r2c6";
            this.r2c6.Size = new System.Drawing.Size(14, 14);
            this.r2c6.State = AdvancedSelectionNode.SelectionState.NotSelected;
            this.r2c6.TabIndex = 5;
            // 
            // tree1_2M
            // 
            this.tree1_2M.BackColor = System.Drawing.Color.Transparent;
            this.tree1_2M.LeftNode = this.r2c4;
            this.tree1_2M.Location = new System.Drawing.Point(62, 40);
            this.tree1_2M.MiddleNode = this.r2c5;
            this.tree1_2M.Name = "tree1_2M";
            this.tree1_2M.RightNode = this.r2c6;
            this.tree1_2M.Size = new System.Drawing.Size(48, 8);
            this.tree1_2M.TabIndex = 6;
            this.tree1_2M.TopNode = this.r1c2;
            // 
            // r2c1
            // 
            this.r2c1.BackColor = System.Drawing.Color.Transparent;
            this.r2c1.HasChildNodes = false;
            this.r2c1.HasParentNode = true;
            this.r2c1.Location = new System.Drawing.Point(6, 48);
            this.r2c1.Name = "r2c1";
            this.r2c1.Size = new System.Drawing.Size(14, 14);
            this.r2c1.State = AdvancedSelectionNode.SelectionState.NotSelected;
            this.r2c1.TabIndex = 3;
            // 
            // r2c3
            // 
            this.r2c3.BackColor = System.Drawing.Color.Transparent;
            this.r2c3.HasChildNodes = false;
            this.r2c3.HasParentNode = true;
            this.r2c3.Location = new System.Drawing.Point(40, 48);
            this.r2c3.Name = "r2c3";
            this.r2c3.Size = new System.Drawing.Size(14, 14);
            this.r2c3.State = AdvancedSelectionNode.SelectionState.NotSelected;
            this.r2c3.TabIndex = 1;
            // 
            // tree1_2L
            // 
            this.tree1_2L.BackColor = System.Drawing.Color.Transparent;
            this.tree1_2L.LeftNode = this.r2c1;
            this.tree1_2L.Location = new System.Drawing.Point(6, 40);
            this.tree1_2L.MiddleNode = this.r2c2;
            this.tree1_2L.Name = "tree1_2L";
            this.tree1_2L.RightNode = this.r2c3;
            this.tree1_2L.Size = new System.Drawing.Size(48, 8);
            this.tree1_2L.TabIndex = 2;
            this.tree1_2L.TopNode = this.r1c1;
            // 
            // AdvancedSelectionTreeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.r3c7);
            this.Controls.Add(this.r3c9);
            this.Controls.Add(this.r3c8);
            this.Controls.Add(this.tree2_3R);
            this.Controls.Add(this.r3c4);
            this.Controls.Add(this.r3c6);
            this.Controls.Add(this.r3c5);
            this.Controls.Add(this.tree2_3M);
            this.Controls.Add(this.r3c1);
            this.Controls.Add(this.r3c3);
            this.Controls.Add(this.r3c2);
            this.Controls.Add(this.tree2_3L);
            this.Controls.Add(this.r0c1);
            this.Controls.Add(this.r1c1);
            this.Controls.Add(this.r1c3);
            this.Controls.Add(this.r1c2);
            this.Controls.Add(this.tree0_1);
            this.Controls.Add(this.r2c7);
            this.Controls.Add(this.r2c9);
            this.Controls.Add(this.r2c8);
            this.Controls.Add(this.tree1_2R);
            this.Controls.Add(this.r2c4);
            this.Controls.Add(this.r2c6);
            this.Controls.Add(this.r2c5);
            this.Controls.Add(this.tree1_2M);
            this.Controls.Add(this.r2c1);
            this.Controls.Add(this.r2c3);
            this.Controls.Add(this.r2c2);
            this.Controls.Add(this.tree1_2L);
            this.DoubleBuffered = true;
            this.Name = "AdvancedSelectionTreeControl";
            this.Size = new System.Drawing.Size(175, 115);
            this.ResumeLayout(false);

        }

        #endregion

        private AdvancedSelectionNode r2c2;
        private AdvancedSelectionNode r2c3;
        private AdvancedSelectionLines tree1_2L;
        private AdvancedSelectionNode r2c1;
        private AdvancedSelectionNode r2c4;
        private AdvancedSelectionNode r2c6;
        private AdvancedSelectionNode r2c5;
        private AdvancedSelectionLines tree1_2M;
        private AdvancedSelectionNode r2c7;
        private AdvancedSelectionNode r2c9;
        private AdvancedSelectionNode r2c8;
        private AdvancedSelectionLines tree1_2R;
        private AdvancedSelectionNode r1c1;
        private AdvancedSelectionNode r1c3;
        private AdvancedSelectionNode r1c2;
        private AdvancedSelectionLines tree0_1;
        private AdvancedSelectionNode r0c1;
        private AdvancedSelectionNode r3c7;
        private AdvancedSelectionNode r3c9;
        private AdvancedSelectionNode r3c8;
        private AdvancedSelectionLines tree2_3R;
        private AdvancedSelectionNode r3c4;
        private AdvancedSelectionNode r3c6;
        private AdvancedSelectionNode r3c5;
        private AdvancedSelectionLines tree2_3M;
        private AdvancedSelectionNode r3c1;
        private AdvancedSelectionNode r3c3;
        private AdvancedSelectionNode r3c2;
        private AdvancedSelectionLines tree2_3L;

        public AdvancedSelectionTreeControl() {
            InitializeComponent();
        }

        public AdvancedSelectionNode R0C1 {
            get { return r0c1; }
        }
        public AdvancedSelectionNode R1C1 {
            get { return r1c1; }
        }
        public AdvancedSelectionNode R1C2 {
            get { return r1c2; }
        }
        public AdvancedSelectionNode R1C3 {
            get { return r1c3; }
        }
        public AdvancedSelectionNode R2C1 {
            get { return r2c1; }
        }
        public AdvancedSelectionNode R2C2 {
            get { return r2c2; }
        }
        public AdvancedSelectionNode R2C3 {
            get { return r2c3; }
        }
        public AdvancedSelectionNode R2C4 {
            get { return r2c4; }
        }
        public AdvancedSelectionNode R2C5 {
            get { return r2c5; }
        }
        public AdvancedSelectionNode R2C6 {
            get { return r2c6; }
        }
        public AdvancedSelectionNode R2C7 {
            get { return r2c7; }
        }
        public AdvancedSelectionNode R2C8 {
            get { return r2c8; }
        }
        public AdvancedSelectionNode R2C9 {
            get { return r2c9; }
        }
        public AdvancedSelectionNode R3C1 {
            get { return r3c1; }
        }
        public AdvancedSelectionNode R3C2 {
            get { return r3c2; }
        }
        public AdvancedSelectionNode R3C3 {
            get { return r3c3; }
        }
        public AdvancedSelectionNode R3C4 {
            get { return r3c4; }
        }
        public AdvancedSelectionNode R3C5 {
            get { return r3c5; }
        }
        public AdvancedSelectionNode R3C6 {
            get { return r3c6; }
        }
        public AdvancedSelectionNode R3C7 {
            get { return r3c7; }
        }
        public AdvancedSelectionNode R3C8 {
            get { return r3c8; }
        }
        public AdvancedSelectionNode R3C9 {
            get { return r3c9; }
        }

        public void ClearAll() {
            r0c1.State = AdvancedSelectionNode.SelectionState.NotSelected;
            
            r1c1.State = AdvancedSelectionNode.SelectionState.NotSelected;
            r1c2.State = AdvancedSelectionNode.SelectionState.NotSelected;
            r1c3.State = AdvancedSelectionNode.SelectionState.NotSelected;
            
            r2c1.State = AdvancedSelectionNode.SelectionState.NotSelected;
            r2c2.State = AdvancedSelectionNode.SelectionState.NotSelected;
            r2c3.State = AdvancedSelectionNode.SelectionState.NotSelected;
            r2c4.State = AdvancedSelectionNode.SelectionState.NotSelected;
            r2c5.State = AdvancedSelectionNode.SelectionState.NotSelected;
            r2c6.State = AdvancedSelectionNode.SelectionState.NotSelected;
            r2c7.State = AdvancedSelectionNode.SelectionState.NotSelected;
            r2c8.State = AdvancedSelectionNode.SelectionState.NotSelected;
            r2c9.State = AdvancedSelectionNode.SelectionState.NotSelected;

            r3c1.State = AdvancedSelectionNode.SelectionState.NotSelected;
            r3c2.State = AdvancedSelectionNode.SelectionState.NotSelected;
            r3c3.State = AdvancedSelectionNode.SelectionState.NotSelected;
            r3c4.State = AdvancedSelectionNode.SelectionState.NotSelected;
            r3c5.State = AdvancedSelectionNode.SelectionState.NotSelected;
            r3c6.State = AdvancedSelectionNode.SelectionState.NotSelected;
            r3c7.State = AdvancedSelectionNode.SelectionState.NotSelected;
            r3c8.State = AdvancedSelectionNode.SelectionState.NotSelected;
            r3c9.State = AdvancedSelectionNode.SelectionState.NotSelected;
            this.Invalidate(true);
        }
    }
}
