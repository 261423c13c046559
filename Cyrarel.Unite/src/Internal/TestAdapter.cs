/*
 * Connects a running test to its controller. Steps, traces, evaluations and events are forwarded
 * as integer codes with "description#file#line" text to the two sinks that Init sets. Errors are
 * mapped through ErrorCodeMapper and become StopTestExecutionException when the controller answers
 * with 1. RunInit, RunBody and RunCleanup run the proxy's blocks, end quietly on a stop and report
 * any other exception as uncaught. Global properties come from a file whose path is read from the
 * registry. TestCaseAdapter supplies the TestDriverAdapter, and its Init has to run before any
 * call that uses the sinks.
 */
using System;
using Cyrarel.Unite.Common;

namespace Cyrarel.Unite.Internal
{
  public abstract class TestAdapter : MarshalByRefObject, IUniteTestCase, IContext
  {
    protected IEvberaEvent						testBlockEvent;
    protected IUniteTestCaseEvent			testCaseEvent;
    protected TestProxy						testProxy;
    protected GlobalPropertyBag				globalProperties = null;
    /// <summary>
    /// Supplies the test case control, event monitor and test domain used below.
    /// </summary>
    protected abstract TestDriverAdapter	TDAdapter {get;}
    public TestProxy TestProxy
	{
		get { return testProxy; }
	}

	public TestAdapter()
	{
	}
	public TestAdapter(TestProxy testProxy)
    {
      this.testProxy = testProxy;
      
    }
    public void TestStep(string descr, SrcLocation location)
    {
      testBlockEvent.OnEvent((int)TEnumEvberaTestBlockEvent.etc_te_TESTBLOCK_TEST_STEP, DescrAndSource(descr, location));
    }

    /// <summary>
    /// The controller sets allowRetVal through the ref argument; 1 means the test must stop, which
    /// unwinds the caller.
    /// </summary>
    public void Error(ErrorType type, string descr, SrcLocation location)
    {
	  int allowRetVal = 0;
	  int eventType = ErrorCodeMapper.Instance.GetUniteCppErrorCode(type);
      testCaseEvent.OnError(eventType, DescrAndSource(descr, location), ref allowRetVal);
      if (1 == allowRetVal)
      {
          throw new StopTestExecutionException();
      }
    }
    public void Trace(string text, SrcLocation location)
    {
      testBlockEvent.OnEvent((int)TEnumEvberaTestBlockEvent.etc_te_TESTBLOCK_TEST_TRACE, DescrAndSource(text, location));
    }
    public void EvaluationSatisfied(string descr, SrcLocation location)
    {
      testBlockEvent.OnEvent((int)TEnumEvberaTestBlockEvent.etc_te_TESTBLOCK_TEST_EVALUATION_SATISFIED, DescrAndSource(descr, location));
    }

    /// <summary>
    /// E.g. descr "x" with FileName "a.cs" and LineNumber 12 gives "x#a.cs#12". An empty or null
    /// descr becomes " ", and a null or empty location adds nothing.
    /// </summary>
    private string DescrAndSource(string descr, SrcLocation location)
    {
      string prefix = "#";
      string result = " ";
      if (null != descr && descr.Length > 0)
      	result = descr;

      if (null != location && location.NotEmpty)
        return result + prefix + location.FileName + prefix + location.LineNumber;

      return result;
    }

      /// <summary>
      /// Blocks inside TestCaseControl while a break is active, then throws if a stop was
      /// requested.
      /// </summary>
      public void CheckForBreakAndStop()
      {
        //We're blocking to simulate a break
          bool stop;
          TDAdapter.TestCaseControl.CheckForBreakAndStop(out stop);

          if (stop)
              throw new StopTestExecutionException();
      }

	private void FireError(ErrorType type, string message)
	{
		int rVal = 0;
		int errorCode = ErrorCodeMapper.Instance.GetUniteCppErrorCode(type);
		testCaseEvent.OnError(errorCode, message, ref rVal);
		if (1 == rVal)
		{
			throw new StopTestExecutionException();
		}
	}

      /// <summary>
      /// The name may come with or without brackets. A pattern satisfied by this event releases an
      /// observing thread.
      /// </summary>
      public void FireEvent(string eventType)
      {
          TDAdapter.EventMonitor.EventOccurred(new EventType(eventType), true);
      }
	  /// <summary>
	  /// Loads the property file only if no bag exists yet.
	  /// </summary>
	  protected GlobalPropertyBag GlobalProperties
	  {
		  get
		  {
			  if (null == globalProperties)
			  {
				  LoadGlobalProperties();
			  }
			  return globalProperties;
		  }
	  }

	  protected void LoadGlobalProperties()
	  {
		  //Getting the value from HKLM
		  string filePath = UniteRegistryHLM.UniteGlobalPropFile;
		  globalProperties = new Cyrarel.Unite.Common.GlobalPropertyBag(filePath);
	  }
	  public void GetGlobalProperty(string propertyName, out string propertyValue)
	  {
		  propertyValue = string.Empty;
		  try
		  {
			  // Reloading here rereads the file on every property read, so the getter's lazy load
			  // never triggers on this path.
			  LoadGlobalProperties();
			  GlobalProperties.GetValue(propertyName, ref propertyValue);
		  }
		  catch (Exception e)
		  {
			  // On any failure the value stays string.Empty; FireError may throw
			  // StopTestExecutionException out of this method.
			  FireError(ErrorType.PropertyError, e.Message);
		  }
	  }

