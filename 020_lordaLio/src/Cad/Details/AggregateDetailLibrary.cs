/*
 * Presents several detail libraries as one read-only library. Lookups by name try the base class
 * first, then each supplied library in order, and return the first non-null hit. Listings join the
 * items of every supplied library. Every create and save call throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.Cad.Details
{
    [Obsolete("The detail API have been moved to hsbDetails.dll")]
    public class AggregateDetailLibrary : DetailLibrary
    {
        private IEnumerable<DetailLibrary> libraries;
        /// <summary>
        /// Holds the first supplied library when any are given and stays null for an empty list.
        /// </summary>
        private DetailLibrary primaryLibrary;

        public AggregateDetailLibrary(params DetailLibrary[] detailLibraries)
        {
            libraries = detailLibraries;

            if (detailLibraries.Count() > 0)
                primaryLibrary = detailLibraries.ElementAt(0);
        }

        public override Detail GetDetail(string name)
        {
            // The base class lookup runs before the aggregated libraries, so its result wins over
            // theirs.
            var detail = base.GetDetail(name);

            if (detail != null)
                return detail;

            // Libraries are searched in constructor order, so a name found in several libraries
            // returns the first library's entry.
            foreach (var library in libraries)
            {
                detail = library.GetDetail(name);

                if (detail != null)
                    return detail;
            }

            return null;
        }

        public override WallType GetWallType(string name)
        {
            var detail = base.GetWallType(name);

            if (detail != null)
                return detail;

            foreach (var library in libraries)
            {
                detail = library.GetWallType(name);

                if (detail != null)
                    return detail;
            }

            return null;
        }

        public override Detail CreateDetail(string name)
        {
            throw new NotSupportedException("Readonly access is only supported.");
        }

        public override WallType CreateWallType(string name)
        {
            throw new NotSupportedException("Readonly access is only supported.");
        }

        /// <summary>
        /// Unlike the lookups, listings include only the aggregated libraries and not the base
        /// class's own items. Duplicates across libraries are kept.
        /// </summary>
        public override IEnumerable<WallType> WallTypes()
        {
            var wallTypes = new List<WallType>();
            libraries.ToList()
                     .ForEach(l => wallTypes.AddRange(l.WallTypes()));

            return wallTypes;
        }

        public override void Save(Detail detail)
        {
            throw new NotSupportedException("Readonly access is only supported.");
        }

        public override IEnumerable<Detail> Details()
        {
            var details = new List<Detail>();
            libraries
                .ToList()
                .ForEach(l => details.AddRange(l.Details()));

            return details;
        }

        public override void Save(WallType wallType)
        {
            throw new NotSupportedException("Readonly access is only supported.");
        }
    }
}
