/*
 * Models a wall element that adds one reference, a SIP wall style, to the base wall and otherwise
 * relies on ElementWall. Its constructors hand every argument to the base class. Persistence wraps
 * the base wall's map inside an outer map keyed "ElementWallSip" and stores the style only as a
 * handle reference. FromMap turns that reference back into a style object from the parent
 * project's collection. A style that belongs to another project is replaced with this project's
 * copy through ResolveDictionaryObject, either when the style is assigned or once the wall joins a
 * project.
 */
using System;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
    public class ElementWallSip : ElementWall
    {
        #region Construction

        /// <summary>
        /// Handle-only constructor that sets nothing else; Clone uses it to get an empty wall
        /// before copying members into it.
        /// </summary>
        internal ElementWallSip(Handle handle)
            : base(handle)
        {
        }

        /// <summary>
        /// Constructors without a handle pass Handle.NullHandle to the base instead.
        /// </summary>
        public ElementWallSip(string code, lordaLio.Geometry.Point3d wallPoint1, lordaLio.Geometry.Point3d wallPoint2, lordaLio.Geometry.Point3d wallPoint3, lordaLio.Geometry.Point3d wallPoint4, double baseHeight, ProjectInfo info)
            : base(Handle.NullHandle, code, wallPoint1, wallPoint2, wallPoint3, wallPoint4, baseHeight, info)
        {
        }

        public ElementWallSip(Handle handle, string code, lordaLio.Geometry.Point3d wallPoint1, lordaLio.Geometry.Point3d wallPoint2, lordaLio.Geometry.Point3d wallPoint3, lordaLio.Geometry.Point3d wallPoint4, double baseHeight, ProjectInfo info)
            : base(handle, code, wallPoint1, wallPoint2, wallPoint3, wallPoint4, baseHeight, info)
        {
        }

        public ElementWallSip(string code, lordaLio.Geometry.Point3d wallPoint1, lordaLio.Geometry.Point3d wallPoint2, lordaLio.Geometry.Point3d wallPoint3, lordaLio.Geometry.Point3d wallPoint4, double baseHeight, double width)
            : base(Handle.NullHandle, code, wallPoint1, wallPoint2, wallPoint3, wallPoint4, baseHeight, width)
        {
        }

        public ElementWallSip(Handle handle, string code, lordaLio.Geometry.Point3d wallPoint1, lordaLio.Geometry.Point3d wallPoint2, lordaLio.Geometry.Point3d wallPoint3, lordaLio.Geometry.Point3d wallPoint4, double baseHeight, double width)
            : base(handle, code, wallPoint1, wallPoint2, wallPoint3, wallPoint4, baseHeight, width)
        {
        }

        public ElementWallSip(string code, lordaLio.Geometry.Point3d wallPoint1, lordaLio.Geometry.Point3d wallPoint2, lordaLio.Geometry.Point3d wallPoint3, lordaLio.Geometry.Point3d wallPoint4, double baseHeight)
            : base(Handle.NullHandle, code, wallPoint1, wallPoint2, wallPoint3, wallPoint4, baseHeight)
        {
        }

        public ElementWallSip(Handle handle, string code, lordaLio.Geometry.Point3d wallPoint1, lordaLio.Geometry.Point3d wallPoint2, lordaLio.Geometry.Point3d wallPoint3, lordaLio.Geometry.Point3d wallPoint4, double baseHeight)
            : base(handle, code, wallPoint1, wallPoint2, wallPoint3, wallPoint4, baseHeight)
        {
        }

        public ElementWallSip(string code, lordaLio.Geometry.Point3d startPoint, lordaLio.Geometry.Point3d endPoint, double baseHeight, WallJustificationType justification, ProjectInfo projectInfo)
            : base(Handle.NullHandle, code, startPoint, endPoint, baseHeight, justification, projectInfo)
        {
        }

        public ElementWallSip(Handle handle, string code, lordaLio.Geometry.Point3d startPoint, lordaLio.Geometry.Point3d endPoint, double baseHeight, WallJustificationType justification, ProjectInfo projectInfo)
            : base(handle, code, startPoint, endPoint, baseHeight, justification, projectInfo)
        {
        }

        public ElementWallSip(string code, lordaLio.Geometry.Point3d startPoint, lordaLio.Geometry.Point3d endPoint, double baseHeight, double width, WallJustificationType justification)
            : base(Handle.NullHandle, code, startPoint, endPoint, baseHeight, width, justification)
        {
        }

        public ElementWallSip(Handle handle, string code, lordaLio.Geometry.Point3d startPoint, lordaLio.Geometry.Point3d endPoint, double baseHeight, double width, WallJustificationType justification)
            : base(handle, code, startPoint, endPoint, baseHeight, width, justification)
        {
        }

        public ElementWallSip(HsbMap elementWallSipMap, Project parentProject)
            : base(elementWallSipMap, parentProject)
        {
        }

        #endregion

        #region Persistence

        protected override void FromMap(HsbMap map)
        {
            // ToMap stores the base wall as a child entry keyed "ElementWall", so the base part is
            // read from that sub-map and not from the outer map.
            base.FromMap(map.GetMap("ElementWall"));
            LoadElementWallSipFromMap(map, this);
        }

        /// <summary>
        /// The style is set only when the map has a reference, the wall has a parent project, the
        /// looked-up handle is not null and the project's style collection holds it. In every other
        /// case the style is left as it was, with no error.
        /// </summary>
        private static void LoadElementWallSipFromMap(HsbMap map, ElementWallSip wall)
        {
            Project parentProject = wall.ParentProject;
            if (map.ContainsKey("WallSipStyleRef") && parentProject != null)
            {
                // The stored id is passed through the project's GetHandle before it is looked up,
                // so the lookup uses the handle the project returns and not the raw stored value.
                Handle handle = parentProject.GetHandle(map.GetHandle("WallSipStyleRef"));
                if (!handle.IsNull)
                {
                    var dictObjColl = parentProject.GetCollection<ElementWallSipStyle>();
                    if (dictObjColl.Contains(handle))
                    {
                        wall.WallSipStyle = dictObjColl[handle];
                    }
                }
            }
        }

        protected override void OnObjectAddedToProject()
        {
            // Covers styles assigned while the wall was still in Project.NullProject, which the
            // setter skipped.
            ResolveWallSipStyle();
        }

        private void ResolveWallSipStyle()
        {
            if (wallSipStyle == null)
            {
                return;
            }

            // Only a style owned by a different project is swapped. A style that already belongs
            // to this project is kept as the same instance.
            if (!ReferenceEquals(wallSipStyle.ParentProject, ParentProject))
            {
                ElementWallSipStyle dictObject = this.ResolveDictionaryObject<ElementWallSipStyle>(wallSipStyle);
                wallSipStyle = dictObject;
            }
        }

        public override HsbMap ToMap()
        {
            HsbMap map = new HsbMap(MapType.Object);
            map.UnitSystem = UnitSystem;
            // The base map becomes a child entry, and the outer map then takes the key
            // "ElementWallSip". FromMap depends on this nesting.
            map.Add((HsbMapEntry)base.ToMap());
            ((HsbMapEntry)map).Key = "ElementWallSip";
            map.Add("MAV", 1);
            // The reference is written only for a non-null, local handle. Otherwise no
            // "WallSipStyleRef" entry exists, and loading leaves the style unset.
            if (WallSipStyle != null && !WallSipStyle.Handle.IsNull && WallSipStyle.Handle.IsLocal)
            {
                map.Add("WallSipStyleRef", WallSipStyle.Handle.Id, true);
            }

            return map;
        }

        /// <summary>
        /// Empty override, so the base step that applies defaults from a wall type does nothing for
        /// this class.
        /// </summary>
        protected override void SetDefaultFromWallType(string code, ProjectInfo info)
        {
            // skip this step.
        }

        #endregion

        #region ICloneable Members

        public override object Clone()
        {
            // The clone starts with a null handle, takes the base members, and then gets the style
            // through the property. Resolution therefore follows the same rules as any other
            // assignment.
            ElementWallSip clone = new ElementWallSip(Handle.NullHandle);
            CopyMembersTo(clone);
            clone.WallSipStyle = WallSipStyle;
            return clone;
        }

        #endregion

        private ElementWallSipStyle wallSipStyle;
        public ElementWallSipStyle WallSipStyle
        {
            get
            {
                return wallSipStyle;
            }
            set
            {
                wallSipStyle = value;
                // A null value is stored with no further work. While the wall is in
                // Project.NullProject, resolution waits until OnObjectAddedToProject runs.
                if (value != null && !ReferenceEquals(ParentProject, Project.NullProject))
                {
                    ResolveWallSipStyle();
                }
            }
        }

    }
}
