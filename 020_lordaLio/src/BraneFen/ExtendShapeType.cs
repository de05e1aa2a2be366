/*
 * Converts shape names to ShapeType values and back with two extension methods. Each has one
 * switch over the same fifteen pairs, so each listed name and value round-trips through both. Any
 * input outside the table maps to Rectangular, or to its name.
 */
namespace lordaLio.BraneFen
{
  internal static class ExtendShapeType
  {
    /// <summary>
    /// Matching is exact and case-sensitive, because a string switch compares ordinally. For
    /// example, "_kSTOval" gives Oval, while "_kstoval" gives Rectangular.
    /// </summary>
    internal static ShapeType ToShapeType(this string shapeName)
    {
      // Fallback for any name not listed below. A null name matches no case, so it returns this
      // value without throwing.
      ShapeType shapeType = ShapeType.Rectangular;
      switch (shapeName)
      {
        case "_kSTRectangular":
          shapeType = ShapeType.Rectangular;
          break;
        case "_kSTRound":
          shapeType = ShapeType.Round;
          break;
        case "_kSTHalfRound":
          shapeType = ShapeType.HalfRound;
          break;
        case "_kSTQuarterRound":
          shapeType = ShapeType.QuarterRound;
          break;
        case "_kSTOval":
          shapeType = ShapeType.Oval;
          break;
        case "_kSTArched":
          shapeType = ShapeType.Arched;
          break;
        case "_kSTTrapezoid":
          shapeType = ShapeType.Trapezoid;
          break;
        case "_kSTGothic":
          shapeType = ShapeType.Gothic;
          break;
        case "_kSTIsocTriangle":
          shapeType = ShapeType.IsocTriangle;
          break;
        case "_kSTRightTriangle":
          shapeType = ShapeType.RightTriangle;
          break;
        case "_kSTPeakPentagon":
          shapeType = ShapeType.PeakPentagon;
          break;
        case "_kSTOctagon":
          shapeType = ShapeType.Octagon;
          break;
        case "_kSTHexagon":
          shapeType = ShapeType.Hexagon;
          break;
        case "_kSTCustom":
          shapeType = ShapeType.Custom;
          break;
        case "_kSTCircle":
          shapeType = ShapeType.Circle;
          break;
      }
      return shapeType;
    }

    /// <summary>
    /// Inverse of ToShapeType for the fifteen listed values, so ToShapeName(ToShapeType(n)) returns
    /// n for every listed name n.
    /// </summary>
    internal static string ToShapeName(this ShapeType shapeType)
    {
      // Fallback for an enum value with no case below, such as an integer cast to ShapeType. It
      // returns the Rectangular name, so ToShapeType on the result gives Rectangular, not the
      // original value.
      string shapeTypeName = "_kSTRectangular";
      switch (shapeType)
      {
        case ShapeType.Rectangular:
          shapeTypeName = "_kSTRectangular";
          break;
        case ShapeType.Round:
          shapeTypeName = "_kSTRound";
          break;
        case ShapeType.HalfRound:
          shapeTypeName = "_kSTHalfRound";
          break;
        case ShapeType.QuarterRound:
          shapeTypeName = "_kSTQuarterRound";
          break;
        case ShapeType.Oval:
          shapeTypeName = "_kSTOval";
          break;
        case ShapeType.Arched:
          shapeTypeName = "_kSTArched";
          break;
        case ShapeType.Trapezoid:
          shapeTypeName = "_kSTTrapezoid";
          break;
        case ShapeType.Gothic:
          shapeTypeName = "_kSTGothic";
          break;
        case ShapeType.IsocTriangle:
          shapeTypeName = "_kSTIsocTriangle";
          break;
        case ShapeType.RightTriangle:
          shapeTypeName = "_kSTRightTriangle";
          break;
        case ShapeType.PeakPentagon:
          shapeTypeName = "_kSTPeakPentagon";
          break;
        case ShapeType.Octagon:
          shapeTypeName = "_kSTOctagon";
          break;
        case ShapeType.Hexagon:
          shapeTypeName = "_kSTHexagon";
          break;
        case ShapeType.Custom:
          shapeTypeName = "_kSTCustom";
          break;
        case ShapeType.Circle:
          shapeTypeName = "_kSTCircle";
          break;
      }
      return shapeTypeName;
    }
  }
}
