/*
 * Holds a connection node's location, width, supporting member and oncoming members, whose
 * collection only the node itself can assign.
 */
namespace lordaLio.BraneFen
{
    using lordaLio.Geometry;
    using lordaLio.Collections;

    public class ConnectionNode
    {
        public Point3d Location { get; set; }
        public double Width { get; set; }
        public ConnectionMember Support { get; set; }
        public ConnectionMemberCollection Oncomers { get; private set; }

        public ConnectionNode()
        {

        }
    }
}
