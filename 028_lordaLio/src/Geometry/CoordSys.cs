using System;
using System.Linq;

namespace lordaLio.Geometry {
    /// <summary>
    /// Represents a left or right handed coordsys with an origin and 3 unit orthonormal vectors. The Invalid CoordSys
    /// still have origin (possibly valid) and 3 unit orthonormal vectors.
    /// For example the ARX mirroring and scale to 0.0 are resulting in an INVALID CoordSys.
    /// In the 3D world the CoordSys allows transforming Point3d and Vector3dconsistently.
    /// A Pline with arcsegments, mapped via csPlane.TransformBy(..) can still be PercisellySaveInside( ).
    /// </summary>
    [Serializable]
    [Versioning("Diabolo", "1.0.0.4", Tested = true, LastModified = "16Nov10", Url = "www.vendor.example", Contact = "")]
    public class CoordSys : System.ICloneable, ITransformable {
        /// <summary>
        /// Represents the origin of the coordinate system.
        /// </summary>
        private Point3d ptO;
        /// <summary>
        /// Represents the x axis of coordinate system relative to parent coordinate system ( for transformations it is the position of the original x axis in the copy ).
        /// </summary>
        private Vector3d vX;
        /// <summary>
        /// Represents the Y axis of coordinate system relative to parent coordinate system ( for transformations it is the position of the original y axis in the copy ).
        /// </summary>
        private Vector3d vY;
        /// <summary>
        /// Represents the Z axis of coordinate system relative to parent coordinate system ( for transformations it is the position of the original z axis in the copy ).
        /// </summary>
        private Vector3d vZ;

        /// <summary>
        /// The default format used by ToString().
        /// </summary>
        public const string DefaultFormat = "G";

        /// <summary>
        /// Constructs a CoordSys from the specified origin and the three axis.
        /// The axis is not required to be normalized; however, the axis must be orthogonal.
        /// </summary>
        /// <param name="origin">The origin of the new CoordSys. </param>
        /// <param name="vecX">The X-axis of the new CoordSys</param>
        /// <param name="vecY">The Y-axis of the new CoordSys.</param>
        /// <param name="vecZ">The Z-axis of the new the CoordSys</param>
        public CoordSys(Point3d origin, Vector3d vecX, Vector3d vecY, Vector3d vecZ) {
            // Stored as given. Neither orthogonality nor length is checked here, so skewed or
            // scaled axes are kept and later show up in the determinant.
            this.ptO = origin;
            this.vX = vecX;
            this.vY = vecY;
            this.vZ = vecZ;
        }

        /// <summary>
        /// Constructs a world CoordSys with world origin and unit world axis.
        /// </summary>
        public CoordSys() {
            this.ptO = Point3d.WorldOrigin;
            this.vX = Vector3d.WorldX;
            this.vY = Vector3d.WorldY;
            this.vZ = Vector3d.WorldZ;
        }

        /// <summary>
        /// Constructs a copy of CoordSys.
        /// </summary>
        /// <param name="other">The other CoordSys object. </param>
        public CoordSys(CoordSys other) {
            // A null source throws instead of producing a world system.
            if(other == null) {
                throw new System.NullReferenceException("Cannot copy construct CoordSys with null");
            }

            this.ptO = other.ptO;
            this.vX = other.vX;
            this.vY = other.vY;
            this.vZ = other.vZ;
        }

        /// <summary>
        /// Gets or Sets the Origin of the coordinate system.
        /// </summary>
        /// <value>A Point3d representing the new origin of the coordinate system.</value>
        public Point3d PtOrg {
            set {
                this.ptO = value;
            }
            get {
                return this.ptO;
            }
        }

        /// <summary>
        /// Gets or Sets the Z-axis of the coordinate system.
        /// </summary>
        /// <value>A Vector3d representing the new Z-axis of the coordinate system.</value>
        public Vector3d VecZ {
            set {
                this.vZ = value;
            }
            get {
                return this.vZ;
            }
        }

        /// <summary>
        /// Gets or Sets the Y-axis of the coordinate system.
        /// </summary>
        /// <value>A Vector3d representing the new Y-axis of the coordinate system.</value>
        public Vector3d VecY {
            set {
                this.vY = value;
            }
            get {
                return this.vY;
            }
        }

        /// <summary>
        /// Gets or Sets the X-axis of the coordinate system.
        /// </summary>
        /// <value>A Vector3d representing the new X-axis of the coordinate system.</value>
        public Vector3d VecX {
            set {
                this.vX = value;
            }
            get {
                return this.vX;
            }
        }

        /// <summary>
        /// Determines whether the coordinate system is invalid.
        /// </summary>
        /// <returns>true if the coordinate is invalid (unitarity is not respected)</returns>
        public bool IsInvalid() {
            // One invalid axis or an invalid origin is enough to count the whole system as
            // invalid.
            return(this.VecX.IsInvalid() || this.VecY.IsInvalid() || this.VecZ.IsInvalid() || this.PtOrg.IsInvalid());
        }

        /// <summary>
        /// Determine whether this CoordSys equals another one up to the default tolerance.
        /// </summary>
        /// <param name="obj">The other CoordSys.</param>
        /// <returns>true or false</returns>
        public override bool Equals(object obj) {
            return Equals(obj, Tolerance.TheGlobal);
        }

        /// <summary>
        /// Tests whether the specified CoordSys is equivalent to this one up to the specified tolerance.
        /// </summary>
        /// <param name="other">CoordSys the specified CoordSys.</param>
        /// <param name="tol">Tolerance the tolerance for equality.</param>
        /// <returns>true if this CoordSys and the specified one are equvalent; otherwise, false. </returns>
        public bool Equals(object obj, Tolerance tol) {
            CoordSys other = obj as CoordSys;

            if(other == null) {
                return false;
            }

            // Compares component-wise within tol, axes first, then origin. Anything that is not a
            // CoordSys compares unequal.
            return this.VecX.Equals(other.VecX, tol) && this.VecY.Equals(other.VecY, tol) && this.VecZ.Equals(other.VecZ, tol) && this.PtOrg.Equals(other.PtOrg, tol);
        }

