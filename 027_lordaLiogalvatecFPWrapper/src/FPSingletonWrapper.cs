using System;
using System.Collections;
using System.IO;
using System.Text;

namespace lordaLio.galvatecFPWrapper
{
    /// <summary>
    /// The one process-wide state of the native fingerprint library, reached through the
    /// FingerPrintAtl facade. Initialize loads a fingerprint file; the other members read the
    /// loaded state. Callers Reset and Initialize before reading, since the state is shared.
    /// </summary>
    public class FPSingletonWrapper
    {
        public enum FPStatus { FPStatus_Unknown, FPStatus_Overdate, Unregistered, Valid, ok_dayslimit, ok_unlimited }

        // Identifies the managed caller to the native library, as FpDllLink does.
        private const int iPass = 1961;

        private static readonly FPSingletonWrapper m_TheOnly = new FPSingletonWrapper();
        public static FPSingletonWrapper TheOnly { get { return m_TheOnly; } }

        private string m_strFile = "";
        private bool m_bLoaded = false;

        private FPSingletonWrapper() { }

        public void Reset()
        {
            FingerPrintAtl.myResetContents();
            m_strFile = "";
            m_bLoaded = false;
        }

        public bool Initialize(string strFile, string strKey, bool bDecodeData)
        {
            return Initialize(strFile, strKey, bDecodeData, false);
        }

        /// <summary>
        /// Loads the file into the native library: with bWithoutValidation the contents are read
        /// without the licence validation (for viewing a file), else they are read and validated.
        /// True when the native library accepts the file as a fingerprint.
        /// </summary>
        public bool Initialize(string strFile, string strKey, bool bDecodeData, bool bWithoutValidation)
        {
            Reset();
            m_strFile = strFile ?? "";
            if (m_strFile.Length == 0 || !File.Exists(m_strFile))
                return false;

            FingerPrintAtl.mySetupFingerPrint(strKey);
            if (bWithoutValidation)
                FingerPrintAtl.myDeScrambleBmpWithoutValidation(m_strFile);
            else if (bDecodeData)
                FingerPrintAtl.myDeScrambleBmp(m_strFile);

            m_bLoaded = GetIntToken("FileIsFingerPrint") != 0;
            return m_bLoaded;
        }

        public FingerPrintData GetData()
        {
            FingerPrintData data = new FingerPrintData();
            data.FingerPrintFilePath = m_strFile;
            if (!m_bLoaded)
                return data;
            data.Client = GetStringToken("Client");
            data.Contact = GetStringToken("Contact");
            data.Email = GetStringToken("Email");
            data.Phone = GetStringToken("Phone");
            data.ExpiryTime = GetStringToken("ExpiryTime");
            data.DaysValid = GetIntToken("DaysValid");
            data.LicenseId = GetStringToken("LicenseId");
            data.Hardware = GetStringToken("Hardware");
            return data;
        }

        /// <summary>
        /// The status the native library gives the loaded file; a file it does not accept as a
        /// fingerprint is Unregistered.
        /// </summary>
        public FPStatus LicenceStatus()
        {
            if (!m_bLoaded)
                return FPStatus.Unregistered;
            int iStatus = GetIntToken("LicenceStatus");
            if (!Enum.IsDefined(typeof(FPStatus), iStatus))
                return FPStatus.FPStatus_Unknown;
            return (FPStatus)iStatus;
        }

        public string LicenceStatusMeaning()
        {
            switch (LicenceStatus())
            {
                case FPStatus.FPStatus_Overdate: return "The licence has expired.";
                case FPStatus.Unregistered: return "There is no registered licence.";
                case FPStatus.Valid: return "The licence is valid.";
                case FPStatus.ok_dayslimit: return "The licence is valid for a limited number of days.";
                case FPStatus.ok_unlimited: return "The licence is valid without time limit.";
                default: return "The licence state is unknown.";
            }
        }

