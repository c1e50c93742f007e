using System.Drawing.Printing;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// The hard margins of the printer, in hundredths of an inch: the part of the paper the
	/// printer cannot print on, by which the page's graphics origin is shifted.
	/// </summary>
	public class PrinterBounds
	{
		private float m_hardMarginLeft;
		private float m_hardMarginTop;

		public PrinterBounds(PrintPageEventArgs e)
		{
			m_hardMarginLeft = e.PageSettings.HardMarginX;
			m_hardMarginTop = e.PageSettings.HardMarginY;
		}

		public float HardMarginLeft
		{
			get {return m_hardMarginLeft;}
		}

		public float HardMarginTop
		{
			get {return m_hardMarginTop;}
		}
	}
}
