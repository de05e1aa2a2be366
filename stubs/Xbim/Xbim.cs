// Stand-in for the xBIM IFC toolkit (Xbim.Essentials, Xbim.Geometry with its native Windows-only
// geometry engine, the ESENT store and the WPF view models), which no served package provides.
// It holds only the types and members 029_garveVio calls. There is no IFC engine here: opening or
// creating a store, building a geometry context, the geometry engine and the placement tree all
// throw NotSupportedException("IFC engine not available"), so IFCtoMap.LoadIFC reports failure.
// The value types (points, vectors, matrices) do their plain arithmetic.
using System;
using System.Collections.Generic;
using System.IO;
using Xbim.Common;
using Xbim.Common.Geometry;
using Xbim.Common.Step21;
using Xbim.Ifc4.Interfaces;
using Xbim.Ifc4.MeasureResource;
using Xbim.IO;

namespace Xbim.Common
{
    internal static class NoEngine
    {
        internal static NotSupportedException Error() => new NotSupportedException("IFC engine not available");
    }

    public class ExpressType
    {
        public string Name { get; set; }
        public string ExpressName { get; set; }
    }

    public interface IPersistEntity
    {
        int EntityLabel { get; }
        ExpressType ExpressType { get; }
    }

    public interface IItemSet<T> : IList<T>
    {
        T GetAt(int index);
    }

    public interface IEntityCollection : IEnumerable<IPersistEntity>
    {
        IPersistEntity this[int label] { get; }
        IEnumerable<T> OfType<T>();
        IEnumerable<T> Where<T>(Func<T, bool> condition);
    }

    public interface IModelFactors
    {
        double PrecisionBoolean { get; }
    }

    public interface ITransaction : IDisposable
    {
        void Commit();
    }

    public interface IModel
    {
        IEntityCollection Instances { get; }
        IModelFactors ModelFactors { get; }
    }
}

namespace Xbim.Common.Step21
{
    public enum XbimSchemaVersion { Ifc2X3, Ifc4, Ifc4x1, Unsupported }
}

namespace Xbim.IO
{
    public enum XbimStoreType { InMemoryModel, EsentDatabase }
}

namespace Xbim.Common.Geometry
{
    public interface IVector3D
    {
        double X { get; }
        double Y { get; }
        double Z { get; }
    }

