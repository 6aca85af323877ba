// Stand-in for ShellLib.ShellFileOperation, the Windows shell file-operation wrapper (SHFileOperation)
// that SolreVex's MainForm calls and no package registry serves. It holds only the members MainForm
// uses and does the work itself with System.IO: no shell dialog, no recycle bin.
using System.IO;

namespace ShellLib
{
	public class ShellFileOperation
	{
		public enum FileOperations
		{
			FO_MOVE = 1,
			FO_COPY = 2,
			FO_DELETE = 3
		}

		public FileOperations Operation;
		public string[] SourceFiles = new string[0];
		public string[] DestFiles = new string[0];

		/// <summary>
		/// Moves, copies or deletes each source file (to the destination at the same index).
		/// Returns false as soon as one of them fails: missing source, existing target, I/O error.
		/// </summary>
		public bool DoOperation()
		{
			try
			{
				for (int i = 0; i < SourceFiles.Length; i++)
				{
					if (!File.Exists(SourceFiles[i]))
						return false;
					switch (Operation)
					{
						case FileOperations.FO_COPY:
							File.Copy(SourceFiles[i], DestFiles[i]);
							break;
						case FileOperations.FO_MOVE:
							File.Move(SourceFiles[i], DestFiles[i]);
							break;
						default:
							File.Delete(SourceFiles[i]);
							break;
					}
				}
				return true;
			}
			catch (IOException)
			{
				return false;
			}
			catch (System.UnauthorizedAccessException)
			{
				return false;
			}
		}
	}
}
