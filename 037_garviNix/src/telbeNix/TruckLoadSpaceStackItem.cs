/*
 * Describes one placed item in a truck load space stack: a name, a geometry reference in the form
 * modelId:handle, a local transform, volume, weight and an optional load package. FromObject and
 * ToObject convert between this class and dynamic key/value objects, the geomRef helpers resolve
 * the referenced entity in a project, and GetWorldTransform composes the local transform with
 * those of the enclosing levels.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using garviNix.Packaging;
using lordaLio.BraneFen;
using lordaLio.Geometry;
using MongoDB.Bson;
using Newtonsoft.Json;
namespace garviNix.telbeNix
{
	/// <summary>
	/// Represents an item in the load space stack, storing geometry reference, transformation data, and container association.
	/// used for individual package, or for containers filled with packages
	/// </summary>
	public class TruckLoadSpaceStackItem
	{
		/// <summary>
		/// Package name should be same as geomRef package name
		/// </summary>
		public string name { get; set; }

		/// <summary>
		/// Entity identifier + beamcode
		/// </summary>
		public string geomRef { get; set; }

		/// <summary>
		/// Identifier of the face
		/// faceId nullable string
		/// </summary>
		public string faceId { get; set; }


		/// <summary>
		/// Transformation relative to load space stack's origin
		/// </summary>
		public CoordSys coordSys { get; set; } = new CoordSys();

		public double volume { get; set; }
		public double weight { get; set; }

		/// <summary>
		/// Serialized through a custom JSON converter rather than the default member-by-member
		/// form.
		/// </summary>
		[JsonConverter(typeof(CustomTruckLpConverter))]
		public TruckLoadPackage loadPackage { get; set; }

		public Entity Entity { get; set; }

		public TruckLoadSpaceStackItem() { }

		public TruckLoadSpaceStackItem(string name, string modelId, Entity entity, CoordSys coordSys)
		{
			this.name = name;
			this.coordSys = coordSys;
			// For example, modelId "m1" and an entity handle "A3" give geomRef "m1:A3".
			this.geomRef = modelId + ":" + entity.Handle;
		}

		public static TruckLoadSpaceStackItem FromObject(dynamic data)
		{
			TruckLoadSpaceStackItem result = new TruckLoadSpaceStackItem();
			// The data object is cast to IDictionary<string, object>, so it must be
			// dictionary-backed, such as an ExpandoObject. Any missing key leaves that field at
			// its default.
			if (((IDictionary<string, object>)data).ContainsKey("name"))
				result.name = data["name"];
			if (((IDictionary<string, object>)data).ContainsKey("geomRef"))
				result.geomRef = data["geomRef"];
			if (((IDictionary<string, object>)data).ContainsKey("faceId"))
				result.faceId = data["faceId"];
			if (((IDictionary<string, object>)data).ContainsKey("volume"))
				result.volume = data["volume"];
			if (((IDictionary<string, object>)data).ContainsKey("weight"))
				result.weight = data["weight"];
			if (((IDictionary<string, object>)data).ContainsKey("coordSys"))
				TruckLoadingExtensions.FromObject(result.coordSys, data["coordSys"]);
			if (((IDictionary<string, object>)data).ContainsKey("loadPackage"))
				result.loadPackage = TruckLoadPackage.FromObject(data["loadPackage"]);
			return result;
		}

		/// <summary>
		/// Builds an ExpandoObject with keys that mirror those FromObject reads. CoordSys is
		/// converted to its own dynamic form.
		/// </summary>
		public dynamic ToObject()
		{
			dynamic result = new ExpandoObject();
			result.name = name;
			result.geomRef = geomRef;
			result.faceId = faceId;
			result.volume = volume;
			result.weight = weight;
			result.coordSys = coordSys.ToObject();
			result.loadPackge = null;
			return result;
		}

		/// <summary>
		/// Reads part 0 of geomRef as the model id and part 1 as the entity handle.
		/// </summary>
		public Handle GetModelId() => new Handle(this.geomRef.GetGeomRefPart(0));

		public string GetHandle() => this.geomRef.GetGeomRefPart(1);

		public Entity GetEntity(Project project)
		{
			string handle = GetHandle();
			// A null handle returns null. Otherwise every project entity is scanned, and the first
			// whose Handle.Id matches is returned, or null if none match.
			return handle == null ? null : project.GetEntities<Entity>().Where(e => e.Handle.Id == handle).FirstOrDefault();
		}
		public CoordSys GetWorldTransform(TruckLoadLayout truckLoadLayout, TruckLoadLayoutBody truckLoadLayoutBody, TruckLoadSpace truckLoadSpace, TruckLoadSpaceStackItem truckLoadPackage = null)
		{
			// The clone keeps this item's stored coordSys unchanged by the transforms below.
			CoordSys result = (CoordSys)this.coordSys.Clone();

			// Transforms are applied from innermost to outermost: package, space, layout body,
			// then layout. Any null level is skipped.
			if (truckLoadPackage != null)
				result.TransformBy(truckLoadPackage.coordSys);
			if (truckLoadSpace != null)
				result.TransformBy(truckLoadSpace.coordSys);
			if (truckLoadLayoutBody != null)
				result.TransformBy(truckLoadLayoutBody.coordSys);
			if (truckLoadLayout != null)
				result.TransformBy(truckLoadLayout.coordSys);
			return result;
		}
	}
}