        /// <summary>
        /// Determines whether the specified CoordSys objects are equal.
        /// </summary>
        /// <param name="entry1">The first Entry object to compare.</param>
        /// <param name="entry2">The second Entry object to compare</param>
        /// <returns>true if the specified Entry objects are equal; otherwise, false.</returns>
        public static bool operator ==(CoordSys entry1, CoordSys entry2) {
            // ReferenceEquals is used because comparing with == here would call this operator
            // again.
            if(Object.ReferenceEquals(entry1, null)) {
                if(Object.ReferenceEquals(entry2, null)) {
                    return true;
                }
                return false;
            }
            if(Object.ReferenceEquals(entry2, null)) {
                return false;
            }

            return entry1.Equals(entry2);
        }

        /// <summary>
        /// Determines whether the specified CoordSys objects are different.
        /// </summary>
        /// <param name="entry1">The first Entry object to compare.</param>
        /// <param name="entry2">The second Entry object to compare.</param>
        /// <returns>true if the specified Entry objects are not equal; otherwise, false.</returns>
        public static bool operator !=(CoordSys entry1, CoordSys entry2) {
            return !(entry1 == entry2);
        }

        /// <summary>
        /// Returns a hash code for this object.
        /// </summary>
        /// <returns>a hash code for this object.</returns>
        public override int GetHashCode() {
            return(base.GetHashCode());
        }

        /// <summary>
        /// Gets or sets the element at a matrix element index.
        /// </summary>
        /// <value>A double representing the values of the matrix at the specified index value.</value>
        /// <param>index A number between 0-11 that correspond to the 12 values of the matrix</param>
        public double this[int index] {
            set {
                if(index < 0 || index > 11) {
                    throw new System.IndexOutOfRangeException("Index out of range [0-11].");
                }
                int column = index % 3;
                int row = index / 3;
                // index / 3 selects the matrix column (0 X axis, 1 Y axis, 2 Z axis, 3 origin) and
                // index % 3 the component. Worked example: index 7 reads vZ[1], and index 10 reads
                // ptO[1].
                this[column, row] = value;
            }
            get {
                if(index < 0 || index > 11) {
                    throw new System.IndexOutOfRangeException("Index out of range [0-11].");
                }
                int column = index % 3;
                int row = index / 3;
                return this[column, row];
            }
        }

        /// <summary>
        /// Gets or sets the element at (row, column) in the matrix.
        /// </summary>
        /// <value>A double representing the values of the matrix at the row and column value.</value>
        /// <param name="row">A value between 0-2 representing zero based indexing of the rows in the matrix.</param>
        /// <param name="column">A value between 0-3 representing zero based indexing of the columns in the matrix.</param>
        /// <desscription>
        /// 0,1,2,3 are the columns of the matrix [x-axis,y-axis,z-axis,origin].
        /// 0,1,2 are the rows.
        /// </desscription>
        public double this[int row, int column] {
            set {
                if(column < 0 || column > 3) {
                    throw new System.IndexOutOfRangeException("Column index out of range [0-3].");
                }
                if(row < 0 || row > 2) {
                    throw new System.IndexOutOfRangeException("Row index out of range [0-2].");
                }

                switch(column) {
                    case 0:
                        vX[row] = value;
                        break;
                    case 1:
                        vY[row] = value;
                        break;
                    case 2:
                        vZ[row] = value;
                        break;
                    default:
                        ptO[row] = value;
                        break;
                }
            }
            get {
                if(column < 0 || column > 3) {
                    throw new System.IndexOutOfRangeException("Column index out of range [0-3].");
                }
                if(row < 0 || row > 2) {
                    throw new System.IndexOutOfRangeException("Row index out of range [0-2].");
                }

                switch(column) {
                    case 0:
                        return vX[row];
                    case 1:
                        return vY[row];
                    case 2:
                        return vZ[row];

                    default:
                        return ptO[row];
                }
            }
        }

        /// <summary>
        /// Calculates the determinant of the matrix represented by this CoordSys.
        /// </summary>
        /// <returns>A double) representing the determinant value of the matrix.</returns>
        public double Determinant() {
            return Determinant3x3(this.VecX, this.VecY, this.VecZ);
        }
        /// <summary>
        /// Calculates the 3x3 determinant of the provided 3 vectors (3x3 matrix).
        /// </summary>
        /// <param name="csVectors">The 3 vectors.</param>
        /// <returns>A double representing the 3x3 determinant of the matrix.</returns>
        static private double Determinant3x3(Vector3d vvX, Vector3d vvY, Vector3d vvZ) {
            // An invalid column makes the determinant 0, so Invert treats such a system as
            // singular.
            if(vvX.IsInvalid() || vvY.IsInvalid() || vvZ.IsInvalid()) {
                return 0;
            }
            // Scalar triple product vvX · (vvY × vvZ) with the vectors as columns. Worked example:
            // world axes give 1, and axes scaled by 2 give 8.
            double det3x3 = vvX[0] * vvY[1] * vvZ[2] + vvX[1] * vvY[2] * vvZ[0] + vvY[0] * vvZ[1] * vvX[2] - vvX[2] * vvY[1] * vvZ[0] - vvX[0] * vvY[2] * vvZ[1] - vvZ[2] * vvX[1] * vvY[0];

            return det3x3;
        }

        /// <summary>
        /// Returns the scale of the CoordSys
        /// </summary>
        /// <returns>
        /// A double representing the scale of the invertible coordsys.
        /// The absolute scale like the determinant can be 0 or negative.
        /// </returns>
        public double Scale() {
            // Cube root of |det| through Exp and Log, so mirroring still gives a positive scale.
            // Worked example: det 8 or -8 gives 2. A zero determinant gives Log = -Infinity and
            // therefore a scale of 0.
            return Math.Exp(Math.Log(Math.Abs(this.Determinant())) / 3.0);
        }

