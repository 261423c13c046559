using System.Xml;

namespace Cyrarel.Unite.Common
{
	/// <summary>
	/// A project's &lt;project&gt;_UniteConfig.xml: the project, its test driver and the test case
	/// to execute.
	/// &lt;UniteConfig&gt;&lt;Project Name="..." Folder="..."/&gt;&lt;TestDriver Id="..."&gt;&lt;TestCase Name="..."/&gt;&lt;/TestDriver&gt;&lt;/UniteConfig&gt;
	/// </summary>
	public class UniteConfigFile
	{
		private XmlDocument m_Doc;

		public UniteConfigFile()
		{
			Init();
		}

		/// <summary>
		/// Empties the configuration.
		/// </summary>
		public void Init()
		{
			m_Doc = new XmlDocument();
			m_Doc.AppendChild(m_Doc.CreateElement("UniteConfig"));
		}

		public void Load(string file)
		{
			m_Doc = new XmlDocument();
			m_Doc.XmlResolver = null;
			m_Doc.Load(file);
		}

		public void Save(string file)
		{
			m_Doc.Save(file);
		}

		/// <summary>
		/// Sets the project and its test driver, with no test case chosen yet.
		/// </summary>
		public void SetLocalProp(string testDriverId, string projectName, string projectFolder)
		{
			Init();
			XmlElement project = m_Doc.CreateElement("Project");
			project.SetAttribute("Name", projectName);
			project.SetAttribute("Folder", projectFolder);
			m_Doc.DocumentElement.AppendChild(project);
			XmlElement testDriver = m_Doc.CreateElement("TestDriver");
			testDriver.SetAttribute("Id", testDriverId);
			m_Doc.DocumentElement.AppendChild(testDriver);
		}

		public void SetLocalProp(string testDriverId, string testCaseName, string projectName, string projectFolder)
		{
			SetLocalProp(testDriverId, projectName, projectFolder);
			XmlElement testCase = m_Doc.CreateElement("TestCase");
			testCase.SetAttribute("Name", testCaseName);
			m_Doc.DocumentElement["TestDriver"].AppendChild(testCase);
		}

		public QualifiedTestCase CurrentQtc
		{
			get { return GetFirstTestCase(); }
		}

		/// <summary>
		/// Null while no test case is set.
		/// </summary>
		public QualifiedTestCase GetFirstTestCase()
		{
			XmlElement testCase = (XmlElement)m_Doc.SelectSingleNode("/UniteConfig/TestDriver/TestCase");
			if (testCase == null)
			{
				return null;
			}
			return new QualifiedTestCase(((XmlElement)testCase.ParentNode).GetAttribute("Id"), testCase.GetAttribute("Name"));
		}
	}
}
