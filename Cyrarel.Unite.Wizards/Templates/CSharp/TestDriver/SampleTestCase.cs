// SampleTestCase: created by the Unite.NET test driver wizard on {{TimeNow}}.
using System;
using Cyrarel.Unite;

namespace {{TDNamespace}}
{
	[TestCase]
	public class SampleTestCase : TestContext
	{
		private {{TDName}} m_Driver;

		[InitStep]
		public void Init()
		{
			m_Driver = ({{TDName}})TestDriver;
		}

		[BodyStep("Evaluate a value")]
		public void Evaluate()
		{
			EvalEQ(m_Driver.GetType().Name, "{{TDName}}", "The test driver is {{TDName}}");
		}

		[CleanupStep]
		public void Cleanup()
		{
			m_Driver = null;
		}
	}
}
