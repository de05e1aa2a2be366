/*
 * Holds a list of points under a key, plus an optional bulge list and a SpaceType that says
 * whether the points count as 3D or 2D. SpaceType drives the other members. Equals compares whole
 * points for Point3d but only X and Y within tolerance for Point2d, and GetHashCode follows the
 * same split. Both TransformBy overloads return early for Point2d. Convert and TransformBy
 * overwrite the stored collection's items and store the same collection again. Clone builds fresh
 * collections for both points and bulges.
 */
namespace lordaLio.Collections.MapPrimitives
{
    using System;
    using System.Text;

    using lordaLio.Geometry;

    [Serializable]
    internal class HsbPoint3dCollectionMapEntry : HsbMapEntry, ITransformable, IUnitConverter
    {
        private Point3dCollection value;
        /// <summary>
        /// The bulges are kept beside the points but not routed through SetValueInternal or
        /// GetValueInternal. The object-based setter and getter never touch them.
        /// </summary>
        private DoubleCollection bulges;
        private SpaceType spaceType;

        #region Public Rules Methods

        protected internal override void SetValueInternal(object value)
        {
            // The as cast turns any non-Point3dCollection argument into null instead of throwing.
            this.value = value as Point3dCollection;
        }

        protected internal override object GetValueInternal()
        {
            return value;
        }

        #endregion Public Rules Methods

        #region Protected Internal Rules Methods

        protected internal override void SetValue(Point3dCollection value)
        {
            this.value = value;
        }

        #endregion Protected Internal Rules Methods

        #region Interface Implementations

        #region IMapPrimitive Members

        public override ValidTypes GetMapPrimitiveType
        {
            get { return ValidTypes.Point3dCollection; }
        }

        #endregion IMapPrimitive Members

        #endregion Interface Implementations

        public DoubleCollection Bulges
        {
            get { return bulges; }
            set { bulges = value; }
        }

        #region Access Methods

        public SpaceType SpaceType
        {
            get { return spaceType; }
            set { spaceType = value; }
        }

        #endregion Access Methods

        #region Constructors

        protected internal HsbPoint3dCollectionMapEntry() : base("")
        {
        }

        protected internal HsbPoint3dCollectionMapEntry(string key, Point3dCollection value, SpaceType spaceType)
            : base(key)
        {
            SetValue(value);
            this.spaceType = spaceType;
            // Bulges starts as an empty collection. An entry built this way therefore compares
            // unequal to one whose Bulges is null.
            Bulges = new DoubleCollection();
        }

        /// <summary>
        /// Runs the three-argument constructor first, then replaces its empty bulge list with the
        /// argument, which may be null.
        /// </summary>
        protected internal HsbPoint3dCollectionMapEntry(string key, Point3dCollection points, SpaceType spaceType,
            DoubleCollection bulges)
            : this(key, points, spaceType)
        {
            this.bulges = bulges;
        }
        #endregion Constructors


