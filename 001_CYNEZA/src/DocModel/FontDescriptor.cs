/*
 * Describes a font by family, point size and four style flags, and lazily turns that description
 * into a System.Drawing.Font. The Font getter first reuses this instance's built font, then a
 * cache shared by all instances and keyed by the ToString text, and only then constructs a new
 * font, switching to another family if construction throws. Each setter for family, size or a
 * style flag clears the built font, so the next read looks it up or builds it again. Scale is
 * stored but plays no part in building or keying the font.
 */
using System.Web;
using System.Collections;
using System.Drawing;

namespace CYNEZA.DocModel
{
	public class FontDescriptor
	{
        /// <summary>
        /// Shared by every instance and keyed by the ToString text, so two descriptors with equal
        /// family, size and flags get the same Font object.
        /// </summary>
        private static SortedList m_fontCache = new SortedList();
        private bool m_bold;
        private bool m_italic;
        private bool m_underline;
        private bool m_strikeout;
        /// <summary>
        /// Built on demand by the Font getter; null means the next read must look it up or build
        /// it.
        /// </summary>
        private System.Drawing.Font m_font;
        private string m_family = "Verdana";
        private float m_size = 10.0f;
        private float m_scale = 1.0f;

        public FontDescriptor(string family, float size, bool bold, bool italic, bool underline, bool strikeout)
        {
            m_family = family;
            m_size = size;
            m_bold = bold;
            m_italic = italic;
            m_underline = underline;
            m_strikeout = strikeout;
        }

        /// <summary>
        /// Copies family, size and style flags but not Scale, so the copy starts with Scale 1.0 and
        /// no built font.
        /// </summary>
        public FontDescriptor(FontDescriptor font)
        {
            m_family = font.Family;
            m_size = font.Size;
            m_bold = font.Bold;
            m_italic = font.Italic;
            m_underline = font.Underline;
            m_strikeout = font.Strikeout;
        }

        public System.Drawing.Font Font
        {
            get
            {
                if (m_font != null)
                    return m_font;

                // The key is taken before any fallback below, so it records the requested
                // attributes even if the fallback later clears or sets style fields on this
                // instance.
                string cacheKey = this.ToString();
                if (m_fontCache.ContainsKey(cacheKey))
                {
                    m_font = (System.Drawing.Font)m_fontCache[cacheKey];
                    return m_font;
                }

                System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
                if (m_bold)
                    style |= System.Drawing.FontStyle.Bold;
                if (m_italic)
                    style |= System.Drawing.FontStyle.Italic;
                if (m_underline)
                    style |= System.Drawing.FontStyle.Underline;
                if (m_strikeout)
                    style |= System.Drawing.FontStyle.Strikeout;

                try
                {
                    // Size is in points; if this constructor throws, for example for a
                    // non-positive size or a style the family lacks, control moves to the
                    // fallback.
                    m_font = new System.Drawing.Font(m_family, m_size, style, GraphicsUnit.Point);
                }
                catch
                {
                    // The fallback family is the generic sans-serif one unless the installed
                    // families include the single name searched for below, in which case that
                    // family is used.
                    System.Drawing.FontFamily tryfamily = System.Drawing.FontFamily.GenericSansSerif;
                    foreach (System.Drawing.FontFamily ffamily in System.Drawing.FontFamily.Families)
                    {
                        if (ffamily.Name == "Harlow Solid Italic")
                        {
                            tryfamily = ffamily;
                            break;
                        }
                    }
                    // Style is rebuilt from scratch against what the fallback family supports. If
                    // italic is not wanted but the family has no regular face, italic is forced
                    // and Italic becomes true. If italic is wanted but unavailable, Italic stays
                    // true although the font is not italic.
                    style = System.Drawing.FontStyle.Regular;
                    if (m_italic && tryfamily.IsStyleAvailable(System.Drawing.FontStyle.Italic))
                        style |= System.Drawing.FontStyle.Italic;
                    else if (!m_italic && !tryfamily.IsStyleAvailable(System.Drawing.FontStyle.Regular))
                    {
                        style |= System.Drawing.FontStyle.Italic;
                        m_italic = true;
                    }
                    // Unsupported bold, underline or strikeout is cleared on this instance, so
                    // those properties then report what was applied.
                    if (m_bold)
                    {
                        if (tryfamily.IsStyleAvailable(System.Drawing.FontStyle.Bold))
                            style |= System.Drawing.FontStyle.Bold;
                        else
                            m_bold = false;
                    }
                    if (m_underline)
                    {
                        if (tryfamily.IsStyleAvailable(System.Drawing.FontStyle.Underline))
                            style |= System.Drawing.FontStyle.Underline;
                        else
                            m_underline = false;
                    }
                    if (m_strikeout)
                    {
                        if (tryfamily.IsStyleAvailable(System.Drawing.FontStyle.Strikeout))
                            style |= System.Drawing.FontStyle.Strikeout;
                        else
                            m_strikeout = false;
                    }
                    m_font = new System.Drawing.Font(tryfamily, m_size, style, GraphicsUnit.Point);
                }

                // Reached only when the key was absent, so this Add never meets a duplicate key.
                m_fontCache.Add(cacheKey, m_font);
                return m_font;
            }
            set
            {
                // Copies the given font's attributes and drops the built font instead of keeping
                // the given object, so the next read goes through the cache lookup.
                m_family = value.Name;
                m_size = value.SizeInPoints;
                m_bold = value.Bold;
                m_italic = value.Italic;
                m_underline = value.Underline;
                m_strikeout = value.Strikeout;
                m_font = null;
            }
        }

