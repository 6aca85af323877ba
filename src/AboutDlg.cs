/*
 * Builds a fixed About dialog in InitializeComponent, then UpdateUI replaces its texts and both
 * tooltips with strings looked up by key in a new Lang.Language, so the built-in texts show only
 * until the constructor returns. Clicking either link label marks it visited and passes a fixed
 * target to the shell. The close button serves as both accept and cancel button and closes the
 * form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace SolreVex
{
	/// <summary>
	/// internal class AboutDlg displays information about the Application.
	/// </summary>
	internal class AboutDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// Owns the tooltip, so Dispose releases it through this container.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Label byLabel;
		private LinkLabel companyLinkLabel;
		private Label designLabel;
		private Button closeButton;
		private LinkLabel nameLinkLabel;
		private Label nameLabel;
		private ToolTip m_toolTip;

		/// <summary>
		/// The language class
		/// </summary>
		private Lang.Language lang;

		/// <summary>
		/// Constructor
		/// </summary>
		internal AboutDlg()
		{
			// UpdateUI writes into controls created here, so it must run after this call; in the
			// other order those fields would still be null.
			InitializeComponent();

			/// <summary>
			/// Update the UI - Language
			/// </summary>
			UpdateUI();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutDlg));
			this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.nameLinkLabel = new System.Windows.Forms.LinkLabel();
			this.companyLinkLabel = new System.Windows.Forms.LinkLabel();
			this.nameLabel = new System.Windows.Forms.Label();
			this.closeButton = new System.Windows.Forms.Button();
			this.designLabel = new System.Windows.Forms.Label();
			this.byLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();

			// 
			// nameLinkLabel
			// 
			this.nameLinkLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.nameLinkLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.nameLinkLabel.Location = new System.Drawing.Point(24, 176);
			this.nameLinkLabel.Name = "nameLinkLabel";
			this.nameLinkLabel.Size = new System.Drawing.Size(128, 16);
			this.nameLinkLabel.TabIndex = 2;
			this.nameLinkLabel.TabStop = true;
			this.nameLinkLabel.Text = "Alex Sample";
			this.nameLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_toolTip.SetToolTip(this.nameLinkLabel, "alex@sample-mail.example");
			this.nameLinkLabel.Click += new System.EventHandler(this.OnClickNameLinkLabel);

			// 
			// companyLinkLabel
			// 
			this.companyLinkLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.companyLinkLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.companyLinkLabel.Location = new System.Drawing.Point(216, 176);
			this.companyLinkLabel.Name = "companyLinkLabel";
			this.companyLinkLabel.Size = new System.Drawing.Size(96, 16);
			this.companyLinkLabel.TabIndex = 3;
			this.companyLinkLabel.TabStop = true;
			this.companyLinkLabel.Text = "Sample Software";
			this.companyLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.m_toolTip.SetToolTip(this.companyLinkLabel, "http://www.samplesoftware.example");
			this.companyLinkLabel.Click += new System.EventHandler(this.OnClickCompanyLinkLabel);

			// 
			// nameLabel
			// 
			this.nameLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.nameLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.nameLabel.Location = new System.Drawing.Point(0, 112);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(336, 37);
			this.nameLabel.TabIndex = 1;
			this.nameLabel.Text = "Alex Sample";
			this.nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

			// 
			// closeButton
			// 
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.closeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.closeButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.closeButton.Location = new System.Drawing.Point(112, 216);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(104, 40);
			this.closeButton.TabIndex = 7;
			this.closeButton.Text = "Close";
			this.closeButton.Click += new EventHandler(closeButton_Click);

			// 
			// designLabel
			// 
			this.designLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.designLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.designLabel.Location = new System.Drawing.Point(0, 32);
			this.designLabel.Name = "designLabel";
			this.designLabel.Size = new System.Drawing.Size(336, 37);
			this.designLabel.TabIndex = 6;
			this.designLabel.Text = "PictureSort is designed and developed";
			this.designLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

			// 
			// byLabel
			// 
			this.byLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.byLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.byLabel.Location = new System.Drawing.Point(0, 72);
			this.byLabel.Name = "byLabel";
			this.byLabel.Size = new System.Drawing.Size(336, 37);
			this.byLabel.TabIndex = 5;
			this.byLabel.Text = "by";
			this.byLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

			// 
			// AboutDlg
			// 
			this.AcceptButton = this.closeButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(330, 287);
			this.Controls.Add(this.designLabel);
			this.Controls.Add(this.byLabel);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.companyLinkLabel);
			this.Controls.Add(this.nameLinkLabel);
			this.Controls.Add(this.nameLabel);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "About PictureSort";
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Called when user clicks the link label with the email address
		/// </summary>
		private void OnClickNameLinkLabel(object sender, System.EventArgs e)
		{
			nameLinkLabel.LinkVisited = true;
			// Only the shown text and tooltip come from language strings; this launch target stays
			// fixed.
			System.Diagnostics.Process.Start("mailto:alex@sample-mail.example?subject=PictureSort");
		}

		/// <summary>
		/// Called when user clicks the link label with the web site
		/// </summary>
		private void OnClickCompanyLinkLabel(object sender, System.EventArgs e)
		{
			companyLinkLabel.LinkVisited = true;
			System.Diagnostics.Process.Start("http://www.samplesoftware.example");
		}

		/// <summary>
		/// Called when user clicks the close button
		/// </summary>
		private void closeButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Updates the UI controls depending on the language selected
		/// </summary>
		private void UpdateUI()
		{
			// A new Language object is made on each call, and each indexer result goes straight
			// into a control's text.
			lang = new Lang.Language();

			nameLabel.Text = lang["aboutNameLabel"];
			nameLinkLabel.Text = lang["aboutLinkLabel"];
			m_toolTip.SetToolTip(nameLinkLabel, lang["aboutToolTip1"]);
			closeButton.Text = lang["aboutCloseButton"];
			designLabel.Text = lang["aboutDesignLabel"];
			companyLinkLabel.Text = lang["aboutCompanyLinkLabel"];
			m_toolTip.SetToolTip(companyLinkLabel, lang["aboutToolTip2"]);
			byLabel.Text = lang["aboutByLabel"];
			this.Text = lang["about"];
		}
	}
}
