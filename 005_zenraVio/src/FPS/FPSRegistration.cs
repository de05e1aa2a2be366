using System.Collections.Generic;
using System.Linq;

namespace zenraVio.FPS
{
    /// <summary>
    /// All is declared first, so default(ActivationCodeFilter) applies no activation-code
    /// filtering.
    /// </summary>
    public enum ActivationCodeFilter
    {
        All,
        Exists,
        NotExists
    }

    /// <summary>
    /// A fingerprint registration of a licence on one computer and user.
    /// </summary>
    public class FPSRegistration
    {
        public int LicenseId { get; private set; }
        public int FPSId { get; private set; }
        public string OrderId { get; private set; }
        public string ComputerName { get; private set; }
        public string ComputerUserName { get; private set; }
        /// <summary>
        /// Registrations are built from the rows that carry an activation code.
        /// </summary>
        public bool ActivationCodeExists { get; set; }

        /// <summary>
        /// ActivationCodeExists always starts true; a caller must clear it for a row without an
        /// activation code.
        /// </summary>
        public FPSRegistration(int iLicenseId, int iFPSId, string strOrderId, string strComputerName, string strComputerUserName)
        {
            LicenseId = iLicenseId;
            FPSId = iFPSId;
            OrderId = strOrderId;
            ComputerName = strComputerName;
            ComputerUserName = strComputerUserName;
            ActivationCodeExists = true;
        }

        /// <summary>
        /// Returns null for a null list or when nothing matches. Null entries are skipped, and if
        /// FPSIds repeat, the first match wins.
        /// </summary>
        public static FPSRegistration GetFPSRegistrationByFPSId(List<FPSRegistration> lstFPSRegistrations, int iFPSId)
        {
            if (lstFPSRegistrations == null)
                return null;
            return lstFPSRegistrations.FirstOrDefault(fpsReg => fpsReg != null && fpsReg.FPSId == iFPSId);
        }

        /// <summary>
        /// Names are compared with ==, which is ordinal and case-sensitive, so a null name matches
        /// only null. A null list counts as 0.
        /// </summary>
        public static int GetNumOfFPSRegistrationsByFilters(List<FPSRegistration> lstFPSRegistrations, int iLicenseId,
            string strComputerName, string strComputerUserName, ActivationCodeFilter activationCodeFilter)
        {
            if (lstFPSRegistrations == null)
                return 0;
            return lstFPSRegistrations.Count(fpsReg => fpsReg != null &&
                fpsReg.LicenseId == iLicenseId &&
                fpsReg.ComputerName == strComputerName &&
                fpsReg.ComputerUserName == strComputerUserName &&
                (activationCodeFilter == ActivationCodeFilter.All ||
                 (activationCodeFilter == ActivationCodeFilter.Exists) == fpsReg.ActivationCodeExists));
        }
    }
}
