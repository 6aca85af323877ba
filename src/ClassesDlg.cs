using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace SolreVex
{
	/// <summary>
	/// internal class ClassesDlg displays the classes, subclasses in a dialog
	/// </summary>
	internal class ClassesDlg : System.Windows.Forms.Form
	{

#region Members

		private MenuItem optionsMenuItem;
		private MainMenu mainMenu;
		private MenuItem defineClassesMenuItem;
		private ListBox subClassesListBox;
		private RadioButton folder1RadioButton;
		private RadioButton copyRadioButton;
		private RadioButton folder2RadioButton;
		private GroupBox useGroupBox;
		private MenuItem defineSubClassesMenuItem;
		private RadioButton moveRadioButton;
		private ComboBox classesComboBox;
		private GroupBox operationGroupBox;
		private ClassesDlg.OperateDelegate operate;

		/// <summary>
		/// The language class
		/// </summary>
		private Lang.Language lang;

		/// <summary>
		/// The form position class
		/// </summary>
		private FormPosition posForm;

#endregion


#region Delegate

		/// <summary>
		/// Delegate for Operate Click
		/// </summary>
		internal delegate void OperateDelegate(string operation, string use, string path);
		internal event OperateDelegate OperateClick
		{
			add
			{
				operate += value;
			}
			remove
			{
				operate -= value;
			}
		}

#endregion


#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		internal ClassesDlg()
		{
			InitializeComponent();

			// Set position
			this.Left = 770;
			// The fixed position is only a default. The saved position read just below overrides
			// it.
			this.Top =  50;

			// Save the position and dispose the dialog when closing
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);

			/// <summary>
			/// Get form position
			/// </summary>
			posForm = new FormPosition(this);
			// The position must be read after the default Left and Top are set, so that a saved
			// layout takes precedence.
			posForm.GetDesignFromXML();

			/// <summary>
			/// Read from classes.txt file 
			/// </summary>
			string[] content = VelvoTor.FileToArray(Application.StartupPath + "\\classes.txt");

			/// <summary>
			/// Enter classes in the classesComboBox
			/// </summary>
			for (int i=0; i<content.Length; i++)
			{
				classesComboBox.Items.Add(content[i]);
			}

			/// <summary>
			/// Sorted in alphabetic order
			/// </summary>
			classesComboBox.Sorted = true;

			/// <summary>
			/// Update the UI depending on language
			/// </summary>
			UpdateUI();
		}

#endregion


#region InitializeComponent

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ClassesDlg));
			this.operationGroupBox = new System.Windows.Forms.GroupBox();
			this.moveRadioButton = new System.Windows.Forms.RadioButton();
			this.copyRadioButton = new System.Windows.Forms.RadioButton();
			this.classesComboBox = new System.Windows.Forms.ComboBox();
			this.defineSubClassesMenuItem = new System.Windows.Forms.MenuItem();
			this.useGroupBox = new System.Windows.Forms.GroupBox();
			this.folder2RadioButton = new System.Windows.Forms.RadioButton();
			this.folder1RadioButton = new System.Windows.Forms.RadioButton();
			this.subClassesListBox = new System.Windows.Forms.ListBox();
			this.defineClassesMenuItem = new System.Windows.Forms.MenuItem();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.optionsMenuItem = new System.Windows.Forms.MenuItem();
			this.operationGroupBox.SuspendLayout();
			this.useGroupBox.SuspendLayout();
			this.SuspendLayout();

			// 
			// operationGroupBox
			// 
			this.operationGroupBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.operationGroupBox.Controls.Add(this.moveRadioButton);
			this.operationGroupBox.Controls.Add(this.copyRadioButton);
			this.operationGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.operationGroupBox.Location = new System.Drawing.Point(136, 24);
			this.operationGroupBox.Name = "operationGroupBox";
			this.operationGroupBox.Size = new System.Drawing.Size(96, 72);
			this.operationGroupBox.TabIndex = 6;
			this.operationGroupBox.TabStop = false;
			this.operationGroupBox.Text = "Operation";

			// 
			// moveRadioButton
			// 
			this.moveRadioButton.Checked = true;
			this.moveRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.moveRadioButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.moveRadioButton.Location = new System.Drawing.Point(8, 48);
			this.moveRadioButton.Name = "moveRadioButton";
			this.moveRadioButton.Size = new System.Drawing.Size(83, 20);
			this.moveRadioButton.TabIndex = 1;
			this.moveRadioButton.TabStop = true;
			this.moveRadioButton.Text = "Verschieben";


			// 
			// copyRadioButton
			// 
			this.copyRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.copyRadioButton.Location = new System.Drawing.Point(8, 24);
			this.copyRadioButton.Name = "copyRadioButton";
			this.copyRadioButton.Size = new System.Drawing.Size(72, 16);
			this.copyRadioButton.TabIndex = 0;
			this.copyRadioButton.Text = "Copy";

			// 
			// classesComboBox
			// 
			this.classesComboBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.classesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.classesComboBox.Location = new System.Drawing.Point(8, 16);
			this.classesComboBox.Name = "classesComboBox";
			this.classesComboBox.Size = new System.Drawing.Size(120, 21);
			this.classesComboBox.TabIndex = 5;
			this.classesComboBox.SelectedIndexChanged += new System.EventHandler(this.ClassesComboBoxSelectedIndexChanged);

			this.defineSubClassesMenuItem.Index = 1;
			this.defineSubClassesMenuItem.Text = "Define Subclasses";
			this.defineSubClassesMenuItem.Click += new System.EventHandler(this.DefineSubClassesClick);

			// 
			// useGroupBox
			// 
			this.useGroupBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.useGroupBox.Controls.Add(this.folder2RadioButton);
			this.useGroupBox.Controls.Add(this.folder1RadioButton);
			this.useGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.useGroupBox.Location = new System.Drawing.Point(136, 112);
			this.useGroupBox.Name = "useGroupBox";
			this.useGroupBox.Size = new System.Drawing.Size(96, 72);
			this.useGroupBox.TabIndex = 7;
			this.useGroupBox.TabStop = false;
			this.useGroupBox.Text = "Use";

			// 
			// folder2RadioButton
			// 
			this.folder2RadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.folder2RadioButton.Location = new System.Drawing.Point(8, 43);
			this.folder2RadioButton.Name = "folder2RadioButton";
			this.folder2RadioButton.Size = new System.Drawing.Size(72, 24);
			this.folder2RadioButton.TabIndex = 1;
			this.folder2RadioButton.Text = "Folder 2";

			// 
			// folder1RadioButton
			// 
			this.folder1RadioButton.Checked = true;
			this.folder1RadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.folder1RadioButton.Location = new System.Drawing.Point(8, 22);
			this.folder1RadioButton.Name = "folder1RadioButton";
			this.folder1RadioButton.Size = new System.Drawing.Size(72, 16);
			this.folder1RadioButton.TabIndex = 0;
			this.folder1RadioButton.TabStop = true;
			this.folder1RadioButton.Text = "Folder 1";

			// 
			// subClassesListBox
			// 
			this.subClassesListBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.subClassesListBox.HorizontalScrollbar = true;
			this.subClassesListBox.Location = new System.Drawing.Point(8, 48);
			this.subClassesListBox.Name = "subClassesListBox";
			this.subClassesListBox.Size = new System.Drawing.Size(120, 160);
			this.subClassesListBox.Sorted = true;
			this.subClassesListBox.TabIndex = 8;
			this.subClassesListBox.DoubleClick += new System.EventHandler(this.SubClassesListBoxDoubleClick);

			this.defineClassesMenuItem.Index = 0;
			this.defineClassesMenuItem.Text = "Define Classes";
			this.defineClassesMenuItem.Click += new System.EventHandler(this.DefineClassesClick);

			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.optionsMenuItem});

			// 
			//  optionsMenuItem
			// 
			this.optionsMenuItem.Index = 0;
			this.optionsMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.defineClassesMenuItem,
																							this.defineSubClassesMenuItem});
			this.optionsMenuItem.Text = "Options";

			// 
			// ClassesDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(240, 213);
			this.Controls.Add(this.subClassesListBox);
			this.Controls.Add(this.useGroupBox);
			this.Controls.Add(this.operationGroupBox);
			this.Controls.Add(this.classesComboBox);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu;
			this.Name = "ClassesDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Classes";

			this.operationGroupBox.ResumeLayout(false);
			this.useGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}

