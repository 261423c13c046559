/*
 * Lets the user choose a test case for a managed project, saves that choice in the project's
 * config file, and runs it under the IDE debugger. ChooseQTC reads the current test case from the
 * config file when there is one and shows the selection dialog. On OK it writes the chosen driver,
 * test case, project name and folder back, and it can execute the test case straight away.
 * ExecuteQTC(ManagedProject) goes through ChooseQTC first when no test case is set yet, then
 * passes the config file name to ExecuteQTC(string). That overload sets up the startup project and
 * starts debugging through the Vc7Env instance created in the constructor.
 */
using System;

using Cyrarel.Unite.Common;
using EnvDTE;

namespace UniteExAddIn
{
	public class UniteEnv
	{
		private Vc7Env m_Vc7Env = null;

		public UniteEnv(_DTE aDTE)
		{
			m_Vc7Env = new Vc7Env(aDTE);
		}

		public const string cTestCaseWizGuid = "B2E62A98-99F1-4571-A6CF-5E01438C02CC";
		public const string cTraceOutputDir = @"c:\temp\uniteTrace";
		public const string cTransientProj = "Unite Project";
		public const string cTccEx = "tccex.exe";

		/// <summary>
		/// Load runs before AddTestDriver, so the new driver goes in after the registry's current
		/// content has been read.
		/// </summary>
		public static void AddTdToRegistry(string TdId, string TdAssemblyPath)
		{
			Cyrarel.Unite.Internal.TestDriverRegistry tdReg = new Cyrarel.Unite.Internal.TestDriverRegistry();
			tdReg.Load();
			tdReg.AddTestDriver(TdId, TdAssemblyPath);
		}

		public bool ChooseQTC(ManagedProject currTdProj)
		{
			bool retVal = true;
			UniteConfigFile currConfFile = new UniteConfigFile();
			QualifiedTestCase currQTC = null;
	
			if (currTdProj.UniteConfigFileAvailable)
			{
				currConfFile.Load(currTdProj.UniteConfigFileName);
				currQTC = currConfFile.CurrentQtc;
			}

			// currQTC is still null when the project has no config file, so the dialog is then
			// given null.
			TestDriverTreeDlg dlg = new TestDriverTreeDlg(currQTC);
			if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// persist current settings in local unite config file 
				QualifiedTestCase retQTC = dlg.CurrQTC;

				if (!currTdProj.UniteConfigFileAvailable)
				{
					// Don't create a Unite Project
					currConfFile.Init();
				}
				else 
				{
					currConfFile.Init();
				}
				
				currConfFile.SetLocalProp(retQTC.TestDriverId,  retQTC.TestCaseName, currTdProj.GenericProject.Name, currTdProj.ProjectFolder);
				
				currConfFile.Save(currTdProj.UniteConfigFileName);

				if (dlg.ExecImmediatly)
					ExecuteQTC(currTdProj.UniteConfigFileName);
			}
			else
				retVal = false;

			// Runs after both OK and cancel, so the dialog is disposed in either case.
			dlg.Dispose();
			return retVal;
		}

		public void ExecuteQTC(ManagedProject currTdProj)
		{
			bool ret = true;

			// With no test case chosen yet the dialog is shown first; a cancel stops execution,
			// and so does an immediate execution, which the dialog has already started.
			if (!currTdProj.TestCaseSet)
			{
				ret = ChooseQTC(currTdProj) && !UniteRegistryHCU.ExecImmediatly;
			}

			if (ret)
			{
				if (currTdProj.UniteConfigFileAvailable)
				{
					ExecuteQTC(currTdProj.UniteConfigFileName);
				}
				else
				{
					UniteMsgBox.ShowWarningBox(null, "Invalid config file", "There is a problem with the unite config file: \r\n" + currTdProj.UniteConfigFileName);
				}
			}
		}

		public void ExecuteQTC(string uniteConfigFileName)
		{
			if (!System.IO.Directory.Exists(cTraceOutputDir))
				System.IO.Directory.CreateDirectory(cTraceOutputDir);

			// The two parts are joined as plain strings, so UniteToolsDir must end with a path
			// separator.
			string cmdPath = UniteRegistryHLM.UniteToolsDir + cTccEx;

			// Only a missing quote is added, so a path with spaces reaches the program as one
			// argument. For example, C:\a b\x.cfg becomes "C:\a b\x.cfg", and a name that is
			// already quoted stays as it is.
			if (!uniteConfigFileName.StartsWith("\""))
				uniteConfigFileName = "\"" + uniteConfigFileName;

			if (!uniteConfigFileName.EndsWith("\""))
				uniteConfigFileName += "\"";

			// This must come before StartDebugger, which launches whatever startup options the
			// project has at that point.
			m_Vc7Env.SetStartupOptions(cmdPath, uniteConfigFileName);

			m_Vc7Env.StartDebugger();
		}
	}
}
