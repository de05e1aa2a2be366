/*
 * Routes each call into a native fingerprint library to either FingerPrintAtl64 or
 * FingerPrintAtl32, depending on whether the current process is 64-bit. Every public method works
 * the same way. It asks On64Bit, then passes its arguments unchanged and in the same order to the
 * same-named method on the chosen class. It returns that method's result when there is one. The
 * class keeps no state of its own, and the forwarded call receives the caller's very array
 * objects, so anything written into them is visible to the caller afterwards.
 */
using System;

namespace lordaLio.galvatecFPWrapper
{
    /// <summary>
    /// Callers use this static class so they never have to choose between the two width-specific
    /// classes themselves, which matters because a process can load native code only of its own
    /// width.
    /// </summary>
    public class FingerPrintAtl
    {
        /// <summary>
        /// IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one. It tests the process, not
        /// the operating system, so a 32-bit process on 64-bit Windows gets false and goes to
        /// FingerPrintAtl32. The result cannot change during a process's life.
        /// </summary>
        private static bool On64Bit()
        {
            return IntPtr.Size == 8;
        }

        /// <summary>
        /// Nothing is checked or converted here. A null password is forwarded as null, so any
        /// validation or error comes only from the target method.
        /// </summary>
        public static void mySetupFingerPrint(string strPassword)
        {
            if (On64Bit())
                FingerPrintAtl64.mySetupFingerPrint(strPassword);
            else
                FingerPrintAtl32.mySetupFingerPrint(strPassword);
        }

        public static void myDeScrambleBmp(string strFingerprintFile)
        {
            if (On64Bit())
                FingerPrintAtl64.myDeScrambleBmp(strFingerprintFile);
            else
                FingerPrintAtl32.myDeScrambleBmp(strFingerprintFile);
        }

        /// <summary>
        /// The bool comes straight back from whichever class handled the call; nothing is added or
        /// changed on the way.
        /// </summary>
        public static bool myMakeRequestBitmap(string strBMPLocation, string strClient, string strEmail, string strSoftwareInfo, string strHardwareName)
        {
            if (On64Bit())
                return FingerPrintAtl64.myMakeRequestBitmap(strBMPLocation, strClient, strEmail, strSoftwareInfo, strHardwareName);
            else
                return FingerPrintAtl32.myMakeRequestBitmap(strBMPLocation, strClient, strEmail, strSoftwareInfo, strHardwareName);
        }

        public static void mySetExpired()
        {
            if (On64Bit())
                FingerPrintAtl64.mySetExpired();
            else
                FingerPrintAtl32.mySetExpired();
        }

        /// <summary>
        /// lpBuffer and nSize are not copied. The caller allocates them and the same arrays are
        /// passed on, so the caller reads any results out of them after this returns.
        /// </summary>
        public static void myTokenFromModuleId(int id, byte[] lpBuffer, int[] nSize)
        {
            if (On64Bit())
                FingerPrintAtl64.myTokenFromModuleId(id, lpBuffer, nSize);
            else
                FingerPrintAtl32.myTokenFromModuleId(id, lpBuffer, nSize);
        }

        /// <summary>
        /// nVal is passed through in the same way. Nothing here creates an array if the caller
        /// passes null.
        /// </summary>
        public static void myRetrieveModuleInt(string strToken, int iPass, int[] nVal)
        {
            if (On64Bit())
                FingerPrintAtl64.myRetrieveModuleInt(strToken, iPass, nVal);
            else
                FingerPrintAtl32.myRetrieveModuleInt(strToken, iPass, nVal);
        }

        public static void myRetrieveSpecialInt(string strToken, int iPass, int[] nVal)
        {
            if (On64Bit())
                FingerPrintAtl64.myRetrieveSpecialInt(strToken, iPass, nVal);
            else
                FingerPrintAtl32.myRetrieveSpecialInt(strToken, iPass, nVal);
        }