    public struct XbimPoint3D
    {
        public XbimPoint3D(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    public struct XbimVector3D : IVector3D
    {
        public XbimVector3D(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    /// <summary>Row-vector 4x4 matrix: rows 1-3 are the axes, row 4 the offset.</summary>
    public struct XbimMatrix3D
    {
        public double M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, OffsetX, OffsetY, OffsetZ, M44;

        public XbimMatrix3D(XbimVector3D right, XbimVector3D up, XbimVector3D backward, XbimVector3D offset)
        {
            M11 = right.X; M12 = right.Y; M13 = right.Z; M14 = 0;
            M21 = up.X; M22 = up.Y; M23 = up.Z; M24 = 0;
            M31 = backward.X; M32 = backward.Y; M33 = backward.Z; M34 = 0;
            OffsetX = offset.X; OffsetY = offset.Y; OffsetZ = offset.Z; M44 = 1;
        }

        public XbimVector3D Right => new XbimVector3D(M11, M12, M13);
        public XbimVector3D Up => new XbimVector3D(M21, M22, M23);
        public XbimVector3D Backward => new XbimVector3D(M31, M32, M33);

        /// <summary>Inverts a rigid transform (orthonormal axes and an offset).</summary>
        public void Invert()
        {
            // xBIM computes a full 4x4 inverse, but this one transposes the axes and rotates the
            // offset back, so it holds only for orthonormal axes; a scaled or sheared matrix comes
            // out wrong. For example, right (0,1,0), up (-1,0,0) and offset (5,0,0) invert to
            // offset (0,5,0).
            var t = this;
            M12 = t.M21; M13 = t.M31; M21 = t.M12; M23 = t.M32; M31 = t.M13; M32 = t.M23;
            OffsetX = -(t.OffsetX * t.M11 + t.OffsetY * t.M12 + t.OffsetZ * t.M13);
            OffsetY = -(t.OffsetX * t.M21 + t.OffsetY * t.M22 + t.OffsetZ * t.M23);
            OffsetZ = -(t.OffsetX * t.M31 + t.OffsetY * t.M32 + t.OffsetZ * t.M33);
        }

        public override string ToString() =>
            string.Join(",", new[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, OffsetX, OffsetY, OffsetZ, M44 });
    }

    public interface IXbimGeometryObject
    {
        bool IsValid { get; }
        IXbimGeometryObject Transform(XbimMatrix3D matrix3D);
    }

    public interface IXbimVertex
    {
        XbimPoint3D VertexGeometry { get; }
    }

    public interface IXbimVertexSet : IEnumerable<IXbimVertex> { }

    public interface IXbimEdge
    {
        IXbimVertex EdgeStart { get; }
        IXbimVertex EdgeEnd { get; }
    }

    public interface IXbimEdgeSet : IEnumerable<IXbimEdge> { }

    public interface IXbimWire
    {
        IXbimVertexSet Vertices { get; }
        IEnumerable<XbimPoint3D> Points { get; }
    }

    public interface IXbimFace
    {
        IXbimWire OuterBound { get; }
        IEnumerable<IXbimWire> InnerBounds { get; }
        XbimVector3D Normal { get; }
        double Area { get; }
    }

    public interface IXbimSolid : IXbimGeometryObject
    {
        IXbimVertexSet Vertices { get; }
        IEnumerable<IXbimFace> Faces { get; }
        double Volume { get; }
        IXbimSolidSet Intersection(IXbimSolidSet solids, double tolerance);
    }

    public interface IXbimSolidSet : IXbimGeometryObject, IEnumerable<IXbimSolid>
    {
        IXbimSolid First { get; }
        int Count { get; }
        void Add(IXbimGeometryObject geometryObject);
        IXbimSolidSet Cut(IXbimSolidSet solids, double tolerance);
    }

    public interface IXbimGeometryObjectSet : IXbimGeometryObject, IEnumerable<IXbimGeometryObject>
    {
        IEnumerable<IXbimSolid> Solids { get; }
        void Add(IXbimGeometryObject geometryObject);
    }

    public interface IXbimMeshGeometry3D
    {
        IEnumerable<XbimPoint3D> Positions { get; }
        IEnumerable<XbimVector3D> Normals { get; }
        IList<int> TriangleIndices { get; }
    }

    public interface IXbimShapeGeometryData
    {
        byte[] ShapeData { get; }
    }

    public class XbimShapeGeometry : IXbimShapeGeometryData
    {
        public byte[] ShapeData { get; set; }
    }

    public enum XbimGeometryRepresentationType
    {
        OpeningsAndAdditionsExcluded,
        OpeningsAndAdditionsIncluded,
        OpeningsAndAdditionsOnly
    }

    public class XbimShapeInstance
    {
        public XbimGeometryRepresentationType RepresentationType { get; set; }
        public XbimMatrix3D Transformation { get; set; }
        public int StyleLabel { get; set; }
    }

    public class XbimFaceTriangulation
    {
        public int TriangleCount => Indices.Count / 3;
        public IList<int> Indices { get; } = new List<int>();
    }

    public class XbimShapeTriangulation
    {
        public IList<XbimPoint3D> Vertices { get; } = new List<XbimPoint3D>();
        public IList<XbimFaceTriangulation> Faces { get; } = new List<XbimFaceTriangulation>();

        public void ToPointsWithNormalsAndIndices(out List<float[]> points, out List<int> indices)
        {
            // Each point here holds only X, Y and Z, as three floats, and no normals are made.
            // xBIM's version adds the vertex normal, giving six floats per point.
            points = new List<float[]>();
            indices = new List<int>();
            foreach (var v in Vertices)
                points.Add(new[] { (float)v.X, (float)v.Y, (float)v.Z });
            foreach (var f in Faces)
                indices.AddRange(f.Indices);
        }
    }
}

namespace Xbim.Common.XbimExtensions
{
    public static class BinaryReaderExtensions
    {
        /// <summary>The shape data is written by the geometry engine, which is not here.</summary>
        public static XbimShapeTriangulation ReadShapeTriangulation(this BinaryReader reader)
        {
            throw NoEngine.Error();
        }
    }
}

namespace Xbim.Ifc4.MeasureResource
{
    public struct IfcLabel
    {
        public IfcLabel(string value) { Value = value; }
        public string Value { get; }
        public static implicit operator string(IfcLabel label) => label.Value;
        public static implicit operator IfcLabel(string value) => new IfcLabel(value);
        public override string ToString() => Value;
    }

    public struct IfcIdentifier
    {
        public IfcIdentifier(string value) { Value = value; }
        public string Value { get; }
        public static implicit operator string(IfcIdentifier identifier) => identifier.Value;
        public static implicit operator IfcIdentifier(string value) => new IfcIdentifier(value);
        public override string ToString() => Value;
    }

    public struct IfcNormalisedRatioMeasure
    {
        public IfcNormalisedRatioMeasure(double value) { Value = value; }
        public double Value { get; }
    }
}

namespace Xbim.Ifc4.Interfaces
{
    public enum IfcUnitEnum { LENGTHUNIT, AREAUNIT, VOLUMEUNIT, PLANEANGLEUNIT, MASSUNIT, TIMEUNIT, USERDEFINED }

    public interface IIfcValue { object Value { get; } }
    public interface IIfcRoot : IPersistEntity
    {
        string GlobalId { get; }
        string Name { get; }
        string Description { get; }
    }
    public interface IIfcObjectDefinition : IIfcRoot
    {
        IEnumerable<IIfcRelAggregates> IsDecomposedBy { get; }
        IEnumerable<IIfcRelAggregates> Decomposes { get; }
    }
    public interface IIfcObject : IIfcObjectDefinition
    {
        IEnumerable<IIfcRelDefinesByProperties> IsDefinedBy { get; }
        IEnumerable<IIfcRelDefinesByType> IsTypedBy { get; }
        IIfcMaterialSelect Material { get; }
    }
    public interface IIfcProject : IIfcObjectDefinition { IIfcUnitAssignment UnitsInContext { get; } }
    public interface IIfcProduct : IIfcObject
    {
        IIfcObjectPlacement ObjectPlacement { get; }
        IIfcProductRepresentation Representation { get; }
    }
    public interface IIfcElement : IIfcProduct
    {
        string Tag { get; }
        IEnumerable<IIfcRelVoidsElement> HasOpenings { get; }
    }
    public interface IIfcBuilding : IIfcProduct { }
    public interface IIfcBuildingElementProxy : IIfcElement { }
    public interface IIfcCurtainWall : IIfcElement { }
    public interface IIfcWindow : IIfcElement { }
    public interface IIfcDoor : IIfcElement { }
    public interface IIfcWall : IIfcElement { }
    public interface IIfcSlab : IIfcElement { }
    public interface IIfcRoof : IIfcElement { }
    public interface IIfcElementAssembly : IIfcElement { }
    public interface IIfcPlate : IIfcElement { }
    public interface IIfcBeam : IIfcElement { }
    public interface IIfcMember : IIfcElement { }
    public interface IIfcOpeningElement : IIfcElement { IEnumerable<IIfcRelFillsElement> HasFillings { get; } }

    public interface IIfcRelAggregates : IIfcRoot
    {
        IIfcObjectDefinition RelatingObject { get; }
        IEnumerable<IIfcObjectDefinition> RelatedObjects { get; }
    }
    public interface IIfcRelVoidsElement : IIfcRoot { IIfcElement RelatedOpeningElement { get; } }
    public interface IIfcRelFillsElement : IIfcRoot
    {
        IIfcOpeningElement RelatingOpeningElement { get; }
        IIfcElement RelatedBuildingElement { get; }
    }
    public interface IIfcPropertySetDefinitionSelect { IEnumerable<IIfcPropertySetDefinition> PropertySetDefinitions { get; } }
    public interface IIfcRelDefinesByProperties : IIfcRoot { IIfcPropertySetDefinitionSelect RelatingPropertyDefinition { get; } }
    public interface IIfcTypeObject : IIfcObjectDefinition { IEnumerable<IIfcPropertySetDefinition> HasPropertySets { get; } }
    public interface IIfcRelDefinesByType : IIfcRoot { IIfcTypeObject RelatingType { get; } }
    public interface IIfcPropertySetDefinition : IIfcRoot, IIfcPropertySetDefinitionSelect { }
    public interface IIfcPropertySetDefinitions : IIfcPropertySetDefinitionSelect { }
    public interface IIfcPropertySet : IIfcPropertySetDefinition { IEnumerable<IIfcProperty> HasProperties { get; } }
    public interface IIfcProperty : IPersistEntity { IfcIdentifier Name { get; } }
    public interface IIfcPropertySingleValue : IIfcProperty { IIfcValue NominalValue { get; } }
    public interface IIfcComplexProperty : IIfcProperty { IEnumerable<IIfcProperty> HasProperties { get; } }

    public interface IIfcMaterialSelect { }
    public interface IIfcMaterial : IIfcMaterialSelect { string Name { get; } }
    public interface IIfcMaterialList : IIfcMaterialSelect { IEnumerable<IIfcMaterial> Materials { get; } }

    public interface IIfcSurfaceStyleElementSelect { }
    public interface IIfcSurfaceStyle : IPersistEntity { IEnumerable<IIfcSurfaceStyleElementSelect> Styles { get; } }
    public interface IIfcColourRgb
    {
        IfcNormalisedRatioMeasure Red { get; }
        IfcNormalisedRatioMeasure Green { get; }
        IfcNormalisedRatioMeasure Blue { get; }
    }
    public interface IIfcSurfaceStyleShading : IIfcSurfaceStyleElementSelect { IIfcColourRgb SurfaceColour { get; } }
    public interface IIfcSurfaceStyleRendering : IIfcSurfaceStyleShading { double? Transparency { get; } }

    public interface IIfcUnit { string FullName { get; } }
    public interface IIfcNamedUnit : IIfcUnit { IfcUnitEnum UnitType { get; } }
    public interface IIfcUnitAssignment { IEnumerable<IIfcUnit> Units { get; } }

    public interface IIfcDirection
    {
        double X { get; }
        double Y { get; }
        double Z { get; }
    }
    public interface IIfcCartesianPoint : IPersistEntity
    {
        double X { get; }
        double Y { get; }
        double Z { get; }
    }
    public interface IIfcPolyline { IEnumerable<IIfcCartesianPoint> Points { get; } }
    public interface IIfcObjectPlacement { }
    public interface IIfcAxis2Placement { }
    public interface IIfcLocalPlacement : IIfcObjectPlacement { IIfcAxis2Placement RelativePlacement { get; } }
    public interface IIfcAxis2Placement3D : IIfcAxis2Placement
    {
        IIfcCartesianPoint Location { get; set; }
        IIfcDirection Axis { get; set; }
        IIfcDirection RefDirection { get; set; }
    }

    public interface IIfcRepresentationItem { }
    public interface IIfcGeometricRepresentationItem : IIfcRepresentationItem { }
    public interface IIfcRepresentation
    {
        IfcLabel? RepresentationType { get; }
        IItemSet<IIfcRepresentationItem> Items { get; }
    }
    public interface IIfcProductRepresentation { IItemSet<IIfcRepresentation> Representations { get; } }
    public interface IIfcRepresentationMap { IIfcRepresentation MappedRepresentation { get; } }
    public interface IIfcMappedItem : IIfcRepresentationItem { IIfcRepresentationMap MappingSource { get; } }
    public interface IIfcLoop { }
    public interface IIfcPolyLoop : IIfcLoop { IEnumerable<IIfcCartesianPoint> Polygon { get; } }
    public interface IIfcFaceBound { IIfcLoop Bound { get; } }
    public interface IIfcFaceOuterBound : IIfcFaceBound { }
    public interface IIfcFace { IEnumerable<IIfcFaceBound> Bounds { get; } }
    public interface IIfcConnectedFaceSet { IEnumerable<IIfcFace> CfsFaces { get; } }
    public interface IIfcFacetedBrep : IIfcGeometricRepresentationItem { IIfcConnectedFaceSet Outer { get; } }
    public interface IIfcBlock : IIfcGeometricRepresentationItem
    {
        IIfcAxis2Placement3D Position { get; set; }
        double XLength { get; set; }
        double YLength { get; set; }
        double ZLength { get; set; }
    }

    /// <summary>Entity factory of a store; there is no store here.</summary>
    public class Create
    {
        public Create(IModel model) { throw NoEngine.Error(); }
        public IIfcBlock Block() { throw NoEngine.Error(); }
        public IIfcAxis2Placement3D Axis2Placement3D() { throw NoEngine.Error(); }
        public IIfcDirection Direction() { throw NoEngine.Error(); }
        public IIfcCartesianPoint CartesianPoint() { throw NoEngine.Error(); }
    }
}

namespace Xbim.Ifc4.GeometryResource
{
    public abstract class IfcDirection : IIfcDirection
    {
        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }
        public void SetXYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
    }

    public abstract class IfcCartesianPoint : IIfcCartesianPoint
    {
        public abstract int EntityLabel { get; }
        public abstract ExpressType ExpressType { get; }
        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }
        public void SetXYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
    }
}

namespace Xbim.Ifc4.GeometricModelResource { internal static class Namespace { } }
namespace Xbim.Ifc4.ProfileResource { internal static class Namespace { } }
namespace Xbim.Ifc4.GeometricConstraintResource { internal static class Namespace { } }
namespace Xbim.Ifc4.RepresentationResource { internal static class Namespace { } }
namespace Xbim.Ifc4.MaterialResource { internal static class Namespace { } }

namespace Xbim.Ifc2x3.GeometryResource
{
    public interface IfcAxis2Placement
    {
        IList<XbimVector3D> P { get; }
    }

