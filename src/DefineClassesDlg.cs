/*
 * Edits the class names kept one per line in classes.txt, rewriting the whole file through
 * VelvoTor after each change. Lines in subclasses.txt have the form class|subclass|folder.
 * Renaming a class rewrites the first field of every line whose first field matches, and deleting
 * it drops those lines. Add and Rename open a NameClass dialog whose callback does the work. The
 * list box mirrors the file and is also what ClassNameExists checks for duplicates. OK raises
 * OKClick so a listener can reload, then closes.
 */
using Lang;
using System;
using System.Collections;
using System.Windows.Forms;

namespace SolreVex
{
	/// <summary>
	/// Form to define the classes. It edits classes.txt, and keeps the class field of the lines of
	/// subclasses.txt in step with it.
	/// </summary>
	internal class DefineClassesDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox			classesListBox;
		private System.Windows.Forms.Button				renameButton;
		private System.Windows.Forms.Button				deleteButton;
		private System.Windows.Forms.Button				addButton;
		private System.Windows.Forms.Button				okButton;
		/// <summary>
		/// Name of the class selected when Rename was pressed; RenameReturnMethod matches file
		/// lines against it.
		/// </summary>
		private String									classNameOld = "";
		private Language								lang = new Language();
		/// <summary>
		/// Handler list behind OKClick; OkButtonClick invokes it.
		/// </summary>
		private DefineClassesDlg.OKDelegate				okHandler;

		/// <summary>
		/// Raised by OK, so the class window can read the classes again
		/// </summary>
		internal delegate void OKDelegate(object sender, EventArgs e);
		internal event OKDelegate OKClick
		{
			add
			{
				okHandler += value;
			}
			remove
			{
				okHandler -= value;
			}
		}

		internal DefineClassesDlg()
		{
			InitializeComponent();
			// The list box is sorted, so it shows the classes alphabetically, not in file order.
			String[] classes = VelvoTor.FileToArray("classes.txt");
			for (int i = 0; i < classes.Length; i++)
			{
				classesListBox.Items.Add(classes[i]);
			}
			UpdateUI();
		}

