using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security;
using System.Text;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Windows.Forms;

using zenraVio;
using Console = System.Console;

namespace zenraVio
{
	/*
	* PURPOSE: Uniformly logs application exceptions to a file and displays them in a dialog 
	* NOTES: the garviNix log file gets generated as hsbErrorLog.txt in the default path.
	* Every line is written to the trace listener and also collected in a StringBuilder, whose
	* text gets returned and shown in the dialog.
	*/
	/// <summary>
	/// garviNix class to handle logging and displaying (optional) uncaught application exception information
	/// </summary>
	[CreatedBy("Jane Doe", "23/08/06",
		Url = "http://www.vendor.example", Contact = "jane.doe@vendor.example")]
	public class ExceptionHandler
	{
		#region PRIVATE CLASS VARIABLES

		/// <summary>
		/// the log file path
		/// </summary>
		private static string garviNixLogFilePath;

		#endregion

		#region PUBLIC INTERFACE

		#region PROPERTIES

		#region PUBLIC GET PROPERTIES

		/// <summary>
		/// clients can get the log file
		/// path
		/// </summary>
		/// <returns></returns>
		public static string GetGarviNixLogFilePath
		{
			get
			{
				return garviNixLogFilePath;
			}
		}

		#endregion

		#endregion

		#region CONSTRUCTORS


		/// <summary>
		/// </summary>
		static ExceptionHandler()
		{
			try
			{
				// A null path later means no access to the file system or registry, while an empty
				// path means some other failure; Log reports these two cases with different status
				// messages.
				garviNixLogFilePath = GalvatecIO.GetDefaultPath + "\\hsbErrorLog.txt";
			}
			catch (SecurityException)
			{
				garviNixLogFilePath = null;
			}
			catch (Exception)
			{
				garviNixLogFilePath = "";
			}
		}


		#endregion

		/// <summary>
		/// handle uncaught exceptions for error logging. The dialog may be displayed if ShowDialog is true.
		/// </summary>
		/// <param name="exception"></param>
		/// <returns></returns>
		public static string Log(Exception exception, bool ShowDialog)
		{
			return Log(string.Empty, exception, ShowDialog);
		}

		/// <summary>
		/// handle uncaught exceptions for error logging. The dialog may be displayed if ShowDialog is true.
		/// </summary>
		/// <param name="message"></param>
		/// <param name="exception"></param>
		/// <param name="showDialog"></param>
		/// <returns></returns>
		public static string Log(string message, Exception exception, bool showDialog)
		{
			return Log(message, exception, string.Empty, showDialog);
		}
		
		/// <summary>
		/// handle uncaught exceptions for error logging. The dialog may be displayed if ShowDialog is true.
		/// </summary>
		/// <param name="message"></param>
		/// <param name="exception"></param>
		/// <param name="attachment"></param>
		/// <param name="ShowDialog"></param>
		/// <returns></returns>
		public static string Log(string message, Exception exception, string attachment, bool ShowDialog)
		{
			FileStream fileStream = null;
			TextWriterTraceListener fileTrace = null;
			StringBuilder emailText = new StringBuilder();
			StringBuilder returnedText = new StringBuilder();
			string genericMessage = null; // if there's a generic message to be displayed, it is stored here. If log is null, the file couldn't be created

			// create file stream
			if(garviNixLogFilePath != null)
			{
				// An empty path still goes on to the FileStream attempt, which is expected to fail
				// and replace this message with the creation error text.
				if(garviNixLogFilePath == "")
				{
					genericMessage = Translator.TM(" |Error getting the log file.|");
				}
				try
				{
					// open log file
					fileStream = new FileStream(GetGarviNixLogFilePath, FileMode.Create);
				}
				catch (SecurityException)
				{
					// user doesn't have enough privileges to create a file in
					// the current path
					genericMessage = Translator.TM(" |The user doesn’t have enough privileges to access the file system and/or the registry.|");
				}
				catch (Exception)
				{
					// there has been an error opening/creaing the file
					genericMessage = Translator.TM("|There has been an error creating the error log file.|");
				}
			}
			else // this happens when the user can't read/write in the current application path
			{
				genericMessage = Translator.TM(" |The user doesn’t have enough privileges to access the file system and/or the registry.|");
			}
			if (fileStream != null)
			{
				// The listener is attached only for the FillText call and removed right after, so
				// other trace output never lands in this error log.
				fileTrace = new TextWriterTraceListener(fileStream);
				Trace.Listeners.Add(fileTrace);
			}
			// A null message is turned into an empty string so the report starts with an empty
			// first line instead of failing.
			FillText(message ?? string.Empty, exception, out returnedText, out emailText);
			if (fileStream != null)
			{
				// Flush has to run before the stream is closed, or buffered lines written through
				// the listener would be lost.
				Trace.Flush();
				Trace.Listeners.Remove(fileTrace);
				fileStream.Close();
			}
			if (ShowDialog)
			{
				FrmDisplayError displayError = new FrmDisplayError();
				displayError.Attachment = attachment;
				displayError.SetText(returnedText.ToString(), GetGarviNixLogFilePath);
				displayError.EmailText = emailText.ToString();

				// add a status bar message if applicable
				if (genericMessage != null)
				{ displayError.StatusBarMessage = genericMessage; }
				// A dialog user counts as privileged only when the log file could actually be
				// opened.
				displayError.PrivilegedUser = (fileStream != null);
				displayError.ShowDialog();
			}
			return returnedText.ToString();
		}

