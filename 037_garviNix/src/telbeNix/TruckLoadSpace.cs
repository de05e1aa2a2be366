/*
 * Describes a truck load space (name, ids, a box, a coordinate system and a list of stacks) and
 * builds one from dynamic data. FromObject reads that data as a string-keyed dictionary and copies
 * only the keys present, leaving defaults for the rest.
 */
using lordaLio.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace garviNix.telbeNix
{
    public class TruckLoadSpace
    {
        public string name { get; set; }
        public string id { get; set; }
        public string activeFaceId { get; set; }
        public IEnumerable<TruckLoadSpaceStack> stacks { get; set; }

        public CoordSys coordSys { get; set; } = new CoordSys();
        public Quader box { get; set; } = new Quader(new CoordSys(), 0, 0, 0);

        public TruckLoadSpaceStack GetFirstStack()
        {
            // A null list is replaced by one empty stack so a stack comes back, but an empty list
            // still yields null.
            if (stacks == null)
                stacks = new List<TruckLoadSpaceStack>() { new TruckLoadSpaceStack() };
            return stacks.FirstOrDefault();
        }

        public static TruckLoadSpace FromObject(dynamic data) {
            var space = new TruckLoadSpace();

            // Null input gives a space whose stacks stay null.
            if (data == null) return space;
            
            var stacks = new List<TruckLoadSpaceStack>();
            // The list is attached before filling, so stacks is an empty list when the "stacks"
            // key is absent.
            space.stacks = stacks;

            if (((IDictionary<string, object>)data).ContainsKey("name"))
                space.name = (string)data["name"];

            if (((IDictionary<string, object>)data).ContainsKey("id"))
                space.id = (string)data["id"];

            if (((IDictionary<string, object>)data).ContainsKey("activeFaceId"))
                space.activeFaceId = (string)data["activeFaceId"];

            // The box and coordSys are filled in place on their default instances rather than
            // replaced.
            if (((IDictionary<string, object>)data).ContainsKey("box"))
                TruckLoadingExtensions.FromObject(space.box, data["box"]);

            if (((IDictionary<string, object>)data).ContainsKey("coordSys"))
                TruckLoadingExtensions.FromObject(space.coordSys, data["coordSys"]);

            if (((IDictionary<string, object>)data).ContainsKey("stacks")) {
                foreach(var jitem in data["stacks"]) {
                    stacks.Add(TruckLoadSpaceStack.FromObject(jitem));
                }
            }

            return space;
        }
    }
}
