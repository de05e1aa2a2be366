/*
 * Builds three filtered queries over the office, user, license and FPS tables, runs them through
 * GALVATECUserFPWeb.Instance.ExecuteQueryDS, and turns the rows into report lists.
 * GetFPSRegistrationsWithActivationCode returns one FPSRegistration for each license, order id,
 * computer name and computer user, carrying the smallest FPS_ID of that group.
 * GetLicenseRegistrationTraces fills that list through its ref parameter. It then uses the list to
 * label each FPS row as an activation or a registration code request, and drops rows that the
 * registration type filter excludes. GetLicenseRegistrationsByFiltersList takes such a list to
 * split each group's SQL count by type, so it should get the list built for the same filters. Each
 * public method signals "no data" through its message string and an empty list, never null.
 */
using zenraVio.DataBase;
using zenraVio.FPS;
using zenraVio.Licensing;
using zenraVio.Locations;
using zenraVio.Registration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace zenraVio.Reports
{
    /// <summary>
    /// Holds no per-instance data; the single instance only groups the query builders, the DataSet
    /// helpers and the row-to-object mapping.
    /// </summary>
    public class LicenseRegistrationsManager
    {
        private static LicenseRegistrationsManager m_Instance = null;
        public static LicenseRegistrationsManager Instance
        {
            get { return m_Instance; }
        }

        private LicenseRegistrationsManager() { /* set it as a singleton */ }

        /// <summary>
        /// The runtime runs this once, before the class is first used, so Instance is set before
        /// any caller reads it. The instance constructor is private, so this is the only object.
        /// </summary>
        static LicenseRegistrationsManager()
        {
            m_Instance = new LicenseRegistrationsManager();
        }

        /// <summary>
        /// Returns an empty string for null filters, which the DataSet helper treats as a failed
        /// build. Otherwise the four tables are joined in the WHERE clause and one AND condition is
        /// appended for each filter in use, before the grouping.
        /// </summary>
        private string GetFFSRegistrationsWithActivationCodeBasedOnFiltersSql(LicenseRegistrationsFilters licenseRegistrationsFilters)
        {
            if (licenseRegistrationsFilters == null)
            {
                return "";
            }

            // MIN(FPS_ID) and the GROUP BY below collapse all FPS rows with the same license,
            // order id, computer name and computer user into one row that carries the smallest
            // FPS_ID.
            string strQuery = " SELECT LIC0.LIC_ID, FPS0.FPS_ORDER_ID, FPS0.FPS_COMPUTER_NAME, " +
                              " FPS0.FPS_COMPUTER_USERNAME, MIN(FPS0.FPS_ID) AS FPS_ID FROM " +
                              " HSB_OFFICE AS OFF0, HSB_USER AS USE0, HSB_LICENSE AS LIC0, HSB_FPS AS FPS0 " +
                              " WHERE OFF0.OFF_ID = USE0.OFF_ID AND USE0.USE_ID = LIC0.USE_ID AND LIC0.LIC_ID = FPS0.LIC_ID ";

            // When all offices are checked, or the selected wrappers give an empty id list, no
            // office condition is added and every office is included.
            if (!(licenseRegistrationsFilters.AreAllOfficesChecked))
            {
                string sOffIds = 
                    GalvatecOfficeWrapper.GetGalvatecOfficeIdsSeparatedByComma(
                        licenseRegistrationsFilters.GalvatecOfficeWrappers, zenraVio.Selection.SelectionOption.Selected);

                if (!(string.IsNullOrEmpty(sOffIds)))
                {
                    // The IN list is exactly the string returned by
                    // GetGalvatecOfficeIdsSeparatedByComma, inserted as written.
                    strQuery += " AND OFF0.OFF_ID IN (" + sOffIds + ") ";
                }
            }

            if (!(string.IsNullOrEmpty(licenseRegistrationsFilters.CustomerName)))
            {
                // Doubling single quotes keeps a name that contains an apostrophe inside the
                // string literal. The trailing % makes this a prefix match, so "Ab" matches "Abc"
                // and "Abd".
                strQuery += " AND USE0.USE_NAME LIKE '" + licenseRegistrationsFilters.CustomerName.Replace("'", "''") + "%' ";
            }

            // A zero or negative id adds no condition, so the default id means any license.
            if (licenseRegistrationsFilters.LicenseId > 0)
            {
                strQuery += " AND LIC0.LIC_ID = " + licenseRegistrationsFilters.LicenseId.ToString() + " ";
            }

            // Only Active and Inactive add a condition; All, or any other value, leaves the
            // license state open.
            if (licenseRegistrationsFilters.LicenseActivationFilterAssociated != LicenseActivationFilter.All)
            {
                if (licenseRegistrationsFilters.LicenseActivationFilterAssociated == LicenseActivationFilter.Active)
                {
                    strQuery += " AND LIC0.LIC_INACTIVE = False ";
                }
                else if (licenseRegistrationsFilters.LicenseActivationFilterAssociated == LicenseActivationFilter.Inactive)
                {
                    strQuery += " AND LIC0.LIC_INACTIVE = True ";
                }
            }

            // As with the activation state, only Enabled and Disabled narrow the result.
            if (licenseRegistrationsFilters.AllowFixedGuidUseFilterAssociated != AllowFixedGuidUseFilter.All)
            {
                if (licenseRegistrationsFilters.AllowFixedGuidUseFilterAssociated == AllowFixedGuidUseFilter.Enabled)
                {
                    strQuery += " AND LIC0.LIC_ALLOW_FIXED_GUID_USE = True ";
                }
                else if (licenseRegistrationsFilters.AllowFixedGuidUseFilterAssociated == AllowFixedGuidUseFilter.Disabled)
                {
                    strQuery += " AND LIC0.LIC_ALLOW_FIXED_GUID_USE = False ";
                }
            }

            // Both bounds are written as #month/day/year# literals from the date parts only, so
            // any time of day on the filter dates is dropped. BETWEEN includes both bounds.
            strQuery +=
                " AND FPS0.FPS_DATE_CREATION BETWEEN #" + licenseRegistrationsFilters.RegistrationStartDate.Month +
                "/" + licenseRegistrationsFilters.RegistrationStartDate.Day + "/" +
                licenseRegistrationsFilters.RegistrationStartDate.Year + "# AND #" +
                licenseRegistrationsFilters.RegistrationEndDate.Month + "/" +
                licenseRegistrationsFilters.RegistrationEndDate.Day + "/" +
                licenseRegistrationsFilters.RegistrationEndDate.Year + "# ";

            // These columns must match the non-aggregated columns of the SELECT above; changing
            // one list without the other breaks the query.
            strQuery +=
                " GROUP BY LIC0.LIC_ID, FPS0.FPS_ORDER_ID, FPS0.FPS_COMPUTER_NAME, FPS0.FPS_COMPUTER_USERNAME ";

            return strQuery;
        }

        /// <summary>
        /// Null filters or an empty query give null plus a message. Otherwise the DataSet comes
        /// back exactly as ExecuteQueryDS returns it.
        /// </summary>
        private DataSet GetFFSRegistrationsWithActivationCodeBasedOnFiltersDataSet(
            LicenseRegistrationsFilters licenseRegistrationsFilters, ref string strReturnMsg)
        {
            // Cleared first so a message the caller passed in never survives a successful run.
            strReturnMsg = "";
            if (licenseRegistrationsFilters == null)
            {
                strReturnMsg = "There is no the data of the FPS registrations.";
                return null;
            }

            string sSqlQuery = GetFFSRegistrationsWithActivationCodeBasedOnFiltersSql(licenseRegistrationsFilters);
            if(string.IsNullOrEmpty(sSqlQuery))
            {
                strReturnMsg = "The query to get the FPS registrations could not be created.";
                return null;
            }

            return GALVATECUserFPWeb.Instance.ExecuteQueryDS(sSqlQuery, true);
        }

        public List<FPSRegistration> GetFPSRegistrationsWithActivationCode(
            LicenseRegistrationsFilters licenseRegistrationsFilters, ref string strReturnMsg)
        {
            strReturnMsg = "";

            List<FPSRegistration> lstFPSRegistrationsWithActivationCode = new List<FPSRegistration>();

            DataSet ds = GetFFSRegistrationsWithActivationCodeBasedOnFiltersDataSet(
                licenseRegistrationsFilters, ref strReturnMsg);

            // A null DataSet (from null filters, a failed build or the query itself) and an empty
            // first table all end here. This message replaces any message the helper set.
            if (ds == null || ds.Tables == null || ds.Tables.Count == 0 || 
                ds.Tables[0].Rows == null || ds.Tables[0].Rows.Count == 0)
            {
                strReturnMsg = "There is no any existing FPS Registrations with activation code result to the filters applied.";
                return lstFPSRegistrationsWithActivationCode;
            }

            // A DBNull column reads as an empty string through ToString, so the string fields come
            // through as empty rather than null.
            string strFpsOrderId = ""; string strFpsComputerName = ""; string strFpsComputerUsername = "";
            int iLicId = -1; int iMinFpsId = 0;
            foreach (DataRow recordMainDR in ds.Tables[0].Rows)
            {
                if (recordMainDR == null)
                {
                    continue;
                }

                // A DBNull or non-numeric LIC_ID makes Convert.ToInt32 throw on the empty or bad
                // text, and only that row is skipped, not the whole list.
                if (recordMainDR["LIC_ID"] != null)
                {
                    try
                    {
                        iLicId = Convert.ToInt32(recordMainDR["LIC_ID"].ToString());
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }

                // FPS_ID here is the MIN aggregate of the group; as with LIC_ID, a value that does
                // not convert skips the row.
                if (recordMainDR["FPS_ID"] != null)
                {
                    try
                    {
                        iMinFpsId = Convert.ToInt32(recordMainDR["FPS_ID"].ToString());
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }

                if (recordMainDR["FPS_ORDER_ID"] != null)
                {
                    strFpsOrderId = recordMainDR["FPS_ORDER_ID"].ToString();
                }

                if (recordMainDR["FPS_COMPUTER_NAME"] != null)
                {
                    strFpsComputerName = recordMainDR["FPS_COMPUTER_NAME"].ToString();
                }

                if (recordMainDR["FPS_COMPUTER_USERNAME"] != null)
                {
                    strFpsComputerUsername = recordMainDR["FPS_COMPUTER_USERNAME"].ToString();
                }

                // Each surviving row yields one entry in the DataSet's row order, which this query
                // does not sort.
                FPSRegistration fpsRegistration = new FPSRegistration(iLicId, iMinFpsId,
                    strFpsOrderId, strFpsComputerName, strFpsComputerUsername);
                lstFPSRegistrationsWithActivationCode.Add(fpsRegistration);
            }

            return lstFPSRegistrationsWithActivationCode;
        }

        /// <summary>
        /// Produces one row per FPS record, because FPS_ID is among the grouped columns. Its filter
        /// conditions are the same as in GetFFSRegistrationsWithActivationCodeBasedOnFiltersSql, so
        /// both results cover the same FPS records.
        /// </summary>
        private string GetLicenseRegistrationsDetailsSqlBasedOnFilters(
            LicenseRegistrationsFilters licenseRegistrationsFilters)
        {
            if(licenseRegistrationsFilters == null)
            {
                return "";
            }

            string sSqlQuery = "SELECT USE0.USE_NAME, OFF0.OFF_NAME, LIC0.LIC_ID, LIC0.LIC_ALLOW_FIXED_GUID_USE, " +
                "FPS0.FPS_ID, FPS0.FPS_ORDER_ID, FPS0.FPS_HSB_VERSION, FPS0.FPS_DATE_CREATION, " +
                "FPS0.FPS_COMPUTER_NAME, FPS0.FPS_COMPUTER_USERNAME, FPS0.FPS_GENERATOR_CVOLSN " +
                "FROM HSB_OFFICE AS OFF0, HSB_USER AS USE0, HSB_LICENSE AS LIC0, HSB_FPS AS FPS0 " +
                "WHERE OFF0.OFF_ID = USE0.OFF_ID AND " +
                "USE0.USE_ID = LIC0.USE_ID AND LIC0.LIC_ID = FPS0.LIC_ID";

            // Keep these conditions in step with the other two builders. The type lookup in
            // GetLicenseRegistrationTraces matches FPS ids across two results, and that only lines
            // up when both use the same conditions.
            if (!(licenseRegistrationsFilters.AreAllOfficesChecked))
            {
                string sOffIds =
                    GalvatecOfficeWrapper.GetGalvatecOfficeIdsSeparatedByComma(
                        licenseRegistrationsFilters.GalvatecOfficeWrappers, zenraVio.Selection.SelectionOption.Selected);

                if (!(string.IsNullOrEmpty(sOffIds)))
                {
                    sSqlQuery += " AND OFF0.OFF_ID IN (" + sOffIds + ") ";
                }
            }

            if (!(string.IsNullOrEmpty(licenseRegistrationsFilters.CustomerName)))
            {
                sSqlQuery += " AND USE0.USE_NAME LIKE '" + licenseRegistrationsFilters.CustomerName.Replace("'", "''") + "%' ";
            }

            if (licenseRegistrationsFilters.LicenseId > 0)
            {
                sSqlQuery += " AND LIC0.LIC_ID = " +  licenseRegistrationsFilters.LicenseId.ToString() + " ";
            }

            if (licenseRegistrationsFilters.LicenseActivationFilterAssociated != LicenseActivationFilter.All)
            {
                if (licenseRegistrationsFilters.LicenseActivationFilterAssociated == LicenseActivationFilter.Active)
                {
                    sSqlQuery += " AND LIC0.LIC_INACTIVE = False ";
                }
                else if (licenseRegistrationsFilters.LicenseActivationFilterAssociated == LicenseActivationFilter.Inactive)
                {
                    sSqlQuery += " AND LIC0.LIC_INACTIVE = True ";
                }
            }

            if (licenseRegistrationsFilters.AllowFixedGuidUseFilterAssociated != AllowFixedGuidUseFilter.All)
            {
                if (licenseRegistrationsFilters.AllowFixedGuidUseFilterAssociated == AllowFixedGuidUseFilter.Enabled)
                {
                    sSqlQuery += " AND LIC0.LIC_ALLOW_FIXED_GUID_USE = True ";
                }
                else if (licenseRegistrationsFilters.AllowFixedGuidUseFilterAssociated == AllowFixedGuidUseFilter.Disabled)
                {
                    sSqlQuery += " AND LIC0.LIC_ALLOW_FIXED_GUID_USE = False ";
                }
            }

            sSqlQuery +=
                " AND FPS0.FPS_DATE_CREATION BETWEEN #" + licenseRegistrationsFilters.RegistrationStartDate.Month +
                "/" + licenseRegistrationsFilters.RegistrationStartDate.Day + "/" +
                licenseRegistrationsFilters.RegistrationStartDate.Year + "# AND #" +
                licenseRegistrationsFilters.RegistrationEndDate.Month + "/" +
                licenseRegistrationsFilters.RegistrationEndDate.Day + "/" +
                licenseRegistrationsFilters.RegistrationEndDate.Year + "# ";

            // Sorted by license id, then newest creation first within each license. The trace list
            // keeps this order because rows are appended as read.
            sSqlQuery += " GROUP BY USE0.USE_NAME, OFF0.OFF_NAME, LIC0.LIC_ID, LIC0.LIC_ALLOW_FIXED_GUID_USE, FPS0.FPS_ID, " +
                         "FPS0.FPS_HSB_VERSION, FPS0.FPS_ORDER_ID, FPS0.FPS_DATE_CREATION, FPS0.FPS_COMPUTER_NAME, " +
                         "FPS0.FPS_COMPUTER_USERNAME, FPS0.FPS_GENERATOR_CVOLSN ORDER BY LIC0.LIC_ID, FPS0.FPS_DATE_CREATION DESC ";

            return sSqlQuery;
        }

        /// <summary>
        /// Same pattern as the activation DataSet helper: null filters or an empty query give null
        /// and a message.
        /// </summary>
        private DataSet GetLicensesRegistrationDetailsBasedOnFiltersDataSet(
            LicenseRegistrationsFilters licenseRegistrationsFilters, ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (licenseRegistrationsFilters == null)
            {
                strReturnMsg = "There is no the data of the license registrations filters to get the license registrations details.";
                return null;
            }

            string sSqlQuery = GetLicenseRegistrationsDetailsSqlBasedOnFilters(licenseRegistrationsFilters);
            if (string.IsNullOrEmpty(sSqlQuery))
            {
                strReturnMsg = "The query to get the license registrations details could not be created.";
                return null;
            }

            return GALVATECUserFPWeb.Instance.ExecuteQueryDS(sSqlQuery, true);
        }

        /// <summary>
        /// Runs two queries. First the activation query, whose list goes back through the ref
        /// parameter; then the detail query, whose rows become traces. The returned ref list can be
        /// passed on to GetLicenseRegistrationsByFiltersList without another query.
        /// </summary>
        public List<LicenseRegistrationTrace> GetLicenseRegistrationTraces(
            LicenseRegistrationsFilters licenseRegistrationsFilters,
            ref List<FPSRegistration> lstFPSRegistrationsWithActivationCode,
            ref string strReturnMsg)
        {
            strReturnMsg = "";

            List<LicenseRegistrationTrace> lstLicenseRegistrationTraces = new List<LicenseRegistrationTrace>();

            // The activation query's own message lands in this local and is discarded, so
            // strReturnMsg reflects only the detail query.
            string strMyMsg = "";
            lstFPSRegistrationsWithActivationCode = Instance.
                GetFPSRegistrationsWithActivationCode(licenseRegistrationsFilters, ref strMyMsg);

            DataSet ds = 
                GetLicensesRegistrationDetailsBasedOnFiltersDataSet(licenseRegistrationsFilters, ref strReturnMsg);

            // Even when this returns early, the ref list has already been filled by the activation
            // query above.
            if (ds == null || ds.Tables == null || ds.Tables.Count == 0 || 
                ds.Tables[0].Rows == null || ds.Tables[0].Rows.Count == 0)
            {
                strReturnMsg = "There is no any existing License Registration to the filters applied.";
                return lstLicenseRegistrationTraces;
            }

            string sUseName = "";
            string hsbVersion = "";
            string compName = "";
            string compUsername = "";
            string cvol = "";
            int licId = -1;
            int fpsId = -1;
            bool bAllowFixedGuidUse;
            RegistrationType registrationType = RegistrationType.Unknown;
            DateTime dtDateCreation = new DateTime();
            foreach (DataRow recordMainDR in ds.Tables[0].Rows)
            {
                if (recordMainDR == null)
                {
                    continue;
                }

                if (recordMainDR["USE_NAME"] != null)
                {
                    sUseName = recordMainDR["USE_NAME"].ToString();
                }

                GalvatecOffice licenseGalvatecOffice = null;
                if(recordMainDR["OFF_NAME"] != null)
                {
                    // The office is looked up by its name, so the office object depends on names
                    // being unique in GalvatecOffice.
                    licenseGalvatecOffice = GalvatecOffice.GetOfficeByName(recordMainDR["OFF_NAME"].ToString());
                }

                // LIC_ID and FPS_ID must convert to integers or the row is dropped. FPS_ID is the
                // key for the activation lookup below.
                if (recordMainDR["LIC_ID"] != null)
                {
                    try
                    {
                        licId = Convert.ToInt32(recordMainDR["LIC_ID"].ToString());
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }

                if (recordMainDR["FPS_ID"] != null)
                {
                    try
                    {
                        fpsId = Convert.ToInt32(recordMainDR["FPS_ID"].ToString());
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }

                if (recordMainDR["LIC_ALLOW_FIXED_GUID_USE"] != null)
                {
                    try
                    {
                        bAllowFixedGuidUse = Convert.ToBoolean(recordMainDR["LIC_ALLOW_FIXED_GUID_USE"].ToString());
                    }
                    catch (Exception)
                    {
                    }
                }

                // The activation list has one entry per license, order id, computer name and
                // computer user, carrying that group's smallest FPS_ID. The lookup is made with
                // this row's FPS_ID.
                FPSRegistration fpsRegistration =
                    FPSRegistration.GetFPSRegistrationByFPSId(lstFPSRegistrationsWithActivationCode, fpsId);

                // A row counts as an activation only when an entry is found and it reports an
                // activation code. A null result from the lookup makes the row a registration code
                // request.
                if (fpsRegistration != null && fpsRegistration.ActivationCodeExists)
                {
                    registrationType = RegistrationType.Activation;
                }
                else
                {
                    registrationType = RegistrationType.RegistrationCodeRequest;
                }

                // Applied here instead of in SQL because the type is known only after the lookup.
                // Activation keeps activations, FFS keeps registration code requests, and All or
                // any other value keeps every row. Filtering before the remaining columns are read
                // means excluded rows skip the date parse.
                if (licenseRegistrationsFilters.RegistrationTypeFilterAssociated != RegistrationTypeFilter.All)
                {
                    if (licenseRegistrationsFilters.RegistrationTypeFilterAssociated == RegistrationTypeFilter.Activation)
                    {
                        if (registrationType != RegistrationType.Activation)
                        {
                            continue;
                        }
                    }
                    else if (licenseRegistrationsFilters.RegistrationTypeFilterAssociated == RegistrationTypeFilter.FFS)
                    {
                        if (registrationType != RegistrationType.RegistrationCodeRequest)
                        {
                            continue;
                        }
                    }
                }

                if (recordMainDR["FPS_HSB_VERSION"] != null)
                {
                    hsbVersion = recordMainDR["FPS_HSB_VERSION"].ToString();
                }

                // An FPS_DATE_CREATION that does not parse as a DateTime, including DBNull read as
                // empty text, skips the row.
                if (recordMainDR["FPS_DATE_CREATION"] != null)
                {
                    try
                    {
                        dtDateCreation = Convert.ToDateTime(recordMainDR["FPS_DATE_CREATION"].ToString());
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }

                if (recordMainDR["FPS_COMPUTER_NAME"] != null)
                {
                    compName = recordMainDR["FPS_COMPUTER_NAME"].ToString();
                }

                if (recordMainDR["FPS_COMPUTER_USERNAME"] != null)
                {
                    compUsername = recordMainDR["FPS_COMPUTER_USERNAME"].ToString();
                }

                if (recordMainDR["FPS_GENERATOR_CVOLSN"] != null)
                {
                    cvol = recordMainDR["FPS_GENERATOR_CVOLSN"].ToString();
                }

                // One trace per kept FPS row, appended in the detail query's order.
                LicenseRegistrationTrace licenseRegistrationTrace = new LicenseRegistrationTrace(
                    sUseName, licenseGalvatecOffice, licId, "", registrationType,
                    hsbVersion, dtDateCreation, compName, compUsername, cvol);

                lstLicenseRegistrationTraces.Add(licenseRegistrationTrace);
            }

            return lstLicenseRegistrationTraces;
        }

        /// <summary>
        /// The inner SELECT groups FPS rows by customer, office, license, computer name and
        /// computer user, with COUNT(*) as NUM_OF_REGISTRATIONS. The outer SELECT sorts the groups
        /// by that count, largest first. The filter conditions are the same as in the other two
        /// builders.
        /// </summary>
        private string GetLicenseRegistrationsSqlBasedOnFilters(LicenseRegistrationsFilters licenseRegistrationsFilters)
        {
            if(licenseRegistrationsFilters == null)
            {
                return "";
            }

            // The derived table is named REGISTRATIONS at its close, so the outer SELECT * can
            // order by its computed count column.
            string sSqlQuery = "SELECT * FROM " +
                               "( SELECT USE0.USE_NAME, OFF0.OFF_NAME, LIC0.LIC_ID, FPS0.FPS_COMPUTER_NAME, FPS0.FPS_COMPUTER_USERNAME, " +
                               "COUNT(*) AS NUM_OF_REGISTRATIONS " +
                               "FROM HSB_OFFICE AS OFF0, HSB_USER AS USE0, HSB_LICENSE AS LIC0, HSB_FPS AS FPS0 " +
                               "WHERE OFF0.OFF_ID = USE0.OFF_ID AND USE0.USE_ID = LIC0.USE_ID AND LIC0.LIC_ID = FPS0.LIC_ID";

            if (!(licenseRegistrationsFilters.AreAllOfficesChecked))
            {
                string sOffIds =
                    GalvatecOfficeWrapper.GetGalvatecOfficeIdsSeparatedByComma(
                        licenseRegistrationsFilters.GalvatecOfficeWrappers, zenraVio.Selection.SelectionOption.Selected);

                if (!(string.IsNullOrEmpty(sOffIds)))
                {
                    sSqlQuery += " AND OFF0.OFF_ID IN (" + sOffIds + ") ";
                }
            }

            if (!(string.IsNullOrEmpty(licenseRegistrationsFilters.CustomerName)))
            {
                sSqlQuery += " AND USE0.USE_NAME LIKE '" + licenseRegistrationsFilters.CustomerName.Replace("'", "''") + "%' ";
            }

            if (licenseRegistrationsFilters.LicenseId > 0)
            {
                sSqlQuery += " AND LIC0.LIC_ID = " + licenseRegistrationsFilters.LicenseId.ToString() + " ";
            }

            if (licenseRegistrationsFilters.LicenseActivationFilterAssociated != LicenseActivationFilter.All)
            {
                if (licenseRegistrationsFilters.LicenseActivationFilterAssociated == LicenseActivationFilter.Active)
                {
                    sSqlQuery += " AND LIC0.LIC_INACTIVE = False ";
                }
                else if (licenseRegistrationsFilters.LicenseActivationFilterAssociated == LicenseActivationFilter.Inactive)
                {
                    sSqlQuery += " AND LIC0.LIC_INACTIVE = True ";
                }
            }

            if (licenseRegistrationsFilters.AllowFixedGuidUseFilterAssociated != AllowFixedGuidUseFilter.All)
            {
                if (licenseRegistrationsFilters.AllowFixedGuidUseFilterAssociated == AllowFixedGuidUseFilter.Enabled)
                {
                    sSqlQuery += " AND LIC0.LIC_ALLOW_FIXED_GUID_USE = True ";
                }
                else if (licenseRegistrationsFilters.AllowFixedGuidUseFilterAssociated == AllowFixedGuidUseFilter.Disabled)
                {
                    sSqlQuery += " AND LIC0.LIC_ALLOW_FIXED_GUID_USE = False ";
                }
            }

            sSqlQuery +=
                " AND FPS0.FPS_DATE_CREATION BETWEEN #" + licenseRegistrationsFilters.RegistrationStartDate.Month +
                "/" + licenseRegistrationsFilters.RegistrationStartDate.Day + "/" +
                licenseRegistrationsFilters.RegistrationStartDate.Year + "# AND #" +
                licenseRegistrationsFilters.RegistrationEndDate.Month + "/" +
                licenseRegistrationsFilters.RegistrationEndDate.Day + "/" +
                licenseRegistrationsFilters.RegistrationEndDate.Year + "# ";

            // The closing parenthesis ends the derived table opened above. This grouping has no
            // order id, so one group here can span several groups of the activation list.
            sSqlQuery +=
                " GROUP BY USE0.USE_NAME, OFF0.OFF_NAME, LIC0.LIC_ID, FPS0.FPS_COMPUTER_NAME, FPS0.FPS_COMPUTER_USERNAME " +
                " ) AS REGISTRATIONS ORDER BY NUM_OF_REGISTRATIONS DESC ";

            return sSqlQuery;
        }

        /// <summary>
        /// Same null-and-message pattern as the other two DataSet helpers.
        /// </summary>
        private DataSet GetLicensesRegistrationsByFiltersBasedOnFiltersDataSet(
            LicenseRegistrationsFilters licenseRegistrationsFilters, ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (licenseRegistrationsFilters == null)
            {
                strReturnMsg = "There is no the data of the license registrations filters to get the license registrations.";
                return null;
            }

            string sSqlQuery = GetLicenseRegistrationsSqlBasedOnFilters(licenseRegistrationsFilters);
            if (string.IsNullOrEmpty(sSqlQuery))
            {
                strReturnMsg = "The query to get the license registrations could not be created.";
                return null;
            }

            return GALVATECUserFPWeb.Instance.ExecuteQueryDS(sSqlQuery, true);
        }

        /// <summary>
        /// Takes the activation list from the caller instead of querying it. The per-type counts
        /// therefore depend on that list being built from the same filters, as
        /// GetLicenseRegistrationTraces builds it.
        /// </summary>
        public List<LicenseRegistrationsByFilters> GetLicenseRegistrationsByFiltersList(LicenseRegistrationsFilters licenseRegistrationsFilters, 
            List<FPSRegistration> lstFPSRegistrationsWithActivationCode, ref string strReturnMsg)
        {
            strReturnMsg = "";

            List<LicenseRegistrationsByFilters> lstLicenseRegistrationsByFilters = new List<LicenseRegistrationsByFilters>();

            DataSet ds = 
                GetLicensesRegistrationsByFiltersBasedOnFiltersDataSet(licenseRegistrationsFilters, ref strReturnMsg);

            if (ds == null || ds.Tables == null || ds.Tables.Count == 0 || 
                ds.Tables[0].Rows == null || ds.Tables[0].Rows.Count == 0)
            {
                strReturnMsg = "There is no any existing License Registrations result to the filters applied.";
                return lstLicenseRegistrationsByFilters;
            }

            // Only the local parameter is replaced, so the count lookups below always get a list;
            // the caller's variable is unchanged.
            if(lstFPSRegistrationsWithActivationCode == null)
            {
                lstFPSRegistrationsWithActivationCode = new List<FPSRegistration>();
            }

            string userName = ""; string compName = ""; string compUsername = "";
            int licId = -1; int iNumOfRegistrationsFromDb = 0; int iNumOfRegistrations = 0;
            foreach (DataRow recordMainDR in ds.Tables[0].Rows)
            {
                if (recordMainDR == null)
                {
                    continue;
                }

                if (recordMainDR["USE_NAME"] != null)
                {
                    userName = recordMainDR["USE_NAME"].ToString();
                }

                GalvatecOffice licenseGalvatecOffice = null;
                if (recordMainDR["OFF_NAME"] != null)
                {
                    licenseGalvatecOffice = GalvatecOffice.GetOfficeByName(recordMainDR["OFF_NAME"].ToString());
                }

                if (recordMainDR["LIC_ID"] != null)
                {
                    try
                    {
                        licId = Convert.ToInt32(recordMainDR["LIC_ID"].ToString());
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }

                if (recordMainDR["FPS_COMPUTER_NAME"] != null)
                {
                    compName = recordMainDR["FPS_COMPUTER_NAME"].ToString();
                }

                if (recordMainDR["FPS_COMPUTER_USERNAME"] != null)
                {
                    compUsername = recordMainDR["FPS_COMPUTER_USERNAME"].ToString();
                }

                // NUM_OF_REGISTRATIONS is the SQL COUNT(*) of FPS rows in the group; a value that
                // fails to convert skips the row.
                if (recordMainDR["NUM_OF_REGISTRATIONS"] != null)
                {
                    try
                    {
                        iNumOfRegistrationsFromDb = Convert.ToInt32(recordMainDR["NUM_OF_REGISTRATIONS"].ToString());
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }

                // Reset for each row, so a type filter value other than the three handled below
                // leaves zero and the row is dropped.
                iNumOfRegistrations = 0;
                if(licenseRegistrationsFilters.RegistrationTypeFilterAssociated == RegistrationTypeFilter.All)
                {
                    iNumOfRegistrations = iNumOfRegistrationsFromDb;
                }
                else if (licenseRegistrationsFilters.RegistrationTypeFilterAssociated == RegistrationTypeFilter.Activation)
                {
                    // The Activation count is the number of activation-list entries for this
                    // license, computer name and computer user that have an activation code.
                    iNumOfRegistrations = 
                        FPSRegistration.GetNumOfFPSRegistrationsByFilters(lstFPSRegistrationsWithActivationCode, 
                        licId, compName, compUsername, ActivationCodeFilter.Exists);
                }
                else if (licenseRegistrationsFilters.RegistrationTypeFilterAssociated == RegistrationTypeFilter.FFS)
                {
                    // FFS is the remainder. A group with 5 FPS rows, 2 of them counted in the
                    // activation list, gives 3 here and 2 under Activation.
                    iNumOfRegistrations = iNumOfRegistrationsFromDb - 
                        FPSRegistration.GetNumOfFPSRegistrationsByFilters(lstFPSRegistrationsWithActivationCode,
                            licId, compName, compUsername, ActivationCodeFilter.Exists);
                }

                // Groups whose count works out to zero, such as a group with no activations under
                // the Activation filter, are left out.
                if (iNumOfRegistrations != 0)
                {
                    LicenseRegistrationsByFilters licenseRegistrationsByFilters =
                        new LicenseRegistrationsByFilters(userName, licenseGalvatecOffice, licId, "", compName, compUsername, 
                            iNumOfRegistrations);

                    lstLicenseRegistrationsByFilters.Add(licenseRegistrationsByFilters);
                }
            }

            // Re-sorted because per-type counts need not follow the SQL order. Groups with SQL
            // counts 5 and 4 but activation counts 1 and 3 come back as 3, then 1, under
            // Activation. OrderByDescending is stable, so equal counts keep their SQL order.
            lstLicenseRegistrationsByFilters = lstLicenseRegistrationsByFilters.OrderByDescending(
                licRegsByFilters => licRegsByFilters.NumberOfRegistrations).ToList();

            return lstLicenseRegistrationsByFilters;
        }
    }
}
