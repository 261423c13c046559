/*
 * Drives the add-in through a simulated host (DTEImpl) to check command and menu registration, the
 * test case chooser, driver registry edits made from its tree, the developer commands,
 * disconnection and the property dialog. Each test builds a fresh DTEImpl and opens a project
 * written by Project under Harness.Dir. It then either loads the add-in through the host or
 * connects it directly with Connect, and runs commands through Exec. Modal dialogs are handled by
 * a delegate given to Harness.Answer, which receives the forms shown while its scope is open.
 * Registry changes are checked by loading a new TestDriverRegistry.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Cyrarel.Unite.Common;
using Cyrarel.Unite.DevEnv;
using Cyrarel.Unite.Internal;
using EnvDTE;
using Extensibility;
using Microsoft.Office.Core;
using UniteExAddIn;
using Xunit;

namespace Unite.Tests
{
	public class AddInTests : UniteTest
	{
		/// <summary>
		/// Prefix that Exec puts before a short command name to form the full name passed to
		/// Connect.Exec.
		/// </summary>
		private const string cCmd = "UniteExAddIn.Connect.";

		/// <summary>
		/// Writes a minimal SDK-style project with the given OutputType into a folder named after
		/// the project and returns the file path. The folder is created if missing and the file is
		/// overwritten. "Library" gives a project the commands accept, while "Exe" gives one that
		/// Cmd_SetTC_OnStartupProj rejects with "Wrong project".
		/// </summary>
		private static string Project(string name, string outputType)
		{
			string folder = Path.Combine(Harness.Dir, name);
			Directory.CreateDirectory(folder);
			string file = Path.Combine(folder, name + ".csproj");
			File.WriteAllText(file, "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><OutputType>" + outputType + "</OutputType></PropertyGroup></Project>");
			return file;
		}

		/// <summary>
		/// The add-in connected without its licence check at startup, as the host would for
		/// commands that are enabled.
		/// </summary>
		private static Connect Connect(DTEImpl dte)
		{
			Connect connect = new Connect();
			// OnConnection takes the custom array by ref, so it needs a local variable; the empty
			// array carries no custom arguments.
			Array custom = new object[0];
			connect.OnConnection(dte.Automation, ext_ConnectMode.ext_cm_Startup, Automation.Wrap(dte.AddIn, typeof(AddIn)), ref custom);
			// Stores this instance as the host's add-in object, so the host side refers to the
			// same Connect the test drives.
			dte.AddIn.Object = connect;
			return connect;
		}

		/// <summary>
		/// Input, output and the handled flag are discarded, so a test sees a command's effects
		/// only through the host, files and dialogs.
		/// </summary>
		private static void Exec(Connect connect, string command)
		{
			object varIn = null;
			object varOut = null;
			bool handled = false;
			connect.Exec(cCmd + command, vsCommandExecOption.vsCommandExecOptionDoDefault, ref varIn, ref varOut, ref handled);
		}

		/// <summary>
		/// Executes the command, closing each message box it shows; returns their captions.
		/// </summary>
		private static object[] ExecClosingBoxes(Connect connect, string command)
		{
			// Captions are collected in the order the boxes appear. Closing each box lets the
			// modal call return so the command can finish.
			ArrayList captions = new ArrayList();
			using (Harness.Answer(delegate(Form form)
			{
				captions.Add(form.Text);
				form.Close();
			}))
			{
				Exec(connect, command);
			}
			// If the command showed no box, this is an empty array.
			return captions.ToArray();
		}

		/// <summary>
		/// Each caption is followed by ";", so a bar with controls A and B gives "A;B;" and an
		/// empty bar gives "".
		/// </summary>
		private static string Captions(CommandBar bar)
		{
			string captions = "";
			foreach (CommandBarControl control in bar.Controls)
				captions += control.Caption + ";";
			return captions;
		}

		[Fact]
		public void LoadsOnceWithItsMenusAndStopsAtTheLicence()
		{
			DTEImpl dte = new DTEImpl();
			dte.Solution.Open(Project("Calc", "Library"));
			dte.LoadAddIn();
			dte.LoadAddIn();
			// The add-in is loaded twice but still has 9 commands, so a repeated load does not
			// register them again.
			Assert.Equal(9, dte.Commands.Count);
			_CommandBars bars = (_CommandBars)dte.CommandBars;
			string menu = "Choose testcase...;Execute testcase;Add new testcase...;";
			Assert.Equal(menu, Captions(bars["Project"]));
			Assert.Equal(menu, Captions(bars["Class View Project"]));
			Assert.Equal("Unite.NET;", Captions(bars["Tools"]));
			// The Tools bar holds only the popup checked above; the loop keeps the last control,
			// which is that popup.
			CommandBarPopup tools = null;
			foreach (CommandBarControl control in bars["Tools"].Controls)
				tools = (CommandBarPopup)control;
			Assert.Equal("Add new testcase...;Execute testcase;Choose testcase...;Unite help;", Captions(tools.CommandBar));
			Assert.Equal("Go;Choose test case;Add new test case;Show the unite help;", Captions(bars["Unite.NET"]));
			// Loaded through the host, the add-in stops at its licence check, so every command
			// reports invisible and running it through the host returns false.
			foreach (CommandImpl command in dte.Commands)
			{
				Assert.Equal(vsCommandStatus.vsCommandStatusInvisible, dte.QueryStatus(command.Name));
				Assert.False(dte.RunCommand(command.Name));
			}
		}

		[Fact]
		public void ChoosesAndExecutesATestCase()
		{
			// With immediate execution off, choosing a test case only saves it to the config file
			// and does not run it.
			UniteRegistryHCU.ExecImmediatly = false;
			DTEImpl dte = new DTEImpl();
			string project = Project("Chosen", "Library");
			dte.Solution.Open(project);
			Connect connect = Connect(dte);
			// The config file sits beside the project and is named after it. It is deleted so the
			// first command starts with no chosen test case.
			string config = Path.GetDirectoryName(project) + "\\Chosen_UniteConfig.xml";
			File.Delete(config);

			// Under the root node, the delegate finds the "QuickStart" prefix and expands its
			// first driver node so its test case nodes exist. It then selects
			// QuickStart.TestString and confirms with OK.
			Action<Form> choose = delegate(Form form)
			{
				TreeView tree = Harness.Find<TreeView>(form, null);
				foreach (TreeNode prefix in tree.Nodes[0].Nodes)
					if (prefix.Text == "QuickStart")
					{
						prefix.Nodes[0].Expand();
						foreach (TreeNode testCase in prefix.Nodes[0].Nodes)
							if (testCase.Text == "QuickStart.TestString")
								tree.SelectedNode = testCase;
					}
				Harness.Find<Button>(form, "&OK").PerformClick();
			};
			using (Harness.Answer(choose))
			{
				Exec(connect, "Cmd_SetTC_OnStartupProj");
			}
			UniteConfigFile file = new UniteConfigFile();
			file.Load(config);
			Assert.Equal("QuickStart.MyFirstTestDriver", file.CurrentQtc.TestDriverId);
			Assert.Equal("QuickStart.TestString", file.CurrentQtc.TestCaseName);

			// Executing sets the startup project to run tccex.exe with the quoted config path. The
			// run's licence message shows in the debugger output.
			Exec(connect, "Cmd_ExecTC_OnSelectedProj");
			PropertiesImpl startup = dte.Solution.Startup.ConfigurationManager.Properties;
			Assert.Equal(Harness.Dir + "tccex.exe", startup.Item("StartProgram").Value);
			Assert.Equal("\"" + config + "\"", startup.Item("StartArguments").Value);
			Assert.Equal(VSLangProj.prjStartAction.prjStartActionProgram, startup.Item("StartAction").Value);
			Assert.Equal("There is no valid license.\n", dte.Debugger.Output);

			// Executed with no test case set: chosen with immediate execution, it runs once.
			File.Delete(config);
			// Output is cleared so the next assertion sees only the second run.
			dte.Debugger.Output = "";
			UniteRegistryHCU.ExecImmediatly = true;
			using (Harness.Answer(choose))
			{
				Exec(connect, "Cmd_ExecTC_OnStartupProj");
			}
			// The flag is static and shared, so it is reset for the tests that follow.
			UniteRegistryHCU.ExecImmediatly = false;
			Assert.Equal("There is no valid license.\n", dte.Debugger.Output);
		}

		[Fact]
		public void RemovesAndAddsADriverThroughTheTree()
		{
			DTEImpl dte = new DTEImpl();
			dte.Solution.Open(Project("Removing", "Library"));
			Connect connect = Connect(dte);
			bool added = false;
			// Two forms reach this delegate. The file dialog opened by AddTdToTdRegistry adds
			// SharingData.dll. The chooser first has its UniteSample driver removed, and after the
			// add it is closed.
			using (Harness.Answer(delegate(Form form)
			{
				if (form.Text == "Select test driver assembly")
				{
					foreach (Control control in form.Controls)
						if (control is ComboBox && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
							control.Text = Harness.Dir + "SharingData.dll";
					Harness.Find<Button>(form, "Open").PerformClick();
					added = true;
					return;
				}
				TreeView tree = Harness.Find<TreeView>(form, null);
				foreach (TreeNode prefix in tree.Nodes[0].Nodes)
					if (prefix.Text == "UniteSample" && !added)
					{
						prefix.Expand();
						System.Drawing.Rectangle bounds = prefix.Nodes[0].Bounds;
						// OnMouseDown is protected, so reflection raises a right-click two pixels
						// inside the node's bounds to open the node's context menu.
						typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] {new MouseEventArgs(MouseButtons.Right, 1, bounds.X + 2, bounds.Y + 2, 0)});
						Assert.Equal("Remove Test Driver", tree.ContextMenu.MenuItems[0].Text);
						tree.ContextMenu.MenuItems[0].PerformClick();
						TestDriverRegistry removed = new TestDriverRegistry();
						removed.Load();
						Assert.Null(removed.Resolve("UniteSample.SharingTestDriverData"));
						// BeginInvoke posts the add, so it runs after this handler returns, while
						// the chooser's message loop is still running.
						form.BeginInvoke((MethodInvoker)delegate { Harness.Find<TestDriverTreeCtrl>(form, null).AddTdToTdRegistry(); });
						return;
					}
				if (added)
					form.Close();
			}))
			{
				Exec(connect, "Cmd_SetTC_OnStartupProj");
			}
			Assert.True(added);
			TestDriverRegistry registry = new TestDriverRegistry();
			registry.Load();
			Assert.Equal(Harness.Dir + "SharingData.dll", registry.Resolve("UniteSample.SharingTestDriverData"));
		}

		[Fact]
		public void ListsAndRemovesADriverWhoseIdHasNoDot()
		{
			// The id has no dot, so the tree lists this driver under a prefix node with empty
			// text.
			new TestDriverRegistry().AddTestDriver("PlainDriver", Harness.Dir + "QuickStart.dll");
			DTEImpl dte = new DTEImpl();
			dte.Solution.Open(Project("Plain", "Library"));
			Connect connect = Connect(dte);
			string listed = null;
			using (Harness.Answer(delegate(Form form)
			{
				TreeView tree = Harness.Find<TreeView>(form, null);
				listed = "";
				TreeNode plain = null;
				foreach (TreeNode prefix in tree.Nodes[0].Nodes)
					foreach (TreeNode driver in prefix.Nodes)
					{
						// Each driver is recorded as "prefix.driver;", so the dotless id becomes
						// ".PlainDriver;".
						listed += prefix.Text + "." + driver.Text + ";";
						if (prefix.Text == "")
							plain = driver;
					}
				// Expanding the prefix and then the driver fills in the driver's child nodes,
				// which are counted next, and gives it bounds for the right-click.
				plain.Parent.Expand();
				plain.Expand();
				listed += plain.Nodes.Count;
				System.Drawing.Rectangle bounds = plain.Bounds;
				typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] {new MouseEventArgs(MouseButtons.Right, 1, bounds.X + 2, bounds.Y + 2, 0)});
				tree.ContextMenu.MenuItems[0].PerformClick();
				form.Close();
			}))
			{
				Exec(connect, "Cmd_SetTC_OnStartupProj");
			}
			// For example
			// "QuickStart.MyFirstTestDriver;.PlainDriver;UniteSample.SharingTestDriverData;3"
			// splits into four parts. There is no empty part, because the count follows the last
			// ";".
			string[] drivers = listed.Split(';');
			Array.Sort(drivers);
			Assert.Equal(new string[] {".PlainDriver", "3", "QuickStart.MyFirstTestDriver", "UniteSample.SharingTestDriverData"}, drivers);
			TestDriverRegistry registry = new TestDriverRegistry();
			registry.Load();
			Assert.Null(registry.Resolve("PlainDriver"));
		}

		[Fact]
		public void DevTestHelpAndRemoveUnite()
		{
			DTEImpl dte = new DTEImpl();
			dte.Solution.Open(Project("Tools", "Library"));
			Connect connect = Connect(dte);
			// Cmd_DevTest writes one line per command bar to the add-in's output pane, giving the
			// bar's name twice.
			Exec(connect, "Cmd_DevTest");
			Assert.Equal("MenuBar MenuBar\r\nProject Project\r\nClass View Project Class View Project\r\nTools Tools\r\nUnite.NET Unite.NET\r\n", ((OutputWindowPaneImpl)dte.OutputPanes["Cyrarel"]).Text.ToString());

			Assert.Equal(new object[] {"No help available"}, ExecClosingBoxes(connect, "Cmd_ShowHelp"));

			// Removing the add-in quits the host, leaves 2 of the 9 commands and empties every
			// menu. Its own bar is deleted, so the indexer throws.
			Exec(connect, "Cmd_RemoveUnite");
			Assert.True(dte.Quitted);
			Assert.Equal(2, dte.Commands.Count);
			_CommandBars bars = (_CommandBars)dte.CommandBars;
			Assert.Equal("", Captions(bars["Project"]) + Captions(bars["Class View Project"]) + Captions(bars["Tools"]));
			Assert.Throws<ArgumentException>(() => bars["Unite.NET"]);
		}

		[Fact]
		public void UnloadedByTheUserAfterALaterConnect()
		{
			DTEImpl dte = new DTEImpl();
			dte.Solution.Open(Project("Later", "Library"));
			dte.LoadAddIn();
			Connect connect = new Connect();
			Array custom = new object[0];
			// This connection is made after startup, unlike the Connect helper.
			connect.OnConnection(dte.Automation, ext_ConnectMode.ext_cm_AfterStartup, Automation.Wrap(dte.AddIn, typeof(AddIn)), ref custom);
			ArrayList captions = new ArrayList();
			using (Harness.Answer(delegate(Form form)
			{
				captions.Add(form.Text);
				form.Close();
			}))
			{
				connect.OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);
			}
			// No box is shown when the user closes the add-in, yet its menus and bar are still
			// removed.
			Assert.Empty(captions);
			_CommandBars bars = (_CommandBars)dte.CommandBars;
			Assert.Equal("", Captions(bars["Project"]) + Captions(bars["Class View Project"]) + Captions(bars["Tools"]));
			Assert.Throws<ArgumentException>(() => bars["Unite.NET"]);
		}

		[Fact]
		public void RefusesAProjectThatIsNoLibrary()
		{
			DTEImpl dte = new DTEImpl();
			dte.Solution.Open(Project("Program", "Exe"));
			Connect connect = Connect(dte);
			Assert.Equal(new object[] {"Wrong project"}, ExecClosingBoxes(connect, "Cmd_SetTC_OnStartupProj"));
		}

		[Fact]
		public void PropertyDlgEditsNameOnlyOfANewProperty()
		{
			// The same property goes through both passes. The first pass sees it new, with the
			// name editable, and sets "Host". The second pass finds the name disabled and changes
			// only the value.
			GlobalProperty property = new GlobalProperty();
			foreach (string value in new string[] {"local", "remote"})
			{
				PropertyDlg dialog = new PropertyDlg(property);
				using (Harness.Answer(delegate(Form form)
				{
					// The name and value boxes are private fields of PropertyDlg, so they are read
					// by reflection.
					TextBox name = (TextBox)typeof(PropertyDlg).GetField("txtPropName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
					TextBox text = (TextBox)typeof(PropertyDlg).GetField("txtPropValue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
					if (name.Enabled)
						name.Text = "Host";
					Assert.Equal(value == "local", name.Enabled);
					text.Text = value;
					Harness.Find<Button>(form, "&OK").PerformClick();
				}))
				{
					Assert.Equal(DialogResult.OK, dialog.ShowDialog());
				}
				Assert.Equal("Host", property.Name);
				Assert.Equal(value, property.Value);
			}
		}
	}
}