        /// <summary>
        /// Copies points and bulges item by item into new collections, so adding to or removing
        /// from the clone's lists leaves the original's lists alone. A null list stays null in the
        /// copy: an entry with 3 points and null Bulges clones to 3 points and null Bulges, not an
        /// empty list.
        /// </summary>
        public override object Clone()
        {
            Point3dCollection ps = null;
            DoubleCollection dc;
            if (GetPoint3dCollection() != null)
            {
                Point3dCollection old = GetPoint3dCollection();
                ps = new Point3dCollection();
                for (int i = 0; i < old.Count; ++i)
                {
                    ps.Add(old[i]);
                }
            }
            dc = null;

            if (Bulges != null)
            {
                dc = new DoubleCollection();
                for (int i = 0; i < Bulges.Count; ++i)
                {
                    dc.Add(Bulges[i]);
                }
            }

            return new HsbPoint3dCollectionMapEntry(Key, ps, SpaceType, dc);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            HsbPoint3dCollectionMapEntry entry = obj as HsbPoint3dCollectionMapEntry;

            if (entry == null)
            {
                return false;
            }

            // The cheap checks come first: SpaceType, then the base key comparison, then whether
            // both point lists are null or both present.
            if (SpaceType != entry.SpaceType)
            {
                return false;
            }

            if (!Equals(entry, CompareType.Key))
            {
                return false;
            }
            Point3dCollection cThis = GetPoint3dCollection();
            Point3dCollection cEntry = entry.GetPoint3dCollection();
            if (cThis == null
                && cEntry != null)
            {
                return false;
            }

            if (cThis != null
                && cEntry == null)
            {
                return false;
            }

            if (cThis != null
                && cEntry != null
              )
            {
                if (cThis.Count != cEntry.Count)
                {
                    return false;
                }

                // For Point3d, each pair must pass Point3d.Equals. For Point2d, only X and Y must
                // agree within Tolerance and Z is ignored, so (1,2,0) equals (1,2,5). Any other
                // SpaceType compares only the counts.
                for (int i = 0; i < cThis.Count; ++i)
                {
                    if (SpaceType == SpaceType.Point3d)
                    {
                        if (!cThis[i].Equals(cEntry[i]))
                        {
                            return false;
                        }
                    }
                    else if (SpaceType == SpaceType.Point2d)
                    {
                        if (!Tolerance.AreValuesEqual(cThis[i].X, cEntry[i].X))
                        {
                            return false;
                        }
                        if (!Tolerance.AreValuesEqual(cThis[i].Y, cEntry[i].Y))
                        {
                            return false;
                        }
                    }
                }
            }

            // Bulges are compared with exact != rather than tolerance. Both null counts as equal
            // and one null as unequal; an empty list is not the same as null.
            if (Bulges != null
                && entry.Bulges != null)
            {
                if (Bulges.Count != entry.Bulges.Count)
                {
                    return false;
                }

                for (int i = 0; i < Bulges.Count; ++i)
                {
                    if (Bulges[i] != entry.Bulges[i])
                    {
                        return false;
                    }
                }
            }
            else if (Bulges != null
                     || entry.Bulges != null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// XOR makes the hash ignore point order, and a pair of equal items cancels out. Lists
        /// other than 3D hash only the point count, because Equals does not compare their points exactly.
        /// </summary>
        public override int GetHashCode()
        {
            // The accumulator starts at zero. An entry with no points and no bulges hashes to the
            // key hash XOR the SpaceType hash.
            int i = 0;
            if (GetPoint3dCollection() != null)
            {
                Point3dCollection value = GetPoint3dCollection();
                if (SpaceType == SpaceType.Point3d)
                {
                    for (int j = 0; j < value.Count; ++j)
                    {
                        i ^= value[j].GetHashCode();
                    }
                }
                else
                {
                    i ^= value.Count;
                }
            }
            // Every bulge contributes to the hash, whatever the SpaceType.
            if (Bulges != null)
            {
                for (int j = 0; j < Bulges.Count; ++j)
                {
                    i ^= Bulges[j].GetHashCode();
                }
            }

            i ^= SpaceType.GetHashCode();

            return GetKeyEntryHashCode() ^ i;
        }

        /// <summary>
        /// Formats the key, points, bulges and SpaceType. A missing point list or bulge list prints
        /// as empty.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("GalvatecPoint3dCollection:{Key:{");
            builder.Append(Key.ToString(Culture));
            builder.Append("} ; Value:{");
            builder.Append(" Points:");
            if (GetPoint3dCollection() != null)
            {
                builder.Append("{");
                Point3dCollection value = GetPoint3dCollection();
                if (value == null)
                {
                    builder.Append("empty");
                }
                else
                {
                    builder.Append(value.ToString());
                }
                builder.Append("}");
            }
            else
            {
                builder.Append("empty");
            }

            builder.Append("; ");
            builder.Append("Bulges:");
            if (Bulges != null)
            {
                builder.Append("{");
                builder.Append(Bulges.ToString());
                builder.Append("}");
            }
            else
            {
                builder.Append("{empty}");
            }
            builder.Append("} ; ");
            builder.Append("SpaceType:{");
            builder.Append(SpaceType.ToString());
            builder.Append("}");

            builder.Append("}");

            return builder.ToString();
        }

        #region Transformable

        /// <summary>
        /// Point2d lists are left untouched; for any other SpaceType every point is transformed.
        /// Each point is read, transformed and written back by index, so the change lands in the
        /// stored collection.
        /// </summary>
        public void TransformBy(CoordSys transformationMatrix)
        {
            if (SpaceType == SpaceType.Point2d)
            {
                return;
            }

            Point3dCollection v = GetPoint3dCollection();
            int c = v.Count;
            for (int i = 0; i < c; ++i)
            {
                Point3d p = v[i];
                p.TransformBy(transformationMatrix);
                v[i] = p;
            }
            SetValue(v);
        }

        /// <summary>
        /// Same flow as the matrix overload, applying a translation vector to each point instead.
        /// </summary>
        public void TransformBy(Vector3d translate)
        {
            if (SpaceType == SpaceType.Point2d)
            {
                return;
            }

            Point3dCollection v = GetPoint3dCollection();
            int c = v.Count;
            for (int i = 0; i < c; ++i)
            {
                Point3d p = v[i];
                p.TransformBy(translate);
                v[i] = p;
            }
            SetValue(v);
        }

        #endregion Transformable

        #region IUnitConvertable

        /// <summary>
        /// Converts every point from the source to the target length unit whatever the SpaceType,
        /// rewriting the stored collection's items. Bulges are left unchanged.
        /// </summary>
        public void Convert(UnitSystem unitSystemFrom, UnitSystem unitSystemTo)
        {
            Point3dCollection v = GetPoint3dCollection();
            for (int i = 0; i < v.Count; ++i)
            {
                v[i] = UnitSystem.ConvertLengthUnit(unitSystemFrom.LengthUnit, unitSystemTo.LengthUnit, v[i]);
            }
            SetValue(v);
        }

        #endregion

        protected internal override Point3dCollection GetPoint3dCollection()
        {
            return value;
        }
    }
}
