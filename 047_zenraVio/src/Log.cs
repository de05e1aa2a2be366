/*
 * Records events in a comma-separated log file under a subfolder of the user's temp directory.
 * WriteEvent creates the directory and a header line when they are missing. It then reads the
 * whole file, works out the next ID from the last record, and rewrites the file with the new line
 * appended. OpenLog opens the file through the shell.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace zenraVio
{
	public class Log
	{
     static string m_strPath = System.IO.Path.GetTempPath() + @"\lordaLio" + @"\log.txt";

		public static void WriteEvent(string strAssemblyName, EventType etType, string strEventDescription)
		{
      FileInfo fiCreatedFile = new FileInfo(m_strPath);

      if (!fiCreatedFile.Directory.Exists)
      {
        fiCreatedFile.Directory.Create();
      }

			if (fiCreatedFile.Exists == false)
			{
				using (StreamWriter sw = new StreamWriter(m_strPath))
				{
					sw.WriteLine("ID,TYPE,ASSEMBLY_NAME,DATE,TIME,EVENT_DESCRIPTION;");
				}
			}

			string strContent = "";

			using (StreamReader sr = new StreamReader(m_strPath))
			{				
					strContent = sr.ReadToEnd();
				
			}

			using (StreamWriter sw = new StreamWriter(m_strPath))
			{
				DateTime dt = System.DateTime.Now;
				string strNewLine = GetNewId(strContent).ToString() + 
					"," + etType.ToString() + 
					"," + strAssemblyName + 
					"," + dt.ToShortDateString() +
					"," + dt.ToShortTimeString() + 
					",\"" + strEventDescription + "\";";
				strContent += strNewLine + "\r\n";
				sw.Write(strContent);
			}
		}

		/// <summary>
		/// Example: "HDR;\r\n4,x;\r\n" becomes "HDR;4,x;" and splits into "HDR", "4,x", "". The
		/// next-to-last piece gives ID 4, so the method returns 5. If the file has only the header,
		/// the method returns 1. A non-numeric ID also gives 1.
		/// </summary>
		private static int GetNewId(string strContent)
		{
			string strContentWOLastRet = strContent.Replace(";\r\n", ";");
			int newId = 1;
			string[] arrLines = strContentWOLastRet.Split(';');
			if (arrLines == null)
				return newId;
			if (arrLines.Length < 2)
				return newId;
			string[] arrCols = arrLines[arrLines.Length - 2].Split(',');
			if (arrCols == null)
				return newId;
			if (arrCols.Length == 0)
				return newId;
			string strID = arrCols[0];
			if (strID.CompareTo("ID") == 0)
				return newId;

			try
			{
				newId = Convert.ToInt32(strID);
			}
			catch(Exception)
			{
				newId = 0;
			}
			newId++;
			return newId;
		}

		public static void OpenLog()
		{
			Process.Start(new ProcessStartInfo(m_strPath) { UseShellExecute = true });
		}
	}
}
