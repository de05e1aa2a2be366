/*
 * Acts as the single switchboard between this library and the CAD host. Callers reach it through
 * the static Imp instance, which starts as a plain Portal. Its virtual methods return neutral
 * results: the unchanged input for translation and unit conversion, false, empty arrays, null, or
 * an exception. A host assigns its own subclass to Imp to supply real behaviour, and from then on
 * PortalTranslation, BubleWindowManager and ExtractInfo all reach the override. A few non-virtual
 * helpers build on the virtual ones, such as form setup with icon and translation, and the string
 * overload of showBubleWindow.
 */
using zenraVio;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using lordaLio.Collections;
using lordaLio.Cad.API;
using System.Drawing;

namespace gartaNix
{
    public class Portal
    {

        #region Members

        static Portal theOne;

        #endregion


        #region Constructor

        /// <summary>
        /// Protected so that only subclasses can be created outside this class; the static
        /// constructor supplies the default instance.
        /// </summary>
        protected Portal()
        {
        }

        /// <summary>
        /// Runs once before Portal is first used, so Imp already holds a default instance before
        /// any host replaces it.
        /// </summary>
        static Portal()
        {
            theOne = new Portal();
        }

        public static Portal Imp
        {
            get { return theOne; }
            set { theOne = value; }
        }

        #endregion




        #region Language manager Methods


        /// <summary>
        /// The base versions return the input unchanged, so with no host installed, keys keep their
        /// pipe delimiters on screen.
        /// </summary>
        public virtual string TM(string str)
        {
            return str;
        }

        public virtual string UnTranslate(string str)
        {
            return str;
        }

        /// <summary>
        /// Wraps the text in pipe delimiters, the key form used by the translation calls throughout
        /// this code, before translating; for example, "Close" becomes "|Close|".
        /// </summary>
        public string TMA(string str)
        {
            return TM("|" + str + "|");
        }

        #endregion



        #region Other methods

        public virtual void cadPrintf(string str)
        {
        }

        public virtual string garviNixInstallPath()
        {
            return GalvatecIO.GetDefaultPath;
        }

        public virtual string garviNixCompanyPath()
        {
            return GalvatecIO.GetDefaultPath;
        }

        public virtual int getRunningCadVersion()
        {
            return 0;
        }

        public virtual string garvinixLanguageCode()
        {
            return "en";
        }

        public virtual bool isFPSecDeveloperAllowed()
        {
            return false;
        }

        public virtual bool isMaterialAvailable(string strName)
        {
            return false;
        }

        public virtual bool renderUvMapAndMaterial(Control ctrlCaller, bool bMapFront, double dScaleU, double dScaleV, IntPtr iMatId, bool bApplyRandomnessToFrontFaceOrigin)
        {
            return false;
        }

        public virtual string[] getAcadMaterials()
        {
            return new string[] { };
        }

        public virtual string createMaterial(string strName, string strDesc, string strTexturePath, double dOpacity,
                                             double dScale, int iRed, int iGreen, int iBlue)
        {
            return new String(new Char[] { });
        }

        /// <summary>
        /// These map and area accessors have no base behaviour and throw until a host subclass
        /// overrides them.
        /// </summary>
        public virtual object extractMapFromDbMapObject(IntPtr objId)
        {
            throw new Exception("extractMapFromDbMapObject function is not implemented");
        }

        public virtual bool setMapToDbMapObject(IntPtr objId, object pManagedMap)
        {
            throw new Exception("setMapToDbMapObject function is not implemented");
        }

        public virtual object getMapFromTslInstance(IntPtr objId)
        {
            throw new Exception("getMapFromTslInstance function is not implemented");
        }

        public virtual double extractAreaFromObject(IntPtr objId)
        {
            throw new Exception("extractAreaFromObject function is not implemented");
        }

        /// <summary>
        /// Returns the Icon from the given resource. 
        /// </summary>
        /// <param name="resourcePath">The path to the resource.If the resource contain folders the
        /// path has to begin with the Namespace name 
        /// </param>
        /// <returns>Icon from the given resource.</returns>
        public Icon GetGalvatecIconResource(string resourcePath)
        {
            // Looks the resource up in this assembly only, and returns null when no resource of
            // that name exists.
            System.Reflection.Assembly thisExe;
            thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            if (thisExe == null)
                return null;

            System.IO.Stream file = thisExe.GetManifestResourceStream(resourcePath);
            if (file == null)
                return null;

            return new Icon(file);
        }

