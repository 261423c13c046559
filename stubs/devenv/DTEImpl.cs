// Stand-in for Visual Studio .NET (devenv.exe), which is not here and is not rebuilt. A plain
// program that opens one C# or VB project file as the solution's startup and selected project,
// loads the Unite.NET add-in as Visual Studio does, and serves the automation calls that the
// add-in and the wizards make, no more. Usage:
//   devenv <project file> [command]                 loads the add-in and runs one of its commands
//   devenv <project file> /additem <vsz> <name>     starts a wizard as Add New Item does
//   devenv /newproject <vsz> <name> <folder>        starts a wizard as New Project does
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using EnvDTE;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Win32;
using VSLangProj;

namespace Cyrarel.Unite.DevEnv
{
	/// <summary>
	/// The automation root, served as EnvDTE._DTE.
	/// </summary>
	public class DTEImpl
	{
		public const string cCSharpKind = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
		public const string cVBNetKind = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}";
		public const string cAddInProgID = "UniteExAddIn.Connect";

		private SolutionImpl m_Solution = new SolutionImpl();
		private CommandsImpl m_Commands = new CommandsImpl();
		private DebuggerImpl m_Debugger;
		private _CommandBars m_CommandBars = new _CommandBars();
		public AddInImpl AddIn = new AddInImpl();
		public Hashtable OutputPanes = new Hashtable();
		public ArrayList OpenedFiles = new ArrayList();
		public ArrayList LaunchedWizards = new ArrayList();
		public bool Quitted = false;

		public DTEImpl()
		{
			m_Debugger = new DebuggerImpl(m_Solution);
			m_Commands.Bars = m_CommandBars;
			foreach (string bar in new string[] {"MenuBar", "Project", "Class View Project", "Tools"})
			{
				m_CommandBars.Add(bar, null, null, null);
			}
			// Visual Studio's product folders, where the wizards' .vsz files lie.
			RegistryKey setup = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\VisualStudio\7.1\Setup");
			// Visual Studio's setup writes these keys once. This stub instead rewrites them under
			// HKLM every time it is constructed, pointing at folders beside itself.
			setup.CreateSubKey("VC#").SetValue("ProductDir", BaseDir + "VC#" + Path.DirectorySeparatorChar);
			setup.CreateSubKey("VB").SetValue("ProductDir", BaseDir + "Vb7" + Path.DirectorySeparatorChar);
		}

