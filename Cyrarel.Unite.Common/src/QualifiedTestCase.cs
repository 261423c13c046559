namespace Cyrarel.Unite.Common
{
	/// <summary>
	/// A test case named by its test driver's id and its class name.
	/// </summary>
	public class QualifiedTestCase
	{
		private string m_TestDriverId = "";
		private string m_TestCaseName = "";

		public QualifiedTestCase()
		{
		}

		public QualifiedTestCase(string testDriverId, string testCaseName)
		{
			Set(testDriverId, testCaseName);
		}

		public void Set(string testDriverId, string testCaseName)
		{
			m_TestDriverId = testDriverId;
			m_TestCaseName = testCaseName;
		}

		public string TestDriverId
		{
			get { return m_TestDriverId; }
		}

		public string TestCaseName
		{
			get { return m_TestCaseName; }
		}
	}
}
