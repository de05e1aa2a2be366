/*
 * Keeps a polyline under a key, together with a TransformationType that decides whether geometric
 * transforms may move it. TransformBy changes the stored PLine in place, but only when the type is
 * Transformable. Convert rebuilds the polyline from unit-converted vertices whatever the type.
 * Clone copies the polyline through PLine.Clone and carries the TransformationType across.
 * KeyEmptyHook supplies CURVE as the key name.
 */
namespace lordaLio.Collections.MapPrimitives
{
    using System;
    using System.Text;

    using lordaLio.Geometry;

    [Serializable]
    internal class HsbPLineMapEntry : HsbMapEntry, ITransformable, IUnitConverter
    {
        private PLine value;
        private TransformationType transformationType;

        #region Public Rules Methods

        protected internal override void SetValueInternal(object value)
        {
            // The as cast turns any non-PLine argument into null instead of throwing.
            this.value = value as PLine;
        }

        protected internal override object GetValueInternal()
        {
            return value;
        }


        #endregion Public Rules Methods

        #region Protected Internal Rules Methods

        protected internal override void SetValue(PLine value)
        {
            this.value = value;
        }

        #endregion Protected Internal Rules Methods

        #region Interface Implementations

        #region IMapPrimitive Members

        public override ValidTypes GetMapPrimitiveType
        {
            get { return ValidTypes.PLine; }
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

        protected internal HsbPLineMapEntry() : base("")
        {
        }

        protected internal HsbPLineMapEntry(string key, PLine value)
            : base(key)
        {
            SetValue(value);
        }

        /// <summary>
        /// Chains to the two-argument constructor and only then sets TransformationType. The
        /// two-argument form leaves the type at the enum's zero value.
        /// </summary>
        protected internal HsbPLineMapEntry(string key, PLine value, TransformationType transformationType)
            : this(key, value)
        {
            TransformationType = transformationType;
        }
        #endregion Constructors

        #region Protected Rules Methods

        /// <summary>
        /// Overrides the base hook so the entry is named CURVE.
        /// </summary>
        protected override void KeyEmptyHook()
        {
            Key = "CURVE";
        }
        #endregion Protected Rules Methods

        public override object Clone()
        {
            // Clone calls Clone on the stored polyline, so it expects a polyline to be present.
            PLine c = GetPLine();
            return new HsbPLineMapEntry(Key, c.Clone() as PLine, TransformationType);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            HsbPLineMapEntry entry = obj as HsbPLineMapEntry;

            if (entry == null)
            {
                return false;
            }

            // Polylines are compared with PLine's == operator, alongside the base key comparison
            // and an identical TransformationType.
            return
                Equals(entry, CompareType.Key)
                && entry.GetPLine() == GetPLine()
                && entry.TransformationType == TransformationType;
        }

        public override int GetHashCode()
        {
            return
                GetKeyEntryHashCode()
                ^ GetPLine().GetHashCode()
                ^ TransformationType.GetHashCode();
        }

        /// <summary>
        /// Builds the text piece by piece so that a null key or a null polyline prints as empty
        /// parts. With a polyline it lists the vertex points, the bulges when present, and the
        /// normal's X, Y and Z formatted by Culture.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("PLine:{Key:{");
            if (Key != null)
            {
                builder.Append(Key.ToString(Culture));
            }
            
            builder.Append("} ; Value:{");
            if (GetPLine() != null)
            {
                PLine value = GetPLine();
                Point3dCollection points = value.VertexPoints(false);
                builder.Append(" Points:");
                if (points != null)
                {
                    builder.Append("{");
                    builder.Append(points.ToString());
                    builder.Append("}");
                }
                else
                {
                    builder.Append("empty");
                }
                DoubleCollection bulges = value.BulgeList();
                builder.Append("; ");
                builder.Append("Bulges:");
                if (bulges != null)
                {
                    builder.Append("{");
                    builder.Append(bulges.ToString());
                    builder.Append("}");
                }
                builder.Append("; ");
                builder.Append("Normal:{");
                Vector3d d = value.Normal();
                builder.Append("X:");
                builder.Append(d.X.ToString(Culture));
                builder.Append(";");

                builder.Append("Y:");
                builder.Append(d.Y.ToString(Culture));
                builder.Append(";");

                builder.Append("Z:");
                builder.Append(d.Z.ToString(Culture));
                builder.Append("}");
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
        /// A non-Transformable entry ignores the call and keeps its geometry. Otherwise the stored
        /// PLine is transformed in place and the same reference is stored again.
        /// </summary>
        public void TransformBy(CoordSys transformationMatrix)
        {
            if (TransformationType == TransformationType.Transformable)
            {
                PLine c = GetPLine();
                c.TransformBy(transformationMatrix);
                SetValue(c);
            }
        }

        public void TransformBy(Vector3d translate)
        {
            if (TransformationType == TransformationType.Transformable)
            {
                PLine c = GetPLine();
                c.TransformBy(translate);
                SetValue(c);
            }
        }

        #endregion Transformable

        #region IUnitConvertable

        /// <summary>
        /// Converts every vertex from the source length unit to the target one. It then builds a
        /// new PLine from those points with the old bulges and normal. TransformationType is not
        /// checked, so fixed entries are converted too.
        /// </summary>
        public void Convert(UnitSystem unitSystemFrom, UnitSystem unitSystemTo)
        {
            PLine line = GetPLine();
            Point3dCollection ps = line.VertexPoints(false);
            for (int i = 0; i < ps.Count; ++i)
            {
                ps[i] = UnitSystem.ConvertLengthUnit(unitSystemFrom.LengthUnit, unitSystemTo.LengthUnit, ps[i]);
            }
            SetValue(new PLine(ps, line.BulgeList(), line.Normal()));
        }

        #endregion

        protected internal override PLine GetPLine()
        {
            return value;
        }
    }
}
