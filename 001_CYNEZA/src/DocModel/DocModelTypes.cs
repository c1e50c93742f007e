namespace CYNEZA.DocModel {
	using System;
	using System.Xml;

	#region Enumerations

	/// <summary>
	/// Defines whether data can be entered in a control.
	/// </summary>
	public enum AllowDataEntry
	{
		/// <summary>
		/// Data cannot be entered in control.
		/// </summary>
		None,
		/// <summary>
		/// Control is a document mode entry field, not a database entry field.
		/// </summary>
		Document,
		/// <summary>
		/// Control is a database data entry field.
		/// </summary>
		Data
	}

	public enum BorderStyle	
	{
		None,
		Solid,
		Double
	}

	/// <summary>
	/// Specifies the type of the data source
	/// </summary>
	public enum DataSourceType 
	{
		/// <summary>
		/// Unknown is the first member, so it is the value of any DataSourceType left unset.
		/// </summary>
		Unknown,
		MicrosoftAnalysisServices,
		AnalysisServices2000,
		ApplixTM1,
		HyperionEssbase,
		Simba,
		DigitalAspects,
		SAP,
		SAS,
		SqlOleDb,
		SqlClient,
		OleDb,
		OleDbOlapInternal,
		Microsoft_OLAP_Tabular,
		MSOlapLocalCubeAsWebSBSProvider,
		ClientCube,
		ClarityGlassBox,
		Excel97,
		Mdb,
		Xml,
		cynezaXmlFile,
		CYNEZA_MDX,
		Iq,
		userDefined
	}

	public enum DocElementOrientation { Vertical, Horizontal }

	/// <summary>
	/// <para>Specifies the level of access control in operation for a DocModelApplication.</para>
	/// <para>Note: This option affects all documents opened within an application.</para>
	/// </summary>
	public enum DocumentAccessControl
	{
		/// <summary>
		/// No logging of document access is performed.
		/// </summary>
		None,
		/// <summary>
		/// User, rights and network information is logged when opening a document.
		/// </summary>
		Log
	}

	/// <summary>
	/// <para>Specifies the level of change control for a document.</para>
	/// </summary>
	public enum DocumentChangeControl
	{
		None,
		ServerOnly,
		Strict
	}

	/// <summary>
	/// <para>Specifies the sub type of a document.</para>
	/// </summary>
	public enum DocumentType
	{
        /// <summary>
        /// Default active document
        /// </summary>
        Active,
		/// <summary>
		/// Snap document
		/// </summary>
        Snapshot,
        /// <summary>
        /// Template document
        /// </summary>
        Template,
        /// <summary>
        /// Document that is populated by passing parameter requests via the cell Key property
        /// </summary>
        ParameterDriven,
        Query
	}

	/// <summary>
	/// Specifies the type of versioning control for document.
	/// </summary>
	public enum DocumentVersionControl
	{
		None,
		Enabled
	}

	public enum FontEffect
	{
		Regular,
		Superscript,
		Subscript
	}

	public enum HTMLTableLayout
	{
		Fixed,
		Auto
	}

	public enum HandleParameterMode
	{
		TaskPane,
		SearchDialog,
		Reload
	}

	/// <summary>
	///Describes the result of a HitTest
	/// </summary>
	public enum HitTestInfo 
	{
		Hit,
		NotHit
	}

	public enum HorizontalAlign 
	{
		Left,
		Center,
		Right,
		Justify,
		NotSet
	}

	/// <summary>
	/// Defines the paper sizes that are supported by the Snap 
	/// </summary>
	public enum PaperSizes
	{
        /// <summary>
        /// Each size has an explicit number. Keep these fixed, because stored or cast values depend
        /// on them, not on declaration order.
        /// </summary>
        US10x11 = 0, US11x15 = 1, A1 = 2, A2 = 3, A3 = 4, A4 = 5, A5 = 6, B4 = 7, B5 = 8, C5 = 9, DL = 10,
        USEnvelope = 11, USExecutive = 12, USFolio = 13, USLedger = 14, USLegal = 15, USLetter = 16, USMonarch = 17,
    }

	public enum PaperOrientation { Portrait, Landscape }

    /// <summary>
    /// ReparseText is zero, so a default-initialised RedrawRequest asks for a reparse rather than
    /// None.
    /// </summary>
    public enum RedrawRequest
    {
        ReparseText = 0,
        None = 1
    }

	public enum TextLocate { Higher, Lower, Hit }

	public enum UnitOfMeasure { Inch, Millimeter, Percent, None }

	public enum VerticalAlign { Top, Bottom, Middle, NotSet }

	#endregion

	/// <summary>
	/// A data source must also save and load itself as XML through IDocSerialize.
	/// </summary>
	public interface IDataSource : IDocSerialize
	{
		string			Name								{ get; set; }
		void			Close();
		System.Windows.Forms.DialogResult ShowDialog();
		string			GetInfo(string request, params object[] parms);
		bool			SetInfo(string request, params object[] parms);
		DataSourceType	SourceType							{ get; }
		bool			IsServerDataSource					{ get; }
	}

	public interface IDocSerialize
	{
		XmlElement	Save(XmlElement parent);
		/// <summary>
		/// Load receives the saved version string so the implementation can tell which format the
		/// XML was written in. allowMessageBox says whether loading may show a dialog.
		/// </summary>
		void		Load(XmlElement parent, string version, bool allowMessageBox);
	}

	public interface IScaleableViewer
	{
		float ScaleFactor { get; set; }
	}

	/// <summary>
	/// This is a value type, so assigning a SnapInfo copies every field, and changes to the copy do
	/// not reach the original.
	/// </summary>
	public struct SnapInfo
	{
		public float Snap;
		public int RefOrdinal;
		public int SnapOrdinal;
		public bool PageBreak;
		public bool SnappedOut;
		public string Caption;
	}
}
