/*
 * Bundles one report's inputs and results: the filters used, the per-FPS trace list and the
 * per-group count list produced for those filters. The constructor stores the three references as
 * given, and each property can be replaced afterwards.
 */
using zenraVio.Licensing;
using System.Collections.Generic;

namespace zenraVio.Reports
{
    public class LicenseRegistrationsReportData
    {
        public LicenseRegistrationsFilters LicenseRegistrationsFiltersAssociated { get; set; }
        public List<LicenseRegistrationTrace> LicenseRegistrationTraces { get; set; }
        public List<LicenseRegistrationsByFilters> LicenseRegistrationsByFiltersList { get; set; }

        public LicenseRegistrationsReportData(LicenseRegistrationsFilters licenseRegistrationsFilters,
            List<LicenseRegistrationTrace> lstLicenseRegistrationTraces, List<LicenseRegistrationsByFilters> lstLicenseRegistrationsByFilters)
        {
            LicenseRegistrationsFiltersAssociated = licenseRegistrationsFilters;
            LicenseRegistrationTraces = lstLicenseRegistrationTraces;
            LicenseRegistrationsByFiltersList = lstLicenseRegistrationsByFilters;
        }
    }
}
