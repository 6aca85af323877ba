/*
 * Shows a list of planned renames and returns the user's choice as DialogResult. When the check
 * box is ticked, both OK and Cancel turn off GlobalOptions.RENAMECHECK. The request not to show
 * the dialog again therefore holds whichever button is pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using Lang;

namespace SolreVex
{
	/// <summary>
	/// Confirmation shown before a rename: MainForm fills listBox1 with "old --> new" lines and
	/// label1 with the count, and renames only on DialogResult.OK.
	/// </summary>
	internal class RenameCheckDlg : Form
	{
		/// <summary>
		/// Internal so the caller can fill them before showing the dialog.
		/// </summary>
		internal System.Windows.Forms.Label label1;
		internal System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.CheckBox checkBox;
		private Language lang;

		internal RenameCheckDlg()
		{
			InitializeComponent();
			UpdateUI();
		}

		#region Windows Forms Designer generated code
		private void InitializeComponent()
		{
			ResourceManager resources = new System.Resources.ResourceManager(typeof(RenameCheckDlg));
			this.label1 = new System.Windows.Forms.Label();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.checkBox = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(488, 24);
			this.label1.TabIndex = 4;
			// 
			// listBox1
			// 
			this.listBox1.HorizontalScrollbar = true;
			this.listBox1.Location = new System.Drawing.Point(16, 48);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(488, 212);
			this.listBox1.TabIndex = 0;
			// 
			// checkBox
			// 
			this.checkBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox.Location = new System.Drawing.Point(16, 280);
			this.checkBox.Name = "checkBox";
			this.checkBox.Size = new System.Drawing.Size(192, 32);
			this.checkBox.TabIndex = 3;
			this.checkBox.Text = "Don't show this dialog again";
			// 
			// okButton
			// 
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(296, 272);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(72, 40);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.OkButtonClick);
			// 
			// cancelButton
			// 
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(400, 272);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(72, 40);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
			// 
			// RenameCheckDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5,13);
			this.ClientSize = new System.Drawing.Size(520,328);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.listBox1);
			this.Controls.Add(this.checkBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "RenameCheckDlg";
			this.Text = "RenameCheckDlg";
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion

		void OkButtonClick(object sender, EventArgs e)
		{
			// Set before Close so the caller of ShowDialog reads OK.
			this.DialogResult = DialogResult.OK;
			if (checkBox.Checked) {
				GlobalOptions.RENAMECHECK = false;
			}
			this.Close();
		}

		void CancelButtonClick(object sender, EventArgs e)
		{
			// Cancel still honours the check box below.
			this.DialogResult = DialogResult.Cancel;
			if (checkBox.Checked) {
				GlobalOptions.RENAMECHECK = false;
			}
			this.Close();
		}

		internal void UpdateUI()
		{
			lang=new Language();
			this.Text=lang["renameCheck"];
			checkBox.Text=lang["renameCheckBox"];
			okButton.Text=lang["renameCheckOKButton"];
			cancelButton.Text=lang["renameCheckCancelButton"];
		}
	}
}
