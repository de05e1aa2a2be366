/*
 * Keeps a process-wide list of installed AutoCAD versions, each with a flag saying whether it is
 * selected for updating. The static constructor builds the list from the release strings in
 * TalneNexSettings and then applies the saved selections, so the list is ready before any public
 * method runs. It always reads the 32-bit list and reads the 64-bit list only in a 64-bit process.
 * Callers then query or toggle entries by AcadVersion, collect the selected ones with
 * GetAutocadVersionsToUpdate, and write every entry's flag back with SaveAcadVersionsUpdateOption.
 * Nothing here removes entries once added.
 */
using zenraVio;
using zenraVio.Acad;
using zenraVio.Hardware;
using zenraVio.Updating;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace talneNex
{
    /// <summary>
    /// Class to manage the autocad versions.
    /// </summary>
    public class AutocadVersionManager
    {
        #region Variables

        /// <summary>
        /// Holds only AutocadVersion objects, in the order they were added, with 32-bit entries
        /// before 64-bit ones. Because it is an untyped ArrayList, readers cast each element, and
        /// every lookup is a linear scan.
        /// </summary>
        private static ArrayList m_arAcadVersionInstalled = new ArrayList();

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        static AutocadVersionManager()
        {
            // Runs once, before the first access to any static member. Exceptions are caught and
            // shown instead of rethrown, so the type still initialises and keeps whatever entries
            // were added before the failure.
            try
            {
                // Entries built from the 32-bit list get OSPlatform.Win32 and those from the
                // 64-bit list get OSPlatform.x64. So the same release string in both lists can
                // give one entry per platform.
                FillAcadVersionsInstalled(TalneNexSettings.Instance.X86AcadVersions, OSPlatform.Win32);
            
                if (ProcessPlatform.Is64Bit())
                {
                    FillAcadVersionsInstalled(TalneNexSettings.Instance.X64AcadVersions, OSPlatform.x64);
                }

                //First time
                ConfigureAcadVersionsToUpdate();
            }
            catch (Exception ex)
            {
                // DefaultDesktopOnly shows the box on the active desktop without an owner window.
                // Only the exception's message text is displayed.
                MessageBox.Show(ex.Message, System.Windows.Forms.Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Function to fill the acad versions.
        /// </summary>
        private static void FillAcadVersionsInstalled(string[] arStrAcadVersions, OSPlatform osPlatform)
        {
            // A null or empty array leaves the list unchanged.
            if (arStrAcadVersions == null)
            {
                return;
            }

            if (arStrAcadVersions.Length == 0)
            {
                return;
            }

            AutocadVersion acadVersion = null;
            foreach (string strAcadVersion in arStrAcadVersions)
            {
                // Matching is exact and case-sensitive. "R15.0" through "R15.3" all map to
                // AutocadVersion2000, and each later release string maps to one class. Anything
                // else, such as "r18.0" or " R18.0", hits the continue and adds nothing.
                if (strAcadVersion == "R15.0")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2000(osPlatform);
                }
                else if (strAcadVersion == "R15.1")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2000(osPlatform);
                }
                else if (strAcadVersion == "R15.2")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2000(osPlatform);
                }
                else if (strAcadVersion == "R15.3")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2000(osPlatform);
                }
                else if (strAcadVersion == "R16.0")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2004(osPlatform);
                }
                else if (strAcadVersion == "R16.1")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2005(osPlatform);
                }
                else if (strAcadVersion == "R16.2")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2006(osPlatform);
                }
                else if (strAcadVersion == "R17.0")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2007(osPlatform);
                }
                else if (strAcadVersion == "R17.1")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2008(osPlatform);
                }
                else if (strAcadVersion == "R17.2")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2009(osPlatform);
                }
                else if (strAcadVersion == "R18.0")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2010(osPlatform);
                }
                else if (strAcadVersion == "R18.1")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2011(osPlatform);
                }
                else if (strAcadVersion == "R18.2")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2012(osPlatform);
                }
                else if (strAcadVersion == "R19.0")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2013(osPlatform);
                }
                else if (strAcadVersion == "R19.1")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2014(osPlatform);
                }
                else if (strAcadVersion == "R20.0")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2015(osPlatform);
                }
                else if (strAcadVersion == "R20.1")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2016(osPlatform);
                }
                else if (strAcadVersion == "R21.0")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2017(osPlatform);
                }
                else if (strAcadVersion == "R22.0")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2018(osPlatform);
                }
                else if (strAcadVersion == "R23.0")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2019(osPlatform);
                }
                else if (strAcadVersion == "R23.1")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2020(osPlatform);
                }
                else if (strAcadVersion == "R24.0")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2021(osPlatform);
                }
                else if (strAcadVersion == "R24.1")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2022(osPlatform);
                }
                else if (strAcadVersion == "R24.2")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2023(osPlatform);
                }
                else if (strAcadVersion == "R24.3")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2024(osPlatform);
                }
                else if (strAcadVersion == "R25.0")
                {
                    acadVersion = new zenraVio.Acad.AutocadVersion2025(osPlatform);
                }
                else
                {
                    continue;
                }

                // ArrayList.Contains compares with Equals. Whether "R15.0" and "R15.1" (both
                // AutocadVersion2000) give one entry or two therefore depends on how
                // AutocadVersion defines equality; under reference equality each new object counts
                // as distinct.
                if (!m_arAcadVersionInstalled.Contains(acadVersion))
                {
                    m_arAcadVersionInstalled.Add(acadVersion);
                }
            }
        }

        /// <summary>
        /// Function to know if the version is installed.
        /// </summary>
        public static bool IsVersionInstalled(zenraVio.Acad.AcadVersion acadVersion)
        {
            // Compares each entry's GetVersion() with the requested value. It returns true at the
            // first match and false for an empty list.
            foreach (zenraVio.Acad.AutocadVersion version in m_arAcadVersionInstalled)
            {
                if (version.GetVersion() == acadVersion)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Function to know if the version is selected to update
        /// </summary>
        public static bool IsSelectedToUpdate(zenraVio.Acad.AcadVersion acadVersion)
        {
            // Returns the Update flag of the first entry whose GetVersion() matches. A version
            // with no entry reports false rather than failing.
            foreach (zenraVio.Acad.AutocadVersion version in m_arAcadVersionInstalled)
            {
                if (version.GetVersion() == acadVersion)
                {
                    return version.Update;
                }
            }

            return false;
        }

        /// <summary>
        /// Function to set the update option to true or false.
        /// </summary>
        public static void SetAcadVersionUpdateOption(zenraVio.Acad.AcadVersion acadVersion, bool bUpdate)
        {
            // Changes only the first matching entry and then stops. A version with no entry is
            // ignored without error.
            foreach (zenraVio.Acad.AutocadVersion version in m_arAcadVersionInstalled)
            {
                if (version.GetVersion() == acadVersion)
                {
                    version.Update = bUpdate;
                    return;
                }
            }
        }

        /// <summary>
        /// Function to get the autocad versions to update.
        /// </summary>
        public static List<AutocadVersion> GetAutocadVersionsToUpdate()
        {
            // Builds a new list on each call, but its elements are the stored objects. Setting
            // Update on them therefore changes the shared state.
            List<AutocadVersion> lstAutocadVersionsToUpdate = new List<AutocadVersion>();

            if (m_arAcadVersionInstalled == null || m_arAcadVersionInstalled.Count == 0)
            {
                return lstAutocadVersionsToUpdate;
            }

            foreach (AutocadVersion acadVersion in m_arAcadVersionInstalled)
            {
                // Skips null entries, unselected entries and entries already added (compared by
                // Equals). The result keeps the stored order, with 32-bit entries first.
                if (acadVersion == null)
                {
                    continue;
                }

                if (!acadVersion.Update)
                {
                    continue;
                }

                if (lstAutocadVersionsToUpdate.Contains(acadVersion))
                {
                    continue;
                }

                lstAutocadVersionsToUpdate.Add(acadVersion);
            }

            return lstAutocadVersionsToUpdate;
        }

        /// <summary>
        /// Function to save the acad versions update options.
        /// </summary>
        public static void SaveAcadVersionsUpdateOption()
        {
            if (m_arAcadVersionInstalled == null)
            {
                return;
            }

            // Copies every entry, selected or not, into a typed list, so the settings receive both
            // the chosen and the rejected versions.
            List<AutocadVersion> lstAutocadVersions = m_arAcadVersionInstalled.Cast<AutocadVersion>().ToList();

            //Save the associated acad version list
            TalneNexSettings.Instance.SaveAutocadVersionsUpdateOption(lstAutocadVersions);
        }

        /// <summary>
        /// Function to configure of the acad versions to update.
        /// </summary>
        private static void ConfigureAcadVersionsToUpdate()
        {
            try
            {
                // A null from the settings is treated as an empty list, so the Contains checks
                // below can run.
                List<zenraVio.Acad.AcadVersion> lstAcadVersionsToUpdate = TalneNexSettings.Instance.AcadVersionsToUpdate;
                if (lstAcadVersionsToUpdate == null)
                {
                    lstAcadVersionsToUpdate = new List<zenraVio.Acad.AcadVersion>();
                }

                List<zenraVio.Acad.AcadVersion> lstAcadVersionsNotToUpdate = TalneNexSettings.Instance.AcadVersionsToNotUpdate;
                if (lstAcadVersionsNotToUpdate == null)
                {
                    lstAcadVersionsNotToUpdate = new List<zenraVio.Acad.AcadVersion>();
                }

                if ((zenraVio.Acad.AcadVersion[])Enum.GetValues(typeof(zenraVio.Acad.AcadVersion)) == null)
                {
                    return;
                }

                if (((zenraVio.Acad.AcadVersion[])Enum.GetValues(typeof(zenraVio.Acad.AcadVersion))).Length == 0)
                {
                    return;
                }

                foreach (zenraVio.Acad.AcadVersion acadVersion in (zenraVio.Acad.AcadVersion[])Enum.GetValues(typeof(zenraVio.Acad.AcadVersion)))
                {
                    // Walks every AcadVersion enum value, not the installed list, and looks each
                    // one up by version.
                    if (IsVersionInstalled(acadVersion)) //Installed
                    {
                        // Precedence is: the to-update list first, then the not-to-update list,
                        // then a default of selected. So a version present in both saved lists
                        // ends up selected, and an installed version named in neither list is
                        // selected too.
                        if (lstAcadVersionsToUpdate.Contains(acadVersion))
                        {
                            SetAcadVersionUpdateOption(acadVersion, true);
                        }
                        else if (lstAcadVersionsNotToUpdate.Contains(acadVersion))
                        {
                            SetAcadVersionUpdateOption(acadVersion, false);
                        }
                        else
                        {
                            SetAcadVersionUpdateOption(acadVersion, true);
                        }
                    }
                    else
                    {
                        SetAcadVersionUpdateOption(acadVersion, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // If a failure happens part-way, versions handled before it keep their new
                // setting. Later versions keep the Update value their objects had when created.
                MessageBox.Show(ex.Message, System.Windows.Forms.Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
            }
        }

        #endregion
    }
}
