/*
 * Process-wide singleton, created by the static constructor, that sets up how the AlroLix program
 * starts at logon and checks or launches related programs. Names and paths are recomputed on every
 * read from ProductManager.Instance and GalvatecIO, so they follow those values. Logon setup runs
 * create, export, edit, recreate: it registers an ONLOGON task with highest privileges, exports
 * its XML to the temp folder, rewrites two battery settings in that XML through XmlManager, and
 * then registers the task again from the edited file. Several methods report failure as false with
 * a translated message in a ref string.
 */
using System;
using System.Linq;
using System.IO;
using zenraVio.Xml;
using zenraVio.ScheduleTasks;
using zenraVio.Applications;

namespace zenraVio.Notification
{
	public class PVsNotificationManager
	{
        private string CurrentUserStartupDirPath
        {
            get { return GetCurrentUserStartupDirPath(); }
        }

        private string CYNEZAProductsNotifierLinkFileName
        {
            get { return zenraVio.Applications.ProductManager.Instance.ITWProductsNotifierProductName + ".lnk"; }
        }
        private string AlroLixLinkFileName
        {
            get { return zenraVio.Applications.ProductManager.Instance.AlroLixDisplayName + ".lnk"; }
        }

        /// <summary>
        /// Built as CommonStartUpDirPath + "\" + product name + ".lnk", so a name "Abc" gives a
        /// path ending in "\Abc.lnk".
        /// </summary>
        public string CYNEZAProductsNotifierLinkFilePath
        {
            get { return GalvatecIO.CommonStartUpDirPath + "\\" + CYNEZAProductsNotifierLinkFileName; }
        }
        public string AlroLixLinkFilePath
        {
            get { return GalvatecIO.CommonStartUpDirPath + "\\" + AlroLixLinkFileName; }
        }

        /// <summary>
        /// The logon task is created, exported, recreated and deleted under this name; a display
        /// name "Abc" gives "Run Abc".
        /// </summary>
        public string RunAlroLixTaskName
        {
            get { return "Run " + zenraVio.Applications.ProductManager.Instance.AlroLixDisplayName; }
        }

        private string  m_strAlroLixScheduleTaskSettingsXmlFileName = "alroLixScheduleTaskSettings.xml";
        private string m_strAlroLixIconFileName = "alroLix.ico";

        /// <summary>
        /// A trailing backslash is ensured on the temp folder before the XML file name is appended,
        /// so "C:\Tmp" and "C:\Tmp\" both give "C:\Tmp\alroLixScheduleTaskSettings.xml".
        /// </summary>
        public string AlroLixExportXmlFilePath
        {
            get 
            {
                string strTask = Path.GetTempPath();

                if (!strTask.EndsWith("\\"))
                {
                    strTask += "\\";
                }

                strTask += m_strAlroLixScheduleTaskSettingsXmlFileName;

                return strTask;
            }
        }

        public static PVsNotificationManager Instance
		{
			get {  return m_Instance; }
		}


		private static PVsNotificationManager m_Instance;

        /// <summary>
        /// This returns the common application data folder, not a user startup folder;
        /// HookAlroLixToStartupDir checks that this folder exists.
        /// </summary>
        private string GetCurrentUserStartupDirPath()
        {
            string strCurrentUserStartupDirPath = null;

            strCurrentUserStartupDirPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);

            return strCurrentUserStartupDirPath;
        }

        /// <summary>
        /// A missing link is not an error; the method deletes the file only if it exists.
        /// </summary>
        public void RemoveCYNEZAProductsNotifierLinkFromStartupDir()
        {
            if (!File.Exists(this.CYNEZAProductsNotifierLinkFilePath))
            {
                return;
            }

            File.Delete(this.CYNEZAProductsNotifierLinkFilePath);
        }

