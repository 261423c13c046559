/*
 * Adds a test case source file to an existing C# or VB project. Execute handles two callers. Under
 * the Unite add-in's own GUID, the project comes from a ManagedProject in ContextParams or from
 * the startup project, and the settings come from TestCaseWizardDlg. From the standard Add Item
 * context, the name and project come from ContextParams and the model from the HARNESSLIBUSAGE
 * custom param. Both paths end in AddFile, which picks one of four templates, adds it through
 * AddTemplFileToProject and fills in its tags, and then DisplayFile opens it. A WizardException
 * ends with failure, and a box is shown only when its message is non-empty.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using Cyrarel.Licensing;
using Cyrarel.Unite.Common;

namespace Cyrarel.Unite.Wizards 
{
	/// <summary>
	///  Implementation of the IDTWizard interface
	/// </summary>
	public class TestCaseWizard : EnvDTE.IDTWizard
	{
		private EnvDTE.Project	m_CurrProject = null;
		private EnvDTE._DTE		m_DTE = null;
		/// <summary>
		/// Template base names; AddFile puts the language folder before them and the file extension
		/// after them.
		/// </summary>
		private const string cTemplFileDelegate = "uniteTsDelegation";
		private const string cTemplFileDelegateSamples = "uniteTsDelegationSamples";
		private const string cTemplFileInheritance = "uniteTsInheritance";
		private const string cTemplFileInhSamples = "uniteTsInheritanceSamples";

        /// <summary>
        /// Used when neither the dialog nor the project supplies a namespace.
        /// </summary>
        private const string cUniteDefaultNamespace = "Unite.Default";

		public TestCaseWizard()
		{
		}

		// Function returns an EnvDTE.Project object for the startup project
		private EnvDTE.Project GetStartupProject(EnvDTE._DTE app)
		{
			EnvDTE.Project currProj = null;

			try
			{
				// Only the first startup project is used; any failure, such as no startup project,
				// yields null instead of an exception.
				Array MyStartupProjectsList = (Array)app.Solution.SolutionBuild.StartupProjects;
				string currProjName = (string)MyStartupProjectsList.GetValue(0);
				currProj = app.Solution.Projects.Item(currProjName);
			}
			catch 
			{
			}
			return currProj;
		}

		// templFileName and newFileName should be just file names (without path specifications)
		private EnvDTE.ProjectItem AddTemplFileToProject(string templFileName, string newFileName)
		{
			// The new file goes into the folder that holds the project file.
			string projDir = m_CurrProject.FullName;
			projDir = Path.GetDirectoryName(projDir);
			FileInfo aFile = new FileInfo(projDir + "\\"+newFileName);

			// An existing file is deleted only when the user agrees; Cancel ends the wizard with a
			// WizardException.
			if (aFile.Exists)
			{
				DialogResult dlgRes = MessageBox.Show("The file(" + newFileName + ") is already existing in the project directory\r\nDo you want to delete the old one?", 
												 "Unite", 
												 MessageBoxButtons.OKCancel,
												 MessageBoxIcon.Warning);

				if (dlgRes == DialogResult.OK)
				{
					aFile.Delete();
				}
				else 
				{
					throw new WizardException("Operation was canceled! No test case was added.");
				}
			}

			return m_CurrProject.ProjectItems.AddFromTemplate(templFileName,newFileName);
		}

		private EnvDTE.ProjectItem AddFile(string NewItemName, string NamespaceName, bool useInheritance, bool generateSampleStmts) 
		{
			// Only an empty string is replaced; a null namespace passes through unchanged.
			if (NamespaceName == "") 
			{
				NamespaceName = cUniteDefaultNamespace;
			}
			
			EnvDTE.ProjectItem myItem = null;
			string fileExtension = null;
			string TemplDirName = null;
			// Any project kind other than VB or C# ends the wizard with an error.
			if (m_CurrProject.Kind == VSLangProj.PrjKind.prjKindVBProject) 
			{
				fileExtension = ".vb";
				TemplDirName = "VBNet";
			}
			else if (m_CurrProject.Kind == VSLangProj.PrjKind.prjKindCSharpProject)
			{
				fileExtension = ".cs";
				TemplDirName = "CSharp";
			}
			else {
				throw new WizardException("This is neither a C# or VB.NET unite project!");
			}

			// Example: "MyCase" becomes "MyCase.cs"; "MyCase.cs" stays as it is.
			if (!NewItemName.EndsWith(fileExtension)) 
			{
				NewItemName = NewItemName + fileExtension;
			}

			// calculate template file name
			string TemplFileName = UniteRegistryHLM.UniteTemplateDir + TemplDirName + "\\TestCase\\";
			if (useInheritance) 
			{
				if (generateSampleStmts) 
				{
					TemplFileName = TemplFileName + cTemplFileInhSamples + fileExtension;
				} 
				else 
				{
					TemplFileName = TemplFileName + cTemplFileInheritance + fileExtension;
				}
			}
			else 
			{
				if (generateSampleStmts)
				{
					TemplFileName = TemplFileName + cTemplFileDelegateSamples + fileExtension;
				}
				else 
				{
					TemplFileName = TemplFileName + cTemplFileDelegate + fileExtension;
				}
			}

			myItem = AddTemplFileToProject(TemplFileName, NewItemName);

			string filePath = myItem.get_FileNames(0);
			
			// replace tags
			ArrayList substitutionList = new ArrayList();
			// Drops the last three characters, which are the extension because both ".cs" and
			// ".vb" are three long. Example: "MyCase.vb" gives the tag value "MyCase".
			substitutionList.Add(new TParamValue("{{TCName}}", NewItemName.Substring(0, NewItemName.Length - 3)));
			substitutionList.Add(new TParamValue("{{TCNamespace}}", NamespaceName));
			substitutionList.Add(new TParamValue("{{TimeNow}}", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString()));
			FileTagReplacer.ReplaceTags(filePath, ref substitutionList);
			return myItem;
		}

        private void DisplayFile(EnvDTE.ProjectItem newItem)
        {
            // Failures to open the file are ignored, so the wizard still reports success once the
            // file has been added.
            try
            {
                EnvDTE.ItemOperations ItemOpns = m_DTE.ItemOperations;
                ItemOpns.OpenFile(newItem.get_FileNames(0), EnvDTE.Constants.vsViewKindAny);
            }
            catch 
            {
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
				// check license
				EvberaLicense lic = new EvberaLicense();
				// A refused license returns before any project or file is touched.
				if (!lic.UniteAllowedToStart(true))
				{
					return;
				}


                m_DTE = (EnvDTE._DTE)Application;
				
				// init test case variables, no matter how this wizard was called
				string tcName = "";
				// Defaults for the Add Item path: the namespace is replaced there by the project's
				// default, and samples are never generated on that path.
				string tcNamespace = cUniteDefaultNamespace;
				bool inheritanceModel = true;
				bool generateSampleStmts = false;
				
				// get all params 
				//   1) wizard called via add item (menu or context menu)
				//   2) wizard called via add test case in project explorer
				string strContextGUID;

				strContextGUID = (string) ContextParams[0];
			
				// Compared exactly as passed in; unlike the driver wizard, there is no
				// upper-casing first.
				if (strContextGUID == UniteExAddIn.UniteEnv.cTestCaseWizGuid)
				{
					// #1
					// get current project name via ManagedProject
					try 
					{
						if (ContextParams.Length >= 2) 
						{
							// A failed cast or missing entry lands in the catch below and falls
							// back to the startup project.
							UniteExAddIn.ManagedProject mngProj = (UniteExAddIn.ManagedProject)ContextParams[1];
							m_CurrProject = mngProj.GenericProject;
						}
					}
					catch (System.Exception) 
					{
						m_CurrProject = null;
					}

					if (m_CurrProject == null) 
					{
						m_CurrProject = GetStartupProject(m_DTE);
					}

					// No startup project was found either.
					if (m_CurrProject == null)
					{
						throw new WizardException("There is no valid project to add a test case!");
					}

					if (m_CurrProject.Kind == VSLangProj.PrjKind.prjKindCSharpProject 
						|| m_CurrProject.Kind == VSLangProj.PrjKind.prjKindVBProject) 
					{
						// start custom wizard     		
						bool isVBProj;
						// Only C# or VB projects reach here, so "not C#" means VB; the flag
						// selects the identifier rules the dialog checks names against.
						isVBProj = true;
						if (m_CurrProject.Kind == VSLangProj.PrjKind.prjKindCSharpProject)
						{
							isVBProj = false;
						}

						TestCaseWizardDlg tcDlg = new TestCaseWizardDlg(isVBProj);

						// start dialog
						string tmpNamespaceName = (string)m_CurrProject.Properties.Item("DefaultNamespace").Value;
						// An empty project default namespace is shown as the Unite default
						// instead, so the namespace box never starts empty.
						if (tmpNamespaceName == "") 
						{
							tmpNamespaceName = cUniteDefaultNamespace;
						}

						tcDlg.NamespaceName = tmpNamespaceName;
		
						DialogResult result = tcDlg.ShowDialog();
		
						if (result == DialogResult.OK) 
						{
							tcName = tcDlg.TestCaseName;
							inheritanceModel = tcDlg.InheritanceModel;
							generateSampleStmts = tcDlg.GenerateSampleStatements;

							// get propertey values
							tcNamespace = tcDlg.NamespaceName;

							tcDlg.Dispose();
						}
						else 
						{
							tcDlg.Dispose();
							// Cancel throws an empty message, so the wizard fails without showing
							// an error box.
							throw new WizardException("");
						}
					}
					else 
					{
						throw new WizardException("A test case must be added to a C# or VB.NET unite project!");
					}
				}
				else if (strContextGUID == EnvDTE.Constants.vsWizardAddItem)
				{
					// Any value other than exactly "INHERITANCE", including an empty string for a
					// missing param, selects delegation.
					if (ParamExtractor.Extract("HARNESSLIBUSAGE", ref CustomParams) != "INHERITANCE")
					{
						inheritanceModel = false;
					}

					// In the Add Item context, entry 4 is the item name typed by the user and
					// entry 2 is the ProjectItems collection it goes into.
					tcName = (string)ContextParams[4];
					EnvDTE.ProjectItems projectItems = (EnvDTE.ProjectItems)ContextParams[2];
					m_CurrProject = projectItems.ContainingProject;
					// This may be empty; AddFile then substitutes the Unite default.
					tcNamespace = (string)m_CurrProject.Properties.Item("DefaultNamespace").Value;
				}
				else 
				{
					throw new WizardException("There is no valid project to add a test case!");
				}

				// make all adds
				EnvDTE.ProjectItem myItem = AddFile(tcName, tcNamespace, inheritanceModel, generateSampleStmts);
			
				// display file
				if (myItem != null)
				{
					DisplayFile(myItem);
				}

				retval = EnvDTE.wizardResult.wizardResultSuccess;
			}
			// Quet handling (empty error message)
			catch(WizardException excp)
			{
				if (excp.Message.Length > 0)
				{
					UniteMsgBox.ShowErrorBox(null, "Test case wizard", excp.Message);
				}
				// Reached for every WizardException, including the silent ones with an empty
				// message.
				retval = EnvDTE.wizardResult.wizardResultFailure;
			}
		}

	}
}
