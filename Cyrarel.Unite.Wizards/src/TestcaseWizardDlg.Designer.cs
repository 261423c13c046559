namespace Cyrarel.Unite.Wizards 
{
	public partial class TestCaseWizardDlg
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox5 = new System.Windows.Forms.PictureBox();
			this.label7 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtTestCaseName = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtNamespace = new System.Windows.Forms.TextBox();
			this.grpImplMethod = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.Inheritance = new System.Windows.Forms.RadioButton();
			this.Delegation = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label8 = new System.Windows.Forms.Label();
			this.cboCreateSamples = new System.Windows.Forms.CheckBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnFinish = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.grpImplMethod.SuspendLayout();
			this.groupBox2.SuspendLayout();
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
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(48, 16);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(336, 16);
			this.label7.Text = "Add a new Unite.NET test case";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.label4,
																					this.txtTestCaseName,
																					this.label6,
																					this.txtNamespace});
			this.groupBox1.Location = new System.Drawing.Point(8, 48);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(376, 80);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Test case";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 16);
			this.label4.Text = "Name";
			// 
			// txtTestCaseName
			// 
			this.txtTestCaseName.Location = new System.Drawing.Point(112, 20);
			this.txtTestCaseName.Name = "txtTestCaseName";
			this.txtTestCaseName.Size = new System.Drawing.Size(256, 20);
			this.txtTestCaseName.TabIndex = 0;
			this.txtTestCaseName.Text = "";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 48);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(96, 16);
			this.label6.Text = "Namespace";
			// 
			// txtNamespace
			// 
			this.txtNamespace.Location = new System.Drawing.Point(112, 44);
			this.txtNamespace.Name = "txtNamespace";
			this.txtNamespace.Size = new System.Drawing.Size(256, 20);
			this.txtNamespace.TabIndex = 1;
			this.txtNamespace.Text = "";
			// 
			// grpImplMethod
			// 
			this.grpImplMethod.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.label1,
																						this.Inheritance,
																						this.Delegation});
			this.grpImplMethod.Location = new System.Drawing.Point(8, 136);
			this.grpImplMethod.Name = "grpImplMethod";
			this.grpImplMethod.Size = new System.Drawing.Size(376, 88);
			this.grpImplMethod.TabIndex = 1;
			this.grpImplMethod.TabStop = false;
			this.grpImplMethod.Text = "Harness library usage";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(360, 16);
			this.label1.Text = "The test case class uses the harness library by";
			// 
			// Inheritance
			// 
			this.Inheritance.Checked = true;
			this.Inheritance.Location = new System.Drawing.Point(16, 40);
			this.Inheritance.Name = "Inheritance";
			this.Inheritance.Size = new System.Drawing.Size(352, 20);
			this.Inheritance.TabIndex = 0;
			this.Inheritance.TabStop = true;
			this.Inheritance.Text = "Inheritance (derives from TestContext)";
			// 
			// Delegation
			// 
			this.Delegation.Location = new System.Drawing.Point(16, 60);
			this.Delegation.Name = "Delegation";
			this.Delegation.Size = new System.Drawing.Size(352, 20);
			this.Delegation.TabIndex = 1;
			this.Delegation.Text = "Delegation (implements ITest and calls its IContext)";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.label8,
																					this.cboCreateSamples});
			this.groupBox2.Location = new System.Drawing.Point(8, 232);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(376, 64);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Options";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(8, 20);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(360, 16);
			this.label8.Text = "The test case gets its init, body and cleanup steps.";
			// 
			// cboCreateSamples
			// 
			this.cboCreateSamples.Location = new System.Drawing.Point(16, 38);
			this.cboCreateSamples.Name = "cboCreateSamples";
			this.cboCreateSamples.Size = new System.Drawing.Size(352, 20);
			this.cboCreateSamples.TabIndex = 0;
			this.cboCreateSamples.Text = "Generate sample statements";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.label2});
			this.groupBox4.Location = new System.Drawing.Point(8, 304);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(376, 40);
			this.groupBox4.TabStop = false;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(360, 16);
			this.label2.Text = "The name becomes the test case's class name.";
			// 
			// btnFinish
			// 
			this.btnFinish.Location = new System.Drawing.Point(304, 352);
			this.btnFinish.Name = "btnFinish";
			this.btnFinish.TabIndex = 3;
			this.btnFinish.Text = "&Finish";
			this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(216, 352);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "&Cancel";
			// 
			// TestCaseWizardDlg
			// 
			this.AcceptButton = this.btnFinish;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(392, 384);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pictureBox5,
																		  this.label7,
																		  this.groupBox1,
																		  this.grpImplMethod,
																		  this.groupBox2,
																		  this.groupBox4,
																		  this.btnFinish,
																		  this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TestCaseWizardDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Unite.NET Test Case Wizard";
			this.groupBox1.ResumeLayout(false);
			this.grpImplMethod.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
