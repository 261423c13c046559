/*
 * Test cases for the Cyrarel.Unite framework, each deriving from TestContext and marking its
 * methods as init, body or cleanup steps. TestArrayList and TestString keep state in a field
 * across body steps, so each step relies on the earlier ones having run. TestEventPatterns drives
 * an EchoGenerator, whose delayed echoes reach FireEvent through OnEcho.
 */
using System;
using System.Collections;
using System.Threading;
using Cyrarel.Unite;

namespace QuickStart
{
	[TestDriver("QuickStart.MyFirstTestDriver")]
	public class MyFirstTestDriver : TestContext
	{
		public MyFirstTestDriver()
		{}

	}

	[TestCase]
	public class TestArrayList: TestContext
	{
		/// <summary>
		/// Created in Init and shared by the body steps; AddASecondItem expects "Hello" already at
		/// index 0 from AddAnItem.
		/// </summary>
		private ArrayList _arrayList;

		[InitStep]
		public void Init()
		{
			_arrayList = new ArrayList();
		}

		[BodyStep]
		public void AddAnItem()
		{
			_arrayList.Add("Hello");
			EvalEQ((string) _arrayList[0], "Hello", "Assign 'Hello'");

		}

		[BodyStep]
		public void AddASecondItem()
		{
			_arrayList.Add("World");
			EvalEQ((string) _arrayList[0], "Hello");
			EvalEQ((string) _arrayList[1], "World", "_arrayList[1]='World'");
		}

		[BodyStep("Read an item using an invalid key")]
		[ExpectedException(typeof(ArgumentOutOfRangeException))]
		public void ReadInvalidItem()
		{
			// The two earlier steps leave two items, so index 2 is past the end and the indexer
			// throws ArgumentOutOfRangeException.
			string greeting = (string) _arrayList[2];
		}

		[BodyStep]
		public void SearchAnItem()
		{
			Trace("Provoking a test execution error.");
			EvalEQ(_arrayList.BinarySearch("hello"), 0,	"search the item 'hello'");
		}


		[CleanupStep]
		public void Cleanup()
		{
			_arrayList = null;
		}

	}

	[TestCase]
	public class TestEventPatterns : TestContext
	{
		private EchoGenerator    _echoGenerator;


		[InitStep]
		public void InitEchoGenerator()
		{
			_echoGenerator = new EchoGenerator();
			// Subscribing before any body step runs routes each echo through OnEcho to FireEvent.
			_echoGenerator.OnEcho += OnEcho;
		}

	    [BodyStep]
		[EventPattern("[Hello]")]
		public void TestWithOneEventType()
		{
			_echoGenerator.AcceptMessage("Hello", 1000);
		}

		[BodyStep]
		[EventPattern("[Hello] && [World]")]
		public void TestTwoEventTypes()
		{
			_echoGenerator.AcceptMessage("Hello", 2000);
			_echoGenerator.AcceptMessage("World", 3000);
			Trace("All messages accepted");
		}

		[BodyStep]
		[EventPattern("[Hello]=2 && [World]", 4000)]
		public void TestMultipleOccurrences()
		{
			// Echoes arrive as "World" and "Hello" at 1000 ms, then "Hello" at 2000 ms, after this
			// method has returned.
			_echoGenerator.AcceptMessage("Hello", 1000);
			_echoGenerator.AcceptMessage("Hello", 2000);
			_echoGenerator.AcceptMessage("World", 1000);
			Trace("All messages accepted");
		}

		[BodyStep]
		[EventPattern("[Hello]>=2 && [World]", 4000)]
		public void TestTheGreaterEqualOperator()
		{
			_echoGenerator.AcceptMessage("Hello", 1000);
			_echoGenerator.AcceptMessage("Hello", 1500);
			_echoGenerator.AcceptMessage("Hello", 2000);
			_echoGenerator.AcceptMessage("World", 3000);
			Trace("All messages accepted");
		}

		[BodyStep]
		[EventPattern("[Hello] && [World]")]
		public void DemonstrateAnObserveTimeout()
		{
			_echoGenerator.AcceptMessage("Hello", 1000);
			Trace("The event pattern will never be satisfied -> an observe timeout occurs");
		}

		[BodyStep]
		[EventPattern("[Hello]=2 && [World]", 2000)]
		public void DemonstrateAnUnexpectedEventType()
		{
			_echoGenerator.AcceptMessage("AnotherEventType", 1000);
			Trace("The event pattern will never be satisfied -> an observe timeout occurs");
		}

		[CleanupStep]
		public void DeleteEchoGenerator()
		{
			_echoGenerator.Terminate();
		}

		public void OnEcho(string message)
		{
			FireEvent(message);
		}
	}


	public class EchoGenerator
	{
		public delegate void Echo(string message);

		/// <summary>
		/// Keeps every timer from AcceptMessage referenced until Terminate disposes it.
		/// </summary>
		private ArrayList _timers = new ArrayList();

		public event Echo OnEcho;

		public void AcceptMessage(string message, int echoDelay)
		{
			// A period of Timeout.Infinite makes the timer fire once, echoDelay milliseconds
			// later, passing the message to DispatchEcho as state.
			_timers.Add(new Timer(new TimerCallback(DispatchEcho), message, echoDelay, Timeout.Infinite));
		}

		public void Terminate()
		{
			// Disposing stops timers that have not fired yet; clearing leaves the list empty for
			// later calls.
			foreach (Timer timer in _timers)
				timer.Dispose();
			_timers.Clear();
		}

		public void DispatchEcho(object state)
		{
			string message = (string) state;
			OnEcho(message);
		}
	}

	[TestCase]
	public class TestString: TestContext
	{
		/// <summary>
		/// Set only by AssignString, so the later steps need it to run first.
		/// </summary>
		private string        _testString;

		[BodyStep]
		public void AssignString()
		{
			_testString = "Hello";
			EvalEQ(_testString, "Hello");
		}

		[BodyStep("Test string concatenation")]
		public void ConcatenateStrings()
		{
			EvalEQ(_testString + " World", "Hello World");
			EvalEQ(_testString, "Hello", "_testString='Hello'");
			Trace("{0} {1}", "Hello", "World");
		}

		[BodyStep("Test the substring method")]
		public void Substring()
		{
			// Start index 2 and length 3 take characters 2 to 4 of "Hello", which gives "llo".
			EvalEQ(_testString.Substring(2, 3), "llo");
		}

		[BodyStep("Test the substring method using invalid parameters")]
		[ExpectedException(typeof(ArgumentOutOfRangeException))]
		public void SubstringInvalid()
		{
			// Start index 10 is past the end of the five-character string, so this throws
			// ArgumentOutOfRangeException.
			_testString.Substring(10, 3);
		}

	}
}
