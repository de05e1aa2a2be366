/*
 * A box-shaped cutting tool, placed by a coordinate system and sized by length, width and height,
 * with three alignment flags. The main constructor normalizes the three axes and builds a
 * SimpleBody from them. It also keeps the passed coordinate system, sizes and flags for the
 * properties, cloning and map output. Both TransformBy overrides move the base tool, the stored
 * coordinate system and the cut body together. ToMap writes origin, axes and sizes under the key
 * "BEAM".
 */
using System;
using lordaLio.Geometry;
using lordaLio.Collections;

namespace lordaLio.BraneFen {
    public class BeamCut : Tool { 
        private CoordSys _Coordsys;
        private SimpleBody _CutBody;
        private double _Length;
        private double _Width;
        private double _Height;
        private double _XFlag;
        private double _YFlag;
        private double _ZFlag;

        public BeamCut(CoordSys coordSys,
                       double length, double width, double height,
                       double xFlag, double yFlag, double zFlag) {

            // Each axis is normalized before the body is built, so the body gets its extent from
            // length, width and height rather than from the lengths of the passed vectors.
            Vector3d vecX = coordSys.VecX;  
            vecX.Normalize();

            Vector3d vecY = coordSys.VecY; 
            vecY.Normalize();

            Vector3d vecZ = coordSys.VecZ; 
            vecZ.Normalize();

            _CutBody = new SimpleBody(new CoordSys(coordSys.PtOrg, vecX, vecY, vecZ), length, width, height, xFlag, yFlag, zFlag);

            _Coordsys = coordSys;
            _Length = length;
            _Width = width;
            _Height = height;        
            _XFlag = xFlag;
            _YFlag = yFlag;
            _ZFlag = zFlag;
        }

        public BeamCut(Point3d ptOrg, Vector3d vecX, Vector3d vecY, Vector3d vecZ, double length, double width, double height, double xFlag, double yFlag, double zFlag)
            : this(new CoordSys(ptOrg, vecX, vecY, vecZ), length, width, height, xFlag, yFlag, zFlag) {

        }


        /// <summary>
        /// Same as the full overload with all three alignment flags set to 0.
        /// </summary>
        public BeamCut(Point3d ptOrg, Vector3d vecX, Vector3d vecY, Vector3d vecZ, double length, double width, double height)
            : this(new CoordSys(ptOrg, vecX, vecY, vecZ), length, width, height, 0, 0, 0) {

        }

        /// <summary>
        /// Sizes come from the axis vector lengths and the flags are 0; for example a vecX of
        /// length 200 gives Length 200.
        /// </summary>
        public BeamCut(Point3d ptOrg, Vector3d vecX, Vector3d vecY, Vector3d vecZ)
            : this(new CoordSys(ptOrg, vecX, vecY, vecZ), vecX.Length(), vecY.Length(), vecZ.Length(), 0, 0, 0) {

        }
        public CoordSys CoordSys {
            get { return _Coordsys; }
            protected set { _Coordsys = value; }
           
        }
        
        public double Length {
            get { return _Length; }
            protected set { _Length = value; }
        }
        public double Width {
            get { return _Width; }
            protected set { _Width = value; }
        }
        public double Height {
            get { return _Height; }
            protected set { _Height = value; }
        }


        /// <summary>
        /// The stored coordinate system and the cut body must be moved alongside the base tool,
        /// otherwise CoordSys and ToMap would no longer match the body.
        /// </summary>
        public override void TransformBy(Vector3d vector) {
            base.TransformBy(vector);
            _Coordsys.TransformBy(vector);
            _CutBody.TransformBy(vector);
        }

        public override void TransformBy(CoordSys coordSys) {
            base.TransformBy(coordSys); 
            _Coordsys.TransformBy(coordSys);
            _CutBody.TransformBy(coordSys);
        }

        public override object Clone() {
            // The clone passes the original alignment flags, so the copy's body is placed the same way.
            BeamCut tool = new BeamCut(this._Coordsys, this._Length, this._Width, this._Height, this._XFlag, this._YFlag, this._ZFlag);
            // The base tool's members are copied onto the new instance after construction.
            this.CopyMembersTo(tool);
            return tool;
        }

        /// <summary>
        /// Only the coordinate system and sizes are added to the base map: width as "B", height as
        /// "H", length as "L", all tagged as lengths. The origin is marked transformable, and the
        /// alignment flags are not written.
        /// </summary>
        public override HsbMap ToMap() {
            HsbMap mapToReturn = base.ToMap();
            mapToReturn.Add("ORG", _Coordsys.PtOrg, TransformationType.Transformable);
            mapToReturn.Add("XAS", _Coordsys.VecX); 
            mapToReturn.Add("YAS", _Coordsys.VecY);
            mapToReturn.Add("ZAS", _Coordsys.VecZ);
            mapToReturn.Add("B",_Width,UnitType.Length);
            mapToReturn.Add("H", _Height, UnitType.Length);
            mapToReturn.Add("L", _Length, UnitType.Length);
            mapToReturn.Key = "BEAM";
            return mapToReturn;
        }   
 
    }
}
