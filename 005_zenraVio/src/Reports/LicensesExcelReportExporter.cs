/*
 * Exports license data to an Excel .xls workbook through Office Interop. The constructor stores a
 * LicensesReportInformation whose DataSet must hold LICENSE_MODULES and MODULES_DESCRIPTION.
 * ExportReport runs GenerateReportDocument, which first derives LICENSE_MODULE_NAMES and
 * LICENSE_MODULES_SUMMARY tables, adds them to that same DataSet and checks them, then starts
 * Excel, creates and fills a workbook, asks the user for a path, saves and opens the file. Every
 * module lookup turns MOD_IDs into names through the MOD_ID-to-name dictionary built by
 * GetModulesDescription. Errors are shown through MessageManager and end as false, and the finally
 * block closes whatever Excel objects were created and undoes any culture switch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Threading;
using Excel = Microsoft.Office.Interop.Excel;
using zenraVio.Licensing;

namespace zenraVio.Reports
{
    public partial class LicensesExcelReportExporter
    {
        /// <summary>
        /// Supplies the DataSet and the module-selection flags. GenerateReportInformation adds its
        /// derived tables to this same DataSet, so an export changes the caller's DataSet.
        /// </summary>
        private LicensesReportInformation m_LicReportInfo;

        /// <summary>
        /// The 26 uppercase letters in order, so index 0 is 'A' and index 25 is 'Z'.
        /// </summary>
        private char[] arCharLetters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();

        /// <summary>
        /// Only stores the reference; nothing is validated until ExportReport runs.
        /// </summary>
        public LicensesExcelReportExporter(LicensesReportInformation LicReportInfo)
        {            
            m_LicReportInfo = LicReportInfo;
        }

        /// <summary>
        /// True only when GenerateReportDocument saved the workbook and the file exists afterwards;
        /// false covers bad data, a cancelled save dialog and Excel errors alike.
        /// </summary>
        public bool ExportReport()
        {
            if (!GenerateReportDocument()) { return false; }

            return true;
        }

        /// <summary>
        /// Builds one LICENSE_MODULE_NAMES row for each LICENSE_MODULES row, with the module name
        /// in place of MOD_ID. Null tables or an empty description table give null, which
        /// GenerateReportInformation treats as failure, while an empty LICENSE_MODULES gives an
        /// empty table. A MOD_ID missing from the descriptions throws KeyNotFoundException, and a
        /// non-numeric one throws FormatException.
        /// </summary>
        private DataTable GetLicenseModulesByName(DataTable dtLicenseModules, DataTable dtModulesDescription)
        {
            if (dtLicenseModules == null) { return null; }
            if (dtModulesDescription == null) { return null; }
            if (dtModulesDescription == null) { return null; }
            if (dtModulesDescription.Rows.Count == 0) { return null; }

            Dictionary<int, string> diModules = GetModulesDescription(dtModulesDescription);
            if (diModules == null) { return null; }
            if (diModules.Count == 0) { return null; }

            DataTable dtLicenseModuleNames = new DataTable("LICENSE_MODULE_NAMES");
            dtLicenseModuleNames.Columns.Add("LIC_ID", typeof(int));
            dtLicenseModuleNames.Columns.Add("MOD_MODULE", typeof(string));

            string sModuleDescription = "";
            foreach (DataRow row in dtLicenseModules.Rows)
            {
                DataRow newRow = dtLicenseModuleNames.NewRow();
                // The LIC_ID text is converted back to int by the int-typed column when it is
                // assigned.
                newRow["LIC_ID"] = row["LIC_ID"].ToString();
                sModuleDescription = diModules[Convert.ToInt32(row["MOD_ID"].ToString())];
                newRow["MOD_MODULE"] = sModuleDescription;
                dtLicenseModuleNames.Rows.Add(newRow);
            }

            return dtLicenseModuleNames;
        }

        /// <summary>
        /// Derives the two tables the document needs and caches them in the DataSet. Each one is
        /// built only if it is not already there, so a repeated export reuses them. If the summary
        /// step fails, the names table added just before it stays in the DataSet. Must run before
        /// IsDataValidBeforeGenerateDocument, which only checks that these tables exist.
        /// </summary>
        private bool GenerateReportInformation()
        {
            if (m_LicReportInfo == null) { return false; }
            if (m_LicReportInfo.LicensesDataSet == null) { return false; }
            if (m_LicReportInfo.LicensesDataSet.Tables.Count == 0) { return false; }
            if (!m_LicReportInfo.LicensesDataSet.Tables.Contains("LICENSE_MODULES")) { return false; }
            if (!m_LicReportInfo.LicensesDataSet.Tables.Contains("MODULES_DESCRIPTION")) { return false; }

            if (!m_LicReportInfo.LicensesDataSet.Tables.Contains("LICENSE_MODULE_NAMES"))
            {
                DataTable dtLicenseModuleNames = GetLicenseModulesByName(m_LicReportInfo.LicensesDataSet.Tables["LICENSE_MODULES"],
                    m_LicReportInfo.LicensesDataSet.Tables["MODULES_DESCRIPTION"]);
                if (dtLicenseModuleNames == null) { return false; }
                m_LicReportInfo.LicensesDataSet.Tables.Add(dtLicenseModuleNames);
            }

            if (!m_LicReportInfo.LicensesDataSet.Tables.Contains("LICENSE_MODULES_SUMMARY"))
            {
                DataTable dtLicenseModulesSummary = GetLicenseModulesSummaryInfo(m_LicReportInfo);
                if (dtLicenseModulesSummary == null) { return false; }
                m_LicReportInfo.LicensesDataSet.Tables.Add(dtLicenseModulesSummary);
            }

            return true;
        }

        /// <summary>
        /// Groups module names by license ID, keeping LICENSE_MODULES row order and any duplicates
        /// within each list. Example: rows (7,1),(7,2),(9,1) with 1→Alpha and 2→Beta give
        /// {7:[Alpha,Beta], 9:[Alpha]}. Invalid input yields an empty dictionary, never null, and
        /// an unknown MOD_ID throws.
        /// </summary>
        private Dictionary<int, List<string>> GetLicenseModulesByNameAsDic(DataTable dtLicenseModules, DataTable dtModulesDescription)
        {
            Dictionary<int, List<string>> diLicensesModules = new Dictionary<int, List<string>>();

            if (dtLicenseModules == null) { return diLicensesModules; }
            if (dtLicenseModules.Rows.Count == 0) { return diLicensesModules; }
            if (dtModulesDescription == null) { return diLicensesModules; }
            if (dtModulesDescription.Rows.Count == 0) { return diLicensesModules; }

            Dictionary<int, string> diModulesDescription = GetModulesDescription(dtModulesDescription);
            if (diModulesDescription == null) { return diLicensesModules; }
            if (diModulesDescription.Count == 0) { return diLicensesModules; }

            int iLicId = -1;
            string sModuleDescription = "";
            foreach (DataRow row in dtLicenseModules.Rows)
            {
                iLicId = Convert.ToInt32(row["LIC_ID"].ToString());
                sModuleDescription = diModulesDescription[Convert.ToInt32(row["MOD_ID"].ToString())];
                if (!diLicensesModules.ContainsKey(iLicId))
                {
                    List<string> lstModuleDescriptions = new List<string>();
                    lstModuleDescriptions.Add(sModuleDescription);
                    diLicensesModules.Add(iLicId, lstModuleDescriptions);
                }
                else
                {
                    diLicensesModules[iLicId].Add(sModuleDescription);
                }
            }

            return diLicensesModules;
        }

        /// <summary>
        /// Groups license IDs under their CUSTOMER NAME text, e.g. rows (Acme,3),(Acme,5),(Bolt,4)
        /// give {Acme:[3,5], Bolt:[4]}. Both columns must exist, or the result is empty. Names are
        /// compared exactly, so a difference in case or spacing makes a separate group.
        /// </summary>
        private Dictionary<string, List<int>> GetLicensesByCustomerAsDic(DataTable dtLicensesReport)
        {
            Dictionary<string, List<int>> diLicensesByCustomer = new Dictionary<string, List<int>>();

            if (dtLicensesReport == null) { return diLicensesByCustomer; }
            if (dtLicensesReport.Rows.Count == 0) { return diLicensesByCustomer; }
            if (dtLicensesReport.Columns["LIC_ID"] == null) { return diLicensesByCustomer; }
            if (dtLicensesReport.Columns["CUSTOMER NAME"] == null) { return diLicensesByCustomer; }

            string sCustomerName = "";
            int iLicId = -1;
            foreach (DataRow row in dtLicensesReport.Rows)
            {
                sCustomerName = row["CUSTOMER NAME"].ToString();
                // A LIC_ID that is not an integer (including DBNull, whose text is empty) skips
                // only that row and the grouping carries on.
                try { iLicId = Convert.ToInt32(row["LIC_ID"].ToString()); }
                catch (Exception) { continue; }
                if (!diLicensesByCustomer.ContainsKey(sCustomerName))
                {
                    List<int> lstLicIds = new List<int>();
                    lstLicIds.Add(iLicId);
                    diLicensesByCustomer.Add(sCustomerName, lstLicIds);
                }
                else
                {
                    if (diLicensesByCustomer[sCustomerName] == null) { diLicensesByCustomer[sCustomerName] = new List<int>(); }
                    diLicensesByCustomer[sCustomerName].Add(iLicId);
                }
            }

            return diLicensesByCustomer;
        }

        /// <summary>
        /// Flattens the customer map into one CustomerLicense per (customer, license ID) pair, in
        /// dictionary enumeration order; a license listed twice for one customer becomes two
        /// entries.
        /// </summary>
        private List<CustomerLicense> GetCustomerLicenseListFromLicensesByCustomerDic(Dictionary<string, List<int>> dicLicensesByCustomer)
        {
            List<CustomerLicense> lstCustomerLicense = new List<CustomerLicense>();

            if (dicLicensesByCustomer == null) { return lstCustomerLicense; }
            if (dicLicensesByCustomer.Count == 0) { return lstCustomerLicense; }

            foreach (string sCustomerName in dicLicensesByCustomer.Keys)
            {
                if (dicLicensesByCustomer[sCustomerName] != null)
                {
                    foreach (int iLicId in dicLicensesByCustomer[sCustomerName])
                    {
                        CustomerLicense cusLic = new CustomerLicense(sCustomerName, iLicId);
                        lstCustomerLicense.Add(cusLic);
                    }
                }
            }

            return lstCustomerLicense;
        }

        /// <summary>
        /// Returns the one entry with the given license ID. No match, or more than one (the same ID
        /// under two customers or twice under one), gives null, so the caller drops ambiguous
        /// licenses.
        /// </summary>
        private CustomerLicense GetCustomerLicenseFromLicenseId(List<CustomerLicense> lstCustomerLicense, int iLicenseIdToReview)
        {
            if (lstCustomerLicense == null) { return null; }
            if (lstCustomerLicense.Count == 0) { return null; }

            IEnumerable<CustomerLicense> query = lstCustomerLicense.Where((cusLic) => { return cusLic.LicenseId == iLicenseIdToReview; });
            if (query == null) { return null; }
            if (query.Count() != 1) { return null; }

            return query.ToList<CustomerLicense>()[0];
        }

        /// <summary>
        /// Joins the three tables: the report table ties each license to a customer, then each
        /// LICENSE_MODULES row adds its module name to that customer-license's list. The keys are
        /// the same instances from lstCustomerLicense, returned again for the same ID, so the
        /// grouping does not depend on how CustomerLicense defines equality. Rows whose license has
        /// no unique customer are left out, and unknown MOD_IDs throw.
        /// </summary>
        private Dictionary<CustomerLicense, List<string>> GetCustomerLicenseModulesAsDic(DataTable dtLicensesReport, DataTable dtLicenseModules, DataTable dtModulesDescription)
        {
            Dictionary<CustomerLicense, List<string>> diCustomerLicenseModules = new Dictionary<CustomerLicense, List<string>>();

            if (dtLicensesReport == null) { return diCustomerLicenseModules; }
            if (dtLicensesReport.Rows.Count == 0) { return diCustomerLicenseModules; }
            if (dtLicenseModules == null) { return diCustomerLicenseModules; }
            if (dtLicenseModules.Rows.Count == 0) { return diCustomerLicenseModules; }
            if (dtModulesDescription == null) { return diCustomerLicenseModules; }
            if (dtModulesDescription.Rows.Count == 0) { return diCustomerLicenseModules; }

            Dictionary<string, List<int>> diLicensesByCustomer = GetLicensesByCustomerAsDic(dtLicensesReport);
            if (diLicensesByCustomer == null) { return diCustomerLicenseModules; }
            if (diLicensesByCustomer.Count == 0) { return diCustomerLicenseModules; }

            List<CustomerLicense> lstCustomerLicense = GetCustomerLicenseListFromLicensesByCustomerDic(diLicensesByCustomer);
            if (lstCustomerLicense == null) { return diCustomerLicenseModules; }
            if (lstCustomerLicense.Count == 0) { return diCustomerLicenseModules; }

            Dictionary<int, string> diModulesDescription = GetModulesDescription(dtModulesDescription);
            if (diModulesDescription == null) { return diCustomerLicenseModules; }
            if (diModulesDescription.Count == 0) { return diCustomerLicenseModules; }

            int iLicId = -1;
            string sModuleDescription = "";
            foreach (DataRow row in dtLicenseModules.Rows)
            {
                iLicId = Convert.ToInt32(row["LIC_ID"].ToString());
                sModuleDescription = diModulesDescription[Convert.ToInt32(row["MOD_ID"].ToString())];
                CustomerLicense cLic = GetCustomerLicenseFromLicenseId(lstCustomerLicense, iLicId);
                if (cLic != null)
                {
                    if (!diCustomerLicenseModules.ContainsKey(cLic))
                    {
                        List<string> lstModuleDescriptions = new List<string>();
                        lstModuleDescriptions.Add(sModuleDescription);
                        diCustomerLicenseModules.Add(cLic, lstModuleDescriptions);
                    }
                    else
                    {
                        if (diCustomerLicenseModules[cLic] == null) { diCustomerLicenseModules[cLic] = new List<string>(); }
                        diCustomerLicenseModules[cLic].Add(sModuleDescription);
                    }
                }
            }

            return diCustomerLicenseModules;
        }

        /// <summary>
        /// Counts LICENSE_MODULES rows per module name. A row counts unless
        /// CountAndDisplayOnlySelectedModules is on, AreAllModulesSelected is off and the name is
        /// not a key of Modules. Example: MOD_IDs 1,1,2 with 1→Alpha and 2→Beta give {Alpha:2,
        /// Beta:1}, or {Beta:1} when only Beta is selected. Unlike the other lookups, this one
        /// skips unknown MOD_IDs instead of throwing.
        /// </summary>
        private Dictionary<string, int> GetLicenseModulesSummary(LicensesReportInformation lri)
        {
            Dictionary<string, int> diModulesSummaryCount = new Dictionary<string, int>();
            if (lri == null) { return diModulesSummaryCount; }
            DataSet ds = lri.LicensesDataSet;
            if (ds == null) { return diModulesSummaryCount; }
            DataTable dtLicenseModules = ds.Tables["LICENSE_MODULES"];
            DataTable dtModulesDescription = ds.Tables["MODULES_DESCRIPTION"];
            if (dtLicenseModules == null) { return diModulesSummaryCount; }
            if (dtModulesDescription == null) { return diModulesSummaryCount; }
            if (dtLicenseModules.Rows.Count == 0) { return diModulesSummaryCount; }
            if (dtModulesDescription.Rows.Count == 0) { return diModulesSummaryCount; }

            Dictionary<int, string> diModulesDescription = GetModulesDescription(dtModulesDescription);
            if (diModulesDescription == null) { return diModulesSummaryCount; }
            if (diModulesDescription.Count == 0) { return diModulesSummaryCount; }

            int iModId = -1;
            string sModuleDescription = "";
            foreach (DataRow row in dtLicenseModules.Rows)
            {
                iModId = Convert.ToInt32(row["MOD_ID"].ToString());
                if (diModulesDescription.ContainsKey(iModId))
                {
                    sModuleDescription = diModulesDescription[iModId];

                    if (!lri.CountAndDisplayOnlySelectedModules ||
                        lri.AreAllModulesSelected ||
                        lri.Modules.ContainsKey(sModuleDescription))
                    {
                        if (!diModulesSummaryCount.ContainsKey(sModuleDescription))
                        {
                            diModulesSummaryCount.Add(sModuleDescription, 1);
                        }
                        else
                        {
                            diModulesSummaryCount[sModuleDescription] = diModulesSummaryCount[sModuleDescription] + 1;
                        }
                    }
                }
            }

            return diModulesSummaryCount;
        }

        /// <summary>
        /// Turns the counts into LICENSE_MODULES_SUMMARY, one row per module, sorted by name with
        /// List.Sort's default culture-aware string comparison. Empty counts (for example, no
        /// selected module occurs) return null, which makes GenerateReportInformation, and so the
        /// export, fail.
        /// </summary>
        private DataTable GetLicenseModulesSummaryInfo(LicensesReportInformation lri)
        {
            if (lri == null) { return null; }

            Dictionary<string, int> diModulesSummaryCount = GetLicenseModulesSummary(lri);
            if (diModulesSummaryCount == null) { return null; }
            if (diModulesSummaryCount.Count == 0) { return null; }

            List<string> modeules = new List<string>();
            foreach (string module in diModulesSummaryCount.Keys) { modeules.Add(module); }
            modeules.Sort();
            DataTable dtLicenseModulesSummary = new DataTable("LICENSE_MODULES_SUMMARY");
            dtLicenseModulesSummary.Columns.Add("MOD_MODULE", typeof(string));
            dtLicenseModulesSummary.Columns.Add("MOD_COUNT", typeof(int));

            foreach (string module in modeules)
            {
                DataRow newRow = dtLicenseModulesSummary.NewRow();
                newRow["MOD_MODULE"] = module;
                newRow["MOD_COUNT"] = diModulesSummaryCount[module];
                dtLicenseModulesSummary.Rows.Add(newRow);
            }

            return dtLicenseModulesSummary;
        }

        /// <summary>
        /// Builds the MOD_ID-to-name map that every module lookup uses. For a repeated MOD_ID the
        /// first row's name wins and later rows are ignored; a non-numeric MOD_ID throws
        /// FormatException.
        /// </summary>
        private Dictionary<int, string> GetModulesDescription(DataTable dtModulesDescription)
        {
            Dictionary<int, string> diModules = new Dictionary<int, string>();

            if (dtModulesDescription == null) { return diModules; }
            if (dtModulesDescription.Rows.Count == 0) { return diModules; }

            int iModuleId = -1;
            string sModuleName = "";
            foreach (DataRow row in dtModulesDescription.Rows)
            {
                iModuleId = Convert.ToInt32(row["MOD_ID"].ToString());
                sModuleName = row["MOD_MODULE"].ToString();
                if (!diModules.ContainsKey(iModuleId)) { diModules.Add(iModuleId, sModuleName); }
            }

            return diModules;
        }

        /// <summary>
        /// Relies on GenerateReportInformation having run first, which guarantees that
        /// m_LicReportInfo and its DataSet are non-null; here only the presence of the tables is
        /// confirmed.
        /// </summary>
        private bool IsDataValidBeforeGenerateDocument()
        {
            DataSet ds = m_LicReportInfo.LicensesDataSet;
            if (ds == null) { return false; }
            if (ds.Tables.Count == 0) { return false; }
            if (!ds.Tables.Contains("LICENSE_MODULES")) { return false; }
            if (!ds.Tables.Contains("LICENSE_MODULE_NAMES")) { return false; }
            if (!ds.Tables.Contains("LICENSE_MODULES_SUMMARY")) { return false; }
            return true;
        }

        /// <summary>
        /// Returns the names of the non-null Module values, sorted and numbered, as one
        /// comma-separated line. Example: Beta and Alpha build "1. Alpha, 2. Beta, "; Trim removes
        /// the final space and Substring the final comma, leaving "1. Alpha, 2. Beta".
        /// </summary>
        private string GetModulesList(Hashtable htModules)
        {
            if (htModules == null) { return ""; }
            if (htModules.Count == 0) { return ""; }

            string sModulesList = "";
            ArrayList alModulesNames = new ArrayList();
            foreach (zenraVio.Applications.Module module in htModules.Values)
            {
                if (module != null) { alModulesNames.Add(module.Name); }
            }
            if (alModulesNames == null) { return ""; }
            alModulesNames.Sort();
            int iModuleCount = 0;
            foreach (string sModuleName in alModulesNames)
            {
                iModuleCount++;
                sModulesList += iModuleCount.ToString() + ". " + sModuleName + ", ";
            }

            sModulesList = sModulesList.Trim();
            if (sModulesList.Length > 0)
            {
                sModulesList = sModulesList.Substring(0, sModulesList.Length - 1);
            }

            return sModulesList;
        }

        /// <summary>
        /// Joins with "; " by putting it in front of each item and then removing the first two
        /// characters: [A, B] gives "; A; B", then "A; B". The list must not be null; an empty one
        /// returns "".
        /// </summary>
        private string CombineStringsInList(List<string> lst)
        {
            if (lst.Count == 0) { return ""; }
            string sCombinedString = "";
            foreach (string sInList in lst)
            {
                sCombinedString += "; " + sInList;
            }
            sCombinedString = sCombinedString.Remove(0, 2);
            return sCombinedString;
        }

        /// <summary>
        /// Numbers the names in list order, without sorting, and separates them with bars. Example:
        /// [X, Y] builds "1. X | 2. Y | "; Trim drops the final space and Substring the last bar,
        /// giving "1. X | 2. Y " with the space before that bar kept.
        /// </summary>
        private string GetModuleNamesAsString(List<string> lstModuleNames)
        {
            if (lstModuleNames == null) { return ""; }
            if (lstModuleNames.Count == 0) { return ""; }
            string sModuleNames = "";
            int iModuleCount = 0;
            foreach (string sModuleName in lstModuleNames)
            {
                iModuleCount++;
                sModuleNames += iModuleCount.ToString() + ". " + sModuleName + " | ";
            }

            sModuleNames = sModuleNames.Trim();
            if (sModuleNames.Length > 0)
            {
                sModuleNames = sModuleNames.Substring(0, sModuleNames.Length - 1);
            }

            return sModuleNames;
        }

        /// <summary>
        /// Asks the user for the save path in a modal dialog that proposes LicensesReport.xls.
        /// Cancelling returns "", which GenerateReportDocument treats as an abort.
        /// </summary>
        private string GetExcelFilePath()
        {
            System.Windows.Forms.SaveFileDialog sfdg = new System.Windows.Forms.SaveFileDialog();
            sfdg.DefaultExt = "xls";
            sfdg.Filter = "Excel Files (*.xls)|*.xls";
            sfdg.FileName = "LicensesReport.xls";
            sfdg.Title = "Licenses Report";
            if (sfdg.ShowDialog() != System.Windows.Forms.DialogResult.OK) { return ""; }
            return sfdg.FileName;
        }

        /// <summary>
        /// Adds a new workbook to excelWorkbooks. If the first Add throws, it saves the thread's
        /// current culture, switches the thread to en-US, sets bReturnCultureInfoToLocal and tries
        /// once more; the caller must then restore ciLocal. If the retry also fails, a message with
        /// the first exception's text is shown and null is returned.
        /// </summary>
        private Microsoft.Office.Interop.Excel._Workbook CreateExcelWorkbook(
            Microsoft.Office.Interop.Excel.Workbooks excelWorkbooks,
            ref CultureInfo ciLocal,
            ref bool bReturnCultureInfoToLocal)
        {
            if (excelWorkbooks == null) { return null; }
            // Cleared first so that the caller's restore step only sees a culture saved by the
            // retry path below.
            ciLocal = null;

            object objOpt = System.Reflection.Missing.Value;
            Excel._Workbook excelWorkbook = null;

            try { excelWorkbook = excelWorkbooks.Add(objOpt); }
            catch (Exception e)
            {
                try
                {
                    ciLocal = Thread.CurrentThread.CurrentCulture;
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                    bReturnCultureInfoToLocal = true;
                    excelWorkbook = excelWorkbooks.Add(objOpt);
                }
                catch (Exception)
                {
                    string strWebLink = "http://support.microsoft.com/default.aspx?scid=kb;en-us;320369";
                    string strMessage =
                        "There is a Microsoft bug that does not allow to generate the excel document." +
                        "\n\nPlease refer to the next web page to apply a workaround in your PC: " + strWebLink +
                        "\n\nThe exception launched by this bug is: " + e.Message;
                    MessageManager.ShowMessage(System.Windows.Forms.Application.ProductName, messageType.Error, strMessage);
                    return null;
                }
            }

            return excelWorkbook;
        }

        /// <summary>
        /// Order of steps: derive and check the tables, start Excel, create and fill the workbook,
        /// then ask for a path and save. The workbook is built before the dialog opens, so
        /// cancelling still costs the Excel work but saves nothing. Any exception is shown to the
        /// user and returns false.
        /// </summary>
        private bool GenerateReportDocument()
        {
            if (!GenerateReportInformation()) { return false; }
            if (!IsDataValidBeforeGenerateDocument()) { return false; }

            Excel.Application excelApp = null;
            Excel._Workbook excelWorkbook = null;
            string sFilePath = "";
            object objOpt = System.Reflection.Missing.Value;
            bool bReturnCultureInfoToLocal = false;
            CultureInfo ciLocal = null;

            try
            {
                excelApp = new Excel.Application();
                Excel.Workbooks excelWorkbooks = excelApp.Workbooks;

                excelWorkbook = CreateExcelWorkbook(excelWorkbooks, ref ciLocal, ref bReturnCultureInfoToLocal);

                // Fills the first worksheet; the index is 1 because Excel numbers its sheets from
                // 1.
                FillLicensesWorkSheet(excelWorkbook, 1);

                sFilePath = GetExcelFilePath();
                // Returning here still runs the finally block, which closes the workbook without
                // saving and quits Excel.
                if (sFilePath.Trim().Length == 0) { return false; }
                // xlWorkbookNormal is the binary workbook format that matches the .xls extension
                // the dialog offers.
                excelWorkbook.SaveAs(sFilePath,
                    Excel.XlFileFormat.xlWorkbookNormal,
                    objOpt, objOpt, objOpt,
                    objOpt, Excel.XlSaveAsAccessMode.xlNoChange,
                    objOpt, objOpt, objOpt,
                    objOpt, objOpt);
            }
            catch (Exception e)
            {
                string strMessage = "The report could not be generated in Excel because: \n\n" + Utilities.GetExceptionMsg(e);
                MessageManager.ShowMessage(System.Windows.Forms.Application.ProductName, messageType.Error, strMessage);
                return false;
            }
            finally
            {
                // Close(false) discards unsaved changes; after a successful SaveAs the file is
                // already on disk. Quit ends the Excel process started above, and the thread
                // culture is set back only if CreateExcelWorkbook switched it.
                if (excelWorkbook != null) { excelWorkbook.Close(false, objOpt, objOpt); }
                if (excelApp != null) { excelApp.Quit(); }
                if (bReturnCultureInfoToLocal && ciLocal != null) { Thread.CurrentThread.CurrentCulture = ciLocal; }
            }

            // Confirms that the save produced a file before the shell opens it with the program
            // linked to its extension.
            if (!System.IO.File.Exists(sFilePath)) { return false; }

            System.Diagnostics.Process.Start(sFilePath);
            return true;
        }
    }
}
