/*
 * Attributes that mark test code for discovery and execution. A class marked TestDriverAttribute
 * with an ID is the driver entry point; classes marked TestCaseAttribute are test cases, each
 * needing Cyrarel.Unite.ITest and not abstract to be found. Methods carry InitStep, BodyStep or
 * CleanupStep to place them in a block, optionally with a step name, and may add ExpectedException
 * and EventPattern, which TestProxy reads for its exception check and event observation. None of
 * them is inherited, so each class or method must carry its own.
 */
using System;

namespace Cyrarel.Unite
{
	#region TestDriverAttribute
	/// <summary>
	/// Not inherited, matching TestDriverInfo's lookup with inherit set to false.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=false)]
	public sealed class TestDriverAttribute: Attribute
	{
		private string _testDriverID;

		public TestDriverAttribute(string testDriverID) {
			_testDriverID = testDriverID;
		}

		public string TestDriverID {
			get { return _testDriverID; }
		}
	}
	#endregion

	/// <summary>
	/// Summary description for TestCaseAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=false)]
	public sealed class TestCaseAttribute: Attribute
	{
		/// <summary>
		/// Constructor for TestCaseAttribute.
		/// </summary>
		public TestCaseAttribute() {
		}
	} 

	#region TestStepAttribute
	/// <summary>
	/// Base class (not used field) for attributes which must have Constructor
	/// </summary>
	public abstract class TestStepAttribute: Attribute
	{
		/// <summary>
		/// Stays null when the parameterless constructor is used.
		/// </summary>
		private string _stepName;

		public TestStepAttribute() {
		}
		public TestStepAttribute(string stepName) {
			_stepName = stepName;
		}

		public string StepName {
			get { return _stepName; }
		}
	} 
	#endregion

	/// <summary>
	/// Summary description for InitStepAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple=false, Inherited=false)]
	public sealed class InitStepAttribute: TestStepAttribute
	{
		public InitStepAttribute() {
		}
		public InitStepAttribute(string stepName) : base(stepName) {
		}
	} 

	/// <summary>
	/// Summary description for BodyStepAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple=false, Inherited=false)]
	public sealed class BodyStepAttribute: TestStepAttribute
	{
		public BodyStepAttribute() {
		}
		public BodyStepAttribute(string stepName) : base(stepName) {
		}
	} 

	/// <summary>
	/// Summary description for CleanupAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple=false, Inherited=false)]
	public sealed class CleanupStepAttribute: TestStepAttribute
	{
		public CleanupStepAttribute() {
		}
		public CleanupStepAttribute(string stepName) : base(stepName) {
		}
	} 

	/// <summary>
	/// Summary description for ExpectedExceptionAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple=false, Inherited=false)]
	public sealed class ExpectedExceptionAttribute: Attribute
	{
		/// <summary>
		/// Thrown exceptions of this type or any subclass count as expected.
		/// </summary>
		private Type _exceptionType;

		public Type ExceptionType {
			get { return _exceptionType; }
		}
		public ExpectedExceptionAttribute(Type exceptionType) {
			_exceptionType = exceptionType;
		}
	} 

	/// <summary>
	/// Summary description for EventPatternAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple=false, Inherited=false)]
	public sealed class EventPatternAttribute: Attribute
	{
		private string _eventPattern;
		/// <summary>
		/// Left at TimeSpan.Zero by the one-argument constructor, which TestProxy treats as "use
		/// the monitor's default".
		/// </summary>
		private TimeSpan _observeTimeout;

		public string EventPattern {
			get { return _eventPattern; }
		}
		public TimeSpan ObserveTimeout {
			get { return _observeTimeout; }
		}

		public EventPatternAttribute(string eventPattern) {
			_eventPattern = eventPattern;
		}
		public EventPatternAttribute(string eventPattern, int observeTimeout) {
			_eventPattern = eventPattern;
			// The value is in milliseconds, e.g. 5000 becomes five seconds.
			_observeTimeout = new TimeSpan(0, 0, 0, 0, observeTimeout);
		}
	} 

}
