/*
 * Describes one level of a dimension tree. Every value except the property list is set by the
 * internal constructor and only read afterwards; the property list is fetched from the owning
 * tree's investigator data source on first use and then cached.
 */
using System;
using System.Collections;

namespace CYNEZA.Olap.InvestigatorInternals
{
	public class SelectionLevel
	{
		private SelectionTree m_dimension;
		private string m_name;
		private string m_uniqueName;
		private string m_caption;
		private int m_type;
		private double m_levelNumber;
		private string m_description;
		private SortedList m_properties;
		

		internal SelectionLevel(SelectionTree dimension, string name, string uniqueName, string caption, int type, double levelNumber, string description)
		{
			m_dimension=dimension;
			m_name=name;
			m_uniqueName=uniqueName;
			m_caption=caption;
			m_type=type;
			m_levelNumber=levelNumber;
			m_description=description;
		}

		internal string Name
		{
			get{return m_name;}
		}
		internal string UniqueName
		{
			get{return m_uniqueName;}
		}
		internal string Caption
		{
			get{return m_caption;}
		}
		internal int Type	// LEVEL_TYPE_ALL.........
		{
			get {return m_type;}
		}
		internal double LevelNumber
		{
			get {return m_levelNumber;}
		}
		internal string Description
		{
			get{return m_description;}
		}
		internal SelectionTree Dimension
		{
			get{return m_dimension;}
		}
		internal SortedList Properties
		{
			get
			{
				// Loading goes through Dimension, so the tree must already belong to an
				// investigator that has a data source. A null result is not cached, so the next
				// read fetches again.
				if (m_properties==null)
					m_properties=m_dimension.Investigator.OlapDataSource.GetLevelProperties(this);
				return m_properties;
			}
		}
	}
}
