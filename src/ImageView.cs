using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;
using System.Resources;

namespace SolreVex
{
	internal partial class ImageView : System.Windows.Forms.Form
	{
		internal partial struct ImageType
		{
			/// <summary>
			/// Shared by every view. It is filled by InitFormats on first use, and fmtFilter must
			/// be built before any save dialog reads it.
			/// </summary>
			static private ImageType[] fmt;
			static private int fmtIndex;

			static internal string fmtFilter;

			internal System.Drawing.Imaging.ImageFormat format;
			internal string extension;
			internal string filter;

			internal ImageType(System.Drawing.Imaging.ImageFormat fmt, string ext, string description)
			{
				format = fmt;
				extension = ext;
				filter = description + " (*." + extension + ")|*." + extension;
			}

			/// <summary>
			/// Maps a zero-based filter position to a format. Out-of-range values are clamped to
			/// the first or last entry rather than rejected. With four formats, -1 gives index 0
			/// and 9 gives index 3.
			/// </summary>
			internal static ImageType SetImageType(int i)
			{
				// Builds the table lazily, so a call made before the constructor has run still
				// works.
				if (fmt == null) InitFormats();

				if (i < 0) i = 0;
				if (i >= fmt.Length) i = fmt.Length - 1;

				// The chosen index is remembered for the whole type, not for each view.
				fmtIndex = i;
				return fmt[fmtIndex];
			}

		}

		internal delegate void StopWatchDirDelegate();
		private	 StopWatchDirDelegate stopWatchDirHandler;
		internal event StopWatchDirDelegate StopWatchDirectory
		{
			add
			{
				lock (this)
				{
					stopWatchDirHandler += value;
				}
			}
			remove
			{
				lock (this)
				{
					stopWatchDirHandler -= value;
				}
			}

		}

		internal delegate void StartWatchDirDelegate();
		private StartWatchDirDelegate startWatchDirHandler;
		internal event StartWatchDirDelegate StartWatchDirectory
		{
			add
			{
				lock (this)
				{
					startWatchDirHandler += value;
				}
			}
			remove
			{
				lock (this)
				{
					startWatchDirHandler -= value;
				}
			}

		}

		private MenuItem rotateMenuItem;
		private MenuItem flipYMenuItem;
		private MenuItem fileMenuItem;
		private MenuItem flipXMenuItem;
		private MenuItem rotate0MenuItem;
		private MenuItem rotate90JPGMenuItem;
		private MenuItem rotate270MenuItem;
		private MainMenu mainMenu;
		private PictureBox pictureBox;
		private MenuItem flipNoMenuItem;
		private MenuItem rotate180MenuItem;
		private MenuItem flipMenuItem;
		private MenuItem transformMenuItem;
		private Panel picturePanel;
		private MenuItem saveMenuItem;
		private SaveFileDialog sfd;
		private MenuItem rotate90MenuItem;
		private MenuItem saveThumbMenuItem;
		private MenuItem saveAsMenuItem;
		private Lang.Language lang;
		private string rotateAngle="0";
		private string flipAxis="None";
		private FormPosition posForm;
		private bool aspect=false;
		private const int ICON_W = 96;
		private const int ICON_H = 96;
		private string viewNumber;

		private MenuItem flipXYMenuItem;
		private string saveFileName;
		private RotateCheckDlg rotateCheckDlg;

        internal ImageView(string number)
		{
			InitializeComponent();
			viewNumber = number;
			Name += viewNumber;
			Text += viewNumber;
			this.Closing += new CancelEventHandler(OnClosing);
			posForm = new FormPosition(this);
			posForm.GetDesignFromXML();

			bitmap = null;
			// This must run before InitSFD, because the dialog copies fmtFilter into its Filter at
			// creation.
			ImageType.InitFormats();
			sfd = InitSFD(null);
			UpdateUI();
		}

		internal void PositionImage(int x, int y)
		{
			Left = x;
			Top = y;
			posForm.GetDesignFromXML();
		}

        internal void PositionImage2(int x, int y, int width, int height)
		{
			Left = x;
			Top = y;
			Height = height;
			Width = width;
		}

		private void ClearImage()
		{
			pictureBox.Image = null;
		}

