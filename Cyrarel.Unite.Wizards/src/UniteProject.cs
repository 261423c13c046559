using System.IO;
using System.Windows.Forms;

namespace Cyrarel.Unite.Wizards 
{
	/// <summary>
	/// Adds files to a project.
	/// </summary>
	public class UniteProject
	{
		private	EnvDTE.Project	m_proj = null;

		public UniteProject(EnvDTE.Project proj)
		{
			m_proj = proj;
		}

		/// <summary>
		/// File.Copy throws when the target already exists, so an existing file is never
		/// overwritten here.
		/// </summary>
		public EnvDTE.ProjectItem AddFileToProject(string srcFileName, string projFile)
		{
			// get directory of project file 
			string aDirName = Path.GetDirectoryName(m_proj.FullName);			

			string aFileName = aDirName + Path.DirectorySeparatorChar + projFile;

			// copy file to project directory
			File.Copy(srcFileName, aFileName);

			// add file to project file
			return m_proj.ProjectItems.AddFromFile(aFileName);
		}
	}
}
