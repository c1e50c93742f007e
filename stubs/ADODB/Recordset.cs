// Stand-in for the ADO COM library (Interop.ADODB): a forward-only Recordset over the rows of a schema
// rowset or command, with its Fields, and the Property items of the ADOMD stand-in's objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace ADODB
{
   public class Recordset
   {
      private DataTable m_table;
      private int m_row;
      private bool m_open;
      private Fields m_fields;

      internal Recordset(DataTable table)
      {
         m_table = table;
         m_open = table != null;
         m_fields = new Fields(this);
      }

      public bool EOF { get { Check(); return m_row >= m_table.Rows.Count; } }
      public Fields Fields { get { Check(); return m_fields; } }

      public void MoveNext()
      {
         if (EOF) throw new InvalidOperationException("The current record is at the end of the recordset.");
         m_row++;
      }

      public void Close()
      {
         Check();
         m_open = false;
      }

      private void Check()
      {
         if (!m_open) throw new InvalidOperationException("Operation is not allowed when the object is closed.");
      }

      internal DataTable Table { get { return m_table; } }
      internal DataRow Row { get { if (EOF) throw new InvalidOperationException("Either BOF or EOF is True, or the current record has been deleted."); return m_table.Rows[m_row]; } }

      /// <summary>A column value as the OLAP provider hands it to ADO: a missing value is DBNull,
      /// unsigned counts and numbers (cardinalities, level numbers) are doubles, small integers are ints.</summary>
      internal static object Variant(object value)
      {
         if (value == null) return DBNull.Value;
         if (value is uint || value is ulong) return Convert.ToDouble(value);
         if (value is ushort || value is short || value is byte || value is sbyte) return Convert.ToInt32(value);
         return value;
      }
   }

   public class Fields : IEnumerable
   {
      private Recordset m_recordset;

      internal Fields(Recordset recordset) { m_recordset = recordset; }

      public int Count { get { return m_recordset.Table.Columns.Count; } }

      /// <summary>A field by ordinal or by column name.</summary>
      public Field this[object Index]
      {
         get
         {
            DataColumn c = Index is string ? m_recordset.Table.Columns[(string) Index] : m_recordset.Table.Columns[Convert.ToInt32(Index)];
            if (c == null) throw new IndexOutOfRangeException("Item cannot be found in the collection corresponding to the requested name or ordinal.");
            return new Field(m_recordset, c);
         }
      }

      public IEnumerator GetEnumerator()
      {
         List<Field> fields = new List<Field>();
         foreach (DataColumn c in m_recordset.Table.Columns) fields.Add(new Field(m_recordset, c));
         return fields.GetEnumerator();
      }
   }

   public class Field
   {
      private Recordset m_recordset;
      private DataColumn m_column;

      internal Field(Recordset recordset, DataColumn column) { m_recordset = recordset; m_column = column; }

      public string Name { get { return m_column.ColumnName; } }
      public object Value { get { return Recordset.Variant(m_recordset.Row[m_column]); } }
   }

   /// <summary>A named value of an object (a level's or member's properties).</summary>
   public class Property
   {
      private string m_name;
      private object m_value;

      internal Property(string name, object value) { m_name = name; m_value = value; }

      public string Name { get { return m_name; } }
      public object Value { get { return m_value; } }
   }

   public class Properties : IEnumerable
   {
      private List<Property> m_items = new List<Property>();

      internal Properties() { }

      internal void Add(Property p) { m_items.Add(p); }

      public int Count { get { return m_items.Count; } }

      /// <summary>A property by ordinal or by name.</summary>
      public Property this[object Index]
      {
         get
         {
            if (Index is string)
            {
               Property p = m_items.Find(x => string.Equals(x.Name, (string) Index, StringComparison.OrdinalIgnoreCase));
               if (p == null) throw new IndexOutOfRangeException("Item cannot be found in the collection corresponding to the requested name or ordinal.");
               return p;
            }
            return m_items[Convert.ToInt32(Index)];
         }
      }

      public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
   }
}
