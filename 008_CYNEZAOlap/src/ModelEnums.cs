namespace CYNEZA.Olap
{
	/// <summary>
	/// How a member takes part in a hierarchy's selection. The names are saved with ToString and
	/// read back with Enum.Parse, so they must keep their spelling.
	/// </summary>
	public enum SelectionState
	{
		NotSelected,
		Selected,
		Children,
		PlusChildren,
		Descendants,
		PlusDescendants,
		Leaves,
		PlusLeaves,
		Siblings,
		LevelMembers,
		Advanced
	}

	/// <summary>
	/// Whether a selection adds members (Include) or takes them away (every other value ends up
	/// in the Except clause of SelectionList.GetMdx).
	/// </summary>
	public enum SelectionInclusion
	{
		Include,
		Exclude,
		Default,
		Descendants
	}

	/// <summary>
	/// The axis a SelectionAxis stands for. Both is used by the grid for a selection spanning rows
	/// and columns.
	/// </summary>
	public enum AxisOrientation
	{
		Column,
		Row,
		Slicer,
		Both
	}

	/// <summary>
	/// The life cycle of a calculated member or cell against its stored copy. Unknown is the default
	/// value, which CalculatedMember.CalculationMdx tells apart from the five real states.
	/// </summary>
	public enum ModificationState
	{
		Unknown,
		New,
		ExistingUnmodified,
		ExistingModified,
		Deleted,
		NewDeleted
	}

	/// <summary>
	/// The comparisons of an axis value filter.
	/// </summary>
	public enum ValueFilterTypeEnum
	{
		GT,
		GE,
		EQ,
		NE,
		LE,
		LT
	}

	/// <summary>
	/// Joins the comparisons of an axis value filter. ToString is written into the MDX, so the names
	/// are the MDX keywords.
	/// </summary>
	public enum ValueFilterAggregator
	{
		NONE,
		AND,
		OR
	}

	/// <summary>
	/// The range filters of an axis; each name is the MDX function it writes.
	/// </summary>
	public enum OlapFilterType
	{
		TopCount,
		TopPercent,
		TopSum,
		BottomCount,
		BottomPercent,
		BottomSum
	}

	/// <summary>
	/// The shared members of a calculated member and a cell calculation, as the calculation editors
	/// and the change events see them.
	/// </summary>
	public interface ICalculatedMemberUI
	{
		string UniqueName { get; }
		string Caption { get; set; }
		string Formula { get; set; }
		string CalculationMdx { get; }
		bool ErrorFlag { get; set; }
	}
}
