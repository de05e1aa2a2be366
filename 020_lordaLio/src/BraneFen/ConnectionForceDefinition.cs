/*
 * Declares an empty force-definition type and an entry type that pairs a location point with a
 * ForceCollection only the entry itself can assign.
 */
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    class ConnectionForceDefinition
    {
        public ConnectionForceDefinition()
        {
        }
    }

    class ConnectionForceDefinitionEntry
    {
        Point3d location;

        public Point3d Location 
        { 
            get { return location; }
            set { location = value; }
        }

        public ForceCollection Forces { get; private set; }

        public ConnectionForceDefinitionEntry()
        {

        }
    }
}
