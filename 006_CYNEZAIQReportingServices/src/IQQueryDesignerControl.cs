/*
 * Edits a command text made of a comment header and an MDX body. Setting Query reads the
 * Parameter:, OPTIONS: and QUERY: header lines into parameter rows, check boxes and stored
 * investigator state, then puts the body in the editor. Getting Query rebuilds the header from the
 * controls only after m_keyPress marks an edit, and otherwise returns the stored text. Each change
 * to the editor text rescans it for @names and rebuilds the parameter rows, keeping values by
 * name. Text containing QUERYDOCUMENT: locks the controls, and the stored text is returned
 * unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using Microsoft.ReportingServices.DataProcessing;
using Microsoft.ReportingServices.Interfaces;

namespace CYNEZA.IQ.ReportingServices
{
    public partial class IQQueryDesignerControl : UserControl 
    {
        /// <summary>
        /// Taken from the designer's command at construction and exposed through Parameters;
        /// nothing else in this class reads it.
        /// </summary>
        private IDataParameterCollection m_parmCollection;
        /// <summary>
        /// Holds the last text assigned to Query or rebuilt by its getter, and is returned whenever
        /// no edit has been flagged.
        /// </summary>
        private string m_commandText;
        private string m_commentBlock;
        /// <summary>
        /// Holds the whole QUERY: header line, which the getter writes back verbatim after the
        /// OPTIONS line.
        /// </summary>
        private string m_investigatorState;
        /// <summary>
        /// Marks the edits that make the getter rebuild the header. It is set by key events in the
        /// editor, by parameter row changes and by option changes, and cleared by the rebuild.
        /// </summary>
        private bool m_keyPress;
        /// <summary>
        /// Stays true while the setter runs, so check box changes made by ParseOptions neither mark
        /// an edit nor raise OptionChanged.
        /// </summary>
        private bool m_bypassCheck;
        private bool m_queryDocument;

        public IQQueryDesignerControl(IQQueryDesigner iqDesigner, IServiceProvider serviceProvider)
        {
            InitializeComponent();
            Dock = DockStyle.Fill;

            // Parsing happens here, and the editor's TextChanged then rescans the body for @names
            // before the constructor goes on.
            Query = iqDesigner.Command.CommandText;
            m_parmCollection = iqDesigner.Command.Parameters;
            
            //Set all out-of-the-box controls to black text.
			foreach(Control c in Controls)
			{
				c.ForeColor = Color.Black;
			}
        }

        public bool IsQueryDocument
        {
            get{return m_queryDocument;}
            // True makes the editor read-only and disables the parameter panel, the four option
            // boxes and Refresh.
            set
            {
                m_queryDocument = value;

                m_mdxEditControl.ReadOnly = m_queryDocument;
                m_parameterPanel.Enabled = !m_queryDocument;
                m_includeHierarchyNamesInFieldNames.Enabled = !m_queryDocument;
                m_includeIsTotalFlags.Enabled = !m_queryDocument;
                m_indentCaptions.Enabled = !m_queryDocument;
                m_pivotResults.Enabled = !m_queryDocument;
                m_refreshParms.Enabled = !m_queryDocument;
            }
        }

        public string Query
        {
            get
            {
                if (IsQueryDocument)
                    return m_commandText;
                else
                {
                    if (m_keyPress)
                    {
                        m_keyPress = false;
                        string fullCommandText = "/*\r\n";
                        for(int i=0; i<m_parameterPanel.Controls.Count; i++)
                        {
                            // The cast holds because the panel is only filled with
                            // IQParameterControl rows.
                            IQParameterControl parmControl = (IQParameterControl)m_parameterPanel.Controls[i];
                            fullCommandText += parmControl.ToString() + "\r\n";    
                        }

                        fullCommandText += "OPTIONS:" + m_includeHierarchyNamesInFieldNames.Checked.ToString() + "|" + m_includeIsTotalFlags.Checked.ToString() + "|" + m_indentCaptions.Checked.ToString()
                            + "|" + m_pivotResults.Checked.ToString() + "\r\n";
                        if (m_investigatorState != null)
                            fullCommandText += m_investigatorState + "\r\n";
                        fullCommandText += " */\r\n";

                        fullCommandText += m_mdxEditControl.Text;
                        m_commandText = fullCommandText;
                        return fullCommandText;
                    }
                    else
                        return m_commandText;
                }
            }
            set
            {
                // Raised before any check box is touched, so that parsing looks like no user
                // change.
                m_bypassCheck = true;

                m_commandText = value;

                if(m_commandText != null && m_commandText.IndexOf("QUERYDOCUMENT:")>0)
                {
                    //This is a query document so make the query read-only and disable the other controls.
                    IsQueryDocument = true;
                    if(m_commandText != null && m_commandText.Length >0)
                    {
                        int startPos = m_commandText.IndexOf("/*");
                        int endPos = m_commandText.IndexOf("*/");
                        if(startPos >= 0 && endPos >0)
                        {
                            //get rid of the old parameter collection since we will reload with new values.
                            m_parameterPanel.Controls.Clear();
            
                            //read each line of the header block
                            TextReader tr = new StringReader(m_commandText);
                            string line;
                            while((line = tr.ReadLine()) != null && (line = line.TrimStart().TrimEnd())!="*/")
                            {
                                if(line.ToUpper().StartsWith("PARAMETER:") == true)
                                {
                                    AddParameterControl(line);
                                }
                                else if(line.ToUpper().StartsWith("OPTIONS:") == true)
                                {
                                    ParseOptions(line);
                                }
                                else if(line.ToUpper().StartsWith("QUERY:") == true)
                                {
                                    m_investigatorState = line;
                                }
                            }

                            //skip past header block.
                            while(endPos+2<m_commandText.Length && " \r\n\t".IndexOf(m_commandText[endPos+2]) >=0 )
                                endPos++;
                            m_commentBlock = m_commandText.Substring(0,endPos);
                            // If nothing follows the header, the editor keeps the text it already
                            // held.
                            if(endPos+2 < m_commandText.Length)
                                m_mdxEditControl.Text = m_commandText.Substring(endPos+2);
                        }
                        else
                        {
                            // Without a header the whole text becomes the body, and the existing
                            // rows are left in place until the rescan.
                            m_mdxEditControl.Text = m_commandText;
                        }
                        m_bypassCheck = false;
                    }
                }
                else
                {
                    if(m_commandText != null && m_commandText.Length >0)
                    {
                        int startPos = m_commandText.IndexOf("/*");
                        int endPos = m_commandText.IndexOf("*/");
                        // Same parsing as the QUERYDOCUMENT branch above, applied to an editable
                        // query.
                        if(startPos >= 0 && endPos >0)
                        {
                            //get rid of the old parameter collection since we will reload with new values.
                            m_parameterPanel.Controls.Clear();
            
                            //read each line of the header block
                            TextReader tr = new StringReader(m_commandText);
                            string line;
                            while((line = tr.ReadLine()) != null && (line = line.TrimStart().TrimEnd())!="*/")
                            {
                                if(line.ToUpper().StartsWith("PARAMETER:") == true)
                                {
                                    AddParameterControl(line);
                                }
                                else if(line.ToUpper().StartsWith("OPTIONS:") == true)
                                {
                                    ParseOptions(line);
                                }
                                else if(line.ToUpper().StartsWith("QUERY:") == true)
                                {
                                    m_investigatorState = line;
                                }
                            }

                            //skip past header block.
                            while(endPos+2<m_commandText.Length && " \r\n\t".IndexOf(m_commandText[endPos+2]) >=0 )
                                endPos++;
                            m_commentBlock = m_commandText.Substring(0,endPos);
                            if(endPos+2 < m_commandText.Length)
                                m_mdxEditControl.Text = m_commandText.Substring(endPos+2);
                        }
                        else
                        {
                            m_mdxEditControl.Text = m_commandText;
                        }
                        m_bypassCheck = false;
                    }
                }
            }
        }

        /// <summary>
        /// Example: "OPTIONS:True|False|True|True" splits on ':' and '|' into five parts, and parts
        /// 1 to 4 set hierarchy names, IsTotal flags, indent and pivot. Text other than True or
        /// False makes Boolean.Parse throw.
        /// </summary>
        private void ParseOptions(string options)
        {
            string[] opts = options.Split(':','|');
            if(opts.Length>1)
                this.m_includeHierarchyNamesInFieldNames.Checked = Boolean.Parse(opts[1]);
            if(opts.Length > 2)
                this.m_includeIsTotalFlags.Checked = Boolean.Parse(opts[2]);
            if(opts.Length > 3)
                this.m_indentCaptions.Checked = Boolean.Parse(opts[3]);
            if(opts.Length > 4)
                this.m_pivotResults.Checked = Boolean.Parse(opts[4]);
            else
                m_pivotResults.Checked = true;
        }

        private void AddParameterControl(string parameter)
        {
            string[] parms = parameter.Split(':');
            //Rejoin any stray colons that were used as a part of the parameter value.
            if(parms.Length > 3)
            {
                for(int i=3; i<parms.Length; i++)
                    parms[2] = parms[2] + ":" + parms[i];
            }

            IQParameterControl pc = null;
            if (parms.Length == 2)
            {
                pc = new IQParameterControl(parms[1], null);
            }
            else if (parms.Length > 2)
            {
                pc = new IQParameterControl(parms[1], parms[2]);
            }
            if (pc != null)
            {
                m_parameterPanel.Controls.Add(pc);
                pc.Change += new System.EventHandler(ParameterControlChange);
                // Rows are stacked by their order in the panel, each one row height below the one
                // before.
                pc.Location = new Point(0, (m_parameterPanel.Controls.Count - 1) * (pc.Height));
            }
        }

        private void ParameterControlChange(object sender, EventArgs args)
        {
            // Only marks the query for a rebuild; it does not raise OptionChanged.
            m_keyPress = true;
        }

        public IDataParameterCollection Parameters
        {
            get{return m_parmCollection;}
            set{m_parmCollection = value;}
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
        }

        private void m_mdxEditControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Only key events mark an edit, so body text assigned by the Query setter does not
            // force a rebuild.
            m_keyPress = true;
        }

        private void m_mdxEditControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            m_keyPress = true;
        }

        /// <summary>
        /// Runs for the Refresh button and for every change of the editor text.
        /// </summary>
        private void m_refreshParms_Click(object sender, EventArgs e)
        {
            int pos = 0;
            ArrayList argsList = new ArrayList();
            ArrayList valsList = new ArrayList();
            // Each match collects '@' plus the letters, digits and underscores after it. Names are
            // lower-cased and each one is kept once, so "@Year ... @YEAR" yields the single
            // "@year".
            while((pos = m_mdxEditControl.Text.IndexOf("@", pos))>0)
            {
                //Got a potential parameter.
                string parm = "@";
                pos++;
                while(pos < m_mdxEditControl.Text.Length && "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789_".IndexOf(m_mdxEditControl.Text[pos])>=0 )
                {
                    parm += m_mdxEditControl.Text[pos];
                    pos++;
                }

                //Add new parameter to the arraylist if it is not already there.
                if(!argsList.Contains(parm.ToLower()))
                {
                    argsList.Add(parm.ToLower());
                    // An empty value stays when no old row had this name, and the new row shows
                    // red.
                    valsList.Add("");   //To be overwritten in subsequent lines IF there were previous values.
                }
            }
            
            
            //Check to see if the parameters specified in the query are same as what is specified. If the same then dont do anything.
            bool sameAsBefore = true;
            for(int i=0; i<argsList.Count; i++)
            {
                //see if it exists in the parameter collection.
                bool found = false;
                for(int j=0; j<m_parameterPanel.Controls.Count; j++)
                {
                    IQParameterControl ipc = (IQParameterControl)m_parameterPanel.Controls[j];
                    if(ipc.ParameterName.ToLower() == (string)argsList[i])
                    {
                        found = true;
                    }
                }
                
                if(!found)
                    sameAsBefore = false;
            }
            // The rows are kept as they are only when every scanned name matches a row
            // case-insensitively and the counts are equal.
            if(m_parameterPanel.Controls.Count != argsList.Count)
                sameAsBefore = false;
            if(sameAsBefore)
                return;
            
            //Capture any old values in the parameter controls.
            for(int i=0; i<m_parameterPanel.Controls.Count; i++)
            {
                IQParameterControl pc = (IQParameterControl)m_parameterPanel.Controls[i];
                if(pc.ParameterValue != null)
                {
                    // Old values are matched by lower-cased name, so a renamed parameter loses its
                    // value.
                    int valPos = argsList.IndexOf(pc.ParameterName.ToLower());
                    if(valPos>=0)
                    {
                        valsList[valPos]=pc.ParameterValue;
                    }
                }
            }

            //Get rid of the old parameters
            for (int i = 0; i < m_parameterPanel.Controls.Count; i++)
            {
                ((IQParameterControl)m_parameterPanel.Controls[i]).Change -= new System.EventHandler(ParameterControlChange);
            }
            m_parameterPanel.Controls.Clear();

            //Add the new list of parameters with any values from the old parameter collection
            for(int i=0; i<argsList.Count; i++)
            {
                // New rows follow the order in which the names first appear in the text, with
                // lower-cased names.
                IQParameterControl pc = new IQParameterControl((string)argsList[i], (string)valsList[i] );
                m_parameterPanel.Controls.Add(pc);
                pc.Change +=new System.EventHandler(ParameterControlChange);
                pc.Location = new Point(0, i * (pc.Height));
            }
        }

        private void OnOptionChanged(object sender, EventArgs e)
        {
            // Changes made while the Query setter parses options are ignored.
            if (m_bypassCheck)
                return;
            //Force the next Query get operation not to be able to use a cached value.
            m_keyPress = true;
            if (OptionChanged != null)
                OptionChanged(this, EventArgs.Empty);
        }

        private void m_mdxEditControl_TextChanged(object sender, EventArgs e)
        {
            // Passes a null sender, which the refresh never reads, so the rows follow the body as
            // it is typed or assigned.
            m_refreshParms_Click(null, EventArgs.Empty);
        }
    }
}
