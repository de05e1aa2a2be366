using System;
using System.Collections.Generic;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Base for machining tools: holds the owning GenBeam, extra MapX data and tags.
	/// </summary>
	public abstract class Tool : ITransformable, ICloneable, IMapX, ITagable
	{
		private GenBeam genBeam;
		private MapXContainer MapXContainer = new MapXContainer();
		private TagContainer TagContainer = new TagContainer();

		public abstract object Clone();

		public GenBeam GenBeam
		{
			get { return genBeam; }
			internal set { this.genBeam = value; }
		}

		/// <summary>
		/// Lets subclasses set the beam directly without going through a ToolCollection.
		/// </summary>
		protected void SetGenBeam(GenBeam genBeam)
		{
			this.genBeam = genBeam;
		}

		/// <summary>
		/// Only the MapX data is moved here; subclasses with geometry override to move their own.
		/// </summary>
		public virtual void TransformBy(Vector3d vector)
		{
			this.MapXContainer.TransformBy(vector);
		}

		public virtual void TransformBy(CoordSys coordSys)
		{
			this.MapXContainer.TransformBy(coordSys);
		}

		internal void LoadBaseFromMap(HsbMap map)
		{
			this.MapXContainer.FromMapIncludingTags(map, this.TagContainer);
		}

		public virtual HsbMap ToMap()
		{
			var map = new HsbMap(MapType.Object);

			// The MapX entry is added only when there is one.
			var mapX = MapXContainer.AsMapIncludingTags(this.MapXContainer, this.TagContainer);
			if (mapX != null)
			{
				map.Add(mapX);
			}

			return map;
		}

		/// <summary>
		/// Subclass Clone methods call this to give the copy its own MapX data and tags. GenBeam is
		/// not copied, so the copy starts unattached.
		/// </summary>
		protected void CopyMembersTo(Tool copy)
		{
			copy.MapXContainer = (MapXContainer)this.MapXContainer.Clone();
			copy.TagContainer = (TagContainer)this.TagContainer.Clone();
		}
		
		public string[] SubMapXKeys()
		{
			return this.MapXContainer.SubMapXKeys();
		}

		public bool ContainsMapX(string key)
		{
			return this.MapXContainer.ContainsMapX(key);
		}

		public bool TryGetMapX(string key, out HsbMap mapX)
		{
			return this.MapXContainer.TryGetMapX(key, out mapX);
		}

		public HsbMap SubMapX(string key)
		{
			return this.MapXContainer.SubMapX(key);
		}

		public void SetSubMapX(string key, HsbMap subMap)
		{
			this.MapXContainer.SetSubMapX(key, subMap);
		}

		public bool RemoveSubMapX(string key)
		{
			return this.MapXContainer.RemoveSubMapX(key);
		}
		
		public void AddTag(string tag)
		{
			this.TagContainer.AddTag(tag);
		}

		public void DeleteTag(string tag)
		{
			this.TagContainer.DeleteTag(tag);
		}

		public void ClearTags()
		{
			this.TagContainer.ClearTags();
		}

		public bool HasTag(string tag)
		{
			return this.TagContainer.HasTag(tag);
		}

		public IEnumerable<string> Tags()
		{
			return this.TagContainer.Tags();
		}
	}
}