    public abstract class IfcCartesianPoint
    {
        public double X { get; protected set; }
        public double Y { get; protected set; }
        public double Z { get; protected set; }
    }

    public abstract class IfcPlacement
    {
        public IfcCartesianPoint Location { get; protected set; }
    }
}

namespace Xbim.Ifc2x3.GeometricConstraintResource
{
    public abstract class IfcLocalPlacement : IIfcObjectPlacement
    {
        public Xbim.Ifc2x3.GeometryResource.IfcAxis2Placement RelativePlacement { get; protected set; }
    }
}

namespace Xbim.Ifc
{
    /// <summary>An IFC model store; opening or creating one needs the IFC engine.</summary>
    public class IfcStore : IModel
    {
        private IfcStore() { }
        public IEntityCollection Instances => throw NoEngine.Error();
        public IModelFactors ModelFactors => throw NoEngine.Error();
        public static IfcStore Open(string path) { throw NoEngine.Error(); }
        public static IfcStore Create(XbimSchemaVersion schema, XbimStoreType storeType) { throw NoEngine.Error(); }
        public ITransaction BeginTransaction(string name) { throw NoEngine.Error(); }
    }
}

namespace Xbim.Ifc.ViewModels
{
    public interface IXbimViewModel
    {
        string Name { get; }
        IPersistEntity Entity { get; }
        IEnumerable<IXbimViewModel> Children { get; }
    }

