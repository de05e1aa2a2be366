/*
 * Map entry that holds a 3D vector together with a ScaleType deciding how the vector responds to
 * geometry changes. TransformBy either applies the transformation outright or keeps the vector's
 * length and lets only its direction change. Convert rescales the vector between unit systems only
 * when it is scalable. Clone, Equals and GetHashCode all take the key, the vector and the
 * ScaleType into account.
 */
namespace lordaLio.Collections.MapPrimitives
{
  using System;
  using lordaLio.Geometry;

  using lordaLio.Collections.Tools;

  [Serializable]
  class HsbVector3dMapEntry : HsbMapEntry, ITransformable, lordaLio.Collections.IUnitConverter
  {
    #region Fields
    private Vector3d value;
    /// <summary>
    /// The two-argument constructor does not set this, so it keeps the enum's default value there.
    /// </summary>
    private ScaleType scaleType;
    #endregion

    #region HsbMapEntry methods
    protected internal override void SetValueInternal(object value)
    {
      // Casts the object straight to Vector3d.
      this.value = (Vector3d)value;
    }

    protected internal override object GetValueInternal()
    {
      return this.value;
    }
    #endregion
    #region Specific methods
    protected internal override void SetValue(Vector3d value)
    {
      this.value = value;
    }

    public override ValidTypes GetMapPrimitiveType
    {
      get { return ValidTypes.Vector3d; }
    }

    protected internal ScaleType ScaleType
    {
      get { return this.scaleType; }
      set { this.scaleType = value; }
    }

    #endregion

    #region Constructors
    protected internal HsbVector3dMapEntry()
      : base("")
    { }

    protected internal HsbVector3dMapEntry(string key, Vector3d value)
      : base(key)
    {
      this.SetValue(value);
    }

    protected internal HsbVector3dMapEntry(string key, Vector3d value, ScaleType scaleType)
      : this(key, value)
    {
      this.scaleType = scaleType;
    }
    #endregion

    #region Object methods
    public override object Clone()
    {
      // ScaleType is copied separately because this constructor leaves it at its default.
      HsbVector3dMapEntry mapEntry = new HsbVector3dMapEntry(this.Key, this.GetVector3d());
      mapEntry.ScaleType = this.ScaleType;

      return mapEntry;
    }

    /// <summary>
    /// Equal only when the key, the vector and the ScaleType all match.
    /// </summary>
    public override bool Equals(object obj)
    {
      #region HsbMapEntry null check
      if (obj == null)//a null ref is obviously not equal to us
      {
        return false;
      }

      HsbVector3dMapEntry hsbEntry = obj as HsbVector3dMapEntry;

      if (hsbEntry == null)//if cast wasn't possible then it's not an HsbVector3dMapEntry entry
      {
        return false;
      }
      #endregion
      // check to see if the key is the same
      // we need this function because null would fail on the GetHashCode
      return    this.Equals(hsbEntry, CompareType.Key)
             && hsbEntry.GetVector3d() == this.GetVector3d()
             && this.ScaleType == hsbEntry.ScaleType;
    }

    public override int GetHashCode()
    {
      // XOR of the same three parts that Equals compares.
      return this.GetKeyEntryHashCode() ^ this.GetVector3d().GetHashCode() ^ this.ScaleType.GetHashCode();
    }

    public override string ToString()
    {
      Vector3d value = this.GetVector3d();

      return string.Format(HsbMapEntry.Culture, "HsbVector3d:{{Key:{{{0}}} ; Value:{{X:{1}; Y:{2}; Z:{3}}} ; ScaleType:{{{4}}}}}", this.Key.ToString(HsbMapEntry.Culture), value.X.ToString(HsbMapEntry.Culture), value.Y.ToString(HsbMapEntry.Culture), value.Z.ToString(HsbMapEntry.Culture), this.ScaleType.ToString());
    }
    #endregion

    #region ITransformable Members
    /// <summary>
    /// With FixedSize, vector (3,4,0) of length 5 under a uniform scale by 2 becomes (6,8,0), is
    /// normalized to (0.6,0.8,0) and multiplied back to (3,4,0), so only the change of direction
    /// remains; with Scalable the result stays (6,8,0). Any other ScaleType leaves the stored value
    /// unchanged.
    /// </summary>
    public void TransformBy(lordaLio.Geometry.CoordSys transformationMatrix)
    {
      Vector3d value = this.GetVector3d();
      switch (this.ScaleType)
      {
        case ScaleType.FixedSize:
          double length = value.Length();
          value.TransformBy(transformationMatrix);
          value.Normalize();
          value *= length;
          break;
        case ScaleType.Scalable:
          value.TransformBy(transformationMatrix);
          break;
      }
      // The result is stored back through SetValue.
      this.SetValue(value);
    }

    /// <summary>
    /// Uses the same FixedSize and Scalable rules as the CoordSys overload.
    /// </summary>
    public void TransformBy(Vector3d translate)
    {
      Vector3d value = this.GetVector3d();

      switch (this.ScaleType)
      {
        case ScaleType.FixedSize:
          double length = value.Length();
          value.TransformBy(translate);
          value.Normalize();
          value *= length;
          break;
        case ScaleType.Scalable:
          value.TransformBy(translate);
          break;
      }
      this.SetValue(value);
    }
    #endregion

    #region IUnitConverter Members
    /// <summary>
    /// FixedSize vectors keep their length across unit systems; only Scalable ones are converted as
    /// lengths between the two length units.
    /// </summary>
    public void Convert(UnitSystem unitSystemFrom, UnitSystem unitSystemTo)
    {
      if (ScaleType == ScaleType.Scalable)
      {
        this.SetValue(UnitSystem.ConvertLengthUnit(unitSystemFrom.LengthUnit, unitSystemTo.LengthUnit, this.GetVector3d()));
      }
    }
    #endregion

    #region Vector3d methods
    protected internal override Vector3d GetVector3d()
    {
      return this.value;
    }
    #endregion
  }
}
