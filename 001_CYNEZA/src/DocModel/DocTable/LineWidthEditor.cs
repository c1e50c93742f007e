using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CYNEZA.DocModel.DocTable
{
	/// <summary>
	/// Property-grid drop-down that offers the usual pen widths for a float line width and
	/// returns the chosen one.
	/// </summary>
	public class LineWidthEditor : UITypeEditor
	{
		private static readonly float[] m_widths = new float[] { 0.5f, 1f, 1.5f, 2f, 3f, 4f, 6f };
		private IWindowsFormsEditorService m_edSvc;

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider != null)
			{
				m_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (m_edSvc != null)
				{
					ListBox listBox = new ListBox();
					listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
					foreach (float width in m_widths)
						listBox.Items.Add(width.ToString(CultureInfo.CurrentCulture));
					listBox.SelectedIndexChanged += new EventHandler(ValueChanged);
					m_edSvc.DropDownControl(listBox);
					if (listBox.SelectedIndex >= 0)
						value = m_widths[listBox.SelectedIndex];
				}
			}
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		private void ValueChanged(object sender, EventArgs e)
		{
			if (m_edSvc != null)
				m_edSvc.CloseDropDown();
		}
	}

	/// <summary>
	/// The width of a chart axis is picked like any line width.
	/// </summary>
	public class AxisWidthEditor : LineWidthEditor
	{
	}
}
