/*
 * Lays out one filter row side by side: an attribute list, a comparison box, a value text box and
 * an and/or box. No items or event handlers are attached here.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CYNEZA.Olap.UI.Filters
{
	/// <summary>
	/// Summary description for AttributeFilterControl.
	/// </summary>
	public class AttributeFilterControl : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// DropDownList style, so the attribute must be picked from the list; the other two combos
		/// keep the default style, which also allows typed text.
		/// </summary>
		private DevComponents.DotNetBar.Controls.ComboBoxEx m_attributeCombo;
		private DevComponents.DotNetBar.Controls.ComboBoxEx m_comparisonCombo;
		private DevComponents.DotNetBar.Controls.TextBoxX m_tbValue;
		private DevComponents.DotNetBar.Controls.ComboBoxEx m_andOrCombo;

		public AttributeFilterControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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
					components.Dispose();
				}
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
			this.m_attributeCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.m_comparisonCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.m_tbValue = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.m_andOrCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.SuspendLayout();
			// 
			// m_attributeCombo
			// 
			this.m_attributeCombo.DisplayMember = "Text";
			this.m_attributeCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_attributeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_attributeCombo.FormattingEnabled = true;
			this.m_attributeCombo.Location = new System.Drawing.Point(21, 4);
			this.m_attributeCombo.Name = "m_attributeCombo";
			this.m_attributeCombo.Size = new System.Drawing.Size(167, 21);
			this.m_attributeCombo.TabIndex = 0;
			// 
			// m_comparisonCombo
			// 
			this.m_comparisonCombo.DisplayMember = "Text";
			this.m_comparisonCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_comparisonCombo.FormattingEnabled = true;
			this.m_comparisonCombo.Location = new System.Drawing.Point(194, 4);
			this.m_comparisonCombo.Name = "m_comparisonCombo";
			this.m_comparisonCombo.Size = new System.Drawing.Size(128, 21);
			this.m_comparisonCombo.TabIndex = 1;
			// 
			// m_tbValue
			// 
			this.m_tbValue.Border.Class = "TextBoxBorder";
			this.m_tbValue.Location = new System.Drawing.Point(328, 5);
			this.m_tbValue.Name = "m_tbValue";
			this.m_tbValue.Size = new System.Drawing.Size(120, 20);
			this.m_tbValue.TabIndex = 2;
			// 
			// m_andOrCombo
			// 
			this.m_andOrCombo.DisplayMember = "Text";
			this.m_andOrCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_andOrCombo.FormattingEnabled = true;
			this.m_andOrCombo.Location = new System.Drawing.Point(454, 5);
			this.m_andOrCombo.Name = "m_andOrCombo";
			this.m_andOrCombo.Size = new System.Drawing.Size(49, 21);
			this.m_andOrCombo.TabIndex = 3;
			// 
			// AttributeFilterControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_andOrCombo);
			this.Controls.Add(this.m_tbValue);
			this.Controls.Add(this.m_comparisonCombo);
			this.Controls.Add(this.m_attributeCombo);
			this.Name = "AttributeFilterControl";
			this.Size = new System.Drawing.Size(513, 29);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
