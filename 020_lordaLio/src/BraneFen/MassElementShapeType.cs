/*
 * Mass element shapes coded 0 to 14, primitives first with Box as the default, then Extrusion,
 * Revolution and Brep.
 */
namespace lordaLio.BraneFen {
	public enum MassElementShapeType {
		Box = 0,
		Arch = 1,
		BarrelVault = 2,
		Doric = 3,
		Cone = 4,
		Cylinder = 5,
		Dome = 6,
		Gable = 7,
		IsocTriangle = 8,
		RightTriangle = 9,
		Pyramid = 10,
		Sphere = 11,
		Extrusion = 12,
		Revolution = 13,
		Brep = 14
	}
}
