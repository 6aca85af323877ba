/*
 * Lets the user pick the background colour held in GlobalOptions.BACKGROUNDCOLOR. The constructor
 * seeds the colour button from the global value. The button's click changes only the button,
 * through a ColorDialog. OK alone writes the button's colour back to the global, while Cancel or
 * closing the window drops it.
 */
using Lang;
using System;
using System.Windows.Forms;

namespace SolreVex
{
	/// <summary>
	/// Form to choose the background colour of the picture windows and the slide show
	/// </summary>
	internal class ColorOptionsDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label		colorLabel;
		private ColorButton						colorButton;
		private System.Windows.Forms.Button		okButton;
		private System.Windows.Forms.Button		cancelButton;
		private Language						lang;

		internal ColorOptionsDlg()
		{
			InitializeComponent();
			// Must follow InitializeComponent, which creates colorButton.
			colorButton.CenterColor = GlobalOptions.BACKGROUNDCOLOR;
			UpdateUI();
		}

		/// <summary>
		/// InitializeComponent method
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ColorOptionsDlg));
			this.colorLabel = new System.Windows.Forms.Label();
			this.colorButton = new ColorButton();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// colorLabel
			// 
			this.colorLabel.Location = new System.Drawing.Point(16, 24);
			this.colorLabel.Name = "colorLabel";
			this.colorLabel.Size = new System.Drawing.Size(176, 24);
			this.colorLabel.TabIndex = 0;
			this.colorLabel.Text = "Background:";
			this.colorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// colorButton
			// 
			this.colorButton.Location = new System.Drawing.Point(200, 24);
			this.colorButton.Name = "colorButton";
			this.colorButton.Size = new System.Drawing.Size(75, 23);
			this.colorButton.TabIndex = 1;
			this.colorButton.Click += new System.EventHandler(this.ColorButtonClick);
			// 
			// okButton
			// 
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(104, 72);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 32);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.OkButtonClick);
			// 
			// cancelButton
			// 
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(200, 72);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 32);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
			// 
			// ColorOptionsDlg
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(296, 120);
			this.Controls.Add(this.colorLabel);
			this.Controls.Add(this.colorButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ColorOptionsDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Colors";
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Choose a colour, starting at the one on the button
		/// </summary>
		private void ColorButtonClick(object sender, System.EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			// Starting from the button's colour means a cancelled ColorDialog changes nothing.
			colorDialog.Color = colorButton.CenterColor;
			if (colorDialog.ShowDialog(this) == DialogResult.OK)
			{
				colorButton.CenterColor = colorDialog.Color;
				// Invalidate asks for a repaint, so the button shows the new colour at once.
				colorButton.Invalidate();
			}
		}

		/// <summary>
		/// Store the colour on the button
		/// </summary>
		private void OkButtonClick(object sender, System.EventArgs e)
		{
			// This is the only place the dialog writes the option.
			GlobalOptions.BACKGROUNDCOLOR = colorButton.CenterColor;
			this.Close();
		}

		/// <summary>
		/// Drop the chosen colour
		/// </summary>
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
			this.Text = lang["color"];
			colorLabel.Text = lang["colorLabel"];
			okButton.Text = lang["colorOK"];
			cancelButton.Text = lang["colorCancel"];
		}
	}
}
