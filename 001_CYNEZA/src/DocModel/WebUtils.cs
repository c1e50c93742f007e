using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// Images of the web viewer: the bitmap is kept in the ASP.NET session under a new key, and
	/// the markup returned points the viewer page at that key so that it can send the image.
	/// </summary>
	public class WebUtils
	{
		public static string SavePngToSession(Document document, string viewerPage, Image image, string title, float height, float width)
		{
			return SaveToSession(document, viewerPage, image, ImageFormat.Png, title, height, width);
		}

		public static string SaveGifToSession(Document document, string viewerPage, Image image, string title, float height, float width)
		{
			return SaveToSession(document, viewerPage, image, ImageFormat.Gif, title, height, width);
		}

		public static string SaveBmpToSession(Document document, string viewerPage, Image image, string title, float height, float width)
		{
			return SaveToSession(document, viewerPage, image, ImageFormat.Bmp, title, height, width);
		}

		public static string SaveJPEGToSession(Document document, string viewerPage, Image image, string title, float height, float width)
		{
			return SaveToSession(document, viewerPage, image, ImageFormat.Jpeg, title, height, width);
		}

		/// <summary>
		/// A height or width of 0 leaves the image at its own size; others are document
		/// millimetres.
		/// </summary>
		private static string SaveToSession(Document document, string viewerPage, Image image, ImageFormat format, string title, float height, float width)
		{
			MemoryStream stream = new MemoryStream();
			image.Save(stream, format);
			string key = Guid.NewGuid().ToString("N");
			HttpContext.Current.Session[key] = stream.ToArray();

			string markup = "<img src='" + viewerPage + "?image=" + key + "&format=" + format.ToString().ToLower() + "'";
			markup += " alt='" + HttpUtility.HtmlAttributeEncode(title) + "'";
			if (width > 0)
				markup += " width='" + document.DocumentToPixel(width) + "'";
			if (height > 0)
				markup += " height='" + document.DocumentToPixel(height) + "'";
			return markup + " />";
		}
	}
}
