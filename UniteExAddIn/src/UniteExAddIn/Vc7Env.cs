/*
 * Wraps the IDE automation object to find managed class-library projects, write to an output pane,
 * and control debugging and wizards. SelectedProject and StartupProject return a ManagedProject
 * only for C# or VB.NET projects whose OutputType is library. They return null otherwise, and also
 * when any automation call throws. SetStartupOptions writes the start program, start action and
 * arguments into the startup project's active configuration. StartDebugger then launches that
 * configuration, but only from design mode. StartTcWizard chooses a .vsz file under the product
 * directory for the IDE version read at construction.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using EnvDTE;
using VSLangProj;
using Cyrarel.Unite.Common;

namespace UniteExAddIn
{
	public class Vc7Env
	{
		private const string VSProjectKindCSharp = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
		private const string VSProjectKindVBNet = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}";

		private _DTE m_DTE = null;
		/// <summary>
		/// Read once in the constructor; StartTcWizard uses it to look up the product directories.
		/// </summary>
		private string m_DteVersion = null;

		public Vc7Env(_DTE app)
		{
			m_DTE = app;
			m_DteVersion = m_DTE.Version;
		}

		public ManagedProject SelectedProject
		{
			get
			{
				ManagedProject currSelProj = null;

				try
				{
					// The first selected item that qualifies wins, and the break stops the loop so
					// later items are ignored.
					foreach (SelectedItem aSelItem in m_DTE.SelectedItems)
					{
						if (aSelItem.Project != null )
						{
							if (aSelItem.Project.Kind == VSProjectKindCSharp || aSelItem.Project.Kind == VSProjectKindVBNet) 
							{
								if ((prjOutputType)aSelItem.Project.Properties.Item("OutputType").Value == prjOutputType.prjOutputTypeLibrary)
								{
									currSelProj = new ManagedProject(aSelItem.Project, false);
									break;
								}
							}
						}
					}
				}
				catch (Exception)
				{
					currSelProj = null;
				}
				return currSelProj;
			}
		}

		// Debugging session 
		public ManagedProject StartupProject
		{
			get
			{
				ManagedProject aManProj = null;

				try
				{
					// Only the first startup project is checked. An empty array makes GetValue(0)
					// throw, and the catch turns that into null.
					Array ar = (Array)m_DTE.Solution.SolutionBuild.StartupProjects;
					string strName = (string)ar.GetValue(0);
					
					Project aProj = m_DTE.Solution.Projects.Item(strName);
					
					if (aProj.Kind == VSProjectKindCSharp || aProj.Kind == VSProjectKindVBNet) 
					{
						if ((prjOutputType)aProj.Properties.Item("OutputType").Value == prjOutputType.prjOutputTypeLibrary)
						{
							aManProj = new ManagedProject(aProj, true);
						}
					}
				}
				catch (Exception)
				{
					aManProj = null;
				}
				return aManProj;
			}
		}

		public void AddToEvberaOutputWnd(string outTxt)
		{
			Window aWin = m_DTE.Windows.Item(EnvDTE.Constants.vsWindowKindOutput);
			OutputWindow win = (OutputWindow)aWin.Object;
			OutputWindowPane evberaOutWnd = null;
			
			try 
			{				
				// Item throws when no pane of this name exists yet. The exception is swallowed so
				// the pane gets created below, and later calls reuse it.
				evberaOutWnd = win.OutputWindowPanes.Item("Cyrarel");
			}
			catch (Exception) 
			{
			}

			if (evberaOutWnd == null) 
			{
				evberaOutWnd = win.OutputWindowPanes.Add("Cyrarel");
			}
			
			evberaOutWnd.OutputString(outTxt);
		}

		public void StartDebugger()
		{
			// Debugging is started only from design mode; in run or break mode the user gets a
			// warning instead.
			if (m_DTE.Debugger.CurrentMode == dbgDebugMode.dbgDesignMode)
			{
				m_DTE.Debugger.Go(true);
			}
			else
			{
				UniteMsgBox.ShowWarningBox(null, "Debugger", "The debugger is already running");
			}
		}

		public void SetStartupOptions(string Program, string ProgArgs)
		{
			// Precondition: the startup project must be a C# or VB.NET class library, because
			// StartupProject yields null for anything else.
			Project p = this.StartupProject.GenericProject;

			Configuration ac = p.ConfigurationManager.ActiveConfiguration;

			ac.Properties.Item("StartProgram").Value = Program;
			// Setting StartAction to program makes the debugger launch StartProgram with
			// StartArguments instead of the project's own output.
			ac.Properties.Item("StartAction").Value = prjStartAction.prjStartActionProgram;
			ac.Properties.Item("StartArguments").Value = ProgArgs;
		}

		public void StartTcWizard(ManagedProject proj)
		{
			// The wizard receives the test case wizard GUID and the project as its context
			// parameters.
			object[] contextParams = new object[2];
			contextParams[0] = UniteEnv.cTestCaseWizGuid;
			contextParams[1] = proj;
			string sWizPath = null;
			
			switch (proj.ProjectType)
			{
				case ManagedProject.TProjectType.cProjCSharp:
					sWizPath = Vc7Registry.CSharpProductDir(m_DteVersion) + @"CSharpProjectItems\CSharpUniteDelegation.vsz";
					break;
				case ManagedProject.TProjectType.cProjVBNet:
					sWizPath = Vc7Registry.VBNetProductDir(m_DteVersion) + @"VBProjectItems\VB7UniteDelegation.vsz";
					break;
			}
			
			m_DTE.LaunchWizard(sWizPath, ref contextParams);
		}
	}
}
