/*
 * Modal picker for one test case built around the tree control. The control is seeded with the
 * current case and loads its drivers when the form loads. OK is enabled only while a test case
 * node is selected. OK saves the execute-immediately checkbox to UniteRegistryHCU and closes with
 * DialogResult.OK, after which callers read CurrQTC and ExecImmediatly.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Cyrarel.Unite.Common;

namespace UniteExAddIn
{
	public class TestDriverTreeDlg : System.Windows.Forms.Form
	{
		private UniteExAddIn.TestDriverTreeCtrl testDriverTreeCtrl1;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.CheckBox cboExecImmediatly;
		private System.ComponentModel.Container components = null;

		public TestDriverTreeDlg()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Seeded after InitializeComponent, which sets the control's CurrQTC to null.
		/// </summary>
		public TestDriverTreeDlg( Cyrarel.Unite.Common.QualifiedTestCase currentQtc )
		{
			InitializeComponent();
			testDriverTreeCtrl1.CurrQTC = currentQtc;
		}

		public bool ExecImmediatly { get { return cboExecImmediatly.Checked; } } 
		public Cyrarel.Unite.Common.QualifiedTestCase CurrQTC		{ get { return testDriverTreeCtrl1.CurrQTC; } } 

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.testDriverTreeCtrl1 = new TestDriverTreeCtrl();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cboExecImmediatly = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// testDriverTreeCtrl1
			// 
			this.testDriverTreeCtrl1.CurrQTC = null;
			this.testDriverTreeCtrl1.Name = "testDriverTreeCtrl1";
			this.testDriverTreeCtrl1.Size = new System.Drawing.Size(368, 344);
			this.testDriverTreeCtrl1.TabIndex = 0;
			// 
			// btnOk
			// 
			this.btnOk.Enabled = false;
			this.btnOk.Location = new System.Drawing.Point(280, 360);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "&OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(192, 360);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// cboExecImmediatly
			// 
			this.cboExecImmediatly.Location = new System.Drawing.Point(16, 360);
			this.cboExecImmediatly.Name = "cboExecImmediatly";
			this.cboExecImmediatly.Size = new System.Drawing.Size(160, 24);
			this.cboExecImmediatly.TabIndex = 3;
			this.cboExecImmediatly.Text = "Execute immediatly";
			// 
			// TestDriverTreeDlg
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(368, 400);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cboExecImmediatly,
																		  this.btnCancel,
																		  this.btnOk,
																		  this.testDriverTreeCtrl1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TestDriverTreeDlg";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Unite Test Drivers";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		protected void OnTestCaseSelected(object sender, TcSelectedEventArgs e)
		{
			this.btnOk.Enabled = e.QualifiedTestCaseAvailable;
		}

		/// <summary>
		/// Subscribes before ReloadAllTestCases, so the selection restored during the reload
		/// already enables OK. The checkbox starts from the stored setting.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			this.testDriverTreeCtrl1.TestCaseSelected += new TestDriverTreeCtrl.TestCaseSelectedEventHandler(OnTestCaseSelected);
			this.cboExecImmediatly.Checked = UniteRegistryHCU.ExecImmediatly;
			this.testDriverTreeCtrl1.ReloadAllTestCases();
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			UniteRegistryHCU.ExecImmediatly = cboExecImmediatly.Checked;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Closes without saving the checkbox state.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
	}
}