        /// <summary>
        /// Inverts the coordinate system.
        /// </summary>
        public void Invert() {
            // Compute determinant
            double vAtA = this.Determinant();

            // if the determinant is 0 -> the x axis becomes invalid and the origin stays unchanged
            if(Tolerance.IsValueZeroDouble(vAtA)) {
                // Only the X axis is marked; origin, Y and Z keep their old values. IsInvalid()
                // still reports the result because one invalid component is enough, and
                // SetToAlignCoordSys relies on that test.
                vX = Vector3d.Invalid;
                return;
            }

            //
            // Calculate the adjoint and compute the scale factor
            //
            Vector3d A1 = new Vector3d(VecY.Y * VecZ.Z - VecY.Z * VecZ.Y, VecZ.Y * VecX.Z - VecZ.Z * VecX.Y, VecX.Y * VecY.Z - VecX.Z * VecY.Y);

            // A1, A2 and A3 are the columns of the adjugate. Their x, y and z components come from
            // the matching components of Y×Z, Z×X and X×Y, so each axis divided by the determinant
            // is a column of the inverse 3x3 matrix.
            Vector3d A2 = new Vector3d(-VecY.X * VecZ.Z + VecY.Z * VecZ.X, -VecZ.X * VecX.Z + VecZ.Z * VecX.X, -VecX.X * VecY.Z + VecX.Z * VecY.X);

            Vector3d A3 = new Vector3d(VecY.X * VecZ.Y - VecY.Y * VecZ.X, VecZ.X * VecX.Y - VecZ.Y * VecX.X, VecX.X * VecY.Y - VecX.Y * VecY.X);

            // Cramer's rule: each component is the determinant with one axis column replaced by
            // the origin, so A4 / vAtA is the inverse linear part applied to the old origin.
            Point3d A4 = new Point3d(Determinant3x3((Vector3d)PtOrg, VecY, VecZ), Determinant3x3(VecX, (Vector3d)PtOrg, VecZ), Determinant3x3(VecX, VecY, (Vector3d)PtOrg));
            // Must run before VecX, VecY and VecZ are overwritten, because A4 was built from the
            // old axes. Worked example: origin (2,0,0) with axes of length 2 gives det 8, A4.X =
            // 8, new origin (-1,0,0) and new axes of length 0.5.
            PtOrg = -A4 / vAtA;

            // law of nature, one can also say: minus ptOrigin time adjoint matric
            VecX = A1 / vAtA;
            VecY = A2 / vAtA;
            VecZ = A3 / vAtA;
        }

        /// <summary>
        /// Returns the CoordSys which is the inverse of this CoordSys.
        /// </summary>
        /// <returns>The inverse of this CoordSys.</returns>
        public CoordSys Inverse() {
            CoordSys result = new CoordSys(this);
            result.Invert();
            return result;
        }

        /// <summary>
        /// Computes the bevel and the 2D rotation of a normal relative to a csReference normal.
        /// </summary>
        /// <param name="normal">The normal as found in a plane class instance.</param>
        /// <param name="normalRef">a reference normal, that belongs to a reference plane. For example typically the reference plane is the xy-plane of the Cartesian world coordsys ( when normal = (0,0,1)).</param>
        /// <param name="dAngle">will be filled with the angle alpha, which is the bevel of the steepest incline.The steepest incline is always perpendicular to the intersection normal of both the reference plane and the normal plane.</param>
        /// <param name="dBevel">will be filled with bevel angle to the intersection of both planes ( orientation = 0 when planes are parallel),<br />
        /// bevel is 0 for coplanar normals</br><br />
        /// bevel is PI for opposite normals</br><br />
        /// always > 0</br></param>
        public static void CalculateAngleAndBevel(CoordSys csReference, Vector3d normal, out double dAngle, out double dBevel) {
            Vector3d xRef = csReference.VecX;
            Vector3d yRef = csReference.VecY;
            Vector3d zRef = csReference.VecZ;

            //
            // Special cases, normal and normalRef are coplanar
            // we know both normals are unit.
            // (This is a "slow" test compared to Vector3d == Vector3d )
            //
            dAngle = 0;
            dBevel = 0;
            // Both early returns give the same values the general path would approach. The ortho
            // vector below cannot be formed when normal is parallel to zRef, because the cross
            // product vanishes.
            if(normal.IsCoDirectionalTo(zRef)) {
                dAngle = 0;
                dBevel = 0;
                return;
            }
            if(normal.IsCoDirectionalTo(-zRef)) {
                dAngle = 0;
                dBevel = Math.PI;
                return;
            }


            //
            // No special cases: calculate values with full precision.
            //
            // Create the reference coordsys..
            CoordSys csSys = new CoordSys(Point3d.WorldOrigin, xRef, yRef, zRef);
            // Receives the twist, which this method does not return.
            double tw;

            // Here is the tricky part:
            // We have to provide a vector perpendicular to normal that expresses
            // our double angle convert X to CosAlpha and Y CosBeta, we can then override bevel
            // with Acos(Y) keeping angle:

            Vector3d ortho = zRef.CrossProduct(normal).Normalized();
            // ortho lies along the intersection line of the reference plane and the normal plane.
            // vv = ortho × normal lies in the normal plane across that line, so it points along
            // the steepest incline. vv × ortho = normal, so the frame (vv, ortho, normal) is
            // right-handed.
            Vector3d vv = ortho.CrossProduct(normal);

            // Now we construct another coordsys whose z is == normal and y==ortho
            CoordSys csTransformed = new CoordSys(Point3d.WorldOrigin, vv, ortho, normal);

            // Now we ask the Euler angles to convert csSys to cstrans:
            GetEulerAngles(csSys, csTransformed, EulerAngleRestriction.Bevel12, out dAngle, out dBevel, out tw); // Bevel12
        }

