using System.Collections.Generic;
using System.Collections.ObjectModel;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	public class SipEdgeCollection : Collection<SipEdge>, IMapPersistable, ITransformable
	{
		public SipEdgeCollection()
			: base()
		{ }
		
		public SipEdgeCollection(IList<SipEdge> edges)
			: base(edges)
		{ }
		
		/// <summary>
		/// Any existing edges are dropped first, so a map without "SipEdge[]" leaves the collection
		/// empty.
		/// </summary>
		public void LoadFromMap(HsbMap map)
		{
			this.Clear();

			if (!map.ContainsKey("SipEdge[]"))
			{
				return;
			}
			
			foreach (HsbMap edgeMap in map.GetMap("SipEdge[]").GetEntries<HsbMap>("SipEdge"))
			{
				var edge = new SipEdge();
				edge.LoadFromMap(edgeMap);
				this.Add(edge);
			}
		}

		/// <summary>
		/// Each edge is stored under the same key "SipEdge", and LoadFromMap reads them back in
		/// that order.
		/// </summary>
		public HsbMap SaveToMap()
		{
			var map = new HsbMap("SipEdge[]");

			foreach (var edge in this)
			{
				map.Add("SipEdge", edge.SaveToMap());
			}
			
			return map;
		}

		void ITransformable.TransformBy(Vector3d vecTranslate)
		{
			foreach (var edge in this)
			{
				(edge as ITransformable).TransformBy(vecTranslate);
			}
		}

		void ITransformable.TransformBy(CoordSys csTrans)
		{
			foreach (var edge in this)
			{
				(edge as ITransformable).TransformBy(csTrans);
			}
		}
	}
}
