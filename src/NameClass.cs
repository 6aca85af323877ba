/*
 * Shows a small fixed, topmost dialog that asks for a class name. OK passes the text box content
 * to the NCDelegate given to the constructor and closes the dialog; Cancel or Escape closes it
 * without calling the delegate. The designer's English captions are replaced with localized
 * strings right after layout.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace SolreVex
{
	/// <summary>
	/// Hands the name typed into NameClass back to the dialog that opened it.
	/// </summary>
	internal delegate void NCDelegate(string name);

	internal class NameClass : System.Windows.Forms.Form
	{
		#region variable member declarations
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.TextBox classNameTextBox;
		private System.Windows.Forms.Label classNameLabel;
		#endregion

		#region variable declarations
		private NCDelegate    ncDelegate;
		private Lang.Language lang;
		#endregion

		#region constructor(s)
		internal NameClass(NCDelegate returnMethod)
		{
			InitializeComponent();
			this.UpdateUI();
			this.ncDelegate = returnMethod;
		}
		#endregion

		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NameClass));
			this.classNameLabel = new System.Windows.Forms.Label();
			this.classNameTextBox = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();

			this.classNameLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.classNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.classNameLabel.Location = new System.Drawing.Point(32, 32);
			this.classNameLabel.Name = "classNameLabel";
			this.classNameLabel.Size = new System.Drawing.Size(216, 32);
			this.classNameLabel.TabIndex = 0;
			this.classNameLabel.Text = "Please enter a new class name";

			this.classNameTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.classNameTextBox.Location = new System.Drawing.Point(32, 88);
			this.classNameTextBox.Name = "classNameTextBox";
			this.classNameTextBox.Size = new System.Drawing.Size(384, 22);
			this.classNameTextBox.TabIndex = 1;
			this.classNameTextBox.Text = "";

			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.okButton.Location = new System.Drawing.Point(336, 16);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 24);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.OkButtonClick);

			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cancelButton.Location = new System.Drawing.Point(336, 48);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 24);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);

			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(440, 125);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.classNameTextBox);
			this.Controls.Add(this.classNameLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NameClass";
			this.Text = "New class name";
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion

		private void OkButtonClick(object sender, System.EventArgs e)
		{
			string stringTemp = this.classNameTextBox.Text;
			// The text is passed exactly as typed; it is not checked for being empty or containing
			// blanks.
			this.ncDelegate(stringTemp);
			this.Close();
		}

		private void CancelButtonClick(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void UpdateUI()
		{
			// Captions come from the language chosen in GlobalOptions at the time the dialog is
			// opened.
			this.lang = new Lang.Language();
			this.okButton.Text      = lang["defClOK"];
			this.cancelButton.Text  = lang["defClCancel"];
			this.Text               = lang["defClName"];
			this.classNameLabel.Text = lang["defClName2"];
		}
	}
}
