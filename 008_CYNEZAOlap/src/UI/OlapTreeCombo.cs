/*
 * Draws a one-line, combo-style control that shows the current selection of a SelectionTree and
 * lets the user pick members through a hosted OlapTreeControl, either as a drop-down panel under
 * the control or as a selection dialog. When the tree control raises ClickTrack, the flow goes
 * through InvokeChange: SynchToTree recomputes the shown caption and unique name from the tree's
 * selections, then Change fires and the control repaints. Assigning SelectionTree moves the
 * calculated-member handlers from the old tree to the new one, so calculated members added or
 * removed there are mirrored as nodes. With FastFind on, a strip on the left draws an image and
 * ignores clicks in filter mode.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CYNEZA.Olap;
using CYNEZA.Olap.InvestigatorInternals;
using Drawing2D = System.Drawing.Drawing2D;

namespace CYNEZA.Olap.UI
{
	public class OlapTreeCombo : System.Windows.Forms.Control
	{
	    private Font m_textFont=new Font("Microsoft Sans Serif",8.25f,GraphicsUnit.Point);

        /// <summary>
        /// Set by mouse enter and move and cleared on leave, so it tracks hover rather than
        /// keyboard focus; OnPaint uses it to pick the highlighted colours.
        /// </summary>
        private bool m_hasFocus=false;
        /// <summary>
        /// Created hidden and, when dropped down, reparented to the top-level control so it can
        /// extend beyond this control's 21-pixel height.
        /// </summary>
        private OlapTreeControl m_treeControl=new OlapTreeControl();
        private int m_treeHeight=120;
        /// <summary>
        /// Caption text drawn in the control; m_uniqueName holds the selected member's unique name
        /// or, for several selections, the tree's MDX. SynchToTree overwrites both.
        /// </summary>
        private string m_value=null;
        private string m_uniqueName=null;
        /// <summary>
        /// Last mouse position seen by OnMouseMove; OnClick uses it to tell whether the click
        /// landed in the fast-find strip.
        /// </summary>
        private Point m_mouse=new Point(0,0);
	    private ToolTip m_tooltip=new ToolTip();
        private ImageList imageList;
        private IContainer components;
 
	    public enum DropdownStyle
		{
			DropDown = 0,
			SelectDialog = 1
		}
		
		private bool m_fastFind=true;
		private DropdownStyle m_dropStyle=DropdownStyle.DropDown;

        /// <summary>
        /// Pixel widths of the arrow button area on the right and the fast-find strip on the left,
        /// shared by OnPaint and OnClick.
        /// </summary>
        private int m_cWidth=14;
        private int m_ffWidth=20;

        public event EventHandler Change;

		/// <summary>
		/// InitializeComponent must run first because it creates the imageList that OnPaint draws
		/// from.
		/// </summary>
		public OlapTreeCombo()
		{
            InitializeComponent();
			this.m_treeControl.Hide();
			this.m_treeControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_treeControl.ClickTrack += new EventHandler(this.OnTreeClick);
			this.m_treeControl.Combo = true;
		}

		public void Dispose()
		{
			if (m_textFont!=null)
			{
				m_textFont.Dispose();
			}
			if (m_treeControl!=null)
			{
				m_treeControl.Dispose();
				this.imageList.Dispose();
                m_treeControl.SelectionTree.CalculatedMemberAdded -= new EventHandler(OnAddComputedMember);
                m_treeControl.SelectionTree.CalculatedMemberRemoved -= new EventHandler(OnRemoveComputedMember);
			}
            
			base.Dispose();
		}

		public DropdownStyle DropStyle
		{
			get {return m_dropStyle;}
			set {m_dropStyle=value;}
		}

	    public string Value
		{
			get {return m_value;}
            // Only replaces the shown text and requests no repaint; the next SynchToTree
            // overwrites it.
            set { m_value = value; }
		}
        
		public string UniqueName
		{
			get {return m_uniqueName;}
		}

		public bool FastFind
		{
			get {return m_fastFind; }
			set {m_fastFind=value; }
		}

		public int TreeHeight
		{
			get { return m_treeHeight; }
			set { m_treeHeight=value; }
		}

		public SelectionTree SelectionTree
		{
			get {return this.m_treeControl.SelectionTree;}
			// Handlers are detached from the old tree before the swap so it stops adding nodes
			// here; removal with a new delegate works because delegates compare by target and
			// method. Change fires even when value is null, but SynchToTree then returns early and
			// leaves the old caption in place.
			set 
			{
                if (this.m_treeControl.SelectionTree != null)
                {
                    this.m_treeControl.SelectionTree.CalculatedMemberAdded -= new EventHandler(OnAddComputedMember);
                    this.m_treeControl.SelectionTree.CalculatedMemberRemoved -= new EventHandler(OnRemoveComputedMember);
                }
				
                m_treeControl.SelectionTree = value;
				if (this.m_treeControl.SelectionTree!=null)
				{
                    this.m_treeControl.SelectionTree.CalculatedMemberAdded += new EventHandler(OnAddComputedMember);
                    this.m_treeControl.SelectionTree.CalculatedMemberRemoved += new EventHandler(OnRemoveComputedMember);
				    
					
                    this.SynchToTree();
				}
				
                InvokeChange(EventArgs.Empty);
			}
		}

        public bool UseParameterFilter
        {
         get { return m_treeControl.UseParameterFilter;   }
         set { m_treeControl.UseParameterFilter = value;}
        }

		/// <summary>
		/// The click position comes from the last OnMouseMove, not from the click itself. Only in
		/// Filter selection mode does a click open anything.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			if (!this.Enabled)
			{
				return;
			}

			bool bFilterDialog=true;

			if(this.m_treeControl.SelectionTree.SelectionMethod==SelectionTree.MemberSelectionMethod.Filter)
			{
				if (this.m_fastFind)
				{
					// Example: with FastFind on and m_ffWidth 20, a click at X=12 leaves
					// bFilterDialog false, so nothing opens.
					if (this.m_mouse.X<this.m_ffWidth)
					{
						bFilterDialog=false;
					}
				}
			}
			else
			{
				bFilterDialog=false;
			}

			if (bFilterDialog)
			{
                // A parameter filter with a ParameterDefinition always uses the dialog, whatever
                // DropStyle says.
                if (this.UseParameterFilter && this.m_treeControl.SelectionTree.ParameterDefinition != null)
            {
                this.SelectionTree.ShowSelectionDialog(false);
                this.m_treeControl.SetSelect();
            }
                else
			{
				// The panel is placed just below this control: its bottom-left corner is converted
				// to screen and then to top-level coordinates, with the control's width and
				// m_treeHeight as height. A second click hides it again.
				if (TopLevelControl!=null && this.m_dropStyle == DropdownStyle.DropDown)
				{
					this.m_treeControl.Parent			= TopLevelControl;
					this.m_treeControl.Location			= TopLevelControl.PointToClient(this.PointToScreen(new Point(this.ClientRectangle.X,this.ClientRectangle.Y+this.ClientRectangle.Height)));
					this.m_treeControl.Size  			= new Size(this.ClientRectangle.Width,this.m_treeHeight);
					
					if(m_treeControl.Visible)
					{
						this.m_treeControl.Hide();
					}
					else
					{
						this.m_treeControl.BringToFront();
						this.m_treeControl.Show();
						this.m_treeControl.Focus();
					}
				}
				else
				{
					this.SelectionTree.ShowSelectionDialog(false);
					this.m_treeControl.SetSelect();
				}
            }
			
			}
		}

        /// <summary>
        /// Pushes the list into the tree, refreshes the tree control's marks, then recomputes the
        /// caption. No Change event fires and no repaint is requested.
        /// </summary>
        public void SetSelections(SelectionList list)
        {
            this.SelectionTree.SetSelections(list);
            this.m_treeControl.SetSelect(false);
            this.SynchToTree();
        }

		protected override void OnMouseMove(MouseEventArgs e)
		{
			m_hasFocus=true;
			m_mouse.X=e.X;
			m_mouse.Y=e.Y;
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			this.m_hasFocus=true;
			this.Invalidate(true);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
		    m_hasFocus=false;
			this.Invalidate(true);
		}

		/// <summary>
		/// Picks one of three brush sets (disabled, hovered or normal) and disposes all of them at
		/// the end. Example with width 150 and FastFind on: the text area starts at X=20 with width
		/// 129, the white fill covers X 21 to 134, the button fill starts at X=136 with width 13,
		/// and the 5-by-3 arrow's left point sits at (140, 9).
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
		{
			Brush fadedBrush, backBrush, buttonBrush, inkBrush;
			
			if (!this.Enabled) 
			{
				fadedBrush  = new SolidBrush(Color.FromArgb(179, 199, 225));
				backBrush   = new SolidBrush(Color.FromKnownColor(KnownColor.Control));
				buttonBrush = new Drawing2D.LinearGradientBrush(this.ClientRectangle, Color.FromArgb(255, 249, 217), Color.FromArgb(255, 234, 194), Drawing2D.LinearGradientMode.Vertical);
				inkBrush    = new SolidBrush(Color.FromKnownColor(KnownColor.ControlDark));
			} 
			else if (m_hasFocus) 
			{
				fadedBrush  = new SolidBrush(Color.FromArgb(179, 199, 225));
				backBrush   = new SolidBrush(Color.FromKnownColor(KnownColor.Window));
				buttonBrush = new Drawing2D.LinearGradientBrush(this.ClientRectangle, Color.FromArgb(255, 249, 217), Color.FromArgb(255, 234, 194), Drawing2D.LinearGradientMode.Vertical);
				inkBrush    = new SolidBrush(Color.Black);
			} 
			else 
			{
				fadedBrush  = new SolidBrush(Color.FromArgb(179, 199, 225));
				backBrush   = new SolidBrush(Color.FromKnownColor(KnownColor.Window));
				buttonBrush = new Drawing2D.LinearGradientBrush(this.ClientRectangle, Color.FromArgb(226, 239, 253), Color.FromArgb(209, 224, 244), Drawing2D.LinearGradientMode.Vertical);
				inkBrush    = new SolidBrush(Color.Black);
			}
			
			Pen fadedPen   = new Pen(fadedBrush, 1);
			Rectangle fullRect	 = new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y, this.ClientRectangle.Width-1, this.ClientRectangle.Height-1);//outside border
			Rectangle textRect;
			if (m_fastFind)
			{
				textRect  = new Rectangle(this.ClientRectangle.X+m_ffWidth, this.ClientRectangle.Y, this.ClientRectangle.Width-1-m_ffWidth, this.ClientRectangle.Height-1);
				pe.Graphics.DrawLine(fadedPen, fullRect.X+m_ffWidth, fullRect.Y, fullRect.X+m_ffWidth, fullRect.Y+fullRect.Height);
				pe.Graphics.DrawImage(this.imageList.Images[0],fullRect.X+2,fullRect.Y+2);
				}
			else
			{
				textRect  = new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y, this.ClientRectangle.Width-1, this.ClientRectangle.Height-1);
			}


			pe.Graphics.DrawRectangle(fadedPen, fullRect);

			if(this.Enabled){
				pe.Graphics.DrawLine(fadedPen, fullRect.X+fullRect.Width-m_cWidth, fullRect.Y, fullRect.X+fullRect.Width-m_cWidth, fullRect.Y+fullRect.Height);
			}

			
			Rectangle fill  = new Rectangle(textRect.X+1,    textRect.Y+1, textRect.Width-m_cWidth-1, textRect.Height-1);//solid bit on left
			pe.Graphics.FillRectangle(backBrush, fill);

			Rectangle fill2 = new Rectangle(textRect.X+textRect.Width-m_cWidth+1, textRect.Y+1,       	 m_cWidth-1,     textRect.Height-1);//faded bit on right
			pe.Graphics.FillRectangle(buttonBrush, fill2);

			
			//draw an arrow in the faded bit of the combo
			int bX = textRect.X + textRect.Width  - 9;
			int bY = textRect.Y + 9;
			pe.Graphics.FillPolygon(inkBrush, new Point[]{new Point(bX, bY), new Point(bX+2, bY+3), new Point(bX+5, bY)});

			//draw the text		
			Rectangle rt = new Rectangle(textRect.X+3, textRect.Y+3, textRect.Width-m_cWidth-3, textRect.Height-4               );
			StringFormat f = new StringFormat();
			f.FormatFlags = StringFormatFlags.NoWrap;
			f.Trimming    = StringTrimming.EllipsisCharacter;
			
			pe.Graphics.DrawString(m_value, this.m_textFont, inkBrush, rt, f);
			
			fadedBrush.Dispose();
			backBrush.Dispose();
			buttonBrush.Dispose();
			inkBrush.Dispose();
			fadedPen.Dispose();
		}

		public void OnTreeClick(object sender, EventArgs args)
		{
			this.InvokeChange(EventArgs.Empty);
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		    this.components=new System.ComponentModel.Container();
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OlapTreeCombo));
		    this.imageList=new System.Windows.Forms.ImageList(this.components);
		    this.SuspendLayout();
		    
            // imageList
            imageList.ImageStream=((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
		    imageList.TransparentColor=System.Drawing.Color.Transparent;
		    imageList.Images.SetKeyName(0,"FolderSearch.png");
		    
            // Size
            this.Size=new System.Drawing.Size(150,20);
		    this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// For several selections the second line shows the MDX held in m_uniqueName rather than a
		/// member name.
		/// </summary>
		protected override void OnMouseHover(EventArgs e)
		{
			if (m_value!=null)
			{
				m_tooltip.SetToolTip(this, m_value+"\n"+m_uniqueName);
			}
			else
			{
				m_tooltip.SetToolTip(this, "Click to select a value");
			}
			base.OnMouseHover (e);
		}

		/// <summary>
		/// Height is forced to 21 after every resize, so the designer's 150 by 20 size ends up 21
		/// high.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			this.Height=21;
			this.Invalidate(true);
		}
		
		/// <summary>
		/// Leaves the drop-down open while the tree is expanding a node. Single-select shows the
		/// first selection. Multi-select shows one entry only when its state is Selected; otherwise
		/// it shows the MDX and the placeholder. With no selections, both values become null.
		/// </summary>
		public void SynchToTree()
		{
			if (!this.m_treeControl.Expanding)
			{
				this.m_treeControl.Hide();
			}
				
			if (this.m_treeControl.SelectionTree == null)
			{
				return;
			}
				
			SelectionList list = this.m_treeControl.SelectionTree.GetSelections(false);
			if (list.Count > 0)
			{
				if (this.m_treeControl.SelectionTree.SingleSelect)
				{
					this.m_uniqueName = list.GetByIndex(0).UniqueName;
					this.m_value      = list.GetByIndex(0).Caption;
				}
				else
				{
					if (list.Count == 1)
					{
						if (list.GetByIndex(0).SelectionState == SelectionState.Selected)
						{
							this.m_uniqueName = list.GetByIndex(0).UniqueName;
							this.m_value      = list.GetByIndex(0).Caption;
						}
						else
						{
							this.m_uniqueName = this.m_treeControl.SelectionTree.GetSelectionMDX();
							this.m_value      = "** Multiple Selections **";
						}
					}
					else
					{
						this.m_uniqueName = this.m_treeControl.SelectionTree.GetSelectionMDX();
						this.m_value      = "** Multiple Selections **";
					}
				}
			}
			else
			{
				this.m_uniqueName   = null;
				this.m_value        = null;
			}
        }

		/// <summary>
		/// Syncing runs before Change so that handlers read the updated Value and UniqueName.
		/// </summary>
		protected virtual void InvokeChange(EventArgs e)
		{
			SynchToTree();
			if (Change!=null)
			{
				Change(this, e);
			}
			this.Invalidate(true);
		}

	    /// <summary>
	    /// Only objects whose exact type is CalculatedMember are added, not subclasses. Each one
	    /// goes in as a root node with the same image for both states.
	    /// </summary>
	    protected void OnAddComputedMember(object sender, EventArgs e)
	    {
	        Investigator.CalculatedMemberEventArgs args=(Investigator.CalculatedMemberEventArgs)e;
	        if (args.CalculatedMember != null && args.CalculatedMember.GetType() == typeof(InvestigatorInternals.CalculatedMember))
	        {
                m_treeControl.Nodes.Add(new OlapTreeNode(args.CalculatedMember.Caption, (int)TreeImageType.CalculatedMember, (int)TreeImageType.CalculatedMember, (InvestigatorInternals.CalculatedMember)args.CalculatedMember));
	        }
        }
        
	    /// <summary>
	    /// The node is found by the member's unique name.
	    /// </summary>
	    protected void OnRemoveComputedMember(object sender, EventArgs e)
	    {
            Investigator.CalculatedMemberEventArgs args = (Investigator.CalculatedMemberEventArgs)e;
            if (args.CalculatedMember != null && args.CalculatedMember.GetType() == typeof(InvestigatorInternals.CalculatedMember))
            {
                m_treeControl.RemoveNode(args.CalculatedMember.UniqueName);
            }

	    }

        /// <summary>
        /// Refreshes the tree's marks and repaints without recomputing the caption.
        /// </summary>
        public void RefreshSelections()
        {
            this.m_treeControl.SetSelect(false);
            this.Refresh();
        }

        public void RePopulate()
	    {
	        this.m_treeControl.RePopulate();
	    }
	}
}
