/*
 * Holds a product offered for web download. To the base Product it adds a folder, three
 * per-account permission flags and a lazily loaded table of download locations. The
 * DownloadLocations getter fills that table once through ProductManager, passing the product names
 * and the three flags, and later reads reuse it until GetDownloadLocations(true) clears it. The
 * selection methods all work from that table: some filter it by version type, and others compare
 * entries against a given ProductVersion to find newer locations and the highest of them,
 * reporting the outcome and any failure message through an OperationResult. The constructors chain
 * from the shortest parameter list to the longest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using zenraVio.Results;

namespace zenraVio.Applications
{
	[Serializable]
	public partial class WebProduct : Product
	{
        private WebFolder m_wf = null;
        /// <summary>
        /// Cache of the loaded download locations; null means not loaded yet, and
        /// GetDownloadLocations(true) returns it to that state to force a reload.
        /// </summary>
        private Hashtable m_htDownloadLocations = null;
        /// <summary>
        /// The three flags are passed to ProductManager only at load time, so changing one after
        /// the table is loaded does not change DownloadLocations until the cache is cleared through
        /// GetDownloadLocations(true) or the setter.
        /// </summary>
        private bool m_bUntestedServiceReleaseUser = false;
        private bool m_bBetaUser = false;
        private bool m_bDevelopmentUser = false;

        public WebFolder WebFolder
        {
            get
            {
                return m_wf;
            }
            set
            {
                m_wf = value;
            }
        }

        public Hashtable DownloadLocations
        {
            get
            {
                // Loads only while the cache is null; the ref argument lets ProductManager assign
                // the field directly.
                if (m_htDownloadLocations == null)
                {
                    ProductManager.Instance.CreateDownLocationsByProduct(ref m_htDownloadLocations, Name, DisplayName, m_bUntestedServiceReleaseUser,
                                                                       m_bBetaUser, m_bDevelopmentUser);
                }

                // If loading still leaves null, a fresh empty table is returned but not stored, so
                // the next read tries loading again; callers never get null from this getter.
                if (m_htDownloadLocations == null)
                {
                    return new Hashtable();
                }

                return m_htDownloadLocations;
            }
            set
            {
                m_htDownloadLocations = value;
            }
        }

        public List<CDownloadLocation> DownloadLocationsList
        {
            get
            {
                List<CDownloadLocation> htDownloadLocations = new List<CDownloadLocation>();
                if (DownloadLocations == null || DownloadLocations.Count == 0)
                {
                    return htDownloadLocations;
                }

                // Values come out in Hashtable order, which is not defined; the cast needs every
                // value to be a CDownloadLocation, and null values pass through into the list.
                htDownloadLocations = DownloadLocations.Values.Cast<CDownloadLocation>().ToList();
                return htDownloadLocations;
            }
        }

        public List<CDownloadLocation> ReleaseDownloadLocations
        {
            get
            {
                List<CDownloadLocation> htDownloadLocations = DownloadLocationsList;
                // The filtering by version type is done by CDownloadLocationManager over the flat
                // list.
                return CDownloadLocationManager.Instance.GetDownloadLocationsBySoftwareVersionType(htDownloadLocations, softVersionType.Release);
            }
        }

        public List<CDownloadLocation> ReleaseAndServiceReleaseDownloadLocations
        {
            get
            {
                List<CDownloadLocation> htDownloadLocations = DownloadLocationsList;
                // This filter includes UntestedServiceRelease whatever the account flags are; the
                // flags only affected what ProductManager loaded.
                List<softVersionType> lstSoftVersionType = new List<softVersionType>() { softVersionType.Release, softVersionType.UntestedServiceRelease };
                return CDownloadLocationManager.Instance.GetDownloadLocationsBySoftwareVersionTypes(htDownloadLocations, lstSoftVersionType);
            }
        }

        public bool UntestedServiceReleaseUser
        {
            get
            {
                return m_bUntestedServiceReleaseUser;
            }
            set
            {
                m_bUntestedServiceReleaseUser = value;
            }
        }

        public bool BetaUser
        {
            get
            {
                return m_bBetaUser;
            }
            set
            {
                m_bBetaUser = value;
            }
        }

        public bool DevelopmentUser
        {
            get
            {
                return m_bDevelopmentUser;
            }
            set
            {
                m_bDevelopmentUser = value;
            }
        }

        /// <summary>
        /// Leaves the folder null and all three permission flags false.
        /// </summary>
        public WebProduct()
            : base()
        {
        }

		/// <summary>
		/// Does not set the permission flags, so ProductManager receives false for all three when
		/// the table is loaded.
		/// </summary>
		public WebProduct( int iProductId, string strName, string strDisplayName, bool bRestricted, string strDescription, bool bReleased, 
                           Hashtable htModules, WebFolder webFolder )
			: base( iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, htModules )
		{
            this.WebFolder = webFolder;
        }

        public WebProduct(int iProductId, string strName, string strDisplayName, bool bRestricted, string strDescription, bool bReleased,
                          Hashtable htModules, WebFolder webFolder, bool bUntestedServiceReleaseUser, bool bBetaUser, bool bDevelopmentUser )
            : base(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, htModules)
        {
            // The flags must be set before anything reads DownloadLocations, because the first
            // read passes them to ProductManager and caches the result.
            this.BetaUser = bBetaUser;
            this.DevelopmentUser = bDevelopmentUser;
            this.UntestedServiceReleaseUser = bUntestedServiceReleaseUser;
            this.WebFolder = webFolder;
        }

        /// <summary>
        /// Each longer constructor chains to the previous one and then sets only the properties it
        /// adds, so the earlier values are already in place.
        /// </summary>
        public WebProduct(int iProductId, string strName, string strDisplayName, bool bRestricted, string strDescription, bool bReleased,
                          bool bSupport64Bits, Hashtable htModules, WebFolder webFolder, bool bUntestedServiceReleaseUser, bool bBetaUser, bool bDevelopmentUser)
            : this(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, htModules, webFolder, bUntestedServiceReleaseUser, bBetaUser, bDevelopmentUser)
        {
            this.Support64Bits = bSupport64Bits;
        }

        public WebProduct(int iProductId, string strName, string strDisplayName, bool bRestricted, string strDescription, bool bReleased,
                          bool bSupport64Bits, bool bNeedsAdminRights, Hashtable htModules, WebFolder webFolder, bool bUntestedServiceReleaseUser, bool bBetaUser, bool bDevelopmentUser)
            : this(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, bSupport64Bits, htModules, webFolder, bUntestedServiceReleaseUser, bBetaUser, bDevelopmentUser)
        {
            this.NeedsAdminRights = bNeedsAdminRights;
        }

        public WebProduct(int iProductId, string strName, string strDisplayName, bool bRestricted, string strDescription, bool bReleased,
                          bool bSupport64Bits, bool bNeedsAdminRights, DateTime dtCreationDate, bool bIsOld, Hashtable htModules, WebFolder webFolder, bool bUntestedServiceReleaseUser, bool bBetaUser, bool bDevelopmentUser)
            : this(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, bSupport64Bits, bNeedsAdminRights, htModules, webFolder, bUntestedServiceReleaseUser, bBetaUser, bDevelopmentUser)
        {
            this.CreationDate = dtCreationDate;
            this.IsOld = bIsOld;
        }

        public WebProduct(int iProductId, string strName, string strDisplayName, bool bRestricted, string strDescription, bool bReleased,
                          bool bSupport64Bits, bool bNeedsAdminRights, DateTime dtCreationDate, bool bIsOld, bool bPreferLightSetup,
                          bool bIncludeCompanyDirectory, bool bHasNewArxDirectoryNameFormat, Hashtable htModules, WebFolder webFolder, bool bUntestedServiceReleaseUser, bool bBetaUser, bool bDevelopmentUser)
            : this(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, bSupport64Bits, bNeedsAdminRights, dtCreationDate, bIsOld, htModules, webFolder, bUntestedServiceReleaseUser, bBetaUser, bDevelopmentUser)
        {
            this.PreferLightSetup = bPreferLightSetup;
            this.IncludeCompanyDirectory = bIncludeCompanyDirectory;
            this.HasNewArxDirectoryNameFormat = bHasNewArxDirectoryNameFormat;
        }

        public WebProduct(int iProductId, string strName, string strDisplayName, bool bRestricted, string strDescription, bool bReleased,
                          bool bSupport64Bits, bool bNeedsAdminRights, DateTime dtCreationDate, bool bIsOld, bool bPreferLightSetup,
                          bool bIncludeCompanyDirectory, bool bHasNewArxDirectoryNameFormat, bool bRequiresPassword, Hashtable htModules, WebFolder webFolder, bool bUntestedServiceReleaseUser, bool bBetaUser, bool bDevelopmentUser)
            : this(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, bSupport64Bits, bNeedsAdminRights, dtCreationDate, bIsOld, bPreferLightSetup, bIncludeCompanyDirectory, bHasNewArxDirectoryNameFormat, htModules, webFolder, bUntestedServiceReleaseUser, bBetaUser, bDevelopmentUser)
        {
            this.RequiresPassword = bRequiresPassword;
        }

        public WebProduct(int iProductId, string strName, string strDisplayName, bool bRestricted, string strDescription, bool bReleased,
                          bool bSupport64Bits, bool bNeedsAdminRights, DateTime dtCreationDate, bool bIsOld, bool bPreferLightSetup,
                          bool bIncludeCompanyDirectory, bool bHasNewArxDirectoryNameFormat, bool bRequiresPassword, bool bUsesBundle,
                          Hashtable htModules, WebFolder webFolder, bool bUntestedServiceReleaseUser, bool bBetaUser, bool bDevelopmentUser)
                          : this(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, bSupport64Bits, bNeedsAdminRights, dtCreationDate, bIsOld, bPreferLightSetup, bIncludeCompanyDirectory, bHasNewArxDirectoryNameFormat, bRequiresPassword, htModules, webFolder, bUntestedServiceReleaseUser, bBetaUser, bDevelopmentUser)
        {
            UsesBundle = bUsesBundle;
        }

        /// <summary>
        /// Release passes unconditionally, each of the other three types passes only when its
        /// matching flag is true, and any other softVersionType value fails. Example: Beta with
        /// bBetaUser false returns false.
        /// </summary>
        private bool IsVersionTypeValid(softVersionType eSoftVersionType, bool bUntestedServiceReleaseUser, bool bBetaUser, bool bDevelopmentUser)
        {
            if (eSoftVersionType == softVersionType.Release)
            {
                return true;
            }

            if (eSoftVersionType == softVersionType.UntestedServiceRelease && bUntestedServiceReleaseUser)
            {
                return true;
            }

            if (eSoftVersionType == softVersionType.Beta && bBetaUser)
            {
                return true;
            }

            if (eSoftVersionType == softVersionType.Development && bDevelopmentUser)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the highest entry of exactly versionType, comparing Version first, then
        /// ServicePack, then Build; returns null when no entry matches.
        /// </summary>
        public CDownloadLocation GetMajorDownloadLocation(softVersionType versionType)
        {
            System.Collections.Hashtable htDownLocations = DownloadLocations;
            if (htDownLocations == null)
            {
                return null;
            }

            CDownloadLocation downMajor = null;

            // Null values and entries of another type are skipped.
            foreach (CDownloadLocation down in htDownLocations.Values)
            {
                if (down == null || down.SoftVersionType != versionType)
                {
                    continue;
                }

                // The first matching entry seeds the pick, and later entries replace it only when
                // they are strictly higher.
                if (downMajor == null)
                {
                    downMajor = down;
                }
                else
                {
                    if (down.FullVersion.Version < downMajor.FullVersion.Version)
                    {
                        continue;
                    }

                    // Example: against a pick of Version 5, ServicePack 2, Build 9, an entry with
                    // Version 6 replaces it on Version alone, one with ServicePack 3 replaces it
                    // on ServicePack, and one with Build 12 replaces it on Build.
                    if (down.FullVersion.Version > downMajor.FullVersion.Version)
                    {
                        downMajor = down;
                        continue;
                    }

                    //equals version
                    if (down.FullVersion.ServicePack < downMajor.FullVersion.ServicePack)
                    {
                        continue;
                    }

                    if (down.FullVersion.ServicePack > downMajor.FullVersion.ServicePack)
                    {
                        downMajor = down;
                        continue;
                    }

                    //equals service pack
                    if ((down.FullVersion.Build > downMajor.FullVersion.Build && down.FullVersion.Build > downMajor.FullVersion.Build))
                    {
                        downMajor = down;
                    }
                }
            }

            return downMajor;
        }

        /// <summary>
        /// Picks the newest location the given permission allows and, where versions tie, prefers
        /// the less basic type. Entries come from GetDownloadLocations(false), so the cached table
        /// is reused.
        /// </summary>
        public CDownloadLocation GetMajorDownloadLocationBasedOnMoreBasicSoftwareVersionType(SoftwarePermission softPermission)
        {
            Hashtable htdownLocs = GetDownloadLocations(false);
            if (htdownLocs == null || htdownLocs.Count == 0)
            {
                return null; //no any newer DownloadLocation available
            }

            CDownloadLocation downMajor = null;

            // A null permission is replaced by a default SoftwarePermission, whose flags then
            // decide which non-release types are allowed.
            if (softPermission == null)
            {
                softPermission = new SoftwarePermission();
            }

            foreach (CDownloadLocation down in htdownLocs.Values)
            {
                if (down == null)
                {
                    continue;
                }

				// Development, Beta and UntestedServiceRelease entries are dropped unless the
				// permission grants that type; Release and any other type always go on.
				if ( down.SoftVersionType == softVersionType.Development && !softPermission.Development )
				{
					continue;
				}

				if ( down.SoftVersionType == softVersionType.Beta && !softPermission.Beta )
				{
					continue;
				}

				if ( down.SoftVersionType == softVersionType.UntestedServiceRelease && !softPermission.UntestedServiceRelease )
				{
					continue;
				}

                if (downMajor == null)
                {
                    downMajor = down;
                    continue;
                }

                // Entries that ProductVersion.IsProductVersion1MajorOrEqualToVersion2 rejects
                // against the current pick are skipped, and entries that
                // IsProductVersion1MajorToVersion2 accepts replace it.
                if (!ProductVersion.IsProductVersion1MajorOrEqualToVersion2(down.FullVersion, downMajor.FullVersion))
                {
                    continue;
                }

                if (ProductVersion.IsProductVersion1MajorToVersion2(down.FullVersion, downMajor.FullVersion))
                {
                    downMajor = down;
                }

                // After a replacement above, the checks below compare the new pick with itself and
                // it stays. Otherwise the entry passed the first helper but not the second, and
                // the type decides: a Development pick is kept, a Beta pick yields only to
                // Development, an UntestedServiceRelease pick yields only to Development or Beta,
                // and a Release pick yields to any non-Release type. Example: with a pick of 6.0
                // Release, a permitted 6.0 Beta entry becomes the pick.
                if (downMajor.SoftVersionType == softVersionType.Development)
                {
                    continue;
                }

                if (downMajor.SoftVersionType == softVersionType.Beta && down.SoftVersionType != softVersionType.Development )
                {
                    continue;
                }

                if (downMajor.SoftVersionType == softVersionType.UntestedServiceRelease && down.SoftVersionType != softVersionType.Development && down.SoftVersionType != softVersionType.Beta)
                {
                    continue;
                }

                if (downMajor.SoftVersionType == softVersionType.Release && down.SoftVersionType == softVersionType.Release)
                {
                    continue;
                }

                downMajor = down;
            }

            return downMajor;
        }

        /// <summary>
        /// Builds a heading followed by three lines, one for each non-release permission flag,
        /// showing the type's display name and Yes or No. bAddTabToLine puts one tab before each of
        /// those three lines but not before the heading. Example with only Beta set: the heading,
        /// then untested service release No, beta Yes, development No.
        /// </summary>
        public string GetSoftwarePermissionsAssignedMsg(bool bAddTabToLine = false)
        {
            string tabEveryLine = "";
            if (bAddTabToLine)
            {
                tabEveryLine += "\t";
            }

			string strUntestedServiceRelease = CDownloadLocation.GetDispayNameBySoftVersionType( softVersionType.UntestedServiceRelease );
			string strBeta = CDownloadLocation.GetDispayNameBySoftVersionType( softVersionType.Beta );
			string strDevelopment = CDownloadLocation.GetDispayNameBySoftVersionType( softVersionType.Development );
			// Only the heading goes through Translator.TM; the display names come from
			// CDownloadLocation, and Yes and No are literal.
			return Translator.TM( "|Software permissions assigned to account:|" ) + "\n" +
				tabEveryLine + strUntestedServiceRelease + ": " + (this.m_bUntestedServiceReleaseUser ? "Yes" : "No") + "\n" +
				tabEveryLine + strBeta + ": " + (this.m_bBetaUser ? "Yes" : "No") + "\n" +
				tabEveryLine + strDevelopment + ": " + (this.m_bDevelopmentUser ? "Yes" : "No");
        }

        /// <summary>
        /// Collects the download locations newer than pv, keyed by Name, and reports the outcome
        /// through operRes. Comparison goes Version, then ServicePack, then Build, and when Version
        /// and ServicePack are equal, bCheckSameVersion decides whether an equal Build counts. A
        /// null operRes is replaced by a local one, so the caller then sees no outcome.
        /// </summary>
        public System.Collections.Hashtable GetNewerDownloadLocations(ProductVersion pv, bool bCheckSameVersion, zenraVio.Results.OperationResult operRes)
        {
            if (operRes == null)
            {
                operRes = new zenraVio.Results.OperationResult();
            }

            string strFailedMessage = "";

            // Seeds IsProductVersionUpdatedKey as false before the scan; it turns true only when,
            // with bCheckSameVersion false, an entry matches pv's exact Version, ServicePack and
            // Build.
            operRes.Entries.Add(ProductVersion.IsProductVersionUpdatedKey, false);
            bool bCurrVersionIs5Equals5 = false;
            try
            {
                Hashtable htdownLocs = this.DownloadLocations;
                if (htdownLocs == null || htdownLocs.Count == 0)
                {
                    // This failure path and the one below fill strFailedMessage, which the finally
                    // block copies into operRes along with Result false.
                    strFailedMessage = Translator.TM("|There is no any newer download location available to update the product version: " + pv.FullVersion + " based on the software permissions assigned to your account.|");
                    strFailedMessage += "\n\n" + GetSoftwarePermissionsAssignedMsg();
                    return null; //no any newer DownloadLocation available
                }

                Hashtable htDownLocsNewer = new Hashtable();
                foreach (CDownloadLocation down in htdownLocs.Values)
                {
                    if (down == null)
                    {
                        continue;
                    }

                    //major version case:
                    if (down.FullVersion.Version < pv.Version)
                    {
                        continue;
                    }

                    // Example: for pv with Version 5, ServicePack 2 and Build 10, a Version 6
                    // entry is added here, a Version 4 entry was skipped above, and a Version 5
                    // entry goes on to the ServicePack and Build tests.
                    if (down.FullVersion.Version > pv.Version)
                    {
                        // Hashtable.Add throws ArgumentException if two entries share a Name.
                        htDownLocsNewer.Add(down.Name, down);
                        continue;
                    }

                    //The minor version number case (equals version number of product version object):
                    if (down.FullVersion.ServicePack < pv.ServicePack)
                    {
                        continue;
                    }

                    if (down.FullVersion.ServicePack > pv.ServicePack)
                    {
                        htDownLocsNewer.Add(down.Name, down);
                        continue;
                    }

                    //The subversion number case (equals minor version number of product version object):
                    if (bCheckSameVersion == false)//user is selecting a download location of a given product
                    {
                        if (down.FullVersion.Build == pv.Build)
                        {
                            operRes.SetEntry(ProductVersion.IsProductVersionUpdatedKey, true);
                        }
                        // Example: for pv with Build 10, an entry with Build 10 sets the key and
                        // is skipped, Build 11 is added, and Build 9 is skipped.
                        if (down.FullVersion.Build <= pv.Build)
                        {
                            continue;
                        }
                    }
                    else //check if the current version is the newest one.
                    {
                        if (down.FullVersion.Build < pv.Build)
                        {
                            continue;
                        }
                    }

                    htDownLocsNewer.Add(down.Name, down);
                }

                if (operRes.ExistsEntry(ProductVersion.IsProductVersionUpdatedKey))
                {
                    bCurrVersionIs5Equals5 = operRes.GetEntry<bool>(ProductVersion.IsProductVersionUpdatedKey);
                }

                // When pv itself matched an entry and nothing is newer, the method returns an
                // empty table rather than null, and the operation counts as successful.
                if (htDownLocsNewer.Count == 0 && bCurrVersionIs5Equals5 == false)
                {
                    strFailedMessage = Translator.TM("|There is no any newer download location available to update the product version: " + pv.ToString() + " based on the software permissions assigned to your account.|");
                    strFailedMessage += "\n\n" + GetSoftwarePermissionsAssignedMsg();
                    return null; //no any newer DownloadLocation available
                }

                return htDownLocsNewer;
            }
            finally
            {
                // Runs on every exit, including the early return above. Result is false only when
                // a failure message was set and pv did not match an entry; otherwise it is true.
                if (!bCurrVersionIs5Equals5 && !string.IsNullOrEmpty(strFailedMessage))
                {
                    operRes.Message = strFailedMessage;
                    operRes.Result = false;
                }
                else
                {
                    operRes.Result = true;
                }
            }
        }

        /// <summary>
        /// Uses a throwaway OperationResult, so the failure message and the updated flag are not
        /// visible to the caller.
        /// </summary>
        public System.Collections.Hashtable GetNewerDownloadLocations(ProductVersion pv, bool bCheckSameVersion)
        {
            OperationResult op = new OperationResult();
            return GetNewerDownloadLocations(pv, bCheckSameVersion, op);
        }

        public System.Collections.Hashtable GetNewerDownloadLocations(ProductVersion pv)
        {
            // Defaults bCheckSameVersion to false, so pv's own version is excluded from the
            // result.
            return GetNewerDownloadLocations(pv, false);
        }

        /// <summary>
        /// Finds the entry for pv among all loaded locations by delegating to
        /// CDownloadLocationManager; returns null when the table is empty.
        /// </summary>
        public CDownloadLocation GetDownLocByProductVersion(ProductVersion pv, bool bCheckSameVersion, zenraVio.Results.OperationResult operRes)
        {
            if (operRes == null)
            {
                operRes = new zenraVio.Results.OperationResult();
            }

            Hashtable htdownLocs = this.DownloadLocations;
            if (htdownLocs == null || htdownLocs.Count == 0)
            {
                return null; //no any newer DownloadLocation available
            }

            List<CDownloadLocation> htDownLocationsList= htdownLocs.Values.Cast<CDownloadLocation>().ToList();
            return CDownloadLocationManager.Instance.GetDownloadLocationByProductVersion(htDownLocationsList, pv);
		}

		/// <summary>
		/// Narrows the locations to those newer than pv, then lets CDownloadLocationManager pick
		/// the highest of them. operRes is passed through, so the caller sees the same Result and
		/// message that GetNewerDownloadLocations set.
		/// </summary>
		public CDownloadLocation GetMajorDownLocFromNewerDownLocs( ProductVersion pv, bool bCheckSameVersion, zenraVio.Results.OperationResult operRes)
		{
			if ( operRes == null )
			{
				operRes = new zenraVio.Results.OperationResult();
            }

            var htDownLocsNewer = GetNewerDownloadLocations(pv, bCheckSameVersion, operRes);
            // An empty newer table, such as when pv is already the newest, yields null here even
            // though operRes.Result was set to true.
            if (htDownLocsNewer == null || htDownLocsNewer.Count == 0)
            {
                return null; //no any newer DownloadLocation available
            }

            return CDownloadLocationManager.Instance.GetMajorDownloadLocation(htDownLocsNewer);
        }

        /// <summary>
        /// Uses its own OperationResult, so any failure message stays hidden from the caller.
        /// </summary>
        public CDownloadLocation GetMajorDownLocFromNewerDownLocs(ProductVersion pv, bool bCheckSameVersion)
        {
            OperationResult op = new OperationResult();
            return GetMajorDownLocFromNewerDownLocs(pv, bCheckSameVersion, op);
        }

        public CDownloadLocation GetMajorDownLocFromNewerDownLocs(ProductVersion pv)
        {
            return GetMajorDownLocFromNewerDownLocs(pv, false);
        }

		 /// <summary>
		 /// Returns the cached table, first reloading it from ProductManager when bRefresh is true;
		 /// the result is never null.
		 /// </summary>
		 public Hashtable GetDownloadLocations( bool bRefresh )
        {
            if(bRefresh)
            {
                // Clearing the field makes the DownloadLocations getter below load again with the
                // current permission flags.
                this.m_htDownloadLocations = null; //in order to refresh Download Locations
            }

            Hashtable htdownLocs = this.DownloadLocations;
            if(htdownLocs == null)
            {
                htdownLocs = new Hashtable();
            }

            return htdownLocs;
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