	  public void GetGlobalProperty(string propertyName, out int propertyValue)
	  {
		  propertyValue = 0;
		  string property = null;
		  try
		  {
			  LoadGlobalProperties();
			  GlobalProperties.GetValue(propertyName, ref property);

			  try
			  {
				  // E.g. "abc" leaves 0 and reports "The value 'abc' cannot be converted to a
				  // int".
				  propertyValue = int.Parse(property);
			  }
			  catch (Exception)
			  {
				  FireError(ErrorType.PropertyError
					, "The value '" + property + "' cannot be converted to a int");
			  }
		  }
		  catch (StopTestExecutionException)
		  {
			  // A stop asked on the conversion error is not reported a second time.
			  throw;
		  }
		  catch (Exception e)
		  {
			  FireError(ErrorType.PropertyError, e.Message);
		  }
	  }

	  public void GetGlobalProperty(string propertyName, out double propertyValue)
	  {
		  propertyValue = double.NaN;
		  string property = null;
		  try
		  {
			  LoadGlobalProperties();
			  GlobalProperties.GetValue(propertyName, ref property);

			  try
			  {
				  // double.Parse follows the current culture's number format; on failure the value
				  // stays NaN.
				  propertyValue = double.Parse(property);
			  }
			  catch (Exception)
			  {
				  FireError(ErrorType.PropertyError
					, "The value '" + property + "' cannot be converted to a double.");
			  }
		  }
		  catch (StopTestExecutionException)
		  {
			  // A stop asked on the conversion error is not reported a second time.
			  throw;
		  }
		  catch (Exception e)
		  {
			  FireError(ErrorType.PropertyError, e.Message);
		  }
	  }

      public string TestDriverDirectory
      {
          get { return TDAdapter.TestDomain.TestDriverDirectory; }
      }
	  public bool Stop
	  {
	      get { return TDAdapter.TestCaseControl.StopTestExecution; }
	  }

      public IRemoteTestDriver RemoteTestDriver
      {
          get { return TDAdapter.TestDomain.RemoteTestDriver; }
      }
      public void EventPatternMatched(string eventPattern)
      {
          testBlockEvent.OnEvent((int)TEnumEvberaTestBlockEvent.etc_te_TESTBLOCK_EVENT_PATTERN_MATCHED, eventPattern);
      }
      public void EventOccurred(EventType eventType)
      {
          testBlockEvent.OnEvent((int)TEnumEvberaTestBlockEvent.etc_te_TESTBLOCK_EVENT_OCCURRED, eventType.ToString());
      }

      /// <summary>
      /// Neither a stop nor an exception leaves this method, because a stop requested in answer to
      /// the uncaught-exception report is caught too. RunBody and RunCleanup follow the same
      /// pattern.
      /// </summary>
      public virtual void RunInit()
      {
          try
          {
              testProxy.RunInit();
          }
          catch (StopTestExecutionException)
          {
              //stop execution
          }
          catch (Exception e)
          {
              try
              {
                  Error(ErrorType.UncaughtException, e.Message, null);
              }
              catch (StopTestExecutionException)
              {
                  //Stop execution
              }
          }
      }

      public virtual void RunBody()
      {
          try
          {
              testProxy.RunBody();
          }
          catch (StopTestExecutionException)
          {
              //stop execution
          }
          catch (Exception e)
          {
              try
              {
                  Error(ErrorType.UncaughtException, e.Message, null);
              }
              catch (StopTestExecutionException)
              {
                  //Stop execution
              }
          }
      }

      public virtual void RunCleanup()
      {
          try
          {
              testProxy.RunCleanup();
          }
          catch (StopTestExecutionException)
          {
              //stop execution
          }
          catch (Exception e)
          {
              try
              {
                  Error(ErrorType.UncaughtException, e.Message, null);
              }
              catch (StopTestExecutionException)
              {
                  //Stop execution
              }
          }
      }
  }

  public class TestCaseAdapter : TestAdapter, IUniteTestCase, IUniteInitTestCase, IUniteTestCaseProperty, IEvberaTypeName
  {
    protected TestDriverAdapter		testDriverAdapter;
    protected override TestDriverAdapter TDAdapter
    {
	    get { return testDriverAdapter; }
    }
    public TestCaseAdapter(TestProxy testProxy, TestDriverAdapter TDAdapter)
		: base (testProxy)
    {
      this.testDriverAdapter = TDAdapter;
    }

    /// <summary>
    /// The sinks are stored before anything else. If reading TestCaseControl throws, the control is
    /// returned as null.
    /// </summary>
    public void Init(IUniteTestCaseEvent TestController, IEvberaEvent TestCaseContext, out IUniteTestCaseControl TestCaseControl)
    {
      TestCaseControl = null;
      this.testCaseEvent = TestController;
      this.testBlockEvent = TestCaseContext;
      try
      {
          TestCaseControl = TDAdapter.TestCaseControl;
      }
      catch (Exception e)
      {
		  e.ToString();
      }
    }
      public void GetTestCaseName(out string Name)
    {
      Name = testProxy.TestCaseName;
    }
      public void SetTypeName(string Name)
      {
      }
  }
}