        public static void myRetrieveSpecialString(string strToken, int iPass, byte[] lpBuffer, int[] nSize)
        {
            if (On64Bit())
                FingerPrintAtl64.myRetrieveSpecialString(strToken, iPass, lpBuffer, nSize);
            else
                FingerPrintAtl32.myRetrieveSpecialString(strToken, iPass, lpBuffer, nSize);
        }

        public static void myResetContents()
        {
            if (On64Bit())
                FingerPrintAtl64.myResetContents();
            else
                FingerPrintAtl32.myResetContents();
        }

        /// <summary>
        /// This method returns nothing itself; any value comes back only through the caller's own
        /// nVal array.
        /// </summary>
        public static void myStartUsingIt(int[] nVal)
        {
            if (On64Bit())
                FingerPrintAtl64.myStartUsingIt(nVal);
            else
                FingerPrintAtl32.myStartUsingIt(nVal);
        }

        public static void mySetAsLite()
        {
            if (On64Bit())
                FingerPrintAtl64.mySetAsLite();
            else
                FingerPrintAtl32.mySetAsLite();
        }

        /// <summary>
        /// nSet is a plain int, not a bool, and is forwarded as is.
        /// </summary>
        public static void mySetCanUseSynergyBmp(int nSet)
        {
            if (On64Bit())
                FingerPrintAtl64.mySetCanUseSynergyBmp(nSet);
            else
                FingerPrintAtl32.mySetCanUseSynergyBmp(nSet);
        }

        public static bool myWouldUseSynergyBmp()
        {
            if (On64Bit())
                return FingerPrintAtl64.myWouldUseSynergyBmp();
            else
                return FingerPrintAtl32.myWouldUseSynergyBmp();
        }

        public static void myDeScrambleBmpWithoutValidation(string strFingerprintFile)
        {
            if (On64Bit())
                FingerPrintAtl64.myDeScrambleBmpWithoutValidation(strFingerprintFile);
            else
                FingerPrintAtl32.myDeScrambleBmpWithoutValidation(strFingerprintFile);
        }

        public static void mySetUnregistered()
        {
            if (On64Bit())
                FingerPrintAtl64.mySetUnregistered();
            else
                FingerPrintAtl32.mySetUnregistered();
        }

        /// <summary>
        /// bIsServer is likewise an int. lpBufferHardwareList and nBufferSize are the caller's
        /// arrays, passed on untouched.
        /// </summary>
        public static void myAvailableHardwareToAttachTo(int iPass, int bIsServer, byte[] lpBufferHardwareList, int[] nBufferSize)
        {
            if (On64Bit())
                FingerPrintAtl64.myAvailableHardwareToAttachTo(iPass, bIsServer, lpBufferHardwareList, nBufferSize);
            else
                FingerPrintAtl32.myAvailableHardwareToAttachTo(iPass, bIsServer, lpBufferHardwareList, nBufferSize);
        }

        /// <summary>
        /// The fifteen arguments are forwarded by position, and eleven of them are consecutive
        /// ints. A reordering here or in either target declaration still compiles but hands values
        /// to the wrong parameters, so all three lists must keep the same order.
        /// </summary>
        public static void myMakeRequestToUnlimit(string strBMPLocation, string strClient, string strEmail, string strLKVersion, int iLimitedKey, int iLKNumGenBeams, int iLKNumTools, int iLKNumElemWallSF, int iLKNumElemRoof, int iLKNumElemRoofPanel,
                                                            int iLKNumElemWallPanel, int iLKNumElemWallLog, int iLKNumElemMulti, int iLKNumElemWallFrame, int iLKNumElemOther)
        {
            if (On64Bit())
                FingerPrintAtl64.myMakeRequestToUnlimit(strBMPLocation, strClient, strEmail, strLKVersion, iLimitedKey, iLKNumGenBeams, iLKNumTools, iLKNumElemWallSF, iLKNumElemRoof, iLKNumElemRoofPanel,
                                                             iLKNumElemWallPanel, iLKNumElemWallLog, iLKNumElemMulti, iLKNumElemWallFrame, iLKNumElemOther);
            else
                FingerPrintAtl32.myMakeRequestToUnlimit(strBMPLocation, strClient, strEmail, strLKVersion, iLimitedKey, iLKNumGenBeams, iLKNumTools, iLKNumElemWallSF, iLKNumElemRoof, iLKNumElemRoofPanel,
                                                             iLKNumElemWallPanel, iLKNumElemWallLog, iLKNumElemMulti, iLKNumElemWallFrame, iLKNumElemOther);
        }

