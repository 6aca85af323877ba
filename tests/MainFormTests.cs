/*
 * Drives the main window the way a user would, through UiTest's reflection helpers. Each test
 * starts a MainForm, points its two panes at temp folders with Open and selects files with Select.
 * It then calls the form's private handlers by name, through Click or Call. The assertions check
 * the disk and the panes' lists. A dialog that a call will show is answered by a callback queued
 * with OnNextDialog before the call, because the call does not return until the dialog closes. The
 * start test runs the real Main instead and acts from a timer that ticks while Main pumps
 * messages.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SolreVex.Tests
{
	/// <summary>The main window: start, panes, copy, move, delete, class window, rename, views, languages, exit.</summary>
	public class MainFormTests : UiTest
	{
		[Fact]
		public void StartSetsUpTheProgramFolderOpensAllWindowsAndSavesTheOptionsAtExit()
		{
			string startup = Application.StartupPath;
			// Both files are deleted first, so the asserts at the end prove that a start with Main
			// creates them again.
			File.Delete(Path.Combine(startup, "classes.txt"));
			File.Delete(Path.Combine(startup, "xml", "Options.xml"));
			string[] open = null;
			string title = null;
			bool between = false;
			OnNextWindow(f =>
			{
				// Type names are sorted, so the order in which windows open does not matter; each
				// pane brings one ImageView, hence the two entries.
				open = Application.OpenForms.Cast<Form>().Select(x => x.GetType().Name).OrderBy(x => x).ToArray();
				title = f.Text;
				// at the first start the Exit button lies between the two panes
				Control exit = (Control) Get(f, "exitButton");
				// Holds only if the button's left edge is at or past the left panel's right edge
				// and its right edge is at or before the right panel's left edge.
				between = exit.Left >= ((Control) Get(f, "leftPanel")).Right && exit.Right <= ((Control) Get(f, "rightPanel")).Left;
				// Exit ends Main; Options.xml is expected to exist only after this.
				Click(f, "ExitButtonClick");
			});
			MainForm.Main(new string[0]);
			Assert.Equal(new[] { "ClassesDlg", "ImageView", "ImageView", "MainForm", "RenameDlg" }, open);
			Assert.Equal("PictureSort", title);
			Assert.True(between);
			Assert.True(File.Exists(Path.Combine(startup, "classes.txt")));
			Assert.True(File.Exists(Path.Combine(startup, "subclasses.txt")));
			Assert.True(File.Exists(Path.Combine(startup, "xml", "Options.xml")));
		}

		/// <summary>
		/// Polls every 200 ms until a MainForm is open, then runs the action once. The timer is
		/// disposed before the action runs, because the action may pump messages or close the
		/// window, and a further tick would run the action a second time.
		/// </summary>
		static void OnNextWindow(Action<MainForm> act)
		{
			var timer = new Timer { Interval = 200 };
			timer.Tick += (s, e) =>
			{
				MainForm f = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
				if (f == null) return;
				timer.Dispose();
				act(f);
			};
			timer.Start();
		}

		[Fact]
		public void PaneListsTheFilteredPicturesOfAFolderByNameAndFollowsChanges()
		{
			Picture("a.jpg", 20, 10, ImageFormat.Jpeg);
			Picture("b.png", 20, 10, ImageFormat.Png);
			File.WriteAllText(Path.Combine(Dir, "notes.txt"), "x");
			Folder("sub");
			GlobalOptions.FILEFILTER = ".jpg|.png";
			MainForm f = Start();
			// The FILEFILTER set above drops notes.txt, and the subfolder shows in the tree rather
			// than in the file list.
			ExplorerControl pane = Pane(f, 1);
			Open(pane, Dir);
			Assert.Equal(new[] { "a.jpg", "b.png" }, Listed(pane));
			TreeView tree = (TreeView) Get(pane, "tvFolders");
			Assert.Equal("sub", tree.SelectedNode.Nodes[0].Text);
			ListView list = (ListView) Get(pane, "lvFiles");
			// SubItems counts the name itself, so each file row has the name plus three more
			// columns.
			Assert.Equal(4, list.Items[0].SubItems.Count);

			Picture("c.png", 20, 10, ImageFormat.Png);
			// The pane picks up the new file from its folder watcher; this waits up to five
			// seconds for it.
			Pump(() => Listed(pane).Contains("c.png"));
			// Keeps pumping for 300 ms more so that any later change events arrive, then checks
			// that c.png is listed once and not twice.
			Pump(() => false, 300);
			Assert.Equal(new[] { "a.jpg", "b.png", "c.png" }, Listed(pane));
		}

		[Fact]
		public void ClickOnAPictureShowsItInThePanesViewer()
		{
			Picture("wide.png", 40, 20, ImageFormat.Png);
			File.WriteAllText(Path.Combine(Dir, "broken.png"), "x");
			MainForm f = Start();
			for (int n = 1; n <= 2; n++)
			{
				Open(Pane(f, n), Dir);
				Select(Pane(f, n), "wide.png");
				// The selection handler is called directly, so the picture is loaded before the
				// assert, whatever the list does with the selection change.
				Pane(f, n).lvFiles_SelectedIndexChanged(null, EventArgs.Empty);
				// Shown reads the view's private bitmap; a width of 40 shows that wide.png was
				// loaded and not some earlier picture.
				Assert.Equal(40, Shown(View(f, n)).Width);
			}
			// a picture that fails to load leaves the one before on show
			Select(Pane(f, 1), "broken.png");
			Pane(f, 1).lvFiles_SelectedIndexChanged(null, EventArgs.Empty);
			Assert.Equal(40, Shown(View(f, 1)).Width);
		}

		/// <summary>The main window with folder one (a.jpg, b.jpg) in pane 1 and folder two (c.jpg) in pane 2.</summary>
		MainForm TwoPanes(out string one, out string two)
		{
			// The files hold a single letter and are not real pictures; the letter tells a copy
			// apart from its source. The default empty FILEFILTER still lists them.
			one = Folder("one");
			two = Folder("two");
			File.WriteAllText(Path.Combine(one, "a.jpg"), "a");
			File.WriteAllText(Path.Combine(one, "b.jpg"), "b");
			File.WriteAllText(Path.Combine(two, "c.jpg"), "c");
			MainForm f = Start();
			Open(Pane(f, 1), one);
			Open(Pane(f, 2), two);
			return f;
		}

		[Fact]
		public void CopyAndMoveSendTheSelectedFilesToTheOtherPanesFolder()
		{
			string one, two;
			MainForm f = TwoPanes(out one, out two);
			((RadioButton) Get(f, "copy")).Checked = true;
			Select(Pane(f, 1), "a.jpg", "b.jpg");
			// With copy chosen, pane 1's selection goes to folder two and the source stays, which
			// the next two asserts check.
			Click(f, "LeftToRightButtonClick");
			Assert.True(File.Exists(Path.Combine(one, "a.jpg")));
			Assert.Equal("b", File.ReadAllText(Path.Combine(two, "b.jpg")));

			((RadioButton) Get(f, "move")).Checked = true;
			// Shuffle is turned on only for the move; the file must still arrive under its own
			// name, c.jpg.
			GlobalOptions.SHUFFLE = true;
			Select(Pane(f, 2), "c.jpg");
			Click(f, "RightToLeftButtonClick");
			Assert.False(File.Exists(Path.Combine(two, "c.jpg")));
			Assert.Equal("c", File.ReadAllText(Path.Combine(one, "c.jpg")));
			// Pane 1's list is refreshed after the move and now includes the moved file.
			Assert.Equal(new[] { "a.jpg", "b.jpg", "c.jpg" }, Listed(Pane(f, 1)));
		}

		[Fact]
		public void DeleteRemovesTheSelectedFilesOfEitherPane()
		{
			string one, two;
			MainForm f = TwoPanes(out one, out two);
			Select(Pane(f, 1), "a.jpg");
			Click(f, "DeleteLeftButtonClick");
			Select(Pane(f, 2), "c.jpg");
			Click(f, "DeleteRightButtonClick");
			// The check is made both on disk and in pane 1's list, so the pane drops the deleted
			// file as well.
			Assert.Equal(new[] { "b.jpg" }, Directory.GetFiles(one).Select(Path.GetFileName));
			Assert.Empty(Directory.GetFiles(two));
			Assert.Equal(new[] { "b.jpg" }, Listed(Pane(f, 1)));
		}

		[Fact]
		public void DoubleClickOnASubclassFilesTheSelectedFilesIntoItsFolder()
		{
			string one = Folder("one"), cats = Folder("cats");
			File.WriteAllText(Path.Combine(one, "tom.jpg"), "t");
			// Relative paths resolve to the program folder, because UiTest sets it as the working
			// folder. A subclass line is class|subclass|target folder.
			File.WriteAllText("classes.txt", "Animals\n");
			File.WriteAllText("subclasses.txt", "Animals|Cats|" + cats + "\n");
			MainForm f = Start();
			Open(Pane(f, 1), one);
			Select(Pane(f, 1), "tom.jpg");
			ClassesDlg classes = (ClassesDlg) Get(f, "classesDlg");
			((ComboBox) Get(classes, "classesComboBox")).SelectedItem = "Animals";
			ListBox sub = (ListBox) Get(classes, "subClassesListBox");
			Assert.Equal(new[] { "Cats" }, sub.Items.Cast<string>());
			sub.SelectedItem = "Cats";
			((RadioButton) Get(classes, "copyRadioButton")).Checked = true;
			// Copy is chosen, so the file stays in folder one and a copy lands in the subclass's
			// folder.
			Call(classes, "SubClassesListBoxDoubleClick", null, EventArgs.Empty);
			Assert.True(File.Exists(Path.Combine(one, "tom.jpg")));
			Assert.True(File.Exists(Path.Combine(cats, "tom.jpg")));
		}

		/// <summary>
		/// Sets every count and position to 1, so a test only has to switch on the operation it
		/// wants. folder tells which pane is meant: "folder1" for pane 1 and "folder2" for pane 2.
		/// </summary>
		RenameObject Rename(string folder)
		{
			RenameObject r = new RenameObject();
			r.folder = folder;
			r.replaceNumber = 1;
			r.numberIncrement = 1;
			r.numberDigits = 1;
			r.insertPosition = 1;
			return r;
		}

		[Fact]
		public void RenameOfTheSelectedFilesIsShownForConfirmationAndDoneOnOK()
		{
			File.WriteAllText(Path.Combine(Dir, "a.jpg"), "a");
			File.WriteAllText(Path.Combine(Dir, "b.jpg"), "b");
			File.WriteAllText(Path.Combine(Dir, "c.jpg"), "c");
			MainForm f = Start();
			Open(Pane(f, 2), Dir);
			Select(Pane(f, 2), "a.jpg", "b.jpg");
			RenameObject r = Rename("folder2");
			r.numberBool = true;
			r.numberStart = 5;
			r.numberDigits = 3;
			r.numberIncrement = 10;
			// With RENAMECHECK on, Rename first lists each "old --> new" pair in a RenameCheckDlg
			// and renames only on OK.
			GlobalOptions.RENAMECHECK = true;
			string[] shown = null;
			OnNextDialog(d =>
			{
				shown = ((RenameCheckDlg) d).listBox1.Items.Cast<string>().ToArray();
				Press(d, "OK");
			});
			Call(f, "Rename", r);
			Assert.Equal(2, shown.Length);
			// Numbering starts at 5, steps by 10 and pads to 3 digits: a.jpg becomes 005.jpg and
			// b.jpg becomes 015.jpg. c.jpg was not selected and keeps its name.
			Assert.EndsWith("a.jpg --> 005.jpg", shown[0]);
			Assert.Equal(new[] { "005.jpg", "015.jpg", "c.jpg" }, Directory.GetFiles(Dir).Select(Path.GetFileName).OrderBy(s => s));

			Select(Pane(f, 2), "c.jpg");
			r.numberBool = false;
			r.fileToBool = true;
			r.fileTo = "never";
			OnNextDialog(d =>
			{
				// This is queued inside the first answer, so it only looks for a window that opens
				// after Cancel and closes it.
				OnNextDialog(box => box.Close());
				Press(d, "Cancel");
			});
			Call(f, "Rename", r);
			// After Cancel nothing is renamed.
			Assert.True(File.Exists(Path.Combine(Dir, "c.jpg")));
		}

		[Fact]
		public void RenameOfAWholeFolderTakesItsSubfoldersOnlyWhenAsked()
		{
			string sub = Folder("sub");
			File.WriteAllText(Path.Combine(Dir, "x_1.jpg"), "a");
			File.WriteAllText(Path.Combine(sub, "y_1.jpg"), "b");
			MainForm f = Start();
			Open(Pane(f, 1), Dir);
			RenameObject r = Rename("folder1");
			// completeFolder renames every file of pane 1's folder with no selection needed.
			// Replacing "_1" with "-one" turns x_1.jpg into x-one.jpg.
			r.completeFolder = true;
			r.replaceBool = true;
			r.replaceSourceString = "_1";
			r.replaceTargetString = "-one";
			Call(f, "Rename", r);
			Assert.True(File.Exists(Path.Combine(Dir, "x-one.jpg")));
			// The subfolder's file is left alone until subFolder is set, and the second call below
			// then renames it too.
			Assert.True(File.Exists(Path.Combine(sub, "y_1.jpg")));
			r.subFolder = true;
			Call(f, "Rename", r);
			Assert.True(File.Exists(Path.Combine(sub, "y-one.jpg")));
		}

		[Fact]
		public void ThumbnailsAreMadeForTheSelectedFilesOfFolderOneAndTwo()
		{
			string one = Folder("one"), two = Folder("two");
			Picture("one/a.jpg", 200, 100, ImageFormat.Jpeg);
			Picture("two/b.png", 100, 200, ImageFormat.Png);
			MainForm f = Start();
			Open(Pane(f, 1), one);
			Open(Pane(f, 2), two);
			Select(Pane(f, 1), "a.jpg");
			Select(Pane(f, 2), "b.png");
			// Thumbnails take THUMBPRAEFIX "tn_" and are written into the picture's own folder.
			Click(f, "OnClickThumbLeftMenuItem");
			Click(f, "OnClickThumbRightMenuItem");
			using (var a = System.Drawing.Image.FromFile(Path.Combine(one, "tn_a.jpg")))
			using (var b = System.Drawing.Image.FromFile(Path.Combine(two, "tn_b.png")))
			{
				// The aspect ratio is kept inside the 64 by 64 box: 200×100 gives 64×32 and
				// 100×200 gives 32×64. A JPEG thumbnail stays JPEG.
				Assert.Equal(new System.Drawing.Size(64, 32), a.Size);
				Assert.Equal(ImageFormat.Jpeg.Guid, a.RawFormat.Guid);
				Assert.Equal(new System.Drawing.Size(32, 64), b.Size);
			}
		}

		[Fact]
		public void ViewsMenuHidesAndShowsEachWindow()
		{
			MainForm f = Start();
			Click(f, "LeftMenuItemClick");
			// Hiding a view disposes its window; View reads the pane's field again, so the second
			// click shows a new, visible window.
			Assert.True(View(f, 1).IsDisposed);
			Click(f, "LeftMenuItemClick");
			Assert.True(View(f, 1).Visible);
			Click(f, "RightMenuItemClick");
			Assert.True(View(f, 2).IsDisposed);
			Click(f, "ClassMenuItemClick");
			Assert.True(((Form) Get(f, "classesDlg")).IsDisposed);
			Click(f, "ClassMenuItemClick");
			Assert.True(((Form) Get(f, "classesDlg")).Visible);
			Click(f, "RenameMenuItemClick");
			// The rename window's menu item is a toggle whose check mark follows the window.
			Assert.False(((MenuItem) Get(f, "renameMenuItem")).Checked);
			Click(f, "RenameMenuItemClick");
			Assert.True(((Form) Get(f, "renameDlg")).Visible);
		}

		[Fact]
		public void LanguagesSwitchTheTextsOfEveryOpenWindow()
		{
			MainForm f = Start();
			// Switching language renames the texts of every open window at once: the main window,
			// both dialogs, the views and the pane columns.
			Click(f, "GermanClick");
			Assert.Equal("deutsch", GlobalOptions.LANGUAGE);
			Assert.Equal("Beenden", ((Button) Get(f, "exitButton")).Text);
			Assert.Equal("Klassen", ((Form) Get(f, "classesDlg")).Text);
			Assert.Equal("Umbenennen", ((Form) Get(f, "renameDlg")).Text);
			Assert.Equal("Bildfenster 1", View(f, 1).Text);
			Assert.Equal("Größe", ((ListView) Get(Pane(f, 2), "lvFiles")).Columns[1].Text);
			Click(f, "EnglishClick");
			Assert.Equal("Exit", ((Button) Get(f, "exitButton")).Text);
			Assert.Equal("Picture Window 2", View(f, 2).Text);
		}

		[Fact]
		public void ExitSavesTheWindowPositionsThatTheNextStartRestores()
		{
			MainForm f = Start();
			f.Left = 123;
			((Form) Get(f, "renameDlg")).Top = 321;
			int width = f.Width;
			Click(f, "ExitButtonClick");
			MainForm again = Start();
			Assert.Equal(123, again.Left);
			Assert.Equal(width, again.Width);
			Assert.Equal(321, ((Form) Get(again, "renameDlg")).Top);
			Control[] parts = ((Control) Get(Get(again, "renameDlg"), "numericUpDown1")).Controls.Cast<Control>().ToArray();
			// In the restored layout, the spin part of the numeric box stays narrower than its
			// text part. Single also requires exactly one part of each kind.
			Assert.True(parts.Single(p => !(p is TextBox)).Width < parts.Single(p => p is TextBox).Width);
		}

		[Fact]
		public void CreateFolderOpensTheFolderBrowserWithItsNewFolderButton()
		{
			MainForm f = Start();
			FolderBrowserDialog shown = null;
			OnNextDialog(d =>
			{
				// The dialog found is the form behind the common dialog; Owner gives the
				// FolderBrowserDialog itself, so its settings can be read.
				shown = (FolderBrowserDialog) Owner(d);
				d.DialogResult = DialogResult.Cancel;
			});
			Click(f, "OnClickCreateFolderMenuItem");
			Assert.Equal("Create folder", shown.Description);
			Assert.True(shown.ShowNewFolderButton);
		}

		[Fact]
		public void ImportTakesBothClassFilesFromTheChosenFolder()
		{
			File.WriteAllText(Path.Combine(Dir, "classes.txt"), "Plants\n");
			File.WriteAllText(Path.Combine(Dir, "subclasses.txt"), "Plants|Trees|/tmp\n");
			MainForm f = Start();
			OnNextDialog(d =>
			{
				((FolderBrowserDialog) Owner(d)).SelectedPath = Dir;
				d.DialogResult = DialogResult.OK;
			});
			Click(f, "ImportClick");
			// The import writes the chosen files over the program folder's files, and the classes
			// window reloads its combo box from them.
			Assert.Equal("Plants|Trees|/tmp\n", File.ReadAllText("subclasses.txt"));
			ComboBox classes = (ComboBox) Get(Get(f, "classesDlg"), "classesComboBox");
			Assert.Equal(new[] { "Plants" }, classes.Items.Cast<string>());
		}
	}
}
