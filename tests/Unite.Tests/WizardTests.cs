/*
 * Drives the IDE add-in and the wizards through a DTEImpl host, fills the wizard dialogs through
 * their private controls, and checks the helpers that parse wizard parameters and replace template
 * tags. Harness.Answer hands each form that appears to a callback, and Finish uses it to type into
 * a box, click Finish, and record and close each warning dialog. Compile repeats the wizards' tag
 * replacement on the C# templates and builds the result, so a template that no longer compiles
 * fails here. The inheritance driver it produces is then loaded to check its metadata.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Cyrarel.Unite.DevEnv;
using Cyrarel.Unite.Internal;
using Cyrarel.Unite.Wizards;
using EnvDTE;
using Extensibility;
using Xunit;

namespace Unite.Tests
{
	public class WizardTests : UniteTest
	{
		private static object Field(Form form, string name)
		{
			// A misspelled field name makes GetField return null and GetValue throw.
			return form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		/// <summary>
		/// Fills the dialog's boxes in turn and clicks Finish after each, answering the warnings.
		/// </summary>
		private static ArrayList Finish(Form dialog, string box, string[] texts)
		{
			ArrayList warnings = new ArrayList();
			int step = 0;
			using (Harness.Answer(delegate(Form form)
			{
				// Any other form is a warning box; its title is recorded and it is closed so the
				// dialog resumes.
				if (form != dialog)
				{
					warnings.Add(form.Text);
					form.Close();
				}
				else if (step == warnings.Count)
				{
					((TextBox)Field(form, box)).Text = texts[step++];
					// The click is posted so it runs after this callback returns; text n is typed
					// only after n warnings have closed, e.g. "" gives warning 1, "My Case"
					// warning 2, "MyCase" closes with OK.
					form.BeginInvoke((MethodInvoker)delegate { ((Button)Field(form, "btnFinish")).PerformClick(); });
				}
			}))
			{
				// Only a text the dialog accepts can end it with OK.
				Assert.Equal(DialogResult.OK, dialog.ShowDialog());
			}
			// Every text must have been used, so each rejected text produced exactly one warning.
			Assert.Equal(texts.Length, step);
			return warnings;
		}

		[Fact]
		public void ReachesBothWizardsThroughTheirVszAndStopsAtTheLicence()
		{
			DTEImpl dte = new DTEImpl();
			string folder = Path.Combine(Harness.Dir, "WizardHost");
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "WizardHost.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"/>");
			dte.Solution.Open(Path.Combine(folder, "WizardHost.csproj"));
			UniteExAddIn.Connect connect = new UniteExAddIn.Connect();
			// OnConnection takes the custom array by ref, so an empty array is passed.
			Array custom = new object[0];
			connect.OnConnection(dte.Automation, ext_ConnectMode.ext_cm_Startup, Automation.Wrap(dte.AddIn, typeof(AddIn)), ref custom);
			object varIn = null;
			object varOut = null;
			bool handled = false;
			connect.Exec("UniteExAddIn.Connect.Cmd_StartTCWizard_OnStartupProj", vsCommandExecOption.vsCommandExecOptionDoDefault, ref varIn, ref varOut, ref handled);

			string newProject = Path.Combine(Harness.Dir, "NewDriver");
			// Creating a driver project from the .vsz fails; the checks after it require both
			// wizards to have been launched, yet no startup items, project folder or registry
			// entry to exist.
			Assert.Equal(wizardResult.wizardResultFailure, dte.NewProject(Harness.Dir + "VC#\\CSharpProjects\\UniteTestDriver.vsz", "NewDriver", newProject));
			Assert.Equal(new object[] {"Cyrarel.Unite.Wizards.TestCaseWizard", "Cyrarel.Unite.Wizards.TestDriverWizard"}, dte.LaunchedWizards.ToArray());
			Assert.Empty(dte.Solution.Startup.Items);
			Assert.False(Directory.Exists(newProject));
			TestDriverRegistry registry = new TestDriverRegistry();
			registry.Load();
			Assert.Null(registry.Resolve("NewDriver"));
		}

		[Fact]
		public void DialogsValidateTheirInput()
		{
			TestCaseWizardDlg testCase = new TestCaseWizardDlg(false);
			testCase.NamespaceName = "Acme.Tests";
			// The empty name and the name containing a space each raise a 'Test case wizard'
			// warning, and only 'MyCase' is accepted.
			Assert.Equal(new object[] {"Test case wizard", "Test case wizard"}, Finish(testCase, "txtTestCaseName", new string[] {"", "My Case", "MyCase"}).ToArray());
			Assert.Equal("MyCase", testCase.TestCaseName);
			Assert.True(testCase.InheritanceModel);

			TestDriverWizardDlg driver = new TestDriverWizardDlg();
			driver.TestDriverName = "MyDriver";
			TextBox prefix = (TextBox)Field(driver, "txtPrefix");
			prefix.Text = "Acme";
			// OnValidated is protected, so it is invoked by reflection; the dialog then rebuilds
			// the namespace from prefix and driver name, giving Acme.MyDriver.
			typeof(Control).GetMethod("OnValidated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(prefix, new object[] {EventArgs.Empty});
			Assert.Equal("Acme.MyDriver", driver.TestDriverNamespace);
			// 'Ac me' raises one warning, and ' Acme ' is accepted and stored trimmed as 'Acme'.
			Assert.Equal(new object[] {"Test driver wizard"}, Finish(driver, "txtPrefix", new string[] {"Ac me", " Acme "}).ToArray());
			Assert.Equal("Acme", driver.Prefix);
			Assert.Equal(TestDriverWizardDlg.THarnessLibUsage.cInheritance, driver.HarnessLibUsage);
		}

		[Fact]
		public void ParamExtractorAndFileTagReplacer()
		{
			// The array mixes a non-string, a quoted entry with spaces around '=', an entry with
			// no key and a padded entry; PROJECT_TYPE must come out as VBPROJ, and a missing key
			// gives an empty string.
			object[] custom = new object[] {1, "\"PROJECT_TYPE = CSPROJ\"", "=VBPROJ", "HARNESSLIBUSAGE=INHERITANCE", " PROJECT_TYPE=VBPROJ "};
			Assert.Equal("VBPROJ", ParamExtractor.Extract("PROJECT_TYPE", ref custom));
			Assert.Equal("INHERITANCE", ParamExtractor.Extract("HARNESSLIBUSAGE", ref custom));
			Assert.Equal("", ParamExtractor.Extract("MISSING", ref custom));

			string file = Path.Combine(Harness.Dir, "Tags.txt");
			// Every occurrence of a tag is replaced, so {{A}} is replaced twice.
			File.WriteAllText(file, "{{A}} and {{B}}, {{A}} again");
			ArrayList tags = Tags("{{A}}", "one", "{{B}}", "two");
			FileTagReplacer.ReplaceTags(file, ref tags);
			Assert.Equal("one and two, one again", File.ReadAllText(file));
		}

		private static ArrayList Tags(params string[] pairs)
		{
			ArrayList tags = new ArrayList();
			// Each TParamValue is created by reflection from the wizard assembly, one per
			// name/value pair; an odd-length list throws on pairs[i + 1].
			for (int i = 0; i < pairs.Length; i += 2)
				tags.Add(Activator.CreateInstance(typeof(FileTagReplacer).Assembly.GetType("Cyrarel.Unite.Wizards.TParamValue"), new object[] {pairs[i], pairs[i + 1]}));
			return tags;
		}

		/// <summary>
		/// Copies the templates with their tags replaced, as the wizards do, and compiles them.
		/// </summary>
		private static void Compile(string output, ArrayList tags, params string[] templates)
		{
			string[] files = new string[templates.Length];
			for (int i = 0; i < templates.Length; i++)
			{
				// The index prefix keeps the generated file names distinct within one compilation.
				files[i] = Path.Combine(Harness.Dir, "Generated" + i + "_" + Path.GetFileName(templates[i]));
				File.Copy(Path.Combine(Harness.Dir, "Templates/CSharp/" + templates[i]), files[i], true);
				// The shared list is copied so that the per-file TCName tag never reaches the
				// other files.
				ArrayList fileTags = new ArrayList(tags);
				if (templates[i].StartsWith("TestCase/"))
					fileTags.AddRange(Tags("{{TCName}}", Path.GetFileNameWithoutExtension(templates[i]) + "Case"));
				FileTagReplacer.ReplaceTags(files[i], ref fileTags);
			}
			CompilerParameters parameters = new CompilerParameters(new string[] {"System.dll", Harness.Dir + "TestHarnessLibrary.dll"}, Path.Combine(Harness.Dir, output));
			CompilerResults results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromFile(parameters, files);
			// Warnings are allowed, but any error fails the test with its text.
			foreach (CompilerError error in results.Errors)
				Assert.True(error.IsWarning, error.ToString());
		}

		[Fact]
		public void TemplatesCompileAndTheInheritanceDriverLoads()
		{
			// TimeNow takes the current time, so the generated text changes from run to run but
			// compiles the same way.
			ArrayList tags = Tags("{{TDName}}", "MyDriver", "{{TDPrefix}}", "Acme", "{{TDNamespace}}", "Acme.Drivers", "{{TCNamespace}}", "Acme.Drivers", "{{TimeNow}}", DateTime.Now.ToString());
			Compile("AcmeDrivers.dll", tags, "TestDriver/TdInheritance/TestDriver.cs", "TestDriver/SampleTestCase.cs", "TestCase/uniteTsInheritance.cs", "TestCase/uniteTsInheritanceSamples.cs");
			// Only the inheritance build is loaded below; the delegation build just has to
			// compile.
			Compile("AcmeDelegation.dll", tags, "TestDriver/TdDelegation/TestDriver.cs", "TestCase/uniteTsDelegation.cs", "TestCase/uniteTsDelegationSamples.cs");

			TestDriverAdapter adapter = new TestDriverAdapter();
			adapter.InitFromPath(Path.Combine(Harness.Dir, "AcmeDrivers.dll"));
			Assert.Equal("Acme.MyDriver", adapter.TestDriverInfo.TestDriverID);
			string[] names = adapter.TestDriverInfo.TestCaseNames;
			Array.Sort(names);
			// SampleTestCase keeps its own name because it lies outside TestCase/, while the other
			// two carry the generated Case suffix.
			Assert.Equal(new string[] {"Acme.Drivers.SampleTestCase", "Acme.Drivers.uniteTsInheritanceCase", "Acme.Drivers.uniteTsInheritanceSamplesCase"}, names);
		}
	}
}