		#endregion

		#region PRIVATE METHODS

		/// <summary>
		/// write a line to the log, using the trace log. Always writes out to email info
		/// (summed version of 2 writelines below
		/// </summary>
		/// <param name="message"></param>
		/// <param name="emailText"></param>
		/// <returns></returns>
		private static string WriteLine(string message, out string emailText)
		{
			return WriteLine(message, true, out emailText);
		}

		/// <summary>
		/// write a line to the log
		/// </summary>
		/// <param name="message"></param>
		/// <param name="insertCarriage"></param>
		/// <param name="emailText"></param>
		/// <returns></returns>
		private static string WriteLine(string message, bool insertCarriage, out string emailText)
		{
			// The trace line is what reaches the log file; it goes through Translator with the
			// message wrapped in bars, so the file may differ from the returned text.
			Trace.WriteLine(Translator.TM("|" + message + "|"));
			if (insertCarriage)
			{
				// "%0d%0a" is a URL-encoded CR LF, so the email copy stays line-broken when placed
				// in a mail link, while the dialog text uses a plain "\n".
				emailText = "%0d%0a" + message;
				return "\n" + message;
			}
			else
			{
				emailText = message;
				return message;
			}
		}

		/// <summary>
		/// iterates the exception and stores it and its inner exceptions in the
		/// given array (recursive)
		/// modifies the passed array
		/// </summary>
		/// <param name="exception"></param>
		/// <param name="exceptionList"></param>
		private static void FillExceptionArray(Exception exception, ArrayList exceptionList)
		{
			if (exception == null)
			{ return; }
			exceptionList.Add(exception);
			FillExceptionArray(exception.InnerException, exceptionList);
		}

