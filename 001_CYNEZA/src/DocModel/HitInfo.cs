namespace CYNEZA.DocModel
{
	/// <summary>
	/// What Section.HitTest found under a point: the element, and for body elements the paint
	/// info of the page slice that holds it.
	/// </summary>
	public class HitInfo
	{
		private DocElement m_element;
		private PaintInfo m_paintInfo;

		public HitInfo()
		{
		}

		public DocElement Element
		{
			get {return m_element;}
			set {m_element = value;}
		}

		public PaintInfo PaintInfo
		{
			get {return m_paintInfo;}
			set {m_paintInfo = value;}
		}
	}
}
