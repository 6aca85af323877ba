/*
 * Collects a name and a key and checks them with VelvoTor.IsKeyOK against the code in appChar. OK
 * rejects an empty field with a warning. After a positive check it confirms and closes; otherwise
 * it warns and stays open so the user can retry. Cancel just closes, and all texts come from
 * Language in UpdateUI.
 */
using Lang;
using System;
using System.Windows.Forms;

namespace SolreVex
{
	/// <summary>
	/// Form to register the program with a name and the key bought from the maker
	/// </summary>
	internal class RegisterDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// The application code that the key is checked against
		/// </summary>
		private const string appChar = "SVX2";

		private System.Windows.Forms.Label		nameLabel;
		private System.Windows.Forms.TextBox	nameTextBox;
		private System.Windows.Forms.Label		keyLabel;
		private System.Windows.Forms.TextBox	keyTextBox;
		private System.Windows.Forms.Button		okButton;
		private System.Windows.Forms.Button		cancelButton;
		/// <summary>
		/// Created in UpdateUI; OkButtonClick reads its messages, so UpdateUI must run first, as
		/// the constructor ensures.
		/// </summary>
		private Language						lang;

		internal RegisterDlg()
		{
			InitializeComponent();
			UpdateUI();
		}

		/// <summary>
		/// InitializeComponent method
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RegisterDlg));
			this.nameLabel = new System.Windows.Forms.Label();
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.keyLabel = new System.Windows.Forms.Label();
			this.keyTextBox = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// nameLabel
			// 
			this.nameLabel.Location = new System.Drawing.Point(16, 24);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(80, 24);
			this.nameLabel.TabIndex = 0;
			this.nameLabel.Text = "Name:";
			this.nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nameTextBox
			// 
			this.nameTextBox.Location = new System.Drawing.Point(104, 24);
			this.nameTextBox.Name = "nameTextBox";
			this.nameTextBox.Size = new System.Drawing.Size(240, 20);
			this.nameTextBox.TabIndex = 1;
			this.nameTextBox.Text = "";
			// 
			// keyLabel
			// 
			this.keyLabel.Location = new System.Drawing.Point(16, 64);
			this.keyLabel.Name = "keyLabel";
			this.keyLabel.Size = new System.Drawing.Size(80, 24);
			this.keyLabel.TabIndex = 2;
			this.keyLabel.Text = "Key:";
			this.keyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// keyTextBox
			// 
			this.keyTextBox.Location = new System.Drawing.Point(104, 64);
			this.keyTextBox.Name = "keyTextBox";
			this.keyTextBox.Size = new System.Drawing.Size(240, 20);
			this.keyTextBox.TabIndex = 3;
			this.keyTextBox.Text = "";
			// 
			// okButton
			// 
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(168, 112);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 32);
			this.okButton.TabIndex = 4;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.OkButtonClick);
			// 
			// cancelButton
			// 
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(264, 112);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 32);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
			// 
			// RegisterDlg
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(360, 160);
			this.Controls.Add(this.nameLabel);
			this.Controls.Add(this.nameTextBox);
			this.Controls.Add(this.keyLabel);
			this.Controls.Add(this.keyTextBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RegisterDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Register";
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Check the key; a valid key registers the program and closes the dialog
		/// </summary>
		private void OkButtonClick(object sender, System.EventArgs e)
		{
			// An empty field stops before the key check; a field of spaces alone counts as filled.
			if (nameTextBox.Text == "" || keyTextBox.Text == "")
			{
				MessageBox.Show(lang["msgRegEmpty"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			else if (VelvoTor.IsKeyOK(keyTextBox.Text, nameTextBox.Text, appChar))
			{
				MessageBox.Show(lang["msgRegOK"], lang["register"], MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
				// Only a positive check closes the dialog; both warnings leave it open.
				this.Close();
			}
			else
			{
				MessageBox.Show(lang["msgRegNOK"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
		}

		private void CancelButtonClick(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Update the UI
		/// </summary>
		internal void UpdateUI()
		{
			lang = new Language();
			this.Text = lang["register"];
			nameLabel.Text = lang["regName"];
			keyLabel.Text = lang["regKey"];
			okButton.Text = lang["regOK"];
			cancelButton.Text = lang["regCancel"];
		}
	}
}
