using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolreVex.Tests
{
	/// <summary>
	/// Base of the tests: the program's folder as Main sets it up (its working folder, xml/ and the
	/// class files), the default options, and a folder of the test's own for its files.
	/// </summary>
	public abstract class UiTest : IDisposable
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		protected readonly string Dir = Path.Combine(Path.GetTempPath(), "solrevex-" + Guid.NewGuid().ToString("N"));

		protected UiTest()
		{
			Environment.CurrentDirectory = Application.StartupPath;
			// a fresh program folder: no window positions or options of other tests
			foreach (string saved in Directory.GetFiles(Directory.CreateDirectory(Path.Combine(Application.StartupPath, "xml")).FullName, "*.xml"))
				File.Delete(saved);
			File.WriteAllText("classes.txt", "");
			File.WriteAllText("subclasses.txt", "");
			Directory.CreateDirectory(Dir);
			// a message box or dialog that no test answers fails the test instead of waiting for ever
			guard.Tick += (s, e) =>
			{
				Form stuck = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
				if (stuck != null && stuck == seen) { unanswered = stuck.Text; stuck.Close(); }
				seen = stuck;
			};
			guard.Start();
			GlobalOptions.LANGUAGE = "english";
			GlobalOptions.FILEFILTER = "";
			GlobalOptions.FILEFILTERCOMPLETE = ".bmp|.emf|.exif|.mnewbmp|.ico|.jpg|.gif|.tif|.tiff|.png|.wmf";
			GlobalOptions.CORRECTHEIGHT = 20;
			GlobalOptions.SHUFFLECOUNTER = 9;
			GlobalOptions.RENAMECHECK = false;
			GlobalOptions.ROTATECHECK = false;
			GlobalOptions.SHUFFLE = false;
			GlobalOptions.SAVEPRAEFIX = "new_";
			GlobalOptions.THUMBPRAEFIX = "tn_";
			GlobalOptions.THUMBWIDTH = 64;
			GlobalOptions.THUMBHEIGHT = 64;
		}

		static readonly List<System.Windows.Forms.Timer> answers = new List<System.Windows.Forms.Timer>();

		readonly System.Windows.Forms.Timer guard = new System.Windows.Forms.Timer { Interval = 10000 };
		Form seen;
		string unanswered;

		public void Dispose()
		{
			guard.Dispose();
			foreach (var timer in answers)
				timer.Dispose();
			answers.Clear();
			// the panes stop watching, and take the changes already reported, before their folders go
			foreach (MainForm f in started)
				for (int n = 1; n <= 2; n++)
					((FileSystemWatcher) Get(Pane(f, n), "watcher")).Dispose();
			started.Clear();
			Pump(() => false, 300);
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
				f.Dispose();
			Directory.Delete(Dir, true);
			Assert.Null(unanswered);
		}

		internal static object Get(object o, string field)
		{
			return o.GetType().GetField(field, All).GetValue(o);
		}

		/// <summary>Calls a method of an object, or of a type (static), by name.</summary>
		internal static object Call(object o, string method, params object[] args)
		{
			Type t = o as Type ?? o.GetType();
			MethodInfo m = t.GetMethods(All).First(x => x.Name == method && x.GetParameters().Length == args.Length);
			try { return m.Invoke(o is Type ? null : o, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		/// <summary>Runs a click handler the way its control does.</summary>
		internal static object Click(object o, string handler)
		{
			return Call(o, handler, o, EventArgs.Empty);
		}

		/// <summary>
		/// Answers the next modal dialog (a form, or the form of a common dialog); again after two
		/// seconds if it is still open, as an answer given while it was still coming up is lost.
		/// </summary>
		internal static void OnNextDialog(Action<Form> answer)
		{
			Form[] before = Application.OpenForms.Cast<Form>().ToArray();
			Form dialog = null;
			int ticks = 0;
			var timer = new System.Windows.Forms.Timer { Interval = 200 };
			answers.Add(timer);
			timer.Tick += (s, e) =>
			{
				if (dialog != null && (dialog.IsDisposed || !dialog.Visible))
					timer.Dispose();
				else if (dialog == null || ++ticks % 10 == 0)
				{
					dialog = dialog ?? Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !before.Contains(f));
					if (dialog == null) return;
					timer.Stop();
					answer(dialog);
					timer.Start();
				}
			};
			timer.Start();
		}

		/// <summary>The common dialog (SaveFileDialog, FolderBrowserDialog) behind a dialog form.</summary>
		internal static object Owner(Form dialogForm)
		{
			return Get(dialogForm, "owner");
		}

		internal static void Press(Control c, string text)
		{
			Button b = Controls(c).OfType<Button>().First(x => x.Text == text);
			b.PerformClick();
		}

		internal static IEnumerable Controls(Control c)
		{
			foreach (Control x in c.Controls)
			{
				yield return x;
				foreach (object y in Controls(x)) yield return y;
			}
		}

		/// <summary>Lets the window's messages run (watcher events, timers) for a while or until done.</summary>
		internal static void Pump(Func<bool> done, int ms = 5000)
		{
			for (int i = 0; i < ms / 50 && !done(); i++)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
		}

		protected string Picture(string name, int width, int height, ImageFormat format)
		{
			string path = Path.Combine(Dir, name);
			using (var b = new Bitmap(width, height))
			{
				using (Graphics g = Graphics.FromImage(b))
				{
					g.Clear(Color.Red);
					g.FillRectangle(Brushes.Blue, 0, 0, width / 2, height / 2);
				}
				b.Save(path, format);
			}
			return path;
		}

		protected string Folder(string name)
		{
			return Directory.CreateDirectory(Path.Combine(Dir, name)).FullName;
		}

		// ---- the main window and its panes ----

		/// <summary>The main window as Main starts it.</summary>
		static readonly List<MainForm> started = new List<MainForm>();

		internal static MainForm Start()
		{
			MainForm f = new MainForm();
			started.Add(f);
			f.Show();
			return f;
		}

		internal static ExplorerControl Pane(MainForm f, int n)
		{
			return (ExplorerControl) Get(f, n == 1 ? "leftExplorerControl" : "rightExplorerControl");
		}

		/// <summary>Selects a folder in a pane's tree, as a click on its node does.</summary>
		internal static void Open(ExplorerControl pane, string dir)
		{
			TreeView tree = (TreeView) Get(pane, "tvFolders");
			TreeNode node = new TreeNode(Path.GetFileName(dir));
			node.Tag = dir;
			tree.Nodes.Add(node);
			tree.SelectedNode = node;
		}

		internal static string[] Listed(ExplorerControl pane)
		{
			return ((ListView) Get(pane, "lvFiles")).Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(s => s).ToArray();
		}

		/// <summary>Selects files in a pane's list; the last one gets the focus.</summary>
		internal static void Select(ExplorerControl pane, params string[] names)
		{
			ListView list = (ListView) Get(pane, "lvFiles");
			foreach (ListViewItem item in list.Items)
			{
				item.Selected = names.Contains(item.Text);
				if (names.Length > 0 && item.Text == names[names.Length - 1]) list.FocusedItem = item;
			}
		}

		internal static ImageView View(MainForm f, int n)
		{
			return Pane(f, n).view;
		}

		internal static Bitmap Shown(ImageView view)
		{
			return (Bitmap) Get(view, "bitmap");
		}
	}
}
