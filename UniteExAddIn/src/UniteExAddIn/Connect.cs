/*
 * Connects the add-in to the Visual Studio host and exposes its test-case actions as named
 * commands. OnConnection stores the host objects, builds the environment wrappers and, in UI setup
 * or startup modes, writes default registry settings and creates the commands. Those commands are
 * placed on the Project and Class View Project context menus, a Tools submenu and a toolbar,
 * reusing any found from an earlier load. The host then calls QueryStatus to show or hide each
 * command from the license flag and the current projects, and Exec to route a command name to a
 * Vc7Env, UniteEnv or help action. ManagedProject wraps one project: it classifies its language
 * and derives its folder and config file path.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Office.Core;
using System.Diagnostics;
using System.IO;
using EnvDTE;
using Cyrarel.Unite.Common;
using Cyrarel.Licensing;
using VSLangProj;

namespace UniteExAddIn
{
    /// <summary>The object for implementing an Add-in.</summary>
    /// <seealso class='IDTExtensibility2' />
    [System.Runtime.InteropServices.ProgIdAttribute("UniteExAddIn.Connect")]
    [System.Runtime.InteropServices.GuidAttribute("9AA3D891-5B3E-4A3E-A8C3-A7F93951BD32")]
    public class Connect : Extensibility.IDTExtensibility2, EnvDTE.IDTCommandTarget
    {
        public const string cUniteToolWndTitle = "Unite.NET Test Drivers";

        /// <summary>
        /// These captions are shared by the startup and selected-project variants of each command.
        /// CreateAllUniteCommands and RemoveAllUniteCommands find existing context menu controls by
        /// comparing against them, so renaming one leaves controls from an earlier load unmatched.
        /// </summary>
        public const string cCtxMenuExecTC = "Execute testcase";
        public const string cCtxMenuSetTC = "Choose testcase...";
        public const string cCtxMenuAddTC = "Add new testcase...";
        public const string cCtxMenuShowHelp = "Unite help";

        /// <summary>
        /// Short command names passed to AddNamedCommand. QueryStatus and Exec compare the names
        /// the host sends against FullyQualifiedCmd of these. The StartupProj variants act on
        /// m_Vc7Env.StartupProject and the SelectedProj variants on m_Vc7Env.SelectedProject.
        /// </summary>
        const string cCmdExecTcOnStartupProj = "Cmd_ExecTC_OnStartupProj";
        const string cCmdSetTcOnStartupProj = "Cmd_SetTC_OnStartupProj";
        const string cCmdExecTcOnSelectedProj = "Cmd_ExecTC_OnSelectedProj";
        const string cCmdSetTcOnSelectedProj = "Cmd_SetTC_OnSelectedProj";

        /// <summary>
        /// Wizard commands, split into startup and selected variants in the same way as the execute
        /// and choose commands.
        /// </summary>
        const string cCmdStartTcWizardOnStartupProj = "Cmd_StartTCWizard_OnStartupProj";
        const string cCmdStartTcWizardOnSelectedProj = "Cmd_StartTCWizard_OnSelectedProj";

        const string cCmdShowHelp = "Cmd_ShowHelp";

        /// <summary>
        /// CreateAllUniteCommands adds no menu or toolbar control for this command. In Exec it
        /// removes all add-in UI and then quits the host.
        /// </summary>
        const string cCmdRemoveUnite = "Cmd_RemoveUnite";

        /// <summary>
        /// In Exec this writes the name and localized name of every host command bar to an output
        /// window through a new Vc7Env.
        /// </summary>
        const string cCmdDevTest = "Cmd_DevTest";

        /// <summary>
        /// Both are set in OnConnection. Every other method uses them, so OnConnection must run
        /// first.
        /// </summary>
        EnvDTE._DTE m_applicationObject;
        EnvDTE.AddIn m_addInInstance;

        /// <summary>
        /// Both wrappers are built from m_applicationObject, so they are created only after that
        /// field is set.
        /// </summary>
        Vc7Env m_Vc7Env;
        UniteEnv m_UniteEnv;

        /// <summary>
        /// Filled by CreateAllUniteCommands, either newly registered or looked up from an earlier
        /// load. They stay null when OnConnection ran in a connect mode that skips command
        /// creation.
        /// </summary>
        EnvDTE.Command m_cmdExecStartupTc;
        EnvDTE.Command m_cmdSetStartupTc;
        EnvDTE.Command m_cmdExecCurrSelTc;
        EnvDTE.Command m_cmdSetCurrSelTc;

        EnvDTE.Command m_cmdStartStartupTcWizard;
        EnvDTE.Command m_cmdStartCurrSelTcWizard;

        EnvDTE.Command m_cmdStartHelp;

        EnvDTE.Command m_cmdRemoveUniteAddIn;

        EnvDTE.Command m_cmdDevTest;

        TestDriverTreeCtrl m_TestDriverTreeCtrl = null;

        /// <summary>
        /// Found by name or created in CreateAllUniteCommands. AppendButtonToToolbar and
        /// RemoveAllUniteCommands both dereference it.
        /// </summary>
        Microsoft.Office.Core.CommandBar m_UniteCommandBar = null;

        /// <summary>
        /// The popup under the Tools menu that holds the startup-project commands.
        /// RemoveAllUniteCommands deletes it.
        /// </summary>
        Microsoft.Office.Core.CommandBarPopup m_UniteMenu = null;

        /// <summary>
        /// Starts true, so commands are available until OnStartupComplete replaces the value with
        /// the license check result. When it is false, QueryStatus hides every command.
        /// </summary>
        bool m_validLic = true;

        /// <summary>Implements the constructor for the Add-in object. Place your initialization code within this method.</summary>
        public Connect()
        { }

        /// <summary>
        /// Example: "Cmd_ShowHelp" becomes "UniteExAddIn.Connect.Cmd_ShowHelp". This is the form
        /// the host passes to QueryStatus and Exec, and the form CreateNewCommand looks up when
        /// registration fails. The prefix matches the ProgId attribute on the class.
        /// </summary>
        private string FullyQualifiedCmd(string cmd)
        {
            return "UniteExAddIn.Connect." + cmd;
        }

        private TestDriverTreeCtrl TestDriverTree
        {
            get { return m_TestDriverTreeCtrl; }
        }

        public void OnTestDriverAdded(string TdId, string AssemblyFullPath)
        { }

        public void OnTestCaseAdded()
        {

        }

        /// <summary>
        /// Only an ID equal to 246 produces output, a message box with the ID and GUID; every other
        /// ID is ignored.
        /// </summary>
        public void OnStartupProjChanged(string Guid, int ID, object CustomIn, object CustomOut)
        {
            if (ID == 246)
            {
                System.Windows.Forms.MessageBox.Show("New Active Project " + ID.ToString () + " " + Guid);
            }
        }

        private void HookupVc7Events()
        {
        }

        /// <summary>
        /// Undoes CreateAllUniteCommands in this order: hide the toolbar, delete seven command
        /// objects, remove the toolbar, delete the context menu controls, delete the Tools popup,
        /// then clear the registry load setting. Everything sits in one try block, so the first
        /// failure skips the remaining steps and shows only its message. It is called on a
        /// user-chosen unload and by the remove command.
        /// </summary>
        private void RemoveAllUniteCommands()
        {
            try
            {
                // deactivate new toolbar
                m_UniteCommandBar.Enabled = false;
                m_UniteCommandBar.Visible = false;

                // The remove and dev-test commands are not deleted here, so they stay registered
                // with the host.
                m_cmdExecStartupTc.Delete();
                m_cmdSetStartupTc.Delete();
                m_cmdExecCurrSelTc.Delete();
                m_cmdSetCurrSelTc.Delete();

                m_cmdStartStartupTcWizard.Delete();
                m_cmdStartCurrSelTcWizard.Delete();

                m_cmdStartHelp.Delete();

                // Removes the toolbar that CreateAllUniteCommands obtained from AddCommandBar or
                // found by name.
                EnvDTE.Commands cmds = m_applicationObject.Commands;
                cmds.RemoveCommandBar(m_UniteCommandBar);

                // remove menu items
                Microsoft.Office.Core._CommandBars cmdbars = (Microsoft.Office.Core._CommandBars)m_applicationObject.CommandBars;
                // The controls are matched by caption only. Any control on this bar that carries
                // one of the three shared captions is deleted, whichever command it belongs to.
                Microsoft.Office.Core.CommandBar CmdBarProject = cmdbars["Project"];
                foreach (Microsoft.Office.Core.CommandBarControl cmdButton in CmdBarProject.Controls)
                {
                    if (cmdButton.Caption == cCtxMenuExecTC)
                    {
                        cmdButton.Delete(false);
                    }
                    if (cmdButton.Caption == cCtxMenuSetTC)
                    {
                        cmdButton.Delete(false);
                    }
                    if (cmdButton.Caption == cCtxMenuAddTC)
                    {
                        cmdButton.Delete(false);
                    }
                }

                // Same caption-based cleanup for the Class View project context menu that
                // CreateAllUniteCommands also filled.
                Microsoft.Office.Core.CommandBar CmdBarClassProject = cmdbars["Class View Project"];
                foreach (Microsoft.Office.Core.CommandBarControl cmdButton in CmdBarClassProject.Controls)
                {
                    if (cmdButton.Caption == cCtxMenuExecTC)
                    {
                        cmdButton.Delete(false);
                    }
                    if (cmdButton.Caption == cCtxMenuSetTC)
                    {
                        cmdButton.Delete(false);
                    }
                    if (cmdButton.Caption == cCtxMenuAddTC)
                    {
                        cmdButton.Delete(false);
                    }
                }

                // remove menu 'unite.net'
                m_UniteMenu.Delete(false);

                // remove from settings
                try
                {
                    // Only host versions "7.00" and "7.10" have a registry path here; any other
                    // version skips this step. Setting LoadBehavior to 0 under the add-in's HKLM
                    // key stops the host from loading it automatically. A missing key or a denied
                    // write throws, and the inner catch discards that error so the outer message
                    // is not shown.
                    if (m_applicationObject.Version == "7.00")
                    {
                        Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\VisualStudio\7.0\Addins\UniteExAddIn.Connect",true);

                        key.SetValue("LoadBehavior", 0);
                        key.Close();
                    }
                    else if (m_applicationObject.Version == "7.10")
                    {
                        Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\VisualStudio\7.1\Addins\UniteExAddIn.Connect",true);

                        key.SetValue("LoadBehavior", 0);
                        key.Close();
                    }
                }
                catch (Exception)
                { }
            }
            catch (Exception e)
            {
                // The user sees only the exception message, with no indication of which removal
                // step failed.
                MessageBox.Show("Remove Exception " + e.Message);
            }
        }

        /// <summary>
        /// Finds or creates a toolbar button keyed by caption, so repeated loads do not add
        /// duplicates. If several controls match, the last one wins. A new button is appended at
        /// position Count + 1 and shows only its icon. Example: shortBmpName "go" loads
        /// "UniteExAddIn.embeddedRes.go.bmp" as the picture and
        /// "UniteExAddIn.embeddedRes.goMask.bmp" as the mask.
        /// </summary>
        private Microsoft.Office.Core.CommandBarButton AppendButtonToToolbar(
            EnvDTE.Command cmd, string shortBmpName, string caption)
        {
            Microsoft.Office.Core.CommandBarButton commandButton = null;
            foreach (Microsoft.Office.Core.CommandBarControl cmdBarCtrl in m_UniteCommandBar.Controls)
            {
                // The cast assumes any control with this caption is a button; any other control
                // type throws here.
                if (cmdBarCtrl.Caption == caption)
                    commandButton = (Microsoft.Office.Core.CommandBarButton)cmdBarCtrl;
            }
            if (commandButton == null)
            {
                Cyrarel.Unite.Resource.ResourceManager resMgr = new Cyrarel.Unite.Resource.ResourceManager();

                // The new control is linked to cmd, so clicking it routes to Exec with that
                // command's full name.
                commandButton = (Microsoft.Office.Core.CommandBarButton)cmd.AddControl(m_UniteCommandBar, m_UniteCommandBar.Controls.Count + 1);
                commandButton.Style = Microsoft.Office.Core.MsoButtonStyle.msoButtonIcon;
                commandButton.Picture = resMgr.LoadBmpFromResource("UniteExAddIn.embeddedRes." + shortBmpName + ".bmp");
                commandButton.Mask = resMgr.LoadBmpFromResource("UniteExAddIn.embeddedRes." + shortBmpName + "Mask.bmp");
                // The caption is set after the control is added because later calls find this
                // button by that caption.
                commandButton.Caption = caption;
            }
            return commandButton;
        }

        /// <summary>
        /// Registers a named command with bitmap index 2, no context GUIDs, and the supported and
        /// enabled status flags. If the name is already registered from an earlier load,
        /// AddNamedCommand throws and the catch fetches the existing command by its fully qualified
        /// name instead. If that lookup also throws, the exception reaches the caller's catch.
        /// </summary>
        private EnvDTE.Command CreateNewCommand(string cmdName, string btnText, string toolTipTxt)
        {
            EnvDTE.Command cmd = null;
            try
            {
                object[] contextGUIDS = null;
                cmd = m_applicationObject.Commands.AddNamedCommand(m_addInInstance, cmdName,
                    btnText, toolTipTxt, false, 2, ref contextGUIDS, 
                    (int)(EnvDTE.vsCommandStatus.vsCommandStatusSupported |
                    EnvDTE.vsCommandStatus.vsCommandStatusEnabled));
            }
            catch (Exception)
            {
                // The existing command is looked up by its full name.
                cmd = m_applicationObject.Commands.Item(FullyQualifiedCmd(cmdName), 0);
            }
            // The result is either the new command or the one already registered under the same
            // name.
            return cmd;
        }
    
        /// <summary>
        /// Creates or reuses every command, then attaches them to host UI in a fixed order: Project
        /// context menu, Class View Project context menu, Tools popup, toolbar. Each step first
        /// checks for existing controls so a reload does not duplicate them. One outer try covers
        /// everything, so the first failure shows its message and skips all later steps.
        /// </summary>
        private void CreateAllUniteCommands()
        {
            try
            {
                // Startup and selected variants share a button text but differ in name and
                // tooltip. Only the name tells them apart in QueryStatus and Exec.
                m_cmdExecStartupTc = CreateNewCommand(cCmdExecTcOnStartupProj,
                    cCtxMenuExecTC, "Execute a test case");

                m_cmdSetStartupTc = CreateNewCommand(cCmdSetTcOnStartupProj,
                    cCtxMenuSetTC, "Set current test case");

                m_cmdExecCurrSelTc = CreateNewCommand(cCmdExecTcOnSelectedProj,
                    cCtxMenuExecTC, "Execute the currently selected testcase");

                m_cmdSetCurrSelTc = CreateNewCommand(cCmdSetTcOnSelectedProj,
                    cCtxMenuSetTC, "Choose the testcase to execute");

                m_cmdStartStartupTcWizard = CreateNewCommand(cCmdStartTcWizardOnStartupProj,
                    cCtxMenuAddTC, "Add a new test case to the startup project");

                m_cmdStartCurrSelTcWizard = CreateNewCommand(cCmdStartTcWizardOnSelectedProj,
                    cCtxMenuAddTC, "Add a new test case to the selected project");

                m_cmdStartHelp = CreateNewCommand(cCmdShowHelp,
                    cCtxMenuShowHelp, "Show the unite help");

                // The button text for these two is the command name itself, and the tooltip is
                // empty.
                m_cmdRemoveUniteAddIn = CreateNewCommand(cCmdRemoveUnite,
                    cCmdRemoveUnite, "");

                m_cmdDevTest = CreateNewCommand(cCmdDevTest,
                    cCmdDevTest, "");

                // add to project context menu
                bool existCtxMenuExecTestCase = false;
                bool existCtxMenuSetTestCase = false;
                bool existCtxMenuAddTestCase = false;
                // check if we already added our menus
                Microsoft.Office.Core._CommandBars cmdbars = (Microsoft.Office.Core._CommandBars)m_applicationObject.CommandBars;
                Microsoft.Office.Core.CommandBar CmdBarProject = cmdbars["Project"];
                foreach (Microsoft.Office.Core.CommandBarControl cmdBarCtrl in CmdBarProject.Controls)
                {
                    if (cmdBarCtrl.Caption == cCtxMenuExecTC)
                        existCtxMenuExecTestCase = true;
                    if (cmdBarCtrl.Caption == cCtxMenuSetTC)
                        existCtxMenuSetTestCase = true;
                    if (cmdBarCtrl.Caption == cCtxMenuAddTC)
                        existCtxMenuAddTestCase = true;
                }
                // Only the selected-project commands go on context menus. Positions 3, 4 and 5
                // give the order Choose, Execute, Add. BeginGroup on Choose starts a new group
                // above the three. Each missing entry is inserted at its fixed position even if
                // others already exist.
                if (!existCtxMenuSetTestCase)
                {
                    Microsoft.Office.Core.CommandBarControl cbr = (Microsoft.Office.Core.CommandBarControl)m_cmdSetCurrSelTc.AddControl(cmdbars["Project"], 3);
                    cbr.BeginGroup = true; 
                }
                if (!existCtxMenuExecTestCase)
                    m_cmdExecCurrSelTc.AddControl(cmdbars["Project"], 4);
                if (!existCtxMenuAddTestCase)
                   m_cmdStartCurrSelTcWizard.AddControl(cmdbars["Project"], 5);

                // add to class view project context menu
                existCtxMenuExecTestCase = false;
                existCtxMenuSetTestCase = false;
                existCtxMenuAddTestCase = false;
                Microsoft.Office.Core.CommandBar CmdBarClassProject = cmdbars["Class View Project"];
                foreach (Microsoft.Office.Core.CommandBarControl cmdBarCtrl in CmdBarClassProject.Controls)
                {
                    if (cmdBarCtrl.Caption == cCtxMenuExecTC)
                        existCtxMenuExecTestCase = true;
                    if (cmdBarCtrl.Caption == cCtxMenuSetTC)
                        existCtxMenuSetTestCase = true;
                    if (cmdBarCtrl.Caption == cCtxMenuAddTC)
                        existCtxMenuAddTestCase = true;
                }
                if (!existCtxMenuSetTestCase)
                {
                    Microsoft.Office.Core.CommandBarControl cbr = (Microsoft.Office.Core.CommandBarControl)m_cmdSetCurrSelTc.AddControl(cmdbars["Class View Project"], 3);
                    cbr.BeginGroup = true; 
                }
                if (!existCtxMenuExecTestCase)
                    m_cmdExecCurrSelTc.AddControl(cmdbars["Class View Project"], 4);
                if (!existCtxMenuAddTestCase)
                    m_cmdStartCurrSelTcWizard.AddControl(cmdbars["Class View Project"], 5);

                // get/create a custom params menu
                bool foundUniteCPMenu = false;
                try
                {
                    Microsoft.Office.Core.CommandBar CmdBarTools = cmdbars["Tools"];
                    foreach (Microsoft.Office.Core.CommandBarControl cmdBarCtrl in CmdBarTools.Controls)
                    {
                        if (cmdBarCtrl.Caption == "Unite.NET")
                        {
                            foundUniteCPMenu = true;
                            m_UniteMenu = (Microsoft.Office.Core.CommandBarPopup)cmdBarCtrl;
                        }
                    }
                    if (!foundUniteCPMenu)
                    {
                        // Adds a popup at the top of the Tools menu (before position 1) with the
                        // tag "UniteCustomParam". The Temporary argument is false, so the popup
                        // persists between sessions, which is why it is searched for first.
                        m_UniteMenu = (Microsoft.Office.Core.CommandBarPopup)(cmdbars
                            ["Tools"].Controls.Add(Microsoft.Office.Core.MsoControlType.msoControlPopup,
                            1, "UniteCustomParam", 1, false));
                        m_UniteMenu.Caption = "Unite.NET";
                    }
                }
                catch (Exception)
                { }

                // Each AddControl at position 1 pushes the earlier items down, so the Tools
                // submenu ends up in reverse call order: Add, Execute, Choose, Help. A menu found
                // from an earlier load already holds them.
                if (!foundUniteCPMenu)
                {
                    m_cmdStartHelp.AddControl(m_UniteMenu.CommandBar, 1);
                    m_cmdSetStartupTc.AddControl(m_UniteMenu.CommandBar, 1);
                    m_cmdExecStartupTc.AddControl(m_UniteMenu.CommandBar, 1);
                    m_cmdStartStartupTcWizard.AddControl(m_UniteMenu.CommandBar, 1);
                }
                    
                // add a new unite toolbar
                EnvDTE.Commands cmds = m_applicationObject.Commands;
                // When the indexer finds no bar with this name it throws, and the catch leaves the
                // field null so the toolbar is created below.
                try
                {
                    m_UniteCommandBar = cmdbars["Unite.NET"];
                }
                catch (Exception)
                { }

                // The toolbar is created with no parent at position 1 and persists in the host, so
                // later loads find it through the lookup above.
                if (m_UniteCommandBar == null)
                    m_UniteCommandBar = (Microsoft.Office.Core.CommandBar)
                        cmds.AddCommandBar("Unite.NET", EnvDTE.vsCommandBarType.vsCommandBarTypeToolbar,
                        null, 1);

                // Toolbar captions differ from the context menu captions. AppendButtonToToolbar
                // matches on these, so editing one adds a second button on the next load. Missing
                // buttons are appended left to right as Go, Choose, Add, Help.
                AppendButtonToToolbar(m_cmdExecStartupTc, "go", "Go");
                AppendButtonToToolbar(m_cmdSetStartupTc, "tooloptions", "Choose test case");
                AppendButtonToToolbar(m_cmdStartStartupTcWizard, "wizard", "Add new test case");
                AppendButtonToToolbar(m_cmdStartHelp, "help", "Show the unite help");

                // Docking and visibility are reapplied on every load, whether the bar was found or
                // created.
                m_UniteCommandBar.Position = Microsoft.Office.Core.MsoBarPosition.msoBarTop;
                m_UniteCommandBar.Enabled = true;
                m_UniteCommandBar.Visible = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>Implements the OnConnection method of the IDTExtensibility2 interface. Receives notification that the Add-in is being loaded.</summary>
        /// <param term='application'>Root object of the host application.</param>
        /// <param term='connectMode'>Describes how the Add-in is being loaded.</param>
        /// <param term='addInInst'>Object representing this Add-in.</param>
        /// <seealso class='IDTExtensibility2' />
        public void OnConnection(object application, Extensibility.ext_ConnectMode connectMode, 
            object addInInst, ref System.Array custom)
        {
            // A wrong argument type throws InvalidCastException here, before any wrapper or
            // command is created.
            m_applicationObject = (EnvDTE._DTE)application;
            m_addInInstance = (EnvDTE.AddIn)addInInst;

            m_Vc7Env = new Vc7Env(m_applicationObject);
            m_UniteEnv = new UniteEnv(m_applicationObject);
            
            // Commands and menus are built, or found from an earlier load, in UISetup, Startup and
            // AfterStartup modes, so a later unload can remove them. In other connect modes only
            // the environment wrappers are created.
            if (connectMode == Extensibility.ext_ConnectMode.ext_cm_UISetup ||
                connectMode == Extensibility.ext_ConnectMode.ext_cm_Startup ||
                connectMode == Extensibility.ext_ConnectMode.ext_cm_AfterStartup)
            {
                // The default registry values are written before the commands are built, in the
                // same modes.
                UniteRegistryHLM.CreateDefaultRegistry();
                UniteRegistryHCU.CreateDefaultRegistry();

                CreateAllUniteCommands();
            }
        }

        /// <summary>Implements the OnDisconnection method of the IDTExtensibility2 interface. Receives notification that the Add-in is being unloaded.</summary>
        /// <param term='disconnectMode'>Describes how the Add-in is being unloaded.</param>
        /// <param term='custom'>Array of parameters that are host application specific.</param>
        /// <seealso class='IDTExtensibility2' />
        public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref System.Array custom)
        {
            // remove only on user selection
            if(disconnectMode == Extensibility.ext_DisconnectMode.ext_dm_UserClosed)
            {
                // On other disconnect modes, such as host shutdown, the commands and menus stay
                // registered. The next load finds them through the name and caption lookups.
                RemoveAllUniteCommands();
            }
        }

        /// <summary>Implements the OnAddInsUpdate method of the IDTExtensibility2 interface. Receives notification when the collection of Add-ins has changed.</summary>
        /// <param term='custom'>Array of parameters that are host application specific.</param>
        /// <seealso class='IDTExtensibility2' />		
        public void OnAddInsUpdate(ref System.Array custom)
        {
        }

        /// <summary>Implements the OnStartupComplete method of the IDTExtensibility2 interface. Receives notification that the host application has completed loading.</summary>
        /// <param term='custom'>Array of parameters that are host application specific.</param>
        /// <seealso class='IDTExtensibility2' />
        public void OnStartupComplete(ref System.Array custom)
        {
                // The license check runs once, after the host has finished loading, with the
                // argument false. Its result replaces the default true, and QueryStatus reads it
                // on every status query.
                EvberaLicense lic = new EvberaLicense();
                m_validLic = lic.UniteAllowedToStart(false);
        }

        /// <summary>Implements the OnBeginShutdown method of the IDTExtensibility2 interface. Receives notification that the host application is being unloaded.</summary>
        /// <param term='custom'>Array of parameters that are host application specific.</param>
        /// <seealso class='IDTExtensibility2' />
        public void OnBeginShutdown(ref System.Array custom)
        {
        }

        /// <summary>Implements the QueryStatus method of the IDTCommandTarget interface. This is called when the command's availability is updated</summary>
        /// <param term='commandName'>The name of the command to determine state for.</param>
        /// <param term='neededText'>Text that is needed for the command.</param>
        /// <param term='status'>The state of the command in the user interface.</param>
        /// <param term='commandText'>Text requested by the neededText parameter.</param>
        /// <seealso class='Exec' />
        public void QueryStatus(string commandName, EnvDTE.vsCommandStatusTextWanted neededText, 
            ref EnvDTE.vsCommandStatus status, ref object commandText)
        {
            // Status is set only when no text is requested; otherwise it is returned unchanged.
            // Names are compared one after another, and a name that matches none leaves status as
            // the host passed it. Example: with no startup project,
            // "UniteExAddIn.Connect.Cmd_ExecTC_OnStartupProj" gets vsCommandStatusInvisible.
            if(neededText == EnvDTE.vsCommandStatusTextWanted.vsCommandStatusTextWantedNone)
            {
                // if no valid license -> disable all features
                if (!m_validLic)
                {
                    // When the license flag is false, even help, remove and dev-test become
                    // invisible, because no name checks follow.
                    status = EnvDTE.vsCommandStatus.vsCommandStatusInvisible;
                    return;
                }

                // Each project command is visible and enabled only when its project wrapper is
                // non-null. The StartupProject or SelectedProject getter runs again on every
                // status query.
                if (commandName == FullyQualifiedCmd(cCmdExecTcOnStartupProj))
                {
                    if (m_Vc7Env.StartupProject != null)
                        status = EnvDTE.vsCommandStatus.vsCommandStatusEnabled |
                            EnvDTE.vsCommandStatus.vsCommandStatusSupported;
                    else
                        status = EnvDTE.vsCommandStatus.vsCommandStatusInvisible;
                }

                if (commandName == FullyQualifiedCmd(cCmdStartTcWizardOnStartupProj))
                {
                    if (m_Vc7Env.StartupProject != null)
                        status = EnvDTE.vsCommandStatus.vsCommandStatusEnabled |
                            EnvDTE.vsCommandStatus.vsCommandStatusSupported;
                    else
                        status = EnvDTE.vsCommandStatus.vsCommandStatusInvisible;
                }

                if (commandName == FullyQualifiedCmd(cCmdSetTcOnStartupProj))
                {
                    if (m_Vc7Env.StartupProject != null)
                        status = EnvDTE.vsCommandStatus.vsCommandStatusEnabled |
                            EnvDTE.vsCommandStatus.vsCommandStatusSupported;
                    else
                        status = EnvDTE.vsCommandStatus.vsCommandStatusInvisible;
                }

                if (commandName == FullyQualifiedCmd(cCmdExecTcOnSelectedProj))
                {
                    if (m_Vc7Env.SelectedProject != null)
                        status = EnvDTE.vsCommandStatus.vsCommandStatusEnabled |
                            EnvDTE.vsCommandStatus.vsCommandStatusSupported;
                    else
                        status = EnvDTE.vsCommandStatus.vsCommandStatusInvisible;
                }

                if (commandName == FullyQualifiedCmd(cCmdSetTcOnSelectedProj))
                {
                    if (m_Vc7Env.SelectedProject != null)
                        status = EnvDTE.vsCommandStatus.vsCommandStatusEnabled |
                            EnvDTE.vsCommandStatus.vsCommandStatusSupported;
                    else
                        status = EnvDTE.vsCommandStatus.vsCommandStatusInvisible;
                }

                if (commandName == FullyQualifiedCmd(cCmdStartTcWizardOnSelectedProj))
                {
                    if(m_Vc7Env.SelectedProject != null)
                        status = EnvDTE.vsCommandStatus.vsCommandStatusEnabled |
                            EnvDTE.vsCommandStatus.vsCommandStatusSupported;
                    else
                        status = EnvDTE.vsCommandStatus.vsCommandStatusInvisible;
                }

                // Help, remove and dev-test depend on no project, so they are always enabled once
                // the license flag holds.
                if (commandName == FullyQualifiedCmd(cCmdShowHelp))
                {
                    status = EnvDTE.vsCommandStatus.vsCommandStatusEnabled |
                        EnvDTE.vsCommandStatus.vsCommandStatusSupported;
                }

                if (commandName == FullyQualifiedCmd(cCmdRemoveUnite))
                {
                    status = EnvDTE.vsCommandStatus.vsCommandStatusEnabled |
                    EnvDTE.vsCommandStatus.vsCommandStatusSupported;
                }

                if (commandName == FullyQualifiedCmd(cCmdDevTest))
                {
                    status = EnvDTE.vsCommandStatus.vsCommandStatusEnabled |
                    EnvDTE.vsCommandStatus.vsCommandStatusSupported;
                }
            }
        }

        /// <summary>Implements the Exec method of the IDTCommandTarget interface. This is called when the command is invoked.</summary>
        /// <param term='commandName'>The name of the command to execute.</param>
        /// <param term='executeOption'>Describes how the command should be run.</param>
        /// <param term='varIn'>Parameters passed from the caller to the command handler.</param>
        /// <param term='varOut'>Parameters passed from the command handler to the caller.</param>
        /// <param term='handled'>Informs the caller if the command was handled or not.</param>
        /// <seealso class='Exec' />
        public void Exec(string commandName, EnvDTE.vsCommandExecOption executeOption, ref object varIn,
            ref object varOut, ref bool handled)
        {
            // Only the default execute option runs a command. For any other option, handled stays
            // false. Each matching branch sets handled to true before acting and returns right
            // after. An exception from any action shows an error box, and handled keeps whatever
            // value it had before the throw.
            try
            {
                handled = false;
                if (executeOption == EnvDTE.vsCommandExecOption.vsCommandExecOptionDoDefault)
                {
                    // Exec test case on startup project
                    if (commandName == FullyQualifiedCmd(cCmdExecTcOnStartupProj))
                    {
                        handled = true;

                        ManagedProject mngProj = m_Vc7Env.StartupProject;

                        // With no project available, a warning box is shown instead of running
                        // anything.
                        if (mngProj != null)
                            m_UniteEnv.ExecuteQTC(mngProj);
                        else
                            UniteMsgBox.ShowWarningBox(null, "Wrong project", "This is neither a CSharp nor a VB.Net project");

                        return;
                    }
                    
                    // Set test case on startup project
                    if (commandName == FullyQualifiedCmd(cCmdSetTcOnStartupProj))
                    {
                        handled = true;

                        ManagedProject mngProj = m_Vc7Env.StartupProject;
                        // handled is replaced by ChooseQTC's result, so a false return reports the
                        // command as not handled to the host.
                        if (mngProj != null)
                            handled = m_UniteEnv.ChooseQTC(mngProj);
                        else
                            UniteMsgBox.ShowWarningBox(null, "Wrong project", "This is neither a CSharp nor a VB.Net project");
                        return;
                    }

                    // Start wizard on startup project
                    if (commandName == FullyQualifiedCmd(cCmdStartTcWizardOnStartupProj))
                    {
                        handled = true;

                        ManagedProject mngProj = m_Vc7Env.StartupProject;
                        // A null project is skipped without any message.
                        if (mngProj != null)
                            m_Vc7Env.StartTcWizard(mngProj);

                        return;
                    }

                    // Start wizard on selected project
                    if (commandName == FullyQualifiedCmd(cCmdStartTcWizardOnSelectedProj))
                    {
                        handled = true;

                        ManagedProject mngProj = m_Vc7Env.SelectedProject;
                        if (mngProj != null)
                            m_Vc7Env.StartTcWizard(mngProj);

                        return;
                    }

                    // Exec test case on implicit project
                    if (commandName == FullyQualifiedCmd(cCmdExecTcOnSelectedProj))
                    {
                        handled = true;

                        // A null selected project is ignored silently, while the choose command
                        // for the selected project shows a warning.
                        ManagedProject mngProj = m_Vc7Env.SelectedProject;
                        if (mngProj != null)
                            m_UniteEnv.ExecuteQTC(mngProj);
                        return;
                    }

                    // Set test case on implicit project
                    if (commandName == FullyQualifiedCmd(cCmdSetTcOnSelectedProj))
                    {
                        handled = true;

                        ManagedProject mngProj = m_Vc7Env.SelectedProject;
                        if (mngProj != null)
                            handled = m_UniteEnv.ChooseQTC(mngProj);
                        else
                            UniteMsgBox.ShowWarningBox(null, "Wrong project", "This is neither a CSharp nor a VB.Net project");
                        return;
                    }

                    // invoke help
                    if (commandName == FullyQualifiedCmd(cCmdShowHelp))
                    {
                        handled = true;

                        // Builds the help path from the registry root: add a backslash if missing,
                        // then append "Help\\Unite.chm". Example: root "D:\\App" gives
                        // "D:\\App\\Help\\Unite.chm". Process.Start opens the file with its
                        // associated program. A missing file shows an error box with the full path
                        // tried.
                        string uniteRootDir = UniteRegistryHLM.UniteRootDir;
                        if (!uniteRootDir.EndsWith("\\"))
                            uniteRootDir += "\\";
                        uniteRootDir += "Help\\Unite.chm";
                        if (File.Exists(uniteRootDir))
                            System.Diagnostics.Process.Start(uniteRootDir);
                        else
                            UniteMsgBox.ShowErrorBox(null, "No help available",
                                "Can't find Unite.NET help file.\r\n" + uniteRootDir);
                        return;
                    }

                    if (commandName == FullyQualifiedCmd(cCmdRemoveUnite))
                    {
                        handled = true;

                        // Removes all add-in UI, including the registry load setting, and then
                        // closes the host.
                        RemoveAllUniteCommands();
                        m_applicationObject.Quit();
                        return;
                    }

                    // Execute for test
                    if (commandName == FullyQualifiedCmd(cCmdDevTest))
                    {
                        handled = true;

                        string text = "";
                        // Lists each command bar's programmatic and localized names, one per line.
                        // CreateAllUniteCommands looks up bars such as "Project" and "Tools" by
                        // the programmatic name.
                        foreach (Microsoft.Office.Core.CommandBar cmdBar in (Microsoft.Office.Core._CommandBars)m_applicationObject.CommandBars)
                        {
                            text += cmdBar.Name + " " + cmdBar.NameLocal + "\r\n";
                        }

                        Vc7Env vc7 = new Vc7Env(m_applicationObject);
                        vc7.AddToEvberaOutputWnd(text);
                        return;
                    }
                }
            }
            catch (System.Exception e)
            {
                UniteMsgBox.ShowErrorBox(null, "Error", e.Message);
            }
        }
    }

    // ------------------------------------------------------------------------
    public class ManagedProject
    {
        /// <summary>
        /// Language classification set once in the ManagedProject constructor from the project's
        /// Kind; cProjOther covers every kind that is neither C# nor VB.
        /// </summary>
        public enum TProjectType : int
        {
            cProjCSharp,
            cProjVBNet,
            cProjOther
        }

        /// <summary>
        /// Wraps one host project as its VSLangProj.VSProject. The constructor records whether it
        /// is the startup project, classifies its language and stores the VSProject, and every
        /// property reads through m_vsProject.
        /// </summary>
        VSLangProj.VSProject m_vsProject = null;
        bool m_startupProj;
        TProjectType m_projType;

        /// <summary>
        /// Kind is compared with the PrjKind constants; anything else becomes cProjOther. The cast
        /// to VSProject runs for every kind, so a project whose Object is not a VSProject makes the
        /// constructor throw InvalidCastException.
        /// </summary>
        public ManagedProject(EnvDTE.Project mgtProj, bool startupProj)
        {
            m_startupProj = startupProj;

            // the project types are taken from the project templates this row:
            // ProjectTypeGuids// = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}"
            if (mgtProj.Kind == PrjKind.prjKindCSharpProject)
            {
                m_projType = TProjectType.cProjCSharp;
            }
            // ProjectTypeGuids// = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}"
            else
                if (mgtProj.Kind == PrjKind.prjKindVBProject)
                {
                    m_projType = TProjectType.cProjVBNet;
                }
                else
                {
                    m_projType = TProjectType.cProjOther;
                }

            m_vsProject = (VSLangProj.VSProject)mgtProj.Object;
        }

        /// <summary>
        /// Returns the project reached through the VSProject wrapper, not the mgtProj reference
        /// given to the constructor.
        /// </summary>
        public EnvDTE.Project GenericProject
        {
            get { return m_vsProject.Project; }
        }

        public VSLangProj.VSProject VSProject
        {
            get { return m_vsProject; }
        }

        public TProjectType ProjectType
        {
            get { return m_projType; }
        }

        /// <summary>
        /// True only when the config file exists and, once loaded, has a first test case. The file
        /// is loaded fresh on every read, and errors from Load propagate to the caller.
        /// </summary>
        public bool TestCaseSet
        {
            get
            {
                bool retVal = false;

                if (UniteConfigFileAvailable)
                {
                    UniteConfigFile ucf = new UniteConfigFile();
                    ucf.Load(UniteConfigFileName);

                    if (ucf.GetFirstTestCase() != null)
                        retVal = true;
                }

                return retVal;
            }
        }

        /// <summary>
        /// Example: folder "D:\\Work\\Calc\\" and project name "Calc" give
        /// "D:\\Work\\Calc\\Calc_UniteConfig.xml". This relies on ProjectFolder always ending in a
        /// backslash.
        /// </summary>
        public string UniteConfigFileName
        {
            get
            {
                return ProjectFolder + GenericProject.Name + "_UniteConfig.xml";
            }
        }

        /// <summary>
        /// Checks the file system on every call; nothing is cached.
        /// </summary>
        public bool UniteConfigFileAvailable
        {
            get { return File.Exists(UniteConfigFileName); }
        }

        /// <summary>
        /// Reads the project's FullPath property on each call and appends a backslash if absent.
        /// Example: "D:\\Work\\Calc" becomes "D:\\Work\\Calc\\", so names can be joined directly.
        /// </summary>
        public string ProjectFolder
        {
            get
            {
                string newPath = (string)(m_vsProject.Project.Properties.Item("FullPath").Value);
                if (!newPath.EndsWith("\\"))
                    newPath += "\\";
                return newPath;
            }
        }

        /// <summary>
        /// Multi-line description. The name line ends in a line break and the next part starts with
        /// one, which leaves a blank line. Example: "Managed Project: Calc", blank line, "Startup
        /// project", "Projecttype : cProjCSharp", "Projectfolder = D:\\Work\\Calc\\".
        /// </summary>
        public override string ToString()
        {
            string msg = "Managed Project: ";
            msg += m_vsProject.Project.Name + "\r\n";
            if (m_startupProj)
                msg += "\r\nStartup project";
            else
                msg += "\r\nSelected project";
            msg += "\r\nProjecttype : " + m_projType.ToString();
            msg += "\r\nProjectfolder = " + ProjectFolder;
            return msg;
        }
    }
}
