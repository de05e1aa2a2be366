/*
 * Groups a force collection with a connection node and an oncoming connection member.
 */
namespace lordaLio.BraneFen
{
    public class ForceLocation
    {
        #region Construction

        public ForceLocation()
        { } 

        #endregion Construction

        #region Properties

        public ForceCollection Forces { get; private set; }
        public ConnectionNode Node { get; set; }
        public ConnectionMember Oncomer { get; set; } 

        #endregion Properties
    }
}
