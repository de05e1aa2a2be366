/*
 * Holds one roof edge: a start node, an end node, a direction vector, a default flag and an
 * optional construction detail. It writes itself to a keyed map for ElementRoof.ToMap, clones
 * itself deeply, and moves its geometry when the owning roof is transformed.
 */
using System;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    public class ElementRoofEdge : ICloneable, ITransformable
    {
        private Point3d nodePoint;
        private Point3d nodePointOther;
        private Vector3d direction;
        private bool isDefault;
        private ConstructionDetail constructionDetail;

        internal ElementRoofEdge() 
        {
            nodePoint = Point3d.Zero;
            nodePointOther = Point3d.Zero;
            direction = Vector3d.Zero;
        }

        /// <summary>
        /// NodeOther and Direction keep the zero values from the parameterless constructor until
        /// they are set.
        /// </summary>
        public ElementRoofEdge(Point3d node, bool isDefault, ConstructionDetail constructionDetail)
            : this()
        {
            this.nodePoint = node;
            this.isDefault = isDefault;
            this.constructionDetail = constructionDetail;
        }

        public Vector3d Direction
        {
            get => direction;
            set => direction = value;
        }

        public Point3d Node
        {
            get => nodePoint;
            internal set => nodePoint = value;
        }

        public Point3d NodeOther
        {
            get => nodePointOther;
            internal set => nodePointOther = value;
        }

        public bool IsDefault
        {
            get => isDefault;
            internal set => isDefault = value;
        }

        public ConstructionDetail ConstructionDetail
        {
            get => constructionDetail;
            internal set => constructionDetail = value;
        }

        internal HsbMap ToMap()
        {
            var elementRoofEdgeMap = new HsbMap().WithKey("ELEMROOFEDGE");
            // Both nodes are tagged as transformable, while the direction below is tagged with a
            // fixed-size scale type.
            elementRoofEdgeMap.Add("PTNODE", nodePoint, TransformationType.Transformable);
            elementRoofEdgeMap.Add("PTNODEOTHER", nodePointOther, TransformationType.Transformable);
            elementRoofEdgeMap.Add("BISDEFAULT", isDefault ? 1 : 0);
            elementRoofEdgeMap.Add("VECDIR", direction, ScaleType.FixedSize);
            elementRoofEdgeMap.Add(ConstructionDetail.ToMap(constructionDetail).WithName("constrDetailInst"));
            
            return elementRoofEdgeMap;
        }

        public void TransformBy(CoordSys csTrans)
        {
            this.direction = csTrans.TransformVector(this.direction);
            this.nodePoint = csTrans.TransformPoint(this.nodePoint);
            this.nodePointOther = csTrans.TransformPoint(this.nodePointOther);
        }

        public void TransformBy(Vector3d vecTranslate)
        {
            this.direction.TransformBy(vecTranslate);
            this.nodePoint += vecTranslate;
            this.nodePointOther += vecTranslate;
        }

        public object Clone()
        {
            // Deep-copies the detail by converting it to its map form and back, under the same
            // name ToMap uses. The clone therefore shares no detail object with this edge.
            var tempDetail = ConstructionDetail.FromMap(ConstructionDetail.ToMap(this.constructionDetail).WithName("constrDetailInst"));

            // The constructor sets the start node, flag and detail. The initializer then fills
            // NodeOther and Direction, which the constructor leaves at zero.
            return new ElementRoofEdge(this.nodePoint,
                                        this.isDefault,
                                        tempDetail)
            {
                nodePointOther = nodePointOther,
                direction = direction
            };
        }
    }
}
