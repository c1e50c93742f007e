/*
 * Describes the page a document is laid out on. PaperSize maps a PaperSizes value to fixed
 * portrait dimensions in millimetres. Paper holds width, height, four margins, a landscape flag
 * and a paper name in its current unit of measure. SizeFromName and the PaperSize setter load a
 * named size converted into that unit, and the UnitOfMeasure setter rescales every stored length.
 * Save writes all fields as attributes of one XML element, and Load reads them back using the same
 * en-US number format.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Xml;
using System.Globalization;
using CYNEZA.Common;

namespace CYNEZA.DocModel
{
	public class ParameterNotHandledException : Exception
	{
		public ParameterNotHandledException()
			: base()
		{ }

		public ParameterNotHandledException(string message)
			: base(message)
		{ }
	}

	/// <summary>
	/// Dimensions are in millimetres in portrait orientation, so Height is the longer side for
	/// every listed size.
	/// </summary>
	public class PaperSize
	{
		PaperSizes m_paperSize;

		public PaperSize(PaperSizes size)
		{
			m_paperSize = size;
		}

		public PaperSizes PaperSizes
		{
			get { return m_paperSize; }
		}

		public float Height
		{
			get
			{
				switch (m_paperSize)
				{
					case CYNEZA.DocModel.PaperSizes.US10x11: return 279.4f;
					case CYNEZA.DocModel.PaperSizes.US11x15: return 381f;
					case CYNEZA.DocModel.PaperSizes.A1: return 841;
					case CYNEZA.DocModel.PaperSizes.A2: return 594;
					case CYNEZA.DocModel.PaperSizes.A3: return 420;
					case CYNEZA.DocModel.PaperSizes.A4: return 297;
					case CYNEZA.DocModel.PaperSizes.A5: return 210;
					case CYNEZA.DocModel.PaperSizes.B4: return 364;
					case CYNEZA.DocModel.PaperSizes.B5: return 257;
					case CYNEZA.DocModel.PaperSizes.C5: return 229f;
					case CYNEZA.DocModel.PaperSizes.USEnvelope: return 241.3f;
					case CYNEZA.DocModel.PaperSizes.USExecutive: return 266.7f;
					case CYNEZA.DocModel.PaperSizes.USFolio: return 330.2f;
					case CYNEZA.DocModel.PaperSizes.USLedger: return 431.8f;
					case CYNEZA.DocModel.PaperSizes.USLegal: return 355.6f;
					case CYNEZA.DocModel.PaperSizes.USLetter: return 279.4f;
					case CYNEZA.DocModel.PaperSizes.USMonarch: return 190.5f;
				} 
				// Any PaperSizes value not listed falls back to 100; Width does the same.
				return 100;
			}
		}

		public float Width
		{
			get
			{
				switch (m_paperSize)
				{
					case CYNEZA.DocModel.PaperSizes.US10x11: return 254;
					case CYNEZA.DocModel.PaperSizes.US11x15: return 279.4f;
					case CYNEZA.DocModel.PaperSizes.A1: return 594;
					case CYNEZA.DocModel.PaperSizes.A2: return 420;
					case CYNEZA.DocModel.PaperSizes.A3: return 297;
					case CYNEZA.DocModel.PaperSizes.A4: return 210;
					case CYNEZA.DocModel.PaperSizes.A5: return 148;
					case CYNEZA.DocModel.PaperSizes.B4: return 257;
					case CYNEZA.DocModel.PaperSizes.B5: return 182;
					case CYNEZA.DocModel.PaperSizes.C5: return 162f;
					case CYNEZA.DocModel.PaperSizes.USEnvelope: return 104.775f;
					case CYNEZA.DocModel.PaperSizes.USExecutive: return 184.15f;
					case CYNEZA.DocModel.PaperSizes.USFolio: return 215.9f;
					case CYNEZA.DocModel.PaperSizes.USLedger: return 279.4f;
					case CYNEZA.DocModel.PaperSizes.USLegal: return 215.9f;
					case CYNEZA.DocModel.PaperSizes.USLetter: return 215.9f;
					case CYNEZA.DocModel.PaperSizes.USMonarch: return 98.425f;
				} 
				return 100;
			}
		}

		/// <summary>
		/// Names containing US are shown in inches: every US is removed from the name and each side
		/// is divided by 25.4, so USLetter gives Letter (8.5 x 11.0 in). Other sizes stay in
		/// millimetres, as in A4 (210.0 x 297.0 mm). The current culture decides the decimal
		/// separator.
		/// </summary>
		public override string ToString()
		{
			if (m_paperSize.ToString().IndexOf("US") >= 0)
				return m_paperSize.ToString().Replace ("US","") + " (" + ( Width / 25.4 ).ToString("#.0") + " x " + 
					( Height / 25.4 ).ToString ("#.0") + " in)";
			return m_paperSize.ToString() + " (" + Width.ToString ("#.0") + " x " + 
					Height.ToString ("#.0") + " mm)";
		}
	}

	public class Paper
	{
		float m_width;
		float m_height;

		/// <summary>
		/// Margins start at 13, which is in millimetres because the unit also starts as Millimeter.
		/// </summary>
		float m_leftMargin = 13;
		float m_rightMargin = 13;
		float m_topMargin = 13;
		float m_bottomMargin = 13;

		bool m_landscape = false;

		string m_paperName = "A4";

		UnitOfMeasure m_uom = UnitOfMeasure.Millimeter;

		public Paper()
		{
			// Field initializers have already set the unit to Millimeter, so the printer's size is
			// stored in millimetres. Printer paper kinds not listed, and any exception while
			// reading printer settings, give A4 portrait. The landscape flag stays false.
			try
			{
				PrintDocument prnDocument = new PrintDocument();
				switch (prnDocument.PrinterSettings.DefaultPageSettings.PaperSize.Kind)
				{
					case PaperKind.Letter: SizeFromName(PaperSizes.USLetter, PaperOrientation.Portrait); break;
					case PaperKind.Legal: SizeFromName(PaperSizes.USLegal, PaperOrientation.Portrait); break;
					case PaperKind.Ledger: SizeFromName(PaperSizes.USLedger, PaperOrientation.Portrait); break;
					case PaperKind.MonarchEnvelope: SizeFromName(PaperSizes.USMonarch, PaperOrientation.Portrait); break;
					case PaperKind.A3: SizeFromName(PaperSizes.A3, PaperOrientation.Portrait); break;
					case PaperKind.A5: SizeFromName(PaperSizes.A5, PaperOrientation.Portrait); break;
					default: SizeFromName(PaperSizes.A4, PaperOrientation.Portrait); break;
				}
			}
			catch
			{
				SizeFromName(PaperSizes.A4, PaperOrientation.Portrait);
			}
		}

		public SizeF Size
		{
			get { return new SizeF(m_width, m_height); }
			// Stores both numbers as given, in the current unit; the paper name and landscape flag
			// are left unchanged.
			set
			{
				m_width = value.Width;
				m_height = value.Height;
			}
		}

		public PaperSizes PaperSize
		{
			// Converts the size's millimetre values to the current unit, and swaps
			// width and height when landscape is set.
			set
			{
				m_paperName = value.ToString();
				PaperSize size = new PaperSize(value);
				float conversion = 1;
				if (this.m_uom != UnitOfMeasure.Millimeter)
					conversion = Document.ConvertUnitOfMeasure(UnitOfMeasure.Millimeter, this.m_uom);
				if (m_landscape)
					m_width = size.Height * conversion;
				else
					m_width = size.Width * conversion;
				if (m_landscape)
					m_height = size.Width * conversion;
				else
					m_height = size.Height * conversion;
			}
		}

		public float Width
		{
			get { return m_width; }
			set { m_width = value; }
		}

		public float Height
		{
			get { return m_height; }
			set { m_height = value; }
		}

		public float LeftMargin
		{
			get { return m_leftMargin; }
			set { m_leftMargin = value; }
		}

		public float RightMargin
		{
			get { return m_rightMargin; }
			set { m_rightMargin = value; }
		}

		public float TopMargin
		{
			get { return m_topMargin; }
			set { m_topMargin = value; }
		}

		public float BottomMargin
		{
			get { return m_bottomMargin; }
			set { m_bottomMargin = value; }
		}

		public bool Landscape
		{
			// Setting this only records the flag; width and height are not swapped until a size is
			// applied through the PaperSize setter.
			get { return m_landscape; }
			set { m_landscape = value; }
		}

		public string PaperName
		{
			get { return m_paperName; }
			set { m_paperName = value; }
		}

		public UnitOfMeasure UnitOfMeasure
		{
			get { return m_uom; }
			set
			{
				// The factor runs from the old unit to the new one, and all six lengths are scaled
				// by it. m_uom is assigned last because the factor needs the old unit.
				float conversion = Document.ConvertUnitOfMeasure (this.m_uom, value);
				m_height = m_height * conversion;
				m_width = m_width * conversion ;
				m_leftMargin = m_leftMargin * conversion ;
				m_rightMargin = m_rightMargin * conversion ;
				m_topMargin = m_topMargin * conversion ;
				m_bottomMargin = m_bottomMargin * conversion ;
				m_uom = value;
			}
		}

		public void SizeFromName(PaperSizes size, PaperOrientation orientation)
		{
			// Unlike the PaperSize setter, this takes orientation as an argument and updates
			// neither the landscape flag nor the paper name. Any orientation other than Portrait
			// swaps the sides, so A4 gives width 297 and height 210 in millimetres.
			PaperSize sz = new PaperSize(size);
			float width = sz.Width;
			float height = sz.Height;

			if (this.UnitOfMeasure != UnitOfMeasure.Millimeter)
			{
				width = width * Document.ConvertUnitOfMeasure(UnitOfMeasure.Millimeter, this.m_uom);
				height = height * Document.ConvertUnitOfMeasure(UnitOfMeasure.Millimeter, this.m_uom);
			}
			if (orientation == PaperOrientation.Portrait)
			{
				m_width = width;
				m_height = height;
			}
			else
			{
				m_width = height;
				m_height = width;
			}
		}

		//==== Serialization

		public void Save(XmlElement parent)
		{
			// Numbers are written with en-US formatting, so the decimal separator is a point
			// whatever the machine culture is. Load parses with the same culture.
			CultureInfo ci = new CultureInfo("en-US");

			// The element is named after the runtime type's full name and added as the parent's
			// last child.
			XmlElement elMargins = parent.OwnerDocument.CreateElement(this.GetType().ToString());
			parent.InsertAfter(elMargins, parent.LastChild);
			elMargins.SetAttribute("UOM", this.m_uom.ToString());
			elMargins.SetAttribute("width", this.m_width.ToString(ci.NumberFormat));
			elMargins.SetAttribute("height", this.m_height.ToString(ci.NumberFormat));
			elMargins.SetAttribute("leftMargin", this.m_leftMargin.ToString(ci.NumberFormat));
			elMargins.SetAttribute("rightMargin", this.m_rightMargin.ToString(ci.NumberFormat));
			elMargins.SetAttribute("topMargin", this.m_topMargin.ToString(ci.NumberFormat));
			elMargins.SetAttribute("bottomMargin", this.m_bottomMargin.ToString(ci.NumberFormat));
			// Boolean.ToString writes True or False, which Boolean.Parse in Load accepts.
			elMargins.SetAttribute("landscape", this.m_landscape.ToString());
			elMargins.SetAttribute("paperName", this.m_paperName.ToString());
		}

		public void Load(XmlElement parent, string version)
		{
			// Expects the element written by Save, not its container. Attributes are applied in
			// document order; unknown names are ignored and missing ones keep their current
			// values. UOM is assigned directly without rescaling, so the stored lengths are taken
			// to be in that unit already. A malformed number, boolean or unit name makes the
			// matching Parse call throw.
			CultureInfo ci = new CultureInfo("en-US");
			foreach (XmlAttribute att in parent.Attributes)
			{
				switch (att.Name)
				{
					case "UOM":
						this.m_uom = (UnitOfMeasure)Enum.Parse(typeof(UnitOfMeasure), att.Value);
						break;
					case "width":
						this.m_width = Single.Parse(att.Value, ci.NumberFormat);
						break;
					case "height":
						this.m_height = Single.Parse(att.Value, ci.NumberFormat);
						break;
					case "leftMargin":
						this.m_leftMargin = Single.Parse(att.Value, ci.NumberFormat);
						break;
					case "rightMargin":
						this.m_rightMargin = Single.Parse(att.Value, ci.NumberFormat);
						break;
					case "topMargin":
						this.m_topMargin = Single.Parse(att.Value, ci.NumberFormat);
						break;
					case "bottomMargin":
						this.m_bottomMargin = Single.Parse(att.Value, ci.NumberFormat);
						break;
					case "landscape":
						this.m_landscape = Boolean.Parse(att.Value);
						break;
					case "paperName":
						this.m_paperName = att.Value;
						break;
				}
			}
		}

	}
}
