/*
 * Enumerator over map entries that also exposes the current entry's key and value.
 */
using System.Collections;
using System.Collections.Generic;

namespace lordaLio.Collections
{
    public interface IMapEnumerator : IEnumerator<HsbMapEntry>
    {
        HsbMapEntry Entry { get; }
        string Key { get; }

        object Value { get; }
    }
}
