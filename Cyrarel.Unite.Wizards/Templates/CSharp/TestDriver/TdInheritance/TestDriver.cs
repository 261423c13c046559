// {{TDName}}: created by the Unite.NET test driver wizard on {{TimeNow}}.
using System;
using Cyrarel.Unite;

namespace {{TDNamespace}}
{
	/// <summary>
	/// The test driver {{TDPrefix}}.{{TDName}}. Its test cases reach it through TestDriver.
	/// </summary>
	[TestDriver("{{TDPrefix}}.{{TDName}}")]
	public class {{TDName}} : TestContext
	{
		[InitStep]
		public void Init()
		{
			Trace("{{TDName}} initialized");
		}

		[CleanupStep]
		public void Cleanup()
		{
		}
	}
}
