/*
 * COM-facing adapter for one test driver assembly. Init or InitFromPath must run first: they build
 * a TestDomain, read the driver's TestDriverInfo through its remote driver and unload the domain
 * again, keeping only the metadata. RunInit checks the license, reloads the domain and creates the
 * driver's test proxy; CreateInstance builds test case adapters on demand, and Terminate drops the
 * proxy and unloads the domain. The EventMonitor and TestCaseControl created in the constructor
 * are shared by the driver, every test case and the TestCaseControl child handed to COM callers.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Cyrarel.Licensing;
using System.Runtime.Remoting.Lifetime;

namespace Cyrarel.Unite.Internal
{
	#region TestDriverAdapter
	/// <summary>
	/// Summary description for TestDriverAdapter.
	/// </summary>
	[Guid("C91FC8A5-F8F9-41d3-9F3D-44AA1E923500")]
	public class TestDriverAdapter : TestAdapter, ITestDriverAdapter, IUniteTestDriverProperty, IUniteTerminate, IMultiClassFactoryCLS, IEvberaContainer, IEvberaContainer2
	{
		//Internal data members
		protected TestDomain m_TestDomain;
		protected TestDriverInfo m_TDInfo;
		protected UCOMIEnumString m_TestCaseNameColl = null;
		protected EventMonitor m_EventMonitor;
		protected TestCaseControl m_TestCaseControl;

		#region Public Properties
		//**********
		public EventMonitor EventMonitor{
			get{ return m_EventMonitor; }
		}

		//**********
		public TestCaseControl TestCaseControl {
			get { return m_TestCaseControl; }
		}

		//**********
		public TestDomain TestDomain {
			get{ return m_TestDomain; }
		}

		//**********
		protected override TestDriverAdapter TDAdapter {
			get { return this; }
		}
		#endregion

		#region Constructor
		//**********
		public TestDriverAdapter() {
			//Make sure the instance doesn't time out
			AppDomain.CurrentDomain.InitializeLifetimeService();

			m_EventMonitor = new EventMonitor(this);
			// TestCaseControl is built on the monitor, so the monitor must exist first.
			m_TestCaseControl = new TestCaseControl(m_EventMonitor);
		}
		#endregion

		#region Public methods
		//**********
		public void Init(string TestDriverID) {
			this.m_TestDomain = new TestDomain(TestDriverID);
			// Reading RemoteTestDriver loads the domain on demand; unloading right after keeps
			// only the serializable metadata and frees the driver assembly until a run starts.
			m_TDInfo = m_TestDomain.RemoteTestDriver.TestDriverInfo;
			m_TestDomain.Unload();
		}

		//**********
		public void InitFromPath(string TestDriverPath) {
			this.m_TestDomain = new TestDomain();
			m_TestDomain.InitFromCodeBase(TestDriverPath);
			m_TDInfo = m_TestDomain.RemoteTestDriver.TestDriverInfo;
			m_TestDomain.Unload();
		}

		//**********
		public ITestDriverInfo TestDriverInfo {
			get { return this.m_TDInfo; }
		}

		//**********
		public override void RunInit() {
			EvberaLicense l = new EvberaLicense();
			// A missing license throws; any failure while loading is instead reported through
			// Error as an internal error, so RunInit itself does not throw then.
			if(!l.UniteAllowedToStart(false)) {
				throw new UniteException(TEnumUniteHRDef.UNITE_E_NOLICENSE, "There is no valid license.");
			}
			else {
				try {
					m_TestDomain.Load();
					// The adapter passes itself as the context and the shared monitor, so the
					// driver reports and fires events through this object.
					this.testProxy = m_TestDomain.RemoteTestDriver.CreateTestDriver(this, m_EventMonitor);
					base.RunInit();
				}
				catch (System.Exception)
				{
					System.String msg = "The test driver cannot be loaded.\nMake sure the test driver and all its dependencies are available.";
					this.Error(ErrorType.InternalError, msg, null);
				}
			}
		}

		//**********
		public void Terminate(){
			// The proxy is cleared before unloading so nothing refers to objects of the dropped
			// domain.
			testProxy = null;
			m_TestDomain.Unload();
		}
		#endregion 

		#region IMultiClassFactoryCLS Members
		//**********
		public void CreateInstance(IntPtr Outer, string CompName, ref System.Guid Riid, out IntPtr ppvObj) {
			// RemoteTestDriver loads the domain again if Terminate unloaded it, so a test case can
			// be created before RunInit.
			TestProxy testProxy = m_TestDomain.RemoteTestDriver.CreateTestCase(CompName);
			TestCaseAdapter testCaseAdapter = new TestCaseAdapter(testProxy, this);
			ppvObj =  Marshal.GetComInterfaceForObject(testCaseAdapter, typeof(IUniteTestCase)); 
		}

		//**********
		public void GetNames(out UCOMIEnumString Names) {
			// Built once and cached; names are joined with a trailing space each and split on the
			// space, e.g. "A.T1 A.T2 " gives the two entries A.T1 and A.T2.
			if (m_TestCaseNameColl == null) {
				StringBuilder strBuf = new System.Text.StringBuilder();
				for (int i=0; i < this.m_TDInfo.TestCaseNames.Length; i++) {
					strBuf.Append(this.m_TDInfo.TestCaseNames[i]);
					strBuf.Append(" ");
				}
				CUCOMIEnumStringImpl enumStrings = new CUCOMIEnumStringImpl();
				enumStrings.InitStrings(strBuf.ToString(), " ");
				m_TestCaseNameColl = enumStrings;
			}
			Names = m_TestCaseNameColl;
		}

		//**********
		public void NameExists(string Name) {
			if (!m_TDInfo.TestCaseExists(Name)) {
				// COMException with HRESULT 1 makes the COM call return S_FALSE, a success code
				// meaning the name is not a test case.
				throw new COMException("S_FALSE",1);
			}
		}
		#endregion

		#region IEvberaContainer Members
		//**********
		public void GetChild([MarshalAs(UnmanagedType.LPWStr)] string Name, ref System.Guid Riid, out System.IntPtr ppvObj) {
			// Only the one child name "TestCaseControl" is known; the requested Riid is ignored
			// and the IUniteTestCaseControl interface is always returned.
			if (Name == "TestCaseControl") {
				ppvObj = Marshal.GetComInterfaceForObject(this.m_TestCaseControl, typeof(IUniteTestCaseControl));
			}
			else {
				throw new System.Exception("Invalid child object requested");
			} 
		}
		#endregion

		#region IEvberaContainer2 Members
		//**********
		public void GetParent(ref System.Guid Riid, out System.IntPtr ppvObj) {
			// No parent exists, so a null pointer is returned instead of failing.
			ppvObj = System.IntPtr.Zero;
		}
		#endregion

		//**********
		public void Init(uint ObserveTimeout, IUniteTestCaseEvent TestCaseEvent, Cyrarel.Unite.IEvberaEvent TestBlockEvent, out IUniteTestCaseControl TestCaseControl){
			try {
				// ObserveTimeout is in milliseconds, e.g. 2500 gives a 2.5 second default wait for
				// steps whose pattern sets no timeout; a value above int.MaxValue wraps negative
				// in the cast.
				m_EventMonitor.DefaultObserveTimeout = new TimeSpan(0, 0, 0, 0, (int)ObserveTimeout);
				this.testCaseEvent = TestCaseEvent;
				this.testBlockEvent = TestBlockEvent;
				TestCaseControl = m_TestCaseControl;

				this.TestCaseControl.TestCaseEvent = TestCaseEvent;
			} 
			catch (Exception) {
				// Any failure while wiring the callbacks yields a null control and no exception to
				// the COM caller.
				TestCaseControl = null;
			}
		}

		//**********
		public void GetProgID(out string ProgId)
		{
			// After InitFromPath no ID was given, so TestDomain's getter fetches it from the
			// driver, loading the domain if needed.
			ProgId = this.m_TestDomain.TestDriverID;
		}
    }
	#endregion
}
