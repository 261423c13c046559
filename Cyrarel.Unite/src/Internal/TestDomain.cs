using System;
using System.IO;
using System.Reflection;
using System.Security.Policy;

namespace Cyrarel.Unite.Internal
{
	/// <summary>
	/// Summary description for TestDomain.
	/// </summary>
	public class TestDomain
	{
		protected string m_TestDriverID;
		protected FileInfo m_TestDriverFileInfo;
		protected AssemblyName m_TestDriverAssemblyName;
		protected AppDomain m_TestDomain;
		protected RemoteTestDriver m_RemoteTestDriver;
		protected string _testDriverDirectory;
		protected bool m_Initialized = false;
		protected bool m_DomainLoaded = false;

		//**********
		public TestDomain(string TestDriverID){
			this.m_TestDriverID = TestDriverID;
            TestDriverRegistry r = new TestDriverRegistry();
            r.Load();
			// A null result means the ID is not registered; the constructor then throws instead of
			// leaving the object half built.
			string tdCodeBase = r.Resolve(TestDriverID);

			if (tdCodeBase != null) 
				InitFromCodeBase(tdCodeBase);
			else
				throw new UniteException(TEnumUniteHRDef.UNITE_E_TESTDRIVER_ERROR, "The test driver ID '" + TestDriverID + "' does not exist in the test driver registry.");
		}

		/// <summary>
		/// Leaves the instance uninitialized; InitFromCodeBase must be called before Load does
		/// anything.
		/// </summary>
		public TestDomain(){
		}
		
		//**********
		public void InitFromCodeBase(string TDCodeBase){
			m_TestDriverFileInfo = new FileInfo(TDCodeBase);
			_testDriverDirectory = m_TestDriverFileInfo.DirectoryName;
			try {
				// Reads only the assembly identity without loading it into this domain, so the
				// file stays unlocked and unloadable.
				m_TestDriverAssemblyName = AssemblyName.GetAssemblyName(TDCodeBase);
			}
			catch (System.IO.FileNotFoundException) {
				throw new UniteException(TEnumUniteHRDef.UNITE_E_TD_NOTFOUND, "The test driver '" + TDCodeBase + "' could not be loaded.");
			}
			catch (System.BadImageFormatException) {
				throw new UniteException(TEnumUniteHRDef.UNITE_E_TD_NOTFOUND, "The test driver '" + TDCodeBase + "' could not be loaded.");
			}			
			catch (System.Exception) {
				throw new UniteException(TEnumUniteHRDef.UNITE_E_TD_NOTFOUND, "The test driver '" + TDCodeBase + "' could not be loaded.");
			}			
			// Set only after the name was read, so Load stays a no-op for a failed or skipped
			// initialization.
			m_Initialized = true;

		}

		//**********
		public void Load(){
			// Idempotent: a second call while loaded, or a call before initialization, does
			// nothing.
			if (!m_DomainLoaded && m_Initialized){
				// Create AppDomain
				AppDomainSetup DomainSetup = new AppDomainSetup();
				DomainSetup.ApplicationBase = m_TestDriverFileInfo.DirectoryName;
                // The host's base directory is probed only where it lies below the driver's folder,
                // so this adapter assembly is created from its own file below.
                DomainSetup.PrivateBinPath = AppDomain.CurrentDomain.BaseDirectory;
				m_TestDomain = AppDomain.CreateDomain("TestDomain", null, DomainSetup);
				//Make sure the instance doesn't time out
				m_TestDomain.InitializeLifetimeService();
				//Create RemoteTestDriver object
				object[] args = new object[] {m_TestDriverAssemblyName};
				// The proxy is built inside the new domain from this same assembly, so the driver
				// assembly is loaded there and not here. A failure unloads the new domain again.
				try
				{
					m_RemoteTestDriver = ((RemoteTestDriver)m_TestDomain.CreateInstanceFromAndUnwrap(Assembly.GetExecutingAssembly().Location, "Cyrarel.Unite.Internal.RemoteTestDriver", false, 0, null, args, null, null, null));
				}
				catch
				{
					AppDomain.Unload(m_TestDomain);
					m_TestDomain = null;
					throw;
				}

				m_DomainLoaded = true;
			}
		}

		//**********
		public void Unload(){
			if (m_DomainLoaded){
				// The proxy reference is dropped before unloading, since calls through it would
				// fail once the domain is gone.
				m_RemoteTestDriver = null;
				AppDomain.Unload(m_TestDomain);
				m_TestDomain = null;
				m_DomainLoaded = false;
			}
		}

		//**********
		public string TestDriverDirectory{
			get{
				return _testDriverDirectory;
			}
		}
        //**********
        public string TestDriverID
        {
            get
            {
                // Fetching the ID from driver info loads the domain as a side effect if it was not
                // loaded.
                if (this.m_TestDriverID == null)
                    m_TestDriverID = RemoteTestDriver.TestDriverInfo.TestDriverID;
                return this.m_TestDriverID;
            }
        }

        //**********
        public RemoteTestDriver RemoteTestDriver
        {
            get
            {
                // Every access loads the domain on demand; callers that only need metadata unload
                // it again afterwards.
                this.Load();
                return this.m_RemoteTestDriver; 
            }
        }
    }
}
