/*
 * Collects slideshow settings in a fixed-size dialog: a folder typed or picked with a browser,
 * whether subfolders are included, the image order, fullscreen or sizeable window, and whole
 * seconds per image. The constructor builds the designer controls, then replaces every caption
 * with a lookup in the Language object. Start turns the control states into plain values and
 * keyword strings and passes them to a DiaShow, but only when the folder exists; otherwise a
 * warning appears and the dialog stays open.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using RecursiveFileExplorer;
using Lang;

namespace SolreVex
{
	/// <summary>
	/// Summary description for DiaShowDlg.
	/// </summary>
	public class DiaShowDlg : Form
	{
		// Language support object
		private Lang.Language lang = new Lang.Language();
		
		private System.Windows.Forms.Label		intervalLabel1;
		private System.Windows.Forms.Label		intervalLabel2;
		private System.Windows.Forms.GroupBox	orderGroupBox;
		private System.Windows.Forms.GroupBox	folderGroupBox;
		private System.Windows.Forms.GroupBox	keyGroupBox;
		private System.Windows.Forms.Button		folderButton;
		private System.Windows.Forms.GroupBox	windowGroupBox;
		private System.Windows.Forms.RadioButton orderRadioButton1;
		private System.Windows.Forms.RadioButton orderRadioButton2;
		private System.Windows.Forms.RadioButton orderRadioButton3;
		private System.Windows.Forms.TextBox folderTextBox;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.NumericUpDown interval;
		private System.Windows.Forms.CheckBox folderCheckBox;
		private System.Windows.Forms.RadioButton windowRadioButton2;
		private System.Windows.Forms.RadioButton windowRadioButton1;
		private System.Windows.Forms.GroupBox	intervalGroupBox;
		private System.Windows.Forms.Button startButton;
		private System.Windows.Forms.Label keyLabel1;
		private System.Windows.Forms.Label keyLabel2;
		private System.Windows.Forms.Label keyLabel3;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// UpdateUI must follow InitializeComponent, since it writes the Text of controls that are
		/// null until the designer code creates them.
		/// </summary>
		public DiaShowDlg()
		{
			InitializeComponent();
			UpdateUI();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DiaShowDlg));
			this.intervalLabel1 = new System.Windows.Forms.Label();
			this.intervalLabel2 = new System.Windows.Forms.Label();
			this.orderGroupBox = new System.Windows.Forms.GroupBox();
			this.folderGroupBox = new System.Windows.Forms.GroupBox();
			this.keyGroupBox = new System.Windows.Forms.GroupBox();
			this.folderButton = new System.Windows.Forms.Button();
			this.windowGroupBox = new System.Windows.Forms.GroupBox();
			this.orderRadioButton1 = new System.Windows.Forms.RadioButton();
			this.orderRadioButton2 = new System.Windows.Forms.RadioButton();
			this.orderRadioButton3 = new System.Windows.Forms.RadioButton();
			this.folderTextBox = new System.Windows.Forms.TextBox();
			this.cancelButton = new System.Windows.Forms.Button();
			this.interval = new System.Windows.Forms.NumericUpDown();
			this.folderCheckBox = new System.Windows.Forms.CheckBox();
			this.windowRadioButton2 = new System.Windows.Forms.RadioButton();
			this.windowRadioButton1 = new System.Windows.Forms.RadioButton();
			this.intervalGroupBox = new System.Windows.Forms.GroupBox();
			this.startButton = new System.Windows.Forms.Button();
			this.keyLabel1 = new System.Windows.Forms.Label();
			this.keyLabel2 = new System.Windows.Forms.Label();
			this.keyLabel3 = new System.Windows.Forms.Label();
			this.intervalGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.interval)).BeginInit();
			this.windowGroupBox.SuspendLayout();
			this.keyGroupBox.SuspendLayout();
			this.folderGroupBox.SuspendLayout();
			this.orderGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// intervalLabel1
			// 
			this.intervalLabel1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.intervalLabel1.Location = new System.Drawing.Point(16, 20);
			this.intervalLabel1.Name = "intervalLabel1";
			this.intervalLabel1.Size = new System.Drawing.Size(136, 24);
			this.intervalLabel1.TabIndex = 0;
			this.intervalLabel1.Text = "Show each image for";
			// 
			// intervalLabel2
			// 
			this.intervalLabel2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.intervalLabel2.Location = new System.Drawing.Point(200, 20);
			this.intervalLabel2.Name = "intervalLabel2";
			this.intervalLabel2.Size = new System.Drawing.Size(80, 24);
			this.intervalLabel2.TabIndex = 1;
			this.intervalLabel2.Text = "seconds.";
			// 
			// orderGroupBox
			// 
			this.orderGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.orderRadioButton3,
																						this.orderRadioButton2,
																						this.orderRadioButton1});
			this.orderGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.orderGroupBox.Location = new System.Drawing.Point(24, 136);
			this.orderGroupBox.Name = "orderGroupBox";
			this.orderGroupBox.Size = new System.Drawing.Size(320, 64);
			this.orderGroupBox.TabIndex = 1;
			this.orderGroupBox.TabStop = false;
			this.orderGroupBox.Text = "Order";
			// 
			// folderGroupBox
			// 
			this.folderGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.folderCheckBox,
																						 this.folderButton,
																						 this.folderTextBox});
			this.folderGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.folderGroupBox.Location = new System.Drawing.Point(24, 24);
			this.folderGroupBox.Name = "folderGroupBox";
			this.folderGroupBox.Size = new System.Drawing.Size(320, 96);
			this.folderGroupBox.TabIndex = 0;
			this.folderGroupBox.TabStop = false;
			this.folderGroupBox.Text = "Folder";
			// 
			// keyGroupBox
			// 
			this.keyGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.keyLabel3,
																					  this.keyLabel2,
																					  this.keyLabel1});
			this.keyGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.keyGroupBox.Location = new System.Drawing.Point(368, 144);
			this.keyGroupBox.Name = "keyGroupBox";
			this.keyGroupBox.Size = new System.Drawing.Size(152, 200);
			this.keyGroupBox.TabIndex = 7;
			this.keyGroupBox.TabStop = false;
			this.keyGroupBox.Text = "Keys";
			// 
			// folderButton
			// 
			this.folderButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.folderButton.Location = new System.Drawing.Point(232, 16);
			this.folderButton.Name = "folderButton";
			this.folderButton.Size = new System.Drawing.Size(80, 24);
			this.folderButton.TabIndex = 1;
			this.folderButton.Text = "Browse";
			this.folderButton.Click += new System.EventHandler(this.folderButton_Click);
			// 
			// windowGroupBox
			// 
			this.windowGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.windowRadioButton2,
																						 this.windowRadioButton1});
			this.windowGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.windowGroupBox.Location = new System.Drawing.Point(368, 24);
			this.windowGroupBox.Name = "windowGroupBox";
			this.windowGroupBox.Size = new System.Drawing.Size(152, 96);
			this.windowGroupBox.TabIndex = 6;
			this.windowGroupBox.TabStop = false;
			this.windowGroupBox.Text = "Window";
			// 
			// orderRadioButton1
			// 
			this.orderRadioButton1.Checked = true;
			this.orderRadioButton1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.orderRadioButton1.Location = new System.Drawing.Point(16, 24);
			this.orderRadioButton1.Name = "orderRadioButton1";
			this.orderRadioButton1.Size = new System.Drawing.Size(64, 24);
			this.orderRadioButton1.TabIndex = 0;
			this.orderRadioButton1.TabStop = true;
			this.orderRadioButton1.Text = "normal";
			// 
			// orderRadioButton2
			// 
			this.orderRadioButton2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.orderRadioButton2.Location = new System.Drawing.Point(104, 24);
			this.orderRadioButton2.Name = "orderRadioButton2";
			this.orderRadioButton2.Size = new System.Drawing.Size(96, 24);
			this.orderRadioButton2.TabIndex = 1;
			this.orderRadioButton2.Text = "alphabetical";
			// 
			// orderRadioButton3
			// 
			this.orderRadioButton3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.orderRadioButton3.Location = new System.Drawing.Point(216, 24);
			this.orderRadioButton3.Name = "orderRadioButton3";
			this.orderRadioButton3.Size = new System.Drawing.Size(96, 24);
			this.orderRadioButton3.TabIndex = 2;
			this.orderRadioButton3.Text = "random";
			// 
			// folderTextBox
			// 
			this.folderTextBox.Location = new System.Drawing.Point(16, 18);
			this.folderTextBox.Name = "folderTextBox";
			this.folderTextBox.Size = new System.Drawing.Size(200, 20);
			this.folderTextBox.TabIndex = 0;
			this.folderTextBox.Text = "";
			// 
			// cancelButton
			// 
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(224, 296);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 40);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "Cancel show";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// interval
			// 
			this.interval.Location = new System.Drawing.Point(123, 18);
			this.interval.Maximum = new System.Decimal(new int[] {
																	 1000,
																	 0,
																	 0,
																	 0});
			this.interval.Minimum = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.interval.Name = "interval";
			this.interval.Size = new System.Drawing.Size(64, 20);
			this.interval.TabIndex = 2;
			this.interval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.interval.Value = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			// 
			// folderCheckBox
			// 
			this.folderCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.folderCheckBox.Location = new System.Drawing.Point(16, 56);
			this.folderCheckBox.Name = "folderCheckBox";
			this.folderCheckBox.Size = new System.Drawing.Size(200, 24);
			this.folderCheckBox.TabIndex = 2;
			this.folderCheckBox.Text = "Include subfolder";
			// 
			// windowRadioButton2
			// 
			this.windowRadioButton2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.windowRadioButton2.Location = new System.Drawing.Point(24, 56);
			this.windowRadioButton2.Name = "windowRadioButton2";
			this.windowRadioButton2.Size = new System.Drawing.Size(112, 24);
			this.windowRadioButton2.TabIndex = 1;
			this.windowRadioButton2.Text = "sizeable";
			// 
			// windowRadioButton1
			// 
			this.windowRadioButton1.Checked = true;
			this.windowRadioButton1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.windowRadioButton1.Location = new System.Drawing.Point(24, 24);
			this.windowRadioButton1.Name = "windowRadioButton1";
			this.windowRadioButton1.Size = new System.Drawing.Size(112, 24);
			this.windowRadioButton1.TabIndex = 0;
			this.windowRadioButton1.TabStop = true;
			this.windowRadioButton1.Text = "fullscreen";
			// 
			// intervalGroupBox
			// 
			this.intervalGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																						   this.interval,
																						   this.intervalLabel2,
																						   this.intervalLabel1});
			this.intervalGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.intervalGroupBox.Location = new System.Drawing.Point(24, 224);
			this.intervalGroupBox.Name = "intervalGroupBox";
			this.intervalGroupBox.Size = new System.Drawing.Size(320, 48);
			this.intervalGroupBox.TabIndex = 4;
			this.intervalGroupBox.TabStop = false;
			this.intervalGroupBox.Text = "Interval";
			// 
			// startButton
			// 
			this.startButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.startButton.Location = new System.Drawing.Point(120, 296);
			this.startButton.Name = "startButton";
			this.startButton.Size = new System.Drawing.Size(80, 40);
			this.startButton.TabIndex = 2;
			this.startButton.Text = "Start show";
			this.startButton.Click += new System.EventHandler(this.startButton_Click);
			// 
			// keyLabel1
			// 
			this.keyLabel1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.keyLabel1.Location = new System.Drawing.Point(8, 32);
			this.keyLabel1.Name = "keyLabel1";
			this.keyLabel1.Size = new System.Drawing.Size(136, 40);
			this.keyLabel1.TabIndex = 0;
			this.keyLabel1.Text = "label1";
			// 
			// keyLabel2
			// 
			this.keyLabel2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.keyLabel2.Location = new System.Drawing.Point(8, 88);
			this.keyLabel2.Name = "keyLabel2";
			this.keyLabel2.Size = new System.Drawing.Size(136, 40);
			this.keyLabel2.TabIndex = 1;
			this.keyLabel2.Text = "label2";
			// 
			// keyLabel3
			// 
			this.keyLabel3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.keyLabel3.Location = new System.Drawing.Point(8, 152);
			this.keyLabel3.Name = "keyLabel3";
			this.keyLabel3.Size = new System.Drawing.Size(136, 40);
			this.keyLabel3.TabIndex = 2;
			this.keyLabel3.Text = "label3";
			// 
			// DiaShowDlg
			// 
			this.AcceptButton = this.startButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(538, 358);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.keyGroupBox,
																		  this.windowGroupBox,
																		  this.cancelButton,
																		  this.intervalGroupBox,
																		  this.startButton,
																		  this.orderGroupBox,
																		  this.folderGroupBox});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiaShowDlg";
			this.Text = "Slideshow";
			this.intervalGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.interval)).EndInit();
			this.windowGroupBox.ResumeLayout(false);
			this.keyGroupBox.ResumeLayout(false);
			this.folderGroupBox.ResumeLayout(false);
			this.orderGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Each click builds a new browser and keeps it in the field; the text box changes only on
		/// OK, so cancelling the browser keeps whatever path was there before.
		/// </summary>
		private void folderButton_Click(object sender, System.EventArgs e)
		{
			folderBrowserDialog = new FolderBrowserDialog();
			folderBrowserDialog.Description =  lang["browseFolderTitle"];
			folderBrowserDialog.ShowNewFolderButton = false;

			DialogResult result = folderBrowserDialog.ShowDialog();
			if(result == DialogResult.OK)
			{
				folderTextBox.Text = folderBrowserDialog.SelectedPath;
			}
		}


		/// <summary>
		/// The defaults match the designer's checked buttons; radio buttons sharing a group box
		/// exclude each other, so at most one branch per group overrides them. The alphabetical
		/// option is sent as the keyword "alpha", not as its caption.
		/// </summary>
		private void startButton_Click(object sender, System.EventArgs e)
		{
			bool folders = false;
			string order = "normal";
			string size = "fullscreen";
			//check what happened
			if(folderCheckBox.Checked) {
				folders = true;
			}
			if(orderRadioButton1.Checked) {
				order = "normal";
			}
			if(orderRadioButton2.Checked) {
				order = "alpha";
			}
			if(orderRadioButton3.Checked) {
				order = "random";
			}
			// The spinner allows whole numbers from 1 to 1000, which fit in Int16; a value of 5
			// passes 5 seconds.
			int time = Convert.ToInt16(interval.Value);
			if(windowRadioButton1.Checked) {
				size = "fullscreen";
			}
			if(windowRadioButton2.Checked) {
				size = "sizeable";
			}
			// The path is used exactly as typed, without trimming; a folder that does not exist or
			// cannot be seen leads to the warning below.
			string path = folderTextBox.Text;
			//check if directory exists
			if(Directory.Exists(path))
			{
				//Hide buttons so not double clicking
				startButton.Visible = false;
				cancelButton.Visible = false;
				//do show
				DiaShow d = new DiaShow(path,time,folders,order,size);
				// DiaShow takes the folder, seconds, subfolder flag, order keyword and window
				// keyword in that order.
				d.Show();
				//actions done
				d.Close();
				//Redisplay buttons
				startButton.Visible = true;
				cancelButton.Visible = true;
			}
			else
			{
				MessageBox.Show(lang["msgDriveNoAccess"],lang["msgAchtung"],
					MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
		}
		
		// UI part ////////////////////////////////////////////////

		/// <summary>
		/// Update UI after changed language
		/// </summary> 
		internal void UpdateUI()
		{
			// Update UI
			this.Text						= lang["diaShow"];
			// Every caption, including designer placeholders such as "label1" on the key labels,
			// is taken from the language table, so a control added to the dialog needs a key here
			// too.
			this.cancelButton.Text			= lang["diaShowCancelButton"];
			this.folderButton.Text			= lang["diaShowFolderButton"];
			this.folderCheckBox.Text		= lang["diaShowFolderCheckBox"];
			this.folderGroupBox.Text		= lang["diaShowFolderGroupBox"];
			this.intervalGroupBox.Text		= lang["diaShowIntervalGroupBox"];
			this.intervalLabel1.Text		= lang["diaShowIntervalLabel1"];
			this.intervalLabel2.Text		= lang["diaShowIntervalLabel2"];
			this.orderGroupBox.Text			= lang["diaShowOrderGroupBox"];
			this.orderRadioButton1.Text		= lang["diaShowOrderRadioButton1"];
			this.orderRadioButton2.Text		= lang["diaShowOrderRadioButton2"];
			this.orderRadioButton3.Text		= lang["diaShowOrderRadioButton3"];
			this.windowGroupBox.Text		= lang["diaShowWindowGroupBox"];
			this.windowRadioButton1.Text	= lang["diaShowWindowRadioButton1"];
			this.windowRadioButton2.Text	= lang["diaShowWindowRadioButton2"];
			this.keyGroupBox.Text			= lang["diaShowKeyGroupBox"];
			this.keyLabel1.Text				= lang["diaShowKeyLabel1"];
			this.keyLabel2.Text				= lang["diaShowKeyLabel2"];
			this.keyLabel3.Text				= lang["diaShowKeyLabel3"];
			this.startButton.Text			= lang["diaShowStartButton"];
		}

		/// <summary>
		/// The form has no close box because ControlBox is false, so this button is the visible way
		/// to leave the dialog.
		/// </summary>
		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		// end of class
	}
}