        /// <summary>
        /// Retrieves Euler angles from csrefence so that applying them to csRefence will result in csTarget (arround z, then y, then x axis).
        /// </summary>
        /// <param name="csReference">The reference coordinate system.</param>
        /// <param name="csTarget">The target coordinate system.</param>
        /// <param name="eaRestriction">Restricts one euler angle (+-180°) while forcing the others to be output "positive".</param>
        /// <param name="dAngle">Angle in the xy-plane.</param>
        /// <param name="dBevel">Bevel.</param>
        /// <param name="dTwist">Twist.</param>
        public static void GetEulerAngles(CoordSys csReference, CoordSys csTarget, EulerAngleRestriction eaRestriction, out double dAngle, out double dBevel, out double dTwist) {
            Vector3d vcur, vnext;
            Vector3d vRefX = csReference.VecX;
            Vector3d vRefY = csReference.VecY;
            Vector3d vRefZ = csReference.VecZ;
            Vector3d vNewX = csTarget.VecX;
            Vector3d vNewZ = csTarget.VecZ;

            // Target X and Z written in reference coordinates by dotting with the reference axes.
            // This reads them as coordinates only while the reference axes are orthonormal.
            // Normalizing keeps the atan2 inputs and the co-directional tests independent of
            // scale.
            vcur = (new Vector3d(vRefX.DotProduct(vNewX), vRefY.DotProduct(vNewX), vRefZ.DotProduct(vNewX))).Normalized();
            vnext = (new Vector3d(vRefX.DotProduct(vNewZ), vRefY.DotProduct(vNewZ), vRefZ.DotProduct(vNewZ))).Normalized();

            // special case: target z along reference z
            if(vnext.IsCoDirectionalTo(Vector3d.WorldZ)) {
                dBevel = 0;
                dTwist = 0;
                Vector2d vv = new Vector2d(vcur.X, vcur.Y);
                // The angle is folded into [-PI, PI]. Worked example: 3PI/2 becomes -PI/2.
                dAngle = vv.Angle();
                if(dAngle > Math.PI) {
                    dAngle -= 2 * Math.PI;
                }
                if(dAngle < -Math.PI) {
                    dAngle += 2 * Math.PI;
                }
            }
            else if(vnext.IsCoDirectionalTo(-Vector3d.WorldZ)) {
                dBevel = Math.PI;
                dTwist = 0;
                Vector2d vv = new Vector2d(vcur.X, vcur.Y);
                dAngle = vv.Angle();
                if(dAngle > Math.PI) {
                    dAngle -= 2 * Math.PI;
                }
                if(dAngle < -Math.PI) {
                    dAngle += 2 * Math.PI;
                }
            }
            else {
                // General case: dAngle turns the reference Y axis about reference Z until it is
                // perpendicular to the horizontal part of the target Z. Worked example: target Z =
                // (0, -0.707, 0.707) gives atan2(0, 0.707) = 0.
                dAngle = Math.Atan2(vnext.X, -vnext.Y);
                if(dAngle > Math.PI) {
                    dAngle -= 2 * Math.PI;
                }
                if(dAngle < -Math.PI) {
                    dAngle += 2 * Math.PI;
                }

                Vector3d vsz = new Vector3d(-Math.Sin(dAngle), Math.Cos(dAngle), 0);
                // vsz is the reference Y after the dAngle turn, and its dot product with vnext is
                // minus the horizontal length r of vnext, so dBevel = atan2(r, vnext.Z). Because r
                // > 0 here, this branch yields a bevel in (0, PI). Worked example: (0, -0.707,
                // 0.707) gives atan2(0.707, 0.707) = PI/4.
                dBevel = Math.Atan2(-(vsz.DotProduct(vnext)), vnext.Z);
                if(dBevel > Math.PI) {
                    dBevel -= 2 * Math.PI;
                }
                if(dBevel < -Math.PI) {
                    dBevel += 2 * Math.PI;
                }

                Vector3d vsxp = new Vector3d(-Math.Sin(dAngle) * Math.Cos(dBevel), Math.Cos(dAngle) * Math.Cos(dBevel), Math.Sin(dBevel));
                Vector3d vsxn = new Vector3d(Math.Cos(dAngle), Math.Sin(dAngle), 0);

                // vsxn is the reference X after the dAngle turn, which is the axis the bevel tilts
                // about. vsxp is the reference Y after both the turn and the tilt. The twist is
                // the angle of the target X measured from vsxn towards vsxp around the target Z.
                dTwist = Math.Atan2(vsxp.DotProduct(vcur), vsxn.DotProduct(vcur));
                if(dTwist > Math.PI) {
                    dTwist -= 2 * Math.PI;
                }
                if(dTwist < -3.141591653589793) {
                    dTwist += 2 * Math.PI;
                }
            }

            if(eaRestriction == EulerAngleRestriction.Angle12) {
                // restric angle in -180..+180, with Bevel>0
                if(dAngle < 0) {
                    // Replaces (angle, bevel, twist) with (angle + PI, -bevel, twist + PI), which
                    // gives the same orientation because turning PI about Z reverses a tilt about
                    // X. Angle in (-PI, 0) moves into (0, PI).
                    dAngle += Math.PI;
                    if(dAngle > Math.PI) {
                        dAngle -= 2 * Math.PI;
                    }
                    if(dAngle < -Math.PI) {
                        dAngle += 2 * Math.PI;
                    }
                    dBevel = -dBevel;
                    dTwist += Math.PI;
                    if(dTwist > Math.PI) {
                        dTwist -= 2 * Math.PI;
                    }
                    if(dTwist < -Math.PI) {
                        dTwist += 2 * Math.PI;
                    }
                }
            }
            else if(eaRestriction == EulerAngleRestriction.Bevel12) {
                // restrict bevel in -180..+180 with angle >= 0
                if(dBevel < 0) {
                    dBevel += Math.PI;
                    if(dAngle > Math.PI) {
                        dAngle -= 2 * Math.PI;
                    }
                    if(dAngle < -Math.PI) {
                        dAngle += 2 * Math.PI;
                    }
                    dBevel = -dBevel;
                    dTwist += Math.PI;
                    if(dTwist > Math.PI) {
                        dTwist -= 2 * Math.PI;
                    }
                    if(dTwist < -Math.PI) {
                        dTwist += 2 * Math.PI;
                    }
                }
            }
            else if(eaRestriction == EulerAngleRestriction.Twist12) {
                // restrict twist in -180..+180 with angle >= 0
                if(dTwist < 0) {
                    dAngle += Math.PI;
                    if(dAngle > Math.PI) {
                        dAngle -= 2 * Math.PI;
                    }
                    if(dAngle < -Math.PI) {
                        dAngle += 2 * Math.PI;
                    }
                    dBevel = -dBevel;
                    dTwist += Math.PI;
                    if(dTwist > Math.PI) {
                        dTwist -= 2 * Math.PI;
                    }
                    if(dTwist < -Math.PI) {
                        dTwist += 2 * Math.PI;
                    }
                }
            }
            else if(eaRestriction == EulerAngleRestriction.Twist14) {
                // restrict twist in [ -90,90]
                if(dTwist < -Math.PI / 2.0 || dTwist > Math.PI / 2.0) {
                    // The same equivalent triple as for Angle12, applied when the twist lies
                    // outside [-PI/2, PI/2]. Worked example: twist 120° becomes -60°, the angle
                    // gains 180°, and the bevel changes sign.
                    dAngle += Math.PI;
                    if(dAngle > Math.PI) {
                        dAngle -= 2 * Math.PI;
                    }
                    if(dAngle < -Math.PI) {
                        dAngle += 2 * Math.PI;
                    }
                    dBevel = -dBevel;
                    dTwist += Math.PI;
                    if(dTwist > Math.PI) {
                        dTwist -= 2 * Math.PI;
                    }
                    if(dTwist < -Math.PI) {
                        dTwist += 2 * Math.PI;
                    }
                }
            }
        }

