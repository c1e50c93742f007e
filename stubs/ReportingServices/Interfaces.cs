// Stand-in for Microsoft.ReportingServices.Interfaces (not served by any registry): the extension and
// query designer interfaces that the data extension (005) and the query designer (006) implement.
using System;
using System.Windows.Forms;

namespace Microsoft.ReportingServices.Interfaces
{
    public interface IExtension
    {
        string LocalizedName { get; }
        void SetConfiguration(string configuration);
    }

    public delegate void EnableEventHandler(object sender, EnableEventArgs e);

    public class EnableEventArgs : EventArgs
    {
        private bool m_enabled;

        public EnableEventArgs(bool enabled)
        {
            m_enabled = enabled;
        }

        public bool Enabled
        {
            get { return m_enabled; }
        }
    }

    public interface IQueryDesigner : IExtension, IDisposable
    {
        event EnableEventHandler EnableAltDesignerChanged;
        bool InitializeQueryDesigner();
        void OnActivateView();
        void OnDeactivateView();
        IServiceProvider ServiceProvider { set; }
        Microsoft.ReportingServices.DataProcessing.IDbConnection Connection { get; set; }
        Microsoft.ReportingServices.DataProcessing.IDbCommand Command { get; set; }
        Control QueryDesigner { get; }
        Control ToolBar { get; }
    }
}
