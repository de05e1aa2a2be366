/*
 * Triangulates polygonal faces by ear clipping. Each index list is mapped to points, projected
 * into a 2D frame spanned by two axes perpendicular to the face normal, and cut into triangles
 * whose source point indices are appended to one flat result list. The engine's lists are shared
 * by reference with the LineIndex and TriangleIndex values it creates, so their tests see the
 * current edge set and the remaining polygon without copying. Each face runs in a fixed order:
 * ConvertToPlane, SetOrientation, recording the boundary edges, TriangulateFace, then ResetMembers
 * to clear state for the next face.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dralaLor;

namespace lordaLio.Geometry.Triangulation
{
    /// <summary>
    /// Candidate or accepted edge between two positions in vertices2d; it keeps references to the
    /// engine's vertex and edge lists, so its tests see every edge added so far.
    /// </summary>
    internal struct LineIndex
    {
        List<PointIndex> vertices2d;
        List<LineIndex> lines;
        int i;
        int j;

        public LineIndex(List<PointIndex> vertices2d, List<LineIndex> lines, int i, int j)
        {
            this.vertices2d=vertices2d;
            this.lines=lines;
            this.i=i;
            this.j=j;
        }

        public int I
        {
            get { return this.i; }
            set { i=value; }
        }

        public int J
        {
            get { return this.j; }
            set { j=value; }
        }

        /// <summary>
        /// Compares only the ordered pair (i, j), so an edge stored as (j, i) is not matched and
        /// the method still returns true.
        /// </summary>
        public bool IsUnique()
        {
            for(int a=0; a<lines.Count; a++)
            {
                if(i==lines[a].I)
                {
                    if(j==lines[a].J)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true as soon as this edge crosses any stored edge; the four-index overload skips
        /// stored edges that share an endpoint with it.
        /// </summary>
        public bool DoesIntersect()
        {
            for(int a=0; a<lines.Count; a++)
            {
                if(DoesIntersect(i, j, lines[a].I, lines[a].J))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Solves P1 + s(P2-P1) = P3 + t(P4-P3) by Cramer's rule. For (0,0)-(2,2) against
        /// (0,2)-(2,0): determinant 2*2-(-2)*2 = 8, s = 4/8 = 0.5, t = 4/8 = 0.5, so they cross at
        /// (1,1).
        /// </summary>
        bool DoesIntersect(int i1, int i2, int i3, int i4)
        {
            // Edges meeting at a shared vertex are adjacent in the outline or in the ear fan, so
            // they are not counted as crossings.
            if(i1==i3||i1==i4||i2==i3||i2==i4)
            {
                return false;
            }

            PointIndex point1 = vertices2d[i1];
            PointIndex point2 = vertices2d[i2];
            PointIndex point3 = vertices2d[i3];
            PointIndex point4 = vertices2d[i4];

            float dXba = point2.I-point1.I;
            float dXdc = point3.I-point4.I;
            float dYba = point2.J-point1.J;
            float dYdc = point3.J-point4.J;

            float dXca = point3.I-point1.I;
            float dYca = point3.J-point1.J;

            float s, t;

            float dDeterminant = (dXba*dYdc-dXdc*dYba);

            // Parallel segments give a zero determinant and are reported as not crossing,
            // including collinear segments that overlap.
            if(dDeterminant==0)
            {
                return false;
            }
            else
            {
                s=(dYdc*dXca-dXdc*dYca)/dDeterminant;
                t=(-dYba*dXca+dXba*dYca)/dDeterminant;
                // The bounds are inclusive, so a segment that only touches the other one at an end
                // point counts as crossing.
                if((0<=s&&s<=1)&&(0<=t&&t<=1))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }


        }
    }

    internal struct PointIndex
    {
        float i;
        float j;
        int vertexList;

        public PointIndex(float x, float y)
        {
            i = x;
            j= y;
            vertexList = 0;

        }

        public float I
        {
            get { return this.i; }
            set { i=value; }
        }

        

        public float J
        {
            get { return this.j; }
            set { j=value; }
        }

        public int VertexList
        {
            get { return this.vertexList; }
            set { vertexList = value; }
        }
    }




    /// <summary>
    /// Candidate ear made of three positions in vertices2d. It holds the engine's live polygon
    /// list, which shrinks as ears are clipped, and the winding sign of the polygon.
    /// </summary>
    internal struct TriangleIndex
    {
        List<PointIndex> vertices2d;
        List<int> polygon;
        int orientationIndex;
        int i;
        int j;
        int k;

        public TriangleIndex(List<PointIndex> vertices2d, List<int> polygon, int orientationIndex, int i, int j, int k)
        {
            this.vertices2d=vertices2d;
            this.polygon=polygon;
            this.orientationIndex=orientationIndex;
            this.i=i;
            this.j=j;
            this.k=k;
        }

        public int I
        {
            get { return i; }
            set {i=value; }
        }

        public int J
        {
            get { return j; }
            set {j=value; }
        }

        public int K
        {
            get { return k; }
            set {k=value; }
        }
        /// <summary>
        /// Takes the sign of the 2D cross product of edges i-&gt;j and i-&gt;k times
        /// orientationIndex, so a triangle that turns the same way as the polygon (a convex corner)
        /// is positive. A collinear triple gives zero and also counts as positive.
        /// </summary>
        public bool IsPositive()
        {

            float dX1 = (vertices2d[this.j].I-vertices2d[this.i].I);
            float dY1 = (vertices2d[this.j].J-vertices2d[this.i].J);
            float dX2 = (vertices2d[this.k].I-vertices2d[this.i].I);
            float dY2 = (vertices2d[this.k].J-vertices2d[this.i].J);
            if(((dX1*dY2-dY1*dX2)*this.orientationIndex)<0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Tests only the vertices still in the polygon list, so vertices that were already clipped
        /// no longer block later ears.
        /// </summary>
        public bool ContainsAVertex()
        {
            for(int a=0; a<polygon.Count; a++)
            {
                if(ContainsPoint(polygon[a]))
                {
                    return true;
                }
            }

            return false;


        }
        /// <summary>
        /// Strict inside test: the point must lie on the inner side of all three edges. A point on
        /// an edge, or one of the triangle's own corners, is not reported as contained.
        /// </summary>
        bool ContainsPoint(int i)
        {

            if(i==this.i||i==this.j||i==this.k)
            {

                return false;
            }

            float dX1=vertices2d[this.j].I-vertices2d[this.i].I;
            float dY1=vertices2d[this.j].J-vertices2d[this.i].J;
            float dX2=vertices2d[i].I-vertices2d[this.i].I;
            float dY2=vertices2d[i].J-vertices2d[this.i].J;
            if(((dX1*dY2-dY1*dX2)*this.orientationIndex)<=0)
            {

                return false;
            }

            float dX3=vertices2d[this.k].I-vertices2d[this.j].I;
            float dY3=vertices2d[this.k].J-vertices2d[this.j].J;
            float dX4=vertices2d[i].I-vertices2d[this.j].I;
            float dY4=vertices2d[i].J-vertices2d[this.j].J;
            if(((dX3*dY4-dY3*dX4)*this.orientationIndex)<=0)
            {

                return false;
            }

            float dX5=vertices2d[this.i].I-vertices2d[this.k].I;
            float dY5=vertices2d[this.i].J-vertices2d[this.k].J;
            float dX6=vertices2d[i].I-vertices2d[this.k].I;
            float dY6=vertices2d[i].J-vertices2d[this.k].J;
            if(((dX5*dY6-dY5*dX6)*this.orientationIndex)<=0)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// This class implements the triangulation of a simple polygon (may be with some holes)<br></br>
    /// </summary>
    public class TriangulationEngine
    {
        /// <summary>
        /// Projected vertices of the current face, one entry for each distinct source point index.
        /// </summary>
        private List<PointIndex> vertices2d;
        /// <summary>
        /// Remaining outline as positions in vertices2d; each accepted ear removes its middle node
        /// from this list.
        /// </summary>
        private List<int> polygon;
        /// <summary>
        /// Source point indices of the current face, after coincident points have been merged.
        /// </summary>
        private List<int> polygon3d;
        /// <summary>
        /// Boundary edges plus every accepted diagonal; each new diagonal is tested against all of
        /// these.
        /// </summary>
        private List<LineIndex> lines;
        private List<TriangleIndex> triangles;
        /// <summary>
        /// 1 for a counterclockwise outline in the 2D frame and -1 otherwise; it is 0 only until
        /// SetOrientation runs.
        /// </summary>
        private int orientationIndex;
        private Vector3d xVector;
        private Vector3d yVector;
        /// <summary>
        /// Polygon size left by the previous pass of SearchForTriangle, used to stop when a pass
        /// clips nothing.
        /// </summary>
        private int poligonCount;




        /// <summary>
        /// Constructor
        /// </summary>
        public TriangulationEngine()
        {
            // Reference axes from which ConvertToPlane derives the in-plane X and Y directions.
            xVector=new Vector3d(1, 0, 0);
            yVector=new Vector3d(0, 1, 0);

            ResetMembers();
        }

        /// <summary>
        /// Assigns new lists instead of clearing the old ones, so LineIndex and TriangleIndex
        /// values made earlier keep pointing at the old lists.
        /// </summary>
        private void ResetMembers()
        {
            poligonCount=0;


            triangles=new List<TriangleIndex>();
            lines=new List<LineIndex>();
            polygon3d=new List<int>();
            polygon=new List<int>();
            vertices2d=new List<PointIndex>();
            orientationIndex=0;
        }

        /// <summary>
        /// function to calculate Triangulation of structured point3dCollection. The face index list is required as <see cref="Indices"/>. This also contains
        /// Holes in another sublist. The result contains the points of the triangle. 
        /// <br>Triangle with vertices from[0] to [2]</br>
        /// <br>Triangle with vertices from[3] to [5]</br>
        /// <br>... </br>
        /// </summary>
        /// <param name="points"></param>
        /// <param name="FaceIndexList"></param>
        /// <returns> the triangle points.</returns>
        public List<int> Triangulate(Point3dCollection points, Indices FaceIndexList)
        {
            // Any failure, for example an index outside points, is rethrown wrapped, with the
            // original exception kept as the inner exception.
            try
            {
                ResetMembers();

                List<int> triangleIndexList=new List<int>();
                // With no points, an empty list is returned before any index list is read.
                if(points.Count==0)
                {
                    return new List<int>();
                }

                int newVertexIndex = 0;
                // Each non-empty sublist is triangulated on its own with fresh state, and its
                // triangles are appended to the same result list.
                for(int i = 0; i<FaceIndexList.Count; i++)
                {
                    List<int> indexList = FaceIndexList[i];
                    if(indexList.Count==0)
                        continue;

                    for(int j = 0; j<indexList.Count; j++)
                    {
                        // Maps the vertex to the first point in points that matches within the
                        // global point tolerance, so coincident points share one index and one 2D
                        // vertex.
                        int Index = PointArrayContains(points, points[indexList[j]]);
                        if(Index<0)
                        {
                            polygon3d.Add(newVertexIndex);
                            newVertexIndex++;
                        }
                        else
                        {
                            polygon3d.Add(Index);
                        }

                    }
                    // Projection has to come first, because SetOrientation reads the 2D
                    // coordinates and the polygon list built here.
                    ConvertToPlane(points);
                    SetOrientation();
                    // Records the outline as edges between consecutive nodes, so any diagonal that
                    // would cross the boundary is rejected.
                    for(int j = 0; j<polygon.Count-1; j++)
                    {
                        LineIndex line = new LineIndex(vertices2d, lines, polygon[j], polygon[j+1]);
                        lines.Add(line);
                    }
                    // Closing edge from the last node back to the first.
                    LineIndex line1 = new LineIndex(vertices2d, lines, polygon[polygon.Count-1], polygon[0]);
                    lines.Add(line1);
                    TriangulateFace(triangleIndexList);
                    ResetMembers();
                }
                return triangleIndexList;
            }
            catch(Exception ex)
            {
                throw new Exception("Error Triangulating Body.", ex);
            }
        }



        /// <summary>
        /// Returns the index of the point if it is contained in the given point3dCollection Array, otherwise -1
        /// </summary>
        /// <param name="pointList">List of point which is checked if it contains the point </param>
        /// <param name="pt1">the point in question</param>
        /// <returns>
        /// -1: Point is not contained in the pointList;<br/>
        /// index of point in the pointList
        /// </returns>
        private int PointArrayContains(Point3dCollection pointList, Point3d pt1)
        {
            // Each coordinate must differ by strictly less than the tolerance, and the lowest
            // matching index is returned.
            double tol = Tolerance.TheGlobal.EqualPoint;
            for(int i = 0; i<pointList.Count; i++)
            {
                if(Math.Abs(pt1.X-pointList[i].X)<tol)
                {
                    if(Math.Abs(pt1.Y-pointList[i].Y)<tol)
                    {
                        if(Math.Abs(pt1.Z-pointList[i].Z)<tol)
                        {
                            return i;
                        }
                    }
                }
            }
            return -1;
        }



        /// <summary>
        /// Maps each triangle's vertices2d positions back to source point indices through
        /// VertexList, appending three per triangle in corner order I, J, K.
        /// </summary>
        private void TriangulateFace(List<int> triangleIndexList)
        {
            SearchTriangleLoop();
            for(int i = 0; i<triangles.Count; i++)
            {
                triangleIndexList.Add(vertices2d[triangles[i].I].VertexList);
                triangleIndexList.Add(vertices2d[triangles[i].J].VertexList);
                triangleIndexList.Add(vertices2d[triangles[i].K].VertexList);
            }
            return;
        }

        /// <summary>
        /// Repeats passes until SearchForTriangle reports that fewer than three nodes are left, or
        /// until a pass leaves the polygon size unchanged.
        /// </summary>
        private void SearchTriangleLoop()
        {
            // The condition is always true, so the loop ends only through the breaks.
            while(polygon.Count>=0)
            {
                if(SearchForTriangle())
                {
                    break;
                }
                else
                {
                    // A pass that clipped nothing leaves the same state, so running another pass
                    // would find nothing either.
                    if(poligonCount==polygon.Count)
                        break;
                    else
                    {
                        poligonCount=polygon.Count;
                    }
                }
            }
            // When exactly three nodes remain, all their edges are already in lines, so the last
            // triangle is checked only for winding and contained vertices.
            if(polygon.Count==3)
            {
                TriangleIndex triangle = new TriangleIndex(vertices2d, polygon, orientationIndex, GetNode(0), GetNode(1), GetNode(2));
                if(triangle.IsPositive())
                {
                    if(!triangle.ContainsAVertex())
                    {
                        triangles.Add(triangle);
                        polygon.RemoveAt(SafeNode(1));
                    }
                }
            }
        }

        /// <summary>
        /// Walkes along all Points of the Polygon and adds found Triangles to the triangle List
        /// </summary>
        /// <returns>
        /// True if the Buildingplygon consists of fewer than 3 Points<br/>
        /// False Otherwise
        /// </returns>
        private bool SearchForTriangle()
        {
            if(polygon.Count<3)
            {
                return true;
            }
            // Removing a node inside this loop shrinks polygon while i keeps rising, so one pass
            // can pass over some nodes; later passes in SearchTriangleLoop revisit them.
            for(int i = 0; i<polygon.Count; i++)
            {
                // Repeated consecutive nodes, which come from merged coincident points, form no
                // triangle, so the middle one is dropped.
                if(GetNode(i)==GetNode(i+2)||GetNode(i)==GetNode(i+1)||GetNode(i+1)==GetNode(i+2))
                {
                    polygon.RemoveAt(SafeNode(i+1));
                }
                else
                {
                    // Diagonal that would close the ear at node i+1; GetNode wraps i+1 and i+2
                    // past the end of the list.
                    LineIndex line =
                        new LineIndex(vertices2d, lines, GetNode(i), GetNode(i+2));

                    // An ear is accepted only if its diagonal is new, crosses no recorded edge,
                    // turns the same way as the polygon and encloses no remaining vertex.
                    if(line.IsUnique())
                    {
                        if(!line.DoesIntersect())
                        {
                            TriangleIndex triangle = new TriangleIndex(vertices2d, polygon, orientationIndex, GetNode(i), 
                                            GetNode(i+1), GetNode(i+2));
                            if(triangle.IsPositive())
                            {
                                if(!triangle.ContainsAVertex())
                                {
                                    // Adding the diagonal to lines keeps later diagonals from
                                    // crossing this triangle.
                                    lines.Add(line);
                                    triangles.Add(triangle);
                                    {
                                        polygon.RemoveAt(SafeNode(i+1));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Set orientation Index to either 1 or -1 <br></br>
        /// If this Index is not set corectly, none positive triangles may be formed
        /// </summary>
        private void SetOrientation()
        {

            // Accumulates (x1-x0)(y1+y0) over all edges. For the counterclockwise square
            // (0,0),(1,0),(1,1),(0,1), only the edge (1,1)->(0,1) gives a nonzero term, (0-1)(1+1)
            // = -2, so orientationIndex becomes 1.
            float orientation = 0;
            for(int i = 0; i<polygon.Count; i++)
            {
                int node0 = GetNode(i);
                int node1 = GetNode(i+1);
                orientation +=
                    (vertices2d[node1].I-vertices2d[node0].I) * (vertices2d[node1].J+vertices2d[node0].J);
            }
            // A zero sum, as with a degenerate outline, falls through to -1.
            if(orientation<0)
            {
                orientationIndex=1;
            }
            else
            {
                orientationIndex=-1;
            }
            return;

        }


        /// <summary>
        /// The function calculates the node based on index
        /// </summary>
        /// <param name="i">
        /// Index
        /// </param>
        /// <returns>
        /// node index according to index and size of polygon
        /// </returns>
        private int GetNode(int i)
        {
            // Wraps only once, so it is valid for i up to 2*Count-1; with Count 5, GetNode(6)
            // returns polygon[1].
            int node = new int();
            if(i>polygon.Count-1)
            {
                node = polygon[i-polygon.Count];
            }
            else
            {
                node = polygon[i];
            }
            return node;
        }

        /// <summary>
        /// Returns a safe Node
        /// </summary>
        /// <param name="i">node to secure</param>
        /// <returns></returns>
        private int SafeNode(int i)
        {
            int node;
            // Uses the same wrap as GetNode but returns the list position rather than the node,
            // for use with RemoveAt.
            if(i>polygon.Count-1)
            {
                node = Convert.ToInt16(i-polygon.Count);
            }
            else
            {
                node=i;
            }
            return node;
        }


        /// <summary>
        /// Wrapper method for subtracting two vectors
        /// </summary>
        /// <param name="vector1">vector 1</param>
        /// <param name="vector2">vector 2</param>
        /// <returns>vector 1- vector 2</returns>
        private Vector3d SubtractVectors(Vector3d vector1, Vector3d vector2)
        {
            return new Vector3d { X = vector1.X - vector2.X, Y = vector1.Y - vector2.Y, Z = vector1.Z - vector2.Z };
        }


        /// <summary>
        /// Converting 3D coordinates to 2D coordinates
        /// </summary>
        private void ConvertToPlane(Point3dCollection points)
        {
            Vector3d[] vector = new Vector3d[3];
            Vector3d normal = new Vector3d();
            Vector3d candidateNormal = new Vector3d();

            // Largest unnormalized cross product length found among the fan triangles (v[i]-v[0])
            // x (v[i+1]-v[0]); the normal of that triangle is kept, so nearly collinear triples do
            // not decide the normal.
            float maxLength = 0;


            float dLength;

            //calculates the face normal
            for(int i = 1; i<polygon3d.Count-1; i++)
            {
                float length=0;
                //Vectors to the next 2 Vertices

                Vector3d vec1 = SubtractVectors(points[polygon3d[i]], points[polygon3d[0]]); 
                    
                    
                Vector3d vec2 = SubtractVectors(points[polygon3d[i + 1]], points[polygon3d[0]]); 

                //CrossProduct with the 2 Vectors of the Vertex
                candidateNormal = 
                    CrossProduct(ref vec1, ref vec2, ref length);
                
                if(length>maxLength)
                {
                    normal=candidateNormal;
                    maxLength=length;
                }
            }
            dLength=0;
            float dLength2 = 0;


            //calculates a new X vector which is orthogonal to the face normal
            vector[0] = CrossProduct(ref yVector, ref normal, ref dLength);
            //calculates a new Y vector which is orthogonal to the face normal and the new X vector
            vector[1] = CrossProduct(ref normal, ref xVector, ref dLength2);
            // Keeps the cross product with the larger length, because the reference axis closest
            // to the normal gives a short, unstable result, then rebuilds the other axis from it
            // and the normal. For normal (0,0,1) both lengths are 1; the else branch gives (0,1,0)
            // x (0,0,1) = (1,0,0), so an XY face keeps its x and y.
            if(dLength>dLength2)
            {
                vector[1] = CrossProduct(ref normal, ref vector[0], ref dLength);
            }
            else
            {
                vector[0] = CrossProduct(ref vector[1], ref normal, ref dLength);
            }

            // Rebuilds vertices2d and polygon from polygon3d; a source index seen earlier reuses
            // its earlier vertices2d position.
            polygon.Clear();
            vertices2d.Clear();
            int j = 0;
            // One struct reused for every vertex; List.Add stores a copy, so later assignments do
            // not change entries already added.
            PointIndex newPoint = new PointIndex();
            for(int i = 0; i<polygon3d.Count; i++)
            {
                int x = -1;
                for(int a = 0; a<vertices2d.Count; a++)
                {
                    if(polygon3d[i]==vertices2d[a].VertexList)
                    {
                        x=a;
                        break;
                    }
                }
                if(x==-1)
                {
                    newPoint.VertexList=polygon3d[i];
                    // Each 2D coordinate is the dot product of the 3D point with one in-plane
                    // axis.
                    newPoint.I =
                        (float)(points[newPoint.VertexList].X*vector[0].X + points[newPoint.VertexList].Y*vector[0].Y + 
                        points[newPoint.VertexList].Z*vector[0].Z);

                    newPoint.J =
                        (float)(points[newPoint.VertexList].X*vector[1].X + points[newPoint.VertexList].Y*vector[1].Y +
                        points[newPoint.VertexList].Z*vector[1].Z);

                    vertices2d.Add(newPoint);
                    
                    polygon.Add(j);
                    j++;
                }
                else
                {
                    polygon.Add(x);
                }
            }
        }


        /// <summary>
        /// Calculation of the cross product of two vectors
        /// </summary>
        /// <param name="vector1"></param>
        /// <param name="vector2"></param>
        /// <param name="dLength">returns the length of the new Vector</param>
        /// <returns>normalized vector which is orthogonal to vector1 and vector2</returns>
        private Vector3d CrossProduct(ref Vector3d vector1, ref Vector3d vector2,ref float dLength)
        {
            // dLength receives the magnitude before normalization, which is twice the area of the
            // triangle the two vectors span. For (1,0,0) and (0,2,0) the product is (0,0,2),
            // dLength is 2, and (0,0,1) is returned.
            Vector3d returnVector = new Vector3d();

            // cross product
            returnVector.X = vector1.Y*vector2.Z - vector1.Z*vector2.Y;
            returnVector.Y = vector1.Z*vector2.X - vector1.X*vector2.Z;
            returnVector.Z = vector1.X*vector2.Y - vector1.Y*vector2.X;

            //normalize
            dLength = (float)Math.Sqrt(returnVector.X*returnVector.X + returnVector.Y*returnVector.Y + returnVector.Z*returnVector.Z);
            returnVector.X /= dLength;
            returnVector.Y /= dLength;
            returnVector.Z /= dLength;
            return returnVector;
        }
    }
}
