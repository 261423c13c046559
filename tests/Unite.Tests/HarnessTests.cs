/*
 * Exercises the test-driver host from registration to execution: a registry that maps driver IDs
 * to assembly paths, an adapter that loads a driver's metadata by ID or by path, and a run path in
 * which a proxy executes steps and reports each step, evaluation and error as a line to a
 * recorder. Registry changes persist across separate TestDriverRegistry instances, but an instance
 * sees them only after calling Load again. Runs follow the order RunInit, RunTestCase per case,
 * RunCleanup, then Terminate. The stepping test drives one adapter from a second thread through
 * its TestCaseControl child.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Cyrarel.Unite;
using Cyrarel.Unite.Common;
using Cyrarel.Unite.Internal;
using Xunit;

namespace Unite.Tests
{
	/// <summary>
	/// A minimal test whose only body step throws, used to check how the proxy turns an exception
	/// from a step into a report.
	/// </summary>
	public class Throwing : ITest
	{
		/// <summary>
		/// The context is ignored because the step needs nothing from the harness.
		/// </summary>
		public IContext Context { set { } }

		[BodyStep]
		public void Throw()
		{
			throw new InvalidOperationException("boom");
		}
	}

	public class HarnessTests : UniteTest
	{
		[Fact]
		public void RegistryAddsResolvesUpdatesAndRemoves()
		{
			TestDriverRegistry registry = new TestDriverRegistry();
			registry.Load();
			registry.AddTestDriver("Test.Driver", "/a/Driver.dll");
			// A second add with the same ID replaces the path rather than adding an entry, which
			// the reread below confirms as /b/Driver.dll.
			registry.AddTestDriver("Test.Driver", "/b/Driver.dll");

			// A fresh instance reading the stored registry proves the adds were persisted, not
			// only held in memory.
			TestDriverRegistry reread = new TestDriverRegistry();
			reread.Load();
			Assert.Equal("/b/Driver.dll", reread.Resolve("Test.Driver"));
			reread.RemoveTestDriver("Test.Driver");
			Assert.Null(reread.Resolve("Test.Driver"));
			// The first instance must Load again before it reflects the removal made through the
			// other instance.
			registry.Load();
			Assert.DoesNotContain("Test.Driver", registry.TestDriverIDs);

			// An empty ID is rejected with the zero-length-string code.
			UniteException e = Assert.Throws<UniteException>(() => registry.AddTestDriver("", "/a/Driver.dll"));
			Assert.Equal(TEnumUniteHRDef.UNITE_E_ZERO_LENGTH_STR, e.UniteHR);
			// Init with an unregistered ID fails with a message that names the registry.
			Assert.Contains("does not exist in the test driver registry", Assert.Throws<UniteException>(() => new TestDriverAdapter().Init("Unknown.Driver")).Message);
		}

		[Fact]
		public void DictionaryAdapterEnumeratesTheValues()
		{
			System.Collections.Hashtable table = new System.Collections.Hashtable();
			table["Test.Driver"] = "/a/Driver.dll";
			// The adapter yields the table's values rather than its keys or entries, so the single
			// item is the path.
			foreach (object value in new DictionaryEnumeratorValueAdapter(table))
				Assert.Equal("/a/Driver.dll", value);
		}

		[Fact]
		public void ReadsDriverMetadataByIdAndPath()
		{
			TestDriverAdapter byId = new TestDriverAdapter();
			byId.Init("QuickStart.MyFirstTestDriver");
			TestDriverAdapter byPath = new TestDriverAdapter();
			byPath.InitFromPath(Harness.Dir + "QuickStart.dll");
			string[] names = new string[] {"QuickStart.TestArrayList", "QuickStart.TestEventPatterns", "QuickStart.TestString"};
			// Both routes, registry ID and direct assembly path, must yield identical metadata.
			foreach (TestDriverAdapter adapter in new TestDriverAdapter[] {byId, byPath})
			{
				Assert.Equal("QuickStart.MyFirstTestDriver", adapter.TestDriverInfo.TestDriverID);
				Assert.Equal("QuickStart.MyFirstTestDriver", adapter.TestDriverInfo.TestDriverClass);
				// The array is cloned before sorting so the adapter's own array is left in its
				// order; only the set of names is checked.
				string[] sorted = (string[])adapter.TestDriverInfo.TestCaseNames.Clone();
				Array.Sort(sorted);
				Assert.Equal(names, sorted);
			}
			string id;
			byPath.GetProgID(out id);
			Assert.Equal("QuickStart.MyFirstTestDriver", id);

			UCOMIEnumString enumNames;
			byId.GetNames(out enumNames);
			string[] fetched = new string[5];
			int count;
			// Asking for 5 names when only 3 exist returns 1, the COM S_FALSE result for a short
			// fetch, with count set to 3.
			Assert.Equal(1, enumNames.Next(5, fetched, out count));
			Assert.Equal(3, count);
			// An existing name returns normally, while a missing one below surfaces as a
			// COMException.
			byId.NameExists("QuickStart.TestString");
			Assert.Throws<COMException>(() => byId.NameExists("QuickStart.Missing"));

			// A driver built in its own folder, beside the harness library only.
			string folder = Path.Combine(Path.GetTempPath(), "UniteDriver");
			Directory.CreateDirectory(folder);
			// Overwrite is set to true so that reruns can reuse the same temporary folder.
			File.Copy(Harness.Dir + "QuickStart.dll", Path.Combine(folder, "QuickStart.dll"), true);
			File.Copy(Harness.Dir + "TestHarnessLibrary.dll", Path.Combine(folder, "TestHarnessLibrary.dll"), true);
			TestDriverAdapter elsewhere = new TestDriverAdapter();
			elsewhere.InitFromPath(Path.Combine(folder, "QuickStart.dll"));
			Assert.Equal("QuickStart.MyFirstTestDriver", elsewhere.TestDriverInfo.TestDriverID);
		}

		[Fact]
		public void RunInitRefusesWithoutLicence()
		{
			TestDriverAdapter adapter = new TestDriverAdapter();
			adapter.Init("QuickStart.MyFirstTestDriver");
			// On a plain adapter, RunInit stops at the licence check with the no-license code and
			// message.
			UniteException e = Assert.Throws<UniteException>(() => adapter.RunInit());
			Assert.Equal(TEnumUniteHRDef.UNITE_E_NOLICENSE, e.UniteHR);
			Assert.Equal("There is no valid license.", e.Message);
		}

		[Fact]
		public void RunsTestCasesAndReportsToTheController()
		{
			Recorder recorder = new Recorder();
			// LicensedAdapter lets RunInit get past the licence check that the previous test shows
			// failing, and it sends the reports to the recorder.
			LicensedAdapter adapter = new LicensedAdapter("QuickStart.MyFirstTestDriver", recorder, 3000);
			adapter.TestProxy.RunInit();
			adapter.RunTestCase("QuickStart.TestArrayList", recorder);
			adapter.RunTestCase("QuickStart.TestString", recorder);
			adapter.TestProxy.RunCleanup();
			adapter.Terminate();
			string text = recorder.Text;
			// A satisfied evaluation carries its description followed by a '#'-separated source
			// file and line, so the assertions match only up to the first '#'.
			Assert.StartsWith("TEST_STEP:Init\nTEST_STEP:AddAnItem\nTEST_EVALUATION_SATISFIED:Assign 'Hello'#", text);
			Assert.Contains("TEST_STEP:AddASecondItem\nTEST_EVALUATION_SATISFIED:'Hello' == 'Hello'#", text);
			Assert.Contains("TEST_STEP:Read an item using an invalid key\nTEST_EVALUATION_SATISFIED:An expected exception of type 'System.ArgumentOutOfRangeException' occurred.\nTEST_STEP:SearchAnItem\n", text);
			Assert.Contains("error:etc_te_EVALUATION_ERR_FAILED:search the item 'hello': actual -1, expected 0#", text);
			Assert.Contains("TEST_STEP:Cleanup\nTEST_STEP:AssignString\n", text);
			Assert.EndsWith("TEST_STEP:Test the substring method using invalid parameters\nTEST_EVALUATION_SATISFIED:An expected exception of type 'System.ArgumentOutOfRangeException' occurred.", text);
			// The one failing evaluation, actual -1 against expected 0, must be the only error
			// line in the whole run.
			Assert.Equal(1, Harness.Count(recorder, "error:"));
			// The report names the line of the test's own call.
			string[] line = text.Substring(text.IndexOf("Assign 'Hello'#")).Split('\n')[0].Split('#');
			Assert.EndsWith("MyFirstTestDriver.cs", line[1]);
			// Subtracting 1 turns the reported line into an index, and that source line must hold
			// the EvalEQ call itself rather than a harness frame.
			Assert.Contains("EvalEQ((string) _arrayList[0], \"Hello\", \"Assign 'Hello'\");", File.ReadAllLines(line[1])[int.Parse(line[2]) - 1]);
		}

		[Fact]
		public void ReportsUncaughtExceptionAndStopRequest()
		{
			Recorder recorder = new Recorder();
			TestDriverAdapter adapter = Harness.Adapter(recorder);
			// The proxy wraps the throwing test directly and reuses the adapter's event monitor,
			// so its reports reach the recorder.
			TestProxy proxy = new TestProxy(new Throwing(), adapter, adapter.EventMonitor);
			proxy.RunBody();
			// The exception becomes one error line after the step line, and RunBody returns
			// normally.
			Assert.Equal("TEST_STEP:Throw\nerror:etc_te_TESTEXECUTION_ERR_UNCAUGHT_EXCEPTION:An uncaught exception of type 'System.InvalidOperationException' occurred.", recorder.Text);

			// With StopOnError set, the same error aborts the run with StopTestExecutionException
			// instead.
			recorder.StopOnError = true;
			Assert.Throws<StopTestExecutionException>(() => proxy.RunBody());
		}

		[Fact]
		public void TestCasesShareTheDriversData()
		{
			Recorder recorder = new Recorder();
			LicensedAdapter adapter = new LicensedAdapter("UniteSample.SharingTestDriverData", recorder, 3000);
			adapter.TestProxy.RunInit();
			adapter.RunTestCase("UniteSample.TestDrivers_Data_SharingData.TestCase1", recorder);
			adapter.RunTestCase("UniteSample.TestDrivers_Data_SharingData.TestCase2", recorder);
			adapter.Terminate();
			// Both cases must satisfy one evaluation each, both name values must be reported, and
			// no error may appear anywhere in the text.
			Assert.Equal(2, Harness.Count(recorder, "TEST_EVALUATION_SATISFIED:"));
			Assert.Contains("FirstName='Jane'", recorder.Text);
			Assert.Contains("LastName='Roe'", recorder.Text);
			Assert.DoesNotContain("error", recorder.Text);
		}

		[Fact]
		public void ReadsGlobalProperties()
		{
			// The adapter reads the global properties from this file; each value is text that is
			// converted to the type of the out parameter.
			File.WriteAllText(UniteRegistryHLM.UniteGlobalPropFile, "<GlobalProperties><Property Name='Host' Value='local'/><Property Name='Port' Value='80'/><Property Name='Ratio' Value='0.5'/></GlobalProperties>");
			Recorder recorder = new Recorder();
			TestDriverAdapter adapter = Harness.Adapter(recorder);
			string host;
			int port;
			double ratio;
			adapter.GetGlobalProperty("Host", out host);
			adapter.GetGlobalProperty("Port", out port);
			adapter.GetGlobalProperty("Ratio", out ratio);
			Assert.Equal("local", host);
			Assert.Equal(80, port);
			Assert.Equal(0.5, ratio);
			// Successful reads report nothing to the recorder.
			Assert.Equal("", recorder.Text);

			adapter.GetGlobalProperty("Missing", out host);
			adapter.GetGlobalProperty("Host", out port);
			// Neither a missing name nor a value that can't be converted throws; each adds one
			// property error line instead.
			Assert.Equal("error:etc_te_TESTEXECUTION_ERR_PROPERTY_ERROR:The global property 'Missing' does not exist.\nerror:etc_te_TESTEXECUTION_ERR_PROPERTY_ERROR:The value 'local' cannot be converted to a int", recorder.Text);
		}

		/// <summary>
		/// GetChild returns a raw IUnknown pointer for the requested IID, which is wrapped back
		/// into a managed interface.
		/// </summary>
		private static IUniteTestCaseControl Control(TestDriverAdapter adapter)
		{
			Guid iid = typeof(IUniteTestCaseControl).GUID;
			IntPtr unknown;
			adapter.GetChild("TestCaseControl", ref iid, out unknown);
			return (IUniteTestCaseControl)Marshal.GetObjectForIUnknown(unknown);
		}

		[Fact]
		public void BreakContinueManualSteppingAndStop()
		{
			Recorder recorder = new Recorder();
			LicensedAdapter adapter = new LicensedAdapter("QuickStart.MyFirstTestDriver", recorder, 3000);
			IUniteTestCaseControl control = Control(adapter);

			// Break is requested before the run starts, so the case pauses after its first step
			// and the recorder logs 'break'.
			control.Break();
			Thread run = new Thread(() => adapter.RunTestCase("QuickStart.TestString", recorder));
			run.Start();
			// The worker is paused once the first 'break' line has arrived.
			Harness.WaitFor(recorder, "break", 1);
			Assert.Equal("TEST_STEP:AssignString\nbreak", recorder.Text);
			// Continue releases the paused run, which then finishes all four steps with no further
			// break.
			control.Continue();
			run.Join();
			Assert.Equal(4, Harness.Count(recorder, "TEST_STEP:"));
			Assert.Equal(1, Harness.Count(recorder, "break"));

			recorder.Lines.Clear();
			// In manual mode the run pauses after every step: one Continue brings a second break
			// after two steps, and turning the mode off lets the rest finish.
			control.SetManualMode(1);
			run = new Thread(() => adapter.RunTestCase("QuickStart.TestString", recorder));
			run.Start();
			Harness.WaitFor(recorder, "break", 1);
			control.Continue();
			Harness.WaitFor(recorder, "break", 2);
			Assert.Equal(2, Harness.Count(recorder, "TEST_STEP:"));
			control.SetManualMode(0);
			run.Join();
			Assert.Equal(4, Harness.Count(recorder, "TEST_STEP:"));

			recorder.Lines.Clear();
			// When a break arrives, the recorder acts through the control itself, so the run ends
			// after its first step and RunTestCase returns on this thread.
			recorder.ControlOnBreak = control;
			control.Break();
			adapter.RunTestCase("QuickStart.TestString", recorder);
			Assert.Equal("TEST_STEP:AssignString\nbreak", recorder.Text);
			adapter.Terminate();
		}
	}
}
