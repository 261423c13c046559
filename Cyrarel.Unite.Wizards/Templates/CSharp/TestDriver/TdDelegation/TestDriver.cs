// {{TDName}}: created by the Unite.NET test driver wizard on {{TimeNow}}.
using System;
using Cyrarel.Unite;

namespace {{TDNamespace}}
{
	/// <summary>
	/// The test driver {{TDPrefix}}.{{TDName}}. Its test cases reach it through TestDriver.
	/// </summary>
	[TestDriver("{{TDPrefix}}.{{TDName}}")]
	public class {{TDName}} : ITest
	{
		private IContext m_Context;

		public IContext Context
		{
			set { m_Context = value; }
		}

		[InitStep]
		public void Init()
		{
			m_Context.Trace("{{TDName}} initialized", SrcLocation.GetSourceLocation(0));
		}

		[CleanupStep]
		public void Cleanup()
		{
		}
	}
}
