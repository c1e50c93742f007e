// Stand-in for the OLE DB Data Links COM library (MSDASC): PromptNew and PromptEdit show a plain dialog
// in which the connection string is typed or edited (no COM, no provider pages).
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace MSDASC
{
   public class DataLinks
   {
      /// <summary>Edits the ConnectionString of the given connection object; true when the user pressed OK.</summary>
      public bool PromptEdit(ref object ppADOConnection)
      {
         PropertyInfo p = ppADOConnection == null ? null : ppADOConnection.GetType().GetProperty("ConnectionString");
         if (p == null) throw new ArgumentException("The object is not a connection.");
         string connectionString = Prompt((string) p.GetValue(ppADOConnection, null));
         if (connectionString == null) return false;
         p.SetValue(ppADOConnection, connectionString, null);
         return true;
      }

      /// <summary>Asks for a new connection string; the string, or null when the user cancelled.</summary>
      public object PromptNew()
      {
         return Prompt("");
      }

      private static string Prompt(string connectionString)
      {
         using (Form form = new Form())
         {
            form.Text = "Data Link Properties";
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = form.MaximizeBox = false;
            form.ClientSize = new Size(420, 130);
            Label label = new Label { Text = "Connection string:", Location = new Point(10, 10), AutoSize = true };
            TextBox text = new TextBox { Text = connectionString ?? "", Location = new Point(10, 30), Size = new Size(400, 50), Multiline = true };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(254, 95) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(335, 95) };
            form.Controls.AddRange(new Control[] { label, text, ok, cancel });
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            return form.ShowDialog() == DialogResult.OK ? text.Text : null;
         }
      }
   }

   public class DataLinksClass : DataLinks
   {
   }
}
