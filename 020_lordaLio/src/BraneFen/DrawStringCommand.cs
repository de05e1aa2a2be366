using System;

using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Represents a display command used by a Entity object to draw a string.
	/// </summary>
	public class DrawStringCommand : DisplayCommand
	{
		private Vector3d vecX;
		private Vector3d vecY;
		private Point3d centrePoint;

		/// <summary>
		/// Missing text defaults to empty, missing sizes to zero, and a missing orientation to enum
		/// value zero.
		/// </summary>
		internal DrawStringCommand(HsbMap map, Entity ent): base(map, ent)
		{
			Text = map.Get<string>("Text", string.Empty);
			SizeX = map.Get<double>("dSizeX", 0);
			SizeY = map.Get<double>("dSizeY", 0);
			VecX = map.GetVector3d("vecX");
			VecY = map.GetVector3d("vecY");
			Centre = map.GetPoint3d("ptCenter");
			TextOrientation = (TextOrientationMode)map.Get<int>("TextOrientation", 0);
		}

		/// <summary>
		/// Gets or sets the String to draw.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Gets and sets the X vector of the drawing command.
		/// </summary>
		public Vector3d VecX
		{
			get { return vecX; }
			set { vecX = value; }
		}

		/// <summary>
		/// Gets and sets the Y vector of the drawing command.
		/// </summary>
		public Vector3d VecY
		{
			get { return vecY; }
			set { vecY = value; }
		}

		/// <summary>
		/// Gets or sets the X Size of the display command.
		/// </summary>
		[UnitType(UnitType.NoUnit)]
		public double SizeX { get; set; }

		/// <summary>
		/// Gets or sets the Y size of the display command.
		/// </summary>
		[UnitType(UnitType.NoUnit)]
		public double SizeY { get; set; }

		/// <summary>
		/// Gets and sets the centre point of the display command.
		/// </summary>
		public Point3d Centre
		{
			get { return centrePoint; }
			set { centrePoint = value; }
		}

		/// <summary>
		/// Gets or sets the display orientation of the string. Either parallel to a side of the coordinate system or world.
		/// </summary>
		public TextOrientationMode TextOrientation { get; set; }

		/// <summary>
		/// Returns ToMap data for the instance.
		/// </summary>
		/// <returns>A map containing data for the command.</returns>
		public override HsbMap ToMap()
		{
			// The centre is written as an affine point and the axes with independent scale,
			// matching the reading in the constructor.
			HsbMap map = base.ToMap();
			map.Add("ptCenter", centrePoint , TransformationType.Transformable);
			map.Add("vecX", vecX, ScaleType.FixedSize);
			map.Add("vecY", vecY, ScaleType.FixedSize);
			// A null Text is written as empty, so a clone always has a non-null string.
			map.Add("Text", Text ?? string.Empty);
			map.Add("dSizeX", SizeX, UnitType.NoUnit);
			map.Add("dSizeY", SizeY, UnitType.NoUnit);
			map.Add("TextOrientation", (int)TextOrientation);
			map.Key = "DrawString";

			return map;
		}

		/// <summary>
		/// Transforms the drawing command by a given coordinate system
		/// </summary>
		public override void TransformBy(CoordSys csTrans)
		{
			centrePoint.TransformBy(csTrans);
			vecX.TransformBy(csTrans);
			vecY.TransformBy(csTrans);
		}

		/// <summary>
		/// Transforms the drawing command by a given vector
		/// </summary>
		public override void TransformBy(Vector3d vecTranslate)
		{
			centrePoint.TransformBy(vecTranslate);
			vecX.TransformBy(vecTranslate);
			vecY.TransformBy(vecTranslate);
		}
		
		/// <summary>
		/// Makes a clone of the current DrawStringCommand
		/// </summary>
		/// <returns>A clone of teh current DrawStringCommand</returns>
		public override object Clone()
		{
			return new DrawStringCommand(this.ToMap(), null);
		}
	}
}
