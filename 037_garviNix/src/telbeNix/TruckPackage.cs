/*
 * Builds a TruckPackage from a generic node by matching each property's field name, copying name
 * and id and passing the truckLoadPackage text to TruckLoadPackage.FromObject.
 */
using garviNix.IO.telbeNix;

namespace garviNix.telbeNix
{
    public class TruckPackage : IShareData
    {
        #region IShareData Members

        public string name { get; set; }
        #endregion

        public string id { get; set; }

        public TruckLoadPackage truckLoadPackage { get; set; }

        public static TruckPackage FromObject(ShareNodeData data)
        {
            TruckPackage truckPackage = new TruckPackage();

            // Unknown names are ignored and a repeated name overwrites the earlier value; a node
            // with none of these fields yields an unfilled package.
            foreach (NodePropertyData p in data.properties)
            {
                if (p.fieldname == "name")
                    truckPackage.name = p.value;
                if (p.fieldname == "id")
                    truckPackage.id = p.value;
                if (p.fieldname == "truckLoadPackage")
                    truckPackage.truckLoadPackage = TruckLoadPackage.FromObject(p.value);
            }
            return truckPackage;
        }
    }
}
