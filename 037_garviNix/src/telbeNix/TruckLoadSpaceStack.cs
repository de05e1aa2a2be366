/*
 * Converts a truck load-space stack to and from a dynamic key/value object such as an
 * ExpandoObject. FromObject reads only the keys present, so any missing key keeps its default.
 * ToObject writes every field, including box and each stack item's own object. FromObject never
 * reads box, so a round trip leaves box at its zero-size default.
 */
using lordaLio.Geometry;
using System.Collections.Generic;
using System.Dynamic;

namespace garviNix.telbeNix
{
    public class TruckLoadSpaceStack
    {
        public IEnumerable<TruckLoadSpaceStackItem> stackItems { get; set; }
        public string name { get; set; } = string.Empty;
        public string id { get; set; } = string.Empty;
        public CoordSys coordSys { get; set; } = new CoordSys();
        public Quader box { get; set; } = new Quader(new CoordSys(),0,0,0);
        public string faceId { get; set; } = string.Empty;
        public TruckLoadSpaceStack()
        {
            stackItems = new List<TruckLoadSpaceStackItem>();
        }

        /// <summary>
        /// The data must be castable to IDictionary&lt;string, object&gt;, or each key check
        /// throws.
        /// </summary>
        public static TruckLoadSpaceStack FromObject(dynamic data)
        {
            var stack = new TruckLoadSpaceStack();
            var items = new List<TruckLoadSpaceStackItem>();
            stack.stackItems = items;
            if (((IDictionary<string, object>)data).ContainsKey(nameof(name)))
            {
                // The assignment binds at runtime, so a non-string value for name or id throws.
                stack.name = data[nameof(name)];
            }
            if (((IDictionary<string, object>)data).ContainsKey(nameof(id)))
            {
                stack.id = data[nameof(id)];
            }
            if (((IDictionary<string, object>)data).ContainsKey(nameof(faceId)))
            {
                var faceIdValue = data[nameof(faceId)];
                // A faceId value that is not a string is ignored, and faceId stays empty.
                if (faceIdValue is string)
                {
                    stack.faceId = faceIdValue;
                }
            }
            if (((IDictionary<string, object>)data).ContainsKey(nameof(coordSys)))
            {
                TruckLoadingExtensions.FromObject(stack.coordSys, data[nameof(coordSys)]);
            }
            if (((IDictionary<string, object>)data).ContainsKey(nameof(stackItems)))
            {
                // The items are added to the list already assigned to stackItems, so the returned
                // stack sees them.
                foreach (var item in data[nameof(stackItems)])
                {
                    items.Add(TruckLoadSpaceStackItem.FromObject(item));
                }
            }
            return stack;
        }

        public dynamic ToObject()
        {
            dynamic result = new ExpandoObject();
            result.name = name;
            result.id = id;
            result.faceId = faceId;
            result.coordSys = coordSys.ToObject();
            result.box = box.ToObject();
            // Each item's ToObject result must be an ExpandoObject at runtime for Add to bind.
            result.stackItems = new List<ExpandoObject>();
            foreach (var stackItem in stackItems)
            {
                result.stackItems.Add(stackItem.ToObject());
            }
            return result;
        }
    }
}
