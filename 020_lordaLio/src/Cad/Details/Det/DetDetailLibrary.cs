/*
 * Keeps details as .det files and wall types as .wty files in one folder, the stickframe path.
 * Each Get or Contains call asks the base class first and only then reads the matching file,
 * storing the result in DetailCache or WallTypeCache; WallTypes and Details enumerate the folder
 * through those same calls. A FileSystemWatcher on *.det files removes a detail from DetailCache
 * when its file changes, is deleted or renamed, so the next GetDetail rereads it. Setting
 * StickFramePath reinitialises the library and rebuilds that watcher.
 */
using lordaLio.Collections;
using lordaLio.Formatters;
using System;
using System.Collections.Generic;
using System.IO;

namespace lordaLio.Cad.Details.Det
{
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public class DetDetailLibrary : DetailLibrary
	{
		private string stickframePath;

		private FileSystemWatcher detailWatcher;

		/// <summary>
		/// Rebuilds the watcher for the current folder; a missing folder or a null path sets
		/// nothing up and leaves any earlier watcher as it is.
		/// </summary>
		private void InitialiseDetailWatcher()
		{
			if (!Directory.Exists(stickframePath))
			{
				return;
			}
			// The old watcher is stopped, unhooked and disposed first so the previous folder no
			// longer evicts entries.
			if (detailWatcher != null)
			{
				detailWatcher.EnableRaisingEvents = false;
				detailWatcher.Changed -= new FileSystemEventHandler(DetailWatcher_Changed);
				detailWatcher.Deleted -= new FileSystemEventHandler(DetailWatcher_Changed);
				detailWatcher.Renamed -= new RenamedEventHandler(DetailWatcher_Changed);
				detailWatcher.Dispose();
				detailWatcher = null;
			}
			// Only *.det files are watched; changes to .wty files are not seen.
			detailWatcher = new FileSystemWatcher(stickframePath, "*.det");
			detailWatcher.Changed += new FileSystemEventHandler(DetailWatcher_Changed);
			detailWatcher.Deleted += new FileSystemEventHandler(DetailWatcher_Changed);
			detailWatcher.Renamed += new RenamedEventHandler(DetailWatcher_Changed);
			// Only last-write changes raise Changed; file-name changes let Deleted and Renamed fire
			// for files matching the filter.
			detailWatcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName;
			detailWatcher.EnableRaisingEvents = true;
		}

		//Protected and Private Methods
		private void DetailWatcher_Changed(object sender, FileSystemEventArgs e)
		{
			// The cache key is the bare file name, e.g. C:\Walls\H1A.det gives H1A; for Renamed,
			// FullPath is the new name.
			String detailName = Path.GetFileNameWithoutExtension(e.FullPath);
			DetailCache.Remove(detailName);
		}

		protected override void InitialiseLibrary()
		{
			// Base setup runs before the watcher is rebuilt.
			base.InitialiseLibrary();
			InitialiseDetailWatcher();
		}

		//Constructors
		public DetDetailLibrary()
			: base()
		{ }

		public DetDetailLibrary(UnitSystem unitSystem) : base(unitSystem)
		{ }

		public DetDetailLibrary(string stickframePath)
		{
			// Goes through the setter, so the library is initialised and the watcher started.
			StickFramePath = stickframePath;
		}

		public DetDetailLibrary(string stickframePath, UnitSystem unitSystem)
			: this(unitSystem)
		{
			// The unit system is already set by this(unitSystem) when the setter runs
			// InitialiseLibrary.
			StickFramePath = stickframePath;
		}

		//Public Methods
		public override WallType CreateWallType(string name)
		{
			// The new wall type is neither cached nor written to disk; Save(WallType) does both.
			return new DetWallType(name) { Library = this };
		}

		//Accessors
		public string StickFramePath
		{
			set
			{
				stickframePath = value;
				// Every assignment, even of the same path, reinitialises the library and replaces
				// the watcher.
				InitialiseLibrary();
			}
			get { return stickframePath; }
		}

		//Public Methods
		public override Detail CreateDetail(String name)
		{
			return new DetDetail(this, name);
		}

		public override IEnumerable<WallType> WallTypes()
		{
			// Runs lazily on the first MoveNext, and a null or missing folder throws then; each
			// file goes through GetWallType, so cached entries are reused.
			foreach (String s in Directory.GetFiles(stickframePath, "*.wty"))
			{
				yield return GetWallType(Path.GetFileNameWithoutExtension(s));
			}
		}

		protected WallType LoadWallType(String type)
		{
			string wallTypePath = Path.Combine(stickframePath, type + ".wty");
			if (!File.Exists(wallTypePath))
				return null;

			string name = Path.GetFileNameWithoutExtension(wallTypePath);
			HsbMap map = new HsbMap(wallTypePath, FormatterEngineType.Auto);
			WallType wallType = new DetWallType(name, map, UnitSystem);
			wallType.Library = this;
			// Cached under the upper-cased name, the same key Save(WallType) uses, e.g. ext140
			// becomes EXT140.
			WallTypeCache[wallType.Name.ToUpper()] = wallType;
			return wallType;
		}

		public override bool ContainsDetail(String name)
		{
			// A matching file on disk also counts, and it is loaded into the cache as a side
			// effect.
			if (base.ContainsDetail(name))
				return true;

			string detailPath = Path.Combine(stickframePath, name + ".det");
			if (File.Exists(detailPath))
			{
				GetDetail(name);
				return true;
			}
			return false;
		}

		public override void RemoveDetail(String name)
		{
			base.RemoveDetail(name);
			// The file is deleted after the base removal; the watcher then raises Deleted and
			// evicts the name again.
			String detailPath = Path.Combine(stickframePath, name + ".det");
			if (File.Exists(detailPath))
				File.Delete(detailPath);
		}

		public override void RemoveWallType(string name)
		{
			base.RemoveWallType(name);
			string wallTypePath = Path.Combine(stickframePath, name + ".wty");
			if (File.Exists(wallTypePath))
				File.Delete(wallTypePath);

		}

		public override void Save(Detail detail)
		{
			// Watcher events are off during the write and the key rewrite so the entry cached
			// below is not evicted by its own save.
			if (detailWatcher != null)
				detailWatcher.EnableRaisingEvents = false;
			DetDetail det = detail as DetDetail;
			if (det == null)
				return;
			det.Library = this;
			String path = Path.Combine(stickframePath, det.Name + ".det");
			det.ToMap().WriteToFile(path, FormatterEngineType.Auto);
			ConvertKeysToLower(path);
			DetailCache[detail.Name] = det;
			if (detailWatcher != null)
				detailWatcher.EnableRaisingEvents = true;
		}

		public override Detail GetDetail(String name)
		{
			// A null from the base means not loaded yet; the file is then read, or null returned
			// if it does not exist.
			Detail detail = base.GetDetail(name);
			if (detail != null)
				return detail;

			String path = Path.Combine(stickframePath, name + ".det");
			if (!File.Exists(path))
				return null;

			detail = LoadDetail(path);
			return detail;
		}

		public override WallType GetWallType(string type)
		{
			WallType wt = base.GetWallType(type);
			if (wt != null)
				return wt;
			wt = LoadWallType(type);
			return wt;
		}

		public override System.Collections.Generic.IEnumerable<Detail> Details()
		{
			foreach (String s in Directory.GetFiles(stickframePath, "*.det"))
			{
				yield return GetDetail(Path.GetFileNameWithoutExtension(s));
			}
		}

		private Detail LoadDetail(string path)
		{
			HsbMap str = new HsbMap(path, FormatterEngineType.Auto);
			// The name comes from the file name, matching the key DetailWatcher_Changed removes.
			Detail detail = new DetDetail(Path.GetFileNameWithoutExtension(path), str, UnitSystem, this);
			detail.Library = this;
			DetailCache[detail.Name] = detail;
			return detail;
		}

		public override bool ContainsWallType(string name)
		{
			if (base.ContainsWallType(name))
				return true;

			string wallTypePath = Path.Combine(stickframePath, name + ".wty");
			if (File.Exists(wallTypePath))
			{
				LoadWallType(name);
				return true;
			}
			return false;

		}

		public override void Save(WallType wallType)
		{
			// Only a DetWallType is written, anything else is ignored; no watcher toggling is
			// needed because .wty files are not watched.
			DetWallType det = wallType as DetWallType;
			if (det == null)
				return;
			wallType.Library = this;
			String path = Path.Combine(stickframePath, wallType.Name + ".wty");
			det.ToMap().WriteToFile(path, FormatterEngineType.Auto);
			WallTypeCache[wallType.Name.ToUpper()] = wallType;
		}

		/// <summary>
		/// Rewrites the file treating lines as alternating key and value, starting with a key: key
		/// lines are lowercased, value lines kept, and a key line reading `end in any case loses
		/// its backtick. E.g. BE, Wall A, `END, x becomes be, Wall A, end, x; a value spread over
		/// several lines would shift the alternation.
		/// </summary>
		private void ConvertKeysToLower(string filename)
		{
			string s = string.Empty;
			// The whole file is read and closed first because the writer below truncates it.
			using (StreamReader rdr = new StreamReader(new FileStream(filename, FileMode.Open, FileAccess.Read)))
				s = rdr.ReadToEnd();

			// Written back with Encoding.Default.
			using (StreamWriter wtr = new StreamWriter(filename, false, System.Text.Encoding.Default))
			{
				using (StringReader rdr = new StringReader(s))
				{
					string strLine = string.Empty;
					bool isKey = true;
					while ((strLine = rdr.ReadLine()) != null)
					{
						if (isKey)
						{
							if (strLine.Equals("`end", StringComparison.OrdinalIgnoreCase))
							{
								strLine = strLine.TrimStart(new char[] { '`' });
							}
							strLine = strLine.ToLower();
						}
						wtr.WriteLine(strLine);
						isKey = !isKey;
					}
					rdr.Close();
				}
				wtr.Close();
			}
		}
	}
}
