using System;

namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// EventArgs class used to carry relevant information about the change 
	/// in the direction style of a hierarchy (superior to inferior, dualside,
	/// inferior to superior)
	/// </summary>
	public class ChangeStyleEventArgs : System.EventArgs
	{
		/// <summary>
		/// The parameterless constructor leaves both styles at the enum's default value; the Old
		/// and New setters exist so a caller can fill them in afterwards.
		/// </summary>
		private DirectionStyle oldStyle;
		private DirectionStyle newStyle;

		/// <summary>
		/// Constructor of a ChangeStyleEventArgs. Parameters not set.
		/// </summary>
        public ChangeStyleEventArgs(){}

		/// <summary>
		/// Constructor of a ChangeStyleEventArgs.
		/// </summary>
		/// <param name="oldStyle">Old hierarchy style.</param>
		/// <param name="newStyle">New hierarchy style.</param>
		public ChangeStyleEventArgs(DirectionStyle oldStyle,DirectionStyle newStyle)
		{
			this.oldStyle=oldStyle;
			this.newStyle=newStyle;
		}
		
		/// <summary>
		/// Gets/sets the old direction style.
		/// </summary>
		public DirectionStyle Old
		{
			get
			{
				return oldStyle;
			}
			set
			{
				oldStyle=value;
			}
		}

		/// <summary>
		/// Gets/sets the new direction style.
		/// </summary>
		public DirectionStyle New
		{
			get
			{
				return newStyle;
			}
			set
			{
				newStyle=value;
			}
		}
	}
}
