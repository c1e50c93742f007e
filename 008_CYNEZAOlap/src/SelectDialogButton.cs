/*
 * An owner-drawn button made of an icon picture box and a caption label. In RadioButton mode a
 * click toggles a selected state; in DialogLauncher mode it never stays selected. The children
 * pass hover and clicks up to the control, so the whole surface acts as one button. The
 * m_mouseOver and m_selected flags, plus focus, decide what OnPaint draws: a hover gradient, a
 * highlighted icon square and a dotted focus frame. Every state change invalidates so the drawing
 * stays current.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Drawing.Design;

namespace CYNEZA.Olap {
  public class SelectDialogButton : UserControl {
    private bool m_mouseOver;
    private bool m_selected;
    public enum Behavior { RadioButton, DialogLauncher };
    Behavior m_behavior;
    private IContainer components;
    private PictureBox m_pictureBox;
    private Label m_caption;

    internal SelectDialogButton() {
      InitializeComponent();
      // In design mode the children are left unwired, so hover and click forwarding only happens
      // at run time.
      if (this.DesignMode) return;

      // The label and picture box cover most of the surface and would otherwise take these events
      // without the control's hover state changing.
      m_caption.MouseEnter += new EventHandler(child_MouseEnter);
      m_pictureBox.MouseEnter += new EventHandler(child_MouseEnter);

      m_caption.MouseLeave += new EventHandler(child_MouseLeave);
      m_pictureBox.MouseLeave += new EventHandler(child_MouseLeave);

      m_caption.Click += new EventHandler(child_Click);
      m_pictureBox.Click += new EventHandler(child_Click);
    }

    [Browsable(true)]
    public bool Selected {
      get { return m_selected; }
      // Any mode other than RadioButton forces the state to false whatever value is assigned. The
      // setter does not invalidate, so the new state shows on the next repaint.
      set {
        if (m_behavior != Behavior.RadioButton) {
          m_selected = false;
          return;
        }
        m_selected = value;
      }
    }

    [Browsable(true)]
    public Behavior ButtonBehavior {
      get { return m_behavior; }
      set { m_behavior = value; }
    }

    private void child_MouseLeave(object sender, EventArgs e) {
      m_mouseOver = false;
      this.Invalidate();
    }

    private void child_MouseEnter(object sender, EventArgs e) {
      m_mouseOver = true;
      this.Invalidate();
    }

    /// <summary>
    /// InvokeOnClick raises this control's Click, which runs OnClick and the toggle. Only the
    /// picture box's client rectangle is repainted; because the box sits at 0,0, that is the icon
    /// area where the selected square is drawn.
    /// </summary>
    private void child_Click(object sender, EventArgs e) {
      this.InvokeOnClick(this, EventArgs.Empty);
      this.Invalidate(m_pictureBox.ClientRectangle);
    }

    [Browsable(true)]
    public string Caption {
      get { return m_caption.Text; }
      set { m_caption.Text = value; }
    }

    [Browsable(true)]
    public Image Image {
      get { return m_pictureBox.Image; }
      set { m_pictureBox.Image = value; }
    }

    protected override void OnMouseEnter(EventArgs e) {
      base.OnMouseEnter(e);
      m_mouseOver = true; Invalidate();
    }
    protected override void OnMouseLeave(EventArgs e) {
      base.OnMouseLeave(e);
      m_mouseOver = false; Invalidate();
    }

    /// <summary>
    /// Clicking a selected radio-style button deselects it. The state changes before base.OnClick
    /// so Click subscribers see the new value.
    /// </summary>
    protected override void OnClick(EventArgs e) {
      switch (m_behavior) {
        case Behavior.RadioButton: m_selected = !Selected; break;
        case Behavior.DialogLauncher: break;
      }
      base.OnClick(e);
    }

    protected override void OnGotFocus(EventArgs e) {
      base.OnGotFocus(e);
      Invalidate();
    }
    protected override void OnLostFocus(EventArgs e) {
      base.OnLostFocus(e);
      Invalidate();
    }

    /// <summary>
    /// Drawing goes in layers: the icon background and its two edge lines, then the hover path,
    /// then the selected fill. After that, base.OnPaint lets Paint subscribers draw before the
    /// selected border and focus frame go on top.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e) {
      Brush b1 = new SolidBrush(SystemColors.Control);
      Pen pen = new Pen(SystemColors.ControlDark, 1f);
      Pen penB = new Pen(Color.FromArgb(255, 171, 63), 1f);
      // A 24 by 24 square behind the icon, with vertical lines at x 0 and x 25 framing it.
      e.Graphics.FillRectangle(b1, new Rectangle(0, 0, 24,24));
      e.Graphics.DrawLine(pen, 25, 0, 25, 24);
      e.Graphics.DrawLine(pen, 0, 0, 0, 24);
      if (m_mouseOver) {
        // BackColor is Transparent from InitializeComponent, so both brushes blend from
        // transparent to the highlight colour. At the default height of 22, the first spans y 0 to
        // 32 and reaches only about two-thirds of the way by the bottom edge. The second starts at
        // y 11 and is filled over the first on the same rounded path.
        Brush brush1 = new LinearGradientBrush(
          new RectangleF(0, 0, ClientRectangle.Width - 1, ClientRectangle.Height + 10),
          BackColor, Color.FromArgb(249, 217, 159), 90f);

        Brush brush2 = new LinearGradientBrush(
          new RectangleF(0, 11, ClientRectangle.Width - 1, ClientRectangle.Height + 3),
          Color.FromArgb(249, 217, 159), BackColor, 90f);
        e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
        e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        using (GraphicsPath path = DrawingUtils.GetRoundedRectangle(
          new RectangleF(0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1), 2.5f)) {
          e.Graphics.FillPath(brush1, path);
          e.Graphics.FillPath(brush2, path);
          e.Graphics.DrawPath(penB, path);
          }
      }

      // The fill goes on before base.OnPaint and the border after it, so Paint subscribers draw
      // between the two.
      if (m_selected) {
        e.Graphics.FillRectangle(
          new SolidBrush(Color.FromArgb(249, 217, 159)),
          new Rectangle(2, 1, 21, 21));
      }

      base.OnPaint(e);

      if (m_selected) {
        e.Graphics.DrawRectangle(penB,
          new Rectangle(2, 1, 21, 21));
      }


      // The dotted frame covers the whole client area minus one pixel, so its right and bottom
      // edges stay visible.
      if (Focused) {
        Pen focusPen = new Pen(Color.Black, 1.0f);
        focusPen.DashStyle = DashStyle.Dot;
        e.Graphics.DrawRectangle(focusPen,
          new Rectangle(0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1));
      }
    }

    /// <summary>
    /// Enter calls OnClick directly, so the keyboard toggles and raises Click just as a mouse click
    /// does.
    /// </summary>
    private void SelectDialogButton_KeyPress(object sender, KeyPressEventArgs e) {
      if (e.KeyChar == Convert.ToChar(System.Windows.Forms.Keys.Enter)) OnClick(EventArgs.Empty);
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.m_pictureBox = new System.Windows.Forms.PictureBox();
      this.m_caption = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.m_pictureBox)).BeginInit();
      this.SuspendLayout();
      // 
      // m_pictureBox
      // 
      this.m_pictureBox.BackColor = System.Drawing.Color.Transparent;
      this.m_pictureBox.Dock = System.Windows.Forms.DockStyle.Left;
      this.m_pictureBox.Location = new System.Drawing.Point(0, 0);
      this.m_pictureBox.Name = "m_pictureBox";
      this.m_pictureBox.Size = new System.Drawing.Size(22, 22);
      this.m_pictureBox.TabIndex = 0;
      this.m_pictureBox.TabStop = false;
      // 
      // m_caption
      // 
      this.m_caption.AutoSize = true;
      this.m_caption.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_caption.Location = new System.Drawing.Point(34, 6);
      this.m_caption.Name = "m_caption";
      this.m_caption.Size = new System.Drawing.Size(87, 13);
      this.m_caption.TabIndex = 1;
      this.m_caption.Text = "Button Caption";
      // 
      // SelectDialogButton
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.m_caption);
      this.Controls.Add(this.m_pictureBox);
      this.Name = "SelectDialogButton";
      this.Size = new System.Drawing.Size(317, 22);
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SelectDialogButton_KeyPress);
      ((System.ComponentModel.ISupportInitialize)(this.m_pictureBox)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
