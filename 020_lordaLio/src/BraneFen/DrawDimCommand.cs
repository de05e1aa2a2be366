/*
 * Reads a dimension command from a map and writes it back. The map holds a dimension style, scale,
 * text height, an anchor point with its X, Y and reading vectors, delta and cumulative orientation
 * flags, and a list of nodes, each with a point, two texts and a reference flag. ToMap mirrors the
 * constructor key for key, nests the nodes under "Node[]" and tags the result "DrawDim", which is
 * the key Display matches. Clone depends on this round trip.
 */
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	public class TslDimNode : ITransformable
	{
		/// <summary>
		/// These keys are used by both the constructor and ToMap, so renaming one breaks reading
		/// back stored node data.
		/// </summary>
		private const string DeltaKey = "strDel";
		private const string CumKey = "strCumm";
		private const string PointKey = "pt";
		private const string IsReferenceKey = "bIsReference";

		/// <summary>
		/// Missing keys give empty texts and IsReference false, so a sparse node map still loads.
		/// </summary>
		internal TslDimNode(HsbMap nodeMap)
		{
			DeltaText = nodeMap.Get<string>(DeltaKey, string.Empty);
			CumulativeText = nodeMap.Get<string>(CumKey, string.Empty);
			Point = nodeMap.GetPoint3d(PointKey);
			IsReference = nodeMap.Get<bool>(IsReferenceKey, false);
		}

		public bool IsReference { get; set; }

		public string DeltaText { get; set; }

		public string CumulativeText { get; set; }

		public Point3d Point { get; set; }

		public void TransformBy(CoordSys csTrans)
		{
			Point = csTrans.TransformPoint(Point);
		}

		public void TransformBy(Vector3d vecTranslate)
		{
			Point += vecTranslate;
		}

		public HsbMap ToMap()
		{
			HsbMap map = new HsbMap();
			// Null texts are written as empty, which matches the constructor's defaults when the
			// map is read back.
			map.Add(DeltaKey, this.DeltaText ?? string.Empty);
			map.Add(CumKey, this.CumulativeText ?? string.Empty);
			map.Add(PointKey, this.Point, Collections.TransformationType.Transformable);
			map.Add(IsReferenceKey, this.IsReference);
			return map;
		}
	}

	public class TslDimNodeCollection : System.Collections.ObjectModel.Collection<TslDimNode>
	{ }

	public class DrawDimCommand : DisplayCommand
	{
		/// <summary>
		/// Each key is used by both the constructor and ToMap, so the two must stay in step.
		/// </summary>
		private const string DimStyleKey = "DimStyle";
		private const string LinearScaleKey = "dLinearScale";
		private const string TextHeightKey = "dTextHeight";
		private const string LineKey = "ptLine";
		private const string VecXLineKey = "vecXLine";
		private const string VecYLineKey = "vecYLine";
		private const string VecReadKey = "vecRead";
		private const string DisplayDeltaKey = "iDisplayDel";
		private const string DisplayCumulativeKey = "iDisplayCumm";
		private const string DeltaOnTopKey = "bDeltaOnTop";
		private const string ChainDimKey = "bChainDim";
		private const string NodesKey = "Node[]";
		private const string NodeKey = "Node";

		private Vector3d lineVecX;
		private Vector3d lineVecY;
		private Vector3d readVector;

		public TslDimNodeCollection Nodes { get; } = new TslDimNodeCollection();

		internal DrawDimCommand(HsbMap childMap, Entity ent): base(childMap, ent)
		{
			DimStyle = childMap.GetString(DimStyleKey);
			LinearScale = childMap.GetDouble(LinearScaleKey);
			TextHeight = childMap.GetDouble(TextHeightKey);
			LinePoint = childMap.GetPoint3d(LineKey);
			LineVecX = childMap.GetVector3d(VecXLineKey);
			LineVecY = childMap.GetVector3d(VecYLineKey);
			ReadVector = childMap.GetVector3d(VecReadKey);
			// The stored ints are cast straight to TslDimOrientation, so any integer is accepted
			// without a range check.
			DeltaOrientation = (TslDimOrientation)childMap.GetInt(DisplayDeltaKey);
			CumulativeOrientation = (TslDimOrientation)childMap.GetInt(DisplayCumulativeKey);
			DeltaOnTop = childMap.GetBool(DeltaOnTopKey);
			ChainDim = childMap.GetBool(ChainDimKey);

			// Nodes come from the "Node[]" sub-map, one "Node" entry each, in map order, and that
			// order is kept in Nodes.
			HsbMap tslDimMap = childMap.GetMap(NodesKey);
			foreach (HsbMap nodeMap in tslDimMap.GetEntries<HsbMap>(NodeKey))
			{
				this.Nodes.Add(new TslDimNode(nodeMap));
			}
		}

		public TslDimOrientation DeltaOrientation { get; set; }

		public TslDimOrientation CumulativeOrientation { get; set; }

		public string DimStyle { get; set; }

		public double LinearScale { get; set; }

		public double TextHeight { get; set; }

		public bool DeltaOnTop { get; set; }

		/// <summary>
		/// ChainDim has no setter and is set only from the map, so a clone keeps it through ToMap.
		/// </summary>
		public bool ChainDim { get; }

		public Vector3d LineVecX
		{
			get => lineVecX;
			set => lineVecX = value;
		}

		public Vector3d LineVecY
		{
			get => lineVecY;
			set => lineVecY = value;
		}

		public Vector3d ReadVector
		{
			get => readVector;
			set => readVector = value;
		}

		public Point3d LinePoint { get; set; }

		/// <summary>
		/// Returns ToMap data for the current instance.
		/// </summary>
		/// <returns>A map containing data for the instance.</returns>
		public override HsbMap ToMap()
		{
			HsbMap map = base.ToMap();
			map.Add(LineKey, this.LinePoint, Collections.TransformationType.Transformable);
			// The direction vectors are stored with ScaleType.FixedSize, while the anchor point is
			// stored as Transformable.
			map.Add(VecXLineKey, this.LineVecX, ScaleType.FixedSize);
			map.Add(VecYLineKey, this.LineVecY, ScaleType.FixedSize);
			map.Add(VecReadKey, this.ReadVector, ScaleType.FixedSize);
			map.Add(DisplayDeltaKey, (int)this.DeltaOrientation);
			map.Add(DisplayCumulativeKey, (int)this.CumulativeOrientation);
			map.Add(DeltaOnTopKey, this.DeltaOnTop);
			map.Add(ChainDimKey, this.ChainDim);
			map.Add(TextHeightKey, this.TextHeight, UnitType.NoUnit);
			map.Add(LinearScaleKey, this.LinearScale, UnitType.NoUnit);
			map.Add(DimStyleKey, this.DimStyle);

			// Nodes are nested the same way the constructor reads them, so ToMap output can be
			// passed back into the constructor.
			HsbMap nodeMap = new HsbMap();
			foreach (TslDimNode node in this.Nodes)
			{
				nodeMap.Add(NodeKey, node.ToMap());
			}
			map.Add(NodesKey, nodeMap);
			// The key is set after base.ToMap(), which leaves it unset, so Display routes this map
			// back to DrawDimCommand.
			map.Key = "DrawDim";

			return map;
		}

		public override void TransformBy(CoordSys csTrans)
		{
			// The point goes through TransformPoint and the three vectors through TransformVector,
			// and each result is assigned back through its property.
			this.LinePoint = csTrans.TransformPoint(this.LinePoint);
			this.LineVecX = csTrans.TransformVector(this.LineVecX);
			this.LineVecY = csTrans.TransformVector(this.LineVecY);
			this.ReadVector = csTrans.TransformVector(this.ReadVector);
		}

		public override void TransformBy(Vector3d vec)
		{
			this.LinePoint = this.LinePoint + vec;
			this.lineVecX.TransformBy(vec);
			this.LineVecY.TransformBy(vec);
			this.ReadVector.TransformBy(vec);
		}

		/// <summary>
		/// Makes a clone of the current DrawDimCommand
		/// </summary>
		/// <returns>A clone of teh current DrawDimCommand </returns>
		public override object Clone()
		{
			// Cloning rebuilds the command from its own map with a null entity, so ZoneIndex comes
			// from the layer pattern or stays 0.
			return new DrawDimCommand(this.ToMap(),null);
		}
	}
}
