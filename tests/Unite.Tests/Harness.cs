using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Cyrarel.Unite;
using Cyrarel.Unite.Common;
using Cyrarel.Unite.Internal;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Unite.Tests
{
	/// <summary>
	/// The controller's sinks: records every report as "kind:text".
	/// </summary>
	public class Recorder : IUniteTestCaseEvent, IEvberaEvent
	{
		public ArrayList Lines = ArrayList.Synchronized(new ArrayList());
		public bool StopOnError = false;
		public IUniteTestCaseControl ControlOnBreak = null;

		public void OnError(int ErrorCode, string Description, ref int AllowRetVal)
		{
			Lines.Add("error:" + (TEnumTecsTestExecutionError)ErrorCode + ":" + Description);
			AllowRetVal = StopOnError ? 1 : 0;
		}

		public void OnBreak()
		{
			Lines.Add("break");
			if (ControlOnBreak != null)
				ControlOnBreak.Stop();
		}

		public void OnEvent(int EventType, string Description)
		{
			Lines.Add(((TEnumEvberaTestBlockEvent)EventType).ToString().Replace("etc_te_TESTBLOCK_", "") + ":" + Description);
		}

		public string Text
		{
			get { return String.Join("\n", (string[])Lines.ToArray(typeof(string))); }
		}
	}

	/// <summary>
	/// The adapter past its licence check: loads the domain and creates the driver as RunInit does.
	/// </summary>
	public class LicensedAdapter : TestDriverAdapter
	{
		public LicensedAdapter(string driverId, Recorder recorder, int observeTimeout)
		{
			Init(driverId);
			IUniteTestCaseControl control;
			Init((uint)observeTimeout, recorder, recorder, out control);
			m_TestDomain.Load();
			testProxy = m_TestDomain.RemoteTestDriver.CreateTestDriver(this, m_EventMonitor);
		}

		/// <summary>
		/// Runs the test case as the controller does: CreateInstance, then its blocks.
		/// </summary>
		public void RunTestCase(string name, Recorder recorder)
		{
			Guid iid = typeof(IUniteTestCase).GUID;
			IntPtr unknown;
			CreateInstance(IntPtr.Zero, name, ref iid, out unknown);
			object testCase = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(unknown);
			IUniteTestCaseControl control;
			((IUniteInitTestCase)testCase).Init(recorder, recorder, out control);
			((IUniteTestCase)testCase).RunInit();
			((IUniteTestCase)testCase).RunBody();
			((IUniteTestCase)testCase).RunCleanup();
		}
	}

	/// <summary>
	/// Each test class derives from it, so the sample drivers are registered for every test.
	/// </summary>
	public class UniteTest
	{
		public UniteTest()
		{
			Harness.RegisterSamples();
		}
	}

	public static class Harness
	{
		public static string Dir
		{
			get { return UniteRegistryHLM.UniteRootDir; }
		}

		/// <summary>
		/// Waits up to ten seconds for the recorder to hold count lines that contain text.
		/// </summary>
		public static void WaitFor(Recorder recorder, string text, int count)
		{
			DateTime end = DateTime.Now.AddSeconds(10);
			while (Count(recorder, text) < count && DateTime.Now < end)
				System.Threading.Thread.Sleep(20);
			Xunit.Assert.Equal(count, Count(recorder, text));
		}

		public static int Count(Recorder recorder, string text)
		{
			int count = 0;
			foreach (string line in recorder.Lines.ToArray())
				if (line.IndexOf(text) >= 0)
					count++;
			return count;
		}

		/// <summary>
		/// Answers the dialogs that a call shows: every tick hands each visible form to answer.
		/// After thirty seconds every form is closed, so that a test cannot hang.
		/// </summary>
		public static System.Windows.Forms.Timer Answer(Action<Form> answer)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form form in new ArrayList(Application.OpenForms))
				{
					if (form.Visible && DateTime.Now > end)
						form.Close();
					else if (form.Visible)
					{
						try
						{
							answer(form);
						}
						catch (Exception e)
						{
							Console.WriteLine(e);
							form.Close();
						}
					}
				}
			};
			timer.Start();
			return timer;
		}

		public static T Find<T>(Control parent, string text) where T : Control
		{
			foreach (Control control in parent.Controls)
			{
				if (control is T && (text == null || control.Text == text))
					return (T)control;
				T found = Find<T>(control, text);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// An adapter with the controller's sinks and no driver loaded.
		/// </summary>
		public static TestDriverAdapter Adapter(Recorder recorder)
		{
			TestDriverAdapter adapter = new TestDriverAdapter();
			IUniteTestCaseControl control;
			adapter.Init(1000, recorder, recorder, out control);
			return adapter;
		}

		public static void RegisterSamples()
		{
			TestDriverRegistry registry = new TestDriverRegistry();
			registry.AddTestDriver("QuickStart.MyFirstTestDriver", Dir + "QuickStart.dll");
			registry.AddTestDriver("UniteSample.SharingTestDriverData", Dir + "SharingData.dll");
		}
	}
}
