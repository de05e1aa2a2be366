/*
 * Serves license data from a single shared instance, created by the static constructor. It reads
 * the newest maintenance period through LicensesManager and reports its expiration date or the
 * weeks left until it. It also loads a license's office packages by running a query through
 * GALVATECUserFPWeb and turning each row into an OfficePackage keyed by OPA_ID. Finally, it
 * attaches per-license fingerprint status objects to existing overview objects. A separate wrapper
 * class exposes LicensesManager.Instance and a fixed list through instance members.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using zenraVio.DataBase;
using zenraVio.Security;
using zenraVio.Locations;
using zenraVio.Applications;


namespace zenraVio.Licensing
{
    public class LicensesManagerX
    {
        /// <summary>
        /// Set once by the static constructor before any member of the class is used, so Instance
        /// never returns an instance created later; the private constructor keeps other code from
        /// making a second one.
        /// </summary>
        static LicensesManagerX  m_Instance;
        public static LicensesManagerX Instance
        {
            get
            {
                return m_Instance;
            }
        }

        LicensesManagerX ()
		{
		
		}

        static LicensesManagerX()
		{
			m_Instance = new LicensesManagerX();
		}
		
        #region LICENSE_MAINTENANCE_PERIODS
        /// <summary>
        /// Returns -1 for a non-positive id and -2 when no maintenance period is found. Otherwise
        /// it returns the value Fingerprint.GetWeeksFromExpirationDate computes from the current
        /// local time to the period's expiration date, so callers must tell these sentinels apart
        /// from real week counts.
        /// </summary>
        public int GetResiduaryWeeksToCompleteLicenseMaintenancePeriodForLicense(int iLicenseId)
		{
            if (iLicenseId <= 0)
                return -1;

            LicenseMaintenance licMaint = LicensesManager.Instance.GetNewestMaintenancePeriodAssignedForLicense(iLicenseId);
			
            if (licMaint == null)
                return -2;
				
			return Fingerprint.GetWeeksFromExpirationDate(DateTime.Now, licMaint.ExpirationDate, true);
		}
		
        /// <summary>
        /// Both the non-positive id case and the no-period case return default(DateTime), which
        /// equals DateTime.MinValue, so callers compare against that to detect "no date".
        /// </summary>
        public DateTime GetNewestMaintenanceExpirationDate(int iLicenseId)
        {
            DateTime dtExpDate = new DateTime();
            if (iLicenseId <= 0)
                return dtExpDate;

            LicenseMaintenance licMaint = LicensesManager.Instance.GetNewestMaintenancePeriodAssignedForLicense(iLicenseId);
            if (licMaint == null)
                return dtExpDate;
            
            return licMaint.ExpirationDate;
        }
        #endregion LICENSE_MAINTENANCE_PERIODS


        #region OFFICE_PACKAGE
        /// <summary>
        /// The id is formatted with the invariant culture so the number written into the statement
        /// does not depend on the thread's culture settings.
        /// </summary>
        private string GetOfficePackagesByLicenseSqlSentence(int licenseId)
        {
            return  @"
                    SELECT OPA.*
                    FROM GALVATEC_LICENSE_OFFICE_PACKAGE AS LOP, GALVATEC_OFFICE_PACKAGE AS OPA 
                    WHERE LOP.OPA_ID = OPA.OPA_ID
                        AND LIC_ID = " + licenseId.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
			
        /// <summary>
        /// A row is skipped when OPA_ID, OFF_ID or PAC_ID cannot be converted, or when the office
        /// or package lookup returns null. The result is empty, never null, for a missing or empty
        /// table.
        /// </summary>
        private Dictionary<int, OfficePackage> GetOfficePackagesFromDataTable(System.Data.DataTable dtOfficePackages)
        {
            Dictionary<int, OfficePackage> dicOfficePkgs = new Dictionary<int, OfficePackage>();
					
			if (dtOfficePackages == null)
                return dicOfficePkgs;
					
			if (dtOfficePackages.Rows == null)
                return dicOfficePkgs;
					
			if (dtOfficePackages.Rows.Count == 0)
                return dicOfficePkgs;
            				
			// Reassigned for each row; the value from an earlier row is never used, because a
			// failed conversion skips to the next row.
			int iOfficePackageId = -1;
            int iPackageId = -1;
			foreach (System.Data.DataRow row in dtOfficePackages.Rows)
			{
                if (row != null)
                {
                    try
                    {
                        iOfficePackageId = Convert.ToInt32(row["OPA_ID"].ToString());
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    // When two rows share an OPA_ID, the first one that passes every lookup is
                    // kept and later ones are ignored, so Add never sees a duplicate key.
                    if (!dicOfficePkgs.ContainsKey(iOfficePackageId))
                    {
                        GalvatecOffice office = null;
                        try
                        {
                            office = GalvatecOffice.GetOfficeById(Convert.ToInt32(row["OFF_ID"].ToString()));
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        
                        if (office != null)
                        {
                            Package package = null;
                            try
                            {
                                iPackageId = Convert.ToInt32(row["PAC_ID"].ToString());
                                package = ModulePackageManager.Instance.GetPackageFromId(iPackageId);
                            }
                            catch (Exception)
                            {
                                continue;
                            }
                            
                            if (package != null)
                            {
                                OfficePackage officePkg = new OfficePackage(
														iOfficePackageId,
														office,
														package);
				 				dicOfficePkgs.Add(iOfficePackageId, officePkg);
                            }
                        }
                    }
				}
			}
			
			return dicOfficePkgs;
        }
			
        /// <summary>
        /// The query text is built before the id is checked, but a license id below 1 still returns
        /// an empty dictionary without querying. Only the first table of the returned DataSet is
        /// read.
        /// </summary>
        public Dictionary<int, OfficePackage> GetOfficePackagesByLicense(int iLicenseId)
		{
            string query = GetOfficePackagesByLicenseSqlSentence(iLicenseId);

            Dictionary<int, OfficePackage> dicOfficePkgs = new Dictionary<int, OfficePackage>();
					
			if (string.IsNullOrEmpty(query))
			 	return dicOfficePkgs;
				
			if (iLicenseId < 1)
                return dicOfficePkgs;
            				
			System.Data.DataSet ds = zenraVio.DataBase.GALVATECUserFPWeb.Instance.ExecuteQueryDS(query, true);
						
			if (ds == null)
                return dicOfficePkgs;
					
			if (ds.Tables == null)
                return dicOfficePkgs;
					
			if (ds.Tables.Count == 0)
                return dicOfficePkgs;
						
			dicOfficePkgs = GetOfficePackagesFromDataTable(ds.Tables[0]);
					
			return dicOfficePkgs;
		}
        #endregion OFFICE_PACKAGE

        #region LICENSE_STATUS_BY_FP
        /// <summary>
        /// If the overview dictionary is null, a new empty dictionary is returned rather than the
        /// argument. Otherwise the same dictionary is returned, with its CustomerLicenseOverview
        /// objects changed in place.
        /// </summary>
        public Dictionary<int/*idLicense*/, CustomerLicenseOverview> FillLicenseStatusByFPsToCustomerLicenseOverviews(Dictionary<int/*idLicense*/, CustomerLicenseOverview> dicCustomerLicenseOverviews, Dictionary<int/*idLicense*/, LicenseStatusByFP> dicLicenseStatusByFPs)
        {
            if (dicCustomerLicenseOverviews == null)
            {
                dicCustomerLicenseOverviews = new Dictionary<int, CustomerLicenseOverview>();
                return dicCustomerLicenseOverviews;
            }

            if (dicCustomerLicenseOverviews.Count == 0)
                return dicCustomerLicenseOverviews;

            bool bByFPs = false;
            if ((dicLicenseStatusByFPs != null) && (dicLicenseStatusByFPs.Count > 0))
                bByFPs = true;

            if (bByFPs)
            {
                // Only keys of at least 1 that exist in both dictionaries are assigned. Overviews
                // with no matching status keep whatever LicenseStatusByFPAssociated they already
                // had, and status entries with no overview are dropped.
                foreach (int key in dicLicenseStatusByFPs.Keys)
                {
                    if ((key >= 1) && dicCustomerLicenseOverviews.ContainsKey(key))
                    {
                        CustomerLicenseOverview customLicOverview = dicCustomerLicenseOverviews[key];
                        if ((customLicOverview != null) && dicLicenseStatusByFPs.ContainsKey(key))
                        {
                            customLicOverview.LicenseStatusByFPAssociated = dicLicenseStatusByFPs[key];
                        }
                    }
                }
            }
            return dicCustomerLicenseOverviews;
        }
        #endregion LICENSE_STATUS_BY_FP
    }

    /// <summary>
    /// Lets code that works with instances reach the LicensesManager singleton through an ordinary
    /// object property.
    /// </summary>
    public class LicensesManagerWrapper
    {
        public LicensesManager Instance
        {
            get
            {
                return LicensesManager.Instance;
            }
        }

        public List<String> GetTestList
        {
            get
            {
                // Builds a new two-element list on every read, so changes a caller makes to one
                // result do not appear in the next.
                return  new List<string>() { "JOHN", "JANE" };
            }
        }

        public LicensesManagerWrapper()
        { }
    }
}
