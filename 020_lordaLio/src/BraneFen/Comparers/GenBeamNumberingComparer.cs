/*
 * Decides whether two GenBeam objects may share a number. Equals runs Compare with the stored
 * settings and accepts only AreEqual. Compare checks attributes in a fixed order, most of them
 * behind a settings flag, then lengths and cross-sections within tolerance, then volume. It
 * finishes with the subclass's vertex comparison in CompareBody and returns the first difference
 * it finds.
 */
using garviNix.Model;
using lordaLio.Geometry;
using System;

namespace lordaLio.BraneFen.Comparers
{
    abstract class GenBeamNumberingComparer<T> : INumberingComparer<T> where T : GenBeam
    {
        public GenBeamNumberingComparer(NumberingSettings settings)
        {
            Settings = settings;
        }

        protected NumberingSettings Settings { get; }

        /// <summary>
        /// Checks if two interpretations on how to number objects differ
        /// </summary>
        protected enum CompareResult
        {
            /// <summary>
            /// Only AreEqual is zero. Each other value names the first check that failed.
            /// </summary>
            AreEqual = 0,
            DifferentMaterial,
            DifferentNrOfTools,
            DifferentName,
            DifferentType,
            DifferentGrade,
            DifferentMarkings,
            SolidsDiffer,
            DifferentGeometricProperties,
            DifferentLength,
            DifferentVolume,
            DifferentNumberofVertices,
            DifferentClass,
            DifferentLabel,
            DifferentSublabel,
            DifferentSublabel2,
            DifferentInformation,
            DifferentBeamcode,
            DifferentElement,
            DifferentSplinterFree,
            DifferentObjects,
            DifferentTexture,
            DifferentComponents,
            InternalError,
            SurfaceQualitiesDiffer
        }


        /// <inheritdoc />
        public bool Equals(T x, T y)
        {
            // Only the yes/no outcome leaves the class; the specific CompareResult reason is
            // dropped here.
            return Compare(x, y, Settings) == CompareResult.AreEqual;
        }


        /// <summary>
        /// Returns true if beams', panels' or sheets' body is identical
        /// </summary>
        protected abstract bool CompareBody(T a, T b, double tolerance);


        /// <summary>
        /// Checks stop at the first mismatch, so the vertex comparison in CompareBody runs only
        /// when every earlier check has passed.
        /// </summary>
        protected virtual CompareResult Compare(T beamA, T beamB, NumberingSettings rules)
        {
            if (rules.UseLabel && beamA.Label != beamB.Label)
                return CompareResult.DifferentLabel;

            if (rules.UseSubabel && beamA.SubLabel != beamB.SubLabel)
                return CompareResult.DifferentSublabel;

            if (rules.UseSublabel2 && beamA.SubLabel2 != beamB.SubLabel2)
                return CompareResult.DifferentSublabel2;

            if (rules.UseMaterial && beamA.Material != beamB.Material)
                return CompareResult.DifferentMaterial;

            if (rules.UseGrade && beamA.Grade != beamB.Grade)
                return CompareResult.DifferentGrade;

            if (rules.UseInformation && beamA.Information != beamB.Information)
                return CompareResult.DifferentInformation;

            if (rules.UseBeamcode && beamA.BeamCode != beamB.BeamCode)
                return CompareResult.DifferentBeamcode;

            var hsbElementA = beamA.GetElement();
            var hsbElementB = beamB.GetElement();

            // Element numbers are compared only when both objects have an element. If either is
            // null the check is skipped, so an object with no element can still match one that has
            // one.
            if (rules.UseElement && hsbElementA != null && hsbElementB != null && hsbElementA.Number != hsbElementB.Number)
                return CompareResult.DifferentElement;

            if (rules.UseType && beamA.Type != beamB.Type)
                return CompareResult.DifferentType;

            if (rules.UseName && beamA.Name != beamB.Name)
                return CompareResult.DifferentName;

            // Unlike the checks above, the splinter-free state is compared with no settings flag.
            if (beamA.CncSplinterFree != beamB.CncSplinterFree)
                return CompareResult.DifferentSplinterFree;

            // compare geometrical properties
            var tol = rules.Tolerance;
            // The volume tolerance scales the linear tolerance by beamA's solid length and height.
            // Example: tol 0.5 with a 3000 by 200 solid allows a volume difference of 300000.
            var volume_tol = tol * beamA.SolidLength * beamA.SolidHeight;

            if (!Tolerance.AreValuesEqual(beamA.Length, beamB.Length, tol))
                return CompareResult.DifferentLength;

            // Width and height may be swapped. The check fails only if neither the direct nor the
            // crossed pairing matches, so 60x200 against 200x60 passes.
            if (!Tolerance.AreValuesEqual(beamA.Width, beamB.Width, tol) || !Tolerance.AreValuesEqual(beamA.Height, beamB.Height, tol))
                if (!Tolerance.AreValuesEqual(beamA.Width, beamB.Height, tol) || !Tolerance.AreValuesEqual(beamA.Height, beamB.Width, tol))
                    return CompareResult.DifferentGeometricProperties;

            // compare created solids
            if (!Tolerance.AreValuesEqual(beamA.SolidLength, beamB.SolidLength, tol))
                return CompareResult.DifferentLength;

            // The same swap-tolerant check is applied to the created solid's dimensions.
            if (!Tolerance.AreValuesEqual(beamA.SolidWidth, beamB.SolidWidth, tol) || !Tolerance.AreValuesEqual(beamA.SolidHeight, beamB.SolidHeight, tol))
                if (!Tolerance.AreValuesEqual(beamA.SolidWidth, beamB.SolidHeight, tol) || !Tolerance.AreValuesEqual(beamA.SolidHeight, beamB.SolidWidth, tol))
                    return CompareResult.DifferentGeometricProperties;

            if (!Tolerance.AreValuesEqual(beamA.Volume, beamB.Volume, volume_tol))
                return CompareResult.DifferentVolume;

            // compare vertices
            if (!CompareBody(beamA, beamB, tol))
                return CompareResult.SolidsDiffer;

            return CompareResult.AreEqual;
        }
    }
}
