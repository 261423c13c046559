/*
 * Creates a new test driver project when Visual Studio runs this wizard for a new project. Execute
 * checks the context and the license, makes sure the target directory can be written, and shows
 * TestDriverWizardDlg. From the PROJECT_TYPE custom param and the chosen harness library usage it
 * picks a C# or VB template set. It then builds the project, copies in the driver source (and
 * optionally a sample test case), fills in their {{...}} tags through FileTagReplacer, adds
 * references, registers the driver's output file and saves a local config file. m_DTE is set at
 * the start of Execute, and the helper methods that read it only work after that.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Cyrarel.Licensing;
using Cyrarel.Unite.Common;

namespace Cyrarel.Unite.Wizards 
{
	/// <summary>
	/// Implementation of the IDTWizard interface
	/// </summary>
	public class TestDriverWizard : EnvDTE.IDTWizard
	{
		/// <summary>
		/// Assigned only in Execute; GetUniteAddIn, AddFromTemplate and ReplaceTagsInFile read it,
		/// so they must not run before Execute has set it.
		/// </summary>
		EnvDTE._DTE m_DTE = null;
		
		public UniteExAddIn.Connect GetUniteAddIn() 
		{
			UniteExAddIn.Connect aUniteAddIn = null;
			// Walks every add-in and keeps the last one whose lower-cased name equals "unite.net
			// add-in" and whose Object is loaded; returns null when none matches, and Execute
			// checks for that.
			foreach(EnvDTE.AddIn aAddIn in m_DTE.AddIns) 
			{
				if (aAddIn.Name.ToLower() == "unite.net add-in" && aAddIn.Object != null) 
				{
					aUniteAddIn = (UniteExAddIn.Connect)aAddIn.Object;
				}
			}
			return aUniteAddIn;
		}

		public EnvDTE.Project AddFromTemplate(string templFile, string destLoc, string projName, string projRootNamespace) 
		{
			EnvDTE.Project retProj;
			retProj = m_DTE.Solution.AddFromTemplate(templFile, destLoc, projName, false);
			// The template's own default namespace is overwritten here; for VB projects Execute
			// passes an empty string.
			retProj.Properties.Item("DefaultNamespace").Value = projRootNamespace;
			return retProj;
		}

		public void ReplaceTagsInFile(string fileName, EnvDTE.Project aProj, ref ArrayList substitutionList)
		{
			// Finds the item by its file name among the project's top-level items and takes its
			// first path on disk, so the file is rewritten in place.
			EnvDTE.ProjectItem aPrjItem = aProj.ProjectItems.Item(fileName);
			string filePath = aPrjItem.get_FileNames(0);
			FileTagReplacer.ReplaceTags(filePath, ref substitutionList);
		}

		/// <summary>
		/// Probes writability by creating the directory if needed and then a file named readtst.txt
		/// in it; any exception turns into a WizardException naming the directory.
		/// </summary>
		private void IsProjDirWritable(string projDir) 
		{
			bool projDirWritable = true;

			string aFileName = projDir;
			try
			{
				if (!Directory.Exists(projDir))
				{
					Directory.CreateDirectory(projDir);
				}
				if (!aFileName.EndsWith("\\"))
				{
					// Example: "C:\Proj" becomes "C:\Proj\" and then "C:\Proj\readtst.txt".
					aFileName = aFileName + "\\";
				}
				aFileName = aFileName + "readtst.txt";
				StreamWriter sw = File.CreateText(aFileName);
				sw.Close();
			}
			catch (System.Exception) 
			{
				projDirWritable = false;
			}
			// Runs outside the try so the probe file is removed whether or not the write check
			// succeeded.
			if (System.IO.File.Exists(aFileName))
			{
				System.IO.File.Delete(aFileName);
			}
			if (!projDirWritable) 
			{
				throw new WizardException("Project directory is not accessible (" + projDir + ")");
			}
		}

		/// <summary>
		///  Implements the Execute method of IDTWizard
		/// </summary>
		public void Execute(object Application, IntPtr hwndOwner, ref object[]
				ContextParams, ref object[] CustomParams, ref EnvDTE.wizardResult retval)
		{
			try
			{
                m_DTE = (EnvDTE._DTE)Application;

				string strContextGUID = (string)ContextParams[0];
				strContextGUID = strContextGUID.ToUpper();
				// Only a new-project call does any work; any other context skips project creation
				// and still reports success.
				if (strContextGUID == EnvDTE.Constants.vsWizardNewProject) 
				{
					// check license
					EvberaLicense lic = new EvberaLicense();
					if (!lic.UniteAllowedToStart(true))
					{
						return;
					}

					// For a new-project call these entries are the project name and the local
					// directory.
					string tdName = (string)ContextParams[1];				
					string projDir = (string)ContextParams[2];
					string projType = ParamExtractor.Extract("PROJECT_TYPE", ref CustomParams);

					// Checked before the dialog opens, so an unwritable directory ends the wizard
					// without asking the user anything.
					IsProjDirWritable(projDir);

					TestDriverWizardDlg tdDlg = new TestDriverWizardDlg();
				
					tdDlg.TestDriverName = tdName;

                    DialogResult result = tdDlg.ShowDialog();
					
		
					// read values from dialog and pass them to template project
					if (result == DialogResult.OK) 
					{
						string namespaceName = tdDlg.TestDriverNamespace;

						EnvDTE.Project aProj = null;

						// Read back because the user may have changed the pre-filled name; the
						// project, the driver file and the class all take this value.
						tdName = tdDlg.TestDriverName; // class name
						string tdPrefix = tdDlg.Prefix;

						ArrayList substitutionList = new ArrayList();
						// The same four tags are later replaced in both the driver file and the
						// sample test case; the time uses the current culture's short date and
						// time.
						substitutionList.Add(new TParamValue("{{TimeNow}}", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString()));
						substitutionList.Add(new TParamValue("{{TDName}}", tdName));
						substitutionList.Add(new TParamValue("{{TDPrefix}}", tdPrefix));
						substitutionList.Add(new TParamValue("{{TDNamespace}}", namespaceName));

						string templFile = null;
						string templTestDriverFile = null;
						string projExt = null;
						string langExt = null;
						string templLangDir = null;
						// Only "CSPROJ" and "VBPROJ" are accepted, compared case-sensitively; when
						// the custom param is missing, Extract returns an empty string and the
						// wizard ends here.
						if (projType == "CSPROJ") 
						{
							projExt = ".csproj";
							langExt = ".cs";
							templLangDir = "CSharp";
						}
						else if (projType == "VBPROJ") 
						{
							// The substitution list already holds the dialog's namespace, so this
							// only clears the project's DefaultNamespace; {{TDNamespace}} is still
							// replaced with the typed value.
							namespaceName = "";
							projExt = ".vbproj";
							langExt = ".vb";
							templLangDir = "VBNet";
						}
						else 
						{
							throw new WizardException("Unknown project type : " + projType);
						}
						switch (tdDlg.HarnessLibUsage) 
						{
							case TestDriverWizardDlg.THarnessLibUsage.cDelegation:
								// Example: for CSPROJ with delegation, the template path is the
								// template directory followed by
								// CSharp\TestDriver\TdDelegation\TdDelegation.csproj.
								templFile = UniteRegistryHLM.UniteTemplateDir + templLangDir + "\\TestDriver\\TdDelegation\\TdDelegation" + projExt;
								templTestDriverFile = UniteRegistryHLM.UniteTemplateDir + templLangDir + "\\TestDriver\\TdDelegation\\TestDriver" + langExt;
								break;
							case TestDriverWizardDlg.THarnessLibUsage.cInheritance:
								templFile = UniteRegistryHLM.UniteTemplateDir + templLangDir + "\\TestDriver\\TdInheritance\\TdInheritance" + projExt;
								templTestDriverFile = UniteRegistryHLM.UniteTemplateDir + templLangDir + "\\TestDriver\\TdInheritance\\TestDriver" + langExt;
								break;
						}
					
						aProj = AddFromTemplate(templFile, projDir, tdName, namespaceName);

						// add test driver file
						UniteProject myUniteProj = new UniteProject(aProj);
						// The copy is named after the driver, e.g. "Driver1.cs", and
						// ReplaceTagsInFile looks the item up by this same name, so the two names
						// must match.
						string projFile = tdName + langExt;
						myUniteProj.AddFileToProject(templTestDriverFile, projFile);
						ReplaceTagsInFile(projFile, aProj, ref substitutionList);

						// add references
						VSLangProj.VSProject aVSProj = (VSLangProj.VSProject)aProj.Object;
						aVSProj.References.Add("TestHarnessLibrary");
						aVSProj.References.Add("TestDriverAdapter");

						// add sample test case?
						if (tdDlg.SampleTestCase == true) 
						{
							string templSampleTestCaseFile = UniteRegistryHLM.UniteTemplateDir + templLangDir + "\\TestDriver\\SampleTestCase" + langExt;
							// AddFromFileCopy keeps the template's file name, which is why the
							// item is then looked up as "SampleTestCase" plus the extension.
							aProj.ProjectItems.AddFromFileCopy(templSampleTestCaseFile);
							ReplaceTagsInFile("SampleTestCase" + langExt, aProj, ref substitutionList);
						}

						// register new test driver
						if (aProj != null) 
						{
							// prepare param for registry update functions
							string tdId = tdPrefix + "." + tdName;

							string projPath = (string)aProj.Properties.Item("FullPath").Value;
							if (!projPath.EndsWith("\\")) 
							{
								projPath = projPath + "\\";
							}

							string outputFileName = (string)aProj.Properties.Item("OutputFileName").Value;

							// compose full path of dll, needed for registry update
							string outputPath = (string)aProj.ConfigurationManager.ActiveConfiguration.Properties.Item("OutputPath").Value;
							if (!outputPath.EndsWith("\\")) 
							{
								outputPath = outputPath + "\\";
							}
							// OutputPath is joined to the project path, so it is treated as
							// relative. Example: "C:\Proj\" + "bin\Debug\" + "Driver1.dll" gives
							// "C:\Proj\bin\Debug\Driver1.dll".
							string outputFile = projPath + outputPath + outputFileName;

							UniteExAddIn.UniteEnv.AddTdToRegistry(tdId, outputFile);

							// Init local registry values
							UniteConfigFile lclCfgFile = new UniteConfigFile();
							lclCfgFile.Init();
							lclCfgFile.SetLocalProp(tdId, tdName, projDir);
							// Example: projDir "C:\Proj" and name "Driver1" give
							// "C:\Proj\Driver1_UniteConfig.xml".
							string lclCfgFileName = projDir + "\\" + tdName + "_UniteConfig.xml";
							lclCfgFile.Save(lclCfgFileName);

							UniteExAddIn.Connect localUniteAddIn = GetUniteAddIn();
							// The add-in is told about the new driver only when it is loaded; the
							// registry entry has already been written either way.
							if (localUniteAddIn != null) 
							{
								localUniteAddIn.OnTestDriverAdded(tdId, outputFile);
							}
						}
					}
				}
				retval = EnvDTE.wizardResult.wizardResultSuccess;
			}	
			// Want to quite with no error message !
			catch(WizardException excp)
			{
				// An empty message ends the wizard quietly, with no warning box.
				if (excp.Message.Length > 0)
				{
					UniteMsgBox.ShowWarningBox(null, "Test driver wizard", excp.Message);
				}
				retval = EnvDTE.wizardResult.wizardResultFailure;
			}
		}
	}
}
