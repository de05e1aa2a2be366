/*
 * Wraps one settable Entity reference and holds no other state.
 */
using lordaLio.BraneFen;

namespace lordaLio
{
    public class ConnectionMember
    {
        public Entity Entity { get; set; }
    }
}
