/*
 * Declares the error categories and the callback surface a running test uses to report traces,
 * steps, satisfied evaluations and errors, to poll for break or stop requests, to fire events, to
 * read global properties as string, int or double, and to reach its driver's folder and remote
 * driver. TestProxy reports through TestStep, EvaluationSatisfied and Error with a null location.
 */
namespace Cyrarel.Unite
{
	#region enum source file
	/// <summary>
	/// Represents type of error
	/// </summary>
	public enum ErrorType {
		InternalError,
		FailedEvaluation,
		UncaughtException,
		PropertyError,
		ObserveTimeout,
		UnexpectedEvent,
		EventPatternSyntaxError
	}
	#endregion

	#region ITestCaseContext Interface

	/// <summary>
	/// Summary description for ITestCaseContext.
	/// </summary>
	/// 

	// IContext methods

	public interface IContext
	{
		void Trace(string text, SrcLocation location);
		void TestStep(string descr, SrcLocation location);
		void EvaluationSatisfied(string descr, SrcLocation location);
		void Error(ErrorType type, string descr, SrcLocation location);
		void CheckForBreakAndStop();
		bool Stop { get; }
		void FireEvent(string eventType);
		void GetGlobalProperty(string propertyName, out string propertyValue);
		void GetGlobalProperty(string propertyName, out int propertyValue);
		void GetGlobalProperty(string propertyName, out double propertyValue);
		string TestDriverDirectory { get; }
		IRemoteTestDriver RemoteTestDriver { get; }
	}
	#endregion
}
