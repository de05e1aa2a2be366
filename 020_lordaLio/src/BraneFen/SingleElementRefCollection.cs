/*
 * Clone deep-copies the list by cloning each element in order. A Clone result that is not a
 * SingleElementRef is added as null.
 */
using System;
using System.Collections.Generic;

namespace lordaLio.BraneFen
{
    public class SingleElementRefCollection : List<SingleElementRef>, ICloneable
    {
        public object Clone()
        {
            var other = new SingleElementRefCollection();
            foreach (SingleElementRef SER in this)
            {
                other.Add(SER.Clone() as SingleElementRef);
            }
            return other;
        }
    }
}
