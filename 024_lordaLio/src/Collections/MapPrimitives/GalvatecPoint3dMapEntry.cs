/*
 * Stores one point under a key, with a TransformationType that decides whether transforms may move
 * it. Both TransformBy overloads and Convert update the point the same way: read it through
 * GetPoint3d, change it, write it back with SetValue. Equality and hashing include the
 * TransformationType. The same point stored as transformable and as fixed therefore gives two
 * different entries.
 */
namespace lordaLio.Collections.MapPrimitives
{
    using System;

    using lordaLio.Geometry;

    [Serializable]
    internal class HsbPoint3dMapEntry : HsbMapEntry, ITransformable, IUnitConverter
    {
        private Point3d value;
        private TransformationType transformationType;

        #region Public Rules Methods

        protected internal override void SetValueInternal(object value)
        {
            // The cast needs a Point3d argument; an object of any other type makes it throw
            // InvalidCastException.
            this.value = (Point3d)value;
        }

        protected internal override object GetValueInternal()
        {
            return value;
        }

        #endregion Public Rules Methods

        #region Protected Internal Rules Methods

        protected internal override void SetValue(Point3d value)
        {
            this.value = value;
        }

        #endregion Protected Internal Rules Methods

        #region Interface Implementations

        #region IMapPrimitive Members

        public override ValidTypes GetMapPrimitiveType
        {
            get { return ValidTypes.Point3d; }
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

        protected internal HsbPoint3dMapEntry() : base("")
        {
        }

        protected internal HsbPoint3dMapEntry(string key, Point3d value)
            : base(key)
        {
            SetValue(value);
        }

        /// <summary>
        /// Sets TransformationType after the two-argument constructor, which leaves it at the
        /// enum's zero value.
        /// </summary>
        protected internal HsbPoint3dMapEntry(string key, Point3d value, TransformationType transformationType)
            : this(key, value)
        {
            TransformationType = transformationType;
        }
        #endregion Constructors

        #region Public Rules Methods

        public override object Clone()
        {
            // The object initializer runs after the two-argument constructor and copies
            // TransformationType onto the new entry.
            return new HsbPoint3dMapEntry(Key, GetPoint3d())
            {
                TransformationType = TransformationType
            };
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            HsbPoint3dMapEntry entry = obj as HsbPoint3dMapEntry;

            if (entry == null)
            {
                return false;
            }

            // Points are compared with Point3d's == operator; this method applies no tolerance of
            // its own.
            return
                Equals(entry, CompareType.Key)
                && entry.GetPoint3d() == GetPoint3d()
                && TransformationType == entry.TransformationType;
        }

        public override int GetHashCode()
        {
            return GetKeyEntryHashCode() ^ GetPoint3d().GetHashCode() ^ TransformationType.GetHashCode();
        }

        public override string ToString()
        {
            Point3d p = GetPoint3d();
            // Key P at (1, 2, 3) marked Transformable prints as GalvatecPoint3d:{Key:{P} ;
            // Value:{X:1; Y:2; Z:3} ; TransformationType:{Transformable}}.
            return string.Format(Culture, "GalvatecPoint3d:{{Key:{{{0}}} ; Value:{{X:{1}; Y:{2}; Z:{3}}} ; TransformationType:{{{4}}}}}"
                                   ,Key.ToString(Culture)
                                   ,p.X.ToString(Culture)
                                   , p.Y.ToString(Culture)
                                   , p.Z.ToString(Culture)
                                   , TransformationType.ToString());
        }

        #endregion Public Rules Methods

        #region Transformable

        /// <summary>
        /// The point is fetched before the TransformationType check, but only a Transformable entry
        /// stores the transformed result. For any other type the call leaves the entry unchanged.
        /// </summary>
        public void TransformBy(CoordSys transformationMatrix)
        {
            Point3d p = GetPoint3d();
            if (TransformationType == TransformationType.Transformable)
            {
                p.TransformBy(transformationMatrix);
                SetValue(p);
            }
        }

        /// <summary>
        /// Same gate as the matrix overload; only a Transformable entry keeps the translated point.
        /// </summary>
        public void TransformBy(Vector3d translate)
        {
            Point3d p = GetPoint3d();
            if (TransformationType == TransformationType.Transformable)
            {
                p.TransformBy(translate);
                SetValue(p);
            }
        }

        #endregion Transformable

        #region IUnitConvertable

        /// <summary>
        /// Always converts from the source to the target length unit, whatever the
        /// TransformationType.
        /// </summary>
        public void Convert(UnitSystem unitSystemFrom, UnitSystem unitSystemTo)
        {
            SetValue(UnitSystem.ConvertLengthUnit(unitSystemFrom.LengthUnit, unitSystemTo.LengthUnit, GetPoint3d()));
        }

        #endregion

        protected internal override Point3d GetPoint3d()
        {
            return value;
        }
    }
}
