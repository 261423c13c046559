/*
 * Runs one test object's steps across the domain boundary as a MarshalByRefObject. RunInit hands
 * the test its context and must come first, then RunBody and RunCleanup. Each step is announced,
 * checked for break or stop, optionally armed with an event pattern, invoked by reflection and
 * then observed. Failures are reported to the context and the loop moves on to the next step,
 * except stop requests, which end the block.
 */
using System;
using System.Reflection;
using Cyrarel.Unite;
using Cyrarel.Unite.Internal;

namespace Cyrarel.Unite.Internal
{
	/// <summary>
	/// Summary description for TestProxy.
	/// </summary>
	public class TestProxy : MarshalByRefObject
	{
		private IContext _context;
		private EventMonitor _eventMonitor;
		private ITest _testObject;
		private TestCaseInfo _testObjectInfo;

		public object TestObject {
			get { return _testObject; }
		}
		public string TestCaseName {
			get { return _testObject.GetType().FullName; }
		}

		public TestProxy(ITest testObject, IContext context, EventMonitor eventMonitor) {
			_testObject = testObject;
			_context = context;
			_eventMonitor = eventMonitor;
			// The step list per block comes from TestCaseInfo, built once here.
			_testObjectInfo = new TestCaseInfo(testObject);
		}

		public void RunInit() {
			// The context must be set before any Init step so steps can report through it.
			_testObject.Context = _context;
			RunBlock(TestBlock.Init);
		}
		public void RunBody() {
			RunBlock(TestBlock.Body);
		}
		public void RunCleanup() {
			RunBlock(TestBlock.Cleanup);
		}

		protected void RunBlock(TestBlock testBlock)
		{
			foreach (TestStepInfo testStepInfo in _testObjectInfo.GetTestSteps(testBlock)) {

				_context.TestStep(testStepInfo.TestStepName, null);
				// Gives a pending break or stop request the chance to end the run before the
				// step's method runs.
				_context.CheckForBreakAndStop();
				try {
					if (testStepInfo.EventPattern != null) {
						// The pattern is loaded before the call so events fired by the method
						// itself are counted.
						_eventMonitor.LoadEventPattern(testStepInfo.EventPattern);
					}
					// Step methods are public, parameterless instance methods; exceptions they
					// throw arrive wrapped, with the real one as InnerException.
					_testObject.GetType().InvokeMember(testStepInfo.MethodName, BindingFlags.InvokeMethod|BindingFlags.Public|BindingFlags.Instance, null, _testObject, new object[]{});
					if (testStepInfo.EventPattern != null) {
						// A zero timeout means the attribute gave none, so the monitor's default
						// applies.
						if (TimeSpan.Zero != testStepInfo.ObserveTimeout) {
							_eventMonitor.Observe(testStepInfo.ObserveTimeout);
						}
						else {
							_eventMonitor.Observe();
						}
					}
					
					// Reaching this point means no exception occurred, so an expected one is
					// reported as a failed evaluation.
					if(testStepInfo.ExpectedException != null)
					{
						String info = String.Format("The expected exception of type '{0}' did not occurr.", testStepInfo.ExpectedException.ToString());
						_context.Error(ErrorType.FailedEvaluation, info, null);
					}					

				} 
				catch (StopTestExecutionException stoppedByUs)
				{
					// Stop requests end the whole block rather than just this step.
					throw stoppedByUs;
				}
				catch (Cyrarel.Unite.Internal.EventPatternParser.EventPatternParseException e) {
					_context.Error(ErrorType.EventPatternSyntaxError, e.Message, null);
				} 
				catch (Exception e) {
					if(e.InnerException!=null && 
					   e.InnerException.GetType()== typeof(StopTestExecutionException))
					{ // rethrow the same exception to trigger the same measurement in the stack wind back
						// Unwraps a stop request raised inside the step method so callers see the
						// same exception type as a direct stop.
						throw e.InnerException;
					}
					else
					{
						
						// Exceptions thrown outside the invoked method have no InnerException and
						// stand for themselves.
						Exception thrown = (e.InnerException != null) ? e.InnerException : e;
						// Subclasses match, e.g. an expected IOException is satisfied by a thrown
						// FileNotFoundException; failures from loading or observing the pattern
						// are checked the same way.
						if(testStepInfo.ExpectedException != null &&
						   testStepInfo.ExpectedException.IsAssignableFrom(thrown.GetType()))
						{
							String info = String.Format("An expected exception of type '{0}' occurred.", thrown.GetType());
							_context.EvaluationSatisfied(info, null);
						}
						else
						{
							String info = String.Format("An uncaught exception of type '{0}' occurred.", thrown.GetType());
							_context.Error(ErrorType.UncaughtException, info, null);
						}
					}
				}
			}
		}
	}
}
