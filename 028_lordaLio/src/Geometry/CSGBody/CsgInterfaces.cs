using System;

namespace lordaLio.Geometry.CSGBody
{
    /// <summary>
    /// Shall be implemented by the concrete CSG body providers to produce the Imodels.
    /// </summary>
    public interface IABodyProvider
    {
        /// <summary>
        /// Each method returns a new IABody built by the provider; the arguments describe the shape
        /// in library types and carry no provider state.
        /// </summary>
        IABody NewQuaderBody(Quader qdr);
        IABody NewCylinderBody(Capsule capsule);
        IABody NewExtrudedPolygon(PLine ringToExtrude, Vector3d extrudeDirection, CoordSys coordsys);
        IABody NewBrepBody(CoordSys coordsys, Point3dCollection pnts, Indices faceloops);
        /// <summary>
        /// The operation argument selects which boolean is performed, so one method covers union,
        /// subtraction and intersection of the two operands.
        /// </summary>
        IABody DoBoolean(IABody firstOperand, IABody secondOperand, BodyBooleanOperation operation);
        IABody DoPlanarCut(IABody bdOperand, Plane plane);
        IABody DoDrill(IABody bdOperand, Capsule cylinder);
    }

    /// <summary>
    /// Common interface of all CSG parts.
    /// </summary>
    public interface ICsgPart : ITransformable, ICloneable
    {
        /// <summary>
        /// Parts and tools are ITransformable and ICloneable, so the body is requested on demand
        /// rather than held fixed at creation.
        /// </summary>
        IABody GetBody();
        bool IsInvalid();
    }

    /// <summary>
    /// Common interface for all CSG tools.
    /// </summary>
    public interface ICsgTool : ITransformable, ICloneable
    {
        /// <summary>
        /// Let the tool be applied to the given Imodel.
        /// </summary>
        /// <param name="bdOriginal">
        /// The Imodel to be changed.
        /// </param>
        IABody ApplyTool(IABody bdOriginal);

        /// <summary>
        /// Return whether the tool is still valid.
        /// </summary>
        bool IsInvalid();
    }
}
