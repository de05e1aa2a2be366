/*
 * Keeps a list of opening catalogue entries, each keyed by a stick frame style name and a number
 * of floors to carry, and copies a matching entry's data onto an OpeningStickFrame. Entries are
 * loaded from and saved to OpeningSFCat.dat under the project's wall detail path through an
 * HsbMap. They live in an observable collection whose change handler sets each added entry's
 * Parent to this catalogue and clears it on removal, and copying reads the unit system through
 * that Parent. Unit conversion rebuilds every entry through a map round trip, so entry objects
 * taken before a conversion are no longer in the catalogue. The usual path is OpenCatalog or Open,
 * then GetCatalogueEntry, then the static CopyToOpeningStickFrame.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Xml.Serialization;
using NLog;
using lordaLio.Formatters;
using lordaLio.Geometry;
using lordaLio.BraneFen;
using lordaLio.Collections;


namespace lordaLio.Cad.Details
{
   [Obsolete("The detail API have been moved to hsbDetails.dll")]
   public sealed class OpeningCatalogue
   {
      private static LogHelper LogHelper = new LogHelper(typeof(OpeningCatalogue));
      /// <summary>
      /// Only the reference is readonly. Adding or removing through this collection fires
      /// Entries_CollectionChanged, which is what keeps each entry's Parent pointing at its
      /// catalogue.
      /// </summary>
      readonly ObservableCollection<OpeningCatalogueEntry> Entries;
      /// <summary>
      /// Set from the loaded map in LoadFromMap and compared against a target system to decide
      /// whether Convert must run.
      /// </summary>
      public UnitSystem UnitSystem { get; set; }

      /// <summary>
      /// Opens the project catalogue and looks up the entry for the opening's style and number of
      /// floors. If there is no exact match, it takes the first entry with the same style, ignoring
      /// floors. For example, if the opening is style W1 with a floors value that has no entry, but
      /// W1 exists with another floors value, that entry is applied and its floors value overwrites
      /// the opening's.
      /// </summary>
      public static bool ResolveAndApplyCatalogue(OpeningStickFrame opening, ProjectInfo projectInfo)
      {
         if ((opening == null) || (projectInfo == null))
            return false;

         // The catalogue is opened before CatalogUsage is checked, so a missing catalogue file is
         // created even when the method then returns false because usage is None.
         OpeningCatalogue catalogue = OpeningCatalogue.OpenCatalog(projectInfo);
         if (catalogue == null)
            return false;

         if (opening.CatalogUsage == OpeningCatalogUsage.None)
            return false;

         if (string.IsNullOrEmpty(opening.StickFrameStyleName))
            return false;

         NumberOfFloorsToCarry numberOfFloorsToCarry = opening.NumberOfFloorsToCarry;
         string styleNameSF = opening.StickFrameStyleName;

         OpeningCatalogueEntry catalogEntry = catalogue.GetCatalogueEntry(styleNameSF, numberOfFloorsToCarry);
         if (catalogEntry == null)
            catalogEntry = catalogue.GetCatalogueEntry(styleNameSF);

         if (catalogEntry == null)
            return false;

         return CopyToOpeningStickFrame(opening, catalogEntry, opening.CatalogUsage);
      }
      /// <summary>
      /// There is no duplicate check, so the same style and floors pair can appear twice. Lookups
      /// then return the first one in insertion order.
      /// </summary>
      public bool AddCatalogEntry(OpeningCatalogueEntry openingCatalogEntry)
      {
         if (openingCatalogEntry == null)
            return false;

         Entries.Add(openingCatalogEntry);
         return true;
      }

      /// <summary>
      /// Returns false when the entry is not in the list. On success the change handler clears its
      /// Parent.
      /// </summary>
      public bool RemoveCatalogEntry(OpeningCatalogueEntry openingCatalogEntry)
      {
         if (openingCatalogEntry == null)
            return false;

         return Entries.Remove(openingCatalogEntry);
      }

      /// <summary>
      /// The handler is attached before any entry is added, so every entry added afterwards,
      /// including those from LoadFromMap, gets its Parent set.
      /// </summary>
      OpeningCatalogue()
      {
         Entries = new ObservableCollection<OpeningCatalogueEntry>();
         Entries.CollectionChanged += Entries_CollectionChanged;
      }

      /// <summary>
      /// A Replace action carries both NewItems and OldItems. A Reset from Clear carries neither,
      /// which is why LoadFromMap clears Parent by hand.
      /// </summary>
      void Entries_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
         if (e.NewItems != null)
         {
            foreach (var m in e.NewItems)
               ((OpeningCatalogueEntry)m).Parent = this;
         }
         if (e.OldItems != null)
         {
            foreach (var m in e.OldItems)
               ((OpeningCatalogueEntry)m).Parent = null;
         }

      }

      internal OpeningCatalogue(HsbMap map)
         : this()
      {
         LoadFromMap(map);
      }

      #region CopyToOpeningSF

      /// <summary>
      /// Builds the path with a backslash and, unlike OpenCatalog, never creates the file. The
      /// catalogue stays in the file's own unit system, and only the exact style and floors match
      /// is tried.
      /// </summary>
      internal static bool CopyToOpeningStickFrame(OpeningStickFrame openingSF, ProjectInfo projectInfo, OpeningCatalogUsage catalogUsage)
      {
         if (projectInfo == null || openingSF == null)
            return false;

         if (catalogUsage == OpeningCatalogUsage.None)
            return false;

         string file = projectInfo.WallDetailPath + "\\OpeningSFCat.dat";
         if (!File.Exists(file))
            return false;

         OpeningCatalogue catalogue = new OpeningCatalogue(new HsbMap(file));
         if (catalogue == null)
            return false;

         return catalogue.CopyToOpeningStickFrame(openingSF, catalogUsage);
      }

      /// <summary>
      /// Overwrite all properties based on the passed catalog entry.
      /// </summary>
      /// <returns>True if catalog was copied to opening SF</returns>
      public bool CopyToOpeningStickFrame(OpeningStickFrame openingSF)
      {
         // Defaults to InitializeWithGeometry, so the opening's data and outline are both rebuilt.
         return CopyToOpeningStickFrame(openingSF, OpeningCatalogUsage.InitializeWithGeometry);
      }

      /// <summary>
      /// Overwrite all properties based on the passed catalog entry.
      /// </summary>
      /// <returns>True if catalog was copied to opening SF</returns>
      public bool CopyToOpeningStickFrame(OpeningStickFrame openingSF, OpeningCatalogUsage catalogUsage)
      {
         // openingSF must not be null, since its properties are read directly. There is no
         // fallback to a style-only match here.
         OpeningCatalogueEntry catalogEntry = GetCatalogueEntry(openingSF.StickFrameStyleName, openingSF.NumberOfFloorsToCarry.ToInt());
         if (catalogEntry == null)
            return false;

         return OpeningCatalogue.CopyToOpeningStickFrame(openingSF, catalogEntry, catalogUsage);
      }

      /// <summary>
      /// Works only for an entry that is inside a catalogue, because the unit system to compare
      /// against comes from its Parent.
      /// </summary>
      public static bool CopyToOpeningStickFrame(OpeningStickFrame openingSF, OpeningCatalogueEntry catalogEntry, OpeningCatalogUsage catalogUsage)
      {
         if (catalogUsage == OpeningCatalogUsage.None)
            return false;

         if (catalogEntry.Parent == null)
            return false;

         var unitSystem = new UnitSystem(openingSF.LengthUnit, openingSF.AngleUnit);
         if (unitSystem != catalogEntry.Parent.UnitSystem)
         {
            catalogEntry.Parent.Convert(unitSystem);
            catalogEntry = catalogEntry.Parent.GetCatalogueEntry(catalogEntry.StickFrameStyleName, catalogEntry.NumberOfFloorsToCarry);
         }

         if (catalogEntry == null)
            return false;

         #region TakeOnCatalogStyleValues

         // Style values are taken for every usage except None. OpeningSFData is cloned so that the
         // opening and the catalogue entry do not share one data object.
         openingSF.NumberOfFloorsToCarry = catalogEntry.NumberOfFloorsToCarry;
         openingSF.StickFrameStyleName = catalogEntry.StickFrameStyleName;
         openingSF.CatalogUsage = catalogUsage;
         openingSF.OpeningSFData = catalogEntry.OpeningSFData.Clone() as OpeningStickFrameData;
         #endregion

         #region InitializeWithGeometry
         // Only these two usages also replace OpeningData and the outline. Any other usage returns
         // after the style values.
         if (catalogUsage == OpeningCatalogUsage.StyleBasedWithGeometry ||
             catalogUsage == OpeningCatalogUsage.InitializeWithGeometry)
         {
            #region TakeOnCatalogData
            openingSF.OpeningData = catalogEntry.OpeningData.Clone() as OpeningData;
            #endregion

            #region SetRectanglePoints
            // A null CoordSys returns false, but the style values and OpeningData assigned above
            // stay on the opening.
            CoordSys cs = openingSF.CoordSys;
            if (cs == null)
               return false;

            // Width and height are read only after the catalogue OpeningData has been assigned to
            // the opening.
            double width = openingSF.RoughWidth;
            double height = openingSF.RoughHeight;
            Point3d pt1 = openingSF.Point1; // Insertion
            // The corners go counter-clockwise in the opening's plane. For example, with pt1 at
            // (0,0,0), VecX (1,0,0), VecY (0,1,0), a width of 900 and a height of 1200, the
            // corners are (900,0,0), (900,1200,0) and (0,1200,0).
            Point3d pt2 = pt1 + cs.VecX * width;
            Point3d pt3 = pt1 + cs.VecX * width + cs.VecY * height;
            Point3d pt4 = pt1 + cs.VecY * height;
            PLine shape = new PLine(new Point3dCollection { pt1, pt2, pt3, pt4 });
            openingSF.Shape = shape;
            openingSF.Point1 = pt1;
            openingSF.Point2 = pt2;
            #endregion

            return true;
         }
         #endregion

         return true;
      }
      #endregion

      #region OpenCatalog

      /// <summary>
      /// Returns null when the wall detail folder is missing. If the catalogue file is missing, an
      /// empty one is created so that SaveCatalog, which needs an existing file, can write to it
      /// later. The loaded catalogue is converted to the project's length and angle units.
      /// </summary>
      public static OpeningCatalogue OpenCatalog(ProjectInfo projectInfo)
      {
         if (projectInfo == null)
            return null;

         String configDir = projectInfo.WallDetailPath;
         if (!Directory.Exists(configDir))
            return null;

         string fileName = Path.Combine(configDir, "OpeningSFCat.dat");
         if (!File.Exists(fileName))
         {
            try
            {
               var fs = File.Create(fileName);
               fs.Dispose();
            }
            catch (Exception e)
            {
               LogHelper.Log.ErrorException("Could not create opening catalog file", e);
               return null;
            }
         }

         if (!File.Exists(fileName))
            return null;

         // Open catches any load error, logs it and returns null.
         return Open(fileName, new UnitSystem(projectInfo.LengthUnit, projectInfo.AngleUnit));
      }

      /// <summary>
      /// Resolves the same file as OpenCatalog but does not create it. If the file is absent, the
      /// string overload returns false.
      /// </summary>
      public bool SaveCatalog(ProjectInfo projectInfo)
      {
         try
         {
            if (projectInfo == null)
               return false;

            string configDir = projectInfo.WallDetailPath;
            if (!Directory.Exists(configDir))
               return false;

            string fileName = Path.Combine(configDir, "OpeningSFCat.dat");
            return SaveCatalog(fileName);
         }
         catch (Exception e)
         {
            LogHelper.Log.Error("Error writing catalog: " + e.Message);
            return false;
         }
      }

      public bool SaveCatalog(string fileName)
      {
         try
         {
            if (!File.Exists(fileName))
               return false;

            // The map is written in the catalogue's current UnitSystem. After Open this is the
            // requested unit system, which may differ from the system the file held before.
            var map = ToMap();
            if (map == null)
               return false;

            map.WriteToFile(fileName, FormatterEngineType.Auto);
            return true;
         }
         catch (Exception e)
         {
            LogHelper.Log.Error("Error writing catalog: " + e.Message);
            return false;
         }
      }

      /// <summary>
      /// Any exception while reading or converting is logged, and null is returned instead of being
      /// thrown.
      /// </summary>
      public static OpeningCatalogue Open(string filename, UnitSystem unitSystem)
      {
         if (!File.Exists(filename))
            return null;

         try
         {
            HsbMap map = new HsbMap(filename);
            OpeningCatalogue cat = new OpeningCatalogue();
            cat.LoadFromMap(map);
            if (cat.UnitSystem != unitSystem)
               cat.Convert(unitSystem);
            return cat;
         }
         catch (Exception e)
         {
            LogHelper.Log.ErrorException("Error loading the catalog file. Message: " + e.Message, e);
            return null;
         }
      }

      /// <summary>
      /// Replaces all entries with those in the map. An item is skipped when it has no OpeningSF
      /// child map or an empty EntryName, or when Create returns null.
      /// </summary>
      void LoadFromMap(HsbMap map)
      {
         if (map == null)
            return;

         this.UnitSystem = new UnitSystem(map.UnitSystem.LengthUnit, map.UnitSystem.AngleUnit);
         // Clear raises a Reset with no OldItems, so the handler cannot detach these entries.
         // Their Parent is cleared here first.
         foreach (var oldEntry in Entries)
            oldEntry.Parent = null;
         Entries.Clear();
         foreach (var item in map.GetEntries<HsbMap>("OpeningSFCat"))
         {
            // A map keyed "Null" is the default returned when the child is absent, and that key is
            // the signal to skip the item.
            var mapOpeningSF = item.Get<HsbMap>("OpeningSF", new HsbMap("Null"));
            if (mapOpeningSF.Key == "Null")
               continue;

            String catalogEntryName = item.Get<String>("EntryName", String.Empty);
            if (string.IsNullOrEmpty(catalogEntryName))
               continue;

            OpeningCatalogueEntry openingCatalogEntry = OpeningCatalogueEntry.Create(catalogEntryName, mapOpeningSF);
            if (openingCatalogEntry != null)
               Entries.Add(openingCatalogEntry);
         }
      }
      #endregion

      #region Accessors
      /// <summary>
      /// Returns the live collection, not a copy. Enumerating it while Add, Remove, Convert or a
      /// load changes it throws InvalidOperationException.
      /// </summary>
      public IEnumerable<OpeningCatalogueEntry> GetCatalogueEntries()
      {
         return Entries;
      }

      public IEnumerable<OpeningCatalogueEntry> GetCatalogueEntries(OpeningType openingType)
      {
         // The query is deferred, so it reflects the entries at the time it is enumerated.
         var query = from catalogEntry in Entries
                     where catalogEntry.OpeningData.Type == openingType
                     select catalogEntry;

         return query;
      }

      public OpeningCatalogueEntry GetCatalogueEntry(OpeningStickFrame openingStickFrame)
      {
         if (openingStickFrame == null)
            return null;

         return GetCatalogueEntry(openingStickFrame.StickFrameStyleName, openingStickFrame.NumberOfFloorsToCarry);
      }

      public OpeningCatalogueEntry GetCatalogueEntry(string styleNameSF, NumberOfFloorsToCarry numberOfFloorsToCarry)
      {
         return GetCatalogueEntry(styleNameSF, (int)numberOfFloorsToCarry);
      }

      public OpeningCatalogueEntry GetCatalogueEntry(string styleNameSF, int numberOfFloorsToCarry)
      {
         // Style names are compared ignoring case. Count and ElementAt each enumerate the query,
         // and the first match in insertion order is returned.
         var query = from catalogEntry in Entries
                     where String.Compare(catalogEntry.StickFrameStyleName, styleNameSF, true) == 0 &&
                     catalogEntry.NumberOfFloorsToCarry == numberOfFloorsToCarry.ToNumberOfFloorsToCarry()
                     select catalogEntry;
         if (query.Count() > 0)
            return query.ElementAt(0);

         return null;
      }

      public OpeningCatalogueEntry GetCatalogueEntry(string styleNameSF)
      {
         if (styleNameSF == null)
            return null;

         // Ignores the number of floors, so with several entries of one style the earliest added
         // one wins.
         var query = from catalogEntry in Entries
                     where String.Compare(catalogEntry.StickFrameStyleName, styleNameSF, true) == 0
                     select catalogEntry;
         if (query.Count() > 0)
            return query.ElementAt(0);

         return null;
      }
      #endregion

      #region Convert

      public void Convert(UnitSystem unitSystemTo)
      {
         // Does nothing when the target is null or already equal to the current UnitSystem.
         if (unitSystemTo == null)
            return;

         if (this.UnitSystem == unitSystemTo)
            return;

         // Conversion goes through a map round trip. LoadFromMap clears Entries and creates new
         // entry objects, and it clears Parent on every old entry first.
         HsbMap map = ToMap();
         map.Convert(unitSystemTo);
         LoadFromMap(map);
      }
      #endregion

      #region ToMap
      /// <summary>
      /// Every entry is stored under the same key "OpeningSFCat", which LoadFromMap reads back with
      /// GetEntries. The map is tagged with the catalogue's current UnitSystem, and LoadFromMap
      /// later takes the catalogue's UnitSystem from it.
      /// </summary>
      internal HsbMap ToMap()
      {
         var hsbmap = new HsbMap(MapType.Object);
         foreach (OpeningCatalogueEntry item in Entries)
         {
            HsbMap catalogEntryMap = item.ToMap();
            hsbmap.Add("OpeningSFCat", catalogEntryMap);
         }
         hsbmap.SetUnitSystem(UnitSystem, ApplyUnitSystem.ToAllMapsAndConvertContents);
         return hsbmap;
      }
      #endregion
   }
}
