using Microsoft.Win32;

namespace Cyrarel.Unite.Common
{
	/// <summary>
	/// The user's Unite.NET settings, kept under HKEY_CURRENT_USER\SOFTWARE\Cyrarel\Unite.NET.
	/// </summary>
	public class UniteRegistryHCU
	{
		/// <summary>
		/// Whether the chosen test case is executed as soon as it is chosen.
		/// </summary>
		public static bool ExecImmediatly
		{
			get
			{
				RegistryKey key = Registry.CurrentUser.CreateSubKey(UniteRegistryHLM.cUniteKey);
				bool value = (int)key.GetValue("ExecImmediatly", 0) != 0;
				key.Close();
				return value;
			}
			set
			{
				RegistryKey key = Registry.CurrentUser.CreateSubKey(UniteRegistryHLM.cUniteKey);
				key.SetValue("ExecImmediatly", value ? 1 : 0);
				key.Close();
			}
		}

		public static void CreateDefaultRegistry()
		{
			ExecImmediatly = ExecImmediatly;
		}
	}
}
