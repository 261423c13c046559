using Microsoft.Win32;

namespace Cyrarel.Unite.Common
{
	/// <summary>
	/// Reads Visual Studio's product folders for a DTE version such as "7.10", which Visual
	/// Studio keeps under the key "7.1".
	/// </summary>
	public class Vc7Registry
	{
		public static string CSharpProductDir(string version)
		{
			return ProductDir(version, "VC#");
		}

		public static string VBNetProductDir(string version)
		{
			return ProductDir(version, "VB");
		}

		private static string ProductDir(string version, string product)
		{
			string keyVersion = version.Substring(0, version.IndexOf('.') + 2);
			RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\" + keyVersion + @"\Setup\" + product);
			if (key == null)
			{
				return null;
			}
			string dir = (string)key.GetValue("ProductDir");
			key.Close();
			return dir;
		}
	}
}
