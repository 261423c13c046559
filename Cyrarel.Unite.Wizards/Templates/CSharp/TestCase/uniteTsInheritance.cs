// {{TCName}}: created by the Unite.NET test case wizard on {{TimeNow}}.
using System;
using Cyrarel.Unite;

namespace {{TCNamespace}}
{
	[TestCase]
	public class {{TCName}} : TestContext
	{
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
