/*
 * Builds a TruckLoad from a generic node by matching each property's field name and copying its
 * value, parsing the date and layout from text. Only name, deliveryDate, id, truckState and
 * truckLoadLayout are filled; delivered, startLocation and endLocation keep their defaults.
 */
using garviNix.IO.telbeNix;
using System;

namespace garviNix.telbeNix
{
    public class TruckLoad : IShareData
    {
        #region IShareData Members

        public string name { get; set; }
        #endregion

        public bool delivered { get; set; }
        public DateTime deliveryDate { get; set; }
        public string startLocation { get; set; }
        public string endLocation { get; set; }
        public string id { get; set; }
        public string truckState { get; set; }

        public TruckLoadLayout truckLoadLayout { get; set; }

        public static TruckLoad FromObject(ShareNodeData data)
        {
            TruckLoad truckLoad = new TruckLoad();

            // Repeated field names are assigned each time, so the last one wins; unknown names are
            // skipped.
            foreach (NodePropertyData p in data.properties)
            {
                if (p.fieldname == "name")
                    truckLoad.name = p.value;
                // DateTime.Parse throws on text it cannot read as a date, which ends the whole
                // conversion.
                if (p.fieldname == "deliveryDate")
                    truckLoad.deliveryDate = DateTime.Parse(p.value);
                if (p.fieldname == "id")
                    truckLoad.id = p.value;
                if (p.fieldname == "truckState")
                    truckLoad.truckState = p.value;
                if (p.fieldname == "truckLoadLayout")
                    truckLoad.truckLoadLayout = TruckLoadLayout.FromObject(p.value);
            }
            return truckLoad;
        }
    }
}
