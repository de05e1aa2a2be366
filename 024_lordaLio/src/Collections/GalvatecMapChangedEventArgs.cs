using System;
using lordaLio.Geometry;

namespace lordaLio.Collections
{
    /// <summary>
    /// This class contains the information about objects (<see cref="HsbMapEntry"/>)
    /// changed in a <see cref="HsbMap"/>. Instances of this class will be passed by
    /// the HsbMap object to all assigned event handlers as second argument and
    /// contains objects and informations relevant by the change of the HsbMap object.
    /// </summary>
    public class HsbMapChangedEventArgs : EventArgs
	{
		#region Ctor's

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="action">The performed action.</param>
		public HsbMapChangedEventArgs(Action action)
			: this(action, null, -1, -1)
		{

		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="action">The performed action.</param>
		/// <param name="changedData">The changed object.</param>
		/// <param name="oldPosition">The old position of the random access list.</param>
		/// <param name="newPosition">The new position of the random access list.</param>
		public HsbMapChangedEventArgs(Action action, HsbMapEntry changedData, int oldPosition, int newPosition)
			: this(action, changedData, null, oldPosition, newPosition, -1, null)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="oldData">Old entry</param>
		/// <param name="newMapEntry">new entry</param>
		/// <param name="replacedIndex">index where replaced</param>
		public HsbMapChangedEventArgs(HsbMapEntry oldData, HsbMapEntry newMapEntry, int replacedIndex)
			: this(Action.Replaced, oldData, newMapEntry, -1, -1, replacedIndex, null)
		{

		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="beforeTransformationByMapEntry">The changed object.</param>
		/// <param name="transformedByMapEntry">The transformed object.</param>
		/// <param name="transformation">The performed transformation.</param>
		public HsbMapChangedEventArgs(HsbMapEntry beforeTransformationByMapEntry, HsbMapEntry transformedByMapEntry, CoordSys transformation)
			: this(Action.Transformed, beforeTransformationByMapEntry, transformedByMapEntry, -1, -1, -1, transformation)
		{
		}

		/// <summary>
		/// Unit conversions record the unit system separately instead of a coordinate system, so
		/// Transformation stays null and all indices stay -1.
		/// </summary>
		public HsbMapChangedEventArgs(HsbMapEntry beforeConversionByMapEntry, HsbMapEntry convertedByMapEntry, UnitSystem unitSystemUsedForConvertion)
			: this(Action.UnitConverted, beforeConversionByMapEntry, convertedByMapEntry, -1, -1, -1, null)
		{
			// Set after the shared constructor runs, because that constructor has no parameter for
			// the unit system.
			this.UnitSystemUsedForConversion = unitSystemUsedForConvertion;
		}

		/// <summary>
		/// All public constructors funnel here; -1 marks an index or position that does not apply
		/// to the action, and null marks an absent entry or transformation.
		/// </summary>
		private HsbMapChangedEventArgs(
			Action action, 
			HsbMapEntry changedData, 
			HsbMapEntry replacedMapEntry, 
			int oldPosition, 
			int newPosition, 
			int replacedIndex, 
			CoordSys transformation
			)
		{
			this.action = action;
			this.ChangedData = changedData;
			// For a replace this holds the new entry and ChangedData the old one; for transform
			// and unit-conversion events it holds the result and ChangedData the entry before the
			// change.
			this.ReplacedMapEntry = replacedMapEntry;
			this.OldPosition = oldPosition;
			this.NewPosition = newPosition;
			this.ReplacedIndex = replacedIndex;
			this.Transformation = transformation;
		}

		#endregion

		#region Private fields

		/// <summary>
		/// Unknown is only the field default; every constructor overwrites it with the action it
		/// was given.
		/// </summary>
		private Action action = Action.Unknown;
		private HsbMapEntry changedData;
		private HsbMapEntry replacedMapEntry;
		private int replacedIndex = -1;
		private int oldPosition = -1;
		private int newPosition = -1;
		/// <summary>
		/// Only the transformation constructor sets this; every other event leaves it null.
		/// </summary>
		private CoordSys transformation = null;
		private UnitSystem unitSystemUsedForConversion;

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the action performed on the current map.
		/// </summary>
		public Action Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

		/// <summary>
		/// Gets or sets the map entry changed on the current map (if one).
		/// </summary>
		public HsbMapEntry ChangedData
		{
			get { return this.changedData; }
			set { this.changedData = value; }
		}

		/// <summary>
		/// Gets or sets the map entry replaced with by the changed map entry on the current map (if one).
		/// </summary>
		public HsbMapEntry ReplacedMapEntry
		{
			get { return this.replacedMapEntry; }
			set { this.replacedMapEntry = value; }
		}

		/// <summary>
		/// Gets or sets the index where the data replaced (if one).
		/// </summary>
		public int ReplacedIndex
		{
			get { return this.replacedIndex; }
			set { this.replacedIndex = value; }
		}

		/// <summary>
		/// Gets or sets the position of the entry on the current map before the action took place (if one).
		/// </summary>
		public int OldPosition
		{
			get { return this.oldPosition; }
			set { this.oldPosition = value; }
		}

		/// <summary>
		/// Gets or sets the position of the entry on the current map after the action took place (if one).
		/// </summary>
		public int NewPosition
		{
			get { return this.newPosition; }
			set { this.newPosition = value; }
		}

		/// <summary>
		/// Gets or sets the transformation performed on the map entries on the current map and occured the map change (if one).
		/// </summary>
		public CoordSys Transformation
		{
			get { return this.transformation; }
			set { this.transformation = value; }
		}

		/// <summary>
		/// Gets or sets the used for conversion his <see cref="UnitSystem"/>
		/// </summary>
		public UnitSystem UnitSystemUsedForConversion
		{
			get { return this.unitSystemUsedForConversion; }
			set { this.unitSystemUsedForConversion = value; }
		}

		#endregion
	}
}
