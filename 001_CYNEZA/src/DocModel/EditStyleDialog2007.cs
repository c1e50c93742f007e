/*
 * Edits the styles of a document in a modal dialog. It lists a style collection in a drop-down,
 * copies the chosen style's font, colours, margins, alignment and borders into working fields and
 * controls, and lets the user change them through toolbar items, side toggle buttons and clicks on
 * a preview panel. Apply or OK then writes the working values back to the style. Styles must be
 * assigned first, because that setter fills the list and loads a style. Two parallel sets of
 * per-side border fields exist, one for ordinary borders and one for block borders, and the Block
 * Borders check box decides which set the toggles and preview clicks edit.
 */
using System.Drawing.Text;
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// Holds the style being edited in m_style and keeps every edit in fields until Apply copies
	/// them into that style object, so Cancel leaves the style as it was after the last Apply.
	/// </summary>
	public class EditStyleDialog2007 : System.Windows.Forms.Form
	{
    /// <summary>
    /// Set through the Document property; OK and Apply both set its IsModified flag, so a null here
    /// throws on either button.
    /// </summary>
    private Document m_document;

    /// <summary>
    /// The style currently shown and the object Apply writes into; it is replaced whenever the
    /// style list selection changes.
    /// </summary>
    private Style m_style;
    /// <summary>
    /// Working font used for the preview text and written to the style's FontDescriptor on Apply;
    /// SetFont rebuilds it from the font, size and bold, italic and underline controls.
    /// </summary>
    private Font m_font;
    private Color m_backgroundColor;
    /// <summary>
    /// Colour given to whichever side is next toggled on; it is loaded from the top border of the
    /// active set, changed by the border colour picker, and used to tint the picker's icon.
    /// </summary>
    private Color m_borderColor;
    private Color m_foregroundColor;
    private System.Windows.Forms.Button m_btnOK;
    private System.Windows.Forms.Button m_btnCancel;
    private System.Windows.Forms.ComboBox m_comboStyles;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Panel m_viewPanel;
    private System.Windows.Forms.NumericUpDown m_topMargin;
    private System.Windows.Forms.NumericUpDown m_bottomMargin;
    private System.Windows.Forms.NumericUpDown m_rightMargin;
    private System.Windows.Forms.NumericUpDown m_leftMargin;
    private System.Windows.Forms.CheckBox m_topBorder;
    private System.Windows.Forms.CheckBox m_bottomBorder;
    private System.Windows.Forms.CheckBox m_leftBorder;
    private System.Windows.Forms.CheckBox m_rightBorder;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.TextBox m_parent;
    private System.Windows.Forms.Button m_btnApply;
    private System.Windows.Forms.CheckBox m_allBorders;
    private System.Windows.Forms.CheckBox m_cbBlock;
    /// <summary>
    /// Working ordinary-border settings, one style, width and colour per side; SetStyle loads them,
    /// the toggles and preview clicks change them, and Apply writes them back as new Border
    /// objects.
    /// </summary>
    private BorderStyle m_topBorderStyle;
    private BorderStyle m_bottomBorderStyle;
    private BorderStyle m_leftBorderStyle;
    private BorderStyle m_rightBorderStyle;
    private int m_borderWidthTop;
    private int m_borderWidthBottom;
    private int m_borderWidthLeft;
    private int m_borderWidthRight;
    private Color m_borderColorTop;
    private Color m_borderColorBottom;
    private Color m_borderColorLeft;
    private Color m_borderColorRight;

    /// <summary>
    /// Same per-side settings for block borders; SetStyle loads them and Apply writes them only
    /// when the style has BlockBorders set, otherwise they keep whatever an earlier style left in
    /// them.
    /// </summary>
    private BorderStyle m_topBorderStyleBlock;
    private BorderStyle m_bottomBorderStyleBlock;
    private BorderStyle m_leftBorderStyleBlock;
    private BorderStyle m_rightBorderStyleBlock;
    private int m_borderWidthTopBlock;
    private int m_borderWidthBottomBlock;
    private int m_borderWidthLeftBlock;
    private int m_borderWidthRightBlock;
    private Color m_borderColorTopBlock;
    private Color m_borderColorBottomBlock;
    private Color m_borderColorLeftBlock;
    private Color m_borderColorRightBlock;

    /// <summary>
    /// Raised by SetStyle while it ticks the all-borders button, so that the CheckedChanged handler
    /// returns early instead of restyling all four sides with the working style, width and colour.
    /// </summary>
    private bool m_setStyle;
    private System.Windows.Forms.ComboBox m_cbBorderStyle;
    private System.Windows.Forms.CheckBox m_cbRotate;
    private DevComponents.DotNetBar.RibbonBar ribbonBar1;
    private DevComponents.DotNetBar.ColorPickerDropDown m_btnForegroundColor;
    private DevComponents.DotNetBar.ColorPickerDropDown m_btnBackgroundColor;
    private DevComponents.DotNetBar.ComboBoxItem m_fontCombo;
    private DevComponents.DotNetBar.ComboBoxItem m_fontSizeCombo;
    private DevComponents.DotNetBar.ButtonItem m_btnBold;
    private DevComponents.DotNetBar.ButtonItem m_btnItalic;
    private DevComponents.DotNetBar.ButtonItem m_btnUnderline;
    private GroupBox groupBox2;
    private DevComponents.DotNetBar.ButtonItem m_btnJustifyLeft;
    private DevComponents.DotNetBar.ButtonItem m_btnJustifyCenter;
    private DevComponents.DotNetBar.ButtonItem m_btnJustifyRight;
    private DevComponents.DotNetBar.RibbonBar ribbonBar2;
    private DevComponents.DotNetBar.LabelItem labelItem1;
    private DevComponents.DotNetBar.ColorPickerDropDown m_btnBorderColor;
    private DevComponents.DotNetBar.LabelItem labelItem2;
    private DevComponents.DotNetBar.ControlContainerItem controlContainerItem1;
    private DevComponents.Editors.ComboItem comboItem1;
    private DevComponents.Editors.ComboItem comboItem2;
    private DevComponents.Editors.ComboItem comboItem3;
    private DevComponents.Editors.ComboItem comboItem4;
    private DevComponents.Editors.ComboItem comboItem5;
    private DevComponents.Editors.ComboItem comboItem6;
    private DevComponents.Editors.ComboItem comboItem7;
    private DevComponents.Editors.ComboItem comboItem8;
    private DevComponents.Editors.ComboItem comboItem9;
    private DevComponents.Editors.ComboItem comboItem10;
    private DevComponents.Editors.ComboItem comboItem11;
    private DevComponents.Editors.ComboItem comboItem12;
    private DevComponents.Editors.ComboItem comboItem13;
    private DevComponents.Editors.ComboItem comboItem14;
    private DevComponents.Editors.ComboItem comboItem16;
    private DevComponents.Editors.ComboItem comboItem17;
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Side picked by the last mouse press on the preview: 0 top, 1 right, 2 bottom, 3 left, and -1
    /// before any press; m_viewPanel_Click reads it.
    /// </summary>
    private int m_selectedBorder = -1;
    /// <summary>
    /// Width and style given to a side when it is toggled on; the border-style drop-down sets both,
    /// entries 0 to 4 being solid widths 1 to 5 and entry 5 Double with width 3.
    /// </summary>
    private int m_borderWidth = 1;
    private BorderStyle m_borderStyle = BorderStyle.Solid;

    /// <summary>
    /// Builds the controls, overwrites their captions with localised strings and hides the
    /// rotate-text box; its Checked value is still loaded by SetStyle and saved by Apply.
    /// </summary>
    public EditStyleDialog2007()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
      SetUICulture();
      m_cbRotate.Visible = false;
        }

    #region culture
    /// <summary>
    /// Sets culture specific strings to UI objects
    /// </summary>
    private void SetUICulture()
    {
      // Every caption here comes from NLS by id and overwrites the text the designer set, so the
      // designer captions are never what the user sees for these controls.
      this.Text = NLS.GetString(29);
      label1.Text = NLS.GetString(30) + ":";
      label7.Text = NLS.GetString(31) + ":";
      this.groupBox2.Text = NLS.GetString(32);
      this.groupBox1.Text = NLS.GetString(33);
      labelItem1.Text = NLS.GetString(34);
      this.labelItem2.Text = NLS.GetString(NLSID.GenericTable_StyleLabel);
      label4.Text = NLS.GetString(36);
      label2.Text = NLS.GetString(37);
      label3.Text = NLS.GetString(38);
      label5.Text = NLS.GetString(39);
      m_cbBlock.Text = NLS.GetString(40);
      this.m_cbRotate.Text = NLS.GetString(41);
      this.m_btnApply.Text = NLS.GetString(42);
      m_btnOK.Text = NLS.GetString(19);
      m_btnCancel.Text = NLS.GetString(20);
    }
    #endregion



    /// <summary>
    /// Must be set before OK or Apply is pressed, since both dereference the stored document.
    /// </summary>
    public Document Document
    {
      get
      {
        return m_document;
      }
      set
      {
        m_document = value;
      }
    }

    /// <summary>
    /// Loads m_style into the working fields and controls; m_style must not be null. Assigning the
    /// margins raises ValueChanged and repaints the preview, and selecting a border-style entry
    /// runs its change handler, so m_borderWidth and m_borderStyle follow the top border.
    /// </summary>
    private void SetStyle()
    {
      // Top border
      m_topBorderStyle = m_style.BorderTop.Style;
      m_bottomBorderStyle = m_style.BorderBottom.Style;
      m_leftBorderStyle = m_style.BorderLeft.Style;
      m_rightBorderStyle = m_style.BorderRight.Style;

      m_font = m_style.FontDescriptor.Font;
      // The shared working colour starts from the top border, even when other sides use other
      // colours.
      m_borderColor = m_style.BorderTop.Color;
      m_borderColorTop = m_style.BorderTop.Color;
      m_borderColorBottom = m_style.BorderBottom.Color;
      m_borderColorLeft = m_style.BorderLeft.Color;
      m_borderColorRight = m_style.BorderRight.Color;

      m_backgroundColor = m_style.BackgroundColor;
      m_foregroundColor = m_style.ForegroundColor;

      // Margins
      m_topMargin.Value = (decimal)m_style.TopMargin;
      m_bottomMargin.Value = (decimal)m_style.BottomMargin;
      m_leftMargin.Value = (decimal)m_style.LeftMargin;
      m_rightMargin.Value = (decimal)m_style.RightMargin;

      m_borderWidthTop = m_style.BorderTop.Width;
      m_borderWidthBottom = m_style.BorderBottom.Width;
      m_borderWidthLeft = m_style.BorderLeft.Width;
      m_borderWidthRight = m_style.BorderRight.Width;

      // The parent box is read-only and Apply never reads it, so ParentName is shown but not
      // edited.
      m_parent.Text = m_style.ParentName;
      // Rotate Text
      m_cbRotate.Checked = m_style.RotateText;

      // FindStringExact gives -1 when the family or size text is not listed, leaving no selection;
      // SetFont then keeps m_font unchanged until both combos have a selection.
      m_fontCombo.SelectedIndex = this.m_fontCombo.ComboBoxEx.FindStringExact(m_style.FontDescriptor.Family);
      // The size is matched as text, so 10 points gives "10" and matches an entry, while 10.5
      // gives no match among the whole-number sizes.
      m_fontSizeCombo.SelectedIndex = this.m_fontSizeCombo.ComboBoxEx.FindStringExact(m_style.FontDescriptor.SizeInPoints.ToString());
      m_btnBold.Checked = m_font.Bold;
      m_btnItalic.Checked = m_font.Italic;
      m_btnUnderline.Checked = m_font.Underline;
      // Repaints the icon strips now that the foreground and background colours are loaded; the
      // border icon uses m_borderColor taken from the top border above.
      SetColorImages();

      // Double wins over width: a double top border selects the last entry whatever its width.
      // Otherwise widths 1 to 5 select entries 0 to 4, and any other width, such as 0 or 7, falls
      // back to entry 0.
      if (m_style.BorderTop.Style == BorderStyle.Double)
      {
        this.m_cbBorderStyle.SelectedIndex = 5;
      }
      else
      {
        switch (m_borderWidthTop)
        {
          case 1:
            this.m_cbBorderStyle.SelectedIndex = 0;
            break;
          case 2:
            this.m_cbBorderStyle.SelectedIndex = 1;
            break;
          case 3:
            this.m_cbBorderStyle.SelectedIndex = 2;
            break;
          case 4:
            this.m_cbBorderStyle.SelectedIndex = 3;
            break;
          case 5:
            this.m_cbBorderStyle.SelectedIndex = 4;
            break;
          default:
            this.m_cbBorderStyle.SelectedIndex = 0;
            break;
        }
      }

      // All three are cleared first so exactly one ends up checked; any alignment other than Left
      // or Center is shown as Right.
      this.m_btnJustifyLeft.Checked = false;
      this.m_btnJustifyCenter.Checked = false;
      this.m_btnJustifyRight.Checked = false;
      if (m_style.Align == HorizontalAlign.Left)
      {
        this.m_btnJustifyLeft.Checked = true;
      }
      else if (m_style.Align == HorizontalAlign.Center)
      {
        this.m_btnJustifyCenter.Checked = true;
      }
      else
      {
        this.m_btnJustifyRight.Checked = true;
      }

      // The side toggles are cleared, then ticked for each side whose style is not None, reading
      // block borders when the style has them and ordinary borders otherwise.
      m_topBorder.Checked = false;
      m_bottomBorder.Checked = false;
      m_leftBorder.Checked = false;
      m_rightBorder.Checked = false;

      // For block-border styles the check box is made visible but its Checked state is not changed
      // here.
      if (m_style.BlockBorders)
      {
        m_cbBlock.Show();
        if (m_style.BlockBorderTop.Style != BorderStyle.None)
        {
          m_topBorder.Checked = true;
        }
        if (m_style.BlockBorderBottom.Style != BorderStyle.None)
        {
          m_bottomBorder.Checked = true;
        }
        if (m_style.BlockBorderLeft.Style != BorderStyle.None)
        {
          m_leftBorder.Checked = true;
        }
        if (m_style.BlockBorderRight.Style != BorderStyle.None)
        {
          m_rightBorder.Checked = true;
        }
        // If any side is off, the all-borders button is not touched and keeps its previous state.
        if (this.m_topBorder.Checked && this.m_bottomBorder.Checked && this.m_leftBorder.Checked && this.m_rightBorder.Checked)
        {
          this.m_setStyle = true;
          this.m_allBorders.Checked = true;
          this.m_setStyle = false;
        }

        m_borderColorTopBlock = m_style.BlockBorderTop.Color;
        m_borderColorBottomBlock = m_style.BlockBorderBottom.Color;
        m_borderColorLeftBlock = m_style.BlockBorderLeft.Color;
        m_borderColorRightBlock = m_style.BlockBorderRight.Color;
        m_borderWidthTopBlock = m_style.BlockBorderTop.Width;
        m_borderWidthBottomBlock = m_style.BlockBorderBottom.Width;
        m_borderWidthLeftBlock = m_style.BlockBorderLeft.Width;
        m_borderWidthRightBlock = m_style.BlockBorderRight.Width;

        m_topBorderStyleBlock = m_style.BlockBorderTop.Style;
        m_bottomBorderStyleBlock = m_style.BlockBorderBottom.Style;
        m_leftBorderStyleBlock = m_style.BlockBorderLeft.Style;
        m_rightBorderStyleBlock = m_style.BlockBorderRight.Style;
      }
      else
      {
        // Unchecking raises CheckedChanged, whose handler reloads the border colour from the
        // ordinary top border and resyncs the toggles before they are recomputed below.
        this.m_cbBlock.Checked = false;
        this.m_cbBlock.Hide();
        // Sides toggled on next take the top border's width; in the block branch m_borderWidth
        // keeps the value the drop-down handler set.
        m_borderWidth = m_style.BorderTop.Width;
        if (m_style.BorderTop.Style != BorderStyle.None)
        {
          m_topBorder.Checked = true;
        }
        if (m_style.BorderBottom.Style != BorderStyle.None)
        {
          m_bottomBorder.Checked = true;
        }
        if (m_style.BorderLeft.Style != BorderStyle.None)
        {
          m_leftBorder.Checked = true;
        }
        if (m_style.BorderRight.Style != BorderStyle.None)
        {
          m_rightBorder.Checked = true;
        }
        if (this.m_topBorder.Checked && this.m_bottomBorder.Checked && this.m_leftBorder.Checked && this.m_rightBorder.Checked)
        {
          this.m_setStyle = true;
          this.m_allBorders.Checked = true;
          this.m_setStyle = false;
        }
      }
    }

    /// <summary>
    /// Apply attributes to CYNEZAStyleEdit.Style
    /// </summary>
    private void Apply()
    {
      // A new FontDescriptor is built from the current one, given the working font and assigned
      // back to the style.
      FontDescriptor fd = new FontDescriptor(m_style.FontDescriptor);
      fd.Font = m_font;
      m_style.FontDescriptor = fd;

      Border border;
      // Each side gets a new Border built from that side's three working fields.
      border = new Border();
      border.Color = m_borderColorTop;
      border.Width = m_borderWidthTop;
      border.Style = m_topBorderStyle;
      m_style.BorderTop = border;
      border = new Border();
      border.Color = m_borderColorBottom;
      border.Width = m_borderWidthBottom;
      border.Style = m_bottomBorderStyle;
      m_style.BorderBottom = border;
      border = new Border();
      border.Color = m_borderColorLeft;
      border.Width = m_borderWidthLeft;
      border.Style = m_leftBorderStyle;
      m_style.BorderLeft = border;
      border = new Border();
      border.Color = m_borderColorRight;
      border.Width = m_borderWidthRight;
      border.Style = m_rightBorderStyle;
      m_style.BorderRight = border;

      m_style.BackgroundColor = m_backgroundColor;
      m_style.ForegroundColor = m_foregroundColor;

      m_style.RotateText = this.m_cbRotate.Checked;

      // The margins are read straight from the spin boxes, which are also what the preview uses,
      // so the stored values match the preview.
      m_style.TopMargin = (float)m_topMargin.Value;
      m_style.BottomMargin = (float)m_bottomMargin.Value;
      m_style.LeftMargin = (float)m_leftMargin.Value;
      m_style.RightMargin = (float)m_rightMargin.Value;

      // Block Borders
      if (m_style.BlockBorders)
      {
        // Only styles that already use block borders receive block values; nothing in this dialog
        // turns the BlockBorders flag on or off.
        border = new Border();
        border.Color = m_borderColorTopBlock;
        border.Width = m_borderWidthTopBlock;
        border.Style = m_topBorderStyleBlock;
        m_style.BlockBorderTop = border;
        border = new Border();
        border.Color = m_borderColorBottomBlock;
        border.Width = m_borderWidthBottomBlock;
        border.Style = m_bottomBorderStyleBlock;
        m_style.BlockBorderBottom = border;
        border = new Border();
        border.Color = m_borderColorLeftBlock;
        border.Width = m_borderWidthLeftBlock;
        border.Style = m_leftBorderStyleBlock;
        m_style.BlockBorderLeft = border;
        border = new Border();
        border.Color = m_borderColorRightBlock;
        border.Width = m_borderWidthRightBlock;
        border.Style = m_rightBorderStyleBlock;
        m_style.BlockBorderRight = border;
      }

      // Right is the fallback when neither Left nor Center is checked.
      if (this.m_btnJustifyLeft.Checked)
      {
        m_style.Align = HorizontalAlign.Left;
      }
      else if (this.m_btnJustifyCenter.Checked)
      {
        m_style.Align = HorizontalAlign.Center;
      }
      else
      {
        m_style.Align = HorizontalAlign.Right;
      }
    }

    public StyleCollection Styles
    {
      set
      {
        // Adds every style whose usage is not Special; items are appended, so setting this
        // property twice lists each style twice.
        for (int i = 0; i < value.Count; i++)
        {
          if (value.GetByIndex(i).StyleUsage != StyleUsage.Special)
          {
            m_comboStyles.Items.Add(value.GetByIndex(i));
          }
        }
        // An empty collection fails here, since index 0 is read without a check.
        m_style = value.GetByIndex(0);
        // On the first assignment this raises SelectedIndexChanged, whose handler replaces m_style
        // with the combo's first item and loads it, so a Special style at collection index 0 is
        // overridden by the first non-Special one. If every style is Special the list is empty and
        // this assignment throws.
        m_comboStyles.SelectedIndex = 0;
        // Loads m_style again; after the handler above this repeats the same load, and it is the
        // only load when the index was already 0.
        this.SetStyle();
      }
    }

    /// <summary>
    /// Reading returns the loaded style; writing only moves the list selection, whose change
    /// handler then loads that style.
    /// </summary>
    public Style Style
    {
      get
      {
        return m_style;
      }
      set
      {
        if (value != null)
        {
          // A null value is ignored; a style missing from the list, such as a Special one filtered
          // out by Styles, selects entry 0 instead.
          if (m_comboStyles.Items.IndexOf(value) < 0)
          {
            m_comboStyles.SelectedIndex = 0;
          }
          else
          {
            m_comboStyles.SelectedIndex = m_comboStyles.Items.IndexOf(value);
          }
        }
      }
    }

    #region Utility Functions
    /// <summary>
    /// Sets images of color dialog buttons to reflect the selected color 
    /// </summary>
    private void SetColorImages()
    {
      // The icons are edited pixel by pixel, so each picker image must be a Bitmap of at least 16
      // by 16 pixels; the cast throws for any other image type. The foreground strip covers all 16
      // columns of rows 12 to 15.
      Bitmap bmp = (Bitmap)this.m_btnForegroundColor.Image;
      for (int x = 0; x < 16; x++)
      {
        for (int y = 12; y < 16; y++)
        {
          bmp.SetPixel(x, y, m_foregroundColor); 
        }
      }
      m_btnForegroundColor.Image = bmp;

      // The background strip is narrower: columns 1 to 14 of rows 13 and 14.
      bmp = (Bitmap)this.m_btnBackgroundColor.Image;
      for (int x = 1; x < 15; x++)
      {
        for (int y = 13; y < 15; y++)
        {
          bmp.SetPixel(x, y, m_backgroundColor);
        }
      }
      m_btnBackgroundColor.Image = bmp;

      // The border icon is recoloured only where a pixel's red, green and blue are all 0, whatever
      // its alpha.
      bmp = (Bitmap)this.m_btnBorderColor.Image;
      for (int x = 0; x < 16; x++)
      {
        for (int y = 0; y < 16; y++)
        {
          if ((bmp.GetPixel(x, y).R == 0) && (bmp.GetPixel(x, y).G == 0) && (bmp.GetPixel(x, y).B == 0))
          {
            bmp.SetPixel(x, y, m_borderColor);
          }
        }
      }
      m_btnBorderColor.Image = bmp;
    }
    #endregion

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Only the designer components container is released here; the base class then disposes the
      // form and its child controls.
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditStyleDialog2007));
      this.m_btnOK = new System.Windows.Forms.Button();
      this.m_btnCancel = new System.Windows.Forms.Button();
      this.m_comboStyles = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.m_viewPanel = new System.Windows.Forms.Panel();
      this.m_topMargin = new System.Windows.Forms.NumericUpDown();
      this.m_bottomMargin = new System.Windows.Forms.NumericUpDown();
      this.m_rightMargin = new System.Windows.Forms.NumericUpDown();
      this.m_leftMargin = new System.Windows.Forms.NumericUpDown();
      this.m_topBorder = new System.Windows.Forms.CheckBox();
      this.m_bottomBorder = new System.Windows.Forms.CheckBox();
      this.m_leftBorder = new System.Windows.Forms.CheckBox();
      this.m_rightBorder = new System.Windows.Forms.CheckBox();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.ribbonBar2 = new DevComponents.DotNetBar.RibbonBar();
      this.m_cbBorderStyle = new System.Windows.Forms.ComboBox();
      this.labelItem1 = new DevComponents.DotNetBar.LabelItem();
      this.m_btnBorderColor = new DevComponents.DotNetBar.ColorPickerDropDown();
      this.labelItem2 = new DevComponents.DotNetBar.LabelItem();
      this.controlContainerItem1 = new DevComponents.DotNetBar.ControlContainerItem();
      this.m_allBorders = new System.Windows.Forms.CheckBox();
      this.m_cbRotate = new System.Windows.Forms.CheckBox();
      this.m_cbBlock = new System.Windows.Forms.CheckBox();
      this.m_parent = new System.Windows.Forms.TextBox();
      this.label7 = new System.Windows.Forms.Label();
      this.m_btnApply = new System.Windows.Forms.Button();
      this.ribbonBar1 = new DevComponents.DotNetBar.RibbonBar();
      this.m_fontCombo = new DevComponents.DotNetBar.ComboBoxItem();
      this.m_fontSizeCombo = new DevComponents.DotNetBar.ComboBoxItem();
      this.comboItem1 = new DevComponents.Editors.ComboItem();
      this.comboItem2 = new DevComponents.Editors.ComboItem();
      this.comboItem3 = new DevComponents.Editors.ComboItem();
      this.comboItem4 = new DevComponents.Editors.ComboItem();
      this.comboItem5 = new DevComponents.Editors.ComboItem();
      this.comboItem6 = new DevComponents.Editors.ComboItem();
      this.comboItem7 = new DevComponents.Editors.ComboItem();
      this.comboItem8 = new DevComponents.Editors.ComboItem();
      this.comboItem9 = new DevComponents.Editors.ComboItem();
      this.comboItem10 = new DevComponents.Editors.ComboItem();
      this.comboItem11 = new DevComponents.Editors.ComboItem();
      this.comboItem12 = new DevComponents.Editors.ComboItem();
      this.comboItem13 = new DevComponents.Editors.ComboItem();
      this.comboItem14 = new DevComponents.Editors.ComboItem();
      this.comboItem16 = new DevComponents.Editors.ComboItem();
      this.comboItem17 = new DevComponents.Editors.ComboItem();
      this.m_btnBold = new DevComponents.DotNetBar.ButtonItem();
      this.m_btnItalic = new DevComponents.DotNetBar.ButtonItem();
      this.m_btnUnderline = new DevComponents.DotNetBar.ButtonItem();
      this.m_btnForegroundColor = new DevComponents.DotNetBar.ColorPickerDropDown();
      this.m_btnBackgroundColor = new DevComponents.DotNetBar.ColorPickerDropDown();
      this.m_btnJustifyLeft = new DevComponents.DotNetBar.ButtonItem();
      this.m_btnJustifyCenter = new DevComponents.DotNetBar.ButtonItem();
      this.m_btnJustifyRight = new DevComponents.DotNetBar.ButtonItem();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      ((System.ComponentModel.ISupportInitialize)(this.m_topMargin)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_bottomMargin)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_rightMargin)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_leftMargin)).BeginInit();
      this.groupBox1.SuspendLayout();
      this.ribbonBar2.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_btnOK
      // 
      this.m_btnOK.Location = new System.Drawing.Point(301, 393);
      this.m_btnOK.Name = "m_btnOK";
      this.m_btnOK.Size = new System.Drawing.Size(88, 24);
      this.m_btnOK.TabIndex = 0;
      this.m_btnOK.Text = "OK";
      this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
      // 
      // m_btnCancel
      // 
      this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_btnCancel.Location = new System.Drawing.Point(397, 393);
      this.m_btnCancel.Name = "m_btnCancel";
      this.m_btnCancel.Size = new System.Drawing.Size(88, 24);
      this.m_btnCancel.TabIndex = 1;
      this.m_btnCancel.Text = "Cancel";
      this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
      // 
      // m_comboStyles
      // 
      this.m_comboStyles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_comboStyles.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.m_comboStyles.Location = new System.Drawing.Point(95, 12);
      this.m_comboStyles.Name = "m_comboStyles";
      this.m_comboStyles.Size = new System.Drawing.Size(328, 21);
      this.m_comboStyles.TabIndex = 2;
      this.m_comboStyles.SelectedIndexChanged += new System.EventHandler(this.m_comboStyles_SelectedIndexChanged);
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(15, 14);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(72, 16);
      this.label1.TabIndex = 3;
      this.label1.Text = "Style Name:";
      // 
      // m_viewPanel
      // 
      this.m_viewPanel.BackColor = System.Drawing.SystemColors.Window;
      this.m_viewPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_viewPanel.Location = new System.Drawing.Point(70, 92);
      this.m_viewPanel.Name = "m_viewPanel";
      this.m_viewPanel.Size = new System.Drawing.Size(250, 120);
      this.m_viewPanel.TabIndex = 4;
      this.m_viewPanel.Click += new System.EventHandler(this.m_viewPanel_Click);
      this.m_viewPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_viewPanel_MouseDown);
      this.m_viewPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.m_viewPanel_Paint);
      // 
      // m_topMargin
      // 
      this.m_topMargin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_topMargin.DecimalPlaces = 2;
      this.m_topMargin.Increment = new decimal(new int[] {
            25,
            0,
            0,
            131072});
      this.m_topMargin.Location = new System.Drawing.Point(158, 68);
      this.m_topMargin.Name = "m_topMargin";
      this.m_topMargin.Size = new System.Drawing.Size(56, 20);
      this.m_topMargin.TabIndex = 5;
      this.m_topMargin.ValueChanged += new System.EventHandler(this.m_topMargin_ValueChanged);
      // 
      // m_bottomMargin
      // 
      this.m_bottomMargin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_bottomMargin.DecimalPlaces = 2;
      this.m_bottomMargin.Increment = new decimal(new int[] {
            25,
            0,
            0,
            131072});
      this.m_bottomMargin.Location = new System.Drawing.Point(158, 236);
      this.m_bottomMargin.Name = "m_bottomMargin";
      this.m_bottomMargin.Size = new System.Drawing.Size(56, 20);
      this.m_bottomMargin.TabIndex = 6;
      this.m_bottomMargin.ValueChanged += new System.EventHandler(this.m_bottomMargin_ValueChanged);
      // 
      // m_rightMargin
      // 
      this.m_rightMargin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_rightMargin.DecimalPlaces = 2;
      this.m_rightMargin.Increment = new decimal(new int[] {
            25,
            0,
            0,
            131072});
      this.m_rightMargin.Location = new System.Drawing.Point(326, 148);
      this.m_rightMargin.Name = "m_rightMargin";
      this.m_rightMargin.Size = new System.Drawing.Size(56, 20);
      this.m_rightMargin.TabIndex = 7;
      this.m_rightMargin.ValueChanged += new System.EventHandler(this.m_rightMargin_ValueChanged);
      // 
      // m_leftMargin
      // 
      this.m_leftMargin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_leftMargin.DecimalPlaces = 2;
      this.m_leftMargin.Increment = new decimal(new int[] {
            25,
            0,
            0,
            131072});
      this.m_leftMargin.Location = new System.Drawing.Point(6, 148);
      this.m_leftMargin.Name = "m_leftMargin";
      this.m_leftMargin.Size = new System.Drawing.Size(56, 20);
      this.m_leftMargin.TabIndex = 8;
      this.m_leftMargin.ValueChanged += new System.EventHandler(this.m_leftMargin_ValueChanged);
      // 
      // m_topBorder
      // 
      this.m_topBorder.Appearance = System.Windows.Forms.Appearance.Button;
      this.m_topBorder.FlatAppearance.CheckedBackColor = System.Drawing.Color.Silver;
      this.m_topBorder.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
      this.m_topBorder.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
      this.m_topBorder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.m_topBorder.Image = ((System.Drawing.Image)(resources.GetObject("m_topBorder.Image")));
      this.m_topBorder.Location = new System.Drawing.Point(30, 92);
      this.m_topBorder.Name = "m_topBorder";
      this.m_topBorder.Size = new System.Drawing.Size(32, 32);
      this.m_topBorder.TabIndex = 9;
      this.m_topBorder.Click += new System.EventHandler(this.m_topBorder_Click);
      // 
      // m_bottomBorder
      // 
      this.m_bottomBorder.Appearance = System.Windows.Forms.Appearance.Button;
      this.m_bottomBorder.FlatAppearance.CheckedBackColor = System.Drawing.Color.Silver;
      this.m_bottomBorder.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
      this.m_bottomBorder.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
      this.m_bottomBorder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.m_bottomBorder.Image = ((System.Drawing.Image)(resources.GetObject("m_bottomBorder.Image")));
      this.m_bottomBorder.Location = new System.Drawing.Point(30, 180);
      this.m_bottomBorder.Name = "m_bottomBorder";
      this.m_bottomBorder.Size = new System.Drawing.Size(32, 32);
      this.m_bottomBorder.TabIndex = 10;
      this.m_bottomBorder.Click += new System.EventHandler(this.m_bottomBorder_Click);
      // 
      // m_leftBorder
      // 
      this.m_leftBorder.Appearance = System.Windows.Forms.Appearance.Button;
      this.m_leftBorder.FlatAppearance.CheckedBackColor = System.Drawing.Color.Silver;
      this.m_leftBorder.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
      this.m_leftBorder.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
      this.m_leftBorder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.m_leftBorder.Image = ((System.Drawing.Image)(resources.GetObject("m_leftBorder.Image")));
      this.m_leftBorder.Location = new System.Drawing.Point(70, 220);
      this.m_leftBorder.Name = "m_leftBorder";
      this.m_leftBorder.Size = new System.Drawing.Size(32, 32);
      this.m_leftBorder.TabIndex = 11;
      this.m_leftBorder.Click += new System.EventHandler(this.m_leftBorder_Click);
      // 
      // m_rightBorder
      // 
      this.m_rightBorder.Appearance = System.Windows.Forms.Appearance.Button;
      this.m_rightBorder.FlatAppearance.CheckedBackColor = System.Drawing.Color.Silver;
      this.m_rightBorder.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
      this.m_rightBorder.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
      this.m_rightBorder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.m_rightBorder.Image = ((System.Drawing.Image)(resources.GetObject("m_rightBorder.Image")));
      this.m_rightBorder.Location = new System.Drawing.Point(288, 220);
      this.m_rightBorder.Name = "m_rightBorder";
      this.m_rightBorder.Size = new System.Drawing.Size(32, 32);
      this.m_rightBorder.TabIndex = 12;
      this.m_rightBorder.Click += new System.EventHandler(this.m_rightBorder_Click);
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(6, 132);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(64, 16);
      this.label2.TabIndex = 13;
      this.label2.Text = "Left Margin:";
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(326, 132);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(72, 16);
      this.label3.TabIndex = 14;
      this.label3.Text = "Right Margin:";
      // 
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(150, 52);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(72, 16);
      this.label4.TabIndex = 15;
      this.label4.Text = "Top Margin:";
      // 
      // label5
      // 
      this.label5.Location = new System.Drawing.Point(158, 220);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(88, 16);
      this.label5.TabIndex = 16;
      this.label5.Text = "Bottom Margin:";
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.ribbonBar2);
      this.groupBox1.Controls.Add(this.m_allBorders);
      this.groupBox1.Controls.Add(this.m_cbRotate);
      this.groupBox1.Controls.Add(this.m_bottomMargin);
      this.groupBox1.Controls.Add(this.m_topMargin);
      this.groupBox1.Controls.Add(this.m_leftBorder);
      this.groupBox1.Controls.Add(this.m_topBorder);
      this.groupBox1.Controls.Add(this.label4);
      this.groupBox1.Controls.Add(this.label5);
      this.groupBox1.Controls.Add(this.m_rightMargin);
      this.groupBox1.Controls.Add(this.m_viewPanel);
      this.groupBox1.Controls.Add(this.m_rightBorder);
      this.groupBox1.Controls.Add(this.m_leftMargin);
      this.groupBox1.Controls.Add(this.m_bottomBorder);
      this.groupBox1.Controls.Add(this.m_cbBlock);
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Controls.Add(this.label3);
      this.groupBox1.Location = new System.Drawing.Point(12, 123);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(473, 264);
      this.groupBox1.TabIndex = 17;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Borders and Margins";
      // 
      // ribbonBar2
      // 
      this.ribbonBar2.AutoOverflowEnabled = true;
      this.ribbonBar2.Controls.Add(this.m_cbBorderStyle);
      this.ribbonBar2.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItem1,
            this.m_btnBorderColor,
            this.labelItem2,
            this.controlContainerItem1});
      this.ribbonBar2.LicenseKey = "DOTNETBAR-LICENSE-KEY";
      this.ribbonBar2.Location = new System.Drawing.Point(9, 19);
      this.ribbonBar2.Name = "ribbonBar2";
      this.ribbonBar2.Size = new System.Drawing.Size(459, 30);
      this.ribbonBar2.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
      this.ribbonBar2.TabIndex = 32;
      this.ribbonBar2.TitleVisible = false;
      // 
      // m_cbBorderStyle
      // 
      this.m_cbBorderStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_cbBorderStyle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.m_cbBorderStyle.Items.AddRange(new object[] {
            "Solid - 1 pixel",
            "Solid - 2 pixels",
            "Solid - 3 pixels",
            "Solid - 4 pixels",
            "Solid - 5 pixels",
            "Double"});
      this.m_cbBorderStyle.Location = new System.Drawing.Point(108, 3);
      this.m_cbBorderStyle.Name = "m_cbBorderStyle";
      this.m_cbBorderStyle.Size = new System.Drawing.Size(128, 21);
      this.m_cbBorderStyle.TabIndex = 30;
      this.m_cbBorderStyle.SelectedIndexChanged += new System.EventHandler(this.m_cbBorderStyle_SelectedIndexChanged);
      // 
      // labelItem1
      // 
      this.labelItem1.BorderType = DevComponents.DotNetBar.eBorderType.None;
      this.labelItem1.Name = "labelItem1";
      this.labelItem1.Text = "Color:";
      // 
      // m_btnBorderColor
      // 
      this.m_btnBorderColor.Image = ((System.Drawing.Image)(resources.GetObject("m_btnBorderColor.Image")));
      this.m_btnBorderColor.Name = "m_btnBorderColor";
      this.m_btnBorderColor.Text = "Border Color";
      this.m_btnBorderColor.Tooltip = "Border Color";
      this.m_btnBorderColor.SelectedColorChanged += new System.EventHandler(this.m_btnBorderColor_SelectedColorChanged);
      // 
      // labelItem2
      // 
      this.labelItem2.BorderType = DevComponents.DotNetBar.eBorderType.None;
      this.labelItem2.Name = "labelItem2";
      this.labelItem2.Text = "Style:";
      // 
      // controlContainerItem1
      // 
      this.controlContainerItem1.AllowItemResize = false;
      this.controlContainerItem1.Control = this.m_cbBorderStyle;
      this.controlContainerItem1.MenuVisibility = DevComponents.DotNetBar.eMenuVisibility.VisibleAlways;
      this.controlContainerItem1.Name = "controlContainerItem1";
      // 
      // m_allBorders
      // 
      this.m_allBorders.Appearance = System.Windows.Forms.Appearance.Button;
      this.m_allBorders.FlatAppearance.CheckedBackColor = System.Drawing.Color.Silver;
      this.m_allBorders.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
      this.m_allBorders.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
      this.m_allBorders.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.m_allBorders.Image = ((System.Drawing.Image)(resources.GetObject("m_allBorders.Image")));
      this.m_allBorders.Location = new System.Drawing.Point(30, 220);
      this.m_allBorders.Name = "m_allBorders";
      this.m_allBorders.Size = new System.Drawing.Size(32, 32);
      this.m_allBorders.TabIndex = 17;
      this.m_allBorders.CheckedChanged += new System.EventHandler(this.m_allBorders_Click);
      // 
      // m_cbRotate
      // 
      this.m_cbRotate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.m_cbRotate.Location = new System.Drawing.Point(348, 240);
      this.m_cbRotate.Name = "m_cbRotate";
      this.m_cbRotate.Size = new System.Drawing.Size(120, 16);
      this.m_cbRotate.TabIndex = 31;
      this.m_cbRotate.Text = "Rotate Text";
      this.m_cbRotate.CheckedChanged += new System.EventHandler(this.m_cbRotate_CheckedChanged);
      // 
      // m_cbBlock
      // 
      this.m_cbBlock.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.m_cbBlock.Location = new System.Drawing.Point(348, 218);
      this.m_cbBlock.Name = "m_cbBlock";
      this.m_cbBlock.Size = new System.Drawing.Size(120, 16);
      this.m_cbBlock.TabIndex = 18;
      this.m_cbBlock.Text = "Block Borders";
      this.m_cbBlock.CheckedChanged += new System.EventHandler(this.m_cbBlock_CheckedChanged);
      // 
      // m_parent
      // 
      this.m_parent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_parent.Location = new System.Drawing.Point(95, 36);
      this.m_parent.Name = "m_parent";
      this.m_parent.ReadOnly = true;
      this.m_parent.Size = new System.Drawing.Size(328, 20);
      this.m_parent.TabIndex = 23;
      // 
      // label7
      // 
      this.label7.Location = new System.Drawing.Point(15, 38);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(72, 16);
      this.label7.TabIndex = 24;
      this.label7.Text = "Parent Style:";
      // 
      // m_btnApply
      // 
      this.m_btnApply.Location = new System.Drawing.Point(205, 393);
      this.m_btnApply.Name = "m_btnApply";
      this.m_btnApply.Size = new System.Drawing.Size(88, 24);
      this.m_btnApply.TabIndex = 25;
      this.m_btnApply.Text = "Apply";
      this.m_btnApply.Click += new System.EventHandler(this.m_btnApply_Click);
      // 
      // ribbonBar1
      // 
      this.ribbonBar1.AutoOverflowEnabled = true;
      this.ribbonBar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_fontCombo,
            this.m_fontSizeCombo,
            this.m_btnBold,
            this.m_btnItalic,
            this.m_btnUnderline,
            this.m_btnForegroundColor,
            this.m_btnBackgroundColor,
            this.m_btnJustifyLeft,
            this.m_btnJustifyCenter,
            this.m_btnJustifyRight});
      this.ribbonBar1.LicenseKey = "DOTNETBAR-LICENSE-KEY";
      this.ribbonBar1.Location = new System.Drawing.Point(9, 19);
      this.ribbonBar1.Name = "ribbonBar1";
      this.ribbonBar1.Size = new System.Drawing.Size(459, 28);
      this.ribbonBar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
      this.ribbonBar1.TabIndex = 35;
      this.ribbonBar1.TitleVisible = false;
      // 
      // m_fontCombo
      // 
      this.m_fontCombo.ComboWidth = 130;
      this.m_fontCombo.DropDownWidth = 242;
      this.m_fontCombo.FontCombo = true;
      this.m_fontCombo.ItemHeight = 14;
      this.m_fontCombo.Name = "m_fontCombo";
      this.m_fontCombo.Text = "Font";
      this.m_fontCombo.Click += new System.EventHandler(this.m_fontCombo_Click);
      // 
      // m_fontSizeCombo
      // 
      this.m_fontSizeCombo.ComboWidth = 55;
      this.m_fontSizeCombo.ItemHeight = 14;
      this.m_fontSizeCombo.Items.AddRange(new object[] {
            this.comboItem1,
            this.comboItem2,
            this.comboItem3,
            this.comboItem4,
            this.comboItem5,
            this.comboItem6,
            this.comboItem7,
            this.comboItem8,
            this.comboItem9,
            this.comboItem10,
            this.comboItem11,
            this.comboItem12,
            this.comboItem13,
            this.comboItem14,
            this.comboItem16,
            this.comboItem17});
      this.m_fontSizeCombo.Name = "m_fontSizeCombo";
      this.m_fontSizeCombo.Text = "Font Size";
      this.m_fontSizeCombo.Click += new System.EventHandler(this.m_fontSizeCombo_Click);
      // 
      // comboItem1
      // 
      this.comboItem1.Text = "8";
      // 
      // comboItem2
      // 
      this.comboItem2.Text = "9";
      // 
      // comboItem3
      // 
      this.comboItem3.Text = "10";
      // 
      // comboItem4
      // 
      this.comboItem4.Text = "11";
      // 
      // comboItem5
      // 
      this.comboItem5.Text = "12";
      // 
      // comboItem6
      // 
      this.comboItem6.Text = "14";
      // 
      // comboItem7
      // 
      this.comboItem7.Text = "16";
      // 
      // comboItem8
      // 
      this.comboItem8.Text = "18";
      // 
      // comboItem9
      // 
      this.comboItem9.Text = "20";
      // 
      // comboItem10
      // 
      this.comboItem10.Text = "22";
      // 
      // comboItem11
      // 
      this.comboItem11.Text = "24";
      // 
      // comboItem12
      // 
      this.comboItem12.Text = "26";
      // 
      // comboItem13
      // 
      this.comboItem13.Text = "28";
      // 
      // comboItem14
      // 
      this.comboItem14.Text = "36";
      // 
      // comboItem16
      // 
      this.comboItem16.Text = "48";
      // 
      // comboItem17
      // 
      this.comboItem17.Text = "72";
      // 
      // m_btnBold
      // 
      this.m_btnBold.BeginGroup = true;
      this.m_btnBold.Image = ((System.Drawing.Image)(resources.GetObject("m_btnBold.Image")));
      this.m_btnBold.Name = "m_btnBold";
      this.m_btnBold.Text = "Bold";
      this.m_btnBold.Tooltip = "Bold";
      this.m_btnBold.Click += new System.EventHandler(this.m_btnBold_Click);
      // 
      // m_btnItalic
      // 
      this.m_btnItalic.Image = ((System.Drawing.Image)(resources.GetObject("m_btnItalic.Image")));
      this.m_btnItalic.Name = "m_btnItalic";
      this.m_btnItalic.Text = "Italic";
      this.m_btnItalic.Tooltip = "Italic";
      this.m_btnItalic.Click += new System.EventHandler(this.m_btnItalic_Click);
      // 
      // m_btnUnderline
      // 
      this.m_btnUnderline.Image = ((System.Drawing.Image)(resources.GetObject("m_btnUnderline.Image")));
      this.m_btnUnderline.Name = "m_btnUnderline";
      this.m_btnUnderline.Text = "Underline";
      this.m_btnUnderline.Tooltip = "Underline";
      this.m_btnUnderline.Click += new System.EventHandler(this.m_btnUnderline_Click);
      // 
      // m_btnForegroundColor
      // 
      this.m_btnForegroundColor.BeginGroup = true;
      this.m_btnForegroundColor.Image = ((System.Drawing.Image)(resources.GetObject("m_btnForegroundColor.Image")));
      this.m_btnForegroundColor.Name = "m_btnForegroundColor";
      this.m_btnForegroundColor.Text = "Fore";
      this.m_btnForegroundColor.Tooltip = "Foreground Color";
      this.m_btnForegroundColor.SelectedColorChanged += new System.EventHandler(this.m_btnForegroundColor_SelectedColorChanged);
      // 
      // m_btnBackgroundColor
      // 
      this.m_btnBackgroundColor.Image = ((System.Drawing.Image)(resources.GetObject("m_btnBackgroundColor.Image")));
      this.m_btnBackgroundColor.Name = "m_btnBackgroundColor";
      this.m_btnBackgroundColor.Text = "Background";
      this.m_btnBackgroundColor.Tooltip = "Background Color";
      this.m_btnBackgroundColor.SelectedColorChanged += new System.EventHandler(this.m_btnBackgroundColor_SelectedColorChanged);
      // 
      // m_btnJustifyLeft
      // 
      this.m_btnJustifyLeft.BeginGroup = true;
      this.m_btnJustifyLeft.Image = ((System.Drawing.Image)(resources.GetObject("m_btnJustifyLeft.Image")));
      this.m_btnJustifyLeft.Name = "m_btnJustifyLeft";
      this.m_btnJustifyLeft.Text = "Justify Left";
      this.m_btnJustifyLeft.Tooltip = "Justify Left";
      this.m_btnJustifyLeft.Click += new System.EventHandler(this.m_btnJustifyLeft_Click);
      // 
      // m_btnJustifyCenter
      // 
      this.m_btnJustifyCenter.Image = ((System.Drawing.Image)(resources.GetObject("m_btnJustifyCenter.Image")));
      this.m_btnJustifyCenter.Name = "m_btnJustifyCenter";
      this.m_btnJustifyCenter.Text = "Justify Center";
      this.m_btnJustifyCenter.Tooltip = "Justify Center";
      this.m_btnJustifyCenter.Click += new System.EventHandler(this.m_btnJustifyCenter_Click);
      // 
      // m_btnJustifyRight
      // 
      this.m_btnJustifyRight.Image = ((System.Drawing.Image)(resources.GetObject("m_btnJustifyRight.Image")));
      this.m_btnJustifyRight.Name = "m_btnJustifyRight";
      this.m_btnJustifyRight.Text = "Justify Right";
      this.m_btnJustifyRight.Tooltip = "Justify Right";
      this.m_btnJustifyRight.Click += new System.EventHandler(this.m_btnJustifyRight_Click);
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.ribbonBar1);
      this.groupBox2.Location = new System.Drawing.Point(12, 62);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(473, 55);
      this.groupBox2.TabIndex = 36;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Formatting";
      // 
      // EditStyleDialog2007
      // 
      this.AcceptButton = this.m_btnOK;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.m_btnCancel;
      this.ClientSize = new System.Drawing.Size(497, 422);
      this.ControlBox = false;
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(this.m_btnApply);
      this.Controls.Add(this.label7);
      this.Controls.Add(this.m_parent);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.m_comboStyles);
      this.Controls.Add(this.m_btnCancel);
      this.Controls.Add(this.m_btnOK);
      this.Controls.Add(this.groupBox1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "EditStyleDialog2007";
      this.ShowInTaskbar = false;
      this.Text = "Edit Styles";
      this.Load += new System.EventHandler(this.EditStyleDialog_Load);
      ((System.ComponentModel.ISupportInitialize)(this.m_topMargin)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_bottomMargin)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_rightMargin)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_leftMargin)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.ribbonBar2.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

		}
		#endregion

      /// <summary>
      /// Does nothing; style data arrives through the Styles setter instead.
      /// </summary>
      private void EditStyleDialog_Load(object sender, EventArgs e)
      {

      }

      private void m_viewPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
      {
        // Draws a sample box: the style name measured in the style's stored font, a rectangle
        // sized to that text plus the margins and centred in the panel, then the background, the
        // four ordinary borders drawn line by line, the name in the working font, and block
        // borders outside the box.
        RectangleF rect = new RectangleF(0, 0, 0, 0);
        // The measurement uses the style's stored font, not m_font, so unapplied font changes do
        // not resize the box; 3000 is the width the text may take before it wraps.
        SizeF size = e.Graphics.MeasureString(this.Style.Name, this.Style.FontDescriptor.Font, 3000);
        rect.Height = size.Height + Document.DToGY(e.Graphics) * (float)(m_topMargin.Value + m_bottomMargin.Value);

        // Text wider than 200 is held to a width of 200 plus the left and right margins, and
        // ellipsis trimming shortens text that does not fit.
        if (size.Width > 200)
        {
          rect.Width = 200 + Document.DToGY(e.Graphics) * (float)(m_leftMargin.Value + m_rightMargin.Value);
        }
        else
        {
          rect.Width = size.Width + Document.DToGY(e.Graphics) * (float)(m_leftMargin.Value + m_rightMargin.Value);
        }
        // Centring example: a 250 by 120 panel and a 100 by 20 box give X = 125 - 50 = 75 and Y =
        // 60 - 10 = 50.
        rect.X = m_viewPanel.Width / 2 - rect.Width / 2;
        rect.Y = m_viewPanel.Height / 2 - rect.Height / 2;
        Brush br = new SolidBrush(m_foregroundColor);
        // The text rectangle starts inside the box, offset by the left and top margins.
        RectangleF rectAdjusted = new RectangleF(
        rect.X + Document.DToGX(e.Graphics) * (float)this.m_leftMargin.Value,
          rect.Y + Document.DToGY(e.Graphics) * (float)this.m_topMargin.Value,
          rect.Width - Document.DToGX(e.Graphics) * (float)(this.m_leftMargin.Value - this.m_rightMargin.Value),
          rect.Height - Document.DToGY(e.Graphics) * (float)(this.m_topMargin.Value - this.m_bottomMargin.Value));

        StringFormat format = new StringFormat();
        if (m_cbRotate.Checked)
        {
          // Vertical direction draws the text rotated; since the rotate box is hidden, this
          // follows only the style's stored RotateText.
          format.FormatFlags = StringFormatFlags.DirectionVertical;
        }
        format.SetTabStops(6, new float[] { 6, 6, 6 });
        format.Trimming = StringTrimming.EllipsisCharacter;
        format.Alignment = StringAlignment.Near;
        format.LineAlignment = StringAlignment.Near;
        // Transparent skips the fill, leaving the panel's window colour visible; Color equality
        // also compares how a colour was made, so a zero-alpha colour built from ARGB values is
        // still filled.
        if (m_backgroundColor != Color.Transparent)
        {
          Brush brush = new SolidBrush(m_backgroundColor);
          e.Graphics.FillRectangle(brush, rect);
          brush.Dispose();
        }
        // Each side is drawn as one-pixel lines stepping inward, one per width unit; Solid draws
        // every line and any other style, Double included, draws only even steps. Example: Double
        // at width 3 draws steps 0 and 2, leaving a gap at step 1.
        if (m_topBorderStyle != BorderStyle.None)
        {
          Pen pen = new Pen(m_borderColorTop, 1);
          for (int i = 0; i < m_borderWidthTop; i++)
          {
            int wleft = 0;
            int wright = 0;
            // Where a neighbouring side is on, each inward line is shortened at that end by its
            // step, capped at that side's width stored on the style, so the corners meet
            // diagonally; step 2 beside a left border of width 3 starts 2 pixels in.
            if ((m_borderWidthLeft > 0) && (m_leftBorderStyle != BorderStyle.None))
            {
              if (i <= this.Style.BorderLeft.Width)
              {
                wleft = i;
              }
              else
              {
                wleft = this.Style.BorderLeft.Width;
              }
            }
            if ((m_borderWidthRight > 0) && (m_rightBorderStyle != BorderStyle.None))
            {
              if (i <= this.Style.BorderRight.Width)
              {
                wright = i;
              }
              else
              {
                wright = this.Style.BorderRight.Width;
              }
            }
            int rem;
            // rem is the step modulo 2; DivRem's quotient is discarded.
            Math.DivRem(i, 2, out rem);
            if ((m_topBorderStyle == BorderStyle.Solid) || (rem == 0))
            {
              e.Graphics.DrawLine(pen,
                rect.X + wleft,
                rect.Y + i,
                rect.X + rect.Width - wright,
                rect.Y + i);
            }
          }
          pen.Dispose();
        }
        if (m_bottomBorderStyle != BorderStyle.None)
        {
          Pen pen = new Pen(m_borderColorBottom, 1);
          // Same drawing as the top side, with lines stepping upward from the bottom edge of the
          // box.
          for (int i = 0; i < m_borderWidthBottom; i++)
          {
            int wleft = 0;
            int wright = 0;
            if ((m_borderWidthLeft > 0) && (m_leftBorderStyle != BorderStyle.None))
            {
              if (i <= this.Style.BorderLeft.Width)
              {
                wleft = i;
              }
              else
              {
                wleft = this.Style.BorderLeft.Width;
              }
            }
            if ((m_borderWidthRight > 0) && (m_rightBorderStyle != BorderStyle.None))
            {
              if (i <= this.Style.BorderRight.Width)
              {
                wright = i;
              }
              else
              {
                wright = this.Style.BorderRight.Width;
              }
            }
            int rem;
            Math.DivRem(i, 2, out rem);
            if ((m_bottomBorderStyle == BorderStyle.Solid) || (rem == 0))
            {
              e.Graphics.DrawLine(pen,
                rect.X + wleft,
                rect.Y + rect.Height - i,
                rect.X + rect.Width - wright,
                rect.Y + rect.Height - i);
            }
          }
          pen.Dispose();
        }
        // Vertical sides are shortened at their top and bottom ends by the same corner rule the
        // horizontal sides use.
        if (m_leftBorderStyle != BorderStyle.None)
        {
          Pen pen = new Pen(m_borderColorLeft, 1);
          for (int i = 0; i < m_borderWidthLeft; i++)
          {
            int wtop = 0;
            int wbottom = 0;
            if ((m_borderWidthTop > 0) && (m_topBorderStyle != BorderStyle.None))
            {
              if (i <= this.Style.BorderTop.Width)
              {
                wtop = i;
              }
              else
              {
                wtop = this.Style.BorderTop.Width;
              }
            }
            if ((m_borderWidthBottom > 0) && (m_bottomBorderStyle != BorderStyle.None))
            {
              if (i <= this.Style.BorderBottom.Width)
              {
                wbottom = i;
              }
              else
              {
                wbottom = this.Style.BorderBottom.Width;
              }
            }
            int rem;
            Math.DivRem(i, 2, out rem);
            if ((m_leftBorderStyle == BorderStyle.Solid) || (rem == 0))
            {
              e.Graphics.DrawLine(pen,
                rect.X + i,
                rect.Y + wtop,
                rect.X + i,
                rect.Y + rect.Height - wbottom);
            }
          }
          pen.Dispose();

        }
        // Lines step leftward from the right edge of the box.
        if (m_rightBorderStyle != BorderStyle.None)
        {
          Pen pen = new Pen(m_borderColorRight, 1);
          for (int i = 0; i < m_borderWidthRight; i++)
          {
            int wtop = 0;
            int wbottom = 0;
            if ((m_borderWidthTop > 0) && (m_topBorderStyle != BorderStyle.None))
            {
              if (i <= this.Style.BorderTop.Width)
              {
                wtop = i;
              }
              else
              {
                wtop = this.Style.BorderTop.Width;
              }
            }
            if ((m_borderWidthBottom > 0) && (m_bottomBorderStyle != BorderStyle.None))
            {
              if (i <= this.Style.BorderBottom.Width)
              {
                wbottom = i;
              }
              else
              {
                wbottom = this.Style.BorderBottom.Width;
              }
            }
            int rem;
            Math.DivRem(i, 2, out rem);
            if ((m_rightBorderStyle == BorderStyle.Solid) || (rem == 0))
            {
              e.Graphics.DrawLine(pen,
                rect.X + rect.Width - i,
                rect.Y + wtop,
                rect.X + rect.Width - i,
                rect.Y + rect.Height - wbottom);
            }
          }
          pen.Dispose();
        }

        // The name is drawn after the borders, in the working font with the foreground brush, so
        // it lies over any border line it reaches.
        e.Graphics.DrawString(this.Style.Name, m_font, br, rectAdjusted, format);
        format.Dispose();
        br.Dispose();
        br = null;

        // Draw block borders
        if (m_style.BlockBorders)
        {
          // The block frame is the box grown by 10 on every side; a box at (75, 50) sized 100 by
          // 20 gives a frame at (65, 40) sized 120 by 40.
          RectangleF rectBlock = new RectangleF(rect.X - 10, rect.Y - 10, rect.Width + 20, rect.Height + 20);
          if (m_topBorderStyleBlock != BorderStyle.None)
          {
            // Block sides are single lines drawn with a pen as wide as the stored width, and their
            // style is checked only against None, so Double is drawn like a solid line.
            Pen pen = new Pen(m_borderColorTopBlock, m_borderWidthTopBlock);
            e.Graphics.DrawLine(pen, rectBlock.X, rectBlock.Y, rectBlock.X + rectBlock.Width, rectBlock.Y);
            pen.Dispose();
          }
          if (m_bottomBorderStyleBlock != BorderStyle.None)
          {
            Pen pen = new Pen(m_borderColorBottomBlock, m_borderWidthBottomBlock);
            e.Graphics.DrawLine(pen, rectBlock.X, rectBlock.Y + rectBlock.Height, rectBlock.X + rectBlock.Width, rectBlock.Y + rectBlock.Height);
            pen.Dispose();
          }
          if (m_leftBorderStyleBlock != BorderStyle.None)
          {
            Pen pen = new Pen(m_borderColorLeftBlock, m_borderWidthLeftBlock);
            e.Graphics.DrawLine(pen, rectBlock.X, rectBlock.Y, rectBlock.X, rectBlock.Y + rectBlock.Height);
            pen.Dispose();
          }
          if (m_rightBorderStyleBlock != BorderStyle.None)
          {
            Pen pen = new Pen(m_borderColorRightBlock, m_borderWidthRightBlock);
            e.Graphics.DrawLine(pen, rectBlock.X + rectBlock.Width, rectBlock.Y, rectBlock.X + rectBlock.Width, rectBlock.Y + rectBlock.Height);
            pen.Dispose();
          }
        }
      }

    private void m_btnOK_Click(object sender, System.EventArgs e)
    {
      // The document is flagged modified before Apply runs, whether or not anything was changed.
      m_document.IsModified = true;
      this.DialogResult = DialogResult.OK;
      this.Apply();
      Close();
    }

    private void m_btnCancel_Click(object sender, System.EventArgs e)
    {
      // Only closes; edits already written by an earlier Apply stay in the style.
      this.DialogResult = DialogResult.Cancel;
      Close();
    }

    private void m_viewPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // Splits the panel along its two diagonals into four triangles and records which one was
      // pressed, for the Click handler that follows; top means above the top-left to bottom-right
      // diagonal.
      bool top;
      if (e.Y < (float)e.X / m_viewPanel.Width * m_viewPanel.Height)
      {
        top = true;
      }
      else
      {
        top = false;
      }

      bool bottom;
      // Bottom means below the bottom-left to top-right diagonal. Example: in a 250 by 120 panel a
      // press at (200, 60) is top (60 < 96) and bottom (60 > 24), which selects the right side.
      if (e.Y > (1 - (float)e.X / m_viewPanel.Width) * m_viewPanel.Height)
      {
        bottom = true;
      }
      else
      {
        bottom = false;
      }
      if (top && !bottom)
      {
        m_selectedBorder = 0;
      }
      else if (top && bottom)
      {
        m_selectedBorder = 1;
      }
      else if (!top && bottom)
      {
        m_selectedBorder = 2;
      }
      else if (!top && !bottom)
      {
        // The four cases cover every combination, so any press sets a side.
        m_selectedBorder = 3;
      }
    }

    private void m_viewPanel_Click(object sender, System.EventArgs e)
    {
      // Toggles the side picked by the last press in the ordinary or block set, by mode. Turning a
      // side on gives it the working style; turning it off sets None. Either way that side's
      // colour and width are overwritten with the working ones.
      if (!this.m_cbBlock.Checked)
      {
        // Setting a toggle's Checked in code does not raise its Click handler, so the fields are
        // updated here rather than by the toggle handlers.
        switch (m_selectedBorder)
        {
          case 0:
            m_topBorder.Checked = !m_topBorder.Checked;
            if (m_topBorder.Checked)
            {
              m_topBorderStyle = m_borderStyle;
            }
            else
            {
              m_topBorderStyle = BorderStyle.None;
            }
            m_borderColorTop = m_borderColor;
            m_borderWidthTop = m_borderWidth;
            break;
          case 1:
            m_rightBorder.Checked = !m_rightBorder.Checked;
            if (m_rightBorder.Checked)
            {
              m_rightBorderStyle = m_borderStyle;
            }
            else
            {
              m_rightBorderStyle = BorderStyle.None;
            }
            m_borderColorRight = m_borderColor;
            m_borderWidthRight = m_borderWidth;
            break;
          case 2:
            m_bottomBorder.Checked = !m_bottomBorder.Checked;
            if (m_bottomBorder.Checked)
            {
              m_bottomBorderStyle = m_borderStyle;
            }
            else
            {
              m_bottomBorderStyle = BorderStyle.None;
            }
            m_borderColorBottom = m_borderColor;
            m_borderWidthBottom = m_borderWidth;
            break;
          case 3:
            m_leftBorder.Checked = !m_leftBorder.Checked;
            if (m_leftBorder.Checked)
            {
              m_leftBorderStyle = m_borderStyle;
            }
            else
            {
              m_leftBorderStyle = BorderStyle.None;
            }
            m_borderColorLeft = m_borderColor;
            m_borderWidthLeft = m_borderWidth;
            break;
        }
      }
      else
      {
        switch (m_selectedBorder)
        {
          case 0:
            m_topBorder.Checked = !m_topBorder.Checked;
            if (m_topBorder.Checked)
            {
              m_topBorderStyleBlock = m_borderStyle;
            }
            else
            {
              m_topBorderStyleBlock = BorderStyle.None;
            }
            m_borderColorTopBlock = m_borderColor;
            m_borderWidthTopBlock = m_borderWidth;
            break;
          case 1:
            m_rightBorder.Checked = !m_rightBorder.Checked;
            if (m_rightBorder.Checked)
            {
              m_rightBorderStyleBlock = m_borderStyle;
            }
            else
            {
              m_rightBorderStyleBlock = BorderStyle.None;
            }
            m_borderColorRightBlock = m_borderColor;
            m_borderWidthRightBlock = m_borderWidth;
            break;
          case 2:
            m_bottomBorder.Checked = !m_bottomBorder.Checked;
            if (m_bottomBorder.Checked)
            {
              m_bottomBorderStyleBlock = m_borderStyle;
            }
            else
            {
              m_bottomBorderStyleBlock = BorderStyle.None;
            }
            m_borderColorBottomBlock = m_borderColor;
            m_borderWidthBottomBlock = m_borderWidth;
            break;
          case 3:
            m_leftBorder.Checked = !m_leftBorder.Checked;
            if (m_leftBorder.Checked)
            {
              m_leftBorderStyleBlock = m_borderStyle;
            }
            else
            {
              m_leftBorderStyleBlock = BorderStyle.None;
            }
            m_borderColorLeftBlock = m_borderColor;
            m_borderWidthLeftBlock = m_borderWidth;
            break;
        }
      }
      // Refresh repaints at once, so the preview shows the changed side immediately.
      this.m_viewPanel.Refresh();
    }

    private void m_topBorder_Click(object sender, System.EventArgs e)
    {
      // The toggle has already flipped its own Checked state before Click is raised, so Checked is
      // the new state. Turning a side on copies the working style, colour and width into the
      // fields of the active set; turning it off only sets None and keeps the old colour and
      // width.
      if (m_cbBlock.Checked)
      {
        if (m_topBorder.Checked)
        {
          m_topBorderStyleBlock = m_borderStyle;
          m_borderColorTopBlock = m_borderColor;
          m_borderWidthTopBlock = m_borderWidth;
        }
        else
        {
          m_topBorderStyleBlock = BorderStyle.None;
        }
      }
      else
      {
        if (m_topBorder.Checked)
        {
          m_topBorderStyle = m_borderStyle;
          m_borderColorTop = m_borderColor;
          m_borderWidthTop = m_borderWidth;
        }
        else
        {
          m_topBorderStyle = BorderStyle.None;
        }
      }
      this.m_viewPanel.Refresh();
    }

    private void m_bottomBorder_Click(object sender, System.EventArgs e)
    {
      // Same rule as the top toggle, for the bottom side.
      if (m_cbBlock.Checked)
      {
        if (m_bottomBorder.Checked)
        {
          m_bottomBorderStyleBlock = m_borderStyle;
          m_borderColorBottomBlock = m_borderColor;
          m_borderWidthBottomBlock = m_borderWidth;
        }
        else
        {
          m_bottomBorderStyleBlock = BorderStyle.None;
        }
      }
      else
      {
        if (m_bottomBorder.Checked)
        {
          m_bottomBorderStyle = m_borderStyle;
          m_borderColorBottom = m_borderColor;
          m_borderWidthBottom = m_borderWidth;
        }
        else
        {
          m_bottomBorderStyle = BorderStyle.None;
        }
      }
      this.m_viewPanel.Refresh();
    }

    private void m_leftBorder_Click(object sender, System.EventArgs e)
    {
      // Same rule as the top toggle, for the left side.
      if (m_cbBlock.Checked)
      {
        if (m_leftBorder.Checked)
        {
          m_leftBorderStyleBlock = m_borderStyle;
          m_borderColorLeftBlock = m_borderColor;
          m_borderWidthLeftBlock = m_borderWidth;
        }
        else
        {
          m_leftBorderStyleBlock = BorderStyle.None;
        }
      }
      else
      {
        if (m_leftBorder.Checked)
        {
          m_leftBorderStyle = m_borderStyle;
          m_borderColorLeft = m_borderColor;
          m_borderWidthLeft = m_borderWidth;
        }
        else
        {
          m_leftBorderStyle = BorderStyle.None;
        }
      }
      this.m_viewPanel.Refresh();
    }

    private void m_rightBorder_Click(object sender, System.EventArgs e)
    {
      // Same rule as the top toggle, for the right side.
      if (m_cbBlock.Checked)
      {
        if (m_rightBorder.Checked)
        {
          m_rightBorderStyleBlock = m_borderStyle;
          m_borderColorRightBlock = m_borderColor;
          m_borderWidthRightBlock = m_borderWidth;
        }
        else
        {
          m_rightBorderStyleBlock = BorderStyle.None;
        }
      }
      else
      {
        if (m_rightBorder.Checked)
        {
          m_rightBorderStyle = m_borderStyle;
          m_borderColorRight = m_borderColor;
          m_borderWidthRight = m_borderWidth;
        }
        else
        {
          m_rightBorderStyle = BorderStyle.None;
        }
      }
      this.m_viewPanel.Refresh();
    }

    private void m_allBorders_Click(object sender, System.EventArgs e)
    {
      // Wired to CheckedChanged rather than Click, so it also runs when Checked is set in code;
      // m_setStyle stops the run that SetStyle triggers.
      if (this.m_setStyle)
      {
        return;
      }
      if (m_cbBlock.Checked)
      {
        // Checked turns all four sides of the active set on with the working style, colour and
        // width; unchecked sets all four to None and leaves their colours and widths as they were.
        if (m_allBorders.Checked)
        {
          // Setting the side toggles in code does not run their Click handlers, so each side's
          // fields are assigned directly here.
          m_topBorder.Checked = true;
          m_topBorderStyleBlock = m_borderStyle;
          m_borderColorTopBlock = m_borderColor;
          m_bottomBorder.Checked = true;
          m_bottomBorderStyleBlock = m_borderStyle;
          m_borderColorBottomBlock = m_borderColor;
          m_leftBorder.Checked = true;
          m_leftBorderStyleBlock = m_borderStyle;
          m_borderColorLeftBlock = m_borderColor;
          m_rightBorder.Checked = true;
          m_rightBorderStyleBlock = m_borderStyle;
          m_borderColorRightBlock = m_borderColor;

          m_borderWidthTopBlock = m_borderWidth;
          m_borderWidthBottomBlock = m_borderWidth;
          m_borderWidthLeftBlock = m_borderWidth;
          m_borderWidthRightBlock = m_borderWidth;
        }
        else
        {
          m_topBorder.Checked = false;
          m_topBorderStyleBlock = BorderStyle.None;
          m_bottomBorder.Checked = false;
          m_bottomBorderStyleBlock = BorderStyle.None;
          m_leftBorder.Checked = false;
          m_leftBorderStyleBlock = BorderStyle.None;
          m_rightBorder.Checked = false;
          m_rightBorderStyleBlock = BorderStyle.None;
        }
      }
      else
      {
        if (m_allBorders.Checked)
        {
          m_topBorder.Checked = true;
          m_topBorderStyle = m_borderStyle;
          m_borderColorTop = m_borderColor;
          m_bottomBorder.Checked = true;
          m_bottomBorderStyle = m_borderStyle;
          m_borderColorBottom = m_borderColor;
          m_leftBorder.Checked = true;
          m_leftBorderStyle = m_borderStyle;
          m_borderColorLeft = m_borderColor;
          m_borderWidthLeft = m_borderWidth;
          m_rightBorder.Checked = true;
          m_rightBorderStyle = m_borderStyle;
          m_borderColorRight = m_borderColor;

          m_borderWidthTop = m_borderWidth;
          m_borderWidthBottom = m_borderWidth;
          m_borderWidthLeft = m_borderWidth;
          m_borderWidthRight = m_borderWidth;
        }
        else
        {
          m_topBorder.Checked = false;
          m_topBorderStyle = BorderStyle.None;
          m_bottomBorder.Checked = false;
          m_bottomBorderStyle = BorderStyle.None;
          m_leftBorder.Checked = false;
          m_leftBorderStyle = BorderStyle.None;
          m_rightBorder.Checked = false;
          m_rightBorderStyle = BorderStyle.None;
        }
      }
      this.m_viewPanel.Refresh();
    }

    private void m_leftMargin_ValueChanged(object sender, System.EventArgs e)
    {
      // The preview reads the margin spin boxes directly for the box size and text offset, so each
      // margin handler only needs to repaint.
      m_viewPanel.Refresh();
    }

    private void m_topMargin_ValueChanged(object sender, System.EventArgs e)
    {
      m_viewPanel.Refresh();
    }

    private void m_rightMargin_ValueChanged(object sender, System.EventArgs e)
    {
      m_viewPanel.Refresh();
    }

    private void m_bottomMargin_ValueChanged(object sender, System.EventArgs e)
    {
      m_viewPanel.Refresh();
    }

    private void m_comboStyles_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Runs for user choices and for code that sets SelectedIndex, such as the Styles and Style
      // setters; SetStyle reloads every working field, so edits to the previous style that were
      // not applied are lost.
      m_style = (Style)m_comboStyles.SelectedItem;
      this.SetStyle();
      m_viewPanel.Refresh();
    }

    private void m_btnApply_Click(object sender, System.EventArgs e)
    {
      // Writes the edits without closing; the document is flagged modified first.
      m_document.IsModified = true;
      this.Apply();
    }

    private void m_cbBlock_CheckedChanged(object sender, EventArgs e)
    {
      // Switching between inner and block editing reloads the working border colour from the
      // style's top border of the selected set.
      SetBlockBorders(m_cbBlock.Checked);
    }

    /// <summary>
    /// Syncs the toggles and working border colour with the chosen set. The colour comes from the
    /// style's stored top border, not from the working fields, so a top colour changed but not
    /// applied is not picked up. Setting Checked in code does not run the toggle Click handlers, so
    /// no border fields change.
    /// </summary>
    private void SetBlockBorders(bool setBlock)
    {
      if (setBlock)
      {
        // Chained assignment: the stored colour goes into m_borderColor and the same value becomes
        // the picker's selection.
        this.m_btnBorderColor.SelectedColor = m_borderColor = m_style.BlockBorderTop.Color;
        m_topBorder.Checked = m_topBorderStyleBlock != BorderStyle.None;
        m_bottomBorder.Checked = m_bottomBorderStyleBlock != BorderStyle.None;
        m_leftBorder.Checked = m_leftBorderStyleBlock != BorderStyle.None;
        m_rightBorder.Checked = m_rightBorderStyleBlock != BorderStyle.None;
      }
      else
      {
        this.m_btnBorderColor.SelectedColor = m_borderColor = m_style.BorderTop.Color;
        m_topBorder.Checked = m_topBorderStyle != BorderStyle.None;
        m_bottomBorder.Checked = m_bottomBorderStyle != BorderStyle.None;
        m_leftBorder.Checked = m_leftBorderStyle != BorderStyle.None;
        m_rightBorder.Checked = m_rightBorderStyle != BorderStyle.None;
      }
    }


    private void m_cbBorderStyle_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Sets the width and style used for sides toggled on next; sides already on keep their
      // settings until toggled again. No selection (-1) reaches the default case and changes
      // nothing.
      switch (this.m_cbBorderStyle.SelectedIndex)
      {
        case 0:
          m_borderWidth = 1;
          m_borderStyle = BorderStyle.Solid;
          break;
        case 1:
          m_borderWidth = 2;
          m_borderStyle = BorderStyle.Solid;
          break;
        case 2:
          m_borderWidth = 3;
          m_borderStyle = BorderStyle.Solid;
          break;
        case 3:
          m_borderWidth = 4;
          m_borderStyle = BorderStyle.Solid;
          break;
        case 4:
          m_borderWidth = 5;
          m_borderStyle = BorderStyle.Solid;
          break;
        case 5:
          // Double always uses width 3, which the preview draws as lines at steps 0 and 2.
          m_borderWidth = 3;
          m_borderStyle = BorderStyle.Double;
          break;
        default:
          break;
      }
    }

    private void m_cbRotate_CheckedChanged(object sender, EventArgs e)
    {
      m_viewPanel.Refresh();
    }

    private void m_btnBold_Click(object sender, EventArgs e)
    {
      // Flips the bold state, then rebuilds the font from all current settings and repaints.
      this.m_btnBold.Checked = !this.m_btnBold.Checked;
      this.SetFont();
      this.m_viewPanel.Refresh();
    }

    private void m_btnItalic_Click(object sender, EventArgs e)
    {
      this.m_btnItalic.Checked = !this.m_btnItalic.Checked;
      this.SetFont();
      this.m_viewPanel.Refresh();
    }

    private void m_btnUnderline_Click(object sender, EventArgs e)
    {
      this.m_btnUnderline.Checked = !this.m_btnUnderline.Checked;
      this.SetFont();
      this.m_viewPanel.Refresh();
    }

    private void m_fontCombo_Click(object sender, EventArgs e)
    {
      // A font-name change rebuilds the font only when a size is also selected; SetFont checks the
      // same condition again.
      if ((this.m_fontCombo.SelectedItem != null) && (this.m_fontSizeCombo.SelectedItem != null))
      {
        SetFont();
        this.m_viewPanel.Refresh();
      }
    }

    private void SetFont()
    {
      // Does nothing unless both a family and a size are selected, leaving m_font as loaded from
      // the style.
      if ((this.m_fontCombo.SelectedItem != null) && (this.m_fontSizeCombo.SelectedItem != null))
      {
        string fontName = ((DevComponents.Editors.ComboItem)m_fontCombo.SelectedItem).FontName;
        // The listed sizes are whole numbers such as 8 or 72 with no decimal separator, so they
        // parse the same under any culture.
        float fontSize = float.Parse(m_fontSizeCombo.SelectedItem.ToString());

        FontStyle fs = FontStyle.Regular;
        // Bold sets the starting value, then italic and underline are OR-ed in, so bold with
        // underline at size 12 gives FontStyle.Bold | FontStyle.Underline at 12 points.
        if (m_btnBold.Checked)
        {
          fs = FontStyle.Bold;
        }
        else
        {
          fs = FontStyle.Regular;
        }
        if (this.m_btnItalic.Checked)
        {
          fs |= FontStyle.Italic;
        }
        if (this.m_btnUnderline.Checked)
        {
          fs |= FontStyle.Underline;
        }

        this.m_font = new System.Drawing.Font(fontName, fontSize, fs);
      }
    }

    private void m_fontSizeCombo_Click(object sender, EventArgs e)
    {
      // Unlike the font-name handler this calls SetFont without a check; SetFont's own check
      // covers a missing selection.
      SetFont();
      this.m_viewPanel.Refresh();
    }

    private void m_btnForegroundColor_SelectedColorChanged(object sender, EventArgs e)
    {
      // Each colour picker updates its working colour, redraws the icon strips and repaints; the
      // style receives the colour only on Apply.
      m_foregroundColor = m_btnForegroundColor.SelectedColor;
      SetColorImages();
      this.m_viewPanel.Refresh();
    }

    private void m_btnBackgroundColor_SelectedColorChanged(object sender, EventArgs e)
    {
      m_backgroundColor = m_btnBackgroundColor.SelectedColor;
      SetColorImages();
      this.m_viewPanel.Refresh();
    }

    private void m_btnBorderColor_SelectedColorChanged(object sender, EventArgs e)
    {
      // Only the working colour changes; sides already on keep their colour until they are toggled
      // on again.
      m_borderColor = m_btnBorderColor.SelectedColor;
      SetColorImages();
      this.m_viewPanel.Refresh();
    }

    private void m_btnJustifyLeft_Click(object sender, EventArgs e)
    {
      // The three justify buttons act as a radio group, each clearing the other two. The preview
      // always draws with near alignment, so only Apply reads these buttons.
      this.m_btnJustifyLeft.Checked = true;
      this.m_btnJustifyCenter.Checked = false;
      this.m_btnJustifyRight.Checked = false;

      this.m_viewPanel.Refresh();
    }

    private void m_btnJustifyCenter_Click(object sender, EventArgs e)
    {
      this.m_btnJustifyLeft.Checked = false;
      this.m_btnJustifyCenter.Checked = true;
      this.m_btnJustifyRight.Checked = false;

      this.m_viewPanel.Refresh();
    }

    private void m_btnJustifyRight_Click(object sender, EventArgs e)
    {
      this.m_btnJustifyLeft.Checked = false;
      this.m_btnJustifyCenter.Checked = false;
      this.m_btnJustifyRight.Checked = true;

      this.m_viewPanel.Refresh();
    }
  }
}
