/*
 * Abstract base for tools that belong to a GenBeam and are analysed against the beam's quader and
 * a set of its sides. A tool round-trips through HsbMap: the map constructor reads ring index,
 * priority, production state, extra map-x data and tags from an "ANALYSEDTOOL" sub map, and
 * ConvertToMap writes these back. The beam quader is built lazily from GenBeam and dropped on
 * every transform, so the next read rebuilds it. Map-x and tag calls pass straight to two private
 * containers, which CopyMembersTo clones into copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lordaLio.Collections;
using lordaLio.Geometry;
using NLog;

namespace lordaLio.BraneFen
{
	public abstract class AnalysedTool : ITransformable, ICloneable, IMapX, ITagable
	{
		/// <summary>
		/// Defaults to 1.0; the map constructor replaces it from the stored major and minor
		/// entries.
		/// </summary>
		public ModelVersion Version { get; protected set; } = new ModelVersion(1, 0);

		/// <summary>
		/// Holds the ProductionState information
		/// </summary>
		public ProductionState ProductionState { get; set; } = ProductionState.NotSet;

		/// <summary>
		/// Holds extra map-x data; it is transformed with the tool and cloned per copy.
		/// </summary>
		private MapXContainer MapXContainer = new MapXContainer();
		/// <summary>
		/// Tags are written and read together with the map-x data as one sub map.
		/// </summary>
		private TagContainer TagContainer = new TagContainer();

		protected AnalysedTool()
		{
		}

		protected AnalysedTool(GenBeam gb)
		{
			genBeam = gb;
		}

		protected AnalysedTool(HsbMap toolMap)
		{
			// Backwards compatibility
			var map = toolMap.GetMap("ANALYSEDTOOL");
			if (map != null)
			{
				bool bHasKey;
				// An entry is read only when the call returns true and also reports the key
				// through bHasKey; a missing entry leaves the property at its default.
				if (map.ContainsKey<int>("nEnvelopeRingIndex", out bHasKey) & bHasKey)
				{
					nEnvelopeRingIndex = map.GetInt("nEnvelopeRingIndex");
				}

				if (map.ContainsKey<int>("nPriority", out bHasKey) & bHasKey)
				{
					Priority = map.GetInt("nPriority");
				}

				if (map.ContainsKey<int>("ProductionState", out bHasKey) & bHasKey)
				{
					// so far there are no hsbMaps stored with ProductionState but we do not know.
					ProductionState = (ProductionState) map.GetInt("ProductionState");
				}

				// Fills both containers from the same sub map.
				MapXContainer.FromMapIncludingTags(map, TagContainer);
				Version = new ModelVersion(toolMap.Get("Mav", 0), toolMap.Get("Miv", 0));
			}
		}

		private GenBeam genBeam;

		public GenBeam GenBeam
		{
			get { return genBeam; }
			internal set { genBeam = value; }
		}

		private int? nEnvelopeRingIndex;

		public int? EnvelopeRingIndex
		{
			get { return nEnvelopeRingIndex; }
			set { nEnvelopeRingIndex = value; }
		}

		public int? Priority { get; set; }

		private Quader beamQuader;

		protected Quader BeamQuader
		{
			get
			{
				// Built on first read and cached; TransformBy clears it so it matches the moved
				// tool again.
				if (beamQuader == null)
				{
					beamQuader = GenBeam.Quader();
				}

				return beamQuader;
			}

			set { beamQuader = value; }
		}

		public static HsbMap ConvertToMap(AnalysedTool tool)
		{
			return tool.ConvertToMap();
		}

		/// <summary>
		/// Each tool map gets the tool's own Version added, and all maps are collected under
		/// "AnalysedTools".
		/// </summary>
		public static HsbMap ConvertToMap(IEnumerable<AnalysedTool> tools)
		{
			var coll = new HsbMap("AnalysedTools");
			foreach (var tool in tools)
			{
				var toolMap = tool.ConvertToMap();
				toolMap.Add("MAV", tool.Version.Major);
				toolMap.Add("MIV", tool.Version.Minor);
				coll.Add(toolMap);
			}

			return coll;
		}

		public virtual HsbMap ConvertToMap()
		{
			var map = new HsbMap();
			map.Add("MAV", 1);
			map.Add("MIV", 1);
			// Only the handle path is stored, not the beam itself; a tool with no beam writes no
			// such entry.
			if (genBeam != null) map.Add("GenBeam", genBeam.Handle.HandlePath, true);
			map.Key = "AnalysedTool";
			// Unset optional values and a NotSet state write no entry, so loading leaves them at
			// their defaults.
			if (EnvelopeRingIndex != null) map.Add("nEnvelopeRingIndex", EnvelopeRingIndex.Value);
			if (Priority != null) map.Add("nPriority", Priority.Value);
			if (ProductionState != ProductionState.NotSet) map.Add("ProductionState", (int) ProductionState);
			// When the containers give back null, no sub map is added.
			var submap = MapXContainer.AsMapIncludingTags(MapXContainer, TagContainer);
			if (submap != null) map.Add(submap);
			return map;
		}

		public static IEnumerable<T> FilterTools<T>(IEnumerable<AnalysedTool> tools) where T : AnalysedTool
		{
			var result = new List<T>();
			foreach (var tool in tools)
			{
				// The exact type or any subclass matches; for example, FilterTools<AnalysedTool>
				// keeps every element, because the class is abstract and each element is a
				// subclass.
				if (tool.GetType() == typeof(T) || tool.GetType().IsSubclassOf(typeof(T)))
				{
					result.Add((T) tool);
				}
			}

			// Returns a new array, so later changes to the source do not change the result.
			return result.ToArray();
		}

		public abstract object Clone();

		public abstract void Analyse(Quader quader, QuaderSide[] sides, out string[] messages);

		/// <summary>
		/// Return the params array as is, so subclasses can write value lists inline.
		/// </summary>
		protected double[] Angles(params double[] angles)
		{
			return angles;
		}

		protected int[] Numbers(params int[] numbers)
		{
			return numbers;
		}

		public virtual void TransformBy(CoordSys coordSys)
		{
			// Clears the cached quader so the next BeamQuader read rebuilds it from the beam.
			beamQuader = null;
			MapXContainer.TransformBy(coordSys);
		}

		public virtual void TransformBy(Vector3d vector)
		{
			beamQuader = null;
			MapXContainer.TransformBy(vector);
		}

		/// <summary>
		/// A null copy is ignored. Both containers are cloned, so the copy's map-x data and tags
		/// change apart from this tool's; GenBeam, ring index and priority are not copied here.
		/// </summary>
		protected void CopyMembersTo(AnalysedTool copy)
		{
			if (copy == null)
			{
				return;
			}

			copy.MapXContainer = (MapXContainer) MapXContainer.Clone();
			copy.TagContainer = (TagContainer) TagContainer.Clone();
			copy.Version = new ModelVersion(Version.Major, Version.Minor);
			copy.ProductionState = ProductionState;
		}

		protected virtual void AutoAnalyse(string[] messages)
		{
			// All six sides of the beam are handed to Analyse.
			QuaderSide[] sides =
			{
				QuaderSide.PositiveY,
				QuaderSide.PositiveX,
				QuaderSide.PositiveZ,
				QuaderSide.NegativeZ,
				QuaderSide.NegativeY,
				QuaderSide.NegativeX
			};
			Analyse(BeamQuader, sides, out messages);
		}

		public virtual bool IsEqualTo(AnalysedTool tool)
		{
			// Reference equality unless a subclass overrides it;
			// AnalysedToolCollection.ContainsTool relies on this method.
			return this == tool;
		}

		public string[] SubMapXKeys()
		{
			return MapXContainer.SubMapXKeys();
		}

		public bool ContainsMapX(string key)
		{
			return MapXContainer.ContainsMapX(key);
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
	}
}
