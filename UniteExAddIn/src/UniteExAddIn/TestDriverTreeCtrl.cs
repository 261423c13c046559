/*
 * Shows the registered test drivers as a tree: a root node, one node per id prefix, and one driver
 * node for each driver id. A driver's test cases load only when its node is first expanded.
 * ReloadAllTestCases rebuilds the tree from the registry and then reselects CurrQTC. The toolbar
 * either adds a driver assembly or reloads the tree, and a right-click builds a context menu for
 * the node under the cursor. Each selection raises TestCaseSelected, carrying the case when a test
 * case node was picked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using EnvDTE;
using Cyrarel.Unite;
using Cyrarel.Unite.Common;
using Cyrarel.Unite.Internal;

namespace UniteExAddIn
{
	public class TestDriverTreeCtrl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Tag of the placeholder child that gives a driver node an expand box until its real cases
		/// are loaded.
		/// </summary>
		const string cDummyTag			= "dummy";

		private EnvDTE._DTE  m_DTE;
		private Vc7Env       m_Vc7Env;

		/// <summary>
		/// Node under the last right-click, kept for the menu handlers. It keeps its old value when
		/// a click hits empty space.
		/// </summary>
		private System.Windows.Forms.TreeNode m_ContextMenuTreeNode = null;
		private System.Windows.Forms.TreeNode TreeRootNode { get {return m_RootNode;} }
		/// <summary>
		/// Set by ReloadAllTestCases before any driver is inserted. It is null until the first
		/// reload.
		/// </summary>
		private System.Windows.Forms.TreeNode m_RootNode = null;

		/// <summary>
		/// Image indexes into imgTreeList, one per node kind. cTCFailed marks the error node added
		/// by ReloadTCs.
		/// </summary>
		public enum TIconNr
		{
			cRoot				= 0,
			cTDs				= 1,
			cTD					= 2,
			cTCs				= 3,
			cTC					= 4,
			cTCFailed			= 5
		}


		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.TreeView testDriverView;
		private System.Windows.Forms.ImageList imgTreeList;
		private System.Windows.Forms.ImageList imgToolbarList;
		private EnvDTE.Window m_UniteToolWnd;
		/// <summary>
		/// Case to reselect after a reload. It is updated on selection only while TestCaseSelected
		/// has a subscriber.
		/// </summary>
		private Cyrarel.Unite.Common.QualifiedTestCase m_currQTC = null;

		public Cyrarel.Unite.Common.QualifiedTestCase CurrQTC
		{
			get { return m_currQTC; }
			set { m_currQTC = value; }
		}

		private System.ComponentModel.IContainer components = null;


		public delegate void TestCaseSelectedEventHandler(object sender, TcSelectedEventArgs e);

		/// <summary>
		/// The event args carry a qualified test case only when a TcTreeNode was selected.
		/// </summary>
		public event TestCaseSelectedEventHandler TestCaseSelected;

		public TestDriverTreeCtrl()
		{
			InitializeComponent();
		}

		public void Init( EnvDTE._DTE aDTE, EnvDTE.Window uniteToolWnd )
		{
			m_DTE            = aDTE;
			m_UniteToolWnd   = uniteToolWnd;
			m_Vc7Env         = new Vc7Env( aDTE );

		}

		/// <summary>
		/// Scans only the direct children, comparing by text. If several match, the last one wins;
		/// if none match, it returns null.
		/// </summary>
		private System.Windows.Forms.TreeNode GetChildByName(TreeNode parent, string name)
		{
			System.Windows.Forms.TreeNode foundNode = null;
			foreach (System.Windows.Forms.TreeNode tn in parent.Nodes)
			{
				if (tn.Text == name)
				{
					foundNode = tn;
				}
			}			
			
			return foundNode;
		}

		
		/// <summary>
		/// Opens the prefix node and then the driver node for a full id. A node that is not found
		/// is skipped without error.
		/// </summary>
		private void ExpandTd(string Td)
		{
			// Splits at the first dot: "A.B.C" gives prefix "A" and driver "B.C". An id without a
			// dot has the empty prefix.
			int index       = Td.IndexOf( '.' );
			string prefix   = (index < 0) ? "" : Td.Substring(0, index);
			// With no dot, index is -1, so Substring(0) keeps the whole id.
			string sTd      = Td.Substring(index+1);

			System.Windows.Forms.TreeNode prefixNode = GetChildByName(TreeRootNode, prefix);
			if (prefixNode != null)
			{
				prefixNode.Expand();
				System.Windows.Forms.TreeNode tdNode = GetChildByName(prefixNode, sTd);
				if (tdNode != null)
				{
					tdNode.Expand();
				}
			}
		}

		/// <summary>
		/// Uses the same split as ExpandTd. It then reloads the driver's cases directly, so the
		/// case node exists before it is searched for by name.
		/// </summary>
		private void SelectQtc(QualifiedTestCase currQtc)
		{
			if (currQtc != null)
			{
				string sTD = currQtc.TestDriverId;
				int index = sTD.IndexOf( '.' );
				string prefix = (index < 0) ? "" : sTD.Substring(0, index);
				string td = sTD.Substring(index+1);
				System.Windows.Forms.TreeNode prefixNode = GetChildByName(TreeRootNode, prefix);
				if (prefixNode != null)
				{
					prefixNode.Expand();
					System.Windows.Forms.TreeNode tdNode = GetChildByName(prefixNode, td);
					if (tdNode != null)
					{
						tdNode.Expand();
						ReloadTCs(sTD, tdNode);
						System.Windows.Forms.TreeNode tcNode = GetChildByName(tdNode, currQtc.TestCaseName);
						if (tcNode != null)
						{
							tcNode.Expand();
							// Setting SelectedNode raises AfterSelect, so OnNodeSelected reports
							// the restored case to subscribers.
							this.testDriverView.SelectedNode = tcNode;
						}
					}
				}
			}
			else
			{
				TreeRootNode.Expand();
			}
		}

		/// <summary>
		/// For example, "A.B" goes under prefix node "A" as driver "B".
		/// </summary>
		public void ReloadTD( string aTDId )
		{
			int index         = aTDId.IndexOf( '.' );
			string prefix     = (index < 0) ? "" : aTDId.Substring(0, index);
			string td         = aTDId.Substring(index+1);
			InsertPrefixAndTd(TreeRootNode, prefix, td);
		}

		/// <summary>
		/// Fills a driver node with one TcTreeNode per case name from the adapter. On any exception
		/// an error node is appended instead. If Init throws, Clear has not run yet, so the old
		/// children stay beside the error node.
		/// </summary>
		private void ReloadTCs( string aTDId, System.Windows.Forms.TreeNode parentTdNode )
		{
			try
			{
				// Load all test cases from the specified test driver
				TestDriverAdapter tdAdapter = new TestDriverAdapter();
				tdAdapter.Init( aTDId );
				parentTdNode.Nodes.Clear();
				string [] aTCNames     = tdAdapter.TestDriverInfo.TestCaseNames;
   				for (int l =0; l<aTCNames.Length; l++)
				{
					TcTreeNode tc = new TcTreeNode( aTDId, aTCNames[l], this);
					parentTdNode.Nodes.Add(tc);
				}
			}
			catch (System.Exception)
			{
				parentTdNode.Nodes.Add( new System.Windows.Forms.TreeNode("Error loading testcases", (int)TIconNr.cTCFailed, (int)TIconNr.cTCFailed) );
			}
		}

		/// <summary>
		/// Reuses the prefix node with matching text, or creates one. It then appends a new driver
		/// node holding the placeholder and returns that driver node.
		/// </summary>
		private System.Windows.Forms.TreeNode InsertPrefixAndTd(System.Windows.Forms.TreeNode rootNode, string prefix, string td)
		{
			System.Windows.Forms.TreeNode prefixNode = null;

			foreach (System.Windows.Forms.TreeNode tn in rootNode.Nodes)
			{
				if (tn.Text == prefix)
				{
					prefixNode = tn;
				}
			}			
			
			if (prefixNode == null)
			{
				prefixNode = new System.Windows.Forms.TreeNode(prefix, (int)TIconNr.cTDs, (int)TIconNr.cTDs);
				rootNode.Nodes.Add(prefixNode);
			}

			TdTreeNode newTdNode       = new TdTreeNode(td, prefix, this);	
			System.Windows.Forms.TreeNode tempTc = new System.Windows.Forms.TreeNode("Please wait...", (int)TIconNr.cTCs, (int)TIconNr.cTCs);	
			tempTc.Tag = cDummyTag;
			newTdNode.Nodes.Add(tempTc);
	
			prefixNode.Nodes.Add(newTdNode);

			return newTdNode;
		}

		/// <summary>
		/// Lets the user pick one existing file and asks the adapter for its driver id. It then
		/// registers the id with the path, rebuilds the tree and opens the new driver. An empty id
		/// or any exception in these steps shows an error box.
		/// </summary>
		public void AddTdToTdRegistry()
		{
			OpenFileDialog openFileDlg = new OpenFileDialog();

			openFileDlg.Filter = "Test driver assemblies (*.dll)|*.dll|All files (*.*)|*.*";
			openFileDlg.FilterIndex = 1;
			openFileDlg.CheckFileExists = true;
			openFileDlg.CheckPathExists = true;
			openFileDlg.Multiselect = false;
			openFileDlg.Title = "Select test driver assembly";

			DialogResult result = openFileDlg.ShowDialog(this);

			if (result == DialogResult.OK)
			{
				try
				{
					string tdPath = openFileDlg.FileName;
					// Let the test driver adapter get the informations here.
					 TestDriverAdapter tdAdapter = new TestDriverAdapter();
					tdAdapter.InitFromPath( tdPath );
					string sTdId = tdAdapter.TestDriverInfo.TestDriverID;
					if (sTdId.Length > 0)
					{
						TestDriverRegistry reg = new TestDriverRegistry();
						reg.AddTestDriver( sTdId, tdPath );
						this.ReloadAllTestCases();
						ExpandTd(sTdId);
					}
					else
					{
						UniteMsgBox.ShowErrorBox(this, "Invalid assembly", "The specified assembly is not a valid Unite.NET test driver");
					}
				}
				catch (System.Exception)
				{
					UniteMsgBox.ShowErrorBox(this, "Invalid assembly", "The specified file is not a valid Unite.NET test driver assembly");
				}
			}
		}

		public void ReloadAllTestCases()
		{
			// Clear all old test cases

			System.Windows.Forms.TreeNode rootNode;

			try
			{
				// Get all registered test driver
				TestDriverRegistry tdreg  = new TestDriverRegistry();
				// The registry is loaded before the view is cleared, so a failing load leaves the
				// old tree in place and only shows the message.
				tdreg.Load();
				testDriverView.Nodes.Clear();		
				rootNode   = new System.Windows.Forms.TreeNode("Test Drivers", (int)TIconNr.cRoot, (int)TIconNr.cRoot);
				testDriverView.Nodes.Add(rootNode);
				// Stored first because ReloadTD and SelectQtc find prefix nodes through
				// TreeRootNode.
				m_RootNode = rootNode;
				string [] aTDarr       = tdreg.TestDriverIDs;
			
				// for each TD do:
				for(int k=0; k<aTDarr.Length; k++) 
				{
					ReloadTD(aTDarr[k]);		
				}
				// If CurrQTC is null, only the root is expanded.
				SelectQtc(CurrQTC);
			}
			catch (System.Exception ex)
			{
				UniteMsgBox.ShowErrorBox(this, "Error occured", ex.Message);
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TestDriverTreeCtrl));
			this.testDriverView = new System.Windows.Forms.TreeView();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.imgTreeList = new System.Windows.Forms.ImageList(this.components);
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.imgToolbarList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// testDriverView
			// 
			this.testDriverView.BackColor = System.Drawing.SystemColors.Window;
			this.testDriverView.ContextMenu = this.contextMenu1;
			this.testDriverView.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.testDriverView.HideSelection = false;
			this.testDriverView.ImageList = this.imgTreeList;
			this.testDriverView.Location = new System.Drawing.Point(0, 208);
			this.testDriverView.Name = "testDriverView";
			this.testDriverView.Size = new System.Drawing.Size(240, 80);
			this.testDriverView.TabIndex = 0;
			this.testDriverView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.testDriverView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnNodeSelected);
			this.testDriverView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnBeforeTreeExpands);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItem1,
																						 this.menuItem2,
																						 this.menuItem3});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "Item 1";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "Item 2";
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "Item 3";
			// 
			// imgTreeList
			// 
			this.imgTreeList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imgTreeList.ImageSize = new System.Drawing.Size(16, 16);
			this.imgTreeList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgTreeList.ImageStream")));
			this.imgTreeList.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(0)), ((System.Byte)(255)));
			// 
			// toolBar1
			// 
			this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.toolBarButton1,
																						this.toolBarButton2});
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imgToolbarList;
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(240, 25);
			this.toolBar1.TabIndex = 1;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.ImageIndex = 1;
			this.toolBarButton1.Tag = "BtnAddNewTd";
			this.toolBarButton1.ToolTipText = "Add a new test driver";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.ImageIndex = 0;
			this.toolBarButton2.Tag = "BtnReloadAllTd";
			this.toolBarButton2.ToolTipText = "Reload all test drivers";
			// 
			// imgToolbarList
			// 
			this.imgToolbarList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imgToolbarList.ImageSize = new System.Drawing.Size(16, 16);
			this.imgToolbarList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgToolbarList.ImageStream")));
			this.imgToolbarList.TransparentColor = System.Drawing.Color.White;
			// 
			// TestDriverTreeCtrl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.toolBar1,
																		  this.testDriverView});
			this.Name = "TestDriverTreeCtrl";
			this.Size = new System.Drawing.Size(240, 288);
			this.Resize += new System.EventHandler(this.OnResize);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Buttons are told apart by the Tag strings set in InitializeComponent. Any other tag does
		/// nothing.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			string buttonTag = (string)e.Button.Tag;

			switch (buttonTag)
			{
				case "BtnAddNewTd":
				{
					AddTdToTdRegistry();
					break;
				}
				case "BtnReloadAllTd":
				{
					ReloadAllTestCases();					
					break;
				}
			}
		}

		/// <summary>
		/// Keeps the tree filling the area below the toolbar; for example, a 288-pixel control with
		/// a 25-pixel toolbar leaves 263 pixels.
		/// </summary>
		private void OnResize(object sender, EventArgs e)
		{
			testDriverView.Height = this.Height - toolBar1.Height;
			testDriverView.Width  = this.Width;
		}

		/// <summary>
		/// The shared context menu is cleared on every right-click. Only nodes implementing
		/// IUniteContextMenu add items to it, so other nodes and empty space get an empty menu.
		/// </summary>
		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
		   {
			   TreeNode tn = testDriverView.GetNodeAt(e.X, e.Y);
			   contextMenu1.MenuItems.Clear();
			   if (tn!=null)
			   {
				   m_ContextMenuTreeNode = tn;
					// Looks the interface up by its full name, ignoring case.
					if (tn.GetType().GetInterface("UniteExAddIn.IUniteContextMenu", true) != null)
					{
						IUniteContextMenu menuNode = (IUniteContextMenu)tn;
						menuNode.GenerateContextMenu( ref contextMenu1 );
				   }
			   }
		   }
		}
		/// <summary>
		/// Menu handler added by TdTreeNode. It removes the right-clicked driver from the registry
		/// by its full dotted id and rebuilds the tree. An exact type test means other node types
		/// are ignored.
		/// </summary>
		public void OnRemoveTd( Object sender, System.EventArgs e )
		{
			if (m_ContextMenuTreeNode.GetType() == typeof(TdTreeNode))
			{
				 TdTreeNode tdNode = (TdTreeNode)m_ContextMenuTreeNode;

				TestDriverRegistry reg  = new TestDriverRegistry();			
				reg.RemoveTestDriver(tdNode.TdId);
				this.ReloadAllTestCases();
			 }
		}

		private void OnBeforeTreeExpands(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			TreeNode tn = e.Node;
			// Loads only while the lone placeholder is present, so later expands do not reload.
			// Only driver nodes hold the placeholder; the id comes from the driver node.
			if (tn.Nodes.Count == 1 && (string)tn.Nodes[0].Tag == cDummyTag)
			{
				string sTD = ((TdTreeNode)tn).TdId;
				// The wait cursor is restored after ReloadTCs returns; ReloadTCs catches its own
				// exceptions.
				Cursor saveCursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
				// Clearing the placeholder first means a failed adapter Init leaves only the error
				// node.
				tn.Nodes.Clear();
				ReloadTCs( sTD, tn );
				Cursor.Current = saveCursor;
			}
		}

		/// <summary>
		/// Does nothing without subscribers. Only the exact TcTreeNode type counts as a test case,
		/// and any other node sends empty args.
		/// </summary>
		private void OnNodeSelected(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (e != null && this.TestCaseSelected != null)
			{
				if (e.Node.GetType() == typeof(TcTreeNode))
				{
					TcTreeNode tcn = (TcTreeNode)e.Node;
					// Remembered so a later reload reselects this case.
					CurrQTC = new QualifiedTestCase(tcn.TdId, tcn.TcName);
					this.TestCaseSelected(this, new TcSelectedEventArgs(tcn.TdId, tcn.TcName));
				}
				else
				{
					this.TestCaseSelected(this, new TcSelectedEventArgs());
				}
			}
		}
	}
}
