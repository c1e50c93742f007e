using CYNEZA.DocModel;
using System.ComponentModel;

namespace CYNEZA.DocModel.DocTable
{
	/// <summary>
	/// Layout table for headers and footers; it hides the page-flow properties below from the
	/// property grid while keeping the base behaviour.
	/// </summary>
	public class HFLayoutTable : LayoutTable
	{
		public HFLayoutTable(Section section)
			: base(section)
		{
		}

		public HFLayoutTable(Section section, int columnCount, int rowCount)
			: base(section, columnCount, rowCount)
		{
		}

		/// <summary>
		/// Indicates that a page break should be thrown after the element. 
		/// </summary>
		[Category ("Behaviour")]
		[Description ("Indicates that a page break should be thrown after the element.")]
		[Browsable (false)]
		public override bool PageBreakAfter
		{
			get
			{
				return base.PageBreakAfter;
			}
			set
			{
				base.PageBreakAfter = value;
			}
		}

		/// <summary>
		/// Indicates whether the object will split over multiple 
		/// pages or be forced to stay on one page. 
		/// </summary>
		[Category ("Behaviour")]
		[Description ("Indicates whether the object will split over multiple pages or be forced to stay on one page.")]
		[Browsable (false)]
		public override bool AllowSplitRegion
		{
			get
			{
				return base.AllowSplitRegion;
			}
			set
			{
				base.AllowSplitRegion = value;
			}
		}

	}
}
