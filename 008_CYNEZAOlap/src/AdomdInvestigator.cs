/*
 * Queries an Analysis Services cube through ADOMD.NET and shows the result as a grid. The row,
 * column and slicer selection axes produce MDX, which Execute or AsyncExecute runs into a CellSet,
 * and GetData maps each grid cell to a label or a data value by offsetting against the label
 * counts. Open reads the cube's dimensions and hierarchies into SelectionTree objects. Load and
 * Save persist those trees to XML together with the axes, substitutions, hyperlink attributes and
 * calculated cells. Cell writes run UPDATE CUBE inside the transaction held in m_transaction until
 * CommitUpdates or RollbackUpdates ends it, and both of those re-run the stored MDX so the grid
 * reflects the outcome.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Web;
using CYNEZA.Olap;
using CYNEZA.Olap.Modelling;
using CYNEZA.Olap.InvestigatorInternals;
using Microsoft.AnalysisServices.AdomdClient;
using Microsoft.AnalysisServices;
using CYNEZA.Common.Utils;

namespace CYNEZA.Olap
{
   public class AdomdInvestigator : Investigator
   {
      /// <summary>
      /// Supplies the connection for every command and cube lookup. The parameterless constructor
      /// leaves it null until Load or the OlapDataSource setter fills it.
      /// </summary>
      private AdomdDataSource m_dataSource;
      /// <summary>
      /// Holds the result of the last query. It is null before any execution and after a failed
      /// one, and the count properties then return fixed placeholder sizes instead of reading axes.
      /// </summary>
      private CellSet m_cellset;
      /// <summary>
      /// Non-null while written cells await commit or rollback. NeedCommit reports exactly this,
      /// and UpdateCell reuses it so that several writes share one transaction.
      /// </summary>
      private AdomdTransaction m_transaction;
      /// <summary>
      /// Holds an Analysis Management Objects server connection that the Server property opens
      /// lazily. Clear and DisconnectServer set it back to null.
      /// </summary>
      private Microsoft.AnalysisServices.Server m_server;
      private CYNEZA.Olap.Modelling.DimensionManager m_dimensionManager;

      
      /// <summary>
      /// Builds the three selection axes bound to this investigator, plus a fresh data source that
      /// carries the given connection string and shows no message boxes. No connection is opened
      /// and no cube is chosen here.
      /// </summary>
      public AdomdInvestigator(string connectionString) : base()
      {
         CheckLicense();

         m_rowAxis = new SelectionAxis(this, AxisOrientation.Row);
         m_columnAxis = new SelectionAxis(this, AxisOrientation.Column);
         m_slicerAxis = new SelectionAxis(this, AxisOrientation.Slicer);

         m_dataSource = new AdomdDataSource();
         m_dataSource.AllowMessageBox = false;
         m_dataSource.ConnectionString = connectionString;

      }

      /// <summary>Creates an instance of the investiagator. You can use this constructor when you 
      /// wish to set the connection on the investigator programmatically rather than it be retrieved from the report.</summary>
      public AdomdInvestigator() : base()
      {
         CheckLicense();

         m_rowAxis = new SelectionAxis(this, AxisOrientation.Row);
         m_columnAxis = new SelectionAxis(this, AxisOrientation.Column);
         m_slicerAxis = new SelectionAxis(this, AxisOrientation.Slicer);
      }

      /// <summary>
      /// Runs the base reset first, then forgets the cellset and the server reference. Unlike
      /// DisconnectServer, it makes no call to Disconnect.
      /// </summary>
      internal override void Clear() 
      {
         base.Clear ();
         m_cellset = null;
         m_server = null;
      }

      /// <summary>
      /// Grid width is the number of column positions plus one label column per hierarchy on the
      /// row axis. For example, 5 column positions and 2 row hierarchies give 7. With no cellset it
      /// returns 2. With an empty column axis it also returns 2 and sets m_zeroRecords, which makes
      /// GetData return "No Data" cells.
      /// </summary>
      public override int ColumnCount 
      {
         get
         {
            if (m_cellset == null) return 2;
            if (m_cellset.Axes[0].Positions.Count > 0)
               return m_cellset.Axes[0].Positions.Count + m_cellset.OlapInfo.AxesInfo.Axes[1].Hierarchies.Count;
            m_zeroRecords = true;
            return 2;
         }
      }

      /// <summary>
      /// True whenever a cellset is held, even if its axes are empty. m_noData tracks emptiness
      /// separately.
      /// </summary>
      internal override bool ValidCellSet
      {
         get{return (m_cellset == null ? false : true);}
      }

      public override OlapDataSource OlapDataSource
      {
         get{return m_dataSource;}
         // The cast means any data source that is not an AdomdDataSource throws here. Open runs
         // only when a cube is already named, and it returns at once if the state is already Open,
         // so an open investigator keeps its existing trees.
         set
         {
            m_dataSource = (AdomdDataSource) value;
            if (m_dataSource != null && m_cube != null )
            {
               Open();

            }
            else
               m_state = InvestigatorState.Closed;
         }
      }

      /// <summary>
      /// Grid height is the number of row positions plus one label row per hierarchy on the column
      /// axis. For example, 10 row positions and 1 column hierarchy give 11. The placeholder is 4
      /// rows, and an empty row axis sets m_zeroRecords just as ColumnCount does.
      /// </summary>
      public override int RowCount 
      {
         get
         {
            if (m_cellset == null) return 4;
            if (m_cellset.Axes[1].Positions.Count > 0)
               return m_cellset.Axes[1].Positions.Count + m_cellset.OlapInfo.AxesInfo.Axes[0].Hierarchies.Count;
            m_zeroRecords = true;
            return 4;
         }
      }

      /// <summary>
      /// Counts only column positions, without label columns. The placeholder is 1 when there is no
      /// cellset and 2 when the column axis is empty.
      /// </summary>
      public override int ColumnPositionCount
      {
         get
         {
            if (m_cellset == null) return 1;
            if (m_cellset.Axes[0].Positions.Count > 0)
               return m_cellset.Axes[0].Positions.Count;
            m_zeroRecords = true;
            return 2;
         }
      } 
       
      /// <summary>
      /// Counts only row positions. The placeholder is 3 both when there is no cellset and when the
      /// row axis is empty.
      /// </summary>
      public override int RowPositionCount
      {
         get
         {
            if (m_cellset == null) return 3;
            if (m_cellset.Axes[1].Positions.Count > 0)
               return m_cellset.Axes[1].Positions.Count;
            m_zeroRecords = true;
            return 3;
         }
      }

      internal CellSet CellSet { get { return m_cellset; } }

      /// <summary>
      /// Created on first use and then kept, so every caller shares the one manager bound to this
      /// investigator.
      /// </summary>
      internal override MdxScriptManager ScriptManager
      {
         get{
            if (m_scriptManager == null) 
               m_scriptManager = new MdxScriptManager(this);
            return m_scriptManager;
         }
      }
      /// <summary>
      /// Connects on first access using the data source's connection string. When a culture is set,
      /// its LCID is appended, so LCID 1033 adds "; Locale Identifier=1033". A failed connect is
      /// logged as a warning and null is returned, so callers must test for null. Because m_server
      /// is reset on failure, the next access tries again.
      /// </summary>
      internal Microsoft.AnalysisServices.Server Server
      {
         get
         {
            try
            {
               if (m_server == null)
               {
                  m_server = new Microsoft.AnalysisServices.Server();

                  string sConnectionString = this.OlapDataSource.ConnectionString;
                  if (OlapDataSource.Culture != null)
                  {
                     sConnectionString += "; Locale Identifier=" + OlapDataSource.Culture.LCID.ToString();
                  }
                  m_server.Connect(sConnectionString);
               }
               
            }
            catch (Exception e) 
            {
               m_server = null;
               Logger.LogError(new Exception("Unable to open AdomdInvestigator.Server. The error message was\n\n" + e.Message), CYNEZALogLevel.Warning);
            }
            return m_server;
         }
      }
      
      /// <summary>
      /// Disconnects if a connection exists and always clears the field, so the next Server access
      /// reconnects.
      /// </summary>
      internal void DisconnectServer()
      {
         if (m_server != null) m_server.Disconnect();
         m_server = null;
      }


      /// <summary>
      /// Appends one element, named after the runtime type, holding the cube name and optional
      /// caption, commentary and override MDX. Children are written in a fixed order: data source,
      /// dimensions, hyperlink attributes, row, column and slicer axes, substitutions, then the
      /// optional calculated cells, cell properties, Reporting Services options and form
      /// attributes. The data source comes first because Load resolves the cube from it before the
      /// dimension trees and axes need the connection. Errors go into ErrorCollection and the log
      /// rather than being thrown, so the element may come back partly filled.
      /// </summary>
      public override XmlElement Save(XmlElement parent)
      {
         ErrorCollection.Clear();
         // The element is created outside the try, so it is returned even when filling it fails.
         XmlElement element = parent.OwnerDocument.CreateElement(GetType().ToString());

         try
         {
            // InsertAfter with LastChild appends. On an empty parent, LastChild is null and the
            // node is inserted first, which is the same position.
            parent.InsertAfter(element, parent.LastChild);
            element.SetAttribute("cube", m_cube);
            if (m_caption != null && m_caption.Length > 0) element.SetAttribute("caption", m_caption);
            if (m_commentary != null && m_commentary.Length > 0) element.SetAttribute("commentary", m_commentary);
            
            if (m_overrideMdx != null)
               element.SetAttribute("overridemdx",m_overrideMdx);

            // Save the data source
            m_dataSource.Save(element);

            // Save the dimension details
            XmlElement nodes = parent.OwnerDocument.CreateElement("dimensions");
            // The count covers all dimensions, while only trees flagged NeedSave are written
            // below, so it can exceed the number of child elements. Load walks the children
            // themselves.
            nodes.SetAttribute("count", m_dimensions.Count.ToString());
            element.InsertAfter(nodes, element.LastChild);
            
            for (int i=0; i < m_dimensions.Count; i++)
            {
               SelectionTree tree = (SelectionTree) m_dimensions[i];
               if (tree.NeedSave) tree.Save(nodes);
            }

            XmlElement hyperlinkattributeNode= parent.OwnerDocument.CreateElement("hyperlinkattributes");
            element.InsertAfter(hyperlinkattributeNode, element.LastChild);

            // Only active hyperlink attribute sets are written. Inactive ones are lost on the next
            // Load.
            for (int i=0; i < m_hyperlinkAttributes.Count; i++)
            {
               HyperlinkAttributes hyper = m_hyperlinkAttributes.GetByIndex(i);
               if (hyper.Active) hyper.Save(hyperlinkattributeNode);
            }

            // Save the row axis
            XmlElement axisNode = parent.OwnerDocument.CreateElement("rowAxis");
            element.InsertAfter(axisNode, element.LastChild);
            m_rowAxis.Save(axisNode);

            // Save the column axis
            axisNode = parent.OwnerDocument.CreateElement("columnAxis");
            element.InsertAfter(axisNode, element.LastChild);
            m_columnAxis.Save(axisNode);

            // Save the slicer axis
            axisNode = parent.OwnerDocument.CreateElement("slicerAxis");
            element.InsertAfter(axisNode, element.LastChild);
            m_slicerAxis.Save(axisNode);

            // Save any calculated members
            XmlElement subsNode = parent.OwnerDocument.CreateElement("substitutions");
            subsNode.SetAttribute("count", m_substitutions.Count.ToString());
            element.InsertAfter(subsNode, element.LastChild);
            // Entries are named Substitute0, Substitute1 and so on. Each carries the member unique
            // name and the replacement text, and Load reads every child regardless of its element
            // name.
            for (int ctr=0; ctr < m_substitutions.Count; ctr++)
            {
               XmlElement subst = subsNode.OwnerDocument.CreateElement("Substitute" + ctr.ToString());
               subst.SetAttribute("memberUniqueName", ((string) m_substitutions.GetKey(ctr)));
               subst.SetAttribute("text", ((string) m_substitutions.GetByIndex(ctr)));
               subsNode.InsertAfter(subst, subsNode.LastChild);
            }

            // Save any calculated cells
            if (CalculatedCells.Count > 0)
            {
               XmlElement calcCellsNode = parent.OwnerDocument.CreateElement("calculatedCells");
               calcCellsNode.SetAttribute("count", CalculatedCells.Count.ToString());
               element.InsertAfter(calcCellsNode, element.LastChild);

               for (int i = 0; i < CalculatedCells.Count; i++)
               {
                  CellCalculation cellCalc = CalculatedCells.GetByIndex(i);
                  cellCalc.Save(calcCellsNode);
               }
            }

            if (CellProperties.Mdx.Length > 0)
            {
               XmlElement cellPropertiesNode = parent.OwnerDocument.CreateElement("cellProperties");
               element.InsertAfter(cellPropertiesNode, element.LastChild);
               CellProperties.Save(cellPropertiesNode);
            }

            if (ReportingServicesOptions != null)
            {
               XmlElement rsOptionsNode = parent.OwnerDocument.CreateElement("reportingServicesOptions");
               element.InsertAfter(rsOptionsNode, element.LastChild);
               ReportingServicesOptions.Save(rsOptionsNode);
            }

            if (FormAttributes != null) 
            {
               XmlElement formAttributesNode = parent.OwnerDocument.CreateElement("formAttributes");
               element.InsertAfter(formAttributesNode, element.LastChild);
               FormAttributes.Save(formAttributesNode);
            }      

         }
         catch (Exception e)
         {
            // The message names the exception type and the cube, or "Cube=null". The full
            // exception text goes only to the log.
            string err = "AdomdInvestigator::Save - exception caught of type '" + e.GetType().ToString() + "'\n\n";
            if (m_cube != null) 
               err += "Cube=" + m_cube;
            else
               err += "Cube=null";
            ErrorCollection.Add(err);
            Logger.LogError(new Exception(err + "\n" + e.ToString()), CYNEZALogLevel.Warning);
         }
         return element;
      }
      /// <summary>
      /// Turns off change notifications and undo recording for the whole rebuild, clears the
      /// dimension trees and marks the state Closed. It then reads the attributes, and after that
      /// the child elements in document order. A missing cube is logged as fatal and clears
      /// m_valid. Any other exception is logged as a warning and stops processing of the remaining
      /// elements. On every path the state ends as Loaded, IsModified is cleared and both
      /// suppression flags are lifted.
      /// </summary>
      public override void Load(XmlElement parent, DocModel.IDataSourceCollection dataSources, string version, bool allowMessageBox)
      {
         ErrorCollection.Clear();
         m_suppressInvokeChange = true;
         m_suppressSetUndo = true;
         m_dimensions.Clear();
         m_state = InvestigatorState.Closed;

         DocModel.DocumentVersion ver = new DocModel.DocumentVersion(version);
       
         try
         {
            foreach (XmlAttribute attr in parent.Attributes)
            {
               switch (attr.Name)
               {
                  case "cube":
                     m_cube = attr.Value;
                     break;
                  case "caption":
                     m_caption = attr.Value;
                     break;
                  case "commentary":
                     m_commentary = attr.Value;
                     break;
                  case "overridemdx":
                     m_overrideMdx = attr.Value;
                     break;
               }
            }

            CubeDef cube = null;
            foreach (XmlElement element in parent.ChildNodes)
            {
               switch (element.Name)
               {
                  case "CYNEZA.Olap.AdomdDataSource":
                     // When a data source is already assigned, the saved one replaces it only if
                     // their names differ. With the same name, the current object and its
                     // connection stay in use.
                     if (m_dataSource != null)
                     {
                        AdomdDataSource dtset = new AdomdDataSource();
                        dtset.Load(element, version, allowMessageBox);
                        if (dtset.Name != m_dataSource.Name)
                           m_dataSource = dtset;
                     }
                     else
                     {
                        // With no data source yet, the saved one is loaded. If the shared
                        // collection holds an entry with the same name, that instance is used
                        // instead, so investigators loaded against one collection end up on the
                        // same object.
                        m_dataSource = new AdomdDataSource();
                        m_dataSource.Load(element, version, allowMessageBox);

                        // If there is a datasource collection we need to make sure that this datasource is actually
                        // the same as that in the collection, if so then rather than use the copy we'll use the one
                        // in the collection.
                        if (dataSources != null && dataSources.ContainsKey(m_dataSource.Name))
                           m_dataSource = (AdomdDataSource) dataSources.GetByIndex(dataSources.IndexOfKey(m_dataSource.Name));
                     }


                     // Any failure while looking the cube up, including a connection that cannot
                     // open, is reported as CubeNotFoundException. The outer handler turns that
                     // into the "no longer exists" message.
                     try
                     {
                        cube = m_dataSource.Connection.Cubes[m_cube];
                     }
                     catch 
                     {
                        throw new CubeNotFoundException(m_cube);
                     }

                     // Seeds each empty axis with one tuple, as Open does, so later axis loading
                     // and parameter handling find a tuple to work on.
                     if (m_rowAxis.TupleCount == 0) m_rowAxis.AddTuple();
                     if (m_columnAxis.TupleCount== 0) m_columnAxis.AddTuple();
                     if (m_slicerAxis.TupleCount == 0) m_slicerAxis.AddTuple();

                     // Only Analysis Services sources are asked for IS_WRITE_ENABLED. Other
                     // sources keep whatever m_isWriteEnabled already holds.
                     if (m_dataSource.SourceType == DocModel.DataSourceType.MicrosoftAnalysisServices)
                     {
                        if (m_dataSource.Connection.Cubes[m_cube].Properties["IS_WRITE_ENABLED"] != null)
                        {
                           m_isWriteEnabled = (bool) cube.Properties["IS_WRITE_ENABLED"].Value;
                        }
                     }

                     break;
                  
                  case "dimensions":
                     // Int32.Parse throws when the attribute is absent or not a number, and the
                     // outer handler then abandons the rest of the document.
                     int nodeCount = Int32.Parse(element.GetAttribute("count"));

                     foreach (XmlElement node in element.ChildNodes)
                     {
                        SelectionTree tree = null;
                        
                        // Each tree loads on its own. A failure logs the error, adds a readable
                        // message naming the hierarchy and drops only that tree, so the rest of
                        // the document still loads.
                        try
                        {
                           tree = new SelectionTree();
                           tree.Investigator=this;
                           tree.Load(node, version, allowMessageBox);
                           // Marks the tree as coming from the document. Open later sets Open on
                           // trees it creates from the cube itself.
                           tree.LoadState = SelectionTree.TreeLoadState.Load;

                           if (this.OlapDataSource.SourceType == DocModel.DataSourceType.MicrosoftAnalysisServices)
                           {
                              // Read-write status is asked of the data source per dimension, and
                              // only for Analysis Services.
                              tree.IsReadWrite=this.OlapDataSource.IsDimensionReadWrite(Cube, tree.DimensionUniqueName);
                           }
                           m_dimensions.Add(tree);
                        }
                        catch (DimensionNotFoundException e)
                        {
                           Logger.LogError(e, CYNEZALogLevel.Warning);
                           ErrorCollection.Add("The dimension '" + tree.DimensionUniqueName + "' was not found whilst trying to load the hierarchy '" + tree.HierarchyUniqueName+ "'");
                        }
                        catch (Exception e)
                        {
                           Logger.LogError(e, CYNEZALogLevel.Warning);
                           ErrorCollection.Add("The generic error: " + e.Message + " was raised whilst trying to load the hierarchy '" + tree.HierarchyUniqueName+ "'");
                        }
                     }
                     
                     // Open matches cube hierarchies to the loaded trees by unique name. It
                     // refreshes captions, descriptions and default members on matches and adds
                     // trees only for hierarchies the document lacks. Open clears both suppression
                     // flags when it finishes, so they are set again here for the remainder of the
                     // load.
                     Open();
                     m_suppressSetUndo = true;
                     m_suppressInvokeChange = true;
                     break;

                  case "hyperlinkattributes":

                     foreach (XmlElement node in element.ChildNodes)
                     {
                        HyperlinkAttributes hyper = new HyperlinkAttributes();
                        hyper.Load(node, version);
                        m_hyperlinkAttributes.Add(hyper.LevelName, hyper);

                     }
                     break;

                  case "substitutions":
                     // Saved substitutions replace any held before. Each maps a member unique name
                     // to the text shown in place of its caption.
                     m_substitutions.Clear();
                     foreach (XmlElement node in element.ChildNodes)
                     {
                        string key = node.GetAttribute("memberUniqueName");
                        string text = node.GetAttribute("text");
                        m_substitutions.Add(key, text);
                     }

                     break;
                  
                  case "calculatedCells":

                     foreach (XmlElement node in element.ChildNodes)
                     {
                        // Each calculated cell is loaded from its own child and keyed by its
                        // unique name.
                        CellCalculation cc = new CellCalculation(null);
                        cc.Load(node, version, allowMessageBox);

                        CalculatedCells.Add(cc.UniqueName, cc);
                     }
                     break;

                  case "cellProperties":
                     CellProperties.Load(element);
                     break;

                  case "reportingServicesOptions":
                     ReportingServicesOptions.Load(element);
                     break;

                  case "formAttributes":
                     FormAttributes.Load(element);
                     break;

                  // When no dimensions element has populated the trees yet, Open builds them from
                  // the cube before the axis loads. The axis definition is read from the first
                  // child of this element.
                  case "rowAxis":
                     if (DimensionCount == 0) Open();
                     m_rowAxis.Load((XmlElement) element.FirstChild, version, allowMessageBox);
                     break;

                  case "columnAxis":
                     if (DimensionCount == 0) Open();
                     m_columnAxis.Load((XmlElement) element.FirstChild, version, allowMessageBox);
                     break;

                  case "slicerAxis":
                     if (DimensionCount == 0) Open();
                     m_slicerAxis.Load((XmlElement) element.FirstChild, version, allowMessageBox);
                     break;

               }
            }

            // Ensure that any deferred parameters have their definitions in place.
            // This ensures that dependent parameters are refreshed after loading.
            for (int i = 0; i < m_dimensions.Count; i++) 
            {
               SelectionTree tree = GetDimension(i);
               if (tree.ParameterDefinition != null && tree.Axis != null)
               {
                  // For every tuple on the tree's axis, the list at the tree's position is
                  // replaced by the parameter's initial selection. The previous list's
                  // ToggleDrillState is carried over, so only the selected members change.
                  for (int tupleOrdinal = 0; tupleOrdinal < tree.Axis.TupleCount; tupleOrdinal++)
                  {
                     SelectionTuple tuple = tree.Axis.GetTupleByIndex(tupleOrdinal);
                     bool toggleDrillState = tuple.GetList(tree.Axis.IndexOfDimension(tree)).ToggleDrillState;
                     tuple.SetList(tree.ParameterDefinition.InitialSelection, tree.Axis.IndexOfDimension(tree));
                     tuple.GetList(tree.Axis.IndexOfDimension(tree)).ToggleDrillState = toggleDrillState;
                  }
               }
            }
         }
         catch (CubeNotFoundException e)
         {
            // Reached only when the cube lookup failed. Marking the investigator invalid lets
            // callers tell a broken report apart from one with ordinary load warnings.
            string err = "The cube '" + m_cube + "' no longer exists in the database.";
            ErrorCollection.Add(err);
            Logger.LogError(new Exception(err + "\n" + e.ToString()), CYNEZALogLevel.Fatal);
            m_valid = false;
 
         }
         catch (Exception e)
         {
            string err = "AdomdInvestigator::Load - exception caught of type '" + e.GetType().ToString() + "'\n\n";
            if (m_cube != null) 
               err += "Cube=" + m_cube;
            else
               err += "Cube=null";
            ErrorCollection.Add(err);
            Logger.LogError(new Exception(err + "\n" + e.ToString()), CYNEZALogLevel.Warning);
         }

         // The state is set to Loaded even after an error, so callers must read ErrorCollection or
         // the validity flag to detect failure.
         m_state = InvestigatorState.Loaded;
         IsModified = false;

         m_suppressSetUndo = false;
         m_suppressInvokeChange = false;
      }

      /// <summary>
      /// The grid has rowLabelCnt label columns on the left and colLabelCnt label rows on top, and
      /// the remaining cells index the cellset after subtracting those offsets. With 2 label
      /// columns and 1 label row: (0,0) is the dead corner, (1,2) is the row label from row
      /// position 1, member 1, (4,0) is the column label from column position 2, member 0, and
      /// (3,4) is the data cell at cellset[1,3]. Reading ColumnCount and RowCount first matters,
      /// because an empty axis sets m_zeroRecords, which the following test depends on.
      /// </summary>
      public override DocModel.DocTable.DataField GetData(int column, int row)
      {
         int col = column;
         int rw = row;
         int rowLabelCnt = RowLabelCount;
         int colLabelCnt = ColumnLabelCount;
         int colCnt = ColumnCount;
         int rowCnt = RowCount;
         DocModel.DocTable.DataField fld = new DocModel.DocTable.DataField();

         if (m_cellset != null && !m_zeroRecords)
         {

            if (col >= rowLabelCnt && rw >= colLabelCnt)  // data cell
            {
               try 
               {
                  fld.FieldType = DocModel.DocTable.DataField.DataFieldType.DataCell;
                  // The value, formatted value and every cell property are copied. Level is the
                  // depth of the innermost row member, which sits in the last label column. Any
                  // exception turns the cell into "#Error" with the message stored under
                  // ErrorMessage.
                  fld.Data = m_cellset[col - rowLabelCnt, rw-colLabelCnt].Value;
                  fld.FormattedValue = m_cellset[col - rowLabelCnt, rw-colLabelCnt].FormattedValue;
                  Microsoft.AnalysisServices.AdomdClient.Member memDef = m_cellset.Axes[1].Positions[rw-colLabelCnt].Members[rowLabelCnt - 1];
                  fld.Level = memDef.LevelDepth;

                  for (int i = 0; i < m_cellset[col - rowLabelCnt, rw - colLabelCnt].CellProperties.Count; i++)
                     fld.Properties.Add(m_cellset[col - rowLabelCnt, rw - colLabelCnt].CellProperties[i].Name, m_cellset[col - rowLabelCnt, rw - colLabelCnt].CellProperties[i].Value);
               }
               catch (Exception e)
               {
                  fld.Properties.Add("ErrorMessage", e.Message);
                  fld.Data = "#Error";
               }

            }
            else if (col < rowLabelCnt) // row label
            {
               if (rw < colLabelCnt)  
               {
                  // The top-left block where label rows meet label columns holds no data.
                  fld.FieldType = DocModel.DocTable.DataField.DataFieldType.DeadCell;
                  fld.Data = "";
               }
               else  // row label
               {
                  fld.FieldType = DocModel.DocTable.DataField.DataFieldType.RowLabel;
                  Microsoft.AnalysisServices.AdomdClient.Member mem = m_cellset.Axes[1].Positions[rw-colLabelCnt].Members[col];
                     
                  // A substitution for the member's unique name replaces its caption, with
                  // "#BLANK#" turned into a space, so a substitution of just "#BLANK#" shows a
                  // single blank. A member without a unique name uses its caption both as the
                  // shown text and as the UniqueName property.
                  if (mem.UniqueName != null)
                  {
                     fld.Properties.Add("UniqueName", mem.UniqueName);
                     if (m_substitutions.ContainsKey(mem.UniqueName))
                        fld.Data = ((string) m_substitutions.GetByIndex(m_substitutions.IndexOfKey(mem.UniqueName))).Replace("#BLANK#", " ");
                     else
                        fld.Data = mem.Caption;
                  }
                  else 
                  {
                     fld.Properties.Add("UniqueName", mem.Caption);
                     fld.Data = mem.Caption;
                  }

                  fld.Level = mem.LevelDepth;

                  // Only member properties whose value has non-empty text are copied onto the
                  // field.
                  if (mem.Properties.Count > 0)
                  {
                     for (int i=0; i < mem.Properties.Count; i++)
                     {
                        if (mem.Properties[i].Value.ToString().Length > 0)
                        {
                           fld.Properties.Add(mem.Properties[i].Name, mem.Properties[i].Value);
                        }
                     }
                  }

                  // The hyperlink lookup gets the member's level name, a function giving the
                  // unique name of any member on the same row position, the one-based label column
                  // and the row orientation. A URL is attached only when one is returned.
                  string url = HyperlinkUrl(mem.LevelName, i => m_cellset.Axes[1].Positions[rw - colLabelCnt].Members[i].UniqueName, col + 1, AxisOrientation.Row);
                  if (url != null)
                     fld.Properties.Add("CYNEZA_URL", url);

               }
            }
            else if (rw < colLabelCnt && col >= rowLabelCnt)// column label
            {
               // Column labels mirror row labels, but read the column position at the grid column
               // and the member at the grid row.
               fld.FieldType = DocModel.DocTable.DataField.DataFieldType.ColumnLabel;
               Microsoft.AnalysisServices.AdomdClient.Member mem = m_cellset.Axes[0].Positions[col-rowLabelCnt].Members[rw];

               if (mem.UniqueName != null)
               {
                  fld.Properties.Add("UniqueName", mem.UniqueName);
                  if (m_substitutions.ContainsKey(mem.UniqueName))
                     fld.Data = ((string) m_substitutions.GetByIndex(m_substitutions.IndexOfKey(mem.UniqueName))).Replace("#BLANK#", " ");
                  else
                     fld.Data = mem.Caption;
               }
               else 
               {
                  fld.Properties.Add("UniqueName", mem.Caption);
                  fld.Data = mem.Caption;
               }


               fld.Level = mem.LevelDepth;
               if (mem.Properties.Count > 0)
               {
                  for (int i=0; i < mem.Properties.Count; i++)
                  {
                     if (mem.Properties[i].Value.ToString().Length > 0)
                     {
                        fld.Properties.Add(mem.Properties[i].Name, mem.Properties[i].Value);
                     }
                  }
               }

               // The one-based label row is passed here, together with a function over the members
               // of the same column position.
               string url = HyperlinkUrl(mem.LevelName, i => m_cellset.Axes[0].Positions[col - rowLabelCnt].Members[i].UniqueName, rw + 1, AxisOrientation.Column);
               if (url != null)
                  fld.Properties.Add("CYNEZA_URL", url);
            }

            // check if this column row is expanded
            if (rw >= colLabelCnt+1)
            {
               col = rowLabelCnt-1;
               Microsoft.AnalysisServices.AdomdClient.Member mem = m_cellset.Axes[1].Positions[rw-colLabelCnt-1].Members[col];
               Microsoft.AnalysisServices.AdomdClient.Member nextMem = m_cellset.Axes[1].Positions[rw-colLabelCnt].Members[col];

               if (nextMem.ChildCount > 0 && nextMem.LevelDepth < mem.LevelDepth) fld.IsExpanded = true;
            }
         }
         else
         {
            // Covers both a missing cellset and an empty axis. Every cell then reads "No Data" at
            // level 0.
            fld.Level = 0;
            fld.Data = "No Data";
         }

         return fld;
      }

      /// <summary>
      /// Data cells and the dead corner report 0. For label cells, GetChildren on the member at the
      /// matching position supplies the count.
      /// </summary>
      public override long GetChildCount(int column, int row)
      {
         int col = column;
         int rw = row;
         
         if (col >= RowLabelCount && rw >= ColumnLabelCount)  // data cell
         {
            return 0;
         }
         else if (col < RowLabelCount)    // row label
         {
            if (rw < ColumnLabelCount)  
            {
               return 0;
            }
            else
            {
               Microsoft.AnalysisServices.AdomdClient.Member mem = m_cellset.Axes[1].Positions[rw-ColumnLabelCount].Members[col];
               return mem.GetChildren().Count;
            }
         }
         else if (rw < ColumnLabelCount && col >= RowLabelCount)    // column label
         {
            Microsoft.AnalysisServices.AdomdClient.Member mem = m_cellset.Axes[0].Positions[col-RowLabelCount].Members[rw];
            return mem.GetChildren().Count;
         }
         return 0;
      }
      
      

      /// <summary>
      /// The reference is turned into grid ordinals by OrdinalsFromCellRef. Problems come back as
      /// message strings in place of a value rather than as exceptions.
      /// </summary>
      public override object GetCellValue(string cellRef)
      {
         int column = -1;
         int row = -1;
         if (!OrdinalsFromCellRef(cellRef, ref column, ref row))
            return "The cell reference '" + cellRef + "' is invalid";

         if (column > ColumnCount || row > RowCount || column < 0 || row < 0)
         {
            return "The cell reference '" + cellRef + "' refers to a cell that is outside the query.";
         }
         return GetData(column, row).Data;
      }

      internal override bool NeedCommit
      {
         get{return (m_transaction != null ? true : false);}
      }

      /// <summary>
      /// The ordinals index the cellset's data cells directly, with no label offsets. Grid
      /// coordinates from GetData would first need the label counts subtracted.
      /// </summary>
      internal override object CellValue(int columnOrdinal, int rowOrdinal)
      {
         if(m_cellset == null) throw new Exception("AdomdInvestigator::CellValue called when there is no valid cellset");
         return m_cellset.Cells[columnOrdinal, rowOrdinal].Value;
      }

      /// <summary>
      /// The value is written into the query text in the invariant culture. A weight expression
      /// is added only for the two weighted allocation types.
      /// </summary>
      public override void UpdateCell(int column, int row, object newValue)
      {
         // With a value of 12.5, WeightedAllocation and a weight expression, the statement reads
         // UPDATE CUBE [cube] SET (tuple) = 12.5 USE_WEIGHTED_ALLOCATION BY expression. The
         // invariant culture keeps the decimal point as "." in every locale. Allocation types not
         // listed in the switch add no clause.
         string update = "UPDATE CUBE [" + m_cube + "] SET (" + CellTuple(column, row) + ") = " + Convert.ToString(newValue, System.Globalization.CultureInfo.InvariantCulture);

         switch (Allocation)
         {
            case AllocationType.EqualAllocation:
               update += " USE_EQUAL_ALLOCATION";
               break;
            case AllocationType.EqualIncrement:
               update += " USE_EQUAL_INCREMENT";
               break;
            case AllocationType.WeightedAllocation:
               update += " USE_WEIGHTED_ALLOCATION";
               if (WeightExpression != null) update += " BY " + WeightExpression;
               break;
            case AllocationType.WeightedIncrement:
               update += " USE_WEIGHTED_INCREMENT";
               if (WeightExpression != null) update += " BY " + WeightExpression;
               break;
         }
         // Records whether this call opened the transaction. On failure only such a transaction is
         // rolled back, so writes already pending from earlier calls survive.
         bool began = false;
         try
         {
            if (m_transaction == null) { m_transaction = m_dataSource.Connection.BeginTransaction(); began = true; }
            AdomdCommand command = m_dataSource.Connection.CreateCommand();
            command.CommandText = update;
            command.Execute();
            command.Dispose();

            // Even if the transaction has been started, the cellset will
            // not have changed unless the data has been committed and can't
            // be changed for write back, where a transaction is started. 
            // Because the investigator exposes data not in the cellset but 
            // derived from it, we must always refresh internal cache within dll
            RefreshCellset(false);
         }
         catch (Exception e)
         {
            // The failure is logged at Inform level and not rethrown, so the caller receives no
            // signal that the write did not apply.
            Logger.LogError(e, CYNEZALogLevel.Inform);
            // A transaction that only this failed update opened holds nothing to commit.
            if (began) { m_transaction.Rollback(); m_transaction = null; }
         }
      }

      /// <summary>
      /// Re-runs the stored MDX text on the same connection and replaces the cellset. The flag
      /// passed to InvokeDataRefreshed tells listeners whether the change was committed. Without a
      /// cellset it does nothing, so nothing is executed before a first query.
      /// </summary>
      internal override void RefreshCellset(bool dataCommitted)
      {
         if (m_cellset == null) return;

         AdomdCommand command = m_dataSource.Connection.CreateCommand();
         command = m_dataSource.Connection.CreateCommand();
         command.CommandText = m_strMdx;
         m_cellset = command.ExecuteCellSet();
         command.Dispose();
         InvokeDataRefreshed(dataCommitted);
      }

      /// <summary>
      /// A failed commit shows an error box. The transaction is still dropped and the cellset
      /// refreshed either way, so NeedCommit is false afterwards.
      /// </summary>
      internal override void CommitUpdates()
      {
         if (m_transaction != null)
         {
            try
            {
               m_transaction.Commit();
            }
            catch (Exception e)
            {
               Logger.LogError(e, CYNEZALogLevel.Warning);
               MessageBox.Show("A problem occurred whilst trying to commit the data changes. The error message was\n\n" + e.Message, "Error", 
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
            m_transaction = null;

            RefreshCellset(true);
         
         }
      }

      /// <summary>
      /// Mirrors CommitUpdates: a failure is reported by message box, and the transaction is still
      /// cleared and the data re-read.
      /// </summary>
      internal override void RollbackUpdates()
      {
         if (m_transaction != null)
         {
            try
            {
               m_transaction.Rollback();
            }
            catch (Exception e)
            {
               Logger.LogError(e, CYNEZALogLevel.Warning);
               MessageBox.Show("A problem occurred whilst trying to roll back the data changes. The error message was\n\n" + e.Message, "Error", 
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

               m_transaction = null;
            RefreshCellset(true);
         }
      }

      public override DocModel.IDataSource DataSource
      {
         get{return m_dataSource;}
         // Assignment goes through OlapDataSource, so the same cast and the same conditional Open
         // apply.
         set{this.OlapDataSource = (AdomdDataSource) value;}
      }
      
      public override DialogResult ShowQueryDialog()
      {
         return this.ShowQueryDialog(DocModel.DocTable.QueryMode.ShowDialogLeaveOpen);
      }

      /// <summary>
      /// Each overload builds a new dialog bound to this investigator, sets the query mode and,
      /// where given, the feature set, and shows it modally.
      /// </summary>
      public override DialogResult ShowQueryDialog(DocModel.DocTable.QueryMode mode)
      {
         CYNEZA.Olap.UI.InvestigatorDialog2007 dlg = new CYNEZA.Olap.UI.InvestigatorDialog2007(this);

         dlg.QueryMode = mode;
         return dlg.ShowDialog();
      }

      public override DialogResult ShowQueryDialog(DocModel.DocTable.QueryMode mode, InvestigatorFeatures features)
      {
         CYNEZA.Olap.UI.InvestigatorDialog2007 dlg = new CYNEZA.Olap.UI.InvestigatorDialog2007(this);

         dlg.QueryMode = mode;
         dlg.Features = features;
         return dlg.ShowDialog();
      }

      public override DialogResult ShowQueryDialog(DocModel.DocTable.QueryMode mode, DocModel.DocTable.DocTable table)
      {
         CYNEZA.Olap.UI.InvestigatorDialog2007 dlg = new CYNEZA.Olap.UI.InvestigatorDialog2007(this);

         dlg.QueryMode = mode;
         return dlg.ShowDialog();
      }

      public override DialogResult ShowQueryDialog(DocModel.DocTable.QueryMode mode, DocModel.DocTable.DocTable table, InvestigatorFeatures features)
      {
         CYNEZA.Olap.UI.InvestigatorDialog2007 dlg = new CYNEZA.Olap.UI.InvestigatorDialog2007(this);

         dlg.QueryMode = mode;
         dlg.Features = features;
         return dlg.ShowDialog();
      }

      /// <summary>
      /// Runs the base step, then stops with no cellset when no cube is named or all three axes are
      /// empty, raising Executed in both cases. Next, BeforeExecute listeners may cancel. Override
      /// MDX takes precedence over the generated text. The server is skipped when a cellset exists
      /// and the MDX is unchanged. Failures are logged when message boxes are allowed and rethrown
      /// otherwise.
      /// </summary>
      protected override void Execute(bool allowMessageBox)
      {
         base.Execute(allowMessageBox);

         if (m_cube == null) 
         {
            m_cellset = null;
            m_valid = false;
            InvokeExecuted();
            return;
         }

         if (m_columnAxis.DimensionCount == 0 && m_rowAxis.DimensionCount == 0 && m_slicerAxis.DimensionCount == 0) 
         {
            m_cellset = null;
            m_valid = false;
            InvokeExecuted();
            return;
         }

         CYNEZA.Olap.Investigator.BeforeExecuteEventArgs ex = new Investigator.BeforeExecuteEventArgs();
         InvokeBeforeExecute(ex);
         // A cancelled run returns before the try, so the previous cellset, m_noData and
         // m_zeroRecords stay as they were and Executed is not raised.
         if (ex.CancelExecute)
            return;

         m_zeroRecords = false;
         try
         {
            string mdx;
            if (m_overrideMdx != null)
               mdx = m_overrideMdx;
            else
               mdx = this.Mdx;

            // no need to refetch cellset if its the same as before
            if (m_cellset != null && mdx == m_strMdx)
            {
               m_executing = false;
               return;
            }

            // The text is recorded before executing, so RefreshCellset and the unchanged-query
            // test both see the latest request.
            m_strMdx = mdx;
            if (mdx == null)
            {
               // A null MDX produces an error box only when message boxes are allowed, and then
               // the method continues to raise Executed.
               if (allowMessageBox == true)
                  MessageBox.Show("MDX Expression cannot be null.", "Error", 
                     MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
               try
               {
                  AdomdCommand command = new AdomdCommand();
                  command.Connection = m_dataSource.Connection;
                  command.CommandText = mdx;

                  m_cellset = (CellSet) command.Execute();

                  m_valid = true;
               }
               catch (Exception e)
               {
                  m_cellset = null;
                  m_valid = false;
                  if (allowMessageBox)
                  {
                     Logger.LogError(e, CYNEZALogLevel.Inform);
                  }
                  else
                     throw e;
               }
            }

            InvokeExecuted();

         }
         catch (MdxException e)
         {
            m_cellset = null;
            m_valid = false;

            if (allowMessageBox)
            {
               Logger.LogError(e, CYNEZALogLevel.Inform);
            }
            else
               throw e;
         }
         
         finally
         {
            // This runs for every path inside the try, including the early return for an unchanged
            // query. m_noData becomes true when there is no cellset or either of the first two
            // axes has no positions.
            if (m_cellset == null || m_cellset.Axes[0].Positions.Count ==0 || m_cellset.Axes[1].Positions.Count == 0)
               m_noData = true;
            else
               m_noData = false;
         }
      }

      /// <summary>
      /// Follows Execute's checks and MDX choice but raises no BeforeExecute event and shows no
      /// message boxes. A ThreadAbortException is swallowed, so aborting the worker thread ends
      /// quietly. Any other error is only logged.
      /// </summary>
      internal override void AsyncExecute()
      {
         try
         {
            if (m_cube == null) 
            {
               m_cellset = null;
               m_valid = false;
               return;
            }
            if (m_columnAxis.DimensionCount == 0 && m_rowAxis.DimensionCount == 0 && m_slicerAxis.DimensionCount == 0) 
            {
               m_cellset = null;
               m_valid = false;
               InvokeExecuted();
               return;
            }

            base.AsyncExecute();
            m_zeroRecords = false;

            string mdx;
            if (m_overrideMdx != null)
               mdx = m_overrideMdx;
            else
               mdx = this.Mdx;

            // no need to refetch cellset if its the same as before
            if (m_cellset != null && mdx == m_strMdx)
            {
               m_executing = false;
               return;
            }

            AdomdCommand command = new AdomdCommand();
            command.Connection = m_dataSource.Connection;
            command.CommandText = mdx;
            // As in Execute, the text is recorded before the query runs.
            m_strMdx = mdx;

            m_cellset = (CellSet) command.Execute();

            m_valid = true;


            if (m_cellset == null || m_cellset.Axes[0].Positions.Count ==0 || m_cellset.Axes[1].Positions.Count == 0)
               m_noData = true;
            else
               m_noData = false;

         }
         catch (System.Threading.ThreadAbortException) {}
         catch (Exception e)
         {
            Logger.LogError(e, CYNEZALogLevel.Inform);
         }
      }

      /// <summary>
      /// Joins the unique names of every member at the given row position, separated by commas, to
      /// form a tuple such as "[A].[x], [B].[y]". The row is a position index, not a grid row. A
      /// query runs first if no cellset exists.
      /// </summary>
      protected override string RowTuple(int column, int row)
      {
         if (m_cellset == null) Execute();
         string tuple = "";
         for (int ctr = 0; ctr < RowLabelCount; ctr++)
         {
            if (ctr > 0) tuple += ", ";
            Microsoft.AnalysisServices.AdomdClient.Member mem = m_cellset.Axes[1].Positions[row].Members[ctr];
            tuple += mem.UniqueName;
         }
         return tuple;
      }

      /// <summary>
      /// Builds the tuple from the members of the filter axis's single position. It relies on a
      /// cellset already being present.
      /// </summary>
      protected override string SlicerTuple(int column, int row)
      {
         string tuple = "";
         for (int ctr = 0; ctr < m_cellset.OlapInfo.AxesInfo.FilterAxis.Hierarchies.Count; ctr++)
         {
            if (ctr > 0) tuple += ", ";
            Microsoft.AnalysisServices.AdomdClient.Member mem = m_cellset.FilterAxis.Positions[0].Members[ctr];
            tuple += mem.UniqueName;
         }
         return tuple;
      }

      /// <summary>
      /// Returns at once if already open, and throws when no cube is named or the cube is not
      /// found. For each cube dimension it creates or refreshes a SelectionTree per hierarchy.
      /// Analysis Services sources first contribute their attribute hierarchies, flagged as such,
      /// and then every source contributes its user hierarchies. Trees are matched by hierarchy
      /// unique name, so a name seen twice yields one tree. New trees are filled from the cube,
      /// while existing ones, such as those from a loaded document, get fresh captions,
      /// descriptions and default members.
      /// </summary>
      public override void Open()
      {
         if (State == InvestigatorState.Open) return;

         m_suppressSetUndo = true;

         if (m_cube == null)
         {
            m_valid = false;
            throw new Exception("CYNEZA.OLAPControls.Investigator.Open() - Function called when m_cube is set to null");
         }
            
         CubeDef cube = m_dataSource.Connection.Cubes[m_cube];
         if (cube == null)
         {
            throw new CubeNotFoundException(m_cube);
         }
         // Change notifications are suppressed only after the cube checks, so an early throw
         // leaves that flag untouched.
         m_suppressInvokeChange = true;
            
         if (m_rowAxis.TupleCount == 0) 
            m_rowAxis.AddTuple();
         if (m_columnAxis.TupleCount == 0) 
            m_columnAxis.AddTuple();
         if (m_slicerAxis.TupleCount == 0) 
            m_slicerAxis.AddTuple();

         if (m_dataSource.SourceType == DocModel.DataSourceType.MicrosoftAnalysisServices)
         {
            if (m_dataSource.Connection.Cubes[m_cube].Properties["IS_WRITE_ENABLED"] != null)
            {
               m_isWriteEnabled = (bool) m_dataSource.Connection.Cubes[m_cube].Properties["IS_WRITE_ENABLED"].Value;
            }
         }          




         for(int ctr=0; ctr < m_dataSource.Connection.Cubes[m_cube].Dimensions.Count; ctr++)
         {
            Microsoft.AnalysisServices.AdomdClient.Dimension dim = m_dataSource.Connection.Cubes[m_cube].Dimensions[ctr];
            // Get the ReadWrite Ability for a dimension
            bool bDimensionReadWrite = false;
            if (this.OlapDataSource.SourceType == DocModel.DataSourceType.MicrosoftAnalysisServices)
            {
               // IS_READWRITE is read only for Analysis Services. Every other source treats its
               // dimensions as read-only, and the value is applied only to new attribute-hierarchy
               // trees.
               bDimensionReadWrite = (bool) dim.Properties["IS_READWRITE"].Value;
            }

            // Attribute hierarchies are only added for XML for Analysis sources.
            if (this.OlapDataSource.SourceType == DocModel.DataSourceType.MicrosoftAnalysisServices)
            {
               foreach(Microsoft.AnalysisServices.AdomdClient.Hierarchy attributeHierarchy in dim.AttributeHierarchies)
               {
                  SelectionTree tree = GetDimension(attributeHierarchy.UniqueName);
                  if (tree == null)
                  {
                     tree = new SelectionTree(dim.UniqueName, dim.Caption, attributeHierarchy.UniqueName, attributeHierarchy.Caption);
                     tree.IsReadWrite = bDimensionReadWrite;
                     // Descriptions store line breaks as a literal backslash followed by n.
                     // Replacing those two characters gives real newlines for display.
                     tree.Description=attributeHierarchy.Description.Replace(@"\n", "\n");
                     tree.DimensionDescription=dim.Description.Replace(@"\n", "\n");
                     tree.Investigator=this;
                     tree.Fill();
                     tree.LoadState = SelectionTree.TreeLoadState.Open;
                     tree.IsAttributeHierarchy = true;
                     tree.DisplayFolder = attributeHierarchy.DisplayFolder;
                     m_dimensions.Add(tree);
                  }
                  else
                  {
                     tree.DimensionCaption = dim.Caption;
                     tree.DimensionDescription=dim.Description.Replace(@"\n", "\n");
                     tree.HierarchyCaption = attributeHierarchy.Caption;
                     tree.Description=attributeHierarchy.Description.Replace(@"\n", "\n");
                     tree.DefaultMemberUniqueName = attributeHierarchy.DefaultMember;
                  }
               }
            }

            foreach(Microsoft.AnalysisServices.AdomdClient.Hierarchy hie in dim.Hierarchies)
            {
               SelectionTree tree = GetDimension(hie.UniqueName);

               if (tree == null)
               {
                  tree = new SelectionTree(dim.UniqueName, dim.Caption, hie.UniqueName, hie.Caption);
                  tree.Description=hie.Description.Replace(@"\n", "\n");
                  tree.DimensionDescription=dim.Description.Replace(@"\n", "\n");
                  tree.Investigator=this;
                  tree.Fill();
                  tree.LoadState = SelectionTree.TreeLoadState.Open;
                  if (this.OlapDataSource.SourceType == DocModel.DataSourceType.MicrosoftAnalysisServices)
                     tree.DisplayFolder = hie.DisplayFolder;
                  m_dimensions.Add(tree);
               }
               else
               {
                  tree.DimensionCaption = dim.Caption;
                  tree.Description=hie.Description.Replace(@"\n", "\n");
                  tree.DimensionDescription=dim.Description.Replace(@"\n", "\n");
                  tree.HierarchyCaption = hie.Caption;
                  tree.DefaultMemberUniqueName = hie.DefaultMember;

               }
            }
         }

         m_suppressSetUndo = false;
         m_state = InvestigatorState.Open;
         m_suppressInvokeChange = false;
      }

      /// <summary>
      /// Data cells are Protected when any member on their column position, row position or slicer
      /// has children, and Unprotected only when every one is a leaf. For example, a row member for
      /// a year with 12 month children protects all cells in its row. Label cells, and grids with
      /// no cells, return Unknown.
      /// </summary>
      public override DocModel.DocTable.ProtectionLevel GetProtectionLevel(int column, int row)
      {
         if (m_cellset != null && m_cellset.Cells.Count > 0)
         {
            if (column >= RowLabelCount && row >= ColumnLabelCount)  // data cell
            {
               for (int i=0; i < ColumnLabelCount; i++)
               {
                  Microsoft.AnalysisServices.AdomdClient.Member memDef = m_cellset.Axes[0].Positions[column - RowLabelCount].Members[i];
                  if (memDef.ChildCount > 0) return DocModel.DocTable.ProtectionLevel.Protected;
               }
               for (int i=0; i < RowLabelCount; i++)
               {
                  Microsoft.AnalysisServices.AdomdClient.Member memDef = m_cellset.Axes[1].Positions[row - ColumnLabelCount].Members[i];
                  if (memDef.ChildCount > 0) return DocModel.DocTable.ProtectionLevel.Protected;
               }

               // The slicer is checked only when the result has a filter axis. Its members come
               // from that axis's single position.
               if (m_cellset.OlapInfo.AxesInfo.FilterAxis != null)
               {
                  for (int i=0; i < m_cellset.OlapInfo.AxesInfo.FilterAxis.Hierarchies.Count; i++)
                  {
                     Microsoft.AnalysisServices.AdomdClient.Member memDef = m_cellset.FilterAxis.Positions[0].Members[i];
                     if (memDef.ChildCount > 0) return DocModel.DocTable.ProtectionLevel.Protected;
                  }
               }               
               return DocModel.DocTable.ProtectionLevel.Unprotected;
            }
         }
         return DocModel.DocTable.ProtectionLevel.Unknown;
      }

      /// <summary>
      /// Mirrors RowTuple for columns: it joins the unique names of the members at the given column
      /// position and runs a query first when no cellset exists.
      /// </summary>
      protected override string ColumnTuple(int column, int row)
      {
         if (m_cellset == null) Execute();
         string tuple = "";
         for (int ctr = 0; ctr < ColumnLabelCount; ctr++)
         {
            if (ctr > 0) tuple += ", ";
            Microsoft.AnalysisServices.AdomdClient.Member mem = m_cellset.Axes[0].Positions[column].Members[ctr];
            tuple += mem.UniqueName;
         }
         return tuple;
      }

      /// <summary>
      /// Runs a validation query and reads its first cell, which forces the provider to evaluate
      /// the expression; returns the members of each row position as (unique name, caption) pairs.
      /// </summary>
      protected override ArrayList RunValidationQuery(string query)
      {
         AdomdCommand command = new AdomdCommand();
         command.Connection = m_dataSource.Connection;
         command.CommandText = query;

         CellSet cs = (CellSet) command.Execute();

         // An empty cellset skips the read, so no evaluation error can surface from it.
         if (cs.Cells.Count > 0)
         {
            object value = cs.Cells[0].Value; // throws exception if invalid
         }

         ArrayList rows = new ArrayList();
         // Produces one SetValue array per row position, in axis order, each holding the members
         // of that position in hierarchy order.
         foreach (Position position in cs.Axes[1].Positions)
         {
            Investigator.SetValue[] members = new Investigator.SetValue[position.Members.Count];
            for (int i = 0; i < members.Length; i++)
               members[i] = new Investigator.SetValue(position.Members[i].UniqueName, position.Members[i].Caption);
            rows.Add(members);
         }
         return rows;
      }

   }
}
