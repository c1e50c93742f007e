/*
 * A user control that shows a caption label beside an AttributeTextEntryBox. The constructor
 * builds the layout and then replaces the designer caption with a localized string followed by a
 * colon. FieldType, FieldLength and AllowNullValue pass straight through to the inner entry box,
 * so this control holds no copy of those settings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CYNEZA.Olap.Tools;

namespace CYNEZA.Olap.Modelling
{
	public class AttributeEntryControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private AttributeTextEntryBox m_attributeTextEntryBox;
		private System.Windows.Forms.Label m_lblAttributeName;

		public AttributeEntryControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// This must run after InitializeComponent because the label it writes is only created
			// there; calling it earlier would dereference a null field.
			SetUICulture();
		}

		private void SetUICulture()
		{
			this.m_lblAttributeName.Text = NLS.GetString( 431 ) + ":";
		}

		public string AttributeName
		{
			// Write-only, and it replaces the caption exactly as given, so unlike SetUICulture no
			// colon is appended.
			set { m_lblAttributeName.Text = value; }
		}

		public AttributeTextEntryBox.AttributeFieldType FieldType
		{
			get { return m_attributeTextEntryBox.FieldType; }
			set { m_attributeTextEntryBox.FieldType = value; }
		}

		public int FieldLength
		{
			// The designer starts this at -1 on the inner box; whatever is set here is stored only
			// there.
			get { return m_attributeTextEntryBox.FieldLength; }
			set { m_attributeTextEntryBox.FieldLength = value; }
		}

		public bool AllowNullValue
		{
			get { return m_attributeTextEntryBox.AllowNullValue; }
			set { m_attributeTextEntryBox.AllowNullValue = value; }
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_attributeTextEntryBox = new CYNEZA.Olap.Modelling.AttributeTextEntryBox();
			this.m_lblAttributeName = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// m_attributeTextEntryBox
			this.m_attributeTextEntryBox.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_attributeTextEntryBox.Border.BorderBottomWidth = 1;
			this.m_attributeTextEntryBox.Border.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemBorder;
			this.m_attributeTextEntryBox.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_attributeTextEntryBox.Border.BorderLeftColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemBorder;
			this.m_attributeTextEntryBox.Border.BorderLeftWidth = 1;
			this.m_attributeTextEntryBox.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_attributeTextEntryBox.Border.BorderRightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemBorder;
			this.m_attributeTextEntryBox.Border.BorderRightWidth = 1;
			this.m_attributeTextEntryBox.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.m_attributeTextEntryBox.Border.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemBorder;
			this.m_attributeTextEntryBox.Border.BorderTopWidth = 1;
			this.m_attributeTextEntryBox.FieldLength = -1;
			this.m_attributeTextEntryBox.FieldType = CYNEZA.Olap.Modelling.AttributeTextEntryBox.AttributeFieldType.String;
			this.m_attributeTextEntryBox.Location = new System.Drawing.Point(97, 3);
			this.m_attributeTextEntryBox.Name = "m_attributeTextEntryBox";
			this.m_attributeTextEntryBox.Size = new System.Drawing.Size(200, 20);
			this.m_attributeTextEntryBox.TabIndex = 0;
			// m_lblAttributeName
			this.m_lblAttributeName.AutoSize = true;
			this.m_lblAttributeName.Location = new System.Drawing.Point(3, 5);
			this.m_lblAttributeName.Name = "m_lblAttributeName";
			this.m_lblAttributeName.Size = new System.Drawing.Size(80, 13);
			this.m_lblAttributeName.TabIndex = 1;
			this.m_lblAttributeName.Text = "Attribute Name:";
			// AttributeEntryControl
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.m_lblAttributeName);
			this.Controls.Add(this.m_attributeTextEntryBox);
			this.Name = "AttributeEntryControl";
			this.Size = new System.Drawing.Size(300, 24);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
