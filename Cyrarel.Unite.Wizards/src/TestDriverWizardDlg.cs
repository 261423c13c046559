/*
 * Modal form that collects the name, prefix and namespace of a new test driver, plus how it uses
 * the harness library and whether to add a sample test case. TestDriverWizard pre-fills the name,
 * shows the form and reads the properties back after OK. Finish closes the form with OK only when
 * all three text fields pass validation; otherwise it shows a warning and stays open. While the
 * namespace box is empty, it is filled in from the prefix and the name.
 */
using System;
using System.Windows.Forms;
using Cyrarel.Unite.Common;

namespace Cyrarel.Unite.Wizards 
{
	/// <summary>
	/// Dialog that collects the settings of a new test driver.
	/// </summary>
	public partial class TestDriverWizardDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnFinish;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtPrefix;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.PictureBox pictureBox5;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.RadioButton rdoInheritance;
		private System.Windows.Forms.RadioButton rdoDelegation;
		private System.Windows.Forms.CheckBox cboSampleTestCase;
		private System.Windows.Forms.TextBox txtNamespace;

		/// <summary>
		/// Each value selects one of the template folders, TdDelegation or TdInheritance, in
		/// TestDriverWizard.
		/// </summary>
		public enum THarnessLibUsage
		{
			cDelegation = 0,
			cInheritance = 1
		}

		public string TestDriverNamespace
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

		public string TestDriverName 
		{
			get
			{
				return txtName.Text;
			}
			set
			{
				txtName.Text = value;
			}
		}

		public string Prefix 
		{
			get
			{
				return txtPrefix.Text;
			}
			set
			{
				txtPrefix.Text = value;
			}
		}

		public bool SampleTestCase 
		{
			get
			{
				return cboSampleTestCase.Checked;
			}
		}
		
		public THarnessLibUsage HarnessLibUsage 
		{
			get 
			{
				// Delegation is the result whenever the inheritance radio button is not checked.
				THarnessLibUsage hlu = THarnessLibUsage.cDelegation;
				if (rdoInheritance.Checked) 
				{
					hlu = THarnessLibUsage.cInheritance;
				}
				return hlu;
			}
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TestDriverWizardDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Trims the three boxes in place, so the values the wizard reads after OK are already
		/// trimmed.
		/// </summary>
		private bool ValidateMandatoryFields()
		{
			bool preCondOk = false;

			// remove whitespaces before and after the typed text
			txtPrefix.Text = txtPrefix.Text.Trim();
			txtName.Text = txtName.Text.Trim();
			txtNamespace.Text = txtNamespace.Text.Trim();
			// validate prefix and driver name ; remark: name can start with digits...
			System.Text.RegularExpressions.Regex regName = new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9._]+$");
			// The name pattern also allows a leading digit and any dots; the namespace pattern
			// does not. Example: the name "2Fast" passes, but the namespace "2Fast.X" fails
			// because its first identifier starts with a digit.
			System.Text.RegularExpressions.Regex regNamespace = new System.Text.RegularExpressions.Regex(TestCaseWizardDlg.cNamespacePattern);

			// Every field must be non-empty and use only letters, digits, "_" and "."; the name
			// may start with a digit, the namespace is identifiers joined by single dots.
			if (regName.IsMatch(txtPrefix.Text) 
				&& regName.IsMatch(txtName.Text)
				&& regNamespace.IsMatch(txtNamespace.Text))
			{
				preCondOk = true;
			}
			else 
			{
				preCondOk = false;

				UniteMsgBox.ShowWarningBox(this, "Test driver wizard", "Please enter a prefix, a name and a namespace\r\nAllowed are alphanumeric characters and _ .");
			}
			return preCondOk;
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

		private void btnFinish_Click(object sender, System.EventArgs e)
		{
			// When validation fails, DialogResult is not set, so the form stays open for another
			// try.
			if (ValidateMandatoryFields()) 
			{
				DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		private void OnTdNameValidated(object sender, System.EventArgs e)
		{

			// Filled only while the namespace is empty. Example: prefix "Acme" and name "Drv" give
			// "Acme.Drv". After that, editing the prefix or name no longer changes it.
			if (txtNamespace.Text.Length == 0) 
			{
				txtNamespace.Text = txtPrefix.Text + "." + txtName.Text; 
			}
		}

		private void OnPrefixValidated(object sender, System.EventArgs e)
		{
			// Same rule as the name handler, so the namespace comes from whichever of the two
			// fields is validated first while it is empty.
			if (txtNamespace.Text.Length == 0) 
			{
				txtNamespace.Text = txtPrefix.Text + "." + txtName.Text;
			}
		}

	}
}
