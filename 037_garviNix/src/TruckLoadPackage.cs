/*
 * Turns a loadable truck space into a package with wrap, prefab, geometry-reference and weight
 * data. FromObject rebuilds a package from a dynamic dictionary-like object by letting
 * TruckLoadSpace parse the shared fields and then reading the package keys. ToObject goes the
 * other way and builds an ExpandoObject with nested coordinate system, box and stack objects.
 * GetStackItems flattens the items of every stack into one list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using lordaLio.Geometry;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Reflection.Emit;
using Newtonsoft.Json;
using garviNix.telbeNix;

namespace garviNix
{
    namespace telbeNix
    {
        public class TruckLoadPackage : TruckLoadSpace
        {
            public bool wrapped { get; set; }
            public bool prefab { get; set; }
            public string geomRef { get; set; }
            public double weight { get; set; }

            public IEnumerable<TruckLoadPackage> loadPackages { get; set; }            

            public TruckLoadPackage()
                : base()
            {
            }

            public TruckLoadPackage(string name, string id, CoordSys coordSys, Quader box)
                : base()
            {
                this.name = name;
                this.id = id;
                this.coordSys = coordSys;
                this.box = box;
                // Starts the package with one empty stack, so GetStackItems and ToObject have a
                // stack list to walk.
                stacks = new List<TruckLoadSpaceStack>() { new TruckLoadSpaceStack()};
            }

            /// <summary>
            /// Hides the base FromObject, so a call through TruckLoadPackage yields the package
            /// type. A null input gives null.
            /// </summary>
            new public static TruckLoadPackage FromObject(dynamic data)
            {
                if (data == null)
                    return null;

                var package = new TruckLoadPackage();

                // The shared fields come from the base parser and are copied over one by one;
                // loadPackages is not read here.
                var space = (TruckLoadSpace)TruckLoadSpace.FromObject(data);
                package.name = space.name;
                package.id = space.id;
                package.activeFaceId = space.activeFaceId;
                package.coordSys = space.coordSys;
                package.stacks = space.stacks;
                package.box = space.box;

                // The cast needs data to be an IDictionary<string, object>, such as an
                // ExpandoObject. A missing key leaves its default: false, null or 0.
                var dataDict = (IDictionary<string, object>)data;
                if (dataDict.ContainsKey("wrapped"))
                    package.wrapped = data["wrapped"];
                if (dataDict.ContainsKey("prefab"))
                    package.prefab = data["prefab"];
                if (dataDict.ContainsKey("geomRef"))
                    package.geomRef = data["geomRef"];
                if (dataDict.ContainsKey("weight"))
                    package.weight = data["weight"];
                 
                return package;
            }

            public dynamic ToObject()
            {
                dynamic data = new ExpandoObject();
                data.wrapped = wrapped;
                data.prefab = prefab;
                data.geomRef = geomRef;
                data.weight = weight;
                // Written as null whatever the loadPackages property holds.
                data.loadPackages = null;

                data.name = name;
                data.id = id;
                data.activeFaceId = activeFaceId;
                // coordSys, box and stacks must be non-null here, or the call throws.
                data.coordSys = coordSys.ToObject();
                data.box = box.ToObject();
                data.stacks = new List<ExpandoObject>();

                foreach (var stack in stacks)
                {
                    data.stacks.Add(stack.ToObject());
                }

                return data;
            }

            /// <summary>
            /// Returns a new list each call, with items in stack order and each stack's items in
            /// their own order.
            /// </summary>
            public IEnumerable<TruckLoadSpaceStackItem> GetStackItems()
            {
                List<TruckLoadSpaceStackItem> foundStackItems = new List<TruckLoadSpaceStackItem>();
                stacks.ToList().ForEach(stack =>
                {                    
                    foundStackItems.AddRange(stack.stackItems);
                });

                return foundStackItems;
            }
        }
    }
}
