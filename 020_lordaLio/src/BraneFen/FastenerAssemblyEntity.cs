/*
 * Places a fastener assembly definition in space with its own coordinate system, article number,
 * description, holding distance and automatic-length flag. The definition is either passed in or
 * resolved lazily from the parent project by the handle read from "DefinitionRef". Once found, the
 * entity builds its components from it. The list component pairs the article matching
 * ArticleNumber with the definition's list component data. Head and tail are read-only views over
 * the definition's own collections. Serialisation writes the base tool data, the definition handle
 * and the coordinate system, and transforms move both the base and the coordinate system.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeNex;
using lordaLio.Collections;
using lordaLio.Geometry;
namespace lordaLio.BraneFen
{
	/// <summary>
	/// Replacement for AcDbFastenerAssemblyEntity
	/// </summary>
	public class FastenerAssemblyEntity : ToolEntity, ILocatable
	{
		/// <summary>
		/// Cached definition; null until it is given or resolved.
		/// </summary>
		private FastenerAssemblyDefinition fastenerAssemblyDefinition;
		private string definitionName;
		/// <summary>
		/// Starts as the world coordinate system until a constructor or map overrides it.
		/// </summary>
		private CoordSys coordSys = CoordSys.NewWorld();
		private Handle definitionHandle = Handle.NullHandle;

		/// <summary>
		/// With a definition supplied, components are built at once.
		/// </summary>
		internal FastenerAssemblyEntity(Handle handle, FastenerAssemblyDefinition fastenerAssemblyDefinition)
			: base(handle)
		{
			this.fastenerAssemblyDefinition = fastenerAssemblyDefinition;
			LoadComponents(); 
		}

		public FastenerAssemblyEntity(FastenerAssemblyDefinition fastenerAssemblyDefinition, Point3d ptOrg, Vector3d vecX, Vector3d vecY, Vector3d vecZ)
			: this(Handle.NullHandle, fastenerAssemblyDefinition)
		{
			coordSys.PtOrg = ptOrg;
			coordSys.VecX = vecX;
			coordSys.VecY = vecY;
			coordSys.VecZ = vecZ;
			Description = string.Empty;
			ArticleNumber = string.Empty;
			LengthSelectionIsAutomatic = true;
			HoldingDistance = 0.0;
		}
		
		public FastenerAssemblyEntity(FastenerAssemblyDefinition fastenerAssemblyDefinition, Point3d ptOrg, Vector3d vecX, Vector3d vecY, Vector3d vecZ, string definitionName)
			: this(fastenerAssemblyDefinition, ptOrg, vecX, vecY, vecZ)
		{
			DefinitionName = definitionName;
		}

		public FastenerAssemblyEntity(HsbMap collectionEntityMap, Project parentProject)
			: base(collectionEntityMap, parentProject)
		{ }

		/// <summary>
		/// The stored reference is mapped through parentProject.GetHandle before use.
		/// LengthSelectionIsAutomatic defaults to true. Components are rebuilt last, so the article
		/// lookup sees the ArticleNumber just read.
		/// </summary>
		private static void LoadFastenerAssemblyEntityFromMap(HsbMap fastenerAssemblyEntityMap, FastenerAssemblyEntity fastenerAssemblyEntity, Project parentProject)
		{
			if (fastenerAssemblyEntityMap.ContainsKey("DefinitionRef"))
			{
				fastenerAssemblyEntity.definitionHandle = parentProject.GetHandle(fastenerAssemblyEntityMap.GetHandle("DefinitionRef"));
			}
			fastenerAssemblyEntity.CoordSys = GarviNix.GetCoordSys(fastenerAssemblyEntityMap);
			fastenerAssemblyEntity.Description = fastenerAssemblyEntityMap.Get("Description", string.Empty);
			fastenerAssemblyEntity.ArticleNumber = fastenerAssemblyEntityMap.Get("ArticleNumber", string.Empty);
			fastenerAssemblyEntity.LengthSelectionIsAutomatic = fastenerAssemblyEntityMap.Get<bool>("LengthSelectionIsAutomatic", true);
			fastenerAssemblyEntity.DefinitionName = fastenerAssemblyEntityMap.Get("DefinitionName", string.Empty);
			fastenerAssemblyEntity.HoldingDistance = fastenerAssemblyEntityMap.Get("HoldingDistance", 0.0);
			fastenerAssemblyEntity.LoadComponents();
		}

		/// <summary>
		/// The tool-entity base data sits under the "ToolEnt" sub-map.
		/// </summary>
		protected override void FromMap(HsbMap map)
		{
			base.FromMap(map.GetMap("ToolEnt"));
			LoadFastenerAssemblyEntityFromMap(map, this, ParentProject);
		}

		/// <summary>
		/// Does nothing when no definition resolves. Otherwise it requires the definition's
		/// ListComponent to be set. The article is matched ignoring case, and no match leaves
		/// Article null. ReadOnlyCollection wraps rather than copies, so later changes to the
		/// definition's lists show through.
		/// </summary>
		private void LoadComponents()
		{
			if (Definition == null)
			{
				return;
			}
			var articleData = Definition.ListComponent.Articles.FirstOrDefault(a => a.Number.Equals(ArticleNumber, StringComparison.OrdinalIgnoreCase));
			ListComponent = new SimpleComponent { Article = articleData, ComponentData = Definition.ListComponent.ComponentData };
			HeadComponents = new System.Collections.ObjectModel.ReadOnlyCollection<SimpleComponent>(Definition.HeadComponents);
			TailComponents = new System.Collections.ObjectModel.ReadOnlyCollection<SimpleComponent>(Definition.TailComponents);
		}

		public SimpleComponent ListComponent { get; private set; }
		public IEnumerable<SimpleComponent> HeadComponents { get; private set; }
		public IEnumerable<SimpleComponent> TailComponents { get; private set; }

		/// <summary>
		/// A null stored name reads as empty.
		/// </summary>
		public string DefinitionName { get { return definitionName ?? string.Empty; } set { definitionName = value; } }
		protected Handle DefinitionHandle { get { return definitionHandle; } set { definitionHandle = value; } }
		public CoordSys CoordSys { get { return coordSys; } set { coordSys = value; } }

		/// <summary>
		/// Valid only when a definition can be resolved.
		/// </summary>
		public override bool IsValid()
		{
			return Definition != null;
		}

		public string Description { get; private set; }
		public string ArticleNumber { get; private set; }
		public double HoldingDistance { get; private set; }
		public bool LengthSelectionIsAutomatic { get; private set; }
		public virtual FastenerAssemblyDefinition Definition
		{
			get
			{
				return ResolveDefinition();
			}
		}

		/// <summary>
		/// Looks the definition up once by definitionHandle and caches it. With a null parent
		/// project it keeps returning the cached field, which may be null.
		/// </summary>
		protected virtual FastenerAssemblyDefinition ResolveDefinition()
		{
			if (fastenerAssemblyDefinition == null && !ParentProject.IsNull)
			{
				var definitionCollection = ParentProject.GetCollection<FastenerAssemblyDefinition>();
				fastenerAssemblyDefinition = definitionCollection[definitionHandle];
			}
			return fastenerAssemblyDefinition;
		}

		public override HsbMap ToMap()
		{
			var result = new HsbMap("FastenerAssemblyEnt", MapType.Object);
			result.UnitSystem = this.UnitSystem;
			result.Add("MAV", 1);
			result.Add(base.ToMap());
			// Definition must resolve here, because its handle is read unconditionally.
			result.Add("DefinitionRef", Definition.Handle.Id, true);
			result.Add("Description", Description);
			result.Add("ArticleNumber", ArticleNumber);
			result.Add("LengthSelectionIsAutomatic", LengthSelectionIsAutomatic);
			result.Add("HoldingDistance", HoldingDistance, lordaLio.Collections.UnitType.Length);
			result.Add("DefinitionName", DefinitionName);

			GarviNix.AddCoordSys(result, coordSys);
			return result;
		}

		public override object Clone()
		{
			// Passes the cached definition field and copies only the coordinate system and
			// definition name. Description, article number, holding distance and the automatic
			// flag get the constructor defaults: empty, empty, 0 and true.
			return new FastenerAssemblyEntity(fastenerAssemblyDefinition, coordSys.PtOrg, coordSys.VecX, coordSys.VecY, coordSys.VecZ, this.DefinitionName);
		}

		public override void TransformBy(CoordSys coordSys)
		{
			// Both transforms move the base entity and this entity's coordinate system together,
			// so the two stay aligned.
			base.TransformBy(coordSys);
			this.coordSys.TransformBy(coordSys);

		}

		public override void TransformBy(Vector3d vector)
		{
			base.TransformBy(vector);
			coordSys.TransformBy(vector);
		}
	}
}
