using System;
using System.Collections.Generic;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen {
	/// <summary>
	///  Root class of the tools. Maps to the virtual class ElementTool in the framework model.
	/// </summary>
	/// <remarks>
	/// For hierarchy and class map, see <see cref="Element"/>.	
	/// </remarks>
	/// <example>
	/// This sample code demonstrates the creation of <c>ElementTool</c> instances.
	/// <para>Instead of the type of the actual <strong>subclass</strong> as generic parameter when
	/// calling the generic <see cref="ElementToolCollection.GetTools``1"/> method, you may also
	/// use this base class <c>ElementTool</c>.</para>
	/// <code language="cs">
	/// <![CDATA[
	/// ElementRoof roof = new ElementRoof();
	/// ElementDrill drill1 = new ElementDrill(...);
	/// roof.Tools.Add(drill1);
	/// IEnumerable<ElementDrill> addedDrills = roof.Tools.GetTools<ElementDrill>();
	/// ]]>
	/// </code>
	/// </example>
	public abstract class ElementTool : ITransformable, ICloneable, IMapX, ITagable {

		/// <summary>
		/// Read from a map, this entity is only a proxy holding a handle. The ToolEntity getter
		/// swaps it for the real entity once the target has an owner.
		/// </summary>
		private ToolEntity toolEntity;
		private Entity targetEntity;
		private MapXContainer mapxContainer;
		private TagContainer tagContainer;

		public abstract object Clone();
		
		protected ElementTool()
		{
		}

		/// <summary>
		/// Loads the essential values for an generic element tool, needs to be called from inheritors
		/// </summary>
		protected ElementTool(HsbMap toolMap, Entity targetEntity)
		{
			// The tool entity is optional in the map; without it ToolEntity stays null and ToMap
			// writes an empty TOOLENT key.
			if (toolMap.ContainsKey("ToolEnt")) {
				Handle handle = new Handle(toolMap.GetHandle("ToolEnt"));
				toolEntity = new ToolEntity(handle);
				toolEntity.IsProxy = true;
			}
			// The target entity is set before MapX is loaded, so the MapX data is tied to the
			// right owner.
			TargetEntity = targetEntity;
			SetMapXData(toolMap.GetMap("MapX[]"));
		}

		private MapXContainer MapXContainer {
			get {
				// Created on first use, so tools without MapX data keep no container. The
				// read-only IMapX methods check the field and do not create it.
				return mapxContainer ?? (mapxContainer = new MapXContainer());
			}
		}

		/// <summary>
		/// Target Entity that this tool belongs to.
		/// </summary>
		[Obsolete("Now a more generic property called TargetEntity exists")]
		public Element Element {
			get { return targetEntity as Element; }
		}

		/// <summary>
		/// Target Entity that this tool belongs to.
		/// </summary>
		public Entity TargetEntity {
			get { return targetEntity; }
			internal set { targetEntity = value; }
		}

		/// <summary>
		/// Zone Index for this element tool.
		/// </summary>
		public Int32 ZoneIndex { get; set; }

		/// <summary>
		/// Creates a new instance of <c>ElementTool</c> based on a tool entity.
		/// </summary>
		/// <param name="toolEntity">Basic entity of the tool.</param>

		public ElementTool(ToolEntity toolEntity)
		{
			this.toolEntity = toolEntity;
		}

		/// <summary>
		/// The tool entity this element tool is based on.
		/// </summary>
		public ToolEntity ToolEntity {
			get {
				// The entity is resolved only through the target's owner. If that fails, the proxy
				// is kept and resolving is tried again on the next read.
				if (null != toolEntity && toolEntity.IsProxy && null != targetEntity && null != targetEntity.Owner) {
					HandledObject resolvedEntity = targetEntity.Owner.ResolveEntity(toolEntity.Handle);
					if (null != resolvedEntity) {
						toolEntity = resolvedEntity as ToolEntity;
					}
				}
				return toolEntity;
			}
			internal set { toolEntity = value; }
		}

		/// <summary>
		/// <para>Virtual method to access a <c>Map</c> object with the essential parameters
		/// of the tool. This Map may be overridden and further parameters may be combined
		/// with the generic parameters in other inheriting classes. Thus, inheriting tools will
		/// always save their type specific parameters. This includes element tool.</para>
		/// <para>The key of this <c>Map</c> is set to <c>ElementTool</c> in this method but must be
		/// overridden by inheriting classes.</para>
		/// </summary>
		/// <returns>Returns this object as a <c>Map</c>.</returns>

		public virtual HsbMap ToMap()
		{
			HsbMap toolMap = new HsbMap(MapType.List);
			toolMap.Add("ZONEINDEX", ZoneIndex);
			string key = string.Empty;
			if (ToolEntity != null)
				key = ToolEntity.Handle.Id;
			// Tags taken out of MapX are merged back here. Reading TagContainer creates the MapX
			// container and strips tags from it if that has not happened yet.
			HsbMap subMap = MapXContainer.AsMapIncludingTags(mapxContainer, TagContainer);
			if (null != subMap) {
				toolMap.Add(subMap);
			}
			toolMap.Add("TOOLENT", key, true);
			// Subclasses must override this key; the factory chooses the tool type from it.
			toolMap.Key = "ELEMENTTOOL";
			return toolMap;
		}

		public virtual void TransformBy(Vector3d vecTranslate) {
			mapxContainer?.TransformBy(vecTranslate);
		}

		public virtual void TransformBy(CoordSys csTrans) {
			mapxContainer?.TransformBy(csTrans);
		}

		protected void CopyMembersTo(ElementTool copy)
		{
			if (null == copy)
			{
				return;
			}
			copy.ZoneIndex = ZoneIndex;
			// The copy gets its own clones of the containers; a null container stays null. The
			// target and tool entity are not copied.
			copy.mapxContainer = (MapXContainer)mapxContainer?.Clone();
			copy.tagContainer = (TagContainer)tagContainer?.Clone();
		}

		#region IMapX Interface implementation
		internal void SetMapXData(HsbMap map)
		{
			MapXContainer.FromMap(map);
		}

		public string[] SubMapXKeys()
		{
			if (null != mapxContainer) {
				return MapXContainer.SubMapXKeys();
			}
			return new string[] { };
		}

		public bool ContainsMapX(string key)
		{
			if (null != mapxContainer) {
				return MapXContainer.ContainsMapX(key);
			}
			return false;
		}

		public HsbMap SubMapX(string key)
		{
			return MapXContainer.SubMapX(key);
		}

		public void SetSubMapX(string key, HsbMap subMap)
		{
			MapXContainer.SetSubMapX(key, subMap);
		}

		public bool RemoveSubMapX(string key)
		{
			return MapXContainer.RemoveSubMapX(key);
		}
		#endregion // IMapX Interface

		#region Tag access

		/// <summary>
		/// Gives access to the tags contained in the
		/// <see cref="IMapX.SubMapX"/> of this object (tags are
		/// submap entries with empty string as values). When accessed for the first time, the
		/// collection is initialised and all tag entries are removed from MapX.
		/// </summary>
		private TagContainer TagContainer {
			get {
				// Created on first use, which moves all tag entries out of MapX into this
				// container.
				return tagContainer ?? (tagContainer = MapXContainer.GetAndRemoveTagsFromMapX(this));
			}
		}

		public void AddTag(string tag)
		{
			TagContainer.AddTag(tag);
		}

		public void DeleteTag(string tag)
		{
			TagContainer.DeleteTag(tag);
		}

		public void ClearTags()
		{
			TagContainer.ClearTags();
		}

		public bool HasTag(string tag)
		{
			return TagContainer.HasTag(tag);
		}

		public IEnumerable<string> Tags()
		{
			return TagContainer.Tags();
		}
		#endregion
	}
}
