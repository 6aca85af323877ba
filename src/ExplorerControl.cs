/*
 * Builds a two-pane file browser: a folder tree on the left, filled with the logical drives and
 * directories loaded on demand, and a detail list on the right with the selected directory's files
 * whose extension matches GlobalOptions.FILEFILTER. Selecting a tree node rebuilds its children,
 * lists its files and points one shared FileSystemWatcher at that directory; the watcher's events
 * reload the list or the tree on the control's thread. Clicks and key presses in the list work out
 * which file the user just picked and hand its full path to an ImageView. Status text goes out
 * through the UpdateStatus event. StopWatchDirectory and StartWatchDirectory pause and resume
 * watching and keep the selected row.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Management;

namespace SolreVex
{
	/// <summary>
	/// What SHGetFileInfo fills for a file: its icon, the icon's index, attributes and names.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct SHFILEINFO
	{
		/// <summary>
		/// Icon handle that SHGetFileInfo fills when asked for an icon; GetIcon wraps it with
		/// Icon.FromHandle.
		/// </summary>
		public IntPtr hIcon;
		public int iIcon;
		public uint dwAttributes;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string szDisplayName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
		public string szTypeName;
	}

	/// <summary>
	/// Shell32 import and the flag values that GetIcon combines to request a file's small icon.
	/// </summary>
	internal class Win32
	{
		public const uint SHGFI_ICON              = 0x000000100; // get icon
		public const uint SHGFI_LARGEICON         = 0x000000000; // get large icon
		public const uint SHGFI_SMALLICON         = 0x000000001; // get small icon

		/// <summary>
		/// Takes the path to a file and returns the icon associated with the file.
		/// </summary>
		[DllImport("shell32.dll")]
		public static extern IntPtr SHGetFileInfo(string pszPath,uint dwFileAttributes,ref SHFILEINFO psfi,uint cbSizeFileInfo,uint uFlags);
	}

	internal class ExplorerControl : System.Windows.Forms.UserControl
	{
		#region variable member declarations
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Splitter splitter1;
		/// <summary>
		/// Set as the tree's ImageList at design time, but PopulateDriveList replaces it with
		/// myImageList.
		/// </summary>
		private System.Windows.Forms.ImageList m_imageListTreeView;
		private System.Windows.Forms.ListView lvFiles;
		private System.Windows.Forms.TreeView tvFolders;
		#endregion

		#region variable declarations		
		// Declare the dll function GetDriveType.
		// dll functions are always static
		// The API takes and gives 32-bit values (UINT, DWORD, BOOL), and pointers to them.
		[DllImport("KERNEL32.DLL")] 
		public static extern uint GetDriveType (string driveLetter);

		[DllImport("KERNEL32.DLL")] 
		public static extern int GetVolumeInformation(
			string strPathName,
			StringBuilder strVolumeNameBuffer,
			uint lngVolumeNameSize,
			out uint lngVolumeSerialNumber,
			out uint lngMaximumComponentLength,
			out uint lngFileSystemFlags,
			StringBuilder strFileSystemNameBuffer,
			uint lngFileSystemNameSize) ;

		/// <summary>
		/// Replaced in UpdateUI so the strings follow a changed GlobalOptions.LANGUAGE.
		/// </summary>
		private Lang.Language lang = new Lang.Language();
		/// <summary>
		/// Names selected at the previous LastSelectedItem call; comparing them with the current
		/// selection reveals the one item added or removed by a Ctrl-click.
		/// </summary>
		private ArrayList oldSelAl = new ArrayList();

		/// <summary>
		/// Raised with localized status text while directories are read; updateStatus raises it
		/// only when something is subscribed.
		/// </summary>
		public delegate void Status(string e);
		public event  Status UpdateStatus;

		/// <summary>
		/// Receives the files to display; NewForm replaces it with a fresh view.
		/// </summary>
		internal ImageView view;
		#endregion
		#region variable definitions
		/// <summary>
		/// Index 0 holds the folder icon from CreateFolderIcon, followed by one icon per drive in
		/// drive order; it becomes the tree's ImageList.
		/// </summary>
		private ImageList myImageList = new ImageList();
		/// <summary>
		/// The one watcher for the whole control; WatchDirectory retargets it, and Dispose releases
		/// it.
		/// </summary>
		private FileSystemWatcher watcher = new FileSystemWatcher();
		#endregion
		/// <summary>
		/// First selected row saved by StopWatchDirectory and scrolled back into view by
		/// StartWatchDirectory.
		/// </summary>
		internal int selIndex = 0;
		
		#region constructor(s)
		/// <summary>
		/// viewNumber, x and y are only passed on to the ImageView that shows pictures.
		/// </summary>
		public ExplorerControl(string viewNumber, int x, int y)
		{
			// Must run before PopulateDriveList so the folder icon gets index 0 and the drive
			// icons start at 1.
			this.CreateFolderIcon();    
			this.InitializeComponent();
		
			// Keeps the selected node and rows highlighted when focus moves to another control.
			this.tvFolders.HideSelection = false;
			this.lvFiles.HideSelection = false;

			this.PopulateDriveList();
			this.view = new ImageView(viewNumber);
			this.view.PositionImage(x,y);       
			this.view.Show();
		}
		#endregion

		#region Disposer
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// The watcher is not part of components, so it is disposed separately.
				watcher.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tvFolders = new System.Windows.Forms.TreeView();
			this.lvFiles = new System.Windows.Forms.ListView();
			this.m_imageListTreeView = new System.Windows.Forms.ImageList(this.components);
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.SuspendLayout();
		
			this.tvFolders.Dock = DockStyle.Left;
			this.tvFolders.ImageList = this.m_imageListTreeView;
			this.tvFolders.Location = new System.Drawing.Point(0, 0);
			this.tvFolders.Name = "tvFolders";
			this.tvFolders.Size = new System.Drawing.Size(136, 416);
			this.tvFolders.TabIndex = 0;
			this.tvFolders.AfterSelect += new TreeViewEventHandler(this.tvFolders_AfterSelect);
			this.tvFolders.Sorted = true;
						
			this.lvFiles.Location = new System.Drawing.Point(139, 0);
			this.lvFiles.Name = "lvFiles";
			this.lvFiles.Size = new System.Drawing.Size(405, 416);
			this.lvFiles.TabIndex = 2;
			this.lvFiles.View = System.Windows.Forms.View.Details;
			this.lvFiles.Activation = ItemActivation.OneClick;
			this.lvFiles.Click += new EventHandler(this.lvFiles_SelectedIndexChanged);
			this.lvFiles.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyPress);
			this.lvFiles.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyPress);
			this.lvFiles.Sorting = SortOrder.Ascending;
			
			this.lvFiles.Dock = DockStyle.Fill;

			this.m_imageListTreeView.ImageSize = new System.Drawing.Size(16, 16);
			this.m_imageListTreeView.TransparentColor = System.Drawing.Color.Transparent;

			this.splitter1.Location = new System.Drawing.Point(136, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 416);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;	
			
			this.Controls.Add(this.lvFiles);    
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.tvFolders);
			this.Name = "ExplorerControl";
			this.Size = new System.Drawing.Size(544, 416);
			this.ResumeLayout(false);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Adds one root node per logical drive, with the volume label as its text and the drive
		/// root, such as "C:\", in Tag. It then installs the icon list and empty column headers.
		/// </summary>
		private void PopulateDriveList()
		{
			this.tvFolders.Nodes.Clear();
			TreeNode newNode;
			string[] strDrives = Directory.GetLogicalDrives();
			string stringName = "";
			int driveType;

			foreach (string strDrive in strDrives)
			{
				stringName = this.GetDriveName(strDrive);
				driveType = this.getDriveType(strDrive);
				// Remote drives (4) and CD drives (5) take a fixed label in place of the volume
				// label.
				if (driveType == 4)
					stringName = this.lang["explDrive"];

				if(driveType == 5)
					stringName = "CD-ROM/DVD";

				// The icon just added is the last one in the list, so Count - 1 is its index for
				// both the normal and the selected image.
				myImageList.Images.Add(GetIcon(strDrive));

				// Drive
				newNode = new TreeNode(stringName + " (" + strDrive +")",
					this.myImageList.Images.Count -1, this.myImageList.Images.Count -1);
				newNode.Tag = strDrive;	// Full Path
									
				if(driveType == 3)
					this.tvFolders.SelectedNode = newNode;
				// Removable (2) and CD (5) drives get no preloaded children, so their media are
				// not read here. For other drives, failures such as a drive that is not ready are
				// swallowed, and the node is added without children.
				if(driveType != 5 && driveType != 2)
				{
					try
					{
						this.HasSubDirs(newNode);
					}
					catch{}
				}
					
				this.tvFolders.Nodes.Add(newNode);
			}			
			this.tvFolders.ImageList = myImageList;
			this.InitListView();
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Discards the children preloaded by HasSubDirs and rebuilds them, so each selection
		/// re-reads the disk, lists the files and moves the watcher.
		/// </summary>
		private void tvFolders_AfterSelect(object sender, TreeViewEventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			TreeNode newNode = e.Node;				
			newNode.Nodes.Clear();					
							
			this.updateStatus(this.lang["msgReadDir"]);
			this.PopulateDirectory(newNode, newNode.Nodes);
			this.updateStatus(this.lang["msgReady"]);
			this.Cursor = Cursors.Default;
		}

		#region ListView
		/// <summary>
		/// Clears the columns first, so a repeated call from UpdateUI replaces the headers instead
		/// of adding a second set.
		/// </summary>
		protected void RenameListViewHeader()
		{
			this.lvFiles.Columns.Clear();
			this.lvFiles.Columns.Add(this.lang["explName"], 150,HorizontalAlignment.Left);
			this.lvFiles.Columns.Add(this.lang["explSize"], 75, HorizontalAlignment.Right);
			this.lvFiles.Columns.Add(this.lang["explCreated"], 140, HorizontalAlignment.Left);
			this.lvFiles.Columns.Add(this.lang["explModified"], 140, HorizontalAlignment.Left);
		}
		/// <summary>
		/// Adds the headers without clearing; it relies on InitListView having cleared the list
		/// first.
		/// </summary>
		protected void ListViewHeader()
		{
			this.lvFiles.Columns.Add(this.lang["explName"], 150,HorizontalAlignment.Left);
			this.lvFiles.Columns.Add(this.lang["explSize"], 75, HorizontalAlignment.Right);
			this.lvFiles.Columns.Add(this.lang["explCreated"], 140, HorizontalAlignment.Left);
			this.lvFiles.Columns.Add(this.lang["explModified"], 140, HorizontalAlignment.Left);
		}

		protected void InitListView()
		{
			// ListView.Clear removes both items and columns, unlike ClearListViewItems.
			this.lvFiles.Clear();

			this.ListViewHeader();
		}

		protected void ClearListViewItems()
		{
			// Removes only the rows and keeps the column headers.
			this.lvFiles.Items.Clear();
		}
		#endregion


		/// <summary>
		/// Work order: check that the directory exists, retarget the watcher, list the files, then
		/// add one child node per subdirectory. Callers clear nodeCurrentCollection beforehand.
		/// </summary>
		protected void PopulateDirectory(TreeNode nodeCurrent, TreeNodeCollection nodeCurrentCollection)
		{
			// A node whose selected image index is 0, the folder icon, is skipped entirely; drive
			// nodes use indices from 1 up.
			if(nodeCurrent.SelectedImageIndex != 0)	
			{
				try
				{
					// A directory that has vanished only produces a warning; the watcher and file
					// list are left untouched.
					if (!Directory.Exists(nodeCurrent.Tag.ToString()))
						System.Windows.Forms.MessageBox.Show(this.lang["msgDirPath"] + " " +
							nodeCurrent.ToString() + " " + this.lang["msgNotExist"],
							this.lang["msgAchtung"],
							MessageBoxButtons.OK,MessageBoxIcon.Warning,
							MessageBoxDefaultButton.Button1);
					else
					{
						this.WatchDirectory(nodeCurrent.Tag.ToString());

						// FileList
						this.PopulateFiles(nodeCurrent);			

						string[] ay = Directory.GetDirectories(nodeCurrent.Tag.ToString());
						string stringDir = "";					
						foreach (string str in ay)
						{
							stringDir = str;
							this.GetPathName(stringDir);
							// The node text is the last path segment; for example, "C:\Pics\2004"
							// becomes "2004".
							TreeNode nodeSubDir = new TreeNode(str.Substring(str.LastIndexOfAny(new char[]{'\\', '/'})+1));
							nodeSubDir.Tag = str; // Directory Path										
							// Go into Directory
							try
							{
								// Loads one level below the subdirectory so it appears expandable;
								// if that fails, for example on access denied, the node is still
								// added but without children.
								this.HasSubDirs(nodeSubDir);
							}
							catch{}
							nodeCurrentCollection.Add(nodeSubDir);						
						}
					}
				}
				catch(System.IO.IOException)
				{
					// Reached for I/O failures such as a drive that is not ready; access errors
					// and any other exception have their own messages below.
					System.Windows.Forms.MessageBox.Show(this.lang["msgDriveNotReady"],this.lang["msgAchtung"],MessageBoxButtons.OK,MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button1);
				}
				catch(System.UnauthorizedAccessException)
				{
					System.Windows.Forms.MessageBox.Show(this.lang["msgDriveNoAccess"],this.lang["msgAchtung"],MessageBoxButtons.OK,MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button1);
				}
				catch(Exception e)
				{
					System.Windows.Forms.MessageBox.Show(this.lang["msgError"] + " " + e,this.lang["msgAchtung"],MessageBoxButtons.OK,MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button1);
				}	
			}
		}
		/// <summary>
		/// For example, "D:\Pics\a.jpg" yields "a.jpg".
		/// </summary>
		protected string GetPathName(string stringPath)
		{
			string stringTemp = stringPath;
			string[] ayTemp;
			int      iLength;
			char [] delimiter  = new char[]{'\\', '/'};
			ayTemp  = stringTemp.Split(delimiter);
			iLength = ayTemp.Length;
			// Returns the part after the last backslash or slash; a path ending in one, such as
			// "C:\", yields an empty string.
			return ayTemp[iLength-1];
		}
		/// <summary>
		/// Uses the same image-index-0 rule as PopulateDirectory before it reloads the file list.
		/// </summary>
		protected void PopulateFiles(TreeNode nodeCurrent)
		{		
			if(nodeCurrent.SelectedImageIndex != 0)	
				this.UpdateFiles(nodeCurrent.Tag.ToString());
		}
		/// <summary>
		/// Removes each occurrence of "My Computer\"; for example, "My Computer\C:\Pics" becomes
		/// "C:\Pics".
		/// </summary>
		protected string getFullPath(string stringPath)
		{
			string stringTemp = stringPath.Replace("My Computer\\","");			
			return stringTemp;
		}
		protected ManagementObjectCollection  getDrives()
		{
			// WMI query over all logical disks; Get runs it and returns the matching objects.
			ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * From Win32_LogicalDisk ");      
			ManagementObjectCollection drives = searcher.Get();
			return drives;
		}
		protected string formatDate(DateTime dtDate)
		{
			string stringTemp = "";
			// Short date and short time in the current culture, separated by a space.
			stringTemp = dtDate.ToShortDateString() + " " + dtDate.ToShortTimeString();
			return stringTemp;
		}
		/// <summary>
		/// For example, 1234567 formats as "1,234,567.00" and is returned as "1,234,567".
		/// </summary>
		protected string formatSize(long lSize)
		{
			string stringTemp = "";
			// A new NumberFormatInfo is culture-independent, with "," for groups and "." for
			// decimals, so the ".00" replacement matches whatever the user's locale is.
			NumberFormatInfo fmt = new NumberFormatInfo();
			stringTemp = lSize.ToString("n",fmt);
			stringTemp = stringTemp.Replace(".00","");
			return stringTemp;
		}
		private void updateStatus(string stringStatus)
		{
			if(this.UpdateStatus != null)
				this.UpdateStatus(stringStatus);
		}
		/// <summary>
		/// SHGFI_ICON together with SHGFI_SMALLICON requests the small icon, which fits the 16x16
		/// image lists.
		/// </summary>
		private System.Drawing.Icon GetIcon(string _file)
		{
			SHFILEINFO fileInfo = new SHFILEINFO();
			Win32.SHGetFileInfo(
				_file,
				0,
				ref fileInfo,
				(uint)Marshal.SizeOf(fileInfo),
				Win32.SHGFI_ICON | Win32.SHGFI_SMALLICON);
			return Icon.FromHandle(fileInfo.hIcon);
		}

		/// <summary>
		/// Passes through the Win32 drive type codes 2 to 6; any other result, such as unknown (0)
		/// or no root directory (1), becomes 0.
		/// </summary>
		public int getDriveType(string drive)
		{
			if (GetDriveType(drive) == 5) 
				return 5; //CD-ROM
			if (GetDriveType(drive) == 3) 
				return 3; //HDD
			if (GetDriveType(drive) == 2) 
				return 2; // Floppy
			if (GetDriveType(drive) == 4) 
				return 4; // Remote
			if (GetDriveType(drive) == 6) 
				return 6; // RAMDisk
			return 0;
		}
		
		/// <summary>
		/// Returns the volume label, or an empty string when GetVolumeInformation fails, for
		/// example on a CD drive with no disc.
		/// </summary>
		public string GetDriveName(string drive)
		{
			// initialise holder variables
			StringBuilder strVolumeNameBuffer = new StringBuilder(256);
			uint lngVolumeSerialNumber = 0;
			uint lngMaximumComponentLength = 0;
			StringBuilder strFileSystemNameBuffer = new StringBuilder(256);
			uint lngFileSystemFlags = 0;
			long lngRetVal = 0;

			// get API results
			lngRetVal = GetVolumeInformation(drive,
				strVolumeNameBuffer,
				256,
				out lngVolumeSerialNumber,
				out lngMaximumComponentLength,
				out lngFileSystemFlags,
				strFileSystemNameBuffer,
				256);

			// retrieve VolumeName from buffer
			if (lngRetVal != 0)
				return strVolumeNameBuffer.ToString();
			else
				return "";
		}

		/// <summary>
		/// Replaces the node's children with one node per immediate subdirectory, one level deep
		/// only; exceptions from GetDirectories reach the caller, and every caller catches them.
		/// </summary>
		private void HasSubDirs(TreeNode _node)
		{
			// clear and reload sub directories for selected item
			_node.Nodes.Clear();
			TreeNode subNode;				
			string[] dirs = Directory.GetDirectories (_node.Tag.ToString());
					
			foreach (string dir in dirs)	
			{
				subNode = new TreeNode (dir.Substring (dir.LastIndexOfAny (new char[]{'\\', '/'})+1));
				subNode.Tag = dir;		// folder path		
				_node.Nodes.Add (subNode);
			}								
		}

		/// <summary>
		/// Uses the icon of the first subdirectory on the first fixed drive (type 3) as the generic
		/// folder icon at index 0.
		/// </summary>
		private void CreateFolderIcon()
		{
			string[] strDrives = Directory.GetLogicalDrives();
			int i = 0;
			
			for(i=0;i<strDrives.Length;i++)
			{
				if(getDriveType(strDrives[i])==3)
					break;
			}

			string[] dirs = Directory.GetDirectories (strDrives[i]);
			this.myImageList.Images.Add(GetIcon(dirs[0]));
		}

		/// <summary>
		/// Returns file names without paths, in SelectedItems order; combine them with
		/// SelectedDirectory to get full paths. The list is empty when nothing is selected.
		/// </summary>
		public ArrayList SelectedFiles()
		{
			ArrayList al = new ArrayList();
			for(int i = 0; i <= this.lvFiles.SelectedItems.Count-1;i++)
			{
				al.Add(this.lvFiles.SelectedItems[i].Text);			
			}
			return al;
		}
		/// <summary>
		/// Tag of the selected node: a full directory path, or a drive root such as "C:\".
		/// </summary>
		public string SelectedDirectory()
		{
			string stringTemp = this.tvFolders.SelectedNode.Tag.ToString();
			
			return stringTemp;
		}
		
		/// <summary>
		/// Same steps as tvFolders_AfterSelect, applied to the node that is currently selected.
		/// </summary>
		private void tvFolders_Refresh()
		{
			this.Cursor = Cursors.WaitCursor;
			TreeNode newNode = this.tvFolders.SelectedNode;				
			newNode.Nodes.Clear();								
			this.updateStatus(this.lang["msgReadDir"]);
			this.PopulateDirectory(newNode, newNode.Nodes);
			this.updateStatus(this.lang["msgReady"]);
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Moves the shared watcher to the directory, watching files in it but not in its
		/// subdirectories.
		/// </summary>
		private void WatchDirectory(string directory)
		{
			this.watcher.Path = directory;	
			this.watcher.IncludeSubdirectories = false;
			// Events come one after another on the control's own thread.
			this.watcher.SynchronizingObject = this;
			// Every file is watched: FILEFILTER is a regex pattern, which UpdateFiles applies, and
			// no wildcard pattern of the watcher.
			this.watcher.Filter = "*.*";
			// Remove handlers from a previous call so they are not registered twice.
			this.watcher.Changed -= new FileSystemEventHandler( ChangedDir );
			this.watcher.Created -= new FileSystemEventHandler( ChangedDir );
			this.watcher.Deleted -= new FileSystemEventHandler( ChangedDir );
			this.watcher.Renamed -= new RenamedEventHandler( RenamedDir );
			// Add event handlers.
			this.watcher.Changed += new FileSystemEventHandler( ChangedDir );
			this.watcher.Created += new FileSystemEventHandler( ChangedDir );
			this.watcher.Deleted += new FileSystemEventHandler( ChangedDir );
			this.watcher.Renamed += new RenamedEventHandler( RenamedDir );
			// Begin watching.
			watcher.EnableRaisingEvents = true;		
		}

		/// <summary>
		/// Skipped while no directory has been watched yet. Otherwise it re-enables events,
		/// rebuilds the selected node and the file list, and scrolls to the saved row.
		/// </summary>
		public void StartWatchDirectory()
		{
			if(this.watcher.Path != "")
			{
				this.watcher.Filter = "*.*";
				watcher.EnableRaisingEvents = true;	
				this.tvFolders_Refresh();
				this.UpdateFiles(watcher.Path);		
				// Scrolls only if the saved row still exists; for example, with selIndex 5 and
				// only 3 files left, nothing is scrolled.
				if(this.lvFiles.Items.Count > this.selIndex)
					this.lvFiles.EnsureVisible(this.selIndex);
			}			
		}

		/// <summary>
		/// Stops watcher events and remembers the first selected row, or 0 when none is selected,
		/// for StartWatchDirectory.
		/// </summary>
		public void StopWatchDirectory()
		{		
			watcher.EnableRaisingEvents = false;
			if(this.lvFiles.SelectedIndices.Count>0)
			{
				this.selIndex = this.lvFiles.SelectedIndices[0];
			}
			else
			{
				this.selIndex = 0;
			}		
		}

		/// <summary>
		/// Any create, change or delete reloads the whole list for the watched directory.
		/// </summary>
		protected void ChangedDir(object sender, FileSystemEventArgs e)
		{	
			this.UpdateFiles(watcher.Path);
		}

		/// <summary>
		/// A rename rebuilds the selected node's subdirectories, and through PopulateDirectory the
		/// file list as well.
		/// </summary>
		protected void RenamedDir(object sender, RenamedEventArgs e)
		{	
			this.tvFolders_Refresh();
		}

		/// <summary>
		/// Rebuilds the list from scratch with name, size, created and modified columns, skipping
		/// files whose extension fails GlobalOptions.FILEFILTER.
		/// </summary>
		protected void UpdateFiles(string directory)
		{
			string[] arrayString = new string[4];
			this.updateStatus(this.lang["msgReadDir"]);
			
			this.ClearListViewItems();			

			if (!Directory.Exists(directory))
			{
				System.Windows.Forms.MessageBox.Show(this.lang["msgDirPath"] + " " + directory + " " + this.lang["msgNotExist"],
					this.lang["msgAchtung"],MessageBoxButtons.OK,MessageBoxIcon.Warning,
				MessageBoxDefaultButton.Button1);		
			}
			else
			{
				try
				{
					string[] ay = Directory.GetFiles(directory);				
					string stringFile = "";			
					long   lFileSize = 0;
					foreach (string str in ay)
					{
						DateTime dtCreationTime, dtLastWriteTime;						
						stringFile  = str;
						FileInfo finfo = new FileInfo(stringFile);
						lFileSize = finfo.Length;
						dtCreationTime = finfo.CreationTime;
						dtLastWriteTime = finfo.LastWriteTime;
						arrayString[0] = GetPathName(stringFile);
						arrayString[1] = this.formatSize(lFileSize);
						// fix for NTFS files
						if(System.TimeZone.CurrentTimeZone.IsDaylightSavingTime(System.DateTime.Now))
						{
							// While daylight saving time is in effect now, a time stamp outside it
							// is shown one hour later; for example, a file written at 10:00 in
							// winter shows as 11:00 during summer.
							if(!System.TimeZone.CurrentTimeZone.IsDaylightSavingTime(dtCreationTime))
								arrayString[2] = this.formatDate(dtCreationTime.AddHours(1));
							else
								arrayString[2] = this.formatDate(dtCreationTime);
							if(!System.TimeZone.CurrentTimeZone.IsDaylightSavingTime(dtLastWriteTime))
								arrayString[3] = this.formatDate(dtLastWriteTime.AddHours(1));
							else
								arrayString[3] = this.formatDate(dtLastWriteTime);
						}
						else
						{
							arrayString[2] = this.formatDate(dtCreationTime);
							arrayString[3] = this.formatDate(dtLastWriteTime);
						}
						// The pattern is built for each file and matched case-insensitively
						// against FileInfo.Extension, which includes the dot, for example ".jpg".
						Regex rgx = new Regex(GlobalOptions.FILEFILTER,RegexOptions.IgnoreCase);
						// import only pictures from specific filetypes
						if(rgx.IsMatch(finfo.Extension.ToLower())==true)
						{
							ListViewItem lvi = new ListViewItem(arrayString);
							this.lvFiles.Items.Add(lvi);	
						}
					}
				}
				catch(System.IO.IOException)
				{
					System.Windows.Forms.MessageBox.Show(this.lang["msgDriveNotReady"],this.lang["msgAchtung"],MessageBoxButtons.OK,MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button1);
				}
				catch(System.UnauthorizedAccessException)
				{
					System.Windows.Forms.MessageBox.Show(this.lang["msgDriveNoAccess"],this.lang["msgAchtung"],MessageBoxButtons.OK,MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button1);
				}
				catch(Exception e)
				{
					System.Windows.Forms.MessageBox.Show(this.lang["msgError"] + " "  + e,this.lang["msgAchtung"],MessageBoxButtons.OK,MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button1);
				}	
			}

			// Reached after the catch blocks too, so "ready" is reported even after an error
			// message.
			this.updateStatus(this.lang["msgReady"]);
		}

		/// <summary>
		/// Wired to the list's Click event; it paints the file that LastSelectedItem picks.
		/// </summary>
		public void lvFiles_SelectedIndexChanged(object sender, EventArgs e)
		{
			string stringFile = this.LastSelectedItem();
			this.PaintPicture(stringFile);	
		}

		/// <summary>
		/// Wired to both KeyDown and KeyUp, so it runs twice per keystroke; each run also updates
		/// oldSelAl.
		/// </summary>
		public void OnKeyPress(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			string stringFile = this.LastSelectedItem();
			this.PaintPicture(stringFile);	
		}

		/// <summary>
		/// Returns the name of the item acted on last. Checks run in order, and a later match
		/// overrides an earlier one: a single selection or a Shift selection gives the focused
		/// item, and a Ctrl change of exactly one item gives that item. Returns an empty string
		/// when none applies.
		/// </summary>
		private string LastSelectedItem()
		{
			string stringReturn	= "";	
			ArrayList withItemsAl = new ArrayList();
			for(int i = 0; i < this.lvFiles.SelectedItems.Count;i++)
			{
				withItemsAl.Add(this.lvFiles.SelectedItems[i].Text);
			}
			// nur eine Datei ist selektiert
			if(withItemsAl.Count == 1 && this.lvFiles.FocusedItem != null)
			{
				stringReturn = this.lvFiles.FocusedItem.Text;
			}
			// SHIFT + selektion
			if((System.Windows.Forms.Control.ModifierKeys & Keys.Shift) == Keys.Shift &&
				this.lvFiles.FocusedItem != null)
			{
				stringReturn = this.lvFiles.FocusedItem.Text;
			}
			// Plus Zeichen dazu
			if((this.oldSelAl.Count - withItemsAl.Count == -1) &&
				(System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control)
			{
				// For example, with {a, b} before and {a, b, c} now while Ctrl is held, "c" is
				// returned.
				for(int i = 0; i < withItemsAl.Count; i++)
				{
					if(this.oldSelAl.Contains(withItemsAl[i]) == false)
					{
						stringReturn = (string)withItemsAl[i];
					}					
				}					
			}
			// Minus Zeichen wegnehmen
			if((this.oldSelAl.Count - withItemsAl.Count == 1) &&
				(System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control)
			{
				// For example, with {a, b, c} before and {a, c} now while Ctrl is held, "b" is
				// returned even though it is no longer selected.
				for(int i = 0; i < this.oldSelAl.Count; i++)
				{
					if(withItemsAl.Contains(this.oldSelAl[i]) == false)
					{
						stringReturn = (string)this.oldSelAl[i];
					}					
				}					
			}
			// Stores the current selection for the next call's comparison.
			this.oldSelAl.Clear();
			for(int i = 0; i < withItemsAl.Count; i++)
			{
				this.oldSelAl.Add(withItemsAl[i]);
			}
			return stringReturn;
		}
		#endregion
		#region external methods
		// invoked from MainForm, open a new view and position it relative to the main form
		public void NewForm(string viewNumber, int x , int y)
		{
			// The previous view is replaced and not closed here.
			this.view = new ImageView(viewNumber);
			this.view.PositionImage(x,y);       
			this.PaintPicture("");
			this.view.Show();
		}

		// dispatch the image output
		// used when switching views (n:m) and when opening images
		private void PaintPicture(string fileName)
		{			
			// An empty name paints nothing; otherwise the file name is joined to the selected
			// node's directory path.
			if(fileName != "")
			{
				fileName = this.tvFolders.SelectedNode.Tag + "\\" + fileName;
				string extension = VelvoTor.GetFileExtension(fileName).ToLower();
				// Only these lowercased results of VelvoTor.GetFileExtension are sent to the view;
				// all other files are ignored.
				switch(extension)
				{
					case "mnewbmp":
					case "bmp":
					case "emf":
					case "jpg":
					case "jpeg":
					case "ico":
					case "png":
					case "tif":
					case "tiff":
					case "wmf":
					case "exif":
					case "gif":
						view.ShowImage("",fileName);
						break;
				}
			}
		}
		#endregion

		internal void UpdateUI()
		{
			// A new Language picks up the current GlobalOptions.LANGUAGE before the headers are
			// renamed and the view is updated.
			this.lang = new Lang.Language();
			this.RenameListViewHeader();

			this.view.UpdateUI();
		}
		
	}
}
