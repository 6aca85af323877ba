/*
 * Runs the main window of a two-pane picture sorter: two ExplorerControl panes each show a folder,
 * and buttons, menus and two tool dialogs copy, move, delete, thumbnail and rename the files
 * selected in them. Main prepares the program folder, loads options, and then, depending on the
 * value from VelvoTor.ReadReg, either runs this form or opens the registration dialog. A file
 * action reads the selected folder and file names from a pane and joins them with a backslash into
 * full paths. It pauses the directory watch on the panes whose folders it touches, runs the
 * change, and then restarts those watches. Copy, move, delete and rename go through
 * ShellLib.ShellFileOperation. All visible texts come from the lang field, which UpdateUI rebuilds
 * at startup and on each language switch, so every handler that reads lang relies on the
 * constructor having called UpdateUI.
 */
#region Using directives
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

#endregion

namespace SolreVex
{
	internal class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.Panel rightPanel;
		private System.Windows.Forms.Button deleteRightButton;
		private System.Windows.Forms.MenuItem helpMenuItem;
		private System.Windows.Forms.MenuItem specialsMenuItem;
		private System.Windows.Forms.MenuItem createFolderMenuItem;
		private System.Windows.Forms.MenuItem thumbLeftMenuItem;
		private System.Windows.Forms.MenuItem thumbRightMenuItem;
		private System.Windows.Forms.MenuItem diaShowMenuItem;
		private System.Windows.Forms.Button exitButton;
		private System.Windows.Forms.Button leftToRightButton;
		private MenuItem german;
		private MenuItem english;
		private System.Windows.Forms.MenuItem languagesMenuItem;
		private System.Windows.Forms.MenuItem optionsMenuItem;
		private System.Windows.Forms.MenuItem colorsMenuItem;
		private System.Windows.Forms.MenuItem importMenuItem;
		private System.Windows.Forms.MenuItem filterMenuItem;
		private System.Windows.Forms.MenuItem moptionsMenuItem;
		private System.Windows.Forms.MainMenu mainMenu;
		/// <summary>
		/// Pane "2"; it supplies the selected folder and files that right-hand actions read, and
		/// its view raises the Closing and watch events hooked in the constructor.
		/// </summary>
		private ExplorerControl rightExplorerControl;
		/// <summary>
		/// Pane "1", the left-hand counterpart of rightExplorerControl, read by every action that
		/// works on folder 1.
		/// </summary>
		private ExplorerControl leftExplorerControl;
		private System.Windows.Forms.MenuItem viewsMenuItem;
		private System.Windows.Forms.Panel leftPanel;
		private System.Windows.Forms.MenuItem aboutMenuItem;
		private System.Windows.Forms.MenuItem help2MenuItem;
		private System.Windows.Forms.MenuItem orderMenuItem;
		private System.Windows.Forms.MenuItem registerMenuItem;
		private System.Windows.Forms.Button rightToLeftButton;
		private System.Windows.Forms.Button deleteLeftButton;
		private System.Windows.Forms.MenuItem leftMenuItem;
		private System.Windows.Forms.MenuItem rightMenuItem;
		private System.Windows.Forms.MenuItem classMenuItem;
		private System.Windows.Forms.MenuItem renameMenuItem;
		private System.Windows.Forms.GroupBox leftDir;
		private System.Windows.Forms.GroupBox rightDir;
		private System.Windows.Forms.GroupBox copymove;
		/// <summary>
		/// Created by fncRadBtns inside the copymove group; only copy.Checked is tested, so any
		/// other state means move, which starts checked.
		/// </summary>
		private System.Windows.Forms.RadioButton copy;
		private System.Windows.Forms.RadioButton move;
		/// <summary>
		/// Replaced by a new instance each time the Class Window is reopened from the Views menu;
		/// its OperateClick event always leads to Operate.
		/// </summary>
		ClassesDlg classesDlg;
		/// <summary>
		/// Replaced by a new instance each time the Rename Window is reopened; its RenameClick
		/// event leads to Rename.
		/// </summary>
		RenameDlg renameDlg;
		/// <summary>
		/// Rebuilt on every RenameList call; it lists each pending "old --&gt; new" pair before the
		/// user confirms.
		/// </summary>
		RenameCheckDlg renameCheckDlg;
		/// <summary>
		/// Recreated on each use by the create-folder and import handlers.
		/// </summary>
		System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		/// <summary>
		/// Assigned only in UpdateUI, so it is null until the constructor's final UpdateUI call;
		/// each handler indexes it by key for localized texts.
		/// </summary>
		Lang.Language lang;
		/// <summary>
		/// Restores the stored window placement in the constructor and writes it back in Bye.
		/// </summary>
		FormPosition posForm;
		 

		public MainForm()
		{
			// Any stored language other than the two known values is replaced by one derived from
			// the installed UI culture.
			if(GlobalOptions.LANGUAGE != "english" && GlobalOptions.LANGUAGE != "deutsch")
			{
				// The first two letters of the culture name decide it; for example "de-AT" gives
				// "de" and so "deutsch", while "fr-FR" gives "english".
				string language = CultureInfo.InstalledUICulture.ToString().Substring(0,2);
				if(language == "de")
				{
					GlobalOptions.LANGUAGE = "deutsch"; 
				}
				else
				{
					GlobalOptions.LANGUAGE = "english";
				}
			}
			// The controls must exist before the lines below touch the menu items, dialogs and
			// pane views.
			InitializeComponent();
			// When already registered, both the order and register entries are greyed out;
			// OnClickRegisterMenuItem does the same after a successful registration.
			if(GlobalOptions.REGISTERED)
			{
				orderMenuItem.Enabled = false;
			}
			if(GlobalOptions.REGISTERED)
			{
				registerMenuItem.Enabled = false;
			}
			// Closing the window by any means runs Bye, which saves the position and shuts the
			// child windows.
			this.Closing += new CancelEventHandler(OnClosing);
			posForm = new FormPosition(this);
			posForm.GetDesignFromXML();
			// Both tool dialogs are created and shown here, before UpdateUI, because UpdateUI
			// calls their own UpdateUI and would otherwise reach a null field.
			classesDlg = new ClassesDlg();
			classesDlg.Show();
			classesDlg.OperateClick += new ClassesDlg.OperateDelegate(Operate);
			renameDlg = new RenameDlg();
			renameDlg.Show();
			renameDlg.RenameClick += new RenameDlg.RenameDelegate(Rename);
			classesDlg.Closing += new CancelEventHandler(ClassClosing);
			renameDlg.Closing += new CancelEventHandler(RenameClosing);
			// Either pane's view can ask to pause or resume the watch on both panes through the
			// private StopWatchDirectory and StartWatchDirectory below.
			leftExplorerControl.view.StopWatchDirectory += new ImageView.StopWatchDirDelegate(StopWatchDirectory);
			leftExplorerControl.view.StartWatchDirectory += new ImageView.StartWatchDirDelegate(StartWatchDirectory);
			rightExplorerControl.view.StopWatchDirectory += new ImageView.StopWatchDirDelegate(StopWatchDirectory);
			rightExplorerControl.view.StartWatchDirectory += new ImageView.StartWatchDirDelegate(StartWatchDirectory);
			// The check marks follow LANGUAGE, which the block above has already narrowed to one
			// of the two known values.
			if(GlobalOptions.LANGUAGE == "english")
			{
				english.Checked = true;
				german.Checked = false;
			}
			else
			{
				english.Checked = false;
				german.Checked = true;
			}
			// Sets lang and replaces the English design-time texts with localized ones.
			UpdateUI();
		}

		/// <summary>
		/// Keeps both side panels at half the form width less 55 pixels, leaving room for the
		/// centre buttons; for example a width of 900 gives (int)(450 - 55) = 395 per panel.
		/// </summary>
		private void OnResize(object sender, System.EventArgs e)
		{
			leftPanel.Size = new Size((int)(this.Size.Width * 0.5 - 55), leftPanel.Size.Height);
			rightPanel.Size = new Size((int)(this.Size.Width * 0.5 - 55), rightPanel.Size.Height);
		}

