/*
 * Manages subclasses of the classes listed in classes.txt, storing each one as a
 * "class|subclass|folder" line in subclasses.txt. Picking a class in the combo box reloads the
 * list box with that class's subclasses from the file, and picking a subclass shows its folder in
 * directoryLabel. Add and Rename open a NameClass dialog with a callback that receives the entered
 * name. Add then asks for a folder, while Browse changes the folder of an existing entry. Every
 * change rewrites subclasses.txt at once through VelvoTor.ArrayToFile, so OK only closes the form.
 * The file is the source of truth, and the list box mirrors it for the selected class.
 */
using Lang;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolreVex
{
	/// <summary>
	/// Form to define the subclasses
	/// </summary>
	internal class DefineSubClassesDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button				browseButton;
		private System.Windows.Forms.Label				directoryLabel;
		private System.Windows.Forms.ListBox			subClassesListBox;
		private System.Windows.Forms.Button				renameButton;
		private System.Windows.Forms.ComboBox			classesComboBox;
		private System.Windows.Forms.Button				deleteButton;
		private System.Windows.Forms.Button				addButton;
		private System.Windows.Forms.Button				okButton;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		/// <summary>
		/// Set by RenameButtonClick before NameClass opens, and read by RenameReturnMethod to find
		/// the file line that still carries the old name.
		/// </summary>
		private String									subClassNameOld = "";
		/// <summary>
		/// Created once here, unlike the filter dialog, so every UpdateUI call reuses the same
		/// instance.
		/// </summary>
		private Language								lang = new Language();

		internal DefineSubClassesDlg()
		{
			InitializeComponent();
			// Each line of classes.txt becomes one combo entry. No class starts selected, so the
			// subclass list stays empty until the user picks one.
			String[] classes = VelvoTor.FileToArray("classes.txt");
			for (int i = 0; i < classes.Length; i++)
			{
				classesComboBox.Items.Add(classes[i]);
			}
			classesComboBox.Sorted = true;
			UpdateUI();
		}

		/// <summary>
		/// InitializeComponent method
		/// </summary>
		private void InitializeComponent() 
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DefineSubClassesDlg));
			this.okButton = new System.Windows.Forms.Button();
			this.addButton = new System.Windows.Forms.Button();
			this.deleteButton = new System.Windows.Forms.Button();
			this.classesComboBox = new System.Windows.Forms.ComboBox();
			this.renameButton = new System.Windows.Forms.Button();
			this.subClassesListBox = new System.Windows.Forms.ListBox();
			this.directoryLabel = new System.Windows.Forms.Label();
			this.browseButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(208, 288);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 32);
			this.okButton.TabIndex = 4;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.OkButtonClick);
			// 
			// addButton
			// 
			this.addButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.addButton.Location = new System.Drawing.Point(8, 192);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(80, 32);
			this.addButton.TabIndex = 1;
			this.addButton.Text = "Add";
			this.addButton.Click += new System.EventHandler(this.AddButtonClick);
			// 
			// deleteButton
			// 
			this.deleteButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.deleteButton.Location = new System.Drawing.Point(208, 192);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(80, 32);
			this.deleteButton.TabIndex = 3;
			this.deleteButton.Text = "Delete";
			this.deleteButton.Click += new System.EventHandler(this.DeleteButtonClick);
			// 
			// classesComboBox
			// 
			this.classesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.classesComboBox.Location = new System.Drawing.Point(64, 8);
			this.classesComboBox.Name = "classesComboBox";
			this.classesComboBox.Size = new System.Drawing.Size(168, 21);
			this.classesComboBox.TabIndex = 5;
			this.classesComboBox.SelectedIndexChanged += new System.EventHandler(this.ClassesComboBoxSelectedIndexChanged);
			// 
			// renameButton
			// 
			this.renameButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.renameButton.Location = new System.Drawing.Point(109, 192);
			this.renameButton.Name = "renameButton";
			this.renameButton.Size = new System.Drawing.Size(80, 32);
			this.renameButton.TabIndex = 2;
			this.renameButton.Text = "Rename";
			this.renameButton.Click += new System.EventHandler(this.RenameButtonClick);
			// 
			// subClassesListBox
			// 
			this.subClassesListBox.HorizontalScrollbar = true;
			this.subClassesListBox.Location = new System.Drawing.Point(64, 48);
			this.subClassesListBox.Name = "subClassesListBox";
			this.subClassesListBox.Size = new System.Drawing.Size(168, 121);
			this.subClassesListBox.Sorted = true;
			this.subClassesListBox.TabIndex = 0;
			this.subClassesListBox.SelectedIndexChanged += new System.EventHandler(this.SubClassesListBoxSelectedIndexChanged);
			// 
			// directoryLabel
			// 
			this.directoryLabel.Location = new System.Drawing.Point(32, 248);
			this.directoryLabel.Name = "directoryLabel";
			this.directoryLabel.Size = new System.Drawing.Size(224, 24);
			this.directoryLabel.TabIndex = 7;
			// 
			// browseButton
			// 
			this.browseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.browseButton.Location = new System.Drawing.Point(8, 288);
			this.browseButton.Name = "browseButton";
			this.browseButton.Size = new System.Drawing.Size(80, 32);
			this.browseButton.TabIndex = 6;
			this.browseButton.Text = "Browse";
			this.browseButton.Click += new System.EventHandler(this.BrowseButtonClick);
			// 
			// DefineSubClassesDlg
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(298, 335);
			this.Controls.Add(this.directoryLabel);
			this.Controls.Add(this.browseButton);
			this.Controls.Add(this.classesComboBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.deleteButton);
			this.Controls.Add(this.renameButton);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.subClassesListBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DefineSubClassesDlg";
			this.Text = "Define Classes";
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Add a new SubClass
		/// </summary>
		private void AddButtonClick(object sender, System.EventArgs e)
		{
			// A class must be chosen because AddReturnMethod builds the file line from
			// classesComboBox.SelectedItem.
			if (classesComboBox.SelectedIndex != -1)
			{
				// AddReturnMethod is handed to NameClass as its NCDelegate; the list and file
				// changes happen there, not here.
				NameClass nameClass = new NameClass(new NCDelegate(AddReturnMethod));
				nameClass.Owner = this;
				nameClass.StartPosition = FormStartPosition.CenterScreen;
				nameClass.ShowDialog();
				// A form shown with ShowDialog is not disposed when it closes, so it is disposed
				// explicitly.
				nameClass.Dispose();
			}
			else
			{
				MessageBox.Show(lang["msgSelClass"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			} 
		}

		/// <summary>
		/// Rename a SubClass
		/// </summary>
		private void RenameButtonClick(object sender, System.EventArgs e)
		{
			if (subClassesListBox.SelectedIndex == -1)
			{
				MessageBox.Show(lang["msgSelClass"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			else
			{
				// Stored before the dialog opens because RenameReturnMethod needs the old name to
				// match the file line.
				subClassNameOld = subClassesListBox.SelectedItem.ToString();
				NameClass nameClass = new NameClass(new NCDelegate(RenameReturnMethod));
				nameClass.Owner = this;
				nameClass.StartPosition = FormStartPosition.CenterScreen;
				nameClass.ShowDialog();
				nameClass.Dispose();
			}

		}

		/// <summary>
		/// Delete a SubClass
		/// </summary>
		private void DeleteButtonClick(object sender, System.EventArgs e)
		{
			if (subClassesListBox.SelectedIndex == -1)
			{
				MessageBox.Show(lang["msgSelClass"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			else
			{
				// Rewrites the file, keeping every line except the ones matching both the class
				// and the subclass. With class A and subclass x selected, "A|x|dir" is dropped,
				// while "B|x|dir" and "A|y|dir" stay.
				String[] subClassesFileArray = VelvoTor.FileToArray("subclasses.txt");
				ArrayList aL = new ArrayList();
				String className = classesComboBox.SelectedItem.ToString();
				String subClassName = subClassesListBox.SelectedItem.ToString();
				for (int i = 0; i < subClassesFileArray.Length; i++)
				{
					String[] subClassesLine = subClassesFileArray[i].Split('|');
					// Every line needs at least two '|'-separated fields here, or indexing [1]
					// throws.
					if (className != subClassesLine[0] || subClassName != subClassesLine[1])
					{
						aL.Add(subClassesFileArray[i]);
					}
				}
				String[] strArrayNew = new String[aL.Count];
				aL.CopyTo(strArrayNew);
				VelvoTor.ArrayToFile(strArrayNew, "subclasses.txt");
				// The list box is updated only after the file has been written.
				subClassesListBox.Items.Remove(subClassesListBox.SelectedItem);
			}
		}

		/// <summary>
		/// Close the dialog
		/// </summary>
		private void OkButtonClick(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Callback methode to add a new SubClass
		/// </summary>
		private void AddReturnMethod(String subClassName)
		{
			// Uniqueness is checked only against the list box, that is within the current class,
			// so the same name may exist under another class.
			if (!SubClassNameExists(subClassName))
			{
				folderBrowserDialog = new FolderBrowserDialog();
				folderBrowserDialog.Description = lang["browseFolderTitle"];
				folderBrowserDialog.ShowNewFolderButton = true;
				DialogResult result = folderBrowserDialog.ShowDialog();
				// Cancelling the folder picker abandons the add, and nothing reaches the list or
				// the file.
				if (result == DialogResult.OK)
				{ 
					//add to listbox
					string folder = folderBrowserDialog.SelectedPath;
					subClassesListBox.Items.Add(subClassName);

					//save in subclasses.txt
					string subClass = classesComboBox.SelectedItem.ToString() + "|" + subClassName + "|" + folder;
					String[] subClassesFileArray = VelvoTor.FileToArray("subclasses.txt");
					ArrayList aL = new ArrayList();
					// The existing lines are copied unchanged and the new line is appended, so the
					// file keeps the order in which entries were added.
					for (int i = 0; i < subClassesFileArray.Length; i++)
					{
						aL.Add(subClassesFileArray[i]);
					}
					aL.Add(subClass);
					String[] strArrayNew = new String[aL.Count];
					aL.CopyTo(strArrayNew);
					VelvoTor.ArrayToFile(strArrayNew, "subclasses.txt");
				}
				else
				{
					MessageBox.Show(lang["msgSelDir"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				}
			}
			else
			{
				MessageBox.Show(lang["msgSelSClass"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);	
			}
		}

		/// <summary>
		/// Callback methode to rename a SubClass
		/// </summary>
		private void RenameReturnMethod(String subClassName)
		{
			// On a duplicate name nothing changes; SubClassNameExists has already shown the
			// warning.
			if (!SubClassNameExists(subClassName))
			{
				//change subclass name in listbox
				subClassesListBox.Items.Remove(subClassesListBox.SelectedItem);
				subClassesListBox.Items.Add(subClassName);

				//change subclass name in subclasses.txt
				String[] subClassesFileArray = VelvoTor.FileToArray("subclasses.txt");
				for (int i = 0; i < subClassesFileArray.Length; i++)
				{
					String[] subClassesLine = subClassesFileArray[i].Split('|');
					// Matches on subClassNameOld rather than the current selection, which the list
					// update above has already removed.
					if ((classesComboBox.SelectedItem.ToString() == subClassesLine[0]) && (subClassNameOld == subClassesLine[1]))
					{
						subClassesLine[1] = subClassName;
						// The line is rebuilt from its first three fields, so it must have at
						// least three.
						subClassesFileArray[i] = subClassesLine[0] + "|" + subClassesLine[1] + "|" + subClassesLine[2];
					}
				}
				// The whole array is written back even when no line matched.
				VelvoTor.ArrayToFile(subClassesFileArray, "subclasses.txt");
			}
		}

		/// <summary>
		/// Checked if the SubClassname already exists
		/// </summary>
		private Boolean SubClassNameExists(String subClassName)
		{
			Boolean exists = false;
			String item;
			// The loop does not stop at the first match. Any match sets the result and shows the
			// warning itself, so callers show none.
			for(int i = 0; i < subClassesListBox.Items.Count; i++)
			{
				item = this.subClassesListBox.GetItemText(this.subClassesListBox.Items[i]);
				if (item == subClassName)
				{
					exists = true;
					MessageBox.Show(lang["msgSClassNameExists"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				}
			}
			return exists;
		}

		/// <summary>
		/// Renew the listbox if classcombobox has changed
		/// </summary>
		private void ClassesComboBoxSelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (classesComboBox.SelectedIndex != -1)
			{
				String[] subClassesFileArray = VelvoTor.FileToArray("subclasses.txt");
				// The list is rebuilt from the file on every class change. directoryLabel is not
				// cleared and keeps the last folder shown.
				subClassesListBox.Items.Clear();
				for (int i = 0; i < subClassesFileArray.Length; i++)
				{
					String[] subClassesLine = subClassesFileArray[i].Split('|');
					if (classesComboBox.SelectedItem.ToString() == subClassesLine[0])
					{
						subClassesListBox.Items.Add(subClassesLine[1]);
					}
				}
				subClassesListBox.Sorted = true;
			}
		}

		/// <summary>
		/// Open a folderBrowserDialog to chang the directory of an existing subclass
		/// </summary>
		private void BrowseButtonClick(object sender, System.EventArgs e)
		{
			// Cancelling the folder picker leaves the file and the label unchanged without a
			// message.
			if (subClassesListBox.SelectedIndex != -1)
			{
				folderBrowserDialog = new FolderBrowserDialog();
				folderBrowserDialog.Description = lang["browseFolderTitle"];
				folderBrowserDialog.ShowNewFolderButton = true;
				DialogResult result = folderBrowserDialog.ShowDialog();
				if (result == DialogResult.OK)
				{
					string folder = folderBrowserDialog.SelectedPath;

					//save in subclasses.txt
					String[] subClassesFileArray = VelvoTor.FileToArray("subclasses.txt");
					for (int i = 0; i < subClassesFileArray.Length; i++)
					{
						String[] subClassesLine = subClassesFileArray[i].Split('|');
						// Every line matching both class and subclass gets the new folder, not
						// just the first.
						if ((classesComboBox.SelectedItem.ToString() == subClassesLine[0]) && (subClassesListBox.SelectedItem.ToString() == subClassesLine[1]))
						{
							subClassesLine[2] = folder;
							subClassesFileArray[i] = subClassesLine[0] + "|" + subClassesLine[1] + "|" + subClassesLine[2];
						}
					}	
					VelvoTor.ArrayToFile(subClassesFileArray, "subclasses.txt");
					directoryLabel.Text = folder;
				}
			}
			else
			{
				MessageBox.Show(lang["msgSelSClass"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			
		}

		/// <summary>
		/// Show the directory of the selected subclass
		/// </summary>
		private void SubClassesListBoxSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// When nothing is selected, the name is empty (Mono's GetItemText throws on null rather
			// than giving ""). directoryLabel keeps its previous text if no line matches.
			String subClassName = this.subClassesListBox.SelectedItem == null ? "" : this.subClassesListBox.GetItemText(this.subClassesListBox.SelectedItem);
			String[] subClassesFileArray = VelvoTor.FileToArray("subclasses.txt");
			foreach (String subClass in subClassesFileArray) 
			{
				String[] subClassesLine = subClass.Split('|');
				// If several lines match, the last one decides the label text.
				if ((classesComboBox.SelectedItem.ToString() == subClassesLine[0]) && (subClassName == subClassesLine[1]))
				{
					directoryLabel.Text = subClassesLine[2];
				}
			}
		}

		/// <summary>
		/// Update the UI
		/// </summary>
		internal void UpdateUI()
		{
			// Captions are refreshed from lang under the "defSCl" keys. Only the form title and
			// the five buttons are covered.
			this.Text = lang["defSCl"];
			addButton.Text = lang["defSClAdd"];
			renameButton.Text = lang["defSClRename"];
			deleteButton.Text = lang["defSClDelete"];
			browseButton.Text = lang["defSClBrowse"];
			okButton.Text = lang["defSClOK"];
		}
	}
}