    public class XbimModelViewModel : IXbimViewModel
    {
        public XbimModelViewModel(IIfcProject project) { throw NoEngine.Error(); }
        public string Name => null;
        public IPersistEntity Entity => null;
        public IEnumerable<IXbimViewModel> Children => new IXbimViewModel[0];
    }
}

namespace Xbim.ModelGeometry.Scene
{
    public class Xbim3DModelContext
    {
        public Xbim3DModelContext(IModel model) { throw NoEngine.Error(); }
        public bool CreateContext() { throw NoEngine.Error(); }
        public IEnumerable<XbimShapeInstance> ShapeInstancesOf(IIfcProduct product) { throw NoEngine.Error(); }
        public XbimShapeGeometry ShapeGeometry(XbimShapeInstance instance) { throw NoEngine.Error(); }
    }

    public class XbimPlacementTree
    {
        public XbimPlacementTree(IModel model, bool adjustWcs = true) { throw NoEngine.Error(); }
        public static XbimMatrix3D GetTransform(IIfcProduct product, XbimPlacementTree tree, Xbim.Geometry.Engine.Interop.XbimGeometryEngine engine) { throw NoEngine.Error(); }
    }
}

namespace Xbim.ModelGeometry.Scene.Extensions
{
    public static class Axis2Placement3DExtensions
    {
        /// <summary>The placement as a matrix: X from RefDirection, Z from Axis, Y = Z x X.</summary>
        public static XbimMatrix3D ToMatrix3D(this IIfcAxis2Placement3D placement)
        {
            var z = placement.Axis == null ? new XbimVector3D(0, 0, 1) : Unit(placement.Axis.X, placement.Axis.Y, placement.Axis.Z);
            var x = placement.RefDirection == null ? new XbimVector3D(1, 0, 0) : Unit(placement.RefDirection.X, placement.RefDirection.Y, placement.RefDirection.Z);
            var y = new XbimVector3D(z.Y * x.Z - z.Z * x.Y, z.Z * x.X - z.X * x.Z, z.X * x.Y - z.Y * x.X);
            var o = placement.Location == null ? new XbimVector3D() : new XbimVector3D(placement.Location.X, placement.Location.Y, placement.Location.Z);
            return new XbimMatrix3D(x, y, z, o);
        }

        private static XbimVector3D Unit(double x, double y, double z)
        {
            var l = Math.Sqrt(x * x + y * y + z * z);
            return l == 0 ? new XbimVector3D(x, y, z) : new XbimVector3D(x / l, y / l, z / l);
        }
    }
}

namespace Xbim.Geometry.Engine.Interop
{
    /// <summary>The native geometry engine (Windows only); not available here.</summary>
    public class XbimGeometryEngine
    {
        public XbimGeometryEngine() { throw NoEngine.Error(); }
        public IXbimGeometryObject Create(IIfcGeometricRepresentationItem item) { throw NoEngine.Error(); }
        public IXbimSolid CreateSolid(IIfcBlock block) { throw NoEngine.Error(); }
        public IXbimSolidSet CreateSolidSet() { throw NoEngine.Error(); }
        public IXbimGeometryObjectSet CreateGeometryObjectSet() { throw NoEngine.Error(); }
    }
}
