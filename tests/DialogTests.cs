/*
 * Drives the dialogs through UiTest helpers, reaching controls and private handlers by name. A
 * handler queued with OnNextDialog deals with the next window opened, such as a message box,
 * during the click that opens it. Each test works on files in the current folder and on
 * GlobalOptions, then checks the written files, the options and the controls. Show runs a dia show
 * while a timer samples what the show form displays and sends keys to it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SolreVex.Tests
{
	/// <summary>The dialogs: register, classes, subclasses, filter, colours, options, dia show, help.</summary>
	public class DialogTests : UiTest
	{
		/// <summary>
		/// Reads the text of a message box opened during a click.
		/// </summary>
		static string Message(Form box)
		{
			return (string) Get(box, "msgbox_text");
		}

		[Fact]
		public void RegisterRefusesAWrongKeyAndAsksForAnEmptyField()
		{
			RegisterDlg dlg = new RegisterDlg();
			dlg.Show();
			string said = null;
			((TextBox) Get(dlg, "nameTextBox")).Text = "Alex Sample";
			// Only the name is filled, so the empty-field branch answers.
			OnNextDialog(d => { said = Message(d); d.Close(); });
			Click(dlg, "OkButtonClick");
			Assert.Equal("Please enter your name and your key.", said);
			((TextBox) Get(dlg, "keyTextBox")).Text = "0123456789ABCDEF";
			OnNextDialog(d => { said = Message(d); d.Close(); });
			Click(dlg, "OkButtonClick");
			// The wrong key leaves the dialog open and the program unregistered.
			Assert.Equal("This key is not valid.", said);
			Assert.True(dlg.Visible);
			Assert.False(GlobalOptions.REGISTERED);
		}

		/// <summary>Types a name into the NameClass dialog and presses OK.</summary>
		static void Name(string name)
		{
			// Queued before the click that opens NameClass; it fills in the name and presses OK so
			// the callback receives it.
			OnNextDialog(d =>
			{
				((TextBox) Get(d, "classNameTextBox")).Text = name;
				Press(d, "OK");
			});
		}

		[Fact]
		public void DefineClassesAddsRenamesAndDeletesAndTheClassWindowReloadsOnOK()
		{
			File.WriteAllText("classes.txt", "Animals\n");
			File.WriteAllText("subclasses.txt", "Animals|Cats|/tmp\n");
			ClassesDlg classes = new ClassesDlg();
			classes.Show();
			// Runs inside the dialog opened by DefineClassesClick; every step below happens while
			// that dialog is open.
			OnNextDialog(d =>
			{
				Name("Plants");
				Click(d, "AddButtonClick");
				((ListBox) Get(d, "classesListBox")).SelectedItem = "Animals";
				Name("Beasts");
				Click(d, "RenameButtonClick");
				((ListBox) Get(d, "classesListBox")).SelectedItem = "Plants";
				// Plants has no subclass lines, so only classes.txt loses a line.
				Click(d, "DeleteButtonClick");
				((ListBox) Get(d, "classesListBox")).SelectedItem = null;
				// With nothing selected, Delete only shows the warning box, which is closed here,
				// and no file changes.
				OnNextDialog(box => box.Close());
				Click(d, "DeleteButtonClick");
				Press(d, "OK");
			});
			// After the chain, Plants was added then deleted, and Animals was renamed to Beasts,
			// with its Cats line following.
			Click(classes, "DefineClassesClick");
			Assert.Equal(new[] { "Beasts" }, File.ReadAllLines("classes.txt"));
			Assert.Equal(new[] { "Beasts|Cats|/tmp" }, File.ReadAllLines("subclasses.txt"));
			ComboBox combo = (ComboBox) Get(classes, "classesComboBox");
			// The combo shows the reloaded list, which proves OK reached the class window's
			// handler.
			Assert.Equal(new[] { "Beasts" }, combo.Items.Cast<string>());
			combo.SelectedItem = "Beasts";
			Assert.Equal(new[] { "Cats" }, ((ListBox) Get(classes, "subClassesListBox")).Items.Cast<string>());
		}

		[Fact]
		public void DefineSubclassesAddsRenamesMovesAndDeletes()
		{
			string cats = Folder("cats"), pets = Folder("pets");
			File.WriteAllText("classes.txt", "Animals\n");
			DefineSubClassesDlg dlg = new DefineSubClassesDlg();
			dlg.Show();
			((ComboBox) Get(dlg, "classesComboBox")).SelectedItem = "Animals";
			OnNextDialog(d =>
			{
				// Adding a subclass opens a folder browser from inside the name dialog, so its
				// handler is queued there.
				OnNextDialog(folder =>
				{
					((FolderBrowserDialog) Owner(folder)).SelectedPath = cats;
					folder.DialogResult = DialogResult.OK;
				});
				((TextBox) Get(d, "classNameTextBox")).Text = "Cats";
				Press(d, "OK");
			});
			Click(dlg, "AddButtonClick");
			Assert.Equal(new[] { "Animals|Cats|" + cats }, File.ReadAllLines("subclasses.txt"));
			ListBox list = (ListBox) Get(dlg, "subClassesListBox");
			list.SelectedItem = "Cats";
			Name("Kittens");
			Click(dlg, "RenameButtonClick");
			list.SelectedItem = "Kittens";
			OnNextDialog(folder =>
			{
				((FolderBrowserDialog) Owner(folder)).SelectedPath = pets;
				folder.DialogResult = DialogResult.OK;
			});
			Click(dlg, "BrowseButtonClick");
			// Browse changes only the folder field of the selected line.
			Assert.Equal(new[] { "Animals|Kittens|" + pets }, File.ReadAllLines("subclasses.txt"));
			Click(dlg, "DeleteButtonClick");
			// Deleting the last subclass leaves an empty file and an empty list.
			Assert.Empty(File.ReadAllLines("subclasses.txt"));
			Assert.Empty(list.Items);
		}

		[Fact]
		public void FilterTakesTheChosenExtensionsIntoTheFileFilter()
		{
			DefineFileFilterDlg dlg = new DefineFileFilterDlg();
			ListBox all = (ListBox) Get(dlg, "allFilterListBox");
			all.SelectedItem = "png";
			Click(dlg, "LeftToRightButtonClick");
			all.SelectedItem = "jpg";
			Click(dlg, "LeftToRightButtonClick");
			((TextBox) Get(dlg, "newFilterTextBox")).Text = "jpeg";
			Click(dlg, "AddButtonClick");
			Click(dlg, "OkButtonClick");
			// Extensions are stored with a leading dot, joined by '|' and in alphabetical order
			// here: png was moved first, yet the result is ".jpg|.png".
			Assert.Equal(".jpg|.png", GlobalOptions.FILEFILTER);
			// The added "jpeg" joins the full list, while the selected "png" leaves it.
			Assert.Contains(".jpeg", GlobalOptions.FILEFILTERCOMPLETE.Split('|'));
			Assert.DoesNotContain(".png", GlobalOptions.FILEFILTERCOMPLETE.Split('|'));

			DefineFileFilterDlg again = new DefineFileFilterDlg();
			ListBox selected = (ListBox) Get(again, "selectFilterListBox");
			// A new dialog reloads the selection from the stored filter, without the dots.
			Assert.Equal(new[] { "jpg", "png" }, selected.Items.Cast<string>());
			selected.SelectedItem = "jpg";
			Click(again, "RightToLeftButtonClick");
			Click(again, "OkButtonClick");
			Assert.Equal(".png", GlobalOptions.FILEFILTER);
		}

		[Fact]
		public void ColorsSetTheBackgroundBehindTheNextPicture()
		{
			GlobalOptions.BACKGROUNDCOLOR = Color.FromArgb(255, 255, 255);
			ColorOptionsDlg dlg = new ColorOptionsDlg();
			dlg.Show();
			OnNextDialog(d =>
			{
				((ColorDialog) Owner(d)).Color = Color.FromArgb(0, 128, 0);
				Press(d, "OK");
			});
			Click(dlg, "ColorButtonClick");
			// Picking in the ColorDialog only changes the button; the option is still white.
			Assert.Equal(Color.White.ToArgb(), GlobalOptions.BACKGROUNDCOLOR.ToArgb());
			Click(dlg, "OkButtonClick");
			Assert.Equal(Color.FromArgb(0, 128, 0).ToArgb(), GlobalOptions.BACKGROUNDCOLOR.ToArgb());

			Picture("a.png", 20, 10, ImageFormat.Png);
			MainForm f = Start();
			View(f, 2).ShowImage("", Path.Combine(Dir, "a.png"));
			// A picture view used after OK paints its panel in the chosen colour.
			Assert.Equal(Color.FromArgb(0, 128, 0).ToArgb(), ((Panel) Get(View(f, 2), "picturePanel")).BackColor.ToArgb());
		}

		[Fact]
		public void MoreOptionsAreTakenOnOKOnly()
		{
			OptionsDlg dlg = new OptionsDlg();
			((TextBox) Get(dlg, "savePraefixBox")).Text = "copy_";
			((NumericUpDown) Get(dlg, "otherHeight")).Value = 7;
			((RadioButton) Get(dlg, "shuffleYesRadioButton")).Checked = true;
			((NumericUpDown) Get(dlg, "shuffleCounter")).Value = 3;
			((TextBox) Get(dlg, "thumbPraefixBox")).Text = "small_";
			((NumericUpDown) Get(dlg, "thumbWidth")).Value = 150;
			((NumericUpDown) Get(dlg, "thumbHeight")).Value = 140;
			Click(dlg, "OkButtonClick");
			Assert.Equal("copy_", GlobalOptions.SAVEPRAEFIX);
			Assert.Equal(7, GlobalOptions.CORRECTHEIGHT);
			Assert.True(GlobalOptions.SHUFFLE);
			Assert.Equal(3, GlobalOptions.SHUFFLECOUNTER);
			Assert.Equal("small_", GlobalOptions.THUMBPRAEFIX);
			Assert.Equal(150, GlobalOptions.THUMBWIDTH);
			Assert.Equal(140, GlobalOptions.THUMBHEIGHT);

			OptionsDlg cancelled = new OptionsDlg();
			((TextBox) Get(cancelled, "savePraefixBox")).Text = "other_";
			Click(cancelled, "CancelButtonClick");
			// Cancel keeps the values taken by the earlier OK.
			Assert.Equal("copy_", GlobalOptions.SAVEPRAEFIX);
		}

		/// <summary>Starts the dia show of DiaShowDlg; while it runs, keys are pressed on it.</summary>
		string[] Show(string order, bool sizeable, bool subfolders, params Keys[] keys)
		{
			DiaShowDlg dlg = new DiaShowDlg();
			dlg.Show();
			((TextBox) Get(dlg, "folderTextBox")).Text = Dir;
			((CheckBox) Get(dlg, "folderCheckBox")).Checked = subfolders;
			((RadioButton) Get(dlg, order)).Checked = true;
			((RadioButton) Get(dlg, sizeable ? "windowRadioButton2" : "windowRadioButton1")).Checked = true;
			var seen = new System.Collections.Generic.List<string>();
			var shown = new System.Collections.Generic.List<Image>();
			// Each 300 ms tick samples the open DiaShow, if there is one, and sends at most one
			// key.
			var timer = new Timer { Interval = 300 };
			int pressed = 0;
			timer.Tick += (s, e) =>
			{
				DiaShow show = Application.OpenForms.OfType<DiaShow>().FirstOrDefault();
				if (show == null) return;
				Label name = (Label) Get(show, "nameLabel");
				PictureBox box = (PictureBox) Get(show, "pictureBox");
				// An entry ends, for example, in ".png (hidden) (sizeable)"; " (cropped)" is added
				// when the picture box starts above its parent's top edge.
				seen.Add(name.Text + (name.Visible ? "" : " (hidden)") + (show.FormBorderStyle == FormBorderStyle.None ? "" : " (sizeable)") + (box.Top < 0 ? " (cropped)" : ""));
				if (!shown.Contains(box.Image)) shown.Add(box.Image);
				if (pressed < keys.Length) show.OnKeyPress(show, new KeyEventArgs(keys[pressed++]));
			};
			timer.Start();
			// The ticks fire while this call runs; the collected lists are checked after it
			// returns.
			Click(dlg, "startButton_Click");
			timer.Dispose();
			// each picture is released once the next one is shown
			Assert.All(shown.Take(shown.Count - 1), i => Assert.Throws<ArgumentException>(() => i.Width));
			return seen.ToArray();
		}

		[Fact]
		public void DiaShowShowsTheFolderInOrderAndObeysItsKeys()
		{
			Folder("sub");
			Picture("c.png", 20, 10, ImageFormat.Png);
			Picture("b.png", 21, 20, ImageFormat.Png);
			Picture("sub/a.png", 20, 10, ImageFormat.Png);
			// With subfolders, b.png comes before c.png, sub/a.png is included, and nothing is
			// cropped.
			string[] seen = Show("orderRadioButton2", false, true);
			Assert.DoesNotContain(seen, s => s.EndsWith("(cropped)"));
			Assert.True(Array.FindIndex(seen, s => s.EndsWith("b.png")) < Array.FindIndex(seen, s => s.EndsWith("c.png")));
			Assert.Contains(seen, s => s.EndsWith("a.png"));
			// Without subfolders, only b.png and c.png appear.
			Assert.All(Show("orderRadioButton1", false, false), s => Assert.Matches("[bc]\\.png$", s));

			// Keys go one per tick: Space at the first, N at the second, so the third sample shows
			// the name hidden; Escape is the last key sent.
			seen = Show("orderRadioButton3", true, false, Keys.Space, Keys.N, Keys.Space, Keys.Escape);
			Assert.EndsWith(".png (sizeable)", seen[0]);
			Assert.EndsWith(".png (hidden) (sizeable)", seen[2]);
		}

		[Fact]
		public void AboutAndHelpShowTheirTexts()
		{
			AboutDlg about = new AboutDlg();
			Assert.Equal("About PictureSort", about.Text);
			Assert.Equal("Sample Software", ((LinkLabel) Get(about, "companyLinkLabel")).Text);
			MainForm f = Start();
			Click(f, "OnClickHelp2MenuItem");
			string page = ((HelpProvider) Get(f, "helpProvider1")).HelpNamespace;
			// The help page named by the help provider must exist beside the program.
			Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, page)));
		}

	}
}
