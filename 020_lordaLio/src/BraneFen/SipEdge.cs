using System;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// A panel edge given by start, mid and end points and an outward normal, plus its recess.
    /// </summary>
    public class SipEdge : ICloneable, ITransformable, IMapPersistable
    {
        private Vector3d normal;
        private Point3d ptStart;
        private Point3d ptMid;
        private Point3d ptEnd;

        public string DetailCode { get; set; }

        [UnitType(UnitType.Length)]
        public double RecessDepth { get; set; }

        public SipEdgeRecessType RecessType { get; set; }

        public Vector3d Normal
        {
            get { return this.normal; }
            set { this.normal = value; }
        }

        public Point3d PtStart
        {
            get { return this.ptStart; }
            set { this.ptStart = value; }
        }

        public Point3d PtMid
        {
            get { return this.ptMid; }
            set { this.ptMid = value; }
        }

        public Point3d PtEnd
        {
            get { return this.ptEnd; }
            set { this.ptEnd = value; }
        }

        public object Clone()
        {
            return new SipEdge
            {
                normal = this.normal,
                ptStart = this.ptStart,
                ptMid = this.ptMid,
                ptEnd = this.ptEnd,
                DetailCode = this.DetailCode,
                RecessDepth = this.RecessDepth,
                RecessType = this.RecessType
            };
        }

        /// <summary>
        /// Absent keys are read through HsbMap's getters; RecessType is stored as its integer
        /// value, so reordering the enum changes loaded data.
        /// </summary>
        public void LoadFromMap(HsbMap map)
        {
            this.normal = map.GetVector3d("vecN");
            this.ptStart = map.GetPoint3d("ptS");
            this.ptMid = map.GetPoint3d("ptM");
            this.ptEnd = map.GetPoint3d("ptE");
            this.DetailCode = map.GetString("DetailCode");
            this.RecessDepth = map.GetDouble("RecessDepth");
            this.RecessType = (SipEdgeRecessType)map.GetInt("RecessType");
        }

        public HsbMap SaveToMap()
        {
            var map = new HsbMap("SipEdge");
            map.SetAddVector3d("vecN", this.Normal);
            map.SetAddPoint3d("ptS", this.PtStart);
            map.SetAddPoint3d("ptM", this.PtMid);
            map.SetAddPoint3d("ptE", this.PtEnd);
            // Uses Add rather than SetAdd, unlike the other keys.
            map.Add("DetailCode", this.DetailCode);
            map.SetAddDouble("RecessDepth", this.RecessDepth);
            map.SetAddInt("RecessType", (int)this.RecessType);
            return map;
        }

        /// <summary>
        /// A translation moves the points only; the normal is a direction and stays unchanged.
        /// </summary>
        void ITransformable.TransformBy(Vector3d vecTranslate)
        {
            this.ptStart += vecTranslate;
            this.ptMid += vecTranslate;
            this.ptEnd += vecTranslate;
        }

        void ITransformable.TransformBy(CoordSys csTrans)
        {
            // The normal goes through TransformVector so that the translation part of the
            // coordinate system is not applied to it.
            this.normal = csTrans.TransformVector(this.normal);
            this.ptStart = csTrans.TransformPoint(this.ptStart);
            this.ptMid = csTrans.TransformPoint(this.ptMid);
            this.ptEnd = csTrans.TransformPoint(this.ptEnd);
        }
    }
}