		#region Private/Components
		/// <summary>
		/// Builds all controls with English default texts, which UpdateUI overwrites later. The
		/// panels dock to the left and right edges while the centre buttons and the copy/move group
		/// are anchored to the top. Resize and Load both run OnResize. At the end it hooks each
		/// pane view's Closing so the Views menu check marks follow the windows.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.leftMenuItem = new System.Windows.Forms.MenuItem();
			this.rightMenuItem = new System.Windows.Forms.MenuItem();
			this.classMenuItem = new System.Windows.Forms.MenuItem();
			this.renameMenuItem = new System.Windows.Forms.MenuItem();
			this.deleteLeftButton = new System.Windows.Forms.Button();
			this.rightToLeftButton = new System.Windows.Forms.Button();
			this.optionsMenuItem = new System.Windows.Forms.MenuItem();
			this.moptionsMenuItem = new System.Windows.Forms.MenuItem();
			this.colorsMenuItem = new System.Windows.Forms.MenuItem();
			this.importMenuItem = new System.Windows.Forms.MenuItem();
			this.filterMenuItem = new System.Windows.Forms.MenuItem();
			this.aboutMenuItem = new System.Windows.Forms.MenuItem();
			this.help2MenuItem = new System.Windows.Forms.MenuItem();
			this.orderMenuItem = new System.Windows.Forms.MenuItem();
			this.registerMenuItem = new System.Windows.Forms.MenuItem();
			this.specialsMenuItem = new System.Windows.Forms.MenuItem();
			this.createFolderMenuItem = new System.Windows.Forms.MenuItem();
			this.thumbLeftMenuItem = new System.Windows.Forms.MenuItem();
			this.thumbRightMenuItem = new System.Windows.Forms.MenuItem();
			this.diaShowMenuItem = new System.Windows.Forms.MenuItem();
			this.leftPanel = new System.Windows.Forms.Panel();
			this.viewsMenuItem = new System.Windows.Forms.MenuItem();
			this.leftExplorerControl = new ExplorerControl("1",30,450);
			this.rightExplorerControl = new ExplorerControl("2",290,450);
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.english = new System.Windows.Forms.MenuItem();
			this.german = new System.Windows.Forms.MenuItem();
			this.languagesMenuItem = new System.Windows.Forms.MenuItem();
			this.leftToRightButton = new System.Windows.Forms.Button();
			this.exitButton = new System.Windows.Forms.Button();
			this.helpMenuItem = new System.Windows.Forms.MenuItem();
			this.deleteRightButton = new System.Windows.Forms.Button();
			this.rightPanel = new System.Windows.Forms.Panel();
			this.copymove = new System.Windows.Forms.GroupBox();
			this.leftDir = new System.Windows.Forms.GroupBox();
			this.rightDir = new System.Windows.Forms.GroupBox();
			this.leftPanel.SuspendLayout();
			this.rightPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// copymove
			// 
			this.copymove.Location = new System.Drawing.Point(329, 100);
			this.copymove.Size = new System.Drawing.Size(92, 70);
			this.copymove.Text = "Operation";
			copy = fncRadBtns("Copy", "Copy", 85, 5, 20);
			move = fncRadBtns("Move", "Move", 85, 5, 40);
			this.copymove.Controls.Add(copy);
			this.copymove.Controls.Add(move);
			move.Checked = true;
			this.copymove.Anchor = AnchorStyles.Top;
			copymove.FlatStyle = System.Windows.Forms.FlatStyle.System;
			// 
			// deleteLeftButton
			//
			this.deleteLeftButton.Anchor = AnchorStyles.Top;
			this.deleteLeftButton.Location = new System.Drawing.Point(335, 10);
			this.deleteLeftButton.Name = "deleteLeftButton";
			this.deleteLeftButton.Size = new System.Drawing.Size(80, 33);
			this.deleteLeftButton.TabIndex = 2;
			this.deleteLeftButton.Text = "<< Delete";
			this.deleteLeftButton.Click += new System.EventHandler(DeleteLeftButtonClick);
			deleteLeftButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			// 
			// rightToLeftButton
			// 
			this.rightToLeftButton.Anchor = AnchorStyles.Top;
			this.rightToLeftButton.Location = new System.Drawing.Point(335, 182);
			this.rightToLeftButton.Name = "rightToLeftButton";
			this.rightToLeftButton.Size = new System.Drawing.Size(80, 33);
			this.rightToLeftButton.TabIndex = 4;
			this.rightToLeftButton.Text = "<<<<";
			this.rightToLeftButton.Click += new System.EventHandler(RightToLeftButtonClick);
			rightToLeftButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			// 
			// help2MenuItem
			// 
			this.help2MenuItem.Index = 0;
			this.help2MenuItem.Text = "Help";
			this.help2MenuItem.Click += new System.EventHandler(this.OnClickHelp2MenuItem);
			//
			// orderMenuItem
			//
			this.orderMenuItem.Index = 0;
			this.orderMenuItem.Text = "Order ...";
			this.orderMenuItem.Click += new System.EventHandler(this.OnClickOrderMenuItem);
			//
			// registerMenuItem
			//
			this.registerMenuItem.Index = 0;
			this.registerMenuItem.Text = "Register ...";
			this.registerMenuItem.Click += new System.EventHandler(this.OnClickRegisterMenuItem);
			//
			// aboutMenuItem
			//
			this.aboutMenuItem.Index = 0;
			this.aboutMenuItem.Text = "About";
			this.aboutMenuItem.Click += new System.EventHandler(this.OnClickAboutMenuItem);
			// 
			// diaShowMenuItem
			// 
			this.diaShowMenuItem.Index = 0;
			this.diaShowMenuItem.Text = "Dia show";
			this.diaShowMenuItem.Click += new System.EventHandler(this.OnClickDiaShowMenuItem);
			// 
			// createFolderMenuItem
			// 
			this.createFolderMenuItem.Index = 1;
			this.createFolderMenuItem.Text = "Create folder";
			this.createFolderMenuItem.Click += new System.EventHandler(this.OnClickCreateFolderMenuItem);
			// 
			// thumbLeftMenuItem
			// 
			this.thumbLeftMenuItem.Index = 2;
			this.thumbLeftMenuItem.Text = "Thumbnails for folder 1";
			this.thumbLeftMenuItem.Click += new System.EventHandler(this.OnClickThumbLeftMenuItem);
			// 
			// thumbRightMenuItem
			// 
			this.thumbRightMenuItem.Index = 3;
			this.thumbRightMenuItem.Text = "Thumbnails for folder 2";
			this.thumbRightMenuItem.Click += new System.EventHandler(this.OnClickThumbRightMenuItem);
			// 
			// specialsMenuItem
			// 
			this.specialsMenuItem.Index = 2;
			this.specialsMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.diaShowMenuItem,
																							  this.createFolderMenuItem,
																							  this.thumbLeftMenuItem,
																							  this.thumbRightMenuItem});
			this.specialsMenuItem.Text = "Specials";
			// 
			// leftPanel
			// 
			this.leftPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.leftPanel.Controls.Add(this.leftDir);
			this.leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.leftPanel.Location = new System.Drawing.Point(0, 0);
			this.leftPanel.Name = "leftPanel";
			this.leftPanel.Size = new System.Drawing.Size(216, 405);
			this.leftPanel.TabIndex = 7;
			// 
			// leftDir
			// 
			this.leftDir.Location = new System.Drawing.Point(0, 0);
			this.leftDir.Size = new System.Drawing.Size(216, 405);
			this.leftDir.Text = "Folder 1";
			this.leftDir.Controls.Add(leftExplorerControl);
			this.leftDir.Dock = System.Windows.Forms.DockStyle.Fill;
			leftDir.FlatStyle = System.Windows.Forms.FlatStyle.System;
			// 
			// optionsMenuItem
			// 
			this.optionsMenuItem.Index = 1;
			this.optionsMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.colorsMenuItem,	
																							 this.filterMenuItem,
																		                     this.importMenuItem,
																		                     this.moptionsMenuItem
																		                    });
			this.optionsMenuItem.Text = "Options";
			// 
			// colorsMenuItem
			// 
			this.colorsMenuItem.Index = 1;
			this.colorsMenuItem.Text = "Colors";
			this.colorsMenuItem.Click += new System.EventHandler(this.ColorsClick);
			// 
			// importMenuItem
			// 
			this.importMenuItem.Index = 3;
			this.importMenuItem.Text = "Import";
			this.importMenuItem.Click += new System.EventHandler(this.ImportClick);
			// 
			// filterMenuItem
			// 
			this.filterMenuItem.Index = 0;
			this.filterMenuItem.Text = "Filter";
			this.filterMenuItem.Click += new System.EventHandler(this.FilterClick);
			// 
			// moptionsMenuItem
			// 
			this.moptionsMenuItem.Index = 2;
			this.moptionsMenuItem.Text = "More options";
			this.moptionsMenuItem.Click += new System.EventHandler(this.MoreOptionsClick);
			// 
			// leftMenuItem
			// 
			this.leftMenuItem.Checked = true;
			this.leftMenuItem.Index = 1;
			this.leftMenuItem.Text = "Picture Window 1";
			this.leftMenuItem.Click += new System.EventHandler(this.LeftMenuItemClick);
			// 
			// rightMenuItem
			// 
			this.rightMenuItem.Checked = true;
			this.rightMenuItem.Index = 1;
			this.rightMenuItem.Text = "Picture Window 2";
			this.rightMenuItem.Click += new System.EventHandler(this.RightMenuItemClick);
			// 
			// classMenuItem
			// 
			this.classMenuItem.Checked = true;
			this.classMenuItem.Index = 1;
			this.classMenuItem.Text = "Class Window";
			this.classMenuItem.Click += new System.EventHandler(this.ClassMenuItemClick);
			// 
			// renameMenuItem
			// 
			this.renameMenuItem.Checked = true;
			this.renameMenuItem.Index = 1;
			this.renameMenuItem.Text = "Rename Window";
			this.renameMenuItem.Click += new System.EventHandler(this.RenameMenuItemClick);
			// 
			// viewsMenuItem
			// 
			this.viewsMenuItem.Index = 0;
			this.viewsMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                  																          this.leftMenuItem,
                  																          this.rightMenuItem,
                  																          this.classMenuItem,
                  																          this.renameMenuItem});
			this.viewsMenuItem.Text = "Views";
			// 
			// leftExplorerControl
			// 
			this.leftExplorerControl.Cursor = System.Windows.Forms.Cursors.Default;
			this.leftExplorerControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.leftExplorerControl.Location = new System.Drawing.Point(0, 0);
			this.leftExplorerControl.Name = "leftExplorerControl";
			this.leftExplorerControl.Size = new System.Drawing.Size(212, 401);
			this.leftExplorerControl.TabIndex = 0;
			// 
			// rightExplorerControl
			// 
			this.rightExplorerControl.Cursor = System.Windows.Forms.Cursors.Default;
			this.rightExplorerControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rightExplorerControl.Location = new System.Drawing.Point(0, 0);
			this.rightExplorerControl.Name = "rightExplorerControl";
			this.rightExplorerControl.Size = new System.Drawing.Size(212, 401);
			this.rightExplorerControl.TabIndex = 0;
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			                                                                      this.viewsMenuItem,
			                                                                      this.optionsMenuItem,
			                                                                      this.specialsMenuItem,
			                                                                      this.languagesMenuItem,
			                                                                      this.helpMenuItem});
			// 
			// english
			// 
			this.english.Checked = true;
			this.english.Index = 1;
			this.english.Text = "English";
			this.english.Click += new System.EventHandler(this.EnglishClick);
			// 
			// german
			// 
			this.german.Checked = false;
			this.german.Index = 1;
			this.german.Text = "Deutsch";
			this.german.Click += new System.EventHandler(this.GermanClick);
			// 
			// languagesMenuItem
			// 
			this.languagesMenuItem.Index = 3;
			this.languagesMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                																			   this.english,
                																			   this.german});
			this.languagesMenuItem.Text = "Languages";
			// 
			// leftToRightButton
			// 
			this.leftToRightButton.Anchor = AnchorStyles.Top;
			this.leftToRightButton.Location = new System.Drawing.Point(335, 50);
			this.leftToRightButton.Name = "leftToRightButton";
			this.leftToRightButton.Size = new System.Drawing.Size(80, 33);
			this.leftToRightButton.TabIndex = 3;
			this.leftToRightButton.Text = ">>>>";
			this.leftToRightButton.Click += new System.EventHandler(this.LeftToRightButtonClick);
			leftToRightButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			// 
			// exitButton
			// 
			this.exitButton.Anchor = AnchorStyles.Top;
			this.exitButton.Location = new System.Drawing.Point(335, 290);
			this.exitButton.Name = "exitButton";
			this.exitButton.Size = new System.Drawing.Size(80, 33);
			this.exitButton.TabIndex = 6;
			this.exitButton.Text = "Exit";
			this.exitButton.Click += new System.EventHandler(this.ExitButtonClick);
			exitButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			// 
			// helpMenuItem
			// 
			this.helpMenuItem.Index = 4;
			this.helpMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					      this.help2MenuItem,
																					      this.orderMenuItem,
																					      this.registerMenuItem,
																					      this.aboutMenuItem});
			this.helpMenuItem.Text = "Help";
			// 
			// deleteRightButton
			// 
			this.deleteRightButton.Anchor = AnchorStyles.Top;
			this.deleteRightButton.Location = new System.Drawing.Point(335, 224);
			this.deleteRightButton.Name = "deleteRightButton";
			this.deleteRightButton.Size = new System.Drawing.Size(80, 33);
			this.deleteRightButton.TabIndex = 5;
			this.deleteRightButton.Text = "Delete >>";
			this.deleteRightButton.Click += new System.EventHandler(this.DeleteRightButtonClick);
			deleteRightButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			// 
			// rightPanel
			// 
			this.rightPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rightPanel.Controls.Add(this.rightDir);
			this.rightPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.rightPanel.Location = new System.Drawing.Point(728, 0);
			this.rightPanel.Name = "rightPanel";
			this.rightPanel.Size = new System.Drawing.Size(216, 405);
			this.rightPanel.TabIndex = 8;
			// 
			// rightDir
			// 
			this.rightDir.Location = new System.Drawing.Point(0, 0);
			this.rightDir.Size = new System.Drawing.Size(216, 405);
			this.rightDir.Text = "Folder 2";
			this.rightDir.Controls.Add(this.rightExplorerControl);
			this.rightDir.Dock = System.Windows.Forms.DockStyle.Fill;
			rightDir.FlatStyle = System.Windows.Forms.FlatStyle.System;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(750, 350);
			this.Controls.Add(this.deleteRightButton);
			this.Controls.Add(this.rightToLeftButton);
			this.Controls.Add(this.deleteLeftButton);
			this.Controls.Add(this.leftToRightButton);
			this.Controls.Add(this.copymove);
			this.Controls.Add(this.rightPanel);
			this.Controls.Add(this.leftPanel);
			this.Controls.Add(this.exitButton);
			this.Location = new System.Drawing.Point(10, 30);
			this.Menu = this.mainMenu;
			this.Name = "MainForm";
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "PictureSort";
			this.Resize += new System.EventHandler(this.OnResize);
			// Autoscaling on Load scales the panels after OnResize has sized them, so they are sized once more.
			this.Load += new System.EventHandler(this.OnResize);
			this.leftPanel.ResumeLayout(false);
			this.rightPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			//
			leftExplorerControl.view.Closing += new CancelEventHandler(LeftPictureClosing);
			rightExplorerControl.view.Closing += new CancelEventHandler(RightPictureClosing);
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			//Establish XML directory and some basic files
			string regPath = System.Windows.Forms.Application.StartupPath;
			// The xml folder and two empty class files are created in the program folder on first
			// start so later reads find them.
			if(!Directory.Exists(regPath + "\\xml"))
			{
				Directory.CreateDirectory(regPath + "\\xml");
			}
			// File.Create returns an open stream; Close releases it at once so the file is not
			// held locked.
			if(!File.Exists(regPath + "\\classes.txt"))
			{
				File.Create(regPath + "\\classes.txt").Close();
			}
			if(!File.Exists(regPath + "\\subclasses.txt"))
			{
				File.Create(regPath + "\\subclasses.txt").Close();
			}
			
			//Read options
			GlobalOptions globalOptions = new GlobalOptions();
			// Options are loaded before the registration check so LANGUAGE is known when choosing
			// the language of the warning messages.
			globalOptions.GetOptionsFromXML();

			// Only 0 runs the main form; 1, 2 and any other value show a warning and open the
			// registration dialog, after which Main returns and the program ends.
			int i = VelvoTor.ReadReg();
			
			switch(i)
			{
					//Unregistered and registered is okay
				case 0:
					// Run blocks until the main form closes, and only then are the options written
					// back, so they are saved only on this path.
					Application.Run(new MainForm());
					globalOptions.SaveOptionsToXML();
					break;
					//Registered but TRIAL is expired
				case 1:
					// The German text is shown only for "deutsch"; every other value falls back to
					// English.
					if(GlobalOptions.LANGUAGE == "deutsch")
					{
						MessageBox.Show("Der Testzeitraum ist beendet, bitte registrieren Sie SELVOLIN's PictureSort  und starten Sie das Programm danach neu.","Achtung",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
					}
					else
					{
						MessageBox.Show("Trail period ended, please register SELVOLIN's PictureSort and restart the program.","Attention",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
					}
					Register();
					break;
					//System time has been changed
				case 2:
					if(GlobalOptions.LANGUAGE == "deutsch")
					{
						MessageBox.Show("Systemdatum verstellt, bitte registrieren Sie SELVOLIN's PictureSort  und starten Sie das Programm danach neu.","Achtung",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
					}
					else
					{
						MessageBox.Show("System date wrong, please register SELVOLIN's PictureSort and restart the program.","Attention",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
					}
					Register();
					break;
					//Just not registered
				default:
					if(GlobalOptions.LANGUAGE == "deutsch")
					{
						MessageBox.Show("Bitte registrieren Sie SELVOLIN's PictureSort und starten Sie das Programm danach neu.","Achtung",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
					}
					else
					{
						MessageBox.Show("Please register SELVOLIN's PictureSort and restart the program.","Attention",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
					}
					Register();
					break;
			}
		}
		
		#region Helpmenu 
		
		/// <summary>
		/// Topics of help
		/// </summary>
		private void OnClickHelp2MenuItem(object sender, System.EventArgs e)
		{
			// The help file name is read from lang on each click, so after a language switch the
			// help in the new language opens.
			this.helpProvider1.HelpNamespace = lang["helpFile"];
			Help.ShowHelpIndex(this, this.helpProvider1.HelpNamespace);
		}
		
		/// <summary>
		/// Order SELVOLIN's PictureSort online
		/// </summary>
		private void OnClickOrderMenuItem(object sender, EventArgs e)
		{
			// The target comes from the language table, so each language can open its own order
			// address.
			Process.Start(lang["orderWeb"]);
		}
		
		/// <summary>
		/// Dialog for registration
		/// </summary>
		private void OnClickRegisterMenuItem(object sender, EventArgs e)
		{
			// The dialog is modal; after it closes REGISTERED is checked again and both entries
			// are disabled if registration succeeded.
			RegisterDlg registerDlg = new RegisterDlg();
			registerDlg.ShowDialog(this);
			//Don't allow falsified license keys after registration
			if(GlobalOptions.REGISTERED)
			{
				orderMenuItem.Enabled = false;
				registerMenuItem.Enabled = false;
			}
		}
		
		/// <summary>
		/// Dialog for registration at startup
		/// </summary>
		private static void Register()
		{
			// Static and shown without an owner because it runs from Main, where no main form
			// exists.
			RegisterDlg registerDlg = new RegisterDlg();
			registerDlg.ShowDialog();
		}
		
		/// <summary>
		/// show about dialog for SELVOLIN's PictureSort
		/// </summary>
		private void OnClickAboutMenuItem(object sender, System.EventArgs e)
		{
			AboutDlg aboutDlg = new AboutDlg();
			aboutDlg.ShowDialog(this);
		}
		#endregion
		
		#region Speciasl menu
		private void OnClickCreateFolderMenuItem(object sender, System.EventArgs e)
		{
			// The folder is created through the dialog's New Folder button; the chosen path is not
			// read back afterwards.
			folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			folderBrowserDialog.Description = lang["createFolderTitle"];
			folderBrowserDialog.ShowNewFolderButton = true;
			folderBrowserDialog.ShowDialog();
		}
		
		/// <summary>
		/// Thumbnails for left host
		/// </summary>
		private void OnClickThumbLeftMenuItem(object sender, System.EventArgs e)
		{
			string fileName;
			string leftSelectedDirectory = this.leftExplorerControl.SelectedDirectory();
			string rightSelectedDirectory = this.rightExplorerControl.SelectedDirectory();
			// If both panes show the same folder both watches are paused, otherwise only the left
			// one, since only the left folder gains thumbnail files.
			if(leftSelectedDirectory == rightSelectedDirectory) 
			{
				this.leftExplorerControl.StopWatchDirectory();
				this.rightExplorerControl.StopWatchDirectory();
			}
			else
			{
				this.leftExplorerControl.StopWatchDirectory();
			}
			// The count and the list come from separate SelectedFiles calls; the loop uses the
			// count from the first.
			int numberSelectedFiles = this.leftExplorerControl.SelectedFiles().Count;
			ArrayList toThumbnail = this.leftExplorerControl.SelectedFiles();
			for (int i = 0; i < numberSelectedFiles; i++)
			{
				fileName = toThumbnail[i].ToString();
				// Each selected name is joined to the pane folder, for example "C:\Pics" and
				// "a.jpg" give "C:\Pics\a.jpg".
				ImageFunctions.thumb(leftSelectedDirectory + "\\" + fileName);
			}
			if(leftSelectedDirectory == rightSelectedDirectory)
			{
				this.leftExplorerControl.StartWatchDirectory();
				this.rightExplorerControl.StartWatchDirectory();
			}
			else
			{
				this.leftExplorerControl.StartWatchDirectory();
			}
		}
		/// <summary>
		/// Thumbnails for right host
		/// </summary>
		private void OnClickThumbRightMenuItem(object sender, System.EventArgs e)
		{
			string fileName;
			string leftSelectedDirectory = this.leftExplorerControl.SelectedDirectory();
			string rightSelectedDirectory = this.rightExplorerControl.SelectedDirectory();
			if(leftSelectedDirectory == rightSelectedDirectory) 
			{
				this.leftExplorerControl.StopWatchDirectory();
				this.rightExplorerControl.StopWatchDirectory();
			}
			else
			{
				this.rightExplorerControl.StopWatchDirectory();
			}
			// Right-hand mirror of the left thumbnail handler: the same pause rule, with the right
			// pane paused when the folders differ.
			int numberSelectedFiles = this.rightExplorerControl.SelectedFiles().Count;
			ArrayList toThumbnail = this.rightExplorerControl.SelectedFiles();
			for (int i = 0; i < numberSelectedFiles; i++)
			{
				fileName = toThumbnail[i].ToString();
				ImageFunctions.thumb(rightSelectedDirectory + "\\" + fileName);
			}
			if(leftSelectedDirectory == rightSelectedDirectory)
			{
				this.leftExplorerControl.StartWatchDirectory();
				this.rightExplorerControl.StartWatchDirectory();
			}
			else
			{
				this.rightExplorerControl.StartWatchDirectory();
			}
		}
		
		private void OnClickDiaShowMenuItem(object sender, System.EventArgs e)
		{
			DiaShowDlg diaShowDlg = new DiaShowDlg();
			diaShowDlg.ShowDialog();
		}
		#endregion
		
		#region Close SELVOLIN's PictureSort
		//Close SELVOLIN's PictureSort
		private void ExitButtonClick(object sender, System.EventArgs e)
		{
			// The Exit button and the window's own Closing event run the same shutdown steps.
			Bye();
		}
		
		private void OnClosing (object sender, CancelEventArgs e)
		{
			Bye();
		}
		
		/// <summary>
		/// last actions before the softwarpackage is closed
		/// </summary>
		private void Bye()
		{
			//Save position of parent form
			this.posForm.SaveDesignToXML();
			
			//Close all child forms
			this.renameDlg.OnExit();
			// Each tool window and both pane views get their OnExit call before the main form is
			// disposed and closed.
			this.classesDlg.OnExit();
			this.leftExplorerControl.view.OnExit();
			this.rightExplorerControl.view.OnExit();
			//Close me
			this.Dispose();
			this.Close();
		}
		#endregion
		
		#region Delete files
		
		/// <summary>
		/// Delete files for left host
		/// </summary>
		private void DeleteLeftButtonClick(object sender, System.EventArgs e)
		{
			//Delete selected files within folder 1
			ArrayList arrayListFilesToDelete = new ArrayList();
			// Full paths are built before the watch is paused; the directory comparison is an
			// exact, case-sensitive string match.
			string fileName;
			string leftSelectedDirectory = this.leftExplorerControl.SelectedDirectory();
			string rightSelectedDirectory = this.rightExplorerControl.SelectedDirectory();
			//build file list
			int sourceFileCount = this.leftExplorerControl.SelectedFiles().Count;
			ArrayList fileObject = this.leftExplorerControl.SelectedFiles();
			for (int i = 0; i < sourceFileCount; i++) 
			{
				fileName = fileObject[i].ToString();
				arrayListFilesToDelete.Add(leftSelectedDirectory + "\\" + fileName);
			}
			// The shell operation takes a string array, so the ArrayList is copied into one of
			// equal length.
			string[] sourceFiles = new String[arrayListFilesToDelete.Count];
			arrayListFilesToDelete.CopyTo(sourceFiles);
			// Same pause rule as for thumbnails: both panes when they share the folder, otherwise
			// only the pane being changed.
			if(leftSelectedDirectory == rightSelectedDirectory) 
			{
				this.leftExplorerControl.StopWatchDirectory();
				this.rightExplorerControl.StopWatchDirectory();
			}
			else
			{
				this.leftExplorerControl.StopWatchDirectory();
			}
			// The watches are restarted after DeleteFiles returns, whether it succeeded or not.
			DeleteFiles(sourceFiles);
			if(leftSelectedDirectory == rightSelectedDirectory)
			{
				this.leftExplorerControl.StartWatchDirectory();
				this.rightExplorerControl.StartWatchDirectory();
			}
			else
			{
				this.leftExplorerControl.StartWatchDirectory();
			}
		}
		
		/// <summary>
		/// Delete for right host
		/// </summary>
		private void DeleteRightButtonClick(object sender, System.EventArgs e)
		{
			//Delete selected files within folder 2
			ArrayList arrayListFilesToDelete = new ArrayList();
			string fileName;
			// Right-hand mirror of DeleteLeftButtonClick, pausing the right pane when the folders
			// differ.
			string leftSelectedDirectory = this.leftExplorerControl.SelectedDirectory();
			string rightSelectedDirectory = this.rightExplorerControl.SelectedDirectory();
			//build file list
			int sourceFileCount = this.rightExplorerControl.SelectedFiles().Count;
			ArrayList fileObject = this.rightExplorerControl.SelectedFiles();
			for (int i = 0; i < sourceFileCount; i++) 
			{
				fileName = fileObject[i].ToString();
				arrayListFilesToDelete.Add(rightSelectedDirectory + "\\" + fileName);
			}
			string[] sourceFiles = new String[arrayListFilesToDelete.Count];
			arrayListFilesToDelete.CopyTo(sourceFiles);
			if(leftSelectedDirectory == rightSelectedDirectory) 
			{
				this.leftExplorerControl.StopWatchDirectory();
				this.rightExplorerControl.StopWatchDirectory();
			}
			else
			{
				this.rightExplorerControl.StopWatchDirectory();
			}
			DeleteFiles(sourceFiles);
			if(leftSelectedDirectory == rightSelectedDirectory)
			{
				this.leftExplorerControl.StartWatchDirectory();
				this.rightExplorerControl.StartWatchDirectory();
			}
			else
			{
				this.rightExplorerControl.StartWatchDirectory();
			}
		}
		
		/// <summary>
		/// Common method for deleting files
		/// </summary>
		private void DeleteFiles(string[] sourceFiles)
		{
			// All paths go to one shell delete; a false result from DoOperation only produces a
			// localized warning and nothing is retried.
			ShellLib.ShellFileOperation fo = new ShellLib.ShellFileOperation();
			fo.Operation = ShellLib.ShellFileOperation.FileOperations.FO_DELETE;
			fo.SourceFiles = sourceFiles;
			bool Success = fo.DoOperation();
			if(!Success)
			{
				//That means you pressed cached the dialog or canceled it
				MessageBox.Show(lang["msgDelNOK"],lang["msgAchtung"],MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
			}
		}
		#endregion
		
		#region File operations
		/// <summary>
		/// copy or move file
		/// </summary>
		private void Operate(string operation, string useFolder, string targetPath)
		{
			// Called through ClassesDlg.OperateClick; useFolder "folder1" takes files from the
			// left pane, and any other value takes them from the right.
			string leftSelectedDirectory = this.leftExplorerControl.SelectedDirectory();
            string rightSelectedDirectory = this.rightExplorerControl.SelectedDirectory();
			switch(useFolder)
			{
				case "folder1":
					// Both panes are paused when they share a folder or when the target is the
					// other pane's folder, compared case-insensitively; for example left "C:\A",
					// right "C:\B", target "c:\b" pauses both.
					if(leftSelectedDirectory == rightSelectedDirectory || targetPath.ToLower() == rightSelectedDirectory.ToLower()) 
					{
						this.leftExplorerControl.StopWatchDirectory();
						this.rightExplorerControl.StopWatchDirectory();
					}
					else
					{
						this.leftExplorerControl.StopWatchDirectory();
					}
					this.OperateLeft(operation, targetPath);
					if(leftSelectedDirectory == rightSelectedDirectory || targetPath.ToLower() == rightSelectedDirectory.ToLower())
					{
						this.leftExplorerControl.StartWatchDirectory();
						this.rightExplorerControl.StartWatchDirectory();
					}
					else
					{
						this.leftExplorerControl.StartWatchDirectory();
					}
					break;
				default:
					// Mirror of the folder1 branch: the target is compared with the left folder
					// because files leave the right pane.
					if(leftSelectedDirectory == rightSelectedDirectory || targetPath.ToLower() == leftSelectedDirectory.ToLower()) 
					{
						this.leftExplorerControl.StopWatchDirectory();
						this.rightExplorerControl.StopWatchDirectory();
					}
					else
					{
						this.rightExplorerControl.StopWatchDirectory();
					}
					this.OperateRight(operation, targetPath);
					if(leftSelectedDirectory == rightSelectedDirectory || targetPath.ToLower() == leftSelectedDirectory.ToLower())
					{
						this.leftExplorerControl.StartWatchDirectory();
						this.rightExplorerControl.StartWatchDirectory();
					}
					else
					{
						this.rightExplorerControl.StartWatchDirectory();
					}
					break;
			}
		}
		
		/// <summary>
		/// Move or copy file from left to right
		/// </summary>
		private void LeftToRightButtonClick(object sender, System.EventArgs e)
		{
			//Stop watch!
			this.leftExplorerControl.StopWatchDirectory();
			// The target is always the other pane's folder, so both watches are paused
			// unconditionally.
			this.rightExplorerControl.StopWatchDirectory();
			//Copy or move
			if(copy.Checked)
			{
				// copy.Checked picks "copy"; OperateLeft treats every other operation string as a
				// move.
				this.OperateLeft("copy",this.rightExplorerControl.SelectedDirectory());
			}
			else
			{
				this.OperateLeft("move",this.rightExplorerControl.SelectedDirectory());
			}
			this.leftExplorerControl.StartWatchDirectory();
			this.rightExplorerControl.StartWatchDirectory();
		}
		
		/// <summary>
		/// Move or copy file from left branch to target directory
		/// </summary>
		private void OperateLeft(string operation, string targetDirectory)
		{
			// Builds two parallel arrays in which index i of the source and target lists always
			// refers to the same file name.
			string leftSelectedDirectory = this.leftExplorerControl.SelectedDirectory();
			//Then we have to have an array containing all the source files
			ArrayList arrayListSourceFiles = new ArrayList();
			ArrayList arraylistTargetFiles = new ArrayList();
			string fileName;
			//First of all we have to build the fileobject list
			int numberSelectedFiles = this.leftExplorerControl.SelectedFiles().Count;
			ArrayList fileObject = this.leftExplorerControl.SelectedFiles();
			for (int i = 0; i < numberSelectedFiles; i++) 
			{
				fileName = fileObject[i].ToString();
				// For example the left folder "C:\A", the target "C:\B" and the name "x.jpg" give
				// the pair "C:\A\x.jpg" and "C:\B\x.jpg".
				arrayListSourceFiles.Add(leftSelectedDirectory + "\\" + fileName);
				arraylistTargetFiles.Add(targetDirectory + "\\" + fileName);
			}
			string[] sourceFiles = new String[arrayListSourceFiles.Count];
			string[] targetFiles = new String[arraylistTargetFiles.Count];
			arrayListSourceFiles.CopyTo(sourceFiles);
			arraylistTargetFiles.CopyTo(targetFiles);
			// Only the exact string "copy" copies; any other value moves.
			if(operation == "copy")
			{
				this.CopyFiles(sourceFiles,targetFiles);
			}
			else
			{
				this.MoveFiles(sourceFiles,targetFiles);
			}
		}
		
		/// <summary>
		///Move file to left column
		/// </summary>
		private void RightToLeftButtonClick(object sender, System.EventArgs e)
		{
			//Stop watch!
			this.leftExplorerControl.StopWatchDirectory();
			// Mirror of LeftToRightButtonClick with the left pane's folder as target.
			this.rightExplorerControl.StopWatchDirectory();
			//Copy or move
			if(copy.Checked)
			{
				this.OperateRight("copy",this.leftExplorerControl.SelectedDirectory());
			}
			else
			{
				this.OperateRight("move",this.leftExplorerControl.SelectedDirectory());
			}
			this.leftExplorerControl.StartWatchDirectory();
			this.rightExplorerControl.StartWatchDirectory();
		}
		
		/// <summary>
		/// Move or copy file from right branch to target directory
		/// </summary>
		private void OperateRight(string operation, string targetDirectory)
		{
			// Same pairing as OperateLeft, with the right pane as source.
			string rightSelectedDirectory = this.rightExplorerControl.SelectedDirectory();
			//Then we have to have an array containing all the source files
			ArrayList arrayListSourceFiles = new ArrayList();
			ArrayList arraylistTargetFiles = new ArrayList();
			string fileName;
			//First of all we have to build the fileobject list
			int numberSelectedFiles = this.rightExplorerControl.SelectedFiles().Count;
			ArrayList fileObject = this.rightExplorerControl.SelectedFiles();
			for (int i = 0; i < numberSelectedFiles; i++) 
			{
				fileName = fileObject[i].ToString();
				arrayListSourceFiles.Add(rightSelectedDirectory + "\\" + fileName);
				arraylistTargetFiles.Add(targetDirectory + "\\" + fileName);
			}
			string[] sourceFiles = new String[arrayListSourceFiles.Count];
			string[] targetFiles = new String[arraylistTargetFiles.Count];
			arrayListSourceFiles.CopyTo(sourceFiles);
			arraylistTargetFiles.CopyTo(targetFiles);
			if(operation == "copy")
			{
				this.CopyFiles(sourceFiles,targetFiles);
			}
			else
			{
				this.MoveFiles(sourceFiles,targetFiles);
			}
		}
		
		/// <summary>
		/// common method for coping files
		/// </summary>
		private void CopyFiles(string[] sourceFiles, string[] targetFiles)
		{
			ShellLib.ShellFileOperation fo = new ShellLib.ShellFileOperation();
			// The order may be randomized first; pairs stay aligned because shuffle swaps both
			// arrays at the same indexes.
			shuffle(ref sourceFiles, ref targetFiles);
			fo.Operation = ShellLib.ShellFileOperation.FileOperations.FO_COPY;
			fo.SourceFiles = sourceFiles;
			fo.DestFiles = targetFiles;
			// DestFiles holds one target per source in the same order, so the shell gets a
			// one-to-one mapping.
			bool Success = fo.DoOperation();
			
			if(!Success)
			{
				//That means you pressed cached the dialog or canceled it
				MessageBox.Show(lang["msgCopyNOK"],lang["msgAchtung"],MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
			}
		}
		
		/// <summary>
		/// common method for moving files
		/// </summary>
		private void MoveFiles(string[] sourceFiles, string[] targetFiles)
		{
			ShellLib.ShellFileOperation fo = new ShellLib.ShellFileOperation();
			// Same as CopyFiles but with FO_MOVE, so the sources leave their folder.
			shuffle(ref sourceFiles, ref targetFiles);
			fo.Operation = ShellLib.ShellFileOperation.FileOperations.FO_MOVE;
			fo.SourceFiles = sourceFiles;
			fo.DestFiles = targetFiles;
			bool Success = fo.DoOperation();
			if(!Success)
			{
				//That means you pressed cached the dialog or canceled it
				MessageBox.Show(lang["msgMoveNOK"],lang["msgAchtung"],MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Redefine start sequence and target sequence of files to be copied or moved.
		/// </summary>
		/// <param name="sourceFiles">Source file list</param>
		/// <param name="targetFiles">Target file list</param>
		private void shuffle(ref string[] sourceFiles, ref string[] targetFiles)
		{
			// With SHUFFLE off both arrays keep their order; with it on, SHUFFLECOUNTER passes
			// each swap every position k with a random position i in the range 0 to Length - 1.
			if(GlobalOptions.SHUFFLE)
			{
				string sfile;
				string tfile;
				int i;
				DateTime now = DateTime.Now;
				// The seed is the current millisecond, so there are at most 1000 different
				// sequences.
				Random rand = new Random(now.Millisecond);
				for(int j=0; j<GlobalOptions.SHUFFLECOUNTER; j++)
				{
					for(int k=0; k<sourceFiles.Length; k++)
					{
						// Swapping source and target at the same k and i keeps every source paired
						// with its own target; for example swapping 0 and 2 moves the pair (s0,t0)
						// to index 2 together.
						i = rand.Next(0, sourceFiles.Length);
						sfile = sourceFiles[k];
						tfile = targetFiles[k];
						sourceFiles[k] = sourceFiles[i];
						targetFiles[k] = targetFiles[i];
						sourceFiles[i] = sfile;
						targetFiles[i] = tfile;
					}
				}
			}
		}
		#endregion 
		
		#region Views menuitem
		/// <summary>
		/// View/hide left picture window
		/// </summary>
		private void LeftMenuItemClick(object sender, System.EventArgs e)
		{
			// The check mark records whether the picture window is open; reopening builds a new
			// view through NewForm and hooks Closing on that new view.
			if(leftMenuItem.Checked == false) 
			{
				leftMenuItem.Checked = true;
				this.leftExplorerControl.NewForm("1",20,450);
				this.leftExplorerControl.view.Closing += new CancelEventHandler(LeftPictureClosing);
			}
			else
			{
				leftMenuItem.Checked = false;
				// Closing the view raises Closing, so LeftPictureClosing clears the check mark as
				// well.
				this.leftExplorerControl.view.Close();
			}
		}
		/// <summary>
		/// View/hide right picture window
		/// </summary>
		private void RightMenuItemClick(object sender, System.EventArgs e)
		{
			// Mirror of LeftMenuItemClick for pane "2".
			if(rightMenuItem.Checked == false) 
			{
				rightMenuItem.Checked = true;
				this.rightExplorerControl.NewForm("2",290,450);
				this.rightExplorerControl.view.Closing += new CancelEventHandler(RightPictureClosing);
			}
			else
			{
				rightMenuItem.Checked = false;
				this.rightExplorerControl.view.Close();
			}
		}
		/// <summary>
		/// View/hide class window
		/// </summary>
		private void ClassMenuItemClick(object sender, System.EventArgs e)
		{
			// Reopening creates a fresh dialog and wires OperateClick and Closing again, because
			// the closed instance is not reused.
			if(classMenuItem.Checked == false) 
			{
				classMenuItem.Checked = true;
				classesDlg = new ClassesDlg();
				classesDlg.OperateClick += new ClassesDlg.OperateDelegate(Operate);
				classesDlg.Show();
				classesDlg.Closing += new CancelEventHandler(ClassClosing);
			}
			else
			{
				classMenuItem.Checked = false;
				classesDlg.Close();
			}
		}
		/// <summary>
		/// View/hide rename window
		/// </summary>
		private void RenameMenuItemClick(object sender, System.EventArgs e)
		{
			// Same pattern as the class window: a new RenameDlg with RenameClick and Closing wired
			// each time it opens.
			if(renameMenuItem.Checked == false) 
			{
				renameMenuItem.Checked = true;
				renameDlg = new RenameDlg();
				renameDlg.RenameClick += new RenameDlg.RenameDelegate(Rename);
				renameDlg.Show();
				renameDlg.Closing += new CancelEventHandler(RenameClosing);
			}
			else
			{
				renameMenuItem.Checked = false;
				renameDlg.Close();
			}
		}
		#endregion
		#region Closing child windows
		/// <summary>
		/// These handlers keep the Views check marks in step when a window is closed by its own
		/// close box rather than from the menu.
		/// </summary>
		private void LeftPictureClosing (object sender, CancelEventArgs e)
		{
			leftMenuItem.Checked = false;
		}
		private void RightPictureClosing (object sender, CancelEventArgs e)
		{
			rightMenuItem.Checked = false;
		}
		private void ClassClosing (object sender, CancelEventArgs e)
		{
			classMenuItem.Checked = false;
		}
		private void RenameClosing (object sender, CancelEventArgs e)
		{
			renameMenuItem.Checked = false;
		}
		#endregion
		#region Radio buttons
		/// <summary>
		/// common method for generating radiobuttons
		/// </summary>
		private System.Windows.Forms.RadioButton fncRadBtns(string strText, string strName, int intWidth, int intX, int intY)
		{
			// Builds an unattached radio button; the caller adds it to a container, here the
			// copymove group.
			RadioButton radBtn = new RadioButton();
			radBtn.Text = strText;
			radBtn.Name = strName;
			radBtn.Width = intWidth;
			radBtn.Location = new Point(intX,intY);
			return radBtn;
		}
		#endregion
		
		#region Options
		/// <summary>
		/// Dialog for setting colors of thumbnails of picturesort
		/// </summary>
		private void ColorsClick(object sender, System.EventArgs e)
		{
			// The options dialogs below are modal and owned by this form; their results are not
			// read here.
			ColorOptionsDlg colorOptionsDlg = new ColorOptionsDlg();
			colorOptionsDlg.ShowDialog(this);
		}
		
		/// <summary>
		/// Import text files into SELVOLIN's PictureSort
		/// </summary>
		private void ImportClick(object sender, System.EventArgs e)
		{
			// Both class files must be present in the chosen folder, otherwise nothing is changed
			// and a not-found warning is shown.
			string regPath = "";
			this.folderBrowserDialog = new FolderBrowserDialog();
			folderBrowserDialog.Description = lang["browseFolderTitle"];
			folderBrowserDialog.ShowNewFolderButton = false;
			DialogResult dr = folderBrowserDialog.ShowDialog();
			if(dr == DialogResult.OK)
			{
				regPath = this.folderBrowserDialog.SelectedPath;
				if(File.Exists(regPath + "\\classes.txt") && File.Exists(regPath + "\\subclasses.txt"))
				{
					try
					{
						// The files go to the program folder, where the class window reads them.
						// The old files are deleted first because File.Copy does not overwrite an
						// existing file.
						File.Delete(Application.StartupPath + "\\classes.txt");
						File.Delete(Application.StartupPath + "\\subclasses.txt");
						File.Copy(regPath + "\\classes.txt", Application.StartupPath + "\\classes.txt");
						File.Copy(regPath + "\\subclasses.txt", Application.StartupPath + "\\subclasses.txt");
						// The class window reloads the copied files; any exception in the delete,
						// copy or reload steps shows the import error message.
						this.classesDlg.ReadNew();
					}
					catch
					{
						MessageBox.Show(lang["msgImportError"],lang["msgAchtung"],MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
					}
				}
				else
				{
					MessageBox.Show(lang["msgFileNotFound"],lang["msgAchtung"],MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				}
			}
		}
		
		/// <summary>
		/// Global pattern defining which files will be displayed
		/// </summary>
		private void FilterClick(object sender, System.EventArgs e)
		{
			DefineFileFilterDlg defineFileFilterDlg = new DefineFileFilterDlg();
			defineFileFilterDlg.ShowDialog(this);
		}
		
		/// <summary>
		/// Dialog for setting some more configuration options
		/// </summary>
		private void MoreOptionsClick(object sender, System.EventArgs e)
		{
			OptionsDlg optionsDlg = new OptionsDlg();
			optionsDlg.ShowDialog(this);
		}
		#endregion
		
		#region Renaming
		
		/// <summary>
		/// Dispatches on completeFolder: true renames every matching file in the pane's folder,
		/// false only the selected files.
		/// </summary>
		private void Rename(RenameObject renameObj)
		{
			if(renameObj.completeFolder == true)
			{
				this.RenameAll(renameObj);
			}
			else
			{
				this.RenameSelected(renameObj);
			}
		}
		
		/// <summary>
		/// Rename all files in current folder
		/// </summary>
		private void RenameAll(RenameObject renameObj)
		{
			//Inherit folder name
			string CurrentFolder;
			//Store parameters for building ArrayList in this array 
			string[] stringArrayEndings;
			//File patterns to be incorporated in array
			ArrayList endingList = new ArrayList();
			// The filter is split on '|' into patterns, for example "*.jpg|*.png" gives two
			// entries; an empty filter leaves the list empty.
			if(GlobalOptions.FILEFILTER != "")
			{
				stringArrayEndings = GlobalOptions.FILEFILTER.Split('|');
				for(int LauFil=0; LauFil < stringArrayEndings.Length; LauFil++)
				{
					endingList.Add(stringArrayEndings[LauFil]);
				}
			}
			//Read target folder
			if(renameObj.folder == "folder1")
			{
				CurrentFolder = this.leftExplorerControl.SelectedDirectory();
			}
			else
			{
				CurrentFolder = this.rightExplorerControl.SelectedDirectory();
			}
			//Receive files
			RecursiveFileExplorer.FileExplorer fileExplorer;
			// The explorer collects files from CurrentFolder matching endingList, descending into
			// subfolders according to renameObj.subFolder.
			fileExplorer = new RecursiveFileExplorer.FileExplorer(CurrentFolder, endingList, renameObj.subFolder);
			//action:
			this.RenameList(renameObj, fileExplorer);
		}
		
		/// <summary>
		/// Rename selected files
		/// </summary>
		private void RenameSelected(RenameObject renameObj)
		{
			ArrayList FilesToBeRenamed;
			string currentFolder;
			string targetFileName;
			int selectedFilesCount;
			string extension;
			ArrayList selectedFilesArray;
			// An explorer built without arguments supplies an empty FileList that is filled by
			// hand below.
			RecursiveFileExplorer.FileExplorer fileExplorer = new RecursiveFileExplorer.FileExplorer();
			// This takes the explorer's own list, so the files added below go straight into
			// fileExplorer.FileList, which RenameList reads.
			FilesToBeRenamed = fileExplorer.FileList;
			//Read target folder
			if(renameObj.folder == "folder1")
			{
				currentFolder = this.leftExplorerControl.SelectedDirectory();
				selectedFilesCount = this.leftExplorerControl.SelectedFiles().Count;
				selectedFilesArray = this.leftExplorerControl.SelectedFiles();
			}
			else
			{
				currentFolder = this.rightExplorerControl.SelectedDirectory();
				selectedFilesCount = this.rightExplorerControl.SelectedFiles().Count;
				selectedFilesArray = this.rightExplorerControl.SelectedFiles();
			}
			//Collect selectedFiles
			for(int i = 0; i < selectedFilesCount; i++)
			{
				// Each FileData gets the pane folder, the file name and its extension, the same
				// shape the recursive explorer produces.
				targetFileName = selectedFilesArray[i].ToString();
				extension = Path.GetExtension(targetFileName);
				FilesToBeRenamed.Add(new RecursiveFileExplorer.FileData(currentFolder, targetFileName, extension));
			}
			//action:
			this.RenameList(renameObj, fileExplorer);
		}
		
		/// <summary>
		/// Rename building block
		/// </summary>
		/// <param name="renameObj">parameter object</param>
		/// <param name="fileExplorer">Targetlist with files to be renamed</param>
		private void RenameList(RenameObject renameObj, RecursiveFileExplorer.FileExplorer fileExplorer)
		{
			//Build filelist of selected files
			RecursiveFileExplorer.FileData tempFileData;
			ArrayList FilesToBeRenamed;
			ArrayList sourceFiles = new ArrayList();
			ArrayList targetFiles = new ArrayList();
			string targetFile;
			string tempFileText;
			string currentFolder = "";
			// singleIndex counts only files whose name actually changes, so numbering skips
			// unchanged files and the confirmation label reports that count.
			int singleIndex = 0;
			int index = 0;
			string leftSelectedDirectory = this.leftExplorerControl.SelectedDirectory();
			string rightSelectedDirectory = this.rightExplorerControl.SelectedDirectory();
			//Avoid "boehmische Doerfer"
			System.Globalization.CultureInfo info = Thread.CurrentThread.CurrentCulture;
			TextInfo textInfo = info.TextInfo;
			//Stop surveillance, same adjustment as for deleting 
			if(leftSelectedDirectory == rightSelectedDirectory) 
			{
				this.leftExplorerControl.StopWatchDirectory();
				this.rightExplorerControl.StopWatchDirectory();
			}
			else
			{
				if(renameObj.folder == "folder1")
				{
					this.leftExplorerControl.StopWatchDirectory();
				}
				else
				{
					this.rightExplorerControl.StopWatchDirectory();
				}
			}
			FilesToBeRenamed = fileExplorer.FileList;
			renameCheckDlg = new RenameCheckDlg();
			renameCheckDlg.StartPosition = FormStartPosition.CenterScreen;
			// An empty list skips all renaming and shows the "nothing to rename" message instead.
			if(FilesToBeRenamed.Count > 0)
			{
				//Action executor
				for(int i=0; i < FilesToBeRenamed.Count; i++)
				{
					// targetFile keeps the original name for comparison and as the source path;
					// tempFileText is transformed into the new name.
					tempFileData = (RecursiveFileExplorer.FileData) fileExplorer.FileList[i];
					//Always start with the filename alone
					targetFile = tempFileData.Name;
					tempFileText = tempFileData.Name;
					//Overwrite if necessary
					currentFolder = tempFileData.Path;
					// A drive root would give "C:\\name" when joined with "\\", so it is shortened
					// to "C:" to yield "C:\name".
					if(currentFolder == "C:\\")
					{
						currentFolder = "C:";
					}
					// The extension is cut off the name below, so each transformation works on the
					// base name and the extension is added back before the case change; for
					// example "photo.JPG" becomes "photo".
					string extension = tempFileData.Extension;
					//Remove file ending from filename
					tempFileText = tempFileText.Substring(0, tempFileText.Length - extension.Length);
					//change rename parameters if necessary
					//entire name if single name
					if(renameObj.fileToBool)
					{
						// The steps run in order: fixed name, numbering, replace, insert, then
						// case, so numbering overwrites a fixed name when both are set.
						tempFileText = renameObj.fileTo;
					}
					if(renameObj.numberBool)
					{
						//configure numberformat
						string numberString = "";
						// The digit count becomes a zero-padded format; for example 3 digits,
						// start 10, increment 5 and singleIndex 2 give "{0:000}" and index 20, so
						// the name is "020".
						for(int temp = 0; temp < renameObj.numberDigits; temp++)
						{
							numberString = numberString + "0";
						}
						numberString = "{0:" + numberString + "}";
						//calculate current number
						index = renameObj.numberStart + (renameObj.numberIncrement * singleIndex);
						//fill name
						tempFileText = string.Format(numberString,index);
					}
					//Find and replace strings if necessary
					if(renameObj.replaceBool)
					{
						// Replace stops after replaceNumber matches, or replaces all when that
						// number is not reached.
						tempFileText = Replace(tempFileText, renameObj.replaceSourceString, renameObj.replaceTargetString, renameObj.replaceNumber);
					}
					//perform special insert operations
					if(renameObj.insertBool)
					{
						// insertPosition counts from 1, so position 1 inserts in front of the
						// name. A position of 0 also inserts in front, and any position past the
						// end of the base name appends.
						tempFileText = tempFileText.Insert(Math.Min(Math.Max(renameObj.insertPosition - 1, 0), tempFileText.Length), renameObj.insertString); 
					}
					//Add file ending again
					tempFileText = tempFileText + extension;
					//Replace upper- or lowercase if necessary
					if(renameObj.upperlowerBool)
					{
						// The dialog's choice is matched against the localized labels, so it must
						// use the same language table; the case change also applies to the
						// extension.
						if(renameObj.upperlower == lang["renLower"])
						{
							tempFileText = tempFileText.ToLower();
						}
						if(renameObj.upperlower == lang["renUpper"])
						{
							tempFileText = tempFileText.ToUpper();
						}
						if(renameObj.upperlower == lang["renCapital"])
						{
							// ToTitleCase capitalizes each word, so "my photo.jpg" becomes "My
							// Photo.Jpg".
							tempFileText = textInfo.ToTitleCase(tempFileText);
						}
					}
					//Make entry on items lists files only
					if (targetFile != tempFileText)
					{
						// Only changed names get a list entry and a source/target pair, both built
						// as full paths in the file's own folder.
						targetFile = currentFolder + "\\" + targetFile;
						renameCheckDlg.listBox1.Items.Add(targetFile + " --> " + tempFileText);
						tempFileText = currentFolder + "\\" + tempFileText;
						sourceFiles.Add(targetFile);
						targetFiles.Add(tempFileText);
						singleIndex = singleIndex + 1;
					}
				}
				//Build array from ArrayList
				string[] sourceString = new String[sourceFiles.Count];
				string[] targetString = new String[targetFiles.Count];
				sourceFiles.CopyTo(sourceString);
				targetFiles.CopyTo(targetString);
				// With RENAMECHECK on, the user sees "changed count of total count" and the list,
				// and only OK performs the renaming; otherwise it runs at once.
				if(GlobalOptions.RENAMECHECK)
				{
					renameCheckDlg.label1.Text = singleIndex.ToString() + " " + lang["renameCheckLabel1_1"] + " " + FilesToBeRenamed.Count.ToString() + " " + lang["renameCheckLabel1_2"];
					if(renameCheckDlg.ShowDialog(this) == DialogResult.OK)
					{
						this.RenameFiles(sourceString,targetString);
					}
					else
					{
						MessageBox.Show(lang["msgCancelRename"],lang["msgAchtung"],MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
					}
				}
				else
				{
					this.RenameFiles(sourceString,targetString);
				}
			}
			else
			{
				// Shown only when the file list was empty from the start.
				MessageBox.Show(lang["msgNoRename"],lang["msgAchtung"],MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
			}
			//start surveillanve again
			if(leftSelectedDirectory == rightSelectedDirectory) 
			{
				// The watches restarted here are the same ones paused above, chosen by the same
				// test.
				this.leftExplorerControl.StartWatchDirectory();
				this.rightExplorerControl.StartWatchDirectory();
			}
			else
			{
				if(renameObj.folder == "folder1")
				{
					this.leftExplorerControl.StartWatchDirectory();
				}
				else
				{
					this.rightExplorerControl.StartWatchDirectory();
				}
			}
		}

		/// <summary>
		/// common method for renaming files
		/// </summary>
		private void RenameFiles(string[] sourceFiles, string[] targetFiles)
		{
			// Renaming is a shell move of each full path to its new full path in the same folder.
			ShellLib.ShellFileOperation fo = new ShellLib.ShellFileOperation();
			fo.Operation = ShellLib.ShellFileOperation.FileOperations.FO_MOVE;
			fo.SourceFiles = sourceFiles;
			fo.DestFiles = targetFiles;
			bool Success = fo.DoOperation();
			if(!Success)
			{
				//That means you pressed cached the dialog or canceled it
				MessageBox.Show(lang["msgRenNOK"],lang["msgAchtung"],MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
			}
		}
		
		/// <summary>
		/// Replaces oldString by newString from left to right, at most replaceCount times; since
		/// count is at least 1 when checked, a count of 0 or below replaces every match.
		/// </summary>
		private static string Replace(string text, string oldString, string newString, int replaceCount)
		{
			int count = 0;
			string retString = "";
			// An empty search text occurs nowhere.
			int num=oldString.Length > 0 ? text.IndexOf(oldString) : -1;
			// Each pass keeps the text before the match plus newString and continues on the rest;
			// for example "a-b-c" with "-" to "_" and count 1 gives "a_b-c", and with count 0
			// gives "a_b_c".
			while(num!=-1)
			{
				retString = retString + text.Substring(0,num) + newString;
				text = text.Substring(num+oldString.Length);
					num = text.IndexOf(oldString);
				count = count + 1;
				if(count == replaceCount)
				{
					break;
				}
			}
			// Whatever remains after the last replacement, or the whole text if nothing matched,
			// is appended unchanged.
			if(text.Length>0)
			{ retString+=text; }
			return retString;
		}
		#endregion 

		#region language
		/// <summary>
		/// Switch application language to "english"
		/// </summary>
		private void EnglishClick(object sender, System.EventArgs e)
		{
			// The check marks and LANGUAGE are set before UpdateUI rebuilds lang and relabels
			// every window.
			this.english.Checked = true;
			this.german.Checked = false;
			GlobalOptions.LANGUAGE = "english";
			UpdateUI();
		}
		
		/// <summary>
		/// Switch application language to "german"
		/// </summary>
		private void GermanClick(object sender, System.EventArgs e)
		{
			this.english.Checked = false;
			this.german.Checked = true;
			GlobalOptions.LANGUAGE = "deutsch";
			UpdateUI();
		}

		/// <summary>
		/// Handlers for the pane views' StopWatchDirectory and StartWatchDirectory events; a
		/// request from either view pauses or resumes both panes.
		/// </summary>
		private void StopWatchDirectory()
		{
			this.leftExplorerControl.StopWatchDirectory();
			this.rightExplorerControl.StopWatchDirectory();
		}
		private void StartWatchDirectory()
		{
			this.leftExplorerControl.StartWatchDirectory();
			this.rightExplorerControl.StartWatchDirectory();
		}

		/// <summary>
		/// "Pass the update signal to the languagesdependent elements of the MainForm-components"
		/// </summary>
		private void UpdateUI()
		{
			// A new Lang.Language is created on each call, and every menu item, group box, button
			// and child window is relabelled from it.
			lang = new Lang.Language();
			this.Text = lang["main"];
			this.viewsMenuItem.Text = lang["view"]; 
			this.classMenuItem.Text = lang["clWin"];
			this.leftMenuItem.Text = lang["picWin1"];
			this.rightMenuItem.Text = lang["picWin2"];
			this.renameMenuItem.Text = lang["renWin"];
			this.optionsMenuItem.Text = lang["options"];
			this.moptionsMenuItem.Text = lang["moptions"];
			this.importMenuItem.Text = lang["import"];
			this.colorsMenuItem.Text = lang["color"];
			this.filterMenuItem.Text = lang["filter"];
			this.specialsMenuItem.Text = lang["specials"];
			this.createFolderMenuItem.Text = lang["createFolderTitle"];
			this.thumbLeftMenuItem.Text = lang["thumbLeft"];
			this.thumbRightMenuItem.Text = lang["thumbRight"];
			this.languagesMenuItem.Text = lang["lang"];
			this.english.Text = lang["eng"];
			this.german.Text = lang["ger"];
			this.helpMenuItem.Text = lang["help"];
			this.help2MenuItem.Text = lang["helpHelp"];
			this.orderMenuItem.Text = lang["helpOrder"];
			this.registerMenuItem.Text = lang["helpRegister"];
			this.aboutMenuItem.Text = lang["helpAbout"];
			this.leftDir.Text = lang["mainDir1"];
			this.rightDir.Text = lang["mainDir2"];
			this.copymove.Text = lang["mainOp"];
			this.copy.Text = lang["mainCopy"];
			this.move.Text = lang["mainMove"];
			this.deleteLeftButton.Text = lang["mainDel1"];
			this.leftToRightButton.Text = lang["mainTrans1"];
			this.deleteRightButton.Text = lang["mainDel2"];
			this.rightToLeftButton.Text = lang["mainTrans2"];
			this.exitButton.Text = lang["mainExit"];
			this.diaShowMenuItem.Text = lang["diaShow"];
			// The class and rename dialogs, and both panes, must exist here, which the constructor
			// ensures by creating them before its UpdateUI call.
			this.classesDlg.UpdateUI();
			this.leftExplorerControl.UpdateUI();
			this.rightExplorerControl.UpdateUI();
			this.renameDlg.UpdateUI();
		}	
		#endregion 
	}
}
