// {{TCName}}: created by the Unite.NET test case wizard on {{TimeNow}}.
using System;
using Cyrarel.Unite;

namespace {{TCNamespace}}
{
	[TestCase]
	public class {{TCName}} : ITest
	{
		// Must be set through Context before Init, which already traces through it.
		private IContext m_Context;
		private string m_Text;

		public IContext Context
		{
			set { m_Context = value; }
		}

		[InitStep]
		public void Init()
		{
			m_Text = "Unite";
			m_Context.Trace("{{TCName}} initialized with '" + m_Text + "'", SrcLocation.GetSourceLocation(0));
		}

		[BodyStep("Evaluate a value")]
		public void Evaluate()
		{
			// With m_Text set by Init, the length is 5, so this reports a satisfied evaluation;
			// any other length reports a FailedEvaluation error.
			if (m_Text.Length == 5)
			{
				m_Context.EvaluationSatisfied("'Unite' has five characters", SrcLocation.GetSourceLocation(0));
			}
			else
			{
				m_Context.Error(ErrorType.FailedEvaluation, "'Unite' has " + m_Text.Length + " characters", SrcLocation.GetSourceLocation(0));
			}
		}

		[BodyStep("Expect an exception")]
		[ExpectedException(typeof(ArgumentOutOfRangeException))]
		public void Expect()
		{
			// Index 10 lies past the end of the five-character text, so this throws the expected
			// ArgumentOutOfRangeException.
			m_Text.Substring(10);
		}

		[BodyStep("Observe events")]
		[EventPattern("[Started] && [Done] >= 1", 2000)]
		public void Observe()
		{
			// Fires both events that the step's pattern names.
			m_Context.FireEvent("Started");
			m_Context.FireEvent("Done");
		}

		[CleanupStep]
		public void Cleanup()
		{
			m_Text = null;
		}
	}
}
