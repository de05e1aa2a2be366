/*
 * Reads licensing parameters: whether fingerprint licensing is used and an optional log file path.
 * They come from a "key: value" text file, by default SecurityPortal.cfg, in the install folder or
 * a given folder. When that file is absent, fingerprint use depends only on whether the
 * fingerprint file exists. Any exception while reading turns fingerprint use off.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace garviNix.cysaRel
{
    /// <summary>
    /// This class it the param mgmt for classes that are design to connect to galvatecServerLicensing
    /// </summary>
    internal sealed class SecuritySettings
    {
        public bool UseFingerPrint { get; }

        public string LogFile { get; set; } = string.Empty;


        public SecuritySettings(string appInfoFPName, string strIniFileName="SecurityPortal.cfg", string strInstallFolder = null)
        {
            // An explicit folder overrides AppInfo.InstallFolder only when it is non-empty.
            string strINIPath = string.IsNullOrEmpty(strInstallFolder) ? AppInfo.InstallFolder : strInstallFolder;
            string strIniFullFileName = Path.Combine(strINIPath, strIniFileName);

            try
            {
                if (File.Exists(strIniFullFileName))
                {
                    var lines = File.ReadAllLines(strIniFullFileName).ToList();
                    int val = 0;
                    // Only a parsed value of exactly 1 enables fingerprints; a missing or
                    // unparseable entry falls back to 0, which means false.
                    UseFingerPrint = GetInt(lines, "UseFingerPrint", val) == 1;
                    LogFile = GetString(lines, "LogFile");
                }
                else
                {
                    // A non-blank appInfoFPName is used exactly as given, not combined with the
                    // folder; otherwise "fingerprint.bmp" in the folder is checked.
                    string strFPFileName = FullFingerPrintFileName(strINIPath, appInfoFPName);
                    UseFingerPrint = File.Exists(strFPFileName);
                }
            }
            catch (Exception)
            {
                UseFingerPrint = false;
            }
        }

        public static string FullFingerPrintFileName(string strInstallFolder, string strFpName)
        {
            if (!string.IsNullOrWhiteSpace(strFpName))
                return strFpName;

            return Path.Combine(strInstallFolder,"fingerprint.bmp");
        }

        private static string GetString(IEnumerable<string> lines, string strKey)
        {
            string strKeyComplete = strKey + ":";
            // The first line starting with "Key:" wins. The match is case-sensitive and allows no
            // leading spaces. For example, LogFile: "app.log" yields app.log once spaces and then
            // quotes are trimmed.
            var lineResult = lines.FirstOrDefault( l => l.StartsWith(strKeyComplete));
            if (string.IsNullOrWhiteSpace(lineResult))
                return string.Empty;

            string strValue = lineResult.Substring(strKeyComplete.Length).Trim();

            return strValue.Trim("\"".ToCharArray());
        }

        /// <summary>
        /// Returns nDefault when the key is missing, blank or not an integer.
        /// </summary>
        private static int GetInt(IEnumerable<string> lines, string strKey, int nDefault)
        {
            string strValue = GetString(lines, strKey);
            if ( string.IsNullOrWhiteSpace(strValue))
                return nDefault;

            int nVal;
            if (!int.TryParse(strValue, out nVal))
                return nDefault;

            return nVal;
        }
    }
}
