/*
 * Holds lazily built data derived from one SimpleBody: face point lists, edge segments and the
 * boolean-provider cache data. Each is built on its first read. BodyGeometryChanged discards the
 * face points and the boolean data, so they are rebuilt from the body's current points and index
 * lists on the next read.
 */
using lordaLio.Geometry.SimpleBodyBoolean;
using System.Collections.Generic;

namespace lordaLio.Geometry.SimpleBodyTools
{
    class SimpleBodyCachedGeometry
    {
        public SimpleBody MyBody { get; private set; }
        List<Point3dCollection> facePoints;
        [System.Obsolete]
        LineSegmentCollection lines;
        ISBBCacheData simpleBodyBooleanData;

        public SimpleBodyCachedGeometry(SimpleBody body)
        {
            MyBody = body;
        }
        public void BodyGeometryChanged()
        {
            facePoints = null;
            simpleBodyBooleanData = null;
        }

        public List<Point3dCollection> FacePoints
        {
            get
            {
                if (facePoints == null)
                {
                    facePoints = new List<Point3dCollection>();
                    for (int i = 0; i < MyBody.FaceIndexList.Count; i++)
                    {
                        // Each face's index list is turned into actual points, and the face's
                        // vertex order is kept.
                        var faceList = new Point3dCollection(MyBody.FaceIndexList[i].Count);
                        for (int j = 0; j < MyBody.FaceIndexList[i].Count; j++)
                        {
                            faceList.Add(MyBody.Points[MyBody.FaceIndexList[i][j]]);
                        }
                        facePoints.Add(faceList);
                    }
                }
                return facePoints;
            }
        }

        [System.Obsolete]
        public LineSegmentCollection Lines
        {
            get
            {
                if (lines == null)
                {
                    lines = new LineSegmentCollection(MyBody.EdgeIndexList.Count);
                    for (int i = 0; i < MyBody.EdgeIndexList.Count; i++)
                    {
                        // Each edge entry is read as a pair of point indices, and its first two
                        // entries form one segment.
                        lines.Add(new LineSegment(MyBody.Points[MyBody.EdgeIndexList[i][0]], MyBody.Points[MyBody.EdgeIndexList[i][1]]));
                    }
                }
                return lines;
            }
        }

        public ISBBCacheData SimpleBodyBooleanData
        {
            get
            {
                if(simpleBodyBooleanData == null)
                {
                    // With no provider assigned, nothing is cached and the lookup is tried again
                    // on the next read.
                    var provider = SBBCurrentProvider.Instance;
                    if(provider != null)
                    {
                        this.simpleBodyBooleanData = provider.GetDataFor(MyBody);
                    }
                }
                return simpleBodyBooleanData;
            }
            set
            {
                // A caller can install data directly, which skips the provider lookup until the
                // next BodyGeometryChanged.
                simpleBodyBooleanData = value;
            }
        }
    }
}
