/*
 * Asks the user to confirm a lossless rotation with OK or Cancel, and offers a check box that
 * turns off GlobalOptions.ROTATECHECK. UpdateUI replaces the designer's English texts with strings
 * looked up in Language.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using Lang;

namespace SolreVex
{
	public class RotateCheckDlg : Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.CheckBox checkBox;
		private Language lang;

		public RotateCheckDlg()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			// Runs after InitializeComponent, so the Language strings overwrite the designer
			// texts.
			UpdateUI();
		}

		#region Windows Forms Designer generated code
		private void InitializeComponent()
		{
			ResourceManager resources = new System.Resources.ResourceManager(typeof(RotateCheckDlg));
			this.checkBox = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// checkBox
			// 
			this.checkBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox.Location = new System.Drawing.Point(16,144);
			this.checkBox.Name = "checkBox";
			this.checkBox.Size = new System.Drawing.Size(192,32);
			this.checkBox.TabIndex = 3;
			this.checkBox.Text = "Don't show this dialog again";
			// 
			// okButton
			// 
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(296,136);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(72,40);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.OkButtonClick);
			// 
			// cancelButton
			// 
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(400,136);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(72,40);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(488, 88);
			this.label1.TabIndex = 4;
			this.label1.Text = "Lossless Rotation";
			// 
			// RotateCheckDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5,13);
			this.ClientSize = new System.Drawing.Size(512,216);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.checkBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "RotateCheckDlg";
			this.Text = "RotateCheckDlg";
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion

		void OkButtonClick(object sender, EventArgs e)
		{
			// Set before Close so a caller of ShowDialog reads OK.
			this.DialogResult = DialogResult.OK;
			// Either button clears the static flag when the box is ticked, whatever the answer.
			if (checkBox.Checked) {
				GlobalOptions.ROTATECHECK = false;
			}
			this.Close();
		}
		void CancelButtonClick(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			if (checkBox.Checked) {
				GlobalOptions.ROTATECHECK = false;
			}
			this.Close();
		}
		internal void UpdateUI()
		{
			lang=new Language();
			this.Text=lang["rotateCheck"];
			label1.Text=lang["rotateCheckLabel1"];
			checkBox.Text=lang["rotateCheckBox"];
			okButton.Text=lang["rotateCheckOKButton"];
			cancelButton.Text=lang["rotateCheckCancelButton"];
		}

	}
}
