/*
 * Carries a PluginAction and an optional payload to an event handler; both are set only in the
 * constructors and exposed read-only.
 */
using System;

namespace CYNEZA.Olap.Plugin.Api
{
    /// <summary>
    /// Used by IInvestigatorPlugin.OnMenuItemClicked to send additional data to the event handler.
    /// </summary>
    public class PluginEventArgs : EventArgs
    {
        PluginAction m_action;
        object m_args;

        public PluginEventArgs(PluginAction action)
        {
            m_action = action;
        }

        public PluginEventArgs(PluginAction action, object args)
        {
            m_action = action;
            m_args = args;

            // A PasteCalculation action built here must carry a string, and null fails too. The
            // one-argument constructor skips this check and leaves Args null.
            if (m_action == PluginAction.PasteCalculation && !(args is string))
                throw new ArgumentException("PasteCalculation expects a single string parameter");
        }

        public PluginAction Action
        {
            get { return m_action; }
        }

        public object Args
        {
            get { return m_args; }
        }
    }
}
