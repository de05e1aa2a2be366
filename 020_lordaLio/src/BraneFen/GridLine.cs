/*
 * Holds grid lines as an offset with a text label. The collection writes itself as a "GRIDLINE[]"
 * list map with one "GRIDLINE" object map per line, and copies itself line by line.
 */
using lordaLio.Collections;
using System.Collections.ObjectModel;

namespace lordaLio.BraneFen
{
    public class GridLine
    {
        [UnitTypeAttribute(UnitType.Length)]
        public double OffSet { get; set; }
        public string Coordinate { get; set; }


        internal GridLine(double offset, string coordinate)
            : this()
        {
            OffSet = offset;
            Coordinate = coordinate;
        }
        internal GridLine()
        {
            OffSet = 0.0;
            Coordinate = string.Empty;
        }

        public HsbMap ToMap(UnitSystem unitSystem)
        {
            var map = new HsbMap();
            map.UnitSystem = unitSystem;
            map.Add("MAV", 1);
            // The offset is written with UnitType.Length, and the map carries the unit system the
            // caller passes in.
            map.Add("DOFFSET", OffSet, UnitType.Length);
            map.Add("COORDINATE", Coordinate);
            map.Key = "GRIDLINE";
            return map;
        }
    }
    public class GridLineCollection : Collection<GridLine>, System.ICloneable
    {
        public void Add(double offset, string coordinate)
        {
            base.Add(new GridLine(offset, coordinate));
        }
        public HsbMap ToMap(UnitSystem unitSystem)
        {
            var map = new HsbMap(MapType.List);
            map.UnitSystem = unitSystem;
            map.Key = "GRIDLINE[]";
            foreach (var item in this)
            {
                map.Add(item.ToMap(unitSystem));
            }
            return map;
        }

        public object Clone()
        {
            // Each line is re-created rather than added by reference, so lines in the copy can be
            // changed without touching this collection.
            var collection = new GridLineCollection();
            foreach (GridLine line in this)
            {
                collection.Add(new GridLine(line.OffSet, line.Coordinate));
            }
            return collection;
        }
    }
}