#endregion


#region Routines

		/// <summary>
		/// Called when user selects combobox
		/// </summary>
		private void ClassesComboBoxSelectedIndexChanged(object sender, System.EventArgs e)
		{
			/// <summary>
			/// If an item is selected, read from subclasses.txt file 
			/// </summary>
			if (classesComboBox.SelectedIndex != -1)
			{
				// The whole file is re-read on each selection and filtered down to the selected
				// class.
				string[] content = VelvoTor.FileToArray(Application.StartupPath + "\\subclasses.txt");

				/// <summary>
				/// Clear subClassesListBox
				/// </summary>
				subClassesListBox.Items.Clear();

				for (int i=0; i<content.Length; i++)
				{
					/// <summary>
					/// Split line in 3 parts
					/// </summary>
					string[] c = content[i].Split('|');

					/// <summary>
					/// Check if first section is identical with selected item from classesComboBox
					/// </summary>
					if (classesComboBox.SelectedItem.ToString() == c[0])
					{
						subClassesListBox.Items.Add(c[1]);
					}
				}

				/// <summary>
				/// Sorted in alphabetic order
				/// </summary>
				subClassesListBox.Sorted = true;
			}
		}

		/// <summary>
		///  ReRead contents of classes.txt file
		/// </summary>
		internal void ReadNew()
		{
			/// <summary>
			/// Clear comboBox and ListBox
			/// </summary>
			classesComboBox.Items.Clear();
			// The subclass list is cleared as well, because after the classes reload no class is
			// selected and the old entries would be orphaned.
			subClassesListBox.Items.Clear();

			/// <summary>
			/// Read from classes.txt file
			/// </summary>
			string[] content = VelvoTor.FileToArray(Application.StartupPath + "\\classes.txt");

			/// <summary>
			/// Enter classes in the classesComboBox
			/// </summary>
			for (int i=0; i<content.Length; i++)
			{
				classesComboBox.Items.Add(content[i]);
			}
		}

		/// <summary>
		///  ReRead contents of classes.txt file
		/// </summary>
		internal void ReadNew(object sender, System.EventArgs args)
		{
			/// <summary>
			/// Clear comboBox and ListBox
			/// </summary>
			classesComboBox.Items.Clear();
			subClassesListBox.Items.Clear();

			/// <summary>
			/// Read from classes.txt file
			/// </summary>
			string[] content = VelvoTor.FileToArray(Application.StartupPath + "\\classes.txt");

			/// <summary>
			/// Enter classes in the classesComboBox
			/// </summary>
			for (int i=0; i<content.Length; i++)
			{
				classesComboBox.Items.Add(content[i]);
			}
		}

		/// <summary>
		/// Called when user double clicks the subclass
		/// </summary>
		private void SubClassesListBoxDoubleClick(object sender, System.EventArgs e)
		{
			string operation;
			string use;

			// A double click on empty space leaves nothing selected, so this leaves before any
			// lookup.
			if (subClassesListBox.SelectedItem == null)
				return;

			/// <summary>
			/// Check Operation
			/// </summary>
			if (moveRadioButton.Checked)
				operation = "move";
			else
				operation = "copy";

			/// <summary>
			/// Check Useages
			/// </summary>
			if (folder1RadioButton.Checked)
				use = "folder1";
			else
				use = "folder2";

			/// <summary>
			/// OK, now look for the wanted path
			/// </summary>
			string path = "";
			// The file is read again on every double click, so edits made in the define dialog
			// take effect without reopening this one.
			foreach (string str in VelvoTor.FileToArray(Application.StartupPath + "\\subclasses.txt"))
			{
				/// <summary>
				/// Split line in 3 parts
				/// </summary>
				string[] c = str.Split('|');

				/// <summary>
				/// Check if first and second section is identical with selected items from 
				/// classesComboBox and subClassesListBox
				/// </summary>
				if ((classesComboBox.SelectedItem.ToString() == c[0]) && 
					(subClassesListBox.SelectedItem.ToString() == c[1]))
				{
					path = c[2];
				}

			}

			/// <summary>
			/// Send it to the event handler
			/// </summary>
			operate(operation, use, path);
		}

		/// <summary>
		/// Called when user click on Define Classes Option
		/// </summary>
		private void DefineClassesClick(object sender, System.EventArgs e)
		{
			DefineClassesDlg defineClassesDlg = new DefineClassesDlg();
			// When the user confirms in the define dialog, the class list is reloaded.
			defineClassesDlg.OKClick += new DefineClassesDlg.OKDelegate(this.ReadNew);
			defineClassesDlg.StartPosition = FormStartPosition.CenterScreen;
			defineClassesDlg.ShowDialog(this);
		}

		/// <summary>
		/// Called when user click on Define Subclasses Option
		/// </summary>
		private void DefineSubClassesClick(object sender, System.EventArgs e)
		{
			DefineSubClassesDlg defineSubClassesDlg = new DefineSubClassesDlg();
			defineSubClassesDlg.StartPosition = FormStartPosition.CenterScreen;
			defineSubClassesDlg.ShowDialog(this);
		}

		/// <summary>
		/// Update the UI depending on language
		/// </summary>
		internal void UpdateUI()
		{
			/// <summary>
			/// The language class
			/// </summary>
			lang = new Lang.Language();

			/// <summary>
			/// Update all controls
			/// </summary>
			this.Text = lang["classes"];
			this.operationGroupBox.Text = lang["clOp"];
			this.copyRadioButton.Text = lang["clCopy"];
			this.moveRadioButton.Text = lang["clMove"];
			this.useGroupBox.Text = lang["clUse"];
			this.folder1RadioButton.Text = lang["clDir1"];
			this.folder2RadioButton.Text = lang["clDir2"];
			this.optionsMenuItem.Text = lang["clOptions"];
			this.defineClassesMenuItem.Text = lang["clDefClasses"];
			this.defineSubClassesMenuItem.Text = lang["clDefSubClasses"];
		}

		/// <summary>
		/// Called when form is about to close
		/// </summary>
		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			posForm.SaveDesignToXML();
			// The form disposes itself when closing, so a fresh instance is needed to show the
			// dialog again.
			this.Dispose();
		}

		/// <summary>
		/// Save position of form when close from outside
		/// </summary>
		internal void OnExit()
		{
			// Closing from outside goes through this method rather than Closing, so the position
			// is saved here too.
			posForm.SaveDesignToXML();
			this.Dispose();
		}

#endregion

	}
}
