using System;
using System.Drawing;
using System.Windows.Forms;

namespace CYNEZA.FormControls.Example
{
	/// <summary>
	/// A caller's part for the controls of CYNEZAFormControls.dll: one form with a NumericTextBox
	/// (its NumberValue printed on Enter), a PasteBox, a TreeCombo of a few nodes (its value
	/// printed when it changes), and a ViewDockPanel with its splitter holding a PropertyPanel
	/// that shows the NumericTextBox; the panel's close cross removes it.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();

			Form form = new Form();
			form.Text = "Form controls example";
			form.Size = new Size(760, 420);

			Panel controls = new Panel();
			controls.Dock = DockStyle.Fill;
			AddLabel(controls, "NumericTextBox (Enter prints NumberValue):", 12);
			NumericTextBox number = new NumericTextBox();
			number.SetBounds(12, 32, 160, 22);
			number.DecimalPlaces = 2;
			number.KeyDown += delegate(object sender, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Return)
					Console.WriteLine("NumberValue: " + number.NumberValue);
			};
			controls.Controls.Add(number);

			AddLabel(controls, "PasteBox (Ctrl+C, Ctrl+X, Ctrl+V):", 66);
			PasteBox paste = new PasteBox();
			paste.Multiline = true;
			paste.SetBounds(12, 86, 300, 80);
			controls.Controls.Add(paste);

			AddLabel(controls, "TreeCombo (a change prints its value):", 178);
			TreeCombo tree = new TreeCombo();
			tree.SetBounds(12, 198, 220, 20);
			tree.TreeHeight = 130;
			TreeNode regions = tree.TreeView.Nodes.Add("Regions");
			regions.Nodes.Add("North");
			regions.Nodes.Add("South");
			regions.Nodes.Add("West");
			TreeNode quarters = tree.TreeView.Nodes.Add("Quarters");
			quarters.Nodes.Add("Q1");
			quarters.Nodes.Add("Q2");
			tree.Change += delegate
			{
				Console.WriteLine("TreeCombo value: " + (tree.Value == null ? "(none)" : tree.Value.FullPath));
			};
			controls.Controls.Add(tree);

			// The dock panel shows while it holds a control, and its splitter with it.
			ViewDockPanel dock = new ViewDockPanel();
			dock.Dock = DockStyle.Right;
			dock.Width = 280;
			Splitter splitter = new Splitter();
			splitter.Dock = DockStyle.Right;
			dock.Splitter = splitter;
			PropertyPanel properties = new PropertyPanel();
			properties.BannerText = "Properties of the NumericTextBox";
			properties.PropertyGrid.SelectedObject = number;
			properties.ViewBar.Exit += delegate
			{
				dock.Controls.Remove(properties);
				Console.WriteLine("PropertyPanel closed");
			};
			dock.Controls.Add(properties);

			form.Controls.Add(controls);
			form.Controls.Add(splitter);
			form.Controls.Add(dock);
			Application.Run(form);
		}

		static void AddLabel(Control parent, string text, int top)
		{
			Label label = new Label();
			label.Text = text;
			label.AutoSize = true;
			label.Location = new Point(12, top);
			parent.Controls.Add(label);
		}
	}
}
