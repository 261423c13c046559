// Stand-in for tccex.exe, Cyrarel's C++ test controller, which is not here and is not rebuilt.
// It does the controller's part only: reads a <project>_UniteConfig.xml, creates the
// TestDriverAdapter and drives the configured test driver and test case through the adapter's
// interfaces, printing every report that its sinks receive.
using System;
using System.IO;
using System.Runtime.InteropServices;
using Cyrarel.Unite;
using Cyrarel.Unite.Common;
using Cyrarel.Unite.Internal;

namespace Cyrarel.Unite.Tccex
{
	/// <summary>
	/// The controller's event sinks; counts the errors.
	/// </summary>
	public class Controller : IUniteTestCaseEvent, IEvberaEvent
	{
		/// <summary>
		/// The default observe timeout of event pattern steps, in milliseconds.
		/// </summary>
		public const uint cObserveTimeout = 10000;

		private int m_Errors = 0;

		public void OnError(int ErrorCode, string Description, ref int AllowRetVal)
		{
			m_Errors++;
			Console.WriteLine("Error " + ErrorCode + " " + (TEnumTecsTestExecutionError)ErrorCode + ": " + Description);
		}

		public void OnBreak()
		{
			Console.WriteLine("Break");
		}

		public void OnEvent(int EventType, string Description)
		{
			Console.WriteLine((TEnumEvberaTestBlockEvent)EventType + ": " + Description);
		}

		public static int Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.Error.WriteLine("Usage: tccex <project>_UniteConfig.xml");
				return 2;
			}
			string configFile = args[0].Trim('"');
			if (!File.Exists(configFile))
			{
				Console.Error.WriteLine("The config file '" + configFile + "' does not exist.");
				return 2;
			}
			UniteConfigFile config = new UniteConfigFile();
			config.Load(configFile);
			QualifiedTestCase qtc = config.GetFirstTestCase();
			if (qtc == null)
			{
				Console.Error.WriteLine("The config file '" + configFile + "' names no test case.");
				return 2;
			}

			Controller controller = new Controller();
			TestDriverAdapter adapter = new TestDriverAdapter();
			try
			{
				adapter.Init(qtc.TestDriverId);
				IUniteTestCaseControl control;
				adapter.Init(cObserveTimeout, controller, controller, out control);
				adapter.RunInit();

				Guid iid = typeof(IUniteTestCase).GUID;
				IntPtr unknown;
				adapter.CreateInstance(IntPtr.Zero, qtc.TestCaseName, ref iid, out unknown);
				object testCase = Marshal.GetObjectForIUnknown(unknown);
				((IUniteInitTestCase)testCase).Init(controller, controller, out control);
				((IUniteTestCase)testCase).RunInit();
				((IUniteTestCase)testCase).RunBody();
				((IUniteTestCase)testCase).RunCleanup();

				adapter.RunCleanup();
				adapter.Terminate();
			}
			catch (UniteException e)
			{
				Console.Error.WriteLine(e.Message);
				return 1;
			}
			return (controller.m_Errors == 0) ? 0 : 1;
		}
	}
}
