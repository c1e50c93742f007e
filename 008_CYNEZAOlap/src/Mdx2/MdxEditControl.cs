using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using CYNEZA.Olap.UI;

namespace CYNEZA.Olap.Mdx2
{
    /// <summary>
    /// Hosts a CodeEditBox that fills the right panel and a label of line numbers in the docked
    /// left panel. Most members forward to the box or its Parser, so the Parser set at the end of
    /// the constructor must exist before any of them is used.
    /// </summary>
    public class MdxEditControl : System.Windows.Forms.UserControl
    {
        #region Private Fields

        private CodeEditBox m_codeEditBox;
        private System.Windows.Forms.Panel m_leftPanel;
        private System.Windows.Forms.Panel m_textPanel;
        private System.Windows.Forms.Label m_lineNumbers;

        private int m_lineCount;
        private int m_topLine;
        private int m_bottomLine;


        public event System.EventHandler GotEditFocus;

        public event KeyEventHandler ReturnKeyDown;

        public event KeyEventHandler EscKeyDown;

        /// <summary>
        /// This declaration hides Control.TextChanged. Only handlers attached through an
        /// MdxEditControl reference get the event raised in m_codeEditBox_TextChanged.
        /// </summary>
        public event System.EventHandler TextChanged;

        #endregion

        #region Constructor and Destructor
        /// <summary>
        /// public constructor
        /// </summary>
        public MdxEditControl()
        {   
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            		
            // The box is created after InitializeComponent because m_textPanel must already exist
            // to receive it.
            m_codeEditBox = new CodeEditBox();

            m_codeEditBox.BorderStyle = BorderStyle.None;
	
            m_codeEditBox.Dock = System.Windows.Forms.DockStyle.Fill;
            m_codeEditBox.Font = new System.Drawing.Font("Courier New", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            m_codeEditBox.Location = new System.Drawing.Point(0, 0);
            m_codeEditBox.Name = "m_codeEditBox";
            m_codeEditBox.SelectionUnderlineColor = CYNEZA.Olap.Mdx2.UnderlineColor.Black;
            m_codeEditBox.Size = new System.Drawing.Size(804, 452);
            m_codeEditBox.TabIndex = 0;
            m_codeEditBox.Text = "";
            m_codeEditBox.TextChanged += new System.EventHandler(this.m_codeEditBox_TextChanged);
            m_codeEditBox.GotFocus += new System.EventHandler(this.m_codeEditBox_GotFocus);
            m_codeEditBox.KeyDown += new KeyEventHandler(this.m_codeEditBox_KeyDown);
            m_codeEditBox.VScroll +=new EventHandler(m_codeEditBox_VScroll);
            m_codeEditBox.Resize +=new EventHandler(m_codeEditBox_Resize);

            m_codeEditBox.WordWrap = false;

            this.m_textPanel.Controls.Add(m_codeEditBox);

            m_lineNumbers.Size = m_leftPanel.Size;

            m_codeEditBox.MdxEditControl = this;

            // This must run before AliasMode, MdxExpression, the function lists or any alias
            // member is touched, since all of them dereference Parser.
            m_codeEditBox.Parser = new MdxParser(InvestigatorOptions.GetInstance().FunctionSpecificationsPath);
        }

        /// <summary>
        /// Any exception from recomputing the line numbers is swallowed here, so a resize never
        /// fails on it.
        /// </summary>
        private void m_codeEditBox_Resize(object sender, EventArgs e)
        {
            try
            {   

                UpdateLineNumbers();
            }
            catch
            {
            }
        }

        private void m_codeEditBox_VScroll(object sender,EventArgs e)
        {            
            // Character 0 sits at a negative Y once the text is scrolled. Taking it modulo the
            // line height (Font.Height + 1) leaves the offset into the partly hidden top line. For
            // example, with a height of 15 and char 0 at -40, -40 % 16 = -8, so the label moves up
            // 8 pixels to line up with the text.
            int y = this.m_codeEditBox.GetPositionFromCharIndex(0).Y % (this.m_codeEditBox.Font.Height + 1);

            this.m_lineNumbers.Location = new Point(0, y);

            UpdateLineNumbers();
        }

        /// <summary>
        /// Gets or sets a value indicating if the control will select parameter members by 
        /// selecting one only when double clicking on the parameter instead of all tuples
        /// selecting the parameter.  Default is false to select all tuples
        /// </summary>
        public bool SingleSelectOnly
        {
            get{ return this.m_codeEditBox.SingleSelectOnly; }
            set{ this.m_codeEditBox.SingleSelectOnly = value; }
        }

        /// <summary>
        /// KeyData includes modifier bits, so only a plain Return or Escape raises these events.
        /// Shift+Return, for example, raises neither.
        /// </summary>
        private void m_codeEditBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                if (ReturnKeyDown != null)
                    ReturnKeyDown(this, e);
            }
            else if (e.KeyData == Keys.Escape)
            {
                if (EscKeyDown != null)
                    EscKeyDown(this, e);
            }
            
        }


