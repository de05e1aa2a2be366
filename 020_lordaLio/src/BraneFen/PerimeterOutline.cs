/*
 * An entity that carries a closed-outline polyline alongside its base entity state. It can be
 * cloned, written to and rebuilt from a keyed map, and moved or transformed so that the outline
 * stays in step with the entity.
 */
using lordaLio.Collections;
using lordaLio.Geometry;



namespace lordaLio.BraneFen
{
    public class PerimeterOutline : Entity
    {
        public PerimeterOutline(PLine outline)
        {
            Outline = outline.Clone() as PLine;
        }

        public PerimeterOutline(HsbMap map, Project parentProject) : base(map, parentProject)
        {
        }

        public PLine Outline { get; set; }

        // *****************************************************************
        #region Clone

        public override object Clone()
        {
            // The constructor sets Outline, and CopyMembersTo then copies the base entity members
            // and assigns Outline again from this instance.
            PerimeterOutline clone = new PerimeterOutline(Outline);
            CopyMembersTo(clone);
            return clone;
        }

        protected void CopyMembersTo(PerimeterOutline outline)
        {
            base.CopyMembersTo(outline);
            outline.Outline = Outline.Clone() as PLine;

        }
        #endregion

        // *****************************************************************
        #region Map

        public override HsbMap ToMap()
        {
            // Nests the base map and stores the outline under "plOutline", marked Transformable. A
            // null Outline is written as an empty PLine.
            HsbMap map = new HsbMap("PerimeterOutline")
            {
                base.ToMap(),
                {"plOutline", Outline ?? new PLine(), TransformationType.Transformable  }
            };
            return map;
        }

        protected override void FromMap(HsbMap map)
        {
            // Base state is expected in the sub-map keyed "Entity", not at the top level.
            base.FromMap(map.GetMap("Entity"));
            LoadPerimeterFromMap(map, this);
        }

        private static void LoadPerimeterFromMap(HsbMap map, PerimeterOutline perimeterOutline)
        {
            // When the key is absent, Outline keeps whatever value it already had.
            if (map.ContainsKey("plOutline"))
            {
                perimeterOutline.Outline = map.GetPLine("plOutline");
            }
        }

        #endregion

        // *****************************************************************
        #region Transformation

        //******************************************************************
        /// <summary>
        /// Transforms this entity.
        /// </summary>
        /// <param name="coordSys">The transformation in local coordinates</param>
        public override void TransformBy(CoordSys coordSys)
        {
            // The same coordinate system is applied to the base entity and to the outline. Outline
            // must be non-null here.
            base.TransformBy(coordSys);

            //Transform the perimeter outline
            Outline.TransformBy(coordSys);
        }

        //*****************************************************************
        /// <summary>
        /// Moves this entity.
        /// </summary>
        /// <param name="vector">The movement</param>
        public override void TransformBy(Vector3d vector)
        {
            base.TransformBy(vector);
            // Applies the same vector to the outline as to the base entity.
            Outline.TransformBy(vector);
        }
        #endregion
    }
}
