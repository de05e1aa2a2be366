// Stand-in for the 64-bit native fingerprint/licence DLL (the Windows-only library that
// FingerPrintAtl32 binds by ordinal; the 64-bit file's name is not in the tree). It has every
// entry point of FingerPrintAtl32 and always reports that there is no valid licence: no file is a
// fingerprint, start is refused, no modules, zero or empty tokens, every request, encode, decode
// and hardware match fails, and the hardware lists are empty. No licence key is made.
namespace lordaLio.galvatecFPWrapper
{
    public class FingerPrintAtl64
    {
        /// <summary>Names no file, so FpDllLink.LoadFingerPrintAtlDll finds nothing to load.</summary>
        public const string FingerPrintDllName = "";

        static void Empty(int[] nSize) { if (nSize != null && nSize.Length > 0) nSize[0] = 0; }

        public static void mySetupFingerPrint(string strPassword) { }
        public static void myDeScrambleBmp(string strFingerprintFile) { }
        public static bool myMakeRequestBitmap(string strBMPLocation, string strClient, string strEmail, string strSoftwareInfo, string strHardwareName) { return false; }
        public static void mySetExpired() { }
        public static void myTokenFromModuleId(int id, byte[] lpBuffer, int[] nSize) { Empty(nSize); }
        public static void myRetrieveModuleInt(string strToken, int iPass, int[] nVal) { Empty(nVal); }
        public static void myRetrieveSpecialInt(string strToken, int iPass, int[] nVal) { Empty(nVal); }
        public static void myRetrieveSpecialString(string strToken, int iPass, byte[] lpBuffer, int[] nSize) { Empty(nSize); }
        public static void myResetContents() { }
        public static void myStartUsingIt(int[] nVal) { Empty(nVal); }
        public static void mySetAsLite() { }
        public static void myDeScrambleBmpWithoutValidation(string strFingerprintFile) { }
        public static void mySetUnregistered() { }
        public static void myAvailableHardwareToAttachTo(int iPass, int bIsServer, byte[] lpBufferHardwareList, int[] nBufferSize) { Empty(nBufferSize); }
        public static void myMakeRequestToUnlimit(string strBMPLocation, string strClient, string strEmail, string strLKVersion,
                                                  int iLimitedKey, int iLKNumGenBeams, int iLKNumTools, int iLKNumElemWallSF, int iLKNumElemRoof, int iLKNumElemRoofPanel,
                                                  int iLKNumElemWallPanel, int iLKNumElemWallLog, int iLKNumElemMulti, int iLKNumElemWallFrame, int iLKNumElemOther) { }
        public static bool getDirectory(byte[] lpBuffer, int[] nSize) { Empty(nSize); return false; }
        public static void myResetUsedDateKeys(int nMode, int nGeneratedKey, int nKeyRepliedByGalvatec, int iPass, byte[] lpReturnStatus, int[] nBufferSize, int[] nVal) { Empty(nBufferSize); Empty(nVal); }
        public static void myCannotStartReason(int[] nVal) { Empty(nVal); }
        public static void myOfficeFromLocationId(int id, byte[] lpBuffer, int[] nSize) { Empty(nSize); }
        public static void myEmailFromLocationId(int id, byte[] lpBuffer, int[] nSize) { Empty(nSize); }
        public static bool myMakeRequestBmpString(string strClient, string strEmail, string strSoftwareInfo, string strHardwareName, byte[] lpBuffer, int[] nSize) { Empty(nSize); return false; }
        public static void myMakeRequestBmpStringToUnlimit(string strClient, string strEmail, string strLKVersion,
                                                           int iLimitedKey, int iLKNumGenBeams, int iLKNumTools, int iLKNumElemWallSF, int iLKNumElemRoof, int iLKNumElemRoofPanel,
                                                           int iLKNumElemWallPanel, int iLKNumElemWallLog, int iLKNumElemMulti, int iLKNumElemWallFrame, int iLKNumElemOther,
                                                           byte[] lpBuffer, int[] nSize) { Empty(nSize); }
        public static bool myDecodeStringAndSaveBmpFile(string strFileBmpContent, string strBMPLocation) { return false; }
        public static bool myLoadBmpFileAndEncodeIntoString(string strBMPLocation, byte[] lpBuffer, int[] nSize) { Empty(nSize); return false; }
        public static void mySetCanUseSynergyBmp(int nSet) { }
        public static bool myWouldUseSynergyBmp() { return false; }
        public static bool myHardwareMatches(int iPass, int bIncludeNetworkDrives, string strHardware) { return false; }
        public static void myDeScrambleBmpStringWithoutValidation(string strFingerPrint) { }
        public static void myDeScrambleBmpString(string strFingerPrint) { }
    }
}
