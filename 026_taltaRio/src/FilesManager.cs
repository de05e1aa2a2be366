using System;
using System.IO;
using System.Linq;

namespace taltaRio
{
	/// <summary>
	/// Make the Galvatec files operations.
	/// </summary>
	public class FilesManager
	{
		/// <summary>
		/// Return the instance of this class.
		/// </summary>
		public static FilesManager Instance
		{
			get { return FilesManager.m_Instance; }
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		private FilesManager()
		{
		}

		/// <summary>
		/// Initializes variables and or properties of this class.
		/// </summary>
		static FilesManager()
		{
			FilesManager.m_Instance = new FilesManager();
		}

		/// <summary>
		/// Parses the string file operation.
		/// </summary>
		/// <param name="strFilesOperation">The string file operation.</param>
		/// <returns>The files operation.</returns>
		public FilesOperation GetFilesOperationFromString(string strFilesOperation)
		{
			// Null or empty input is reported as Unknown rather than passed to Enum.Parse, which
			// would throw.
			if (string.IsNullOrEmpty(strFilesOperation))
			{
				return FilesOperation.Unknown;
			}

			try
			{
				// Matching is case-sensitive and must use the enum member name exactly, so
				// "copyfiles" yields Unknown. A numeric string such as "1" is also accepted by
				// Enum.Parse and maps to the member with that value.
				return (FilesOperation)Enum.Parse(typeof(FilesOperation), strFilesOperation);
			}
			catch (Exception)
			{
				// Any parse failure becomes Unknown, which the caller treats as an invalid first
				// argument.
				return FilesOperation.Unknown;
			}
		}

		/// <summary>
		/// Copy a file.
		/// </summary>
		/// <returns>True if the file could be copied.</returns>
		/// <param name="strSourceFilePath">String source file path.</param>
		/// <param name="strDestinyFilePath">String destiny file path.</param>
		/// <param name="bOverwrite">
		/// If true, the destination file is overwritten; otherwise, the file is not overwritten.
		/// </param>
		/// <param name="strReturnMsg">Return the message.</param>
		public bool CopyFile(string strSourceFilePath, string strDestinyFilePath, bool bOverwrite,
			ref string strReturnMsg)
		{
			strReturnMsg = "";

			// A null or empty source path fails here too, because File.Exists returns false for
			// it.
			if (!File.Exists(strSourceFilePath))
			{
				strReturnMsg = string.Format("The '{0}' file does not exist.", strSourceFilePath);
				return false;
			}
			if (string.IsNullOrEmpty(strDestinyFilePath))
			{
				strReturnMsg = string.Format("The Destiny file Path is empty.");
				return false;
			}

			try
			{
				File.Copy(strSourceFilePath, strDestinyFilePath, bOverwrite);
			}
			catch (Exception e)
			{
				string strException = e.ToString();
				// The exception text is appended after formatting placeholders are built, so
				// braces inside the exception text are not read as placeholders.
				strReturnMsg = string.Format("The '{0}' file could not be copied to '{1}'.\n\n",
					strSourceFilePath, strDestinyFilePath) + strException;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Copy files.
		/// </summary>
		/// <returns>True if the files could be copied.</returns>
		/// <param name="strFilesToCopyTokens">
		/// String Tokens with the files to copy separated by ";". Schema =
		///  {SourceFilePath1},{DestinyFilePath1};{SourceFilePath2},{DestinyFilePath2};
		/// </param>
		/// <param name="bOverwrite">
		/// If true, the destination file is overwritten; otherwise, the file is not overwritten.
		/// </param>
		/// <param name="strReturnMsg">Return the message.</param>
		public bool CopyFiles(string strFilesToCopyTokens, bool bOverwrite, ref string strReturnMsg)
		{
			strReturnMsg = "";
			if (string.IsNullOrEmpty(strFilesToCopyTokens))
			{
				strReturnMsg = "There is no any file to copy.";
				return false;
			}

			// The trailing ";" shown in the schema ends the list and gives no empty token; an empty
			// token between two separators is still counted as an error below.
			string[] tokens = strFilesToCopyTokens.TrimEnd(';').Split(';');

			bool bExistCope = false;
			// Split never returns null or an empty array, so this check always passes.
			if ((tokens != null) &&
				(tokens.Count() > 0))
			{
				bExistCope = true;
			}
			if (!bExistCope)
			{
				strReturnMsg = "There are no files to copy.";
				return false;
			}

			bool bCopyError = false;
			bool bExistCopyInfo = false;
			string strCopyMessage = "";
			foreach (string token in tokens)
			{
				// An empty token marks the whole call as failed but the remaining tokens are still
				// processed.
				if (string.IsNullOrEmpty(token))
				{
					bCopyError = true;
					strReturnMsg += "\n- The Information to copy a file from source to destiny is empty.";
					continue;
				}

				// Paths that contain a comma cannot be expressed, because they split into more
				// than two parts and are rejected.
				string[] tokensCopyInfo = token.Split(',');
				bExistCopyInfo = false;
				if ((tokensCopyInfo != null) &&
					(tokensCopyInfo.Count() == 2))
				{
					bExistCopyInfo = true;
				}
				if (!bExistCopyInfo)
				{
					bCopyError = true;
					strReturnMsg += "\n- The Information to copy a file is invalid.";
					continue;
				}

				strCopyMessage = "";
				// Each pair is copied independently, so files copied before a failure stay in
				// place.
				if (!this.CopyFile(tokensCopyInfo[0], tokensCopyInfo[1], bOverwrite, ref strCopyMessage))
				{
					bCopyError = true;
					strReturnMsg += "\n- " + strCopyMessage;
				}
				else
				{
					strReturnMsg += "\n- " + string.Format("The '{0}' file was copied to '{1}'",
											tokensCopyInfo[0], tokensCopyInfo[1]);
				}
			}

			if (bCopyError)
			{
				// The summary line is placed before the per-file lines only when at least one item
				// failed.
				strReturnMsg = "Some files failed to be copied.\n\n" + strReturnMsg;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Delete a file.
		/// </summary>
		/// <returns>True if the file could be deleted.</returns>
		/// <param name="strFilePath">String file path to be deleted.</param>
		/// <param name="strReturnMsg">Return the message.</param>
		public bool DeleteFile(string strFilePath, ref string strReturnMsg)
		{
			strReturnMsg = "";

			// A file that does not exist counts as deleted, so deleting the same path twice
			// succeeds.
			if (!File.Exists(strFilePath))
			{
				return true;
			}

			try
			{
				File.Delete(strFilePath);
			}
			catch (Exception e)
			{
				string strException = e.ToString();
				strReturnMsg = string.Format("The '{0}' file could not be deleted.\n\n",
					strFilePath) + strException;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Delete files.
		/// </summary>
		/// <returns>True if the files could be deleted.</returns>
		/// <param name="strFilesToDeleteTokens">
		/// String Tokens with the files to delete. Schema = FilePath1;
		///  FilePath2; FilePath3; etc.
		/// </param>
		/// <param name="strReturnMsg">Return the message.</param>
		public bool DeleteFiles(string strFilesToDeleteTokens, ref string strReturnMsg)
		{
			strReturnMsg = "";

			if (string.IsNullOrEmpty(strFilesToDeleteTokens))
			{
				strReturnMsg = "There is no any file to delete.";
				return false;
			}

			// A trailing ";" as in the documented schema ends the list and gives no empty token.
			string[] tokens = strFilesToDeleteTokens.TrimEnd(';').Split(';');
			bool bExistDeletion = false;
			if ((tokens != null) &&
				(tokens.Count() > 0))
			{
				bExistDeletion = true;
			}
			if (!bExistDeletion)
			{
				strReturnMsg = "There are no files to delete.";
				return false;
			}

			bool bDeleteError = false;
			string strDeleteMessage = "";
			foreach (string token in tokens)
			{
				if (string.IsNullOrEmpty(token))
				{
					bDeleteError = true;
					strReturnMsg += "\n- The Information to delete a file is empty.";
					continue;
				}

				strDeleteMessage = "";
				// The token is used as a path exactly as written, including any spaces next to the
				// separators.
				if (!this.DeleteFile(token, ref strDeleteMessage))
				{
					bDeleteError = true;
					strReturnMsg += "\n- " + strDeleteMessage;
				}
				else
				{
					strReturnMsg += "\n- " + string.Format("The '{0}' file was deleted", token);
				}
			}

			if (bDeleteError)
			{
				strReturnMsg = "Some files failed to be deleted.\n\n" + strReturnMsg;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Move a file.
		/// </summary>
		/// <returns>True if the file could be moved.</returns>
		/// <param name="strSourceFilePath">String source file path.</param>
		/// <param name="strDestinyFilePath">String destiny file path.</param>
		/// <param name="strReturnMsg">Return the message.</param>
		public bool MoveFile(string strSourceFilePath, string strDestinyFilePath, ref string strReturnMsg)
		{
			strReturnMsg = "";

			if (!File.Exists(strSourceFilePath))
			{
				strReturnMsg = string.Format("There is no the '{0}' file to move.", strSourceFilePath);
				return false;
			}
			if (string.IsNullOrEmpty(strDestinyFilePath))
			{
				strReturnMsg = string.Format("The destiny file path to move the file {0} does not exist.",
					strSourceFilePath);
				return false;
			}

			try
			{
				// File.Move does not overwrite an existing destination; that case is caught below
				// and reported as a failure.
				File.Move(strSourceFilePath, strDestinyFilePath);
			}
			catch (Exception e)
			{
				string strException = e.ToString();
				strReturnMsg = string.Format("The '{0}' file could not be moved to '{1}'.\n\n",
					strSourceFilePath, strDestinyFilePath) + strException;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Move files.
		/// </summary>
		/// <returns>True if the files could be moved.</returns>
		/// <param name="strFilesToMoveTokens">
		/// String Tokens with the files to move separated by ";". Schema =
		///  {SourceFilePath1},{DestinyFilePath1};{SourceFilePath2},{DestinyFilePath2};
		/// </param>
		/// <param name="bOverwrite">
		/// Not used; existing destination files are not overwritten.
		/// </param>
		/// <param name="strReturnMsg">Return the message.</param>
		public bool MoveFiles(string strFilesToMoveTokens, bool bOverwrite, ref string strReturnMsg)
		{
			strReturnMsg = "";
			if (string.IsNullOrEmpty(strFilesToMoveTokens))
			{
				strReturnMsg = "There is no any file to move.";
				return false;
			}

			// A trailing ";" ends the list and gives no empty token.
			string[] tokens = strFilesToMoveTokens.TrimEnd(';').Split(';');

			bool bExistMove = false;
			if ((tokens != null) &&
				(tokens.Count() > 0))
			{
				bExistMove = true;
			}
			if (!bExistMove)
			{
				strReturnMsg = "There are no files to move.";
				return false;
			}

			bool bMoveError = false;

			string strMoveMessage = "";
			foreach (string token in tokens)
			{
				if (string.IsNullOrEmpty(token))
				{
					bMoveError = true;
					strReturnMsg += "\n- There is no Information to move a file.";
					continue;
				}

				string[] tokensMoveInfo = token.Split(',');
				// Unlike in CopyFiles, a token that does not split into exactly two parts adds a
				// message but does not set the error flag, so the call can still return true.
				if (tokensMoveInfo == null)
				{
					strReturnMsg += "\n- There is no data to move a file.";
					continue;
				}
				if (tokensMoveInfo.Length != 2)
				{
					strReturnMsg += "\n- The information to move a file is invalid.";
					continue;
				}

				strMoveMessage = "";
				if (!this.MoveFile(tokensMoveInfo[0], tokensMoveInfo[1], ref strMoveMessage))
				{
					bMoveError = true;
					strReturnMsg += "\n- " + strMoveMessage;
				}
				else
				{
					// The message shows the raw "source,destination" token rather than the two
					// paths separately.
					strReturnMsg += "\n- " + string.Format("The '{0}' file was moved.", token);
				}
			}

			if (bMoveError)
			{
				strReturnMsg = "Some files failed to be moved.\n\n" + strReturnMsg;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Create a directory. If the directory exist keep working there.
		/// </summary>
		/// <returns>True if the directory could be created.</returns>
		/// <param name="strDirectoryPath">String directory path to be created.</param>
		/// <param name="bDirWasCreated">
		/// True if the directory was created; otherwise, false if the directory already existed.
		/// </param>
		/// <param name="strReturnMsg">Return the message.</param>
		public bool CreateDirectory(string strDirectoryPath, ref bool bDirWasCreated, ref string strReturnMsg)
		{
			strReturnMsg = "";
			bDirWasCreated = false;

			if (string.IsNullOrEmpty(strDirectoryPath))
			{
				strReturnMsg = string.Format("The directory path to create the directory is unknown.");
				return false;
			}

			// An existing directory counts as success and leaves bDirWasCreated false so the
			// caller can tell the two cases apart.
			if (Directory.Exists(strDirectoryPath))
			{
				//Directory already exist.
				//This means that there are no errors.
				return true;
			}

			try
			{
				// Directory.CreateDirectory also creates any missing parent directories.
				Directory.CreateDirectory(strDirectoryPath);
				bDirWasCreated = true;
			}
			catch (Exception e)
			{
				string strException = e.ToString();

				strReturnMsg = string.Format("The '{0}' directory could not be created.\n\n",
					strDirectoryPath) + strException;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Create directories. If the directory exist keep working there.
		/// </summary>
		/// <returns>True if the directories could be created.</returns>
		/// <param name="strDirectoriesToCreateTokens">
		/// String Tokens with the directories to create. Schema = DirectoryPath1;
		///  DirectoryPath2; DirectoryPath3; etc.
		/// </param>
		/// <param name="strReturnMsg">Return msg.</param>
		public bool CreateDirectories(string strDirectoriesToCreateTokens, ref string strReturnMsg)
		{
			strReturnMsg = "";
			if (string.IsNullOrEmpty(strDirectoriesToCreateTokens))
			{
				strReturnMsg = "There is no any directory path to create any directory.";
				return false;
			}

			// A trailing ";" ends the list and gives no empty token.
			string[] tokens = strDirectoriesToCreateTokens.TrimEnd(';').Split(';');
			bool bExistCreation = false;
			if ((tokens != null) &&
				(tokens.Count() > 0))
			{
				bExistCreation = true;
			}
			if (!bExistCreation)
			{
				strReturnMsg = "There are no directories to create.";
				return false;
			}

			bool bCreateError = false;
			string strCreateMessage = "";
			bool bDirWasCreated = false;
			foreach (string token in tokens)
			{
				if (string.IsNullOrEmpty(token))
				{
					bCreateError = true;
					strReturnMsg += "\n- There is no Information to create a directory.";
					continue;
				}

				strCreateMessage = "";
				bDirWasCreated = false;
				if (!this.CreateDirectory(token, ref bDirWasCreated, ref strCreateMessage))
				{
					bCreateError = true;
					strReturnMsg += "\n- " + strCreateMessage;
				}
				else
				{
					if (bDirWasCreated)
					{
						strReturnMsg += "\n- " + string.Format("The '{0}' directory was created.", token);
					}
					else
					{
						strReturnMsg += "\n- " + string.Format("The '{0}' directory already existed.", token);
					}
				}
			}

			if (bCreateError)
			{
				strReturnMsg = "Some directories failed to be created.\n\n" + strReturnMsg;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Delete a directory.
		/// </summary>
		/// <returns>True if the directory could be deleted.</returns>
		/// <param name="strDirectoryPath">String directory path to be deleted.</param>
		/// <param name="strReturnMsg">Return the message.</param>
		public bool DeleteDirectory(string strDirectoryPath, ref string strReturnMsg)
		{
			strReturnMsg = "";

			// Unlike DeleteFile, a path that does not exist is reported as a failure here.
			if (!Directory.Exists(strDirectoryPath))
			{
				strReturnMsg = string.Format("The directory path to delete it, does not exist.");
				return false;
			}

			try
			{
				// The delete is recursive, so all files and subdirectories go with the directory.
				Directory.Delete(strDirectoryPath, true);
			}
			catch (Exception e)
			{
				string strException = e.ToString();

				strReturnMsg = string.Format("The '{0}' directory could not be deleted.\n",
					strDirectoryPath) + strException;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Delete directories.
		/// </summary>
		/// <returns>True if the directories could be deleted.</returns>
		/// <param name="strDirectoryPathsToBeDeletedTokens">
		/// String tokens with the directory paths to be deleted. Schema =
		///  DirectoryPath1;DirectoryPath2;DirectoryPath3; etc.
		/// </param>
		/// <param name="strReturnMsg">Return the message.</param>
		public bool DeleteDirectories(string strDirectoryPathsToBeDeletedTokens, ref string strReturnMsg)
		{
			strReturnMsg = "";

			if (string.IsNullOrEmpty(strDirectoryPathsToBeDeletedTokens))
			{
				strReturnMsg = "There is no information of directories to be deleted.";
				return false;
			}

			// A trailing ";" ends the list and gives no empty token.
			string[] tokens = strDirectoryPathsToBeDeletedTokens.TrimEnd(';').Split(';');
			bool bExistDeletion = false;
			if ((tokens != null) &&
				(tokens.Count() > 0))
			{
				bExistDeletion = true;
			}
			if (!bExistDeletion)
			{
				strReturnMsg = "There are no paths of directories to delete.";
				return false;
			}

			bool bDeletingError = false;
			string strDeleteMessage = "";
			foreach (string token in tokens)
			{
				strDeleteMessage = "";
				if (string.IsNullOrEmpty(token))
				{
					bDeletingError = true;
					strReturnMsg += "\n- There is no information to delete a directory.";
					continue;
				}

				// Paths that do not exist are skipped with no message and no error, so the
				// missing-path failure in DeleteDirectory is never reached from here.
				if (Directory.Exists(token))
				{
					if (!this.DeleteDirectory(token, ref strDeleteMessage))
					{
						bDeletingError = true;
						strReturnMsg += "\n- " + string.Format("The '{0}' directory was not deleted.", token) +
							"\n" + strDeleteMessage;
					}
					else
					{
						strReturnMsg += "\n- " + string.Format("The '{0}' directory was deleted.", token);
					}
				}
			}

			if (bDeletingError)
			{
				strReturnMsg = "Some directories failed to be deleted.\n\n" + strReturnMsg;
				return false;
			}

			return true;
		}

		private static FilesManager m_Instance;
	}
}
