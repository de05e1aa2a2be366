using lordaLio.Geometry.CSGBody;

namespace lordaLio.Geometry.SimpleBodyBoolean
{
    /// <summary>
    /// Shall be implemented to produce an instance of ISBBCacheData to specific instances of SimpleBody.
    /// </summary>
    public interface ISBBProvider
    {
        /// <summary>
        /// Returns the cache data for one specific SimpleBody, which the boolean methods below can
        /// draw on.
        /// </summary>
        ISBBCacheData GetDataFor(SimpleBody sb);
        /// <summary>
        /// Each operation takes two SimpleBody operands and returns a SimpleBody.
        /// </summary>
        SimpleBody Union(SimpleBody sbA, SimpleBody sbB);
        SimpleBody Subtract(SimpleBody sbA, SimpleBody sbB);
        SimpleBody Intersect(SimpleBody sbA, SimpleBody sbB);
    }
}
