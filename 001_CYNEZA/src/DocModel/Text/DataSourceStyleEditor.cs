/*
 * A property-grid drop-down editor that lists the names of the SqlOleDb data sources in the edited
 * element's document. EditValue shows a list box through the editor service. Picking an item
 * closes the drop-down through ValueChanged, and the picked name becomes the new value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;

namespace CYNEZA.DocModel.Text
{
	public class DataSourceStyleEditor : UITypeEditor
	{
		/// <summary>
		/// Kept in a field so that ValueChanged can close the drop-down EditValue opened.
		/// </summary>
		private IWindowsFormsEditorService m_edSvc;

		public DataSourceStyleEditor()
		{
		}
	
		public override object EditValue(ITypeDescriptorContext context,
			IServiceProvider provider, object value)
		{
			if ((context != null) && (context.Instance != null) && (provider != null))
			{
				m_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (m_edSvc != null)
				{
					DocElement element;
					ListBox listBox;
					int i;
					IDataSource ds;

					element = (DocElement)context.Instance;
					// Only Active and ParameterDriven documents that already have a ReportId may
					// choose a source; otherwise the editor throws an exception.
					if ((element.Section.Document.DocumentType != DocumentType.Active) && (element.Section.Document.DocumentType != DocumentType.ParameterDriven))
					{
						throw new Exception("Only valid for Active and Parameterised document types!");
					}
					else if (element.Section.Document.ReportId == Guid.Empty)
					{
						throw new Exception("You must save the document to the report library before you can allocate a datasource!");
					} 
					else
					{
						listBox = new ListBox();
						listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
						listBox.SelectedIndexChanged += new EventHandler(ValueChanged);
						for (i = 0; i < element.Section.Document.DataSources.Count; i ++)
						{
							ds = element.Section.Document.DataSources.GetByIndex(i);
							if (ds.SourceType == DataSourceType.SqlOleDb)
							{
								listBox.Items.Add(ds.Name);
							}

						}
						// Blocks until the drop-down closes; with no selection the original value
						// is returned.
						m_edSvc.DropDownControl(listBox);
						if (listBox.SelectedItem != null)
						{
							value = listBox.SelectedItem;
						}
					}
				}
			}

			return value;
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without an instance the base style is used, so no drop-down is offered.
			if ((context != null) && (context.Instance != null))
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle (context);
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