		private Bitmap bitmap;
		private int width0, height0;

		internal void ShowImage(string title, string fileName)
		{
			try
			{
				string extension;

				// The extension is the text after the last dot. A name with no dot, or one ending
				// in a dot, gives an empty extension and is loaded as an ordinary bitmap.
				int pPoint = fileName.LastIndexOf(".") + 1;
				extension = ((pPoint > 0) && (pPoint < fileName.Length)) ? fileName.Substring(pPoint) : "";

				Bitmap previous = bitmap;
                // Icon files go through Icon so that an icon image can be turned into a bitmap.
                if (extension.ToLower().Equals("ico"))
				{
					Icon icon = new Icon(fileName);
					bitmap = icon.ToBitmap();
					icon.Dispose();
				}
				else
				{
					using (Stream myStream = File.OpenRead(fileName))
					{
						// The view works on its own 32-bit copy of the picture.
						Bitmap loaded = new Bitmap(myStream);
						bitmap = new Bitmap(loaded);
						loaded.Dispose();
					}
				}
				// The previous bitmap is released, and Save takes the new name, only once the new
				// picture has loaded.
				if (previous != null) previous.Dispose();
				saveFileName = fileName;

				// Any failure to open or decode the file is swallowed, and the previous bitmap
				// stays on screen.
				AdjustImage();
			}
			catch
			{
			}
			// The title is updated even when loading failed.
			Text = title + ": " + fileName;
		}

