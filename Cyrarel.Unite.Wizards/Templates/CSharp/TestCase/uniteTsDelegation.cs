// {{TCName}}: created by the Unite.NET test case wizard on {{TimeNow}}.
using System;
using Cyrarel.Unite;

namespace {{TCNamespace}}
{
	[TestCase]
	public class {{TCName}} : ITest
	{
		private IContext m_Context;

		public IContext Context
		{
			set { m_Context = value; }
		}

		[InitStep]
		public void Init()
		{
		}

		[BodyStep]
		public void Body()
		{
		}

		[CleanupStep]
		public void Cleanup()
		{
		}
	}
}
