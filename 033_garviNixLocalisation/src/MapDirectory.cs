/*
 * Holds a directory path and raises DirectoryChanged whenever a different path is assigned;
 * strings convert implicitly to new instances.
 */
using System;

namespace garviNix.Localisation
{
	public sealed class MapDirectory
	{
		private string directoryPath;
		public event EventHandler DirectoryChanged;

		public MapDirectory(string directoryPath)
		{
			// Assigning through the property fires no event here, since nothing can have
			// subscribed yet.
			DirectoryPath = directoryPath;
		}

		public string DirectoryPath
		{
			get { return directoryPath; }
			set
			{
				if (directoryPath == value)
					return;

				directoryPath = value;
				OnDirectoryPathChanged();
			}
		}

		private void OnDirectoryPathChanged()
		{
			var eh = DirectoryChanged;
			if (eh != null)
				eh(this, EventArgs.Empty);
		}

		public static implicit operator MapDirectory(string path)
		{
			return new MapDirectory(path);
		}
	}
}
