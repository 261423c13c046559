/*
 * Serializable metadata for a test driver assembly, built by loading the assembly and scanning its
 * concrete types that implement Cyrarel.Unite.ITest. A type carrying exactly one
 * TestDriverAttribute becomes the driver class and supplies the driver ID; others with exactly one
 * TestCaseAttribute become test cases, recorded by full type name. Callers query the names, check
 * one, or get them as a COM string enumerator.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using System.Text;

namespace Cyrarel.Unite.Internal
{
	/// <summary>
	/// Summary description for TestDriverInfo.
	/// </summary>
	[Serializable]
	public class TestDriverInfo : ITestDriverInfo
	{
		protected UCOMIEnumString m_TestCaseNameColl = null;

		/// <summary>
		/// Start empty rather than null so lookups work even when no test case is found.
		/// </summary>
		protected string[] m_TestCaseNames = new string[0];
		protected string m_TestDriverClass = string.Empty;
		protected string m_TestDriverID = string.Empty;

		//**********
		public TestDriverInfo(AssemblyName TestDriverAssemblyName) {
			// The assembly is loaded into whichever domain runs this constructor.
			Assembly testDriverAssembly = Assembly.Load(TestDriverAssemblyName);
			//Identify entry point for Test Driver
			LoadTypes(testDriverAssembly);
		}

		public string[] TestCaseNames {
			get { return m_TestCaseNames; }
		}

		//**********
		public string TestDriverClass 
		{
			get { return this.m_TestDriverClass; }
		}

		//**********
		public string TestDriverID 
		{
			get { return this.m_TestDriverID; }
		}

		//**********
		public bool TestCaseExists(string TestCaseName) {
			for (int i=0; i < m_TestCaseNames.Length; i++) {
				// Exact, case-sensitive comparison of full type names.
				if (m_TestCaseNames[i] == TestCaseName) {
					return true;
				}
			}
			return false;
		}

		//**********
		public  UCOMIEnumString TestCaseNameCollection {
			get 
			{
				StringBuilder strBuf = new System.Text.StringBuilder();
				// The enumerator is built once and cached; later calls return the same object even
				// though the builder is created each time.
				if (m_TestCaseNameColl == null) 
				{
					CUCOMIEnumStringImpl enumStrings = new CUCOMIEnumStringImpl();
					for (int i=0; i < this.m_TestCaseNames.Length; i++) {
						strBuf.Append(this.m_TestCaseNames[i]);
						strBuf.Append(" ");
					}
					enumStrings.InitStrings(strBuf.ToString(), " ");
					m_TestCaseNameColl = enumStrings;
				}
				return m_TestCaseNameColl;
			}
		}

		#region Private Methods
		//**********
		protected void LoadTypes(Assembly TestDriverAssembly) {
			System.Collections.Specialized.StringCollection testCaseNames = new System.Collections.Specialized.StringCollection();
			try {
				Type[] types = TestDriverAssembly.GetTypes();
				foreach (Type t in types) {
					//If type contains Cyrarel.Unite.ITest interface
					if ((t.GetInterface("Cyrarel.Unite.ITest") != null) && (t.IsAbstract == false)){
						//Identify entry point for Test Driver
						TestDriverAttribute[] tdInfo = (TestDriverAttribute[]) t.GetCustomAttributes(typeof(TestDriverAttribute), false);
						// If several types carry the attribute, the last one scanned wins; a type
						// with both attributes counts only as the driver.
						if (1 == tdInfo.Length) {
							//Store TestDriver class name
							m_TestDriverClass = t.FullName;
							m_TestDriverID = tdInfo[0].TestDriverID;
						}
						else {
							//Identify TestCase classes for Test Driver
							TestCaseAttribute[] tcInfo = (TestCaseAttribute[])t.GetCustomAttributes(typeof(TestCaseAttribute), false);
							// Types with neither attribute are ignored.
							if (1 == tcInfo.Length) {
								//Store TestCase class name
								testCaseNames.Add(t.FullName);
							}
						}
					}
				}
				// The array is replaced only after the scan completes.
				m_TestCaseNames = new string[testCaseNames.Count];
				testCaseNames.CopyTo(m_TestCaseNames, 0);
			}
			catch (System.Exception) {
				// Any failure, such as a dependent assembly that cannot be resolved by GetTypes,
				// is turned into a single "not found" UniteException.
				throw new UniteException(TEnumUniteHRDef.UNITE_E_TD_NOTFOUND, "The test driver meta information cannot be loaded. Make sure all dependent assemblies exist.");
			}
		}
		#endregion
    }
}
