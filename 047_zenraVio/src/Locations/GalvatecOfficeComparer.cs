/*
 * Orders office ids by the names of the cached offices they resolve to, using GetOfficeById. Ids
 * with no cached office sort first.
 */
using System;
using System.Collections.Generic;



namespace zenraVio.Locations
{
    public class GalvatecOfficeComparer:IComparer<int>
    {
        public int Compare(int iOff1, int iOff2)
        {
            GalvatecOffice off1 = GalvatecOffice.GetOfficeById(iOff1);
            GalvatecOffice off2 = GalvatecOffice.GetOfficeById(iOff2);

            if (off1 == null && off2 == null) return 0;
            if (off1 == null) return -1;
            if (off2 == null) return 1;

            // string.CompareTo is culture-sensitive, so names are ordered by the current culture's
            // rules.
            return off1.officeName.CompareTo(off2.officeName);
        }
    }
}
