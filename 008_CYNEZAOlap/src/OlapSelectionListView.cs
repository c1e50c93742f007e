/*
 * An owner-drawn WinForms list shows the items of a SelectionList, each with an icon for its
 * selection state, level or named set. Setting SelectionList builds a context menu (unless
 * single-select) and calls Populate, which rebuilds the rows and, with auto-resize on, sizes the
 * control. Menu handlers change the SelectionList (order, removal, Distinct and hierarchize flags)
 * and then raise ListModified. Mouse handlers track one hovered OlapSelectionListViewItem whose
 * MouseOver flag OnDrawItem reads to paint a rounded gradient highlight.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Drawing.Drawing2D;

using Microsoft.AnalysisServices.AdomdClient;

namespace CYNEZA.Olap
{
	/// <summary>
	/// Summary description for OlapSelectionListView.
	/// </summary>
	internal class OlapSelectionListView : System.Windows.Forms.ListView
	{
		//---------------------------------------------------
		#region Member Variables
		private ImageList m_imageListSmall;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		/// <summary>
		/// When true, Populate sets Height to fit the rows, up to ten of them.
		/// </summary>
		bool m_autoResize=true;
		SelectionList m_selectionList;
		ContextMenuStrip m_popMenu=new ContextMenuStrip();
		ToolStripMenuItem m_hierarchizeItem;
		ToolStripMenuItem m_postHierarchizeItem;
		/// <summary>
		/// When false, the SelectionList setter forces the list's PostHierarchize off and disables
		/// its menu item.
		/// </summary>
		bool m_supportsPostHierarchize;
		bool m_singleSelect;
		/// <summary>
		/// The row under the mouse, or null; OnMouseMove and OnMouseLeave set its MouseOver flag
		/// and keep it in step with this field.
		/// </summary>
		OlapSelectionListViewItem m_mouseOverItem;
		#endregion
		//---------------------------------------------------
		internal event System.EventHandler ListModified;
		//---------------------------------------------------
		#region MLCons
		/// <param name="supportsPostHierarchize">
		/// Specifies whether the control should provide an option to hierarchize at the bottom - not
		/// all providers support this so not always supply it.
		/// </param>
		internal OlapSelectionListView(bool supportsPostHierarchize)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			View=View.Details;
			BorderStyle=BorderStyle.None;
			Columns.Add("Heading",-2,HorizontalAlignment.Left);
			HeaderStyle=ColumnHeaderStyle.None;
			Scrollable=true;
			m_supportsPostHierarchize=supportsPostHierarchize;
			// With OwnerDraw on, every row is painted by OnDrawItem rather than by the ListView
			// itself.
			OwnerDraw=true;
			
		}

		/// <summary>
		/// Same setup as the other constructor, but it also stores singleSelect; when true, the
		/// SelectionList setter builds no context menu.
		/// </summary>
		internal OlapSelectionListView(bool supportsPostHierarchize, bool singleSelect)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			View=View.Details;
			BorderStyle=BorderStyle.None;
			Columns.Add("Heading",-2,HorizontalAlignment.Left);
			HeaderStyle=ColumnHeaderStyle.None;
			Scrollable=true;
			m_supportsPostHierarchize=supportsPostHierarchize;
			m_singleSelect = singleSelect;
			OwnerDraw=true;
			
		}
		#endregion
		//---------------------------------------------------
		#region EventHandling
		#endregion
		//---------------------------------------------------
		#region spamControl

		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove (e);
			
			// The cast assumes every row is an OlapSelectionListViewItem, which holds for rows
			// added by Populate.
			OlapSelectionListViewItem item = (OlapSelectionListViewItem) GetItemAt(e.X, e.Y);
            // Each rectangle spans the full client width because the hover highlight in OnDrawItem
            // is painted across the whole row, not just the item bounds.
            Rectangle itemRect = Rectangle.Empty, oldItemRect = Rectangle.Empty;

			if (item != null)
				itemRect = new Rectangle(item.Bounds.Location, new Size(this.ClientRectangle.Width, item.Bounds.Height));

			if (m_mouseOverItem != null)
				oldItemRect = new Rectangle(m_mouseOverItem.Bounds.Location, new Size(this.ClientRectangle.Width, m_mouseOverItem.Bounds.Height));

			// Three cases: the pointer enters a row from empty space, leaves all rows, or moves
			// from one row to another. Only the affected rows are invalidated, so the rest of the
			// list is not repainted.
			if (item != null && m_mouseOverItem == null)
			{
				m_mouseOverItem = item;
				item.MouseOver = true;
				this.Invalidate(itemRect);
			}
			else
			{
				if (m_mouseOverItem != null && item == null)
				{
					this.Invalidate(oldItemRect);
					m_mouseOverItem.MouseOver = false;
					m_mouseOverItem = null;
				}
				else
				{
					// Moving within the same row changes nothing, so no repaint happens.
					if (m_mouseOverItem != null && item != null && !item.Equals(m_mouseOverItem))
					{
						this.Invalidate(oldItemRect);
						m_mouseOverItem.MouseOver = false;
						m_mouseOverItem = item;
						m_mouseOverItem.MouseOver = true;
						this.Invalidate(itemRect);
					}
				}
			}
		}

		protected override void OnMouseLeave(System.EventArgs e)
		{
			base.OnMouseLeave (e);
			
			if (m_mouseOverItem != null)
			{
				// The old row is repainted without its highlight once the pointer leaves the
				// control.
				Rectangle r = new Rectangle(m_mouseOverItem.Bounds.Location, new Size(this.ClientRectangle.Width, m_mouseOverItem.Bounds.Height));
				this.Invalidate(r);
				m_mouseOverItem.MouseOver = false;
				m_mouseOverItem = null;
			}
		}

		protected override void OnDrawItem(DrawListViewItemEventArgs e)
		{
			// The Tag of each row must be a SelectionListItem, as Populate sets it, for the casts
			// below.
			OlapSelectionListViewItem item = (OlapSelectionListViewItem) e.Item;
			
			if (item.MouseOver)
			{
				Pen pen = new Pen(Color.FromArgb(255, 171, 63),1);
				// The gradient runs vertically, at 90 degrees, from the back colour to orange. Its
				// rectangle is a few pixels taller than the path, so the orange end sits just
				// below the visible row.
				Brush brush = new LinearGradientBrush(new RectangleF(0, item.Bounds.Y, this.ClientRectangle.Width-1, item.Bounds.Height+3), this.BackColor, Color.FromArgb(255, 171, 63), 90);
				GraphicsPath path = DrawingUtils.GetRoundedRectangle(new RectangleF(0, item.Bounds.Y, this.ClientRectangle.Width-1, item.Bounds.Height-1),1.5f);
				e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				e.Graphics.SmoothingMode = SmoothingMode.HighQuality;


				e.Graphics.FillPath(brush, path);
				e.Graphics.DrawPath(pen, path);
				path.Dispose();

			}

			// The state icon is drawn first. The tick and exclude images are drawn on top of it at
			// the same point, so one row can show both overlays.
			e.Graphics.DrawImage(m_imageListSmall.Images[e.Item.ImageIndex], new PointF(e.Bounds.Location.X+2, e.Bounds.Y));
			if (((SelectionListItem) e.Item.Tag).SelectionState!=SelectionState.NotSelected)
				e.Graphics.DrawImage(m_imageListSmall.Images["SelectedTick16"], new PointF(e.Bounds.Location.X+2, e.Bounds.Y));
			if (((SelectionListItem) e.Item.Tag).SelectionInclusion==SelectionInclusion.Exclude)
				e.Graphics.DrawImage(m_imageListSmall.Images["Exclude16"], new PointF(e.Bounds.Location.X+2, e.Bounds.Y));
			// Text starts 20 pixels right of the row so it clears the 16-pixel icon drawn at an
			// offset of 2.
			e.Graphics.DrawString(e.Item.Text, e.Item.Font, Brushes.Black, new PointF(e.Bounds.Location.X + 20, e.Bounds.Y + 2));
			
		}


		/// <summary>
		/// Populate picks images by these positions (0 to 11 and 19), while OnDrawItem picks the
		/// overlays by key. Reordering the list therefore changes which icons rows show.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OlapSelectionListView));
			this.m_imageListSmall = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// m_imageListSmall
			// 
			this.m_imageListSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageListSmall.ImageStream")));
			this.m_imageListSmall.TransparentColor = System.Drawing.Color.White;
			this.m_imageListSmall.Images.SetKeyName(0, "ConeGreyGreenGrey16");
			this.m_imageListSmall.Images.SetKeyName(1, "ConeGreyGreenBlue16");
			this.m_imageListSmall.Images.SetKeyName(2, "ConeGreyGreyBlue16");
			this.m_imageListSmall.Images.SetKeyName(3, "ConeGreyGreyGrey16");
			this.m_imageListSmall.Images.SetKeyName(4, "ConreRedGreenGrey16");
			this.m_imageListSmall.Images.SetKeyName(5, "ConeRedGreenBlue16");
			this.m_imageListSmall.Images.SetKeyName(6, "ConreRedGreyBlue16");
			this.m_imageListSmall.Images.SetKeyName(7, "ConeRedGreyGrey16");
			this.m_imageListSmall.Images.SetKeyName(8, "ConreGreyHalfGreenGrey16");
			this.m_imageListSmall.Images.SetKeyName(9, "ConeAdvanced16.png");
			this.m_imageListSmall.Images.SetKeyName(10, "ConeSameLevel16.png");
			this.m_imageListSmall.Images.SetKeyName(11, "Level1");
			this.m_imageListSmall.Images.SetKeyName(12, "Level2");
			this.m_imageListSmall.Images.SetKeyName(13, "Level3");
			this.m_imageListSmall.Images.SetKeyName(14, "Level4");
			this.m_imageListSmall.Images.SetKeyName(15, "Level5");
			this.m_imageListSmall.Images.SetKeyName(16, "Level6");
			this.m_imageListSmall.Images.SetKeyName(17, "Exclude16");
			this.m_imageListSmall.Images.SetKeyName(18, "SelectedTick16");
			this.m_imageListSmall.Images.SetKeyName(19, "NamedSets");
			// 
			// OlapSelectionListView
			// 
			this.SmallImageList = this.m_imageListSmall;
			this.ResumeLayout(false);

		}
		#endregion
		//---------------------------------------------------
		#region Private Methods

		/// <summary>
		/// Resizes to show up to 10 members then scrolls beyond that point.
		/// </summary>
		internal bool AutoResize
		{
			get{return m_autoResize;}
			set{m_autoResize=value;}
		}



		internal SelectionList SelectionList
		{
			get{return m_selectionList;}
			set
			{
				// A null value is stored, but the menu and the rows are left as they were.
				m_selectionList=value;
				if (m_selectionList!=null)
				{
					// Set up a context menu
					if (!m_singleSelect)
					{
						// The menu is cleared first because this setter can run more than once;
						// otherwise items would pile up.
						m_popMenu.Items.Clear();
						m_popMenu.Items.Add(new ToolStripMenuItem("Move Up",null,new System.EventHandler(MoveUp_Click)));
						m_popMenu.Items.Add(new ToolStripMenuItem("Move Down",null,new System.EventHandler(MoveDown_Click)));
						m_popMenu.Items.Add(new ToolStripMenuItem("Remove",null,new System.EventHandler(Remove_Click)));
						m_popMenu.Items.Add(new ToolStripSeparator());
						ToolStripMenuItem distinctItem=new ToolStripMenuItem("Distinct",null,new System.EventHandler(Distinct_Click));
						distinctItem.Checked=m_selectionList.Distinct;
						m_popMenu.Items.Add(distinctItem);
						m_hierarchizeItem=new ToolStripMenuItem("Hierarchize - Total at Top",null,new System.EventHandler(Hierarchize_Click));
						m_hierarchizeItem.Checked=m_selectionList.Hierarchize;
						m_popMenu.Items.Add(m_hierarchizeItem);
						m_postHierarchizeItem=new ToolStripMenuItem("Hierarchize - Total at Bottom",null,new System.EventHandler(PostHierarchize_Click));
						if (m_supportsPostHierarchize)
							m_postHierarchizeItem.Checked=m_selectionList.PostHierarchize;
						else
						{
							// This writes through to the SelectionList itself, not only to the
							// menu, when the provider lacks post-hierarchize.
							m_selectionList.PostHierarchize=false;
							m_postHierarchizeItem.Checked=false;
							m_postHierarchizeItem.Enabled=false;
						}
						m_popMenu.Items.Add(m_postHierarchizeItem);
						
						
						this.ContextMenuStrip=m_popMenu;						
					}
					Populate();
				}
			}
		}

		private void Populate()
		{
			// Rows are rebuilt from scratch, so any selection and hover state on the old rows is
			// lost.
			Items.Clear();
			if (m_selectionList.Count==0)
			{
				// An empty list still keeps one row's height of 17 pixels.
				Height=17;
				return;
			}
			
			// Record the height of a single item to show 10 at a time.
			int itemHeight=17;
			for (int n=0;n<m_selectionList.Count;n++)
			{
				SelectionListItem item=m_selectionList.GetByIndex(n);
				OlapSelectionListViewItem lvItem=new OlapSelectionListViewItem(item.Caption);
				lvItem.Tag=item;
				lvItem.SubItems.Add(item.UniqueName);
				lvItem.SubItems.Add(item.Caption);
				

				if (item.IsLevel)
				{
					// Level images start at index 11, so Level 0 gets "Level1" (11) and Level 3
					// gets "Level4" (14).
					lvItem.ImageIndex=11+item.Level;
				}
				else if (item.ItemType==SelectionListItem.SelectionListItemType.NamedSet)
				{
					lvItem.ImageIndex=19;
				}
				else
				{
					// Any state not listed here leaves ImageIndex at its default.
					switch (item.SelectionState)
					{
						case SelectionState.Children:
							lvItem.ImageIndex=0;
							break;
						case SelectionState.Descendants:
							lvItem.ImageIndex=1;
							break;
						case SelectionState.Leaves:
							lvItem.ImageIndex=2;
							break;
						case SelectionState.NotSelected:
							lvItem.ImageIndex=3;
							break;
						case SelectionState.PlusChildren:
							lvItem.ImageIndex=4;
							break;
						case SelectionState.PlusDescendants:
							lvItem.ImageIndex=5;
							break;
						case SelectionState.PlusLeaves:
							lvItem.ImageIndex=6;
							break;
						case SelectionState.Selected:
							lvItem.ImageIndex=7;
							break;
						case SelectionState.Siblings:
							lvItem.ImageIndex=8;
							break;
						case SelectionState.LevelMembers:
							lvItem.ImageIndex=10;
							break;
						case SelectionState.Advanced:
							lvItem.ImageIndex=9;
							break;

						default:
							break;
					}
				}

				this.Items.Add(lvItem);
				if (m_autoResize)
				{
					// Get the height of the item in order to adjust the control to only show a few
					Rectangle itemRect=GetItemRect(n);
					if (itemRect.Height>itemHeight)
						itemHeight=itemRect.Height;
				}
				
			}
			if (m_autoResize)
			{
				// The 6 extra pixels leave a margin. With 17-pixel rows, 4 items give 74 and 15
				// items give 176, after which the list scrolls.
				if (Items.Count<10)
					Height=(itemHeight*Items.Count)+6;
				else
					Height=(itemHeight*10)+6; // To cause scrolling beyond this point use a fixed height
			}
		}
		#endregion
		//---------------------------------------------------
		#region Selection List Condition Events
		private void Distinct_Click(object s, System.EventArgs e)
		{
			ToolStripMenuItem men=(ToolStripMenuItem) s;
			// This flips the check mark and copies the new value into the list in one statement.
			m_selectionList.Distinct=men.Checked=!men.Checked;

			RaiseListModified();
		}

		private void Hierarchize_Click(object s, System.EventArgs e)
		{
			ToolStripMenuItem men=(ToolStripMenuItem) s;
			m_selectionList.Hierarchize=men.Checked=!men.Checked;
			// Turning one hierarchize option on clears the check on the other menu item, since the
			// two totals positions exclude each other.
			if (m_selectionList.Hierarchize)
				m_postHierarchizeItem.Checked=false;

			RaiseListModified();
		}

		private void PostHierarchize_Click(object s, System.EventArgs e)
		{
			ToolStripMenuItem men=(ToolStripMenuItem) s;
			m_selectionList.PostHierarchize=men.Checked=!men.Checked;
			if (m_selectionList.PostHierarchize)
				m_hierarchizeItem.Checked=false;

			RaiseListModified();
		}

		private void MoveUp_Click(object s, System.EventArgs e)
		{
			if (SelectedItems.Count==0)
				return;
			// The reorder can be undone by hierarchizing, so the user is offered to turn both
			// options off. Answering No still performs the move.
			if (m_selectionList.Hierarchize || m_selectionList.PostHierarchize)
			{
				if (System.Windows.Forms.MessageBox.Show("The re-ordering of members in a selection list may be overridden\nby the hierarchize option selected.\n\nWould you like to switch the hierarchize option off?", "Possible Conflict", MessageBoxButtons.YesNo, MessageBoxIcon.Question)==DialogResult.Yes)
				{
					m_selectionList.Hierarchize=false;
					m_hierarchizeItem.Checked=false;
					m_selectionList.PostHierarchize=false;
					m_postHierarchizeItem.Checked=false;
				}
			}
			ToolStripMenuItem men=(ToolStripMenuItem) s;
			// Only the first selected row moves.
			int indx=SelectedIndices[0];
			if (indx!=0)
			{
				m_selectionList.MoveUp(indx);
				// Populate clears the rows, so the moved item is reselected at its new position,
				// one place up.
				Populate();
				Items[indx-1].Selected=true;
			}

			RaiseListModified();
		}

		private void MoveDown_Click(object s, System.EventArgs e)
		{
			if (SelectedItems.Count==0)
				return;
			if (m_selectionList.Hierarchize || m_selectionList.PostHierarchize)
			{
				if (System.Windows.Forms.MessageBox.Show("The re-ordering of members in a selection list may be overridden\nby the hierarchize option selected.\n\nWould you like to switch the hierarchize option off?", "Possible Conflict", MessageBoxButtons.YesNo, MessageBoxIcon.Question)==DialogResult.Yes)
				{
					m_selectionList.Hierarchize=false;
					m_hierarchizeItem.Checked=false;
					m_selectionList.PostHierarchize=false;
					m_postHierarchizeItem.Checked=false;
				}
			}
			ToolStripMenuItem men=(ToolStripMenuItem) s;
			int indx=SelectedIndices[0];
			// The last row cannot move further down.
			if (indx<Items.Count-1)
			{
				m_selectionList.MoveDown(indx);
				Populate();
				Items[indx+1].Selected=true;
			}

			RaiseListModified();
		}

		private void RaiseListModified()
		{
			// The null check covers the case where nobody has subscribed.
			if (ListModified!=null)
				ListModified(this, EventArgs.Empty);
		}

		private void Remove_Click(object s, System.EventArgs e)
		{
			ToolStripMenuItem men=(ToolStripMenuItem) s;
			if (SelectedItems.Count>0)
			{
				// At least one item is always kept in the list; removing the only item shows a
				// warning instead.
				if (m_selectionList.Count>1)
				{
					m_selectionList.RemoveAt(SelectedIndices[0]);
					this.Populate();
				}
				else
					MessageBox.Show("You cannot remove the last item from the list.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			RaiseListModified();
		}

		#endregion
	}

	/// <summary>
	/// A list row with a MouseOver flag that the view sets on hover and reads when drawing.
	/// </summary>
	internal class OlapSelectionListViewItem : System.Windows.Forms.ListViewItem
	{
		bool m_mouseOver;

		internal OlapSelectionListViewItem() : base()
		{}

		internal OlapSelectionListViewItem(string text) : base (text)
		{}

		internal bool MouseOver
		{
			get { return m_mouseOver; }
			set { m_mouseOver = value; }
		}
	}

}