        /// <summary>
        /// Transforms the specified point by the CoordSys.
        /// </summary>
        /// <param name="vecPt">The point to transform.</param>
        /// <returns>The transformed point.</returns>
        public Point3d TransformPoint(Point3d pt) {
            // Maps local coordinates into the parent system. Worked example: origin (10,0,0) with
            // world axes maps (1,2,3) to (11,2,3).
            pt = PtOrg + pt.X * VecX + pt.Y * VecY + pt.Z * VecZ;

            return pt;
        }

        /// <summary>
        /// Transforms the specified vector by the CoordSys.
        /// </summary>
        /// <param name="vecPt">The vector to transform.</param>
        /// <returns>The transformed vector.</returns>
        public Vector3d TransformVector(Vector3d vec) {
            // The origin is left out, so directions are unaffected by the translation part.
            vec = vec.X * VecX + vec.Y * VecY + vec.Z * VecZ;

            return vec;
        }

        /// <summary>
        /// Transforms the CoordSys by another CoordSys.
        /// </summary>
        /// <param name="csTrans">The other transformation.</param>
        public void TransformBy(CoordSys csTrans) {
            if(csTrans == null) {
                return;
            }

            Vector3d vxt, vyt, vzt;
            Point3d ptt;

            // All four results are computed before any field is written. csTrans may be this same
            // instance, and its axes must not change halfway through.
            vxt = csTrans.TransformVector(VecX);
            vyt = csTrans.TransformVector(VecY);
            vzt = csTrans.TransformVector(VecZ);
            ptt = csTrans.TransformPoint(PtOrg);

            // The new frame is csTrans applied after this one: a point p maps to
            // csTrans.TransformPoint(this.TransformPoint(p)).
            this.VecX = vxt;
            this.VecY = vyt;
            this.VecZ = vzt;
            this.PtOrg = ptt;
        }

        /// <summary>
        /// Transforms the CoordSys by (translating) the Vector.
        /// </summary>
        /// <param name="vecTranslate">The vector to translate by.</param>
        public void TransformBy(Vector3d vecTranslate) {
            // Only the origin moves; the axes are kept.
            PtOrg += vecTranslate;
        }

        /// <summary>
        /// Normalize coordinate vectors, e.g. by default after mirroring.
        /// </summary>
        public void Normalize() {
            // Brings each axis to unit length, which drops any scale. Orthogonality is not
            // enforced.
            vX = vX.Normalized();
            vY = vY.Normalized();
            vZ = vZ.Normalized();
        }

        /// <summary>
        /// Returns the String representation of the CoordSys.
        /// The default format is "G".
        /// </summary>
        /// <returns>A String representation of the CoordSys.</returns>
        public override string ToString() {
            return ToString(DefaultFormat);
        }

        /// <summary>
        /// Returns the String representation of the CoordSys.
        /// </summary>
        /// <param name="format">The format specifier.</param>
        /// <returns>A String representation of the CoordSys.</returns>
        public string ToString(string format) {
            // The origin is printed first, while the indexers place it in the last column.
            return "CoordSys(" +
                    PtOrg.ToString(format) + "," +
                    VecX.ToString(format) + "," +
                    VecY.ToString(format) + "," +
                    VecZ.ToString(format) + ")";
        }

        /// <summary>
        /// Returns a new CoordSys that is an exact copy of the instance.
        /// </summary>
        /// <returns>A new CoordSys that is an exact copy of the instance.</returns>
        public object Clone() {
            return new CoordSys(this);
        }

        /// <summary>
        /// Sets the CoordSys to the world CoordSys ( World Origin, X = World X, Y = World Y, P = World Z ).
        /// </summary>
        public void SetToWorld() {
            this.PtOrg = Point3d.WorldOrigin;
            this.VecX = Vector3d.WorldX;
            this.VecY = Vector3d.WorldY;
            this.VecZ = Vector3d.WorldZ;
        }

        /// <summary>
        /// Sets the CoordSys to the identity transformation ( Origin = World Origin, X = World X, Y = World Y, P = World Z ).
        /// </summary>
        public void SetToIdentity() {
            // Same data as SetToWorld: the world frame and the identity transform coincide.
            this.PtOrg = Point3d.WorldOrigin;
            this.VecX = Vector3d.WorldX;
            this.VecY = Vector3d.WorldY;
            this.VecZ = Vector3d.WorldZ;
        }

        /// <summary>
        /// Sets the CoordSys to a degenerate transformation - not actually a valid (invalid) transformation.
        /// </summary>
        public void SetToZero() {
            this.PtOrg = Point3d.WorldOrigin;
            // Zero axes send every point to the world origin. The determinant is 0, so inversion
            // is not possible.
            this.VecX = Vector3d.Zero;
            this.VecY = Vector3d.Zero;
            this.VecZ = Vector3d.Zero;
        }

        /// <summary>
        /// Sets the CoordSys to an invalid transformation.
        /// </summary>
        public void SetToInvalid() {
            this.PtOrg = Point3d.Invalid;
            this.VecX = Vector3d.Invalid;
            this.VecY = Vector3d.Invalid;
            this.VecZ = Vector3d.Invalid;
        }

        static private CoordSys AnXYOriginRotation(double dAngle) {
            Point3d pt0 = Point3d.WorldOrigin;
            // Counter-clockwise turn in the XY plane about the world origin. Worked example: PI/2
            // sends X to (0,1,0).
            Vector3d vx = new Vector3d(Math.Cos(dAngle), Math.Sin(dAngle), 0);
            Vector3d vy = new Vector3d(-Math.Sin(dAngle), Math.Cos(dAngle), 0);
            Vector3d vz = Vector3d.WorldZ;

            return new CoordSys(pt0, vx, vy, vz);
        }

        /// <summary>
        /// Sets the CoordSys to the rotation about an arbitrary axis of rotation.
        /// </summary>
        /// <param name="dAngle">Angle of rotation (radian).</param>
        /// <param name="vecAxis">Axis of rotation.</param>
        /// <param name="ptCenter">Center of rotation.</param>
        public void SetToRotation(double dAngle, Vector3d vecAxis, Point3d ptCenter) {
            Vector3d vecZ = vecAxis.Normalized();
            Vector3d vecX = vecZ.APerpendicularOne().Normalized();
            Vector3d vecY = vecZ.CrossProduct(vecX).Normalized();
            CoordSys csmtc = new CoordSys(ptCenter, vecX, vecY, vecZ);
            CoordSys cswtm = csmtc.Inverse();
            CoordSys csmtm = AnXYOriginRotation(dAngle);

            // (1) identity must be multiplied after 
            this.SetToIdentity();
            // TransformBy appends each step after the current content, so the sequence is: world
            // into a frame with Z on the axis at ptCenter, turn about that Z, then back to world.
            // The frame's Y is Z × X, so the turn is counter-clockwise looking down the axis.
            this.TransformBy(cswtm);
            this.TransformBy(csmtm);
            this.TransformBy(csmtc);
        }

