/*
 * Checks the config file round trip and the tccex console runner. Config saves a config with one
 * driver id and test case into Harness.Dir and returns its path. Tccex runs tccex.exe under mono
 * with a quoted config path. It returns standard output followed by standard error, along with the
 * exit code.
 */
using System.Diagnostics;
using System.IO;
using Cyrarel.Unite.Common;
using Xunit;

namespace Unite.Tests
{
	public class ControllerTests : UniteTest
	{
		private static string Config(string driverId, string testCaseName)
		{
			UniteConfigFile config = new UniteConfigFile();
			config.SetLocalProp(driverId, testCaseName, "QuickStart", Harness.Dir);
			string file = Path.Combine(Harness.Dir, "QuickStart_UniteConfig.xml");
			config.Save(file);
			return file;
		}

		/// <summary>
		/// Both streams are read to the end before WaitForExit. Joining them, standard output
		/// first, puts a message from either stream into the returned text.
		/// </summary>
		private static string Tccex(string configFile, out int exitCode)
		{
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Harness.Dir + "tccex.exe\" \"" + configFile + "\"");
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			Process tccex = Process.Start(start);
			string output = tccex.StandardOutput.ReadToEnd() + tccex.StandardError.ReadToEnd();
			tccex.WaitForExit();
			exitCode = tccex.ExitCode;
			return output;
		}

		[Fact]
		public void ConfigFileKeepsTheChosenTestCase()
		{
			UniteConfigFile config = new UniteConfigFile();
			config.Load(Config("QuickStart.MyFirstTestDriver", "QuickStart.TestString"));
			Assert.Equal("QuickStart.MyFirstTestDriver", config.CurrentQtc.TestDriverId);
			Assert.Equal("QuickStart.TestString", config.GetFirstTestCase().TestCaseName);

			// This overload gets no test case name. The saved file, once reloaded, has neither a
			// first test case nor a current one.
			config.SetLocalProp("QuickStart.MyFirstTestDriver", "QuickStart", Harness.Dir);
			string file = Path.Combine(Harness.Dir, "NoTestCase_UniteConfig.xml");
			config.Save(file);
			config.Init();
			config.Load(file);
			Assert.Null(config.GetFirstTestCase());
			Assert.Null(config.CurrentQtc);
		}

		[Fact]
		public void TccexResolvesTheDriverAndStopsAtTheLicence()
		{
			int exitCode;
			// A known driver resolves and the run stops at the licence with exit code 1. An
			// unknown driver or a missing config file gives its message and a nonzero code.
			Assert.Equal("There is no valid license.\n", Tccex(Config("QuickStart.MyFirstTestDriver", "QuickStart.TestArrayList"), out exitCode));
			Assert.Equal(1, exitCode);

			Assert.Equal("The test driver ID 'Unknown.Driver' does not exist in the test driver registry.\n", Tccex(Config("Unknown.Driver", "Unknown.TestCase"), out exitCode));
			Assert.NotEqual(0, exitCode);

			string missing = Path.Combine(Harness.Dir, "Missing_UniteConfig.xml");
			Assert.Equal("The config file '" + missing + "' does not exist.\n", Tccex(missing, out exitCode));
			Assert.NotEqual(0, exitCode);
		}
	}
}
