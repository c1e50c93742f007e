using System;
using System.Collections;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// The styles of a document (or the children of a style) keyed by name; SortedList keeps them
	/// in key order, which is also the save order.
	/// </summary>
	public class StyleCollection : SortedList
	{
		public StyleCollection()
		{
		}

		public Style GetByIndex(int index)
		{
			return (Style)base.GetByIndex(index);
		}

		private Style Named(string name)
		{
			int i = IndexOfKey(name);
			if (i < 0)
				return null;
			return GetByIndex(i);
		}

		public Style NormalStyle { get { return Named("Normal"); } }
		public Style TableCellData { get { return Named("Table Cell Data"); } }
		public Style TableCellTotal { get { return Named("Table Cell Total"); } }
		public Style TableCellTotal1 { get { return Named("Table Cell Total(1)"); } }
		public Style TableCellTotal2 { get { return Named("Table Cell Total(2)"); } }
		public Style TableCellTotal3 { get { return Named("Table Cell Total(3)"); } }
		public Style TableCellTotal4 { get { return Named("Table Cell Total(4)"); } }
		public Style TableCellTotal5 { get { return Named("Table Cell Total(5)"); } }
		public Style TableDeadCell { get { return Named("Table Dead Cell"); } }
		public Style TableLabel { get { return Named("Table Label"); } }
		public Style TableLabelColumn { get { return Named("Table Label (Column)"); } }
		public Style TableLabelTotal { get { return Named("Table Label Total"); } }
		public Style TableLabelTotal1 { get { return Named("Table Label Total(1)"); } }
		public Style TableLabelTotal2 { get { return Named("Table Label Total(2)"); } }
		public Style TableLabelTotal3 { get { return Named("Table Label Total(3)"); } }
		public Style TableLabelTotal4 { get { return Named("Table Label Total(4)"); } }
		public Style TableLabelTotal5 { get { return Named("Table Label Total(5)"); } }

		/// <summary>
		/// Returns the style derived from baseStyle by the modifier ("+bold", "+italic",
		/// "+underline" or "font-size:n"), named baseStyle's name followed by the modifier. It is
		/// made once, as a child of baseStyle, and kept in this collection.
		/// </summary>
		public Style GetStyle(Style baseStyle, string modifier)
		{
			string name = baseStyle.Name + modifier;
			Style style = Named(name);
			if (style != null)
				return style;

			if (baseStyle.Children == null)
				baseStyle.Children = new StyleCollection();
			style = new Style(baseStyle, name);
			switch (modifier)
			{
				case "+bold":
					style.FontDescriptor.Bold = true;
					break;
				case "+italic":
					style.FontDescriptor.Italic = true;
					break;
				case "+underline":
					style.FontDescriptor.Underline = true;
					break;
				default:
					if (modifier.StartsWith("font-size:"))
					{
						string size = modifier.Substring(10).Trim().ToLower().Replace("pt", "").Replace("px", "");
						float points;
						if (float.TryParse(size, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out points))
							style.FontDescriptor.Size = points;
					}
					break;
			}
			Add(name, style);
			return style;
		}

		/// <summary>
		/// The style whose CSSClassName is the given class name, or null.
		/// </summary>
		public Style GetByCssClassName(string cssClassName)
		{
			for (int i = 0; i < Count; i++)
			{
				if (GetByIndex(i).CSSClassName == cssClassName)
					return GetByIndex(i);
			}
			return null;
		}
	}
}
