/*
 * Shared types for the collections: a one-method contract for converting between unit systems, and
 * enums for length units, map kinds, scaling, transformability, unit categories and the value
 * kinds a map entry can hold.
 */
namespace lordaLio.Collections {
  #region Interfaces

  [Versioning("Diabolo","1.0.0.0", Tested=true, LastModified = "21/12/06", Contact = "info@vendor.example", Url = "http://www.vendor.example", Remarks = "Developed by: Alex Doe, Design: Sam Roe, Alex Doe, Chris Poe")]
  public interface IUnitConverter {
    void Convert(UnitSystem unitSystemFrom, UnitSystem unitSystemTo);
  }

  #endregion

  #region Enums

  public enum LengthUnit { Millimeter, Centimeter, Meter, Inch, Foot, Unknown };
  public enum MapType { List, Object, Tool };
  public enum ScaleType { FixedSize, Scalable, ScaleNotApplicable };
  public enum TransformationType { Transformable, Fixed };
  public enum UnitType { Length, NoUnit, Area, Volume, Angle };
  /// <summary>
  /// Internal, and unlike LengthUnit it puts Unknown first, so its default is Unknown and the
  /// numbers differ: Millimeter is 0 in LengthUnit but 1 here.
  /// </summary>
  internal enum UnitsOfMeasurement { Unknown, Millimeter, Centimeter, Meter, Inch, Foot, Degrees, Radians };

  /// <summary>
  /// Int32 is value 0, so an unset ValidTypes field reads as Int32, not Null.
  /// </summary>
  public enum ValidTypes {
    Int32
    , String
    , Double
    , HsbMap
    , Point3d
    , Vector3d
    , PLine
    , Handle
    , Key
    , Point3dCollection
    , Unit
    , PlaneProfile
    , Null
  }; 

  public enum SpaceType {Point2d, Point3d}

  #endregion
}