        /// <summary>
        /// Sets the CoordSys to the Translation transformation along the specified vector translation offset.
        /// </summary>
        /// <param name="vecTranslation">The translation vector to move along.</param>
        public void SetToTranslation(Vector3d vecTranslation) {
            // The origin is placed at the tip of the vector, so TransformPoint adds
            // vecTranslation.
            this.PtOrg = new Point3d(vecTranslation);
            this.VecX = Vector3d.WorldX;
            this.VecY = Vector3d.WorldY;
            this.VecZ = Vector3d.WorldZ;
        }

        /// <summary>
        /// Sets the CoordSys to uniformly scale by the scaleFactor.
        /// </summary>
        /// <param name="scaleFactor">The value to scale by.</param>
        public void SetToScale(double scaleFactor) {
            this.PtOrg = Point3d.WorldOrigin;
            // Worked example: factor 2 gives det 8 and Scale() 2. A factor of 0 gives det 0, so
            // Invert marks the result invalid. A negative factor makes the determinant negative.
            VecX = Vector3d.WorldX * scaleFactor;
            VecY = Vector3d.WorldY * scaleFactor;
            VecZ = Vector3d.WorldZ * scaleFactor;
        }

        /// <summary>
        /// Align two sets of point vectors.  From one orientation at one position to another orientation at another spot.
        /// </summary>
        /// <param name="ptOrigFrom">Point of origin for the first transform.</param>
        /// <param name="vecXFrom">The first transego Vector 0.</param>
        /// <param name="vecYFrom">The first transee Vector 1.</param>
        /// <param name="vecZFrom">The first transform Vector 2, normally cross product of 0 and 1.</param>
        /// <param name="ptOrigTo">Point of origin for second transform.</param>
        /// <param name="vecXTo">The second transform Vector 0.</param>
        /// <param name="vecYTo">The second transform Vector 1.</param>
        /// <param name="vecZTo">The second transfrom Vector 2.</param>
        public void SetToAlignCoordSys(Point3d ptOrigFrom, Vector3d vecXFrom, Vector3d vecYFrom, Vector3d vecZFrom, Point3d ptOrigTo, Vector3d vecXTo, Vector3d vecYTo, Vector3d vecZTo) {
            this.PtOrg = ptOrigFrom;
            this.VecX = vecXFrom;
            this.VecY = vecYFrom;
            this.VecZ = vecZFrom;
            // The inverse of the From frame takes world points into From-local coordinates, and
            // the To frame then places them in the world. The From origin and axes thus land on
            // the To origin and axes. A singular From frame leaves this instance invalid and skips
            // the second step.
            Invert();
            if(IsInvalid()) {
                return;
            }
            CoordSys r = new CoordSys(ptOrigTo, vecXTo, vecYTo, vecZTo);
            this.TransformBy(r);
        }

        /// <summary>
        /// Multiplies this CoordSys by a CoordSys, a orientates the second vector then,
        /// the Origin of this CoordSys and the origin of the second transform
        /// </summary>
        /// <param name="coordSys1">The first CoordSys to copy.</param>
        /// <param name="coordSys2">The second CoordSys.</param>
        /// <returns>
        /// The product of this times a CoordSys.
        /// The Origin of Result is the first Origin translated by the vector provided by the 2nd origin
        /// </returns>
        public static CoordSys operator *(CoordSys coordSys1, CoordSys coordSys2) {
            // The overloaded == handles null, and a missing operand yields an invalid system
            // instead of throwing.
            if(coordSys1 == null || coordSys2 == null) {
                return NewInvalid();
            }

            CoordSys result = coordSys1.Clone() as CoordSys;
            // Order matters: the product applies coordSys1 first and coordSys2 second, so a * b
            // generally differs from b * a.
            result.TransformBy(coordSys2);
            return result;
        }

        /// <summary>
        /// Sets the CoordSys to mirror about a Point
        /// </summary>
        /// <param name="ptCenter">The center to mirror about.</param>
        public void SetToMirroring(Point3d ptCenter) {
            // Point reflection: p maps to 2 * ptCenter - p, and the determinant is -1. Worked
            // example: center (1,0,0) sends (3,0,0) to (-1,0,0).
            SetToAlignCoordSys(ptCenter, Vector3d.WorldX, Vector3d.WorldY, Vector3d.WorldZ, ptCenter, -Vector3d.WorldX, -Vector3d.WorldY, -Vector3d.WorldZ);
        }

        /// <summary>
        /// Scales the specified Plane and sets this CoordSys to align this CoordSys with the plane.
        /// </summary>
        /// <param name="plane">The Plane.</param>
        /// <value>Sets the CoordSys to the alignment transformation of the plane.</value>
        public void SetToAlignPlaneToWorld(Plane plane) {
            SetToAlignWorldToPlane(plane);
            // The inverse of the world-to-plane frame maps world points into plane-local
            // coordinates.
            Invert();
        }

        /// <summary>
        /// Aligns this CoordSys and the specified plane.
        /// </summary>
        /// <param name="plane">The Plane.</param>
        /// <value>Sets the CoordSys to a transformation aligning the world and plane.</value>
        public void SetToAlignWorldToPlane(Plane plane) {
            this.PtOrg = plane.PtOrg;

            Vector3d vv = plane.Normal;
            VecZ = vv.Normalized();

            vv = VecZ;
            vv = vv.APerpendicularOne();
            VecX = vv.Normalized();

            vv = VecZ;
            // Y = Z × X gives det(X, Y, Z) = |X|² - (X·Z)², which is positive unless X is parallel
            // to Z, so the result is right-handed.
            vv = vv.CrossProduct(VecX);
            VecY = vv.Normalized();
        }

        /// <summary>
        /// Gets the NewWorld identity transformation.
        /// </summary>
        /// <value>The NewWorld.</value>
        /// <returns>A new CoordSys than represents World coordinate system.</returns>
        public static CoordSys NewWorld() {
            return new CoordSys();
        }