		/// <summary>
		/// InitializeComponent method
		/// </summary>
		private void InitializeComponent() 
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DefineClassesDlg));
			this.okButton = new System.Windows.Forms.Button();
			this.addButton = new System.Windows.Forms.Button();
			this.deleteButton = new System.Windows.Forms.Button();
			this.renameButton = new System.Windows.Forms.Button();
			this.classesListBox = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(208, 248);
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
			// classesListBox
			// 
			this.classesListBox.HorizontalScrollbar = true;
			this.classesListBox.Location = new System.Drawing.Point(64, 16);
			this.classesListBox.Name = "classesListBox";
			this.classesListBox.Size = new System.Drawing.Size(168, 160);
			this.classesListBox.Sorted = true;
			this.classesListBox.TabIndex = 0;
			// 
			// DefineClassesDlg
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(298, 295);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.deleteButton);
			this.Controls.Add(this.renameButton);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.classesListBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DefineClassesDlg";
			this.Text = "Define Classes";
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Add a new class
		/// </summary>
		private void AddButtonClick(object sender, System.EventArgs e)
		{
			// ShowDialog blocks until NameClass closes; AddReturnMethod receives the typed name,
			// and the dialog is disposed afterwards.
			NameClass nameClass = new NameClass(new NCDelegate(AddReturnMethod));
			nameClass.Owner = this;
			nameClass.StartPosition = FormStartPosition.CenterScreen;
			nameClass.ShowDialog();
			nameClass.Dispose();
		}

		/// <summary>
		/// Rename a class
		/// </summary>
		private void RenameButtonClick(object sender, System.EventArgs e)
		{
			if (classesListBox.SelectedIndex == -1)
			{
				MessageBox.Show(lang["msgSelClass"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			else
			{
				// Kept for RenameReturnMethod, which uses it to find the lines to change.
				classNameOld = classesListBox.SelectedItem.ToString();
				// Same flow as Add, but with the rename callback, which relies on classNameOld
				// being set just before.
				NameClass nameClass = new NameClass(new NCDelegate(RenameReturnMethod));
				nameClass.Owner = this;
				nameClass.StartPosition = FormStartPosition.CenterScreen;
				nameClass.ShowDialog();
				nameClass.Dispose();
			}
		}

		/// <summary>
		/// Delete a class together with its subclasses
		/// </summary>
		private void DeleteButtonClick(object sender, System.EventArgs e)
		{
			if (classesListBox.SelectedIndex == -1)
			{
				MessageBox.Show(lang["msgSelClass"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			else
			{
				String className = classesListBox.SelectedItem.ToString();
				ArrayList aL = new ArrayList();
				// Every line equal to the name is dropped, so duplicates in the file go too.
				foreach (String line in VelvoTor.FileToArray("classes.txt"))
				{
					if (line != className)
					{
						aL.Add(line);
					}
				}
				VelvoTor.ArrayToFile((String[]) aL.ToArray(typeof(String)), "classes.txt");
				aL.Clear();
				// The subclass lines "class|subclass|folder" of this class go with it.
				foreach (String line in VelvoTor.FileToArray("subclasses.txt"))
				{
					// Only the first field is compared; a line without '|' is compared whole,
					// since Split then returns the line itself.
					if (line.Split('|')[0] != className)
					{
						aL.Add(line);
					}
				}
				VelvoTor.ArrayToFile((String[]) aL.ToArray(typeof(String)), "subclasses.txt");
				// The list entry goes only after both files are written.
				classesListBox.Items.Remove(classesListBox.SelectedItem);
			}
		}

		/// <summary>
		/// Tell the class window and close the dialog
		/// </summary>
		private void OkButtonClick(object sender, System.EventArgs e)
		{
			// Listeners run while the dialog is still open, with both files already written.
			this.okHandler(this, e);
			this.Close();
		}

		/// <summary>
		/// Callback methode to add a new class
		/// </summary>
		private void AddReturnMethod(String className)
		{
			// An existing name only shows the warning from ClassNameExists and changes nothing.
			if (!ClassNameExists(className))
			{
				classesListBox.Items.Add(className);
				// The file is read anew and the name appended, so it lands at the end of
				// classes.txt while the sorted list box places it alphabetically.
				ArrayList aL = new ArrayList(VelvoTor.FileToArray("classes.txt"));
				aL.Add(className);
				VelvoTor.ArrayToFile((String[]) aL.ToArray(typeof(String)), "classes.txt");
			}
		}

		/// <summary>
		/// Callback methode to rename a class; its subclasses follow it
		/// </summary>
		private void RenameReturnMethod(String className)
		{
			if (!ClassNameExists(className))
			{
				// Replaces the selected entry; the sorted list box puts the new name in order.
				classesListBox.Items.Remove(classesListBox.SelectedItem);
				classesListBox.Items.Add(className);

				String[] classesFileArray = VelvoTor.FileToArray("classes.txt");
				for (int i = 0; i < classesFileArray.Length; i++)
				{
					if (classesFileArray[i] == classNameOld)
					{
						classesFileArray[i] = className;
					}
				}
				VelvoTor.ArrayToFile(classesFileArray, "classes.txt");

				String[] subClassesFileArray = VelvoTor.FileToArray("subclasses.txt");
				for (int i = 0; i < subClassesFileArray.Length; i++)
				{
					// Example: with classNameOld "Animals" and className "Beasts",
					// "Animals|Cats|/tmp" splits into three fields, the first is replaced, and the
					// join gives "Beasts|Cats|/tmp"; the other fields are kept as they were.
					String[] subClassesLine = subClassesFileArray[i].Split('|');
					if (subClassesLine[0] == classNameOld)
					{
						subClassesLine[0] = className;
						subClassesFileArray[i] = String.Join("|", subClassesLine);
					}
				}
				VelvoTor.ArrayToFile(subClassesFileArray, "subclasses.txt");
			}
		}

		/// <summary>
		/// Checks if the class name already exists, with a warning if it does
		/// </summary>
		private Boolean ClassNameExists(String className)
		{
			// Contains uses string equality, so names that differ only in case count as different.
			if (classesListBox.Items.Contains(className))
			{
				MessageBox.Show(lang["msgClassNameExists"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Update the UI
		/// </summary>
		internal void UpdateUI()
		{
			this.Text = lang["defCl"];
			addButton.Text = lang["defClAdd"];
			renameButton.Text = lang["defClRename"];
			deleteButton.Text = lang["defClDelete"];
			okButton.Text = lang["defClOK"];
		}
	}
}
