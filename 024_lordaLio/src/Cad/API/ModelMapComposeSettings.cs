/*
 * Mirrors the nine flags of CadModelComposeSettings under an Obsolete marking, so any use is
 * flagged with a warning, and offers a one-call conversion to the newer class.
 */
using System;

namespace lordaLio.Cad.API
{
    /// <summary>
    /// Obsolete class, use class CadModelComposeSettings instead.
    /// </summary>
    [Obsolete("Use CadModelComposeSettings instead.")]
    public class ModelMapComposeSettings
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

        /// <summary>
        /// Returns a new CadModelComposeSettings on every call, with each flag copied to the
        /// property of the same name; since the flags are value types, later edits to either object
        /// never reach the other, and a flag added to both classes but not to this initializer
        /// stays false in the result.
        /// </summary>
        public CadModelComposeSettings AsCadModelComposeSettings()
        {
            return new CadModelComposeSettings()
            {
                AddSolidInfo = this.AddSolidInfo,
                AddAnalysedToolInfo = this.AddAnalysedToolInfo,
                AddElementToolInfo = this.AddElementToolInfo,
                AddConstructionToolInfo = this.AddConstructionToolInfo, 
                AddHardwareInfo = this.AddHardwareInfo,
                AddRoofPLanesAboveWallsAndRoofSectionsForRoofs = this.AddRoofPLanesAboveWallsAndRoofSectionsForRoofs,
                AddCollectionDefinitions = this.AddCollectionDefinitions, 
                AddAllGroups = this.AddAllGroups,
                ExportUniqueIdsAsHandle = this.ExportUniqueIdsAsHandle
            };
        }
    }
}
