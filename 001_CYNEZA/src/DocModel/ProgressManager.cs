/*
 * Wraps a progress dialog. InstanceMethod shows it, Message updates its text and CloseDialog
 * closes it; Cancel becomes true only after the ShowDialog call returns.
 */
namespace CYNEZA.DocModel {
    public class ProgressManager {
        private ProgressDialog m_dlg = new ProgressDialog();
        private bool m_cancel;

        public void InstanceMethod() {
             m_dlg.ShowDialog();
             m_cancel = true;
        }

        public void CloseDialog() {
             m_dlg.Close();
        }

        public bool Cancel {
            get { return m_cancel; }    
        }

        public string Message {
            set { m_dlg.Message = value;}
        }
    }
}
