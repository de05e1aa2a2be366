/*
 * A nail tool running between a start and an end point, with a tool index and a description. It
 * keeps a unit direction vector derived from the two points. Both point-taking constructors, map
 * loading and both transforms recompute that direction after changing the points. Maps are read in
 * two layouts: "Location" plus "Direction", or explicit start and end points, tool index,
 * description and an optional male-beam handle copied into the "BeamInfo" extended-data map. ToMap
 * writes only the explicit layout.
 */
using System;
using lordaLio.Geometry;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
	[CustomTool("FrameNailTool", true)]
	public class FrameNail : CustomTool
	{
		private const string ToolIndexKey = "ToolIndex";
		private const string StartPointKey = "StartPoint";
		private const string EndPointKey = "EndPoint";
		private const string NailDescriptionKey = "NailDescription";
		private Point3d startPoint;
		private Point3d endPoint;
		private Vector3d direction;
		private const string MaleBeamHandleKey = "MaleBeamHandle";
		/// <summary>
		/// Name of the extended-data sub-map that holds beam references; the male beam handle is
		/// stored in it under MaleBeamKey.
		/// </summary>
		public const string MapXKey = "BeamInfo";
		public const string MaleBeamKey = "MaleBeam";

		public FrameNail(Point3d startPoint, Point3d endPoint, int toolIndex)
			: this(startPoint, endPoint, toolIndex, String.Empty)
		{ }

		public FrameNail(Point3d startPoint, Point3d endPoint, int toolIndex, string nailDescription)
		{
			this.startPoint = startPoint;
			this.endPoint = endPoint;
			CalculateDirection();
			ToolIndex = toolIndex;
			NailDescription = nailDescription;
		}

		/// <summary>
		/// The direction is end minus start, normalised: start (0,0,0) and end (0,0,5) give
		/// (0,0,1).
		/// </summary>
		private void CalculateDirection()
		{
			direction = (Vector3d)(endPoint - (Vector3d)startPoint);
			direction.Normalize();
		}

		public FrameNail()
		{ }

		public Point3d StartPoint
		{
			get
			{
				return startPoint;
			}
		}
		public Point3d EndPoint
		{
			get
			{
				return endPoint;
			}
		}
		public Vector3d Direction
		{
			get
			{
				return direction;
			}
		}
		public int ToolIndex { get; private set; }
		public string NailDescription { get; set; }

		public override void LoadFromMap(HsbMap toolMap)
		{
			LoadBaseFromMap(toolMap);
			// In this layout the end point is start plus the stored direction as is: Location
			// (1,2,3) with Direction (0,0,2) gives end (1,2,5). ToolIndex and NailDescription keep
			// their current values.
			if (toolMap.ContainsKey("Location"))
			{
				startPoint = toolMap.GetPoint3d("Location");
				var dir = toolMap.GetVector3d("Direction");
				endPoint = startPoint + dir*1.0;
			}
			else
            {
				startPoint = toolMap.GetPoint3d(StartPointKey);
				endPoint = toolMap.GetPoint3d(EndPointKey);
				ToolIndex = toolMap.GetInt(ToolIndexKey);
				NailDescription = toolMap.Get(NailDescriptionKey, "");
				if (toolMap.ContainsKey(MaleBeamHandleKey))
                {
					string maleBeamhandle = toolMap.GetHandle(MaleBeamHandleKey);
					// A blank handle is ignored. An existing BeamInfo map is reused, so its other
					// entries survive.
					if (!string.IsNullOrWhiteSpace(maleBeamhandle))
                    {
						HsbMap beamInfo;
						if (!TryGetMapX(MapXKey, out beamInfo))
                        {
							beamInfo = new HsbMap();
							SetSubMapX(MapXKey, beamInfo);
                        }
						beamInfo.SetAddHandle(MaleBeamKey, maleBeamhandle);
                    }
                }
            }

			CalculateDirection();
		}

		public override void TransformBy(CoordSys coordSys)
		{
			startPoint = coordSys.TransformPoint(startPoint);
			endPoint = coordSys.TransformPoint(endPoint);
			CalculateDirection();
		}

		public override void TransformBy(Vector3d vector)
		{
			startPoint.TransformBy(vector);
			endPoint.TransformBy(vector);
			CalculateDirection();
		}

		public override HsbMap ToMap()
		{
			var result = base.ToMap();
			result.Add(StartPointKey, StartPoint, TransformationType.Transformable);
			result.Add(EndPointKey, EndPoint, TransformationType.Transformable);
			result.Add(ToolIndexKey, ToolIndex);
			result.Add(NailDescriptionKey, NailDescription);
			return result;
		}

		public override object Clone()
		{
			// Base-class members are copied after construction from the nail's own values.
			var result = new FrameNail(startPoint, endPoint, ToolIndex, NailDescription);
			this.CopyMembersTo(result);
			return result;
		}


	}
}
