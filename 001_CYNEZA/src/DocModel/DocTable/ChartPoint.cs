/*
 * Holds one chart point's placement (x offset, low and high y, available width) together with the
 * data value it stands for, all as settable properties.
 */
namespace CYNEZA.DocModel.DocTable
{
	public class ChartPoint
	{
		private float m_xOffset;
		private float m_yLow;
		private float m_yHigh;
		private float m_widthAvailable;
		private double m_pointValue;

		/// <summary>
		/// Values are stored as given; nothing checks that YLow is below YHigh or that the width is
		/// positive.
		/// </summary>
		public ChartPoint(float xOffset, float yLow, float yHigh, float widthAvailable, double pointValue)
		{
			this.m_xOffset = xOffset;
			this.m_yLow = yLow;
			this.m_yHigh = yHigh;
			this.m_widthAvailable = widthAvailable;
			this.m_pointValue = pointValue;
		}

		public float XOffset
		{
			get { return m_xOffset; }
			set { m_xOffset = value; }
		}

		public float YLow
		{
			get { return m_yLow; }
			set { m_yLow = value; }
		}

		public float YHigh
		{
			get { return m_yHigh; }
			set { m_yHigh = value; }
		}

		public float WidthAvailable
		{
			get { return m_widthAvailable; }
			set { m_widthAvailable = value; }
		}

		public double PointValue
		{
			get { return m_pointValue; }
			set { m_pointValue = value; }
		}

	}
}