        private void m_codeEditBox_GotFocus(object sender, EventArgs e)
        {
            if (this.GotEditFocus != null)
                this.GotEditFocus(this, EventArgs.Empty);
        }
        #endregion

        #region Public Properties

         
        /// <summary>
        /// gets or sets the alias mode of the internal parser
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public MdxParser.AliasMode AliasMode
        {
            // Only a change from another mode into Mdx rewrites the text. The mode is set first
            // and the current text is then passed through ApplyAliases. Every other change,
            // including Mdx to Mdx, only sets the mode.
            set
            {
                //aliases not applied before
                if (m_codeEditBox.Parser.Alias != MdxParser.AliasMode.Mdx && value == MdxParser.AliasMode.Mdx)
                {
                    //apply them now
                    m_codeEditBox.Parser.Alias = value;

                    this.Text = this.m_codeEditBox.Parser.AliasManager.ApplyAliases(this.Text);
                }
                else
                    m_codeEditBox.Parser.Alias = value;
            }
            get{ return m_codeEditBox.Parser.Alias; }
        }
        
        /// <summary>
        /// Gets an open ParameterArray to pass to the parser.  The array should be populated with
        /// Parameter objects through the Add method.  This array will also be cleared if the 'Clear Parameters' 
        /// context menu item is used
        /// </summary>
        public ArrayList Parameters
        {
            get{ return m_codeEditBox.Parameters; }
        }

        /// <summary>
        /// Mdx Functions pertinant to Microsoft Analysis Services
        /// </summary>
        internal System.Collections.Generic.SortedList<string, FunctionSpecification> MdxFunctions
        {
            get{ return m_codeEditBox.Parser.FunctionLibraries["AnalysisServices"]; }
        }

        internal System.Collections.Generic.SortedList<string, FunctionSpecification> VbFunctions
        {
            get{ return m_codeEditBox.Parser.FunctionLibraries["VB"]; }

        }

        /// <summary>
        /// Add an alias to the Parser's AliasArray 
        /// </summary>
        internal void AddAlias(string from, string to, AliasType type, ReturnType returnType)
        {
            this.m_codeEditBox.Parser.AliasManager.AddAlias(from, to, type, returnType);
        }


        /// <summary>
        /// Clear all of the alias objects from the internal parser.  This method should be called when updating or resetting 
        /// the aliases in the Mdx Syntax Editor.  Adding elements to the array without calling this method will probably 
        /// result in duplicate entries and erroneous behavior.
        /// </summary>
        public void ClearAliasArray(AliasType type)
        {
            this.m_codeEditBox.Parser.AliasManager.Clear(type);
        }
        
