using System.Collections.ObjectModel;
using System.Linq;

namespace zenraVio.Licensing
{
    /// <summary>
    /// Look-ups over office-package wrappers (049 OfficePacksAndModules).
    /// </summary>
    public class OfficePackageManager
    {
        private static OfficePackageManager m_Instance = new OfficePackageManager();

        public static OfficePackageManager Instance
        {
            get { return m_Instance; }
        }

        private OfficePackageManager()
        {
        }

        /// <summary>
        /// The first wrapper whose office package has the given Id, or null.
        /// </summary>
        public OfficePackageWrapper GetOfficePackageWrapperByIdFromObsCol(ObservableCollection<OfficePackageWrapper> ocOfficePackageWrappers, int iId)
        {
            if (ocOfficePackageWrappers == null || ocOfficePackageWrappers.Count == 0)
            {
                return null;
            }

            return ocOfficePackageWrappers.FirstOrDefault(offPacWrapper => offPacWrapper != null && offPacWrapper.OfficePackageAssociated != null && offPacWrapper.OfficePackageAssociated.Id == iId);
        }
    }
}
