/*
 * Holds one process-wide color theme and maps it to a fixed palette through static color
 * properties. Each getter switches on the current theme when it is called, so controls that read
 * the properties again after ThemeChanged fires get the new palette. Assigning CurrentTheme is the
 * only way to change the theme; each assignment, even of the same value, raises ThemeChanged to
 * any subscribers with a null sender and empty arguments.
 */
using System;
using System.Drawing;

namespace CYNEZA.Olap.UI
{
	public class Office2007Global
	{
		#region Color Scheme
		/// <summary>
		/// Backed by short; Blue is the first member, so it is 0, and it is also the starting
		/// theme.
		/// </summary>
		public enum Theme:short	{ Blue,Black,Silver }
		public static bool LockTheme=false;
		static Theme m_currentTheme=Theme.Blue;
		/// <summary>
		/// A static event keeps its handlers attached for the life of the process unless they are
		/// removed.
		/// </summary>
		public static event EventHandler ThemeChanged;
		public static Theme CurrentTheme
		{
			get{return m_currentTheme;}
			set
			{
				m_currentTheme=value;
				// With no subscribers, the assignment only stores the value.
				if(ThemeChanged!=null)
				{
					ThemeChanged(null,EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Base palette colors: under Blue, Color1 is (227, 239, 255). Black and Silver return
		/// identical values for Color1 through Color4. The three-argument FromArgb calls give fully
		/// opaque colors.
		/// </summary>
		public static Color Color1
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.FromArgb(227, 239, 255);
					case Theme.Black :
						return Color.White;
					case Theme.Silver :
						return Color.White;
					// Reached only for a value outside the three named members, such as (Theme)5;
					// every getter in this class returns White for such a value.
					default :
						return Color.White;
				}
			}
		}
		public static Color Color2
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.FromArgb(196, 221, 255);
					case Theme.Black :
						return Color.Silver;
					case Theme.Silver :
						return Color.Silver;
					default:
						return Color.White;
				}
			}
		}
		public static Color Color3
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.FromArgb(173, 209, 255);
					case Theme.Black :
						return Color.FromArgb(180, 180, 180);
					case Theme.Silver :
						return Color.FromArgb(180, 180, 180);
					default:
						return Color.White;
				}
			}
		}
		public static Color Color4
		{
			get
			{
                switch (m_currentTheme)
				{
					case Theme.Blue :
						return Color.FromArgb(192, 219, 255);
					case Theme.Black :
						return Color.FromArgb(208, 208, 208);
					case Theme.Silver :
						return Color.FromArgb(208, 208, 208);
					default:
						return Color.White;
				}
			}
		}
		/// <summary>
		/// All four mouse-over colors return the same value for all three named themes. The color
		/// changes, to White, only for an out-of-range theme.
		/// </summary>
		public static Color MouseOverColor1
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.FromArgb(255, 254, 228);
					case Theme.Black :
						return Color.FromArgb(255, 254, 228);
					case Theme.Silver :
						return Color.FromArgb(255, 254, 228);
					default:
						return Color.White;
				}
			}
		}
		public static Color MouseOverColor2
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.FromArgb(255, 233, 168);
					case Theme.Black :
						return Color.FromArgb(255, 233, 168);
					case Theme.Silver :
						return Color.FromArgb(255, 233, 168);
					default:
						return Color.White;
				}
			}
		}
		public static Color MouseOverColor3
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.FromArgb(255, 215, 103);
					case Theme.Black :
						return Color.FromArgb(255, 215, 103);
					case Theme.Silver :
						return Color.FromArgb(255, 215, 103);
					default:
						return Color.White;
				}
			}
		}
		public static Color MouseOverColor4
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.FromArgb(255, 230, 159);
					case Theme.Black :
						return Color.FromArgb(255, 230, 159);
					case Theme.Silver :
						return Color.FromArgb(255, 230, 159);
					default:
						return Color.White;
				}
			}
		}
		/// <summary>
		/// As with the mouse-over colors, the four selected colors are identical across Blue, Black
		/// and Silver.
		/// </summary>
		public static Color SelectedColor1
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.FromArgb(255, 217, 170);
					case Theme.Black :
						return Color.FromArgb(255, 217, 170);
					case Theme.Silver :
						return Color.FromArgb(255, 217, 170);
					default:
						return Color.White;
				}
			}
		}
		public static Color SelectedColor2
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.FromArgb(255, 188, 111);
					case Theme.Black :
						return Color.FromArgb(255, 188, 111);
					case Theme.Silver :
						return Color.FromArgb(255, 188, 111);
					default:
						return Color.White;
				}
			}
		}
		public static Color SelectedColor3
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.FromArgb(255, 171, 63);
					case Theme.Black :
						return Color.FromArgb(255, 171, 63);
					case Theme.Silver :
						return Color.FromArgb(255, 171, 63);
					default:
						return Color.White;
				}
			}
		}
		public static Color SelectedColor4
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.FromArgb(254, 225, 123);
					case Theme.Black :
						return Color.FromArgb(254, 225, 123);
					case Theme.Silver :
						return Color.FromArgb(254, 225, 123);
					default:
						return Color.White;
				}
			}
		}
		/// <summary>
		/// Only Blue uses an RGB border; Black and Silver use the named colors of the same name.
		/// </summary>
		public static Color Border1
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.FromArgb(101, 147, 207);
					case Theme.Black :
						return Color.Black;
					case Theme.Silver :
						return Color.Silver;
					default:
						return Color.White;
				}
			}
		}
		/// <summary>
		/// Black is the only theme with white primary text; TextColor2 below is black for all three
		/// named themes.
		/// </summary>
		public static Color TextColor1
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.Black;
					case Theme.Black :
						return Color.White;
					case Theme.Silver :
						return Color.Black;
					default:
						return Color.White;
				}
			}
		}
		public static Color TextColor2
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.Black;
					case Theme.Black :
						return Color.Black;
					case Theme.Silver :
						return Color.Black;
					default:
						return Color.White;
				}
			}
		}
		/// <summary>
		/// Only Blue gives mouse-over text its own RGB value, (32, 77, 137); the other two use
		/// black.
		/// </summary>
		public static Color MouseOverTextColor1
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.FromArgb(32, 77, 137);
					case Theme.Black :
						return Color.Black;
					case Theme.Silver :
						return Color.Black;
					default:
						return Color.White;
				}
			}
		}
		/// <summary>
		/// Silver draws selected text in Silver, while Blue and Black use Black; SelectedTextColor2
		/// follows the same mapping.
		/// </summary>
		public static Color SelectedTextColor1
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.Black;
					case Theme.Black :
						return Color.Black;
					case Theme.Silver :
						return Color.Silver;
					default:
						return Color.White;
				}
			}
		}
		public static Color SelectedTextColor2
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.Black;
					case Theme.Black :
						return Color.Black;
					case Theme.Silver :
						return Color.Silver;
					default:
						return Color.White;
				}
			}
		}

		/// <summary>
		/// White for every theme, the default included, so this value never changes with the theme.
		/// </summary>
		public static Color PanelColor1
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.White;
					case Theme.Black :
						return Color.White;
					case Theme.Silver :
						return Color.White;
					default:
						return Color.White;
				}
			}
		}
		/// <summary>
		/// Black and Silver return the same values for PanelColor2 and TaskPanelBackgroundColor,
		/// (83, 83, 83) and Silver. Only Blue differs between the two: (196, 221, 255) here and
		/// (213, 228, 242) for the task panel.
		/// </summary>
		public static Color PanelColor2
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.FromArgb(196, 221, 255);
					case Theme.Black :
						return Color.FromArgb(83, 83, 83);
					case Theme.Silver :
						return Color.Silver;
					default:
						return Color.White;
				}
			}
		}
		public static Color TaskPanelBackgroundColor
		{
			get
			{
				switch(m_currentTheme)
				{
					case Theme.Blue :
						return Color.FromArgb(213, 228, 242);
					case Theme.Black :
						return Color.FromArgb(83, 83, 83);
					case Theme.Silver :
						return Color.Silver;
					default:
						return Color.White;
				}
			}
		}
		#endregion
	}
}
