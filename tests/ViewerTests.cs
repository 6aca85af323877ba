/*
 * Shows a picture from pane 1 and works its ImageView through the menu handlers: transform, save,
 * save as, thumbnail and lossless JPEG rotation. Results are read from the view's bitmap or from
 * the files written beside the picture. Picture paints the image red with a blue top-left quarter,
 * so the pixel checks show where that corner went.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SolreVex.Tests
{
	/// <summary>The picture window, on a picture shown from a pane as the program shows it.</summary>
	public class ViewerTests : UiTest
	{
		ImageView Showing(string name, out MainForm f)
		{
			f = Start();
			Open(Pane(f, 1), Dir);
			Select(Pane(f, 1), name);
			Pane(f, 1).lvFiles_SelectedIndexChanged(null, EventArgs.Empty);
			return View(f, 1);
		}

		[Fact]
		public void TransformTurnsAndFlipsTheShownPicture()
		{
			Picture("a.jpg", 200, 100, ImageFormat.Jpeg);
			MainForm f;
			ImageView view = Showing("a.jpg", out f);
			// Choosing a rotation only sets it; the Transform item applies it. A 200×100 picture
			// becomes 100×200, with the blue quarter at the top right.
			Click(view, "Rotate90MenuItemClick");
			Click(view, "OnClickTransformMenuItem");
			Assert.Equal(new Size(100, 200), Shown(view).Size);
			Assert.True(Shown(view).GetPixel(89, 10).B > 200);
			// The flip is applied with the 90° turn still chosen, which puts the blue quarter at
			// the bottom left of a 200×100 picture.
			Click(view, "FlipXMenuItemClick");
			Click(view, "OnClickTransformMenuItem");
			Assert.Equal(new Size(200, 100), Shown(view).Size);
			Assert.True(Shown(view).GetPixel(10, 89).B > 200);
			// a flip without a turn, on the picture as the viewer has painted it
			view.Refresh();
			Click(view, "Rotate0MenuItemClick");
			Click(view, "OnClickTransformMenuItem");
			// Turning with 0° and the flip still set mirrors the picture, so the blue moves from
			// the bottom left to the bottom right.
			Assert.True(Shown(view).GetPixel(189, 89).B > 200);
		}

		[Fact]
		public void SaveWritesAPrefixedCopyBesideTheOriginalInItsFormat()
		{
			Picture("a.jpg", 200, 100, ImageFormat.Jpeg);
			MainForm f;
			ImageView view = Showing("a.jpg", out f);
			// Save adds SAVEPRAEFIX "new_" to the name and keeps the format and size.
			Click(view, "OnClickSaveMenuItem");
			using (Image saved = Image.FromFile(Path.Combine(Dir, "new_a.jpg")))
			{
				Assert.Equal(ImageFormat.Jpeg.Guid, saved.RawFormat.Guid);
				Assert.Equal(new Size(200, 100), saved.Size);
			}
		}

		[Fact]
		public void SaveAsWritesTheChosenFormatAndAnIcon()
		{
			Picture("a.png", 200, 100, ImageFormat.Png);
			MainForm f;
			ImageView view = Showing("a.png", out f);
			SaveAs(view, Path.Combine(Dir, "copy.jpg"), 1);
			using (Image saved = Image.FromFile(Path.Combine(Dir, "copy.jpg")))
				Assert.Equal(ImageFormat.Jpeg.Guid, saved.RawFormat.Guid);
			// Filter index 1 writes JPEG and index 4 writes an icon 96 pixels wide.
			SaveAs(view, Path.Combine(Dir, "copy.ico"), 4);
			using (Icon icon = new Icon(Path.Combine(Dir, "copy.ico")))
				Assert.Equal(96, icon.Width);
		}

		/// <summary>Save As with the file name and filter chosen in its dialog.</summary>
		static void SaveAs(ImageView view, string fileName, int filterIndex)
		{
			SaveFileDialog sfd = (SaveFileDialog) Get(view, "sfd");
			sfd.FileName = fileName;
			sfd.FilterIndex = filterIndex;
			// The answer is queued before the click, because Save As does not return until its
			// dialog closes.
			OnNextDialog(d => Press(d, "Save"));
			Click(view, "OnClickSaveAsMenuItem");
		}

		[Fact]
		public void SaveThumbnailWritesTheCopyAndItsThumbnail()
		{
			Picture("a.bmp", 100, 200, ImageFormat.Bmp);
			MainForm f;
			ImageView view = Showing("a.bmp", out f);
			// Writes new_a.bmp and then its thumbnail tn_new_a.bmp; 100×200 fits the 64 box as
			// 32×64.
			Click(view, "OnClickSaveThumbMenuItem");
			Assert.True(File.Exists(Path.Combine(Dir, "new_a.bmp")));
			using (Image thumb = Image.FromFile(Path.Combine(Dir, "tn_new_a.bmp")))
				Assert.Equal(new Size(32, 64), thumb.Size);
		}

		[Fact]
		public void LosslessRotationAsksFirstAndRewritesTheJpeg()
		{
			string path = Picture("a.jpg", 200, 100, ImageFormat.Jpeg);
			// The write time is set back a day, so a rewrite shows up as a recent time.
			File.SetLastWriteTime(path, DateTime.Now.AddDays(-1));
			MainForm f;
			ImageView view = Showing("a.jpg", out f);
			GlobalOptions.ROTATECHECK = true;
			OnNextDialog(d => Press(d, "OK"));
			Click(view, "Rotate90JPGMenuItemClick");
			Assert.True(File.GetLastWriteTime(path) > DateTime.Now.AddHours(-1));
			using (Image turned = Image.FromFile(path))
				Assert.Equal(ImageFormat.Jpeg.Guid, turned.RawFormat.Guid);
			// No .temp file may be left in the program folder after the rewrite.
			Assert.Empty(Directory.GetFiles(Application.StartupPath, "*.temp"));
		}
	}
}
