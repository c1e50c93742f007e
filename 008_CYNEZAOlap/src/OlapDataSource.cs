/*
 * Builds and describes OLAP data sources. The static factories read a connection string, or prompt
 * the user with the OLE DB data link dialog, and return an OdboDataSource or an AdomdDataSource.
 * The abstract base holds what both kinds share: connection string, name, location, URL and server
 * id. Name and SourceType are worked out on every read by scanning m_connectionString, so it must
 * be set before either is used. GetInfo answers string-keyed requests by building MDX and running
 * it through the subclass's HasConnection and FormattedValue, and it caches member properties per
 * unique name. Most metadata and selection-tree members are abstract or throw until a subclass
 * overrides them.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using System.Windows.Forms;

using MSDASC;
using ADODB;

using Microsoft.Win32;


namespace CYNEZA.Olap 
{
  public abstract class OlapDataSource : CYNEZA.DocModel.IDataSource, CYNEZA.DocModel.IDocSerialize
  {
    public enum SourceLocation
    {
      Local,
      ReportingServices,
      ElraliaServer
    }

    protected string m_connectionString;
    protected string m_name;
    protected bool m_allowMessageBox;

    /// <summary>
    /// Static, so setting Culture changes it for every data source in the process.
    /// </summary>
    private static CultureInfo m_cultureInfo;

    private SourceLocation m_sourceLocation;
    private string m_url;
    private string m_rsName;

    /// <summary>
    /// Guid.Empty means this is not a server data source; any other value also takes precedence in
    /// Name.
    /// </summary>
    protected System.Guid m_serverId = System.Guid.Empty;

    public abstract string ConnectionString
    {
      get;
      set;
    }


    /// <summary>
    /// Shows the data link dialog on a new ADO connection and maps the chosen string to a data
    /// source. Returns null when the user cancels or no string results.
    /// </summary>
    public static OlapDataSource SourceFromDialog ()
    {
      string connectString;

      MSDASC.DataLinks link= new DataLinksClass();
      ADODB.ConnectionClass conn= new ADODB.ConnectionClass();
      Object connObj= conn;

      // Use default provider and display a prompt...
      try
      {
        // PromptEdit returns false on cancel, which leaves an empty string and so a null result.
        if (link.PromptEdit(ref connObj))
        {
          connectString= conn.ConnectionString;
        }
        else
        {
          connectString= "";
        }
      }
      catch (Exception exc)
      {
        System.Windows.Forms.MessageBox.Show(
          "Elralia was unable to open the default Olap provider, " +
          "please select a valid provider.\n"+
          "The message was - "+exc.Message,
          "Warning",
          System.Windows.Forms.MessageBoxButtons.OK,
          System.Windows.Forms.MessageBoxIcon.Warning);

        // If editing with the default provider throws, the user is warned and asked to build a
        // connection from scratch; a null from PromptNew is treated as cancel.
        Object newConn= link.PromptNew();

        connectString= (newConn == null) ? "" : ((ADODB.Connection)newConn).ConnectionString;
      }

      // Unlike SourceFromConnectionString, this test is case-sensitive; any string containing
      // "MSOLAP" is passed to SourceFromConnectionString for version handling.
      if (connectString.IndexOf("MSOLAP")>=0)
      {
        return SourceFromConnectionString(connectString);
      }
      else if (connectString == "")
      {
        return null;
      }
      else
      {
        // A non-empty string without the provider name always goes to the OLE DB wrapper.
        return new OdboDataSource(connectString);
      }
    }

    /// <summary>
    /// The first matching test wins, so "msolap.2" must stay ahead of "msolap.", and a bare
    /// "msolap" falls to a registry lookup. Example: "Provider=MSOLAP.3;Data Source=x" lacks
    /// "msolap.2" but contains "msolap.", so it becomes an AdomdDataSource unless it carries
    /// driver=odbo. connectionString must not be null, because ToLower is called on it.
    /// </summary>
    public static OlapDataSource SourceFromConnectionString(string connectionString)
    {
      if (connectionString.ToLower().IndexOf("msolap") >= 0)
      {
        if (connectionString.ToLower().IndexOf("msolap.2") >= 0)
        {
          return new OdboDataSource(connectionString);
        }
        else if (connectionString.ToLower().IndexOf("msolap.") >= 0)
        {
          // A "driver=odbo" entry forces the OLE DB route. It is stripped before the string
          // reaches OdboDataSource, and the rest of the string keeps its original case.
          if (connectionString.ToLower().Contains("driver=odbo"))
          {
            return new OdboDataSource(
              Regex.Replace(connectionString, "driver=odbo;?", "", RegexOptions.IgnoreCase));
          }
          else
          {
            return new AdomdDataSource(connectionString);
          }
        }
        else
        {
          // try and work out which provider would actually work...
          string	theClass = "";
          // Reads the default value of HKEY_CLASSES_ROOT\MSOLAP\Clsid to find which class the
          // version-less provider name resolves to. A missing key leaves theClass empty, which
          // selects OdboDataSource.
          RegistryKey rk = Registry.ClassesRoot.OpenSubKey("MSOLAP\\Clsid");

          if(rk != null)
          {
            theClass = rk.GetValue("").ToString();
          }

          // Either of these two class ids selects ADOMD; any other value, including an empty one,
          // selects the OLE DB route.
          if(theClass == "{176941F9-18E8-47D6-860D-006FF2655608}")
          {
            return new AdomdDataSource(connectionString);
          }
          else if (theClass == "{10154F28-4979-4166-B114-3E7A7926C747}")
          {
            return new AdomdDataSource(connectionString);
          }
          else
          {
            return new OdboDataSource(connectionString);
          }
        }
      }
      else if (connectionString.ToLower().IndexOf("http") >= 0
        && connectionString.ToLower().IndexOf("xmla") >= 0)
      {
        return new AdomdDataSource(connectionString);
      }
      else if (connectionString == "")
      {
        return null;
      }
      else
      {
        return new OdboDataSource(connectionString);
      }
    }

    public static OlapDataSource SourceFromConnection(Microsoft.AnalysisServices.AdomdClient.AdomdConnection connection)
    {
      return new AdomdDataSource(connection);
    }


    public SourceLocation Location
    {
      get
      {
        return m_sourceLocation;
      }
      set
      {
        m_sourceLocation= value;
      }
    }

    public string Url
    {
      get
      {
        return m_url;
      }
      set
      {
        m_url= value;
      }
    }

    public static CultureInfo Culture
    {
      get
      {
        return m_cultureInfo;
      }  
      set
      {
        m_cultureInfo= value;
      }  
    }
    

    public string RSName
    {
      get
      {
        return m_rsName;
      }
      set
      {
        m_rsName= value;
      }
    }


    public bool AllowMessageBox
    {
      get
      {
        return m_allowMessageBox;
      }
      set
      {
        m_allowMessageBox= value;
      }
    }

    
    public virtual void Close()
    {
      throw new Exception("OLAPDataSource::Close needs to be implemented in the inherited subclass.");
    }

    public virtual DialogResult ShowDialog()
    {
      throw new Exception("OLAPDataSource::ShowDialog needs to be implemented in the inherited subclass.");
    }


    /// <summary>
    /// Precedence is a non-empty server id, then an explicit name, then a fixed label for one
    /// source type, then the CATALOG value, and otherwise the whole connection string. Example: for
    /// Provider=X;Catalog="Sales";, j is the next semicolon and Substring(i+8, j-i-8) gives "Sales"
    /// with its quotes removed.
    /// </summary>
    public string Name
    {
      get
      {
        if (m_serverId != System.Guid.Empty) return m_serverId.ToString();
        if (m_name != null && m_name.Length > 0) return m_name;
        if (SourceType == CYNEZA.DocModel.DataSourceType.SAS)
        {
          return "SAS";
        }
        int i= m_connectionString.ToUpper().IndexOf("CATALOG=");
        if (i > 0) 
        {
          int j= m_connectionString.IndexOf(";", i);
          if (j > 0)
          {
            return m_connectionString.Substring(i+8, j-i-8).Replace("\"", "");
          }
          // With no semicolon after the catalog, everything after "CATALOG=" is the name.
          return m_connectionString.Substring(i+8).Replace("\"", "");
        }
        return m_connectionString;
      }
      set
      {
        m_name= value;
      }
    }


    /// <summary>
    /// The tests are case-insensitive and the first match wins, so "MSOLAP.2" precedes "MSOLAP."
    /// and that precedes a bare "MSOLAP". The bare case repeats the registry lookup used by
    /// SourceFromConnectionString.
    /// </summary>
    public CYNEZA.DocModel.DataSourceType SourceType
    {
      get
      {
        if (m_connectionString.ToUpper().IndexOf("TM1OLAP") >= 0)
        {
          return CYNEZA.DocModel.DataSourceType.ApplixTM1;
        }
        else if (m_connectionString.ToUpper().IndexOf("SIMBA") >= 0)
        {
          return CYNEZA.DocModel.DataSourceType.Simba;
        }
        else if (m_connectionString.ToUpper().IndexOf("MSOLAP.2") >= 0)
        {
          return CYNEZA.DocModel.DataSourceType.AnalysisServices2000;
        }
        else if (m_connectionString.ToUpper().IndexOf("MSOLAP.") >= 0)
        {
          return CYNEZA.DocModel.DataSourceType.MicrosoftAnalysisServices;
        }
        else if (m_connectionString.ToUpper().IndexOf("MSOLAP") >= 0)
        {
          // try and work out which provider would actually work...
          string	theClass = "";
          RegistryKey rk = Registry.ClassesRoot.OpenSubKey("MSOLAP\\Clsid");

          if(rk != null)
          {
            theClass = rk.GetValue("").ToString();
          }

          if(theClass == "{176941F9-18E8-47D6-860D-006FF2655608}")
          {
            return CYNEZA.DocModel.DataSourceType.MicrosoftAnalysisServices;
          }
          else if (theClass == "{10154F28-4979-4166-B114-3E7A7926C747}")
          {
            return CYNEZA.DocModel.DataSourceType.MicrosoftAnalysisServices;
          }
          else
          {
            return CYNEZA.DocModel.DataSourceType.AnalysisServices2000;
          }
        }
        else if (m_connectionString.ToUpper().IndexOf("MDRMSAP") >= 0
          || (m_connectionString.ToUpper().IndexOf("HTTP://") >= 0
            && m_connectionString.ToUpper().IndexOf("XMLA") >= 0
            && m_connectionString.ToUpper().IndexOf("/SAP/") >= 0))
        {
          return CYNEZA.DocModel.DataSourceType.SAP;
        }
        else if (m_connectionString.ToUpper().IndexOf("HTTP://") >= 0
          && m_connectionString.ToUpper().IndexOf("XMLA") >= 0)
        {
          if (m_connectionString.ToUpper().IndexOf("/ESSBASE/") >= 0 
            || m_connectionString.ToUpper().IndexOf("/HYPERION/") >= 0)
          {
            return CYNEZA.DocModel.DataSourceType.SAP;
          }
        }
        // The last substring test, also reached by HTTP XMLA strings without a matching path;
        // anything left over is Unknown.
        if (m_connectionString.ToUpper().IndexOf("SAS") >= 0)
        {
          return CYNEZA.DocModel.DataSourceType.SAS;
        }
        return CYNEZA.DocModel.DataSourceType.Unknown;
      }  
    }

    /// <summary>
    /// Caches member property lists keyed by member unique name. GetInfo("memberproperty") fills
    /// it, and nothing in this class removes entries, so values stay as first fetched for the
    /// object's lifetime.
    /// </summary>
    private SortedList m_memberProperties = new SortedList();

    /// <summary>True when the connection is (or can be) open.</summary>
    protected abstract bool HasConnection { get; }

    /// <summary>The formatted value of the first cell of an MDX query's result.</summary>
    protected abstract string FormattedValue(string query);

    /// <summary>
    /// Request names are matched case-insensitively. An unknown request returns an error message
    /// instead of throwing, and most query failures come back as the exception's message text.
    /// </summary>
    public virtual string GetInfo(string request, object[] parms)
    {
      request = request.ToLower();
      string result;

      switch (request)
      {
        // The parms layout is: [0] a SortedList of InvestigatorParameter, [1] a bool that turns
        // substitution on, [2] the cube, [3] the column set, [4] the row set, and [5] onward the
        // slicer members.
        case "cellvalue":
        {
          if (parms.Length < 5) 
          {
            return "CellValue: Insufficient Parameters";
          }

          // Substitute any context-sensitive parameter selections.
          if ((bool)parms[1])
          {
            SortedList parameters = (SortedList)parms[0];

            // Any axis or slicer argument that starts with a parameter's hierarchy unique name is
            // replaced by that parameter's current selection MDX. A later matching parameter
            // overwrites an earlier one.
            for (int p = 3; p < parms.Length; p++)
            {
              string selection = (string)parms[p];

              for (int i = 0; i < parameters.Count; i++)
              {
                if (selection.StartsWith(((InvestigatorParameter)parameters.GetByIndex(i)).HierarchyUniqueName))
                  parms[p] = ((InvestigatorParameter)parameters.GetByIndex(i)).CurrentSelection.GetMdx(null);
              }
            }
          }

          // Example: cube Sales, columns [Measures].[Amt], rows [Time].[2020] and one slicer
          // [Geo].[UK] give SELECT {[Measures].[Amt]} ON COLUMNS, {[Time].[2020]} ON ROWS FROM
          // [Sales] WHERE([Geo].[UK]).
          string query = "SELECT {" + parms[3] + "} ON COLUMNS, {" + parms[4] + "} ON ROWS FROM [" + parms[2] + "]";

          if (parms.Length > 5)
          {
            query += " WHERE(";

            // All slicer arguments are joined with commas inside one WHERE tuple.
            for (int slicer = 5; slicer < parms.Length; slicer++)
            {
              if (slicer > 5)
                query += ", ";

              query += parms[slicer];
            }

            query += ")";
          }

          // The connection is opened before the try, so a failure to connect reaches the caller.
          bool connected = HasConnection;

          try
          {
            result = FormattedValue(query);
          }
          catch (Exception ex)
          {
            result = ex.Message;
          }

          return result;
        }

        // Returns the cube names joined by '|', skipping those that start with '$'. The result is
        // empty when there is no connection or no visible cube.
        case "cubes":
        {
          string cubes = "";

          if (HasConnection) 
          {
            foreach (string c in this.Cubes)
            {
              if (c.Substring(0, 1) != "$")
              {
                if (cubes.Length > 0) 
                  cubes += "|";

                cubes += c;
              }
            }
          }
          return cubes;
        }

        // The parms are [0] the cube, [1] the MDX expression and [2] the dimension. The expression
        // becomes a calculated member placed in the slicer, so the single result cell holds its
        // value. Example: Sales, 1+1, Measures gives WITH MEMBER [Measures].[MdxValue] AS '1+1'
        // SELECT FROM [Sales] WHERE ([Measures].[MdxValue]).
        case "mdxexpression":
          try
          {
            string stmt = "WITH MEMBER [" +	((string)parms[2]) + "].[MdxValue] AS '" + ((string)parms[1]) + "' SELECT FROM [" +  ((string)parms[0]) + "] WHERE ([" + ((string)parms[2]) + "].[MdxValue])";
            result = FormattedValue(stmt);
          }
          catch (Exception ex)
          {
            result = ex.Message;
          }

          return result;

        // The parms are [0] the cube, [1] the member unique name and [2] the property name, with
        // an optional [3] bool and [4] parameter list. Substitution here stops at the first
        // matching parameter, unlike cellvalue.
        case "memberproperty":
          string cube = (string)parms[0],
              uniqueName = (string)parms[1],
              property = (string)parms[2];

          if (parms.Length > 3)
          {
            bool useParams = (bool)parms[3];
            SortedList parameters = (SortedList)parms[4];

            if (useParams)
            {
              // In this case, selections may have been in this context-sensitive parameter (<query><params>) -
              // get the replacement selection, if it exists.
              for (int i = 0 ; i < parameters.Count; i ++)
              {
                if (uniqueName.StartsWith(((InvestigatorParameter)parameters.GetByIndex(i)).HierarchyUniqueName))
                {
                  uniqueName = ((InvestigatorParameter)parameters.GetByIndex(i)).CurrentSelection.GetMdx(null);
                  break;
                }
              }
            }
          }

          // The substituted name is the cache key, so each selection is fetched once. A null
          // result is not cached and is fetched again on the next call.
          if (!m_memberProperties.ContainsKey(uniqueName))
          {
            SortedList values = GetMemberProperties(cube, uniqueName);

            if (values != null)
              m_memberProperties.Add(uniqueName, values);
          }

          if (m_memberProperties.ContainsKey(uniqueName))
          {
            SortedList values = (SortedList)m_memberProperties[uniqueName];
            if (values.ContainsKey(property))
              return values[property].ToString();
          }

          // Returned both when the member has no cached properties and when the property name is
          // absent from them.
          return "Invalid Property!";

        case "connectioninfo":
          // Answered from the subclass's ConnectionString, with no connection needed.
          return ConnectionString;
        default:
          result = "IDataSource request '" + request + "' passed to GetInfo() is not valid.";
          break;
      }

      return result;
    }

    public virtual bool SetInfo(string request, object[] parms)
    {
      throw new Exception("OLAPDataSource::SetInfo needs to be implemented in the inherited subclass.");
    }


    public System.Guid ServerId
    {
      get
      {
        return m_serverId;
      }
      set
      {
        m_serverId= value;
      }
    }


    /// <summary>
    /// True exactly when ServerId holds a non-empty Guid.
    /// </summary>
    public bool IsServerDataSource
    {
      get
      {
        if (m_serverId == System.Guid.Empty) return false;
        return true;
      }
    }

    /// <summary>
    /// Each concrete provider implements these metadata and selection-tree operations; GetInfo
    /// relies on Cubes and GetMemberProperties.
    /// </summary>
    public abstract string GetDefaultMember(string cube, string dimension, string hierarchy, bool doClose);
    public abstract int GetChildCount(string cube, string memberUniqueName);
    public abstract string GetDefaultHierarchy(string cube, string dimension);
    public abstract bool MemberExists(string cube, string memberUniqueName);
    public abstract SortedList GetMemberProperties(string cube, string uniqueName);
    public abstract SortedList GetLevelProperties(CYNEZA.Olap.InvestigatorInternals.SelectionLevel level);
    public abstract ArrayList GetLevels(SelectionTree tree);
    public abstract void SetAttributes(SelectionTree tree);
    public abstract void LoadLevelNodes(SelectionTree tree);
    public abstract bool LoadLevel(SelectionTree tree, int level);
    public abstract void LoadChildren(SelectionTreeNode node);
    public abstract string GetParentUniqueName(SelectionTree tree, string uniqueName);
    public abstract string[] Cubes { get; }

    public abstract Investigator GetInvestigator();
    public abstract string GetDisplayFolder(string cube, string dimensionUniqueName, string hierarchyUniqueName);
    public abstract ArrayList GetSetAsArray(string cube, string set);
    
    public virtual bool IsDimensionReadWrite(string cubeName, string dimensionUniqueName)
    {
      throw new Exception("OlapDataSource::IsDimensionReadWrite - must be overridden");
    }


    public virtual void Load(XmlElement parent, string version, bool allowMessageBox)
    {
      throw new Exception("OLAPDataSource::Load needs to be implemented in the inherited subclass.");
    }

    public virtual XmlElement Save(XmlElement parent)
    {
      throw new Exception("OLAPDataSource::Save needs to be implemented in the inherited subclass.");
    }

  }
}
