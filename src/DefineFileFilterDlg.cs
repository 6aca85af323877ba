/*
 * Lets the user edit two pipe-separated extension lists held in GlobalOptions: FILEFILTERCOMPLETE,
 * the pool of available extensions, and FILEFILTER, the extensions actually shown. The constructor
 * splits each string on '|' and drops the first character of each entry before filling two sorted
 * list boxes. The buttons add or delete entries in the available list and move single entries
 * between the two lists. Only OkButtonClick writes both strings back, with a leading dot and '|'
 * separators, so closing the window any other way discards every change.
 */
using Lang;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolreVex
{
	/// <summary>
	/// Form to define the file filter
	/// </summary>
	internal class DefineFileFilterDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox			groupBox2;
		private System.Windows.Forms.Label				label1;
		private System.Windows.Forms.Button				rightToLeftButton;
		private System.Windows.Forms.GroupBox			groupBox1;
		private System.Windows.Forms.Button				leftToRightButton;
		private System.Windows.Forms.ListBox			selectFilterListBox;
		private System.Windows.Forms.ListBox			allFilterListBox;
		private System.Windows.Forms.TextBox			newFilterTextBox;
		private System.Windows.Forms.Button				deleteButton;
		private System.Windows.Forms.Button				addButton;
		private System.Windows.Forms.Button				okButton;
		/// <summary>
		/// Assigned only in UpdateUI, so it stays null until UpdateUI has run; every message box in
		/// the click handlers depends on it.
		/// </summary>
		private Language								lang;

		internal DefineFileFilterDlg()
		{
			InitializeComponent();

			//Setup the file filter
			String ext = "";
			// Empty segments are skipped below, so ".cs||.txt" and a trailing '|' both yield only
			// "cs" and "txt".
			String[] filefilters = GlobalOptions.FILEFILTERCOMPLETE.Split('|');
			foreach (String filefilter in filefilters) 
			{
				ext = filefilter;
				if (ext.Length > 0)
				{
					// Drops the first character, normally the dot: ".cs" becomes "cs".
					// OkButtonClick adds the dot back.
					ext = ext.Substring(1, ext.Length-1);
					allFilterListBox.Items.Add(ext);
				}
			}
			allFilterListBox.Sorted = true;

			filefilters = GlobalOptions.FILEFILTER.Split('|');
			foreach (String filefilter in filefilters) 
			{
				ext = filefilter;
				if (ext.Length > 0)
				{
					ext = ext.Substring(1, ext.Length-1);
					selectFilterListBox.Items.Add(ext);
				}
			}
			selectFilterListBox.Sorted = true;
			// Must run after InitializeComponent because it sets captions on the controls, and
			// before any click because it creates lang.
			UpdateUI();
		}

		#region [ Methoden für den privaten Gebrauch ]

		/// <summary>
		/// Add an extension to the filter
		/// </summary>
		private void AddButtonClick(object sender, System.EventArgs e)
		{
			bool add = true;
			// The text box forces lower case, so typing "TXT" arrives here as "txt".
			String aux = newFilterTextBox.Text;
			// An empty box is ignored without a message. The text is stored as typed, with no dot
			// removed.
			if (aux != "")
			{
				// Both lists are checked, so an extension is never in both.
				if (selectFilterListBox.Items.Contains(aux)) add = false;
				for(int i = 0; i < allFilterListBox.Items.Count; i++)
				{
					String item = this.allFilterListBox.GetItemText(this.allFilterListBox.Items[i]);
					if (aux == item)
					{
						add = false;
						break;
					}
				}
				if (add)
				{
					// New extensions always land in the available list; the user moves them across
					// with the >>>> button.
					allFilterListBox.Items.Add(aux);
				}
			}
		}

		/// <summary>
		/// Delete a selected extension
		/// </summary>
		private void DeleteButtonClick(object sender, System.EventArgs e)
		{
			// Only the available list can be deleted from; a shown extension must first be moved
			// back with <<<<.
			if (allFilterListBox.SelectedIndex == -1)
			{
				MessageBox.Show(lang["msgSelExtension"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}
			allFilterListBox.Items.RemoveAt(allFilterListBox.SelectedIndex);
		}

		/// <summary>
		/// Pass an extension to the filter files
		/// </summary>
		private void LeftToRightButtonClick(object sender, System.EventArgs e)
		{
			if (allFilterListBox.SelectedIndex == -1)
			{
				MessageBox.Show(lang["msgSelExtension"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}
			// The item is added before RemoveAt because removing it first would change
			// SelectedItem.
			selectFilterListBox.Items.Add(allFilterListBox.SelectedItem);
			allFilterListBox.Items.RemoveAt(allFilterListBox.SelectedIndex);
		}

		/// <summary>
		/// Remove an extension from the filter files
		/// </summary>
		private void RightToLeftButtonClick(object sender, System.EventArgs e)
		{
			if (selectFilterListBox.SelectedIndex == -1)
			{
				MessageBox.Show(lang["msgSelExtension"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}
			allFilterListBox.Items.Add(selectFilterListBox.SelectedItem);
			selectFilterListBox.Items.RemoveAt(selectFilterListBox.SelectedIndex);
		}

		/// <summary>
		/// Apply the changes
		/// </summary>
		private void OkButtonClick(object sender, System.EventArgs e)
		{
			String allFilter = "";
			for (int i = 0; i < allFilterListBox.Items.Count; i++)
			{
				if (i != 0)
				{
					allFilter += "|";
				}
				// Items "cs" and "txt" give ".cs|.txt"; an empty list gives "", which the
				// constructor reads back as no entries.
				allFilter += "." + this.allFilterListBox.GetItemText(this.allFilterListBox.Items[i]);
			}
			GlobalOptions.FILEFILTERCOMPLETE = allFilter;
			String selectFilter = "";
			for (int i = 0; i < selectFilterListBox.Items.Count; i++)
			{
				if (i != 0)
				{
					selectFilter += "|";
				}
				selectFilter += "." + this.selectFilterListBox.GetItemText(this.selectFilterListBox.Items[i]);
			}
			GlobalOptions.FILEFILTER = selectFilter;
			this.Close();
		}

		/// <summary>
		/// Update the UI
		/// </summary>
		internal void UpdateUI()
		{
			// This is the only place lang is assigned. Each call builds a new Language and
			// re-applies every caption.
			lang = new Language();

			this.Text = lang["filter"];
			addButton.Text = lang["filterAdd"];
			deleteButton.Text = lang["filterDelete"];
			okButton.Text = lang["filterOK"];
			groupBox1.Text = lang["filterGroupBox1"];
			groupBox2.Text = lang["filterGroupBox2"];
			leftToRightButton.Text = lang["filterLeftToRight"];
			rightToLeftButton.Text = lang["filterRightToLeft"];
			label1.Text = lang["filterLabel"];
		}

		/// <summary>
		/// InitializeComponent method
		/// </summary>
		private void InitializeComponent() 
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DefineFileFilterDlg));
			this.okButton = new System.Windows.Forms.Button();
			this.addButton = new System.Windows.Forms.Button();
			this.deleteButton = new System.Windows.Forms.Button();
			this.newFilterTextBox = new System.Windows.Forms.TextBox();
			this.allFilterListBox = new System.Windows.Forms.ListBox();
			this.selectFilterListBox = new System.Windows.Forms.ListBox();
			this.leftToRightButton = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.rightToLeftButton = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(392, 240);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 32);
			this.okButton.TabIndex = 4;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.OkButtonClick);
			// 
			// addButton
			// 
			this.addButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.addButton.Location = new System.Drawing.Point(8, 72);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(80, 32);
			this.addButton.TabIndex = 1;
			this.addButton.Text = "Add";
			this.addButton.Click += new System.EventHandler(this.AddButtonClick);
			// 
			// deleteButton
			// 
			this.deleteButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.deleteButton.Location = new System.Drawing.Point(8, 128);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(80, 32);
			this.deleteButton.TabIndex = 3;
			this.deleteButton.Text = "Delete";
			this.deleteButton.Click += new System.EventHandler(this.DeleteButtonClick);
			// 
			// newFilterTextBox
			// 
			this.newFilterTextBox.CharacterCasing = CharacterCasing.Lower;
			this.newFilterTextBox.Location = new System.Drawing.Point(8, 40);
			this.newFilterTextBox.Name = "newFilterTextBox";
			this.newFilterTextBox.Size = new System.Drawing.Size(80, 20);
			this.newFilterTextBox.TabIndex = 8;
			this.newFilterTextBox.Text = "";
			// 
			// allFilterListBox
			// 
			this.allFilterListBox.HorizontalScrollbar = true;
			this.allFilterListBox.Location = new System.Drawing.Point(96, 24);
			this.allFilterListBox.Name = "allFilterListBox";
			this.allFilterListBox.Size = new System.Drawing.Size(120, 173);
			this.allFilterListBox.Sorted = true;
			this.allFilterListBox.TabIndex = 0;
			// 
			// selectFilterListBox
			// 
			this.selectFilterListBox.HorizontalScrollbar = true;
			this.selectFilterListBox.Location = new System.Drawing.Point(24, 24);
			this.selectFilterListBox.Name = "selectFilterListBox";
			this.selectFilterListBox.Size = new System.Drawing.Size(120, 173);
			this.selectFilterListBox.Sorted = true;
			this.selectFilterListBox.TabIndex = 5;
			// 
			// leftToRightButton
			// 
			this.leftToRightButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.leftToRightButton.Location = new System.Drawing.Point(240, 88);
			this.leftToRightButton.Name = "leftToRightButton";
			this.leftToRightButton.Size = new System.Drawing.Size(80, 32);
			this.leftToRightButton.TabIndex = 6;
			this.leftToRightButton.Text = ">>>>";
			this.leftToRightButton.Click += new System.EventHandler(this.LeftToRightButtonClick);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.newFilterTextBox);
			this.groupBox1.Controls.Add(this.addButton);
			this.groupBox1.Controls.Add(this.deleteButton);
			this.groupBox1.Controls.Add(this.allFilterListBox);
			this.groupBox1.Location = new System.Drawing.Point(8, 16);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(224, 208);
			this.groupBox1.TabIndex = 9;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Extensions available";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(32, 16);
			this.label1.TabIndex = 9;
			this.label1.Text = "New:";
			// 
			// rightToLeftButton
			// 
			this.rightToLeftButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rightToLeftButton.Location = new System.Drawing.Point(240, 144);
			this.rightToLeftButton.Name = "rightToLeftButton";
			this.rightToLeftButton.Size = new System.Drawing.Size(80, 32);
			this.rightToLeftButton.TabIndex = 7;
			this.rightToLeftButton.Text = "<<<<";
			this.rightToLeftButton.Click += new System.EventHandler(this.RightToLeftButtonClick);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.selectFilterListBox);
			this.groupBox2.Location = new System.Drawing.Point(328, 16);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(168, 208);
			this.groupBox2.TabIndex = 10;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Show only the following files";
			// 
			// DefineFileFilterDlg
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(506, 287);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(groupBox1);
			this.Controls.Add(rightToLeftButton);
			this.Controls.Add(leftToRightButton);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DefineFileFilterDlg";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Define Filefilter";
			this.TopMost = true;
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
