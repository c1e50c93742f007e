/*
 * Holds a table colour scheme: cell and label colours, an outline colour, two border switches and
 * three heading colours. SetImage recolours a preview bitmap by replacing fixed key colours with
 * the theme's colours. ApplyTheme writes the same settings into a StyleCollection, first the
 * colours, then the per-cell borders, then the block borders. The static Themes collection is
 * shared by all instances.
 */
using System.Drawing;

using CYNEZA.DocModel;

namespace CYNEZA.Olap.UI
{
	//////////////////////
	//
	// Theme
	//
	//////////////////////
	public class Theme
	{
		private Color m_cellBackgroundColor = Color.White;
		private Color m_cellForegroundColor = Color.Black;
		private Color m_cellTotalBackgroundColor = Color.White;
		private Color m_labelBackgroundColor = Color.White;
		private Color m_labelForegroundColor = Color.Black;
		private Color m_labelTotalBackgroundColor = Color.White;
		private Color m_outlineColor = Color.Black;
		private bool m_blockBorders = false;
		private bool m_totalLines = true;	//change to be coherent with Designer Template
		private Color m_heading1Color = Color.Black;
		private Color m_heading2Color = Color.Black;
		private Color m_heading3Color = Color.Black;
		
		//CONSTRUCTORS
		public Theme() // nothing here
		{

		}
		
		//CLASS/INSTANCE IMPLEMENTATION
		static private ThemesCollection m_themes = new ThemesCollection();
		/// <summary>
		/// Static, so it is the single theme list for the whole process.
		/// </summary>
		static public ThemesCollection Themes { get { return m_themes; }}

		public Color Heading1Color { get { return m_heading1Color; } set { m_heading1Color = value; }}
		public Color Heading2Color { get { return m_heading2Color; } set { m_heading2Color = value; }}
		public Color Heading3Color { get { return m_heading3Color; } set { m_heading3Color = value; }}

		public Color CellBackgroundColor { get { return m_cellBackgroundColor; } set { m_cellBackgroundColor = value; }}
		public Color CellForegroundColor { get { return m_cellForegroundColor; } set { m_cellForegroundColor = value; }}
		public Color CellTotalBackgroundColor { get { return m_cellTotalBackgroundColor; } set { m_cellTotalBackgroundColor = value; }}
		public Color LabelBackgroundColor { get { return m_labelBackgroundColor; } set { m_labelBackgroundColor = value; }}
		public Color LabelForegroundColor { get { return m_labelForegroundColor; } set { m_labelForegroundColor = value; }}
		public Color LabelTotalBackgroundColor { get { return m_labelTotalBackgroundColor; } set { m_labelTotalBackgroundColor = value; }}
		public Color OutlineColor { get { return m_outlineColor; } set { m_outlineColor = value; }}
		public bool BlockBorders { get { return m_blockBorders; } set { m_blockBorders = value; }}
		public bool TotalLines { get { return m_totalLines; } set { m_totalLines = value; }}

		/// <summary>
		/// Changes the bitmap in place and returns the same instance. The outer variable y runs
		/// over Width and is passed as the first, horizontal coordinate to GetPixel and SetPixel,
		/// so each pixel is visited exactly once.
		/// </summary>
		public Bitmap SetImage(Bitmap baseImage)
		{
			for(int y=0; y<baseImage.Width; y++)
			{
				for(int x=0; x<baseImage.Height; x++)
				{
					//setting default value for overload if needed
					Color totalOutlineColor = Color.Silver;
					// Outlines default to Silver and take OutlineColor only when the matching
					// switch is on. For example, with BlockBorders false a pixel of (50,51,50)
					// becomes Silver.
					Color cellOutlineColor = Color.Silver;
					if(m_blockBorders == true) cellOutlineColor = OutlineColor;
					if(m_totalLines == true) totalOutlineColor = OutlineColor;

					// Matching compares only R, G and B, so alpha is ignored.
					Color pixel = baseImage.GetPixel(y,x);
					// The key colours are pure green for the total cell background, blue for the
					// label background, red for the label total background, yellow for the cell
					// background, magenta for the cell text and cyan for the label text. The cell
					// outline key is gray with each channel at 50 or 51, and the total outline key
					// is (101,101,101). These tests exclude each other, so their order does not
					// matter. Pixels that match no key are left as they are, and a replaced pixel
					// is never tested again.
					if(pixel.R==0 && pixel.G==255 && pixel.B==0) baseImage.SetPixel(y,x,CellTotalBackgroundColor);
					else if(pixel.R==0 && pixel.G==0 && pixel.B==255) baseImage.SetPixel(y,x,LabelBackgroundColor);
					else if(pixel.R==255 && pixel.G==0 && pixel.B==0) baseImage.SetPixel(y,x,LabelTotalBackgroundColor);
					else if(pixel.R==255 && pixel.G==255 && pixel.B==0) baseImage.SetPixel(y,x,CellBackgroundColor);
					else if(pixel.R==255 && pixel.G==0 && pixel.B==255) baseImage.SetPixel(y,x,CellForegroundColor);
					else if(pixel.R==0 && pixel.G==255 && pixel.B==255) baseImage.SetPixel(y,x,LabelForegroundColor);
					//overload if needed
					else if((pixel.R==50 || pixel.R==51) && (pixel.G==50 || pixel.G==51) && (pixel.B==50 || pixel.B==51)) baseImage.SetPixel(y,x,cellOutlineColor);
					else if(pixel.R==101 && pixel.G==101 && pixel.B==101) baseImage.SetPixel(y,x,totalOutlineColor);
					//if the color isn't on the map
					else continue;
				}
			}
			return baseImage;
		}

