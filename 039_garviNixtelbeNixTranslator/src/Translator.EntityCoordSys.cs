using lordaLio.BraneFen;
using lordaLio.Geometry;

namespace garviNix.telbeNixTranslator
{
    public partial class Translator
    {
        /// <summary>
        /// The coordinate system of an entity that is translated: that of a locatable entity, the
        /// world system for a block item; null for every other entity, which is left out.
        /// </summary>
        CoordSys GetHsbCoordSysEntity(Entity entity)
        {
            if (entity is ILocatable locatable)
                return locatable.CoordSys;
            if (entity is BlockItem)
                return new CoordSys();
            return null;
        }
    }
}
