using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace SolreVex
{
	// Summary:
	//		Now you can open a directory selecting dialog, without the necessity of
	//		having the Microsft Active Directory Browser installed.

	public
		class OpenDirectoryDialog : System.Windows.Forms.Design.FolderNameEditor
	{
		FolderNameEditor.FolderBrowser folderDialog;
        
		public OpenDirectoryDialog()
		{
			folderDialog = new FolderNameEditor.FolderBrowser();
			// The browser must exist before Initialize runs, because Initialize hands it to the
			// base editor's InitializeDialog to configure.
			Initialize();
		}
        
		public string GetFolder()
		{
			// A cancelled dialog gives an empty path, not the folder chosen on an earlier call.
			if (folderDialog.ShowDialog() != DialogResult.OK) return "";
			return folderDialog.DirectoryPath;
		}
        
		protected void Initialize()
		{			
			this.InitializeDialog(folderDialog);
		}
	}
}
