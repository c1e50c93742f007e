namespace CYNEZA.Olap.Tools
{
	// Named ids of the Investigator's string table (NLS), one holder per group of callers. The
	// numbers are not in the code: each name has a free id of its own.

	/// <summary>Ids of the connection dialog (ConnectionDialog).</summary>
	public class NLSStrings
	{
		public const int Provider = 701;
		public const int SelectNewConnectionType = 702;
		public const int Cancel = 703;
		public const int ExistingConnection = 704;
		public const int NewConnection = 705;
		public const int Name = 706;
		public const int Catalog = 707;
		public const int Database = 708;
		public const int ConnectionString = 709;
		public const int Edit = 710;
		public const int Remove = 711;
		public const int OK = 712;
		public const int ConnectionDialogTitle = 713;
		public const int UnableToContactUrl = 714;
		public const int Information = 715;
		public const int UnableToContactRS = 716;
		public const int Error = 717;
	}

	/// <summary>Ids of the member search window (DimensionFastFind2).</summary>
	public class NLSStringIndex
	{
		public const int Cancel = 731;
		public const int Search = 732;
		public const int OK = 733;
		public const int FilterOptions = 734;
		public const int MoreSortOptions = 735;
		public const int SortDescending = 736;
		public const int SortAscending = 737;
		public const int ClearFilter = 738;
		public const int VisualTotals = 739;
		public const int AllowMultipleSelections = 740;
		public const int Parameterized = 741;
		public const int SetInitialValues = 742;
		public const int SetFilter = 743;
		public const int SelectActiveValue = 744;
		public const int SelectMembers = 745;
		public const int Apply = 746;
	}

	/// <summary>Ids of the cube selection dialog (SelectCubeDialog).</summary>
	public class NLSIndex
	{
		public const int CaptionKey = 761;
		public const int CubeNameKey = 762;
		public const int TypeKey = 763;
		public const int DescriptionKey = 764;
		public const int LastModifiedKey = 765;
		public const int acFullNameKey = 766;
		public const int CancelKey = 767;
		public const int OKKey = 768;
		public const int lblCatalogKey = 769;
		public const int DialogCubeSelectionTitleKey = 770;
	}

	/// <summary>Ids of the connection string dialog (ConnectionStringDialog), cast to int by the caller.</summary>
	public enum NLSMessageId
	{
		ConnectionStringEntry = 781,
		OKButton = 782,
		CancelButton = 783,
		TestConnectionButton = 784,
		ConnectionStringDialogCaption = 785
	}

	/// <summary>Ids of the axis settings panel (AxisSettingsPanel).</summary>
	public class NLSID
	{
		public const int tip_filterYourData = 791;
	}
}