		public void ApplyTheme(StyleCollection styles)
		{
			// Styles are looked up by key. Table Label H1 and H2 take the second and third heading
			// colours, one level down from the page headings.
			styles.GetByIndex(styles.IndexOfKey("Heading 1")).ForegroundColor = this.Heading1Color;
			styles.GetByIndex(styles.IndexOfKey("Heading 2")).ForegroundColor = this.Heading2Color;
			styles.GetByIndex(styles.IndexOfKey("Heading 3")).ForegroundColor = this.Heading3Color;

			styles.GetByIndex(styles.IndexOfKey("Table Label H1")).ForegroundColor = this.Heading2Color;
			styles.GetByIndex(styles.IndexOfKey("Table Label H2")).ForegroundColor = this.Heading3Color;

			//Setting Cells Background Color
			styles.TableCellData.BackgroundColor	= this.CellBackgroundColor;
			// Every total level, 1 through 5, gets the same background; the theme keeps no
			// per-level colour.
			styles.TableCellTotal.BackgroundColor	= this.CellTotalBackgroundColor;
			styles.TableCellTotal1.BackgroundColor	= this.CellTotalBackgroundColor;
			styles.TableCellTotal2.BackgroundColor	= this.CellTotalBackgroundColor;
			styles.TableCellTotal3.BackgroundColor	= this.CellTotalBackgroundColor;
			styles.TableCellTotal4.BackgroundColor	= this.CellTotalBackgroundColor;
			styles.TableCellTotal5.BackgroundColor	= this.CellTotalBackgroundColor;

			//Setting Cells Foreground Color
			styles.TableCellData.ForegroundColor	= this.CellForegroundColor;
			styles.TableCellTotal.ForegroundColor	= this.CellForegroundColor;
			styles.TableCellTotal1.ForegroundColor	= this.CellForegroundColor;
			styles.TableCellTotal2.ForegroundColor	= this.CellForegroundColor;
			styles.TableCellTotal3.ForegroundColor	= this.CellForegroundColor;
			styles.TableCellTotal4.ForegroundColor	= this.CellForegroundColor;
			styles.TableCellTotal5.ForegroundColor	= this.CellForegroundColor;

			//Setting Labels Background Color
			styles.TableDeadCell.BackgroundColor	 = this.LabelBackgroundColor;
			styles.TableLabel.BackgroundColor		 = this.LabelBackgroundColor;
			styles.TableLabelColumn.BackgroundColor	 = this.LabelBackgroundColor;
			styles.TableLabelTotal.BackgroundColor	 = this.LabelTotalBackgroundColor;
			styles.TableLabelTotal1.BackgroundColor	 = this.LabelTotalBackgroundColor;
			styles.TableLabelTotal2.BackgroundColor	 = this.LabelTotalBackgroundColor;
			styles.TableLabelTotal3.BackgroundColor	 = this.LabelTotalBackgroundColor;
			styles.TableLabelTotal4.BackgroundColor	 = this.LabelTotalBackgroundColor;
			styles.TableLabelTotal5.BackgroundColor	 = this.LabelTotalBackgroundColor;

			//Setting Labels Foreground Color
			styles.TableDeadCell.ForegroundColor	 = this.LabelForegroundColor;
			styles.TableLabel.ForegroundColor		 = this.LabelForegroundColor;
			styles.TableLabelColumn.ForegroundColor	 = this.LabelForegroundColor;
			styles.TableLabelTotal.ForegroundColor	 = this.LabelForegroundColor;
			styles.TableLabelTotal1.ForegroundColor	 = this.LabelForegroundColor;
			styles.TableLabelTotal2.ForegroundColor	 = this.LabelForegroundColor;
			styles.TableLabelTotal3.ForegroundColor	 = this.LabelForegroundColor;
			styles.TableLabelTotal4.ForegroundColor	 = this.LabelForegroundColor;
			styles.TableLabelTotal5.ForegroundColor	 = this.LabelForegroundColor;

			//Setting Cells Borders
			styles.TableCellData.SetBorders(1,this.OutlineColor,BorderStyle.None);
			styles.TableCellTotal.SetBorders(1,this.OutlineColor,BorderStyle.None);
			styles.TableCellTotal1.SetBorders(1,this.OutlineColor,BorderStyle.None);
			styles.TableCellTotal2.SetBorders(1,this.OutlineColor,BorderStyle.None);
			styles.TableCellTotal3.SetBorders(1,this.OutlineColor,BorderStyle.None);
			styles.TableCellTotal4.SetBorders(1,this.OutlineColor,BorderStyle.None);
			styles.TableCellTotal5.SetBorders(1,this.OutlineColor,BorderStyle.None);
			// Only total cells get the solid top and bottom rules; data cells keep the borders set
			// just above.
			if(this.TotalLines == true)
			{
				styles.TableCellTotal.BorderTop.Style = BorderStyle.Solid;
				styles.TableCellTotal.BorderBottom.Style = BorderStyle.Solid;
				styles.TableCellTotal1.BorderTop.Style = BorderStyle.Solid;
				styles.TableCellTotal1.BorderBottom.Style = BorderStyle.Solid;
				styles.TableCellTotal2.BorderTop.Style = BorderStyle.Solid;
				styles.TableCellTotal2.BorderBottom.Style = BorderStyle.Solid;
				styles.TableCellTotal3.BorderTop.Style = BorderStyle.Solid;
				styles.TableCellTotal3.BorderBottom.Style = BorderStyle.Solid;
				styles.TableCellTotal4.BorderTop.Style = BorderStyle.Solid;
				styles.TableCellTotal4.BorderBottom.Style = BorderStyle.Solid;
				styles.TableCellTotal5.BorderTop.Style = BorderStyle.Solid;
				styles.TableCellTotal5.BorderBottom.Style = BorderStyle.Solid;
			}
			// One style value drives every block border below, so BlockBorders switches all of
			// them on or off together.
			BorderStyle t_borderStyles = BorderStyle.None;
			if(this.BlockBorders == true)
			{
				t_borderStyles = BorderStyle.Solid;
			}
			styles.TableCellData.SetBlockBorders(1,this.OutlineColor,t_borderStyles);
			styles.TableCellTotal.SetBlockBorders(1,this.OutlineColor,t_borderStyles);
			styles.TableCellTotal1.SetBlockBorders(1,this.OutlineColor,t_borderStyles);
			styles.TableCellTotal2.SetBlockBorders(1,this.OutlineColor,t_borderStyles);
			styles.TableCellTotal3.SetBlockBorders(1,this.OutlineColor,t_borderStyles);
			styles.TableCellTotal4.SetBlockBorders(1,this.OutlineColor,t_borderStyles);
			styles.TableCellTotal5.SetBlockBorders(1,this.OutlineColor,t_borderStyles);

			//Setting Labels Border
			styles.TableLabel.SetBlockBorders(1,this.OutlineColor,t_borderStyles);
			styles.TableLabelTotal.SetBlockBorders(1,this.OutlineColor,t_borderStyles);
			styles.TableLabelTotal1.SetBlockBorders(1,this.OutlineColor,t_borderStyles);
			styles.TableLabelTotal2.SetBlockBorders(1,this.OutlineColor,t_borderStyles);
			styles.TableLabelTotal3.SetBlockBorders(1,this.OutlineColor,t_borderStyles);
			styles.TableLabelTotal4.SetBlockBorders(1,this.OutlineColor,t_borderStyles);
			styles.TableLabelTotal5.SetBlockBorders(1,this.OutlineColor,t_borderStyles);
		}
	}
}
