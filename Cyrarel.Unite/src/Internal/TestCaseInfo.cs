/*
 * Collects a test case's steps by reflection. It reads the public instance methods declared on the
 * object's own class and keeps those with exactly one TestStepAttribute. It sorts them into Init,
 * Body and Cleanup collections, indexed by TestBlock value. A step's block depends on where its
 * method comes in the GetMethods order, because the current block only moves forward. Each step
 * also takes its expected exception, event pattern and observe timeout when one matching attribute
 * is present.
 */
using System;
using System.Reflection;

namespace Cyrarel.Unite.Internal
{
    public class TestCaseInfo                                                                                                                                            
    {
      protected TestStepInfoCollection[]              _testSteps;
      public TestCaseInfo(object testCase)
      {
		  // Indexing by (int)testBlock requires the TestBlock values to run from 0 up to the count
		  // minus one.
		  _testSteps = new TestStepInfoCollection[Enum.GetValues(typeof(TestBlock)).Length];
          foreach(TestBlock testBlock in Enum.GetValues(typeof(TestBlock)))
          {
			  _testSteps[(int)testBlock] = new TestStepInfoCollection();
          }
          LoadTestSteps(testCase);
      }
	  public TestStepInfoCollection GetTestSteps(TestBlock testBlock)
	  {
		  return _testSteps[(int)testBlock];
	  }
      protected void LoadTestSteps(object testCase)
      {
          // load all the methods with attribute TestStep that are defined with testCaseType
       
          TestBlock currentTestBlock = TestBlock.Init;

          // Example with methods in order [Step A], [Body B], [Step C], [Cleanup D]: Init gets A,
          // Body gets B and C, Cleanup gets D. Attribute types are compared exactly, so any other
          // TestStepAttribute type keeps the current block.
          foreach (MemberInfo member in testCase.GetType().GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public))
          {
              TestStepAttribute[] testStepAttributes  = (TestStepAttribute[])member.GetCustomAttributes(typeof(TestStepAttribute), false);
              if (1 == testStepAttributes.Length)
              {
                switch (currentTestBlock)
                {
                    case TestBlock.Init:
                        if (typeof(BodyStepAttribute) == testStepAttributes[0].GetType())
                            currentTestBlock = TestBlock.Body;
                        else if (typeof(CleanupStepAttribute) == testStepAttributes[0].GetType())
                            currentTestBlock = TestBlock.Cleanup;
                        break;
                    case TestBlock.Body:
                        if (typeof(CleanupStepAttribute) == testStepAttributes[0].GetType())
                            currentTestBlock = TestBlock.Cleanup;
                        break;
                    case TestBlock.Cleanup:
                        break;
                    default:
                        throw new Exception("Invalid TestBlock");
                }
				TestStepInfo testStepInfo = new TestStepInfo(member.Name, testStepAttributes[0].StepName);

				ExpectedExceptionAttribute[] exceptionAttributes  = (ExpectedExceptionAttribute[])member.GetCustomAttributes(typeof(ExpectedExceptionAttribute), false);
				if (1 == exceptionAttributes.Length)
				{
					testStepInfo.ExpectedException = exceptionAttributes[0].ExceptionType;
				}

                EventPatternAttribute[] observeAttributes = (EventPatternAttribute[])member.GetCustomAttributes(typeof(EventPatternAttribute), false);
                if (1 == observeAttributes.Length)
                {
                    testStepInfo.EventPattern = observeAttributes[0].EventPattern;
                    testStepInfo.ObserveTimeout = observeAttributes[0].ObserveTimeout;
                }
                _testSteps[(int)currentTestBlock].Add(testStepInfo);
              }
          }
      }

    }
}
