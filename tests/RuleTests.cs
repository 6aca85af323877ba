/*
 * Tests the rules beneath the windows. Private static methods are called by name on their type,
 * and FileExplorer, GlobalOptions, FormPosition, ImageView.ImageType, the class-definition dialogs
 * and VelvoTor are used directly. Each test starts from UiTest's empty program folder and default
 * options.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RecursiveFileExplorer;
using Xunit;

namespace SolreVex.Tests
{
	/// <summary>The rules under the windows: replace, insert and case, file lists, options, window positions, save formats, subclass lines, trial check.</summary>
	public class RuleTests : UiTest
	{
		[Fact]
		public void ReplaceTakesTheCountOrEveryOccurrenceForZero()
		{
			// A count of 1 replaces only the first "_", a count of 0 replaces all of them, and a
			// search string that is not found leaves the input as it is.
			Assert.Equal("a-b_c", Call(typeof(MainForm), "Replace", "a_b_c", "_", "-", 1));
			Assert.Equal("a-b-c", Call(typeof(MainForm), "Replace", "a_b_c", "_", "-", 0));
			Assert.Equal("abc", Call(typeof(MainForm), "Replace", "abc", "_", "-", 0));
			// An empty search string is run on a task with a five-second wait, so a loop that
			// never ends fails the test instead of hanging it; the text must come back unchanged.
			var emptySearch = System.Threading.Tasks.Task.Run(() => Call(typeof(MainForm), "Replace", "abc", "", "-", 0));
			Assert.True(emptySearch.Wait(5000));
			Assert.Equal("abc", emptySearch.Result);
		}

		/// <summary>Renames one file of folder 1 with the given settings and gives the new name.</summary>
		string Renamed(MainForm f, string name, Action<RenameObject> set)
		{
			File.WriteAllText(Path.Combine(Dir, name), "x");
			Open(Pane(f, 1), Dir);
			Select(Pane(f, 1), name);
			RenameObject r = new RenameObject();
			r.folder = "folder1";
			set(r);
			Call(f, "Rename", r);
			// Single requires that exactly one file is left. That file is deleted so the next call
			// starts from an empty folder.
			string result = Directory.GetFiles(Dir).Select(Path.GetFileName).Single();
			File.Delete(Path.Combine(Dir, result));
			return result;
		}

		[Fact]
		public void RenameInsertsAtThePositionAndChangesTheCase()
		{
			MainForm f = Start();
			// insertPosition counts from 1: position 2 goes after the first letter, 1 goes at the
			// front, and 9 goes past the three-letter name, which places the text at the end of
			// the name, before the extension.
			Assert.Equal("aXYbc.jpg", Renamed(f, "abc.jpg", r => { r.insertBool = true; r.insertString = "XY"; r.insertPosition = 2; }));
			Assert.Equal("XYabc.jpg", Renamed(f, "abc.jpg", r => { r.insertBool = true; r.insertString = "XY"; r.insertPosition = 1; }));
			Assert.Equal("abcXY.jpg", Renamed(f, "abc.jpg", r => { r.insertBool = true; r.insertString = "XY"; r.insertPosition = 9; }));
			// The case change covers the extension too: lowercase turns .JPG into .jpg, and Title
			// Case gives .Jpg.
			Assert.Equal("mixed.jpg", Renamed(f, "MiXed.JPG", r => { r.upperlowerBool = true; r.upperlower = "lowercase"; }));
			Assert.Equal("MIXED.JPG", Renamed(f, "MiXed.jpg", r => { r.upperlowerBool = true; r.upperlower = "UPPERCASE"; }));
			Assert.Equal("Hello World.Jpg", Renamed(f, "hello world.jpg", r => { r.upperlowerBool = true; r.upperlower = "Title Case"; }));
			Click(f, "GermanClick");
			// After the switch to German the case option is matched by its German text, and
			// GROSSBUCHSTABEN gives all capitals.
			Assert.Equal("ABC.JPG", Renamed(f, "abc.jpg", r => { r.upperlowerBool = true; r.upperlower = "GROSSBUCHSTABEN"; }));
		}

		[Fact]
		public void FileExplorerRecursesOnlyWhenAskedAndMatchesExtensionsExactly()
		{
			string sub = Folder("sub");
			File.WriteAllText(Path.Combine(Dir, "a.jpg"), "");
			File.WriteAllText(Path.Combine(Dir, "b.JPG"), "");
			File.WriteAllText(Path.Combine(Dir, "c.png"), "");
			File.WriteAllText(Path.Combine(sub, "d.jpg"), "");
			ArrayList jpg = new ArrayList { ".jpg" };
			Func<FileExplorer, string[]> names = fe => fe.FileList.Cast<FileData>().Select(d => d.Name).OrderBy(n => n).ToArray();
			// b.JPG is not listed under ".jpg", so extensions match with case taken into account,
			// and without recursion sub/d.jpg stays out.
			Assert.Equal(new[] { "a.jpg" }, names(new FileExplorer(Dir, jpg, false)));
			FileExplorer recursive = new FileExplorer(Dir, jpg, true);
			Assert.Equal(new[] { "a.jpg", "d.jpg" }, names(recursive));
			// Calling getFiles again and storing the result gives the same two files and no
			// repeats.
			recursive.FileList = recursive.getFiles();
			Assert.Equal(new[] { "a.jpg", "d.jpg" }, names(recursive));
			// An empty extension list lists every file, whatever its type.
			Assert.Equal(new[] { "a.jpg", "b.JPG", "c.png", "d.jpg" }, names(new FileExplorer(Dir, new ArrayList(), true)));
			// For a FileData, Path is the file's folder and not the full file name.
			Assert.Equal(sub, new FileExplorer(sub, jpg).FileList.Cast<FileData>().Single().Path);
			// Assert.Throws requires the base Exception type exactly.
			Assert.Throws<Exception>(() => new FileExplorer(Path.Combine(Dir, "missing")));
		}

		[Fact]
		public void OptionsAreSavedAndLoadedWithAllTenKeys()
		{
			GlobalOptions.LANGUAGE = "deutsch";
			GlobalOptions.BACKGROUNDCOLOR = Color.FromArgb(10, 20, 30);
			GlobalOptions.FILEFILTER = ".png";
			GlobalOptions.FILEFILTERCOMPLETE = ".png|.gif";
			GlobalOptions.CORRECTHEIGHT = 5;
			GlobalOptions.SAVEPRAEFIX = "s_";
			GlobalOptions.SHUFFLE = true;
			GlobalOptions.SHUFFLECOUNTER = 4;
			GlobalOptions.THUMBPRAEFIX = "t_";
			GlobalOptions.THUMBWIDTH = 33;
			GlobalOptions.THUMBHEIGHT = 44;
			new GlobalOptions().SaveOptionsToXML();
			// The colour is written as "R,G,B" inside a Value element.
			Assert.Contains("<Value>10,20,30</Value>", File.ReadAllText(Path.Combine(Application.StartupPath, "xml", "Options.xml")));

			GlobalOptions.LANGUAGE = "english";
			GlobalOptions.BACKGROUNDCOLOR = Color.White;
			GlobalOptions.FILEFILTER = GlobalOptions.FILEFILTERCOMPLETE = GlobalOptions.SAVEPRAEFIX = GlobalOptions.THUMBPRAEFIX = "";
			GlobalOptions.CORRECTHEIGHT = GlobalOptions.SHUFFLECOUNTER = GlobalOptions.THUMBWIDTH = GlobalOptions.THUMBHEIGHT = 0;
			GlobalOptions.SHUFFLE = false;
			// Every field is reset before loading, so each value asserted below comes from the
			// file.
			new GlobalOptions().GetOptionsFromXML();
			Assert.Equal("deutsch", GlobalOptions.LANGUAGE);
			Assert.Equal(Color.FromArgb(10, 20, 30), GlobalOptions.BACKGROUNDCOLOR);
			Assert.Equal(".png", GlobalOptions.FILEFILTER);
			Assert.Equal(".png|.gif", GlobalOptions.FILEFILTERCOMPLETE);
			Assert.Equal(5, GlobalOptions.CORRECTHEIGHT);
			Assert.Equal("s_", GlobalOptions.SAVEPRAEFIX);
			Assert.True(GlobalOptions.SHUFFLE);
			Assert.Equal(4, GlobalOptions.SHUFFLECOUNTER);
			Assert.Equal("t_", GlobalOptions.THUMBPRAEFIX);
			Assert.Equal(33, GlobalOptions.THUMBWIDTH);
			Assert.Equal(44, GlobalOptions.THUMBHEIGHT);
			// Both checks were false when the options were saved, and loading turns them on.
			Assert.True(GlobalOptions.RENAMECHECK && GlobalOptions.ROTATECHECK);
		}

		[Fact]
		public void FormPositionRestoresNestedControlsAndFixesTheViewerHeight()
		{
			Func<Form> make = () =>
			{
				Form form = new Form { Name = "ImageView1" };
				Panel panel = new Panel { Name = "panel" };
				panel.Controls.Add(new Label { Name = "label" });
				form.Controls.Add(panel);
				return form;
			};
			GlobalOptions.CORRECTHEIGHT = 20;
			Form saved = make();
			saved.Height = 300;
			saved.Controls[0].Controls[0].Left = 17;
			saved.Controls[0].Controls[0].Text = "kept";
			new FormPosition(saved).SaveDesignToXML();
			Form restored = make();
			new FormPosition(restored).GetDesignFromXML();
			// For this form, named ImageView1, the restored height is the saved 300 minus
			// CORRECTHEIGHT 20, which gives 280.
			Assert.Equal(280, restored.Height);
			// The label inside the panel gets back its Left and its Text, so nested controls are
			// restored as well.
			Assert.Equal(17, restored.Controls[0].Controls[0].Left);
			Assert.Equal("kept", restored.Controls[0].Controls[0].Text);
		}

		[Fact]
		public void SaveAsFormatIndexIsClampedToTheFourFormats()
		{
			// An index below the range gives JPEG, and one above it gives Icon.
			Assert.Equal(ImageFormat.Jpeg, ImageView.ImageType.SetImageType(-1).format);
			Assert.Equal(ImageFormat.Png, ImageView.ImageType.SetImageType(2).format);
			Assert.Equal(ImageFormat.Icon, ImageView.ImageType.SetImageType(9).format);
			// The filter has eight parts, which are four description and pattern pairs.
			Assert.Equal(8, ImageView.ImageType.fmtFilter.Split('|').Length);
		}

		[Fact]
		public void SubclassLinesFollowTheirClassAndStayUnderTheirOwnClass()
		{
			File.WriteAllText("classes.txt", "A\nB\n");
			File.WriteAllText("subclasses.txt", "A|S|/a\nB|S|/b\n");
			DefineClassesDlg classes = new DefineClassesDlg();
			classes.Show();
			((ListBox) Get(classes, "classesListBox")).SelectedItem = "A";
			OnNextDialog(d => { ((TextBox) Get(d, "classNameTextBox")).Text = "C"; Press(d, "OK"); });
			Click(classes, "RenameButtonClick");
			// Renaming class A to C rewrites only A's subclass line, even though B has a subclass
			// with the same name.
			Assert.Equal(new[] { "C|S|/a", "B|S|/b" }, File.ReadAllLines("subclasses.txt"));
			OnNextDialog(d =>
			{
				((TextBox) Get(d, "classNameTextBox")).Text = "B";
				OnNextDialog(box => box.Close());
				Press(d, "OK");
			});
			// Adding a class name that already exists shows a box, which is closed here, and
			// classes.txt stays C, B.
			Click(classes, "AddButtonClick");
			Assert.Equal(new[] { "C", "B" }, File.ReadAllLines("classes.txt"));

			DefineSubClassesDlg sub = new DefineSubClassesDlg();
			sub.Show();
			((ComboBox) Get(sub, "classesComboBox")).SelectedItem = "B";
			((ListBox) Get(sub, "subClassesListBox")).SelectedItem = "S";
			Click(sub, "DeleteButtonClick");
			// Deleting S under B removes only B's line and keeps C|S|/a.
			Assert.Equal(new[] { "C|S|/a" }, File.ReadAllLines("subclasses.txt"));

			((ListBox) Get(classes, "classesListBox")).SelectedItem = "C";
			Click(classes, "DeleteButtonClick");
			Assert.Equal(new[] { "B" }, File.ReadAllLines("classes.txt"));
			// Deleting a class also deletes its subclass lines.
			Assert.Empty(File.ReadAllLines("subclasses.txt"));
		}

		[Fact]
		public void TrialCheckCountsThirtyDaysAndCatchesAClockTurnedBack()
		{
			Assert.Equal(0, VelvoTor.ReadReg());
			// CheckTrial gives 0 at 29 days, 1 at 30 days, and 2 for a start date in the future,
			// as happens when the clock is turned back.
			Assert.Equal(0, Call(typeof(VelvoTor), "CheckTrial", DateTime.Now.AddDays(-29).ToString()));
			Assert.Equal(1, Call(typeof(VelvoTor), "CheckTrial", DateTime.Now.AddDays(-30).ToString()));
			Assert.Equal(2, Call(typeof(VelvoTor), "CheckTrial", DateTime.Now.AddDays(1).ToString()));
			// IsKeyOK rejects the key, name and code given here, and REGISTERED stays false.
			Assert.False(VelvoTor.IsKeyOK("0123456789ABCDEF", "Alex Sample", "SVX2"));
			Assert.False(GlobalOptions.REGISTERED);
		}
	}
}
