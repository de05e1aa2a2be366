/*
 * Turns a SimpleBody into shared-vertex topology: points closer than EqualPoint become one Vertex,
 * each face index list becomes a ring of directed edges over those vertices, and each edge is
 * paired with an edge running the opposite way. The order in the constructor matters: Vertices
 * must be set before BuildFaces, because the accessor lambda reads them, and partner pairing runs
 * once every face exists. A clone of the source body is kept, and GetSimpleBody copies the current
 * face flags into that clone before returning it. Transform calls throw NotSupportedException.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using lordaLio.Operations;
using System.Collections.Generic;
namespace lordaLio.Geometry
{
    public class SimpleBodyConst : IBody, IABody, ITransformable, ICloneable
    {
        public ReadOnlyCollection<Vertex> Vertices { get; }
        public ReadOnlyCollection<Face> Faces { get; }
        /// <summary>
        /// Read straight from the stored clone, so it is the source body's coordinate system as it
        /// was at construction.
        /// </summary>
        public CoordSys CoordSys { get { return this.simpleBodyWithInvalidFacesFlags.CoordSys; } }
        public double EqualPoint { get; }

        public SimpleBodyConst(SimpleBody simpleBody, double equalPoint)
        {
            this.EqualPoint = equalPoint;

            ConstructorImpl ci = new ConstructorImpl() { EqualPoint = this.EqualPoint };

            int[] pointsIndexMapping = null;

            // mapping[k] is the index in Vertices of the merged vertex for source point k, which
            // lets face indices, given in source point numbering, reach shared Vertex objects.
            this.Vertices = ci.BuildUniqueVerticesListWithMapping(simpleBody.Points, out pointsIndexMapping).AsReadOnly();

            var faces = ci.BuildFaces(simpleBody, (i) => this.Vertices[pointsIndexMapping[i]]);

            this.Faces = faces.AsReadOnly();

            // Edges are gathered across all faces, so partners are found between edges of adjacent
            // faces, not only within one face.
            ci.ConnectPartnerEdges(this.Faces.SelectMany(x => x.Edges).ToList());

            this.simpleBodyWithInvalidFacesFlags = (SimpleBody)simpleBody.Clone();
        }
        public SimpleBodyConst(SimpleBody simpleBody) : this(simpleBody, Tolerance.TheGlobal.EqualPoint) { }
        internal class ConstructorImpl
        {
            // this class is used to mimic pure function call behavior for the SimpleBodyConst constructor
            // it is also designed to logically group the constructing operations by scope instead of having them in line
            // the point of this is to reduce file complexity with implementing as few additional classes as possible, where the pure function design would otherwise 
            // lead to big/complex constructor code. 
            internal List<Vertex> BuildUniqueVerticesListWithMapping(Point3dCollection points, out int[] mapping)
            {
                // Quadratic scan: each point is checked against every vertex kept so far, and the
                // first one within EqualPoint under the tolerance overload of Equals wins.
                List<Vertex> uniqueVertices = new List<Vertex>(points.Count);
                mapping = new int[points.Count];

                for (int pointIndex = 0; pointIndex < points.Count; pointIndex++)
                {
                    int iter = 0;
                    for (; iter < uniqueVertices.Count; iter++)
                    {
                        if (points[pointIndex].Equals(uniqueVertices[iter].Point, this.EqualPoint))
                            break;
                    }
                    // The loop ran to the end with no match, so this point starts a new vertex and
                    // iter already equals that vertex's future index. Example: points A, B, A2,
                    // with A2 within EqualPoint of A, give vertices [A, B] and mapping [0, 1, 0].
                    if (iter == uniqueVertices.Count)
                        uniqueVertices.Add(new Vertex(points[pointIndex]));

                    mapping[pointIndex] = iter;
                }

                return uniqueVertices;
            }
            internal List<Face> BuildFaces(SimpleBody simpleBody, Func<int, Vertex> vertexAccessorFromSimpleBodyPointsList)
            {
                List<Face> faces = new List<Face>();
                for (int i = 0; i < simpleBody.FaceIndexList.Count; ++i)
                {
                    int edgesCount = simpleBody.FaceIndexList[i].Count;
                    // A closed list repeats its first index at the end. Example: [0,1,2,0] gives
                    // edgesCount 3 and edges 0→1, 1→2, 2→0, with the modulo wrapping back to the
                    // start. An empty list makes Last() throw.
                    if (simpleBody.FaceIndexList[i].Last() == simpleBody.FaceIndexList[i].First())
                        edgesCount--;
                    List<Edge> edges = new List<Edge>(edgesCount);
                    for (int j = 0; j < edgesCount; ++j)
                    {
                        int vertex1Index = simpleBody.FaceIndexList[i][j];
                        int vertex2Index = simpleBody.FaceIndexList[i][(j + 1) % edgesCount];

                        Edge edge = new Edge(vertexAccessorFromSimpleBodyPointsList(vertex1Index), vertexAccessorFromSimpleBodyPointsList(vertex2Index));
                        edges.Add(edge);
                    }
                    // The centre and normal come from every edge's end point, which visits each
                    // ring vertex once.
                    Point3d? avgPoint = new PointsAverage().Operate(edges.Select(e => e.VertexTo.Point));
                    Vector3d? normal = new PointsPlanarSetNormal().Operate(edges.Select(e => e.VertexTo.Point));
                    if (!avgPoint.HasValue || !normal.HasValue)
                    {
                        throw new InvalidOperationException("Face edges list must at least contain 3 edges!");
                    }

                    // Face flags are taken by the same index as FaceIndexList, so both lists must
                    // have the same length.
                    faces.Add(new Face(edges.AsReadOnly(), normal.Value, avgPoint.Value, simpleBody.FaceFlags[i]));
                }
                return faces;
            }
            internal void ConnectPartnerEdges(List<Edge> allEdges)
            {
                for (int i = 0; i < allEdges.Count; ++i)
                {
                    for (int j = i + 1; j < allEdges.Count; ++j)
                    {
                        // Vertices are compared by reference, which only works because merged
                        // points share one Vertex object. An edge that is already paired is
                        // skipped, so when several edges are reversed copies, the earliest
                        // unpaired one in list order wins.
                        if (allEdges[i].VertexFrom == allEdges[j].VertexTo && allEdges[i].VertexTo == allEdges[j].VertexFrom
                            && allEdges[i].Partner == null && allEdges[j].Partner == null)
                        {
                            Edge.ConnectPartners(allEdges[i], allEdges[j]);
                        }
                    }
                }
            }
            /// <summary>
            /// Used by BuildUniqueVerticesListWithMapping. The constructor replaces this global
            /// default with its own EqualPoint.
            /// </summary>
            internal double EqualPoint { get; set; } = Tolerance.TheGlobal.EqualPoint;
        }
        public class Vertex
        {
            public Point3d Point { get; private set; }
            public int Flag { get; set; }

            public void MovePointTo(Point3d ptNew)
            {
                // Moves the point in place, so every edge and face that shares this vertex sees
                // the new position.
                this.Point = ptNew;
            }
            public Vertex(Point3d point)
            {
                this.Point = point;
            }
        }
        public class Edge
        {
            public Vertex VertexFrom { get; }
            public Vertex VertexTo { get; }
            public int Flag { get; set; }
            public Edge Partner { get; private set; }
            private Face face = null;
            public Face Face
            {
                get
                {
                    return this.face;
                }
                set
                {
                    // The face can be set once to a non-null value. Setting it to null clears it
                    // and allows a new assignment.
                    if (this.face != null && value != null)
                    {
                        throw new InvalidOperationException("Face for the edge is already set.");
                    }
                    this.face = value;
                }
            }
            /// <summary>
            /// Only the second edge passed to ConnectPartners is marked false, so each pair has
            /// exactly one unique edge, and an edge with no partner stays unique.
            /// </summary>
            public bool IsTheUnique { get; private set; } = true;
            public Edge(Vertex vertexFrom, Vertex vertexTo)
            {
                this.VertexFrom = vertexFrom;
                this.VertexTo = vertexTo;
            }

            public static void ConnectPartners(Edge edge1, Edge edge2)
            {
                if (edge1.Partner != null || edge2.Partner != null)
                {
                    throw new InvalidOperationException("One of the edges already has partner.");
                }
                edge1.Partner = edge2;
                edge2.Partner = edge1;
                edge2.IsTheUnique = false;
            }
        }
        public class Face
        {
            public ReadOnlyCollection<Edge> Edges { get; }
            public Vector3d Normal { get; }
            public Point3d CenterPoint { get; }
            public Int64 Flag { get; set; }
            public Face(ReadOnlyCollection<Edge> edges, Vector3d normal, Point3d centerPoint, Int64 flag)
            {
                this.Edges = edges;
                this.Normal = normal;
                this.CenterPoint = centerPoint;
                this.Flag = flag;
                // Claims every edge for this face, so an edge passed to two faces makes the second
                // constructor throw.
                foreach (Edge edge in edges)
                {
                    edge.Face = this;
                }
            }
        }
        public object Clone()
        {
            // Goes through GetSimpleBody so current face flags are kept. The constructor then
            // clones the body again, so the copy shares no objects with this instance.
            return new SimpleBodyConst(GetSimpleBody(), this.EqualPoint);
        }
        public SimpleBody GetSimpleBody()
        {
            // Writes flags into the held body itself, not into a copy, and returns that same
            // instance, so callers who change it change this object's stored body.
            for(int i = 0; i < this.Faces.Count;i++)
            {
                this.simpleBodyWithInvalidFacesFlags.FaceFlags[i] = this.Faces[i].Flag;
            }
            return this.simpleBodyWithInvalidFacesFlags;
        }
        public bool IsInvalid()
        {
            return this.simpleBodyWithInvalidFacesFlags.IsInvalid();
        }
        public void TransformBy(CoordSys csTrans)
        {
            throw new NotSupportedException("The transformBy operation is not supported fro SimpleBodyConst by design");
        }
        public void TransformBy(Vector3d vecTranslate)
        {
            throw new NotSupportedException("The transformBy operation is not supported fro SimpleBodyConst by design");
        }
        private SimpleBody simpleBodyWithInvalidFacesFlags;
    }
}
