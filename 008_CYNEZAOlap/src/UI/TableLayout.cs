/*
 * Stores eight row and column spacing values, each defaulting to 0, and copies them onto a
 * DocTable. The class also exposes one static LayoutCollection shared by the whole process.
 */
using CYNEZA.DocModel;
using CYNEZA.DocModel.DocTable;

namespace CYNEZA.Olap.UI
{
	public class TableLayout
	{
		/// <summary>
		/// This collection is static, so every caller sees the same set of layouts.
		/// </summary>
		static private LayoutCollection	m_layouts = new LayoutCollection();
		static public LayoutCollection Layouts { get { return m_layouts; }}
		
		private float m_spaceAfterTitlesRow = 0f;
		private float m_spaceBetweenDetailRow = 0f;
		private float m_spaceBeforeTotalsRow = 0f;
		private float m_spaceAfterTotalsRow = 0f;
		private float m_spaceBeforeTotalsColumn = 0f;
		private float m_spaceAfterTotalsColumn = 0f;
		private float m_spaceAfterTitlesColumn = 0f;
		private float m_spaceBetweenDetailColumns = 0f;

		public float SpaceAfterTitlesRow { get { return m_spaceAfterTitlesRow; } set { m_spaceAfterTitlesRow = value; } }
		public float SpaceBetweenDetailRow { get { return m_spaceBetweenDetailRow; } set { m_spaceBetweenDetailRow = value; } }
		public float SpaceBeforeTotalsRow { get { return m_spaceBeforeTotalsRow; } set { m_spaceBeforeTotalsRow = value; } }
		public float SpaceAfterTotalsRow { get { return m_spaceAfterTotalsRow; } set { m_spaceAfterTotalsRow = value; } }
		public float SpaceBeforeTotalsColumn { get { return m_spaceBeforeTotalsColumn; } set { m_spaceBeforeTotalsColumn = value; } }
		public float SpaceAfterTotalsColumn { get { return m_spaceAfterTotalsColumn; } set { m_spaceAfterTotalsColumn = value; } }
		public float SpaceAfterTitlesColumn { get { return m_spaceAfterTitlesColumn; } set { m_spaceAfterTitlesColumn = value; } }
		public float SpaceBetweenDetailColumns { get { return m_spaceBetweenDetailColumns; } set { m_spaceBetweenDetailColumns = value; } }

		/// <summary>
		/// Maps the names one to one: the Titles values go to the table's Labels spacings, and the
		/// Totals values go to its LevelChange spacings. Every property is overwritten, so a layout
		/// left at its defaults sets all eight spacings to 0.
		/// </summary>
		public void Apply(CYNEZA.DocModel.DocTable.DocTable table)
		{
			table.SpaceAfterLabelsRows = this.SpaceAfterTitlesRow;
			table.SpaceBetweenDetailRows = this.SpaceBetweenDetailRow;
			// These assignments do not depend on each other, so the before/after order in which
			// they are listed has no effect.
			table.SpaceAfterLevelChangeRows = this.SpaceAfterTotalsRow;
			table.SpaceBeforeLevelChangeRows = this.SpaceBeforeTotalsRow;
			table.SpaceAfterLabelsColumns = this.SpaceAfterTitlesColumn;
			table.SpaceBetweenDetailColumns = this.SpaceBetweenDetailColumns;
			table.SpaceBeforeLevelChangeColumns = this.SpaceBeforeTotalsColumn;
			table.SpaceAfterLevelChangeColumns = this.SpaceAfterTotalsColumn;
		}


	}
}
