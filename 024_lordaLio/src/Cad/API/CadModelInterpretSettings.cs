using System;

namespace lordaLio.Cad.API
{
    /// <summary>
    /// Options chosen when interpreting a map back into a CAD model; every flag defaults to false.
    /// </summary>
    public class CadModelInterpretSettings
    {
        /// <summary>
        /// Resolved entities in map representing a CAD model according to element information.
        /// Note that stand alone XClips, XRefs like hampers etc. cannot be resolved. 
        /// </summary>
        public Boolean ResolveEntitiesByHandle { get; set; }
        /// <summary>
        /// Resolve elements handles by stored element Number in each element. If element number is an empty string the handle will be a child of the Model handle element.
        /// Or a not matched element is found.
        /// </summary>
        public Boolean ResolveElementsByNumber { get; set; }
        /// <summary>
        /// Set Type name and color from Beam Code, if not set on the current beam type.
        /// </summary>
        public Boolean SetBeamTypeNameAndColorFromHsbId { get; set; }
    }
}
