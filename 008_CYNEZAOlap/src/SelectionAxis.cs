/*
 * Holds one axis of an OLAP query (row, column or slicer): an ordered list of dimension trees, a
 * list of tuples that each keep one selection list per dimension, axis-level exclusions, and sort,
 * range-filter and value-filter settings. The Mdx getter builds the axis set in stages. It joins
 * the tuple MDX, wraps the result in Except, applies the filters and sort stored on the opposite
 * axis, then adds NonEmpty and Subset for paging or a NON EMPTY prefix, and finally DIMENSION
 * PROPERTIES. Most mutators push an undo entry and raise the investigator's change event. Save and
 * Load round-trip the state as XML attributes and child elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using CYNEZA.Olap.InvestigatorInternals;
using CYNEZA.Olap.UI;
using CYNEZA.Common.Utils;
using System.Globalization;
using CYNEZA.Olap.Plugin.Api;

namespace CYNEZA.Olap
{
	#region SelectionAxis

	/// <summary>
	/// An axis is row, column or slicer. An axis syntax is represented by an MDX 'Set'.
	/// </summary>
	public class SelectionAxis : IUndoRedo
	{

		/// <summary>
		/// Owning investigator. It raises change events, takes undo snapshots and supplies paging
		/// numbers and the opposite axis.
		/// </summary>
		private Investigator m_investigator = null;
		private AxisOrientation m_axis;
		/// <summary>
		/// SelectionTree entries in display order. Position i here matches list i inside every
		/// tuple, because add, remove and swap update the tuples and this list at the same index.
		/// </summary>
		private ArrayList m_dimensions = new ArrayList();
		/// <summary>
		/// SelectionTuple objects. Mdx joins their MDX in this order, and m_tupleIndex points into
		/// this list.
		/// </summary>
		private ArrayList m_tuples = new ArrayList();
		private bool m_cascadeNonEmpty = false;

		/// <summary>
		/// The starting value comes from the InvestigatorOptions singleton when the axis is
		/// constructed. Clear leaves it as it is, so only Load or the setter change it afterwards.
		/// </summary>
		private bool m_nonEmpty = CYNEZA.Olap.UI.InvestigatorOptions.GetInstance().NonEmpty;
		private string m_properties = "";

		/// <summary>
		/// This axis never reads its own sort settings when building MDX. The opposite axis reads
		/// them and orders its own set by SortMember.
		/// </summary>
		private bool m_sort = false;
		private bool m_sortAscending = true;
		private bool m_sortBreakHierarchy = false;
		private bool m_sortEachLevel = false;
		private string m_sortMember = "";

		/// <summary>
		/// Range-filter settings, also read by the opposite axis. The defaults are TopCount and 10,
		/// and Save leaves out type and value when they equal these defaults.
		/// </summary>
		private bool m_filter = false;
		private OlapFilterType m_filterType = OlapFilterType.TopCount;
		private float m_filterValue = 10;
		private string m_filterMember = "";

		/// <summary>
		/// Up to three comparisons against FilterMember, chained by two aggregators. NaN means no
		/// value is set and is written to MDX as null.
		/// </summary>
		private bool m_valueFilter = false;
		private ValueFilterTypeEnum m_valueFilterType = ValueFilterTypeEnum.GT;
		private double m_valueFilterValue = double.NaN;
		private ValueFilterAggregator m_valueFilterAggregator = ValueFilterAggregator.NONE;
        private ValueFilterTypeEnum m_valueFilterType2 = ValueFilterTypeEnum.GT;
        private double m_valueFilterValue2 = double.NaN;
        private ValueFilterAggregator m_valueFilterAggregator2 = ValueFilterAggregator.NONE;
        private ValueFilterTypeEnum m_valueFilterType3 = ValueFilterTypeEnum.GT;
        private double m_valueFilterValue3 = double.NaN;


		/// <summary>
		/// When true, Mdx leaves out the DIMENSION PROPERTIES clause. The opposite axis sets this
		/// while embedding this axis's set inside NonEmpty().
		/// </summary>
		private bool m_suppressProperties = false;

		//used to keep track of exclude requests. These take the form "key=value", eg: "Customer=[Customer].members",
		// which will result in the tuple expression surrounding the following syntax: EXCEPT( <tuple expression> filter)
        private SortedList<string, string> m_excludeList = new SortedList<string, string>();

		/// <summary>
		/// Starts with no tuples. If dimensions are added before a tuple exists, Mdx throws.
		/// AddTuple or ClearAllSelections(true) supplies the first tuple.
		/// </summary>
		internal SelectionAxis(Investigator navigator, AxisOrientation axis)
		{
			m_investigator = navigator;
			m_axis = axis;
		}

		/// <summary>
		/// The orientation of this axis
		/// </summary>
		public AxisOrientation Axis
		{
			get
			{
				return m_axis;
			}
		}

		#region Excludes
		/// <summary>
		/// Counts only axis-level entries, not the exclusions held inside tuple selection lists
		/// that ContainsExclusions also checks.
		/// </summary>
		internal int ExclusionCount
		{
			get
			{
				return m_excludeList.Count;
			}
		}

		/// <summary>
		/// Sets an exclude expression in this axis for the current query. Excluded MDX expressions are tuples,
		/// for example: [Geography].[State-Province].&[AZ].
		/// These cannot be members of the selected dimensions on the same axis.
		/// </summary>
		/// <param name="key">String that makes up the key, which will generally be the UniqueName of the dimension they belong to. If there already exists a key in this axis that matches
		/// the key to be inserted, it will be removed automatically.</param>
		internal void SetExclude(string key, string tupleMdx)
		{
			// Removing first keeps SortedList.Add from throwing ArgumentException on a duplicate
			// key. A change is raised even when the same value is stored again.
			if (m_excludeList.ContainsKey(key))
			{
				m_excludeList.Remove(key);
			}
			m_excludeList.Add(key, tupleMdx);
			m_investigator.InvokeChange(EventArgs.Empty);
		}

		/// <summary>
		/// Removes an exclude expression from the list of exludes to be applied
		/// at the query level.
		/// </summary>
		/// <param name="key">The string that represents the dimension's UniqueName</param>
		internal void ClearExclusion(string key)
		{
			if (m_excludeList.Keys.Contains(key))
			{
				m_excludeList.Remove(key);
				m_investigator.InvokeChange(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Checks only axis-level keys and does not look at the per-list exclusions.
		/// </summary>
		internal bool ContainsExclusion(string key)
		{
			return m_excludeList.ContainsKey(key);

		}

		/// <summary>
		/// True when the axis-level list has entries or when any selection list in any tuple
		/// reports exclusions. The scan walks tuples times dimensions and stops at the first hit.
		/// </summary>
		internal bool ContainsExclusions
		{
			get
			{
				if (m_excludeList.Count > 0)
				{
					return true;
				}
				for (int idx = 0; idx < this.TupleCount; idx++)
				{
					for (int didx = 0; didx < this.DimensionCount; didx++)
					{
						if (GetTupleByIndex(idx).GetList(didx).ContainsExclusions)
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Clears all excludes previously applied to this axis
		/// </summary>
		internal void ClearExclusions()
		{
			// Empties both levels, the axis list and every tuple's lists, and then raises a single
			// change.
			m_excludeList.Clear();
			for (int idx = 0; idx < this.TupleCount; idx++)
			{
				for (int didx = 0; didx < this.DimensionCount; didx++)
				{
					GetTupleByIndex(idx).GetList(didx).ClearExclusions();
				}
			}
			m_investigator.InvokeChange(EventArgs.Empty);
		}
		#endregion

		#region TupleIndex
		/// <summary>
		/// Index of the selected tuple in m_tuples. AddTuple moves it to the new tuple and
		/// DeleteTuple clamps it to the end of the list.
		/// </summary>
		int m_tupleIndex = 0;

		internal int TupleIndex
		{
			get
			{
				return m_tupleIndex;
			}
			set
			{
				// Setting the current value again does nothing and raises no event. Only the upper
				// bound is checked: with 3 tuples, 3 throws and 2 is accepted.
				if (value != m_tupleIndex)
				{
					if (value > m_tuples.Count - 1)
					{
						throw (new Exception("SelectionAxis::TupleIndex - Attempt to set Tuple Index > TupleCount"));
					}
					m_tupleIndex = value;
					InvokeTupleIndexChanged();
				}
			}
		}
		#endregion

		/// <summary>
		/// Resets the collections, properties, sort, filter and exclusion fields to their declared
		/// defaults. Non-empty, cascade, sort-each-level, suppress-properties and the tuple index
		/// keep their values, and no change event is raised.
		/// </summary>
		internal void Clear()
		{
			m_dimensions.Clear();
			m_tuples.Clear();
			m_properties = "";

			m_sort = false;
			m_sortAscending = true;
			m_sortBreakHierarchy = false;
			m_sortMember = "";

			m_filter = false;
			m_filterMember = "";
			m_filterType = OlapFilterType.TopCount;
			m_filterValue = 10;

			m_valueFilter = false;
			m_valueFilterType = ValueFilterTypeEnum.GT;
			m_valueFilterValue = double.NaN;
			m_valueFilterAggregator = ValueFilterAggregator.NONE;
			m_valueFilterType2 = ValueFilterTypeEnum.GT;
			m_valueFilterValue2 = double.NaN;
			m_valueFilterAggregator2 = ValueFilterAggregator.NONE;
			m_valueFilterType3 = ValueFilterTypeEnum.GT;
			m_valueFilterValue3 = double.NaN;

			m_excludeList.Clear();
		}

		//Nonempty
		/// <summary>
		/// Filters the axis to show only non-empty results.
		/// </summary>
		public bool NonEmpty
		{
			get
			{
				return m_nonEmpty;
			}
			set
			{
				// Records the old value for undo before assigning. The page numbers go back to 0
				// so the view starts at the first page, unless changes are being suppressed. The
				// Mdx getter writes m_nonEmpty directly to avoid this path.
				if (m_nonEmpty != value)
				{
					UndoRedoManager.GetInstance().SetUndo(new UndoInfo(this, "nonempty", m_nonEmpty));
					m_nonEmpty = value;
					if (!m_investigator.SuppressInvokeChange)
					{
						m_investigator.PageNumberColumn = m_investigator.PageNumberRow = 0;
					}
					m_investigator.InvokeChange(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Plain flag with no undo entry and no change event.
		/// </summary>
		public bool SuppressProperties
		{
			get
			{
				return m_suppressProperties;
			}
			set
			{
				m_suppressProperties = value;
			}
		}

		/// <summary>
		/// used internally in the undo/redo cycle
		/// </summary>
		/// <param name="action">the name of the action being applied - used to determined
		/// what needs to be done. Actions are "nonempty", "cascadenonempty", "sortascending", "sortdescending", "sorteachlevel"</param>
		/// <param name="stateInfo">The value to set the state as.</param>
		public UndoInfo SetState(string action, object stateInfo)
		{
			// Called during undo/redo. It captures the current value as the inverse UndoInfo, then
			// applies stateInfo through the matching property setter. stateInfo must be a boxed
			// bool, or the cast throws InvalidCastException.
			UndoInfo undo = null;
			switch (action)
			{
				case "nonempty":
					undo = new UndoInfo(this, "nonempty", m_nonEmpty);
					this.NonEmpty = (bool)stateInfo;
					return undo;
				case "cascadenonempty":
					undo = new UndoInfo(this, "cascadenonempty", m_cascadeNonEmpty);
					this.CascadeNonEmpty = (bool)stateInfo;
					return undo;
				case "sortascending":
					undo = new UndoInfo(this, "sortascending", m_sortAscending);
					this.SortAscending = (bool)stateInfo;
					return undo;
				case "sortdescending":
					// The "sortdescending" action switches m_sort, which enables sorting, not the
					// sort direction.
					undo = new UndoInfo(this, "sortdescending", m_sort);
					this.Sort = (bool)stateInfo;
					return undo;
				case "sorteachlevel":
					undo = new UndoInfo(this, "sorteachlevel", m_sortEachLevel);
					// The SortEachLevel setter pushes no undo entry of its own, unlike the other
					// setters called here.
					this.SortEachLevel = (bool)stateInfo;
					return undo;

			}
			// Unknown action names change nothing and return null.
			return null;
		}


		//CascadeNonEmpty
		/// <summary>
		/// Determines whether the dimensions on the pivot image display should have automated drill-down to non-empty 
		/// object results only
		/// </summary>
		public bool CascadeNonEmpty
		{
			get
			{
				return m_cascadeNonEmpty;
			}
			set
			{
				// Unlike NonEmpty, this leaves the page numbers alone. Undo and change happen only
				// on an actual change.
				if (m_cascadeNonEmpty != value)
				{
					UndoRedoManager.GetInstance().SetUndo(new UndoInfo(this, "cascadenonempty", m_cascadeNonEmpty));
					m_cascadeNonEmpty = value;
					m_investigator.InvokeChange(EventArgs.Empty);
				}
			}
		}

		#region DimensionProperties
		internal string DimensionProperties
		{
			get
			{
				return m_properties;
			}
			set
			{
				// Null is ignored so m_properties never becomes null, which Mdx and Save rely on
				// when they read Length.
				if (value != null && m_properties != value)
				{
					m_properties = value;
					m_investigator.InvokeChange(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region Investigator
		internal Investigator Investigator
		{
			get
			{
				return m_investigator;
			}
		}
		#endregion

		#region OrderBy
		/// <summary>
		/// Read by the opposite axis's Mdx. The undo key is "sortdescending", matching the case in
		/// SetState.
		/// </summary>
		internal bool Sort
		{
			get
			{
				return m_sort;
			}
			set
			{
				if (m_sort != value)
				{
					UndoRedoManager.GetInstance().SetUndo(new UndoInfo(this, "sortdescending", m_sort));

					m_sort = value;
					m_investigator.InvokeChange(EventArgs.Empty);
				}
			}
		}

		internal bool SortAscending
		{
			get
			{
				return m_sortAscending;
			}
			set
			{
				if (m_sortAscending != value)
				{
					UndoRedoManager.GetInstance().SetUndo(new UndoInfo(this, "sortascending", m_sortAscending));
					m_sortAscending = value;
					m_investigator.InvokeChange(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// This and the following sort setters only store the value. They push no undo entry and
		/// raise no change event.
		/// </summary>
		internal bool SortBreakHierarchy
		{
			get
			{
				return m_sortBreakHierarchy;
			}
			set
			{
				m_sortBreakHierarchy = value;
			}
		}

		internal bool SortEachLevel
		{
			get
			{
				return m_sortEachLevel;
			}
			set
			{
				m_sortEachLevel = value;
			}
		}

		internal string SortMember
		{
			get
			{
				return m_sortMember;
			}
			set
			{
				m_sortMember = value;
			}
		}
		#endregion

		#region Value Filter
		/// <summary>
		/// The value-filter and range-filter setters only store values, with no undo entry or
		/// change event. The opposite axis reads them the next time it builds MDX.
		/// </summary>
		internal bool ValueFilter
		{
			get
			{
				return m_valueFilter;
			}
			set
			{
				m_valueFilter = value;
			}
		}

		internal ValueFilterTypeEnum ValueFilterType
		{
			get
			{
				return m_valueFilterType;
			}
			set
			{
				m_valueFilterType = value;
			}
		}
        internal ValueFilterTypeEnum ValueFilterType2
        {
            get
            {
                return m_valueFilterType2;
            }
            set
            {
                m_valueFilterType2 = value;
            }
        }
        internal ValueFilterTypeEnum ValueFilterType3
        {
            get
            {
                return m_valueFilterType3;
            }
            set
            {
                m_valueFilterType3 = value;
            }
        }

		internal double ValueFilterValue
		{
			get
			{
				return m_valueFilterValue;
			}
			set
			{
				m_valueFilterValue = value;
			}
		}
        internal double ValueFilterValue2
        {
            get
            {
                return m_valueFilterValue2;
            }
            set
            {
                m_valueFilterValue2 = value;
            }
        }
        internal double ValueFilterValue3
        {
            get
            {
                return m_valueFilterValue3;
            }
            set
            {
                m_valueFilterValue3 = value;
            }
        }


		internal ValueFilterAggregator ValueFilterAggregator
		{
			get
			{
				return m_valueFilterAggregator;
			}
			set
			{
				m_valueFilterAggregator = value;
			}
		}
        /// <summary>
        /// Mdx uses the second aggregator only when the first is not NONE, but Save writes it
        /// whenever it is set.
        /// </summary>
        internal ValueFilterAggregator ValueFilterAggregator2
        {
            get
            {
                return m_valueFilterAggregator2;
            }
            set
            {
                m_valueFilterAggregator2 = value;
            }
        }
		#endregion

		#region Range Filtering
		/// <summary>
		/// Shares FilterMember with the value filter. Mdx applies the range filter after the value
		/// filter.
		/// </summary>
		internal bool RangeFilter
		{
			get
			{
				return m_filter;
			}
			set
			{
				m_filter = value;
			}
		}

		internal OlapFilterType FilterType
		{
			get
			{
				return m_filterType;
			}
			set
			{
				m_filterType = value;
			}
		}

		/// <summary>
		/// The limit passed to the Top/Bottom function: a count, a percentage or a sum target,
		/// depending on FilterType. Mdx writes it in the invariant culture, so 2.5 always becomes
		/// "2.5".
		/// </summary>
		internal float FilterValue
		{
			get
			{
				return m_filterValue;
			}
			set
			{
				m_filterValue = value;
			}
		}

		internal string FilterMember
		{
			get
			{
				return m_filterMember;
			}
			set
			{
				m_filterMember = value;
			}
		}
		#endregion

		#region MDX

		/// <summary>
		/// Builds the set in this order: tuples, Except, value Filter, range Top/Bottom, Order,
		/// then NonEmpty and Subset when paging is on, or a NON EMPTY prefix when it is off, then
		/// DIMENSION PROPERTIES. Each stage wraps the text built so far.
		/// </summary>
		public string Mdx
		{
			get
			{
				// An axis with no dimensions gives null for the slicer and an empty set "{}" for
				// rows or columns.
				if (this.DimensionCount == 0)
				{
					if (this.Axis == AxisOrientation.Slicer)
					{
						return null;
					}
					else
					{
						return "{}";
					}
				}

				// Dimensions with no tuple throw an MdxException carrying a resource key and the
				// axis name.
				if (this.TupleCount == 0)
				{
					throw new MdxException("IDS_MDXNOTUPLE", new string[] { m_axis.ToString() });
				}


				string mdxStr = "";

				// Braces are added only when there are several tuples on a non-slicer axis. A
				// single tuple's MDX is used as it is.
				if (m_tuples.Count > 1 && m_axis != AxisOrientation.Slicer)
				{
					mdxStr += "{";
				}

				for (int idx = 0; idx < m_tuples.Count; idx++)
				{
					string s = ((SelectionTuple)m_tuples[idx]).Mdx;
					// Tuples whose MDX text is empty are skipped.
					if (s.Length > 0)
					{
						if (idx > 0)
						{
							mdxStr += ", ";
						}
						mdxStr += s;
					}
				}
				if (m_tuples.Count > 1 && m_axis != AxisOrientation.Slicer)
				{
					mdxStr += "}";
				}

				// Example: tuples A and B with exclusions X and Y give Except({A, B}, {X, Y}).
				// Exclusions appear in SortedList key order.
				if (m_excludeList.Count > 0)
				{
					mdxStr = "Except(" + mdxStr + ", {";
					for (int idx = 0; idx < m_excludeList.Count; idx++)
					{
						if (idx > 0)
						{
							mdxStr += ", ";
						}
						mdxStr += m_excludeList.Values[idx];
					}
					mdxStr += "})";
				}

				// Value filters, range filters and sorting are stored on the opposite axis and
				// applied to this one. A column axis reads its settings from RowAxis and a row
				// axis reads ColumnAxis, so sorting or filtering by a column's measure shapes the
				// rows.
				if (m_axis != AxisOrientation.Slicer)
				{
					// The slicer gets no filter, sort, paging or properties stages.
					SelectionAxis otherAxis;
					if (m_axis == AxisOrientation.Column)
					{
						otherAxis = m_investigator.RowAxis;
					}
					else
					{

						otherAxis = m_investigator.ColumnAxis;
					}

					// Example: FilterMember M, GT, 100, first aggregator set, LT, NaN gives
					// Filter( set, M > 100 <agg> M < null). The aggregator's enum name is written
					// directly as the operator.
					if (otherAxis.ValueFilter)
					{
						mdxStr = "Filter( " + mdxStr + ", " + otherAxis.FilterMember + " " +
							GetComp(otherAxis.ValueFilterType) + " " + GetVFValue(otherAxis.ValueFilterValue);
						if (otherAxis.m_valueFilterAggregator != ValueFilterAggregator.NONE)
						{
                            mdxStr += " " + otherAxis.ValueFilterAggregator.ToString() + " " + otherAxis.FilterMember + " " +
							    GetComp(otherAxis.ValueFilterType2) + " " + GetVFValue(otherAxis.ValueFilterValue2);
							// The third comparison is reachable only when the first aggregator is
							// also set.
							if (otherAxis.m_valueFilterAggregator2 != ValueFilterAggregator.NONE)
							{
								mdxStr += " " + otherAxis.ValueFilterAggregator2.ToString() + " " + otherAxis.FilterMember + " " +
									GetComp(otherAxis.ValueFilterType3) + " " + GetVFValue(otherAxis.ValueFilterValue3);
							}
						}
						mdxStr += ")";
					}

					// Because this runs after Filter, the Top/Bottom limit is taken from the
					// already filtered set. Example: TopCount with 10 gives TopCount(set, 10, M).
					if (otherAxis.RangeFilter)
					{
						switch (otherAxis.FilterType)
						{

							case OlapFilterType.BottomCount:
								mdxStr = "BottomCount(" + mdxStr + ", " + otherAxis.FilterValue.ToString(CultureInfo.InvariantCulture) + ", " + otherAxis.FilterMember + ")";
								break;
							case OlapFilterType.BottomPercent:
								mdxStr = "BottomPercent(" + mdxStr + ", " + otherAxis.FilterValue.ToString(CultureInfo.InvariantCulture) + ", " + otherAxis.FilterMember + ")";
								break;
							case OlapFilterType.BottomSum:
								mdxStr = "BottomSum(" + mdxStr + ", " + otherAxis.FilterValue.ToString(CultureInfo.InvariantCulture) + ", " + otherAxis.FilterMember + ")";
								break;
							case OlapFilterType.TopCount:
								mdxStr = "TopCount(" + mdxStr + ", " + otherAxis.FilterValue.ToString(CultureInfo.InvariantCulture) + ", " + otherAxis.FilterMember + ")";
								break;
							case OlapFilterType.TopPercent:
								mdxStr = "TopPercent(" + mdxStr + ", " + otherAxis.FilterValue.ToString(CultureInfo.InvariantCulture) + ", " + otherAxis.FilterMember + ")";
								break;
							case OlapFilterType.TopSum:
								mdxStr = "TopSum(" + mdxStr + ", " + otherAxis.FilterValue.ToString(CultureInfo.InvariantCulture) + ", " + otherAxis.FilterMember + ")";
								break;
						}
					}

					// Sorting is the last set stage, so it orders the filtered result. When
					// SortEachLevel is on, no Order() is emitted at all.
					if (otherAxis.Sort && !otherAxis.SortEachLevel)
					{
						string sortType = "";
						// Break hierarchy with ascending order gives BASC, and with descending
						// order gives BDESC. Otherwise the flag is ASC or DESC.
						if (otherAxis.SortBreakHierarchy)
						{
							sortType = "B";
						}
						if (otherAxis.SortAscending)
						{
							sortType += "ASC";
						}
						else
						{
							sortType += "DESC";
						}

						mdxStr = "Order(" + mdxStr + ", " + otherAxis.SortMember + ", " + sortType + ")";
					}
				}

				// With paging on, empty rows must be dropped before Subset counts pages. The set
				// is therefore reduced with NonEmpty() against the opposite axis's set, which is
				// built by a nested call to its Mdx.
				if (m_nonEmpty && m_investigator.UsePaging)
				{
					// SuppressInvokeChange stays on while the other axis's Non Empty and
					// SuppressProperties are toggled. Non Empty is set on its field, so building the
					// text pushes no undo entry and raises no change.
					m_investigator.SuppressInvokeChange = true;

					//disable paging while we build the nonempty sections
					bool usePaging = m_investigator.UsePaging;
					// Paging is off during the nested call, so the embedded set is not wrapped in
					// Subset.
					m_investigator.UsePaging = false;

					//we need to determine if we need to do a commonary on the other axis
					if (m_axis == AxisOrientation.Row && m_investigator.ColumnAxis.DimensionCount > 0)
					{
						// Clearing the other axis's m_nonEmpty keeps a NON EMPTY prefix out of the
						// function argument. SuppressProperties keeps out its DIMENSION PROPERTIES
						// clause. Both values are restored afterwards.
						bool tempNonEmpty = m_investigator.ColumnAxis.NonEmpty;
						m_investigator.ColumnAxis.m_nonEmpty = false;
						bool supProp = m_investigator.ColumnAxis.SuppressProperties;
						m_investigator.ColumnAxis.SuppressProperties = true;
						mdxStr = "NonEmpty(" + mdxStr + ", " + m_investigator.ColumnAxis.Mdx + ")";
						m_investigator.ColumnAxis.m_nonEmpty = tempNonEmpty;
						m_investigator.ColumnAxis.SuppressProperties = supProp;
					}
					if (m_axis == AxisOrientation.Column && m_investigator.RowAxis.DimensionCount > 0)
					{
						bool tempNonEmpty = m_investigator.RowAxis.NonEmpty;
						m_investigator.RowAxis.m_nonEmpty = false;
						bool supProp = m_investigator.RowAxis.SuppressProperties;
						m_investigator.RowAxis.SuppressProperties = true;
						mdxStr = "NonEmpty(" + mdxStr + ", " + m_investigator.RowAxis.Mdx + ")";
						m_investigator.RowAxis.m_nonEmpty = tempNonEmpty;
						m_investigator.RowAxis.SuppressProperties = supProp;
					}
					m_investigator.UsePaging = usePaging;
					m_investigator.SuppressInvokeChange = false;
				}


				// The row axis takes its offset and size from the row page fields, and the column
				// axis takes them from the column page fields.
				if (m_investigator.UsePaging && m_axis != AxisOrientation.Slicer)
				{
					if (m_axis == AxisOrientation.Row)
					{
						//need a dummy field to determine if there are more pages available

						int start = m_investigator.PageNumberRow * m_investigator.PageSizeRow;

						// Example: page 2 with size 50 gives Subset(set, 100, 51). The 51st item
						// only signals that another page exists.
						int count = m_investigator.PageSizeRow + 1;

						mdxStr = "Subset(" + mdxStr + ", " + start.ToString() + ", " + count.ToString() + ")";
					}
					else
					{
						//need a dummy field to determine if there are more pages available
						int start = m_investigator.PageNumberColumn * m_investigator.PageSizeColumn;
						int count = m_investigator.PageSizeColumn + 1;
						mdxStr = "Subset(" + mdxStr + ", " + start.ToString() + ", " + count.ToString() + ")";
					}
				}

				// Without paging, NON EMPTY is prefixed directly, when the other axis has
				// hierarchies.
				if (m_nonEmpty && !m_investigator.UsePaging)
				{
					if (m_axis == AxisOrientation.Row && m_investigator.ColumnAxis.DimensionCount > 0)
					{
						mdxStr = "NON EMPTY " + mdxStr;
					}
					if (m_axis == AxisOrientation.Column && m_investigator.RowAxis.DimensionCount > 0)
					{
						mdxStr = "NON EMPTY " + mdxStr;
					}
				}

				// Added after Subset and NonEmpty because it is a clause of the axis, not part of
				// the set expression.
				if (Axis != AxisOrientation.Slicer && !m_suppressProperties && DimensionProperties.Length > 0)
				{
					mdxStr += " DIMENSION PROPERTIES " + DimensionProperties;
				}

				return mdxStr;
			}
		}

		private string GetComp(ValueFilterTypeEnum type)
		{
			switch (type)
			{
				case ValueFilterTypeEnum.GT:
					return ">";
				case ValueFilterTypeEnum.GE:
					return ">=";
				case ValueFilterTypeEnum.EQ:
					return "=";
				case ValueFilterTypeEnum.NE:
					return "<>";
				case ValueFilterTypeEnum.LE:
					return "<=";
				case ValueFilterTypeEnum.LT:
					return "<";
				// Unknown comparison types fall back to ">".
				default:
					return ">";
			}
		}

		/// <summary>
		/// NaN means no value has been set and becomes the MDX literal null. Other values are
		/// written in the invariant culture.
		/// </summary>
		private string GetVFValue(double d)
		{
			if (double.IsNaN(d))
			{
				return "null";
			}
			return d.ToString(CultureInfo.InvariantCulture);
		}
		#endregion

		/// <summary>
		/// The count of dimensions included in this axis
		/// </summary>
		public int DimensionCount
		{
			get
			{
				return m_dimensions.Count;
			}
		}

		/// <summary>
		/// The count of tuples included in this axis
		/// </summary>
		public int TupleCount
		{
			get
			{
				return m_tuples.Count;
			}
		}

		/// <summary>
		/// includes dimension on this axis/dimension
		/// </summary>
		public void AddDimension(SelectionTree dimension)
		{
			// -1 means append at the end.
			this.AddDimension(dimension, -1);
		}

		/// <summary>
		/// Adds a dimension to this axis at the specified ordinal
		/// </summary>
		public void AddDimension(SelectionTree dimension, int insertOrdinal)
		{

			// Compares orientation, not instance. A dimension already on an axis of this
			// orientation causes no undo entry and no event.
			if (dimension.Axis != null && dimension.Axis.Axis == this.Axis)
			{
				//if equal - already in this axis
				return;
			}

			// The undo snapshot is taken before anything is modified.
			m_investigator.SetUndo();

			// Axis-level exclusions are discarded whenever the dimension set changes here.
			// RemoveDimension does the same.
			if (m_excludeList.Count > 0)
			{
				m_excludeList.Clear();
			}

			// Removal from the previous axis runs with changes suppressed, and the flag goes back
			// to false only if it was false before.
			if (dimension.Axis != null)
			{
				bool supressVal = m_investigator.SuppressInvokeChange;
				m_investigator.SuppressInvokeChange = true;
				dimension.Axis.RemoveDimension(dimension);
				if (!supressVal)
				{
					m_investigator.SuppressInvokeChange = false;
				}
			}
			dimension.Axis = this;
			dimension.SingleSelect = false;
			// Every existing tuple gets a list for the new dimension at the same ordinal, so tuple
			// lists stay aligned with m_dimensions.
			for (int idx = 0; idx < this.TupleCount; idx++)
			{
				SelectionTuple tList = (SelectionTuple)m_tuples[idx];
				if (insertOrdinal >= 0)
				{
					tList.AddDimension(dimension, insertOrdinal);
				}
				else
				{
					tList.AddDimension(dimension);
				}
			}

			if (insertOrdinal >= 0)
			{
				m_dimensions.Insert(insertOrdinal, dimension);
			}
			else
			{
				m_dimensions.Add(dimension);
			}

			// RemoveDimension detaches these two handlers. Delegates to the same instance method
			// compare equal, so -= finds them.
			dimension.CalculatedMemberAdded += new EventHandler(dimension_AddCalculatedMember);
			dimension.CalculatedMemberRenamed += new EventHandler(dimension_CalculatedMemberRenamed);

			// Three notifications go out in order: the investigator change, this axis's Change and
			// DimensionAdded.
			m_investigator.InvokeChange(EventArgs.Empty);
			this.InvokeChange(new DimensionAddedArgs(dimension));
			this.InvokeDimensionAdded(new DimensionAddedArgs(dimension));
		}

		/// <summary>
		/// e must be a CalculatedMemberEventArgs, or the cast throws. Only objects of exactly type
		/// CalculatedMember are handled.
		/// </summary>
		void dimension_CalculatedMemberRenamed(object sender, EventArgs e)
		{
			Investigator.CalculatedMemberEventArgs cArgs = ((Investigator.CalculatedMemberEventArgs)e);
			if (cArgs.CalculatedMember.GetType() == typeof(CalculatedMember))
			{
				CalculatedMember cMember = (CalculatedMember)cArgs.CalculatedMember;
				// The rename is applied when the member is not server-side, or is server-side but
				// existing and unmodified.
				if (cMember.Location != CalculatedMember.CalculationLocation.Server || (cMember.Location == CalculatedMember.CalculationLocation.Server && cMember.State == ModificationState.ExistingUnmodified))
				{
					if (cArgs.CalculatedMember.GetType() == typeof(CalculatedMember))
					{
						// Only the list for the member's own tree is scanned, in every tuple. Each
						// item matching OldUniqueName takes the new unique name and caption. A
						// tree not on this axis has index -1 and nothing changes.
						SelectionTree tree = ((CalculatedMember)cArgs.CalculatedMember).SelectionTree;
						int index = this.IndexOfDimension(tree);
						if (index >= 0)
						{
							for (int tup = 0; tup < this.m_tuples.Count; tup++)
							{
								SelectionTuple tuple = (SelectionTuple)m_tuples[tup];
								SelectionList list = tuple.GetList(index);
								for (int li = 0; li < list.Count; li++)
								{
									SelectionListItem item = list.GetByIndex(li);
									if (item.UniqueName == cArgs.OldUniqueName)
									{
										item.UniqueName = cArgs.CalculatedMember.UniqueName;
										item.Caption = cArgs.CalculatedMember.Caption;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Forwards a dimension's calculated-member addition as this axis's Change, with the
		/// original args.
		/// </summary>
		void dimension_AddCalculatedMember(object sender, EventArgs e)
		{
			this.InvokeChange(e);
		}

		/// <summary>
		/// Removes a dimension on this axis
		/// </summary>
		public void RemoveDimension(SelectionTree dimension)
		{
			// A dimension not on this axis returns quietly. Unlike AddDimension, this method takes
			// no undo snapshot.
			int index = m_dimensions.IndexOf(dimension);
			if (index < 0)
			{
				return;
			}

			if (m_excludeList.Count > 0)
			{
				m_excludeList.Clear();
			}

			// Tuple lists are removed at the dimension's current index before the dimension leaves
			// m_dimensions, so the indexes still match.
			for (int idx = 0; idx < this.TupleCount; idx++)
			{
				SelectionTuple tuple = (SelectionTuple)m_tuples[idx];
				tuple.RemoveDimension(index);
			}
			dimension.Axis = null;
			m_dimensions.Remove(dimension);

			dimension.CalculatedMemberAdded -= new EventHandler(dimension_AddCalculatedMember);
			dimension.CalculatedMemberRenamed -= new EventHandler(dimension_CalculatedMemberRenamed);

			// Both page numbers are reset even when changes are suppressed, unlike the NonEmpty
			// setter.
			m_investigator.PageNumberColumn = m_investigator.PageNumberRow = 0;
			m_investigator.InvokeChange(EventArgs.Empty);
			// Removal also sends DimensionAddedArgs. Listeners tell the two apart by which event
			// fired.
			this.InvokeChange(new DimensionAddedArgs(dimension));
			this.InvokeDimensionRemoved(new DimensionAddedArgs(dimension));

		}

		#region Events
		/// <summary>
		/// Change is raised by InvokeChange, and AddDimension, RemoveDimension and
		/// calculated-member additions call it.
		/// </summary>
		internal event EventHandler Change;

		public event EventHandler DimensionAdded;

		public event EventHandler DimensionRemoved;

		internal event EventHandler TupleAdded;

		internal event EventHandler TupleRemoved;

		internal event EventHandler TupleIndexChanged;

		internal void InvokeChange(EventArgs args)
		{
			if (this.Change != null)
			{
				Change(this, args);
			}
		}

		internal void InvokeChange()
		{
			if (this.Change != null)
			{
				Change(this, new EventArgs());
			}
		}

		void InvokeTupleIndexChanged()
		{
			if (this.TupleIndexChanged != null)
			{
				TupleIndexChanged(this, EventArgs.Empty);
			}
		}

		void InvokeDimensionAdded(DimensionAddedArgs args)
		{
			if (this.DimensionAdded != null)
			{
				DimensionAdded(this, args);
			}
		}

		void InvokeDimensionRemoved(DimensionAddedArgs args)
		{
			if (this.DimensionRemoved != null)
			{
				DimensionRemoved(this, args);
			}
		}

		void InvokeTupleAdded()
		{
			if (this.TupleAdded != null)
			{
				TupleAdded(this, EventArgs.Empty);
			}
		}

		void InvokeTupleRemoved(SelectionTuple tuple)
		{
			if (this.TupleRemoved != null)
			{
				TupleRemoved(this, new TupleRemovedArgs(tuple));
			}
		}
		#endregion


		/// <summary>
		/// retrieves the SelectionTuple at the specified index
		/// </summary>
		public SelectionTuple GetTupleByIndex(int index)
		{
			// Returns null only for an empty axis. With tuples present, an index out of range
			// throws ArgumentOutOfRangeException from ArrayList.
			if (m_tuples.Count > 0)
			{
				return (SelectionTuple)m_tuples[index];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Both accessors throw when there are no tuples, because m_tupleIndex is read from an
		/// empty list.
		/// </summary>
		public SelectionTuple SelectedTuple
		{
			get
			{
				return (SelectionTuple) m_tuples[m_tupleIndex];
			}
			set
			{
				// Equals is used for matching. A tuple that does not belong to this axis is
				// ignored without error.
				if (m_tuples[m_tupleIndex].Equals(value))
				{
					return;
				}

				for (int idx = 0; idx < m_tuples.Count; idx++)
				{
					if (m_tuples[idx].Equals(value))
					{
						m_tupleIndex = idx;
						this.InvokeTupleIndexChanged();
						break;
					}
				}
			}

		}
        /// <summary>
        /// retrieves the selection dimension at the specified index.
        /// </summary>
        public SelectionTree GetDimensionByIndex(int index)
        {
            // Out-of-range indexes return null instead of throwing, unlike GetTupleByIndex.
            if (index < 0 || index >= m_dimensions.Count)
            {
                return null;
            }
            return (SelectionTree)m_dimensions[index];
        }

		/// <summary>
		/// The snapshot comes first. The new tuple becomes the selected one, and TupleAdded,
		/// TupleIndexChanged and the investigator change fire in that order.
		/// </summary>
		internal SelectionTuple AddTuple()
		{
			m_investigator.SetUndo();
			SelectionTuple tuple = new SelectionTuple(this);
			m_tuples.Add(tuple);
			m_tupleIndex = m_tuples.Count - 1;
			InvokeTupleAdded();
			this.InvokeTupleIndexChanged();
			m_investigator.InvokeChange(EventArgs.Empty);
			return tuple;
		}

		/// <summary>
		/// A tuple not in the list leaves m_tuples unchanged, but undo and events still happen.
		/// </summary>
		internal void DeleteTuple(SelectionTuple tuple)
		{
			m_investigator.SetUndo();
			m_tuples.Remove(tuple);
			// Clamping example: deleting from 3 tuples while index 2 is selected gives index 1,
			// and deleting the only tuple leaves -1. TupleIndexChanged is not raised here.
			if (m_tupleIndex > m_tuples.Count - 1)
			{
				m_tupleIndex = m_tuples.Count - 1;
			}
			InvokeTupleRemoved(tuple);
			m_investigator.InvokeChange(EventArgs.Empty);
		}

		/// <summary>
		/// Retrieves the position of a dimension in this axis
		/// </summary>
		public int IndexOfDimension(SelectionTree dimension)
		{
			return m_dimensions.IndexOf(dimension);
		}

		/// <summary>
		/// Clears each dimension tree's selections and leaves the tuple lists as they are.
		/// </summary>
		internal void ClearAllSelections()
		{
			for (int idx = 0; idx < this.DimensionCount; idx++)
			{
				GetDimensionByIndex(idx).ClearSelections();
			}
		}

		/// <summary>
		/// The reset replaces all tuples with one new tuple through AddTuple, which takes an undo
		/// snapshot and raises events.
		/// </summary>
		internal void ClearAllSelections(bool resetTuples)
		{
			if (resetTuples)
			{
				m_tuples.Clear();
				this.AddTuple();
			}
			ClearAllSelections();
		}

		internal XmlElement Save(XmlElement parent)
		{
			// Filter values are written with en-US formatting so that saved files read back the
			// same under any culture.
			CultureInfo ic = new CultureInfo("en-US");

			// The element is named after the runtime type's full name. Most settings are written
			// only when they differ from defaults, and Load's call to Clear restores defaults for
			// missing attributes.
			XmlElement Element = parent.OwnerDocument.CreateElement(GetType().ToString());
			parent.InsertAfter(Element, parent.LastChild);

			//properties
			Element.SetAttribute("axis", m_axis.ToString());
			if (m_properties.Length > 0)
			{
				Element.SetAttribute("dimensionProperties", m_properties);
			}
			// Always written. Its starting value comes from the user's options, so leaving it out
			// would make the reload depend on the options of whoever loads the file.
			Element.SetAttribute("nonEmpty", m_nonEmpty.ToString());
			if (m_cascadeNonEmpty)
			{
				Element.SetAttribute("cascadeNonEmpty", m_cascadeNonEmpty.ToString());
			}

			if (m_sort)
			{
				Element.SetAttribute("sort", m_sort.ToString());
				if (!m_sortAscending)
				{
					Element.SetAttribute("sortAscending", m_sortAscending.ToString());
				}
				if (m_sortBreakHierarchy)
				{
					Element.SetAttribute("sortBreakHierarchy", m_sortBreakHierarchy.ToString());
				}
				if (m_sortEachLevel)
				{
					Element.SetAttribute("sortEachLevel", m_sortEachLevel.ToString());
				}
				if (m_sortMember.Length > 0)
				{
					Element.SetAttribute("sortMember", m_sortMember);
				}
			}

			// FilterMember is shared by both filter kinds, so it is saved when either one is on.
			if (m_filter || m_valueFilter)
			{

				if (m_filterMember.Length > 0)
				{
					Element.SetAttribute("filterMember", m_filterMember);
				}
			}

			if (m_filter)
			{
				Element.SetAttribute("filter", m_filter.ToString());
				if (m_filterType != OlapFilterType.TopCount)
				{
					Element.SetAttribute("filterType", m_filterType.ToString());
				}
				if (m_filterValue != 10)
				{
					Element.SetAttribute("filterValue", m_filterValue.ToString(ic));
				}
			}
			if (m_valueFilter)
			{
				Element.SetAttribute("valueFilter", m_valueFilter.ToString());
				if (m_valueFilterType != ValueFilterTypeEnum.GT)
				{
					Element.SetAttribute("valueFilterType", m_valueFilterType.ToString());
				}
				if (!double.IsNaN(m_valueFilterValue))
				{
					Element.SetAttribute("valueFilterValue", m_valueFilterValue.ToString(ic));
				}
				if (m_valueFilterAggregator != ValueFilterAggregator.NONE)
				{
					Element.SetAttribute("valueFilterAggregator", m_valueFilterAggregator.ToString());
					Element.SetAttribute("valueFilterType2", m_valueFilterType2.ToString());
					if (!double.IsNaN(m_valueFilterValue2))
					{
						Element.SetAttribute("valueFilterValue2", m_valueFilterValue2.ToString(ic));
					}
				}
				// Written independently of the first aggregator, although Mdx ignores it unless
				// the first aggregator is set.
				if (m_valueFilterAggregator2 != ValueFilterAggregator.NONE)
				{
					Element.SetAttribute("valueFilterAggregator2", m_valueFilterAggregator2.ToString());
					Element.SetAttribute("valueFilterType3", m_valueFilterType3.ToString());
					if (!double.IsNaN(m_valueFilterValue3))
					{
						Element.SetAttribute("valueFilterValue3", m_valueFilterValue3.ToString(ic));
					}
				}
			}


			// Children are named dimension0, dimension1 and so on, in axis order. Load reads them
			// in document order, not by name.
			XmlElement Element2 = parent.OwnerDocument.CreateElement("dimensions");
			Element.InsertAfter(Element2, Element.LastChild);
			//save using unique names
			for (int idx = 0; idx < m_dimensions.Count; idx++)
			{
				SelectionTree dimension = (SelectionTree)m_dimensions[idx];
				XmlElement e = Element2.OwnerDocument.CreateElement("dimension" + idx.ToString());
				e.SetAttribute("hierarchyUniqueName", dimension.HierarchyUniqueName);
				Element2.InsertAfter(e, Element2.LastChild);
			}

			// Each tuple serializes itself under the tuples element, in list order.
			XmlElement Element3 = parent.OwnerDocument.CreateElement("tuples");
			Element.InsertAfter(Element3, Element.LastChild);
			for (int idx = 0; idx < m_tuples.Count; idx++)
			{
				SelectionTuple tl = (SelectionTuple)m_tuples[idx];
				tl.Save(Element3);
			}

			// Keys and values are saved in SortedList order. Load adds them back with Add.
			if (m_excludeList.Count > 0)
			{
				XmlElement ExcElement = parent.OwnerDocument.CreateElement("exclusions");
				Element.InsertAfter(ExcElement, Element.LastChild);
				for (int idx = 0; idx < m_excludeList.Count; idx++)
				{
					XmlElement e = parent.OwnerDocument.CreateElement("exclude");
                    ExcElement.InsertAfter(e, ExcElement.LastChild);
					e.SetAttribute("key", m_excludeList.Keys[idx]);
					e.SetAttribute("value", m_excludeList.Values[idx]);
				}
			}
			return Element;
		}

		/// <summary>
		/// Clear runs first so attributes absent from the file take defaults. Invalid bool, enum or
		/// number text throws from the Parse calls. Numbers use en-US, matching Save.
		/// </summary>
		internal void Load(XmlElement parent, string version, bool allowMessageBox)
		{
			Clear();

			CultureInfo ic = new CultureInfo("en-US");
			foreach (XmlAttribute attribute in parent.Attributes)
			{
				switch (attribute.Name)
				{
					//properties
					case "axis":
						// The orientation stored in the file overwrites the one given at
						// construction.
						m_axis = (AxisOrientation)Enum.Parse(typeof(AxisOrientation), attribute.Value);
						break;
					case "nonEmpty":
						m_nonEmpty = bool.Parse(attribute.Value);
						break;
					case "cascadeNonEmpty":
						m_cascadeNonEmpty = bool.Parse(attribute.Value);
						break;
					case "dimensionProperties":
						m_properties = attribute.Value;
						break;
					case "sort":
						m_sort = bool.Parse(attribute.Value);
						break;
					case "sortAscending":
						m_sortAscending = bool.Parse(attribute.Value);
						break;
					case "sortBreakHierarchy":
						m_sortBreakHierarchy = bool.Parse(attribute.Value);
						break;
					case "sortEachLevel":
						m_sortEachLevel = bool.Parse(attribute.Value);
						break;
					case "sortMember":
						m_sortMember = attribute.Value;
						break;
					case "filter":
						m_filter = bool.Parse(attribute.Value);
						break;
					case "filterType":
						m_filterType = (OlapFilterType)Enum.Parse(typeof(OlapFilterType), attribute.Value);
						break;
					case "filterValue":
						m_filterValue = float.Parse(attribute.Value, ic);
						break;
					case "filterMember":
						m_filterMember = attribute.Value;
						break;
					case "valueFilter":
						m_valueFilter = bool.Parse(attribute.Value);
						break;
					// The lowercase spelling is accepted as well and sets the same field.
					case "valuefilter":
						m_valueFilter = bool.Parse(attribute.Value);
						break;
					case "valueFilterType":
						m_valueFilterType = (ValueFilterTypeEnum)Enum.Parse(typeof(ValueFilterTypeEnum), attribute.Value);
						break;
					case "valueFilterValue":
						m_valueFilterValue = double.Parse(attribute.Value, ic);
						break;
					case "valueFilterAggregator":
						m_valueFilterAggregator = (ValueFilterAggregator)Enum.Parse(typeof(ValueFilterAggregator), attribute.Value);
						break;
					case "valueFilterType2":
						m_valueFilterType2 = (ValueFilterTypeEnum)Enum.Parse(typeof(ValueFilterTypeEnum), attribute.Value);
						break;
					case "valueFilterValue2":
						m_valueFilterValue2 = double.Parse(attribute.Value, ic);
						break;
					case "valueFilterAggregator2":
						m_valueFilterAggregator2 = (ValueFilterAggregator)Enum.Parse(typeof(ValueFilterAggregator), attribute.Value);
						break;
					case "valueFilterType3":
						m_valueFilterType3 = (ValueFilterTypeEnum)Enum.Parse(typeof(ValueFilterTypeEnum), attribute.Value);
						break;
					case "valueFilterValue3":
						m_valueFilterValue3 = double.Parse(attribute.Value, ic);
						break;
				}
			}

			foreach (XmlElement element in parent.ChildNodes)
			{
				switch (element.Name)
				{
					//dimensions
					case "dimensions":
						// Clear has already emptied m_dimensions, so only dimensions listed in the
						// file are present afterwards.
						if (this.m_axis != AxisOrientation.Slicer)
						{
							m_dimensions.Clear();
						}

						foreach (XmlElement element2 in element.ChildNodes)
						{
							// Looked up by hierarchy unique name, or by the caption in the "name"
							// attribute when the unique name is empty.
							string name = element2.GetAttribute("hierarchyUniqueName");
							SelectionTree member;
							if (name != "")
							{
								member = this.m_investigator.GetDimension(name);
							}
							else
							{
								member = this.m_investigator.GetDimensionByCaption(element2.GetAttribute("name"));
							}


							if (member != null)
							{
								// A dimension held by another axis is taken from it first, and
								// that axis raises its normal removal events.
								if (member.Axis != null && !member.Axis.Equals(this))
								{
									member.Axis.RemoveDimension(member);
								}
								member.Axis = this;
								if (this.m_axis == AxisOrientation.Slicer)
								{
									// The slicer skips duplicates within the file. Other axes add
									// every entry and clear SingleSelect.
									bool found = false;
									for (int idx = 0; idx < this.m_dimensions.Count; idx++)
									{
										if (member.Equals(this.m_dimensions[idx]))
										{
											found = true;
											break;
										}
									}
									if (!found)
									{
										this.m_dimensions.Add(member);
										member.CalculatedMemberAdded += new EventHandler(dimension_AddCalculatedMember);
										member.CalculatedMemberRenamed += new EventHandler(dimension_CalculatedMemberRenamed);
									}
								}
								else
								{
									member.SingleSelect = false;
									this.m_dimensions.Add(member);
									member.CalculatedMemberAdded += new EventHandler(dimension_AddCalculatedMember);
									member.CalculatedMemberRenamed += new EventHandler(dimension_CalculatedMemberRenamed);
								}
							}
							else
							{
								// A missing dimension is recorded in the investigator's
								// ErrorCollection and logged, and loading continues without it.
								string err = "The dimension '" + element2.GetAttribute("hierarchyUniqueName") + "' defined in the original report no longer exists in the cube '"
									+ this.m_investigator.Cube + "'";

								m_investigator.ErrorCollection.Add(err);

								CYNEZA.Common.Utils.Logger.LogError(new Exception(err), CYNEZALogLevel.Error);

							}
						}
						break;
					//tuples
					case "tuples":
						// Each child becomes a tuple through AddTuple, which takes an undo
						// snapshot and raises events each time, so the last tuple ends up
						// selected.
						m_tuples.Clear();
						foreach (XmlElement e in element.ChildNodes)
						{
							SelectionTuple tl = this.AddTuple();
							tl.Load(e, version, allowMessageBox);
						}
						break;
					case "exclusions":
						// A duplicate key in the file makes SortedList.Add throw
						// ArgumentException.
						m_excludeList.Clear();
						foreach (XmlElement e in element.ChildNodes)
						{
							m_excludeList.Add(e.GetAttribute("key"), e.GetAttribute("value"));
						}
						break;

				}
			}
			// Makes sure there is at least one tuple, so Mdx does not throw the no-tuple error
			// when dimensions exist.
			if (this.DimensionCount == 0 || TupleCount == 0)
			{
				this.ClearAllSelections(true);
			}
		}

		/// <summary>
		/// Swaps or reverses the positions of dimensions in the dimension collection
		/// in all tuples belonging to the axis
		/// </summary>
		internal void SwapDimensions(int index)
		{
			// Swaps positions index and index+1 in the dimension list and in every tuple. Example:
			// [A,B,C] with index 1 gives [A,C,B]. No undo entry or event is raised.
			if (DimensionCount <= 1)
			{
				return;
			}

			if (index > DimensionCount - 1)
			{
				throw new Exception("SelectionAxis.SwapDimensions() - index is greater than DimensionCount-1");
			}
			m_dimensions.Reverse(index, 2);

			for (int idx = 0; idx < m_tuples.Count; idx++)
			{
				SelectionTuple tl = (SelectionTuple)m_tuples[idx];
				tl.Reverse(index, 2);
			}
		}

		/// <summary>
		/// Fail means nothing moved. Success means the member came from an explicit tuple list.
		/// QueryExpanded means it was found only in the list obtained from the tree.
		/// </summary>
		internal enum MoveResult
		{
			Fail = 0,
			Success = 1,
			QueryExpanded = 2
		}

		/// <summary>
		/// Works in three steps: find the dimension by hierarchy unique name, take the member out
		/// of the tuple lists, then insert it before or after the target in each tuple list that
		/// contains the target.
		/// </summary>
		internal MoveResult MoveSelection(string hierarchyUniqueName, string memberUniqueName, string targetUniqueName, bool before)
		{
			MoveResult result = MoveResult.Fail;

			SelectionTree sel = null;
			int selIndex = 0;
			for (int idx = 0; idx < this.DimensionCount; idx++)
			{
				if (this.GetDimensionByIndex(idx).HierarchyUniqueName == hierarchyUniqueName)
				{
					sel = this.GetDimensionByIndex(idx);
					selIndex = idx;
					break;
				}
			}
			if (sel == null)
			{
				return result;
			}

			SelectionListItem moveMember = null;
			bool found = false;


			// In each tuple the first matching item is removed. When several tuples match,
			// moveMember holds the last one found.
			for (int idx = 0; idx < this.TupleCount; idx++)
			{
				SelectionTuple tuple = this.GetTupleByIndex(idx);
				SelectionList tupleList = tuple.GetList(selIndex);

				for (int jdx = 0; jdx < tupleList.Count; jdx++)
				{
					if (tupleList.GetByIndex(jdx) != null)
					{
						if (tupleList.GetByIndex(jdx).UniqueName == memberUniqueName)
						{
							moveMember = tupleList.GetByIndex(jdx);
							found = true;
							tupleList.RemoveAt(jdx);
							tuple.SetList(tupleList, selIndex, false);
							result = MoveResult.Success;
							break;
						}
					}
				}
			}


			//if not found, we need to find the member somewhere in the hierarchy and expand the query
			if (!found)
			{
				// Each tuple's list is loaded into the tree, and the list returned by
				// GetSelections(true) is searched. A match is removed and that list is stored back
				// into the tuple.
				for (int idx = 0; idx < this.TupleCount; idx++)
				{
					SelectionTuple tuple = this.GetTupleByIndex(idx);
					sel.SetSelections(tuple.GetList(selIndex));
					SelectionList searchlist = sel.GetSelections(true);
					for (int jdx = 0; jdx < searchlist.Count; jdx++)
					{
						if (searchlist.GetByIndex(jdx) != null)
						{
							if (searchlist.GetByIndex(jdx).UniqueName == memberUniqueName)
							{
								moveMember = searchlist.GetByIndex(jdx);
								found = true;
								searchlist.RemoveAt(jdx);
								tuple.SetList(searchlist, selIndex, false);
								result = MoveResult.QueryExpanded;
								break;
							}
						}
					}
				}
			}
			// If the member is in neither source, the result stays Fail and nothing is inserted.
			if (!found)
			{
				return result;
			}

			for (int idx = 0; idx < this.TupleCount; idx++)
			{

				SelectionTuple tuple = this.GetTupleByIndex(idx);
				SelectionList tupleList = tuple.GetList(selIndex);

				for (int jdx = 0; jdx < tupleList.Count; jdx++)
				{

					if (tupleList.GetByIndex(jdx).UniqueName == targetUniqueName)
					{
						if (before)
						{
							tupleList.Insert(jdx, moveMember);
						}
						else
						{
							tupleList.Insert(jdx + 1, moveMember);
						}
						// Both hierarchize flags are turned off so the list keeps the manual order
						// just set.
						tupleList.Hierarchize = false;
						tupleList.PostHierarchize = false;
						tuple.SetList(tupleList, selIndex);
						break;
					}
				}

			}
			return result;
		}
	}
	#endregion
}
