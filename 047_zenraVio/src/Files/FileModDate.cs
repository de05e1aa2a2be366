/*
 * Pairs a file name with its last modification date and finds an entry by name in a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace zenraVio.Files
{
	public class FileModDate
	{
		public string FileName { get; set; }
		public DateTime LastModificationDate { get; set; }

		#region Utils
		public static FileModDate GetFileModDateByName(List<FileModDate> lstFileModDates, string strFileName)
		{
			if (lstFileModDates == null || lstFileModDates.Count == 0)
				return null;
			if (string.IsNullOrEmpty(strFileName))
				return null;

			// The match ignores case and the first matching entry wins; null comes back when
			// nothing matches.
			return lstFileModDates.FirstOrDefault(fmd => string.Compare(fmd.FileName, strFileName, true) == 0);
		}
		#endregion
	}
}
