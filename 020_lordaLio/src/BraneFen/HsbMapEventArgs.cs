/*
 * Wraps the HsbMap passed to the constructor in an EventArgs and exposes it through the get-only
 * Map property.
 */
using lordaLio.Collections;
using System;

namespace lordaLio.BraneFen
{
    public class HsbMapEventArgs : EventArgs
    {
        public HsbMapEventArgs(HsbMap map)
        {
            this.map = map;
        }

        public HsbMap Map
        {
            get
            {
                return this.map;
            }
        }

        private HsbMap map;
    }
}
