/*
 * Declares 32-bit bindings to exports of the native library named by FingerPrintAtlDll. Each
 * binding picks its export by ordinal rather than by name and uses the cdecl convention. Strings
 * travel as platform-dependent character pointers, and byte and int arrays as pointers to their
 * first element. bool results come back as 4-byte Win32 BOOL values. FingerPrintAtl forwards most
 * of these methods, but four at the end are reachable only through this class.
 */
using System.Runtime.InteropServices;

namespace lordaLio.galvatecFPWrapper
{
    /// <summary>
    /// Holds only static extern methods, so no managed code runs in any of them beyond marshaling.
    /// </summary>
    public class FingerPrintAtl32
    {
        /// <summary>
        /// The DLL is found by the normal Windows search and loaded on the first call to any method
        /// here, not when the class is first referenced. If it cannot be found, that call throws
        /// DllNotFoundException.
        /// </summary>
        private const string FingerPrintAtlDll = "Galvatec_FingerPrintAtl91.dll";

        /// <summary>
        /// Being a const, its value is copied into every assembly that reads it at compile time, so
        /// renaming the library also means recompiling those assemblies.
        /// </summary>
        public const string FingerPrintDllName = FingerPrintAtlDll;

        /// <summary>
        /// "#105" binds to the export with ordinal 105, so the C# method name plays no part in
        /// lookup, and ExactSpelling only turns off the A/W suffix search. Each ordinal must match
        /// the DLL's export table; a missing one throws EntryPointNotFoundException on first call.
        /// Cdecl makes the caller remove the arguments from the stack afterwards.
        /// </summary>
        [DllImport(FingerPrintAtlDll, EntryPoint = "#105", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void mySetupFingerPrint([MarshalAs(UnmanagedType.LPTStr)] string strPassword);

        [DllImport(FingerPrintAtlDll, EntryPoint = "#106", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myDeScrambleBmp([MarshalAs(UnmanagedType.LPTStr)] string strFingerprintFile);

        /// <summary>
        /// The return value is read as a 4-byte BOOL: zero becomes false and any other value true.
        /// LPTStr strings are sent as UTF-16 on Windows, and a null string arrives as a null
        /// pointer.
        /// </summary>
        [DllImport(FingerPrintAtlDll, EntryPoint = "#107", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool myMakeRequestBitmap([MarshalAs(UnmanagedType.LPTStr)] string strBMPLocation, [MarshalAs(UnmanagedType.LPTStr)] string strClient,
                                                      [MarshalAs(UnmanagedType.LPTStr)] string strEmail, [MarshalAs(UnmanagedType.LPTStr)] string strSoftwareInfo,[MarshalAs(UnmanagedType.LPTStr)] string strHardwareName);

        [DllImport(FingerPrintAtlDll, EntryPoint = "#108", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void mySetExpired();

        /// <summary>
        /// Byte and int arrays are blittable, so the marshaler pins them and passes their address
        /// instead of copying. Native writes therefore land directly in the caller's arrays. Only
        /// the pointer is sent; the array's length is not passed along.
        /// </summary>
        [DllImport(FingerPrintAtlDll, EntryPoint = "#109", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myTokenFromModuleId(int id, [MarshalAs(UnmanagedType.LPArray)] byte[] lpBuffer, [MarshalAs(UnmanagedType.LPArray)] int[] nSize);

        /// <summary>
        /// nVal goes across as a pointer to nVal[0], so a one-element array can carry an int across
        /// the call; a null array becomes a null pointer.
        /// </summary>
        [DllImport(FingerPrintAtlDll, EntryPoint = "#110", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myRetrieveModuleInt([MarshalAs(UnmanagedType.LPTStr)] string strToken, int iPass, [MarshalAs(UnmanagedType.LPArray)] int[] nVal);

        [DllImport(FingerPrintAtlDll, EntryPoint = "#111", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myRetrieveSpecialInt([MarshalAs(UnmanagedType.LPTStr)] string strToken, int iPass, [MarshalAs(UnmanagedType.LPArray)] int[] nVal);

        [DllImport(FingerPrintAtlDll, EntryPoint = "#112", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myRetrieveSpecialString([MarshalAs(UnmanagedType.LPTStr)] string strToken, int iPass, [MarshalAs(UnmanagedType.LPArray)] byte[] lpBuffer, [MarshalAs(UnmanagedType.LPArray)] int[] nSize);

        /// <summary>
        /// The ordinals jump from 112 to 118; each number is fixed by the DLL's exports, not by its
        /// position in this list.
        /// </summary>
        [DllImport(FingerPrintAtlDll, EntryPoint = "#118", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myResetContents();

        [DllImport(FingerPrintAtlDll, EntryPoint = "#119", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myStartUsingIt([MarshalAs(UnmanagedType.LPArray)] int[] nVal);

        [DllImport(FingerPrintAtlDll, EntryPoint = "#121", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void mySetAsLite();

        [DllImport(FingerPrintAtlDll, EntryPoint = "#122", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myDeScrambleBmpWithoutValidation([MarshalAs(UnmanagedType.LPTStr)] string strFingerprintFile);

        [DllImport(FingerPrintAtlDll, EntryPoint = "#123", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void mySetUnregistered();

        /// <summary>
        /// bIsServer is a plain int and crosses unchanged as a 32-bit value.
        /// </summary>
        [DllImport(FingerPrintAtlDll, EntryPoint = "#124", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myAvailableHardwareToAttachTo(int iPass, int bIsServer, [MarshalAs(UnmanagedType.LPArray)] byte[] lpBufferHardwareList, [MarshalAs(UnmanagedType.LPArray)] int[] nBufferSize);

        /// <summary>
        /// Fifteen arguments are pushed in declaration order. They must line up one for one with
        /// the native signature and with FingerPrintAtl's forwarding call, since two adjacent ints
        /// can be swapped with no compile-time or runtime error.
        /// </summary>
        [DllImport(FingerPrintAtlDll, EntryPoint = "#125", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myMakeRequestToUnlimit([MarshalAs(UnmanagedType.LPTStr)] string strBMPLocation, [MarshalAs(UnmanagedType.LPTStr)] string strClient, [MarshalAs(UnmanagedType.LPTStr)] string strEmail, [MarshalAs(UnmanagedType.LPTStr)] string strLKVersion,
                                                            int iLimitedKey, int iLKNumGenBeams, int iLKNumTools, int iLKNumElemWallSF, int iLKNumElemRoof, int iLKNumElemRoofPanel,
                                                            int iLKNumElemWallPanel, int iLKNumElemWallLog, int iLKNumElemMulti, int iLKNumElemWallFrame, int iLKNumElemOther);

        [DllImport(FingerPrintAtlDll, EntryPoint = "#127", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool getDirectory([MarshalAs(UnmanagedType.LPArray)] byte[] lpBuffer, [MarshalAs(UnmanagedType.LPArray)] int[] nSize);

        /// <summary>
        /// All three arrays are pinned for the duration of the call, so each reflects native writes
        /// when it returns.
        /// </summary>
        [DllImport(FingerPrintAtlDll, EntryPoint = "#128", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myResetUsedDateKeys(int nMode, int nGeneratedKey, int nKeyRepliedByGalvatec, int iPass, [MarshalAs(UnmanagedType.LPArray)] byte[] lpReturnStatus, [MarshalAs(UnmanagedType.LPArray)] int[] nBufferSize, [MarshalAs(UnmanagedType.LPArray)] int[] nVal);

        [DllImport(FingerPrintAtlDll, EntryPoint = "#129", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myCannotStartReason([MarshalAs(UnmanagedType.LPArray)] int[] nVal);

        [DllImport(FingerPrintAtlDll, EntryPoint = "#130", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myOfficeFromLocationId(int id, [MarshalAs(UnmanagedType.LPArray)] byte[] lpBuffer, [MarshalAs(UnmanagedType.LPArray)] int[] nSize);

        [DllImport(FingerPrintAtlDll, EntryPoint = "#131", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myEmailFromLocationId(int id, [MarshalAs(UnmanagedType.LPArray)] byte[] lpBuffer, [MarshalAs(UnmanagedType.LPArray)] int[] nSize);

        /// <summary>
        /// FingerPrintAtl has no forwarder for this method or the three after it, so callers reach
        /// them only through this class.
        /// </summary>
        [DllImport(FingerPrintAtlDll, EntryPoint = "#132", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool myMakeRequestBmpString([MarshalAs(UnmanagedType.LPTStr)] string strClient, [MarshalAs(UnmanagedType.LPTStr)] string strEmail,
                                                      [MarshalAs(UnmanagedType.LPTStr)] string strSoftwareInfo, [MarshalAs(UnmanagedType.LPTStr)] string strHardwareName,
                                                      [MarshalAs(UnmanagedType.LPArray)] byte[] lpBuffer, [MarshalAs(UnmanagedType.LPArray)] int[] nSize);

        /// <summary>
        /// Takes the same trailing eleven ints as myMakeRequestToUnlimit, without strBMPLocation,
        /// followed by an lpBuffer and nSize pair.
        /// </summary>
        [DllImport(FingerPrintAtlDll, EntryPoint = "#133", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myMakeRequestBmpStringToUnlimit([MarshalAs(UnmanagedType.LPTStr)] string strClient, [MarshalAs(UnmanagedType.LPTStr)] string strEmail, [MarshalAs(UnmanagedType.LPTStr)] string strLKVersion,
                                                            int iLimitedKey, int iLKNumGenBeams, int iLKNumTools, int iLKNumElemWallSF, int iLKNumElemRoof, int iLKNumElemRoofPanel,
                                                            int iLKNumElemWallPanel, int iLKNumElemWallLog, int iLKNumElemMulti, int iLKNumElemWallFrame, int iLKNumElemOther,
                                                            [MarshalAs(UnmanagedType.LPArray)] byte[] lpBuffer, [MarshalAs(UnmanagedType.LPArray)] int[] nSize);

        /// <summary>
        /// Takes two strings and returns a BOOL; with no array parameter, the return value is all
        /// that comes back.
        /// </summary>
        [DllImport(FingerPrintAtlDll, EntryPoint = "#134", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool myDecodeStringAndSaveBmpFile([MarshalAs(UnmanagedType.LPTStr)] string strFileBmpContent,[MarshalAs(UnmanagedType.LPTStr)] string strBMPLocation);

        /// <summary>
        /// Sends a path string and gets data back through the lpBuffer and nSize pair plus the BOOL
        /// result.
        /// </summary>
        [DllImport(FingerPrintAtlDll, EntryPoint = "#135", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool myLoadBmpFileAndEncodeIntoString([MarshalAs(UnmanagedType.LPTStr)] string strBMPLocation, [MarshalAs(UnmanagedType.LPArray)] byte[] lpBuffer, [MarshalAs(UnmanagedType.LPArray)] int[] nSize);

        [DllImport(FingerPrintAtlDll, EntryPoint = "#136", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void mySetCanUseSynergyBmp(int nSet);

        [DllImport(FingerPrintAtlDll, EntryPoint = "#137", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool myWouldUseSynergyBmp();

        /// <summary>
        /// bIncludeNetworkDrives is declared int, not bool, so the caller's raw 32-bit value
        /// crosses without any bool conversion.
        /// </summary>
        [DllImport(FingerPrintAtlDll, EntryPoint = "#150", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool myHardwareMatches(int iPass, int bIncludeNetworkDrives, [MarshalAs(UnmanagedType.LPTStr)] string strHardware);

        /// <summary>
        /// The parameter is named strFingerprintFile here but strFingerPrint in FingerPrintAtl.
        /// Arguments bind by position, so the different names have no effect on the call.
        /// </summary>
        [DllImport(FingerPrintAtlDll, EntryPoint = "#171", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myDeScrambleBmpStringWithoutValidation([MarshalAs(UnmanagedType.LPTStr)] string strFingerprintFile);

        /// <summary>
        /// Like 171, it sends one string as a wide pointer and gets no return value.
        /// </summary>
        [DllImport(FingerPrintAtlDll, EntryPoint = "#172", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myDeScrambleBmpString([MarshalAs(UnmanagedType.LPTStr)] string strFingerprintFile);


    }
}
