/*
 * Records a path to copy, either a directory or a file, together with the copy level it belongs
 * to.
 */
using System;
using System.IO;

namespace zenraVio.Files
{
	public class DirOrFileData
	{
		public DirOrFileData(DirectoryInfo di, int iLevelUsedToCopy)
		{
			// A null DirectoryInfo or FileInfo leaves the path empty, so IsDirectory and IsFile
			// then both report false.
			DirectoryPath = di != null ? di.FullName : "";

			LevelUsedToCopy = iLevelUsedToCopy;
		}

		public DirOrFileData(FileInfo fi, int iLevelUsedToCopy)
		{
			FilePath = fi != null ? fi.FullName : "";

			LevelUsedToCopy = iLevelUsedToCopy;
		}

		#region Properties
		public string DirectoryPath { get; private set; } = "";
		public string FilePath { get; private set; } = "";
		public bool IsDirectory
		{
			get { return !string.IsNullOrEmpty(DirectoryPath) ? true : false; }
		}
		public bool IsFile
		{
			get { return !string.IsNullOrEmpty(FilePath) ? true : false; }
		}
		public Int32 LevelUsedToCopy { get; private set; }
		#endregion Properties
	}
}
