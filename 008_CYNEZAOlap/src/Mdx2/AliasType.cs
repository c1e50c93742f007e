using System;

namespace CYNEZA.Olap.Mdx2
{
	/// <summary>
	/// Automatic aliases are rebuilt from each cell set; Manual ones are added by the caller and
	/// survive the rebuild.
	/// </summary>
	public enum AliasType
	{
		Automatic,
		Manual
	}
}
