/*
 * Lists the files of a folder as FileData records holding folder, name and extension, optionally
 * filtered by an extension list and optionally walking all subfolders depth first. Every
 * constructor that takes a path stores its settings in fields and fills FileList at once by
 * calling getFiles. getFiles reads its folder from the Path field rather than a parameter, so each
 * recursive step rewrites Path to a subfolder and restores it afterward.
 */
using System;
using System.IO;
using System.Collections;

namespace RecursiveFileExplorer
{
	/// <summary>
	/// Summary description for FileData.
	/// </summary>
	public class FileData
	{
		private string myPath;
		private string myName;
		private string myExtension;

		public FileData()
		{
			
		}

		public FileData(string strPath, string strName, string strExtension)
		{
			myPath = strPath;
			myName = strName;
			myExtension = strExtension;
		}

		public string Path
		{
			get{return myPath;}
		}
		public string Name
		{
			get{return myName;}
		}
		public string Extension
		{
			get{return myExtension;}
		}

		/// <summary>
		/// Lists and other controls that show objects through ToString display just the file name.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}

	public class FileExplorer
	{
		//I find this public
		public ArrayList FileList = new ArrayList();
		/// <summary>
		/// Null or empty keeps every file; otherwise a file is kept when its extension equals an
		/// entry's ToString exactly, dot and case included, so ".jpg" matches "a.jpg" but not
		/// "b.JPG".
		/// </summary>
		public ArrayList Extensions = null;

		//members used for passing values from one call to the indexDirectory function
		private string Path = "";
		/// <summary>
		/// Stays true only with the parameterless constructor; the path-only and
		/// path-with-extensions constructors clear it.
		/// </summary>
		private bool Recursive = true;

		public FileExplorer()
		{
		}

		public FileExplorer(string path)
		{
			Path = path;
			Recursive = false;
			FileList = getFiles();
		}

		public FileExplorer(string path, ArrayList extensions)
		{
			Path = path;
			Extensions = extensions;
			Recursive = false;
			FileList = getFiles();
		}

		public FileExplorer(string path, bool recursive)
		{
			Path = path;
			Recursive = recursive;
			FileList = getFiles();
		}

		public FileExplorer(string path, ArrayList extensions, bool recursive)
		{
			Path = path;
			Extensions = extensions;
			Recursive = recursive;
			FileList = getFiles();
		}





		public ArrayList getFiles()
		{
			DirectoryInfo dirInfo = new DirectoryInfo(Path);
			FileInfo[] files;
			DirectoryInfo[] dirs;

			ArrayList alRetval = new ArrayList();
			
			if (!dirInfo.Exists)
				throw new Exception("Source directory doesn't exist: " + Path);

			files = dirInfo.GetFiles();
	
			foreach(FileInfo fi in files) 
			{
				//check extensions(includes sub folders)
				if (Extensions == null || Extensions.Count == 0)
				{
					alRetval.Add(new FileData(fi.DirectoryName,fi.Name,fi.Extension));
				}
				else
				{
					if(checkFile(fi.Extension))
					{
						alRetval.Add(new FileData(fi.DirectoryName,fi.Name,fi.Extension));
					}
				}
			}
			files = null;

			if(Recursive)
			{
				// The folder of this call, which Path names again once its subfolders are listed.
				string path = Path;
				dirs = dirInfo.GetDirectories();
			
				foreach (DirectoryInfo di in dirs) 
				{
					//recursively call function for sub directories
					Path = di.FullName;
				
					// Subfolder results are copied in after this folder's own files, so a root
					// holding a.jpg and sub/b.jpg yields a.jpg then b.jpg.
					ArrayList al = getFiles();
				
					for(int j=0;j<al.Count;j++)
					{
						FileData fd = (FileData) al[j];
						alRetval.Add(new FileData(fd.Path,fd.Name,fd.Extension));
					}
				}
				Path = path;
				dirs = null;
			}

			dirInfo = null;

			return alRetval;
		}

		private bool checkFile(string strExtension)
		{
			bool missing = true;
			for(int i=0;i<Extensions.Count;i++)
			{
				if (Extensions[i].ToString() == strExtension)
				{
					missing = false;
				}
			}
			if (missing)
			{
				return false;
			}
			return true;
		}

		
		
	}
}
