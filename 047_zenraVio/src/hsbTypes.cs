using System;
using System.Windows;
using System.Windows.Forms;



namespace zenraVio
{
	//-------------------------------------------------------------------------
	public enum NetFrameworkVersions
	{
		V_1_0,
		V_1_1,
		V_2_0,
		V_3_0,
		V_3_5,
		/// <summary>
		/// Unknown follows V_4, so code comparing by order must exclude it before treating larger
		/// values as newer versions.
		/// </summary>
		V_4,
		Unknown
	}

	//-------------------------------------------------------------------------
	public delegate void StringDel(string strValue);



	//-------------------------------------------------------------------------
	// Delegados - Comprimir
	public delegate bool ZipDirDel(string strDirPathToZip, string strZipFileName, string strZipFileNamePrefix,
																	string strDestDirPath, ref string strReturnMsg);
	/// <summary>
	/// Extends ZipDirDel with extra zip arguments and flags for allowing executables and zipping
	/// files only; the message is passed back through the ref parameter.
	/// </summary>
	public delegate bool ZipDirDel2(string strDirPathToZip, string strZipFileName, string strZipFileNamePrefix, 
																	string strDestDirPath, string strSpecificArgumentsToZip, bool bAllowExes, 
																	bool bZipFilesOnly, ref string strReturnMsg);

	/// <summary>
	/// Takes a full zip file path instead of separate name, prefix and destination directory.
	/// </summary>
	public delegate bool ZipDirDel3(string strDirPathToZip, string strZipFilePath, bool bZipFilesOnly, ref string strReturnMsg);


	//-------------------------------------------------------------------------
	public delegate void SetStringMsgDel(string strMsg);

	//-=-=-=-=-=-=-=-=-=-=
	// Enumerators - DownloadLoc
	public enum downloadSource
	{
		/// <summary>
		/// The first member has value 0 and is the default; Unknow is last.
		/// </summary>
		hsbWebSite
		, LocalServer
		, LocalFiles
		, Unknow
		, ftp
	}

	//--------------------------------------------------

    public enum softVersionType
    {
        /// <summary>
        /// Any is -1 so it stays apart from the stored types that start at zero.
        /// </summary>
        Any = -1,
        /// <summary>
        /// Unknow and Unknown share 0; ToString of a zero value returns either name with no
        /// guaranteed choice, so compare values, not names.
        /// </summary>
        Unknow = 0,
        Unknown = 0,
        /// <summary>
        /// These numbers may be stored or exchanged outside the program, so keep existing members
        /// at their current values.
        /// </summary>
        Release = 1,
        Beta = 2,
        Development = 3,
        UntestedServiceRelease = 4,
        Hotfix = 5,
        RC = 6
    }

    //-----------------------------------------------------------

    public enum messageType
    {
        Information,
        Warning,
        Error,
        Question
    }

    //-----------------------------------------------------------

    public enum EventType
    {
        INFORMATION,
        WARNING,
        ERROR
    }

	//-----------------------------------------------------------
	// Enum that handle the way to delete a file

	/// <summary>
	///Enum that handle the way to delete a file. On the value of the variable it depends if the file is delete or not.
	/// <list type="string">
	/// <term>DeleteFileIfItIsPossible</term><description>The file is deleted if it is possible</description>
	/// OR
	/// <term>ForceToDeleteFileInAnyCase</term><description>The file is deleted in any case</description>
	/// </list>
	/// </summary>
	public enum DeleteFileMode
	{
		DeleteFileIfItIsPossible,
		ForceToDeleteFileInAnyCase
	}

	//-----------------------------------------------------------
	// Interface de mensajes de control
	internal interface IMessage
	{
		/// <summary>
		/// Returns a Windows Forms DialogResult, so implementations are tied to WinForms even in
		/// WPF callers; bIsAutomaticMsg marks messages not raised by the user.
		/// </summary>
		DialogResult DisplayMessage(string strTitle, string strMsg, bool bIsAutomaticMsg);
	}
}
