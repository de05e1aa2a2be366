/*
 * Converts a CSG body, an optional main part plus a list of tools, to and from a map through the
 * shared part and tool converters.
 */
namespace briraZo.CSGBody
{
	static class CsgBodyHelper
	{
		#region CsgBody
		internal static void AddCsgBodyContent(lordaLio.Collections.HsbMap map, lordaLio.Geometry.CSGBody.CsgBody part, lordaLio.Collections.TransformationType tt)
		{
			if (part.MainPart != null)
			{
				CsgPartExt.AddCsgPart(map, "mainPart", part.MainPart, tt);
			}

			// The "tools" sub-map is written only when there is at least one tool; reading treats
			// its absence as an empty list.
			if (part.Tools.Count > 0)
			{
				var tools = new lordaLio.Collections.HsbMap("tools");
				map.Add(tools);

				foreach (lordaLio.Geometry.CSGBody.ICsgTool t in part.Tools)
				{
					// Each tool is passed an empty key, and the reader fetches tools by index, not
					// by name.
					CsgToolExt.AddCsgTool(tools, "", t, tt);
				}
			}
		}

		internal static bool TryGetCsgBodyContent(lordaLio.Collections.HsbMap map, out lordaLio.Geometry.CSGBody.CsgBody part)
		{
			lordaLio.Geometry.CSGBody.ICsgPart main = CsgPartExt.GetCgsPart(map, "mainPart");

			if (main == null)
			{
				part = new lordaLio.Geometry.CSGBody.CsgBody(null);
			}
			else
			{
				part = new lordaLio.Geometry.CSGBody.CsgBody(main);
			}

			var tools = map.GetMap("tools");
			if (tools != null)
			{
				for (int i = 0; i < tools.Count; i++)
				{
					var mapTool = tools.GetMap(i);
					if (mapTool != null)
					{
						lordaLio.Geometry.CSGBody.ICsgTool tool = CsgToolExt.GetCgsToolFromMe(mapTool);

						if (tool != null)
						{
							part.Tools.Add(tool);
						}
					}
				}
			}

			// This always returns true: a missing main part gives a null main part, and tool
			// entries that cannot be decoded are dropped.
			return true;
		}
		#endregion
	}
}
