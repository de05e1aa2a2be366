using System;
using System;
using System.IO;

namespace taltaRio
{
	/// <summary>
	/// Errors for the DorbeTro.
	/// </summary>
	public enum FilesManagerResult
	{
		/// <summary>
		/// Success - No errors;
		/// </summary>
		Success = 0,
		/// <summary>
		/// No arguments loaded to process the action.
		/// </summary>
		NoArguments = 1,
		/// <summary>
		/// not all arguments where loaded to process the action.
		/// </summary>
		IncompletedArguments = 2,
		/// <summary>
		/// First argument is Invalid.
		/// Invalid File Operation
		/// </summary>
		FilesOperationArgumentInvalid = 3,
		/// <summary>
		/// Second argument is empty.
		/// Invalid files information.
		/// </summary>
		FilesParamsArgumentInvalid = 4,
		/// <summary>
		/// An error happened trying to copy files.
		/// </summary>
		CopyFilesFailed = 5,
		/// <summary>
		/// An error happened trying to delete files.
		/// </summary>
		DeleteFilesFailed = 6,
		/// <summary>
		/// An error happened trying to move files.
		/// </summary>
		MoveFilesFailed = 7,
		/// <summary>
		/// An error happened trying to create directories.
		/// </summary>
		CreateDirectoriesFailed = 8,
		/// <summary>
		/// An error happened trying to delete directories.
		/// </summary>
		DeleteDirectoriesFailed = 9
	}

	/// <summary>
	/// Start up class for the galvatec DorbeTro.
	/// </summary>
	public class StartUp
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		/// <param name="arStrArgs">Ar string arguments.</param>
		private static int Main(string[] arStrArgs)
		{
			// The runtime passes an empty array rather than null when there are no arguments, so
			// that case returns IncompletedArguments.
			if (arStrArgs == null)
			{
				return (int)FilesManagerResult.NoArguments;
			}

			if (arStrArgs.Length < 2)
			{
				return (int)FilesManagerResult.IncompletedArguments;
			}

			//The first argument is the Files Operation.
			FilesOperation filesOperation = FilesManager.Instance.GetFilesOperationFromString(arStrArgs[0]);
			if (filesOperation == FilesOperation.Unknown)
			{
				return (int)FilesManagerResult.FilesOperationArgumentInvalid;
			}

			//The second argument is the files information.
			//The third argument is the path to write the return information.
			if (string.IsNullOrEmpty(arStrArgs[1]))
			{
				// Only an empty second argument is rejected here; its contents are validated by
				// each operation.
				return (int)FilesManagerResult.FilesParamsArgumentInvalid;
			}

			bool bWriteReturnMsgInFile = false;
			string strReturnFilePath = "";
			if (arStrArgs.Length >= 3)
			{
				// The report path is optional; when it is absent or empty no report is written.
				strReturnFilePath = arStrArgs[2];
				if (!string.IsNullOrEmpty(strReturnFilePath))
				{
					bWriteReturnMsgInFile = true;
				}
			}

			string strMessage = "";

			// The finally block writes the report after each operation returns, so the file also
			// receives the failure details.
			try
			{
				if (filesOperation == FilesOperation.CopyFiles)
				{
					// Copy always overwrites existing destination files.
					if (!FilesManager.Instance.CopyFiles(arStrArgs[1], true, ref strMessage))
					{
						return (int)FilesManagerResult.CopyFilesFailed;
					}

					return (int)FilesManagerResult.Success;
				}
				else if (filesOperation == FilesOperation.DeleteFiles)
				{
					if (!FilesManager.Instance.DeleteFiles(arStrArgs[1], ref strMessage))
					{
						return (int)FilesManagerResult.DeleteFilesFailed;
					}

					return (int)FilesManagerResult.Success;
				}
				else if (filesOperation == FilesOperation.MoveFiles)
				{
					// The true value has no effect, because MoveFiles does not read the flag.
					if (!FilesManager.Instance.MoveFiles(arStrArgs[1], true, ref strMessage))
					{
						return (int)FilesManagerResult.MoveFilesFailed;
					}

					return (int)FilesManagerResult.Success;
				}
				else if (filesOperation == FilesOperation.CreateDirectories)
				{
					if (!FilesManager.Instance.CreateDirectories(arStrArgs[1], ref strMessage))
					{
						return (int)FilesManagerResult.CreateDirectoriesFailed;
					}

					return (int)FilesManagerResult.Success;
				}
				else if (filesOperation == FilesOperation.DeleteDirectories)
				{
					if (!FilesManager.Instance.DeleteDirectories(arStrArgs[1], ref strMessage))
					{
						return (int)FilesManagerResult.DeleteDirectoriesFailed;
					}

					return (int)FilesManagerResult.Success;
				}
			}
			finally
			{
				if (bWriteReturnMsgInFile)
				{
					//Write the message
					try
					{
						// Report write failures are ignored so that they never change the exit
						// code of the operation.
						File.WriteAllText(strReturnFilePath, strMessage);
					}
					catch (Exception)
					{
					}
				}
			}

			// Only reached when the operation matches none of the branches, which cannot happen
			// after the Unknown check.
			return (int)FilesManagerResult.Success;
		}
	}
}
