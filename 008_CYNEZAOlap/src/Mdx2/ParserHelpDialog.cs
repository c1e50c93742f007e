using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CYNEZA.Olap.UI;

namespace CYNEZA.Olap.Mdx2
{
	/// <summary>
	/// Lists the functions the parser knows (F1 in the editor): each library of the function
	/// specifications, its functions and their prototypes, with the description where one is given.
	/// </summary>
	internal class ParserHelpDialog : Form
	{
		private TreeView m_functions;

		internal ParserHelpDialog()
		{
			m_functions = new TreeView();
			m_functions.Dock = DockStyle.Fill;
			this.Controls.Add(m_functions);
			this.Text = "MDX Functions";
			this.Size = new Size(520, 480);
			this.StartPosition = FormStartPosition.CenterParent;

			MdxParser parser = new MdxParser(InvestigatorOptions.GetInstance().FunctionSpecificationsPath);
			foreach (KeyValuePair<string, SortedList<string, FunctionSpecification>> library in parser.FunctionLibraries)
			{
				TreeNode libraryNode = m_functions.Nodes.Add(library.Key);
				foreach (FunctionSpecification specification in library.Value.Values)
				{
					if (!specification.Visible)
						continue;
					TreeNode functionNode = libraryNode.Nodes.Add(specification.Name);
					functionNode.ToolTipText = specification.Description;
					for (int i = 0; i < specification.Prototypes.Length; i++)
					{
						functionNode.Nodes.Add(specification.Prototypes[i].ToString());
					}
				}
			}
			m_functions.ShowNodeToolTips = true;
		}
	}
}