		public static string BaseDir
		{
			get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar; }
		}

		public _DTE Automation
		{
			get { return (_DTE)Cyrarel.Unite.DevEnv.Automation.Wrap(this, typeof(_DTE)); }
		}

		public string Version
		{
			get { return "7.10"; }
		}

		public SolutionImpl Solution
		{
			get { return m_Solution; }
		}

		public CommandsImpl Commands
		{
			get { return m_Commands; }
		}

		public DebuggerImpl Debugger
		{
			get { return m_Debugger; }
		}

		public object CommandBars
		{
			get { return m_CommandBars; }
		}

		public SelectedItemsImpl SelectedItems
		{
			get { return new SelectedItemsImpl(Solution.Startup); }
		}

		public WindowsImpl Windows
		{
			get { return new WindowsImpl(this); }
		}

		public ItemOperationsImpl ItemOperations
		{
			get { return new ItemOperationsImpl(this); }
		}

		public AddInsImpl AddIns
		{
			get { return new AddInsImpl(AddIn); }
		}

		public void Quit()
		{
			// Only records the call, where Visual Studio would shut down.
			Quitted = true;
		}

		/// <summary>
		/// Creates the class that a ProgID or a full class name names, from the loaded assemblies
		/// or those in this program's folder, as COM would.
		/// </summary>
		public static object CreateObject(string progId)
		{
			// COM finds a class through the registry. This stub instead scans the loaded
			// assemblies and every DLL in its own folder, matching a full type name or a single
			// ProgId attribute. The first match wins, and files that cannot be loaded are skipped.
			ArrayList assemblies = new ArrayList(AppDomain.CurrentDomain.GetAssemblies());
			foreach (string file in Directory.GetFiles(BaseDir, "*.dll"))
			{
				try
				{
					assemblies.Add(Assembly.LoadFrom(file));
				}
				catch (Exception)
				{
				}
			}
			foreach (Assembly assembly in assemblies)
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (Exception)
				{
					continue;
				}
				foreach (Type type in types)
				{
					ProgIdAttribute[] progIds = (ProgIdAttribute[])type.GetCustomAttributes(typeof(ProgIdAttribute), false);
					if (type.FullName == progId || (progIds.Length == 1 && progIds[0].Value == progId))
					{
						return Activator.CreateInstance(type);
					}
				}
			}
			throw new COMException("Class not registered: " + progId);
		}

		/// <summary>
		/// Reads the .vsz file, creates the wizard its Wizard= line names and executes it with the
		/// Param= lines as custom params.
		/// </summary>
		public wizardResult LaunchWizard(string VSZFile, ref object[] ContextParams)
		{
			string wizardName = null;
			ArrayList customParams = new ArrayList();
			foreach (string line in File.ReadAllLines(VSZFile))
			{
				if (line.StartsWith("Wizard="))
				{
					wizardName = line.Substring(7).Trim();
				}
				else if (line.StartsWith("Param="))
				{
					customParams.Add(line.Substring(6));
				}
			}
			IDTWizard wizard = (IDTWizard)CreateObject(wizardName);
			Console.WriteLine("Launching " + wizardName + " from " + VSZFile);
			LaunchedWizards.Add(wizardName);
			object[] custom = customParams.ToArray();
			wizardResult result = wizardResult.wizardResultFailure;
			// The owner handle is zero here, where Visual Studio passes its main window's handle.
			wizard.Execute(Automation, IntPtr.Zero, ref ContextParams, ref custom, ref result);
			return result;
		}

		/// <summary>
		/// Loads the add-in as Visual Studio does on its first start: once to set up its user
		/// interface, then for the session.
		/// </summary>
		public void LoadAddIn()
		{
			foreach (ext_ConnectMode mode in new ext_ConnectMode[] {ext_ConnectMode.ext_cm_UISetup, ext_ConnectMode.ext_cm_Startup})
			{
				IDTExtensibility2 addIn = (IDTExtensibility2)CreateObject(cAddInProgID);
				AddIn.Object = addIn;
				Array custom = new object[0];
				addIn.OnConnection(Automation, mode, Cyrarel.Unite.DevEnv.Automation.Wrap(AddIn, typeof(EnvDTE.AddIn)), ref custom);
				if (mode == ext_ConnectMode.ext_cm_Startup)
				{
					addIn.OnStartupComplete(ref custom);
				}
			}
		}

		public vsCommandStatus QueryStatus(string name)
		{
			vsCommandStatus status = vsCommandStatus.vsCommandStatusUnsupported;
			object text = null;
			((IDTCommandTarget)AddIn.Object).QueryStatus(name, vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref text);
			Console.WriteLine(name + ": " + status);
			return status;
		}

		/// <summary>
		/// Asks the add-in for the command's status and executes it only when it is enabled.
		/// </summary>
		public bool RunCommand(string name)
		{
			if ((QueryStatus(name) & vsCommandStatus.vsCommandStatusEnabled) == 0)
			{
				Console.WriteLine(name + " is not enabled and is not executed.");
				return false;
			}
			IDTCommandTarget target = (IDTCommandTarget)AddIn.Object;
			object varIn = null;
			object varOut = null;
			bool handled = false;
			target.Exec(name, vsCommandExecOption.vsCommandExecOptionDoDefault, ref varIn, ref varOut, ref handled);
			return handled;
		}

		public void PrintCommandBars()
		{
			foreach (CommandBar bar in m_CommandBars)
			{
				Console.WriteLine("Command bar '" + bar.Name + "':");
				foreach (CommandBarControl control in bar.Controls)
				{
					Console.WriteLine("  " + control.Caption);
					if (control is CommandBarPopup)
					{
						foreach (CommandBarControl entry in ((CommandBarPopup)control).CommandBar.Controls)
						{
							Console.WriteLine("    " + entry.Caption);
						}
					}
				}
			}
		}

		/// <summary>
		/// Starts a new project's wizard as the New Project dialog does.
		/// </summary>
		public wizardResult NewProject(string vszFile, string projectName, string folder)
		{
			object[] context = new object[] {"{0F90E1D0-4999-11D1-B6D1-00A0C90F2744}", projectName, Path.GetFullPath(folder), BaseDir, true, projectName, false};
			return LaunchWizard(vszFile, ref context);
		}

		/// <summary>
		/// Starts an item's wizard on the startup project as the Add New Item dialog does.
		/// </summary>
		public wizardResult AddItem(string vszFile, string itemName)
		{
			ProjectImpl project = Solution.Startup;
			object[] context = new object[] {"{0F90E1D1-4999-11D1-B6D1-00A0C90F2744}", project.Name, Cyrarel.Unite.DevEnv.Automation.Wrap(project.ProjectItems, typeof(ProjectItems)), Path.GetDirectoryName(project.FullName), itemName, BaseDir, false};
			return LaunchWizard(vszFile, ref context);
		}

		[STAThread]
		public static int Main(string[] args)
		{
			DTEImpl dte = new DTEImpl();
			if (args.Length == 4 && args[0] == "/newproject")
			{
				dte.LoadAddIn();
				Console.WriteLine("Wizard: " + dte.NewProject(args[1], args[2], args[3]));
				return 0;
			}
			if (args.Length == 0)
			{
				Console.Error.WriteLine("Usage: devenv <project file> [command] | <project file> /additem <vsz> <name> | /newproject <vsz> <name> <folder>");
				return 2;
			}
			dte.Solution.Open(args[0]);
			dte.LoadAddIn();
			foreach (CommandImpl command in dte.Commands)
			{
				dte.QueryStatus(command.Name);
			}
			dte.PrintCommandBars();
			if (args.Length == 2)
			{
				dte.RunCommand(args[1]);
			}
			if (args.Length == 4 && args[1] == "/additem")
			{
				Console.WriteLine("Wizard: " + dte.AddItem(args[2], args[3]));
			}
			return 0;
		}
	}

	public class AddInImpl
	{
		private object m_Object;

		public object Object
		{
			get { return m_Object; }
			set { m_Object = value; }
		}

		public string Name
		{
			get { return "Unite.NET Add-in"; }
		}

		public string ProgID
		{
			get { return DTEImpl.cAddInProgID; }
		}
	}

	public class AddInsImpl : IEnumerable
	{
		private AddInImpl m_AddIn;

		public AddInsImpl(AddInImpl addIn)
		{
			m_AddIn = addIn;
		}

		public IEnumerator GetEnumerator()
		{
			return new object[] {Automation.Wrap(m_AddIn, typeof(EnvDTE.AddIn))}.GetEnumerator();
		}
	}

	public class CommandsImpl : IEnumerable
	{
		private ArrayList m_Commands = new ArrayList();
		private _CommandBars m_Bars;

		public CommandImpl AddNamedCommand(EnvDTE.AddIn AddInInstance, string Name, string ButtonText, string Tooltip, bool MSOButton, int Bitmap, ref object[] ContextUIGUIDs, int vsCommandDisabledFlagsValue)
		{
			// Tooltip, MSOButton, Bitmap, ContextUIGUIDs and the disabled flags are ignored here;
			// Visual Studio applies them to the command's buttons and to its initial status.
			string fullName = AddInInstance.ProgID + "." + Name;
			foreach (CommandImpl command in m_Commands)
			{
				if (command.Name == fullName)
				{
					throw new ArgumentException("The command '" + fullName + "' already exists.");
				}
			}
			CommandImpl newCommand = new CommandImpl(fullName, ButtonText, m_Commands);
			m_Commands.Add(newCommand);
			return newCommand;
		}

		/// <summary>
		/// Only a full command name is matched and ID is ignored; Visual Studio also accepts a
		/// numeric index or a GUID with an ID.
		/// </summary>
		public CommandImpl Item(object index, int ID)
		{
			foreach (CommandImpl command in m_Commands)
			{
				if (command.Name == (string)index)
				{
					return command;
				}
			}
			throw new ArgumentException("There is no command '" + index + "'.");
		}

		/// <summary>
		/// Type, parent and position are ignored, so every bar is top-level, where Visual Studio
		/// nests a menu bar under its parent.
		/// </summary>
		public object AddCommandBar(string Name, vsCommandBarType Type, object CommandBarParent, int Position)
		{
			return m_Bars.Add(Name, null, null, null);
		}

		public void RemoveCommandBar(object CommandBar)
		{
			((CommandBar)CommandBar).Delete();
		}

		internal _CommandBars Bars
		{
			set { m_Bars = value; }
		}

		public int Count
		{
			get { return m_Commands.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return ((ArrayList)m_Commands.Clone()).GetEnumerator();
		}
	}

	public class CommandImpl
	{
		private string m_Name;
		private string m_ButtonText;
		private ArrayList m_Owner;

		public CommandImpl(string name, string buttonText, ArrayList owner)
		{
			m_Name = name;
			m_ButtonText = buttonText;
			m_Owner = owner;
		}

		public string Name
		{
			get { return m_Name; }
		}

		/// <summary>
		/// Puts a button for the command on the bar, before the 1-based position.
		/// </summary>
		public object AddControl(object Owner, int Position)
		{
			CommandBarControl control = ((CommandBar)Owner).Controls.Add(MsoControlType.msoControlButton, 1, null, Position, false);
			control.Caption = m_ButtonText;
			return control;
		}

		public void Delete()
		{
			m_Owner.Remove(this);
		}
	}

	public class SolutionImpl
	{
		private ArrayList m_Projects = new ArrayList();

		public ProjectImpl Startup
		{
			get { return (m_Projects.Count > 0) ? (ProjectImpl)m_Projects[0] : null; }
		}

		public ProjectImpl Open(string file)
		{
			ProjectImpl project = new ProjectImpl(file);
			m_Projects.Add(project);
			return project;
		}

		public SolutionImpl Projects
		{
			get { return this; }
		}

		public SolutionImpl SolutionBuild
		{
			get { return this; }
		}

		public object StartupProjects
		{
			get { return new object[] {Startup.Name}; }
		}

		public ProjectImpl Item(object index)
		{
			foreach (ProjectImpl project in m_Projects)
			{
				if (project.Name == (string)index)
				{
					return project;
				}
			}
			throw new ArgumentException("There is no project '" + index + "'.");
		}

		/// <summary>
		/// Copies the template project file into the destination as the named project and opens it.
		/// </summary>
		public ProjectImpl AddFromTemplate(string FileName, string Destination, string ProjectName, bool Exclusive)
		{
			// Exclusive is ignored, so the project is always appended to the open solution and the
			// first project opened stays the startup project. In Visual Studio, Exclusive set to
			// true closes the current solution first.
			Directory.CreateDirectory(Destination);
			string file = Path.Combine(Destination, ProjectName + Path.GetExtension(FileName));
			File.Copy(FileName, file, true);
			return Open(file);
		}
	}

	/// <summary>
	/// A project, read from its project file: RootNamespace, AssemblyName, OutputType and
	/// OutputPath, with Visual Studio's defaults.
	/// </summary>
	public class ProjectImpl
	{
		private string m_FullName;
		private PropertiesImpl m_Properties = new PropertiesImpl();
		private PropertiesImpl m_ConfigProperties = new PropertiesImpl();
		public ArrayList Items = new ArrayList();
		public ArrayList References = new ArrayList();

		public ProjectImpl(string file)
		{
			m_FullName = Path.GetFullPath(file);
			XmlDocument doc = new XmlDocument();
			doc.Load(m_FullName);
			string outputType = Setting(doc, "OutputType", "Library");
			m_Properties.Set("DefaultNamespace", Setting(doc, "RootNamespace", Name));
			// Visual Studio ends the folder with a backslash.
			m_Properties.Set("FullPath", Path.GetDirectoryName(m_FullName) + "\\");
			m_Properties.Set("OutputFileName", Setting(doc, "AssemblyName", Name) + ((outputType == "Library") ? ".dll" : ".exe"));
			m_Properties.Set("OutputType", (outputType == "Library") ? prjOutputType.prjOutputTypeLibrary : ((outputType == "WinExe") ? prjOutputType.prjOutputTypeWinExe : prjOutputType.prjOutputTypeExe));
			m_ConfigProperties.Set("OutputPath", Setting(doc, "OutputPath", @"bin\Debug\"));
			m_ConfigProperties.Set("StartAction", prjStartAction.prjStartActionProject);
			m_ConfigProperties.Set("StartProgram", "");
			m_ConfigProperties.Set("StartArguments", "");
		}

		private static string Setting(XmlDocument doc, string name, string defaultValue)
		{
			XmlNodeList nodes = doc.GetElementsByTagName(name);
			return (nodes.Count > 0) ? nodes[0].InnerText : defaultValue;
		}

		public string Kind
		{
			get { return (Path.GetExtension(m_FullName).ToLower() == ".vbproj") ? DTEImpl.cVBNetKind : DTEImpl.cCSharpKind; }
		}

		public string Name
		{
			get { return Path.GetFileNameWithoutExtension(m_FullName); }
		}

		public string FullName
		{
			get { return m_FullName; }
		}

		public PropertiesImpl Properties
		{
			get { return m_Properties; }
		}

		/// <summary>
		/// The configuration manager and the active configuration in one.
		/// </summary>
		public ConfigurationImpl ConfigurationManager
		{
			get { return new ConfigurationImpl(m_ConfigProperties); }
		}

		public ProjectItemsImpl ProjectItems
		{
			get { return new ProjectItemsImpl(this); }
		}

		public object Object
		{
			get { return Automation.Wrap(new VSProjectImpl(this), typeof(VSProject)); }
		}
	}

	public class ConfigurationImpl
	{
		private PropertiesImpl m_Properties;

		public ConfigurationImpl(PropertiesImpl properties)
		{
			m_Properties = properties;
		}

		public ConfigurationImpl ActiveConfiguration
		{
			get { return this; }
		}

		/// <summary>
		/// The active configuration's properties, such as StartProgram.
		/// </summary>
		public PropertiesImpl Properties
		{
			get { return m_Properties; }
		}
	}

	public class PropertiesImpl
	{
		private Hashtable m_Properties = new Hashtable();

		public void Set(string name, object value)
		{
			PropertyImpl property = new PropertyImpl();
			property.Value = value;
			m_Properties[name] = property;
		}

		public PropertyImpl Item(object index)
		{
			PropertyImpl property = (PropertyImpl)m_Properties[index];
			if (property == null)
			{
				throw new ArgumentException("There is no property '" + index + "'.");
			}
			return property;
		}
	}

	public class PropertyImpl
	{
		private object m_Value;

		public object Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}
	}

	public class ProjectItemsImpl : IEnumerable
	{
		private ProjectImpl m_Project;

		public ProjectItemsImpl(ProjectImpl project)
		{
			m_Project = project;
		}

		public ProjectImpl ContainingProject
		{
			get { return m_Project; }
		}

		public ProjectItemImpl AddFromFile(string FileName)
		{
			ProjectItemImpl item = new ProjectItemImpl(Path.GetFullPath(FileName), m_Project);
			m_Project.Items.Add(item);
			return item;
		}

		public ProjectItemImpl AddFromFileCopy(string FilePath)
		{
			return AddFromTemplate(FilePath, Path.GetFileName(FilePath));
		}

		public ProjectItemImpl AddFromTemplate(string FileName, string Name)
		{
			string file = Path.Combine(Path.GetDirectoryName(m_Project.FullName), Name);
			File.Copy(FileName, file);
			return AddFromFile(file);
		}

		public ProjectItemImpl Item(object index)
		{
			foreach (ProjectItemImpl item in m_Project.Items)
			{
				if (item.Name == (string)index)
				{
					return item;
				}
			}
			throw new ArgumentException("There is no project item '" + index + "'.");
		}

		public IEnumerator GetEnumerator()
		{
			return m_Project.Items.GetEnumerator();
		}
	}

	public class ProjectItemImpl
	{
		private string m_File;
		private ProjectImpl m_Project;

		public ProjectItemImpl(string file, ProjectImpl project)
		{
			m_File = file;
			m_Project = project;
		}

		public string Name
		{
			get { return Path.GetFileName(m_File); }
		}

		/// <summary>
		/// The index is ignored and the item's single full path is returned; Visual Studio reads
		/// the index as a 1-based position among the item's files.
		/// </summary>
		public string get_FileNames(short index)
		{
			return m_File;
		}

		public ProjectImpl ContainingProject
		{
			get { return m_Project; }
		}
	}

	public class VSProjectImpl
	{
		private ProjectImpl m_Project;

		public VSProjectImpl(ProjectImpl project)
		{
			m_Project = project;
		}

		public ProjectImpl Project
		{
			get { return m_Project; }
		}

		public VSProjectImpl References
		{
			get { return this; }
		}

		/// <summary>
		/// Records the reference; the project file is not written.
		/// </summary>
		public Reference Add(string bstrPath)
		{
			// Returns null, where VSLangProj's References.Add returns the new Reference.
			m_Project.References.Add(bstrPath);
			return null;
		}
	}

	public class SelectedItemsImpl : IEnumerable
	{
		private ProjectImpl m_Project;

		public SelectedItemsImpl(ProjectImpl project)
		{
			m_Project = project;
		}

		public IEnumerator GetEnumerator()
		{
			object[] items = (m_Project == null) ? new object[0] : new object[] {Automation.Wrap(this, typeof(SelectedItem))};
			return items.GetEnumerator();
		}

		public ProjectImpl Project
		{
			get { return m_Project; }
		}
	}

	/// <summary>
	/// The output window, whose panes print to the console and keep their text.
	/// </summary>
	public class WindowsImpl
	{
		private DTEImpl m_DTE;

		public WindowsImpl(DTEImpl dte)
		{
			m_DTE = dte;
		}

		public WindowsImpl Item(object index)
		{
			// Only the output window is known here, and any other kind throws, unlike Visual
			// Studio, which serves every tool window kind.
			if ((string)index != EnvDTE.Constants.vsWindowKindOutput)
			{
				throw new ArgumentException("There is no window '" + index + "'.");
			}
			return this;
		}

		public object Object
		{
			get { return Automation.Wrap(this, typeof(OutputWindow)); }
		}

		public OutputWindowPanesImpl OutputWindowPanes
		{
			get { return new OutputWindowPanesImpl(m_DTE.OutputPanes); }
		}
	}

	public class OutputWindowPanesImpl
	{
		private Hashtable m_Panes;

		public OutputWindowPanesImpl(Hashtable panes)
		{
			m_Panes = panes;
		}

		public OutputWindowPaneImpl Add(string Name)
		{
			OutputWindowPaneImpl pane = new OutputWindowPaneImpl();
			m_Panes[Name] = pane;
			return pane;
		}

		public OutputWindowPaneImpl Item(object index)
		{
			if (!m_Panes.Contains(index))
			{
				throw new ArgumentException("There is no output pane '" + index + "'.");
			}
			return (OutputWindowPaneImpl)m_Panes[index];
		}
	}

	public class OutputWindowPaneImpl
	{
		public StringBuilder Text = new StringBuilder();

		/// <summary>
		/// Also echoes the text to the console, which Visual Studio's pane does not do.
		/// </summary>
		public void OutputString(string Text)
		{
			this.Text.Append(Text);
			Console.Write(Text);
		}
	}

	/// <summary>
	/// Go starts the startup project's start program with its arguments; a .NET program runs
	/// under Mono where there is no Windows.
	/// </summary>
	public class DebuggerImpl
	{
		private SolutionImpl m_Solution;
		public string Output = "";

		public DebuggerImpl(SolutionImpl solution)
		{
			m_Solution = solution;
		}

		/// <summary>
		/// Always reports design mode, even during Go; Visual Studio also reports run and break
		/// modes.
		/// </summary>
		public dbgDebugMode CurrentMode
		{
			get { return dbgDebugMode.dbgDesignMode; }
		}

		/// <summary>
		/// Runs StartProgram as a plain process, with no debugger attached and regardless of
		/// StartAction, whereas Visual Studio debugs the startup project.
		/// </summary>
		public void Go(bool WaitForBreakOrEnd)
		{
			PropertiesImpl config = m_Solution.Startup.ConfigurationManager.Properties;
			string program = (string)config.Item("StartProgram").Value;
			string arguments = (string)config.Item("StartArguments").Value;
			ProcessStartInfo start = new ProcessStartInfo(program, arguments);
			if (Environment.OSVersion.Platform == PlatformID.Unix)
			{
				start = new ProcessStartInfo("mono", "\"" + program + "\" " + arguments);
			}
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			System.Diagnostics.Process process = System.Diagnostics.Process.Start(start);
			if (WaitForBreakOrEnd)
			{
				// With no debugger, the wait ends only when the process exits; Visual Studio would
				// also return at a break.
				string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
				process.WaitForExit();
				Output += output;
				Console.Write(output);
			}
		}
	}

	public class ItemOperationsImpl
	{
		private DTEImpl m_DTE;

		public ItemOperationsImpl(DTEImpl dte)
		{
			m_DTE = dte;
		}

		/// <summary>
		/// Only records and prints the file name and returns null; Visual Studio opens the file in
		/// an editor and returns its Window.
		/// </summary>
		public Window OpenFile(string FileName, string ViewKind)
		{
			m_DTE.OpenedFiles.Add(FileName);
			Console.WriteLine("Opened " + FileName);
			return null;
		}
	}
}
