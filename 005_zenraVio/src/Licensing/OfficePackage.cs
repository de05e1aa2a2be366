using zenraVio.Applications;
using zenraVio.Locations;

namespace zenraVio.Licensing
{
    /// <summary>
    /// A package assigned to an office (a row of the office-package table).
    /// </summary>
    public class OfficePackage
    {
        /// <summary>
        /// Both constructors overwrite this, so it stays -1 only if the caller passes -1.
        /// </summary>
        private int m_iId = -1;
        private GalvatecOffice m_Office;
        private Package m_Package;
        /// <summary>
        /// Stays Unknown unless the four-argument constructor or the setter supplies a state.
        /// </summary>
        private ObjectState m_ObjectState = ObjectState.Unknown;

        public int Id { get { return m_iId; } }
        public GalvatecOffice OfficeAssociated { get { return m_Office; } }
        public Package PackageAssociated { get { return m_Package; } }
        public ObjectState CurrentObjectState { get { return m_ObjectState; } set { m_ObjectState = value; } }

        public OfficePackage(int iId, GalvatecOffice office, Package package)
        {
            m_iId = iId;
            m_Office = office;
            m_Package = package;
        }

        /// <summary>
        /// Runs the three-argument constructor first, then replaces the default Unknown state.
        /// </summary>
        public OfficePackage(int iId, GalvatecOffice office, Package package, ObjectState objectState)
            : this(iId, office, package)
        {
            m_ObjectState = objectState;
        }
    }
}