        /// <summary>
        /// When true the text is wrapped at the edge of the control
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        public bool WordWrap
        {
            get{ return this.m_codeEditBox.WordWrap; }
            set{ this.m_codeEditBox.WordWrap = value; }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int SelectionStart
        {
            get{ return this.m_codeEditBox.SelectionStart; }
            set{ m_codeEditBox.SelectionStart = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public int SelectionLength
        {
            get{ return this.m_codeEditBox.SelectionLength; }
            set{ this.m_codeEditBox.SelectionLength = value; }
        }
        
        [System.ComponentModel.Browsable(false)]
        internal bool MdxMode
        {
            get{ return this.m_codeEditBox.MdxMode; }
            set{ this.m_codeEditBox.MdxMode = value; }
        }

        [System.ComponentModel.Browsable(false)]
        internal bool SuppressParse
        {
            get{ return this.m_codeEditBox.SuppressParse; }
            set{ this.m_codeEditBox.SuppressParse = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public string MdxExpression
        {
            get
            {
                // In Spreadsheet alias mode the box holds the text with aliases applied. The getter converts it back
                // with RemoveAliases and the setter converts incoming text with ApplyAliases.
                if (this.ShowsAliases)
                    return this.m_codeEditBox.Parser.AliasManager.RemoveAliases(this.Text);
                else
                    return this.Text;
            }
            set 
            {
                if(this.ShowsAliases)
                    this.Text = this.m_codeEditBox.Parser.AliasManager.ApplyAliases(value);
                else
                    this.Text = value; 
            }
        }


        /// <summary>
        /// if true the control will return the Mdx statement without aliases
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool ShowsAliases
        {
            get
            {
                // True exactly when the parser's alias mode is Spreadsheet.
                return this.m_codeEditBox.Parser.Alias == CYNEZA.Olap.Mdx2.MdxParser.AliasMode.Spreadsheet;
            }
            set
            {
                // Each branch switches the mode first and then rewrites the whole text of the box.
                // Assigning the text raises TextChanged.
                if (value == true)
                {
                    this.m_codeEditBox.Parser.Alias = CYNEZA.Olap.Mdx2.MdxParser.AliasMode.Spreadsheet;

                    this.m_codeEditBox.Text = this.m_codeEditBox.Parser.AliasManager.ApplyAliases(this.m_codeEditBox.Text);
                }
                else
                {
                    this.m_codeEditBox.Parser.Alias = CYNEZA.Olap.Mdx2.MdxParser.AliasMode.Mdx;

                    this.m_codeEditBox.Text = this.m_codeEditBox.Parser.AliasManager.RemoveAliases(this.m_codeEditBox.Text);
                }
            }
        }

        /// <summary>
        /// alias manager for the control
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public AliasManager AliasManager
        {
            get{ return m_codeEditBox.Parser.AliasManager; }
        }

        
        /// <summary>
        /// when true the control will attempt to parse for a select statement
        /// if not the parser will fail
        /// </summary>
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("When true the control will parse for keywords associated with an Mdx select statement")]
        public bool SelectStatement
        {
            get
            {
                return m_codeEditBox.ParseSelect;
            }
            set
            {
                m_codeEditBox.ParseSelect = value;
            }
        }

        /// <summary>
        /// gets or sets the Investigator element being edited
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Investigator Investigator
        {
            get{ return this.m_codeEditBox.Parser.Investigator; }
            set{ this.m_codeEditBox.Parser.Investigator = value; }
        }

        [System.ComponentModel.Description("Gets/Sets the ReadOnly attribute.")]
        [System.ComponentModel.Category("Behavior")]
        public bool ReadOnly
        {
            set
            {
                this.m_codeEditBox.ReadOnly = value;
            }
            get{ return this.m_codeEditBox.ReadOnly; }
        }

        [System.ComponentModel.Browsable(false)]
        public string TokenString
        {
            get{ return m_codeEditBox.Parser.TokenString; }
        }

        /// <summary>
        /// Gets and sets the default text color.
        /// </summary>
        private System.Drawing.Color m_defaultColor = Color.Black;
        [System.ComponentModel.Description("Sets the color of plain text.")]
        [System.ComponentModel.Category("Appearance")]
        public System.Drawing.Color TextColor
        {
            set
            {
                m_defaultColor = value;
            }
            get{ return m_defaultColor; }
        }

        /// <summary>
        /// Gets and sets the text color of functions
        /// </summary>
        private System.Drawing.Color m_functionColor = Color.Brown;
        [System.ComponentModel.Description("Sets the color of function text.")]
        [System.ComponentModel.Category("Appearance")]
        public System.Drawing.Color FunctionColor
        {
            set
            {
                m_functionColor = value;
            }
            get{ return m_functionColor; }
        }

        /// <summary>
        /// Gets and sets the color of Mdx keywords
        /// </summary>
        private System.Drawing.Color m_keywordColor = Color.Blue;
        [System.ComponentModel.Description("Sets the color of keyword text.")]
        [System.ComponentModel.Category("Appearance")]
        public System.Drawing.Color KeywordColor
        {
            set
            {
                m_keywordColor = value;
            }
            get{ return m_keywordColor; }
        }
        /// <summary>
        /// Gets and sets the color of strings (quoted text)
        /// </summary>
        private System.Drawing.Color m_stringColor = Color.Red;
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Sets the color of quoted string text.")]
        public System.Drawing.Color StringColor
        {
            set
            {
                m_stringColor = value;
            }
            get{ return m_stringColor; }
        }

        /// <summary>
        /// Gets and sets the color of Aliases
        /// </summary>
        private System.Drawing.Color m_aliasColor = Color.DarkOrchid;
        [System.ComponentModel.Description("Sets the color of alias text.")]
        [System.ComponentModel.Category("Appearance")]
        public System.Drawing.Color AliasColor
        {
            set
            {
                m_aliasColor = value;
            }
            get{ return m_aliasColor; }
        }

        /// <summary>
        /// Gets and sets the comment color
        /// </summary>
        private System.Drawing.Color m_commentColor = Color.SeaGreen;
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Sets the color of comment text.")]
        public System.Drawing.Color CommentColor
        {
            set
            {
                m_commentColor = value;
            }
            get{ return m_commentColor; }
        }

        /// <summary>
        /// Gets and sets the color of Set
        /// </summary>
        private System.Drawing.Color m_setColor = Color.Orange;
        [System.ComponentModel.Description("Sets the color of set brackets { and }.")]
        [System.ComponentModel.Category("Appearance")]
        public System.Drawing.Color SetColor
        {
            set
            {
                m_setColor = value;
            }
            get{ return m_setColor; }
        }

        /// <summary>
        /// Sets the background color of the hightlighted text that indicates 
        /// the location of the cursor within the text
        /// </summary>
        [System.ComponentModel.Description("Sets the background color of the text assciated with the current cursor position.")]
        [System.ComponentModel.Category("Appearance")]
        public System.Drawing.Color HighlightColor
        {
            get{ return this.m_codeEditBox.HighlightColor; }
            set{ this.m_codeEditBox.HighlightColor = value; }
        }


        /// <summary>
        /// set the text in the control
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string Text
        {
            get{ return this.m_codeEditBox.Text; }
            set{ this.m_codeEditBox.Text = value; }
            
        }

        /// <summary>
        /// When set to true line numbers will be shown in the left column 
        /// </summary>
        [System.ComponentModel.Description("When set to true line numbers will be displayed")]
        [System.ComponentModel.Category("Appearance")]
        public bool LineNumbers
        {
            get{ return m_leftPanel.Visible; }
            set{ m_leftPanel.Visible = value; }
        }


        #endregion

        #region Public Methods

        /// <summary>
        /// Forces the control to reparse itself and formats its 
        /// source according to the current text settings
        /// </summary>
        public void FormatText()
        {
            m_codeEditBox.FormatText();
        }

        /// <summary>
        /// private event
        /// keeps the line counter equal to the lines in the text
        /// </summary>
        private void m_codeEditBox_TextChanged(object sender, System.EventArgs e)
        {
        
                // The numbers are rebuilt only when the line count differs from m_lineCount.
                // UpdateLineNumbers also returns early when the visible range is unchanged.
                if(m_codeEditBox.Lines.Length != m_lineCount)
                {   
                    this.UpdateLineNumbers();
                }

            // This is raised after the line numbers are refreshed, with this control as sender
            // rather than the inner box.
            if ( TextChanged != null)
                TextChanged(this, EventArgs.Empty);


        }

        /// <summary>
        /// private method
        /// generates new line numbers by keeps the line counter 
        /// equal to the lines in the text
        /// </summary>
        private void UpdateLineNumbers()
        {
            // The character at the top-left corner of the box gives the first visible line.
            Point initialPoint = new Point(0,0);

            int startIndex = this.m_codeEditBox.GetCharIndexFromPosition(initialPoint);

            int startLine = this.m_codeEditBox.GetLineFromCharIndex(startIndex);

            int endIndex;
            int endLine;

            string s;

            // The bottom-right corner is taken from this control's client area, which is wider
            // than the box by the width of the line-number panel.
            System.Drawing.Rectangle r = this.ClientRectangle;
            initialPoint.X = r.Width;
            initialPoint.Y = this.ClientRectangle.Height;

            endIndex = this.m_codeEditBox.GetCharIndexFromPosition(initialPoint);
            endLine = this.m_codeEditBox.GetLineFromCharIndex(endIndex);

            // Nothing changes when the same range of lines is visible, so the label text is not
            // rebuilt.
            if(startLine == m_topLine && endLine == m_bottomLine)
                return;

            m_topLine = startLine;
            m_bottomLine = endLine;
                
            s = "";

            // Two numbers beyond the last visible line are added, so a partly shown line at the
            // bottom still gets a number.
            for(int i = startLine; i <= endLine + 2; i++)
            {
                s+= "0000".Substring((i + 1).ToString().Length) + (i + 1).ToString() + "\n"; 
            }
            
            m_lineNumbers.Text = s;
        }
        #endregion

        #region Misc

        internal void ShowMetadataForm()
        {
            m_codeEditBox.CompleteMeta();
        }

        internal void ShowMemberSelection()
        {
            m_codeEditBox.SelectMembers();
        }

        internal void Undo()
        {
            this.m_codeEditBox.Undo();
        }

        internal void Redo()
        {
            m_codeEditBox.Redo();
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // dispose of our UI objects
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_leftPanel = new System.Windows.Forms.Panel();
            this.m_lineNumbers = new System.Windows.Forms.Label();
            this.m_textPanel = new System.Windows.Forms.Panel();
            this.m_leftPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_leftPanel
            // 
            this.m_leftPanel.Controls.Add(this.m_lineNumbers);
            this.m_leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_leftPanel.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_leftPanel.Location = new System.Drawing.Point(0, 0);
            this.m_leftPanel.Name = "m_leftPanel";
            this.m_leftPanel.Size = new System.Drawing.Size(40, 452);
            this.m_leftPanel.TabIndex = 0;
            // 
            // m_lineNumbers
            // 
            this.m_lineNumbers.AutoSize = true;
            this.m_lineNumbers.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_lineNumbers.Location = new System.Drawing.Point(0, 0);
            this.m_lineNumbers.Name = "m_lineNumbers";
            this.m_lineNumbers.Size = new System.Drawing.Size(40, 16);
            this.m_lineNumbers.TabIndex = 0;
            this.m_lineNumbers.Text = "0000";
            // 
            // m_textPanel
            // 
            this.m_textPanel.BackColor = System.Drawing.SystemColors.Window;
            this.m_textPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_textPanel.Location = new System.Drawing.Point(40, 0);
            this.m_textPanel.Name = "m_textPanel";
            this.m_textPanel.Size = new System.Drawing.Size(804, 452);
            this.m_textPanel.TabIndex = 1;
            // 
            // MdxEditControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_textPanel);
            this.Controls.Add(this.m_leftPanel);
            this.Name = "MdxEditControl";
            this.Size = new System.Drawing.Size(844, 452);
            this.m_leftPanel.ResumeLayout(false);
            this.m_leftPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
