namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// Drag data for one measure: the measures dimension it belongs to, its unique name and its
	/// caption. Axis panels, the axis controls and the cell matrix accept it as a drop.
	/// </summary>
	internal class DragMeasure
	{
		private SelectionTree m_measureDimension;
		private string m_measureUniqueName;
		private string m_caption;

		internal DragMeasure(SelectionTree measureDimension, string measureUniqueName, string caption)
		{
			m_measureDimension = measureDimension;
			m_measureUniqueName = measureUniqueName;
			m_caption = caption;
		}

		internal SelectionTree MeasureDimension
		{
			get
			{
				return m_measureDimension;
			}
		}

		internal string MeasureUniqueName
		{
			get
			{
				return m_measureUniqueName;
			}
		}

		internal string Caption
		{
			get
			{
				return m_caption;
			}
		}
	}
}
