using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using CYNEZA.Olap;
using Microsoft.Win32;
using Xunit;

namespace CYNEZA.Tests.Olap
{
	public class PluginTests
	{
		/// <summary>
		/// A plug-in assembly listed under the Plugins subkey of the Investigator's registry key
		/// (here the plug-in example's) is loaded when the plug-in list is first read.
		/// </summary>
		[Fact]
		public void PluginListedInTheRegistryLoads()
		{
			// A key of its own, as runs in other checkouts share the user's registry.
			string root = "Software\\CYNEZA Tests " + Guid.NewGuid().ToString("N");
			string location = root + "\\Investigator";
			string path = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "PluginExample.exe"));
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(location + "\\Plugins"))
			{
				key.SetValue("Example", path);
			}
			try
			{
				Investigator.RegistryKeyLocation = location;
				IEnumerable plugins = (IEnumerable)typeof(Investigator).GetProperty("Plugins", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null, null);
				Assert.Contains(plugins.Cast<object>(), p => p.GetType().Name == "ExamplePlugin");
			}
			finally
			{
				Registry.CurrentUser.DeleteSubKeyTree(root);
			}
		}
	}
}