		/// <summary>
		/// modifies the returnedText and emailText to contain error information (per usual)
		/// </summary>
		/// <param name="message"></param>
		/// <param name="exception"></param>
		/// <param name="returnedText"></param>
		/// <param name="emailText"></param>
		private static void FillText(string message, Exception exception,
			out StringBuilder returnedText, out StringBuilder emailText)
		{
			// fill array
			ArrayList exceptionArray = new ArrayList();

			emailText = new StringBuilder();
			// The chain is flattened outer first; a null exception leaves it empty and the report
			// simply has no error entries.
			FillExceptionArray(exception, exceptionArray);
			returnedText = new StringBuilder();
			returnedText.Append(message + "\n");
			emailText.Append(message + "\n");
			string emailLine;
			// The header uses the non-carriage overload so the report starts straight after the
			// caller's message line without an extra break.
			returnedText.Append(WriteLine("garvinix Error", false, out emailLine));
			emailText.Append(emailLine);
			returnedText.Append(WriteLine("log file generated on: "
				+ string.Format("{0:d}", DateTime.Now), out emailLine));
			emailText.Append(emailLine);
			// This blank line goes only to the returned text; the email copy gets no separator
			// here.
			returnedText.Append(WriteLine("", out emailLine));
			// the first exception is the top one, so the last one is the furthest back in the trace
			// this is the logical order
			for (int i = 0; i < exceptionArray.Count; i++)
			{
				Exception ex = exceptionArray[i] as Exception;
				returnedText.Append(WriteLine("Error message : " + ex.Message, out emailLine));
				emailText.Append(emailLine);
				// Level counts down, so the outermost exception has the highest number and the
				// innermost one is level 1.
				returnedText.Append(WriteLine("Exception Level: " + (exceptionArray.Count - i).ToString(), out emailLine));
				emailText.Append(emailLine);
				returnedText.Append(WriteLine("Exception Type: " + ex.GetType().ToString(), out emailLine));
				emailText.Append(emailLine);
				returnedText.Append(WriteLine("Source : " + ex.Source, out emailLine));
				emailText.Append(emailLine);
				returnedText.Append(WriteLine("TargetSite : " + ex.TargetSite, out emailLine));
				emailText.Append(emailLine);
				returnedText.Append(WriteLine("StackTrace : " + ex.StackTrace, out emailLine));
				emailText.Append(emailLine);
				returnedText.Append(WriteLine("HelpLink : " + ex.HelpLink, out emailLine));
				emailText.Append(emailLine);
				returnedText.Append(WriteLine("Details : " + ex.ToString(), out emailLine));
				emailText.Append(emailLine);
			}
			returnedText.Append(WriteLine("", out emailLine));
			emailText.Append(emailLine);
			returnedText.Append(WriteLine("Application domain assemblies: ", out emailLine));
			emailText.Append(emailLine);
			returnedText.Append(WriteLine("", out emailLine));
			emailText.Append(emailLine);
			returnedText.Append(WriteLine("Name ; version ; date created" +
				" ; last write time", out emailLine));
			emailText.Append(emailLine);
			returnedText.Append(WriteLine("", out emailLine));
			emailText.Append(emailLine);
			Hashtable appDomainAssemblyHTable = null;
			try
			{
				appDomainAssemblyHTable = GalvatecIO.GetAppDomainAssemblies;
			}
			catch (SystemException)
			{ appDomainAssemblyHTable = null; }
			// sort by key to make output prettier
			if (appDomainAssemblyHTable != null)
			{
				IDictionaryEnumerator enumerator = appDomainAssemblyHTable.GetEnumerator();
				ArrayList lineArray = new ArrayList();
				while (enumerator.MoveNext())
				{
					// Keys are expected to be Assembly objects; any other key is skipped here, so
					// the sorted list only holds entries of the form name followed by the
					// hashtable value.
					Assembly ass = (enumerator.Key as Assembly);
					if (ass != null)
					{
						string fullName = ass.GetName().Name;
						lineArray.Add(fullName + enumerator.Value.ToString());
					}
				}
				IEnumerator lineArrayEnumerator;
				lineArray.Sort();
				lineArrayEnumerator = lineArray.GetEnumerator();
				while (lineArrayEnumerator.MoveNext())
				{
					returnedText.Append(WriteLine(lineArrayEnumerator.Current.ToString(), out emailLine));
					emailText.Append(emailLine);
				}

				// add paths last
				emailLine = addPaths(appDomainAssemblyHTable, returnedText, emailText, emailLine);
			}

			// From here on lines are appended only to returnedText; the emailLine values are
			// overwritten and never added to emailText, so the email copy ends after the assembly
			// paths.
			returnedText.Append(WriteLine("", out emailLine));

			returnedText.Append(WriteLine("OS information:", out emailLine));
			returnedText.Append(WriteLine("", out emailLine));
			returnedText.Append(WriteLine("version: " +
				Environment.OSVersion.ToString(), out emailLine));

			string osOutputName = GetOSFriendlyName();
			if (osOutputName != string.Empty)
			{ returnedText.Append(WriteLine("name: " + osOutputName, out emailLine)); }

			// retrieve the display language
			string displayLanguage = CultureInfo.CurrentCulture.DisplayName;
			returnedText.Append(WriteLine("language: " + displayLanguage, out emailLine));
			// emailLine is passed by ref only because WriteLine needs an out target; the value it
			// gets is not used afterwards.
			Add32Or64BitMachineInfo(returnedText, ref emailLine);
			AddFringerPrintIDInfo(returnedText, ref emailLine);
		}

		private static void Add32Or64BitMachineInfo(StringBuilder returnedText, ref string outEmailText)
		{
			if (IntPtr.Size == 4)
			{
				returnedText.Append(WriteLine("32-bit version", out outEmailText));
			}
			else
			{
				returnedText.Append(WriteLine("64-bit version", out outEmailText));
			}
		}

		private static void AddFringerPrintIDInfo(StringBuilder returnedText, ref string outEmailText)
		{
			try
			{
				string fpFile;
				if (TryLocateFingerPrint(out fpFile))
				{
					DirectoryInfo fpPath = new DirectoryInfo(Path.GetDirectoryName(fpFile));
					FileInfo licenceFileInfo = null;
					String dummy = "";
					// A return of -1 means no licence id was found in the fingerprint's folder;
					// the shared licence manager folder is then tried as a fallback.
					int val = FpDllLink.GetLicenseID(fpPath, ref licenceFileInfo, ref dummy);
					if (val == -1)
					{
						Console.WriteLine(FpDllLink.CYBEVANLicenseManagerDirPath);
						// try the uniform path (default, if lm did not install)
						if ((val = FpDllLink.GetLicenseID(new DirectoryInfo(FpDllLink.CYBEVANLicenseManagerDirPath), ref licenceFileInfo, ref dummy)) == -1)
						{ return; } // no fing print info
					}
					// The blank separator and id line are written only once a valid id is
					// obtained, so a failed lookup leaves no trace in the report.
					returnedText.Append(WriteLine("", out outEmailText));
					returnedText.Append(WriteLine("License info: fingerprint id = " + val, out outEmailText));
				}
			}
			catch (Exception ex)
			{ Console.WriteLine("Error trying to retrieve finger print info for error dialog: " + ex.Message); }
		}

