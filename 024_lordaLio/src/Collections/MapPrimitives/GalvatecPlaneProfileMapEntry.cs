/*
 * Wraps a plane profile, whose rings each carry a polyline, under a key, with a TransformationType
 * that gates transforms. TransformBy applies a matrix or a translation to the stored profile in
 * place, but only when the type is Transformable. Convert walks every ring and swaps in a polyline
 * whose vertices were converted to the target length unit. Clone copies the profile through
 * PlaneProfile.Clone and keeps the TransformationType. KeyEmptyHook supplies PLANEPROFILE as the
 * key name.
 */
namespace lordaLio.Collections.MapPrimitives
{
    using System;
    using System.Text;

    using lordaLio.Geometry;

    [Serializable]
    internal class HsbPlaneProfileMapEntry : HsbMapEntry, ITransformable, IUnitConverter
    {
        private PlaneProfile value;
        private TransformationType transformationType;

        #region Public Rules Methods

        protected internal override void SetValueInternal(object value)
        {
            // The as cast turns any non-PlaneProfile argument into null instead of throwing.
            this.value = value as PlaneProfile;
        }

        protected internal override object GetValueInternal()
        {
            return value;
        }

        #endregion Public Rules Methods

        #region Protected Internal Rules Methods

        protected internal override void SetValue(PlaneProfile value)
        {
            this.value = value;
        }

        #endregion Protected Internal Rules Methods

        #region Interface Implementations

        #region IMapPrimitive Members

        public override ValidTypes GetMapPrimitiveType
        {
            get { return ValidTypes.PlaneProfile; }
        }

        #endregion IMapPrimitive Members

        #endregion Interface Implementations

        #region Access Methods

        protected internal TransformationType TransformationType
        {
            get { return transformationType; }
            set { transformationType = value; }
        }

        #endregion Access Methods

        #region Constructors

        protected internal HsbPlaneProfileMapEntry() : base("")
        {
        }

        protected internal HsbPlaneProfileMapEntry(string key, PlaneProfile value)
            : base(key)
        {
            SetValue(value);
        }

        /// <summary>
        /// Sets TransformationType after the two-argument constructor has run; without this form
        /// the type stays at the enum's zero value.
        /// </summary>
        protected internal HsbPlaneProfileMapEntry(string key, PlaneProfile value, TransformationType transformationType)
            : this(key, value)
        {
            TransformationType = transformationType;
        }
        #endregion Constructors

        #region Protected Rules Methods

        /// <summary>
        /// Overrides the base hook so the entry is named PLANEPROFILE.
        /// </summary>
        protected override void KeyEmptyHook()
        {
            Key = "PLANEPROFILE";
        }
        #endregion Protected Rules Methods


        public override object Clone()
        {
            PlaneProfile p = GetPlaneProfile();
            return new HsbPlaneProfileMapEntry(Key, p.Clone() as PlaneProfile, TransformationType);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            HsbPlaneProfileMapEntry entry = obj as HsbPlaneProfileMapEntry;

            if (entry == null)
            {
                return false;
            }

            // Equality calls PlaneProfile.Equals on the other entry's profile, and also needs
            // matching keys and an identical TransformationType.
            PlaneProfile cEntry = entry.GetPlaneProfile();
            PlaneProfile cThis = GetPlaneProfile();

            return
                Equals(entry, CompareType.Key)
                && cEntry.Equals(cThis)
                && entry.TransformationType == TransformationType;
        }

        public override int GetHashCode()
        {
            return
                GetKeyEntryHashCode()
                ^ GetPlaneProfile().GetHashCode()
                ^ TransformationType.GetHashCode();
        }

        /// <summary>
        /// A null key or a null profile prints as an empty part. Otherwise the profile's own
        /// ToString supplies the value text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("PlaneProfile:{Key:{");
            if (Key != null)
            {
                builder.Append(Key.ToString(Culture));
            }

            builder.Append("} ; Value:{");
            if (GetPlaneProfile() != null)
            {
                builder.Append(GetPlaneProfile().ToString());
            }
            else
            {
                builder.Append("empty");
            }
            builder.Append("} ; ");
            builder.Append("TransformationType:{");
            builder.Append(TransformationType.ToString());
            builder.Append("}");
            builder.Append("}");

            return builder.ToString();
        }

        #region Transformable

        /// <summary>
        /// Non-Transformable entries are left as they are. Otherwise the stored profile is changed
        /// in place and stored again.
        /// </summary>
        public void TransformBy(CoordSys transformationMatrix)
        {
            if (TransformationType == TransformationType.Transformable)
            {
                PlaneProfile p = GetPlaneProfile();
                p.TransformBy(transformationMatrix);
                SetValue(p);
            }
        }

        public void TransformBy(Vector3d translate)
        {
            if (TransformationType == TransformationType.Transformable)
            {
                PlaneProfile p = GetPlaneProfile();
                p.TransformBy(translate);
                SetValue(p);
            }
        }

        #endregion Transformable

        #region IUnitConvertable

        /// <summary>
        /// Each ring with a polyline gets a new PLine built from its vertices converted from the
        /// source to the target length unit, keeping the old bulges and normal. Null rings and
        /// rings without a polyline are skipped. Unlike TransformBy, this runs whatever the
        /// TransformationType.
        /// </summary>
        public void Convert(UnitSystem unitSystemFrom, UnitSystem unitSystemTo)
        {
            foreach (Ring r in GetPlaneProfile().AllRings())
            {
                if (r != null && r.PLine != null)
                {
                    Point3dCollection ps = r.PLine.VertexPoints(false);
                    for (int i = 0; i < ps.Count; ++i)
                    {
                        ps[i] = UnitSystem.ConvertLengthUnit(unitSystemFrom.LengthUnit, unitSystemTo.LengthUnit, ps[i]);
                    }
                    // IsVoid is read before the ring's polyline is replaced and written onto the
                    // new one, so holes stay holes after conversion.
                    bool isVoid = r.PLine.IsVoid;
                    // The right side reads the bulges and normal from the old polyline before the
                    // assignment replaces it.
                    r.PLine = new PLine(ps, r.PLine.BulgeList(), r.PLine.Normal());
                    r.PLine.IsVoid = isVoid;
                }
            }
        }

        #endregion

        protected internal override PlaneProfile GetPlaneProfile()
        {
            return value;
        }
    }
}
