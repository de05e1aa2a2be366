/*
 * Converts a boolean tool to and from a map, storing an optional second operand under
 * "secondOperand" and the operation as its integer enum value.
 */
namespace briraZo.CSGBody
{
	static class CsgBooleanToolHelper
	{
		#region CsgBooleanTool
		internal static void AddCsgBooleanToolContent(lordaLio.Collections.HsbMap map, lordaLio.Geometry.CSGBody.CsgBooleanTool tool, lordaLio.Collections.TransformationType tt)
		{

			if (tool.SecondOperand != null)
			{
				CsgPartExt.AddCsgPart(map, "secondOperand", tool.SecondOperand, tt);
			}

			map.Add("operation", (int)tool.Operation);
		}

		internal static bool TryGetCsgBooleanToolContent(lordaLio.Collections.HsbMap map, out lordaLio.Geometry.CSGBody.CsgBooleanTool tool)
		{
			lordaLio.Geometry.CSGBody.ICsgPart secondOp = CsgPartExt.GetCgsPart(map, "secondOperand");

			tool = new lordaLio.Geometry.CSGBody.CsgBooleanTool(secondOp);

			// A missing "operation" key casts 0 to the enum, and reading always succeeds, even
			// with a null second operand.
			tool.Operation = (lordaLio.Geometry.BodyBooleanOperation)map.Get<int>("operation",0);
			return true;
		}
		#endregion
	}
}
