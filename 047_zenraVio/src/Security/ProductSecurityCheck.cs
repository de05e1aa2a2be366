/*
 * Finds and wraps the security checker classes that installed products ship as DLLs.
 * ProductSecurityCheck holds a product name and the DLL's path inside an install folder, read from
 * an XML list. The manager pairs each check with the product's installed sub-versions from a
 * dictionary, builds the full DLL path, loads that assembly, creates its ProductSecurityChecker
 * instances and wraps each one with its sub-version. Filter methods then pick wrappers by product
 * name or by sub-version. The DLL path is stored on the check object just before loading, and the
 * load step reads it from there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;
using PrileVik;

using zenraVio.Applications;
using zenraVio.Reflection;

namespace zenraVio.Security
{
    //---------------------------
    [Serializable]
    public class ProductSecurityCheck : Object
    {
        private String m_strProductName = "";
        /// <summary>
        /// Relative DLL path read from the XML list, joined to each sub-version's install path to
        /// find the checker.
        /// </summary>
        private String m_strProductSecurityCheckerDllInternalPath = "";

        /// <summary>
        /// Full path of the checker DLL found on disk. It has no public property, so XmlSerializer
        /// does not write it; it is only set at run time through SetProductSecurityCheckerDllPath.
        /// </summary>
        private String m_strProductSecurityCheckerDllPath = "";

        //========================= PUBLIC PROPERTIES =======================
        //---------------------------------
        public String ProductName
        {
            get { return m_strProductName; }
            set { m_strProductName = value; }
        }

        //---------------------------------
        public String ProductSecurityCheckerDllInternalPath
        {
            get { return m_strProductSecurityCheckerDllInternalPath; }
            set { m_strProductSecurityCheckerDllInternalPath = value; }
        }

        //---------------------------------
        public ProductSecurityCheck()
        {
        }

        //---------------------------------
        public ProductSecurityCheck(
            String strProductName,
            String strProductSecurityCheckerDllInternalPath)
        {
            m_strProductName = strProductName;
            m_strProductSecurityCheckerDllInternalPath = strProductSecurityCheckerDllInternalPath;
        }

        //---------------------------------
        public String GetProductSecurityCheckerDllPath()
        {
            return m_strProductSecurityCheckerDllPath;
        }

        //---------------------------------
        public void SetProductSecurityCheckerDllPath(String strProductSecurityCheckerDllPath)
        {
            m_strProductSecurityCheckerDllPath = strProductSecurityCheckerDllPath;
        }
    }

    //---------------------------
    public class ProductSecurityCheckerManager
    {
        /// <summary>
        /// Created once by the static constructor; the private constructor keeps other code from
        /// making more instances.
        /// </summary>
        private static ProductSecurityCheckerManager m_Instance;

        //------------------
        public static ProductSecurityCheckerManager Instance 
        { get { return m_Instance; } }


        // : It was added to the default constructor to avoid the Exception called
        // BeforeFieldInitException at runtime
        //-------------------------------------------
        private ProductSecurityCheckerManager() { }

        //-------------------------------------------
        static ProductSecurityCheckerManager()
        {
            m_Instance = new ProductSecurityCheckerManager();
        }

        //---------------------------
        public ProductSecurityChecks GetProductSecurityChecks(
            String strProductSecurityChecksXmlFilePath, ref String strReturnMsg)
        {
            strReturnMsg = "";

            // Checked before deserializing so a missing file gets its own message.
            if (!File.Exists(strProductSecurityChecksXmlFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|There is no the '{0}' ProductSecurityChecks Xml File to Check the Security of the Products.|"),
                    strProductSecurityChecksXmlFilePath);
                return null;
            }

            Object objSerialized = 
                zenraVio.Serialization.SerializationBase.DeserializeObjectFromXmlFile(
                    strProductSecurityChecksXmlFilePath, typeof(ProductSecurityChecks), ref strReturnMsg);
            // A null result from a failed read also fails this test, so the deserializer's message
            // is replaced by this one.
            if (!(objSerialized is ProductSecurityChecks))
            {
                strReturnMsg = string.Format(Translator.TM("|The ProductSecurityCheck Objects could not be gotten from the '{0}' Xml File.|"),
                    strProductSecurityChecksXmlFilePath);
                return null;
            }

            return (ProductSecurityChecks)objSerialized;
        }

        //---------------------------
        private List<ProductSecurityCheckerWrapper> GetProductSecurityCheckerWrappers(
            List<ProductSecurityChecker> lstProductSecurityCheckers, CPSubVersion cpsv)
        {
            // Every guard returns an empty list, never null, so callers can iterate the result
            // without checks; null checkers are skipped.
            List<ProductSecurityCheckerWrapper> lstPSCW = new List<ProductSecurityCheckerWrapper>();

            if (lstProductSecurityCheckers == null) { return lstPSCW; }
            if (lstProductSecurityCheckers.Count == 0) { return lstPSCW; }
            if (cpsv == null) { return lstPSCW; }

            foreach (ProductSecurityChecker psc in lstProductSecurityCheckers)
            {
                if (psc != null)
                {
                    ProductSecurityCheckerWrapper pscw = new ProductSecurityCheckerWrapper(psc, cpsv);
                    lstPSCW.Add(pscw);
                }
            }

            return lstPSCW;
        }

        //---------------------------
        private List<ProductSecurityCheckerWrapper> GetProductSecurityCheckerWrappers(
            Assembly assm, CPSubVersion cpsv)
        {
            List<ProductSecurityCheckerWrapper> lstPSCW = new List<ProductSecurityCheckerWrapper>();

            if (assm == null) { return lstPSCW; }
            if (!File.Exists(assm.Location)) { return lstPSCW; }

            FileInfo fiAssm = new FileInfo(assm.Location);

            if (cpsv == null) { return lstPSCW; }

            // Registered before any instances are created, so dependencies kept in the same folder
            // as the checker DLL can be found while its types load.
            AssemblyResolver assmResolver = new AssemblyResolver(fiAssm.Directory.FullName);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(assmResolver.Execute);

            // Creates ProductSecurityChecker instances from the types in the assembly; each
            // becomes one wrapper paired with the same sub-version.
            List<ProductSecurityChecker> lstPSC =
                ReflectionManager.Instance.GetObjectInstancesFromType<ProductSecurityChecker>(assm, typeof(ProductSecurityChecker));
            if (lstPSC == null || lstPSC.Count == 0) { return lstPSCW; }

            lstPSCW = GetProductSecurityCheckerWrappers(lstPSC, cpsv);
            if (lstPSCW == null) { lstPSCW = new List<ProductSecurityCheckerWrapper>(); }

            return lstPSCW;
        }

        //---------------------------
        private List<ProductSecurityCheckerWrapper> GetProductSecurityCheckerWrappersByProductSecurityCheck(
            ProductSecurityCheck psc, CPSubVersion cpsv)
        {
            List<ProductSecurityCheckerWrapper> lstPSCW = new List<ProductSecurityCheckerWrapper>();

            if (psc == null) { return lstPSCW; }
            if (cpsv == null) { return lstPSCW; }
            // Reads the DLL path the caller stored on psc just before, so
            // SetProductSecurityCheckerDllPath must be called first.
            if (!File.Exists(psc.GetProductSecurityCheckerDllPath())) { return lstPSCW; }

            // LoadFile loads the assembly from that exact path; exceptions from the load are not
            // caught here and reach the caller of the public method.
            Assembly assmFile = Assembly.LoadFile(psc.GetProductSecurityCheckerDllPath());
            if (assmFile == null) { return lstPSCW; }

            lstPSCW = GetProductSecurityCheckerWrappers(assmFile, cpsv);

            return lstPSCW;
        }

        //---------------------------
        public List<ProductSecurityCheckerWrapper> GetProductSecurityCheckerWrappers(
            List<ProductSecurityCheck> lstProductSecurityCheck,
            Dictionary<CustomerProduct, List<CPSubVersion>> dicCPSubVersionsByCP)
        {
            // Each check is matched to every installed sub-version of its product, so one check
            // can yield wrappers for several installs, and one DLL can yield several wrappers.
            List<ProductSecurityCheckerWrapper> lstAllPSCW = new List<ProductSecurityCheckerWrapper>();

            if (lstProductSecurityCheck == null || lstProductSecurityCheck.Count == 0) {
                return lstAllPSCW;
            }

            if (dicCPSubVersionsByCP == null || dicCPSubVersionsByCP.Count == 0) {
                return lstAllPSCW;
            }

            string strProductSecurityCheckerDllPath = "";
            foreach (ProductSecurityCheck psc in lstProductSecurityCheck)
            {
                if (psc == null) { continue; }
                if (String.IsNullOrEmpty(psc.ProductName)) { continue; }

                // A check whose product has no sub-versions in the dictionary yields no wrappers.
                List<CPSubVersion> lstCPSubVersions = 
                    ProductManager.Instance.GetCPSubVersionsByCustomerProduct(dicCPSubVersionsByCP, psc.ProductName);

                if (lstCPSubVersions == null || lstCPSubVersions.Count == 0) { continue; }

                foreach (CPSubVersion cpsv in lstCPSubVersions)
                {
                    // Reset on each pass so a skipped sub-version leaves no path from the one
                    // before.
                    strProductSecurityCheckerDllPath = "";

                    if (cpsv == null) { continue; }

                    // Example: install path C:\Apps\P1 and internal path bin\Checker.dll give
                    // C:\Apps\P1\bin\Checker.dll; a sub-version without that file is skipped.
                    strProductSecurityCheckerDllPath =
                        cpsv.InstallPath + @"\" + psc.ProductSecurityCheckerDllInternalPath;

                    if (!File.Exists(strProductSecurityCheckerDllPath)) { continue; }

                    // The same psc object is updated for each sub-version, so after the loop it
                    // holds the last existing DLL path, and the load below uses the path just set.
                    psc.SetProductSecurityCheckerDllPath(strProductSecurityCheckerDllPath);

                    List<ProductSecurityCheckerWrapper> lstPSCW =
                        this.GetProductSecurityCheckerWrappersByProductSecurityCheck(psc, cpsv);

                    if (lstPSCW == null || lstPSCW.Count == 0) { continue; }

                    //: Add all the PSCW
                    lstAllPSCW.AddRange(lstPSCW);
                }
            }

            return lstAllPSCW;
        }

        //---------------------------
        public List<ProductSecurityCheckerWrapper> GetProductSecurityCheckerWrappers(
            String strProductSecurityChecksXmlFilePath,
            Dictionary<CustomerProduct, List<CPSubVersion>> dicCPSubVersionsByCP, ref String strReturnMsg)
        {
            strReturnMsg = "";

            List<ProductSecurityCheckerWrapper> lstPSCW = new List<ProductSecurityCheckerWrapper>();

            if (!File.Exists(strProductSecurityChecksXmlFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|There is no the '{0}' ProductSecurityChecks Xml File to Check the Security of the Products.|"),
                    strProductSecurityChecksXmlFilePath);
                return lstPSCW;
            }

            // Cleared again before the call so any message afterward comes from reading the XML
            // list.
            strReturnMsg = "";
            ProductSecurityChecks lstPSC = this.GetProductSecurityChecks(strProductSecurityChecksXmlFilePath, ref strReturnMsg);
            // Each of these returns an empty list; a missing or unreadable file sets a message, an
            // empty check list does not.
            if (lstPSC == null) { return lstPSCW; }
            if (lstPSC.ProductSecurityCheckList == null) { return lstPSCW; }
            if (lstPSC.ProductSecurityCheckList.Count == 0) { return lstPSCW; }

            lstPSCW = this.GetProductSecurityCheckerWrappers(lstPSC.ProductSecurityCheckList, dicCPSubVersionsByCP);

            return lstPSCW;
        }

        //---------------------------
        public List<ProductSecurityCheckerWrapper> GetProductSecurityCheckerWrappersByProduct(
            List<ProductSecurityCheckerWrapper> lstProductSecurityCheckerWrappers, String strProductName)
        {
            List<ProductSecurityCheckerWrapper> arListPSCW = new List<ProductSecurityCheckerWrapper>();

            if (lstProductSecurityCheckerWrappers == null || lstProductSecurityCheckerWrappers.Count == 0) { return arListPSCW; }

            foreach (ProductSecurityCheckerWrapper pscw in lstProductSecurityCheckerWrappers)
            {
                if (pscw == null) { continue; }
                if (pscw.ProductSecurityCheckerAssociated == null) { continue; }
                // Product names match ignoring case through ToUpper on both sides; strProductName
                // must not be null, because ToUpper is called on it.
                if (pscw.ProductSecurityCheckerAssociated.ProductName.ToUpper() != strProductName.ToUpper()) { continue; }

                arListPSCW.Add(pscw);
            }

            return arListPSCW;
        }

        /// <summary>
        /// Returns the first match in list order, or null when none matches.
        /// </summary>
        public ProductSecurityCheckerWrapper GetFirstProductSecurityCheckerWrapperByProduct(
            List<ProductSecurityCheckerWrapper> lstProductSecurityCheckerWrappers, String strProductName)
        {
            List<ProductSecurityCheckerWrapper> arListPSCW =
                GetProductSecurityCheckerWrappersByProduct(lstProductSecurityCheckerWrappers, strProductName);

            if (arListPSCW == null || arListPSCW.Count == 0) { return null; }

            return arListPSCW[0];
        }

        //---------------------------
        public List<ProductSecurityCheckerWrapper> GetProductSecurityCheckerWrappersByProduct(
            String strProductName,
            String strProductSecurityChecksXmlFilePath,
            Dictionary<CustomerProduct, List<CPSubVersion>> dicCPSubVersionsByCP, ref String strReturnMsg)
        {
            strReturnMsg = "";

            List<ProductSecurityCheckerWrapper> lstFilteredPSCW = new List<ProductSecurityCheckerWrapper>();

            // A null or empty name returns an empty list with no message and without reading the
            // file.
            if (String.IsNullOrEmpty(strProductName)) { return lstFilteredPSCW; }

            if (!File.Exists(strProductSecurityChecksXmlFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|There is no the '{0}' ProductSecurityChecks Xml File to Check the Security of the Products.|"),
                    strProductSecurityChecksXmlFilePath);
                return lstFilteredPSCW;
            }

            strReturnMsg = "";
            ProductSecurityChecks lstPSC =
                this.GetProductSecurityChecks(strProductSecurityChecksXmlFilePath, ref strReturnMsg);
            if (lstPSC == null) { return lstFilteredPSCW; }
            if (lstPSC.ProductSecurityCheckList == null) { return lstFilteredPSCW; }
            if (lstPSC.ProductSecurityCheckList.Count == 0) { return lstFilteredPSCW; }

            // All wrappers are built before filtering, so every listed product's checker DLL is
            // loaded even when only one product is asked for.
            List<ProductSecurityCheckerWrapper> lstPSCW =
                this.GetProductSecurityCheckerWrappers(lstPSC.ProductSecurityCheckList, dicCPSubVersionsByCP);
            if (lstPSCW == null || lstPSCW.Count == 0) { return lstFilteredPSCW; }

            lstFilteredPSCW = this.GetProductSecurityCheckerWrappersByProduct(lstPSCW, strProductName);
            if (lstFilteredPSCW == null) { lstFilteredPSCW = new List<ProductSecurityCheckerWrapper>(); }

            return lstFilteredPSCW;
        }

        //---------------------------
        public ProductSecurityCheckerWrapper GetFirstProductSecurityCheckerWrapperByProduct(
            String strProductName,
            String strProductSecurityChecksXmlFilePath,
            Dictionary<CustomerProduct, List<CPSubVersion>> dicCPSubVersionsByCP, ref String strReturnMsg)
        {
            List<ProductSecurityCheckerWrapper> arListPSCW =
                this.GetProductSecurityCheckerWrappersByProduct(strProductName,
                    strProductSecurityChecksXmlFilePath, dicCPSubVersionsByCP, ref strReturnMsg);

            // Null means no match; strReturnMsg then shows whether the list file was missing or
            // unreadable, and is empty otherwise.
            if (arListPSCW == null || arListPSCW.Count == 0) { return null; }

            return arListPSCW[0];
        }

        //---------------------------
        public ProductSecurityCheckerWrapper GetProductSecurityCheckerWrapperByCPSubVersion(
            List<ProductSecurityCheckerWrapper> lstProductSecurityCheckerWrappers,
            CPSubVersion cpsv)
        {
            if (lstProductSecurityCheckerWrappers == null || lstProductSecurityCheckerWrappers.Count == 0) { return null; }
            if (cpsv == null) { return null; }

            foreach (ProductSecurityCheckerWrapper pscw in lstProductSecurityCheckerWrappers)
            {
                if (pscw == null) { continue; }
                if (pscw.CPSubVersionAssociated == null) { continue; }
                // A wrapper matches only when both the proprietary product name and the download
                // location name equal the given sub-version's, ignoring case; the first such
                // wrapper is returned.
                if (pscw.CPSubVersionAssociated.PropietaryProductName.ToUpper() != cpsv.PropietaryProductName.ToUpper()) { continue; }
                if (pscw.CPSubVersionAssociated.DownLocName.ToUpper() != cpsv.DownLocName.ToUpper()) { continue; }

                return pscw;
            }

            return null;
        }
    }
}
