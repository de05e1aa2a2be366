using System;
using System.Text;

namespace zenraVio.Setup
{
	/// <summary>
	/// This class contains the results of the execution of the setup.exe .
	/// The setup.exe is in charge to install interfaces, drivers, programs, tools, etc.
	/// This class contains basic information that can be shown with MessageManager.ShowMessage
	/// method: which return a bool; the calling program can execute an operation or not
	/// depending on this result.
	/// </summary>
	public class SetupResult
	{
        private string m_strProductName = "";
        /// <summary>
        /// Title starts with the setup product name from ProductManager, so a new SetupResult may
        /// already have a non-empty Title.
        /// </summary>
        private string m_strTitle = zenraVio.Applications.ProductManager.Instance.NorraNiaProductName;
        private string m_strMessage = "";
        private string m_strVersionTitle = "";
        private string m_strVersion = "";
        private string m_strButtonText = "";
        private bool m_bIsComponentsInstallation = false;
        private bool m_bIsThereErrorMessage = false;

        //The title and the message can be shown:
        //1) before the current application ends (Title = "My Macro ended successfully" Message = "Do you want to see the report?").
        //2) after the C:\Program Files (x86)\HSB4.0\GALVATEC4.0.exe runs (Title = "Installation Completed Successfully." 
        //    Message= "Macro XXX is updated. Do you want to see the .pdf file generated?" 
        //    ButtonText = "Open PDF"
        public SetupResult()
        {
        }

        public bool IsComponentsInstallation
        {
            get { return m_bIsComponentsInstallation; }
            set { m_bIsComponentsInstallation = value; }
        }

        public bool IsThereErrorMessage
        {
            get { return m_bIsThereErrorMessage; }
            set { m_bIsThereErrorMessage = value; }
        }

        /// <summary>
        /// True only when ProductName, Title, Message and ButtonText are all non-empty;
        /// VersionTitle and Version are not checked.
        /// </summary>
        public bool IsBasicDataAvailable()
        {
            if (string.IsNullOrEmpty(ProductName) || string.IsNullOrEmpty(Title) || string.IsNullOrEmpty(Message)
                || string.IsNullOrEmpty(ButtonText)
                )
                return false;

            return true;
        }

        /// <summary>
        /// Returns one "name = value" line per basic field, for logging or display.
        /// </summary>
        public string GetBasicData()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine($"Product Name = {ProductName}");
            sb.AppendLine($"Title = {Title}");
            sb.AppendLine($"Message = {Message}");
            sb.AppendLine($"Button Text {ButtonText}");

            return sb.ToString();
        }

        public string ProductName
		{
			get { return m_strProductName; }
			set { m_strProductName = value; }
		}
		
		public string Title
		{
			get { return m_strTitle; }
			set { m_strTitle = value;  }
		}
		
		public string Message
		{
			get { return m_strMessage; }
			set { m_strMessage = value;  }
		}
		
		public string VersionTitle
		{
			get { return m_strVersionTitle; }
			set { m_strVersionTitle = value;  }
		}

		public string Version
		{
			get { return m_strVersion; }
			set { m_strVersion = value;  }
		}

		public string ButtonText
		{
			get { return m_strButtonText; }
			set { m_strButtonText = value;  }
		}
	}
}