        public Icon GetGalvatecIcon
        {
            // Builds a new Icon from the embedded resource on every access.
            get { return GetGalvatecIconResource("gartaNix.resources.galvatec.ico"); }
        }

        /// <summary>
        /// Registers an Initialize Form when the Forms is loaded in order to get an homogeneous
        /// way to show GalvatecForms and setup theme, icon, etc. 
        /// </summary>
        /// <param name="form"></param>
        public void InitializeForm(Form form)
        {
            // Must be called before the form loads; each call adds another handler, so calling it
            // twice runs the setup twice.
            form.Load += new System.EventHandler(InitializeGalvatecForm);
        }

        public void InitializeGalvatecForm(object sender, System.EventArgs e)
        {
            // Senders that aren't forms are silently ignored.
            Form form = sender as Form;
            if (form != null)
            {
                form.Icon = GetGalvatecIcon;
                FormTranslator.translateForm(form);  // Translate
            }
        }

        public virtual void ReportALine(string output, Boolean showDialog)
        {
            // The text is wrapped in pipes and translated before display; showDialog isn't read,
            // and the box uses right-to-left reading order.
            MessageBox.Show(Imp.TM("|" + output + "|"), "", MessageBoxButtons.OK, MessageBoxIcon.Information,
            MessageBoxDefaultButton.Button1, MessageBoxOptions.RtlReading);
        }

        public virtual string realToString(double dValue)
        {
            return dValue.ToString();
        }

