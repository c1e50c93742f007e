/*
 * Stores cell calculations in two parallel lists, keys and values, paired by position, and
 * notifies the owning investigator when Add or Remove changes them. The base dictionary storage
 * stays unused, so Count reads the key list.
 */
using System;
using System.Collections;

namespace CYNEZA.Olap.InvestigatorInternals
{
    /// <summary>
    /// Collection of CellCalculation objects.
    /// </summary>
    public class CellCalculationCollection : DictionaryBase
    {
		private Investigator m_investigator;
        /// <summary>
        /// Entry i here pairs with entry i in m_values, so every change must touch both lists to
        /// keep them aligned.
        /// </summary>
        private ArrayList m_keys = new ArrayList();
        private ArrayList m_values = new ArrayList();
        internal CellCalculationCollection(Investigator investigator)
        {
			m_investigator = investigator;
        }

        public ArrayList Keys
        {
            get
            {
                return m_keys;
            }
        }
        public ArrayList Values
        {
            get
            {
                return m_values;
            }
        }
        public new int Count
        {
            get
            {
                return this.m_keys.Count;
            }
        }
        /// <summary>
        /// Duplicate keys are not rejected, and the event fires only after both lists grow.
        /// </summary>
        internal void Add(string key, CellCalculation value)
        {
            m_keys.Add(key);
            m_values.Add(value);
			m_investigator.InvokeCalculatedMemberAdded(new Investigator.CalculatedMemberEventArgs(value));
        }
		public void Remove(string key)
		{
			// A missing key gives index -1, which throws here before either list changes; with
			// duplicates, every lookup finds the first match.
			CellCalculation cellcalc =  ((CellCalculation)m_values[m_keys.IndexOf(key)]);
			this.m_values.RemoveAt(m_keys.IndexOf(key));
			m_keys.Remove(key);
			m_investigator.InvokeCalculatedMemberRemoved(new Investigator.CalculatedMemberEventArgs(cellcalc));
		}
        /// <summary>
        /// Unlike Remove, this raises no removal event.
        /// </summary>
        public void RemoveAt(int index)
        {
            m_keys.RemoveAt(index);
		    m_values.RemoveAt(index);
        }
        public bool Contains(string key)
        {
            return m_keys.Contains(key);
        }
        public bool ContainsValue(CellCalculation value)
        {
            return m_values.Contains(value);
        }
        public CellCalculation GetByIndex(int index)
        {
            return ((CellCalculation)m_values[index]);
        }
    }
}
