/*
 * An ordered, index-addressable list of ConnectionMember items with no added behaviour.
 */
namespace lordaLio.BraneFen
{
    using System.Collections.ObjectModel;

    public class ConnectionMemberCollection : Collection<ConnectionMember>
    {
    }
}
