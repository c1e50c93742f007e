/*
 * Holds an ordered list of selection items for one hierarchy, together with set-level options such
 * as distinct, hierarchize, sort, filter, head/tail and visual totals, and turns them into an MDX
 * set expression. GetMdx builds the item text through BuildMdx, then wraps it in MDX functions in
 * a fixed order, but only when the result is a set and not a single plain member. Save writes the
 * options and items as attributes of a new XML element, and Load reads that element back. Several
 * property setters clear flags that conflict with the one being set. The == operator compares both
 * the items and every option.
 */
namespace CYNEZA.Olap
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.Xml;

	/// <summary>
	/// Summary description for SelectionList.
	/// </summary>
	public class SelectionList
	{
		#region Constructors

		/// <summary>
		/// The field initializers below run on each construction, so every new list takes its
		/// distinct, hierarchize, post-hierarchize and calculated-member defaults from the current
		/// InvestigatorOptions instance.
		/// </summary>
		public SelectionList()
		{
		}

		#endregion

		#region Interfaces

		public int Count
		{
			get
			{
				return this.m_items.Count;
			}
		}

		/// <summary>
		/// Taken from the first item, so it is null for an empty list. GetMdx uses it to build the
		/// CurrentMember references in its filter and sort expressions.
		/// </summary>
		public string HierarchyUniqueName
		{
			get
			{
				if(m_items.Count > 0)
				{
					return ((SelectionListItem)m_items[0]).HierarchyUniqueName;
				}
				else
				{
					return null;
				}
			}
		}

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

		public bool Hierarchize
		{
			get
			{
				return m_hierarchize;
			}
			set
			{
				// Turning plain hierarchize on clears post-hierarchize and both sort flags.
				// Setting it to false leaves the other flags unchanged.
				if(value == true)
				{
					m_postHierarchize = false;
					m_sortAscending = false;
					m_sortDescending = false;
				}
				m_hierarchize = value;
			}
		}

		/// <summary>
		/// Setting either sort direction to true clears the other one, so the setters never leave
		/// both directions on. Setting false touches only this flag.
		/// </summary>
		public bool SortAscending
		{
			get
			{
				return m_sortAscending;
			}
			set
			{
				m_sortAscending = value;
				if(m_sortAscending == true) m_sortDescending = false;
			}
		}

		public bool SortDescending
		{
			get
			{
				return m_sortDescending;
			}
			set
			{
				m_sortDescending = value;
				if(m_sortDescending == true) m_sortAscending = false;
			}
		}

		public bool BreakHierarchy
		{
			get
			{
				return m_breakHierarchy;
			}
			set
			{
				m_breakHierarchy = value;
			}
		}

		public string FilterField
		{
			get
			{
				return m_filterField;
			}
			set
			{
				m_filterField = value;
			}
		}

		public string FilterComparator
		{
			get
			{
				return m_filterComparator;
			}
			set
			{
				m_filterComparator = value;
			}
		}

		public string FilterValueExpression
		{
			get
			{
				return m_filterValueExpression;
			}
			set
			{
				m_filterValueExpression = value;
			}
		}

		public bool VisualTotals
		{
			get
			{
				return m_visualTotals;
			}
			set
			{
				m_visualTotals = value;
			}
		}

		public bool ToggleDrillState
		{
			get
			{
				return m_toggleDrillState;
			}
			set
			{
				m_toggleDrillState = value;
			}
		}

		public SelectionTree.HeadTailEnumeration HeadTail
		{
			get
			{
				return m_headTail;
			}
			set
			{
				m_headTail = value;
			}
		}

		/// <summary>
		/// Used only when HeadTail is not None. A value of 1 is the default, and Save leaves the
		/// attribute out at that value.
		/// </summary>
		public int HeadTailCount
		{
			get
			{
				return m_headTailCount;
			}
			set
			{
				m_headTailCount = value;
			}
		}

		/// <summary>
		/// The list order is the order items appear in the MDX, so the position given here matters.
		/// </summary>
		public void Insert(int index, SelectionListItem item)
		{
			m_items.Insert(index, item);
		}

		public bool PostHierarchize
		{
			get
			{
				return m_postHierarchize;
			}
			set
			{
				// Mirrors the Hierarchize setter: turning POST hierarchize on clears plain
				// hierarchize and both sort flags.
				if(value == true)
				{
					m_hierarchize = false;
					m_sortAscending = false;
					m_sortDescending = false;
				}
				m_postHierarchize = value;
			}
		}
		
		/// <summary>
		/// Returns true as soon as one item is marked Exclude. It returns false for an empty list.
		/// </summary>
		public bool ContainsExclusions
		{
			get
			{
				for(int i=0; i < this.Count; i++)
				{
					if(this.GetByIndex(i).SelectionInclusion == SelectionInclusion.Exclude)
						return true;
				}

				return false;
			}
		}

		public void ClearExclusions()
		{
			// Walks from the end so that removing an item does not shift the indices still to be
			// visited.
			for(int i=this.Count-1; i>=0; i--)
			{
				if(this.GetByIndex(i).SelectionInclusion == SelectionInclusion.Exclude)
				{
					this.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Linear search by UniqueName using ordinal string equality. It finds the first match
		/// only.
		/// </summary>
		public bool Contains(string uniqueName)
		{
			for(int i=0; i<m_items.Count; i++)
			{
				if(((SelectionListItem)m_items[i]).UniqueName == uniqueName)
				{
					return true;
				}
			}

			return false;
		}
		
		/// <summary>
		/// An empty list is not a set and a list of two or more items is. A single item is a set
		/// unless it is a Member in the Selected state. For example, a single member in the
		/// Children state counts as a set.
		/// </summary>
		public bool IsSet
		{
			get
			{
				if(m_items.Count > 1) return true;
				if(m_items.Count == 0) return false;
				if(((SelectionListItem)m_items[0]).ItemType == SelectionListItem.SelectionListItemType.Member) 
				{
					if(((SelectionListItem)m_items[0]).SelectionState == SelectionState.Selected)
					{
						return false;
					}
					else
					{
						return true;
					}
				}
				else
				{
					return true;
				}
			}
		}
		
		public string GetMdx(SelectionTree hierarchy)
		{
			return GetMdx(hierarchy, false);
		}

		/// <summary>
		/// Collects included items into retVal and excluded items into exceptItems. isList records
		/// whether anything beyond one bare member was produced. When listOnly is true, the result
		/// comes back before braces and the other wrappers are added.
		/// </summary>
		public string GetMdx(SelectionTree hierarchy, bool listOnly)
		{
			string retVal = "";
			string exceptItems = "";
			bool isList = false;
			
			// for parameters, we pass in the hierarchy, this is so that
			// the parameter's initial selection(s) are included in the expression
			// ( parameters are the only ones that reference a hierarchy during GetMdx)
			if(hierarchy != null && hierarchy.Investigator.ParmMdxIndicator == true && hierarchy.ParameterDefinition != null)
			{
				// Parameter path with drill toggling: the parameter's initial selection is
				// expanded inside ToggleDrillState, and the parameter caption is the member set
				// being toggled.
				if(m_toggleDrillState == true) 
				{
					// The indicator is switched off for the nested call so the initial selection
					// takes the ordinary item branch and does not come back into this parameter
					// branch. It is switched on again afterwards.
					hierarchy.Investigator.ParmMdxIndicator = false;
					string selectionMdx = hierarchy.ParameterDefinition.InitialSelection.GetMdx(hierarchy);
					hierarchy.Investigator.ParmMdxIndicator = true;
					retVal = "ToggleDrillState({ " + selectionMdx + " }, { " 
						+ hierarchy.ParameterDefinition.Caption 
						+ " }, RECURSIVE)";

					isList = true;
				}
				else
				{
					// Without toggling, the parameter caption stands in for the whole selection.
					// It is treated as a set when there are several items or when the single item
					// is a level or is not plainly Selected.
					retVal = hierarchy.ParameterDefinition.Caption;
					{
						if(Count > 1 || (Count == 1 && (GetByIndex(0).IsLevel || 
							GetByIndex(0).SelectionState != SelectionState.Selected)))
						{
							isList = true;
						}
					}
				}
			}
			else
			{
				// Ordinary path: each item is either a named set on the slicer axis, an
				// all-members reference, or goes to the include or exclude accumulator through
				// BuildMdx.
				for(int i=0; i < Count; i++)
				{ 
					SelectionListItem item = GetByIndex(i);
					// Named sets are expanded only on the slicer axis. The raw Expression is used
					// while parameter MDX is being produced, and the set's Mdx is used otherwise.
					if(item.ItemType == SelectionListItem.SelectionListItemType.NamedSet && 
						hierarchy != null && hierarchy.Axis != null && 
						hierarchy.Axis.Axis == AxisOrientation.Slicer)
					{
						CYNEZA.Olap.InvestigatorInternals.SelectionTreeSet set = hierarchy.NamedSets[item.UniqueName];
						if(hierarchy.Investigator.ParmMdxIndicator == true)
						{
							retVal += set.Expression;
						}
						else
						{
							retVal += set.Mdx;
						}
					}
					else if(hierarchy != null && hierarchy.SelectAllMembers == true)
					{
						// When the hierarchy selects all members, the item itself is not used, and
						// the hierarchy's AllMembers takes its place.
						retVal += hierarchy.HierarchyUniqueName + ".AllMembers";
						isList = true;
					}
					else if(item.SelectionInclusion == SelectionInclusion.Include)
					{
						BuildMdx(ref retVal, ref item, ref isList);
					}
					else
					{
						// Excluded items go into their own string, so BuildMdx adds separators
						// there separately from the included items.
						BuildMdx(ref exceptItems, ref item, ref isList);
					}
				}
			}
			// A single Selected member never sets isList. In that case the bare unique name is
			// returned, and none of the options below apply. Example: one Selected item
			// [Product].[A] gives "[Product].[A]", while adding [Product].[B] gives
			// "{[Product].[A], [Product].[B]}".
			if(isList)
			{
				if(exceptItems.Length > 0)
				{
					// Example: include "A, B" and exclude "C" give "Except({A, B}, {C})", which is
					// already a set and so gets no outer braces.
					retVal = "Except({" + retVal + "}, {" + exceptItems + "})";
				}
				// return only the list, used in cube and filter conditions
				if(listOnly == true) return retVal;
			
				// the exceptItems would have already been resolved into a list
				if(exceptItems.Length == 0)
				{
					// Braces are added only here, after the listOnly return, so listOnly output
					// with no exclusions is a bare comma-separated list.
					retVal = "{" + retVal + "}";
				}

				// Wrappers nest in this order: VisualTotals innermost, then Hierarchize, then
				// Distinct, then Head/Tail, then Filter, then the caption sort, then the
				// other-axis sort. Example: Distinct with Hierarchize on "{A, B}" gives
				// "Distinct(Hierarchize({A, B}))".
				if(m_visualTotals == true)
				{
					retVal = "VisualTotals(" + retVal + ")";
				}

				if(m_hierarchize == true)
				{
					retVal = "Hierarchize(" + retVal + ")";
				}
				else if(m_postHierarchize == true)
				{
					retVal = "Hierarchize(" + retVal + ", POST)";
				}

				if(m_distinct == true)
				{
					retVal = "Distinct(" + retVal + ")";
				}

				// Head and Tail put the current expression inside extra braces, for example
				// "Head({Distinct({A, B})}, 1)" with the default count.
				if(m_headTail != SelectionTree.HeadTailEnumeration.None)
				{
					if(m_headTail == SelectionTree.HeadTailEnumeration.Head)
					{
						retVal = "Head({" + retVal + "}, " + m_headTailCount.ToString() + ")";
					}
					else
					{
						retVal = "Tail({" + retVal + "}, " + m_headTailCount.ToString() + ")";
					}
				}

				// A filter is applied only when a value expression is present. A comparator not
				// listed below leaves the expression unfiltered. Each case compares the member
				// property named by FilterField.
				if(m_filterValueExpression != null && m_filterValueExpression.Length > 0)
				{
					switch(m_filterComparator)
					{
						// Example: field MEMBER_CAPTION with value abc gives a condition of
						// Left(...Properties("MEMBER_CAPTION"), 3) = "abc". The length is taken
						// from the stored value, and surrounding double quotes are trimmed from
						// the literal.
						case "BEGINSWITH":
							retVal = "Filter(" + retVal + ", Left(" + this.HierarchyUniqueName 
								+ ".CurrentMember.Properties(\"" + m_filterField + "\"), " 
								+ m_filterValueExpression.Length.ToString() + ") = \"" 
								+ m_filterValueExpression.TrimStart(new char[]{'\"'}).TrimEnd(new char[]{'\"'}) 
								+ "\")";
							break;
						case "ENDSWITH":
							retVal = "Filter(" + retVal + ", Right(" + this.HierarchyUniqueName 
								+ ".CurrentMember.Properties(\"" + m_filterField + "\"), " 
								+ m_filterValueExpression.Length.ToString() + ") = \"" 
								+ m_filterValueExpression.TrimStart(new char[]{'\"'}).TrimEnd(new char[]{'\"'}) 
								+ "\")";
							break;
						case "CONTAINS":
							// InStr's result is used directly as the filter condition. It is the
							// position of the text within the property, or zero when the text is
							// absent.
							retVal = "Filter(" + retVal + ", InStr(" + this.HierarchyUniqueName 
								+ ".CurrentMember.Properties(\"" + m_filterField + "\"), \"" 
								+ m_filterValueExpression.TrimStart(new char[]{'\"'}).TrimEnd(new char[]{'\"'}) 
								+ "\"))";
							break;
						case "LT":
							// For MEMBER_VALUE and MEMBER_KEY, the value is tried as a date first
							// and then as a number, and the property is converted with CDate or
							// CDbl to match. A value that parses as neither is compared as a
							// quoted string. A value that parses as both is compared as a date.
							if(m_filterField == "MEMBER_VALUE" || m_filterField == "MEMBER_KEY")
							{
								DateTime dtValue;
								double dbValue;
								if(DateTime.TryParse(m_filterValueExpression, out dtValue) == true)
								{
									retVal = "Filter(" + retVal + ", CDate(" + this.HierarchyUniqueName 
										+ ".CurrentMember.Properties(\"" + m_filterField + "\"))  < CDate(\"" 
										+ m_filterValueExpression.ToString() 
										+ "\"))";
								}
								else if(double.TryParse(m_filterValueExpression, out dbValue) == true)
								{
									retVal = "Filter(" + retVal + ", CDbl(" + this.HierarchyUniqueName 
										+ ".CurrentMember.Properties(\"" + m_filterField + "\"))  < " 
										+ m_filterValueExpression.ToString() 
										+ ")";
								}
								else
								{
									retVal = "Filter(" + retVal + ", " + this.HierarchyUniqueName 
										+ ".CurrentMember.Properties(\"" + m_filterField + "\")  < \"" 
										+ m_filterValueExpression.TrimStart(new char[]{'\"'}).TrimEnd(new char[]{'\"'}) 
										+ "\")";
								}
							}
							else
							{
								// For other fields, LT, LE and EQ quote the value as stored. The
								// GE and GT branches trim surrounding double quotes first.
								retVal = "Filter(" + retVal + ", " + this.HierarchyUniqueName 
									+ ".CurrentMember.Properties(\"" + m_filterField + "\")  < \"" 
									+ m_filterValueExpression 
									+ "\")";
							}
							break;
						case "LE":
							if(m_filterField == "MEMBER_VALUE" || m_filterField == "MEMBER_KEY")
							{
								DateTime dtValue;
								double dbValue;
								if(DateTime.TryParse(m_filterValueExpression, out dtValue) == true)
								{
									retVal = "Filter(" + retVal + ", CDate(" + this.HierarchyUniqueName 
										+ ".CurrentMember.Properties(\"" + m_filterField + "\"))  <= CDate(\"" 
										+ m_filterValueExpression.ToString() 
										+ "\"))";
								}
								else if(double.TryParse(m_filterValueExpression, out dbValue) == true)
								{
									retVal = "Filter(" + retVal + ", CDbl(" + this.HierarchyUniqueName 
										+ ".CurrentMember.Properties(\"" + m_filterField + "\"))  <= " 
										+ m_filterValueExpression.ToString() 
										+ ")";
								}
								else
								{
									retVal = "Filter(" + retVal + ", " + this.HierarchyUniqueName 
										+ ".CurrentMember.Properties(\"" + m_filterField + "\")  <= \"" 
										+ m_filterValueExpression.TrimStart(new char[]{'\"'}).TrimEnd(new char[]{'\"'}) 
										+ "\")";
								}
							}
							else
							{
								retVal = "Filter(" + retVal + ", " + this.HierarchyUniqueName 
									+ ".CurrentMember.Properties(\"" + m_filterField + "\")  <= \"" 
									+ m_filterValueExpression 
									+ "\")";
							}
							break;
						case "EQ":
							if(m_filterField == "MEMBER_VALUE" || m_filterField == "MEMBER_KEY")
							{
								DateTime dtValue;
								double dbValue;
								if(DateTime.TryParse(m_filterValueExpression, out dtValue) == true)
								{
									retVal = "Filter(" + retVal + ", CDate(" + this.HierarchyUniqueName 
										+ ".CurrentMember.Properties(\"" + m_filterField + "\"))  = CDate(\"" 
										+ m_filterValueExpression.ToString() 
										+ "\"))";
								}
								else if(double.TryParse(m_filterValueExpression, out dbValue) == true)
								{
									retVal = "Filter(" + retVal + ", CDbl(" + this.HierarchyUniqueName 
										+ ".CurrentMember.Properties(\"" + m_filterField + "\"))  = " 
										+ m_filterValueExpression.ToString() 
										+ ")";
								}
								else
								{
									retVal = "Filter(" + retVal + ", " + this.HierarchyUniqueName 
										+ ".CurrentMember.Properties(\"" + m_filterField + "\")  = \"" 
										+ m_filterValueExpression.TrimStart(new char[]{'\"'}).TrimEnd(new char[]{'\"'}) 
										+ "\")";
								}
							}
							else
							{
								retVal = "Filter(" + retVal + ", " + this.HierarchyUniqueName 
									+ ".CurrentMember.Properties(\"" + m_filterField + "\")  = \"" 
									+ m_filterValueExpression 
									+ "\")";
							}
							break;
						case "GE":
							if(m_filterField == "MEMBER_VALUE" || m_filterField == "MEMBER_KEY")
							{
								DateTime dtValue;
								double dbValue;
								if(DateTime.TryParse(m_filterValueExpression, out dtValue) == true)
								{
									retVal = "Filter(" + retVal + ", CDate(" + this.HierarchyUniqueName 
										+ ".CurrentMember.Properties(\"" + m_filterField + "\"))  >= CDate(\"" 
										+ m_filterValueExpression.ToString() 
										+ "\"))";
								}
								else if(double.TryParse(m_filterValueExpression, out dbValue) == true)
								{
									retVal = "Filter(" + retVal + ", CDbl(" + this.HierarchyUniqueName 
										+ ".CurrentMember.Properties(\"" + m_filterField + "\"))  >= " 
										+ m_filterValueExpression.ToString() 
										+ ")";
								}
								else
								{
									retVal = "Filter(" + retVal + ", " + this.HierarchyUniqueName 
										+ ".CurrentMember.Properties(\"" + m_filterField + "\")  >= \"" 
										+ m_filterValueExpression.TrimStart(new char[]{'\"'}).TrimEnd(new char[]{'\"'}) 
										+ "\")";
								}
							}
							else
							{
								// Same string comparison as the typed fallback above, with
								// surrounding quotes trimmed from the value.
								retVal = "Filter(" + retVal + ", " + this.HierarchyUniqueName 
									+ ".CurrentMember.Properties(\"" + m_filterField + "\")  >= \"" 
									+ m_filterValueExpression.TrimStart(new char[]{'\"'}).TrimEnd(new char[]{'\"'}) 
									+ "\")";
							}
							break;
						case "GT":
							if(m_filterField == "MEMBER_VALUE" || m_filterField == "MEMBER_KEY")
							{
								DateTime dtValue;
								double dbValue;
								if(DateTime.TryParse(m_filterValueExpression, out dtValue) == true)
								{
									retVal = "Filter(" + retVal + ", CDate(" + this.HierarchyUniqueName 
										+ ".CurrentMember.Properties(\"" + m_filterField + "\"))  > CDate(\"" 
										+ m_filterValueExpression.ToString() 
										+ "\"))";
								}
								else if(double.TryParse(m_filterValueExpression, out dbValue) == true)
								{
									retVal = "Filter(" + retVal + ", CDbl(" + this.HierarchyUniqueName 
										+ ".CurrentMember.Properties(\"" + m_filterField + "\"))  > " 
										+ m_filterValueExpression.ToString() 
										+ ")";
								}
								else
								{
									retVal = "Filter(" + retVal + ", " + this.HierarchyUniqueName 
										+ ".CurrentMember.Properties(\"" + m_filterField + "\")  > \"" 
										+ m_filterValueExpression.TrimStart(new char[]{'\"'}).TrimEnd(new char[]{'\"'}) 
										+ "\")";
								}
							}
							else
							{
								retVal = "Filter(" + retVal + ", " + this.HierarchyUniqueName 
									+ ".CurrentMember.Properties(\"" + m_filterField + "\")  > \"" 
									+ m_filterValueExpression.TrimStart(new char[]{'\"'}).TrimEnd(new char[]{'\"'}) 
									+ "\")";
							}
							break;
						case "BETWEEN":
							// The range is written as low:high, for example "10:20", which becomes
							// property >= 10 AND property <= 20. If there are not exactly two
							// non-empty parts, no filter is added. Both parts must parse as dates,
							// or else both as numbers, for a typed comparison.
							string[] vals = m_filterValueExpression.Split(new char[]{':'});
							if(vals.Length == 2 && vals[0].Length > 0 && vals[1].Length > 0)
							{
								if(m_filterField == "MEMBER_VALUE" || m_filterField == "MEMBER_KEY")
								{
									DateTime dtValue;
									double dbValue;
									if(DateTime.TryParse(vals[0], out dtValue) == true
										&& DateTime.TryParse(vals[1], out dtValue) == true)
									{
										retVal = "Filter(" + retVal + ", CDate(" + this.HierarchyUniqueName 
											+ ".CurrentMember.Properties(\"" + m_filterField + "\"))  >= CDate(\"" 
											+ vals[0] 
											+ "\") AND CDate(" + this.HierarchyUniqueName 
											+ ".CurrentMember.Properties(\"" + m_filterField + "\"))  <= CDate(\"" 
											+ vals[1] 
											+ "\"))";
									}
									else if(double.TryParse(vals[0], out dbValue) == true
										&& double.TryParse(vals[1], out dbValue) == true)
									{
										retVal = "Filter(" + retVal + ", CDbl(" + this.HierarchyUniqueName 
											+ ".CurrentMember.Properties(\"" + m_filterField + "\"))  >= " 
											+ vals[0] 
											+ " AND CDbl(" + this.HierarchyUniqueName 
											+ ".CurrentMember.Properties(\"" + m_filterField + "\"))  <= " 
											+ vals[1] 
											+ ")";
									}
									else
									{
										retVal = "Filter(" + retVal + ", " + this.HierarchyUniqueName 
											+ ".CurrentMember.Properties(\"" + m_filterField + "\")  >= \"" 
											+ vals[0].TrimStart(new char[]{'\"'}).TrimEnd(new char[]{'\"'}) 
											+ "\" AND " + this.HierarchyUniqueName 
											+ ".CurrentMember.Properties(\"" + m_filterField + "\")  <= \"" 
											+ vals[1].TrimStart(new char[]{'\"'}).TrimEnd(new char[]{'\"'}) 
											+ "\")";
									}
								}
								else
								{
									retVal = "Filter(" + retVal + ", " + this.HierarchyUniqueName 
										+ ".CurrentMember.Properties(\"" + m_filterField + "\")  >= \"" 
										+ vals[0].TrimStart(new char[]{'\"'}).TrimEnd(new char[]{'\"'}) 
										+ "\" AND " + this.HierarchyUniqueName 
										+ ".CurrentMember.Properties(\"" + m_filterField + "\")  <= \"" 
										+ vals[1].TrimStart(new char[]{'\"'}).TrimEnd(new char[]{'\"'}) 
										+ "\")";
								}
							}
							break;
					}
				}
				// Sorting is by member caption. ASC and DESC keep the hierarchy order, and BASC
				// and BDESC break it. Ascending is checked first.
				if(m_sortAscending == true && m_breakHierarchy == false)
				{
					retVal = "Order(" + retVal + ", " + this.HierarchyUniqueName 
						+ ".CurrentMember.Properties(\"MEMBER_CAPTION\"), ASC)";
				}
				else if(m_sortAscending == true && m_breakHierarchy == true)
				{
					retVal = "Order(" + retVal + ", " + this.HierarchyUniqueName 
						+ ".CurrentMember.Properties(\"MEMBER_CAPTION\"), BASC)";
				}
				else if(m_sortDescending == true && m_breakHierarchy == false)
				{
					retVal = "Order(" + retVal + ", " + this.HierarchyUniqueName 
						+ ".CurrentMember.Properties(\"MEMBER_CAPTION\"), DESC)";
				}
				else if(m_sortDescending == true && m_breakHierarchy == true)
				{
					retVal = "Order(" + retVal + ", " + this.HierarchyUniqueName 
						+ ".CurrentMember.Properties(\"MEMBER_CAPTION\"), BDESC)";
				}

				// When the opposite axis sorts each level, this set is also ordered by that axis's
				// sort member. A hierarchy on the column axis looks at the row axis, and any other
				// axis looks at the column axis.
				if(hierarchy != null)
				{
					SelectionAxis otherAxis;
					if(hierarchy.Axis.Axis == AxisOrientation.Column)
						otherAxis = hierarchy.Investigator.RowAxis;
					else
						otherAxis = hierarchy.Investigator.ColumnAxis;

					if(otherAxis.Sort == true && otherAxis.SortEachLevel == true)
					{
						string ordering = "";
						if(otherAxis.SortBreakHierarchy == true) ordering = "B";
						if(otherAxis.SortAscending == true)
						{
							ordering += "ASC";
						}
						else
						{
							ordering += "DESC";
						}
					
						retVal = "Order(" + retVal + ", " + otherAxis.SortMember 
							+ ", " + ordering + ")";
					}
				}
			}
			// An empty result becomes an empty MDX set, so callers always get a valid set
			// expression.
			if(retVal == "")
			{
				retVal = "{}";
			}
			return retVal;
		}

		/// <summary>
		/// Appends one item's MDX to whichever accumulator is passed in and sets isList when the
		/// fragment is a set. Only the Selected state adds a bare member without setting isList on
		/// its own.
		/// </summary>
		private void BuildMdx(ref string retVal, ref SelectionListItem item, ref bool isList)
		{
			// A separator goes in only after existing text and only for an item that will produce
			// output. Adding a second item is enough to make the result a list.
			if(retVal.Length > 0 && item.SelectionState != SelectionState.NotSelected) 
			{
				isList = true;
				retVal += ", ";
			}
			if(item.IsLevel == false)
			{
				switch(item.SelectionState)
				{
					case CYNEZA.Olap.SelectionState.NotSelected:
						break;
					case CYNEZA.Olap.SelectionState.Children:
						isList = true;
						retVal += item.UniqueName + ".Children";
						break;
					case CYNEZA.Olap.SelectionState.Descendants:
						isList = true;
						if(m_addCalculatedMembers == true) retVal += "AddCalculatedMembers(";
						// Descendants with the member's own level and AFTER gives every member
						// below it, not including the member itself.
						retVal += "Descendants(" + item.UniqueName + ", " + item.UniqueName;
						retVal += ".Level, AFTER)";
						if(m_addCalculatedMembers == true) retVal += ")";
						break;
					case CYNEZA.Olap.SelectionState.PlusChildren:
						isList = true;
						// With POST hierarchize the children are written before the parent, and
						// otherwise the parent comes first. Either way, AddCalculatedMembers wraps
						// only the children part.
						if(m_postHierarchize == true)
						{
							if(m_addCalculatedMembers == true) retVal += "AddCalculatedMembers(";
							retVal += item.UniqueName + ".Children";
							if(m_addCalculatedMembers == true) retVal += ")";
							retVal += ", " + item.UniqueName;
						}
						else
						{
							retVal += item.UniqueName + ", ";
							if(m_addCalculatedMembers == true) retVal += "AddCalculatedMembers(";
							retVal += item.UniqueName + ".Children";
							if(m_addCalculatedMembers == true) retVal += ")";
						}
						break;
					case CYNEZA.Olap.SelectionState.PlusDescendants:
						isList = true;
						if(m_postHierarchize == true)
						{
							if(m_addCalculatedMembers == true) retVal += "AddCalculatedMembers(";
							retVal += "Descendants(" + item.UniqueName + ", " + item.UniqueName;
							retVal += ".Level, AFTER)";
							if(m_addCalculatedMembers == true) retVal += ")";
							retVal += ", " + item.UniqueName;
						}
						else
						{
							retVal += item.UniqueName + ", ";
							if(m_addCalculatedMembers == true) retVal += "AddCalculatedMembers(";
							retVal += "Descendants(" + item.UniqueName + ", " + item.UniqueName;
							retVal += ".Level, AFTER)";
							if(m_addCalculatedMembers == true) retVal += ")";
						}
						break;
					// The only state that neither adds a set function nor sets isList.
					case CYNEZA.Olap.SelectionState.Selected:
						retVal += item.UniqueName;
						break;
					case CYNEZA.Olap.SelectionState.Leaves:
						isList = true;
						retVal += "Descendants(" + item.UniqueName + ",,LEAVES)";
						break;
					case CYNEZA.Olap.SelectionState.PlusLeaves:
						isList = true;
						retVal += "Descendants(" + item.UniqueName + ",,LEAVES), ";
						retVal += item.UniqueName;
						break;
					case CYNEZA.Olap.SelectionState.Siblings:
						isList = true;
						retVal += item.UniqueName + ".Siblings";
						break;
					case CYNEZA.Olap.SelectionState.LevelMembers:
						isList = true;
						retVal += item.UniqueName + ".Level.Members";
						break;
					case CYNEZA.Olap.SelectionState.Advanced: 
						isList = true;
						// An Advanced item with no advanced definition adds nothing, but it still
						// marks the result as a list.
						if(item.AdvancedSelection != null)
						{
							retVal += item.AdvancedSelection.Mdx;
						}
						break;
				}
			}
			else
			{
				// Level items ignore their selection state and contribute all members of the
				// level.
				retVal += item.UniqueName + ".Members";
				isList = true;
			}
		}

		public void Add(SelectionListItem item)
		{
			m_items.Add(item);
		}

		public void RemoveAt(int index)
		{
			m_items.RemoveAt(index);
		}

		/// <summary>
		/// Removes only the first item whose UniqueName matches. It does nothing when there is no
		/// match.
		/// </summary>
		public void RemoveMember(string memberUniqueName)
		{
			for(int i=0; i<m_items.Count; i++)
			{
				SelectionListItem slitem = (SelectionListItem)m_items[i];
				if(slitem.UniqueName == memberUniqueName)
				{
					RemoveAt(i);
					break;
				}
			}
		}

		/// <summary>
		/// Clear this instance.
		/// </summary>
		public void Clear()
		{
			m_items.Clear();
		}

		public SelectionListItem GetByIndex(int index)
		{
			return (SelectionListItem)m_items[index];
		}

		/// <summary>
		/// Creates an element named with the full type name, appends it as the last child of
		/// parent, and returns it. Items go into a single child element named "items", which is the
		/// first child Load reads.
		/// </summary>
		public XmlElement Save(XmlElement parent)
		{
			XmlElement newChild = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(newChild, parent.LastChild);

			// These four flags are always written, but most other flags are written only when
			// true. breakHierarchy is written only when a sort direction is also on.
			newChild.SetAttribute("distinct", m_distinct.ToString());
			newChild.SetAttribute("hierarchize", m_hierarchize.ToString());
			newChild.SetAttribute("postHierarchize", m_postHierarchize.ToString());
			if(m_sortAscending == true)
				newChild.SetAttribute("sortAscending", m_sortAscending.ToString());
			if(m_sortDescending == true)
				newChild.SetAttribute("sortDescending", m_sortDescending.ToString());
			if(this.m_sortAscending == true || this.m_sortDescending == true)
			{
				if(m_breakHierarchy == true)
				{
					newChild.SetAttribute("breakHierarchy", m_breakHierarchy.ToString());
				}
			}

			// The filter field and comparator are written only when a value expression exists,
			// even if they are set.
			if(m_filterValueExpression != null)
			{
				if(m_filterField != null)
					newChild.SetAttribute("filterField", m_filterField);
				if(m_filterComparator != null)
					newChild.SetAttribute("filterComparator", m_filterComparator);

				newChild.SetAttribute("filterValueExpression", m_filterValueExpression);
			}

			if(m_visualTotals == true)
				newChild.SetAttribute("visualTotals", m_visualTotals.ToString());
			
			newChild.SetAttribute("addCalculatedMembers", m_addCalculatedMembers.ToString());
			if(m_toggleDrillState == true)
				newChild.SetAttribute("toggleDrillState", m_toggleDrillState.ToString());

			if(m_headTail != SelectionTree.HeadTailEnumeration.None)
			{
				newChild.SetAttribute("headTail", m_headTail.ToString());
				if(m_headTailCount != 1)
					newChild.SetAttribute("headTailCount", m_headTailCount.ToString());
			}
				
			XmlElement gbChild = parent.OwnerDocument.CreateElement("items");
			newChild.InsertAfter(gbChild, newChild.LastChild);
			for(int i=0; i<m_items.Count; i++)
			{
				if(m_items[i] != null)
				{
					SelectionListItem item = (SelectionListItem)m_items[i];
					if(item.SelectionState != SelectionState.NotSelected)
					{
						// Element names use the list index, and NotSelected items are skipped. A
						// list whose middle item is NotSelected therefore writes item0 and item2.
						// Load does not depend on these names.
						XmlElement gbmember = gbChild.OwnerDocument.CreateElement("item" + i.ToString());
						gbmember.SetAttribute("hierarchyUniqueName", item.HierarchyUniqueName);
						gbmember.SetAttribute("uniqueName", item.UniqueName);
						gbmember.SetAttribute("caption", item.Caption);
						gbmember.SetAttribute("level", item.Level.ToString());
						gbmember.SetAttribute("selectionState", item.SelectionState.ToString());

						// The advanced selection is written as a child of the item element, and
						// Load reads it back as that element's first child.
						if(item.AdvancedSelection != null)
						{
							item.AdvancedSelection.Save(gbmember);
						}
						
						if(item.ItemType != SelectionListItem.SelectionListItemType.Member)
						{
							gbmember.SetAttribute("itemType", item.ItemType.ToString());
						}

						if(item.SelectionInclusion != SelectionInclusion.Include)
						{
							gbmember.SetAttribute("selectionInclusion", item.SelectionInclusion.ToString());
						}

						if(item.Default == true)
						{
							gbmember.SetAttribute("default", item.Default.ToString());
						}

						gbChild.InsertAfter(gbmember, gbChild.LastChild);
					}
				}
			}
			return newChild;
		}

		/// <summary>
		/// Load this instance.
		/// </summary>
		/// <param name="investigator">Investigator.</param>
		/// <param name="parent">Parent.</param>
		/// <param name="version">Version.</param>
		/// <param name="allowMessageBox">If set to <c>true</c> allow message box.</param>
		public void Load(Investigator investigator, XmlElement parent, string version, bool allowMessageBox)
		{
			// Only the items are cleared. Option attributes missing from the element keep whatever
			// values this instance already has. Malformed bool, enum or integer text makes the
			// Parse calls throw.
			this.m_items.Clear();
				
			foreach(XmlAttribute attr in parent.Attributes)
			{
				switch(attr.Name)
				{
					case "distinct":
						m_distinct = bool.Parse(attr.Value);
						break;
					case "hierarchize":
						m_hierarchize = bool.Parse(attr.Value);
						break;

					case "postHierarchize":
						m_postHierarchize = bool.Parse(attr.Value);
						break;
					case "sortAscending":
						m_sortAscending = bool.Parse(attr.Value);
						break;
					case "sortDescending":
						m_sortDescending = bool.Parse(attr.Value);
						break;
					case "breakHierarchy":
						m_breakHierarchy = bool.Parse(attr.Value);
						break;
					case "filterField":
						m_filterField = attr.Value;
						break;
					case "filterComparator":
						m_filterComparator = attr.Value;
						break;
					case "filterValueExpression":
						m_filterValueExpression = attr.Value;
						break;
					case "visualTotals":
						m_visualTotals = bool.Parse(attr.Value);
						break;
					case "addCalculatedMembers":
						m_addCalculatedMembers = bool.Parse(attr.Value);
						break;
					case "toggleDrillState":
						m_toggleDrillState = bool.Parse(attr.Value);
						break;
					case "headTail":
						m_headTail = (SelectionTree.HeadTailEnumeration)Enum.Parse(
							typeof(SelectionTree.HeadTailEnumeration), attr.Value);
						break;
					case "headTailCount":
						m_headTailCount = Int32.Parse(attr.Value);
						break;
				}
			}

			// Expects parent to be an element written by Save, whose first child holds one element
			// per item.
			foreach(XmlElement item in parent.FirstChild.ChildNodes)
			{
				String caption = item.GetAttribute("caption");
				Int32 level = Int32.Parse(item.GetAttribute("level"));
				SelectionState selectionState = (SelectionState)Enum.Parse(
					typeof(SelectionState), item.GetAttribute("selectionState"));
				
				String hierarchyUniqueName = item.GetAttribute("hierarchyUniqueName");
				String uniqueName = item.GetAttribute("uniqueName");

				AdvancedSelection.AdvancedSelectionDefinition selection = null;
				
				// Any child element of an item is taken to be its advanced selection definition.
				if(item.ChildNodes.Count > 0)
				{
					selection = new AdvancedSelection.AdvancedSelectionDefinition();
					selection.Load((XmlElement)item.FirstChild, version, allowMessageBox);
				}

				SelectionListItem.SelectionListItemType itemType =  
					SelectionListItem.SelectionListItemType.Member;
				
				// When an isLevel attribute is present it decides the type: true gives Level and
				// false gives Member, and itemType is not read. Otherwise itemType is read when
				// present, and Member is the default.
				if(item.HasAttribute("isLevel"))
				{
					// if the attibute is there, check to see if it is true
					Boolean isLevelBool = Boolean.Parse(item.GetAttribute("isLevel").ToString());

					if(isLevelBool)
					{
						// is level = true, type = level
						itemType = SelectionListItem.SelectionListItemType.Level;
					}
				} else if(item.HasAttribute("itemType"))
				{
					itemType = 
						(SelectionListItem.SelectionListItemType)Enum.Parse(
						typeof(SelectionListItem.SelectionListItemType), item.GetAttribute("itemType"));
				}

				SelectionInclusion selectionInclusion = SelectionInclusion.Include;

				if(item.HasAttribute("selectionInclusion"))
				{
					selectionInclusion = 
						(SelectionInclusion)Enum.Parse(
						typeof(SelectionInclusion), item.GetAttribute("selectionInclusion"));
				}


				// special handling for default parameter values
				if(uniqueName.ToLower().EndsWith(".[parameternode]"))
				{
					// An item whose unique name ends in .[parameternode] (in any letter case) is
					// rebuilt with the dimension's current parameter value as its unique name. The
					// default attribute is not restored for these items.
					SelectionTree tree = investigator.GetDimension(hierarchyUniqueName);
					SelectionListItem slitem = new SelectionListItem(hierarchyUniqueName, 
						tree.ParameterValueV2, 
						caption, level, selectionState,
						selection, itemType, selectionInclusion);

					m_items.Add(slitem);
				}
				else
				{
					SelectionListItem slitem = new SelectionListItem(hierarchyUniqueName, 
						uniqueName, 
						caption, level, selectionState,
						selection, itemType, selectionInclusion);

					// restore "Default" attribute
					if(item.HasAttribute("default"))
					{
						slitem.Default = bool.Parse(item.GetAttribute("default"));
					}

					m_items.Add(slitem);
				}

			}
		}
		
		/// <summary>
		/// Copies the items in order, plus only the distinct, hierarchize, post-hierarchize,
		/// drill-toggle and filter options. The sort, break-hierarchy, visual-totals, head/tail and
		/// calculated-member options keep a new instance's defaults. Hierarchize is set before
		/// PostHierarchize, so a source with post-hierarchize on ends up with plain hierarchize
		/// off.
		/// </summary>
		public static SelectionList Copy(SelectionList list)
		{
			SelectionList retVal = new SelectionList();
			retVal.Distinct = list.Distinct;
			retVal.Hierarchize = list.Hierarchize;
			retVal.PostHierarchize = list.PostHierarchize;
			retVal.ToggleDrillState = list.ToggleDrillState;
			retVal.FilterComparator = list.FilterComparator;
			retVal.FilterField = list.FilterField;
			retVal.FilterValueExpression = list.FilterValueExpression;

			for(int i=0; i < list.Count; i++)
			{
				retVal.Add(list.GetByIndex(i));
			}
			return retVal;
		}

		/// <summary>
		/// index must be at least 1. Index 0 would make the insert position -1, and
		/// ArrayList.Insert rejects that.
		/// </summary>
		public void MoveUp(int index)
		{
			SelectionListItem item = (SelectionListItem)m_items[index];
			m_items.RemoveAt(index);
			m_items.Insert(index-1, item);
		}

		/// <summary>
		/// index must be below Count - 1, because after the removal the insert position index + 1
		/// must not exceed the shortened list's Count.
		/// </summary>
		public void MoveDown(int index)
		{
			SelectionListItem item = (SelectionListItem)m_items[index];
			m_items.RemoveAt(index);
			m_items.Insert(index+1, item);
		}

		/// <summary>
		/// Lists are equal only with the same items in the same order and every option equal. A
		/// null on either side gives false, so even two nulls are not equal.
		/// </summary>
		public static bool operator==(SelectionList list1, SelectionList list2)
		{
			if((object)list1 == null || (object)list2 == null) return false;
				
			if(list1.Count != list2.Count) return false;

			for(int i=0; i<list1.Count; i++)
			{
				// Items are compared with SelectionListItem's own != operator.
				if(list1.GetByIndex(i) != list2.GetByIndex(i))
					return false;
			}

			if(list1.FilterComparator != list2.FilterComparator)
				return false;
			if(list1.FilterField != list2.FilterField)
				return false;
			if(list1.FilterValueExpression != list2.FilterValueExpression)
				return false;
			if(list1.AddCalculatedMembers != list2.AddCalculatedMembers)
				return false;
			if(list1.BreakHierarchy != list2.BreakHierarchy)
				return false;
			if(list1.ContainsExclusions != list2.ContainsExclusions)
				return false;
			if(list1.Distinct != list2.Distinct)
				return false;
			if(list1.HeadTail != list2.HeadTail)
				return false;
			if(list1.HeadTailCount != list2.HeadTailCount)
				return false;
			if(list1.Hierarchize != list2.Hierarchize)
				return false;
			if(list1.PostHierarchize != list2.PostHierarchize)
				return false;
			if(list1.SortAscending != list2.SortAscending)
				return false;
			if(list1.SortDescending != list2.SortDescending)
				return false;
			if(list1.ToggleDrillState != list2.ToggleDrillState)
				return false;
			if(list1.VisualTotals != list2.VisualTotals)
				return false;
									
			return true;
		}

		/// <summary>
		/// Equals and GetHashCode keep the base implementation, so Equals can disagree with the ==
		/// operator defined here.
		/// </summary>
		public override bool Equals(object obj)
		{
			return base.Equals (obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Defined as the negation of ==, so two null lists count as unequal here too.
		/// </summary>
		public static bool operator!=(SelectionList list1, SelectionList list2)
		{
			if(list1 == list2) return false;
			return true;
		}
		
		#endregion

		#region Private Fields

		private bool m_sortAscending=false;
		private bool m_sortDescending=false;
		private bool m_breakHierarchy=false;
		private bool m_visualTotals=false;
		private bool m_toggleDrillState=false;
		private SelectionTree.HeadTailEnumeration m_headTail = 
			SelectionTree.HeadTailEnumeration.None;
		/// <summary>
		/// Default of one matches the value that Save leaves out and Load assumes when
		/// headTailCount is absent.
		/// </summary>
		private int m_headTailCount=1;

		private string m_filterField=null;
		private string m_filterComparator=null;
		private string m_filterValueExpression=null;

		/// <summary>
		/// Holds SelectionListItem objects in MDX output order. Every member casts its entries back
		/// to that type.
		/// </summary>
		private ArrayList m_items = new ArrayList();
		/// <summary>
		/// These defaults come from the shared options instance at construction time. Later changes
		/// to the options affect only lists created afterwards.
		/// </summary>
		private bool m_distinct = UI.InvestigatorOptions.GetInstance().Distinct;
		private bool m_hierarchize = UI.InvestigatorOptions.GetInstance().Hierarchize;
		private bool m_postHierarchize = UI.InvestigatorOptions.GetInstance().PostHierarchize;
		private bool m_addCalculatedMembers = 
			UI.InvestigatorOptions.GetInstance().AddCalculatedMembers;
		
		#endregion

	}
}
