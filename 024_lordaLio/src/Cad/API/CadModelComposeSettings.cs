/*
 * Holds nine independent boolean switches that other code reads; each starts false until set, and
 * nothing here acts on them or checks how they combine.
 */
using System;

namespace lordaLio.Cad.API
{
    public class CadModelComposeSettings
    {
        public Boolean AddSolidInfo { get; set; }
        public Boolean AddAnalysedToolInfo { get; set; }
        public Boolean AddElementToolInfo { get; set; }
        public Boolean AddConstructionToolInfo { get; set; }
        public Boolean AddHardwareInfo { get; set; }
        public Boolean AddRoofPLanesAboveWallsAndRoofSectionsForRoofs { get; set; }
        public Boolean AddCollectionDefinitions { get; set; }
        public Boolean AddAllGroups { get; set; }
        public Boolean ExportUniqueIdsAsHandle { get; set; }
    }
}
