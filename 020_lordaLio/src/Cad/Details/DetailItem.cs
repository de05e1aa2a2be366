/*
 * Abstract base for all detail items. It owns the unit system their values are expressed in and
 * exposes its length and angle units. It also gives default no-op transform and map behaviour plus
 * an abstract Clone.
 */
using System;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.Cad.Details
{
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public abstract class DetailItem : ICloneable, IMapObject
	{
        private UnitSystem unitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Degrees);

        /// <summary>
        /// The field initializer's value is replaced here by the shared static default. Items built
        /// this way all reference the same UnitSystem object until Convert or CopyFrom assigns
        /// another.
        /// </summary>
        public DetailItem() 
        {
            unitSystem = DetailLibrary.DefaultUnitSystem;

        }

        public DetailItem(lordaLio.Collections.UnitSystem unitSystem)
        {
            this.unitSystem = unitSystem;
        }

        protected lordaLio.Collections.UnitSystem UnitSystem
        {
          get { return unitSystem; }
          set { unitSystem = value; }
        }

        public LengthUnit LengthUnit { get { return UnitSystem.LengthUnit; } }
        public AngleUnit AngleUnit { get { return UnitSystem.AngleUnit; } }


		public virtual void TransformBy(CoordSys coordSys) { }

		public virtual void TransformBy(Vector3d vector) { }

		/// <summary>
		/// Only records the new unit system; subclasses convert their values first and call this
		/// last.
		/// </summary>
		public virtual void Convert(UnitSystem toUnitSystem)
		{
			unitSystem = toUnitSystem;
		}

        public virtual HsbMap ToMap()
        {
            return new HsbMap(); 
        }

        public virtual void FromMap(HsbMap map)
        {
        }

        #region "ICloneable"

        public abstract Object Clone();

        #endregion
    }
}
