/*
 * Stores a polyline extrusion tool in a map and rebuilds it from one. Its two vectors are written
 * as points offset from the reference point, so the same point transformation applies to them.
 * Reading subtracts the reference point again to recover the vectors. The four geometry keys are
 * required, while the name, info, index and male flag fall back to defaults.
 */
using
	lordaLio.Geometry;
using lordaLio.Collections;
using lordaLio.Geometry.CSGBody;

namespace briraZo.CSGBody
{
	static class CsgPLineToolHelper
	{
		internal static void AddCsgPLineToolContent(HsbMap map, CsgPLineTool tool, TransformationType tt)
		{
			map.SetAddPoint3d("ptRef", tool.PtReference, tt);
			// The vector is stored as an end point. For example, a reference point (1,0,0) with a
			// vector (0,1,0) is stored as (1,1,0), and reading it gives (1,1,0)-(1,0,0) = (0,1,0).
			map.SetAddPoint3d("ptVecRef", tool.PtReference+tool.VecReference, tt);
			map.SetAddPoint3d("ptVecExtrude", tool.PtReference+tool.VecExtrude, tt);
			map.Add("shape", tool.PLine, tt);
            map.Add("Name", tool.Name);
            map.Add("Info", tool.Info);
            map.Add("ToolIndex", tool.ToolIndex);
            map.Add("IsMale", tool.IsMale);
        }

        internal static bool TryGetCsgPLineToolContent(HsbMap map, out CsgPLineTool tool)
        {
            // The tool stays null and the method returns false as soon as any of ptRef, ptVecRef,
            // ptVecExtrude or shape is missing.
            tool = null;

            Point3d ptRef;
            if (!map.TryGet("ptRef", out ptRef))
                return false;
            Point3d ptRefVec;
            if (!map.TryGet("ptVecRef", out ptRefVec))
                return false;
            Point3d ptExtrudeVec;
            if (!map.TryGet("ptVecExtrude", out ptExtrudeVec))
                return false;
            PLine shape;
            if (!map.TryGet("shape", out shape))
                return false;

            tool = new CsgPLineTool(shape, ptExtrudeVec- ptRef);
            tool.PtReference = ptRef;
            tool.VecReference = ptRefVec - ptRef;
            // These keys are optional. Missing entries give an empty name and info, index 0 and
            // IsMale false.
            tool.Name = map.Get("Name", "");
            tool.Info = map.Get("Info", "");
            tool.ToolIndex = map.Get("ToolIndex", 0);
            tool.IsMale = map.Get("IsMale", false);
			return true;
        }
	}
}
