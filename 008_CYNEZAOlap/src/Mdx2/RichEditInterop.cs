using System;
using System.Runtime.InteropServices;

namespace CYNEZA.Olap.Mdx2
{
	/// <summary>
	/// Underline type, the low four bits of CHARFORMAT2.bUnderlineType (CFU_UNDERLINENONE,
	/// CFU_UNDERLINEWAVE).
	/// </summary>
	internal enum UnderlineStyle
	{
		None = 0,
		Wave = 8
	}

	/// <summary>
	/// Underline colour index of the rich edit control, the high four bits of
	/// CHARFORMAT2.bUnderlineType. None is no underline at all and is never written.
	/// </summary>
	internal enum UnderlineColor
	{
		None = -1,
		Black = 0x00,
		Red = 0x50,
		DarkGray = 0xE0
	}

	/// <summary>
	/// The Win32 CHARFORMAT2 structure of EM_GETCHARFORMAT / EM_SETCHARFORMAT.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	internal struct CHARFORMAT2
	{
		public int cbSize;
		public int dwMask;
		public int dwEffects;
		public int yHeight;
		public int yOffset;
		public int crTextColor;
		public byte bCharSet;
		public byte bPitchAndFamily;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string szFaceName;
		public short wWeight;
		public short sSpacing;
		public int crBackColor;
		public int lcid;
		public int dwReserved;
		public short sStyle;
		public short wKerning;
		public byte bUnderlineType;
		public byte bAnimation;
		public byte bRevAuthor;
		public byte bReserved1;
	}

	/// <summary>
	/// The Win32 POINT structure of EM_GETSCROLLPOS / EM_SETSCROLLPOS.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct POINT
	{
		public int x;
		public int y;
	}
}
