namespace CYNEZA.DocModel
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Xml;
	using System.Web.UI;
	using System.Configuration;
	
	public class DocImage : DocElement
	{
		#region Attributes
		private Image m_image;

		private float m_fixedHeight;
		private float m_fixedWidth;
		private float m_preferedHeight;
		private float m_preferedWidth;
		private string m_title = "CYNEZA Report - Embedded Image"; //a default
		#endregion

		#region Constructors
		public DocImage(Section section)
		:
			base(section)
		{			
			this.StyleName = "Image";
			m_allowDataEntry = AllowDataEntry.Document;
		}

		#endregion

		#region Properties
		
		[Description("Allows you to change the image pointed to by this element."), Category("Appearance")]
		public Image Image
		{
			get
			{
				return m_image;
			}
			set
			{
				m_image = value;
			}
		}

		[Description("The 'alt' title to be displayed for web rendering."), Category("Web")]
		public string Title
		{
			get
			{
				return m_title;
			}
			set
			{
				m_title = value;
			}
		}
		
		[Browsable(false)]
		public override string Caption
		{
			get
			{
				return "Image...";
			}
		}

		[Description("Displays the preferred height for the element."), Category("Behaviour")]
		public float PreferredHeight
		{
			get
			{
				return m_preferedHeight;
			}
		}

		[Description("Displays the preferred width for the element."), Category("Behaviour")]
		public float PreferredWidth
		{
			get
			{
				return m_preferedWidth;
			}
		}

		/// <summary>
		/// Negative values are resolved in the setter. With a positive width, the height is
		/// proportional to the image ratio; with a width of zero, the preferred height is used.
		/// </summary>
		[Description("Indicates the desired Height for the image if the default is not acceptable. Set to zero for default height. Set to -1 to set proportional width from the FixedHeight attribute."), Category("Behaviour")]
		public float FixedHeight
		{
			get
			{
				return m_fixedHeight;
			}
			set
			{
				m_fixedHeight = value;

				if (m_fixedHeight < 0 && m_fixedWidth > 0)
				{
					// for fixed widths, calculate the height to match the new width in ratio to the image height/width ratio
					m_fixedHeight = m_fixedWidth * m_image.Height / m_image.Width;
				}
				else if (m_fixedHeight < 0 && m_fixedWidth == 0)
				{
					// reset to the default height
					m_fixedHeight = m_preferedHeight;
				}
				
				SetModified();
			}
		}


		[Description("Indicates the desired Width for the image if the default is not acceptable. Set to zero for default width. Set to -1 to set proportional width from the FixedHeight attribute."), Category("Behaviour")]
		public float FixedWidth
		{
			get
			{
				return m_fixedWidth;
			}
			set
			{
				m_fixedWidth = value;

				if (m_fixedWidth < 0 && m_fixedHeight > 0)
				{
					// for fixed heights, calculate the width based on the ratio of the image width/height ratios
					m_fixedWidth = m_fixedHeight * m_image.Width / m_image.Height;
				}
				else if (m_fixedWidth < 0 && m_fixedHeight == 0)
				{
					// reset to the default width
					m_fixedWidth = m_preferedWidth;
				}
				
				SetModified();
			}
		}
		
		public override bool Selected
		{
			get
			{
				return base.Selected;
			}
			set
			{
				base.Selected = value;
			}
		}

		[Browsable(false)]
		public override string Summary
		{
			get
			{
				string summary = "";
				// The summary is the fixed prefix followed by the title, with nothing else added.
				summary += "Doc Image:" + this.Title;
				
				return summary;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// May be called multiple times such as for different page sizes (i.e. print pages vs. edit page vs. html clients.
		/// </summary>
		/// <param name="e"></param>
		override public void Measure(ScaledGraphics e, RectangleF bounds)
		{
			// preferred height/width
			m_preferedHeight = this.Height = ((25.4F * m_image.Height / e.Graphics.DpiY) + this.Style.TopMargin + this.Style.BottomMargin);
			m_preferedWidth = this.Width = ((25.4F * m_image.Width / e.Graphics.DpiX) + this.Style.LeftMargin + this.Style.RightMargin);
			
			// ensure the width is no bigger than the bounds
			if (this.Width > bounds.Width)
			{
				// the height needs to be adjusted in proportion to its change in width;
				this.Height = this.Height * bounds.Width / this.Width;
				// Height is scaled before Width is overwritten, because the ratio needs the old
				// width. For example, width 200 in bounds 150 with height 100 gives height 75.
				this.Width = bounds.Width;
			}
						
			// set the height to the fixed height
			if (m_fixedHeight > 0)
			{
				// A positive fixed size overrides the bounds-fitted size, so a fixed size can
				// exceed the bounds. Zero or negative values leave the measured size in place.
				this.Height = m_fixedHeight;
			}

			// set the width to the fixed width
			if (m_fixedWidth > 0)
			{
				this.Width = m_fixedWidth;
			}
						
			// initialise the row increments for this element
			if (HeightIncrements == null)
			{
				HeightIncrements = new ArrayList();
			}
			else
			{
				HeightIncrements.Clear();
			}
			// Each list is cleared and refilled because Measure may run again for another page
			// size. It always ends holding exactly one entry, the current size.
			HeightIncrements.Add(Height);
			
			// initialise the column increment for this element
			if (WidthIncrements == null)
			{
				WidthIncrements = new ArrayList();
			}
			else
			{
				WidthIncrements.Clear();
			}
			WidthIncrements.Add(Width);
		}
		
		override protected void PaintCallback(ScaledGraphics e, RectangleF drawRect, int lowIncrementRow, int highIncrementRow, ref Rectangle displayRectangle)
		{
			// get the image size
			float preferedHeight = ((25.4F * m_image.Height / e.Graphics.DpiY) + this.Style.TopMargin + this.Style.BottomMargin);
			float preferedWidth = ((25.4F * m_image.Width / e.Graphics.DpiX) + this.Style.LeftMargin + this.Style.RightMargin);
			
			// force resizing?
			int thumbnailHeight;
			if (m_fixedHeight != 0)
			{
				// The thumbnail pixel size is the image's pixel size times the ratio of target
				// size to preferred size. For example, 300 px with fixed height 50 and preferred
				// height 100 gives 150 px.
				thumbnailHeight = (int)(m_image.Height * m_fixedHeight / preferedHeight);
			}
			else
			{
				// When no fixed size is set, the size worked out in Measure is used. Measure must
				// therefore run before painting.
				thumbnailHeight = (int)(m_image.Height * this.Height / preferedHeight);
			}
			
			int thumbnailWidth;
			if (m_fixedWidth != 0)
			{
				thumbnailWidth = (int)(m_image.Width * m_fixedWidth / preferedWidth);
			}
			else
			{
				thumbnailWidth = (int)(m_image.Width * this.Width / preferedWidth);
			}
			
			// create a "thumbnail"
			Image.GetThumbnailImageAbort myCallback = 
				new Image.GetThumbnailImageAbort(this.ThumbnailCallback);
			
			// Paint the design area
			if (m_image != null)
			{
				// A new thumbnail is created on every paint, at the pixel size worked out above.
				using (Image thumbnail = m_image.GetThumbnailImage(thumbnailWidth, thumbnailHeight, myCallback, IntPtr.Zero))
				{
					e.DrawImage(
						thumbnail,
						new PointF(this.Section.Document.DToGX(e, drawRect.X + this.Style.LeftMargin), this.Section.Document.DToGY(e, drawRect.Y + this.Style.TopMargin)));
				}
			}
			
			base.PaintCallback(e, drawRect, lowIncrementRow, highIncrementRow, ref displayRectangle);
		}

		protected bool ThumbnailCallback()
		{
			// GetThumbnailImage requires this callback, and it must return false.
			return false;
		}

		/// <summary>
		/// Obtains the specified ImageCodecInfo.
		/// </summary>
		/// <param name="mimeType"></param>
		/// <returns></returns>
		private static System.Drawing.Imaging.ImageCodecInfo GetEncoderInfo(String mimeType)
		{
			int j;
			System.Drawing.Imaging.ImageCodecInfo[] encoders;
			encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
			// Matching is by exact MIME string. Null is returned when no encoder matches.
			for(j = 0; j < encoders.Length; ++j)
			{
				if(encoders[j].MimeType == mimeType)
					return encoders[j];    
			}
			return null;
		}
		#endregion

		#region Maintenance Methods
		
		public override XmlElement Save(XmlElement parent)
		{
			// base
			XmlElement element = base.Save(parent);
			
			// write data to the element
			element.SetAttribute("title", m_title);
			if (m_fixedHeight != 0)
			{
				// Zero means "use the default size", so it is not written, and Load then keeps the
				// existing value. The number is written in the document's culture, and Load parses
				// it in the same culture.
				element.SetAttribute("fixedHeight", m_fixedHeight.ToString(Section.Document.CultureInfo));
			}
			if (m_fixedWidth != 0)
			{
				element.SetAttribute("fixedWidth", m_fixedWidth.ToString(Section.Document.CultureInfo));
			}
			
			
			// save the image
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			// Get an ImageCodecInfo object that represents the JPEG codec.
			System.Drawing.Imaging.ImageCodecInfo imageCodecInfo = GetEncoderInfo("image/jpeg");

			// Create an Encoder object based on the GUID for the Compression parameter category.
			System.Drawing.Imaging.Encoder codec = System.Drawing.Imaging.Encoder.Compression;
			
			// Create an EncoderParameters object.
			// An EncoderParameters object has an array of EncoderParameter objects. In this case, there is only one EncoderParameter object in the array.
			System.Drawing.Imaging.EncoderParameters codecParms = new System.Drawing.Imaging.EncoderParameters(1);
			// With one parameter in the array, index 0 is the only slot.
			System.Drawing.Imaging.EncoderParameter codecParm = new System.Drawing.Imaging.EncoderParameter(codec, 100L);
			codecParms.Param[0] = codecParm;
			
			m_image.Save(stream, imageCodecInfo, codecParms);
			// The stream is rewound so the bytes just written can be read from the start.
			stream.Position = 0;
			int data = 0;
			
			System.Text.StringBuilder hexString = new System.Text.StringBuilder("");
			while ((data = stream.ReadByte()) != -1)
			{
				// Each byte becomes two uppercase hex digits, so the text is twice the JPEG
				// length. Load relies on this pairing.
				hexString.Append(data.ToString("X2"));
			}
			
			// The hex blob goes in a child "image" node, while the title and fixed sizes are
			// attributes on the element.
			XmlNode blobNode = parent.OwnerDocument.CreateNode(XmlNodeType.Element, "image", "");
			blobNode.InnerText = hexString.ToString();
			element.AppendChild(blobNode);
			
			return element;
		}
		
		public override void Load(XmlElement parent, string version, bool allowMessageBox)
		{
			// base
			base.Load(parent, version, allowMessageBox);
			
			// read data from the parent element
			foreach (XmlAttribute attribute in parent.Attributes)
			{
				switch (attribute.Name)
				{
					case("title"):
						m_title = attribute.Value;
						break;
					case("fixedHeight"):
						// Assigning the field directly skips the setter. Negative values are not
						// converted and SetModified is not called.
						m_fixedHeight = Single.Parse(attribute.Value, Section.Document.CultureInfo);
						break;
					case("fixedWidth"):
						m_fixedWidth = Single.Parse(attribute.Value, Section.Document.CultureInfo);
						break;
				}
			}
			
			// The cast to XmlElement means any non-element child, such as text or a comment, would
			// throw here.
			foreach (XmlElement element in parent.ChildNodes)
			{
				switch (element.Name)
				{
					case ("image"):
						string imageString = element.InnerText;
						System.IO.MemoryStream stream = new System.IO.MemoryStream();
						// Digits are read two at a time. This assumes an even-length string of hex
						// digits with no whitespace.
						for(int i = 0; i < imageString.Length; i = i + 2)
						{
							int hexInt = int.Parse(imageString.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);
							stream.WriteByte(Convert.ToByte(hexInt));
						}
						
						// load it back into the Image class
						stream.Position = 0;
						// The Bitmap holds the stream, so the stream must stay open while the
						// image is in use.
						m_image = new Bitmap(stream, true);
						break;
				}
			}
		}
		
		public override void RenderHtml(HtmlTextWriter writer, int lowIncrementRow, int highIncrementRow)
		{
			try
			{
				// DocumentViewerPage is required. When it is missing, the exception is swallowed
				// below and nothing is written.
				if (ConfigurationManager.AppSettings["DocumentViewerPage"] == null)
				{
					throw new Exception("Web.config must contain \"DocumentViewerPage\" section. But currently does not !");
				}
				
				// DocumentImageFormat is compared in lower case. When it is missing or has an
				// unknown value, JPEG is used.
				string savedAs = ConfigurationManager.AppSettings["DocumentImageFormat"] == null ? "jpg" : ConfigurationManager.AppSettings["DocumentImageFormat"].ToString().ToLower();
				switch (savedAs)
				{
					case "png":
						writer.WriteLine(WebUtils.SavePngToSession(Section.Document, ConfigurationManager.AppSettings["DocumentViewerPage"].ToString(), m_image, m_title, this.Height, this.Width));
						break;
					case "gif":
						writer.WriteLine(WebUtils.SaveGifToSession(Section.Document, ConfigurationManager.AppSettings["DocumentViewerPage"].ToString(), m_image, m_title, this.Height, this.Width));
						break;
					case "bmp":
						writer.WriteLine(WebUtils.SaveBmpToSession(Section.Document, ConfigurationManager.AppSettings["DocumentViewerPage"].ToString(), m_image, m_title, this.Height, this.Width));
						break;
					case "jpg": default:
						writer.WriteLine(WebUtils.SaveJPEGToSession(Section.Document, ConfigurationManager.AppSettings["DocumentViewerPage"].ToString(), m_image, m_title, this.Height, this.Width));
						break;
				}
			}
			catch(Exception)
			{
			}
		}
		#endregion
	}
}
