using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace SolreVex
{
	public class DiaShow : System.Windows.Forms.Form
	{
		private System.Drawing.Bitmap bitmap;
		private int width0;
		private int height0;

		private bool cancel = false;
		private bool hold = false;

		private System.Windows.Forms.Panel picturePanel;
		private System.Windows.Forms.PictureBox pictureBox;

		//Declaring New Language object
		Lang.Language lang = new Lang.Language();
		private System.Windows.Forms.Label nameLabel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DiaShow(string path, int interval, bool recursive, string order, string window)
		{
			InitializeComponent();

			if (window == "sizeable")
			{
				this.FormBorderStyle = FormBorderStyle.Sizable;
				this.WindowState = FormWindowState.Normal;
				this.ControlBox = false;
				this.TopMost = true;
			}

			// Event delegate
			this.KeyDown += new KeyEventHandler (this.OnKeyPress);

			// The constructor itself runs the whole show, so the form must be visible before the
			// loops start pumping messages with Application.DoEvents.
			this.Show();

			#region Reading directories
			string[] extensions;

			ArrayList fileExtensions = new ArrayList();
			RecursiveFileExplorer.FileData fileData;

			ArrayList fileList0 = new ArrayList();
			ArrayList fileList  = new ArrayList();

			string fileName;
			string pictureFilter =
				".bmp|.emf|.exif|.mnewbmp|.ico|.jpg|.gif|.tif|.tiff|.png|.wmf";

			// If no extension specified take default
			if(GlobalOptions.FILEFILTER != "")
				extensions = GlobalOptions.FILEFILTER.Split('|');
			else
				extensions = pictureFilter.Split('|');
			
			for(int i=0;i<extensions.Length;i++)
				fileExtensions.Add(extensions[i]);

			// Get filenames
			RecursiveFileExplorer.FileExplorer fe =
				new RecursiveFileExplorer.FileExplorer(path, fileExtensions, recursive);

			fileList0 = fe.FileList;

			// With no matching files nothing is shown and the constructor simply returns.
			if (fileList0.Count > 0)
			{
				for (int i=0;i<fileList0.Count;i++)
				{
					fileData = (RecursiveFileExplorer.FileData)fe.FileList[i];
					fileName = fileData.Name;
					path = fileData.Path;

					// A drive root already ends in a backslash, so it is trimmed to keep the
					// joined path from getting a doubled separator.
					if (path == @"C:\")
						path = "C:";
					fileList.Add(path + "\\" + fileName);
				}

				if (order == "normal")
					ShowLoop(fileList, interval);

				if (order == "alpha")
				{
					fileList.Sort();
					ShowLoop(fileList, interval);
				}

				if (order == "random")
				{
					fileList.Sort();
					ShowRandom(fileList, interval);
				}
			}
			#endregion
		}

		protected void ShowLoop(ArrayList fileList, int interval)
		{
			// Loops through arraylist starting from the beginning
			for (int i = 0; i < fileList.Count; i++)
			{
				ShowImage(fileList[i].ToString());
				nameLabel.Text = fileList[i].ToString();
				this.Show();
				DateTime startTime = DateTime.Now;

				// Waits interval seconds while still pumping messages so key presses reach
				// OnKeyPress; an interval of 5 gives about 50 passes of 100 ms.
				while (DateTime.Now.Ticks - startTime.AddSeconds(interval).Ticks < 0)
				{
					Application.DoEvents();
					Thread.Sleep(100);
				}
				
				// Space sets hold, and the show stays on the current picture until Space is
				// pressed again or a stop key is pressed.
				while (this.hold == true && this.cancel != true)
				{
					Application.DoEvents();
					Thread.Sleep(100);
				}

				// Cancel is checked only after the wait, so a stop key takes effect once the
				// current interval has run out.
				if (this.cancel == true)
					return;
			}
		}

		protected void ShowRandom(ArrayList fileList, int interval)
		{
			// Loops throug arraylist randomly
			DateTime currentTime;
			int i;
			System.Random rand;

			currentTime = DateTime.Now;
			// The seed is the current millisecond, so it is always between 0 and 999.
			rand = new Random(currentTime.Millisecond);

			// Pictures are drawn with repetition, and the loop only ends when a key sets cancel.
			while (this.cancel != true)
			{
				i = rand.Next(0, fileList.Count);
					
				ShowImage(fileList[i].ToString());
				nameLabel.Text = fileList[i].ToString();
				this.Show();
				DateTime startTime = DateTime.Now;

				while (DateTime.Now.Ticks - startTime.AddSeconds(interval).Ticks < 0)
				{
					Application.DoEvents();
					Thread.Sleep(100);
				}
				
				while (this.hold == true && this.cancel != true)
				{
					Application.DoEvents();
					Thread.Sleep(100);
				}
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.picturePanel = new System.Windows.Forms.Panel();
			this.nameLabel = new System.Windows.Forms.Label();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.picturePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// picturePanel
			// 
			this.picturePanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.picturePanel.Controls.Add(this.nameLabel);
			this.picturePanel.Controls.Add(this.pictureBox);
			this.picturePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picturePanel.Location = new System.Drawing.Point(0, 0);
			this.picturePanel.Name = "picturePanel";
			this.picturePanel.Size = new System.Drawing.Size(292, 266);
			this.picturePanel.TabIndex = 0;
			// 
			// nameLabel
			// 
			this.nameLabel.AutoSize = true;
			this.nameLabel.BackColor = System.Drawing.SystemColors.Highlight;
			this.nameLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.nameLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.nameLabel.Location = new System.Drawing.Point(0, 0);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(34, 16);
			this.nameLabel.TabIndex = 1;
			this.nameLabel.Text = "Name";
			this.nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pictureBox
			// 
			this.pictureBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.pictureBox.Location = new System.Drawing.Point(24, 24);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(244, 196);
			this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox.TabIndex = 0;
			this.pictureBox.TabStop = false;
			// 
			// DiaShow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.picturePanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiaShow";
			this.Text = "DiaShow";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.picturePanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Get Picture and Adjust to window size
		internal void ShowImage(string fileName)
		{
			try
			{
				// The file is read and closed at once; the picture keeps the stream of its bytes,
				// which GDI+ may read again while it is shown.
				Stream stream = new MemoryStream(File.ReadAllBytes(fileName));
				Bitmap previous = bitmap;
				bitmap = new Bitmap(stream);
				this.AdjustImage();
				// The picture shown before is released once the new one has taken its place.
				if (previous != null) previous.Dispose();
			}
			catch
			{
				// An unreadable file is skipped and the previous picture stays on screen.
				return;
			}
		}

		private void AdjustImage()
		{
			if(bitmap == null)
				return;

			picturePanel.BackColor = GlobalOptions.BACKGROUNDCOLOR;
			
			width0  = picturePanel.Width;
			height0 = picturePanel.Height;

			// Pictures wider in aspect than the panel fill its width and the others fill its
			// height, keeping the aspect ratio; a 1600x900 picture in an 800x600 panel gets a
			// height of 450, a 1600x1200 one a width of 800.
			if((double)bitmap.Width/bitmap.Height > (double)width0/height0)
			{
				pictureBox.Width  =  width0;
				pictureBox.Height =  (int)((double)bitmap.Height*width0/bitmap.Width);
			}
			else
			{
				pictureBox.Height = height0;
				pictureBox.Width  =  (int)((double)bitmap.Width*height0/bitmap.Height);
			}

			pictureBox.Image = bitmap;
			// Centers the picture box inside the panel.
			pictureBox.Top	 = (picturePanel.Height - pictureBox.Height) / 2;
			pictureBox.Left  = (picturePanel.Width  - pictureBox.Width) / 2;
		}
		#endregion

		public void OnKeyPress(object sender, KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Space:
					this.hold = !this.hold;
					break;
				case Keys.N:
					this.nameLabel.Visible = !this.nameLabel.Visible;
					break;
				// Any key other than Space or N stops the show.
				default:
					this.cancel = true;
					break;
			}
		}
	}
}