        /// <summary>
        /// Gets the NewIdentity transformation.
        /// </summary>
        /// <value>The NewIdentity.</value>
        /// <returns>A new CoordSys that represents the Identity transformation.</returns>
        public static CoordSys NewIdentity() {
            // same as world coordsys
            return new CoordSys();
        }

        /// <summary>
        /// Gets the NewZero transformation.
        /// </summary>
        /// <value>The NewZero.</value>
        /// <returns> A new CoordSys that represents the Zero transformation.</returns>
        public static CoordSys NewZero() {
            return new CoordSys(Point3d.Zero, Vector3d.Zero, Vector3d.Zero, Vector3d.Zero);
        }

        /// <summary>
        /// Gets the NewInvalid transformation (for example mirroring or scale to 0.0).
        /// </summary>
        /// <value>The NewInvalid.</value>
        /// <returns>A new CoordSys that represents the Invalid transformation.</returns>
        public static CoordSys NewInvalid() {
            return new CoordSys(Point3d.Invalid, Vector3d.Invalid, Vector3d.Invalid, Vector3d.Invalid);
        }

        /// <summary>
        /// Gets the NewTranslation transformation.
        /// </summary>
        /// <param name="vecTranslation">The vector to translate along.</param>
        /// <value>The NewTranslation.</value>
        /// <returns>A new CoordSys that represents the translation along the specified vector.</returns>
        public static CoordSys NewTranslation(Vector3d vecTranslation) {
            CoordSys result = new CoordSys();
            result.SetToTranslation(vecTranslation);
            return result;
        }

        /// <summary>
        /// Gets the NewScale transformation.
        /// </summary>
        /// <param name="scaleFactor">The value to scale by.</param>
        /// <value>The NewScale.</value>
        /// <returns>A new CoordSys that represents the uniform scale transformation.</returns>
        public static CoordSys NewScale(double scaleFactor) {
            CoordSys result = new CoordSys();
            result.SetToScale(scaleFactor);
            return result;
        }

        /// <summary>
        /// Gets the NewRotation transformation.
        /// </summary>
        /// <param name="dAngle">The angle of rotation (radian).</param>
        /// <param name="vecAxis">The center of rotation.</param>
        /// <param name="ptCenter"> The vector axis of rotation.</param>
        /// <value>The NewRotation.</value>
        /// <returns>A new CoordSys that represents the rotation about the specified axis and angle.</returns>
        public static CoordSys NewRotation(double dAngle, Vector3d vecAxis, Point3d ptCenter) {
            CoordSys result = new CoordSys();
            result.SetToRotation(dAngle, vecAxis, ptCenter);
            return result;
        }

        /// <summary>
        /// Gets a new CoordSys that is a rotation about the specified rotation axis u and specified angle.
        /// </summary>
        /// <param name="angle">The angle of rotatation (radian).</param>
        /// <param name="u">A rotation axis specified as a Vector.</param>
        /// <returns>A new rotation transform of the specified angle (in radians) about the specified axis.</returns>
        public static CoordSys NewRotationAlongAxis(double angle, Vector3d u) {
            // normalize the rotation axis
            u.Normalize();

            // pre-compute sine and cosine values for later use
            double sin = Math.Sin(angle), cos = Math.Cos(angle);

            // intermediary value
            double omcos = (1 - cos);

            // dyad elements computed one time
            double omcosUxUy = omcos * u.X * u.Y;
            double omcosUxUz = omcos * u.X * u.Z;
            double omcosUyUz = omcos * u.Y * u.Z;

            double sinUx = sin * u.X;
            double sinUy = sin * u.Y;
            double sinUz = sin * u.Z;

            // Dyadic product
            CoordSys rot = NewIdentity();
            // Rodrigues rotation matrix for a right-hand turn about u. Entry [r, c] is component r
            // of axis c. Worked example: u = Z, angle PI/2 gives X (0,1,0) and Y (-1,0,0). The
            // origin stays at the world origin.
            rot[ 0, 0 ] = omcos * Math.Pow(u.X, 2) + cos;
            rot[ 0, 1 ] = omcosUxUy - sinUz;
            rot[ 0, 2 ] = omcosUxUz + sinUy;

            rot[ 1, 0 ] = omcosUxUy + sinUz;
            rot[ 1, 1 ] = omcos * Math.Pow(u.Y, 2) + cos;
            rot[ 1, 2 ] = omcosUyUz - sinUx;

            rot[ 2, 0 ] = omcosUxUz - sinUy;
            rot[ 2, 1 ] = omcosUyUz + sinUx;
            rot[ 2, 2 ] = omcos * Math.Pow(u.Z, 2) + cos;

            return rot;
        }

        /// <summary>
        /// Gets a new CoordSys that is a rotation about the world X axis an specified angle.
        /// </summary>
        /// <param name="angle">The angle of rotatation (radian).</param>
        /// <returns>A new rotation transform of the specified angle (in radians) about the world X axis.</returns>
        public static CoordSys NewRotationAlongWorldXAxis(double angle) {
            CoordSys rot = NewIdentity();
            // Sine and cosine are stored first because the next two lines read them back. Y
            // becomes (0, cos, sin) and Z becomes (0, -sin, cos).
            rot[ 2, 1 ] = Math.Sin(angle);
            rot[ 1, 1 ] = Math.Cos(angle);
            rot[ 1, 2 ] = -rot[ 2, 1 ];
            rot[ 2, 2 ] = rot[ 1, 1 ];
            return rot;
        }

        /// <summary>
        /// Gets a new CoordSys that is a rotation about the world Y axis an specified angle.
        /// </summary>
        /// <param name="angle">The angle of rotatation (radian).</param>
        /// <returns>A new rotation transform of the specified angle (in radians) about the world Y axis.</returns>
        public static CoordSys NewRotationAlongWorldYAxis(double angle) {
            CoordSys rot = NewIdentity();
            // Z becomes (sin, 0, cos) and X becomes (cos, 0, -sin), which is a right-hand turn
            // about world Y.
            rot[ 0, 2 ] = Math.Sin(angle);
            rot[ 2, 2 ] = Math.Cos(angle);
            rot[ 0, 0 ] = rot[ 2, 2 ];
            rot[ 2, 0 ] = -rot[ 0, 2 ];
            return rot;
        }

