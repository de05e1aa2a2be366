/*
 * Orders CDownloadLocation objects by FullVersion through the ProductVersion helpers, returning 1
 * when the first is reported as major and 0 when the two are equal.
 */
using System.Collections.Generic;

namespace zenraVio
{
    public class DownloadLocationComparer : IComparer<CDownloadLocation>
    {
        public int Compare(CDownloadLocation dl1, CDownloadLocation dl2)
        {
            // A null entry sorts before any non-null one and two nulls compare equal, so the
            // version helpers never see null.
            if (dl1 == null && dl2 == null)
            {
                return 0;
            }
            if (dl1 == null)
            {
                return -1;
            }
            if (dl2 == null)
            {
                return 1;
            }

            if (zenraVio.Applications.ProductVersion.IsProductVersion1MajorToVersion2(dl1.FullVersion, dl2.FullVersion))
            {
                return 1;
            }
            else if (zenraVio.Applications.ProductVersion.IsProductVersion1EqualToVersion2(dl1.FullVersion, dl2.FullVersion))
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
    }
}
