using System;
using System.IO;
using Microsoft.Win32;

namespace Cyrarel.Unite.Common
{
	/// <summary>
	/// Unite.NET's folders and files, kept under HKEY_LOCAL_MACHINE\SOFTWARE\Cyrarel\Unite.NET.
	/// A value that is not set there defaults to the install folder, the folder of this assembly.
	/// Folder names end with a directory separator.
	/// </summary>
	public class UniteRegistryHLM
	{
		public const string cUniteKey = @"SOFTWARE\Cyrarel\Unite.NET";

		public static string UniteRootDir
		{
			get { return GetValue("RootDir", InstallDir); }
		}

		public static string UniteTemplateDir
		{
			get { return GetValue("TemplateDir", UniteRootDir + "Templates" + Path.DirectorySeparatorChar); }
		}

		public static string UniteToolsDir
		{
			get { return GetValue("ToolsDir", UniteRootDir); }
		}

		public static string UniteGlobalPropFile
		{
			get { return GetValue("GlobalPropFile", UniteRootDir + "GlobalProperties.xml"); }
		}

		public static string UniteTdDriverRegistryFile
		{
			get { return GetValue("TdDriverRegistryFile", UniteRootDir + "TestDriverRegistry.xml"); }
		}

		/// <summary>
		/// Writes the default of every value that is not set yet; values already set stay.
		/// </summary>
		public static void CreateDefaultRegistry()
		{
			string[] names = new string[] {"RootDir", "TemplateDir", "ToolsDir", "GlobalPropFile", "TdDriverRegistryFile"};
			string[] values = new string[] {UniteRootDir, UniteTemplateDir, UniteToolsDir, UniteGlobalPropFile, UniteTdDriverRegistryFile};
			RegistryKey key = Registry.LocalMachine.CreateSubKey(cUniteKey);
			for (int i = 0; i < names.Length; i++)
			{
				if (key.GetValue(names[i]) == null)
				{
					key.SetValue(names[i], values[i]);
				}
			}
			key.Close();
		}

		private static string InstallDir
		{
			// CodeBase, not Location, so that a shadow copy still names the install folder.
			get { return Path.GetDirectoryName(new Uri(typeof(UniteRegistryHLM).Assembly.CodeBase).LocalPath) + Path.DirectorySeparatorChar; }
		}

		private static string GetValue(string name, string defaultValue)
		{
			RegistryKey key = Registry.LocalMachine.OpenSubKey(cUniteKey);
			if (key == null)
			{
				return defaultValue;
			}
			string value = (string)key.GetValue(name, defaultValue);
			key.Close();
			return value;
		}
	}
}