        public virtual bool stringToReal(string str, ref double dValue)
        {
            bool retVal = true;
            try
            {
                // Parses with the current culture. On failure, dValue keeps its previous value and
                // false is returned; a null string converts to 0 and counts as success.
                dValue = Convert.ToDouble(str);
            }
            catch (System.Exception)
            {
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// The base unit conversions are identity functions, so values pass through unchanged
        /// unless a host overrides them.
        /// </summary>
        public virtual double currentUnitToMm(double dValue)
        {
            return dValue;
        }

        public virtual double mmToCurrentUnit(double dValue)
        {
            return dValue;
        }

        /// <summary>
        /// The base version always picks the metric value; for example, defaultValue(10, 0.5)
        /// returns 10.
        /// </summary>
        public virtual double defaultValue(double dValMm, double dValInch)
        {
            return dValMm;
        }

        public virtual bool assureExtrusionProfileIsPresent(object pMgdObjAcadDatabase, string strName)
        {
            return false;
        }

        public virtual bool importTSL(string strTslName, string strFullPath, bool bOverwriteExisting)
        {
            return false;
        }

        public virtual bool importTSLIfOldVersion(object pMgdObjAcadDatabase, string strTslName, int nMajorVersionRequired, int nMinorVersionRequired)
        {
            return false;
        }

        public virtual bool callMapIO(object pMgdObjAcadDatabase, string strTslName, string strExecuteKey, HsbMap map)
        {
            return false;
        }

        [Obsolete("Use dbComposeModelX instead")]
        public virtual HsbMap dbComposeModelMap(object pMgdObjAcadDatabase, ModelMapComposeSettings composeSettings, List<IntPtr> entities)
        {
            return null;
        }

        [Obsolete("Use dbInterpretModelX instead")]
        public virtual List<IntPtr> dbInterpretModelMap(object pMgdObjAcadDatabase, ModelMapInterpretSettings interpretSettings, HsbMap inputMap)
        {
            return null;
        }

        [Obsolete("Use dbInterpretModelX instead")]
        public virtual List<IntPtr> dbInterpretModelMap(object pMgdObjAcadDatabase, ModelMapInterpretSettings interpretSettings, HsbMap inputMap, HsbMap originalToNewHandleLookupMap)
        {
            return null;
        }

        public virtual HsbMap dbComposeModelX(object pMgdObjAcadDatabase, CadModelComposeSettings composeSettings, List<IntPtr> entities)
        {
            return null;
        }

        public virtual List<IntPtr> dbInterpretModelX(object pMgdObjAcadDatabase, CadModelInterpretSettings interpretSettings, HsbMap inputMap)
        {
            return null;
        }

        public virtual List<IntPtr> dbInterpretModelX(object pMgdObjAcadDatabase, CadModelInterpretSettings interpretSettings, HsbMap inputMap, HsbMap originalToNewHandleLookupMap)
        {
            return null;
        }

        public virtual bool importModel(HsbMap inputMap)
        {
            return false;
        }

        public virtual void processRecalcEntitiesNow(string strCmd)
        {
        }

        public virtual bool decodeThumbnailString(string strImage, ref Bitmap bmp)
        {
            return false;
        }

        public virtual unsafe belviTor.TslInfo[] getListOfTslsInDocument(void* pDoc)
        {
            return null;
        }

        /// <summary>
        /// Returns true only after the user confirms a file, and then clears strTslCatalogEntry; on
        /// cancel, both ref values are left unchanged.
        /// </summary>
        public virtual bool showSelectTslDialog(ref string strTslName, ref string strTslCatalogEntry)
        {
            try
            {
                // Only .mcr files are offered, and the filter label uses the translated word for
                // files.
                OpenFileDialog fdSelectTslFile = new OpenFileDialog();

                string filesString = Imp.TM("|files|");
                fdSelectTslFile.Filter = "TSL " + filesString + " (*.mcr)|*.mcr";
                fdSelectTslFile.FileName = "";
                if (fdSelectTslFile.ShowDialog() != DialogResult.OK)
                    return false;

                FileInfo fiTslFileInfo = new FileInfo(fdSelectTslFile.FileName);
                // Drops the last four characters, so "Wall.mcr" becomes "Wall"; a name shorter
                // than four characters throws and ends in the catch below, which returns false.
                strTslName = fiTslFileInfo.Name.Substring(0, fiTslFileInfo.Name.Length - 4);    // remove extension
                strTslCatalogEntry = "";

                return true;
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported as false rather than thrown to the caller.
                ExceptionHandler.Log(ex, true);
            }
            return false;
        }

        public virtual bool launchNewerTSLsSearchForCurrentDocument(bool bAutomaticSearch)
        {
            return true;
        }

        /// <summary>
        /// The base version throws NotSupportedException instead of returning a result.
        /// </summary>
        public virtual bool getFloorsToCarry(object pMgdObjAcadDatabase, List<IntPtr> openingIds, bool determineMaxFloorFromIdList, Dictionary<IntPtr, int> results)
        {
            throw new NotSupportedException();
        }

        #endregion

        public virtual bool getDistanceAction(Control ctrlCaller, ref double dValue)
        {
            return false;
        }

        public unsafe bool showBubleWindow(String strTitle, String strText, int iIconType)
        {
            // Builds a control with no link and no callback, and shows it without a document.
            BubbleWindowControl bubleWinControl = new BubbleWindowControl();
            bubleWinControl.Title = strTitle;
            bubleWinControl.Text = strText;
            bubleWinControl.IconType = iIconType;
            return showBubleWindow(bubleWinControl, null);
        }


        /// <summary>
        /// The base version shows nothing and reports success; BubleWindowManager reaches the
        /// host's override through Imp, passing the stored document id.
        /// </summary>
        public virtual unsafe bool showBubleWindow(BubbleWindowControl bubleWinControl, void* pDocumentId)
        {
            return true;
        }


        public bool isEngBetaUser(String str)
        {
            return true;
        }

        public bool isGalvatecStaff(String str)
        {
            if (Build.getGalvatecIdKey() != str)
                return false;
            return true;
        }


        /// <summary>
        /// The base catalog and profile queries return empty arrays, never null, so callers can
        /// iterate them directly.
        /// </summary>
        public virtual String[] getExtrusionProfileArray()
        {
            return new String[] { };
        }


        /// <summary>
        /// Unlike the other name lists, the two wall definition queries return a one-element array
        /// holding "test".
        /// </summary>
        public virtual String[] getLogWallDefinitionNames()
        {
            String[] valueStrings = new String[] { "test" };
            return valueStrings;
        }

        public virtual String[] getStickFrameWallDefinitionNames()
        {
            String[] valueStrings = new String[] { "test" };
            return valueStrings;
        }

        public virtual String[] getLogWallConnectionsFromToolCatalog()
        {
            return new String[] { };
        }

        /// <summary>
        /// The base version leaves all three ref strings untouched and returns true.
        /// </summary>
        public virtual bool currentGroupSet(bool bLaunch, ref String strHouse, ref String strFloor, ref String srrGroup)
        {
            return true;
        }

        public virtual String[] getLogOpeningCatalogEntryNames()
        {
            return new String[] { };
        }

        public virtual String SecurityPassportUser()
        {
            return "-1";
        }


        public virtual bool isModuleExposed(String strModuleName)
        {
            return false;
        }

    }
}