        /// <summary>
        /// Gets a new CoordSys that is a rotation about the world Z axis an specified angle.
        /// </summary>
        /// <param name="angle">The angle of rotatation (radian).</param>
        /// <returns>A new rotation transform of the specified angle (in radians) about the world Z axis.</returns>
        public static CoordSys NewRotationAlongWorldZAxis(double angle) {
            CoordSys rot = NewIdentity();
            // X becomes (cos, sin, 0) and Y becomes (-sin, cos, 0), the same as
            // AnXYOriginRotation.
            rot[ 1, 0 ] = Math.Sin(angle);
            rot[ 0, 0 ] = Math.Cos(angle);
            rot[ 0, 1 ] = -rot[ 1, 0 ];
            rot[ 1, 1 ] = rot[ 0, 0 ];
            return rot;
        }

        /// <summary>
        /// Gets a new CoordSys that aligns two sets of points.
        /// </summary>
        /// <param name="ptOrigFrom">The point of origin of the first set of points.</param>
        /// <param name="vecXFrom">The first Vector of first transform set.</param>
        /// <param name="vecYFrom">The second Vector of first transform set.</param>
        /// <param name="vecZFrom">The third Vector of the first transform set.</param>
        /// <param name="ptOrigTo">The point of origin of the second set of points.</param>
        /// <param name="vecXTo">The first Vector of second transform set.</param>
        /// <param name="vecYTo">The second Vector of second transform set.</param>
        /// <param name="vecZTo">The thrid Vector of second transform set.</param>
        /// <returns>A transformation aligning the two sets of vectors.</returns>
        public static CoordSys NewAlignCoordSys(Point3d ptOrigFrom, Vector3d vecXFrom, Vector3d vecYFrom, Vector3d vecZFrom, Point3d ptOrigTo, Vector3d vecXTo, Vector3d vecYTo, Vector3d vecZTo) {
            CoordSys result = new CoordSys();
            result.SetToAlignCoordSys(ptOrigFrom, vecXFrom, vecYFrom, vecZFrom, ptOrigTo, vecXTo, vecYTo, vecZTo);
            return result;
        }

        /// <summary>
        /// Gets a new CoordSys that aligns two sets of points.
        /// </summary>
        /// <param name="csFr">The origin of the first set of points.</param>
        /// <param name="csTo">The origin of the second set of points.</param>
        /// <returns>A transformation aligning the two sets of vectors.</returns>
        public static CoordSys NewAlignCoordSys(CoordSys csFr, CoordSys csTo) {
            CoordSys result = new CoordSys();
            // A null csFr or csTo throws when its members are read.
            result.SetToAlignCoordSys(csFr.PtOrg, csFr.VecX, csFr.VecY, csFr.VecZ, csTo.PtOrg, csTo.VecX, csTo.VecY, csTo.VecZ);
            return result;
        }

        /// <summary>
        /// Gets a new CoordSys that mirrors (inverts) the specified point.
        /// </summary>
        /// <param name="ptCenter">The center of mirror.</param>
        /// <returns>A new CoordSys that mirrors the specified point.</returns>
        public static CoordSys NewMirroring(Point3d ptCenter) {
            CoordSys result = new CoordSys();
            result.SetToMirroring(ptCenter);
            return result;
        }

        /// <summary>
        /// Gets a new CoordSys that aligns the world to the specified plane.
        /// </summary>
        /// <param name="plane">The plane.</param>
        /// <returns> A new CoordSys with world to plane transformation.</returns>
        public static CoordSys NewAlignWorldToPlane(Plane plane) {
            CoordSys result = new CoordSys();
            result.SetToAlignWorldToPlane(plane);
            return result;
        }

        /// <summary>
        /// Gets a new CoordSys that aligns the specified plane to the world.
        /// </summary>
        /// <param name="plane">The plane.</param>
        /// <returns>A new CoordSys with plane to world transformation.</returns>
        public static CoordSys NewAlignPlaneToWorld(Plane plane) {
            CoordSys result = new CoordSys();
            result.SetToAlignPlaneToWorld(plane);
            return result;
        }

        /// <summary>
        /// Gets a new right-hand coordinate system with the provided origin and axis directions..
        /// </summary>
        /// <param name="csOrigin">The origin of the new coordsys.</param>
        /// <param name="vecX">A Vector representing the x-axis of the coordinate system.</param>
        /// <param name="vecY">A Vector representing the y-axis of the coordinate system.</param>
        /// <returns>A new Cartesian right hand CoordSys.</returns>
        /// <summary>A new CoordSys with origin = csOrigin, X = vecX, Y = vecY, Z = vecXxvecY.
        /// Tthe Cartesian CoordSys is normalization and orthonormalization of vecX, vecYand vecX x vecY. 
        /// Returns Invalid if vecX x vecY has zero length
        /// </summary>
        public static CoordSys NewRhsCoordSys(Point3d origin, Vector3d vecX, Vector3d vecY) {
            // Any invalid input yields a fully invalid system before any cross product is taken.
            if(vecX.IsInvalid() || vecY.IsInvalid() || origin.IsInvalid()) {
                return NewInvalid();
            }

            Vector3d vecZ = vecX.CrossProduct(vecY);        // Normal
            // A zero cross product means vecX and vecY are parallel or one of them has zero
            // length, so no plane is defined.
            if(vecZ.IsZeroLength()) {
                return NewInvalid();
            }

            // Y is rebuilt from Z × X, so the result is orthogonal even when vecY was not
            // perpendicular to vecX. X keeps its direction and Y only keeps its side of X. Worked
            // example: X (1,0,0), Y (1,1,0) gives Z (0,0,1) and Y (0,1,0).
            vecY = (vecZ.CrossProduct(vecX));

            // normalize axis
            return new CoordSys(origin, vecX.Normalized(), vecY.Normalized(), vecZ.Normalized());
        }

        /// <summary>
        /// A restriction applied on the calculation of Euler angles
        /// NoRestriction: The euler 3 angles are unrestricted <br />
        /// Angle12:The euler angle geometry restriction: angle in [-180,180[ and bevel [0,180]<br />
        /// Bevel12: The euler angle geometry restriction: angle in [-180,180[ and bevel [0,180]<br />
        /// Twist14: The euler angle rest. :cover hinge configurations, twist [-90,90 degrees]
        /// Twist12:The euler angle geometry restriction: angle in [-180,180[ and twist [0,180]
        /// </summary>
        public enum EulerAngleRestriction {
            NoRestriction,
            Angle12,
            Bevel12,
            Twist14,
            Twist12
        }
    }
}
