/*
 * Static helpers build identifier strings and a build string from fixed pieces, and offer yes/no
 * checks that compare a key with fixed values. The per-version checks read the stored key through
 * GalvatecIO for the given version number. The old name and old build number return the same
 * values as the current ones, so getOldBuild differs from getBuild only in its id prefix.
 */
using System;
using zenraVio;

namespace zenraVio
{
    /// <summary>
    /// This class checks to see if the "galvatec_Build" setting in your Autocad
    /// is set to Internal and Beta...
    /// </summary>
    public class Build
    {
        private Build()
        {
        }

        /// <summary>
        /// getOldName returns this same value.
        /// </summary>
        public static string getName() { return (@"h" + "s" + "b" + "c" + "a" + "d"); }
        #region Old name obfuscation


        public static string getOldName()
        {
            return (getName());
        }
        #endregion
        #region Localized id



        private static string getGalvatecLocalizedId() { return (@"k" + "a" + "k" + "s"); }
        #region Old localized id


        private static string getOldGalvatecLocalizedId() { return (@"s" + "e" + "b" + "v"); }
        #endregion
        #endregion

        #region GALVATEC build number



        private static int getGalvatecBuildNumber()
        {
            // The build number is the decimal text of two rounded square roots joined together and
            // then parsed back into an int.
            int iGalvatecKeyCode1 = Convert.ToInt32(System.Math.Sqrt(7396));
            int iUserKeyCode2 = Convert.ToInt32(System.Math.Sqrt(9801));
            return (Convert.ToInt32(iGalvatecKeyCode1.ToString() + iUserKeyCode2.ToString()));
        }
        #region Old GALVATEC build number


        private static int getOldGalvatecBuildNumber()
        {
            return (getGalvatecBuildNumber());
        }
        #endregion
        #endregion

        /// <summary>
        /// GetBuild
        /// </summary>
        /// <returns></returns>
        public static string getBuild()
        {
            // The build string is the localized id followed directly by the build number's digits.
            return (getGalvatecLocalizedId() + getGalvatecBuildNumber().ToString());
        }
        #region Old GetBuild


        public static string getOldBuild()
        {
            // The number half equals getBuild's because getOldGalvatecBuildNumber delegates to
            // getGalvatecBuildNumber.
            return (getOldGalvatecLocalizedId() + getOldGalvatecBuildNumber());
        }
        #endregion

        #region GALVATEC staff support


        public static string getGalvatecIdKey() 
        { 
            return ("STAFF_KEY_PLACEHOLDER"); 
        }



        private static string readLocalGalvatecIdKeyForVer(int iGarviNixVersion)
        {
            return (GalvatecIO.GetGalvatecStaffLocalKeyFromVer(iGarviNixVersion));
        }

        /// <summary>
        /// True only when the locally stored key for that version equals getGalvatecIdKey exactly
        /// (ordinal, case-sensitive). A null key gives false.
        /// </summary>
        public static bool isGalvatecStaffForVer(int iGarviNixVersion)
        {
            if (readLocalGalvatecIdKeyForVer(iGarviNixVersion) != getGalvatecIdKey())
                return (false);
            else
                return (true);
        }

        /// <summary>
        /// Uses ordinal, case-sensitive string equality; a null argument gives false.
        /// </summary>
        public static bool isGalvatecStaff(string strGalvatecId)
        {
            if (strGalvatecId != getGalvatecIdKey())
                return (false);
            else
                return (true);
        }
        #endregion

        #region Beta support
        public static string getBetaKey() { return ("BETA_KEY_PLACEHOLDER"); }
        private static string readBetaKeyForVer(int iGarviNixVersion)
        {
            return(GalvatecIO.GetBetaUserLocalKeyFromVer(iGarviNixVersion));
        }

        /// <summary>
        /// Same rule as isGalvatecStaffForVer, but compared against getBetaKey.
        /// </summary>
        public static bool isBetaUserForVer(int iGarviNixVersion)
        {
            if (readBetaKeyForVer(iGarviNixVersion) != getBetaKey())
                return (false);
            else
                return (true);
        }

        /// <summary>
        /// Uses ordinal, case-sensitive string equality; a null argument gives false.
        /// </summary>
        public static bool isBetaUser(string strBetaKey)
        {
            if (strBetaKey != getBetaKey())
                return (false);
            else
                return (true);
        }

    }
        #endregion
}
