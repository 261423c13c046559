/*
 * MalformedPatterns is a test whose body steps carry patterns that fail to parse or overflow,
 * followed by a plain step. EventPatternTests runs QuickStart's event pattern test case through a
 * LicensedAdapter and checks the recorded trace. It runs MalformedPatterns through a TestProxy to
 * show each bad pattern is reported on its step while later steps still run. It also drives
 * ConjunctiveEvents directly to pin down the rules of "=", ">=" and "= 0".
 */
using Cyrarel.Unite;
using Cyrarel.Unite.Internal;
using Cyrarel.Unite.Internal.EventPatternParser;
using Xunit;

namespace Unite.Tests
{
	public class MalformedPatterns : ITest
	{
		/// <summary>
		/// The setter ignores the context; these steps need none.
		/// </summary>
		public IContext Context { set { } }

		[BodyStep]
		[EventPattern("[A] &&")]
		public void MissingTerm()
		{
		}

		[BodyStep]
		[EventPattern("[A] = x")]
		public void NoNumber()
		{
		}

		/// <summary>
		/// The count exceeds the int range, so it surfaces as an uncaught OverflowException, not as
		/// a syntax error.
		/// </summary>
		[BodyStep]
		[EventPattern("[A] = 99999999999")]
		public void TooManyOccurrences()
		{
		}

		/// <summary>
		/// Next has no pattern; its TEST_STEP ending the trace shows the run went on after the
		/// errors.
		/// </summary>
		[BodyStep]
		public void Next()
		{
		}
	}

	public class EventPatternTests : UniteTest
	{
		[Fact]
		public void QuickStartEventPatterns()
		{
			Recorder recorder = new Recorder();
			LicensedAdapter adapter = new LicensedAdapter("QuickStart.MyFirstTestDriver", recorder, 3500);
			adapter.RunTestCase("QuickStart.TestEventPatterns", recorder);
			adapter.Terminate();
			string text = recorder.Text;
			Assert.Contains("TEST_STEP:TestWithOneEventType\nEVENT_OCCURRED:[Hello]\nEVENT_PATTERN_MATCHED:[Hello]\n", text);
			Assert.Contains("TEST_STEP:TestTwoEventTypes\nTEST_TRACE:All messages accepted#", text);
			Assert.Contains("EVENT_OCCURRED:[Hello]\nEVENT_OCCURRED:[World]\nEVENT_PATTERN_MATCHED:[Hello] && [World]\nTEST_STEP:TestMultipleOccurrences", text);
			Assert.Contains("EVENT_OCCURRED:[Hello]\nEVENT_PATTERN_MATCHED:[Hello]=2 && [World]\nTEST_STEP:TestTheGreaterEqualOperator", text);
			Assert.Contains("EVENT_OCCURRED:[World]\nEVENT_PATTERN_MATCHED:[Hello]>=2 && [World]\nTEST_STEP:DemonstrateAnObserveTimeout", text);
			Assert.Contains("EVENT_OCCURRED:[Hello]\nerror:etc_te_EVALUATION_ERR_OBSERVE_TIMEOUT:Missing Event Types: [World]\nTEST_STEP:DemonstrateAnUnexpectedEventType", text);
			Assert.Contains("error:etc_te_EVALUATION_ERR_UNEXPECTED_EVENT:[AnotherEventType]\nerror:etc_te_EVALUATION_ERR_OBSERVE_TIMEOUT:Missing Event Types: [Hello], [World]\nTEST_STEP:DeleteEchoGenerator", text);
			// There are three errors: the timeout of DemonstrateAnObserveTimeout, plus the
			// unexpected event and the timeout of DemonstrateAnUnexpectedEventType. The four
			// matches come from the steps before them.
			Assert.Equal(3, Harness.Count(recorder, "error"));
			Assert.Equal(4, Harness.Count(recorder, "EVENT_PATTERN_MATCHED"));
		}

		[Fact]
		public void MalformedPatternIsReportedAndTheRunGoesOn()
		{
			Recorder recorder = new Recorder();
			TestDriverAdapter adapter = Harness.Adapter(recorder);
			new TestProxy(new MalformedPatterns(), adapter, adapter.EventMonitor).RunBody();
			// Positions count from 1. In "[A] = x" the x is the seventh character. In "[A] &&" the
			// end is reported at 7, one past its six characters.
			Assert.Equal("TEST_STEP:MissingTerm\n"
				+ "error:etc_te_EVENTEXPR_ERR_SYNTAX_ERROR:Syntax error in the event pattern '[A] &&' at position 7: expected an event type in square brackets, found the end of the pattern.\n"
				+ "TEST_STEP:NoNumber\n"
				+ "error:etc_te_EVENTEXPR_ERR_SYNTAX_ERROR:Lexical error in the event pattern '[A] = x' at position 7: unexpected 'x'.\n"
				+ "TEST_STEP:TooManyOccurrences\n"
				+ "error:etc_te_TESTEXECUTION_ERR_UNCAUGHT_EXCEPTION:An uncaught exception of type 'System.OverflowException' occurred.\n"
				+ "TEST_STEP:Next", recorder.Text);
			// Two terms without "&&" and an empty bracket both fail when the pattern is
			// constructed.
			Assert.Throws<EventPatternParseException>(() => new ConjunctiveEvents("[A] [B]"));
			Assert.Throws<EventPatternParseException>(() => new ConjunctiveEvents("[] && [B]"));
		}

		[Fact]
		public void MatchingRules()
		{
			EventType a = new EventType("A");
			// One type is named without brackets and one with them; both match their terms in the
			// patterns below.
			EventType b = new EventType("[B]");

			// "= n" is met exactly: one more is not used.
			ConjunctiveEvents equal = new ConjunctiveEvents("[A] = 2");
			Assert.Equal(EvaluationStatus.PatternNotYetSatisfied, equal.EventOccurred(a));
			Assert.Equal(EvaluationStatus.PatternSatisfied, equal.EventOccurred(a));
			Assert.Equal(EvaluationStatus.EventNotUsed, equal.EventOccurred(a));

			// ">= n" allows more once met.
			ConjunctiveEvents greaterEqual = new ConjunctiveEvents("[A]>=2&&[B]");
			Assert.Equal(EvaluationStatus.PatternNotYetSatisfied, greaterEqual.EventOccurred(a));
			Assert.Equal(EvaluationStatus.PatternNotYetSatisfied, greaterEqual.EventOccurred(a));
			Assert.Equal(EvaluationStatus.PatternNotYetSatisfied, greaterEqual.EventOccurred(a));
			// After A's third occurrence only B is still outstanding, and it is listed in bracket
			// form.
			Assert.Equal("[B]", greaterEqual.ExpectedEvents());
			Assert.Equal(EvaluationStatus.PatternSatisfied, greaterEqual.EventOccurred(b));
			Assert.Equal(EvaluationStatus.PatternSatisfied, greaterEqual.EventOccurred(a));

			// "= 0" allows without requiring; an event the pattern does not use is reported so.
			ConjunctiveEvents allowed = new ConjunctiveEvents("  [A] = 0 && [B]  ");
			Assert.False(allowed.Satisfied);
			Assert.Equal(EvaluationStatus.PatternNotYetSatisfied, allowed.EventOccurred(a));
			Assert.Equal(EvaluationStatus.EventNotUsed, allowed.EventOccurred(new EventType("C")));
			Assert.Equal(EvaluationStatus.PatternSatisfied, allowed.EventOccurred(b));
			Assert.True(allowed.Satisfied);
			Assert.Equal("  [A] = 0 && [B]  ", allowed.OriginalPattern);
		}
	}
}
