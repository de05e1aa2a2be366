/*
 * Builds a truck load layout from dynamic, dictionary-like data and flattens its nesting of load
 * bodies, load spaces, stacks and stack items into flat lists. FromObject reads each known key
 * only when it is present, so absent keys keep the property defaults. GetStackItemEntities wraps
 * each top-level stack item with its owning body and space. It then appends, through
 * GetPackageStackItemEntities, one entity per item held in the stacks of any item's loadPackage.
 * StackItemEntity is the record these methods produce, with Entity left null.
 */
using lordaLio.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace garviNix.telbeNix
{
    public class TruckLoadLayout {
        public string name { get; set; } = null;
        public string id { get; set; } = null;
        /// <summary>
        /// FromObject hands this existing instance, with the "box" data, to
        /// TruckLoadingExtensions.FromObject and ignores any return value, so the property keeps
        /// this object.
        /// </summary>
        public Quader box { get; set; } = new Quader(new CoordSys(), 0, 0, 0);
        public CoordSys coordSys { get; set; } = new CoordSys();
        public IEnumerable<TruckLoadLayoutBody> loadBodies { get; set; } = new List<TruckLoadLayoutBody>();
        public static TruckLoadLayout FromObject(dynamic data) {
            var truckLoadLayout = new TruckLoadLayout();
            var bodies = new List<TruckLoadLayoutBody>();
            // The property is assigned before the loop fills the list, so the bodies added later
            // are seen through loadBodies.
            truckLoadLayout.loadBodies = bodies;
            {
                // The cast needs data to implement IDictionary<string, dynamic>, otherwise it
                // fails at runtime.
                var properties = (IDictionary<string, dynamic>)data;
                if (properties.ContainsKey("name")) {
                    // Without a "name" key, name stays null; id behaves the same way.
                    truckLoadLayout.name = data["name"];
                }
            }
            {
                var properties = (IDictionary<string, dynamic>)data;
                if (properties.ContainsKey("id")) {
                    truckLoadLayout.id = data["id"];
                }
            }
            {
                var properties = (IDictionary<string, dynamic>)data;
                if (properties.ContainsKey("box")) {
                    TruckLoadingExtensions.FromObject(truckLoadLayout.box, data["box"]);
                }
            }
            {
                var properties = (IDictionary<string, dynamic>)data;
                if (properties.ContainsKey("coordSys")) {
                    TruckLoadingExtensions.FromObject(truckLoadLayout.coordSys, data["coordSys"]);
                }
            }
            {
                var properties = (IDictionary<string, dynamic>)data;
                if (properties.ContainsKey("loadBodies")) {
                    // The value must be enumerable, and bodies keep the input order.
                    dynamic list = data["loadBodies"];
                    foreach (var bodyData in list) {
                        var body = TruckLoadLayoutBody.FromObject(bodyData);
                        bodies.Add(body);
                    }
                }
            }
            return truckLoadLayout;
        }
        public IEnumerable<TruckLoadSpaceStackItem> GetStackItems() {
            // Ermitteln aller TruckLoadSpaceStackItem's
            var foundStackItems = new List<TruckLoadSpaceStackItem>();
            // Items come out in body, space, stack order. Items inside a loadPackage are not
            // included here, unlike GetStackItemEntities.
            loadBodies.ToList().ForEach(
                delegate (TruckLoadLayoutBody loadBody) {
                {
                    loadBody.loadSpaces.ToList().ForEach(
                        delegate (TruckLoadSpace loadSpace) {
                        {
                            loadSpace.stacks.ToList().ForEach(
                                delegate (TruckLoadSpaceStack stack) {
                                {
                                    foundStackItems.AddRange(stack.stackItems);
                                }
                                }
                            );
                        }
                        }
                    );
                }
                }
            );
            return foundStackItems;
        }
        /// <summary>
        /// stackItemEntity.StackItem must be non-null. The result is empty when the item has no
        /// loadPackage. Body and space are copied from the given entity, and LoadPackage points at
        /// the package item.
        /// </summary>
        public IEnumerable<StackItemEntity> GetPackageStackItemEntities(StackItemEntity stackItemEntity) {
            var stackItemEntities = new List<StackItemEntity>();
            var stackPackageItem = stackItemEntity.StackItem;
            if (stackPackageItem.loadPackage == null)
                return stackItemEntities;
            var loadPackage = stackPackageItem.loadPackage;
            loadPackage.stacks.ToList().ForEach(
                delegate (TruckLoadSpaceStack stack) {
                    stack.stackItems.ToList().ForEach(
                        delegate (TruckLoadSpaceStackItem stackItem) {
                            var e = new StackItemEntity
                            {
                                LoadBody = stackItemEntity.LoadBody,
                                LoadSpace = stackItemEntity.LoadSpace,
                                LoadPackage = stackPackageItem,
                                StackItem = stackItem,
                                Entity = null
                            };
                            stackItemEntities.Add(e);
                        }
                    );
                }
            );
            return stackItemEntities;
        }
        public IEnumerable<StackItemEntity> GetStackItemEntities() {
            var stackItemEntities = new List<StackItemEntity>();
            // Ermitteln aller TruckLoadSpaceStackItem's
            loadBodies.ToList().ForEach(
                loadBody => {
                    loadBody.loadSpaces.ToList().ForEach(
                        loadSpace => {
                            loadSpace.stacks.ToList().ForEach(
                                stack => {
                                    stack.stackItems.ToList().ForEach(
                                        stackItem => {
                                            // LoadPackage null marks an item that sits directly in
                                            // a load space stack.
                                            var e = new StackItemEntity { LoadBody = loadBody, LoadSpace = loadSpace, LoadPackage = null, StackItem = stackItem, Entity = null };
                                            stackItemEntities.Add(e);
                                        }
                                    );
                                }
                            );
                        }
                    );
                }
            );
            // Package contents are gathered separately and appended after the loop, so
            // stackItemEntities is not changed while its own ForEach runs. Example: two top-level
            // items, one a package holding three items, gives five entities: the two top-level
            // ones first, then the three contents. Only one level is expanded, so packages inside
            // package contents are not opened.
            var packageStackItemEntities = new List<StackItemEntity>();
            stackItemEntities.ForEach( delegate (StackItemEntity stackItemEntity)
                {
                    if (stackItemEntity.StackItem.loadPackage != null)
                        packageStackItemEntities.AddRange(GetPackageStackItemEntities(stackItemEntity).ToList());
                }
            );
            stackItemEntities.AddRange(packageStackItemEntities);
            return stackItemEntities;
        }
    }
    public class StackItemEntity {
        public TruckLoadSpaceStackItem StackItem { get; set; }
        public TruckLoadLayoutBody LoadBody { get; set; }
        public TruckLoadSpace LoadSpace { get; set; }
        /// <summary>
        /// The package stack item that holds StackItem, or null for a top-level item.
        /// </summary>
        public TruckLoadSpaceStackItem LoadPackage { get; set; }
        public lordaLio.BraneFen.Entity Entity { get; set; }
    }
}