        public string InternalStatusRemark()
        {
            if (m_strFile.Length == 0)
                return "No fingerprint file.";
            if (!m_bLoaded)
                return string.Format("File {0} is not a valid fingerprint.", m_strFile);
            return string.Format("Fingerprint {0} loaded.", m_strFile);
        }

        public string CannotStartReason()
        {
            if (!m_bLoaded)
                return "No valid fingerprint is loaded.";
            int[] nVal = new int[1] { 0 };
            FingerPrintAtl.myCannotStartReason(nVal);
            return nVal[0] == 0 ? "" : string.Format("Cannot start (reason {0}).", nVal[0]);
        }

        public bool StartApplication()
        {
            if (!m_bLoaded)
                return false;
            int[] nVal = new int[1] { 0 };
            FingerPrintAtl.myStartUsingIt(nVal);
            return nVal[0] != 0;
        }

        public int GetIntToken(string strToken)
        {
            int[] nVal = new int[1] { 0 };
            FingerPrintAtl.myRetrieveSpecialInt(strToken, iPass, nVal);
            return nVal[0];
        }

        private string GetStringToken(string strToken)
        {
            byte[] lpBuffer = new byte[256];
            int[] nSize = new int[1] { lpBuffer.Length };
            FingerPrintAtl.myRetrieveSpecialString(strToken, iPass, lpBuffer, nSize);
            return Encoding.ASCII.GetString(lpBuffer, 0, Math.Min(nSize[0], lpBuffer.Length));
        }

        /// <summary>
        /// The module tokens of the loaded file, in module-id order; with bOnlyAllowed only those
        /// whose module value is positive.
        /// </summary>
        public ArrayList GetModules(bool bOnlyAllowed)
        {
            ArrayList arModules = new ArrayList();
            if (!m_bLoaded)
                return arModules;
            for (int id = 0; ; id++)
            {
                byte[] lpBuffer = new byte[350];
                int[] nSize = new int[1] { lpBuffer.Length };
                FingerPrintAtl.myTokenFromModuleId(id, lpBuffer, nSize);
                string strModule = Encoding.ASCII.GetString(lpBuffer, 0, Math.Min(nSize[0], lpBuffer.Length));
                if (strModule.Length == 0)
                    break;
                int[] nVal = new int[1] { 0 };
                FingerPrintAtl.myRetrieveModuleInt(strModule, iPass, nVal);
                if (!bOnlyAllowed || nVal[0] > 0)
                    arModules.Add(strModule);
            }
            return arModules;
        }

        public bool WouldUseSynergyBmp()
        {
            return FingerPrintAtl.myWouldUseSynergyBmp();
        }

        public void SetCanUseSynergyBmp(int nSet)
        {
            FingerPrintAtl.mySetCanUseSynergyBmp(nSet);
        }

        /// <summary>
        /// The hardware names the native library offers, one per line of its list.
        /// </summary>
        public ArrayList GetAvailableHardwareToAttachTo(bool bForServer)
        {
            byte[] lpBuffer = new byte[4096];
            int[] nSize = new int[1] { lpBuffer.Length };
            FingerPrintAtl.myAvailableHardwareToAttachTo(iPass, bForServer ? 1 : 0, lpBuffer, nSize);
            string strList = Encoding.ASCII.GetString(lpBuffer, 0, Math.Min(nSize[0], lpBuffer.Length));
            return new ArrayList(strList.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
        }

        public bool HardwareMatches(int bIncludeNetworkDrives, string strHardware)
        {
            return FingerPrintAtl.myHardwareMatches(iPass, bIncludeNetworkDrives, strHardware);
        }

        public bool MakeRequestBitmap(string strBMPLocation, string strClient, string strEmail, string strSoftwareInfo, string strHardwareName)
        {
            return FingerPrintAtl.myMakeRequestBitmap(strBMPLocation, strClient, strEmail, strSoftwareInfo, strHardwareName);
        }
    }
}
