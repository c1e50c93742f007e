/*
 * Each instance is a small grip tab for one dimension of a grid axis, identified by its ordinal in
 * the owning OlapGridAxisControl. The axis control places it through PositionControl, using its
 * MemberPositions entry for the ordinal. The grip paints a bordered tab with three vertical grip
 * lines. Mouse-down starts a drag of the dimension's selection tree, and hovering shows the
 * hierarchy caption. An embedded AxisGripSelectControl opens the dimension's selection dialog on
 * click. The investigator's OverrideMdx and FormAttributes decide which of these actions are
 * allowed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CYNEZA.Olap.UI
{
    internal class AxisGripControl : UserControl
    {
        // Methods
        internal AxisGripControl(OlapGridAxisControl axisControl, int axisOrdinal) {
            // InitializeComponent gives the control its 28 x 26 design size before
            // PositionSelectControl centres the child against Height.
            InitializeComponent();
            m_axisControl = axisControl;
            m_axisOrdinal = axisOrdinal;
            m_selectControl = new AxisGripSelectControl();
            Controls.Add(m_selectControl);
            m_selectControl.Click += m_selectControl_Click;
            // The child is centred vertically against the current Height; OnResize repeats this
            // whenever PositionControl later changes the size.
            PositionSelectControl();
            // With an MDX override in place the dialog button is disabled, and the mouse handlers
            // below also skip the drag cursor and the drag itself.
            if (axisControl.GridControl.Investigator.OverrideMdx != null) {
                m_selectControl.Enabled = false;
                return;
            }
            return;
        }

        /// <summary>
        /// Requires Parent to be set. A column grip is 28 x 26, flush with the parent's right edge,
        /// at Y = MemberPositions[ordinal]; a parent 200 wide gives X = 172. A row grip is 30 x 23,
        /// flush with the parent's bottom, at X = MemberPositions[ordinal].
        /// </summary>
        internal void PositionControl() {
            if (m_axisControl.Orientation == AxisOrientation.Column) {
                Width = 28;
                Height = 26;
                Location = new Point(Parent.Width - Width, m_axisControl.MemberPositions[m_axisOrdinal]);
                return;
            }
            Width = 30;
            Height = 23;
            Location = new Point(m_axisControl.MemberPositions[m_axisOrdinal], Parent.Height - Height);
            return;
        }

        /// <summary>
        /// Chooses the investigator's row or column axis to match the orientation, and quietly does
        /// nothing on a protected form that forbids navigation on that axis.
        /// </summary>
        internal void m_selectControl_Click(object sender, EventArgs e) {
            SelectionAxis axis = null;
            if (m_axisControl.Orientation == AxisOrientation.Row) {
                if (m_axisControl.GridControl.Investigator.FormAttributes.Protected && !m_axisControl.GridControl.Investigator.FormAttributes.AllowNavigationRows) {
                    return;
                }
                axis = m_axisControl.GridControl.Investigator.RowAxis;
            } else {
                if (m_axisControl.GridControl.Investigator.FormAttributes.Protected && !m_axisControl.GridControl.Investigator.FormAttributes.AllowNavigationColumns) {
                    return;
                }
                axis = m_axisControl.GridControl.Investigator.ColumnAxis;
            }
            SelectionTree t = axis.GetDimensionByIndex(m_axisOrdinal);
            // The dialog is only offered when the axis holds exactly one tuple. Before it opens,
            // the tree is loaded from the tuple's list for this ordinal so the dialog shows the
            // tuple's state.
            if (axis.TupleCount == 1) {
                if (axis.SelectedTuple.GetList(m_axisOrdinal) != t.GetSelections(false)) {
                    t.SetSelections(axis.SelectedTuple.GetList(m_axisOrdinal));
                }
                // Only OK writes the tree's selections back into the tuple at this ordinal; any
                // other result leaves the tuple unchanged.
                if (t.ShowSelectionDialog(true) == DialogResult.OK) {
                    axis.SelectedTuple.SetList(t.GetSelections(false), m_axisOrdinal);
                }
            }
            return;
        }

        // Properties
        internal OlapGridAxisControl AxisControl {
            get {
                return m_axisControl;
            }
        }

        internal int AxisOrdinal
        {
            get {
                return m_axisOrdinal;
            }
        }

        internal ToolTip ToolTip {
            get {
                return m_tooltip;
            }
        }

        // Methods
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
            return;
        }

        private void InitializeComponent() {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Name = "AxisGripControl";
            Size = new Size(28, 0x1a);
            ResumeLayout(false);
            return;
        }

        /// <summary>
        /// X is fixed at 10 so the button sits to the right of the grip lines drawn at x = 3, 5 and
        /// 7.
        /// </summary>
        private void PositionSelectControl() {
            if (m_selectControl != null) {
                m_selectControl.Location = new Point(10, (Height - m_selectControl.Height) / 2);
            }
            return;
        }

        /// <summary>
        /// While the investigator is executing, only the base paint runs. Otherwise the fill is
        /// inset by one pixel on three sides. The border has 2-pixel chamfered corners and leaves
        /// the right side of a column grip and the bottom of a row grip open. The hover state
        /// switches the border colour.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            if (!m_axisControl.GridControl.Investigator.Executing) {
                Brush b = new SolidBrush(OlapGridAxisControl.SSLabelTopColor);
                Rectangle rectangle = ((m_axisControl.Orientation != AxisOrientation.Column) ? new Rectangle(1, 1, Width - 2, Height - 1) : new Rectangle(1, 1, Width - 1, Height - 2));
                e.Graphics.FillRectangle(b, rectangle);
                b.Dispose();
                Pen pen = (m_mouseOver ? new Pen(OlapGridControl.DarkBackgroundColor, 1f) : new Pen(OlapGridAxisControl.SSLabelBorderColor, 1f));
                if (m_axisControl.Orientation == AxisOrientation.Column) {
                    e.Graphics.DrawLine(pen, 2, 0, Width - 1, 0);
                    e.Graphics.DrawLine(pen, 2, Height - 1, Width - 1, Height - 1);
                    e.Graphics.DrawLine(pen, 0, 2, 0, Height - 3);
                    e.Graphics.DrawLine(pen, 2, 0, 0, 2);
                    e.Graphics.DrawLine(pen, 0, Height - 3, 2, Height - 1);
                }
                else {
                    e.Graphics.DrawLine(pen, 0, 2, 0, Height - 1);
                    e.Graphics.DrawLine(pen, 2, 0, Width - 4, 0);
                    e.Graphics.DrawLine(pen, Width - 1, 2, Width - 1, Height - 1);
                    e.Graphics.DrawLine(pen, 0, 2, 2, 0);
                    e.Graphics.DrawLine(pen, Width - 3, 0, Width - 1, 2);
                }
                // Three vertical grip lines run from y = 5 to Height - 6 in either orientation.
                e.Graphics.DrawLine(pen, 3, 5, 3, Height - 6);
                e.Graphics.DrawLine(pen, 5, 5, 5, Height - 6);
                e.Graphics.DrawLine(pen, 7, 5, 7, Height - 6);
            }
            base.OnPaint(e);
            return;
        }

        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            PositionSelectControl();
            return;
        }

        protected override void OnMouseEnter(EventArgs e) {
            base.OnMouseEnter(e);
            // m_mouseOver drives the border colour in OnPaint, so Invalidate follows to repaint.
            m_mouseOver = true;
            if (m_axisControl.GridControl.Investigator.OverrideMdx == null) {
                Cursor.Current = CustomCursors.DragCursor;
            }
            Invalidate();
            return;
        }

        protected override void OnMouseLeave(EventArgs e) {
            base.OnMouseLeave(e);
            m_mouseOver = false;
            Cursor.Current = Cursors.Default;
            Invalidate();
            return;
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            if (m_axisControl.GridControl.Investigator.OverrideMdx == null) {
                Cursor.Current = CustomCursors.DragCursor;
            }
            return;
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            // Selections are cleared on every press, even when the drag below is not permitted.
            m_axisControl.ClearAllSelections();
            // A drag needs either an unprotected form or permission to add and remove dimensions,
            // and no MDX override. The payload is this ordinal's selection tree, offered as a
            // copy.
            if ((!m_axisControl.GridControl.Investigator.FormAttributes.Protected || m_axisControl.GridControl.Investigator.FormAttributes.AllowAddRemoveDimensions) && (m_axisControl.GridControl.Investigator.OverrideMdx == null)) {
                DoDragDrop(m_axisControl.GetSelectionTree(m_axisOrdinal), DragDropEffects.Copy);
            }
            return;
        }

        protected override void OnMouseHover(EventArgs e) {
            base.OnMouseHover(e);
            // The caption comes from the axis control's SelectionAxis, while the click handler
            // works on the investigator's row or column axis.
            m_tooltip.SetToolTip(this, m_axisControl.SelectionAxis.GetDimensionByIndex(m_axisOrdinal).HierarchyCaption);
            return;
        }

        // Fields
        private IContainer components;
        private OlapGridAxisControl m_axisControl;
        private int m_axisOrdinal;
        private AxisGripSelectControl m_selectControl;
        private bool m_mouseOver;
        private ToolTip m_tooltip = new ToolTip();
    }
}