        /// <summary>
        /// Style flags stay false, and no font is built until Font is first read.
        /// </summary>
        public FontDescriptor(string family, float size)
        {
            m_family = family;
            m_size = size;
        }
        public string Family
        {
            get
            {
                return m_family;
            }
            set
            {
                m_family = value;
                m_font = null;
            }
        }

        /// <summary>
        /// Only stored; changing it does not clear the built font.
        /// </summary>
        public float Scale
        {
            get
            {
                return m_scale;
            }
            set
            {
                m_scale = value;
            }
        }
        
        public float Size
        {
            get
            {
                return m_size;
            }
            set
            {
                m_size = value;
                m_font = null;
            }
        }

        /// <summary>
        /// Reads and writes the same field as Size, so the two always agree.
        /// </summary>
        public float SizeInPoints
        {
            get
            {
                return m_size;
            }
            set
            {
                m_size = value;
                m_font = null;
            }
        }

        public bool Bold
        {
            get
            {
                return m_bold;
            }
            set
            {
                m_bold = value;
                m_font = null;
            }
        }

        public bool Italic
        {
            get
            {
                return m_italic;
            }
            set
            {
                m_italic = value;
                m_font = null;
            }
        }

        public bool Underline
        {
            get
            {
                return m_underline;
            }
            set
            {
                m_underline = value;
                m_font = null;
            }
        }

        public bool Strikeout
        {
            get
            {
                return m_strikeout;
            }
            set
            {
                m_strikeout = value;
                m_font = null;
            }
        }

        /// <summary>
        /// Builds the cache key; for example Verdana at 10.5 with bold and italic gives
        /// Verdana:10.5pt:B:I. Flags appear in the fixed order B, I, U, S. The size text follows
        /// the current culture, so 10.5 may appear as 10,5.
        /// </summary>
        public override string ToString()
        {
            string strAttr = m_family + ":" + m_size.ToString() + "pt";
            if (m_bold)
                strAttr += ":B";
            if (m_italic)
                strAttr += ":I";
            if (m_underline)
                strAttr += ":U";
            if (m_strikeout)
                strAttr += ":S";
            return strAttr;
        }
	}
}
