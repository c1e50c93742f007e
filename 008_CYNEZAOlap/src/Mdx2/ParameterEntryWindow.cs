/*
 * Shows a borderless pop-up that helps fill in one argument of a function call. SetParameter takes
 * a token and the index of the argument being typed, and must be called before the window is shown
 * or a prototype arrow is clicked, because both read m_functionSpecification. SetPrototypeIndex
 * rebuilds every panel from the current prototype index and argument position, and the arrow
 * buttons step that index and rebuild again. While the list has focus, typed characters are
 * forwarded through PassKey. Return reports the chosen row through ItemSelected and Action.
 * Escape, ')' or loss of focus hide the window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace CYNEZA.Olap.Mdx2
{
	/// <summary>
	/// Summary description for ParameterEntryWindow.
	/// </summary>
	internal class ParameterEntryWindow : System.Windows.Forms.Form 
    {
        private System.ComponentModel.IContainer components;

        #region Designer Members
        private DevComponents.DotNetBar.LabelX m_prototypes;
        private DevComponents.DotNetBar.Controls.TextBoxX m_parameterDescription;
        private System.Windows.Forms.ListBox m_lvEntry;
        private System.Windows.Forms.Panel m_panelParameterDescription;
        private System.Windows.Forms.Panel m_panelEntry;
        private System.Windows.Forms.Panel m_panelProptotype;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PictureBox m_nextPrototype;
        private System.Windows.Forms.TextBox m_tbwhichPrototype;
        private System.Windows.Forms.PictureBox m_previousPrototype;
        private System.Windows.Forms.Panel m_panelDescription;
        private DevComponents.DotNetBar.Controls.TextBoxX m_functionDescription;

        #endregion

        /// <summary>
        /// The function whose prototypes are displayed; null until SetParameter receives a token
        /// that has a specification.
        /// </summary>
        private FunctionSpecification m_functionSpecification;

		/// <summary>
		/// Zero-based index into Prototypes. It is kept while the same function stays active, so a
		/// prototype the user browsed to survives moving between arguments.
		/// </summary>
		private int m_prototypeIndex;
        /// <summary>
        /// Zero-based position of the argument being entered; that argument is bolded in the
        /// prototype label.
        /// </summary>
        private int m_parameterOrdinal;
        /// <summary>
        /// Action code of the row last chosen with Return; SetParameter resets it to null.
        /// </summary>
        private string m_action;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterEntryWindow));
            this.m_prototypes = new DevComponents.DotNetBar.LabelX();
            this.m_parameterDescription = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.m_lvEntry = new System.Windows.Forms.ListBox();
            this.m_panelParameterDescription = new System.Windows.Forms.Panel();
            this.m_panelEntry = new System.Windows.Forms.Panel();
            this.m_panelProptotype = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.m_tbwhichPrototype = new System.Windows.Forms.TextBox();
            this.m_previousPrototype = new System.Windows.Forms.PictureBox();
            this.m_nextPrototype = new System.Windows.Forms.PictureBox();
            this.m_panelDescription = new System.Windows.Forms.Panel();
            this.m_functionDescription = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.m_panelParameterDescription.SuspendLayout();
            this.m_panelEntry.SuspendLayout();
            this.m_panelProptotype.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_previousPrototype)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_nextPrototype)).BeginInit();
            this.m_panelDescription.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_prototypes
            // 
            this.m_prototypes.BackColor = System.Drawing.Color.PapayaWhip;
            this.m_prototypes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_prototypes.Location = new System.Drawing.Point(0, 0);
            this.m_prototypes.Name = "m_prototypes";
            this.m_prototypes.PaddingLeft = 4;
            this.m_prototypes.PaddingRight = 4;
            this.m_prototypes.Size = new System.Drawing.Size(327, 59);
            this.m_prototypes.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
            this.m_prototypes.TabIndex = 2;
            this.m_prototypes.Text = "Number = Abs(<b>Number</b>)";
            // 
            // m_parameterDescription
            // 
            this.m_parameterDescription.BackColor = System.Drawing.Color.Moccasin;
            this.m_parameterDescription.Location = new System.Drawing.Point(4, 2);
            this.m_parameterDescription.Multiline = true;
            this.m_parameterDescription.Name = "m_parameterDescription";
            this.m_parameterDescription.ReadOnly = true;
            this.m_parameterDescription.Size = new System.Drawing.Size(359, 25);
            this.m_parameterDescription.TabIndex = 3;
            this.m_parameterDescription.Text = "The value for which the absolute value should be returned.";
            // 
            // m_lvEntry
            // 
            this.m_lvEntry.BackColor = System.Drawing.Color.PapayaWhip;
            this.m_lvEntry.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_lvEntry.FormattingEnabled = true;
            this.m_lvEntry.Items.AddRange(new object[] {
                                                           "> Number box",
                                                           "> Member selection Window"});
            this.m_lvEntry.Location = new System.Drawing.Point(2, 2);
            this.m_lvEntry.Name = "m_lvEntry";
            this.m_lvEntry.Size = new System.Drawing.Size(296, 39);
            this.m_lvEntry.TabIndex = 4;
            // 
            // m_panelParameterDescription
            // 
            this.m_panelParameterDescription.BackColor = System.Drawing.Color.Moccasin;
            this.m_panelParameterDescription.Controls.Add(this.m_parameterDescription);
            this.m_panelParameterDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_panelParameterDescription.Location = new System.Drawing.Point(1, 80);
            this.m_panelParameterDescription.Name = "m_panelParameterDescription";
            this.m_panelParameterDescription.Padding = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.m_panelParameterDescription.Size = new System.Drawing.Size(402, 42);
            this.m_panelParameterDescription.TabIndex = 5;
            // 
            // m_panelEntry
            // 
            this.m_panelEntry.BackColor = System.Drawing.Color.PapayaWhip;
            this.m_panelEntry.Controls.Add(this.m_lvEntry);
            this.m_panelEntry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_panelEntry.Location = new System.Drawing.Point(1, 122);
            this.m_panelEntry.Name = "m_panelEntry";
            this.m_panelEntry.Padding = new System.Windows.Forms.Padding(2);
            this.m_panelEntry.Size = new System.Drawing.Size(402, 65);
            this.m_panelEntry.TabIndex = 6;
            // 
            // m_panelProptotype
            // 
            this.m_panelProptotype.BackColor = System.Drawing.Color.PapayaWhip;
            this.m_panelProptotype.Controls.Add(this.panel3);
            this.m_panelProptotype.Controls.Add(this.panel2);
            this.m_panelProptotype.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_panelProptotype.Location = new System.Drawing.Point(1, 21);
            this.m_panelProptotype.Name = "m_panelProptotype";
            this.m_panelProptotype.Size = new System.Drawing.Size(402, 59);
            this.m_panelProptotype.TabIndex = 7;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.m_prototypes);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(75, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(327, 59);
            this.panel3.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.m_tbwhichPrototype);
            this.panel2.Controls.Add(this.m_previousPrototype);
            this.panel2.Controls.Add(this.m_nextPrototype);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(75, 59);
            this.panel2.TabIndex = 0;
            // 
            // m_tbwhichPrototype
            // 
            this.m_tbwhichPrototype.BackColor = System.Drawing.Color.PapayaWhip;
            this.m_tbwhichPrototype.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_tbwhichPrototype.Location = new System.Drawing.Point(16, 2);
            this.m_tbwhichPrototype.Name = "m_tbwhichPrototype";
            this.m_tbwhichPrototype.Size = new System.Drawing.Size(42, 13);
            this.m_tbwhichPrototype.TabIndex = 3;
            this.m_tbwhichPrototype.Text = "3 of 10";
            this.m_tbwhichPrototype.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // m_previousPrototype
            // 
            this.m_previousPrototype.Image = ((System.Drawing.Image)(resources.GetObject("m_previousPrototype.Image")));
            this.m_previousPrototype.Location = new System.Drawing.Point(58, 1);
            this.m_previousPrototype.Name = "m_previousPrototype";
            this.m_previousPrototype.Padding = new System.Windows.Forms.Padding(2);
            this.m_previousPrototype.Size = new System.Drawing.Size(15, 15);
            this.m_previousPrototype.TabIndex = 2;
            this.m_previousPrototype.TabStop = false;
            this.m_previousPrototype.MouseLeave += new System.EventHandler(this.m_previousPrototype_MouseLeave);
            this.m_previousPrototype.Click += new System.EventHandler(this.m_previousPrototype_Click);
            this.m_previousPrototype.MouseEnter += new System.EventHandler(this.m_previousPrototype_MouseEnter);
            // 
            // m_nextPrototype
            // 
            this.m_nextPrototype.Image = ((System.Drawing.Image)(resources.GetObject("m_nextPrototype.Image")));
            this.m_nextPrototype.Location = new System.Drawing.Point(1, 1);
            this.m_nextPrototype.Name = "m_nextPrototype";
            this.m_nextPrototype.Padding = new System.Windows.Forms.Padding(2);
            this.m_nextPrototype.Size = new System.Drawing.Size(15, 15);
            this.m_nextPrototype.TabIndex = 0;
            this.m_nextPrototype.TabStop = false;
            this.m_nextPrototype.MouseLeave += new System.EventHandler(this.m_nextPrototype_MouseLeave);
            this.m_nextPrototype.Click += new System.EventHandler(this.m_nextPrototype_Click);
            this.m_nextPrototype.MouseEnter += new System.EventHandler(this.m_nextPrototype_MouseEnter);
            // 
            // m_panelDescription
            // 
            this.m_panelDescription.BackColor = System.Drawing.Color.Moccasin;
            this.m_panelDescription.Controls.Add(this.m_functionDescription);
            this.m_panelDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_panelDescription.Location = new System.Drawing.Point(1, 1);
            this.m_panelDescription.Name = "m_panelDescription";
            this.m_panelDescription.Padding = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.m_panelDescription.Size = new System.Drawing.Size(402, 20);
            this.m_panelDescription.TabIndex = 8;
            // 
            // m_functionDescription
            // 
            this.m_functionDescription.BackColor = System.Drawing.Color.Moccasin;
            this.m_functionDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_functionDescription.Location = new System.Drawing.Point(4, 2);
            this.m_functionDescription.Multiline = true;
            this.m_functionDescription.Name = "m_functionDescription";
            this.m_functionDescription.ReadOnly = true;
            this.m_functionDescription.Size = new System.Drawing.Size(394, 16);
            this.m_functionDescription.TabIndex = 4;
            this.m_functionDescription.Text = "Description of the function";
            // 
            // ParameterEntryWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(404, 188);
            this.ControlBox = false;
            this.Controls.Add(this.m_panelEntry);
            this.Controls.Add(this.m_panelParameterDescription);
            this.Controls.Add(this.m_panelProptotype);
            this.Controls.Add(this.m_panelDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ParameterEntryWindow";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "ParameterEntryWindow";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ParameterEntryWindow_Paint);
            this.m_panelParameterDescription.ResumeLayout(false);
            this.m_panelEntry.ResumeLayout(false);
            this.m_panelProptotype.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_previousPrototype)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_nextPrototype)).EndInit();
            this.m_panelDescription.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region public event
        /// <summary>
        /// Raised when Return is pressed with a row selected; handlers read Action for the chosen
        /// code.
        /// </summary>
        internal event EventHandler ItemSelected;
        #endregion
        
        #region Constructor
		internal ParameterEntryWindow()
		{
			// The handlers below are attached after InitializeComponent because m_lvEntry only
			// exists once it has run.
			InitializeComponent();
            m_lvEntry.LostFocus += new EventHandler(m_lvEntry_LostFocus);
            m_lvEntry.KeyDown += new KeyEventHandler(m_lvEntry_KeyDown);
            m_lvEntry.KeyPress += new KeyPressEventHandler(m_lvEntry_KeyPress);
        }
        #endregion

        #region public event
        /// <summary>
        /// Receives the KeyPressEventArgs of characters typed into the list, so the owner can act
        /// on keys that land in this window.
        /// </summary>
        internal event EventHandler PassKey;
        #endregion


        #region private bool flags for Ctrl and Alt Keys
        /// <summary>
        /// Modifier state from the most recent KeyDown, used by KeyPress to hold back Ctrl and Alt
        /// chords.
        /// </summary>
        bool m_ctrl=false;
        bool m_alt = false;
        #endregion


        #region Overriden methods
        private void m_lvEntry_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!m_ctrl && !m_alt)
            {
                // Characters are forwarded before the ')' check, so the closing bracket still
                // reaches the owner before the window hides.
                PassKey(this, e);
            }
            if (e.KeyChar == ')')
            {
                Hide();
            }
        }

        private void m_lvEntry_KeyDown(object sender, KeyEventArgs e)
        {
            // Both flags are rewritten on every key down, so releasing a modifier and pressing a
            // plain key forwards characters again.
            if (e.Control)
            {
                m_ctrl = true;
            }
            else
            {
                m_ctrl = false;
            }
            if (e.Alt)
            {
                m_alt = true;
            }
            else
            {
                m_alt = false;
            }

            if (e.KeyCode == Keys.Escape )
            {
                Hide();
                return;
            }

            if (e.KeyCode == Keys.Return)
            {
                if (m_lvEntry.SelectedIndex >= 0)
                {
                    // Action is stored before ItemSelected is raised, so a handler that reads
                    // Action sees this row's code. The row is cast to the nested MenuItem, the
                    // only type placed in the list.
                    m_action = ((MenuItem)m_lvEntry.SelectedItem).Action;
                    ItemSelected(this, EventArgs.Empty);
                }
					
                // The window hides on Return whether or not a row was selected.
                Hide();
            }


        }
        internal string Action
        {
            get { return m_action; }
        }

        private void m_lvEntry_LostFocus(object sender, EventArgs e)
        {
            Hide();
        }
        #endregion

        #region Internal methods

        internal void SetParameter(MdxToken ft, int parameterOrdinal)
        {
            // With no token or no specification, the state is cleared and the window hidden.
            // Because the specification is nulled, the next call counts as a new function.
            if (ft == null || ft.FunctionSpecification == null)
            {
                m_functionSpecification = null;
                m_prototypeIndex = 0;
                Hide();
                return;
            }

            // The prototype index goes back to 0 only when the function name changes. A second
            // argument of the same function keeps the prototype the user chose.
            if (m_functionSpecification == null ||
                m_functionSpecification.Name != ft.FunctionSpecification.Name)
            {
                m_functionSpecification = ft.FunctionSpecification;
                m_prototypeIndex = 0;
            }
            m_parameterOrdinal = parameterOrdinal;
            SetPrototypeIndex();
            // Cleared after the rebuild so an Action left over from an earlier choice is not
            // reported for this argument.
            m_action = null;;
        }
        /// <summary>
        /// Rebuilds the description, prototype, parameter and entry panels for the current
        /// prototype and ordinal, then resizes the form. When Prototypes is null, only the entry
        /// list changes, to a single blank "NONE" row.
        /// </summary>
        private void SetPrototypeIndex()
        {
            if (m_functionSpecification.Prototypes == null)
            {
                m_lvEntry.Items.Clear();
                m_lvEntry.Items.Add( new MenuItem(" ", "NONE"));
                return;
            }

            // The description comes from the prototype, then from a non-empty function
            // description, and finally falls back to the function name.
            if (m_functionSpecification.Prototypes.Length > 0 && 
                m_functionSpecification.Prototypes[m_prototypeIndex].Description != null)
            {
                m_functionDescription.Text = m_functionSpecification.Prototypes[m_prototypeIndex].Description;
            }
            else if ( m_functionSpecification.Description != null  &&
                m_functionSpecification.Description.Length > 0)
            {
                m_functionDescription.Text = m_functionSpecification.Description;
            }
            else
            {
                m_functionDescription.Text = m_functionSpecification.Name;
            }

            // The panel is sized to the wrapped text height at the current width, plus 4 pixels
            // for its top and bottom padding of 2.
            Size size = m_functionDescription.GetPreferredSize(new Size(m_functionDescription.Width, 0));
            m_panelDescription.Height = size.Height + 4;

            // Displays one-based position, e.g. index 2 of 3 prototypes gives "3 of 3".
            m_tbwhichPrototype.Text = (m_prototypeIndex + 1).ToString() + " of " + m_functionSpecification.Prototypes.Length.ToString();

            // The label is LabelX markup. The current argument is wrapped in <b>, and optional
            // arguments in &lt; &gt; so they show as literal angle brackets. For example, "Set =
            // F(Set, <b>&lt;Number&gt;</b>)" renders as Set = F(Set, <Number>) with the second
            // argument bold.
            string label = "";
            if (m_functionSpecification.Prototypes.Length > 0)
            {
            label += m_functionSpecification.Prototypes[m_prototypeIndex].ReturnType + " = " + m_functionSpecification.Name + "(";

            for( int i = 0; i < m_functionSpecification.Prototypes[m_prototypeIndex].Parameters.Length; ++i)
            {
                if (i > 0)
                {
                    label += ", ";
                }
                if (i == m_parameterOrdinal)
                {
                    label += "<b>";
                }

                if( m_functionSpecification.Prototypes[m_prototypeIndex].Parameters[i].Optional)
                {
                    label += "&lt;";
                }

                label += m_functionSpecification.Prototypes[m_prototypeIndex].Parameters[i].ReturnType;

                if( m_functionSpecification.Prototypes[m_prototypeIndex].Parameters[i].Optional)
                {
                    label += "&gt;";
                }

                if (i == m_parameterOrdinal)
                {
                    label += "</b>";
                }
            }
            label += ")";
            }
            m_prototypes.Text = label;

            size = m_prototypes.GetPreferredSize(new Size(panel3.Width, 0));
            m_panelProptotype.Height= size.Height + 4;

            // When the argument position is past the prototype's parameters, for example the
            // fourth argument of a three-parameter prototype, "***" is shown instead of a
            // description.
            if (m_functionSpecification.Prototypes.Length > 0 &&
                m_functionSpecification.Prototypes[m_prototypeIndex].Parameters.Length > m_parameterOrdinal)
            {
                m_parameterDescription.Text = 
                    m_functionSpecification.Prototypes[m_prototypeIndex].Parameters[m_parameterOrdinal].ReturnType + ": " +
                    m_functionSpecification.Prototypes[m_prototypeIndex].Parameters[m_parameterOrdinal].Description;
            }
            else
            {
                m_parameterDescription.Text = "***";
            }
            
            m_panelParameterDescription.Height = m_parameterDescription.GetPreferredSize( new Size(m_panelParameterDescription.Width, 0)).Height + 4;

            m_lvEntry.Items.Clear();
            if (m_functionSpecification.Prototypes.Length > 0 &&
                m_functionSpecification.Prototypes[m_prototypeIndex].Parameters.Length > m_parameterOrdinal)
            {
                // Number arguments offer single-member selection and Set arguments offer
                // multiple-member or hierarchy/level selection. Any other type gets one blank
                // "NONE" row so the list is never empty.
                switch( m_functionSpecification.Prototypes[m_prototypeIndex].Parameters[m_parameterOrdinal].ReturnType)
                {
                    case ReturnType.Number:
                        m_lvEntry.Items.Add( new MenuItem("> Member Selection Window", "SINGLEMEMBER"));
                        break;
                    case ReturnType.Set:
                        m_lvEntry.Items.Add( new MenuItem("> Member Selection Window", "MULTIPLEMEMBERS"));
                        m_lvEntry.Items.Add( new MenuItem("> Hierarchy/Level", "METADATA"));
                        break;
                    default:
                        m_lvEntry.Items.Add( new MenuItem(" ", "NONE"));
                        break;
                }
            }
            else
            {
                m_lvEntry.Items.Add( new MenuItem(" ", "NONE"));
            }

            // Each list row adds 13 pixels, plus 8 for padding; a Set argument with two rows adds
            // 34 to the panel heights.
            Height = m_panelDescription.Height + 
                         m_prototypes.Height +
                         m_panelParameterDescription.Height +
                         8 + (m_lvEntry.Items.Count * 13);
        }

        /// <summary>
        /// A list row. ToString returns the caption because ListBox displays items through
        /// ToString, while Action carries the code handed out through Action.
        /// </summary>
        internal class MenuItem
        {
            string m_caption;
            string m_action;
            internal MenuItem(string caption, string action)
            {
                m_caption = caption;
                m_action = action;
            }

            internal string Action
            {
                get { return m_action; }
            }

            public override string ToString()
            {
                return m_caption;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Focus goes to the list so its key handlers receive input and its LostFocus handler
            // can hide the window later.
            m_lvEntry.Focus();
        }
        private void ParameterEntryWindow_Paint(object sender, PaintEventArgs e)
        {
            Pen p = new Pen( Color.DarkGray);
            // Width and height are reduced by 1 so the right and bottom edges fall inside the
            // client area. The form's padding of 1 keeps child panels off this border.
            e.Graphics.DrawRectangle( p,  new Rectangle(
                this.ClientRectangle.X, 
                this.ClientRectangle.Y, 
                this.ClientRectangle.Width -1, 
                this.ClientRectangle.Height -1));
            p.Dispose();
        }

        private void m_nextPrototype_MouseEnter(object sender, EventArgs e)
        {
            // Hover highlight for the arrow image; leaving restores the panel's PapayaWhip
            // background.
            m_nextPrototype.BackColor = Color.White;
            Invalidate();
        }

        private void m_nextPrototype_MouseLeave(object sender, EventArgs e)
        {
            m_nextPrototype.BackColor = Color.PapayaWhip;
            Invalidate();
        }

        private void m_previousPrototype_MouseEnter(object sender, EventArgs e)
        {
            m_previousPrototype.BackColor = Color.White;
            Invalidate();
       }

        private void m_previousPrototype_MouseLeave(object sender, EventArgs e)
        {
            m_previousPrototype.BackColor = Color.PapayaWhip;
            Invalidate();
        }

        private void m_nextPrototype_Click(object sender, EventArgs e)
        {
            // Steps forward and wraps, e.g. with 3 prototypes index 2 becomes 0.
            if (m_prototypeIndex < m_functionSpecification.Prototypes.Length - 1)
            {
                m_prototypeIndex++;
            }
            else
            {
                m_prototypeIndex = 0;
            }
            SetPrototypeIndex();
        }

        private void m_previousPrototype_Click(object sender, EventArgs e)
        {
            if (m_prototypeIndex > 0)
            {
                m_prototypeIndex--;
            }
            else
            {
                // Steps back and wraps, e.g. with 3 prototypes index 0 becomes 2.
                m_prototypeIndex = m_functionSpecification.Prototypes.Length-1;
            }
            
            SetPrototypeIndex();
        }

        #endregion
    }
}
