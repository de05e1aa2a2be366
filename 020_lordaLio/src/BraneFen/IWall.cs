/*
 * Contract for a wall's geometry and style. Width, height, justification, coordinate system, end
 * points and the roof and floor lines are settable properties, while BaseLine is a method
 * returning a PLine.
 */
using lordaLio.Geometry;

namespace lordaLio.BraneFen {
	public interface IWall {
		double InstanceWidth { get; set; }

		double BaseHeight { get; set; }

		string Description { get; set; }

		WallJustificationType WallJustification { get; set; }

		CoordSys WallCoordSys { get; set; }

		Point3d StartPoint { get; set; }

		Point3d EndPoint { get; set; }

		PLine BaseLine();

		string StyleName { get; set; }

		PLine RoofLine { get; set; }

		PLine FloorLine { get; set; }
	}
}
