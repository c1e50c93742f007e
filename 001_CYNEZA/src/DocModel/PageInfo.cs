/*
 * Represents one output page of a section. It owns a collection of paint items and forwards
 * painting, selection painting and HTML rendering to each item in collection order.
 */
using System.Web.UI;
using System.Drawing;

namespace CYNEZA.DocModel
{
	public class PageInfo
	{
		Section m_section;
		PaintInfoCollection m_elements = new PaintInfoCollection();
		string m_caption;

		public PageInfo(Section section, string caption)
		{
			this.m_section = section ;
			this.m_caption = caption;
		}

		public string Caption
		{
			get { return this.m_caption; }
			set { this.m_caption = value; }
		}

		public int PageNo
		{
			// Not stored; the section is asked for this page's number on every read.
			get { return this.m_section.GetPageNo(this); }
		}

		public PaintInfoCollection PaintInfos
		{
			get { return m_elements; }
		}

		public void Paint(ScaledGraphics e, ref Rectangle displayRectangle)
		{
			// The same rectangle is passed by reference to each element in turn, so a change made
			// by one element is seen by the next.
			for (int i = 0; i < m_elements.Count; i++)
				m_elements.GetByIndex(i).Paint(e, ref displayRectangle);
		}

		public void PaintSelections(ScaledGraphics e)
		{
			for (int i = 0; i < m_elements.Count; i++)
				m_elements.GetByIndex(i).PaintSelection(e);
		}

		public void RenderHtml(HtmlTextWriter writer)
		{
			for (int i = 0; i < m_elements.Count; i++)
				m_elements.GetByIndex(i).RenderHtml (writer);
		}
	}
}