		/// <summary>
		/// Scales the picture box to fit inside the panel, keeping the image's aspect ratio, and
		/// centres it. The image is never scaled up.
		/// </summary>
		private void AdjustImage()
		{
			if (bitmap == null) return;

			picturePanel.BackColor = GlobalOptions.BACKGROUNDCOLOR;
			pictureBox.Image = bitmap;
			float pctPanel, pctImage;

			// Width-to-height ratios decide which side limits the fit.
			pctPanel = (float)picturePanel.Width / picturePanel.Height;
			pctImage = (float)pictureBox.Image.Width / pictureBox.Image.Height;
			if (picturePanel.Width >= pictureBox.Image.Width && picturePanel.Height >= pictureBox.Image.Height)
			{
				pictureBox.Width = pictureBox.Image.Width;
				pictureBox.Height = pictureBox.Image.Height;
			}
			else if (picturePanel.Width > pictureBox.Image.Width && picturePanel.Height < pictureBox.Image.Height)
			{
				pictureBox.Height = picturePanel.Height;
				pictureBox.Width = (int)(picturePanel.Height * pctImage);
			}
			else if (picturePanel.Width < pictureBox.Image.Width && picturePanel.Height > pictureBox.Image.Height)
			{
				pictureBox.Width = picturePanel.Width;
				pictureBox.Height = (int)(picturePanel.Width / pctImage);
			}
			else if (picturePanel.Width < pictureBox.Image.Width && picturePanel.Height < pictureBox.Image.Height)
			{
				if (picturePanel.Width >= picturePanel.Height)
				{
					if (pictureBox.Image.Width >= pictureBox.Image.Height && pctImage >= pctPanel)
					{
						pictureBox.Width = picturePanel.Width;
						pictureBox.Height = (int)(picturePanel.Width / pctImage);	/* img w / img h */
					}
					else
					{
						pictureBox.Height = picturePanel.Height;
						pictureBox.Width = (int)(picturePanel.Height * pctImage);
					}
				}
				else
				{
					if (pictureBox.Image.Width < pictureBox.Image.Height && pctImage < pctPanel)
					{
						pictureBox.Height = picturePanel.Height;
						pictureBox.Width = (int)(picturePanel.Height * pctImage);	/* img w / img h */

					}
					else
					{
						pictureBox.Width = picturePanel.Width;
						pictureBox.Height = (int)(picturePanel.Width / pctImage);
					}
				}
			}

			// Centres the box. In the example above, the top is (300-200)/2 = 50 and the left is
			// 0.
			pictureBox.Top = (picturePanel.Height - pictureBox.Height) / 2;
			pictureBox.Left = (picturePanel.Width - pictureBox.Width) / 2;
		}

		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(ImageView));
			flipXYMenuItem = new MenuItem();
			saveAsMenuItem = new MenuItem();
			saveThumbMenuItem = new MenuItem();
			rotate90MenuItem = new MenuItem();
			sfd = new SaveFileDialog();
			saveMenuItem = new MenuItem();
			picturePanel = new Panel();
			pictureBox = new PictureBox();
			transformMenuItem = new MenuItem();
			flipMenuItem = new MenuItem();
			flipNoMenuItem = new MenuItem();
			flipXMenuItem = new MenuItem();
			flipYMenuItem = new MenuItem();
			rotate180MenuItem = new MenuItem();
			mainMenu = new MainMenu();
			fileMenuItem = new MenuItem();
			rotateMenuItem = new MenuItem();
			rotate0MenuItem = new MenuItem();
			rotate270MenuItem = new MenuItem();
			rotate90JPGMenuItem = new MenuItem();
			picturePanel.SuspendLayout();
			SuspendLayout();
			//
			// flipXYMenuItem
			//
			flipXYMenuItem.Index = 3;
			flipXYMenuItem.Shortcut = Shortcut.ShiftF8;
			flipXYMenuItem.Text = "Flip X- and Y-axis";
			flipXYMenuItem.Click += new EventHandler(this.FlipXYMenuItemClick);
			//
			// saveAsMenuItem
			//
			saveAsMenuItem.Index = 1;
			saveAsMenuItem.Shortcut = Shortcut.CtrlShiftS;
			saveAsMenuItem.Text = "Save As ...";
			saveAsMenuItem.Click += new EventHandler(this.OnClickSaveAsMenuItem);
			//
			// saveThumbMenuItem
			//
			saveThumbMenuItem.Index = 2;
			saveThumbMenuItem.Shortcut = Shortcut.CtrlShiftT;
			saveThumbMenuItem.Text = "Save thumbnail";
			saveThumbMenuItem.Click += new EventHandler(this.OnClickSaveThumbMenuItem);
			//
			// rotate90MenuItem
			//
			rotate90MenuItem.Index = 1;
			rotate90MenuItem.Shortcut = Shortcut.ShiftF2;
			rotate90MenuItem.Text = "Rotate 90 deg";
			rotate90MenuItem.Click += new EventHandler(this.Rotate90MenuItemClick);
			//
			// saveMenuItem
			//
			saveMenuItem.Index = 0;
			saveMenuItem.Shortcut = Shortcut.CtrlS;
			saveMenuItem.Text = "Save";
			saveMenuItem.Click += new System.EventHandler(this.OnClickSaveMenuItem);
			//
			// picturePanel
			//
			picturePanel.BorderStyle = BorderStyle.Fixed3D;
			picturePanel.Controls.Add(this.pictureBox);
			picturePanel.Dock = DockStyle.Fill;
			picturePanel.Location = new System.Drawing.Point(0, 0);
			picturePanel.Name = "picturePanel";
			picturePanel.Size = new System.Drawing.Size(200, 113);
			picturePanel.TabIndex = 8;
			//
			// pictureBox
			//
			pictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			pictureBox.Location = new System.Drawing.Point(0, 0);
			pictureBox.Name = "pictureBox";
			pictureBox.Size = new System.Drawing.Size(388, 281);
			pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			pictureBox.TabIndex = 2;
			pictureBox.TabStop = false;
			//
			// transformMenuItem
			//
			transformMenuItem.Index = 3;
			transformMenuItem.Shortcut = Shortcut.CtrlT;
			transformMenuItem.Text = "Transform";
			transformMenuItem.Click += new EventHandler(this.OnClickTransformMenuItem);
			//
			// flipMenuItem
			//
			flipMenuItem.Index = 2;
			flipMenuItem.MenuItems.AddRange(new MenuItem[] {
															   flipNoMenuItem,
															   flipXMenuItem,
															   flipYMenuItem,
															   flipXYMenuItem});
			flipMenuItem.Text = "Flip";
			//
			// flipNoMenuItem
			//
			flipNoMenuItem.Checked = true;
			flipNoMenuItem.Index = 0;
			flipNoMenuItem.Shortcut = Shortcut.ShiftF5;
			flipNoMenuItem.Text = "Flip None";
			flipNoMenuItem.Click += new EventHandler(this.FlipNoMenuItemClick);
			//
			// flipXMenuItem
			//
			flipXMenuItem.Index = 1;
			flipXMenuItem.Shortcut = Shortcut.ShiftF6;
			flipXMenuItem.Text = "Flip X-Axis";
			flipXMenuItem.Click += new EventHandler(this.FlipXMenuItemClick);
			//
			// flipYMenuItem
			//
			flipYMenuItem.Index = 2;
			flipYMenuItem.Shortcut = Shortcut.ShiftF7;
			flipYMenuItem.Text = "Flip Y-Axis";
			flipYMenuItem.Click += new EventHandler(this.FlipYMenuItemClick);
			//
			// rotate180MenuItem
			//
			rotate180MenuItem.Index = 2;
			rotate180MenuItem.Shortcut = Shortcut.ShiftF3;
			rotate180MenuItem.Text = "Rotate 180 deg";
			rotate180MenuItem.Click += new EventHandler(this.Rotate180MenuItemClick);
			//
			// mainMenu
			//
			mainMenu.MenuItems.AddRange(new MenuItem[] {
														   fileMenuItem,
														   rotateMenuItem,
														   flipMenuItem,
														   transformMenuItem});
			//
			// fileMenuItem
			//
			fileMenuItem.Index = 0;
			fileMenuItem.MenuItems.AddRange(new MenuItem[] {
															   saveMenuItem,
															   saveAsMenuItem,
															   saveThumbMenuItem});
			fileMenuItem.Text = "File";
			//
			// rotateMenuItem
			//
			rotateMenuItem.Index = 1;
			rotateMenuItem.MenuItems.AddRange(new MenuItem[] {
																 rotate0MenuItem,
																 rotate90MenuItem,
																 rotate180MenuItem,
																 rotate270MenuItem,
																 rotate90JPGMenuItem});
			rotateMenuItem.Text = "Rotate";
			//
			// rotate0MenuItem
			//
			rotate0MenuItem.Checked = true;
			rotate0MenuItem.Index = 0;
			rotate0MenuItem.Shortcut = Shortcut.ShiftF1;
			rotate0MenuItem.Text = "Rotate 0 deg";
			rotate0MenuItem.Click += new System.EventHandler(this.Rotate0MenuItemClick);
			//
			// rotate270MenuItem
			//
			rotate270MenuItem.Index = 3;
			rotate270MenuItem.Shortcut = Shortcut.ShiftF4;
			rotate270MenuItem.Text = "Rotate 270 deg";
			rotate270MenuItem.Click += new System.EventHandler(this.Rotate270MenuItemClick);
			//
			// rotate90JPGMenuItem
			//
			rotate90JPGMenuItem.Index = 4;
			rotate90JPGMenuItem.Shortcut = Shortcut.ShiftF12;
			rotate90JPGMenuItem.Text = "Rotate 90 deg JPG lossless";
			rotate90JPGMenuItem.Click += new EventHandler(this.Rotate90JPGMenuItemClick);
			//
			// ImageView
			//
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			BackColor = System.Drawing.SystemColors.Control;
			ClientSize = new System.Drawing.Size(200, 113);
			this.Controls.Add(this.picturePanel);
			Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			Menu = mainMenu;
			Name = "ImageView";
			StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			Text = "ImageViewer";
			Resize += new System.EventHandler(this.OnResize);
			picturePanel.ResumeLayout(false);
			ResumeLayout(false);

		}

		/// <summary>
		/// Makes a 96x96 icon. Without preserve the image is stretched to fit. With preserve, the
		/// short side is scaled to 96 and the long side is cropped around the centre.
		/// </summary>
		private Icon BitmapToIcon(Bitmap originalBitmap, bool preserve)
		{
			Bitmap iBmp;
			if (!preserve)
			{
				iBmp = new Bitmap(originalBitmap, ICON_W, ICON_H);
			}
			else
			{
				Rectangle shift = new Rectangle(0, 0, ICON_W, ICON_H);
				if (originalBitmap.Width >= originalBitmap.Height)
				{
					// Example: a 200x100 bitmap becomes 192x96, so the crop starts at X =
					// (192-96)/2 = 48.
					iBmp = new Bitmap(originalBitmap, ICON_W * originalBitmap.Width / originalBitmap.Height, ICON_H);
					shift.X = (iBmp.Width - ICON_W) / 2;
					if (shift.X < 0) shift.X = 0;
				}
				else
				{
					iBmp = new Bitmap(originalBitmap, ICON_W, ICON_H * originalBitmap.Height / originalBitmap.Width);
					shift.Y = (iBmp.Height - ICON_H) / 2;
					if (shift.Y < 0) shift.Y = 0;
				}
				// The crop copy replaces the scaled bitmap, which is disposed here; the copy is
				// disposed below.
				Bitmap scaled = iBmp;
				iBmp = iBmp.Clone(shift, iBmp.PixelFormat);
				scaled.Dispose();
			}
			// The icon is built from a GDI handle taken from the bitmap before the bitmap is
			// disposed.
			Icon iIcon = Icon.FromHandle(iBmp.GetHicon());
			iBmp.Dispose();
			return iIcon;
		}

		/// <summary>
		/// Returns an existing dialog unchanged, so the filter is set only once.
		/// </summary>
		private SaveFileDialog InitSFD(SaveFileDialog s)
		{
			if (s != null) return s;
			s = new SaveFileDialog();
			s.Title = "Save image";
			s.CheckPathExists = true;
			s.Filter = ImageType.fmtFilter;
			return s;
		}

		private void OnClickSaveMenuItem(object sender, System.EventArgs e)
		{
			SaveBitmap();
		}

		private void OnClickSaveThumbMenuItem(object sender, EventArgs e)
		{
			if (bitmap == null)
			{
				MessageBox.Show(lang["msgNoPic"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			} 
			
			// Writes the prefixed copy first, because the thumbnail is made from that saved file.
			SaveBitmap();
			//NOTE: Use the saved file
			string pfad = Path.GetDirectoryName(saveFileName);
			string renamedFileName = pfad + "\\" + GlobalOptions.SAVEPRAEFIX + VelvoTor.GetFileName(saveFileName);
			ImageFunctions.thumb(renamedFileName);
		}

		/// <summary>
		/// Writes a copy named SAVEPRAEFIX plus the original file name into the source folder. The
		/// format is chosen from the source extension.
		/// </summary>
		private void SaveBitmap()
		{
			if (bitmap == null)
			{
				MessageBox.Show(lang["msgNoPic"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}
			//Using the opened file
			string pfad = Path.GetDirectoryName(saveFileName);
			string fileNameSave = VelvoTor.GetFileName(saveFileName);
			string renamedFileName = Path.GetFullPath(pfad + "\\" + GlobalOptions.SAVEPRAEFIX + fileNameSave);
			
			bitmap.RotateFlip(RotateFlipType.Rotate180FlipNone);
			bitmap.RotateFlip(RotateFlipType.Rotate180FlipNone);
			// Folder watching is paused for the write and restarted afterwards.
			stopWatchDirHandler();//stop all

			string saveExtension = VelvoTor.GetFileExtension(saveFileName).ToLower();
			// An extension not listed here writes nothing, and a failed write throws, but
			// watching is still restarted.
			try
			{
				switch (saveExtension)
				{
					case "mnewbmp": bitmap.Save(renamedFileName, ImageFormat.MemoryBmp); break;
					case "bmp": bitmap.Save(renamedFileName, ImageFormat.Bmp); break;
					case "emf": bitmap.Save(renamedFileName, ImageFormat.Emf); break;
					case "jpg":
					case "jpeg": bitmap.Save(renamedFileName, ImageFormat.Jpeg); break;
					case "ico": bitmap.Save(renamedFileName, ImageFormat.Icon); break;
					case "png": bitmap.Save(renamedFileName, ImageFormat.Png); break;
					case "tif":
					case "tiff": bitmap.Save(renamedFileName, ImageFormat.Tiff); break;
					case "wmf": bitmap.Save(renamedFileName, ImageFormat.Wmf); break;
					case "exif": bitmap.Save(renamedFileName, ImageFormat.Exif); break;
					case "gif": bitmap.Save(renamedFileName, ImageFormat.Gif); break;
				}
			}
			finally
			{
				startWatchDirHandler();
			}
		}

		/// <summary>
		/// Rotates the file on disk, then reloads it so the view matches the file. Watching is
		/// paused for the whole operation.
		/// </summary>
		private void Rotate90JPGMenuItemClick(object sender, EventArgs e)
		{
			stopWatchDirHandler();

			rotateCheckDlg = new RotateCheckDlg();
			rotateCheckDlg.StartPosition = FormStartPosition.CenterScreen;

			// A confirmation is asked for only when ROTATECHECK is set. If it is cancelled, the
			// file is left unchanged.
			if (GlobalOptions.ROTATECHECK == true)
			{
				if (rotateCheckDlg.ShowDialog(this) == DialogResult.OK)
				{
					ImageFunctions.Rotate90(saveFileName);
					ShowImage(saveFileName, saveFileName);
				}
				else
				{
					MessageBox.Show(lang["msgCancelRotate"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				}
			}
			else
			{
				ImageFunctions.Rotate90(saveFileName);
				ShowImage(saveFileName, saveFileName);
			}

			rotateCheckDlg.Dispose();
			startWatchDirHandler();
		}

		/// <summary>
		/// Every exit path below restarts watching, so each stop is paired with a start.
		/// </summary>
		private void OnClickSaveAsMenuItem(object sender, System.EventArgs e)
		{
			stopWatchDirHandler();	//stop directory watching
			if (bitmap == null)
			{
				MessageBox.Show(lang["msgNoPic"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				startWatchDirHandler();
				return;
			}

			DialogResult res = sfd.ShowDialog(this);
			if (res != DialogResult.OK)
			{
				startWatchDirHandler();
				return;
			}

			string fileName = sfd.FileName;
			if (fileName.Equals(""))
			{
				MessageBox.Show(lang["msgNoPicName"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				startWatchDirHandler();
				return;
			}
				
			// FilterIndex is one-based, while the format table is zero-based.
			ImageType fileType = ImageType.SetImageType(sfd.FilterIndex - 1);

			try
			{
				// Icons are written through the dialog's stream as a 96x96 icon. The result also
				// becomes this window's icon.
				if (fileType.format == ImageFormat.Icon)
				{
					Icon = BitmapToIcon(bitmap, aspect);
					Stream output = sfd.OpenFile();
					Icon.Save(output);
					output.Close();
				}
				else
				{
					pictureBox.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
					pictureBox.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
					// Other formats are saved straight to the chosen path, using the format of the
					// chosen filter rather than the typed extension.
					bitmap.Save(fileName, fileType.format);
				}
			}
			finally
			{
				startWatchDirHandler();	//set watch mode on, also when the save fails
			}
		}

		/// <summary>
		/// Applies the rotation and flip currently ticked in the menus to the displayed image, then
		/// refits it.
		/// </summary>
		private void OnClickTransformMenuItem(object sender, System.EventArgs e)
		{
			if (bitmap == null)
			{
				MessageBox.Show(lang["msgNoPic"], lang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}

			// The key is the angle text plus the axis text, exactly as the menu handlers set them,
			// for example "90" + "XY" gives "90XY".
			string s = rotateAngle + flipAxis;
			// libgdiplus drops a flip made in place on a bitmap it has drawn, so a fresh copy is turned.
			pictureBox.Image = bitmap = (Bitmap) bitmap.Clone();
			switch (s)
			{
				case "180None":
					pictureBox.Image.RotateFlip(RotateFlipType.Rotate180FlipNone);
					break;
				case "180X":
					pictureBox.Image.RotateFlip(RotateFlipType.Rotate180FlipX);
					break;
				case "180Y":
					pictureBox.Image.RotateFlip(RotateFlipType.Rotate180FlipY);
					break;
				case "180XY":
					pictureBox.Image.RotateFlip(RotateFlipType.Rotate180FlipXY);
					break;
				case "270None":
					pictureBox.Image.RotateFlip(RotateFlipType.Rotate270FlipNone);
					break;
				case "270X":
					pictureBox.Image.RotateFlip(RotateFlipType.Rotate270FlipX);
					break;
				case "270Y":
					pictureBox.Image.RotateFlip(RotateFlipType.Rotate270FlipY);
					break;
				case "270XY":
					pictureBox.Image.RotateFlip(RotateFlipType.Rotate270FlipXY);
					break;
				case "90None":
					pictureBox.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
					break;
				case "90X":
					pictureBox.Image.RotateFlip(RotateFlipType.Rotate90FlipX);
					break;
				case "90Y":
					pictureBox.Image.RotateFlip(RotateFlipType.Rotate90FlipY);
					break;
				case "90XY":
					pictureBox.Image.RotateFlip(RotateFlipType.Rotate90FlipXY);
					break;
				case "0None":
					pictureBox.Image.RotateFlip(RotateFlipType.RotateNoneFlipNone);
					break;
				case "0X":
					pictureBox.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
					break;
				case "0Y":
					pictureBox.Image.RotateFlip(RotateFlipType.RotateNoneFlipY);
					break;
				case "0XY":
					pictureBox.Image.RotateFlip(RotateFlipType.RotateNoneFlipXY);
					break;
				default:
					pictureBox.Image.RotateFlip(RotateFlipType.RotateNoneFlipNone);
					break;
			}

			AdjustImage();
		}

		/// <summary>
		/// Each rotate and flip handler only records its choice and keeps exactly one item in its
		/// group ticked. Nothing changes until Transform is used.
		/// </summary>
		private void Rotate0MenuItemClick(object sender, System.EventArgs e)
		{
			rotateAngle = "0";
			rotate0MenuItem.Checked = true;
			rotate90MenuItem.Checked = false;
			rotate180MenuItem.Checked = false;
			rotate270MenuItem.Checked = false;
		}

		private void Rotate90MenuItemClick(object sender, System.EventArgs e)
		{
			rotateAngle = "90";
			rotate0MenuItem.Checked = false;
			rotate90MenuItem.Checked = true;
			rotate180MenuItem.Checked = false;
			rotate270MenuItem.Checked = false;
		}

		private void Rotate180MenuItemClick(object sender, System.EventArgs e)
		{
			rotateAngle = "180";
			rotate0MenuItem.Checked = false;
			rotate90MenuItem.Checked = false;
			rotate180MenuItem.Checked = true;
			rotate270MenuItem.Checked = false;
		}

		private void Rotate270MenuItemClick(object sender, System.EventArgs e)
		{
			rotateAngle = "270";
			rotate0MenuItem.Checked = false;
			rotate90MenuItem.Checked = false;
			rotate180MenuItem.Checked = false;
			rotate270MenuItem.Checked = true;
		}

		private void FlipNoMenuItemClick(object sender, System.EventArgs e)
		{
			flipAxis = "None";
			flipNoMenuItem.Checked = true;
			flipXMenuItem.Checked = false;
			flipYMenuItem.Checked = false;
			flipXYMenuItem.Checked = false;
		}

		private void FlipXMenuItemClick(object sender, System.EventArgs e)
		{
			flipAxis = "X";
			flipNoMenuItem.Checked = false;
			flipXMenuItem.Checked = true;
			flipYMenuItem.Checked = false;
			flipXYMenuItem.Checked = false;
		}

		private void FlipYMenuItemClick(object sender, System.EventArgs e)
		{
			flipAxis = "Y";
			flipNoMenuItem.Checked = false;
			flipXMenuItem.Checked = false;
			flipYMenuItem.Checked = true;
			flipXYMenuItem.Checked = false;
		}

		private void FlipXYMenuItemClick(object sender, System.EventArgs e)
		{
			flipAxis = "XY";
			flipNoMenuItem.Checked = false;
			flipXMenuItem.Checked = false;
			flipYMenuItem.Checked = false;
			flipXYMenuItem.Checked = true;
		}

		private void saveMenuItem_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			Rectangle fillRect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
			e.Graphics.FillRectangle(new SolidBrush(Color.Coral), fillRect);
			MenuItem _menu = (MenuItem)sender;
			string text = _menu.Text;
			StringFormat spt = new StringFormat();
			spt.Alignment = StringAlignment.Far;
			spt.LineAlignment = StringAlignment.Center;
			Rectangle centered = fillRect;
			centered.Width -= 5;
			e.Graphics.DrawString(text, new Font("Veranda", 10.0f, FontStyle.Regular), new SolidBrush(Color.Black), centered, spt);
			e.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.Coral)), fillRect);

			if (e.State == (DrawItemState.Selected | DrawItemState.NoAccelerator))
			{
				e.Graphics.FillRectangle(new SolidBrush(Color.Black), fillRect);
				e.Graphics.DrawString(text, new Font("Veranda", 10.0f, FontStyle.Bold | FontStyle.Underline), new SolidBrush(Color.Yellow), centered, spt);
				e.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.Black)), fillRect);
				e.DrawFocusRectangle();
			}
		}

		private void transformMenuItem_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			Rectangle fillRect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
			e.Graphics.FillRectangle(new SolidBrush(Color.Coral), fillRect);
			MenuItem _menu = (MenuItem)sender;
			string text = _menu.Text;
			StringFormat spt = new StringFormat();
			spt.Alignment = StringAlignment.Far;
			spt.LineAlignment = StringAlignment.Center;
			Rectangle centered = fillRect;
			centered.Width -= 5;
			e.Graphics.DrawString(text, new Font("Veranda", 10.0f, FontStyle.Regular), new SolidBrush(Color.Black), centered, spt);
			e.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.Coral)), fillRect);

			if (e.State == (DrawItemState.Selected | DrawItemState.NoAccelerator))
			{
				e.Graphics.FillRectangle(new SolidBrush(Color.Black), fillRect);
				e.Graphics.DrawString(text, new Font("Veranda", 10.0f, FontStyle.Bold | FontStyle.Underline), new SolidBrush(Color.Yellow), centered, spt);
				e.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.Black)), fillRect);
				e.DrawFocusRectangle();
			}

			Image img = new Bitmap("transform.ico");
			SizeF SzIMG = img.PhysicalDimension;
			e.Graphics.DrawImage(img, e.Bounds.X + 5, (e.Bounds.Bottom + e.Bounds.Top) / 2 - SzIMG.Height / 2);
		}

		private void saveMenuItem_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			e.ItemWidth = 55;
			e.ItemHeight = 25;
		}

		private void transformMenuItem_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			e.ItemWidth = 85;
			e.ItemHeight = 25;
		}

		/// <summary>
		/// Reloads the language strings and retitles the window and menus. This also resets the
		/// title to the view number.
		/// </summary>
		internal void UpdateUI()
		{
			lang = new Lang.Language();
			this.Text = lang["vw"] + " " + this.viewNumber;

			flipMenuItem.Text = lang["vwFlip"];
			flipNoMenuItem.Text = lang["vwFlipNone"];
			flipXMenuItem.Text = lang["vwFlipX"];
			flipYMenuItem.Text = lang["vwFlipY"];
			flipXYMenuItem.Text = lang["vwFlipXY"];

			fileMenuItem.Text = lang["vwFile"];
			saveMenuItem.Text = lang["vwSave"];
			saveAsMenuItem.Text = lang["vwSaveAs"];

			rotateMenuItem.Text = lang["vwRotate"];
			rotate0MenuItem.Text = lang["vwRot0"];
			rotate90MenuItem.Text = lang["vwRot90"];
			rotate180MenuItem.Text = lang["vwRot180"];
			rotate270MenuItem.Text = lang["vwRot270"];

			transformMenuItem.Text = lang["vwTransform"];

			saveThumbMenuItem.Text = lang["vwSaveThumb"];

			sfd.Title = lang["msgSaveImage"];

		}

		/// <summary>
		/// Closing disposes the form immediately, while OnExit also stores the window position
		/// first.
		/// </summary>
		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Dispose();
		}

		internal void OnExit()
		{
			posForm.SaveDesignToXML();
			Dispose();
		}

		/// <summary>
		/// Find the encoder for the specified mime type.
		/// </summary>
		private static ImageCodecInfo GetEncoderInfo(String mimeType)
		{
			int j;
			ImageCodecInfo[] encoders;
			encoders = ImageCodecInfo.GetImageEncoders();
			for (j = 0; j < encoders.Length; ++j)
			{
				if (encoders[j].MimeType == mimeType)
					return encoders[j];
			}
			return null;
		}

		/// <summary>
		/// Refits the image on every resize, so it follows the panel size.
		/// </summary>
		private void OnResize(object sender, System.EventArgs e)
		{
			AdjustImage();
		}
	}
}
