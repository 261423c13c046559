using System;
using System.Windows.Forms;
using Cyrarel.Unite.Common;

namespace Cyrarel.Unite.Wizards 
{
	/// <summary>
	/// Dialog that collects the settings of a new test case.
	/// </summary>
	public partial class TestCaseWizardDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnFinish;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox txtTestCaseName;
        private System.Windows.Forms.CheckBox cboCreateSamples;
		private System.Windows.Forms.RadioButton Inheritance;
		private System.Windows.Forms.RadioButton Delegation;
		private System.Windows.Forms.GroupBox grpImplMethod;
		private System.Windows.Forms.PictureBox pictureBox5;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtNamespace;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label2;

		public string TestCaseName
		{
			get
			{
				return txtTestCaseName.Text;
			}
			set
			{
				txtTestCaseName.Text = value;
			}
		}

		public string NamespaceName 
		{
			get 
			{
				return txtNamespace.Text;
			}
			set 
			{
				txtNamespace.Text = value;
			}
		}

		public bool InheritanceModel 
		{
			get 
			{
				return Inheritance.Checked;
			}
		}

		public bool GenerateSampleStatements
		{
			get	
			{
				return cboCreateSamples.Checked;
			}
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Chooses the code provider used to check the test case name against VB or C# identifier
		/// rules.
		/// </summary>
		private bool _isVBProj = false;

		/// <summary>
		/// A namespace: identifiers that do not start with a digit, joined by single dots. The test
		/// driver dialog checks its namespace with it too.
		/// </summary>
		public const string cNamespacePattern = "^[a-zA-Z_][a-zA-Z0-9_]*(\\.[a-zA-Z_][a-zA-Z0-9_]*)*$";
	
		public TestCaseWizardDlg(bool isVBProj)
		{
			_isVBProj = isVBProj;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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

		/// <summary>
		/// Trims both fields in place, so the caller reads back the trimmed values after OK.
		/// </summary>
		private bool ValidateMandatoryFields()
		{
			bool preCondOk = false;

			// remove whitespaces before and after the typed text
			txtTestCaseName.Text = txtTestCaseName.Text.Trim();
			txtNamespace.Text = txtNamespace.Text.Trim();
			
			// validate test case name : test case name will be a class name, thus it must be a valid class name
			System.CodeDom.Compiler.ICodeGenerator cg = null;
			if (!_isVBProj) 
			{
				Microsoft.CSharp.CSharpCodeProvider csCodeProvider = new Microsoft.CSharp.CSharpCodeProvider();
				cg = csCodeProvider.CreateGenerator();
			}
			else 
			{
				Microsoft.VisualBasic.VBCodeProvider vbCodeProvider = new Microsoft.VisualBasic.VBCodeProvider();
				cg = vbCodeProvider.CreateGenerator();
			}

			// The name becomes a class name, so it must be a valid identifier in the project's
			// language, not just match the namespace pattern.
			bool isValidName = cg.IsValidIdentifier(txtTestCaseName.Text);

			// Validate namespace name
			System.Text.RegularExpressions.Regex regNamespace = new System.Text.RegularExpressions.Regex(cNamespacePattern);

			if (regNamespace.IsMatch(txtNamespace.Text) && isValidName != false) 
			{
				preCondOk = true;
			}
			else 
			{
				preCondOk = false;

				UniteMsgBox.ShowWarningBox(this, "Test case wizard", "Please enter valid test case name and a namespace\r\nAllowed are alphanumeric characters and _ .");
			}
			return preCondOk;
		}

		private void btnFinish_Click(object sender, System.EventArgs e)
		{
			// The dialog stays open while validation fails, so OK is only returned with valid
			// fields.
			if (ValidateMandatoryFields()) 
			{
				DialogResult = DialogResult.OK;
				this.Close();
			}
		}		
	}
}
