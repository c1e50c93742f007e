/*
 * A document element that wraps one IDataSet and takes its caption from it, or an empty caption
 * when none is set. Measure executes the dataset while the initialisation flag is on; assigning a
 * new dataset turns that flag on. Measure reports a fixed height of 1 and leaves the document's
 * modified flag as it found it. Save nests the dataset inside a "dataset" child of the base
 * element. Load reads that child back through the document, assigns it through the DataSet
 * property, and moves the dataset's load errors into the document's error list.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Xml;
using System.Web.UI;
using System.ComponentModel;
using CYNEZA.Common.Utils;
using CYNEZA.DocModel.DocTable;

namespace CYNEZA.DocModel
{
	public class GARDERIXChart : DocElement
	{
		private IDataSet m_dataset;
		/// <summary>
		/// Starts true and is set true again whenever a different dataset is assigned; Measure
		/// checks it before executing the dataset.
		/// </summary>
		private bool m_needInit = true;

		public GARDERIXChart(Section section) : base(section)
		{
		}

		public override string Caption
		{
			get { return m_dataset != null ? m_dataset.Caption : string.Empty;}
		}

		public override string Summary
		{
			get 
			{
				return "GARDERIXChart - Summary";
			}
		}

		public override void Measure(ScaledGraphics e, RectangleF bounds)
		{
			if (m_needInit)
			{
				InitFromDataSet();
			}

			// set every measure time, do not need to do measure again because height is generic
			// and the bounds are not important in this case.
			m_height = 1.0f;  
			// Creates the increment list on first use, then appends one increment of 1 to match
			// the height set above.
			if (HeightIncrements == null) 
				HeightIncrements = new ArrayList();
			HeightIncrements.Add((float)1);
		
		}

		private void InitFromDataSet()
		{
			// The modified flag is saved here and restored afterwards whatever Execute does to it,
			// even when Execute throws, since the exception is caught and only logged; with no
			// dataset assigned, the failing call is caught the same way.
			bool modified = Section.Document.IsModified;
			try 
			{
				m_dataset.Execute();
			}
			catch (Exception ex)
			{
				Logger.LogError(ex, CYNEZALogLevel.LogSilent);
			}
			Section.Document.IsModified = modified;
		}

		public override void RenderHtml(System.Web.UI.HtmlTextWriter writer, int lowIncrementRow, int highIncrementRow)
		{ 
            throw new Exception("The method or operation is not implemented.");
		}

		[Browsable(false)]
		public IDataSet DataSet
		{
            get { return m_dataset; }
            set {
            
				// A change is recorded only when no dataset is held or the new one is not Equal to
				// the current one; the element then needs initialising and the document is marked
				// modified, while assigning an equal dataset does nothing.
				if (m_dataset == null) 
				{
					m_dataset = value;
					m_needInit=true;
					Section.Document.IsModified=true;
				}
				else if (!(m_dataset.Equals(value))) 
				{
					m_dataset = value;
					m_needInit=true;
					Section.Document.IsModified=true;
				}

			}
		}

        public override XmlElement Save(XmlElement parent)
        {
            XmlElement elemThis = base.Save(parent);

            if (m_dataset != null)
            {
                // The dataset writes itself inside a "dataset" child element, which Load looks for
                // by that name.
                XmlElement elemDataSet = parent.OwnerDocument.CreateElement("dataset");
                elemThis.InsertAfter(elemDataSet, elemThis.LastChild);
                m_dataset.Save(elemDataSet);
            }
            return elemThis;
        }

		public override void Load(System.Xml.XmlElement parent, string version, bool allowMessageBox)
		{
			try 
			{
				base.Load(parent, version, allowMessageBox);

				IDataSet ids;
				foreach ( XmlElement element in parent.ChildNodes )
				{
					switch (element.Name)
					{
						case "dataset":
							ids = null;
							// A failed load is logged and leaves ids null, and that null is still
							// assigned through DataSet.
							try 
							{
								ids = Section.Document.LoadDataSet(element, version, allowMessageBox);
							}
							catch(Exception ex)
							{
								Logger.LogError(ex, CYNEZALogLevel.LogSilent);
							}

							DataSet = ids;
							// Errors collected while loading the dataset are copied to the
							// document's error list and then cleared from the dataset.
							if(ids != null && ids.ErrorCollection.Count > 0)
							{
						   
								for(int i = 0; i < ids.ErrorCollection.Count; i++)
									Section.Document.ErrorCollection.Add(ids.ErrorCollection[i]);
						   
								ids.ErrorCollection.Clear();
							}
							
						
							break;
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure outside the dataset load is logged and passed on to the caller.
				Logger.LogError(ex, CYNEZALogLevel.LogSilent);
				throw ex;
			}
		}

	}
}
