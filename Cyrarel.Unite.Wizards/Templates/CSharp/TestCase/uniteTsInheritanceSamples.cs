// {{TCName}}: created by the Unite.NET test case wizard on {{TimeNow}}.
using System;
using Cyrarel.Unite;

namespace {{TCNamespace}}
{
	[TestCase]
	public class {{TCName}} : TestContext
	{
		private string m_Text;

		[InitStep]
		public void Init()
		{
			m_Text = "Unite";
			Trace("{0} initialized with '{1}'", "{{TCName}}", m_Text);
		}

		[BodyStep("Evaluate a value")]
		public void Evaluate()
		{
			// Compares the length of 'Unite', which is 5, with 5, so this evaluation holds.
			EvalEQ(m_Text.Length, 5, "'Unite' has five characters");
		}

		[BodyStep("Expect an exception")]
		[ExpectedException(typeof(ArgumentOutOfRangeException))]
		public void Expect()
		{
			// Index 10 is past the five characters, so this throws the declared
			// ArgumentOutOfRangeException.
			m_Text.Substring(10);
		}

		[BodyStep("Observe events")]
		[EventPattern("[Started] && [Done] >= 1", 2000)]
		public void Observe()
		{
			// Fires both events that the step's pattern names, through the inherited context.
			FireEvent("Started");
			FireEvent("Done");
		}

		[CleanupStep]
		public void Cleanup()
		{
			m_Text = null;
		}
	}
}
