/*
 * Base for tools that, in Debug mode, dump an HsbMap to a Dxx file for inspection. Subclasses name
 * two folders: one under ProjectLocation, and a fallback under the local application data folder.
 * The fallback is used when the project folder is missing or cannot be created. Both write methods
 * resolve the folder through GetDebugFolder on every call and overwrite a fixed file name.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using lordaLio.Collections;
using lordaLio.Formatters;

namespace lordaLio.Tools
{
	public abstract class MapDebugHelper
	{
		/// <summary>
		/// Name of the subfolder created at the root of the project.
		/// </summary>
		protected abstract string ProjectApplicationSubfolder { get; }

		/// <summary>
		/// If it is not possible to find or create the project application folder, this folder will be created in the local application data folder.
		/// </summary>
		protected abstract string FallBackApplicationSubfolder { get; }

		protected bool Debug { get { return DebugRun.Debug; } }
		private LogHelper LogHelper = new LogHelper(typeof(MapDebugHelper));

		protected MapDebugHelper()
		{
		}

		public string ProjectLocation { get; set; }
		public string GetDebugFolder
		{
			get
			{
				// Directory.Exists returns false for a null or empty path, so an unset
				// ProjectLocation goes straight to the fallback.
				if (Directory.Exists(ProjectLocation))
				{
					string folder = Path.Combine(ProjectLocation, ProjectApplicationSubfolder);
					try
					{
						if (!Directory.Exists(folder))
							Directory.CreateDirectory(folder);
						LogHelper.Log.Trace("GetDebugFolder:" + folder);
						return folder;
					}
					catch (Exception e)
					{
						// The creation error is logged only in Debug mode; either way the fallback
						// folder is used.
						if (Debug)
						{
							var message = "Error creating project folder:" + e.Message;
							LogHelper.Log.Error(e, message);
						}
					}
				}

				var fallback = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				LogHelper.Log.Trace("GetDebugFolder:Project folder not available. Using user temp folder.");
				string localFolder = Path.Combine(fallback, FallBackApplicationSubfolder);
				if (!Directory.Exists(localFolder))
					Directory.CreateDirectory(localFolder);
				LogHelper.Log.Trace("GetDebugFolder:" + localFolder);
				return localFolder;
			}
		}
		public string DebugWriteFromGarviNixModleMapFile(HsbMap modelMapIn)
		{
			// The result is the written file's path on success, the error text on failure, and an
			// empty string when Debug is off or the map is null.
			if (!Debug || modelMapIn == null)
				return string.Empty;
			string localFile = "";
			try
			{
				localFile = Path.Combine(GetDebugFolder, "FromGarviNix.dxx");
				modelMapIn.WriteToFile(localFile, FormatterEngineType.Dxx);
				return localFile;
			}
			catch (Exception e)
			{
				string message = "DebugWriteFromGarviNixModleMapFile: Error trying to write debug modelMapIn file from model map: " + localFile + "\n" + e.Message;
				LogHelper.Log.Error(e, message);
				return message;
			}
		}
		public string DebugWriteToGarviNixModleMapFile(HsbMap modelMapOut)
		{
			if (!Debug || modelMapOut == null)
				return string.Empty;

			string localFile = "";
			try
			{

				// Same flow as the method above, but writing to a separate file name, so both
				// dumps can exist at once.
				localFile = Path.Combine(GetDebugFolder, "ToGarviNix.dxx");
				modelMapOut.WriteToFile(localFile, FormatterEngineType.Dxx);
				return localFile;
			}
			catch (Exception e)
			{
				string message = "DebugWriteToGarviNixModleMapFile: Error trying to write debug modelMapOut file from model map: " + localFile + "\n" + e.Message;
				LogHelper.Log.Error(e, message);
				return message;
			}
		}
	}
}
