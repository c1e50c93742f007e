/*
 * A dialog that edits the values of a SortedList in place. The constructor adds one
 * SetBuilderParameterControl per entry to a panel. The Close handler writes each control's value
 * back into the same list under its parameter name, then closes. The caller's list is changed
 * directly, and the form has no cancel button.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.UI
{
	public class SetBuilderParametersDialog : System.Windows.Forms.Form
	{
		private System.Collections.SortedList m_parameters;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel m_valuePanel;
		private DevComponents.DotNetBar.ButtonX m_btnClose;

		public SetBuilderParametersDialog( SortedList parameters )
		{
			InitializeComponent();
			SetUICulture();

			m_parameters = parameters;

			for ( int i = 0; i < parameters.Count; i ++ )
			{
				// Both key and value are cast to string, so any other type of entry throws
				// InvalidCastException here.
				SetBuilderParameterControl control 
					= new SetBuilderParameterControl( (string)m_parameters.GetKey(i), (string)m_parameters.GetByIndex(i) );
				control.Dock = DockStyle.Top;
				m_valuePanel.Controls.Add( control );

			}
		}

		private void SetUICulture()
		{
			m_btnClose.Text = NLS.GetString( 178 );
			Text = NLS.GetString( 363 );
		}

		private void m_btnClose_Click(object sender, System.EventArgs e)
		{
			for ( int i = 0; i < m_valuePanel.Controls.Count; i ++ )
			{
				// The cast assumes the panel holds only the controls added by the constructor.
				SetBuilderParameterControl control = (SetBuilderParameterControl)m_valuePanel.Controls[i];
				// The indexer replaces the value of an existing key, or adds a new entry if the
				// name isn't already in the list.
				m_parameters[control.ParameterName] = control.ParameterValue;
			}
			Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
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
            this.m_btnClose = new DevComponents.DotNetBar.ButtonX();
            this.m_valuePanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // m_btnClose
            this.m_btnClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_btnClose.Location = new System.Drawing.Point(331, 127);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(75, 23);
            this.m_btnClose.TabIndex = 0;
            this.m_btnClose.Text = "Close";
            this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
            // m_valuePanel
            this.m_valuePanel.BackColor = System.Drawing.SystemColors.Window;
            this.m_valuePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_valuePanel.Location = new System.Drawing.Point(6, 9);
            this.m_valuePanel.Name = "m_valuePanel";
            this.m_valuePanel.Size = new System.Drawing.Size(400, 112);
            this.m_valuePanel.TabIndex = 1;
            // SetBuilderParametersDialog
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(414, 156);
            this.ControlBox = false;
            this.Controls.Add(this.m_valuePanel);
            this.Controls.Add(this.m_btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SetBuilderParametersDialog";
            this.ShowInTaskbar = false;
            this.Text = "Parameter Values";
            this.ResumeLayout(false);

		}
		#endregion
	}
}
