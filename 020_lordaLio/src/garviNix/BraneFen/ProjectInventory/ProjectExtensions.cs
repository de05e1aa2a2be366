using lordaLio.BraneFen;

namespace garviNix.BraneFen.ProjectInventory
{
    /// <summary>
    /// Extension helpers that read inventory data from a project and turn inventory aliases into
    /// beams.
    /// </summary>
    public static class ProjectExtensions
    {
        /// <summary>
        /// Returns null for an empty handle, a null project, a missing collection or a handle not
        /// in the collection, so callers need only one null check.
        /// </summary>
        public static IInventoryItem InventoryItemByHandle(this lordaLio.BraneFen.Project project, string strHandle)
        {
            if (string.IsNullOrEmpty(strHandle))
            {
                return null;
            }

            Handle handle = new Handle(strHandle);
            var collection = project?.GetCollection<InventoryDictItem>();
            if (collection == null)
            {
                return null;
            }

            // Checked first so a missing handle gives null rather than going through the indexer.
            if (!collection.Contains(handle))
            {
                return null;
            }

            return collection[handle];
        }

        /// <summary>
        /// hsbB267 :Provides quick access to the width if present in the alias.
        /// </summary>
        public static double Width(this IInventoryAlias alias)
        {
            // Falls back to 1.0 when the alias has no width entry.
            return alias.Get("width",1.0);
        }
        /// <summary>
        /// hsbB267 :Provides quick access to the height if present in the alias.
        /// </summary>
        public static double Height(this IInventoryAlias alias)
        {
            return alias.Get("height", 1.0);
        }
        /// <summary>
        /// Creates a beam based on the settings in an inventory alias.
        /// </summary>
        /// <param name="alias"></param>
        /// <param name="cs">the coordinate system of a beam with length 0</param>
        /// <returns>a beam</returns>
        public static lordaLio.BraneFen.Beam CreateBeam(this IInventoryAlias alias, lordaLio.Geometry.CoordSys cs, double length)
        {
            // Width and height fall back to 1.0, so an alias without them still yields a 1 by 1
            // section.
            var width = alias.Get("width", 1.0);
            var height = alias.Get("height", 1.0);
            var beam = new lordaLio.BraneFen.Beam(cs.PtOrg, cs.VecX, cs.VecY, cs.VecZ, length, width, height);

            var strExtProf = alias.Get("extrProf", "");
            // An empty or missing profile leaves the beam's own profile in place.
            if (!string.IsNullOrEmpty(strExtProf))
            {
                beam.ExtrProf = (ExtrusionProfile)strExtProf;
            }
            // The full alias map is stored on the beam so the settings it was built from can be
            // read back later.
            var map = alias.ToMap();
            beam.SetSubMapX("CreateDirective", map);
            return beam;
        }
    }
}
