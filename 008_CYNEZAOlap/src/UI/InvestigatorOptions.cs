using System;

namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// Singleton class to manage loading/saving of application settings 
	/// using a registry key.
	/// </summary>
	public class InvestigatorOptions
	{
		#region Constructors ...

		private static InvestigatorOptions m_instance = null;
		private Microsoft.Win32.RegistryKey	m_key = null;
		private string m_investigatorRegistryKeyLocation = null;
		private string m_licenseRegistryKeyLocation = null;

		private string m_customerName = "";
		private string m_licenseKey = "";
		private string m_id = "";
		private string m_elraliaServerUrl = null;
		private System.Drawing.Font m_spreadsheetLabelFont = new System.Drawing.Font("Calibri", 11);
		private System.Drawing.Font m_axisLabelFont = new System.Drawing.Font("Calibri", 11, System.Drawing.FontStyle.Bold);
		private System.Drawing.Font m_cellFont = new System.Drawing.Font("Calibri", 11);
		/// <summary>
		/// Format: paper|orientation|left|right|top|bottom margins.
		/// </summary>
		private string m_paperInfo = "A4|Portrait|25.4|25.4|25.4|25.4";
		private string m_defaultFormat = null;
		private int m_gridColumnWidth = 120;
		private int m_labelMaxWidth = 300;
		private int m_treeExpandWarningThreshold = 1000;
		private string m_templatePath = "";
		private string m_themePath = "";
		private string m_culture = "";
		private bool m_nonEmpty = false;
		private bool m_distinct = true;
		private bool m_hierarchize = false;
		private bool m_postHierarchize = true;
		private bool m_expandAttributeHierarchyOnAdd = false;
		private bool m_addCalculatedMembers = true;
		private bool m_showFilterBar = true;
		private bool m_showRowColumnBars = false;
		private bool m_showMdxMode = false;
		private bool m_autoExecute = true;
		private bool m_showModelingOptions = false;
		private bool m_showDiagnostics = false;
		/// <summary>
		/// Comma-separated toolbar layout string, stored and restored verbatim.
		/// </summary>
		private string m_qatLayout = "0,m_buttonUndo,m_buttonRedo";
		private int m_windowWidth = 930;
		private int m_windowHeight = 700;
		private string m_supportService = null;
		private string m_supportEmail = null;
		private CYNEZA.Common.Utils.SupportLogging m_logOptions = CYNEZA.Common.Utils.SupportLogging.SendNotify;
		private string m_functionSpecificationsPath = null;
		private string m_mdxAliasPath = null;
		private System.Collections.ArrayList m_recentFiles = new System.Collections.ArrayList(); 
	    private System.Collections.ArrayList m_locales = new System.Collections.ArrayList(); 
		private System.Collections.ArrayList m_reportServers = new System.Collections.ArrayList();
		private System.Collections.ArrayList m_connectionStrings = new System.Collections.ArrayList();
		private string m_iniPath = null;
		private System.Collections.Generic.SortedList<string, IniEntry> m_iniEntries;

		/// <summary>
		/// Settings are read from elralia.ini beside the executable when it exists. Otherwise
		/// nothing is loaded here, and registry loading waits until InvestigatorRegistryKeyLocation
		/// is set.
		/// </summary>
		private InvestigatorOptions()
		{
			string assemblyLocation = System.Windows.Forms.Application.ExecutablePath;
			// Keeps the trailing backslash, so the file name can be appended directly.
			assemblyLocation = assemblyLocation.Substring(0, assemblyLocation.LastIndexOf("\\") +1);
			m_iniPath = assemblyLocation + "elralia.ini";
			if (System.IO.File.Exists(m_iniPath))
			{
				LoadIni(m_iniPath);
			}
			else if (Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\12.0\Common", false) == null)
			{
				m_spreadsheetLabelFont = new System.Drawing.Font("Verdana", 10F);
				m_axisLabelFont = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold);
				m_cellFont = new System.Drawing.Font("Verdana", 10F);
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public string InvestigatorRegistryKeyLocation
		{
			get
			{
				return m_investigatorRegistryKeyLocation;
			}
			set
			{
				m_investigatorRegistryKeyLocation = value;
				// Each backslash-separated part is opened writable under HKEY_CURRENT_USER, or
				// created if absent. m_key ends on the deepest key. Setting the location triggers
				// an immediate LoadRegistry, which overwrites fields loaded earlier, including any
				// read from the ini file.
				if(m_investigatorRegistryKeyLocation != null)
				{
					string[] adr = m_investigatorRegistryKeyLocation.Split(new char[]{'\\'});
					m_key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(adr[0],true);
					if(m_key == null)
					{
						m_key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(adr[0]);
					}
					for(int i = 1; i < adr.Length; i++)
					{
						if(m_key.OpenSubKey(adr[i], true) == null)
						{
							m_key = m_key.CreateSubKey(adr[i]);
						}
						else
						{
							m_key = m_key.OpenSubKey(adr[i], true);
						}
					}
					LoadRegistry();
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string LicenseRegistryKeyLocation
		{
			get
			{
				return m_licenseRegistryKeyLocation;
			}
			set
			{
				m_licenseRegistryKeyLocation = value;
				// Reads licence values from HKEY_LOCAL_MACHINE read-only. Missing values come back
				// null, which CustomerName and LicenseKey map to "". With no key at all, ID
				// becomes today's encoded date.
				if(m_licenseRegistryKeyLocation != null)
				{
					Microsoft.Win32.RegistryKey keyLicense = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(m_licenseRegistryKeyLocation);
					if(keyLicense != null)
					{
						m_customerName = (string)keyLicense.GetValue("CustomerName");
						m_licenseKey = (string)keyLicense.GetValue("LicenseKey");
						m_id = (string)keyLicense.GetValue("ID");
					}
					else
					{
						m_id = CYNEZA.License.Key.EncodeDate(DateTime.Today);
					}
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string CustomerName
		{
			get
			{
				if(m_customerName == null)
				{
					return "";
				}
				return m_customerName;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string LicenseKey
		{
			get
			{
				if(m_licenseKey == null)
				{
					return "";
				}
				return m_licenseKey;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public string ID
		{
			get
			{
				return m_id;
			}
		}


		/// <summary>
		/// Gets the singleton instance of the InvestigatorOptions and creates it if neccesary.
		/// </summary>
		/// <returns>InvestigatorOptions</returns>
		public static InvestigatorOptions GetInstance()
		{
			// Lazy creation with no locking. Two threads calling this at the same time could each
			// construct an instance.
			if(m_instance == null)
			{
				m_instance = new InvestigatorOptions();
			}
			return m_instance;
		}
		#endregion


		[System.ComponentModel.Browsable(false)]
		public Microsoft.Win32.RegistryKey RegistryKey
		{
			get
			{
				return m_key;
			}
		}


		[System.ComponentModel.Category("Support")]
		[System.ComponentModel.Description("URL for the product support service")]
		public string SupportService
		{
			get
			{
				return m_supportService;
			}
			set
			{
				m_supportService = value;
			}
		}


		[System.ComponentModel.Category("Support")]
		[System.ComponentModel.Description("Email which should be used for support responses")]
		public string SupportEmail
		{
			get
			{
				return m_supportEmail;
			}
			set
			{
				m_supportEmail = value;
			}
		}


		/// <summary>
		/// Gets or sets the logging options.
		/// </summary>
		[System.ComponentModel.Description("Logging options")]
		[System.ComponentModel.Category("Support")]
		public CYNEZA.Common.Utils.SupportLogging LogOptions
		{
			get
			{
				return m_logOptions;
			}
			set
			{
				m_logOptions = value;
			}
		}


		/// <summary>
		/// Gets or Sets a Boolean value determining whether a query should
		/// be automatically queried upon changes to the query definition.
		/// </summary>
		[System.ComponentModel.Description("Automatically execute the query each time a change is made to the query definition.")]
		[System.ComponentModel.Category("Query")]
		public bool AutoExecute
		{
			get
			{
				return m_autoExecute;
			}
			set
			{
				m_autoExecute = value;
			}
		}


		/// <summary>
		/// Gets or Sets an integer representing the column
		/// width in the grid interface.
		/// </summary>
		[System.ComponentModel.Category("Grid")]
		[System.ComponentModel.Description("Sets the width of the columns in the grid.")]
		public int ColumnWidth
		{
			get
			{
				return m_gridColumnWidth;
			}
			set
			{
				m_gridColumnWidth = value;
			}
		}

		/// <summary>
		/// Gets or Sets an integer representing the maximum allowable column width (when autosizing
		/// labels) in the grid interface.
		/// </summary>
		[System.ComponentModel.Category("Grid")]
		[System.ComponentModel.Description("Sets the maximum width of the row labels in the grid (minimum 150px, maximum 500px, zero will calculate size automatically)")]
		[System.ComponentModel.Browsable(true)]
		public int MaximumLabelWidth
		{
			get
			{
				return m_labelMaxWidth;
			}
			set
			{
				// Accepts 0 or 150 to 500. For example, 149 and 501 throw, and 0 is allowed.
				// LoadRegistry and LoadIni assign the field directly, so stored values bypass this
				// range.
				if(value < 0 || (value > 0 && (value < 150 || value > 500)))
				{
					throw new System.ArgumentException("The value must be zero or between 150 and 500");
				}
				else
				{
					m_labelMaxWidth = value;
				}
			}
		}


		/// <summary>
		/// Gets or Sets the font to be used when rendering row and column axis labels.
		/// </summary>
		[System.ComponentModel.Category("Grid")]
		[System.ComponentModel.Description("Sets the font to be used for axis labels within the grid.")]
		public System.Drawing.Font AxisLabelFont
		{
			get
			{
				return m_axisLabelFont;
			}
			set
			{
				m_axisLabelFont = value;
			}
		}


		/// <summary>
		/// Gets or Sets the font to be used when rendering spreadsheet labels.
		/// </summary>
		[System.ComponentModel.Category("Grid")]
		[System.ComponentModel.Description("Sets the font to be used for spreadsheet labels within the grid.")]
		public System.Drawing.Font SpreadsheetLabelFont
		{
			get
			{
				return m_spreadsheetLabelFont;
			}
			set
			{
				m_spreadsheetLabelFont = value;
			}
		}


		/// <summary>
		/// Gets or Sets the font to be used when rendering data cells.
		/// </summary>
		[System.ComponentModel.Category("Grid")]
		[System.ComponentModel.Description("Sets the font to be used for data cells within the grid.")]
		public System.Drawing.Font CellFont
		{
			get
			{
				return m_cellFont;
			}
			set
			{
				m_cellFont = value;
			}
		}


		/// <summary>
		/// Gets or Sets the default format string to be used when grid cells to be rendered.
		/// </summary>
		[System.ComponentModel.Category("Grid")]
		[System.ComponentModel.Description("Sets the default format to be used for data cells within the grid. Only set this attribute if the data source does not provide formatted values.")]
		public string DefaultFormat
		{
			get
			{
				return m_defaultFormat;
			}
			set
			{
				m_defaultFormat = value;
			}
		}


		/// <summary>
		/// Determines whether the filter bar should be displayed in the
		/// grid user interface. True == show else false.
		/// </summary>
		[System.ComponentModel.Description("Indicates whether the filter bar should be displayed in the grid window.")]
		[System.ComponentModel.Category("Grid")]
		public bool ShowFilterBar
		{
			get
			{
				return m_showFilterBar;
			}
			set
			{
				m_showFilterBar = value;
			}
		}

		/// <summary>
		/// Determines whether the row and column axis bars should be displayed in the
		/// grid user interface. True == show else false.
		/// </summary>
		[System.ComponentModel.Description("Indicates whether the row and column axis bars should be displayed in the grid window.")]
		[System.ComponentModel.Category("Grid")]
		public bool ShowRowColumnBars
		{
			get
			{
				return m_showRowColumnBars;
			}
			set
			{
				m_showRowColumnBars = value;
			}
		}


		[System.ComponentModel.Browsable(false)]
		public string QatLayout
		{
			get
			{
				return m_qatLayout;
			}
			set
			{
				m_qatLayout = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int WindowWidth
		{
			get
			{
				return m_windowWidth;
			}
			set
			{
				m_windowWidth = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int WindowHeight
		{
			get
			{
				return m_windowHeight;
			}
			set
			{
				m_windowHeight = value;
			}
		}


		/// <summary>
		/// Determines whether the MDX Mode option in the grid user interface 
		/// toolstrip menu should be displayed. True == show else false.
		/// </summary>
		[System.ComponentModel.Description("Indicates whether the mdx mode option should be displayed in the grid window.")]
		[System.ComponentModel.Category("Advanced")]
		public bool ShowMdxMode
		{
			get
			{
				return m_showMdxMode;
			}
			set
			{
				m_showMdxMode = value;
			}
		}


		/// <summary>
		/// Gets or Sets the location of a custom MDX function specification xml file.
		/// </summary>
		/// <value>A string containing the path to the file.</value>
		[System.ComponentModel.Category("Advanced")]
		[System.ComponentModel.Description("Location of a custom function specifications xml file.")]
		public string FunctionSpecificationsPath
		{
			get
			{
				return m_functionSpecificationsPath;
			}
			set
			{
				m_functionSpecificationsPath = value;
			}
		}


		/// <summary>
		/// Gets or Sets the location of a custom MDX Alias xml file.
		/// </summary>
		/// <value>A string containing the path to the file.</value>
		[System.ComponentModel.Category("Advanced")]
		[System.ComponentModel.Description("Location of a custom MDX Alias xml file.")]
		public string MdxAliasPath
		{
			get
			{
				return m_mdxAliasPath;
			}
			set
			{
				m_mdxAliasPath = value;
			}
		}


		/// <summary>
		/// Gets or Sets the expected number of rows/columns in an axis which will cause a warning to 
		/// be issued before the query is run (because the result could be large and slow).
		/// </summary>
		[System.ComponentModel.Description("If the expected number of rows/columns exceeds this value a warning will be issued to the user before the query is run.")]
		[System.ComponentModel.Category("Grid")]
		public int GridExpandWarningThreshold
		{
			get
			{
				// This is not stored on this object. It reads and writes a shared static on
				// OlapGridAxisControl, and neither Save nor the loaders persist it.
				return OlapGridAxisControl.ExpandWarningThreshold;
			}
			set
			{
				OlapGridAxisControl.ExpandWarningThreshold = value;
			}
		}


		/// <summary>
		/// Gets or sets the threshold for number of expect children in a given field control. If exceeded 
		/// offer a warning to the user that the choosing the immediately 
		/// expanded fields list may be slow/painful prefer the search upon users consent.
		/// </summary>
		[System.ComponentModel.Category("Fields")]
		[System.ComponentModel.Description("If the expected number of children associated with a field exceeds this value  the user will be offered an alternate selection interface.")]
		public int TreeExpandWarningThreshold
		{
			get
			{
				return m_treeExpandWarningThreshold;
			}
			set
			{
				// Values below 1000 throw. The loaders write the field directly and skip this
				// check.
				if(value < 1000)
				{
					throw new System.Exception("For technical reasons this value must be >= 1000");
				}
				m_treeExpandWarningThreshold = value;
			}
		}


		/// <summary>
		/// Gets or Sets the Url for the Intelligence Server (format: http://servername/elraliaserver).
		/// </summary>
		[System.ComponentModel.Category("Publishing")]
		[System.ComponentModel.Description("Url which points to an instance of Elralia Server.")]
		public string ElraliaServerUrl
		{
			get
			{
				return m_elraliaServerUrl;
			}
			set
			{
				m_elraliaServerUrl = value;
				// An empty string is normalised to null, so callers see only null or a non-empty
				// URL.
				if(m_elraliaServerUrl == "" ) 
				{
					m_elraliaServerUrl = null;
				}

			}
		}


		/// <summary>
		/// Gets or Sets a Boolean value representing whether or not attribute hierarchies should be 
		/// expanded when they are added to the grid.
		/// </summary>
		[System.ComponentModel.Description("Determines whether attribute hierarchies should be expanded when they are added to the grid.")]
		[System.ComponentModel.Category("Misc")]
		public bool ExpandAttributeHierarchyOnAdd
		{
			get
			{
				return m_expandAttributeHierarchyOnAdd;
			}
			set
			{
				m_expandAttributeHierarchyOnAdd = value;
			}
		}



		/// <summary>
		/// Gets or Sets a Boolean value indicating whether empty rows/columns of data are suppressed.
		/// </summary>
		[System.ComponentModel.Description("Suppresses empty rows/columns of data.")]
		[System.ComponentModel.Category("Axis Defaults")]
		public bool NonEmpty
		{
			get
			{
				return m_nonEmpty;
			}
			set
			{
				m_nonEmpty = value;
			}
		}


		/// <summary>
		/// Gets or Sets a Boolean value indicating whether duplicate member values are suppressed.
		/// </summary>
		[System.ComponentModel.Description("Suppresses duplicate member values.")]
		[System.ComponentModel.Category("Axis Defaults")]
		public bool Distinct
		{
			get
			{
				return m_distinct;
			}
			set
			{
				m_distinct = value;
			}
		}


		/// <summary>
		/// Gets or sets a Boolean value indicating whether to sort members into standard hierarchy order.
		/// If set to false to preserve the order as returned by the underlying datasource.
		/// </summary>
		[System.ComponentModel.Description("Sorts members into hierarchy order.")]
		[System.ComponentModel.Category("Axis Defaults")]
		public bool Hierarchize
		{
			get
			{
				return m_hierarchize;
			}
			set
			{
				// Setting one true clears the other. Setting false leaves the other unchanged, so
				// both may be false but never both true.
				if(value)
				{
					m_postHierarchize = false;
				}
				m_hierarchize = value;
			}
		}


		/// <summary>
		/// Gets or sets a Boolean value indicating whether to sort members into 'post' hierarchy order.
		/// If set to false to preserve the order as returned by the underlying datasource.
		/// </summary>
		[System.ComponentModel.Category("Axis Defaults")]
		[System.ComponentModel.Description("Sorts members into 'post' hierarchy order (Totals will be displayed at the end of each data group).")]
		public bool PostHierarchize
		{
			get
			{
				return m_postHierarchize;
			}
			set
			{
				// Counterpart of Hierarchize: turning this on turns Hierarchize off.
				if(value)
				{
					m_hierarchize = false;
				}
				m_postHierarchize = value;
			}
		}


		/// <summary>
		/// Gets or Sets a Boolean value indicating whether to ensure that calculated members are
		/// returned on the axis.
		/// </summary>
		[System.ComponentModel.Category("Axis Defaults")]
		[System.ComponentModel.Description("Ensures that calculated members are returned in on the axis")]
		public bool AddCalculatedMembers
		{
			get
			{
				return m_addCalculatedMembers;
			}
			set
			{
				m_addCalculatedMembers = value;
			}
		}


		/// <summary>
		/// Gets or Sets a Boolean value indicating whether the interface for cube modifications (data entry
		/// and data modeling) should be displayed.
		/// </summary>
		[System.ComponentModel.Description("Shows/Hides the menu options used for data entry and data modeling.")]
		[System.ComponentModel.Category("Advanced")]
		public bool ShowModelingOptions
		{
			get
			{
				return m_showModelingOptions;
			}
			set
			{
				m_showModelingOptions = value;
			}
		}


		/// <summary>
		/// Gets or Sets a boolean value indicating whether to turn the diagnostics menu on or off.
		/// </summary>
		[System.ComponentModel.Category("Advanced")]
		[System.ComponentModel.Description("Shows/Hides the menu options used for diagnostics and problem solving. Note: This option is not saved when the current session closes.")]
		public bool ShowDiagnosticOptions
		{
			get
			{
				return m_showDiagnostics;
			}
			set
			{
				// This field is never written by SaveRegistry or SaveIni, so it always starts
				// false.
				m_showDiagnostics = value;
			}
		}


		/// <summary>
		/// Gets or Sets the location of the template xml file
		/// </summary>
		[System.ComponentModel.Description("Location of a template file which provides custom styles.")]
		[System.ComponentModel.Editor(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[System.ComponentModel.Category("Misc")]
		public string TemplatePath
		{
			get
			{
				return m_templatePath;
			}
			set
			{
				m_templatePath = value;
			}
		}

		/// <summary>
		/// Gets or Sets the culture used to display the user interface.
		/// </summary>
		[System.ComponentModel.Description("Overrides the language used to display in the user interface.")]
		[System.ComponentModel.Category("Misc")]
		public string UICulture
		{
			get
			{
				return m_culture;
			}
			set
			{
				m_culture = value;
			}
		}


		/// <summary>
		/// Gets or Sets the location of the custom theme image file.
		/// </summary>
		[System.ComponentModel.Description("Location of the custom theme image file.")]
		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Editor(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string ThemePath
		{
			get
			{
				return m_themePath;
			}
			set
			{
				m_themePath = value;
			}
		}


		/// <summary>
		/// Gets a System.Collections.ArrayList containing the recently opened analyses.
		/// This list should contain 0 - 6 RecentFile objects.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public System.Collections.ArrayList RecentFiles
		{
			get
			{
				return m_recentFiles;
			}
		}

		/// <summary>
		/// Gets a System.Collections.ArrayList containing the culture codes with associated currency
		/// format information to use. This enables a grid to be transformed for a different culture 
		/// currency.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public System.Collections.ArrayList Locales
		{
			get
			{
				return m_locales;
			}
		}

		/// <summary>
		/// Gets a System.Collections.ArrayList containing names of reportservers with a service
		/// end point of http://servername/reportserver.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public System.Collections.ArrayList ReportServers
		{
			get
			{
				return m_reportServers;
			}
		}


		[System.ComponentModel.Browsable(false)]
		public System.Collections.ArrayList ConnectionStrings
		{
			get
			{
				return m_connectionStrings;
			}
		}


		/// <summary>
		/// Gets or Sets the configuration information to use when
		/// attempting to print to a physical printer device.
		/// 
		/// Format: "paperName|portrait|marginLeft|marginRight|marginTop|marginBottom"
		/// </summary>
		[ System.ComponentModel.Browsable(false)]
		public string PaperInfo
		{
			get
			{
				return m_paperInfo;
			}
			set
			{
				m_paperInfo = value;
			}
		}


		private void LoadRegistry()
		{
			// Without a key location, m_key is null, so nothing can be read.
			if(m_investigatorRegistryKeyLocation == null)
			{
				return;
			}

			// Each setting overrides its field only when present and non-empty, so missing values
			// keep the field initialisers. A malformed boolean, integer or enum value throws here,
			// and this method has no catch.
			string clearTextAutoExecute = m_key.GetValue("AutoExecute", "").ToString();
			if(clearTextAutoExecute != "")
			{
				m_autoExecute = Boolean.Parse(clearTextAutoExecute);
			}

			string clearTextAxisLabelFont = m_key.GetValue("AxisLabelFont", "").ToString();
			if(clearTextAxisLabelFont != "")
			{
				m_axisLabelFont = DeSerializeFont(clearTextAxisLabelFont);
			}
		
			string clearTextSpreadsheetLabelFont = m_key.GetValue("SpreadsheetLabelFont", "").ToString();
			if(clearTextSpreadsheetLabelFont != "")
			{
				m_spreadsheetLabelFont = DeSerializeFont(clearTextSpreadsheetLabelFont);
			}
		
			string clearTextCellFont = m_key.GetValue("CellFont", "").ToString();
			if(clearTextCellFont != "")
			{
				m_cellFont = DeSerializeFont(clearTextCellFont);
			}		

			string clearTextPaperInfo = m_key.GetValue("PaperInfo", "").ToString();
			if(clearTextPaperInfo != "")
			{
				m_paperInfo = clearTextPaperInfo;
			}		

			// The "120" and "0" defaults apply only when the value is absent. For a missing
			// LabelMaxWidth, this means 0 replaces the field's initial 300.
			string clearTextColumnWidth = m_key.GetValue("ColumnWidth", "120").ToString();
			if(clearTextColumnWidth != "")
			{
				m_gridColumnWidth = int.Parse(clearTextColumnWidth);
			}		

			string clearTextLabelMaxWidth = m_key.GetValue("LabelMaxWidth", "0").ToString();
			if(clearTextLabelMaxWidth != "")
			{
				m_labelMaxWidth = int.Parse(clearTextLabelMaxWidth);
			}		

			string clearTextElraliaServerUrl = m_key.GetValue("ElraliaServerUrl", "").ToString();;
			if(clearTextElraliaServerUrl != "")
			{
				m_elraliaServerUrl = clearTextElraliaServerUrl;
			}

			string clearTextDefaultFormat = m_key.GetValue("DefaultFormat", "").ToString();
			if(clearTextDefaultFormat != "")
			{
				m_defaultFormat = clearTextDefaultFormat;
			}

			string clearTextShowModelingOptions = m_key.GetValue("ShowModelingOptions", "").ToString();
			if(clearTextShowModelingOptions != "")
			{
				m_showModelingOptions = Boolean.Parse(clearTextShowModelingOptions);
			}


			string clearTextNonEmpty = m_key.GetValue("NonEmpty", "").ToString();
			if(clearTextNonEmpty != "")
			{
				m_nonEmpty = Boolean.Parse(clearTextNonEmpty);
			}

			string clearTextExpandAttributeHierarchyOnAdd = m_key.GetValue("ExpandAttributeHierarchyOnAdd", "").ToString();
			if(clearTextExpandAttributeHierarchyOnAdd != "")
			{
				m_expandAttributeHierarchyOnAdd = Boolean.Parse(clearTextExpandAttributeHierarchyOnAdd);
			}

			string clearTextDistinct = m_key.GetValue("Distinct", "").ToString();
			if(clearTextDistinct != "")
			{
				m_distinct = Boolean.Parse(clearTextDistinct);
			}

			string clearTextHierarchize = m_key.GetValue("Hierarchize", "").ToString();
			if(clearTextHierarchize != "")
			{
				m_hierarchize = Boolean.Parse(clearTextHierarchize);
			}

			string clearTextPostHierarchize = m_key.GetValue("PostHierarchize", "").ToString();
			if(clearTextPostHierarchize != "")
			{
				m_postHierarchize = Boolean.Parse(clearTextPostHierarchize);
			}

			string clearTextAddCalculatedMembers = m_key.GetValue("AddCalculatedMembers", "").ToString();
			if(clearTextAddCalculatedMembers != "")
			{
				m_addCalculatedMembers = Boolean.Parse(clearTextAddCalculatedMembers);
			}

			string clearTextShowFilterBar = m_key.GetValue("ShowFilterBar", "").ToString();
			if(clearTextShowFilterBar != "")
			{
				m_showFilterBar = Boolean.Parse(clearTextShowFilterBar);
			}

			string clearTextShowRowColumnBars = m_key.GetValue("ShowRowColumnBars", "").ToString();
			if(clearTextShowRowColumnBars != "")
			{
				m_showRowColumnBars = Boolean.Parse(clearTextShowRowColumnBars);
			}

			string clearTextShowMdxMode = m_key.GetValue("ShowMdxMode", "").ToString();
			if(clearTextShowMdxMode != "")
			{
				m_showMdxMode = Boolean.Parse(clearTextShowMdxMode);
			}

			// Cross over check post overrules
			if(m_postHierarchize) m_hierarchize = false;
			if(m_hierarchize) m_postHierarchize = false;



			for(int i = 0; i < 6; i++)
			{
				RecentFile rfi;
				// Six numbered slots, 0 to 5, are read. A path is kept only when RecentFile
				// reports it exists, so missing files are dropped and later entries move up.
				string clearTextRecentFileInfo = m_key.GetValue("RecentFile" + i, "").ToString();
				if(clearTextRecentFileInfo != "")
				{
					rfi = new RecentFile(clearTextRecentFileInfo);
					if(rfi.Exists)
					{
						m_recentFiles.Add(rfi);
					}
				}
			}

			string clearTextTreeExpandWarningThreshold = m_key.GetValue("TreeExpandWarningThreshold", "").ToString();
			if(clearTextTreeExpandWarningThreshold != "")
			{
				m_treeExpandWarningThreshold = int.Parse(clearTextTreeExpandWarningThreshold);
			}	

			string clearTextTemplatePath = m_key.GetValue("TemplatePath", "").ToString();
			if(clearTextTemplatePath != "")
			{
				m_templatePath = clearTextTemplatePath;
			}

			string clearTextThemePath = m_key.GetValue("ThemePath", "").ToString();
			if(clearTextThemePath != "")
			{
				m_themePath = clearTextThemePath;
			}

			string clearTextUICulture = m_key.GetValue("UICulture", "").ToString();
			if(clearTextUICulture != "")
			{
				m_culture = clearTextUICulture;
			}

			// This default is used only when the value is absent. A stored "" is skipped, leaving
			// the field null.
			string clearTextSupportUrl = m_key.GetValue("SupportUrl","http://www.support-service.example/SupportService.asmx").ToString();
			if(clearTextSupportUrl != "")
			{
				m_supportService = clearTextSupportUrl;
			}

			string clearTextSupportEmail = m_key.GetValue("SupportEmail", "").ToString();
			if(clearTextSupportEmail != "")
			{
				m_supportEmail = clearTextSupportEmail;
			}

			string clearTextLogOptions = m_key.GetValue("LogOptions", "").ToString();
			if(clearTextLogOptions != "")
			{
				m_logOptions = (CYNEZA.Common.Utils.SupportLogging)Enum.Parse(typeof(CYNEZA.Common.Utils.SupportLogging), clearTextLogOptions);
			}

			string clearTextQatLayout = m_key.GetValue("QatLayout", "").ToString();
			if(clearTextQatLayout != "")
			{
				m_qatLayout = clearTextQatLayout;
			}

			string clearTextWindowWidth = m_key.GetValue("WindowWidth", "").ToString();
			if(clearTextWindowWidth != "")
			{
				m_windowWidth = int.Parse(clearTextWindowWidth);
			}

			string clearTextWindowHeight = m_key.GetValue("WindowHeight", "").ToString();
			if(clearTextWindowHeight != "")
			{
				m_windowHeight = int.Parse(clearTextWindowHeight);
			}

			string clearTextFunctionSpecificationsPath = m_key.GetValue("FunctionSpecificationsPath", "").ToString();
			if(clearTextFunctionSpecificationsPath != "")
			{
				m_functionSpecificationsPath = clearTextFunctionSpecificationsPath;
			}

			string clearTextMdxAliasPath = m_key.GetValue("MdxAliasPath", "").ToString();
			if(clearTextMdxAliasPath != "")
			{
				m_mdxAliasPath = clearTextMdxAliasPath;
			}

			LoadRegistryList(m_connectionStrings, "ConnectionString");
			LoadRegistryList(m_reportServers, "ReportServer");
			LoadRegistryList(m_locales, "Locale");
		}


		/// <summary>
		/// Any failure is logged and swallowed. Fields set before the failure keep their new
		/// values, and the rest keep their defaults.
		/// </summary>
		private void LoadIni(string iniPath)
		{
			try
			{
				// build up a cached version of the ini file contents (into a sorted list)
				m_iniEntries = new System.Collections.Generic.SortedList<string, IniEntry>();
				// The reader is closed only on the normal path. An exception while reading leaves
				// it to be collected.
				System.IO.StreamReader reader = new System.IO.StreamReader(iniPath);
				string section = null;
				string line = reader.ReadLine();
				while(line != null)
				{
					if(line.StartsWith("["))
					{
						// Only leading '[' and trailing ']' characters are stripped. Any other
						// text on the header line becomes part of the section name.
						section = line.TrimStart(new char[]{'['}).TrimEnd(new char[]{']'});
					}
					else 
					{
						int equalsPosition = line.IndexOf('=');
						// Greater than zero rather than not -1, so a line starting with '=' (an
						// empty key) is ignored along with comments and blank lines.
						if(equalsPosition > 0)
						{
							// its probably a key value pair
							string key = line.Substring(0, equalsPosition).Trim();
							string value = line.Substring(equalsPosition + 1).Trim();
							// Keys are lower-cased "section:key" strings, so lookups ignore case
							// in the file. Add throws ArgumentException on a repeated key. A
							// key=value line before any [section] leaves section null, so ToLower
							// throws. Either exception stops loading at that point, and the catch
							// below only logs it.
							m_iniEntries.Add(section.ToLower() + ":" + key.ToLower(), new IniEntry(section, key, value));
						}
					}
					line = reader.ReadLine();
				}
				reader.Close();

				// k, now select the values
				if(m_iniEntries.ContainsKey("license:customername"))
				{
					m_customerName = m_iniEntries["license:customername"].Value;
				}

				if(m_iniEntries.ContainsKey("license:licensekey"))
				{
					m_licenseKey = m_iniEntries["license:licensekey"].Value;
				}
			
				if(m_iniEntries.ContainsKey("license:id"))
				{
					m_id = m_iniEntries["license:id"].Value;
				}

				// A missing or empty ID falls back to today's encoded date, as in the licence
				// registry path.
				if(m_id == null || m_id == "")
				{
					m_id = CYNEZA.License.Key.EncodeDate(DateTime.Today);
				}


				if(m_iniEntries.ContainsKey("investigator:autoexecute"))
				{
					m_autoExecute = Boolean.Parse(m_iniEntries["investigator:autoexecute"].Value);
				}

				if(m_iniEntries.ContainsKey("investigator:axislabelfont"))
				{
					m_axisLabelFont = DeSerializeFont(m_iniEntries["investigator:axislabelfont"].Value);
				}
		
				if(m_iniEntries.ContainsKey("investigator:spreadsheetlabelfont"))
				{
					m_spreadsheetLabelFont = DeSerializeFont(m_iniEntries["investigator:spreadsheetlabelfont"].Value);
				}
		
				if(m_iniEntries.ContainsKey("investigator:cellfont"))
				{
					m_cellFont = DeSerializeFont(m_iniEntries["investigator:cellfont"].Value);
				}		

				if(m_iniEntries.ContainsKey("investigator:paperinfo"))
				{
					m_paperInfo = m_iniEntries["investigator:paperinfo"].Value;
				}		

				if(m_iniEntries.ContainsKey("investigator:columnwidth"))
				{
					m_gridColumnWidth = int.Parse(m_iniEntries["investigator:columnwidth"].Value);
				}		

				if(m_iniEntries.ContainsKey("investigator:labelmaxwidth"))
				{
					m_labelMaxWidth = int.Parse(m_iniEntries["investigator:labelmaxwidth"].Value);
				}		

				if(m_iniEntries.ContainsKey("investigator:elraliaserverurl"))
				{
					m_elraliaServerUrl = m_iniEntries["investigator:elraliaserverurl"].Value;
				}

				if(m_iniEntries.ContainsKey("investigator:defaultformat"))
				{
					m_defaultFormat = m_iniEntries["investigator:defaultformat"].Value;
				}

				if(m_iniEntries.ContainsKey("investigator:showmodelingoptions"))
				{
					m_showModelingOptions = Boolean.Parse(m_iniEntries["investigator:showmodelingoptions"].Value);
				}


				if(m_iniEntries.ContainsKey("investigator:nonempty"))
				{
					m_nonEmpty = Boolean.Parse(m_iniEntries["investigator:nonempty"].Value);
				}

				if(m_iniEntries.ContainsKey("investigator:expandattributehierarchyonadd"))
				{
					m_expandAttributeHierarchyOnAdd = Boolean.Parse(m_iniEntries["investigator:expandattributehierarchyonadd"].Value);
				}

				if(m_iniEntries.ContainsKey("investigator:distinct"))
				{
					m_distinct = Boolean.Parse(m_iniEntries["investigator:distinct"].Value);
				}

				if(m_iniEntries.ContainsKey("investigator:hierarchize"))
				{
					m_hierarchize = Boolean.Parse(m_iniEntries["investigator:hierarchize"].Value);
				}

				if(m_iniEntries.ContainsKey("investigator:posthierarchize"))
				{
					m_postHierarchize = Boolean.Parse(m_iniEntries["investigator:posthierarchize"].Value);
				}

				if(m_iniEntries.ContainsKey("investigator:addcalculatedmembers"))
				{
					m_addCalculatedMembers = Boolean.Parse(m_iniEntries["investigator:addcalculatedmembers"].Value);
				}

				if(m_iniEntries.ContainsKey("investigator:showfilterbar"))
				{
					m_showFilterBar = Boolean.Parse(m_iniEntries["investigator:showfilterbar"].Value);
				}

				if(m_iniEntries.ContainsKey("investigator:showrowcolumnbars"))
				{
					m_showRowColumnBars = Boolean.Parse(m_iniEntries["investigator:showrowcolumnbars"].Value);
				}

				if(m_iniEntries.ContainsKey("investigator:showmdxmode"))
				{
					m_showMdxMode = Boolean.Parse(m_iniEntries["investigator:showmdxmode"].Value);
				}

				// Cross over check post overrules
				if(m_postHierarchize) m_hierarchize = false;
				if(m_hierarchize) m_postHierarchize = false;

				for(int i = 0; i < 6; i++)
				{
					if(m_iniEntries.ContainsKey("investigator:recentfile" + i))
					{
						RecentFile rfi = new RecentFile(m_iniEntries["investigator:recentfile" + i].Value);
						if(rfi.Exists)
						{
							m_recentFiles.Add(rfi);
						}
					}
				}

				if(m_iniEntries.ContainsKey("investigator:treeexpandwarningthreshold"))
				{
					m_treeExpandWarningThreshold = int.Parse(m_iniEntries["investigator:treeexpandwarningthreshold"].Value);
				}	

				if(m_iniEntries.ContainsKey("investigator:templatepath"))
				{
					m_templatePath = m_iniEntries["investigator:templatepath"].Value;
				}

				if(m_iniEntries.ContainsKey("investigator:themepath"))
				{
					m_themePath = m_iniEntries["investigator:themepath"].Value;
				}

				if(m_iniEntries.ContainsKey("investigator:uiculture"))
				{
					m_culture = m_iniEntries["investigator:uiculture"].Value;
				}

				if(m_iniEntries.ContainsKey("investigator:supporturl"))
				{
					m_supportService = m_iniEntries["investigator:supporturl"].Value;
				}

				if(m_iniEntries.ContainsKey("investigator:supportemail"))
				{
					m_supportEmail = m_iniEntries["investigator:supportemail"].Value;
				}

				if(m_iniEntries.ContainsKey("investigator:logoptions"))
				{
					m_logOptions = (CYNEZA.Common.Utils.SupportLogging)Enum.Parse(typeof(CYNEZA.Common.Utils.SupportLogging), m_iniEntries["investigator:logoptions"].Value);
				}

				if(m_iniEntries.ContainsKey("investigator:qatlayout"))
				{
					m_qatLayout = m_iniEntries["investigator:qatlayout"].Value;
				}

				if(m_iniEntries.ContainsKey("investigator:windowwidth"))
				{
					m_windowWidth = int.Parse(m_iniEntries["investigator:windowwidth"].Value);
				}

				if(m_iniEntries.ContainsKey("investigator:windowheight"))
				{
					m_windowHeight = int.Parse(m_iniEntries["investigator:windowheight"].Value);
				}

				if(m_iniEntries.ContainsKey("investigator:functionspecificationspath"))
				{
					m_functionSpecificationsPath = m_iniEntries["investigator:functionspecificationspath"].Value;
				}
				if(m_iniEntries.ContainsKey("investigator:mdxaliaspath"))
				{
					m_mdxAliasPath = m_iniEntries["investigator:mdxaliaspath"].Value;
				}
				LoadIniList(m_connectionStrings, "ConnectionString");
				LoadIniList(m_reportServers, "ReportServer");
				LoadIniList(m_locales, "Locale");
			}
			catch(Exception ex)
			{
				CYNEZA.Common.Utils.Logger.LogError(ex, CYNEZA.Common.Utils.CYNEZALogLevel.Error);
			}
		}

		/// <summary>
		/// Loads a list of string from the registry, with the keys in the
		/// form of Key0, Key1, Key2 ect......
		/// </summary>
		/// <param name="list">an empty or pre-existing list</param>
		/// <param name="key">Key name to use in registry (Key will be appended with an integer from 0 -> n)</param>
		private void LoadRegistryList(System.Collections.ArrayList list, string key)
		{
			// Clearing first means repeated loads replace rather than append. Reading stops at the
			// first missing index or at any non-string value, since the as-string cast yields
			// null.
			list.Clear();
			int i = 0;
			// A value that exists but is not a string throws InvalidCastException here.
			string value = (string)m_key.GetValue(key + i);
			while(value != null)
			{
				list.Add(value);
				i++;
				value = (string)m_key.GetValue(key + i);
			}
		}


		/// <summary>
		/// Loads a list of string from the ini file, in the
		/// form of key0, key1, key2 ect......
		/// </summary>
		/// <param name="list">an empty or pre-existing list</param>
		/// <param name="key">Key name to use in the ini file (Key will be appended with an integer from 0 -> n)</param>
		private void LoadIniList(System.Collections.ArrayList list, string key)
		{
			// Reading stops at the first missing index, so Key0, Key1, Key3 yields only two items.
			// Unlike LoadRegistryList, this does not clear the list first, and it appends to
			// whatever the list already holds.
			for(int i = 0; m_iniEntries.ContainsKey("investigator:" + key.ToLower() + i.ToString()); i++)
			{
				list.Add(m_iniEntries["investigator:" + key.ToLower() + i.ToString()].Value);
			}
		}


		/// <summary>
		/// Saves a list of string to the registry,  with the keys in the
		/// form of Key0, Key1, Key2 ect ......
		/// Note: This also removes any remaining values (e.g. if you had 4
		/// reportserver entries and now there are only two you need to ensure
		/// the last two are removed)
		/// </summary>
		/// <param name="list">List to save</param>
		/// <param name="key">Key name to use in registry (Key will be appened with an integer from 0 -> n)</param>
		private void SaveRegistryList(System.Collections.ArrayList list, string key)
		{
			// Existing values are deleted from index 0 until the first gap, before the new list is
			// written. A list that shrinks from 4 to 2 therefore leaves no stale Key2 or Key3.
			// Values after a gap in numbering are not reached.
			int i = 0;
			string value = (string)m_key.GetValue(key + i);
			while(value != null)
			{
				m_key.DeleteValue(key + i);
				i++;
				value = (string)m_key.GetValue(key + i);
			}
			for(int x = 0; x < list.Count; x++)
			{
				m_key.SetValue(key + x, list[x]);
			}
		}


		/// <summary>
		/// Saves a list of string to the ini entries,  with the keys in the
		/// form of Key0, Key1, Key2 ect ......
		/// Note: This also removes any remaining values (e.g. if you had 4
		/// reportserver entries and now there are only two you need to ensure
		/// the last two are removed)
		/// </summary>
		/// <param name="list">List to save</param>
		/// <param name="key">Key name to use in the ini file (Key will be appened with an integer from 0 -> n)</param>
		private void SaveIniList(System.Collections.ArrayList list, string key)
		{
			// Entries are removed from 0 up to the first missing index, then re-added from the
			// list. Stopping at the first gap mirrors LoadIniList, which reads only up to the
			// first gap.
			for(int i = 0; m_iniEntries.ContainsKey("investigator:" + key.ToLower() + i.ToString()); i++)
			{
				m_iniEntries.Remove("investigator:" + key.ToLower() + i.ToString());
			}
			for(int x = 0; x < list.Count; x++)
			{
				// The section is always "Investigator", matching the "investigator:" prefix
				// LoadIniList looks up.
				m_iniEntries.Add("investigator:" + key.ToLower() + x, new IniEntry("Investigator", key + x, (string)list[x]));
			}
		}

		/// <summary>
		/// Saves the user options to the ini file if one exists, otherwise to the registry.
		/// </summary>
		public void Save()
		{
			// The ini file is re-checked at save time, not taken from how the options were loaded.
			// If the file appeared or vanished since start-up, the other store is written.
			if(m_iniPath != null && System.IO.File.Exists(m_iniPath))
			{
				SaveIni();
			}
			else
			{
				SaveRegistry();
			}
		}


		private void SaveRegistry()
		{
			// Without a key location, m_key is null, so nothing is saved to the registry.
			if(m_investigatorRegistryKeyLocation == null)
			{
				return;
			}
			m_key.SetValue("AutoExecute", m_autoExecute.ToString());
		
			string clearTextAxisLabelFont = SerializeFont(m_axisLabelFont);
			m_key.SetValue("AxisLabelFont", clearTextAxisLabelFont);

			string clearTextSpreadsheetLabelFont = SerializeFont(m_spreadsheetLabelFont);
			m_key.SetValue("SpreadsheetLabelFont", clearTextSpreadsheetLabelFont);

			string clearTextCellFont = SerializeFont(m_cellFont);
			m_key.SetValue("CellFont", clearTextCellFont);
		
			m_key.SetValue("ColumnWidth", m_gridColumnWidth.ToString());
		
			m_key.SetValue("LabelMaxWidth", m_labelMaxWidth.ToString());

			m_key.SetValue("PaperInfo", m_paperInfo);

			// Null and empty are both stored as "", which LoadRegistry skips, so the field keeps
			// its null default on reload.
			if(m_elraliaServerUrl == null || m_elraliaServerUrl.Length == 0)
			{
				m_key.SetValue("ElraliaServerUrl", "");
			}
			else
			{
				m_key.SetValue("ElraliaServerUrl", m_elraliaServerUrl);
			}

			if(m_defaultFormat == null || m_defaultFormat.Length == 0)
			{
				m_key.SetValue("DefaultFormat", "");
			}
			else
			{
				m_key.SetValue("DefaultFormat", m_defaultFormat);
			}

			m_key.SetValue("ShowModelingOptions", m_showModelingOptions.ToString());

			// All six slots are always written. Unused slots get "", which LoadRegistry skips, so
			// a shorter list clears the older entries.
			for(int i = 0; i < 6; i++)
			{
				string clearTextRecentFileInfo = "";
				if(i < m_recentFiles.Count)
				{
					clearTextRecentFileInfo = ((RecentFile)m_recentFiles[i]).FilePath;
				}
			
				m_key.SetValue("RecentFile" + i, clearTextRecentFileInfo);
			}

			m_key.SetValue("TreeExpandWarningThreshold", m_treeExpandWarningThreshold.ToString());

			m_key.SetValue("TemplatePath", m_templatePath);

			m_key.SetValue("ThemePath", m_themePath);
		
			m_key.SetValue("UICulture", m_culture);

			m_key.SetValue("NonEmpty", m_nonEmpty.ToString());

			m_key.SetValue("ExpandAttributeHierarchyOnAdd", m_expandAttributeHierarchyOnAdd.ToString());

			m_key.SetValue("Distinct", m_distinct.ToString());

			m_key.SetValue("Hierarchize", m_hierarchize.ToString());

			m_key.SetValue("PostHierarchize", m_postHierarchize.ToString());

			m_key.SetValue("AddCalculatedMembers", m_addCalculatedMembers.ToString());
		
			m_key.SetValue("ShowFilterBar", m_showFilterBar.ToString());
		
			m_key.SetValue("ShowRowColumnBars", m_showRowColumnBars.ToString());
		
			m_key.SetValue("ShowMdxMode", m_showMdxMode.ToString());

			// When null, the stored value is left untouched rather than cleared. On reload the
			// registry default shown in LoadRegistry is used if nothing is stored.
			if(m_supportService != null)
			{
				m_key.SetValue("SupportUrl", m_supportService);
			}

			if(m_supportEmail != null)
			{
				m_key.SetValue("SupportEmail", m_supportEmail);
			}

			m_key.SetValue("LogOptions", m_logOptions.ToString());

			m_key.SetValue("QatLayout", m_qatLayout);
			m_key.SetValue("WindowWidth", m_windowWidth.ToString());
			m_key.SetValue("WindowHeight", m_windowHeight.ToString());

			// An empty or null path is not written, and any previously stored path remains and is
			// reloaded next time.
			if(m_functionSpecificationsPath != null && m_functionSpecificationsPath.Length > 0)
			{
				m_key.SetValue("FunctionSpecificationsPath", m_functionSpecificationsPath);
			}
			
			if(m_mdxAliasPath != null && m_mdxAliasPath.Length > 0)
			{
				m_key.SetValue("MdxAliasPath", m_mdxAliasPath);
			}
			
			SaveRegistryList(m_connectionStrings, "ConnectionString");
			SaveRegistryList(m_reportServers, "ReportServer");
			SaveRegistryList(m_locales, "Locale");
		}


		private void SaveIni()
		{
			try
			{
				// delete the existing ini file (but keep as a backup)
				try
				{
					// The current ini is renamed to .bak before the rewrite. Any failure here is
					// swallowed, so the save continues even without a backup.
					if(System.IO.File.Exists(m_iniPath + ".bak"))
					{
						System.IO.File.Delete(m_iniPath + ".bak");
					}
					System.IO.File.Move(m_iniPath, m_iniPath + ".bak");
				}
				catch{} // failing backup is non critical

				// First save new values
				SetIniValue("License", "ID", CYNEZA.License.Key.EncodeDate(DateTime.Today));
				SetIniValue("Investigator", "AutoExecute", m_autoExecute);
				SetIniValue("Investigator", "AxisLabelFont", m_axisLabelFont);
				SetIniValue("Investigator", "SpreadsheetLabelFont", m_spreadsheetLabelFont);
				SetIniValue("Investigator", "CellFont", m_cellFont);
				SetIniValue("Investigator", "PaperInfo", m_paperInfo);		
				SetIniValue("Investigator", "ColumnWidth", this.m_gridColumnWidth);		
				SetIniValue("Investigator", "LabelMaxWidth", this.m_labelMaxWidth);		
				SetIniValue("Investigator", "ElraliaServerUrl", m_elraliaServerUrl);
				SetIniValue("Investigator", "DefaultFormat", m_defaultFormat);
				SetIniValue("Investigator", "ShowModelingOptions", m_showModelingOptions);
				SetIniValue("Investigator", "NonEmpty", m_nonEmpty);
				SetIniValue("Investigator", "ExpandAttributeHierarchyOnAdd", m_expandAttributeHierarchyOnAdd);
				SetIniValue("Investigator", "Distinct", m_distinct);
				SetIniValue("Investigator", "Hierarchize", m_hierarchize);
				SetIniValue("Investigator", "PostHierarchize", m_postHierarchize);
				SetIniValue("Investigator", "AddCalculatedMembers", m_addCalculatedMembers);
				SetIniValue("Investigator", "ShowFilterBar", m_showFilterBar);
				SetIniValue("Investigator", "ShowRowColumnBars", m_showRowColumnBars);
				SetIniValue("Investigator", "ShowMdxMode", m_showMdxMode);
				// Only existing recent files are written. Entries beyond the current count that
				// are already in the cache stay as they were loaded.
				for(int i = 0; i < 6; i++)
				{
					string clearTextRecentFileInfo = "";
					if(i < m_recentFiles.Count)
					{
						clearTextRecentFileInfo = ((RecentFile)m_recentFiles[i]).FilePath;
						SetIniValue("Investigator", "RecentFile" + i, clearTextRecentFileInfo);
					}
				}
				SetIniValue("Investigator", "TreeExpandWarningThreshold", this.m_treeExpandWarningThreshold);
				SetIniValue("Investigator", "TemplatePath", m_templatePath);
				SetIniValue("Investigator", "ThemePath", m_themePath);
				SetIniValue("Investigator", "UICulture", m_culture);
				SetIniValue("Investigator", "SupportUrl", m_supportService);
				SetIniValue("Investigator", "SupportEmail", m_supportEmail);
				SetIniValue("Investigator", "LogOptions", m_logOptions);
				SetIniValue("Investigator", "QatLayout", m_qatLayout);
				SetIniValue("Investigator", "WindowWidth", m_windowWidth);
				SetIniValue("Investigator", "WindowHeight", m_windowHeight);
				if(m_functionSpecificationsPath != null && m_functionSpecificationsPath.Length > 0)
				{
					SetIniValue("Investigator", "FunctionSpecificationsPath", m_functionSpecificationsPath);
				}
				if(m_mdxAliasPath != null && m_mdxAliasPath.Length > 0)
				{
					SetIniValue("Investigator", "MdxAliasPath", m_mdxAliasPath);
				}
				SaveIniList(m_connectionStrings, "ConnectionString");
				SaveIniList(m_reportServers, "ReportServer");
				SaveIniList(m_locales, "Locale");

				// Save the file back to disc
				System.IO.StreamWriter writer = new System.IO.StreamWriter(m_iniPath);
				string currentSection = null;
				for(int i = 0; i < m_iniEntries.Count; i++)
				{
					// The entries are sorted by their "section:key" string, so all keys of one
					// section are adjacent. That lets a header be written only when the section
					// changes. For example, "investigator:..." sorts before "license:...", so the
					// Investigator section is written first.
					if(i == 0 || m_iniEntries.Values[i].Section != currentSection)
					{
						currentSection = m_iniEntries.Values[i].Section;
						writer.WriteLine("[" + currentSection + "]");
					}
					writer.WriteLine(m_iniEntries.Values[i].Key + "=" + m_iniEntries.Values[i].Value);
				}
				writer.Flush();
				writer.Close();
			}
			catch(Exception ex)
			{
				// The error is logged only if the user answers Yes. Otherwise the exception is
				// dropped after the warning.
				if(System.Windows.Forms.MessageBox.Show("The application was unable to save changes to your options.\nSome options may not be available the next time you open the application.\nDo you wish to report this problem?", "Warning", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
				{
					CYNEZA.Common.Utils.Logger.LogError(ex, CYNEZA.Common.Utils.CYNEZALogLevel.Error);
				}
			}
		}

		private void SetIniValue(string section, string keyName, object value)
		{
			string stringValue;
			// Null is stored as an empty value. Fonts use SerializeFont so DeSerializeFont can
			// read them back, and everything else uses ToString, so booleans become "True" or
			// "False" and enums their names.
			if(value == null)
			{
				// Null becomes "", which the loaders read back as an empty string rather than
				// null.
				stringValue = "";
			}
			else if(value.GetType() == typeof(System.Drawing.Font))
			{
				stringValue = SerializeFont((System.Drawing.Font)value);
			}
			else
			{
				stringValue = value.ToString();
			}

			// Updates the cached entry in place when present, so the original casing of section
			// and key from the file is preserved.
			if(m_iniEntries.ContainsKey(section.ToLower() + ":" + keyName.ToLower()))
			{
				m_iniEntries[section.ToLower() + ":" + keyName.ToLower()].Value = stringValue;
			}
			else
			{
				m_iniEntries.Add(section.ToLower() + ":" + keyName.ToLower(), new IniEntry(section, keyName, stringValue));
			}
		}

		/// <summary>
		/// Method to convert a System.Drawing.Font into a parsable string.
		/// </summary>
		/// <param name="font">System.Drawing.Font to convert</param>
		/// <returns>string</returns>
		private string SerializeFont(System.Drawing.Font font)
		{
			// Field order is name|size|bold|italic|underline|strikeout, which DeSerializeFont
			// reads back by position. Reordering or adding fields here must be matched there. A
			// font name containing '|' would shift every later field.
			return font.Name + "|" +
				font.Size + "|" +
				font.Bold + "|" +
				font.Italic + "|" +
				font.Underline + "|" +
				font.Strikeout;
		}

		/// <summary>
		/// Method to recreate a string into a System.Drawing.Font.
		/// </summary>
		/// <param name="value">string created by SerializeFont</param>
		/// <returns>System.Drawing.Font</returns>
		private System.Drawing.Font DeSerializeFont(string value)
		{
			// Expects the six fields SerializeFont writes, separated by '|'. Fewer fields throw
			// IndexOutOfRangeException, and a non-boolean style field throws FormatException. The
			// style flags are OR-ed together, so "Calibri|11|True|True|False|False" gives a bold
			// italic 11pt Calibri.
			string[] values = value.Split(new char[]{'|'});
			
			System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;

			if(bool.Parse(values[2])) fontStyle |= System.Drawing.FontStyle.Bold;
			if(bool.Parse(values[3])) fontStyle |= System.Drawing.FontStyle.Italic;
			if(bool.Parse(values[4])) fontStyle |= System.Drawing.FontStyle.Underline;
			if(bool.Parse(values[5])) fontStyle |= System.Drawing.FontStyle.Strikeout;

			// float.Parse uses the current culture, the same culture that font.Size.ToString used
			// in SerializeFont. For example, 10.5 is written as "10,5" under a comma-decimal
			// culture and only parses back under that culture.
			return new System.Drawing.Font(values[0], float.Parse(values[1]), fontStyle);
		}
	}
}