        /// <summary>
        /// Only validates. True means the AlroLix executable exists and the folder from
        /// GetCurrentUserStartupDirPath exists; this method writes no link.
        /// </summary>
        public bool HookAlroLixToStartupDir(ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (!File.Exists(ProductManager.Instance.AlroLixExeFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' File which represents the '{1}' Application does not exist.|"), ProductManager.Instance.AlroLixExeFilePath, ProductManager.Instance.AlroLixDisplayName);
                return false;
            }

            if (!Directory.Exists(this.CurrentUserStartupDirPath))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' StartUp Directory for the Current User does not exist.|"), CurrentUserStartupDirPath);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Stores strValue into stp.Value, which changes the caller's property object too, and then
        /// writes it to the XML element named by stp.PropertyName. A null property or a missing
        /// file fails with a message, and XmlManager's failure message is passed on.
        /// </summary>
        private bool ModifyScheduleTaskPropertyValueInXmlFile(ScheduleTaskProperty stp, string strValue, string strXmlFilePath, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (stp == null)
            {
                strReturnMsg = Translator.TM("|There is no Schedule Tasks Settings Information|");

                return false;
            }

            if (!File.Exists(strXmlFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|There is no the '{0}' Xml File|"), strXmlFilePath);

                return false;
            }
            
            stp.Value = strValue;

            if (!XmlManager.Instance.SetElementValue(strXmlFilePath, stp.PropertyName, stp.Value, ref strReturnMsg))
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// Sets DisallowStartIfOnBatteries and StopIfGoingOnBatteries to "false". bool.ToString
        /// gives "False", which is lowered because XML schema booleans are lowercase. Returns true
        /// once the checks pass, whatever the two edits report.
        /// </summary>
        private bool SetSpecificShceduleTaskSettingsInXmlFile(ScheduleTaskSettings sts, string strXmlFilePath, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (sts == null)
            {
                strReturnMsg = Translator.TM("|There is no Schedule Tasks Settings Information|");

                return false;
            }

            if (!File.Exists(strXmlFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|There is no the '{0}' Xml File|"), strXmlFilePath);

                return false;
            }

            //Allow task to be started on batteries
            ModifyScheduleTaskPropertyValueInXmlFile(sts.DisallowStartIfOnBatteries, false.ToString().ToLower(), strXmlFilePath, ref strReturnMsg);
            
            strReturnMsg = "";

            //Continue running task if the machine is going on batteries
            //Modify the Xml file to continue the task even if the machine is going on battery            
            ModifyScheduleTaskPropertyValueInXmlFile(sts.StopIfGoingOnBatteries, false.ToString().ToLower(), strXmlFilePath, ref strReturnMsg);

            return true;
        }

        /// <summary>
        /// Order matters: the task must exist before it can be exported, and the exported file must
        /// be edited before the task is recreated from it. The settings XML inside
        /// strTalneNexDirPath only has to exist; the edits go to the temp export file.
        /// </summary>
        private bool LinkAlroLixToScheduleTaskAtOnLogon(string strTalneNexDirPath, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (!Directory.Exists(strTalneNexDirPath))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' TalneNex Directory Path does not exist|"), strTalneNexDirPath);

                return false;
            }

            string strTaskName = RunAlroLixTaskName;

            if (!File.Exists(ProductManager.Instance.AlroLixExeFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' File which represents the '{1}' Application does not exist.|"), ProductManager.Instance.AlroLixExeFilePath, ProductManager.Instance.AlroLixDisplayName);
                return false;
            }

            string strAlroLixScheduleTaskSettingsXmlFilePath = strTalneNexDirPath + "\\" + this.m_strAlroLixScheduleTaskSettingsXmlFileName;

            if (!File.Exists(strAlroLixScheduleTaskSettingsXmlFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' Xml File to create the Schedule Task at 'OnLogon' to Start the '{1}' Application does not exist.|"), strAlroLixScheduleTaskSettingsXmlFilePath, ProductManager.Instance.AlroLixDisplayName);
                return false;
            }

            if (!ScheduleTasks.Utilities.CreateScheduleTaskWidthHighestPrivileges(strTaskName, ProductManager.Instance.AlroLixExeFilePath, "ONLOGON", ref strReturnMsg))
            {
                return false;
            }

            //Export the schedule Task created
            strReturnMsg = "";
            if (!ScheduleTasks.Utilities.ExportTaskToXmlFile(strTaskName, AlroLixExportXmlFilePath, ref strReturnMsg))
            {
                return false;
            }

            // Covers an export that reported success but left no file; no message of its own is
            // set here.
            if (!File.Exists(AlroLixExportXmlFilePath))
            {
                return false;
            }

            // A fresh ScheduleTaskSettings supplies the two battery properties, whose PropertyName
            // values select the XML elements to edit.
            ScheduleTaskSettings sts = new ScheduleTaskSettings();

            strReturnMsg = "";

            if (!SetSpecificShceduleTaskSettingsInXmlFile(sts, AlroLixExportXmlFilePath, ref strReturnMsg))
            {
                return false;
            }

            //Create a schedule Task   
            strReturnMsg = "";
            if (!ScheduleTasks.Utilities.CreateScheduleTaskFromXmlFile(strTaskName, AlroLixExportXmlFilePath, ref strReturnMsg))
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Passes on DeleteTask's result for the task name; no message is produced.
        /// </summary>
        public bool DeleteScheduleTaskToStartAlroLixAtOnLogon()
        {
            //In this Global method no need to verify if the 'ProductManager.Instance.AlroLixExeFilePath' File exits or not
            //... because the file will not be deleted (probably)
            return ScheduleTasks.Utilities.DeleteTask(this.RunAlroLixTaskName);
        }

        /// <summary>
        /// Looks up processes by the GarviNix product name and needs more than one match, so a
        /// single running instance returns false.
        /// </summary>
        public bool IsCYNEZAProductsNotifierRunning()
        {
            System.Diagnostics.Process[] procByName = System.Diagnostics.Process.GetProcessesByName(ProductManager.Instance.AlroLixProductName);

            if ((procByName == null) || (procByName.Count() <= 1))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts the SyleLio executable without waiting for it. The argument string is a space, a
        /// quoted space, a space, then the enum name, so the program receives " " as its first
        /// argument and "Updating" as its second. A missing executable, or any exception while
        /// starting, returns false.
        /// </summary>
        public bool RunSyleLioToCheckUpdates(string strReturnMsg)
        {
            try
            {
                strReturnMsg = "";

                if (!File.Exists(ProductManager.Instance.SyleLioExeFilePath))
                {
                    strReturnMsg = string.Format(Translator.TM("|The '{0}' application has not been found to trigger the '{1}' application.|"), ProductManager.Instance.SyleLioExeFilePath, ProductManager.Instance.AlroLixDisplayName);
                    return false;
                }

                string ApplicationArguments = " \" \" " + NotificationOption.Updating.ToString();
                System.Diagnostics.Process procNewProcess = new System.Diagnostics.Process();
                System.Diagnostics.ProcessStartInfo psiStartInfo = new System.Diagnostics.ProcessStartInfo(ProductManager.Instance.SyleLioExeFilePath, ApplicationArguments);
                procNewProcess.StartInfo = psiStartInfo;
                
                procNewProcess.Start();

                return true;
            }
            catch (Exception e)
            {
                strReturnMsg = e.Message;

                return false;
            }
        }


		#region Constructors	
        /// <summary>
        /// The static constructor creates the only instance, and the private constructor stops
        /// other code from creating more.
        /// </summary>
        static PVsNotificationManager()
        {
            m_Instance = new PVsNotificationManager();
        }

		private PVsNotificationManager()	{   }	
		#endregion	
	}
}
