/*
 * Static helpers that derive modified font descriptors. Each setter returns a new FontDescriptor
 * built from the given one with one property changed. The private GetStyle combines the four flags
 * into a System.Drawing.FontStyle with bitwise OR.
 */
using System;
using CYNEZA.DocModel;
using CYNEZA.Common;

namespace CYNEZA.DocModel
{
	public class DocFont
	{
		private DocFont()
		{
		}

		#region Private Methods

		private static System.Drawing.FontStyle GetStyle (FontDescriptor font)
		{
			System.Drawing.FontStyle result = System.Drawing.FontStyle.Regular;
			if (font.Bold)
				result |= System.Drawing.FontStyle.Bold;
			if (font.Italic)
				result |= System.Drawing.FontStyle.Italic;
			if (font.Strikeout)
				result |= System.Drawing.FontStyle.Strikeout;
			if (font.Underline)
				result |= System.Drawing.FontStyle.Underline;
			return result;
		}

		#endregion

		public static FontDescriptor SetBold (FontDescriptor font)
		{
			FontDescriptor result = new FontDescriptor (font);
			result.Bold = true;
			return result;
		}

		public static FontDescriptor SetItalic (FontDescriptor font)
		{
			FontDescriptor result = new FontDescriptor (font);
			result.Italic = true;
			return result;
		}

		public static FontDescriptor SetStrikeOut (FontDescriptor font)
		{
			FontDescriptor result = new FontDescriptor (font);
			result.Strikeout = true;
			return result;
		}

		public static FontDescriptor SetUnderline (FontDescriptor font)
		{
			FontDescriptor result = new FontDescriptor (font);
			result.Underline = true;
			return result;
		}

		/// <summary>
		/// Clears only bold and italic; strikeout and underline carry over from the input.
		/// </summary>
		public static FontDescriptor SetRegular (FontDescriptor font)
		{
			FontDescriptor result = new FontDescriptor (font);
			result.Bold = false;
			result.Italic = false;
			return result;
		}

		/// <summary>
		/// Rounds the fraction down to a quarter step. For 10.6 the whole part is 10 and the
		/// fraction 0.6 becomes 0.5, giving 10.5; 12.9 gives 12.75. Because Math.Floor is used,
		/// -1.3 becomes -2 plus 0.5, which is -1.5.
		/// </summary>
		public static FontDescriptor SetHeight (FontDescriptor font, float height)
		{
			float decimals = height - (float)Math.Floor((double)height);
			if (decimals < 0.25f)
				decimals = 0;
			else if (decimals < 0.5f)
				decimals = 0.25f;
			else if (decimals < 0.75f)
				decimals = 0.5f;
			else
				decimals = 0.75f;

			height = decimals + (float)Math.Floor((double)height);

			FontDescriptor result = new FontDescriptor (font);
			result.Size = height;
			return result;
		}
	}
}