		private static string GetOSFriendlyName()
		{
			return System.Runtime.InteropServices.RuntimeInformation.OSDescription;
		}

		/// <summary>
		/// tries to locate the fingerprint file in the current directory, its subdirectories or parent directories.
		/// Returns true if found
		/// </summary>
		/// <param name="fingerPrintFile"></param>
		/// <returns></returns>
        private static bool TryLocateFingerPrint(out string fingerPrintFile)
        {
            string currentPath = new FileInfo(
                typeof(ExceptionHandler).Assembly.Location).DirectoryName;
            // AllDirectories searches the whole tree under the assembly folder first; only if
            // nothing is found there is the parent chain searched.
            string[] files = Directory.GetFiles(
                currentPath, "fingerprint.bmp", SearchOption.AllDirectories);
            if (files.Length > 0)
            {
                fingerPrintFile = files[0];
                return true;
            }
            else
            {
                fingerPrintFile = GetParentFingerPrint(currentPath);
                return fingerPrintFile != null;
            }
        }

		/// <summary>
		/// helper function of the above
		/// </summary>
		/// <param name="currentPath"></param>
		/// <returns></returns>
		private static string GetParentFingerPrint(string currentPath)
		{
			// Only the given folder is searched at each step, and the recursion climbs one parent
			// at a time until the root, returning null when no file is found.
			string[] files = Directory.GetFiles(currentPath, "fingerprint.bmp");
			if (files.Length > 0)
			{
				return files[0];
			}
			else
			{
				DirectoryInfo dirInfo = new DirectoryInfo(currentPath);
				if (dirInfo.Parent != null)
				{
					return GetParentFingerPrint(dirInfo.Parent.FullName);
				}
				return null;
			}
		}

		/// <summary>
		/// sorts by assembly path and adds the logs for the latter.
		/// </summary>
		/// <param name="assemblies"></param>
		/// <param name="returnedText"></param>
		/// <param name="emailText"></param>
		/// <param name="outEmailText"></param>
		/// <returns></returns>
		private static string addPaths(Hashtable assemblies, StringBuilder returnedText, StringBuilder emailText, string outEmailText)
		{
			try
			{
				// A null builder or email line means nothing can be appended, so the incoming
				// email line is handed back unchanged.
				if (assemblies == null || returnedText == null || emailText == null || outEmailText == null)
				{ return outEmailText; }
				IDictionaryEnumerator enumerator = assemblies.GetEnumerator();
				List<string> lineArray = new List<string>();
				while (enumerator.MoveNext())
				{
					// Unlike the name pass above, a non-Assembly key ends the whole path section
					// at once, returning before any path line is written.
					Assembly ass = (enumerator.Key as Assembly);
					if (ass == null)
					{ return outEmailText; }
					try
					{
						// Location can throw for some assemblies; the empty catch below drops that
						// assembly's path and keeps collecting the rest.
						string assemblyPath = ass.Location;
						lineArray.Add(assemblyPath);
					}
					catch (Exception)
					{
						 
					}
				}
				// Sorting by full path groups assemblies by folder, so components loaded from
				// unexpected directories stand out.
				lineArray.Sort();

				// APPEND ASSEMBLY NAMES
				if (lineArray.Count > 0)
				{
					returnedText.Append(WriteLine("", out outEmailText));
					emailText.Append(outEmailText);

					returnedText.Append(WriteLine("Assembly paths:", out outEmailText));
					emailText.Append(outEmailText);
					returnedText.Append(WriteLine("", out outEmailText));
					emailText.Append(outEmailText);
				}
				foreach (string s in lineArray)
				{
					var currentLine = s.ToString();
					// Assemblies loaded from memory have an empty Location; those entries are
					// skipped rather than printed as blank lines.
					if (!string.IsNullOrEmpty(currentLine))
					{
						returnedText.Append(WriteLine(currentLine, out outEmailText));
						emailText.Append(outEmailText);
					}
				}
			}
			catch (NotSupportedException)
			{
			}
			return outEmailText;
		}

		#endregion

		#region DELEGATES

		public delegate string LogDelegate(Exception exception, bool ShowDialog);
		
		#endregion
	}
}
