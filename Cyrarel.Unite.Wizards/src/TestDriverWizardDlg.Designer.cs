namespace Cyrarel.Unite.Wizards 
{
	public partial class TestDriverWizardDlg
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox5 = new System.Windows.Forms.PictureBox();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtPrefix = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.txtNamespace = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.rdoInheritance = new System.Windows.Forms.RadioButton();
			this.rdoDelegation = new System.Windows.Forms.RadioButton();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cboSampleTestCase = new System.Windows.Forms.CheckBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label8 = new System.Windows.Forms.Label();
			this.btnFinish = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox5
			// 
			this.pictureBox5.Location = new System.Drawing.Point(8, 8);
			this.pictureBox5.Name = "pictureBox5";
			this.pictureBox5.Size = new System.Drawing.Size(32, 32);
			this.pictureBox5.TabStop = false;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(48, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(336, 16);
			this.label3.Text = "Create a new Unite.NET test driver";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.label4,
																					this.txtPrefix,
																					this.label6,
																					this.txtName,
																					this.label7,
																					this.txtNamespace});
			this.groupBox1.Location = new System.Drawing.Point(8, 48);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(376, 104);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Test driver";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 16);
			this.label4.Text = "Prefix";
			// 
			// txtPrefix
			// 
			this.txtPrefix.Location = new System.Drawing.Point(112, 20);
			this.txtPrefix.Name = "txtPrefix";
			this.txtPrefix.Size = new System.Drawing.Size(256, 20);
			this.txtPrefix.TabIndex = 0;
			this.txtPrefix.Text = "";
			this.txtPrefix.Validated += new System.EventHandler(this.OnPrefixValidated);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 48);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(96, 16);
			this.label6.Text = "Name";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(112, 44);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(256, 20);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "";
			this.txtName.Validated += new System.EventHandler(this.OnTdNameValidated);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 72);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(96, 16);
			this.label7.Text = "Namespace";
			// 
			// txtNamespace
			// 
			this.txtNamespace.Location = new System.Drawing.Point(112, 68);
			this.txtNamespace.Name = "txtNamespace";
			this.txtNamespace.Size = new System.Drawing.Size(256, 20);
			this.txtNamespace.TabIndex = 2;
			this.txtNamespace.Text = "";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.label1,
																					this.rdoInheritance,
																					this.rdoDelegation});
			this.groupBox2.Location = new System.Drawing.Point(8, 160);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(376, 88);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Harness library usage";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(360, 16);
			this.label1.Text = "The test driver class uses the harness library by";
			// 
			// rdoInheritance
			// 
			this.rdoInheritance.Checked = true;
			this.rdoInheritance.Location = new System.Drawing.Point(16, 40);
			this.rdoInheritance.Name = "rdoInheritance";
			this.rdoInheritance.Size = new System.Drawing.Size(352, 20);
			this.rdoInheritance.TabIndex = 0;
			this.rdoInheritance.TabStop = true;
			this.rdoInheritance.Text = "Inheritance (derives from TestContext)";
			// 
			// rdoDelegation
			// 
			this.rdoDelegation.Location = new System.Drawing.Point(16, 60);
			this.rdoDelegation.Name = "rdoDelegation";
			this.rdoDelegation.Size = new System.Drawing.Size(352, 20);
			this.rdoDelegation.TabIndex = 1;
			this.rdoDelegation.Text = "Delegation (implements ITest and calls its IContext)";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.label2,
																					this.cboSampleTestCase});
			this.groupBox3.Location = new System.Drawing.Point(8, 256);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(376, 64);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Options";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 20);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(360, 16);
			this.label2.Text = "The project gets the test driver class and, if chosen, a test case.";
			// 
			// cboSampleTestCase
			// 
			this.cboSampleTestCase.Location = new System.Drawing.Point(16, 38);
			this.cboSampleTestCase.Name = "cboSampleTestCase";
			this.cboSampleTestCase.Size = new System.Drawing.Size(352, 20);
			this.cboSampleTestCase.TabIndex = 0;
			this.cboSampleTestCase.Text = "Add a sample test case";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.label8});
			this.groupBox4.Location = new System.Drawing.Point(8, 328);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(376, 40);
			this.groupBox4.TabStop = false;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(8, 16);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(360, 16);
			this.label8.Text = "The test driver is registered with the id prefix.name.";
			// 
			// btnFinish
			// 
			this.btnFinish.Location = new System.Drawing.Point(304, 376);
			this.btnFinish.Name = "btnFinish";
			this.btnFinish.TabIndex = 3;
			this.btnFinish.Text = "&Finish";
			this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(216, 376);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "&Cancel";
			// 
			// TestDriverWizardDlg
			// 
			this.AcceptButton = this.btnFinish;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(392, 408);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pictureBox5,
																		  this.label3,
																		  this.groupBox1,
																		  this.groupBox2,
																		  this.groupBox3,
																		  this.groupBox4,
																		  this.btnFinish,
																		  this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TestDriverWizardDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Unite.NET Test Driver Wizard";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
