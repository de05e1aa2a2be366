/*
 * Holds a mass group entity, meaning a coordinate system, three lengths, a volume, a position
 * number and an ordered list of child nodes, and converts it to and from an HsbMap. On load, each
 * node stores its entity only as a proxy built from a handle, paired with an operation parsed from
 * a string. MassGroupNode swaps that proxy for the real entity the first time its Entity is read,
 * and marks resolved mass groups as children. After the entity load, nodes that still cannot be
 * resolved are removed with a warning. Transforms move both the base entity and its own CoordSys.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NLog;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen {
	public class MassGroup : Entity, ILocatable {
		public CoordSys CoordSys { get; set; } = new CoordSys();
		/// <summary>
		/// Stays -1 unless the loaded map has a "PosNum" key.
		/// </summary>
		public int PosNum { get; private set; } = -1;

		double dimX;
		double dimY;
		double dimZ;
		[UnitType(UnitType.Length)]
		public double DimX {
			get { return dimX; }
		}
		[UnitType(UnitType.Length)]
		public double DimY {
			get { return dimY; }
		}
		[UnitType(UnitType.Length)]
		public double DimZ {
			get { return dimZ; }
		}
		[UnitType(UnitType.Volume)]
		public double Volume { get; private set; }

		/// <summary>
		/// Set to true by MassGroupNode when this group is resolved as another group's node.
		/// </summary>
		public bool IsChild { get; internal set; }

		MassGroupNodeCollection nodes = new MassGroupNodeCollection();
		public MassGroupNodeCollection Nodes {
			get { return nodes; }
		}

		private MassGroup() { }

		public MassGroup(HsbMap map, Project parentProject)
			: base(map, parentProject) {
		}

		private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

		/// <summary>
		/// The base part is read from the nested "Entity" map, while the group's own keys come from
		/// the outer map.
		/// </summary>
		protected override void FromMap(HsbMap map) {
			base.FromMap(map.GetMap("Entity"));

			LoadMassGroupFromMap(map, this, ParentProject);
		}

		/// <summary>
		/// A missing key leaves the current field value as it is, but the node list is cleared
		/// every time, so reloading does not duplicate nodes.
		/// </summary>
		static void LoadMassGroupFromMap(HsbMap map, MassGroup massGroup, Project project) {
			if(map.ContainsKey("dX")) {
				massGroup.dimX = map.GetDouble("dX");
			}

			if(map.ContainsKey("dY")) {
				massGroup.dimY = map.GetDouble("dY");
			}

			if(map.ContainsKey("dZ")) {
				massGroup.dimZ = map.GetDouble("dZ");
			}

			if(map.ContainsKey("Volume")) {
				massGroup.Volume = map.GetDouble("Volume");
			}

			if(map.ContainsKey("PosNum")) {
				massGroup.PosNum = map.GetInt("PosNum");
			}

			CoordSys coordSys;
			if(GarviNix.TryGetCoordSys(map, out coordSys)) {
				massGroup.CoordSys = coordSys;
			}

			massGroup.nodes.Clear();
			if(map.ContainsKey("Node[]")) {
				foreach(var childMap in map.GetMap("Node[]").GetEntries<HsbMap>("Node")) {
					var operationString = childMap.GetString("Operation");
					// Any operation string not matched below leaves the node as None.
					var operation = MassGroupOperation.None;
					if(operationString.Equals("_kAOPAdditive")) {
						operation = MassGroupOperation.Additive;
					} else if(operationString.Equals("_kAOPSubtractive")) {
						operation = MassGroupOperation.Subtractive;
					} else if(operationString.Equals("_kAOPIntersect")) {
						operation = MassGroupOperation.Intersect;
					} else if(operationString.Equals("_kAOPCombine")) {
						operation = MassGroupOperation.Combine;
					}

					// Only a proxy is stored here, because the referenced entity may not be loaded
					// yet.
					var massGroupNodeEntity = new EntityProxy(new Handle(childMap.GetHandle("Entity")), project);

					massGroup.nodes.Add(new MassGroupNode(massGroupNodeEntity, operation));
				}
			}
		}

		public override HsbMap ToMap() {
			var map = new HsbMap("MassGroup", MapType.Object);
			map.UnitSystem = UnitSystem;
			map.Add(base.ToMap());
			map.Add("MAV", 1);
			map.Add("MIV", 1);
			GarviNix.AddCoordSys(map, CoordSys);
			map.Add("PosNum", PosNum);
			map.Add("Volume", Volume, UnitType.Volume);
			map.Add("dX", DimX, UnitType.Length);
			map.Add("dY", DimY, UnitType.Length);
			map.Add("dZ", DimZ, UnitType.Length);
			var nodeEntitiesMap = new HsbMap("Node[]");
			foreach(var node in nodes) {
				// Reading Entity triggers resolution, so nodes whose handle does not resolve are
				// left out of the output.
				if(node.Entity != null) {
					var childMap = new HsbMap("Node");
					childMap.Add("Entity", node.Entity.Handle.Id);
					// A None operation writes no "Operation" key, and reading it back gives None
					// again.
					if(node.Operation == MassGroupOperation.Additive) {
						childMap.Add("Operation", "_kAOPAdditive");
					} else if(node.Operation == MassGroupOperation.Subtractive) {
						childMap.Add("Operation", "_kAOPSubtractive");
					} else if(node.Operation == MassGroupOperation.Intersect) {
						childMap.Add("Operation", "_kAOPIntersect");
					} else if(node.Operation == MassGroupOperation.Combine) {
						childMap.Add("Operation", "_kAOPCombine");
					}
					nodeEntitiesMap.Add(childMap);
				}
			}
			map.Add(nodeEntitiesMap);
			return map;
		}

		[PostEntityLoad]
		void PostLoadActions() {
			// Iterates over a copy so that removing from nodes does not break the enumeration.
			foreach(var node in nodes.ToList()) {
				if(node.Entity == null) {
					nodes.Remove(node);
					logger.Warn($"Child node of mass group (handle={Handle.HandlePath}) has been removed because it could not be resolved.");
				}
			}
		}

		public override void TransformBy(CoordSys coordSys) {
			base.TransformBy(coordSys);
			CoordSys.TransformBy(coordSys);
		}

		public override void TransformBy(Vector3d vector) {
			base.TransformBy(vector);
			CoordSys.TransformBy(vector);
		}

		public override object Clone() {
			MassGroup clone = new MassGroup();
			CopyMembersTo(clone);
			// The CoordSys is cloned so that transforming the clone does not move the original.
			clone.CoordSys = CoordSys.Clone() as CoordSys;
			return clone;
		}
	}

	public class MassGroupNode {
		Entity massGroupEntity;
		public Entity Entity {
			get {
				ResolveState();
				return massGroupEntity;
			}
		}

		public MassGroupOperation Operation { get; private set; }

		internal MassGroupNode(Entity massGroup, MassGroupOperation operation) {
			massGroupEntity = massGroup;
			Operation = operation;
		}

		/// <summary>
		/// Runs on each read of Entity but resolves only once: after that the field holds either
		/// the real entity or null, and neither passes the proxy check.
		/// </summary>
		void ResolveState() {
			if(massGroupEntity != null && massGroupEntity.IsProxy) {
				massGroupEntity = massGroupEntity.Owner.ResolveEntity(massGroupEntity.Handle);
				if(massGroupEntity != null && massGroupEntity is MassGroup) {
					(massGroupEntity as MassGroup).IsChild = true;
				}
			}
		}
	}

	public class MassGroupNodeCollection : Collection<MassGroupNode> {
		public MassGroupNodeCollection() { }
	}
}
