/*
 * Loads a test-driver assembly by name when first needed, then creates the driver and test case
 * objects from it by class name. Each object is wrapped in a TestProxy together with the shared
 * context and event monitor. As a MarshalByRefObject it can be called from another application
 * domain. CreateTestDriver has to run before CreateTestCase, because it stores the context and
 * monitor that CreateTestCase passes on. TestDriverInfo and the assembly are each created once and
 * cached in their fields.
 */
using System;
using System.Reflection;

namespace Cyrarel.Unite.Internal
{
    public class RemoteTestDriver : MarshalByRefObject, IRemoteTestDriver
    {

        public object TestDriver
        {
            get { return m_TestDriver; }
        }
        protected TestDriverInfo m_TestDriverInfo;
        protected AssemblyName m_TestDriverAssemblyName;
        protected Assembly m_TestDriverAssembly;
        protected ITest m_TestDriver;
        protected IContext context;
        protected EventMonitor m_EventMonitor;
        public RemoteTestDriver(AssemblyName TestDriverName)
        {
            m_TestDriverAssemblyName = TestDriverName;
        }

        public TestDriverInfo TestDriverInfo
        {
            get
            {
                if (null == m_TestDriverInfo)
                    m_TestDriverInfo = new TestDriverInfo(m_TestDriverAssemblyName);
                return m_TestDriverInfo;
            }
        }
        public TestProxy CreateTestDriver(IContext context, EventMonitor eventMonitor)
        {
            this.context = context;
            m_EventMonitor = eventMonitor;
            // CreateInstance with ignoreCase false needs the exact class name and yields null when
            // no such type exists; the check below turns that into a UniteException.
            m_TestDriver = (ITest)TestDriverAssembly.CreateInstance(TestDriverInfo.TestDriverClass, false);
            if (m_TestDriver == null)
                throw new UniteException(TEnumUniteHRDef.etc_te_TD_TEST_CASE_DOESNT_EXIST, "The test driver class '" + TestDriverInfo.TestDriverClass + "' does not exist in the test driver.");
            return new TestProxy(m_TestDriver, this.context, eventMonitor);
        }

        public TestProxy CreateTestCase(string TestCaseName)
        {
            ITest TestCase = null;
            // The name has to be listed by TestDriverInfo before any instance is created;
            // otherwise a UniteException reports the missing step.
            if (TestDriverInfo.TestCaseExists(TestCaseName))
                TestCase = (ITest)TestDriverAssembly.CreateInstance(TestCaseName, false);
            else
                throw new UniteException(TEnumUniteHRDef.etc_te_EVALUATION_ERR_NO_STEP, "TestCase '" + TestCaseName + "' doesn't exist");
            // Uses the context and monitor stored by CreateTestDriver.
            return new TestProxy(TestCase, context, m_EventMonitor);
        }
        protected Assembly TestDriverAssembly
        {
            get
            {
                if (null == m_TestDriverAssembly)
                {
                    m_TestDriverAssembly = Assembly.Load(m_TestDriverAssemblyName);
                    if (m_TestDriverAssembly == null)
                        throw new UniteException(TEnumUniteHRDef.etc_te_TD_TEST_DRIVER_NOT_FOUND, "Couldn't load test driver '" + m_TestDriverAssemblyName.ToString() + "'");
                }
                return m_TestDriverAssembly;
            }
        }
    }
}
