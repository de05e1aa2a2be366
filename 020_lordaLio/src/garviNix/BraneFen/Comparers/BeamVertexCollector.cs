/*
 * Builds the comparison point set for a beam by taking the generic beam points and appending
 * beam-specific points. A null result from the generic collector, which it returns for a null
 * beam, is passed straight on.
 */
using lordaLio.BraneFen;
using lordaLio.Geometry;

namespace garviNix.BraneFen.Comparers
{
    class BeamVertexCollector
    {
        public Point3dCollection GetCollection(Beam beam)
        {
            var pnts = new GenBeamVertexCollector().GetCollection(beam);
            if (pnts == null)
            {
                return null;
            }

            AddCompareVerticesVisibleFaces(beam, pnts);
            AddCompareVerticesReferenceMachining(beam, pnts);
            AddCompareVerticesReferenceFace(beam, pnts);

            return pnts;
        }
        internal void AddCompareVerticesVisibleFaces(Beam beam, Point3dCollection pnts)
        {
        }
        internal void AddCompareVerticesReferenceMachining(Beam beam, Point3dCollection pnts)
        {
        }

        internal void AddCompareVerticesReferenceFace(Beam beam, Point3dCollection pnts)
        {
            // No point is added for an invalid or zero-length reference face.
            if (beam.ReferenceFace.IsInvalid() || beam.ReferenceFace.IsZeroLength())
            {
                return;
            }

            Quader q = beam.Quader();
            QuaderSide qs = q.VectorToQuaderSide4(beam.ReferenceFace);
            // Adds one point three side dimensions out from PtOrg, along the quader side that the
            // reference face vector maps to. For a side dimension of 60, the point lies 180 from
            // PtOrg.
            Point3d pnt = q.PtOrg + 3 * q.SideToDimension(qs) * q.SideToVector(qs);
            pnts.Add(pnt);
        }
    }
}
