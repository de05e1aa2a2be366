/*
 * Reads the detcode.dat file in a given folder into an HsbMap and returns its entries in one of
 * three shapes: the keys, the non-null values as strings, or key and description pairs. Each
 * method rebuilds the map from the file on every call and shares no state with the others. If the
 * folder is null or the file does not exist, each method returns an empty collection instead of
 * throwing, so callers need not check for the file first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

using lordaLio.Collections;

namespace lordaLio.Cad.Details
{
    /// <summary>
    /// The header code reader.
    /// </summary>
    [System.Obsolete("The detail API have been moved to hsbDetails.dll")]
    public static class HeaderCodeReader
    {
        /// <summary>
        /// Gets header code list.
        /// </summary>
        /// <param name="stickFrameFolder">
        /// The stick frame folder.
        /// </param>
        public static StringCollection GetHeaderCodes(string stickFrameFolder)
        {
            StringCollection stringCollection = new StringCollection();

            // Path.Combine throws on a null path, so this check has to come before the file name
            // is built.
            if (stickFrameFolder == null)
            {
                return stringCollection;
            }

            string detCodeFile = Path.Combine(stickFrameFolder, "detcode.dat ");
            if (!File.Exists(detCodeFile))
            {
                return stringCollection;
            }

            HsbMap detCodeMap = new HsbMap(detCodeFile);

            // Keys are added in the order the map enumerates them, with no filtering and no
            // removal of duplicates.
            foreach (HsbMapEntry entry in detCodeMap)
            {
                stringCollection.Add(entry.Key);
            }

            return stringCollection;
        }

        /// <summary>
        /// Gets header descriptions.
        /// </summary>
        /// <param name="stickFrameFolder">
        /// The stick frame folder.
        /// </param>
        public static StringCollection GetHeaderDescriptions(string stickFrameFolder)
        {
            StringCollection stringCollection = new StringCollection();

            if (stickFrameFolder == null)
            {
                return stringCollection;
            }

            string detCodeFile = Path.Combine(stickFrameFolder, "detcode.dat ");
            if (!File.Exists(detCodeFile))
            {
                return stringCollection;
            }

            HsbMap detCodeMap = new HsbMap(detCodeFile);

            foreach (HsbMapEntry entry in detCodeMap)
            {
                // Entries with a null value are skipped, so this list can be shorter than the one
                // from GetHeaderCodes. A description's index therefore need not match its code's
                // index in that list.
                if (entry.Value != null)
                {
                    stringCollection.Add(entry.Value.ToString());
                }
            }

            return stringCollection;
        }

        /// <summary>
        /// Gets header codes descriptions.
        /// </summary>
        /// <param name="stickFrameFolder">
        /// The stick frame folder.
        /// </param>
        public static IEnumerable<KeyValuePair<string, string>> GetHeaderCodesAndDescriptions(string stickFrameFolder)
        {
            List<KeyValuePair<string, string>> stringCollection = new List<KeyValuePair<string, string>>();

            if (stickFrameFolder == null)
            {
                return stringCollection;
            }

            string detCodeFile = Path.Combine(stickFrameFolder, "detcode.dat ");
            if (!File.Exists(detCodeFile))
            {
                return stringCollection;
            }

            HsbMap detCodeMap = new HsbMap(detCodeFile);
            foreach (HsbMapEntry entry in detCodeMap)
            {
                // Both key and value must be non-null. Keeping each description paired with its
                // code avoids the index mismatch that the two separate lists can have.
                if (entry.Value != null && entry.Key != null)
                {
                    stringCollection.Add(new KeyValuePair<string, string>(entry.Key, entry.Value.ToString()));
                }
            }

            return stringCollection;
        }
    }
}
