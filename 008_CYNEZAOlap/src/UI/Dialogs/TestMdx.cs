namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// Edits the MDX that overrides the generated query: the editable ShowMdxDialog.
	/// </summary>
	internal class TestMdx : ShowMdxDialog
	{
		public TestMdx() : base(true)
		{
		}
	}
}
