/*
 * Modal dialog that edits one GlobalProperty. The constructor copies the property's name and value
 * into the text boxes. OK writes both boxes back through Set and closes with DialogResult.OK.
 * Cancel closes through the designer's cancel button and leaves the property untouched.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Cyrarel.Unite.Common;

namespace UniteExAddIn
{
	public class PropertyDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox txtPropName;
		private System.Windows.Forms.TextBox txtPropValue;
		private Cyrarel.Unite.Common.GlobalProperty m_prop = null;
		private System.ComponentModel.Container components = null;

		public PropertyDlg(Cyrarel.Unite.Common.GlobalProperty prop)
		{
			InitializeComponent();
			m_prop = prop;
			// A non-empty name marks an existing property, so its name is shown but locked and
			// only the value can change. An empty name leaves the box open for a new name. Both
			// prop and its Name must be non-null here.
			if (prop.Name.Length > 0)
			{
				txtPropName.Text = m_prop.Name;
				txtPropValue.Text = m_prop.Value;
				txtPropName.ReadOnly = true;
				txtPropName.Enabled = false;
			}
			else
			{
				txtPropName.ReadOnly = false;
				txtPropName.Enabled = true;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.txtPropName = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtPropValue = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(248, 152);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "&OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(160, 152);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			// 
			// txtPropName
			// 
			this.txtPropName.Location = new System.Drawing.Point(16, 40);
			this.txtPropName.Name = "txtPropName";
			this.txtPropName.Size = new System.Drawing.Size(280, 20);
			this.txtPropName.TabIndex = 2;
			this.txtPropName.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(176, 16);
			this.label1.TabIndex = 3;
			this.label1.Text = "Name";
			// 
			// txtPropValue
			// 
			this.txtPropValue.Location = new System.Drawing.Point(16, 88);
			this.txtPropValue.Name = "txtPropValue";
			this.txtPropValue.Size = new System.Drawing.Size(280, 20);
			this.txtPropValue.TabIndex = 4;
			this.txtPropValue.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(176, 16);
			this.label2.TabIndex = 5;
			this.label2.Text = "Value";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.label2,
																					this.txtPropValue,
																					this.txtPropName,
																					this.label1});
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(312, 128);
			this.groupBox1.TabIndex = 6;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Property";
			// 
			// PropertyDlg
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(330, 184);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOk,
																		  this.groupBox1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PropertyDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Global Property";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// The locked name box still holds the original name, so an existing property keeps its
			// name.
			m_prop.Set(txtPropName.Text, txtPropValue.Text);
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
