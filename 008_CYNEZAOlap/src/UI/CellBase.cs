/*
 * Base for painted grid cells. A cell holds its bounds, a hidden flag and a three-state selection,
 * and it picks its pen and brush for the current state from abstract properties that each subclass
 * supplies. Paint fills the cell, then draws its border, using neighbouring cells to decide which
 * edges to draw. The mouse hooks record hover state for subclasses to read.
 */
using System.Drawing;

namespace CYNEZA.Olap.UI
{
  internal abstract class CellBase
  {
    /// <summary>
    /// The declared order matters, because Paint compares states numerically: NotSelected &lt;
    /// Inherited &lt; Selected.
    /// </summary>
    internal enum CellSelectionState : short
    {
      NotSelected,
      Inherited,
      Selected
    }

    internal enum DragEnum
    {
      CurrentCell,
      PrevCell,
      None,
    }


    private CellSelectionState m_selectionState;
    private Rectangle m_drawRect;
    private bool m_hidden = false;

    /// <summary>
    /// OnMouseEnter and OnMouseLeave set this flag; it is protected so subclasses can read it.
    /// </summary>
    protected bool m_mouseOver = false;

    internal CellBase()
    {
    }

    internal CellSelectionState SelectionState
    {
      get
      {
        return m_selectionState;
      }
      set
      {
        m_selectionState = value;
      }
    }

    internal bool Hidden
    {
      get
      {
        return m_hidden;
      }
      set
      {
        m_hidden = value;
      }
    }

    internal Rectangle DrawRect
    {
      get
      {
        return m_drawRect;
      }
      set
      {
        m_drawRect = value;
      }
    }


    private Pen BorderPen
    {
      get
      {
        switch (m_selectionState)
        {
          case CellSelectionState.NotSelected:
            return BorderPenNotSelected;
          case CellSelectionState.Selected:
            return BorderPenSelected;
          default:
            return BorderPenInherited;
        }
      }
    }


    private Brush BackgroundBrush
    {
      get
      {
        switch (m_selectionState)
        {
          case CellSelectionState.NotSelected:
            return BackgroundBrushNotSelected;
          case CellSelectionState.Selected:
            return BackgroundBrushSelected;
          default:
            return BackgroundBrushInherited;
        }
      }
    }

    internal abstract Pen BorderPenNotSelected
    {
      get;
    }

    internal abstract Pen BorderPenSelected
    {
      get;
    }

    internal abstract Pen BorderPenInherited
    {
      get;
    }

    internal abstract Brush BackgroundBrushNotSelected
    {
      get;
    }

    internal abstract Brush BackgroundBrushSelected
    {
      get;
    }

    internal abstract Brush BackgroundBrushInherited
    {
      get;
    }


    /// <summary>
    /// Edges count as overlap, so rectangles that only touch still hit. Example: a draw rect at
    /// (0,0,10,10) has Right 10, so an r with Left 10 returns true.
    /// </summary>
    internal bool HitTest(Rectangle r)
    {
      if(r.Left <= m_drawRect.Right
          && r.Right >= m_drawRect.Left
          && r.Top <= m_drawRect.Bottom
          && r.Bottom >= m_drawRect.Top
        )
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// With no neighbours the full outline is drawn, one pixel in from the right and bottom so it
    /// stays inside DrawRect. Otherwise neighbours is read as [0] left, [1] top, [2] right, [3]
    /// bottom. An edge is skipped when that neighbour's selection state is higher, so the
    /// more-selected cell draws the shared edge.
    /// </summary>
    internal virtual void Paint(Graphics g, CellBase[] neighbours)
    {
      if (m_hidden)
      {
        return;
      }

      Brush b = BackgroundBrush;
      g.FillRectangle(b, m_drawRect);
      // The brush from the subclass property is disposed after each fill, so that property must
      // return a fresh brush on every call.
      b.Dispose();

      if (neighbours == null)
      {
        g.DrawRectangle(BorderPen,
            new Rectangle(m_drawRect.Left, m_drawRect.Top,
              m_drawRect.Width - 1, m_drawRect.Height - 1));
      }
      else
      {
        if (neighbours[0] == null || neighbours[0].SelectionState <= this.SelectionState)
        {
          g.DrawLine(BorderPen,
            m_drawRect.Left, m_drawRect.Top,
            m_drawRect.Left, m_drawRect.Bottom);
        }

        if (neighbours[1] == null || neighbours[1].SelectionState <= this.SelectionState)
        {
          g.DrawLine(BorderPen,
            m_drawRect.Left, m_drawRect.Top,
            m_drawRect.Right, m_drawRect.Top);
        }

        if (neighbours[2] == null || neighbours[2].SelectionState <= this.SelectionState)
        {
          g.DrawLine(BorderPen,
            m_drawRect.Right - 1, m_drawRect.Top,
            m_drawRect.Right - 1, m_drawRect.Bottom - 1);
        }

        if (neighbours[3] == null || neighbours[3].SelectionState <= this.SelectionState)
        {
          g.DrawLine(BorderPen,
            m_drawRect.Left, m_drawRect.Bottom - 1,
            m_drawRect.Right - 1, m_drawRect.Bottom - 1);
        }
      }
    }

    internal virtual void OnMouseEnter()
    {
      m_mouseOver = true;
    }

    internal virtual void OnMouseLeave()
    {
      m_mouseOver = false;
    }

    internal virtual void OnMouseMove(int x, int y)
    {
    }

    internal virtual void OnMouseClick(int x, int y)
    {
    }
  }
}
