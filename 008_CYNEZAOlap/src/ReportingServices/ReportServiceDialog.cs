/*
 * A modal dialog that picks a report server URL, either from the stored list or by typing a new
 * one. The list is loaded from the ReportServers collection of the InvestigatorOptions singleton.
 * Write copies the whole list back whenever an entry is added or removed. OK, or a double-click,
 * leaves exactly the chosen entry selected, which SelectedUrl then returns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using CYNEZA.Reporting.ObjectModel;
using CYNEZA.Olap;
using CYNEZA.Olap.Tools;
using CYNEZA.Olap.UI;

namespace CYNEZA.Olap.ReportingServices {
  public class ReportServiceDialog : System.Windows.Forms.Form {
    private System.ComponentModel.IContainer components;
    private DevComponents.DotNetBar.ButtonX m_btnOK;
    private DevComponents.DotNetBar.Controls.ListViewEx m_listView;
    private DevComponents.DotNetBar.Controls.TextBoxX m_serviceName;
    private System.Windows.Forms.Label label1;
    private DevComponents.DotNetBar.ButtonX m_btnCancel;
    private System.Windows.Forms.ColumnHeader columnHeader1;

    private ContextMenuStrip m_contextMenuStrip;
    private ToolStripMenuItem m_deleteItem;

    public ReportServiceDialog() {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // This runs after InitializeComponent so the NLS strings replace the designer's default
      // texts.
      SetUICulture();

      // Each stored entry is cast to string, so a non-string entry in ReportServers throws
      // InvalidCastException here.
      for (int i = 0; i < InvestigatorOptions.GetInstance().ReportServers.Count; i++) {
        ListViewItem item = new ListViewItem(new string[] { (string)InvestigatorOptions.GetInstance().ReportServers[i] });
        m_listView.Items.Add(item);
      }
    }

    private void SetUICulture() {
      this.Text = NLS.GetString(479);
      label1.Text = NLS.GetString(480);
      m_btnOK.Text = NLS.GetString(120);
      m_btnCancel.Text = NLS.GetString(116);
      columnHeader1.Text = NLS.GetString(483);
    }

    /// <summary>
    /// This throws when nothing is selected. It is meant to be read after the dialog has closed
    /// with OK, because both OK paths leave an item selected.
    /// </summary>
    public string SelectedUrl {
      get {
        return m_listView.SelectedItems[0].Text;
      }
    }

    private void m_btnOK_Click(object sender, System.EventArgs e) {
      // Typed text wins over a list selection: the error shows only when both are empty, and any
      // non-empty text goes through validation.
      if (m_listView.SelectedItems.Count == 0 && m_serviceName.Text.Length == 0) {
        MessageBox.Show(NLS.GetString(482), NLS.GetString(53), MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      } else if (m_serviceName.Text.Length > 0) {
        if (!m_serviceName.Text.ToLower().StartsWith("http://") &&
          !m_serviceName.Text.ToLower().StartsWith("https://")) {
          MessageBox.Show(NLS.GetString(481), NLS.GetString(53), MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        } else {
          ListViewItem item = new ListViewItem(new string[] { m_serviceName.Text });
          m_listView.Items.Add(item);
          // The list is written to the options before the dialog closes, so the new entry stays
          // stored even if the caller ignores the result.
          Write();
          // Clearing the other selections makes the new item SelectedItems[0], which is what
          // SelectedUrl returns.
          m_listView.SelectedItems.Clear();
          item.Selected = true;
        }
      }

      DialogResult = DialogResult.OK;
      Close();
    }

    /// <summary>
    /// The stored collection is rebuilt in list order from scratch, so additions and removals both
    /// end up stored.
    /// </summary>
    private void Write() {
      InvestigatorOptions.GetInstance().ReportServers.Clear();
      for (int i = 0; i < m_listView.Items.Count; i++) {
        InvestigatorOptions.GetInstance().ReportServers.Add(m_listView.Items[i].Text);
      }
    }
    private void m_btnCancel_Click(object sender, System.EventArgs e) {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    /// <summary>
    /// A double-click runs the same checks as OK. If the text box holds text, that text is used
    /// rather than the clicked item.
    /// </summary>
    private void m_listView_DoubleClick(object sender, EventArgs e) {
      m_btnOK_Click(null, EventArgs.Empty);
    }

    /// <summary>
    /// Only the first selected item is removed. The list then goes straight back to the options.
    /// </summary>
    private void m_deleteItem_Click(object sender, EventArgs e) {
      if (m_listView.SelectedItems.Count == 0) return;
      m_listView.SelectedItems[0].Remove();
      Write();
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.m_btnOK = new DevComponents.DotNetBar.ButtonX();
      this.m_listView = new DevComponents.DotNetBar.Controls.ListViewEx();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.m_contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.m_deleteItem = new System.Windows.Forms.ToolStripMenuItem();
      this.m_serviceName = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.label1 = new System.Windows.Forms.Label();
      this.m_btnCancel = new DevComponents.DotNetBar.ButtonX();
      this.m_contextMenuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_btnOK
      // 
      this.m_btnOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.m_btnOK.Location = new System.Drawing.Point(288, 217);
      this.m_btnOK.Name = "m_btnOK";
      this.m_btnOK.Size = new System.Drawing.Size(75, 23);
      this.m_btnOK.TabIndex = 0;
      this.m_btnOK.Text = "OK";
      this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
      // 
      // m_listView
      // 
      this.m_listView.Border.Class = "ListViewBorder";
      this.m_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
      this.m_listView.ContextMenuStrip = this.m_contextMenuStrip;
      this.m_listView.Location = new System.Drawing.Point(10, 63);
      this.m_listView.Name = "m_listView";
      this.m_listView.Size = new System.Drawing.Size(434, 148);
      this.m_listView.TabIndex = 1;
      this.m_listView.UseCompatibleStateImageBehavior = false;
      this.m_listView.View = System.Windows.Forms.View.Details;
      this.m_listView.DoubleClick += new System.EventHandler(this.m_listView_DoubleClick);
      // 
      // columnHeader1
      // 
      this.columnHeader1.Text = "Registered Report Servers";
      this.columnHeader1.Width = 434;
      // 
      // m_contextMenuStrip
      // 
      this.m_contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_deleteItem});
      this.m_contextMenuStrip.Name = "m_contextMenuStrip";
      this.m_contextMenuStrip.Size = new System.Drawing.Size(118, 26);
      // 
      // m_deleteItem
      // 
      this.m_deleteItem.Name = "m_deleteItem";
      this.m_deleteItem.Size = new System.Drawing.Size(117, 22);
      this.m_deleteItem.Text = "Remove";
      this.m_deleteItem.Click += new System.EventHandler(this.m_deleteItem_Click);
      // 
      // m_serviceName
      // 
      this.m_serviceName.Border.Class = "TextBoxBorder";
      this.m_serviceName.Location = new System.Drawing.Point(10, 32);
      this.m_serviceName.Name = "m_serviceName";
      this.m_serviceName.Size = new System.Drawing.Size(433, 20);
      this.m_serviceName.TabIndex = 2;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(11, 10);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(310, 13);
      this.label1.TabIndex = 3;
      this.label1.Text = "Enter a service below or select from the list of available services.";
      // 
      // m_btnCancel
      // 
      this.m_btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_btnCancel.Location = new System.Drawing.Point(369, 217);
      this.m_btnCancel.Name = "m_btnCancel";
      this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
      this.m_btnCancel.TabIndex = 4;
      this.m_btnCancel.Text = "Cancel";
      this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
      // 
      // ReportServiceDialog
      // 
      this.AcceptButton = this.m_btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.m_btnCancel;
      this.ClientSize = new System.Drawing.Size(456, 249);
      this.ControlBox = false;
      this.Controls.Add(this.m_btnCancel);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.m_serviceName);
      this.Controls.Add(this.m_listView);
      this.Controls.Add(this.m_btnOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "ReportServiceDialog";
      this.Text = "Report Service";
      this.TopMost = true;
      this.m_contextMenuStrip.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
