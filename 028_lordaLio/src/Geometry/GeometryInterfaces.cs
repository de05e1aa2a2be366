using System;
using System.Collections.Generic;

namespace lordaLio.Geometry
{
	public interface ITransformable
	{
		void TransformBy(CoordSys csTrans);
		void TransformBy(Vector3d vecTranslate);
	}

	public interface ITransformable2d
	{
		void TransformBy(CoordSys2d csTrans);
		void TransformBy(Vector2d vecTranslate);
	}

	/// <summary>
	/// A solid that can give itself as a mesh body.
	/// </summary>
	public interface IBody : ITransformable, ICloneable
	{
		SimpleBody GetSimpleBody();
		bool IsInvalid();
	}

	/// <summary>
	/// A body made and combined by an IABodyProvider (see ABodyCurrentProvider).
	/// </summary>
	public interface IABody
	{
	}

	public enum BodyBooleanOperation
	{
		Union,
		Subtract,
		Intersect
	}

	/// <summary>
	/// The sides of a Quader; GetFreeSides iterates them in this order.
	/// </summary>
	public enum QuaderSide
	{
		None,
		PositiveX,
		NegativeX,
		PositiveY,
		NegativeY,
		PositiveZ,
		NegativeZ,
		All
	}

#pragma warning disable 618
	public class LineSegmentCollection : List<LineSegment>
	{
		public LineSegmentCollection(int capacity) : base(capacity)
		{
		}

		public LineSegmentCollection(IEnumerable<LineSegment> segments) : base(segments)
		{
		}

		public void TransformBy(CoordSys csTrans)
		{
			foreach (LineSegment seg in this)
				seg.TransformBy(csTrans);
		}
	}
#pragma warning restore 618
}

namespace lordaLio.Geometry.SimpleBodyBoolean
{
	/// <summary>
	/// Data an ISBBProvider keeps for one SimpleBody.
	/// </summary>
	public interface ISBBCacheData
	{
	}
}

namespace dralaLor.Geometry
{
	public enum EulerAngleConvention
	{
		XYZ, XZY, YXZ, YZX, ZXY, ZYX, XYX, XZX, YXY, YZY, ZYZ, ZXZ
	}
}

namespace lordaLio.Geometry.Extensions
{
	/// <summary>
	/// Mutable two- and three-item holders, unlike System.Tuple whose items are read-only.
	/// </summary>
	internal class MyTuple<T1, T2>
	{
		public T1 Item1 { get; set; }
		public T2 Item2 { get; set; }
		public MyTuple(T1 item1, T2 item2)
		{
			Item1 = item1;
			Item2 = item2;
		}
	}

	internal class MyTuple<T1, T2, T3>
	{
		public T1 Item1 { get; set; }
		public T2 Item2 { get; set; }
		public T3 Item3 { get; set; }
		public MyTuple(T1 item1, T2 item2, T3 item3)
		{
			Item1 = item1;
			Item2 = item2;
			Item3 = item3;
		}
	}

	internal static class MyTuple
	{
		public static MyTuple<T1, T2, T3> Create<T1, T2, T3>(T1 item1, T2 item2, T3 item3)
		{
			return new MyTuple<T1, T2, T3>(item1, item2, item3);
		}
	}
}