        /// <summary>
        /// Returns the target's bool while also passing on the caller's lpBuffer and nSize.
        /// </summary>
        public static bool getDirectory(byte[] lpBuffer, int[] nSize)
        {
            if (On64Bit())
                return FingerPrintAtl64.getDirectory(lpBuffer, nSize);
            else
                return FingerPrintAtl32.getDirectory(lpBuffer, nSize);
        }

        /// <summary>
        /// Seven arguments, three of them arrays, go through in declaration order; the arrays stay
        /// the caller's objects.
        /// </summary>
        public static void myResetUsedDateKeys(int nMode, int nGeneratedKey, int nKeyRepliedByGalvatec, int iPass, byte[] lpReturnStatus, int[] nBufferSize, int[] nVal)
        {
            if (On64Bit())
                FingerPrintAtl64.myResetUsedDateKeys(nMode, nGeneratedKey, nKeyRepliedByGalvatec, iPass, lpReturnStatus, nBufferSize, nVal);
            else
                FingerPrintAtl32.myResetUsedDateKeys(nMode, nGeneratedKey, nKeyRepliedByGalvatec, iPass, lpReturnStatus, nBufferSize, nVal);
        }

        public static void myCannotStartReason(int[] nVal)
        {
            if (On64Bit())
                FingerPrintAtl64.myCannotStartReason(nVal);
            else
                FingerPrintAtl32.myCannotStartReason(nVal);
        }

        /// <summary>
        /// Same id-plus-buffer shape as myTokenFromModuleId.
        /// </summary>
        public static void myOfficeFromLocationId(int id, byte[] lpBuffer, int[] nSize)
        {
            if (On64Bit())
                FingerPrintAtl64.myOfficeFromLocationId(id, lpBuffer, nSize);
            else
                FingerPrintAtl32.myOfficeFromLocationId(id, lpBuffer, nSize);
        }

        public static void myEmailFromLocationId(int id, byte[] lpBuffer, int[] nSize)
        {
            if (On64Bit())
                FingerPrintAtl64.myEmailFromLocationId(id, lpBuffer, nSize);
            else
                FingerPrintAtl32.myEmailFromLocationId(id, lpBuffer, nSize);
        }

        /// <summary>
        /// bIncludeNetworkDrives is an int rather than a bool; the match result is returned
        /// unchanged.
        /// </summary>
        public static bool myHardwareMatches(int iPass, int bIncludeNetworkDrives, string strHardware)
        {
            if (On64Bit())
                return FingerPrintAtl64.myHardwareMatches(iPass, bIncludeNetworkDrives, strHardware);
            else
                return FingerPrintAtl32.myHardwareMatches(iPass, bIncludeNetworkDrives, strHardware);
        }

        /// <summary>
        /// Relates to myDeScrambleBmpString as myDeScrambleBmpWithoutValidation relates to
        /// myDeScrambleBmp: same argument shape, a different target method.
        /// </summary>
        public static void myDeScrambleBmpStringWithoutValidation(string strFingerPrint)
        {
            if (On64Bit())
                FingerPrintAtl64.myDeScrambleBmpStringWithoutValidation(strFingerPrint);
            else
                FingerPrintAtl32.myDeScrambleBmpStringWithoutValidation(strFingerPrint);
        }

        /// <summary>
        /// In FingerPrintAtl32 this binds to its own export ordinal, distinct from the one behind
        /// myDeScrambleBmp.
        /// </summary>
        public static void myDeScrambleBmpString(string strFingerPrint)
        {
            if (On64Bit())
                FingerPrintAtl64.myDeScrambleBmpString(strFingerPrint);
            else
                FingerPrintAtl32.myDeScrambleBmpString(strFingerPrint);
        }

    }
}
