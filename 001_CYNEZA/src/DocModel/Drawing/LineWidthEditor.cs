using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CYNEZA.DocModel.Drawing
{
	/// <summary>
	/// Property-grid drop-down for a float line width: a list of the usual widths, each drawn
	/// as a line of that width; picking one closes the list and returns it.
	/// </summary>
	public class LineWidthEditor : UITypeEditor
	{
		private static readonly float[] m_widths = new float[] {0.25f, 0.5f, 0.75f, 1f, 1.5f, 2.25f, 3f, 4.5f, 6f};
		private IWindowsFormsEditorService m_edSvc;

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if ((context != null) && (context.Instance != null) && (provider != null))
			{
				m_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (m_edSvc != null)
				{
					ListBox listBox = new ListBox();
					listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
					listBox.DrawMode = DrawMode.OwnerDrawFixed;
					listBox.ItemHeight = 16;
					listBox.DrawItem += new DrawItemEventHandler(DrawItem);
					foreach (float w in m_widths)
					{
						listBox.Items.Add(w);
					}
					if (value is float)
					{
						listBox.SelectedItem = (float)value;
					}
					listBox.SelectedIndexChanged += new EventHandler(ValueChanged);
					m_edSvc.DropDownControl(listBox);
					if (listBox.SelectedItem != null)
					{
						value = (float)listBox.SelectedItem;
					}
				}
			}
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if ((context != null) && (context.Instance != null))
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle(context);
		}

		private void DrawItem(object sender, DrawItemEventArgs e)
		{
			if (e.Index < 0) return;
			ListBox listBox = (ListBox)sender;
			float width = (float)listBox.Items[e.Index];
			e.DrawBackground();
			string text = width.ToString();
			SizeF size = e.Graphics.MeasureString(text, e.Font);
			using (Brush brush = new SolidBrush(e.ForeColor))
			{
				e.Graphics.DrawString(text, e.Font, brush, e.Bounds.Left + 2, e.Bounds.Top + (e.Bounds.Height - size.Height) / 2);
			}
			using (Pen pen = new Pen(e.ForeColor, width))
			{
				float y = e.Bounds.Top + e.Bounds.Height / 2f;
				e.Graphics.DrawLine(pen, e.Bounds.Left + 50, y, e.Bounds.Right - 4, y);
			}
		}

		private void ValueChanged(object sender, EventArgs e)
		{
			if (m_edSvc != null)
			{
				m_edSvc.CloseDropDown();
			}
		}
	}
}
