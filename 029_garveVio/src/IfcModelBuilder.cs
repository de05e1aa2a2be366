/*
 * Builds IFC4 solid blocks in a model store that the builder owns. MakeBlock creates each block
 * inside its own transaction and takes its placement from MakeAxis2Placement3D, which turns a
 * CoordSys into an IFC placement. The placement entities are created within that same open
 * transaction.
 */
using Xbim.Ifc;
using Xbim.Ifc4.Interfaces;
using Xbim.Ifc4.GeometricModelResource;
using Xbim.Ifc4.ProfileResource;
using Xbim.Ifc4.GeometricConstraintResource;
using Xbim.Ifc4.GeometryResource;
using Xbim.Ifc4.RepresentationResource;
using Xbim.Ifc4.MaterialResource;
using Xbim.Common.Step21;
using lordaLio.Geometry;
using Xbim.IO;

namespace garveVio
{
	public class IfcModelBuilder
	{
    	private IfcStore _ifcStore;
		private Xbim.Ifc4.Interfaces.Create _ifcCreator;

		public IfcModelBuilder()
		{
			//Create model
			_ifcStore = IfcStore.Create(XbimSchemaVersion.Ifc4x1, XbimStoreType.EsentDatabase);
			_ifcCreator = new Xbim.Ifc4.Interfaces.Create(_ifcStore);
		}

		public IIfcBlock MakeBlock(double x, double y, double z, CoordSys coordSys)
        {
			using (var txn = _ifcStore.BeginTransaction("Add Block"))
			{
				IIfcBlock block = _ifcCreator.Block();
				block.Position	= MakeAxis2Placement3D(coordSys);
				block.XLength	= x;
				block.YLength	= y;
				block.ZLength	= z;

				// The commit happens before returning, so the block remains in the store after the
				// transaction is disposed.
				txn.Commit();				
				return block;
			}
		}

		public IIfcAxis2Placement3D MakeAxis2Placement3D(CoordSys coordSys)
        {
			IIfcAxis2Placement3D	axis2Placement3D	= _ifcCreator.Axis2Placement3D();
			
			// This is cast to the concrete IFC4 type so SetXYZ can fill all three components.
			IfcDirection			axis3D				= (IfcDirection)_ifcCreator.Direction();
			axis3D.SetXYZ(coordSys.VecZ.X, coordSys.VecZ.Y, coordSys.VecZ.Z);
			axis2Placement3D.Axis=axis3D;

			IfcDirection			refDirection3D		= (IfcDirection)_ifcCreator.Direction();
			refDirection3D.SetXYZ(coordSys.VecX.X, coordSys.VecX.Y, coordSys.VecX.Z);
			axis2Placement3D.RefDirection = refDirection3D;

			IfcCartesianPoint		direction3D			= (IfcCartesianPoint)_ifcCreator.CartesianPoint();
			direction3D.SetXYZ(coordSys.PtOrg.X, coordSys.PtOrg.Y, coordSys.PtOrg.Z);
			axis2Placement3D.Location = direction3D;

			return	axis2Placement3D;
		}
	}

}
