/*
 * Holds the feature switches for an investigator window: print layout, window behavior, visibility
 * of the new/open/save and publish commands, whether source and undo/redo are enabled, and plugin
 * suppression. Each constructor takes a longer prefix of the same parameters, and any switch not
 * passed keeps its field default. Only the NewOpenSaveVisible setter links two switches: turning
 * it off also hides publish. Constructors assign fields directly, so that link does not apply to
 * the values they receive.
 */
using System.Windows.Forms;

namespace CYNEZA.Olap
{
    public class InvestigatorFeatures
    {
        /// <summary>
        /// The printLayout-only constructor creates a default WindowBehavior here; the other
        /// constructors store the instance they are given as it is.
        /// </summary>
        WindowBehavior m_windowBehavior;
        /// <summary>
        /// Stays false unless the six-argument constructor or the SuppressPlugins setter changes
        /// it.
        /// </summary>
        bool m_suppressPlugins = false;

        bool m_printLayout = true;

        bool m_newOpenSaveVisible = true;
        /// <summary>
        /// No constructor takes this switch, so it is true until the UndoRedoEnabled setter changes
        /// it.
        /// </summary>
        bool m_undoRedoEnabled = true;

        bool m_publishVisible = true;
        bool m_sourceEnabled = true;
        /// <summary>
        /// Only print layout is chosen here; every other switch keeps its default, with a modal,
        /// ownerless WindowBehavior.
        /// </summary>
        public InvestigatorFeatures(bool printLayout)
        {
            m_printLayout = printLayout;
            m_windowBehavior = new WindowBehavior();
        }
        public InvestigatorFeatures(bool printLayout, WindowBehavior windowBehavior)
        {
            m_printLayout = printLayout;
            m_windowBehavior = windowBehavior;
        }
        public InvestigatorFeatures(bool printLayout, WindowBehavior windowBehavior, bool newOpenSaveVisible)
        {
            m_printLayout = printLayout;
            m_windowBehavior = windowBehavior;
            m_newOpenSaveVisible = newOpenSaveVisible;
        }
        public InvestigatorFeatures(bool printLayout, WindowBehavior windowBehavior, bool newOpenSaveVisible, bool publishVisible)
        {
            m_printLayout = printLayout;
            m_windowBehavior = windowBehavior;
            m_newOpenSaveVisible = newOpenSaveVisible;
            m_publishVisible = publishVisible;
        }
        public InvestigatorFeatures(bool printLayout, WindowBehavior windowBehavior, bool newOpenSaveVisible, bool publishVisible, bool sourceEnabled)
        {
            m_printLayout = printLayout;
            m_windowBehavior = windowBehavior;
            m_newOpenSaveVisible = newOpenSaveVisible;
            m_publishVisible = publishVisible;
            m_sourceEnabled = sourceEnabled;
        }

        public InvestigatorFeatures(bool printLayout, WindowBehavior windowBehavior, bool newOpenSaveVisible, bool publishVisible, bool sourceEnabled, bool suppressPlugins)
        {
            m_printLayout = printLayout;
            m_windowBehavior = windowBehavior;
            m_newOpenSaveVisible = newOpenSaveVisible;
            m_publishVisible = publishVisible;
            m_sourceEnabled = sourceEnabled;
            m_suppressPlugins = suppressPlugins;
        }
        public bool NewOpenSaveVisible
        {
            get
            {
                return m_newOpenSaveVisible;
            }
            set
            {
                m_newOpenSaveVisible = value;
                // Hiding new/open/save also hides publish, but setting it back to true leaves
                // publish as it is.
                if (!value)
                {
                    m_publishVisible = false;
                }
            }
        }
        public bool PublishVisible
        {
            get
            {
                return m_publishVisible;
            }
            set
            {
                // No check against NewOpenSaveVisible is made, so publish can be shown again after
                // new/open/save was hidden.
                m_publishVisible = value;
            }
        }

        public bool SourceEnabled
        {
            get
            {
                return m_sourceEnabled;
            }
            set
            {
                m_sourceEnabled = value;
            }
        }

        public bool UndoRedoEnabled
        {
            get
            {
                return m_undoRedoEnabled;
            }
            set
            {
                m_undoRedoEnabled = value;
            }
        }


        public bool PrintLayout
        {
            get
            {
                return m_printLayout;
            }
            set
            {
                m_printLayout = value;
            }
        }
        public bool SuppressPlugins
        {
            get
            {
                return m_suppressPlugins;
            }
            set
            {
                m_suppressPlugins = value;
            }
        }


        public WindowBehavior WindowBehavior
        {
            get
            {
                return m_windowBehavior;
            }
            set
            {
                m_windowBehavior = value;
            }
        }
    }
}
